using System.Diagnostics;
using System.Runtime.InteropServices;

namespace ZALVIRIO.SCADA.Helper.OS
{
    /// <summary>
    /// The Windows side of OSCommand: the entry point OSCommand.GetNewOSCommand calls and the cmd.exe
    /// runner. The Windows implementation of the OSCommand members is not in the code, so the class
    /// stays abstract.
    /// </summary>
    public abstract class WindowsCommand : OSCommand
    {
        /// <summary>
        /// On Linux this hands over to the Linux command. Elsewhere it returns null, which
        /// GetNewOSCommand reports as an unsupported system.
        /// </summary>
        public static OSCommand GetNewWindowsCommand()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                return LinuxCommand.GetNewLinuxCommand();
            }
            return null;
        }

        /// <summary>
        /// Runs cmd through "cmd.exe /c" and returns its standard output.
        /// </summary>
        public static string CMD(string cmd)
        {
            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "cmd.exe",
                    Arguments = "/c " + cmd,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            process.Start();
            string result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Dispose();
            return result;
        }
    }
}
