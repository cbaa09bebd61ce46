/*
 * Loopback diagnostic request. The arbitrary bytes in ABS are carried as binary data. S2F26
 * inherits this class to echo the same payload.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// Loopback Diagnostic Request
    /// </summary>
    public class S2F25 : BaseSxFx
    {
        /// <summary>
        /// arbitrary
        /// </summary>
        public List<byte> ABS { get; set; }

        public S2F25() { }
        /// <summary>
        /// S2F25 Loopback Diagnostic Request
        /// </summary>
        public S2F25(List<byte> bytes) : base(bytes)
        {
            // Keeps the received bytes directly, without copying them into a new list.
            ABS = MessageBody.Message;
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // ABS must be set before encoding, because a null ABS becomes a null message.
                MessageBody = new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = ABS
                };
            }
            return base.Encoding();
        }
    }
}
