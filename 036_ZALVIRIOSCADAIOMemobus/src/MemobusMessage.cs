/*
 * Decodes a Memobus reply frame. On a normal reply it cuts out the data after the fixed prefix and
 * converts it to tag values; on a short reply it records an error text instead of data.
 * MemobusDevice.HandleResponse checks ErrorMsg and, for Long areas, builds Data itself from
 * DataBody.
 */
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Config;
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.Memobus
{
    public class MemobusMessage :PlcResponseCommand
    {
        public MemobusMessage(PlcDevice device, RegArea regArea) : base(device, regArea)
        {
        }

        public override void Decoding(List<byte> responseMsg)
        {
            try
            {
                if (responseMsg.Count >= 20)
                {
                    int startIndex = 0;
                    // In a frame laid out like the request MemobusCmd encodes, index 15 holds the
                    // sub-function code. The data starts at 20 when that code is 0x41 and at 22
                    // otherwise.
                    if (responseMsg[15] == 0x41)//读返回否是0x41
                    {
                        startIndex = 20;
                    }
                    else//写返回
                    {
                        startIndex = 22;
                    }
                    DataBody = ExTool.SubBody(MessageBody, startIndex);
                    if (RegArea.RegDataType != RegDataType.Long)
                    {
                        Data = ExTool.Decoding(DataBody, Device, RegArea);
                    }
                }
                else
                {
                    // An 18-byte reply is treated as an error reply whose code is its last byte.
                    if (responseMsg.Count==18)
                    {
                        switch (responseMsg[17])
                        {
                            case 1:
                                ErrorMsg = "SFC异常";
                                break;
                            case 2:
                                ErrorMsg = "引用编号异常";
                                break;
                            case 3:
                                ErrorMsg = "数据数异常";
                                break;
                            default:
                                ErrorMsg = "未定义错误";
                                break;
                        }
                    }
                    else//异常响应
                    {
                        ErrorMsg = "消息头不到12字节";
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorMsg = ex.Message;
            }
        }
    }
}
