/*
 * Parses a response frame for one register area. Byte 19 selects read or write handling, and
 * failures are left in ErrorMsg rather than thrown.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    public class S7200SmartMessage : PlcResponseCommand
    {
        public S7200SmartMessage(PlcDevice device, RegArea regArea) : base(device, regArea)
        {

        }

        public override void Decoding(List<byte> responseMsg)
        {
            try
            {
                if (responseMsg[19] == (byte)FunctionCode.Read)
                {
                    // The payload is taken from offset 25 of the response.
                    DataBody = ExTool.SubBody(responseMsg, 25, int.MaxValue);
                    // Timer groups are 5 bytes, reversed, with the first four read, so 00 00 00 01
                    // 2C gives 300. Counter groups are 3 bytes, so 00 01 F4 gives 500. These two
                    // areas append to Data, while others replace it.
                    if (RegArea.AreaName == "T")
                        for (int i = 0; i < DataBody.Count; i += 5)
                            Data.Add(
                                BitConverter.ToInt32(DataBody
                                .Skip(i).Take(5).Reverse().ToArray(), 0)
                                );
                    else if (RegArea.AreaName == "C")
                        for (int i = 0; i < DataBody.Count; i += 3)
                            Data.Add(
                                BitConverter.ToUInt16(DataBody
                                .Skip(i).Take(3).Reverse().ToArray(), 0)
                                );
                    else
                        Data = ExTool.Decoding(DataBody, Device, RegArea);
                    if (Data.Count <= 0)
                        ErrorMsg = $"{GetType().Name} 读取命令发送后收到的数据长度为0";
                }
                else if (responseMsg[19] == (byte)FunctionCode.Write)
                {
                    // A write counts as successful only when byte 21 is 0xFF, and then ErrorMsg
                    // stays unset.
                    if (responseMsg[21] == 0xff)
                        return;
                    else
                        ErrorMsg = $"{GetType().Name} 在写入数据时收到的返回结果是失败";
                }
                else
                    ErrorMsg = $"{GetType().Name} 消息中没有找到正确的读写标志";
            }
            catch (Exception ee)
            {
                // A response too short for the fixed offsets also ends up here.
                ExTool.Print(ee);
                ErrorMsg = $"{GetType().Name} 数据解析时发生错误,错误内容是 {ee.Message}";
            }
        }
    }
}
