namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// 路径类型
    /// </summary>
    public enum PathType
    {
        /// <summary>
        /// 本地
        /// </summary>
        Local = 0, 
        /// <summary>
        /// 共享
        /// </summary>
        Share = 1,
        /// <summary>
        /// FTP
        /// </summary>
        FTP = 2,
        LAN = 3,
    }
}
