/*
 * Carries one value of any type as equipment constant data, taking the SECS format code from the
 * value's runtime type.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// S2F20 Each Equipment Constant Data
    /// </summary>
    public class S2F20 : BaseSxFx
    {
        public object RAC { get; set; }

        public S2F20() { }
        /// <summary>
        /// S2F20 Each Equipment Constant Data
        /// </summary>
        public S2F20(List<byte> bytes) : base(bytes)
        {
            // The decoded value is kept as-is, with whatever type the parsed body produced.
            RAC = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            // A decoded instance re-encodes its received body unchanged, so changing RAC
            // afterwards has no effect on the output.
            if (MessageBody == null)
            {
                // RAC must be non-null here because GetType is called on it.
                MessageBody = new MessageBody
                {
                    FormatCode = RAC.GetType().TypeToFormatCode(),
                    Message = RAC
                };
            }
            return base.Encoding();
        }
    }
}
