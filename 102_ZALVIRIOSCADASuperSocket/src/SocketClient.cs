using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.SuperSocket.Command;
using ZALVIRIO.SCADA.SuperSocket.Message;

namespace ZALVIRIO.SCADA.SuperSocket
{
    /// <summary>
    /// TCP client of the link. It raises MessageRecevied for each message from the server
    /// (the welcome banner included), answers the server's heartbeats, and reports a dropped
    /// link through Error and DisConnected. A long connection then connects again by itself.
    /// </summary>
    public class SocketClient
    {
        private const int ConnectTimeout = 5000;
        private const int ReconnectInterval = 1000;

        private readonly SocketClientConfig _config;
        private readonly object _sendLock = new object();
        private readonly object _stateLock = new object();
        private TcpClient _tcpClient;
        private NetworkStream _stream;
        private volatile bool _connected;
        /// <summary>
        /// Set by DisConnect: the link was closed on purpose, so no error and no reconnect.
        /// </summary>
        private volatile bool _closed;

        public event EventHandler<EventArgs> Connected;

        public event EventHandler<EventArgs> DisConnected;

        public event EventHandler<MessageArgs> MessageRecevied;

        public event EventHandler<SocketErrorArgs> Error;

        public SocketClient(SocketClientConfig config)
        {
            _config = config ?? new SocketClientConfig();
        }

        public string Ipaddress
        {
            get { return _config.Ip; }
        }

        public int Port
        {
            get { return _config.Port; }
        }

        /// <summary>
        /// True: the client never connects again by itself, even as a long connection; its owner
        /// builds a new client after a failure (RDDC ClientGrub does).
        /// </summary>
        public bool MinConnect { get; set; }

        public bool IsConnected
        {
            get { return _connected; }
        }

        /// <summary>
        /// Makes the client ready for a new connection.
        /// </summary>
        public void Init()
        {
            _closed = false;
        }

        public bool Connect()
        {
            return ConnectAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// True once connected; false (and the Error event) when the server cannot be reached
        /// within five seconds.
        /// </summary>
        public async Task<bool> ConnectAsync()
        {
            if (_connected) return true;
            _closed = false;
            var tcpClient = new TcpClient();
            try
            {
                using (var cts = new CancellationTokenSource(ConnectTimeout))
                {
                    await tcpClient.ConnectAsync(_config.Ip, _config.Port, cts.Token).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                tcpClient.Dispose();
                OnError($"Connect to {_config.Ip}:{_config.Port} failed", ex);
                return false;
            }

            lock (_stateLock)
            {
                if (_closed)
                {
                    tcpClient.Dispose();
                    return false;
                }
                _tcpClient = tcpClient;
                _stream = tcpClient.GetStream();
                _connected = true;
            }
            var stream = _stream;
            new Thread(() => ReceiveLoop(tcpClient, stream)) { IsBackground = true, Name = $"SocketClient:{_config.Ip}:{_config.Port}" }.Start();
            Connected?.Invoke(this, EventArgs.Empty);
            return true;
        }

        /// <summary>
        /// Closes the link; DisConnected is raised if it was open.
        /// </summary>
        public void DisConnect()
        {
            _closed = true;
            Close();
        }

        /// <summary>
        /// As DisConnect (059 ListenMonitor disposes the shared client).
        /// </summary>
        public void Dispose()
        {
            DisConnect();
        }

        /// <summary>
        /// Sends the object as the JSON content of one message (a string goes as it is).
        /// Throws when the link is down.
        /// </summary>
        public void Send<T>(T obj)
        {
            Send(new MessageRequestInfo { Content = obj as string ?? JsonHelper.JsonSerialize(obj) });
        }

        public void Send(Dictionary<string, string> headers, string content)
        {
            Send(new MessageRequestInfo { Headers = headers, Content = content });
        }

        private void Send(MessageRequestInfo message)
        {
            var stream = _stream;
            if (!_connected || stream == null)
                throw new InvalidOperationException($"Not connected to {_config.Ip}:{_config.Port}");
            lock (_sendLock)
            {
                FrameStream.Write(stream, message);
            }
        }

        private void ReceiveLoop(TcpClient tcpClient, NetworkStream stream)
        {
            Exception fault = null;
            try
            {
                while (true)
                {
                    var message = FrameStream.Read(stream);
                    if (message == null)
                    {
                        fault = new EndOfStreamException($"{_config.Ip}:{_config.Port} closed the link");
                        break;
                    }

                    if (message.Key == FrameStream.HeartBeatKey)
                    {
                        lock (_sendLock)
                        {
                            FrameStream.Write(stream, new MessageRequestInfo { Key = FrameStream.HeartBeatKey });
                        }
                        continue;
                    }

                    try
                    {
                        MessageRecevied?.Invoke(this, new MessageEventArgs(null, message));
                    }
                    catch (Exception ex)
                    {
                        OnError("MessageRecevied handler failed", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                fault = ex;
            }

            if (tcpClient != _tcpClient || _closed) return;

            OnError($"Link to {_config.Ip}:{_config.Port} dropped", fault);
            Close();
            if (_config.IsLongConnection && !MinConnect)
            {
                new Thread(ReconnectLoop) { IsBackground = true }.Start();
            }
        }

        private void ReconnectLoop()
        {
            while (!_closed && !_connected)
            {
                Thread.Sleep(ReconnectInterval);
                if (_closed) return;
                Connect();
            }
        }

        private void Close()
        {
            TcpClient tcpClient;
            lock (_stateLock)
            {
                tcpClient = _tcpClient;
                _tcpClient = null;
                _stream = null;
                if (!_connected)
                {
                    tcpClient?.Dispose();
                    return;
                }
                _connected = false;
            }
            tcpClient?.Dispose();
            DisConnected?.Invoke(this, EventArgs.Empty);
        }

        private void OnError(string error, Exception exception)
        {
            try
            {
                Error?.Invoke(this, new SocketErrorArgs(error, exception));
            }
            catch
            {
            }
        }
    }
}
