/*
 * Holds one component line of an unload answer; ToString joins its fields with tabs, and
 * UNLOADCOMP_ACK writes one such line per entry.
 */
namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    internal class UNLOADCOMPONENT_ACK
    {
        public string StageNo { get; set; }
        public string SlotNO { get; set; }
        public string Result { get; set; }
        public string PartNo { get; set; }
        public string FeederID { get; set; }
        public string ReelID { get; set; }
        public int RemainingTime { get; set; }

        public override string ToString()
        {
            return $"{StageNo}\t{SlotNO}\t{Result.ResultToBool()}\t{FeederID}\t{ReelID}\t{RemainingTime}";
        }
    }
}
