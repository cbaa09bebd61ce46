using System.Collections.Generic;
using System.Text;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    /// <summary>
    /// Modbus TCP 通讯协议
    /// </summary>
    public abstract class BaseModbuTcp: BaseModbus
    {
        protected override BaseModbusCommand CreateCmd(string RegName, 
            CommandType DataDirect = ZALVIRIO.SCADA.IOCore.Command.CommandType.Read, int DataLength = 1)
        {
            // Builds a ModbusTcpCommand, so frames from this class carry the MBAP header and no CRC.
            BaseModbusCommand cmd = new ModbusTcpCommand()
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


    /// <summary>
    /// Modbus TCP 的命令
    /// </summary>
    public class ModbusTcpCommand : ModbusRtuCommand
    {
        /// <summary>
        /// 按设置规则编码
        /// </summary>
        /// <returns></returns>
        public override List<byte> Encoding()
        {
            // Reuses the RTU PDU. The six bytes in front are the transaction and protocol ids (0)
            // and the length field, the count of unit id and PDU; the two-byte CRC is dropped.
            List<byte> tmpSendByte = base.Encoding();
            tmpSendByte.RemoveRange(tmpSendByte.Count - 2, 2);
            tmpSendByte.InsertRange(0, new List<byte>() { 0, 0, 0, 0, (byte)(tmpSendByte.Count >> 8), (byte)tmpSendByte.Count });
            return tmpSendByte;
        }
    }
}
