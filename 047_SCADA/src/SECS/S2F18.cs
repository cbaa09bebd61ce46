/*
 * Holds the host's current time for stream 2, function 18. A received message is decoded into TIME
 * from a 12- or 16-digit timestamp. When sending, TIME is written back out in the 16-digit form.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// 時間戳更新
    /// </summary>
    public class S2F18 : BaseSxFx
    {
        /// <summary>
        /// Host 現在的時間
        /// </summary>
        public DateTime TIME { get; set; }
        /// <summary>
        /// Parameterless constructor for building an outgoing message; set TIME before calling
        /// Encoding.
        /// </summary>
        public S2F18() { }
        /// <summary>
        /// S2F18
        /// </summary>
        /// <param name="bytes"></param>
        public S2F18(List<byte> bytes) : base(bytes)
        {
            try
            {
                // Message lengths other than 12 or 16 leave TIME at default(DateTime).
                if (MessageBody.Message.Length == 12)
                {
                    TIME = DateTime.ParseExact(MessageBody.Message, "yyMMddHHmmss", CultureInfo.CurrentCulture);
                }
                else if (MessageBody.Message.Length == 16)
                {
                    // The 16-character form adds the century and two trailing
                    // hundredths-of-a-second digits to the 12-character layout.
                    TIME = DateTime.ParseExact(MessageBody.Message, "yyyyMMddHHmmssff", CultureInfo.CurrentCulture);
                }
            }
            catch (Exception ex)
            {
                // A parse failure is printed rather than thrown, so the object still constructs
                // with TIME at its default.
                ex.Print();
            }
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // Outgoing messages always use the 16-digit form, even when the received text used
                // 12.
                MessageBody = TIME.ToString("yyyyMMddHHmmssff").ObjToMessage();
            }
            return base.Encoding();
        }
    }
}
