/*
 * Publishes tag values to an MQTT broker and hands messages received from it to the matching
 * items. Senders put values into the Msgs queue through SendMessage, and a background loop in Scan
 * swaps out that queue about once a second and publishes each entry through MqttClientInside.
 * Values that cannot be sent go to CacheClient, and LoadCacheMsg queues them again after a connect
 * and before each send. Connect builds the inner client and its options, then OnConnected
 * subscribes to the channel's TopicAndQos and raises OnConnect. Start must run before any send,
 * because it creates Msgs, and Connect must run before Send, because Send reads MqttClientInside.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Security;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet;
using MQTTnet.Protocol;
using ZALVIRIO.SCADA.DataService.Cache;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.DataService.Mqtt
{
    public class MqttClient : BaseDataServiceClient<ValueItem>, IDisposable
    {
        /// <summary>
        /// Is 0 when no cache resend is running and 1 while LoadCacheMsg drains the cache;
        /// Interlocked.CompareExchange makes concurrent callers return at once instead of resending
        /// the same values twice.
        /// </summary>
        private int _countLock = 0;

        private readonly GroupLink _groupLink;

        private readonly MqttLinkConfig _config;
        /// <summary>
        /// Stops a second Start from launching another scan thread, and serves as the loop
        /// condition of Scan; Stop clears it.
        /// </summary>
        private bool _isStarted = false;

        /// <summary>
        /// 实体MQTT客户端
        /// </summary>
        public IMqttClient MqttClientInside { get; set; }

        /// <summary>
        /// 连接成功事件
        /// </summary>
        public event EventHandler<EventArgs> OnConnect;

        /// <summary>
        /// Only drops the reference: it neither unsubscribes, disconnects nor disposes the inner
        /// client, which Stop and Disconnect do.
        /// </summary>
        public void Dispose()
        {
            MqttClientInside = null;
        }

        /// <summary>
        /// 已经订阅
        /// </summary>
        public ushort AlreadySubscribe { get; set; }

        /// <summary>
        /// 对订阅发布监控主题锁对象
        /// </summary>
        private readonly object _lockMsgQueueObj = new object();

        /// <summary>
        /// The group link's LinkConfig must be an MqttLinkConfig; with any other type the as-cast
        /// gives null and reading CacheConfig throws.
        /// </summary>
        public MqttClient(GroupLink mqttLink)
        {
            _groupLink = mqttLink;
            _config   = _groupLink.LinkConfig as MqttLinkConfig;
            // The cache is named after the group link and holds values that could not be
            // published.
            CacheClient = new CacheClient<ValueItem>(_config.CacheConfig, _groupLink.Name);
        }

        /// <summary>
        /// 启动数据推送到broker
        /// </summary>
        internal override void Start()
        {
            if (_isStarted)
            {
                return;
            }

            _isStarted = true;

            // Msgs exists only from here until Stop sets it back to null; SendMessage enqueues
            // into it under _lockMsgQueueObj.
            Msgs = new ConcurrentQueue<IValueItemMsg>();

            Thread thread = new Thread(Scan);
            thread.Start();


            CacheClient?.Start();

            OutPutAbandonLog = new OutPutAbandonLog(_groupLink?.Name, this);
        }

        /// <summary>
        /// Publishes the pending messages in batches, then sleeps one second and repeats until
        /// _isStarted is false.
        /// </summary>
        private async void Scan()
        {
            while (_isStarted)
            {
                try
                {
                    do
                    {
                        ConcurrentQueue<IValueItemMsg> tempMsgQueue;
                        // Swapping in a fresh queue under the same lock SendMessage uses lets
                        // producers keep enqueuing while this batch drains, without the lock being
                        // held across network awaits.
                        lock (_lockMsgQueueObj)
                        {
                            tempMsgQueue = Msgs;
                            Msgs = new ConcurrentQueue<IValueItemMsg>();
                        }

                        // Counted before draining, so the logged number includes messages later
                        // skipped for an empty topic.
                        int sendCount = tempMsgQueue.Count;
                        DateTime dateTime = DateTime.Now;

                        while (tempMsgQueue.TryDequeue(out var publishMsg))
                        {
                            try
                            {
                                MqttMsg mqttMsg = publishMsg as MqttMsg;

                                // A value with a null or empty Key has no topic; it is dropped and
                                // not cached.
                                if (string.IsNullOrEmpty(mqttMsg.ValueItem.Key))

                                {

                                    continue;

                                }

                                // The payload is the value's ToString text, and the QoS byte is
                                // cast straight to the MQTTnet enum, so only 0, 1 and 2 are
                                // meaningful.
                                MqttApplicationMessage appMsg =

                                    new MqttApplicationMessageBuilder().WithTopic(mqttMsg.ValueItem.Key)

                                        .WithPayload(mqttMsg.ValueItem.Value.ToString())

                                        .WithQualityOfServiceLevel((MqttQualityOfServiceLevel)mqttMsg.QosLevel)

                                        .WithRetainFlag(mqttMsg.Retain)

                                        .Build();

                                // Each publish is awaited before the next starts, which keeps the
                                // batch in queue order.
                                await MqttClientInside.PublishAsync(appMsg, CancellationToken.None);

                            }

                            catch
                            {

                                // A failed value goes back to the cache; LoadCacheMsg later
                                // resends it through SendMessage with QoS 0 and no retain flag,
                                // not its original settings.
                                Logger.Trace($"主题{publishMsg.ValueItem.Key}发送 {publishMsg.ValueItem.Value} 失败!");

                                AddToCache(publishMsg.ValueItem);

                            }
                        }

                        if (sendCount > 0)
                        {
                            // Only non-empty batches are logged, with the elapsed milliseconds for
                            // the whole batch.
                            Logger.Info($"MQTT {_groupLink.FullName} send pub: {sendCount} time:{(DateTime.Now - dateTime).TotalMilliseconds} ms");

                        }


                    } while (false);
                }
                catch (Exception e)
                {
                    // Catching here keeps the loop alive after an unexpected error; only the
                    // message text is logged.
                    Logger.Warn(e.Message);
                }
                finally
                {
                    // The one-second pause also follows errors, so a failing cycle is retried once
                    // per second.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// 数据本地端停止发布
        /// </summary>
        internal override  async void Stop()
        {
            CacheClient?.Stop();
            // The channel clears MqttClientInside (Dispose) while this runs on after its first await,
            // so the client is held in a local.
            var client = MqttClientInside;
            if (client != null)
            {
                // Unsubscribes only when the channel has topics and OnConnected recorded an active
                // subscription; a failure is logged and shutdown continues.
                if ((_groupLink.Channel as MqttChannel).TopicAndQos.Count != 0 && AlreadySubscribe == 1)
                {
                    try
                    {
                        await client.UnsubscribeAsync(new MqttClientUnsubscribeOptions()
                        {
                            TopicFilters = (_groupLink.Channel as MqttChannel).TopicAndQos.Keys.ToList(),
                        }, CancellationToken.None);
                    }
                    catch (Exception e)
                    {
                        Logger.Info(e.Message);
                    }
                }
                // The receive handler is removed before disconnecting, so no message reaches the
                // items during teardown.
                client.ApplicationMessageReceivedAsync -= MessageReceive;

                await client.DisconnectAsync(new MqttClientDisconnectOptions(), CancellationToken.None);

                client.Dispose();
            }

            _isStarted = false;
            Msgs = null;
            // Stop requires that Start ran, since OutPutAbandonLog is created there.
            OutPutAbandonLog.Dispose();
        }

        /// <summary>
        /// 初始化MQTT客户端
        /// </summary>
        internal void Init()
        {
            // A client is created only when none exists; after Disconnect clears the reference,
            // the next Connect builds a new one.
            if (MqttClientInside == null)
            {
                MqttClientFactory factory = new MqttClientFactory();
                MqttClientInside = factory.CreateMqttClient();
            }
        }

        /// <summary>
        /// 客户端连接broker
        /// </summary>
        public async void Connect()
        {
            try
            {
                Init();
                if (string.IsNullOrEmpty(_config.ClientId))
                {
                    // A missing client id becomes the first five characters of a new GUID, written
                    // back to the config so later reconnects reuse it.
                    _config.ClientId = Guid.NewGuid().ToString().Substring(0, 5);
                }

                MqttClientOptions mqttClientOptions = null;
                // With certificates enabled, the configured file serves both as the client
                // certificate and as the trust anchor in ValidateBrokerCertificate; both branches
                // request a clean session.
                if (_config.IsCertify)
                {
                    // A missing or unreadable certificate file throws here; the outer catch logs
                    // it, and no connection is attempted.
                    X509Certificate m = new X509Certificate(_config.GetCertFileFullPath());

                    mqttClientOptions = new MqttClientOptionsBuilder()
                        .WithClientId(_config.ClientId)
                        .WithTcpServer(_config.Ip?.Trim(), _config.Port)
                        .WithCredentials(_config.BrokerCount, _config.BrokerPassword)
                        .WithCleanSession()
                        .WithTlsOptions(o => o
                            .WithClientCertificates(new List<X509Certificate2>() { new X509Certificate2(m) })
                            .WithCertificateValidationHandler(e => ValidateBrokerCertificate(e, m))
                            .UseTls(true))
                        .Build();
                }
                else
                {
                    mqttClientOptions = new MqttClientOptionsBuilder()
                        .WithClientId(_config.ClientId)
                        .WithTcpServer(_config.Ip?.Trim(), _config.Port)
                        .WithCredentials(_config.BrokerCount, _config.BrokerPassword)
                        .WithCleanSession(true)
                        .Build();
                }
                // If this throws, the handler is not attached, OnConnected does not run and no
                // retry happens here; the error is only logged.
                await MqttClientInside.ConnectAsync(mqttClientOptions, CancellationToken.None);

                Logger.Info("connect to broker is successfully! " + MqttClientInside.IsConnected);
                MqttClientInside.ApplicationMessageReceivedAsync += MessageReceive;
                // Subscribing, the OnConnect event and the cache resend all happen only after a
                // successful connect.
                OnConnected();
            }
            catch (Exception e)
            {
                Logger.Info(e.Message);
            }
        }

        /// <summary>
        /// 校验broker证书，允许由配置证书签发的证书
        /// </summary>
        private static bool ValidateBrokerCertificate(MqttClientCertificateValidationEventArgs e, X509Certificate trusted)
        {
            // Accepts the broker certificate when the platform check passes, or when the only
            // error is an untrusted chain that builds with the configured certificate as its sole
            // custom root; revocation is not checked.
            if (e.SslPolicyErrors == SslPolicyErrors.None)
            {
                return true;
            }

            // SslPolicyErrors is a flags value, so a chain error combined with a name mismatch
            // differs from RemoteCertificateChainErrors alone and is rejected.
            if (e.SslPolicyErrors != SslPolicyErrors.RemoteCertificateChainErrors || e.Certificate == null)
            {
                return false;
            }

            using (X509Chain chain = new X509Chain())
            {
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                chain.ChainPolicy.CustomTrustStore.Add(new X509Certificate2(trusted));
                // Example: a broker certificate issued by the configured CA, which is missing from
                // the system store, reports only chain errors, builds here and is accepted.
                return chain.Build(new X509Certificate2(e.Certificate));
            }
        }

        /// <summary>
        /// 客户端断开连接
        /// </summary>
        public void Disconnect()
        {
            try
            {
                // Removes the handler, unsubscribes, disconnects and disposes, in that order;
                // exceptions are logged.
                if(MqttClientInside != null)
                {
                    MqttClientInside.ApplicationMessageReceivedAsync -= MessageReceive;
                    Unsubscribe();
                    MqttClientInside.DisconnectAsync();
                    MqttClientInside?.Dispose();    
                }
                
            }
            catch (Exception e)
            {
                Logger.WarnException(e);
             
            }

            // The reference is cleared even after an exception, so Init creates a fresh client on
            // the next Connect.
            MqttClientInside = null;
        }

        /// <summary>
        /// 连接成功后自动订阅
        /// </summary>
        internal void OnConnected()
        {
            // Subscribes only while AlreadySubscribe is 0; Keys and Values of the same dictionary
            // enumerate in matching order, so index i pairs each topic with its QoS.
            if (AlreadySubscribe == 0 && (_groupLink.Channel as MqttChannel).TopicAndQos.Count != 0)
            {

                SubScribe((_groupLink.Channel as MqttChannel).TopicAndQos.Keys.ToArray(), (_groupLink.Channel as MqttChannel).TopicAndQos.Values.ToArray());

            }

            // Items react to OnConnect by sending their current tag value; cached values follow
            // through LoadCacheMsg.
            OnConnect?.Invoke(this, new EventArgs());
            LoadCacheMsg();
        }

        /// <summary>
        /// 客户端订阅主题
        /// </summary>
        public void SubScribe(string[] topics, byte[] qosLevel)
        {
            try
            {
                if (MqttClientInside != null)
                {
                    // qosLevel must be at least as long as topics; otherwise the index throws
                    // inside the loop, the error is logged and AlreadySubscribe stays 0.
                    for (int i = 0; i < topics.Length; i++)
                    {
                        MqttClientInside.SubscribeAsync(topics[i], (MqttQualityOfServiceLevel)qosLevel[i]);
                    }

                    // The flag records that subscribe requests were issued, not that the broker
                    // acknowledged them.
                    AlreadySubscribe = 1; 
                }
            }
            catch (Exception e)
            {
                Logger.Info(e.Message);
            }
        }

        /// <summary>
        /// 退订主题
        /// </summary>
        internal void Unsubscribe()
        {
            try
            {
                if (AlreadySubscribe == 1)
                {
                    MqttClientInside.UnsubscribeAsync(new MqttClientUnsubscribeOptions()
                    {
                        TopicFilters = (_groupLink.Channel as MqttChannel).TopicAndQos.Keys.ToList(),
                    }, CancellationToken.None);
                }
            }
            catch (Exception e)
            {
                Logger.Info(e.Message);
            }
            finally
            {
                // Reset in finally, even if unsubscribing throws, so the next OnConnected
                // subscribes again.
                AlreadySubscribe = 0;
            }
        }

        /// <summary>
        /// 接收消息事件
        /// </summary>
        private async Task MessageReceive(MqttApplicationMessageReceivedEventArgs e)
        {
            if (e == null)
            {
                return;
            }

            // Routing uses an exact topic match against the channel's ItemDictionary: a message on
            // a/b reaches an item only if one registered exactly a/b.
            if ((_groupLink.Channel as MqttChannel).ItemDictionary.Count == 0)
            {
                Logger.Trace("client has no subscript topics");
                return;
            }
            if (!(_groupLink.Channel as MqttChannel).ItemDictionary.ContainsKey(e.ApplicationMessage.Topic))
            {
                Logger.Trace("client did not subscript this topic");
                return;
            }
            MqttItem item = (_groupLink.Channel as MqttChannel).ItemDictionary[e.ApplicationMessage.Topic];
            // An empty payload leaves the item's value unchanged.
            if (e.ApplicationMessage.Payload.IsEmpty)
            {
                return;
            }

            string msg = e.ApplicationMessage.ConvertPayloadToString();
            // The timestamp is the local receive time, not a time taken from the message.
            ValueItem valueItem = new ValueItem()
            {
                Key       = e.ApplicationMessage.Topic,
                Value     = msg,
                TimeStamp = DateTime.Now,
            };
            item.Receive(valueItem);
        }
        /// <summary>
        /// Left empty; items publish through the overload that carries QoS and retain.
        /// </summary>
        internal override void Send(ValueItem t)
        {
          
        }

        /// <summary>
        /// Requires a created inner client, because IsConnected is read directly.
        /// </summary>
        internal void Send(ValueItem msg,byte qosLevel,bool retain)
        {
            if (msg == null)
            {
                return;
            }
            // While disconnected, the value goes to the cache instead of the queue.
            if (!MqttClientInside.IsConnected)
            {
                AddToCache(msg);
                return;
            }

            // Queuing cached values first keeps them ahead of the new one, preserving send order.
            LoadCacheMsg();
            SendMessage(msg, qosLevel, retain);
        }


        /// <summary>
        /// 将发布失败的消息，重发送
        /// </summary>
        public void LoadCacheMsg()
        {
            if (Interlocked.CompareExchange(ref _countLock, 1, 0) != 0)
            {
                return;
            }

            try
            {
                // LoadCacheMsg returns through finally on an empty cache too, so _countLock is
                // always reset.
                var msgList = GetCacheData();

                if (msgList == null || msgList.Count == 0)
                {
                    return;
                }

                foreach (var msg in msgList)
                {
                    // Each cached value is queued with QoS 0 and no retain flag; if the connection
                    // dropped meanwhile, SendMessage caches it again.
                    SendMessage(msg);
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
            finally
            {
                _countLock = 0;
            }
        }


        private void SendMessage(ValueItem publishMessage,byte qosLevel = 0,bool retain = false)
        {
            // Checked again here because LoadCacheMsg calls this directly, without Send's check.
            if (!MqttClientInside.IsConnected)
            {
                AddToCache(publishMessage);
                return;
            }

            var mqttMsg = new MqttMsg(publishMessage, qosLevel);
            lock (_lockMsgQueueObj)
            {
                try
                {
                    // The queue is capped at 10,000: when 10,000 are waiting, the oldest is
                    // dropped and counted before the new one is added, so the count stays at
                    // 10,000.
                    if (Msgs.Count >= 10 * 1000)
                    {
                        Msgs.TryDequeue(out _);
                        OutPutAbandonLog?.AddAbandonCount();
                    }

                    // Retain is set inside the lock, just before the message becomes visible to
                    // Scan.
                    mqttMsg.Retain = retain;
                    Msgs.Enqueue(mqttMsg);
                }
                catch (Exception e)
                {
                    Logger.Trace($"{_groupLink?.FullName}:{e?.Message}\r\n{e?.StackTrace}");
                }
            }
        }

       

        /// <summary>
        /// 证书校验回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="sslPolicyErrors"></param>
        /// <returns></returns>
        private bool CertFileValidCallback(object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            return true;
        }
    }
}
