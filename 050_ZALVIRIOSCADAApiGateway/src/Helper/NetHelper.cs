/*
 * Static network helpers: a regex check for dotted-quad IPv4 text, and a blocking ICMP ping that
 * reports whether a host is reachable.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Helper
{
    using ZALVIRIO.SCADA.Common.Log;
    using System;
    using System.Net.NetworkInformation;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// net 帮助类.
    /// </summary>
    public class NetHelper
    {
        /// <summary>
        /// 检查IP地址是否合法.
        /// </summary>
        /// <param name="ipAddress">ip地址.</param>
        /// <returns>true--合法 false--非法.</returns>
        public static bool ValidateIPAddress(string ipAddress)
        {
            string constr = "^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$";
            Regex re = new Regex(constr);
            // Surrounding whitespace is trimmed before matching, and the empty string returns
            // false. A null argument throws when Trim is called.
            return (ipAddress != "" && re.IsMatch(ipAddress.Trim()) ? true : false);
        }
        public static bool Ping(string ip)
        {
            Ping pingSender = new Ping();
            // Send blocks until it gets a reply or the default timeout passes. Only
            // IPStatus.Success returns true; a timeout or any other status returns false. An
            // exception from Send, such as a PingException for a host that cannot be resolved,
            // reaches the caller.
            PingReply reply = pingSender.Send(ip);
            if (reply.Status == IPStatus.Success)
            {
                StringBuilder strRevInfo = new StringBuilder();
                return true;
            }
            else
            {
                if (reply.Status == IPStatus.TimedOut)
                {

                }
                else
                {
                   
                }
               
                return false;
            }
        }
    }
}
