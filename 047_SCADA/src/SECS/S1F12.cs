/*
 * Exchanges status-variable name records: a list body in which each entry is a three-item list of
 * SVID, SVNAME and UNITS. The byte constructor turns each entry into an SVNRR, in order. Encoding
 * builds the nested lists from the SVNRR collection, but only when MessageBody is still null. An
 * existing body is sent as is.
 */
using SCADA.Comm.GEMDriver.Extension;
using System;
using System.Collections.Generic;

namespace SCADA.SECS
{
    public class S1F12 : BaseSxFx
    {
        public List<SVNRR> SVNRR { get; set; } = new List<SVNRR>();

        public S1F12() : base() { }

        public S1F12(List<byte> bytes) : base(bytes)
        {
            // Each entry must have at least three sub-items; indexes 0, 1 and 2 map to SVID,
            // SVNAME and UNITS.
            MessageBody.SubMessageBody.ForEach(t =>
            {
                SVNRR.Add(new SVNRR
                {
                    SVID = t.SubMessageBody[0].Message,
                    SVNAME = t.SubMessageBody[1].Message,
                    UNITS = t.SubMessageBody[2].Message,
                });
            });
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody();
                var subMessage = new List<MessageBody>();
                SVNRR.ForEach(t =>
                {
                    subMessage.Add(new MessageBody()
                    {
                        SubMessageBody = new List<MessageBody>()
                        {
                            new MessageBody
                            {
                                // SVID is always tagged Int16 here, whatever type the stored
                                // object has.
                                FormatCode = SECSFormatCode.Int16,
                                Message = t.SVID,
                            },
                            new MessageBody
                            {
                                FormatCode = SECSFormatCode.String,
                                Message = t.SVNAME,
                            },
                            new MessageBody
                            {
                                FormatCode = SECSFormatCode.String,
                                Message = t.UNITS,
                            },
                        },
                    });
                });
                MessageBody.SubMessageBody = subMessage;
            }
            base.Encoding();
            var list = base.Encoding();
            return list;
        }
    }

    /// <summary>
    /// One status variable: its identity and units as sent in S1F12, plus a current value that
    /// records when it was last set.
    /// </summary>
    public class SVNRR
    {
        public object SVID { get; set; }

        public string SVNAME { get; set; }

        public string UNITS { get; set; }

        public DateTime LastUpdateTime { get; set; }

        private object _Value;

        public object Value
        {
            get => _Value;
            // Every assignment, even of the same value, stamps LastUpdateTime with the local clock
            // time.
            set
            {
                _Value = value;
                LastUpdateTime = DateTime.Now;
            }
        }
    }
}
