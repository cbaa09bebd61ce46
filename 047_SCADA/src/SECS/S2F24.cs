/*
 * Trace Initialize Acknowledge. TIAACK is carried as a single binary byte in both directions.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// S2F24 Trace Initialize Acknowledge
    /// </summary>
    public class S2F24 : BaseSxFx
    {
        /// <summary>
        /// 接受啟動追蹤命令 (S2F23)的結果
        /// </summary>
        public byte TIAACK { get; set; }
        public S2F24() { }
        /// <summary>
        /// Trace Initialize Acknowledge
        /// </summary>
        /// <param name="bytes"></param>
        public S2F24(List<byte> bytes) : base(bytes)
        {
            // Only the first element of the message is kept, and anything after it is ignored.
            TIAACK = (byte)MessageBody.Message[0];
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // The body is always one Bin byte built from TIAACK, unless a decoded body already
                // exists.
                MessageBody = new MessageBody
                {
                    FormatCode = SECSFormatCode.Bin,
                    Message = new List<byte> { TIAACK }
                };
            }
            return base.Encoding();
        }
    }
}
