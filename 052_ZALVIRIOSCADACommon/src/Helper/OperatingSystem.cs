/*
 * Maps the runtime platform name to OperatingSystemType: "Win32NT" becomes Windows, "Unix" becomes
 * Linux, and any other platform name falls back to Windows.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class OperatingSystem
    {
		public static OperatingSystemType GetOperatingSystemType()
		{
			OperatingSystemType type = OperatingSystemType.Windows;
			var osType = Environment.OSVersion.Platform.ToString();
			switch(osType)
            {
				case "Win32NT": type = OperatingSystemType.Windows; break;
				case "Unix": type = OperatingSystemType.Linux; break;
            }
			return type;
		}
    }
}
