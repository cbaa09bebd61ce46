/*
 * Decodes an ASCII SLMP response. When the base class holds a non-empty MessageBody, the text must
 * start with 'D' and carry a zero end code; the response from offset 22 then goes to
 * ExTool.Decoding, which fills Data. In every other case, including an exception, ErrorMsg holds
 * the reason.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.SLMP
{
    public class SLMPASCIIMessage : PlcResponseCommand
    {
        public SLMPASCIIMessage(PlcDevice Protocol, RegArea TagArea) : base(Protocol, TagArea)
        {
        }

        public override void Decoding(List<byte> ResponseMsg)
        {
            try
            {
                if (MessageBody?.Count > 0)
                {
                    // Characters 18 to 21 are parsed as one hex number and only zero counts as
                    // success; non-hex text makes Convert throw, and the catch below records it.
                    if (MessageStr[0] == 'D' && Convert.ToInt32(MessageStr.Substring(18, 4), 16) == 0)
                    {
                        DataBody = ExTool.SubBody(ResponseMsg, 22);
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
