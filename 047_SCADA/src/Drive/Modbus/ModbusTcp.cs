/*
 * A Modbus TCP master that reuses the ModbusRtu setup, marks itself as a binary TCP target and
 * sends every command through ModbusHelper.ModbusTcpSendCmd.
 */
using System.ComponentModel;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// ModebusTcp 默认端口502 \r\n
    /// 地址范围:000001~065536、100001~165536、400001~465536、300001~365536、
    /// </summary>
    [Attr.Company("莫迪康(Modicon)")]
    [DisplayName("ModbusTcp(主站)")]
    [Description("ModebusTcp 默认端口502 \r\n" +
        "地址范围:000001~065536、100001~165536、400001~465536、300001~365536、")]
    [Attr.DefaultCommWay(typeof(Comm.TcpComm), Port = 502)]
    public class ModbusTcp : ModbusRtu
    {
        /// <summary>
        /// Each instance has its own counter, passed by ref so the helper can update it from one
        /// send to the next.
        /// </summary>
        private int cmdIndex = 0;
        public ModbusTcp(Comm.IComm comm, int address = 1) : base(comm, address)
        {
            TargetDevice = nameof(ModbusTcp);
            CodeType = CodeType.Bin;
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            return ModbusHelper.ModbusTcpSendCmd(this, Comm, cmd, ref cmdIndex, Log);
        }
    }
}
