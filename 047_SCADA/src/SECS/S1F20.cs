/*
 * Converts between a SECS body of attribute value lists plus error pairs and the ATTRDATA and ERRs
 * properties. The bytes constructor reads the body the base has already parsed. Encoding builds
 * the same two-item list from the properties only while MessageBody is still null, then defers to
 * the base encoder.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    public class S1F20 : BaseSxFx
    {
        /// <summary>
        /// One inner list per object, each holding the raw Message of that object's value items in
        /// their original order.
        /// </summary>
        public List<List<object>> ATTRDATA { get; set; } = new List<List<object>>();
        public List<Error> ERRs { get; set; } = new List<Error>();
        public S1F20() { }
        public S1F20(List<byte> bytes) : base(bytes)
        {
            // Item [0] is read as a list of per-object value lists and item [1] as code/text
            // pairs, so the body needs both. Example: L[ L[ L[a,b], L[c] ], L[ L[7,"x"] ] ] gives
            // ATTRDATA [[a,b],[c]] and one Error with ERRCODE 7 and ERRTEXT "x".
            MessageBody.SubMessageBody[0].SubMessageBody.ForEach(t =>
            {
                List<object> attrData = new List<object>();
                t.SubMessageBody.ForEach(p =>
                {
                    attrData.Add(p.Message);
                });
                ATTRDATA.Add(attrData);
            });
            ERRs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new Error
            {
                ERRCODE = t.SubMessageBody[0].Message,
                ERRTEXT = t.SubMessageBody[1].Message
            }).ToList();

        }
        public override List<byte> Encoding()
        {
            // A parsed or earlier-built body is kept as is, so later edits to ATTRDATA or ERRs are
            // not rebuilt into it.
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>() 
                    {
                        new MessageBody()
                        {
                            // Each format code comes from the value's runtime type, so every
                            // attribute value, ERRCODE and ERRTEXT must be non-null.
                            SubMessageBody = ATTRDATA.Select(t=>new MessageBody()
                            {
                                SubMessageBody = t.Select(p=>new MessageBody()
                                {
                                    FormatCode = SECSEx.TypeToFormatCode(p.GetType()),
                                    Message = p,
                                }).ToList()
                            }).ToList()
                        },
                        new MessageBody()
                        {
                            SubMessageBody = ERRs.Select(t=>new MessageBody()
                            {
                                SubMessageBody = new List<MessageBody>()
                                {
                                    new MessageBody()
                                    {
                                        FormatCode = SECSEx.TypeToFormatCode(t.ERRCODE.GetType()),
                                        Message = t.ERRCODE
                                    },
                                    new MessageBody()
                                    {
                                        FormatCode = SECSEx.TypeToFormatCode(t.ERRTEXT.GetType()),
                                        Message = t.ERRTEXT
                                    }
                                }
                            }).ToList()
                        }
                    }
                };
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// One error pair: a code that may be any SECS-typed value, plus its text.
    /// </summary>
    public class Error
    {
        public object ERRCODE { get; set; }
        public string ERRTEXT { get; set; }
    }
}
