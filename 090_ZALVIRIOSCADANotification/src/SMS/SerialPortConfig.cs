/*
 * SMSHelper.GetSerialPort copies these settings into a SerialPort. The defaults are COM3, 19200
 * baud, 8 data bits, one stop bit, a 5000 ms read timeout and RTS on, with parity and handshake
 * left at None.
 */
using System.IO.Ports;

namespace ZALVIRIO.SCADA.Notification.SMS
{
	public class SerialPortConfig
	{
		public bool IsEnable
		{
			get;
			set;
		}

		public string Port
		{
			get;
			set;
		}

		public int BaudRate
		{
			get;
			set;
		}

		public Parity OddEvenType
		{
			get;
			set;
		}

		public Handshake HandshakeType
		{
			get;
			set;
		}

		public int DataBit
		{
			get;
			set;
		}

		public StopBits StopBits
		{
			get;
			set;
		}

		public int ReadOverTime
		{
			get;
			set;
		}

		public bool RtsEnable
		{
			get;
			set;
		}

		public SerialPortConfig()
		{
			Port = "COM3";
			DataBit = 8;
			StopBits = StopBits.One;
			ReadOverTime = 5000;
			BaudRate = 19200;
			RtsEnable = true;
		}
	}
}
