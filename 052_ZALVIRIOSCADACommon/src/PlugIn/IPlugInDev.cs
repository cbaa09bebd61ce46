namespace ZALVIRIO.SCADA.Common.PlugIn
{
    /// <summary>
    /// Marks a module's device driver.
    /// </summary>
    public interface IPlugInDev
    {
    }
}
