// Stand-in for RJCP.SerialPortStream (RJCP.IO.Ports), which no registry serves. It offers the members
// the IO core's LinuxSerialPort calls and hands every call on to System.IO.Ports.SerialPort.
using System;
using System.IO;

namespace RJCP.IO.Ports
{
    public enum Parity { None = 0, Odd = 1, Even = 2, Mark = 3, Space = 4 }

    public enum StopBits { One = 0, One5 = 1, Two = 2 }

    public enum Handshake { None = 0, XOn = 1, Rts = 2, RtsXOn = 3 }

    [Flags]
    public enum SerialData { NoData = 0, Chars = 1, Eof = 2 }

    public class SerialDataReceivedEventArgs : EventArgs
    {
        public SerialDataReceivedEventArgs(SerialData eventType)
        {
            EventType = eventType;
        }

        public SerialData EventType { get; }
    }

    public class SerialPortStream : Stream
    {
        private readonly System.IO.Ports.SerialPort _port = new System.IO.Ports.SerialPort();

        public SerialPortStream()
        {
            _port.DataReceived += (s, e) => DataReceived?.Invoke(this,
                new SerialDataReceivedEventArgs(e.EventType == System.IO.Ports.SerialData.Eof ? SerialData.Eof : SerialData.Chars));
        }

        public event EventHandler<SerialDataReceivedEventArgs> DataReceived;

        public string PortName { get => _port.PortName; set => _port.PortName = value; }
        public int BaudRate { get => _port.BaudRate; set => _port.BaudRate = value; }
        public int DataBits { get => _port.DataBits; set => _port.DataBits = value; }
        public Parity Parity { get => (Parity)_port.Parity; set => _port.Parity = (System.IO.Ports.Parity)value; }
        public Handshake Handshake { get => (Handshake)_port.Handshake; set => _port.Handshake = (System.IO.Ports.Handshake)value; }
        public bool RtsEnable { get => _port.RtsEnable; set => _port.RtsEnable = value; }
        public bool DtrEnable { get => _port.DtrEnable; set => _port.DtrEnable = value; }
        public override int ReadTimeout { get => _port.ReadTimeout; set => _port.ReadTimeout = value; }
        public override int WriteTimeout { get => _port.WriteTimeout; set => _port.WriteTimeout = value; }
        public int ReadBufferSize { get => _port.ReadBufferSize; set => _port.ReadBufferSize = value; }
        public int WriteBufferSize { get => _port.WriteBufferSize; set => _port.WriteBufferSize = value; }

        public StopBits StopBits
        {
            get => _port.StopBits == System.IO.Ports.StopBits.Two ? StopBits.Two
                : _port.StopBits == System.IO.Ports.StopBits.OnePointFive ? StopBits.One5 : StopBits.One;
            set => _port.StopBits = value == StopBits.Two ? System.IO.Ports.StopBits.Two
                : value == StopBits.One5 ? System.IO.Ports.StopBits.OnePointFive : System.IO.Ports.StopBits.One;
        }

        public bool IsOpen => _port.IsOpen;

        public int BytesToRead => _port.IsOpen ? _port.BytesToRead : 0;

        public static string[] GetPortNames() => System.IO.Ports.SerialPort.GetPortNames();

        public void Open()
        {
            try
            {
                _port.Open();
            }
            catch (IOException) when (_port.DtrEnable || _port.RtsEnable)
            {
                // A pseudo terminal (socat, virtual ports) has no modem lines, so setting DTR/RTS
                // is refused there; such a port is opened without them.
                _port.DtrEnable = false;
                _port.RtsEnable = false;
                _port.Open();
            }
        }

        public override void Close()
        {
            if (_port.IsOpen) _port.Close();
            base.Close();
        }

        public override int Read(byte[] buffer, int offset, int count) => _port.Read(buffer, offset, count);

        public override void Write(byte[] buffer, int offset, int count) => _port.Write(buffer, offset, count);

        public void Write(string text) => _port.Write(text);

        public void WriteLine(string text) => _port.WriteLine(text);

        public override bool CanRead => _port.IsOpen;
        public override bool CanWrite => _port.IsOpen;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override void Flush() => _port.BaseStream.Flush();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) _port.Dispose();
            base.Dispose(disposing);
        }
    }
}
