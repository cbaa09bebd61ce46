using ZALVIRIO.SCADA.Common.Helper;

namespace ZALVIRIO.SCADA.HDA.Common
{
    /// <summary>
    /// DES of the database passwords in the .scfg (HDAServer Load/SaveAs). The product's key is
    /// not in the code; these are placeholders.
    /// </summary>
    public static class SafetyHelper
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
