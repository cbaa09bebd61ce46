using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace MELLARIAUpdateCore.Helper
{
    /// <summary>
    /// 下载、查找文件与执行命令
    /// </summary>
    public static class HttpHelper
    {
        /// <summary>
        /// 查找文件夹下(含子文件夹)指定后缀的文件
        /// </summary>
        /// <param name="folder">文件夹</param>
        /// <param name="extensions">后缀，如 zip、tar.xz</param>
        /// <param name="searchPattern">文件名匹配</param>
        /// <returns>文件路径集合，文件夹不存在时为空</returns>
        public static List<string> GetFiles(string folder, List<string> extensions, string searchPattern = "*")
        {
            if (!Directory.Exists(folder))
            {
                return new List<string>();
            }
            return Directory.GetFiles(folder, searchPattern, SearchOption.AllDirectories)
                .Where(t => extensions == null || extensions.Any(e => t.EndsWith("." + e.TrimStart('.'), StringComparison.OrdinalIgnoreCase)))
                .Select(t => t.Replace("\\", "/"))
                .ToList();
        }

        /// <summary>
        /// 用bash执行脚本或命令，返回输出
        /// </summary>
        /// <param name="path">执行程序(/bin/bash)，或命令执行所在的文件夹/文件</param>
        /// <param name="command">脚本文件路径或命令行</param>
        /// <returns>标准输出与错误输出</returns>
        public static string Execute(string path, string command)
        {
            var startInfo = new ProcessStartInfo("/bin/bash")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            if (File.Exists(command))
            {
                startInfo.ArgumentList.Add(command);
            }
            else
            {
                startInfo.ArgumentList.Add("-c");
                startInfo.ArgumentList.Add(command);
            }
            var workDir = Directory.Exists(path) ? path : File.Exists(command) ? Path.GetDirectoryName(command) : Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(workDir) && Directory.Exists(workDir))
            {
                startInfo.WorkingDirectory = workDir;
            }
            try
            {
                using (var process = Process.Start(startInfo))
                {
                    var error = process.StandardError.ReadToEndAsync();
                    var output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    LogHelper.Info($"执行命令{command}，退出码{process.ExitCode}");
                    return output + error.Result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("执行命令失败：" + command, ex);
                return "";
            }
        }

        /// <summary>
        /// 下载文件到文件夹(本地文件则复制)
        /// </summary>
        /// <param name="fileUrl">文件地址或本地路径</param>
        /// <param name="folder">保存文件夹</param>
        /// <returns>保存的文件名</returns>
        public static string Download(string fileUrl, string folder)
        {
            Directory.CreateDirectory(folder);
            if (File.Exists(fileUrl))
            {
                var name = Path.GetFileName(fileUrl);
                var target = Path.Combine(folder, name);
                if (Path.GetFullPath(fileUrl) != Path.GetFullPath(target))
                {
                    File.Copy(fileUrl, target, true);
                }
                return name;
            }
            var uri = new Uri(fileUrl);
            var fileName = Path.GetFileName(uri.LocalPath);
            using (var client = new HttpClient())
            using (var stream = client.GetStreamAsync(uri).GetAwaiter().GetResult())
            using (var file = File.Create(Path.Combine(folder, fileName)))
            {
                stream.CopyTo(file);
            }
            return fileName;
        }
    }
}
