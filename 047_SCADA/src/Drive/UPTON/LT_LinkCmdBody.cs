/*
 * Holds a command type byte and a list of parameter bytes for the body of a frame.
 */
using System.Collections.Generic;
using System.Text;
using SCADA.Comm;
namespace SCADA.Drive.UPTON
{
    public class LT_LinkCmdBody:BaseCmd
    {
        public byte CmdType { get; set; }
        public List<byte> Parameter { get; set; } = new List<byte>();
        public override List<byte> Encoding()
        {
            return null;
        }
    }
}
