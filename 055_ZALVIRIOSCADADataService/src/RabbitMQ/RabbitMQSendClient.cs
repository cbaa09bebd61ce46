/*
 * Publishes queued values to RabbitMQ from one background thread and caches whatever cannot be
 * sent while the link is down. Callers enqueue RabbitMQMsg entries through Send and SendMessage.
 * Every 50 ms, Scan swaps out the queue and publishes each entry to its item's exchange and topic,
 * returning failures to the cache. RabbitMQChannel calls ChannelChange after each reconnect so
 * SendChannel is the live model, then OnConnected, which raises OnConnect and replays the cache.
 * When alarm push is on, Scan also publishes subscribed alarm records as JSON.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.DataService.Cache;
using System.Threading;
using RabbitMQ.Client;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Alarm;

namespace ZALVIRIO.SCADA.DataService.RabbitMQ
{
    public class RabbitMQSendClient : BaseDataServiceClient<ValueItem>, IDisposable
    {
        /// <summary>
        /// Holds 0 when no cache replay is running and 1 while LoadCacheMsg runs one.
        /// </summary>
        private int _countLock;

        private AlarmCommand _alarmCommand;
        private readonly GroupLink _groupLink;
        private readonly RabbitMQLinkConfig _config;
        private bool _isStarted;
        private volatile Thread _scanThread;
        private RabbitMQChannel _rabbitMQChannel;
        public IModel SendChannel { get; set; }

        public event EventHandler<EventArgs> OnConnect;
        /// <summary>
        /// -1 means no alarm subscription; Scan subscribes lazily and Stop resets it.
        /// </summary>
        private long _alarmSub = -1;
        public RabbitMQSendClient(GroupLink mqttLink, RabbitMQChannel channel)
        {
            _groupLink = mqttLink;
            _config = _groupLink.LinkConfig as RabbitMQLinkConfig;
            CacheClient = new CacheClient<ValueItem>(_config.CacheConfig, _groupLink.Name);
            Msgs = new ConcurrentQueue<IValueItemMsg>();
            // The alarm command is optional; without an AlarmCommand project object, no alarms are
            // pushed.
            var p = ServerHostManager.GetServerHost().Project;
            if (p.Objects.ContainsKey("AlarmCommand"))
            {
                _alarmCommand = p.Objects["AlarmCommand"] as AlarmCommand;
            }
        }

        internal void ChannelChange(RabbitMQChannel channel)
        {
            _rabbitMQChannel = channel;
            Channel = channel;
            SendChannel = channel.SendChannel;
        }

        internal override void Start()
        {
            // A second Start is ignored until Stop clears the flag.
            if (_isStarted)
            {
                return;
            }
            _isStarted = true;

            OutPutAbandonLog = new OutPutAbandonLog(_groupLink?.FullName, this);

            Thread thread = new Thread(Scan);
            _scanThread = thread;
            thread.Start();

            CacheClient?.Start();
        }


        private void Scan()
        {
            while (_isStarted && _scanThread == Thread.CurrentThread)
            {
                try
                {
                    // The queue is swapped for a fresh one under the lock SendMessage uses, so the
                    // swap never interleaves with its count check and enqueue, and producers keep
                    // adding while this pass drains the old queue.
                    ConcurrentQueue<IValueItemMsg> queue = Msgs;
                    lock (_lockMsgQueueObj)
                    {
                        Msgs = new ConcurrentQueue<IValueItemMsg>();
                    }
                    while (!queue.IsEmpty)
                    {
                        IValueItemMsg valueItemMsg;
                        if (queue.TryDequeue(out valueItemMsg))
                        {
                            RabbitMQMsg msg = valueItemMsg as RabbitMQMsg;
                            try
                            {
                                IBasicProperties properties = SendChannel.CreateBasicProperties();
                                // DeliveryMode 1 marks the message non-persistent; the body is the
                                // value's string form in UTF-8.
                                properties.DeliveryMode = 1;
                                byte[] value = Encoding.UTF8.GetBytes(msg.ValueItem.Value.ToString());
                                SendChannel?.BasicPublish(msg.RabbitMQItem.ExchangeName, msg.RabbitMQItem.Topic, false, properties, value );
                            }
                            catch (Exception ex)
                            {
                                Logger.Trace($"{_groupLink?.FullName}发送消息失败，全路径：{msg.ValueItem.Key}，值：{msg.ValueItem.Value}");
                                // A failed publish goes to the cache and is replayed by
                                // LoadCacheMsg on a later connect or send.
                                AddToCache(msg.ValueItem);
                            }
                        }
                    }
                    if (_config.IsPushAlarm)
                    {
                        if (_alarmCommand != null)
                        {
                            if (_alarmSub < 0)
                            {
                                // A negative result leaves _alarmSub below zero, so subscribing is
                                // retried on the next pass.
                                _alarmSub = _alarmCommand.SubscribeAlarm();
                            }
                            if (_alarmSub >= 0)
                            {
                                var records = _alarmCommand.GetAllAlarmRecords(_alarmSub);
                                if (records != null)
                                {
                                    records.ForEach(o =>
                                    {
                                        try
                                        {
                                            IBasicProperties properties = SendChannel.CreateBasicProperties();
                                            properties.DeliveryMode = 1;
                                            byte[] value = Encoding.UTF8.GetBytes(JsonHelper.JsonSerialize(o));
                                            // The exchange and routing key match the Alarm queue
                                            // binding that RabbitMQChannel declares when
                                            // IsPushAlarm is set; failed alarms are only traced,
                                            // not cached.
                                            SendChannel?.BasicPublish("MELLARIAExchange", "Alarm", false, properties, value);
                                        }
                                        catch
                                        {
                                            Logger.Trace($"Alarm 发送消息失败, 值：{o.ToString()}");
                                        }
                                    }
                                    );
                                }

                            }
                        }
                    }

                }
                catch(Exception ex)
                {
                    Logger.Error(ex.Message);
                }
                finally
                {
                    // Sleeping in finally keeps the 50 ms pace even after an exception.
                    Thread.Sleep(50);
                }
            }
        }

        internal override void Stop()
        {
            // The scan loop exits at its next check of this flag.
            _isStarted = false;
            
            CacheClient?.Stop();

            OutPutAbandonLog.Dispose();

            if (_config.IsPushAlarm)
            {
                if (_alarmCommand != null)
                {
                    // Resetting to -1 makes the scan loop subscribe again after the next Start.
                    _alarmCommand.UnsubscribeAlarm(_alarmSub);
                    _alarmSub = -1;
                }
            }
        }

        internal void OnConnected()
        {
            // OnConnect handlers republish the items' current values; the cache is replayed
            // afterwards.
            OnConnect?.Invoke(this, new EventArgs());

            LoadCacheMsg();
        }

        /// <summary>
        /// Does nothing; values arrive through the overload that also names the target item.
        /// </summary>
        internal override void Send(ValueItem t)
        {
            
        }


        internal void Send(ValueItem msg, RabbitMQItem rabbitMQItem)
        {
            if (msg == null)
            {
                return;
            }

            // While the model or connection is down, the value is cached. Otherwise, cached values
            // are queued first so they go ahead of this newer value.
            if (SendChannel == null || !SendChannel.IsOpen || !_rabbitMQChannel.IsConnection())
            {
                AddToCache(msg);
            }
            else
            {
                LoadCacheMsg();
                SendMessage(msg, rabbitMQItem);
            }
        }



        public void LoadCacheMsg()
        {
            //暂时只能同时执行一条缓存
            if (Interlocked.CompareExchange(ref _countLock, 1, 0) != 0)
            {
                // A caller that finds another replay running returns at once without waiting; the
                // values it would have replayed stay in the cache.
                return;
            }
            try
            {
                var cacheItems = GetCacheData();
                if (cacheItems == null || !cacheItems.Any())
                {
                    return;
                }

                //预加载MsgQueue提升效率
                foreach (var source in cacheItems)
                {
                    // Cached values are looked up in SendItems by their key, which is the item's
                    // Topic.
                    RabbitMQItem mqttItem = _rabbitMQChannel.SendItems[source.Key];
                    //创建单项发送实体
                    SendMessage(source, mqttItem);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            finally
            {
                // Released in finally, so an exception does not block later replays.
                _countLock = 0;
            }
        }

        private readonly object _lockMsgQueueObj = new object();

        private void SendMessage(ValueItem publishMessage, RabbitMQItem rabbitMQItem)
        {
            // Rechecked because the link can drop after Send's check, and LoadCacheMsg reaches
            // this point without a check of its own.
            if (!SendChannel.IsOpen || !_rabbitMQChannel.IsConnection())
            {
                AddToCache(publishMessage);
                return;
            }
            var item = new RabbitMQMsg(publishMessage, rabbitMQItem);
            lock (_lockMsgQueueObj)
            {
                try
                {
                    //当缓存超过阈值后丢弃旧数据
                    if (Msgs.Count >= 10000)
                    {
                        // With the queue at 10000 entries, the oldest is removed and counted
                        // before the new one is added, so the size stays at 10000.
                        Msgs.TryDequeue(out _);
                        OutPutAbandonLog?.AddAbandonCount();
                    }
                    Msgs.Enqueue(item);
                }
                catch (Exception e)
                {

                    Logger.Trace($"{_groupLink?.FullName}:{e?.Message}\r\n{e?.StackTrace}");
                }
            }
        }

        public void Dispose()
        {
            // Only drops references; the model itself belongs to RabbitMQChannel.
            SendChannel = null;
            Msgs = null;
        }
    }
}
