/*
 * Formatted variable message whose constructor reads PFCD from the first byte of the first list
 * item.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    [Description("Formatted Variable Send (FVS)(E->H[reply])")]
    public class S6F9 : BaseSxFx
    {
        public byte PFCD { get; set; }
        public object DATAID { get; set; }
        public object CEID { get; set; }
        public S6F9() { }
        public S6F9(List<byte> bytes)
            : base(bytes)
        {
            PFCD = MessageBody.SubMessageBody[0].Message[0];
        }
        /// <summary>
        /// Encoding builds no body from the fields; it passes whatever MessageBody holds to the
        /// base encoding.
        /// </summary>
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
            }
            return base.Encoding();
        }
    }

}
