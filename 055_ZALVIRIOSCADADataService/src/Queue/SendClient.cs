/*
 * Publishes queue messages through a producer. The constructor creates a reconnect timer that
 * stays disabled until Start. Start returns at once when SendTopic is empty. Otherwise it builds
 * producer settings from the link config, registers a response handler for Callback mode, and
 * creates and starts a SendMsgCollection that does the actual sending and caching. It then arms
 * the reconnect check and starts the producer. Every 5 s the check restarts a producer that is not
 * running while the link is still running. IsLocalProducerAddress lets the receive side recognise
 * messages this producer sent.
 */
using System;
using System.Net;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Queue.Clients;
using ZALVIRIO.SCADA.Queue.Sockets;

namespace ZALVIRIO.SCADA.DataService.Queue
{
    /// <summary>
    /// 队列消息发送客户端
    /// </summary>
    public class SendClient : IDisposable
    {
        #region 属性
        /// <summary>
        /// 队列消息发送集合
        /// </summary>
        protected SendMsgCollection SendMsgCollection { get; private set; }
        /// <summary>
        /// 消息连接
        /// </summary>
        private readonly GroupLink _queueLink;
        /// <summary>
        /// 队列连接配置
        /// </summary>
        private readonly QueueLinkConfig _config;
        /// <summary>
        /// 队列消息发送客户端
        /// </summary>
        public Producer Producer;
        /// <summary>
        /// 重连计时器
        /// </summary>
        private readonly Timer _reconnectTimer;
        #endregion

        #region 方法
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="queueLink">消息队列客户端</param>
        public SendClient(GroupLink queueLink)
        {
            _queueLink = queueLink;
            _config = _queueLink.LinkConfig as QueueLinkConfig;
            // Due time and period of -1 keep the timer idle until Start arms it.
            _reconnectTimer = new Timer(ReconnectCheckCallBack, null, -1, -1);
        }
        /// <summary>
        /// 开启队列消息发送客户端
        /// </summary>

        public void Start()
        {
            // Without a send topic no producer or send collection exists, so Send does nothing and
            // Producer stays null.
            if (string.IsNullOrEmpty(_config.SendTopic)) { return; }
            var setting = new ProducerSetting
            {
                ClusterName = _config.ClusterName,
                NameServerList = new System.Collections.Generic.List<IPEndPoint>() { new IPEndPoint(IPAddress.Parse(_config.IP), _config.Port) },
                SendMessageMaxRetryCount = _config.SendTryCountWhenSendFail
            };
            setting.SocketSetting.ReconnectToServerInterval = _config.ReconnectInterval * 1000;
            Producer = new Producer(setting, _config.SendName);
            // ResponseHandler ignores every response, so registering it only gives Callback mode a
            // handler to call.
            if (_config.SendMode == SendMode.Callback)
            {
                Producer.RegisterResponseHandler(new ResponseHandler());
            }
            //这里需要启用线程缓存；当没网络时需要将数据进行序列化缓存，进行传输；
            SendMsgCollection = new SendMsgCollection(_queueLink.Channel, Producer, _config, _queueLink.Name);
            SendMsgCollection.Start();
            // The timer is armed before Producer.Start, so a start that fails below is retried 5 s
            // later.
            _reconnectTimer?.Change(5000, 5000);
            try
            {
                Producer.Start();

            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        /// <summary>
        /// 停止队列消息发送
        /// </summary>
        public void Stop()
        {
            if (Producer != null)
            {
                // The send thread is stopped before the producer shuts down, so the thread stops
                // taking messages before the producer goes away.
                SendMsgCollection.Stop();
                Producer.Shutdown();
                Producer = null;
            }
            // The timer is only paused, not disposed, so a later Start can arm it again.
            _reconnectTimer?.Change(-1, -1);
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="msg">发送消息</param>
        public void Send(ValueItem msg)
        {
            SendMsgCollection?.Send(msg);
        }
        /// <summary>
        /// 重连验证
        /// </summary>
        /// <param name="state"></param>
        private void ReconnectCheckCallBack(object state)
        {
            try
            {
                // The timer is paused while the check runs so that a slow Producer.Start cannot
                // overlap with the next tick.
                _reconnectTimer.Change(-1, -1);
                // A stopped link is not reconnected, even if its producer is not running.
                if (Producer != null && !Producer.IsStart && _queueLink.IsRunning)
                {
                    Producer.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
            finally
            {
                // The check is armed again even after a failure, so the next try comes 5000 ms
                // later.
                _reconnectTimer?.Change(5000, 5000);
            }
        }
        /// <summary>
        /// 是否为同一个 发送客户端
        /// </summary>
        /// <param name="brokerName">服务名称</param>
        /// <param name="producerAddress">发送客户端连接地址</param>
        /// <returns>成功，失败</returns>
        public bool IsLocalProducerAddress(string brokerName, string producerAddress)
        {
            // Needs a non-null Producer; RecieveMsgCollection calls this inside a catch that
            // treats any failure as not local.
            var addr = Producer.GetProducerAddress(brokerName);
            if (string.IsNullOrEmpty(addr))
            {
                // No known address for the broker means the message cannot be matched, so it
                // counts as not from this producer.
                return false;
            }
            // object.Equals returns false for a null producerAddress when addr is set, and
            // compares the text otherwise.
            return object.Equals(producerAddress, addr);
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
        }
        #endregion
    }
    /// <summary>
    /// A handler that accepts producer responses and does nothing with them.
    /// </summary>
    public class ResponseHandler : IResponseHandler
    {
        public void HandleResponse(RemotingResponse remotingResponse)
        {
           
        }
    }
}
