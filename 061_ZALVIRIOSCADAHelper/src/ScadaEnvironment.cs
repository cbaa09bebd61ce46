using ZALVIRIO.SCADA.Helper.OS;
using ZALVIRIO.SCADA.Common.Helper;
using System.Timers;

namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// 当前系统环境
    /// </summary>
    public static class ScadaEnvironment
    {
        static readonly object _lockObj = new object();
        static OSCommand _osCommand;
        public static OSCommand OSCommand
        {
            get
            {
                // Double-checked lock: the command object is created only once, even with
                // concurrent first access.
                if (_osCommand != null)
                {
                    return _osCommand;
                }
                lock (_lockObj)
                {
                    if (_osCommand != null)
                    {
                        return _osCommand;
                    }
                    else
                    {
                        return _osCommand = OSCommand.GetNewOSCommand();
                    }
                }
            }
        }

        /// <summary>
        /// Null when the detected system is not Windows. LinuxCommand below behaves the same way
        /// for non-Linux systems.
        /// </summary>
        public static WindowsCommand WindowsCommand=> OSCommand as WindowsCommand;

        public static LinuxCommand LinuxCommand=> OSCommand as LinuxCommand;

        public static bool IsLinux()
        {
            return OSCommand is LinuxCommand;
        }
        public static bool IsWindows()
        {
            return OSCommand is WindowsCommand;
        }

    }
}
