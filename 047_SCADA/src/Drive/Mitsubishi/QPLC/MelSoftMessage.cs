/*
 * Checks the reply held in MessageBody. If it is non-empty, starts with 0xD1 and has zero in bytes
 * 39 and 40, the passed response from offset 41 is decoded into Data for the area; otherwise, or
 * on any exception, ErrorMsg is set.
 */
using SCADA.Extersions;
using System;
using System.Collections.Generic;

namespace SCADA.Drive.Mitsubishi.QPLC
{
    public class MelSoftMessage : BaseMessage
    {
        public MelSoftMessage(BaseProtocol protocol, RegArea tagArea) : base(protocol, tagArea) { }
        public override void Decoding(List<byte> responseMsg)
        {
            try
            {
                if (MessageBody?.Count > 0)
                {
                    // Bytes are never negative, so their sum is zero only when both bytes are
                    // zero.
                    if (MessageBody[0] == 0xD1 && MessageBody[39] + MessageBody[40] == 0x00)
                    {
                        DataBody = MsgExtersion.SubBody(responseMsg, 41);
                        Data = MsgExtersion.Decoding(DataBody, Protocol, RegArea);
                        return;
                    }
                    ErrorMsg = "响应结果中有错误";
                }
                else
                {
                    ErrorMsg = "数据长度小于0";
                }
            }
            catch (Exception e)
            {
                ErrorMsg = e.Message;
                ScadaExtersion.PrintDebugLine(e.Message);
            }
        }
    }
}
