using System;
using System.IO;
using Xunit;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Resource;
using ZALVIRIO.SCADA.Resource.Helper;
using ZALVIRIO.SCADA.Server;

namespace ZALVIRIO.SCADA.Resource.Tests
{
    /// <summary>
    /// Loads a project holding the Resource module as the runner does and looks the resources up
    /// by FullName in Project.Objects, as the Notification module does.
    /// </summary>
    public class ResourceTests
    {
        [Fact]
        public void ResourceModule_PutsMailSmsAndContactResourcesIntoTheProject()
        {
            Environment.CurrentDirectory = AppContext.BaseDirectory;
            var source = Path.Combine(AppContext.BaseDirectory, "Project");
            var dir = Path.Combine(Path.GetTempPath(), "resource-" + Guid.NewGuid().ToString("N"));
            foreach (var file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
            {
                var target = Path.Combine(dir, Path.GetRelativePath(source, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
            // The mail password is stored DES-encrypted, as the Notification module reads it.
            var scfg = Path.Combine(dir, "Modules", "Resource.scfg");
            File.WriteAllText(scfg, File.ReadAllText(scfg).Replace("\"Password\": \"\"", "\"Password\": \"" + ResourceHelper.DesEncrypt("secret") + "\""));

            var host = ServerHost.GetInstance();
            host.Project?.Stop();
            var project = host.LoadProject(Path.Combine(dir, "Resource.sproj"));
            Assert.NotNull(project);
            project.Init();
            Assert.True(project.Start());

            var mail = Assert.IsType<EmailResource>(project.Objects["Resource.Email.Srv1"]);
            Assert.Equal("127.0.0.1", mail.ServerIP);
            Assert.Equal(2525, mail.Port);
            Assert.Equal("secret", ResourceHelper.DesDecrypt(mail.Password));

            var contact = Assert.IsType<Contact>(project.Objects["Resource.Contact.Bob"]);
            Assert.Equal("bob@localhost", contact.Emails[0].Address);
            Assert.Equal("10086", contact.Phones[0].PhoneNumber);

            var modem = Assert.IsType<SMSResource>(project.Objects["Resource.SMS.Modem1"]);
            Assert.Equal("/dev/ttyUSB0", modem.SerialConfig.ComPort);
            Assert.Equal(2, modem.SerialConfig.ReadInterval);
            Assert.Single(((SMSResourceGroup)project.Objects["Resource.SMS"]).GetKeys());
            project.Stop();
        }
    }
}
