/*
 * Lists the ways an OPC UA session can authenticate: anonymous, user name, or certificate.
 */
namespace ZALVIRIO.SCADA.IO.OPCUA
{
    /// <summary>
    /// 登录方式
    /// </summary>
    public enum LoginMode
    {
        Anonymous = 0,
        User = 1,
        Certificate = 2,
    }
}
