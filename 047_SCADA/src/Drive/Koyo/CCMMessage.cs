/*
 * Decodes a CCM response. A reply that starts with ACK and has STX next has its STX–ETX body
 * decoded into Data using the protocol and register area. Any other first byte sets ErrorMsg.
 */
using System;
using System.Collections.Generic;

namespace SCADA.Drive.Koyo
{
    internal class CCMMessage : BaseMessage
    {
        public CCMMessage(BaseProtocol protocol, RegArea tagArea) : base(protocol, tagArea)
        {
        }

        public override void Decoding(List<byte> ResponseMsg)
        {
            try
            {
                //响应信息 001+01=11000XXX   006+01=00000XXX

                //响应开始 06 表示成功响应
                if (ResponseMsg[0] == 0x06)
                {
                    // An ACK with no STX after it leaves both Data and ErrorMsg untouched.
                    if (ResponseMsg.Count > 1 && ResponseMsg[1] == 0x02)
                    {
                        DataBody = MsgExtersion.SubBody(ResponseMsg, ASCII.STX, ASCII.ETX);  //截取报文体 根据请求数据的长度
                        Data = MsgExtersion.Decoding(DataBody, Protocol, this.RegArea);
                    }
                }
                else ErrorMsg = GetType().Name + "消息的头部不正确";
            }
            catch (Exception ex)
            {
                // An empty response lands here as well, because indexing it throws.
                ScadaExtersion.Print(ex);
                ErrorMsg = GetType().Name + " " + ex.Message;
            }
        }
    }
}
