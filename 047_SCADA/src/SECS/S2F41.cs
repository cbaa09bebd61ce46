/*
 * Converts between a two-item list body and a string, RCMD, plus a list of CPNAME/CPVAL Parameter
 * pairs. The decoding constructor reads, position by position, the body the base constructor
 * parsed. Encoding builds the same shape from the properties only while MessageBody is null, so a
 * decoded instance re-encodes what it received.
 */
namespace SCADA.SECS
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public class S2F41 : BaseSxFx
    {
        public S2F41() : base()
        {
        }

        public S2F41(List<byte> bytes) : base(bytes)
        {
            this.RCMD = this.MessageBody.SubMessageBody[0].Message;
            // Each element of the second item must be a list of at least two items, name first and
            // value second. An empty list gives no parameters.
            this.Parameters = this.MessageBody.SubMessageBody[1].SubMessageBody.Select(t
                => new Parameter()
                {
                    CPNAME = t.SubMessageBody[0].Message,
                    CPVAL = t.SubMessageBody[1].Message
                }).ToList();
        }

        public string RCMD { get; set; }

        public List<Parameter> Parameters { get; set; } = new List<Parameter>();

        public override List<byte> Encoding()
        {
            if (this.MessageBody == null)
            {
                // Builds list {RCMD, list of pairs}, where each pair is list {CPNAME, CPVAL}. For
                // example, one parameter gives {RCMD, {{name, value}}}. RCMD, each CPNAME and each
                // CPVAL must be non-null, because their runtime types pick the format codes.
                this.MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>
                    {
                        new MessageBody()
                        {
                            FormatCode = SECSEx.TypeToFormatCode(this.RCMD.GetType()),
                            Message = this.RCMD
                        },
                        new MessageBody()
                        {
                            SubMessageBody = Parameters.Select(t => new MessageBody() {
                                SubMessageBody = new List<MessageBody>
                                {
                                    new MessageBody()
                                    {
                                        FormatCode=SECSEx.TypeToFormatCode(t.CPNAME.GetType()),
                                        Message = t.CPNAME
                                    },
                                    new MessageBody()
                                    {
                                        FormatCode=SECSEx.TypeToFormatCode(t.CPVAL.GetType()),
                                        Message = t.CPVAL
                                    }
                                }
                            }).ToList()
                        }
                    }
                };
            }

            var result = base.Encoding();
            return result;
        }
    }

    public class Parameter
    {
        public object CPNAME { get; set; }
        public object CPVAL { get; set; }
    }
}
