namespace SCADA.OpcUa
{
    /// <summary>
    /// OPC UA 登录方式 (the same values as 083's LoginMode)
    /// </summary>
    public enum LoginMode
    {
        Anonymous = 0,
        User = 1,
        Certificate = 2,
    }

    /// <summary>
    /// OPC UA 安全策略 (the same values as 083's Policy)
    /// </summary>
    public enum Policy
    {
        None = 0,
        Basic128Rsa15 = 1,
        Basic256 = 2,
        Basic256Sha256 = 3,
    }
}
