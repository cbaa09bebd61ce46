/*
 * A timer period range held as a minimum and maximum int, plus a mode choosing one-shot or
 * periodic firing.
 */
namespace ZALVIRIO.SCADA.Common.Helper
{
    public struct MmTimerCaps
    {
        public int periodMin;
        public int periodMax;
    }

    public enum MmTimerMode
    {
        /// <summary>
        /// 单次定时器
        /// </summary>
        OneShot,

        /// <summary>
        /// 周期定时器
        /// </summary>
        Periodic
    }
}
