using System.IO.Ports;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Resource
{
    /// <summary>
    ///     短信资源 (a serial SMS modem)
    /// </summary>
    public class SMSResource : BaseObject
    {
        public SerialConfig SerialConfig { get; set; } = new SerialConfig();

        public override string ClassType { get; set; } = "SMSResource";
    }

    /// <summary>
    ///     短信猫串口参数
    /// </summary>
    public class SerialConfig
    {
        public string ComPort { get; set; }

        public int BaudRate { get; set; } = 9600;

        public int DataBit { get; set; } = 8;

        public StopBits StopBits { get; set; } = StopBits.One;

        public Parity Parity { get; set; } = Parity.None;

        public Handshake Handshake { get; set; } = Handshake.None;

        /// <summary>
        ///     读超时(单位：秒)
        /// </summary>
        public int ReadInterval { get; set; } = 1;

        /// <summary>
        ///     RTS 线 (on by default, as the modem wants; a pty has no modem lines and needs false)
        /// </summary>
        public bool RtsEnable { get; set; } = true;
    }
}
