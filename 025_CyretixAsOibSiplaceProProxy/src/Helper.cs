namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    using System;
    using System.IO;

    /// <summary>
    /// Various helper functions.
    /// </summary>
    public class Helper
    {
        /// <summary>
        /// Checks if type1 and type2 are flags set.
        /// </summary>
        /// <param name="type1">The type1.</param>
        /// <param name="type2">The type2.</param>
        /// <returns></returns>
        public static bool BitAndOperator(int type1, int type2)
        {
            // True when the values share at least one set bit; with bit 31 the AND is negative, so
            // the sign bit alone never counts.
            if ((type1 & type2) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if type1 and type2 are flags set.
        /// </summary>
        /// <param name="type1">The type1.</param>
        /// <param name="type2">The type2.</param>
        /// <param name="type3">The type3.</param>
        /// <returns></returns>
        public static bool BitAndOperator(int type1, int type2, int type3)
        {
            // All three values must share a common set bit, e.g. 6, 3 and 7 share bit 1 and give
            // true.
            if ((type1 & type2 & type3) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks if type1 and type2 are flags set.
        /// </summary>
        /// <param name="type1">The type1.</param>
        /// <param name="type2">The type2.</param>
        /// <param name="type3">The type3.</param>
        /// <param name="type4">The type4.</param>
        /// <returns></returns>
        public static bool BitAndOperator(int type1, int type2, int type3, int type4)
        {
            // All four values must share a common set bit; a zero anywhere gives false.
            if ((type1 & type2 & type3 & type4) > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts a base64 encoded string into a memoery stream.
        /// </summary>
        /// <param name="strStream">The str stream.</param>
        /// <returns></returns>
        internal static MemoryStream ConvertStringToStream(string strStream)
        {
            // Null and empty both give null rather than an empty stream; invalid base64 makes
            // FromBase64String throw FormatException.
            if (string.IsNullOrEmpty(strStream))
            {
                return null;
            }

            var bytes = Convert.FromBase64String(strStream);
            var ms = new MemoryStream(bytes);
            // Position is already 0 on a new MemoryStream; set here so readers start at the first
            // byte.
            ms.Position = 0;

            return ms;
        }

        /// <summary>
        /// Converts a stream to a base64 encoded string.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        internal static string ConvertStreamToString(Stream stream)
        {
            if (stream == null)
            {
                return string.Empty;
            }

            // A MemoryStream is copied whole with ToArray, whatever its current position.
            var ms = stream as MemoryStream;

            byte[] bytes;
            if (ms == null)
            {
                // Hmm, stream is no memory stream, so we have to convert it manually
                if (stream.CanSeek)
                {
                    // Rewind so the whole content is read; a non-seekable stream is read from its
                    // current position.
                    stream.Seek(0, SeekOrigin.Begin);
                }

                // Length must be supported, so a stream that cannot seek and has no known length
                // throws NotSupportedException here.
                bytes = new byte[stream.Length];
                // A single Read may return fewer bytes than asked for, so read until the array is
                // full or the stream ends.
                int total = 0;
                int read;
                while (total < bytes.Length && (read = stream.Read(bytes, total, bytes.Length - total)) > 0)
                {
                    total += read;
                }
            }
            else
            {
                bytes = ms.ToArray();
            }

            // None means no line breaks are put into the base64 text.
            return Convert.ToBase64String(bytes, Base64FormattingOptions.None);
        }
    }
}
