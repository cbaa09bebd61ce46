/*
 * Event Report Request whose whole body is one CEID item. Parsing takes the body's raw Message,
 * and Encoding turns CEID into the body only when none exists yet.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace SCADA.SECS.HSMS
{
    /// <summary>
    /// Event Report Request (ERR)  S,H->E
    /// </summary>
    [Description("Event Report Request (ERR)  S,H->E")]
    public class S6F15 : BaseSxFx
    {
        public object CEID { get; set; }

        public S6F15()
        {
        }

        public S6F15(List<byte> bytes) : base(bytes)
        {
            CEID = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = CEID.ObjToMessage();
            }
            return base.Encoding();
        }
    }
}
