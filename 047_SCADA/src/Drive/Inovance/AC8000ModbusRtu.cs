/*
 * Drives an AC800 over Modbus RTU: register areas, command building, reads and writes come from
 * the TCP driver, and only the send step is routed through the RTU helper.
 */
using System.ComponentModel;

using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;

namespace SCADA.Drive.Inovance
{
    [Company("汇川(Inovance)")]
    [DisplayName("汇川 AC800(ModbusRtu)")]
    [Description("此协议 支持汇川AC800系列 使用PLC上自带的以太网口")]
    [DefaultCommWay(typeof(SerialComm), Port = 502)]
    public class AC8000ModbusRtu : AC8000ModbusTcp
    {
        public AC8000ModbusRtu(IComm CommWay, int Address) : base(CommWay, Address)
        {
            TargetDevice = "AC800";
            CodeType = CodeType.Bin;
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            return ModbusHelper.ModbusRtuSendCmd(this, Comm, cmd, Log);
        }
    }
}
