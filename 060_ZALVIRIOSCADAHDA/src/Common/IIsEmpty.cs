namespace ZALVIRIO.SCADA.HDA.Common
{
    /// <summary>
    /// A config part that can tell whether it holds enough to be used.
    /// </summary>
    public interface IIsEmpty
    {
        bool IsEmpty();
    }
}
