/*
 * Carries serial settings as System.IO.Ports enums. LinuxSerialPort's constructor copies them into
 * an RJCP stream, converting parity, handshake and stop bits.
 */
using System.IO.Ports;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public class SerialPortInfo
    {
        public string PortName { get; set; }

        public Parity Parity { get; set; }

        public int BaudRate { get; set; }

        public int DataBits { get; set; }

        public StopBits StopBits { get; set; }

        public Handshake Handshake { get; set; }

        public bool RtsEnable { get; set; }

        public bool DtrEnable { get; set; }

        public int ReadTimeout { get; set; }

        public int WriteTimeout { get; set; }

        public int ReadBufferSize { get; set; }

        public int WriteBufferSize { get; set; }
    }
}
