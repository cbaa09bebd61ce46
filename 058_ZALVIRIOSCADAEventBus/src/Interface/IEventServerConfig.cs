namespace ZALVIRIO.SCADA.EventBus.Interface
{
    /// <summary>
    /// Where an EventServer reaches its bus.
    /// </summary>
    public interface IEventServerConfig
    {
        string Ip { get; set; }
        int Port { get; set; }
    }
}
