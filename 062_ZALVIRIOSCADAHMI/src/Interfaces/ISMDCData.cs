/*
 * Describes one data item by source, data type and key, with its value, on top of ITimeData.
 */
using ZALVIRIO.SCADA.Common.Interfaces;

namespace ZALVIRIO.SCADA.HMI.Interfaces
{
    public interface ISMDCData : ITimeData
    {
        string Source { get; set; }
        string DataType { get; set; }

        string Key { get; set; }

        object Value { get; set; }
    }
}
