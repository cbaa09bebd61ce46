/*
 * Decodes a MEWTOCOL reply. The code checks its length and XOR checksum, then leaves write replies
 * undecoded, decodes data replies into Data through the device and parent register area, or
 * records a reason in ErrorMsg.
 */
using ZALVIRIO.SCADA.IO.MEWTOCOL;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.MEWTOCOL
{
    class MEWTOCOLMessage : PlcResponseCommand
    {
        public MEWTOCOLMessage(PlcDevice device, RegArea tagArea) : base(device, tagArea)
        { }
        public override void Decoding(List<byte> ResponseMsg)
        {
            if (MessageBody != null && MessageBody.Count > 4)
            {
                // The two characters just before the last one hold the expected checksum, compared
                // against CheckXOR over the rest of the string.
                string strxor = MessageStr.CheckXOR(0, MessageStr.Length - 3);
                if (strxor == MessageStr.Substring(MessageStr.Length - 3, 2))
                {

                    // Byte 0x24 at index 3 marks a normal reply; any other value is reported as an
                    // error.
                    if (MessageBody[3] == 0x24)
                    {
                        string ss = MessageStr.Substring(4, 1);
                        // A W reply carries no data, so DataBody and Data are left unchanged.
                        if (ss == "W")
                        {
                            return;
                        }
                        DataBody = ResponseMsg.SubBody(6, ResponseMsg.Count - 3);
                        Data = DataBody.Decoding(Device, RegArea.ParentRegArea);
                    }
                    else
                    {
                        // Characters 4 and 5 are reported as the error code.
                        ErrorMsg = "收到错误码," + "错误码是" + MessageStr.Substring(4, 2);
                    }
                }
                else
                {
                    ErrorMsg = "消息校验错误";
                }
            }
            else
            {
                ErrorMsg = "收到的数据为空";
            }
        }
    }
}
