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
                // The completion code is byte 1 in binary, the hex pair at characters 2 to 3 in
                // ASCII; 0 means success. A reply of a single byte throws an out-of-range
                // exception here.
                bool ascii = this.Device.CodeType == IOCore.Config.CodeType.ASCII;
                int code = ascii ? System.Convert.ToInt32(this.MessageStr.Substring(2, 2), 16) : ResponseMsg[1];
                if (code == 0)
                {
                    // The header (2 bytes, or 4 characters in ASCII) is removed, and everything
                    // after it is decoded using the parent area's layout.
                    this.DataBody = ResponseMsg.SubBody(ascii ? 4 : 2, int.MaxValue);
                    if (ascii && RegArea.ParentRegArea.RegDataType == IOCore.Config.RegDataType.Bit)
                    {
                        // Bit devices come as words; their text is high byte first, but the bits
                        // count from the low byte, so each word's two byte pairs are swapped.
                        var swapped = new List<byte>();
                        for (int i = 0; i + 3 < DataBody.Count; i += 4)
                            swapped.AddRange(new[] { DataBody[i + 2], DataBody[i + 3], DataBody[i], DataBody[i + 1] });
                        this.DataBody = swapped;
                    }
                    this.Data = this.DataBody.Decoding(this.Device, RegArea.ParentRegArea);
                }
                else
                {
                    // A non-zero code is reported in hex, and Data stays unset.
                    this.ErrorMsg = $"{this.GetType()} 返回错误,错误码是{code:X2}";
                }
            }
            else
            {
                this.ErrorMsg = $"{this.GetType()} 返回的消息为空";
            }
        }
    }
}
