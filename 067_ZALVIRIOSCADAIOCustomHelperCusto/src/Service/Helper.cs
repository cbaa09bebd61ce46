using System;
using System.IO;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IO.CustomHelper.Service
{
    /// <summary>
    /// File helpers of the file-parsing drivers: lock test, copy into a backup folder, delete with retries.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// True while another process holds the file open (or it cannot be opened).
        /// </summary>
        public static bool IsFileLocked(string filePath)
        {
            try
            {
                using (new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }

        /// <summary>
        /// Copies the file into the folder (created when missing), overwriting a file of the same name.
        /// </summary>
        public static bool FileCopy(string filePath, string destFolder, int retryCount = 1)
        {
            return Retry(retryCount, () =>
            {
                Directory.CreateDirectory(destFolder);
                File.Copy(filePath, Path.Combine(destFolder, Path.GetFileName(filePath)), true);
            }, $"复制文件 {filePath} 到 {destFolder}");
        }

        public static bool FileDel(string filePath, int retryCount = 1)
        {
            return Retry(retryCount, () =>
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
            }, $"删除文件 {filePath}");
        }

        /// <summary>
        /// Copies the file into the folder, then deletes it; nothing is deleted when the copy fails.
        /// </summary>
        public static bool FileCopyAndDel(string filePath, string destFolder, int retryCount = 1)
        {
            return FileCopy(filePath, destFolder, retryCount) && FileDel(filePath, retryCount);
        }

        private static bool Retry(int retryCount, Action action, string what)
        {
            for (int i = 1; i <= Math.Max(1, retryCount); i++)
            {
                try
                {
                    action();
                    return true;
                }
                catch (Exception e)
                {
                    if (i >= retryCount)
                    {
                        Logger.Warn($"{what} 失败: {e.Message}");
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            return false;
        }
    }
}
