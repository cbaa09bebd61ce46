/*
 * Placeholder channel that never opens a socket. Connect, pause and resume do nothing, routing
 * always reports OK, and sends only count bytes.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace SCADA.Comm
{
    /// <summary>
    /// 虚拟通道
    /// </summary>
    [System.ComponentModel.DisplayName("虚拟通道(占位)")]
    public class VirtualComm : BaseSocketComm
    {
        /// <summary>
        /// 虚拟通道
        /// </summary>
        /// <param name="ipAddress"></param>
        /// <param name="port"></param>
        public VirtualComm(string ipAddress, int port) : base(ipAddress, port, ProtocolType.Unknown)
        {
        }

        internal override void BeginConnect()
        {
        }

        public override void Pause()
        {
        }

        public override void Resume()
        {
        }
        /// <summary>
        /// 路由
        /// </summary>
        /// <returns></returns>
        public override bool RouteOK()
        {
            return true;
        }

        public override bool SendBytes(IEnumerable<byte> bytes)
        {
            // Counts without sending anything: for example, passing 8 bytes raises SendCount by 8
            // and still reports success.
            SendCount += bytes.Count();
            return true;
        }
    }
}
