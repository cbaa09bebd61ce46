using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.EdgeGateway.Config;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.EdgeGateway.Helper
{
    /// <summary>
    /// Applies "ServerInfos[i].Ip|Port|Name" settings to the edge's node list (the same rule as
    /// 050's ServerInfoAnalysis, over the edge's own ServerInfo); incomplete or invalid nodes drop out.
    /// </summary>
    public class ServerInfoAnalysis
    {
        public static ServerInfo[] ConvertToServerInfo(ServerInfo[] source, Dictionary<string, string> config)
        {
            var serverInfo = new ServerInfo[100];
            for (int index = 0; index < source.Length; index++)
            {
                serverInfo[index] = source[index];
            }
            try
            {
                foreach (var keyValuePair in config)
                {
                    var key = keyValuePair.Key;
                    var value = keyValuePair.Value;
                    if (key.Contains("ServerInfo"))
                    {
                        var index = GetIndex(key);
                        if (index < 0) continue;
                        var si = serverInfo[index];
                        if (si == null) si = new ServerInfo();
                        if (key.Contains("Ip"))
                        {
                            si.Ip = value;
                        }
                        else if (key.Contains("Port"))
                        {
                            value = string.IsNullOrEmpty(value) ? "0" : value;
                            si.Port = Convert.ToInt32(value);
                        }
                        else if (key.Contains("Name"))
                        {
                            si.Name = value;
                        }
                        serverInfo[index] = si;
                    }
                }
                serverInfo = serverInfo.Where(m => m != null && !string.IsNullOrEmpty(m.Ip) && ValidateIPAddress(m.Ip) && !string.IsNullOrEmpty(m.Name) && m.Port > 0).ToArray();
            }
            catch (Exception)
            {
                throw;
            }

            return serverInfo;
        }

        private static bool ValidateIPAddress(string ipAddress)
        {
            return ipAddress != "" && Regex.IsMatch(ipAddress.Trim(), "^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$");
        }

        public static int GetIndex(string tt)
        {
            if (!tt.Contains("[") || !tt.Contains("]")) return -1;
            var start = tt.IndexOf("[");
            var end = tt.LastIndexOf("]");
            var indexStr = tt.Substring(start + 1, end - (start + 1));//substring前闭后开
            var index = Convert.ToInt32(indexStr);
            return index;
        }
    }
}
