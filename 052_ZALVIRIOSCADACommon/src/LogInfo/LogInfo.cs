namespace ZALVIRIO.SCADA.Common.LogInfo
{
    /// <summary>
    /// Which logs a client asks for (the gateway's UpLoadLog): those of the last Days days.
    /// </summary>
    public class LogInfo
    {
        public int Days { get; set; }
    }
}
