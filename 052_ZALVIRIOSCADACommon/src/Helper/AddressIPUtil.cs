/*
 * Finds this machine's IPv4 addresses by a DNS lookup of its own host name, and checks whether a
 * value is a dotted IPv4 string.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public class AddressIPUtil
    {
        public static string GetLocalIPV4()
        {
            var ipList = (from ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList where ipAddress.AddressFamily == AddressFamily.InterNetwork select ipAddress).OrderBy(x => x.ToString()).ToList();
            if (ipList.Count() > 0)
            {
                return ipList.First().ToString();
            }
            else
            {
                return "localhost";
            }
        }

        public static IPAddress[] GetLocalIPV4s()
        {
            var ips = (from ipAddress in Dns.GetHostEntry(Dns.GetHostName()).AddressList where ipAddress.AddressFamily == AddressFamily.InterNetwork select ipAddress).ToArray();
            return ips;
        }

        public static bool IsValid(object value)
        {
            if (value is string ip && !string.IsNullOrEmpty(ip))
            {
                if (Regex.IsMatch(ip,
                    @"^(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])\.(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])\.(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])\.(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9]?[0-9])$"))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
