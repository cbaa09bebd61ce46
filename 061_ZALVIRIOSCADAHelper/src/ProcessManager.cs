using System;
using System.Diagnostics;
using System.IO;

namespace ZALVIRIO.SCADA.Helper
{
    public class ProcessManager
    {
        /// <summary>
        /// 将工作目录设置为当前进程所在目录
        /// </summary>
        public static void SetWorkDirectory()
        {
            // After this call, relative paths resolve against the executable's folder.
            var exePath = Process.GetCurrentProcess().MainModule.FileName;
            Directory.SetCurrentDirectory(Path.GetDirectoryName(exePath));
        }

        /// <summary>
        /// 两个时间相差的秒数
        /// </summary>
        public static double Duration(DateTime d1, DateTime d2)
        {
            TimeSpan first = new TimeSpan(d1.Ticks);
            TimeSpan second = new TimeSpan(d2.Ticks);
            TimeSpan diff = first.Subtract(second);
            // Fractions of a second are dropped, and the result is negative when d1 is earlier.
            // For example, 1 day, 2 h and 3.9 s gives 93603.
            return diff.Days * 86400 + diff.Hours * 3600 + diff.Minutes * 60 + diff.Seconds;
        }

        /// <summary>
        /// Runs cmd through "bash -c" and returns its standard output.
        /// </summary>
        public static string Bash(string cmd)
        {
            return OS.LinuxCommand.Bash(cmd);
        }

        /// <summary>
        /// Runs cmd through the system shell (cmd.exe on Windows, bash elsewhere) and returns its
        /// standard output only, without the command line echoed.
        /// </summary>
        public static string CMD_ReturnWithoutCmd(string cmd)
        {
            return ScadaEnvironment.IsWindows() ? OS.WindowsCommand.CMD(cmd) : OS.LinuxCommand.Bash(cmd);
        }
    }
}
