using System;
using System.Security.Cryptography;
using System.Text;

namespace ZALVIRIO.SCADA.Common.Helper
{
    /// <summary>
    /// DES (CBC, PKCS7) of text: the key and iv strings give their first 8 UTF-8 bytes (zero-padded
    /// when shorter); the cipher text is Base64. Decrypting text that is not such cipher text throws.
    /// </summary>
    public static class SafetyUtil
    {
        public static string DesEncrypt(string content, string key, string iv)
        {
            using (var des = Create(key, iv))
            using (var encryptor = des.CreateEncryptor())
            {
                var data = Encoding.UTF8.GetBytes(content);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string DesDecrypt(string content, string key, string iv)
        {
            using (var des = Create(key, iv))
            using (var decryptor = des.CreateDecryptor())
            {
                var data = Convert.FromBase64String(content);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static DES Create(string key, string iv)
        {
            var des = DES.Create();
            des.Mode = CipherMode.CBC;
            des.Padding = PaddingMode.PKCS7;
            des.Key = To8Bytes(key);
            des.IV = To8Bytes(iv);
            return des;
        }

        private static byte[] To8Bytes(string text)
        {
            var bytes = new byte[8];
            var source = Encoding.UTF8.GetBytes(text ?? string.Empty);
            Array.Copy(source, bytes, Math.Min(8, source.Length));
            return bytes;
        }
    }
}
