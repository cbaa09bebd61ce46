/*
 * Serves UDP for a channel in two roles, picked by whether SetClientSocket ran before Start. With
 * no socket it starts a UdpSocketListener and treats each remote address as a session: the first
 * datagram from an address creates a client NetChannel registered in the manager's Sessions under
 * that address, and later datagrams from it are queued on that channel's handler. With a socket,
 * the handler starts its running thread, which moves queued datagrams into a byte buffer and
 * raises OnDataReceived, and Receive drains that buffer. Replies go out through the supplied
 * socket to the remote endpoint set along with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;


namespace ZALVIRIO.SCADA.IOCore.Channel.Net
{
    /// <summary>
    /// Udp服务端网络处理
    /// </summary>
    public class UdpServerHandler : NetHandler
    {
        private ISocketListener _socketListener;

        private Socket _socket;

        /// <summary>
        /// Byte stream that Receive drains from the front; filled only by the running thread and
        /// guarded by _receiveBufferLock.
        /// </summary>
        private readonly List<byte> _receivedData;//接收到的数据
        private readonly object _receiveBufferLock;
        /// <summary>
        /// Whole datagrams handed over by the listening handler; locked on itself because enqueue
        /// and dequeue happen on different threads.
        /// </summary>
        private readonly Queue<byte[]> _receiveDatas;

        public UdpServerHandler(IPEndPoint local, IPEndPoint remote) : base(local, remote)
        {
            _receivedData = new List<byte>();
            _receiveBufferLock = new object();
            _receiveDatas = new Queue<byte[]>();
        }
        /// <summary>
        /// The remote endpoint argument replaces RemoteIpEndPoint as the reply target.
        /// </summary>
        public void SetClientSocket(Socket clientSocket, IPEndPoint remotEndPoint)
        {
            // The per-client handler sends through the socket it was given rather than creating
            // its own.
            _socket = clientSocket;
            RemoteIpEndPoint = remotEndPoint;
        }


        /// <summary>
        /// Reports the supplied socket's count; data already waiting in _receiveDatas or
        /// _receivedData is not included.
        /// </summary>
        public override int Available => _socket?.Available ?? 0;
        public override bool IsConnected => _socket is { Connected: true } || _socketListener != null && _socketListener.ListenSocket.Connected;
        public override Socket Socket => _socket;

        /// <summary>
        /// 启动
        /// </summary>
        public override InvokeResult Start()
        {
            var result = new InvokeResult();
            try
            {
                // Role switch: no socket means listen for datagrams, otherwise act as the session
                // for one remote address.
                if (_socket == null)
                {
                    _socketListener = new UdpSocketListener(LocalIpEndPoint, 50);
                    _socketListener.NewClientAccepted += SocketListenerOnNewClientAccepted;
                    if (_socketListener.Start())
                    {
                        // The listening role starts no running thread; datagrams reach the
                        // sessions through SocketListenerOnNewClientAccepted.
                        IsRunning = true;
                        (Channel.Parent?.Parent as DAQManager)?.AddSession(_socketListener.ListenSocket.ConvertToKey(), Channel, false);
                    }
                    else
                    {
                        result.IsSuccess = false;
                    }
                }
                else
                {
                    // The per-client role registers its socket with the last argument true and
                    // polls its queue on the running thread.
                    IsRunning = true;
                    (Channel.Parent?.Parent as DAQManager)?.AddSession(_socket.ConvertToKey(), Channel, true);
                    StartRunningThread(1);
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }

            // A half-started listener is stopped and unhooked, so a later Start can create a new
            // one.
            if (!result.IsSuccess && _socketListener != null)
            {
                _socketListener.Stop();
                _socketListener.NewClientAccepted -= SocketListenerOnNewClientAccepted;
                _socketListener = null;
            }
            return result;
        }

        /// <summary>
        /// 开始启动
        /// </summary>
        /// <param name="callback">开启回调函数</param>
        /// <param name="state">状态</param>
        public override InvokeResult BeginStart(AsyncCallback callback, object state)
        {
            // Runs Start synchronously and calls back with the result and state before returning.
            InvokeResult invokeResult = Start();
            callback?.Invoke(new ConnectAsyncResult(new ConnectAsyncResult(new[] { invokeResult, state })));
            return invokeResult;
        }

        private void SocketListenerOnNewClientAccepted(object source, Socket client, object state)
        {
            // The listener's state is an array holding the datagram bytes at index 0 and the
            // sender's IPEndPoint at index 1; the sender's text form, address and port, becomes
            // the session key.
            var states = (object[])state;
            string remoteAddress = ((IPEndPoint)states[1]).ToString();
            // A known sender's datagram is only queued on its existing session's handler, so one
            // channel serves all traffic from that address and port.
            if ((Channel.Parent?.Parent as DAQManager).Sessions.ContainsKey(remoteAddress))
            {
                (((Channel.Parent?.Parent as DAQManager).Sessions[remoteAddress] as NetChannel)?.NetHandler as
                 UdpServerHandler)?
                     .EnqueueReceivedData((byte[])states[0]);
                return;
            }
            // New sender: the channel copies this channel's configs and parent.
            var clientChannel = new NetChannel()
            {
                Name = "ClientChannel" + GenerateUid.GenerateSnowFlake(),
                ChannelConfig = Channel.ChannelConfig,
                LocalConfig = Channel.LocalConfig,
                RemoteConfig = Channel.RemoteConfig,
                Parent = Channel.Parent
            };
            // Socket and remote endpoint are set, and the first datagram queued, before Open, so
            // the new handler takes the per-client branch and its running thread finds this
            // datagram at once.
            clientChannel.Init();
            (clientChannel.NetHandler as UdpServerHandler)?.SetClientSocket(client, (IPEndPoint)states[1]);
            (clientChannel.NetHandler as UdpServerHandler)?.EnqueueReceivedData((byte[])states[0]);
            // The session is added under the sender's address after Open, which routes later
            // datagrams from that sender to the branch above.
            clientChannel.Open();
            (Channel.Parent?.Parent as DAQManager).Sessions.Add(remoteAddress, clientChannel);
        }

        /// <summary>
        /// 停止
        /// </summary>
        public override InvokeResult Stop()
        {
            var result = new InvokeResult();
            try
            {
                // Stopping the thread first ends delivery of queued data before the sockets are
                // torn down.
                IsRunning = false;
                this.StopRunningThread();
                // The session key is derived from the socket, so the session is removed before
                // Shutdown and Close.
                if (_socket != null)
                {
                    (Channel.Parent?.Parent as DAQManager)?.RemoveSession(_socket.ConvertToKey());
                    _socket.Shutdown(SocketShutdown.Both);
                    _socket.Close();
                    _socket = null;
                }
                if (_socketListener != null)
                {
                    (Channel.Parent?.Parent as DAQManager)?.RemoveSession(_socketListener.ListenSocket.ConvertToKey());
                    _socketListener.Stop();
                    _socketListener.NewClientAccepted -= SocketListenerOnNewClientAccepted;
                    _socketListener = null;
                }

                return result;
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
            }

            return result;
        }

        /// <summary>
        /// 发送数据
        /// </summary>
        /// <param name="data">发送的数据</param>
        /// <returns>成功失败</returns>
        public override InvokeResult Send(byte[] data)
        {
            InvokeResult result = new InvokeResult();
            if (data == null || data.Length == 0)
            {
                result.IsSuccess = false;
                result.Message = "send data is empty";
                return result;
            }

            try
            {
                if (_socket != null)
                {
                    // Each reply goes to RemoteIpEndPoint, which SetClientSocket sets to the
                    // sender this session serves.
                    int bytesSend = _socket.SendTo(data, SocketFlags.None, RemoteIpEndPoint);
                    if (bytesSend <= 0)
                    {
                        result.IsSuccess = false;
                        result.Message = "No data is sent out!";
                    }
                }
                else
                {
                    result.IsSuccess = false;
                    result.Message = "Socket is not connected!";
                }
            }
            catch (Exception e)
            {
                result.IsSuccess = false;
                result.Message = e.Message;
                if (e is SocketException or ObjectDisposedException)
                {
                    Channel.OnFailed();
                }
            }

            return result;
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        /// <param name="buffer">缓存数据</param>
        /// <param name="offset">偏移量</param>
        /// <param name="size">大小</param>
        /// <returns>实际读取到的数据大小</returns>
        public override int Receive(byte[] buffer, int offset, int size)
        {
            if (buffer == null)
            {
                Logger.Error(" buffer is null");
                return 0;
            }

            if (offset >= 0 && offset + size > buffer.Length)
            {
                Logger.Error(" buffer is out of range");
                return 0;
            }
            // Receive never touches the socket: it copies from the front of _receivedData and
            // removes what it copied, under the lock the running thread takes when appending. With
            // 100 bytes buffered and size 40 it returns 40 and leaves 60.
            lock (_receiveBufferLock)
            {
                if (_receivedData is { Count: > 0 })
                {
                    int copyLength = Math.Min(_receivedData.Count, size);
                    _receivedData.CopyTo(0, buffer, offset, copyLength);
                    _receivedData.RemoveRange(0, copyLength);
                    return copyLength;
                }
            }
            return 0;

        }

        public void EnqueueReceivedData(byte[] receivedData)
        {
            // Called from the listening handler's accept path while the running thread dequeues,
            // hence the lock.
            lock (_receiveDatas)
            {
                _receiveDatas.Enqueue(receivedData);
            }
        }

        protected override void RunningThreadHandler()
        {
            while (IsRuning)
            {
                try
                {
                    // The count is read outside the lock; within this class only the running
                    // thread dequeues, so a nonzero count still holds when Dequeue runs.
                    if (_receiveDatas.Count > 0)
                    {
                        byte[] dataBuffer;
                        lock (_receiveDatas)
                        {
                            dataBuffer = _receiveDatas.Dequeue();
                        }

                        // Null or empty datagrams are dropped without raising OnDataReceived.
                        if (dataBuffer is { Length: > 0 })
                        {
                            lock (_receiveBufferLock)
                            {
                                _receivedData.AddRange(dataBuffer);
                            }

                            // Raised after the bytes are appended and the lock is released, so a
                            // handler calling Receive can read them.
                            OnDataReceived();

                        }
                    }
                }
                catch
                {
                    // ignored
                }
                // Polls the queue every 20 ms.
                System.Threading.Thread.Sleep(20);
            }

        }
    }
}
