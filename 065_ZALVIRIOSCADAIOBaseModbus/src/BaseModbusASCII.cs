using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    /// <summary>
    /// Modbus ASCII 通讯协议
    /// </summary>
    public abstract class BaseModbusASCII: BaseModbus
    {
        /// <summary>
        /// Builds a ModbusASCIICommand, so frames from this class are
        /// encoded as ASCII hex with an LRC.
        /// </summary>
        protected override BaseModbusCommand CreateCmd(string RegName, 
            CommandType DataDirect = ZALVIRIO.SCADA.IOCore.Command.CommandType.Read, int DataLength = 1)
        {
            BaseModbusCommand cmd = new ModbusASCIICommand()
            {
                DeviceAddress = PlcProtocolConfig.DeviceNo,
                RegArea = GetRegArea(ExTool.AreaParse(RegName)),
                CommandType = DataDirect,
                DataLength = DataLength,
                Address = ExTool.AddrParse(RegName)
            };
            return cmd;
        }
    }
}
