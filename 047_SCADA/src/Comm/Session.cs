/*
 * Holds one TCP peer's connection state: its socket, an 8192-byte array, a thread-safe byte buffer
 * and timestamps. It implements IComm only for sending: SendBytes writes through the socket. The
 * read, pause, resume, restart and connection-event members throw NotSupportedException, while
 * ReceiveByte, BytesToRead, GetErrorDes and ReceiveBytes return 0, 0, an empty string and null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;

namespace SCADA.Comm
{
	public class Session:IComm, IDisposable
	{
		public string SessionID { get; set; }
		public string IpAddress { get; set; }
		public int Port { get; set; }
		public Socket Socket { get; set; }
		public byte[] SocketBuff { get; set; } = new byte[8192];
		/// <summary>
		/// A public field, not a property, created with the session.
		/// </summary>
		public ConcurrentList<byte> ReceiveBuffer = new ConcurrentList<byte>();
		public bool IsUsed { get; set; }

		/// <summary>
		/// Local time, set when the object is created; LastDataReceivedTime keeps DateTime's
		/// default until it is assigned.
		/// </summary>
		public DateTime CreateTime { get; set; } = DateTime.Now;
		public DateTime LastDataReceivedTime { get; set; }


		public event EventHandler Connected;
		public event EventHandler<DataReceivedEventArg> DataReceived;
		public event EventHandler<ConnectStateChangedEventArgs> ConnectStateChanged;


		public bool IsDisposed { get; set; }

		public int MinInterval { get; set; }

		public int RespondTimeOut { get; set; }

		/// <summary>
		/// Reading this property throws NotSupportedException.
		/// </summary>
		public int FailCode => throw new NotSupportedException();

		public bool Simulated { get; set; }
		public List<CommEndFlag> EFs { get; set; }
		public List<ResponseInfo> ResponseInfos { get; set; }


		public string CommInfo { get; set; }
		public CommWayState State { get; set; }
		public ConnectStates ConnectState { get; set; }

		public byte? ReceiveByte() {
			return 0;
		}

		public int BytesToRead() {
			return 0;
		}

		public string GetErrorDes() {
			return "";
		}

		public List<byte> ReadBytes(List<byte> bytesToSend, CommEndFlag EF) {
			throw new NotSupportedException();
		}

		public List<byte> ReadBytes(List<byte> bytesToSend, ResponseInfo responseInfo) {
			throw new NotSupportedException();
		}

		public List<byte> ReadBytes(List<byte> bytesToSend, List<CommEndFlag> efs) {
			throw new NotSupportedException();
		}

		public List<byte> ReadBytes(List<byte> bytesToSend, List<ResponseInfo> responseInfos) {
			throw new NotSupportedException();
		}

		public List<byte> ReadBytes(CommEndFlag EF) {
			throw new NotSupportedException();
		}

		public List<byte> ReadBytes(ResponseInfo responseInfo) {
			throw new NotSupportedException();
		}

		public List<byte> ReadBytes(List<CommEndFlag> efs) {
			throw new NotSupportedException();
		}

		public List<byte> ReadBytes(List<ResponseInfo> responseInfos) {
			throw new NotSupportedException();
		}

		/// <summary>
		/// Enumerates bytes twice, once to send and once to count. Returns true only when
		/// Socket.Send reports every byte sent, and false on any exception, including one from a
		/// null Socket.
		/// </summary>
		public bool SendBytes(IEnumerable<byte> bytes) {
			try {
				return Socket.Send(bytes.ToArray()) == bytes.Count();
			} catch (Exception) {
				return false;
			}
		}

		public void Pause() {
			throw new NotSupportedException();
		}

		public void Resume() {
			throw new NotSupportedException();
		}

		public void Restart() {
			throw new NotSupportedException();
		}

		public void OnBeginConnect() {
			throw new NotSupportedException();
		}

		public void OnConnected() {
			throw new NotSupportedException();
		}

		public void OnUnConnected() {
			throw new NotSupportedException();
		}

		public List<byte> ReceiveBytes(IEnumerable<ResponseInfo> responseInfos) {
			return null;
		}
		/// <summary>
		/// Disposing releases nothing; the Socket and buffers are left as they are.
		/// </summary>
		public void Dispose()
		{
		}
	}
}
