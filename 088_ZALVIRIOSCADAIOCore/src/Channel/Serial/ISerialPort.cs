using System;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    /// <summary>
    /// A serial port as SerialChannel uses it; WinSerialPort and LinuxSerialPort implement it.
    /// </summary>
    public interface ISerialPort : IDisposable
    {
        event EventHandler<CustomSerialPortDataReceivedEventArgs> DataReceived;

        bool IsOpen { get; }

        int BytesToRead { get; }

        string PortName { get; }

        void Open();

        void Write(byte[] buffer, int offset, int count);

        int Read(byte[] buffer, int offset, int count);
    }
}
