/*
 * Reports the current OS through RuntimeInformation. On a platform that is neither, such as macOS,
 * both methods return false.
 */
using System.Runtime.InteropServices;
namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class RuntimeEnvironment
    {
        public static bool IsLinux()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Linux);
        }
        public static bool IsWindows()
        {
            return RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
        }
    }
}
