namespace ZALVIRIO.SCADA.IO.CustomHelper.Extend
{
    /// <summary>
    /// Quality stamps the custom drivers give their values; the same codes as the IO core's DataQuality.
    /// </summary>
    public enum QualityStatus : ushort
    {
        Unknown = 0,
        Good = 1,
        Bad = 3
    }
}
