namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    /// 连接类型: how a front-end subscriber (FrontSubscribeDto) is connected.
    /// </summary>
    public enum CommunicationType
    {
        WebSocket = 0,
        Http = 1
    }
}
