/*
 * Stream 3 message classes follow the same pattern as the stream 2 types. The byte constructor
 * lets BaseSxFx parse the tree, then reads properties by child position. Encoding builds the tree
 * from the properties only while MessageBody is null, then calls the base encoder. S3F1 adds no
 * fields of its own, and S3F10 takes its whole layout from S3F6.
 */
using System.Collections.Generic;
using System.Text;

namespace SCADA.SECS
{
    public class S3F1 : BaseSxFx
    {
        public S3F1()
        {
        }

        public S3F1(List<byte> bytes) : base(bytes)
        {
        }
    }

    public class S3F10 : S3F6
    {
        public S3F10()
        {
        }

        public S3F10(List<byte> bytes) : base(bytes)
        {
        }
    }
    /// <summary>
    /// The body is a single item holding PTN. Its format code follows PTN's runtime type, so PTN
    /// must be set before encoding a newly built message.
    /// </summary>
    public class S3F11 : BaseSxFx
    {
        public object PTN { get; set; }
        public S3F11()
        {
        }

        public S3F11(List<byte> bytes) : base(bytes)
        {
            PTN = MessageBody.Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    FormatCode = SECSEx.TypeToFormatCode(PTN.GetType()),
                    Message = this.PTN
                };
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// The body is a three-item list: PTN, MIDRA as a one-byte Bin item, and MID. PTN and MID take
    /// their format codes from their runtime types.
    /// </summary>
    public class S3F12 : BaseSxFx
    {
        public object PTN { get; set; }
        public byte MIDRA { get; set; }
        public object MID { get; set; }

        public S3F12()
        {
        }

        public S3F12(List<byte> bytes) : base(bytes)
        {
            PTN = MessageBody.SubMessageBody[0].Message;
            // MIDRA keeps only the first element of the second item's payload.
            MIDRA = MessageBody.SubMessageBody[1].Message[0];
            MID = MessageBody.SubMessageBody[2].Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>()
                    {
                        new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(PTN.GetType()), Message = this.PTN},
                        new MessageBody(){ FormatCode = SECSFormatCode.Bin, Message = new List<byte>{this.MIDRA }},
                        new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(MID.GetType()), Message = this.MID},
                    }
                };
            }
            return base.Encoding();
        }
    }


    /// <summary>
    /// Same as S3F12 without the MIDRA byte: a two-item list of PTN then MID, read and written by
    /// position.
    /// </summary>
    public class S3F13 : BaseSxFx
    {
        public object PTN { get; set; }
        public object MID { get; set; }

        public S3F13()
        {
        }

        public S3F13(List<byte> bytes) : base(bytes)
        {
            PTN = MessageBody.SubMessageBody[0].Message;
            MID = MessageBody.SubMessageBody[1].Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody()
                {
                    SubMessageBody = new List<MessageBody>()
                    {
                        new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(PTN.GetType()), Message = this.PTN},
                        new MessageBody(){ FormatCode = SECSEx.TypeToFormatCode(MID.GetType()), Message = this.MID},
                    }
                };
            }
            return base.Encoding();
        }
    }
}
