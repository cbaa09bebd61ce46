/*
 * Wraps one GodSharp data-change output so OPCServer can raise it through an event.
 */
using GodSharp.Opc.Da;

namespace ZALVIRIO.SCADA.IO.OPCDA
{
    public class OPCData
    {
        public OPCData(DataChangedOutput value)
        {
            Value = value;
        }
        public DataChangedOutput Value { get; set; }
    }
}
