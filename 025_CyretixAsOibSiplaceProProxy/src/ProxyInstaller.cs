/*
 * Installer that the installation tools run because of RunInstaller(true). Before installation it
 * applies the TCP settings that RegistryHelper enforces.
 */
using System.Configuration.Install;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Utilities;
using Utilities = Cyretix.As.Oib.Common.Utilities;
namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    [RunInstaller(true)]
    public class ProxyInstaller : Installer
    {
        private IContainer components = null;

        public ProxyInstaller()
        {
            InitializeComponent();
            // Subscribed in the constructor so that the registry step runs ahead of every install.
            this.BeforeInstall +=new InstallEventHandler(ProxyInstaller_BeforeInstall);


        }

        private void ProxyInstaller_BeforeInstall(object sender, InstallEventArgs e)
        {
            Utilities.RegistryHelper.EnforceTcpSettings();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
