// Part of the stand-in for Cyretix.As.Oib.Common: the one piece of .NET Framework server-side WCF that the OIB client
// parts name (on their callback classes). The .NET WCF client packages have no service hosting, so the attribute
// only records the instancing mode.
using System;

namespace System.ServiceModel
{
    public enum InstanceContextMode { PerSession, PerCall, Single }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceBehaviorAttribute : Attribute
    {
        public InstanceContextMode InstanceContextMode { get; set; } = InstanceContextMode.PerSession;
    }
}

namespace System.Configuration.Install
{
    // .NET Framework installer base (installutil); .NET has no installer host, so only the install events exist.
    public delegate void InstallEventHandler(object sender, InstallEventArgs e);

    public class InstallEventArgs : EventArgs
    {
        public InstallEventArgs() { }
        public InstallEventArgs(System.Collections.IDictionary savedState) { SavedState = savedState; }
        public System.Collections.IDictionary SavedState { get; }
    }

    public class Installer : System.ComponentModel.Component
    {
        public event InstallEventHandler BeforeInstall;
        public event InstallEventHandler AfterInstall;

        /// <summary>Runs the install: BeforeInstall, then AfterInstall.</summary>
        public virtual void Install(System.Collections.IDictionary stateSaver)
        {
            BeforeInstall?.Invoke(this, new InstallEventArgs(stateSaver));
            AfterInstall?.Invoke(this, new InstallEventArgs(stateSaver));
        }
    }
}
