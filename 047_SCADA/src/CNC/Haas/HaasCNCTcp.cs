/*
 * Haas controller over Ethernet; it only sets the base class to the TCP model and its three-byte
 * end flags.
 */
using SCADA.Attr;
using SCADA.Comm;
using System.ComponentModel;

namespace SCADA.CNC.Haas
{
    [DisplayName("哈斯控制器(以太网)")]
    public class HaasCNCTcp  : BaseHaasCNC
    {
        public HaasCNCTcp(IComm comm, int addr) : base(comm, CommunicationModel.Tcp, addr)
        {
        }
        public HaasCNCTcp(IComm comm, string addr) : this(comm, int.Parse(addr))
        {
        }
    }


}
