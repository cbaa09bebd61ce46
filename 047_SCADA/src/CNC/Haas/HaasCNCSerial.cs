/*
 * Haas controller over a serial link; it only sets the base class to the serial model, whose end
 * flags add 0x17.
 */
using SCADA.Attr;
using SCADA.Comm;
using System.ComponentModel;

namespace SCADA.CNC.Haas
{
    [DisplayName("哈斯控制器(串口)")]
    public class HaasCNCSerial : BaseHaasCNC
    {
        public HaasCNCSerial(IComm comm, int addr) : base(comm, CommunicationModel.Serial, addr)
        {
        }
        public HaasCNCSerial(IComm comm, string addr) : this(comm, int.Parse(addr))
        {
        }
    }
}
