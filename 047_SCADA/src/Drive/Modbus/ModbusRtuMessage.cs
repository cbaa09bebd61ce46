/*
 * Decodes a Modbus reply held in RTU form and records any failure in ErrorMsg instead of throwing.
 * It checks the device address and CRC and leaves write echoes undecoded. Read replies become Data
 * through MsgExtersion, and exception codes are mapped to messages.
 */
using System;
using System.Collections.Generic;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// 表示ModbusRtu或ModbusTcp返回的报文信息
    /// </summary>
    internal class ModbusRtuMessage:BaseMessage
    {
        public ModbusRtuMessage(BaseProtocol Protocal, RegArea RegArea) : base(Protocal, RegArea)
        {

        }

        public override void Decoding(List<byte>ResponseMsg)
        {
            try
            {
                // Replies carrying any other slave address are rejected.
                if (base.MessageBody[0] == (byte)Protocol.DeviceAddress)
                {
                    // Running CheckCRC over a frame that includes its own CRC gives 0 when the
                    // frame is intact.
                    if (ResponseMsg.CheckCRC() == 0)
                    {
                        // Write function codes and Ws2812Control only echo the request, so there
                        // is nothing to decode.
                        if (MessageBody[1] == 0x05 || MessageBody[1] == 0x06 || MessageBody[1] == 0x0F || MessageBody[1] == 0x10 || MessageBody[1] == (byte)ModbusFunCode.Ws2812Control)
                        {
                        }
                        else if (MessageBody[1] == 0x01 || MessageBody[1] == 0x02 || MessageBody[1] == 0x03 || MessageBody[1] == 0x04)
                        {
                            // Skips the address, function code and byte count, and leaves out the
                            // 2 CRC bytes.
                            DataBody = MsgExtersion.SubBody(ResponseMsg, 3, ResponseMsg.Count - 2);
                            if (RegArea.AddressType == AddressType.MixHex)
                            {
                                //混合进制需要转成二进制后解码并添加到数据体
                                var tmpBuf = MsgExtersion.Decoding(DataBody, Protocol, this.RegArea.ParentRegArea);
                                tmpBuf.ForEach(t => {
                                    // Each decoded 16-bit word becomes 16 bit values, bit 0 first.
                                    // Example: 0x0005 adds 1,0,1 then thirteen 0s.
                                    for (int bitIndex = 0; bitIndex < 16; bitIndex++)
                                    {
                                        Data.Add((t >> bitIndex) & 1);
                                    }
                                });
                            }
                            else
                            {
                                Data = MsgExtersion.Decoding(DataBody,Protocol,this.RegArea);
                            }
                        }
                        else
                        {
                            // Any other function code, such as an exception reply with bit 7 set,
                            // is treated as an error whose code is in byte 2. Codes outside 1 to 4
                            // leave ErrorMsg unchanged.
                            if (MessageBody[2] == 0x01) ErrorMsg = GetType().Name + " 非法数据地址";
                            if (MessageBody[2] == 0x02) ErrorMsg = GetType().Name + " 非法功能码";
                            if (MessageBody[2] == 0x03) ErrorMsg = GetType().Name + " 非法数据";
                            if (MessageBody[2] == 0x04) ErrorMsg = GetType().Name + " 从设备故障";
                        }
                    }
                    else
                    {
                        ErrorMsg = this.GetType().Name + " 返回结果CRC校验错误";
                    }
                }
                else
                {
                    ErrorMsg =this.GetType().Name+ " 设备返回的地址不正确";
                }
            }
            catch (Exception e)
            {
                // Frames too short for the indexes above throw and end up here as an error
                // message.
                ScadaExtersion.Print(e);
                ErrorMsg = e.Message;
            }
        }
    }
}
