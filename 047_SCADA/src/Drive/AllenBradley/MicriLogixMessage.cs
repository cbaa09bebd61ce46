/*
 * Decodes a reply whose status byte sits at offset 34 and whose data starts at offset 37, turning
 * that data into values through MsgExtersion with the protocol and register area.
 */
using System.Collections.Generic;

namespace SCADA.Drive.AllenBradley
{
    class MicriLogixMessage : BaseMessage
    {
        public MicriLogixMessage(BaseProtocol protocol, RegArea regArea) : base(protocol, regArea)
        {

        }

        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg.Count >= 37)
            {
                // Zero means success; any other status sets only ErrorMsg.
                if (responseMsg[34] == 0)
                {
                    DataBody = MsgExtersion.SubBody(responseMsg, 37, int.MaxValue);
                    Data = MsgExtersion.Decoding(DataBody, Protocol, RegArea);
                }
                else
                {
                    ErrorMsg = $"{GetType()}操作失败";
                }
            }
            else
            {
                ErrorMsg = $"{GetType()} 消息主体长度不能小于37个字节";
            }
        }
    }
}
