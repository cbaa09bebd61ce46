namespace SCADA.RFID.PEPPERL_FUCHS
{
    /// <summary>
    /// IQT1 读写头命令; the member name is the command text sent.
    /// </summary>
    public enum CommandType
    {
        VE,
        SW,
        SF,
        SR,
    }
}
