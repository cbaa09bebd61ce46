namespace ZALVIRIO.SCADA.IOTService.IOT.Editor
{
    /// <summary>
    /// Marker for the connection settings of a device the IOT editor configures (OpcuaConfig).
    /// </summary>
    public interface IDeviceConfig
    {
    }
}
