/*
 * Carries ECS pairs as a list of two-item lists, each holding an ECID followed by its ECV.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.SECS
{
    public class S2F15 : BaseSxFx
    {
        public List<ECS> ECSs { get; set; } = new List<ECS>();
        public S2F15() { }
        public S2F15(List<byte> bytes) : base(bytes)
        {
            // Each child must have at least two items, and any item past the second is ignored.
            // Example: L[ L[10, 5], L[11, "on"] ] gives two ECS entries: ECID 10 with ECV 5, and
            // ECID 11 with ECV "on".
            MessageBody.SubMessageBody.ForEach(t =>
            {
                ECSs.Add(new ECS()
                {
                    ECID = t.SubMessageBody[0].Message,
                    ECV = t.SubMessageBody[1].Message
                });
            });
        }
        public override List<byte> Encoding()
        {
            if (MessageBody == null)
            {
                MessageBody = new MessageBody() 
                {
                    SubMessageBody = ECSs.Select(t=>new MessageBody()
                    {
                        SubMessageBody = new List<MessageBody>()
                        {
                            SECSEx.ObjToMessage(t.ECID),
                            SECSEx.ObjToMessage(t.ECV)
                        }
                    }).ToList()
                };
            }
            return base.Encoding();
        }
    }

    /// <summary>
    /// One ID/value pair; both members are untyped, so any SECS item value fits.
    /// </summary>
    public class ECS
    {
        public object ECID { get; set; }
        public object ECV { get; set; }
    }
}
