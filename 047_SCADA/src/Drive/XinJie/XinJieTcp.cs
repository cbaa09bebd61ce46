/*
 * Sends the RTU-built commands inherited from XinJieRtu over TCP through
 * ModbusHelper.ModbusTcpSendCmd.
 */
using System.ComponentModel;
using System.IO.Ports;
using System.Net.Sockets;
using SCADA.Attr;


namespace SCADA.Drive.XinJie
{
    [Company("信捷(XINJIE)")]
    [DisplayName("信捷PLC XD/XL CPU(TCP)")]
    [Description("此协议 支持台达 DVP CPU通信,默认参数 9600,E,7,1,地址是2")]
    [DefaultCommWay(typeof(Comm.TcpComm), Port = 502)]
    public class XinJieTcp : XinJieRtu
    {
        public XinJieTcp(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {
        }
        /// <summary>
        /// Transaction counter starting at 1, passed by ref so the helper can update it across
        /// commands on this instance.
        /// </summary>
        int cmdIndex = 1;
        public XinJieTcp(Comm.IComm comm, int address) : base(comm, address)
        {
        }
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            return Modbus.ModbusHelper.ModbusTcpSendCmd(this, Comm, cmd, ref cmdIndex, Log);
        }
    }
}
