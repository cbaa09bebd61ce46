/*
 * Adapts System.IO.Ports.SerialPort to ISerialPort. The constructor copies every SerialPortInfo
 * setting onto a new SerialPort. The port's DataReceived is re-raised with
 * CustomSerialPortDataReceivedEventArgs. Open, Read and Write pass straight through, and Dispose
 * unhooks the relay, closes and releases the port, and clears the field.
 */
using System;
using System.Diagnostics.Contracts;
using System.IO.Ports;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public class WinSerialPort : ISerialPort,IDisposable
    {
        private SerialPort _serialPort;
        public bool IsOpen => _serialPort.IsOpen;

        public int BytesToRead => _serialPort.BytesToRead;

        public event EventHandler<CustomSerialPortDataReceivedEventArgs> DataReceived;

        public string PortName => _serialPort.PortName;

        public WinSerialPort(SerialPortInfo serialPortInfo)
        {
            _serialPort = new SerialPort
            {
                PortName = serialPortInfo.PortName,
                Parity = serialPortInfo.Parity,
                BaudRate = serialPortInfo.BaudRate,
                DataBits = serialPortInfo.DataBits,
                StopBits = serialPortInfo.StopBits,
                Handshake = serialPortInfo.Handshake,
                RtsEnable = serialPortInfo.RtsEnable,
                DtrEnable = serialPortInfo.DtrEnable,
                ReadTimeout = serialPortInfo.ReadTimeout,
                WriteTimeout = serialPortInfo.WriteTimeout,
                ReadBufferSize = serialPortInfo.ReadBufferSize,
                WriteBufferSize = serialPortInfo.WriteBufferSize
            };
            // The relay is subscribed at construction, before Open, so events pass on as soon as
            // the port opens.
            _serialPort.DataReceived += _serialPort_DataReceived;
        }



        private void _serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // The cast carries the SerialData event type across by its numeric value.
            DataReceived?.Invoke(this, new CustomSerialPortDataReceivedEventArgs
            {
                SerialData = (CustomSerialData)e.EventType
            });
        }

        public void Dispose()
        {
            // A second Dispose finds the field null and does nothing.
            if (_serialPort != null)
            {
                _serialPort.Handshake = Handshake.None;
                _serialPort.DataReceived -= _serialPort_DataReceived;
                _serialPort.Close();
                _serialPort.Dispose();
                _serialPort = null;
            }
        }

        public void Open() {
            _serialPort.Open();
        }

        public void Write(byte[] buffer, int offset, int count) {
            _serialPort.Write(buffer, offset, count);
        }

        public int Read(byte[] buffer, int offset, int count) {
           // Returns up to count bytes; it blocks until data arrives, and a TimeoutException is
           // thrown once ReadTimeout expires.
           return  _serialPort.Read(buffer, offset, count);
        }
    }
}
