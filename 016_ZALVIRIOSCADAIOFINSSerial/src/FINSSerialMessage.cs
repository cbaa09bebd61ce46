/*
 * Checks and decodes one ASCII FINS reply, using fixed character positions in MessageStr. It first
 * checks the XOR value, then the end code, and only then decodes data, and only for read replies.
 * Failures are reported through ErrorMsg rather than thrown, which HandleResponse relies on.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.FINSSerial
{
    /// <summary>
    /// FINS 串口通信响应解析
    /// </summary>
    public class FINSSerialMessage : PlcResponseCommand
    {
        /// <summary>
        /// 创建
        /// </summary>
        /// <param name="device"></param>
        /// <param name="tagArea"></param>
        public FINSSerialMessage(PlcDevice device, RegArea tagArea) : base(device, tagArea)
        {
        }

        /// <summary>
        /// 一个一个的解析
        /// </summary>
        /// <param name="responseMsg"></param>
        public override void Decoding(List<byte> responseMsg)
        {
            try
            {
                // The check value covers every character except the last four. Those are the two
                // check characters followed by "*" and CR.
                var xor = MessageStr.CheckXOR(0, MessageStr.Length - 4);
                if (xor == MessageStr.Substring(MessageStr.Length - 4, 2))
                {
                    // The end code sits at characters 19 through 22, and "0000" means the PLC
                    // reported no error.
                    if (MessageStr.Substring(19, 4) == "0000")
                    {
                        // Data is extracted only when the command echo at characters 15 through 18
                        // is the read code. Write replies end here with no error.
                        if (MessageStr.Substring(15, 4) == "0101")
                        {
                            DataBody = responseMsg.SubBody(23, responseMsg.Count - 4);
                            if (RegArea.RegDataType == RegDataType.int16 || RegArea.RegDataType == RegDataType.int32)
                            {
                                Data = DataBody.Decoding(Device, RegArea);
                            }
                            else
                            {
                                // Bit reads arrive as whole words, so they are decoded as int16
                                // words with high byte first before being split into bits.
                                var bitRegArea = new RegArea()
                                {
                                    AddressWidth = AddressWidth.Bit16,
                                    ASCIITowByteSeq = TowByteSeq.AB,
                                    RegDataType = RegDataType.int16
                                };
                                DataBody.Decoding(Device, bitRegArea).ForEach(t =>
                                {
                                    for (int i = 0; i < 16; i++)
                                    {
                                        // Bits are taken lowest first. For example, word 0x0005
                                        // yields 1, 0, 1 followed by thirteen zeros, one value per
                                        // bit address.
                                        Data.Add(t >> i & 1);
                                    }
                                });
                            }
                        }
                    }
                    else
                    {
                        ErrorMsg = "Fins 收到错误码:" + MessageStr.Substring(19, 4);
                    }
                }
                else
                {
                    ErrorMsg = "Fins xor 校验错误";
                }
            }
            catch (Exception e)
            {
                // Any exception during the substring work or decoding, for example from a reply
                // too short for these positions, becomes an error message instead of propagating.
                ErrorMsg = "Fins 数据解析时发生错误:" + e.Message;
                e.Print();
            }
        }
    }
}
