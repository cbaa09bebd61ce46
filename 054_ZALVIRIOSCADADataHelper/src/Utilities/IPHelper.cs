using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    public static class IPHelper
    {

        /// <summary>
        /// 是否是本地IP地址
        /// </summary>
        /// <param name="hostNameOrAddress"></param>
        /// <returns></returns>
        public static bool IsLocalhostIp(string hostNameOrAddress)
        {
            if (string.IsNullOrWhiteSpace(hostNameOrAddress))
            {
                return false;
            }
            List<string> localIPList = new List<string>() { "localhost", "127.0.0.1", Dns.GetHostName() };
            localIPList.AddRange(GetCurrentHostIpList());

            // Only whole-string matches count, and IPv6 text such as ::1 never matches, because
            // only IPv4 addresses are collected.
            return localIPList.Any(ip => hostNameOrAddress.Equals(ip, StringComparison.OrdinalIgnoreCase));

        }
        private static IEnumerable<string> GetCurrentHostIpList()
        {
            // The query is lazy, so the interfaces are read again on every call to IsLocalhostIp.
            return System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()
                    .Select(p => p.GetIPProperties())
                    .SelectMany(p => p.UnicastAddresses)
                    .Where(p => p.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(p.Address))
                    .Select(ip => ip.Address.ToString());
        }

    }


}
