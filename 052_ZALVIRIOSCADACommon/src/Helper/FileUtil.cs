/*
 * Small file helpers: appending UTF-8 text lines, comparing two files by hash, and checking for or
 * deleting a file.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class FileUtil
    {
        public static void WriteAppend(string filePath, string content)
        {
            WriteAppend(filePath, new string[] { content });
        }

        public static void WriteAppend(string filePath, string[] contents)
        {
            // OpenOrCreate creates a missing file, and FileShare.ReadWrite lets other readers and
            // writers keep the file open meanwhile.
            using (FileStream fileStream = new FileStream(filePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite))
            {
                // A newly opened stream is at position 0, so seeking Length from Current lands at
                // the end and the write appends.
                fileStream.Seek(fileStream.Length, SeekOrigin.Current);
                // Every entry ends with a newline: {"a","b"} writes "a", newline, "b", newline.
                // Encoding.UTF8.GetBytes adds no byte-order mark.
                var str = string.Join(Environment.NewLine, contents) + Environment.NewLine;
                byte[] bs = Encoding.UTF8.GetBytes(str);
                fileStream.Write(bs, 0, bs.Length);
                fileStream.Close();
            }
        }

        public static bool CompareFiles(string fileName1, string fileName2)
        {
            // Both files are hashed with the algorithm HashAlgorithm.Create returns, and equal
            // hash text means true. A missing file throws from the FileStream constructor.
            using (var provider = HashAlgorithm.Create())
            {
                using (var fs1 = new FileStream(fileName1, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var fs2 = new FileStream(fileName2, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    var hash1 = provider.ComputeHash(fs1);
                    var hash2 = provider.ComputeHash(fs2);
                    var hashStr1 = BitConverter.ToString(hash1);
                    var hashStr2 = BitConverter.ToString(hash2);

                    return hashStr1 == hashStr2;
                }
            }
        }

        public static bool IsExists(string fullpath)
        {
            return File.Exists(fullpath);
        }

        public static void Delete(string fullpath)
        {
            // Missing files are skipped rather than reported.
            if (File.Exists(fullpath))
            {
                File.Delete(fullpath);
            }
        }
    }
}
