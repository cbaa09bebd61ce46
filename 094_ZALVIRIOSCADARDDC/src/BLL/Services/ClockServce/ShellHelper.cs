/*
 * Runs a command through /bin/bash -c and returns its standard output once the process has exited.
 * Double quotes are backslash-escaped so the command fits inside the quoted -c argument.
 */
using System;
using System.Diagnostics;

namespace ZALVIRIO.SCADA.RDDC.BLL.Services.ClockServce
{
    /// <summary>
    /// 封装 shell/bash Linux/Unix/Mac专属
    /// </summary>
    public static class ShellHelper
    {
        public static string Bash(this string cmd)
        {
            var escapedArgs = cmd.Replace("\"", "\\\"");
            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            process.Start();
            // Reading output to the end before WaitForExit keeps the child from blocking on a full
            // output pipe.
            string result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return result;
        }
    }
}
