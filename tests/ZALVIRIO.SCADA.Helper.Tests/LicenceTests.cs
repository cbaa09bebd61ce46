using System.Collections.Generic;
using System.IO;
using Xunit;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Helper.Tests
{
    /// <summary>
    /// The licence check as the runner's AuthHelper uses it: subscribe to the change event, then
    /// CheckSoftAuthorization. The manager is static, so these tests share one class (run in turn).
    /// </summary>
    public class LicenceTests
    {
        private static string LicenceFile => Path.Combine(ScadaEnvironment.OSCommand.GetGatewayCurrentDir(),
            SoftAuthorizationHelper.AuthorizationDir,
            SoftAuthorizationHelper.FingerprintName + "." + SoftAuthorizationHelper.FingerprintCertificateExtension);

        private static List<AuthorizationStatus> Check()
        {
            var raised = new List<AuthorizationStatus>();
            System.EventHandler handler = (s, e) => raised.Add(((AuthorizationChangedEventArgs)e).AuthorizationStatus);
            SoftAuthorizationManager.SoftAuthorizationChangedEvent += handler;
            try
            {
                SoftAuthorizationManager.CheckSoftAuthorization();
            }
            finally
            {
                SoftAuthorizationManager.StopCheckSoftAuthorization();
                SoftAuthorizationManager.SoftAuthorizationChangedEvent -= handler;
            }
            return raised;
        }

        [Fact]
        public void WithoutLicenceFileTheTwoHourTrialRuns()
        {
            if (File.Exists(LicenceFile)) File.Delete(LicenceFile);

            var raised = Check();

            Assert.Equal(new[] { AuthorizationStatus.None }, raised);
            Assert.Equal(AuthorizationStatus.None, SoftAuthorizationManager.AuthorizationInfo.AuthorizationStatus);
            Assert.Equal(2, SoftAuthorizationManager.AuthorizationInfo.LicenseInfo.Interval);
        }

        [Fact]
        public void LicenceFileIsRefusedAndTheTrialRuns()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LicenceFile));
            File.WriteAllText(LicenceFile, "any licence text");
            try
            {
                var raised = Check();

                Assert.DoesNotContain(AuthorizationStatus.Authorized, raised);
                Assert.Equal(AuthorizationStatus.None, SoftAuthorizationManager.AuthorizationInfo.AuthorizationStatus);
                Assert.Equal(2, SoftAuthorizationManager.AuthorizationInfo.LicenseInfo.Interval);
            }
            finally
            {
                File.Delete(LicenceFile);
            }
        }
    }
}
