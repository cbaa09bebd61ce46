namespace ZALVIRIO.SCADA.ApiCommon
{
    /// <summary>
    /// Marker for the data contracts the gateway and the edges exchange (BaseInfo and its kin).
    /// </summary>
    public interface IData
    {
    }
}
