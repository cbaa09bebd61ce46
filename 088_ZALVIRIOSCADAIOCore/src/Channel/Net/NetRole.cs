namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// 通道为网络通信时的角色
    /// </summary>
    public enum NetRole { Client, Server }
}
