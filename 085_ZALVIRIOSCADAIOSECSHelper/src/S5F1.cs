/*
 * Holds an alarm report whose ALCD byte is computed from Action and AlarmType rather than stored.
 * Parsing splits the first byte of item 0 into those two properties. Encoding sends ALCD as
 * binary, then ALID and ALTX.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    [Description("Alarm Report Send (ARS) (H<-E)")]
    public class S5F1 : BaseSxFx
    {
        public AlarmAction Action { get; set; }
        public AlarmType AlarmType { get; set; }

        /// <summary>
        /// Bit 7 carries the action and bits 0 to 6 carry the type: with AlarmType 5, a Set action
        /// gives 5 | 0x80 = 0x85, and any other action gives 5.
        /// </summary>
        public byte ALCD
        {
            get
            {
                if (Action == AlarmAction.Set)
                    return (byte)((int)AlarmType | 0x80);
                else
                    return (byte)((int)AlarmType & 0x7F);
            }

            // Private, so only parsing uses it; value >> 7 of a byte is 0 or 1, so Action becomes
            // AlarmAction 0 or 1.
            private set
            {
                Action = (AlarmAction)(value >> 7);
                AlarmType = (AlarmType)(value & 0x7F);
            }
        }

        public object ALID { get; set; }
        public string ALTX { get; set; }

        public S5F1()
        {

        }

        public S5F1(List<byte> bytes) : base(bytes)
        {
            ALCD = MessageBody.SubMessageBody[0].Message[0];
            ALID = MessageBody.SubMessageBody[1].Message;
            ALTX = MessageBody.SubMessageBody[2].Message;
        }

        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new SecsBody
                {
                    SubMessageBody = new List<SecsBody>
                    {
                        ALCD.ByteToBinMessage(),
                        ALID.ObjToMessage(),
                        ALTX.ObjToMessage()
                    }
                };
            }
            return base.Encoding();
        }
    }
}
