/*
 * Encrypts or decrypts strings with the shared DES helper, always passing the same fixed key and
 * IV; null or empty input is returned unchanged.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.Resource.Helper
{
    public static class ResourceHelper
    {
        private const string Key = "KEY_HERE";
        private const string Iv = "IV_PLACEHOLDER_0000000000";

        public static string DesDecrypt(string content)
        {
            // An empty or null string never reaches SafetyUtil.
            if (string.IsNullOrEmpty(content)) return content;
            return SafetyUtil.DesDecrypt(content, Key, Iv);
        }

        public static string DesEncrypt(string content)
        {
            if (string.IsNullOrEmpty(content)) return content;
            return SafetyUtil.DesEncrypt(content, Key, Iv);
        }
    }
}
