namespace ZALVIRIO.SCADA.Alarm.Enums
{
    /// <summary>
    /// Tag quality stamps as the IO core writes them (IOCore.Device.DataQuality).
    /// </summary>
    public enum QualityStampEnum
    {
        Unknown = 0,
        /// <summary> 良好品质 </summary>
        Good = 1,
    }
}
