/*
 * Decodes a binary SLMP response. A non-empty MessageBody whose first byte is 0xD0 and whose bytes
 * 9 and 10 are both zero passes the response from offset 11 to ExTool.Decoding, which fills Data.
 * In every other case, including an exception, ErrorMsg records why.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.SLMP
{
    public class SLMPBinMessage : PlcResponseCommand
    {
        public SLMPBinMessage(PlcDevice Protocol, RegArea TagArea) : base(Protocol, TagArea)
        {
        }

        public override void Decoding(List<byte> ResponseMsg)
        {
            try
            {
                if (MessageBody?.Count > 0)
                {
                    // Two bytes add up to zero only when both are zero; a body shorter than 11
                    // bytes throws, and the catch stores that message.
                    if (MessageBody[0] == 0xD0 && MessageBody[9] + MessageBody[10] == 0)
                    {
                        DataBody = ExTool.SubBody(ResponseMsg, 11);
                        Data = ExTool.Decoding(DataBody, Device, RegArea.ParentRegArea);
                    }
                    else
                    {
                        ErrorMsg = $"{GetType()}响应结果中有错误";
                    }
                }
                else
                {
                    ErrorMsg = $"{GetType()}数据长度小于0";
                }
            }
            catch (Exception e)
            {
                ErrorMsg = e.Message;
            }
        }
    }
}
