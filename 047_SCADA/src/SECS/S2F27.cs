/*
 * Initiate Process Program Change (S2F27). The message holds three positional items: a location
 * value, a process program ID and a nested list of material IDs. A received message is decoded
 * into those properties. For sending, the same structure is rebuilt from them, with each format
 * code chosen from the value's runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// Initiate Process Program Change
    /// </summary>
    public class S2F27 : BaseSxFx
    {
        /// <summary>
        /// LOC
        /// </summary>
        public object LOC { get; set; }
        /// <summary>
        /// Process program ID
        /// </summary>
        public object PPID { get; set; }
        /// <summary>
        /// Material ID list
        /// </summary>
        public List<object> MIDs { get; set; } = new List<object>();
        /// <summary>
        /// Parameterless constructor for an outgoing request; set LOC and PPID and fill MIDs before
        /// calling Encoding.
        /// </summary>
        public S2F27() { }
        /// <summary>
        /// S2F27 Initiate Process Program Change
        /// </summary>
        public S2F27(List<byte> bytes) : base(bytes)
        {
            // The body must have at least three children, and the third must hold child bodies.
            LOC = MessageBody.SubMessageBody[0].Message;
            PPID = MessageBody.SubMessageBody[1].Message;
            // MIDs is initialised by its property initializer before this body runs, so received
            // IDs are appended in order.
            MessageBody.SubMessageBody[2].SubMessageBody.ForEach(t => MIDs.Add(t.Message));
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // LOC, PPID and every MID must be non-null because GetType is called on each. An
                // empty MIDs list still emits the third item with no children.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody{ FormatCode = LOC.GetType().TypeToFormatCode(), Message= LOC},
                        new MessageBody{ FormatCode = PPID.GetType().TypeToFormatCode(), Message= PPID},
                        new MessageBody{ SubMessageBody=MIDs.Select(t=>new MessageBody{ FormatCode = t.GetType().TypeToFormatCode(), Message= t}).ToList()},
                    }
                };
            }
            return base.Encoding();
        }
    }
}
