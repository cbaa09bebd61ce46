/*
 * Decodes an FX response. ACK is a bare acknowledgement with no data. STX marks a data reply whose
 * checksum is verified before the body is decoded, and NAK sets an error. Any other first byte
 * leaves Data and ErrorMsg untouched.
 */
using System.Collections.Generic;

namespace SCADA.Drive.Mitsubishi.FX
{
    internal class FxMessage : BaseMessage
    {
        public FxMessage(BaseProtocol Protocol, RegArea TagArea) : base(Protocol, TagArea)
        {
        }

        public override void Decoding(List<byte> ResponseMsg)
        {
            // An empty response throws here, since nothing in this method catches it.
            if (ResponseMsg[0] == 0x06) //直接确认
            {
                return;
            }


            if (ResponseMsg[0] == 0x02) //回应成功
            {
                // The last two characters of MessageStr must equal the checksum computed over the
                // text from position 1.
                if (MessageStr.Substring(MessageStr.Length - 2) == ScadaExtersion.CheckSum(MessageStr, 1, MessageStr.Length - 2))
                {
                    DataBody = MsgExtersion.SubBody(ResponseMsg, ASCII.ETX, 1);


                    //如果是D32766位寄存器
                    if (RegArea.AddressType == AddressType.MixHex)
                    {
                        var tempData = MsgExtersion.Decoding(DataBody, Protocol, RegArea.ParentRegArea);
                        // Each decoded word is split into 16 bits, least significant first; the
                        // value 5 adds 1, 0, 1 and then thirteen zeros.
                        tempData.ForEach(t =>
                        {
                            for (int i = 0; i < 16; i++)
                            {
                                Data.Add((t >> i) & 1);
                            }
                        });


                        return;
                    }


                    Data = MsgExtersion.Decoding(DataBody, Protocol, RegArea);
                    return;
                }
                ErrorMsg = "Fx PLC 响应和校验错误";
            }
            else if (ResponseMsg[0] == ASCII.NAK) //否定应答
            {
                ErrorMsg = "Fx PLC响应错误";
            }
        }
    }
}
