/*
 * Decodes a binary Modbus RTU reply. After the caller stores the frame through SetMessageBody,
 * Decoding checks the address byte and verifies the CRC of the passed ResponseMsg. It then returns
 * at once for write replies, extracts and converts the data for read replies, or records an
 * exception or check failure in ErrorMsg. The address and function tests read MessageBody, while
 * the CRC check and data extraction read ResponseMsg, so both must hold the same frame.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    /// <summary>
    /// ModbusRtu信息。
    /// </summary>
    public class ModbusRtuMessage : PlcResponseCommand
    {
        /// <summary>
        /// 初始化Rtu命令。
        /// </summary>
        /// <param name="plcDevice">PLC设备。</param>
        /// <param name="regArea">数据区。</param>
        public ModbusRtuMessage(PlcDevice plcDevice, RegArea regArea) : base(plcDevice, regArea)
        {

        }

        /// <summary>
        /// Sets the reply bytes, which decodes them, and returns this message.
        /// </summary>
        public ModbusRtuMessage SetMessageBody(List<byte> messageBody)
        {
            // Returning this lets a caller chain the setter straight into a further call on the
            // same message.
            MessageBody = messageBody;
            return this;
        }

        /// <summary>
        /// 解码信息。
        /// </summary>
        /// <param name="ResponseMsg">返回信息。</param>
        public override void Decoding(List<byte> ResponseMsg)
        {
            if (MessageBody[0] == (byte)Device.PlcProtocolConfig.DeviceNo)
            {
                // A CheckCRC result of zero is the only case treated as a valid frame; any other
                // value leads to the CRC error text below.
                if (ExTool.CheckCRC(ResponseMsg) == 0)
                {
                    // Function 0x41 is handled like the standard write codes: nothing is decoded
                    // and ErrorMsg is left as it is.
                    if (MessageBody[1] == 0x05 || MessageBody[1] == 0x06 || MessageBody[1] == 0x0F || MessageBody[1] == 0x10 || MessageBody[1] == 0x41)
                    {
                        // 写入指令，跳过返回数据解析
                        return;
                    }
                    if (MessageBody[1] == 0x01 || MessageBody[1] == 0x02 || MessageBody[1] == 0x03 || MessageBody[1] == 0x04)
                    {
                        do
                        {
                            // 读取命令，解析DataBody
                            DataBody = ExTool.SubBody(ResponseMsg, 3, ResponseMsg.Count - 2);
                            // 将byte返回值转化为具体数据
                            Data = ExTool.Decoding(DataBody, Device, RegArea);
                        } while (false);
                        return;
                    }
                    // Any other function code is read as an exception reply whose third byte
                    // selects the message; a value outside 1 to 4 leaves ErrorMsg unchanged.
                    if (MessageBody[2] == 0x01)
                    {
                        ErrorMsg = GetType().Name + " 非法数据地址";
                    }
                    if (MessageBody[2] == 0x02)
                    {
                        ErrorMsg = GetType().Name + " 非法功能码";
                    }
                    if (MessageBody[2] == 0x03)
                    {
                        ErrorMsg = GetType().Name + " 非法数据";
                    }
                    if (MessageBody[2] == 0x04)
                    {
                        ErrorMsg = GetType().Name + " 从设备故障";
                        return;
                    }
                }
                else
                {
                    ErrorMsg = GetType().Name + " 返回结果CRC校验错误";
                }
            }
            else
            {
                ErrorMsg = GetType().Name + " 设备返回的地址不正确";
            }
        }
    }
}
