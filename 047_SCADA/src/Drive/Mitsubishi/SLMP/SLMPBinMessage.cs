/*
 * Decodes an SLMP binary reply. A reply starting with 0xD0 with zero in bytes 9 and 10 has its
 * data from offset 11 decoded into Data. An empty reply, any other reply, or an exception such as
 * a too-short list sets ErrorMsg instead.
 */
using SCADA.Extersions;
using System;
using System.Collections.Generic;

namespace SCADA.Drive.Mitsubishi.SLMP
{
    class SLMPBinMessage : BaseMessage
    {

        public SLMPBinMessage(BaseProtocol Protocol, RegArea TagArea) : base(Protocol, TagArea)
        {
        }

        public override void Decoding(List<byte> ResponseMsg)
        {
            try
            {
                if (ResponseMsg?.Count > 0)
                {
                    if (ResponseMsg[0] == 0xD0 && ResponseMsg[9] + ResponseMsg[10] == 0x00)
                    {
                        DataBody = MsgExtersion.SubBody(ResponseMsg, 11);
                        // A bit-in-word area arrives as whole words, so it is decoded with the
                        // parent word area and then split into bits.
                        if (RegArea.AddressType == AddressType.MixHex)
                        {
                            var t = MsgExtersion.Decoding(DataBody, Protocol, RegArea.ParentRegArea);
							// Each word yields 16 values, lowest bit first: 0x0005 gives 1, 0, 1
							// and then thirteen zeros.
							t.ForEach(i => { for (int j = 0; j < 16; j++)Data.Add((i >> j) & 0x0001); });
                        }
                        else
                        {
							Data = MsgExtersion.Decoding(DataBody, Protocol, RegArea);
						}
                        return; 
                    }

                    ErrorMsg = $"{GetType()}响应结果中有错误";
                }else
                {
                    ErrorMsg = $"{GetType()}数据长度小于0";
                }
            }
            catch (Exception e)
            {
                ErrorMsg = e.Message;
                Log?.Error(e);
            }
        }
    }
}
