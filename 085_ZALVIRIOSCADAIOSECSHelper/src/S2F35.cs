/*
 * Models a nested body whose item 0 is DATAID and item 1 is a list of pairs, each a CEID followed
 * by a list of RPTIDs. Parsing maps each pair into an LER. Encoding rebuilds the same layout from
 * DATAID and LERs only when MessageBody is still null, taking each scalar's format code from its
 * runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    /// <summary>
    /// One pair from the outer list; LER objects built by hand need RPTIDs set, since it has no
    /// default list and Encoding enumerates it.
    /// </summary>
    public class LER
    {
        public object CEID { get; set; }
        public List<object> RPTIDs { get; set; }
    }

    public class S2F35: BaseSxFx
    {
        public object DATAID { get; set; }
        public List<LER> LERs { get; set; } = new List<LER>();

        public S2F35()
        {
        }

        public S2F35(List<byte> bytes) : base(bytes)
        {
            DATAID = MessageBody.SubMessageBody[0].Message;
            // Overwrites the default empty LERs; a pair with fewer than two children makes
            // indexing throw.
            LERs = MessageBody.SubMessageBody[1].SubMessageBody.Select(t => new LER
            {
                CEID = t.SubMessageBody[0].Message,
                RPTIDs = t.SubMessageBody[1].SubMessageBody.Select(t2 => t2.Message).ToList()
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
                            // DATAID, every CEID and every RPTID must be non-null here, because
                            // GetType is called on each of them.
                            FormatCode = DATAID.GetType().TypeToFormatCode(),
                            Message = DATAID
                        },
                        new SecsBody
                        {
                            SubMessageBody = LERs.Select(t=>new SecsBody
                            {
                                SubMessageBody = new List<SecsBody>
                                {
                                    new SecsBody
                                    {
                                        FormatCode = t.CEID.GetType().TypeToFormatCode(),
                                        Message=t.CEID
                                    },
                                    new SecsBody
                                    {
                                        SubMessageBody=t.RPTIDs.Select(t2=>new SecsBody
                                        {
                                            FormatCode = t2.GetType().TypeToFormatCode(),
                                            Message = t2
                                        }).ToList()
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
}
