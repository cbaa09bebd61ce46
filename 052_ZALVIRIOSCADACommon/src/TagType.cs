/*
 * Tag categories numbered from Normal at 0 through Measurement at 10.
 */
namespace ZALVIRIO.SCADA.Common
{
    public enum TagType
    {
        Normal,
        Exclusive,
        System,
        Variable,
        InternalTag,
        IO,
        Analog,
        Data,
        DerivedVariable,
        Log,
        Measurement
    }
}
