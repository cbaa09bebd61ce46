using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.MC1E
{
    public class MC1EMessage : PlcResponseCommand
    {
        public MC1EMessage(PlcDevice device, RegArea tagArea) : base(device, tagArea)
        {
        }

        public override void Decoding(List<byte> ResponseMsg)
        {
            if (ResponseMsg?.Count > 0)
            {
                // Byte 1 of the reply is the completion code, and 0 means success. A reply of a
                // single byte throws an out-of-range exception here.
                if (ResponseMsg[1] == 0)
                {
                    // The 2-byte header is removed, and everything after it is decoded using the
                    // parent area's layout.
                    this.DataBody = ResponseMsg.SubBody(2, int.MaxValue);
                    this.Data = this.DataBody.Decoding(this.Device, RegArea.ParentRegArea);
                }
                else
                {
                    // A non-zero code is reported in hex, and Data stays unset.
                    this.MessageStr = $"{this.GetType()} 返回错误,错误码是{ResponseMsg[1].ToString("X2")}";
                }
            }
            else
            {
                this.MessageStr = $"{this.GetType()} 返回的消息为空";
            }
        }
    }
}
