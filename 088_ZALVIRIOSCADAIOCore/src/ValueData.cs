/*
 * Holds an object-typed value beside a DataType; neither property is checked against the other.
 */
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore
{
    public class ValueData
    {
        public DataType DataType { get; set; }
        public object Value { get; set; }
    }
}
