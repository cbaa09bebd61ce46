namespace ZALVIRIO.SCADA.IOCore.Monitor
{
    /// <summary>
    /// 数据的方向类型，发送，接收
    /// </summary>
    public enum DataOrientation
    {
        /// <summary>
        /// 发送
        /// </summary>
        Send,
        /// <summary>
        /// 接收
        /// </summary>
        Receive
    }
}
