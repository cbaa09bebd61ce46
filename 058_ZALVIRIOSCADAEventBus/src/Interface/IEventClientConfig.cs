namespace ZALVIRIO.SCADA.EventBus.Interface
{
    /// <summary>
    /// Where an EventClient reaches its bus.
    /// </summary>
    public interface IEventClientConfig
    {
        string Ip { get; set; }
        int Port { get; set; }
    }
}
