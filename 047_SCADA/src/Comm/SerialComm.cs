/*
 * Serial-port channel: bytes raised by the port's DataReceived event are appended to the inherited
 * ReceiveBuffer, and SendBytes clears that buffer before each write so a reply is read from an
 * empty buffer. Opening runs on a background thread started by CommConnect, which retries every
 * three seconds until the port opens, the object is disposed or Pause is called. IsTryConnecting
 * keeps this to one such thread at a time. Pause closes the port and Resume starts connecting
 * again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;
using System.Threading;





namespace SCADA.Comm {
	[DisplayName("串口(RS232/485/422)")]
	[Description("串口通信,支持RS232,RS485,RS422")]
	public class SerialComm : BaseComm {
		public SerialPort ComPort { get; }
		private AutoResetEvent ConnectLock { get; set; } = new AutoResetEvent(false);
		private bool IsTryConnecting { get; set; } = false;

		/// <summary>
		/// CommConnect runs here after the chained constructor already called it; the second call
		/// normally returns early, since IsTryConnecting is still set.
		/// </summary>
		public SerialComm(string PortName) : this(new SerialPort(PortName, 9600, Parity.None, 8, StopBits.One)) {
			CommConnect();
		}

		/// <summary>
		/// Builds CommInfo from the port settings, enables RTS and DTR, and starts connecting at
		/// once.
		/// </summary>
		public SerialComm(SerialPort SerialPort) {
			CommInfo = $"{SerialPort.PortName},{SerialPort.BaudRate},{SerialPort.Parity},{SerialPort.DataBits},{SerialPort.StopBits}";
			ComPort = SerialPort;
			ComPort.RtsEnable = true;
			ComPort.DtrEnable = true;
			ComPort.ReadTimeout = RespondTimeOut;
			CommConnect();
		}

		internal override void OnCommInfoChanged() {
			CommInfo = $"{ComPort.PortName},{ComPort.BaudRate},{ComPort.Parity},{ComPort.DataBits},{ComPort.StopBits}({RespondTimeOut},{MinInterval})";
		}

		[Obsolete("已经被 SerialComm(SerialPort serialPort, ResponseInfo responseInfo) 取代")]
		public SerialComm(SerialPort serialPort, CommEndFlag ef) : this(serialPort) {
			EFs = new List<CommEndFlag>() { ef };
		}

		public SerialComm(SerialPort serialPort, ResponseInfo responseInfo) : this(serialPort) {
			ResponseInfos = new List<ResponseInfo>() { responseInfo };
		}

		public SerialComm(SerialPort serialPort, IEnumerable<ResponseInfo> responseInfos) : this(serialPort) {
			// The Select copies the sequence into a new list, so later changes to the caller's
			// collection do not alter ResponseInfos.
			ResponseInfos = responseInfos.Select(t => t).ToList();
		}

		/// <summary>
		/// Reads the count that BytesToRead reported, but appends and reports only what Read
		/// actually returned. Exceptions are printed and swallowed, so none leaves the handler.
		/// </summary>
		protected virtual void Com_DataReceived(object sender, SerialDataReceivedEventArgs e) {
			try {
				int dataArrivedSize = 0;
				SerialPort com = (SerialPort)sender;
				dataArrivedSize = com.BytesToRead;

				if (dataArrivedSize > 0) {
					byte[] buf = new byte[dataArrivedSize];
					OnBeginDataReceive();
					int realsize = com.Read(buf, 0, dataArrivedSize);

					// Only the bytes that Read actually returned are appended.
					ReceiveBuffer.AddRange(buf.Take(realsize));
					LastDataReceivedTime = DateTime.UtcNow;
					OnDataReceived(new DataArrived() { ArrivedDataCount = realsize });
				}
			} catch (Exception ex) {
				ex.Print();
			}
		}

		/// <summary>
		/// Fills _ErrorDic with messages for seven serial-port error codes.
		/// </summary>
		internal override void InitErrorDic() {
			_ErrorDic.Add((int)CommErrors.ComReadError, "串口读取错误");
			_ErrorDic.Add((int)CommErrors.ComCloseError, "串口关闭时错误");
			_ErrorDic.Add((int)CommErrors.ComOpenError, "串口开启时错误");
			_ErrorDic.Add((int)CommErrors.ComNoDefineFail, "未定义错误");
			_ErrorDic.Add((int)CommErrors.ComIsUsed, "串口被占用");
			_ErrorDic.Add((int)CommErrors.ComNotExists, "端口不存在");
			_ErrorDic.Add((int)CommErrors.ComWriteError, "串口写入错误");
		}


		/// <summary>
		/// Closes the port before base disposal; a second call returns at once.
		/// </summary>
		public override void Dispose() {
			if (IsDisposed) return;
			ReleasePort();
			base.Dispose();
		}

		/// <summary>
		/// Unsubscribes before closing, so no read callback runs on a closing port, and
		/// re-registers the stream for finalization to undo the SuppressFinalize done on opening.
		/// Any exception is swallowed; ConnectState changes only if the port was open.
		/// </summary>
		private void ReleasePort() {
			try {
				if (ComPort != null) {
					ComPort.DataReceived -= Com_DataReceived;
				}
				if (ComPort != null && ComPort.IsOpen) {
					if (ComPort.IsOpen) {
						GC.ReRegisterForFinalize(ComPort.BaseStream);
					}
					ComPort.Close();
					ConnectState = ConnectStates.UnConnect;
				}
			} catch (Exception) { }
		}

		/// <summary>
		/// Sends are serialized by locking ComPort. When not connected, it starts a background
		/// connect and waits 50 ms; if the port is still closed, nothing is written and the method
		/// returns false. Each exception type maps to a _commFailCode, and every path that does not
		/// write marks the channel UnConnect.
		/// </summary>
		public override bool SendBytes(IEnumerable<byte> bytes) {
			SocketWait.Reset();
			_commFailCode = 0;
			if (IsDisposed) return false;
			lock (ComPort) {
				try {
					if (ConnectState != ConnectStates.Connected) {
						CommConnect();
						Thread.Sleep(50);
					}
					if (ComPort.IsOpen) {
						// Clears both the port's input buffer and ReceiveBuffer, so leftover bytes
						// are not taken as part of the coming reply.
						ComPort.DiscardInBuffer();
						ReceiveBuffer.Clear();
						var count = bytes.Count();
						ComPort.Write(bytes.ToArray(), 0, count);
						SendCount += count;
						SendPackagesCount++;
						return true;
					}
				} catch (TimeoutException ex) {
					ex.Print();
					_commFailCode = CommErrors.ComWriteError;
				} catch (UnauthorizedAccessException ex) {
					ex.Print();
					_commFailCode = CommErrors.ComIsUsed;
				} catch (InvalidOperationException ioe) {
					ioe.Print();
					_commFailCode = CommErrors.ComIsOpen;
				} catch (System.IO.IOException ie) {
					ie.Print();
					_commFailCode = CommErrors.ComNotExists;
				} catch (Exception ex) {
					ex.Print();
					_commFailCode = CommErrors.ComNoDefineFail;
				}
			}
			ConnectState = ConnectStates.UnConnect;
			return false;
		}

		public override void Pause() {
			IsPaused = true;
			ReleasePort();
		}

		public override void Resume() {
			IsPaused = false;
			CommConnect();
		}

		/// <summary>
		/// True only when the operating system lists a port whose name equals ComPort.PortName.
		/// </summary>
		public override bool RouteOK() {
			string[] str = SerialPort.GetPortNames();
			if (str != null && str.Length != 0) {
				return str.Any(t => t == ComPort?.PortName);
			}
			return false;
		}

		/// <summary>
		/// The lock on this makes IsTryConnecting a single-entry gate: a call made while a connect
		/// thread is running only logs, throttled through LastPrintConnectLogTime, and returns.
		/// </summary>
		private void CommConnect() {
			lock (this) {
				if (IsTryConnecting == false) {
					IsTryConnecting = true;
				} else {
					if ((DateTime.UtcNow - LastPrintConnectLogTime).Minutes >= 1) {
						$"{CommInfo} connection is trying".PrintDebugLine(); ;
						LastPrintConnectLogTime = DateTime.UtcNow;
					}
					return;
				}
			}


			// State becomes NotExists when the port name is not listed. Each attempt closes the
			// port and unsubscribes before opening, so the handler is attached once, and the
			// SuppressFinalize on BaseStream is later undone in ReleasePort.
			connectingThread = new Thread(() => {
				State = RouteOK() ? CommWayState.Normal : CommWayState.NotExists;
				while (!IsDisposed && !ComPort.IsOpen && !IsPaused) {
					try {
						if (!ComPort.IsOpen) {
							ComPort.Close();
							ComPort.DataReceived -= Com_DataReceived;
							ComPort.Open();
							ComPort.DiscardInBuffer();
							ComPort.DiscardOutBuffer();
							GC.SuppressFinalize(ComPort.BaseStream);
							ComPort.DataReceived += Com_DataReceived;

							$"{CommInfo} connect success".PrintDebugLine();
							OnConnected();
							ConnectState = ConnectStates.Connected;
							IsTryConnecting = false;
							return;
						}
						if (ConnectLock.WaitOne(3000)) {
							// 收到释放连接的信号,取消连接
							IsTryConnecting = false;
							return;
						}
					} catch (Exception ex) {
						ConnectState = ConnectStates.UnConnect;
						($"{ComPort.PortName} 端口打开失败,错误消息是" + ex?.Message).PrintDebugLine();
					}
					// In simulated mode a failed open still marks the channel connected and ends
					// the thread.
					if (Simulated) {
						ConnectState = ConnectStates.Connected;
						return;
					}
					// Waits 10 × 300 ms = 3 s before retrying, cut short only by disposal.
					int i = 0;
					do {
						Thread.Sleep(300);
						i++;
					} while (!IsDisposed && i < 10);
				}
				// Reached when the object is disposed, paused or the port is found open; this lets
				// a later CommConnect start a new thread.
				IsTryConnecting = false;
			}) ;
			connectingThread.Start();
		}

		private Thread connectingThread;
	}
}
