/*
 * Holds an RCMD string and a list of name and value pairs. Parsing reads item 0 as RCMD and turns
 * each child of item 1, itself a two-item list, into a Parameter. Encoding rebuilds that layout
 * from RCMD and Parameters only when MessageBody is null, picking every format code from the
 * value's runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public class S2F41: BaseSxFx
    {
        public string RCMD { get; set; }
        public List<Parameter> Parameters { get; set; } = new List<Parameter>();

        public S2F41()
        {
        }

        public S2F41(List<byte> bytes) : base(bytes)
        {
            // A body with fewer than two items, or a pair with fewer than two children, throws on
            // indexing.
            RCMD = MessageBody.SubMessageBody[0].Message;
            Parameters = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new Parameter
            {
                CPNAME = t.SubMessageBody[0].Message,
                CPVAL = t.SubMessageBody[1].Message
            }).ToList();
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        new SecsBody
                        {
                            // RCMD, every CPNAME and every CPVAL must be non-null, because GetType
                            // is called on each of them while the body is built.
                            FormatCode = RCMD.GetType().TypeToFormatCode(),
                            Message = RCMD
                        },
                        new SecsBody
                        {
                            SubMessageBody = Parameters.Select(t=>new SecsBody
                            {
                                SubMessageBody = new List<SecsBody>
                                {
                                    new SecsBody
                                    {
                                        FormatCode = t.CPNAME.GetType().TypeToFormatCode(),
                                        Message=t.CPNAME
                                    },
                                    new SecsBody
                                    {
                                        FormatCode=t.CPVAL.GetType().TypeToFormatCode(),
                                        Message = t.CPVAL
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
    /// A name and value pair; both are objects, so their wire format is whatever TypeToFormatCode
    /// gives for their runtime types.
    /// </summary>
    public class Parameter
    {
        public object CPNAME { get; set; }
        public object CPVAL { get; set; }
    }
}
