/*
 * Static helpers find this host's first IPv4 address and turn a literal or a host name into an
 * address. An instance method sets TCP keep-alive and related options on a socket.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;

namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// 工具类
    /// </summary>
    public class NetHelper
    {
        /// <summary>
        ///  获取本机默认的IP地址
        /// </summary>
        /// <returns></returns>
        public static IPAddress GetDefaultAddress()
        {
            // Returns the first IPv4 address DNS gives for the machine name, or null when there is
            // none. IPv6 entries are skipped, and DNS errors are not caught here.
            var addresses = Dns.GetHostAddresses(Environment.MachineName);
            if (addresses.Length == 0)
                return null;
            foreach (var address in addresses)
            {
                // 如果找到，退出
                if (address.AddressFamily.Equals(AddressFamily.InterNetwork))
                {
                    return address;
                }
            }
            return null;
        }

        public static IPAddress ResolveIp(string hostAddress)
        {
            // A literal address, IPv4 or IPv6, is returned without any DNS lookup.
            if (IPAddress.TryParse(hostAddress,out var ipAddress))
                return ipAddress;
            // Otherwise DNS is queried and only IPv4 results are accepted. Lookup errors are
            // swallowed, and the final return yields ipAddress, which is null after a failed
            // parse, so callers get null when nothing usable is found.
            try
            {
                var addresses = Dns.GetHostAddresses(hostAddress);
                if (addresses.Length == 0)
                    return null;
                foreach (var address in addresses)
                {
                    // 如果找到，退出
                    if (address.AddressFamily.Equals(AddressFamily.InterNetwork))
                    {
                        return address;
                    }
                }
            }
            catch
            {
            }
            return ipAddress;
        }

        /// <summary>
        /// 设置KeepAlive
        /// </summary>
        /// <param name="socket"></param>
        /// <param name="keepAlive"></param>
        public void SetSocketKeepAlive(Socket socket, uint keepAlive)
        {
            // Builds the three 32-bit values that IOControlCode.KeepAliveValues expects: on/off (1
            // turns it on), a keep-alive time of 2000 ms, then the retry interval in ms taken from
            // keepAlive. It also disables Nagle delay and lingering on close.
            uint dummy = 0;
            var keepAliveSetting = new byte[Marshal.SizeOf(dummy) * 3];
            var outValue = new byte[Marshal.SizeOf(dummy) * 3];
            BitConverter.GetBytes((uint)1).CopyTo(keepAliveSetting, 0);
            BitConverter.GetBytes((uint)2000).CopyTo(keepAliveSetting, Marshal.SizeOf(dummy));
            BitConverter.GetBytes(keepAlive).CopyTo(keepAliveSetting, Marshal.SizeOf(dummy) * 2);
            socket.IOControl(IOControlCode.KeepAliveValues, keepAliveSetting, outValue);
            socket.NoDelay = true;
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
        }
    }
}
