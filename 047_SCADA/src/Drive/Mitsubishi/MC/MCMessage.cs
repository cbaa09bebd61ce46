/*
 * Decodes an ASCII MC Format 1/4 reply. An STX reply is checked against the driver's station
 * number before its data body is decoded, and a NAK reply produces an error text.
 */
using SCADA.Comm;
using System.Collections.Generic;

namespace SCADA.Drive.Mitsubishi.MC
{
    class MCMessage : BaseMessage
    {
        public MCMessage(BaseProtocol Protocol, RegArea TagArea) : base(Protocol, TagArea)
        {
        }

        public override void Decoding(List<byte> responseMsg)
        {

            if (responseMsg?.Count > 0)
            {
                // A first byte other than STX or NAK sets no error text.
                if (responseMsg[0] == 0x02)//正常结束，返回发送数据
                {
                    var head = this.MessageStr.Substring(1, 2);
                    // Protocol must be an MCF1 or a subclass; any other driver makes this cast
                    // throw InvalidCastException.
                    var mc = (MCF1)Protocol;
                    // The tail length is 2 when MCType's numeric value is 0 and 4 otherwise.
                    var tailLength = (1 + (int)mc.MCType) == 1 ? 2 : 4;
                    var cs = this.MessageStr.CheckSum(1, this.MessageStr.Length - tailLength);
                    // The two characters after STX must match the station as two hex digits, such
                    // as "01" for station 1.
                    if (head != Protocol.DeviceAddress.ToString("X2"))
                    {
                        this.MessageStr = $"{GetType()} 消息中设备地址不正确";
                    }
                    else
                    {
                        // The body is cut with ETX as the end marker and offset 5, the length of
                        // STX plus the station and PC number fields.
                        this.DataBody = MsgExtersion.SubBody(responseMsg, ASCII.ETX, 5);
                        this.Data = MsgExtersion.Decoding(this.DataBody, Protocol, this.RegArea);
                    }
                }
                else if (responseMsg[0] == 0x15)//异常NAK拒绝接收响应
                {
                    this.MessageStr = $"{GetType()} 返回错误,PLC拒绝接收数据";
                }
            }
            else
            {
                this.MessageStr = $"{GetType()} 返回的消息为空";
            }

        }
    }
}
