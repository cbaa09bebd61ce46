/*
 * Decodes a PLC reply whose byte 1 is a status code: zero means the bytes from index 2 become
 * DataBody and are decoded into Data; any other code is written to MessageStr as two hex digits.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.SellaRen.CAN
{
  public class CANMessage : PlcResponseCommand
  {
    public CANMessage(PlcDevice device, RegArea tagArea) : base(device, tagArea)
    {
    }

    public override void Decoding(List<byte> ResponseMsg)
    {
      // A null, empty or status-less reply gets the empty-message error.
      if (ResponseMsg?.Count > 1)
      {
        // Index 0 is never read here; only the status byte decides between decoding and error.
        if (ResponseMsg[1] == 0)
        {
          this.DataBody = ExTool.SubBody(ResponseMsg, 2, int.MaxValue);
          // Decodes against the parent register area, not this command's own.
          this.Data = ExTool.Decoding(this.DataBody, this.Device, this.RegArea.ParentRegArea);
        }
        else
          this.MessageStr = string.Format("{0} 返回错误,错误码是{1}", this.GetType(), ResponseMsg[1].ToString("X2"));
      }
      else
        this.MessageStr = string.Format("{0} 返回的消息为空", this.GetType());
    }
  }
}
