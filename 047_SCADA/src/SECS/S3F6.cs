/*
 * Carries a single binary byte ACKC3 as the whole body rather than as a list. Parsing reads the
 * body's first byte, and encoding builds that one item only when no body exists.
 */
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S3F6 : BaseSxFx
    {
        /// <summary>
        /// 確認碼
        ///   0. 成功
        ///   1. 不成功
        /// </summary>
        public byte ACKC3 { get; set; }

        public S3F6() { }

        public S3F6(List<byte> bytes)
            : base(bytes)
        {
            ACKC3 = this.MessageBody.Message[0];
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte> { ACKC3 }
                };
            }
            return base.Encoding();
        }
    }
}
