/*
 * Enums for serial channels: the line standard, the custom data handling and the Linux port kind.
 */
namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public enum SerialProtocolType
    {
        RS232,RS485
    }
    public enum CustomSerialData { NoData,Chars,Eof }
    /// <summary>
    /// Linux下串口的通讯类型
    /// </summary>
    public enum LinuxComType { Usb, System }
}
