/*
 * Wraps an RJCP SerialPortStream behind ISerialPort. Either constructor builds and configures the
 * stream, from a SerialPortInfo or from explicit parameters, and subscribes to its DataReceived
 * event. That event is re-raised with its type cast to CustomSerialData. Open must succeed before
 * reading or writing. The Write overloads taking a whole buffer or text check IsOpen and do
 * nothing on a closed or disposed port. Write with offset and count, and Read, call the stream
 * directly. Dispose unsubscribes, closes and drops the stream, after which IsOpen is false,
 * BytesToRead is 0 and PortName is null.
 */
using RJCP.IO.Ports;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IOCore.Channel.Serial
{
    public class LinuxSerialPort : ISerialPort, IDisposable
    {
        protected SerialPortStream sp;
        public event EventHandler<CustomSerialPortDataReceivedEventArgs> DataReceived;

        public bool IsOpen
        {
            get { return sp != null && sp.IsOpen; }
        }

        public int BytesToRead
        {
            get
            {
                if (sp != null)
                    return sp.BytesToRead;

                return 0;
            }
        }

        public string PortName
        {
            get { return sp?.PortName; }
        }

        public LinuxSerialPort(SerialPortInfo serialPortInfo)
        {
            // Parity and Handshake from System.IO.Ports are cast by their numeric value. Stop bits
            // go through Convert because the RJCP enum names its members differently.
            sp = new SerialPortStream
            {
                PortName = serialPortInfo.PortName,
                Parity = (Parity)serialPortInfo.Parity,
                BaudRate = serialPortInfo.BaudRate,
                DataBits = serialPortInfo.DataBits,
                StopBits = Convert(serialPortInfo.StopBits),
                Handshake = (Handshake)serialPortInfo.Handshake,
                RtsEnable = serialPortInfo.RtsEnable,
                DtrEnable = serialPortInfo.DtrEnable,
                ReadTimeout = serialPortInfo.ReadTimeout,
                WriteTimeout = serialPortInfo.WriteTimeout,
                ReadBufferSize = serialPortInfo.ReadBufferSize,
                WriteBufferSize = serialPortInfo.WriteBufferSize
            };
            sp.DataReceived += Sp_DataReceived;
        }

        public LinuxSerialPort(string portName, int baudRate = 115200, Parity parity = Parity.None, int databits = 8, StopBits stopBits = StopBits.One)
        {
            sp = new SerialPortStream
            {
                PortName = portName,
                BaudRate = baudRate,
                Parity = parity,
                DataBits = databits,
                StopBits = stopBits
            };
            sp.DataReceived += Sp_DataReceived;
        }

        /// <summary>
        /// Maps System.IO.Ports stop bits to RJCP. None becomes One, and so does any value not
        /// listed.
        /// </summary>
        RJCP.IO.Ports.StopBits Convert(System.IO.Ports.StopBits stopBits)
        {
            switch (stopBits)
            {
                case System.IO.Ports.StopBits.None:
                case System.IO.Ports.StopBits.One:
                    return RJCP.IO.Ports.StopBits.One;
                case System.IO.Ports.StopBits.Two:
                    return RJCP.IO.Ports.StopBits.Two;
                case System.IO.Ports.StopBits.OnePointFive:
                    return RJCP.IO.Ports.StopBits.One5;
                default:
                    return RJCP.IO.Ports.StopBits.One;
            }
        }
        public static string[] GetPortNames()
        {
            var list = new List<string>();
            // The names are sorted before they are returned, so callers get them in a stable
            // order.
            list.AddRange(SerialPortStream.GetPortNames());
            list.Sort();
            return list.ToArray();
        }

        public void Open()
        {
            try
            {
                sp.Open();
            }
            catch (Exception ex)
            {
                // The exception is written to the console and then rethrown, so callers still see
                // the open failure.
                Console.WriteLine(ex.ToString());
                throw ex;
            }
        }
        public void Dispose()
        {
            if (sp != null)
            {
                // Unsubscribing first stops the handler from firing while the stream closes.
                // Setting sp to null makes the guarded members report a closed port.
                sp.DataReceived -= Sp_DataReceived;
                sp.Close();
                sp.Dispose();
                sp = null;
            }
        }
        protected void Sp_DataReceived(object sender, RJCP.IO.Ports.SerialDataReceivedEventArgs e)
        {
            // The RJCP event type is cast to CustomSerialData by its numeric value.
            DataReceived?.Invoke(this, new CustomSerialPortDataReceivedEventArgs() { SerialData = (CustomSerialData)e.EventType });
        }
        public void Write(byte[] buffer)
        {
            if (IsOpen)
                sp.Write(buffer, 0, buffer.Length);
        }

        public void Write(string text)
        {
            if (IsOpen)
                sp.Write(text);
        }

        public void WriteLine(string text)
        {
            if (IsOpen)
                sp.WriteLine(text);
        }

        /// <summary>
        /// Each byte becomes two uppercase hex digits plus a space. For example, {0x01, 0xAB} gives
        /// "01 AB " with a trailing space; null gives an empty string.
        /// </summary>
        public static string ByteToHexStr(byte[] bytes)
        {
            string returnStr = "";
            if (bytes != null)
            {
                for (int i = 0; i < bytes.Length; i++)
                {
                    returnStr += bytes[i].ToString("X2") + " ";
                }
            }
            return returnStr;
        }

        /// <summary>
        /// This overload has no IsOpen check, so after Dispose sp is null and the call throws
        /// NullReferenceException; Read below behaves the same.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            sp.Write(buffer, offset, count);
        }

        public int Read(byte[] buffer, int offset, int count)
        {
            return sp.Read(buffer, offset, count);
        }
    }
}
