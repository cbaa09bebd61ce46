/*
 * Drives a GSM modem over a serial port with AT commands to send SMS. SendMessage strips
 * separators from the numbers and checks them, then opens and probes the port through TestConnect.
 * InternalSendMessage then selects text or PDU mode with AT+CMGF. Text mode writes the text after
 * AT+CMGS. PDU mode splits the content, encodes each part with PDUEncoding and hands it to
 * WriteData. Both writers wait for the '>' prompt, end input with Ctrl-Z and poll replies with
 * fixed sleeps, so a send blocks for seconds. TestConnection is a separate probe that listens on
 * DataReceived and closes the port afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Text.RegularExpressions;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.Notification.SMS
{
	public class SMSHelper
	{
		/// <summary>
		/// Created lazily by TestConnection and set by sp_DataReceived once a line break arrives.
		/// </summary>
		private AutoResetEvent _autoResetEvent;

		private readonly SerialPort _serialPort;

		private readonly SMSSendConfig _sendOption;

		/// <summary>
		/// SendMessage overwrites this with its normalized form.
		/// </summary>
		private string _centerNum;

		public SMSHelper(string centerNumber, SMSSendConfig sendConfig, SerialPortConfig serialPortConfig)
		{
			_centerNum = centerNumber;
			_sendOption = sendConfig;
			_serialPort = GetSerialPort(serialPortConfig);
		}

		public void TestConnection()
		{
			if (_autoResetEvent == null)
			{
				_autoResetEvent = new AutoResetEvent(false);
			}
			// The handler is attached only for this probe and detached in finally, since the send
			// path polls ReadExisting instead.
			_serialPort.DataReceived += sp_DataReceived;
			try
			{
				_serialPort.Open();
				if (_serialPort.IsOpen)
				{
					_serialPort.Write("AT\r");
					// Each command waits at most one second for a reply line. A timeout is not
					// treated as failure, and the next command goes out anyway.
					_autoResetEvent.WaitOne(1000);
					Thread.Sleep(50);
					_serialPort.Write("AT+CGMM\r");
					_autoResetEvent.WaitOne(1000);
					Thread.Sleep(50);
					_serialPort.Write("AT+CGMI\r");
					_autoResetEvent.WaitOne(1000);
					Thread.Sleep(50);
					_serialPort.Write("AT+CSCA?\r");
					_autoResetEvent.WaitOne(1000);
					Thread.Sleep(50);
				}
				else
				{
					Logger.Debug(_serialPort.IsOpen.ToString());
				}
			}
			catch (Exception ex)
			{
				Logger.WarnException(ex);
			}
			finally
			{
				if (_serialPort.IsOpen)
				{
					_serialPort.Close();
				}
				Logger.Debug("port close");
				_serialPort.DataReceived -= sp_DataReceived;
			}
		}

		public void SendMessage(string targetNum, string mes)
		{
			if (targetNum != null)
			{
				// Dashes, spaces and commas are removed, so "123-456" reaches the modem as 123456.
				targetNum = targetNum.Trim().Replace("-", string.Empty).Replace(" ", string.Empty).Replace(",", string.Empty);
			}
			if (_centerNum != null)
			{
				_centerNum = _centerNum.Trim().Replace("-", string.Empty).Replace(" ", string.Empty).Replace(",", string.Empty);
			}
			// IsMatch has no anchors, so a number passes as soon as it contains one digit
			// anywhere.
			if (string.IsNullOrEmpty(targetNum) || string.IsNullOrEmpty(mes) || !Regex.IsMatch(targetNum, "\\d+") || string.IsNullOrEmpty(_centerNum) || !Regex.IsMatch(_centerNum, "\\d+"))
			{
				Logger.Warn("DidnotSendMessage" + "," + "AfferentParametersNullOrNotMatched" + targetNum + mes + _centerNum);
			}
			else if (!TestConnect())
			{
				Logger.Warn("ConnectDeviceFailed" + targetNum + mes + _centerNum);
			}
			else
			{
				// The port opened by TestConnect stays open after sending until Dispose releases
				// it.
				InternalSendMessage(targetNum, _centerNum, mes);
				Logger.Debug("SMS Send end");
			}
		}

		/// <summary>
		/// Maps each config field onto a new SerialPort that is not yet opened.
		/// </summary>
		public static SerialPort GetSerialPort(SerialPortConfig serialPortConfig)
		{
			return new SerialPort
			{
				PortName = serialPortConfig.Port,
				BaudRate = serialPortConfig.BaudRate,
				DataBits = serialPortConfig.DataBit,
				StopBits = serialPortConfig.StopBits,
				ReadTimeout = serialPortConfig.ReadOverTime,
				Handshake = serialPortConfig.HandshakeType,
				Parity = serialPortConfig.OddEvenType,
				RtsEnable = serialPortConfig.RtsEnable
			};
		}

		/// <summary>
		/// Runs on a serial-port thread. Partial replies without a newline are only logged and do
		/// not release the waiting probe.
		/// </summary>
		private void sp_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			string text = _serialPort.ReadExisting();
			Logger.Debug("SMS text:" + text);
			if (text.Contains("\n"))
			{
				_autoResetEvent.Set();
			}
		}

		public void Dispose()
		{
			_autoResetEvent?.Dispose();
			_serialPort?.Dispose();
		}

		private void _serialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
		{
			Logger.Warn("_serialPort_ErrorReceived:" + e.EventType.ToString());
		}

		private void InternalSendMessage(string targetNum, string smsc, string content)
		{
			// TextMode sends in text mode (AT+CMGF=1); every other mode goes through PDU mode.
			if (_sendOption.MessageSendMode == Resource.Helper.SendMode.TextMode)
			{
				if (SetSendSmsMode(1))
				{
					WriteDataInTextMode(targetNum, content, 1);
				}
				else
				{
					Logger.Warn("SetSendSmsMode fail in text mode");
				}
			}
			else if (SetSendSmsMode(0))
			{
				SendInPduMode(targetNum, content, smsc);
			}
			else
			{
				Logger.Warn("SetSendSmsMode fail in pdu mode");
			}
		}

		private void SendInPduMode(string targetNum, string content, string centerNumber)
		{
			// All parts get one ReadFlag reference so the receiver can join them. Each part's
			// encoding follows the splitter's ASCII or UCS2 tag.
			List<Tuple<string, string>> list = SmsContentGroupingHelper.SplitMessage(content, _sendOption.MessageSendMode, _sendOption.CombiningMessage);
			int flag = PDUEncoding.ReadFlag();
			for (int i = 0; i < list.Count; i++)
			{
				// A fresh encoder is used per part because Encodedsms stores that part's length in
				// nLength, which WriteData needs next.
				PDUEncoding pDUEncoding = new PDUEncoding();
				SmsInfo smsInfo = new SmsInfo
				{
					Message = list[i].Item2,
					Sum = list.Count,
					Tag = i + 1,
					Random = flag,
					CenterNumber = centerNumber,
					TargerNumber = targetNum,
					CombiningMessage = _sendOption.CombiningMessage,
					DataEncodingMode = ((list[i].Item1 == SmsContentGroupingHelper.AsciiMode) ? SmsDataEncoding.Default7bitPdu : SmsDataEncoding.UCS2_16bitPdu)
				};
				string text = pDUEncoding.Encodedsms(smsInfo);
				string data = string.Empty;
				try
				{
					data = WriteData(text, pDUEncoding.nLength, 1);
				}
				catch (Exception ex)
				{
					// After an exception data stays empty, so OutPutSendResult logs the neutral
					// message for this part.
					Logger.Warn(ex.Message);
				}
				OutPutSendResult(data, targetNum, text, list[i].Item2);
			}
		}

		private void OutPutSendResult(string data, string targetNum, string encodedString, string message)
		{
			Logger.Trace("Device reply data:" + data);
			string format;
			// OK or ERROR counts only right after a line feed or carriage return.
			if (data.Contains("\r\nOK") || data.Contains("\nOK") || data.Contains("\rOK"))
			{
				format = "SendMessageSuccess" + targetNum + message;
			}
			else if (data.Contains("\r\nERROR") || data.Contains("\nERROR") || data.Contains("\rERROR"))
			{
				format = "SendMessageFailure" + targetNum + message;
			}
			else
			{
				format = "SendMessage" + targetNum + message;
			}
			Logger.Info(format);
		}

		/// <summary>
		/// Retries recursively. retryCount starts at 1 and each failure adds one, so with the
		/// default MaxRetryCount of 1 a failed send is not repeated.
		/// </summary>
		private string WriteDataInTextMode(string targetNum, string content, int retryCount)
		{
			string result;
			if (retryCount > _sendOption.MaxRetryCount)
			{
				Logger.Warn(string.Format("RetryCountExceeded", _sendOption.MaxRetryCount));
				result = null;
			}
			else
			{
				string numberWithoutPlus = targetNum;
				if (numberWithoutPlus.StartsWith("+"))
				{
					numberWithoutPlus = numberWithoutPlus.Remove(0, 1);
				}
				// Any leading plus is removed and exactly one is added back, so the number always
				// goes out with a single plus.
				string str = $"AT+CMGS=\"+{numberWithoutPlus}\"\r";
				_serialPort.Write(str);
				Thread.Sleep(300);

				string reply = _serialPort.ReadExisting();
				// Allows one extra half-second for the '>' prompt before deciding.
				if (!reply.Contains(">") && !reply.Contains("ERROR"))
				{
					Thread.Sleep(500);
					reply += _serialPort.ReadExisting();
				}
				if (reply.Contains(">") && !reply.Contains("ERROR"))
				{
					if (_sendOption.IsGrouping)
					{
						foreach (string item in SmsContentGroupingHelper.SplitMessage(content, _sendOption.SendDataLength))
						{
							_serialPort.Write(item);
							Thread.Sleep(_sendOption.SleepTime);
						}
					}
					else
					{
						_serialPort.Write(content);
					}
					// Ctrl-Z ends the body and tells the modem to submit.
					_serialPort.Write("\u001a");
					Thread.Sleep(3000);
					reply = _serialPort.ReadExisting();
					// After the first 3 s the loop polls once a second for i = 3 to MaxWaitTime.
					// With the default 14 that is up to 12 more seconds, about 15 s in all, and it
					// stops early on OK or ERROR.
					for (int i = 3; i <= _sendOption.MaxWaitTime; i++)
					{
						if (reply.Contains("OK") || reply.Contains("ERROR"))
						{
							break;
						}
						Thread.Sleep(1000);
						reply += _serialPort.ReadExisting();
					}
				}
				// A reply that does not start with the echoed content counts as failure and
				// triggers a retry after a fresh TestConnect.
				if (!reply.Trim().StartsWith(content))
				{
					retryCount++;
					if (retryCount <= _sendOption.MaxRetryCount && TestConnect())
					{
						return WriteDataInTextMode(targetNum, content, retryCount);
					}
				}
				OutPutSendResult(reply, targetNum, content, content);
				result = reply;
			}
			return result;
		}

		/// <summary>
		/// Here length is the nLength octet count for AT+CMGS and message is the full hex PDU. The
		/// prompt, wait and retry rules match WriteDataInTextMode.
		/// </summary>
		private string WriteData(string message, string length, int retryCount)
		{
			string result;
			if (retryCount > _sendOption.MaxRetryCount)
			{
				string warning = string.Format("RetryCountExceeded", _sendOption.MaxRetryCount);
				Logger.Warn(warning);
				// The warning text comes back as the reply, so OutPutSendResult logs neither
				// success nor failure.
				result = warning;
			}
			else
			{
				_serialPort.Write($"AT+CMGS={length}\r");
				Thread.Sleep(300);

				string reply = _serialPort.ReadExisting();
				if (!reply.Contains(">") && !reply.Contains("ERROR"))
				{
					Thread.Sleep(500);
					reply += _serialPort.ReadExisting();
				}
				if (reply.Contains(">") && !reply.Contains("ERROR"))
				{
					if (_sendOption.IsGrouping)
					{
						// With IsGrouping the hex is written in SendDataLength-character slices
						// with SleepTime ms between them, which is 10 characters and 50 ms by
						// default.
						foreach (string item in SmsContentGroupingHelper.SplitMessage(message, _sendOption.SendDataLength))
						{
							_serialPort.Write(item);
							Thread.Sleep(_sendOption.SleepTime);
						}
					}
					else
					{
						_serialPort.Write($"{message}");
					}
					_serialPort.Write("\u001a");
					Thread.Sleep(3000);
					reply = _serialPort.ReadExisting();
					for (int i = 3; i <= _sendOption.MaxWaitTime; i++)
					{
						if (reply.Contains("OK") || reply.Contains("ERROR"))
						{
							break;
						}
						Thread.Sleep(1000);
						reply += _serialPort.ReadExisting();
					}
				}
				if (!reply.Trim().StartsWith(message))
				{
					retryCount++;
					if (retryCount <= _sendOption.MaxRetryCount && TestConnect())
					{
						return WriteData(message, length, retryCount);
					}
				}
				result = reply;
			}
			return result;
		}

		/// <summary>
		/// The leading Ctrl-Z closes any '&gt;' prompt left by an earlier send, so the AT that
		/// follows is read as a command. The method returns true only when a reply holds OK, and
		/// exceptions give false.
		/// </summary>
		private bool TestConnect()
		{
			try
			{
				if (!_serialPort.IsOpen)
				{
					_serialPort.Open();
				}
				if (_serialPort.IsOpen)
				{
					_serialPort.Write("\u001a");
					Thread.Sleep(100);
					_serialPort.Write("AT\r");
					Thread.Sleep(500);
					string text = _serialPort.ReadExisting();
					if (text.Contains("ERROR"))
					{
						// The AT is resent once when the first reply holds ERROR.
						_serialPort.Write("AT\r");
						Thread.Sleep(500);
						text = _serialPort.ReadExisting();
					}
					if (!text.Contains("ERROR") && !text.Contains("OK"))
					{
						Thread.Sleep(500);
						text += _serialPort.ReadExisting();
					}
					if (text.Contains("OK"))
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Warn(ex.Message + Environment.NewLine + ex.StackTrace);
				if (ex.InnerException != null)
				{
					Logger.Warn(ex.InnerException.Message);
				}
			}
			return false;
		}

		/// <summary>
		/// Needs the port already open, which TestConnect ensures. Mode 1 is text and 0 is PDU, and
		/// success requires OK in the reply.
		/// </summary>
		private bool SetSendSmsMode(int mode)
		{
			try
			{
				if (_serialPort.IsOpen)
				{
					_serialPort.Write($"AT+CMGF={mode}\r");
					Thread.Sleep(300);
					string text = _serialPort.ReadExisting();
					if (!text.Contains("ERROR") && !text.Contains("OK"))
					{
						Thread.Sleep(500);
						text += _serialPort.ReadExisting();
					}
					if (text.Contains("OK"))
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Warn(ex.Message + Environment.NewLine + ex.StackTrace);
				if (ex.InnerException != null)
				{
					Logger.Warn(ex.InnerException.Message);
				}
			}
			return false;
		}
	}
}
