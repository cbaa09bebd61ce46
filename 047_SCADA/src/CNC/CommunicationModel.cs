namespace SCADA.CNC
{
    /// <summary>
    /// 通讯方式 of a CNC: over TCP or over a serial line.
    /// </summary>
    public enum CommunicationModel
    {
        Tcp,
        Serial,
    }
}
