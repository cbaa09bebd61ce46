/*
 * Builds a five-byte frame header: start byte, control byte, length, frame type and the device
 * address from BaseCmd.
 */
using System.Collections.Generic;
using System.Text;
using SCADA.Comm;
namespace SCADA.Drive.UPTON
{
    public class LT_LinkCmdHeader:BaseCmd
    {
        public LT_FrameType FrameType { get; set; } = LT_FrameType.REQ;

        public int PTLVersion { get; set; }
        public int FrameSeq { get; set; }
        public int Reserver { get; set; }

        public int Length
        {
            get;set;
        }
        public override List<byte> Encoding()
        {
            List<byte> data = new List<byte>();

            data.Add(0x55);
            // The version goes above bit 6 and FrameSeq keeps only its low 3 bits, shifted to bits
            // 3 to 5. Version 1 with sequence 5 gives 0x40 | 0x28 = 0x68, and sequence 9 gives the
            // same bits as 1.
            int control = PTLVersion << 6;
            control |= (FrameSeq & 0x07) << 3 ;
            data.Add((byte)(control&0xff));
            // The cast keeps only the low byte, so lengths above 255 wrap.
            data.Add((byte)(this.Length));
            data.Add((byte)FrameType);
            
            data.Add((byte)this.Address);
            return data;
        }

    }
}
