/*
 * Carries the source id, target id and type of one RDDC switch.
 */
namespace ZALVIRIO.SCADA.IOCore
{
    public class RDDCSwitchContext
    {
        public long SourceId { get; set; }
        public long TargetId { get; set; }
        public RDDCSwitchType SwitchType { get; set; }
    }
}
