using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace ZALVIRIO.SCADA.RDDC.BLL.Services.ClockServce
{
    /// <summary>
    /// Sets the local clock: Win32 SetLocalTime on Windows, `date -s` through ShellHelper elsewhere.
    /// </summary>
    public static class SyncClockCommon
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct SYSTEMTIME
        {
            public ushort wYear, wMonth, wDayOfWeek, wDay, wHour, wMinute, wSecond, wMilliseconds;

            public void FromDateTime(DateTime time)
            {
                wYear = (ushort)time.Year; wMonth = (ushort)time.Month; wDayOfWeek = (ushort)time.DayOfWeek;
                wDay = (ushort)time.Day; wHour = (ushort)time.Hour; wMinute = (ushort)time.Minute;
                wSecond = (ushort)time.Second; wMilliseconds = (ushort)time.Millisecond;
            }

            public DateTime ToDateTime()
            {
                return new DateTime(wYear, wMonth, wDay, wHour, wMinute, wSecond, wMilliseconds);
            }
        }

        public static class Win32API
        {
            [DllImport("kernel32.dll", EntryPoint = "SetLocalTime")]
            private static extern bool SetLocalTimeWin(ref SYSTEMTIME time);

            public static bool SetLocalTime(ref SYSTEMTIME time)
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                    return SetLocalTimeWin(ref time);
                ("date -s \"" + time.ToDateTime().ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) + "\"").Bash();
                return true;
            }
        }
    }
}
