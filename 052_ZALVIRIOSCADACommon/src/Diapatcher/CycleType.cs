/*
 * Two scheduling choices: Cycled polls, while Specified uses a particular period.
 */
namespace ZALVIRIO.SCADA.Common.Diapatcher
{

    public enum CycleType
    {
        Cycled,//轮询
        Specified,//特定周期
    }
}
