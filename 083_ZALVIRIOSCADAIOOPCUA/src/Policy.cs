/*
 * Names the security policies an OPC UA connection configuration can select.
 */
namespace ZALVIRIO.SCADA.IO.OPCUA
{
    /// <summary>
    /// 安全策略
    /// </summary>
    public enum Policy
    {
        None = 0,
        Basic128Rsa15 = 1,
        Basic256 = 2,
        Basic256Sha256 = 3,
    }
}
