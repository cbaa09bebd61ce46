using System;
using System.IO;
using System.IO.Compression;

namespace MELLARIAUpdateCore.Helper
{
    /// <summary>
    /// 文件名与解压
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// 获取文件名
        /// </summary>
        public static string GetFileName(string filePath)
        {
            return Path.GetFileName(filePath?.Replace("\\", "/"));
        }

        /// <summary>
        /// 解压到压缩包旁同名(去掉后缀)的文件夹
        /// </summary>
        /// <param name="filePath">压缩包</param>
        /// <returns>压缩包路径，失败为空</returns>
        public static string UnZip(string filePath)
        {
            var folder = Path.Combine(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath));
            return UnZip(folder, Path.GetDirectoryName(filePath), filePath);
        }

        /// <summary>
        /// 解压到目标文件夹
        /// </summary>
        /// <param name="targetFolder">解压到的文件夹</param>
        /// <param name="tempFolder">下载的临时文件夹，压缩包不在原路径时从这里取</param>
        /// <param name="filePath">压缩包(zip或tar.xz等)</param>
        /// <returns>解压的压缩包路径，失败为空</returns>
        public static string UnZip(string targetFolder, string tempFolder, string filePath)
        {
            var archive = File.Exists(filePath) ? filePath : Path.Combine(tempFolder, GetFileName(filePath));
            try
            {
                if (!File.Exists(archive))
                {
                    LogHelper.Error("压缩包不存在：" + archive);
                    return "";
                }
                Directory.CreateDirectory(targetFolder);
                if (archive.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
                {
                    ZipFile.ExtractToDirectory(archive, targetFolder, true);
                }
                else
                {
                    var result = HttpHelper.Execute(targetFolder, $"tar -xf '{archive.Replace("'", "'\\''")}' -C '{targetFolder.Replace("'", "'\\''")}' && echo tar-ok");
                    if (!result.Contains("tar-ok"))
                    {
                        LogHelper.Error("解压失败：" + archive + " " + result);
                        return "";
                    }
                }
                return archive;
            }
            catch (Exception ex)
            {
                LogHelper.Error("解压失败：" + archive, ex);
                return "";
            }
        }
    }
}
