/*
 * Relays log datagrams over UDP. It binds a UdpClient to the local IPv4 address on the fixed
 * LogServicePort. Two AdvancedThread loops move datagrams through SendLogQueue: Receive enqueues
 * each datagram that arrives, and Send dequeues them and forwards them to the Ip and Port from
 * Config. Both loops run while IsRunning is true; Stop clears the flag, closes the socket and
 * aborts both threads. Restart is not supported.
 */
namespace ZALVIRIO.SCADA.ApiGateway.Service
{
    using ZALVIRIO.SCADA.Helper;
    using ZALVIRIO.SCADA.ApiGateway.Config;
    using System;
    using System.Collections.Concurrent;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// IP日志采集组件
    /// </summary>
    public class LogService : BaseService<LogService>
    {
        private UdpClient _server;

        private IPEndPoint _clientPoint;

        protected ConcurrentQueue<byte[]> SendLogQueue = new ConcurrentQueue<byte[]>();//记录发送到api端的日志队列

        private ZALVIRIO.SCADA.Helper.AdvancedThread ThreadSend;
        private ZALVIRIO.SCADA.Helper.AdvancedThread ThreadReceive;
        private ZALVIRIO.SCADA.Helper.AdvancedThread _testThread;
        private NLogConfig _config;

        public override bool Restart()
        {
            throw new NotSupportedException();
        }

        public override bool Start()
        {
            //本地IP地址
            try
            {
                // The target address comes from the Config property. Without it, Start returns
                // false before binding any socket.
                if (Config == null)
                {
                    Logger.Warn("日志服务缺少配置信息，初始化失败！");
                    return false;
                }

                var localIp = ZALVIRIO.SCADA.Common.Helper.AddressIPUtil.GetLocalIPV4();

                // IPAddress.Parse throws on text that is not an address. The catch below logs the
                // message and Start returns false.
                IPAddress _localIpAddress = IPAddress.Parse(localIp);
                //获取本机ip的网络端点
                IPEndPoint _localEp = new IPEndPoint(_localIpAddress, ZALVIRIO.SCADA.Common.DefaultPortInfos.LogServicePort);

                // Binding fails if the port is already in use; that failure also ends in the catch
                // and a false result.
                _server = new UdpClient(_localEp);//创建服务器,接收数据包

                IPAddress clientIpAddress = IPAddress.Parse(Config.Ip);

                //日志转发的目标地址和端口
                _clientPoint = new IPEndPoint(clientIpAddress, Config.Port);

                // Set before the threads start, because both loops exit as soon as they see
                // IsRunning false.
                IsRunning = true;
                // The local endpoint is passed as the thread state. Receive uses it as the ref
                // endpoint, which each UdpClient.Receive call overwrites with the sender's
                // address.
                ThreadReceive = new AdvancedThread(Receive, _localEp, 0, 10);
                ThreadReceive.Start();

                ThreadSend = new AdvancedThread(Send, _localEp, 0, 10);
                ThreadSend.Start();

                return true;
            }
            catch (Exception ex)
            {
                Logger.Info("日志服务初始化出错" + ex.Message);
            }

            return false;
        }

        private void Send(object obj)
        {
            while (IsRunning)
            {
                try
                {
                    byte[] item;
                    // An empty queue makes the loop sleep for 100 ms, so a datagram can wait up to
                    // about that long before it is forwarded.
                    if (!SendLogQueue.IsEmpty && SendLogQueue.TryDequeue(out item))
                    {
                        // Each queued datagram is sent unchanged as one UDP packet to the
                        // forwarding target.
                        _server?.Send(item, item.Length, _clientPoint);
                    }
                    else
                    {
                        Thread.Sleep(100);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void Receive(object obj)
        {
            var _localEp = obj as IPEndPoint;
            while (IsRunning)
            {
                try
                {
                    if (_server == null) continue;
                    // Blocks until a datagram arrives. After Stop closes the socket, the call
                    // throws, the exception is swallowed, and the loop ends because IsRunning is
                    // now false.
                    var buffer = _server?.Receive(ref _localEp);
                    Task.Factory.StartNew(
                 () =>
                    {
                        SendLogQueue.Enqueue(buffer);
                    });
                }
                catch (Exception)
                {
                }
            }
        }

        public override bool Stop()
        {
            // Clearing IsRunning first, then closing the socket, lets both loops fall out on their
            // next check, and Receive unblocks from its wait.
            IsRunning = false;
            _server?.Close();
            _server = null;

            ThreadReceive?.Abort();
            ThreadSend?.Abort();

            return true;
        }

        protected override bool Init()
        {
            return true;
        }

        public override void InitConfig(BaseConfig config)
        {
            _config = config as NLogConfig;
        }
    }
}
