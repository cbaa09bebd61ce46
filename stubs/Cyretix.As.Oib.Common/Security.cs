// Part of the stand-in for Cyretix.As.Oib.Common: file and folder access helpers and the retry settings of the OIB
// proxies.
using System;
using System.IO;

namespace Cyretix.As.Oib.Common.ServiceModel.Behaviors
{
    public static class SidTranslator
    {
        /// <summary>Name of the group that gets access to the proxy's data files.</summary>
        public static string EveryoneGroupName => OperatingSystem.IsWindows() ? "Everyone" : "users";
        public static void CreateDirectory(string path) => Directory.CreateDirectory(path);
        /// <summary>Gives every user read/write access to the file (group/other bits on Unix; inherited ACLs on Windows).</summary>
        public static void SetDefaultAccesRightsForFile(string path)
        {
            if (!File.Exists(path) || OperatingSystem.IsWindows()) return;
            File.SetUnixFileMode(path, File.GetUnixFileMode(path) | UnixFileMode.GroupRead | UnixFileMode.GroupWrite | UnixFileMode.OtherRead | UnixFileMode.OtherWrite);
        }
    }
}

namespace Cyretix.As.Oib.Common.Proxy.Utilities
{
    /// <summary>Defaults for the proxies' retry loops.</summary>
    public static class ReliableChannelHelper
    {
        public static int MaxNumberOfRetryAttempts { get; set; } = 3;
        /// <summary>Pause between retries in milliseconds.</summary>
        public static int RetryFrequency { get; set; } = 1000;
    }
}
