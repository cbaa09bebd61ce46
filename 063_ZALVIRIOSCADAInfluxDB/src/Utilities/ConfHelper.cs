using System;
using System.IO;
using System.Linq;

namespace ZALVIRIO.SCADA.InfluxDB.Utilities
{
    /// <summary>
    /// Finds the local server's configuration file and its data folder.
    /// </summary>
    public static class ConfHelper
    {
        /// <summary>
        /// INFLUXDB_CONFIG_PATH when set, else the package's /etc/influxdb/influxdb.conf; null when
        /// neither exists.
        /// </summary>
        public static string GetInfluxDbConfPath()
        {
            var candidates = new[] { Environment.GetEnvironmentVariable("INFLUXDB_CONFIG_PATH"), "/etc/influxdb/influxdb.conf" };
            return candidates.FirstOrDefault(p => !string.IsNullOrEmpty(p) && File.Exists(p));
        }

        /// <summary>
        /// The "dir" of the [data] section, e.g. /var/lib/influxdb/data; null when absent.
        /// </summary>
        public static string GetDataDirLocation(string confFilePath)
        {
            string section = null;
            foreach (var raw in File.ReadAllLines(confFilePath))
            {
                var line = raw.Trim();
                if (line.StartsWith("["))
                {
                    section = line.Trim('[', ']').Trim();
                    continue;
                }
                if (section == "data" && line.StartsWith("dir") && line.Contains("="))
                {
                    var key = line.Substring(0, line.IndexOf('=')).Trim();
                    if (key == "dir")
                    {
                        return line.Substring(line.IndexOf('=') + 1).Trim().Trim('"');
                    }
                }
            }
            return null;
        }
    }
}
