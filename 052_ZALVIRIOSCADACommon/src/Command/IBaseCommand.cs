namespace ZALVIRIO.SCADA.Common.Command
{
    /// <summary>
    /// A module's command object: its public methods are what the module offers to callers.
    /// </summary>
    public interface IBaseCommand
    {
        string Name { get; set; }
    }
}
