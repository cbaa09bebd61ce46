/*
 * Trace Initialize Send (S2F23). Five positional items are decoded into properties: trace ID,
 * sampling period, total samples, group size and a list of SVIDs. For sending, the same five-item
 * list is built from those properties, with format codes taken from each value's runtime type.
 * Encoding only builds a body when none exists yet, so a decoded message is sent back out with its
 * original body.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// S2F23 Trace Initialize Send
    /// </summary>
    public class S2F23 : BaseSxFx
    {
        /// <summary>
        /// Trace request ID
        /// </summary>
        public object TRID { get; set; }
        /// <summary>
        /// Data sampling period in milliseconds
        /// </summary>
        public string DSPER { get; set; }
        /// <summary>
        /// total number of samples
        /// </summary>
        public object TOTSMP { get; set; }
        /// <summary>
        /// Reporting group size
        /// </summary>
        public object REPGSZ { get; set; }
        /// <summary>
        /// SV list
        /// </summary>
        public List<object> SVID = new List<object>();
        /// <summary>
        /// Parameterless constructor for an outgoing trace request; set every scalar property and
        /// fill SVID before calling Encoding.
        /// </summary>
        public S2F23() { }
        /// <summary>
        /// S2F23 Trace Initialize Send
        /// </summary>
        /// <param name="bytes"></param>
        public S2F23(List<byte> bytes) : base(bytes)
        {
            // Items are read by position: the body must hold at least five children, and the fifth
            // must itself hold children.
            TRID = MessageBody.SubMessageBody[0].Message;
            DSPER = MessageBody.SubMessageBody[1].Message;
            TOTSMP = MessageBody.SubMessageBody[2].Message;
            REPGSZ = MessageBody.SubMessageBody[3].Message;
            // SVID is initialised at declaration, so it already exists when this line appends each
            // child value in received order.
            MessageBody.SubMessageBody[4].SubMessageBody.ForEach(t => SVID.Add(t.Message));
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                // The item order here must match the order used when decoding, or a receiver would
                // assign values to the wrong fields.
                MessageBody = new MessageBody
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody
                        {
                            // Each scalar value must be non-null, because GetType is called on it
                            // to choose its format code.
                            FormatCode =  TRID.GetType().TypeToFormatCode(),
                            Message= TRID
                        },
                       new MessageBody
                        {
                            FormatCode =  DSPER.GetType().TypeToFormatCode(),
                            Message= DSPER
                        },
                        new MessageBody
                        {
                            FormatCode =  TOTSMP.GetType().TypeToFormatCode(),
                            Message= TOTSMP
                        },
                        new MessageBody
                        {
                            FormatCode =  REPGSZ.GetType().TypeToFormatCode(),
                            Message= REPGSZ
                        },
                        new MessageBody
                        {
                            SubMessageBody=SVID.Select(t=>new MessageBody
                            {
                                FormatCode =  t.GetType().TypeToFormatCode(),
                                Message= t
                            }).ToList()
                        },
                    }
                };
            }
            // The fifth item sets only child bodies and no format code; an empty SVID list still
            // produces that fifth item with no children.
            return base.Encoding();
        }
    }
}
