using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// S2F19 Each Equipment Constant Request
    /// </summary>
    public class S2F19 : BaseSxFx
    {
        public object RIC { get; set; }

        public S2F19() { }
        /// <summary>
        /// S2F19 Each Equipment Constant Request
        /// </summary>
        public S2F19(List<byte> bytes) : base(bytes)
        {
            // The received body is stored as is, with no type conversion.
            RIC = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // The body is built only when none exists, so a decoded message re-encodes its
                // received bytes.
                MessageBody = RIC.ObjToMessage();
            }
            return base.Encoding();
        }
    }
}
