using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IO.S7200Smart;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.S7200
{
    /// <summary>
    /// PPI应答帧: 68 LE LE 68, DA SA FC, the S7 ack-data PDU, FCS, 16. The S7 part sits at the same
    /// offsets as behind TPKT/COTP (function code at 19, return code at 21, data from 25), so it is
    /// decoded as an S7-200 Smart reply once the frame and its checksum are checked.
    /// </summary>
    public class S7200PPIMessage : S7200SmartMessage
    {
        public S7200PPIMessage(PlcDevice device, RegArea regArea) : base(device, regArea)
        {
        }

        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg.Count < 9 || responseMsg[0] != 0x68 || responseMsg[3] != 0x68 || responseMsg.Last() != 0x16
                || responseMsg[1] + 6 != responseMsg.Count)
            {
                ErrorMsg = $"{GetType().Name} PPI帧格式不正确";
                return;
            }
            if (responseMsg.CheckSum(4, responseMsg.Count - 2) != responseMsg[responseMsg.Count - 2])
            {
                ErrorMsg = $"{GetType().Name} PPI帧校验和不正确";
                return;
            }
            base.Decoding(responseMsg.Take(responseMsg.Count - 2).ToList());
        }
    }
}
