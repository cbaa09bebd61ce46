/*
 * Requests a process program by sending PPID alone as the whole body rather than inside a list;
 * the byte constructor only runs the base decoding.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS
{
    /// <summary>
    /// Process Program Request (PPR) 
    /// </summary>
    [Description("Process Program Request (PPR) ")]
    public class S7F5 : BaseSxFx
    {
        public S7F5() { }

        public S7F5(List<byte> bytes) : base(bytes)
        {
        }

        /// <summary>
        /// 机床对应的当前PPID
        /// </summary>
        public object PPID { get; set; }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = PPID.ObjToMessage();
            }

            return base.Encoding();
        }
    }
}
