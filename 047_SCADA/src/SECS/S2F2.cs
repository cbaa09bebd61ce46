using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// Remote Command Acknowledge
    /// </summary>
    public class S2F2 : BaseSxFx
    {
        /// <summary>
        /// CEID Grant
        /// </summary>
        public byte GRANT { get; set; }
        public S2F2() { }
        /// <summary>
        /// Remote Command Acknowledge
        /// </summary>
        /// <param name="bytes"></param>
        public S2F2(List<byte> bytes) : base(bytes)
        {
            // Only the first element of the body is read; an empty body throws here instead of
            // yielding zero.
            GRANT = (byte)MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // GRANT is sent back as a single binary item.
                MessageBody = GRANT.ByteToBinMessage();
            }
            var bytes = base.Encoding();
            return bytes;
        }
    }
}
