/*
 * Defines quality codes for data values: unknown, good, a default with no real quality, several
 * bad reasons, and an uncertain state.
 */
namespace ZALVIRIO.SCADA.OPCUAServer
{
    public enum DataQuality : int
    {
        Unknown = 0,
        Good = 1,//本系统认为优质的数据(通信正常)
        DefaultNoQuality = 2,//本系统默认赋的没有质量说服力的质量

        BadUnknown = 3,
        BadOverLimit = 4,//数据超出了正常范围
        BadConvert = 5,//转换失败（如将设备翻译过来的FF或者空值转成Double类型时得到的就是Cnovert失败
        BadCommunicationError = 6,//通信中断
        BadDeviceFailure = 7, //设备故障

        UncertainReason = 8,//通道故障
    }
}
