/*
 * Implements the IComm serial link that a Modbus RTU master uses for request and response
 * exchanges. OnDataArrived drains the port into the shared ReceiveBuffer and stamps
 * LastDataReceivedTime. ReadBytes(bytesToSend, responseInfo) first empties that buffer, then
 * writes the request, then lets each ResponseInfo check the same buffer for a complete reply
 * within RespondTimeOut. Whether a reply was matched sets ConnectState, which raises
 * ConnectStateChanged only when the state actually changes.
 */
using SCADA;
using SCADA.Comm;
using SCADA.Drive.Modbus;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Channel.Serial;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.VBL10
{
	public class MELLARIASerialComm : SerialChannel, IComm
	{
		/// <summary>
		/// 相邻发送连续两帧的时间间隔，默认为100ms
		/// </summary>
		public int MinInterval { get; set; }
		/// <summary>
		/// 通信回复超时时间，默认为500ms
		/// </summary>
		public int RespondTimeOut { get; set; }
		/// <summary>
		/// 通信失败代码
		/// </summary>
		public int FailCode { get; set; }
		/// <summary>
		/// 结束帧集合
		/// </summary>
		public List<CommEndFlag> EFs { get; set; }

		/// <summary>
		/// 响应报文集合
		/// </summary>
		public List<ResponseInfo> ResponseInfos { get; set; }

		public string CommInfo { get; }

		/// <summary>
		/// 通信状态
		/// </summary>
		public CommWayState State { get { return CommWayState.ON; } }

		private ConnectStates _connectState;

		/// <summary>
		/// 接口连接状态
		/// </summary>
		public ConnectStates ConnectState
		{
			get { return _connectState; }
			set
			{
				// Assigning the same state again raises no event, so listeners see only real
				// transitions between Connected and UnConnect.
				if (_connectState != value)
				{
					_connectState = value;
					ConnectStateChanged?.Invoke(this, new ConnectStateChangedEventArgs() { ConnectState = value });
				}
			}
		}

		public event System.EventHandler Connected;

		public event System.EventHandler<DataReceivedEventArg> DataReceived;

		public event System.EventHandler<ConnectStateChangedEventArgs> ConnectStateChanged;

		/// <summary>
		/// 上一次接收到数据的时间
		/// </summary>
		public DateTime LastDataReceivedTime { get; private set; }

		/// <summary>
		/// 接收缓冲区，同一时刻应该只执行一次查找，因此用线程安全的集合。
		/// </summary>
		protected ConcurrentList<byte> ReceiveBuffer { get; set; } = new ConcurrentList<byte>();

		/// <summary>
		/// The port is opened here, so the channel is live as soon as it is constructed;
		/// OnBeginConnect calls Open again.
		/// </summary>
		public MELLARIASerialComm(SerialConfig serialConfig, ZALVIRIO.SCADA.Common.Object.IBaseObject baseObject)
		{
			LocalConfig = serialConfig;

			Parent = baseObject;

			Open();
		}

		public void OnBeginDataReceive()
		{
			lock (ReceiveBuffer)
			{
				// Leftover bytes count as stale only if the last arrival is older than
				// RespondTimeOut. For example, with the device's 5000 ms timeout, bytes last
				// received 6 s ago are logged in hex and then dropped.
				if ((DateTime.Now - LastDataReceivedTime).TotalMilliseconds > RespondTimeOut && ReceiveBuffer.Count > 0)
				{
					//超时前接收到的数据丢失
					byte[] deletedBytes = ReceiveBuffer.GetAndRemoveRange(0, ReceiveBuffer.Count);
					Logger.Trace(CommInfo + " 数据因为超时而丢失,丢失的数据是 " + deletedBytes.ByteToHexStr());
					ReceiveBuffer.Clear();
				}
			}
			//清除缓冲区无用数据
			ReceiveBuffer.GetAndRemoveRange(0, ReceiveBuffer.Count);
		}

		protected override void OnDataArrived(EventArgs e)
		{
			base.OnDataArrived(e);
			// Reads in chunks sized to Available until the port is drained. Each chunk refreshes
			// LastDataReceivedTime, which the staleness check above relies on.
			while (Available > 0)
			{
				byte[] bytes = new byte[Available];
				Read(bytes, 0, bytes.Length);
				ReceiveBuffer.AddRange(bytes);
				LastDataReceivedTime = DateTime.Now;
			}
		}

		/// <summary>
		/// 返回串口缓存中的字节数
		/// </summary>
		/// <returns>串口缓存中的字节数</returns>
		public int BytesToRead()
		{
			return Available;
		}

		public string GetErrorDes()
		{
			return "";
		}

		public void OnBeginConnect()
		{
			Open();
		}

		public void OnConnected()
		{
		}

		public void OnUnConnected()
		{
		}

		public void Pause()
		{
		}

		public List<byte> ReadBytes(List<byte> bytesToSend, CommEndFlag EF)
		{
			return null;
		}

		/// <summary>
		/// The buffer is cleared before the write so that no earlier bytes can be matched as this
		/// reply. A null result sets ConnectState to UnConnect, and any match sets it to Connected.
		/// </summary>
		public List<byte> ReadBytes(List<byte> bytesToSend, ResponseInfo responseInfo)
		{
			OnBeginDataReceive();
			Write(bytesToSend.ToArray());
			var bytes = ReadBytes(responseInfo);
			ConnectState = bytes != null ? ConnectStates.Connected : ConnectStates.UnConnect;
			return bytes;
		}

		public List<byte> ReadBytes(List<byte> bytesToSend, List<CommEndFlag> efs)
		{
			return null;
		}

		public List<byte> ReadBytes(List<byte> bytesToSend, List<ResponseInfo> responseInfos)
		{
			return null;
		}

		public List<byte> ReadBytes(CommEndFlag EF)
		{
			return null;
		}

		/// <summary>
		/// 从接收缓存中读取字节，如果检配到响应报文则返回字节序列，否则返回null
		/// </summary>
		/// <param name="responseInfo"></param>
		/// <returns></returns>
		public List<byte> ReadBytes(ResponseInfo responseInfo)
		{
			return ReadBytes(new List<ResponseInfo> { responseInfo });
		}

		public List<byte> ReadBytes(List<CommEndFlag> efs)
		{
			return null;
		}

		/// <summary>
		/// Each ResponseInfo is pointed at the shared buffer, and the first one that reports a
		/// match wins. The front of the buffer up to biggestResponseIndex is then removed and
		/// returned. If none matches, the result is null and the bytes stay in the buffer.
		/// </summary>
		public List<byte> ReadBytes(List<ResponseInfo> responseInfos)
		{
			int biggestResponseIndex;
			foreach (var responseInfo in responseInfos)
			{
				responseInfo.ReceiveBuffer = ReceiveBuffer;
				if (responseInfo.CheckResponseInfo(RespondTimeOut, out biggestResponseIndex))
				{
					return ReceiveBuffer.GetAndRemoveRange(0, biggestResponseIndex)?.ToList();
				}
			}
			return null;
		}

		/// <summary>
		/// 从通讯端口读一个字节
		/// </summary>
		/// <returns>成功返回字节，否则返回null</returns>
		public byte? ReceiveByte()
		{
			return null;
		}

		public void Restart()
		{
		}

		public void Resume()
		{
		}

		/// <summary>
		/// 发送字节，成功返回true，否则返回false
		/// <param name="bytes">要发送的字节序列</param>
		/// </summary>
		public bool SendBytes(IEnumerable<byte> bytes)
		{
			return true;
		}
	}
}
