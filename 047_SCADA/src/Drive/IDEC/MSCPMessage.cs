/*
 * Decodes an IDEC reply, which must start with byte 0x06 and carry a matching XOR checksum. Only a
 * status byte of 0x30 at index 3 leads to data being decoded. A bad checksum or any other status
 * leaves both Data and ErrorMsg unset.
 */
using System.Collections.Generic;

namespace SCADA.Drive.IDEC
{
    internal class MSCPMessage : BaseMessage
    {
        public MSCPMessage(BaseProtocol device, RegArea regArea) : base(device, regArea) { }

        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg.Count > 0)
            {
                if (responseMsg[0] == 0x06)
                {
                    if (ScadaExtersion.CheckXOR(MessageStr, 0, MessageStr.Length - 3) == MessageStr.Substring(MessageStr.Length - 3, 2))
                    {
                        if (responseMsg[3] == 0x30)//正常应答

                        {
                            // The data stops before the last three bytes, which are the two
                            // checksum characters and the end byte.
                            DataBody = MsgExtersion.SubBody(responseMsg, 4, responseMsg.Count - 3);
                            Data = MsgExtersion.Decoding(DataBody, Protocol, this.RegArea);
                        }
                    }
                }
                else ErrorMsg = "响应头不正确";
            }
            else ErrorMsg = "收到的数据为空";
        }
    }
}
