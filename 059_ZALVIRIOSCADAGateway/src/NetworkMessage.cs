/*
 * Outcome values used when services report success or failure to each other.
 */
namespace ZALVIRIO.SCADA.Gateway
{
    /// <summary>
    /// 服务之间消息返回的字符串表示
    /// </summary>
    public enum NetworkMessage
    {
        Success,

        Failed,
    }
}
