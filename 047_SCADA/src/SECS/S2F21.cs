using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// S2F21 Each Equipment Constant Acknowledge Unformatted SECS-II
    /// </summary>
    public class S2F21 : BaseSxFx
    {
        public object RCMD { get; set; }

        public S2F21() { }
        /// <summary>
        /// S2F21 Each Equipment Constant Acknowledge Unformatted SECS-II
        /// </summary>
        public S2F21(List<byte> bytes) : base(bytes)
        {
            // The received value is kept untyped so any item format round-trips.
            RCMD = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // RCMD must not be null, because its runtime type selects the format code; an
                // existing body is never rebuilt.
                MessageBody = new MessageBody
                {
                    FormatCode = RCMD.GetType().TypeToFormatCode(),
                    Message = RCMD
                };
            }
            return base.Encoding();
        }
    }
}
