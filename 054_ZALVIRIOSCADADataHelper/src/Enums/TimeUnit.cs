/*
 * Six units valued zero to five; Seconds is the default, and Point's constructor assigns
 * Milliseconds instead.
 */
namespace ZALVIRIO.SCADA.DataHelper.Enums
{
    public enum TimeUnit
    {
        Seconds,
        Milliseconds,
        Microseconds,
        Minutes,
        Hours,
        Days
    }
}
