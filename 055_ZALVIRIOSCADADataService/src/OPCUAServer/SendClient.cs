/*
 * Batches values for the local OPC UA server process and sends them over the socket that
 * OPCUAServerChannel supplies. After the channel connects, it sets the socket via ChannelChange
 * and calls Start to run the scan thread and cache client. It then calls OnConnected to upload the
 * group link configuration, wait for confirmation and replay cached values. Send and the cache
 * replay put messages on a bounded queue while the link is up and write them to the cache while it
 * is down. The scan thread drains that queue every 50 ms into one batch, and a batch that fails to
 * send goes back to the cache.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.DataService.Mqtt;
using Log = ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.DataService.OPCUAServer
{
    /// <summary>
    /// OPC UA服务端数据发送客户端
    /// </summary>
    public class SendClient : BaseDataServiceClient<ValueItem>,IDisposable
    {
        #region 配置参数
        /// <summary>
        /// Top-level keys of every message dictionary: one carries the configuration upload and its
        /// confirmation, the other carries value batches in both directions.
        /// </summary>
        public const string _configStr = "MELLARIAOpcUaServerConfig";
        public const string _dataStr = "MELLARIAOpcUaServerDatas";
        private OPCUAServerChannel _oPCUAServerChannel;
        public ZALVIRIO.SCADA.SuperSocket.SocketClient SocketClient { get; set; }
        #endregion

        public event EventHandler<EventArgs> OnConnect;
        /// <summary>
        /// Guards replacing and filling Msgs, so an enqueue never lands in a queue the scan thread
        /// has already taken.
        /// </summary>
        private readonly object _lockMsgQueueObj = new object();
       

        public SendClient(GroupLink mqttLink, OPCUAServerChannel channel)
        {
            _groupLink = mqttLink;
            _config = _groupLink.LinkConfig as OPCUAServerLinkConfig;
            _oPCUAServerChannel = channel;
            CacheClient = new Cache.CacheClient<ValueItem>(_config.CacheConfig, _groupLink.Name);
            Msgs = new ConcurrentQueue<IValueItemMsg>();
        }

        internal void ChannelChange(ZALVIRIO.SCADA.SuperSocket.SocketClient socketClient)
        {
            SocketClient = socketClient;
        }

        #region 数据处理与发送

        #region 通讯启动

        /// <summary>
        /// 0 while no cache replay runs and 1 during one; set with Interlocked in LoadCacheMsg.
        /// </summary>
        private int _countLock;
        private readonly GroupLink _groupLink;
        private readonly OPCUAServerLinkConfig _config;

        private bool _isStarted;
        private volatile Thread _scanThread;

        internal override void Start()
        {
            // Start is called on every reconnect; the flag limits it to one scan thread and one
            // cache start.
            if (_isStarted) return;
            _isStarted = true;
            OutPutAbandonLog = new OutPutAbandonLog(_groupLink?.FullName, this);
            var thread = new Thread(Scan);
            _scanThread = thread;
            thread.Start();
            CacheClient?.Start();
        }

        internal override void Stop()
        {
            // The scan loop ends after its current pass; queued messages are left in Msgs.
            _isStarted = false;
            CacheClient?.Stop();
            this.OutPutAbandonLog?.Dispose();
        }

        internal void OnConnected()
        {
            // Cleared before the upload, so only a confirmation received after this point ends the
            // wait below.
            _oPCUAServerChannel.ServerHasReceiveAddr = false;

            var dic = new Dictionary<string, string>();
            dic.Add(_configStr, JsonHelper.JsonSerialize(_groupLink));
            this.SocketClient.Send<Dictionary<string, string>>(dic);

            DateTime startTime = DateTime.Now;
            // Polls every 20 ms for up to six minutes; OnConnect and the cache replay follow
            // whether or not the confirmation came.
            while (!_oPCUAServerChannel.ServerHasReceiveAddr) {
                if ((DateTime.Now - startTime).TotalMinutes > 6) {
                    Log.Logger.Warn(_groupLink?.FullName + $"发送地址信息给OPCUAServer服务器,等待服务器【确认已接收到地址】的信号超过6分钟，停止等待");
                    break;
                }
                Thread.Sleep(20);
            }

            OnConnect?.Invoke(this,new EventArgs());
            LoadCacheMsg();
        }

        #endregion

        #region OnReceive

        internal override void Send(ValueItem t)
        {
        }

        internal void Send(ValueItem msg, OPCUAServerAddrItem rabbitMQItem)
        {
            if (msg == null) return;

            // While the link is down, the value goes to the cache. Otherwise cached values are
            // queued first, so older values go out ahead of this one.
            if (this.SocketClient == null || !this.SocketClient.IsConnected || !_oPCUAServerChannel.IsConnection())
            {
                AddToCache(msg);
                return;
            }

            LoadCacheMsg();
            SendMessage(msg, rabbitMQItem);
        }

        #endregion

        private void Scan()
        {
            while (_isStarted && _scanThread == Thread.CurrentThread)
            {
                try
                {
                    ConcurrentQueue<IValueItemMsg> msgs;
                    
                    lock (_lockMsgQueueObj)
                    {
                        msgs = Msgs;
                        // Swapping in an empty queue under the lock lets the old one be drained
                        // without holding the lock while sending.
                        Msgs = new ConcurrentQueue<IValueItemMsg>();
                    }

                    var valueItemList = new List<ValueItem>();
                    string sendMsg = string.Empty;
                    while (!msgs.IsEmpty)
                    {
                        if (msgs.TryDequeue(out IValueItemMsg msg))
                        {
                            var mqttDataMsg = msg as OPCUAServerDataMsg;
                            if (mqttDataMsg != null)
                            {
                                valueItemList.Add(mqttDataMsg.ValueItem);

                                sendMsg += $"\r\n全路径：{mqttDataMsg.ValueItem.Key}，值：{mqttDataMsg.ValueItem.Value}";
                            }
                        }
                    }

                    try
                    {
                        if (valueItemList.Count > 0) {
                            // All drained values go out as one message, e.g. three values become
                            // one dictionary whose data key holds a JSON array of three items.
                            this.SocketClient.Send<Dictionary<string, string>>(GetSendMsg(_dataStr, valueItemList));
                        } 
                    }
                    catch
                    {
                        Log.Logger.Trace(_groupLink?.FullName + "发送消息失败，内容：" + sendMsg);

                        // On a failed send, every value of the batch is cached for a later replay.
                        foreach (ValueItem valueItem in valueItemList)
                        {
                            AddToCache(valueItem);
                        }
                    }
                }
                catch (Exception e)
                {
                    Log.Logger.Error(e.Message);
                }
                finally
                {
                    Thread.Sleep(50);
                }
            }
        }


        #endregion

        #region 缓存

        public void LoadCacheMsg()
        {
            //如果标志位为0，则将其置为1，表示加载缓存的线程开始执行
            if (Interlocked.CompareExchange(ref _countLock, 1, 0) != 0)
            {
                // Reached when the flag was already 1: a replay is running on another thread, so
                // this call returns instead of sending the cache twice.
                return;
            }
            try
            {
                var cachedDatas = GetCacheData();
                if (cachedDatas == null || cachedDatas.Count == 0) return;
                foreach (var cachedData in cachedDatas)
                {
                    // SendMessage re-caches values if the link dropped in the meantime; the
                    // address comes from the channel's SendItems, looked up by the value's key.
                    SendMessage(cachedData, _oPCUAServerChannel.SendItems[cachedData.Key]);
                    
                }
            }
            catch (Exception ex)
            {
                Log.Logger.Exception(ex);
            }
            finally
            {
                //将标志位置零，表示加载缓存的线程完成
                _countLock = 0;
            }
        }

        #endregion

        #region SendMessage

        /// <summary>
        ///  将数据加入发送队列，未连接时写入缓存
        /// </summary>
        /// <param name="publishMessage"></param>
        /// <param name="oPCUAServerAddrItem"></param>
        private void SendMessage(ValueItem publishMessage, OPCUAServerAddrItem oPCUAServerAddrItem)
        {
            if (!this.SocketClient.IsConnected || !_oPCUAServerChannel.IsConnection())
            {
                AddToCache(publishMessage);
                return;
            }

            OPCUAServerDataMsg mqttDataMsg = new OPCUAServerDataMsg(publishMessage, oPCUAServerAddrItem);

                lock (_lockMsgQueueObj)
                {
                    try
                    {
                        // The queue holds at most 10000 messages: at the limit, the oldest is
                        // dropped and counted by OutPutAbandonLog before the new one is added.
                        if (Msgs.Count >= 10000)
                        {
                            this.Msgs.TryDequeue(out IValueItemMsg msg);
                            this.OutPutAbandonLog?.AddAbandonCount();
                        }

                        Msgs.Enqueue(mqttDataMsg);
                    }
                    catch (Exception e)
                    {
                        Log.Logger.Trace(_groupLink?.FullName + ":" + e.Message + "\r\n" + e.StackTrace);
                    }
                }
        }

        #endregion

        #region 其它


        private Dictionary<string,string> GetSendMsg(string key, List<ValueItem> valueItems)
        {
            // The list is serialized to a JSON string stored as the dictionary value, so the
            // payload is JSON nested inside JSON.
            return new Dictionary<string, string> { { key, JsonHelper.JsonSerialize(valueItems) } };
        }


        #endregion

        public void Dispose()
        {
            SocketClient = null;
            Msgs = null;
        }
    }
}
