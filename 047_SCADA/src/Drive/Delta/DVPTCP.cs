/*
 * Drives Delta DVP CPUs over Modbus TCP. It inherits RTU command building from DVPRtu and replaces
 * only sending.
 */
using System.ComponentModel;

using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;

namespace SCADA.Drive.Delta
{
    [Company("台达(Delta)")]
    [DisplayName("台达DVP CPU(TCP)")]
    [Description("此协议 支持台达 DVP CPU通信,默认端口 502")]
    public class DVPTcp : DVPRtu
    {
        /// <summary>
        /// Passed by reference on every send so the TCP helper can update it between requests on
        /// this instance.
        /// </summary>
        private int cmdIndex = 1;
        public DVPTcp(IComm comm, int address) : base(comm, address)
        {
            CodeType = CodeType.Bin;
        }
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            return ModbusHelper.ModbusTcpSendCmd(this, Comm, cmd, ref cmdIndex, Log);
 
        }
    }
}
