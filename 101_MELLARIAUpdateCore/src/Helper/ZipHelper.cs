/*
 * Wraps System.IO.Compression for UpgradeHelper. Zip packs a backup folder into a new archive.
 * Unzip extracts an update archive into a folder, creates the subfolders it needs and skips
 * entries that would resolve outside the target. Unzip writes its errors only to the console, so
 * its caller carries on with whatever was extracted.
 */
using System;

namespace MELLARIAUpdateCore.Helper
{
    using System.IO;
    using System.IO.Compression;

    internal class ZipHelper
    {
        /// <summary>
        /// 把文件夹压缩成Zip包
        /// </summary>
        /// <param name="sourcePath">待压缩包文件夹路径</param>
        /// <param name="targetPath">压缩后文件夹路径</param>
        public static void Zip(string sourcePath, string targetPath)
        {
            try
            {
                // CreateFromDirectory throws if targetPath already exists.
                ZipFile.CreateFromDirectory(sourcePath, targetPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 解压ZIP文件
        /// </summary>
        /// <param name="zipFileName">Zip压缩包</param>
        /// <param name="targetDir">Zip文件解压到文件夹路径</param>
        public static void Unzip(string zipFileName, string targetDir)
        {
            try
            {
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
                // baseDir ends with a separator, so a sibling folder such as Temp2 cannot pass the
                // prefix check for Temp.
                string baseDir = Path.GetFullPath(targetDir);
                if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    baseDir += Path.DirectorySeparatorChar;
                }
                using (ZipArchive archive = ZipFile.Open(zipFileName, ZipArchiveMode.Update))
                {

                    foreach (ZipArchiveEntry entry in archive.Entries)
                    {
                        var zipFilePath = entry.FullName;
                        string dir = Path.Combine(targetDir, zipFilePath);
                        if (!Path.GetFullPath(dir).StartsWith(baseDir, StringComparison.Ordinal))
                        {
                            continue;
                        }
                        dir = dir.Replace("\\", "/");
                        if (zipFilePath.LastIndexOf("/") > -1)
                        {
                            string zipFolder = Path.GetDirectoryName(dir);
                            zipFolder = zipFolder.Replace("\\", "/");
                            if (!Directory.Exists(zipFolder))
                            {
                                Directory.CreateDirectory(zipFolder);
                            }
                        }
                        // Entries with zero compressed length, such as folder entries, are not
                        // extracted.
                        if (entry.CompressedLength > 0)
                        {
                            // Existing files at the target are overwritten.
                            entry.ExtractToFile(dir, true);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
