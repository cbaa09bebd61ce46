/*
 * Declares five members, m, h, d, ms and s, valued zero to four in declaration order.
 */
namespace ZALVIRIO.SCADA.DataHelper
{
    public enum AggregateTimeUnit
    {
        m,
        h,
        d,
        ms,
        s,
    }
}
