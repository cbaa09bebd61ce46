/*
 * Event arguments carrying the kind of serial event that LinuxSerialPort re-raises through
 * DataReceived.
 */
using System;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public class CustomSerialPortDataReceivedEventArgs:EventArgs
    {
        public CustomSerialData SerialData { get; set; }
    }
}
