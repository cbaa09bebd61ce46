using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IO.S7200Smart;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.S7200
{
    /// <summary>
    /// PPI请求帧: the S7 read/write job of the S7-200 Smart command, carried in a PPI SD2 frame
    /// instead of TPKT/COTP: 68 LE LE 68, DA (DeviceAddress), SA 00 (master), FC 6C, the S7 PDU,
    /// FCS (8-bit sum from DA), 16. The PLC answers E5; the data come with the 10 DA 00 5C poll.
    /// </summary>
    public class S7200PPICommand : S7200SmartCmd
    {
        public override List<byte> Encoding()
        {
            // V memory is data block 1 on the wire, as for the S7-200 SMART.
            DBNo = RegArea.AreaName.StartsWith("V") ? 1 : 0;
            // The ISO-on-TCP frame starts with 4 TPKT and 3 COTP bytes; the rest is the S7 PDU.
            var frame = new List<byte> { (byte)DeviceAddress, 0x00, 0x6C };
            frame.AddRange(base.Encoding().Skip(7));
            var fcs = frame.CheckSum();
            frame.InsertRange(0, new byte[] { 0x68, (byte)frame.Count, (byte)frame.Count, 0x68 });
            frame.Add(fcs);
            frame.Add(0x16);
            SendByte = frame;
            return frame;
        }
    }
}
