/*
 * Two FX connection modes with fixed, non-consecutive values, 1 and 4.
 */
namespace ZALVIRIO.SCADA.IO.FX
{
    /// <summary>
    /// FX通信方式
    /// </summary>
    public enum CommunicationModel
    {
        FXCPU = 1,
        ENET = 4
    }
}
