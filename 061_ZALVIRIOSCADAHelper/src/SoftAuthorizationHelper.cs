using System;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// Names of the licence file and its check. The licence format and the fingerprint encryption
    /// are not in the code, so no licence file is accepted and no fingerprint is produced: without
    /// a licence the program runs its two-hour trial (SoftAuthorizationManager).
    /// </summary>
    public static class SoftAuthorizationHelper
    {
        /// <summary>
        /// Folder of the licence file, under the gateway's current directory.
        /// </summary>
        public const string AuthorizationDir = "Authorization";

        public const string FingerprintName = "Fingerprint";

        public const string FingerprintCertificateExtension = "lic";

        /// <summary>
        /// Checks the licence text and returns its licence data. The format is unknown here, so
        /// every text is refused.
        /// </summary>
        public static bool CompareAndGetTime(string text, out LicenseInfo licenseInfo)
        {
            licenseInfo = null;
            return false;
        }

        /// <summary>
        /// The encrypted hardware fingerprint a licence is issued for. Its scheme is not in the
        /// code.
        /// </summary>
        public static string GenerateEncryptHardwareInfo()
        {
            throw new NotSupportedException("指纹加密方式不在代码中，无法生成指纹信息");
        }
    }
}
