/*
 * DES-encrypts and decrypts strings through SafetyUtil with the class's fixed key and IV; both
 * methods return null or empty input unchanged instead of passing it to SafetyUtil.
 */
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.Permission.Helper
{
    public static class PremissionHelper
    {
        private const string Key = "<DES_KEY>";
        private const string Iv = "<DES_IV>";

        public static string DesDecrypt(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }
            return SafetyUtil.DesDecrypt(content, Key, Iv);
        }

        public static string DesEncrypt(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return content;
            }
            return SafetyUtil.DesEncrypt(content, Key, Iv);
        }
    }
}
