using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// S2F22 Each Equipment Constant Request  Each Equipment Constant Data
    /// </summary>
    public class S2F22 : BaseSxFx
    {
        public object CMDA { get; set; }

        public S2F22() { }
        /// <summary>
        /// S2F22 Each Equipment Constant Request  Each Equipment Constant Data
        /// </summary>
        public S2F22(List<byte> bytes) : base(bytes)
        {
            // The body is assigned whole, so S2F28, which inherits this constructor, decodes the
            // same way.
            CMDA = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // CMDA must be non-null; its runtime type decides the encoded format code.
                MessageBody = new MessageBody
                {
                    FormatCode = CMDA.GetType().TypeToFormatCode(),
                    Message = CMDA
                };
            }
            return base.Encoding();
        }
    }
}
