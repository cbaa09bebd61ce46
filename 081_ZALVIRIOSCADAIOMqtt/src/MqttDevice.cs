/*
 * Connects to an MQTT broker, subscribes to the topic stored in each tag address, and feeds
 * received payloads to those tags, while writes go out as publishes. Start builds exact and
 * wildcard topic maps and launches a polling thread. Connect creates the client and its topic and
 * QoS arrays, and BeforeStartScan subscribes with them. MessageReceive resolves a topic to tag ids
 * through SearchClientId and IsMatch, then queues one value per tag. Scan drains that shared queue
 * in batches into UpdateIOTagValue. Reads are never issued as commands; values arrive only by
 * subscription.
 */
using MQTTnet;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.Mqtt
{
    public class MqttDevice : VirtualDevice
    {
        /// <summary>
        /// Five characters of a new GUID, fixed for this instance, so every reconnect of the same
        /// device uses the same client id.
        /// </summary>
        private readonly string _clientId = Guid.NewGuid().ToString().Substring(0, 5);
        private MqttConfig _protocolConfig;
        /// <summary>
        /// Maps an exact topic to the ids of the tags it feeds; built by UpdataTopicMap and read on
        /// every received message.
        /// </summary>
        private Dictionary<string, List<long>> _topicMap = new Dictionary<string, List<long>>();
        /// <summary>
        /// Same shape as _topicMap, but keyed by subscription filters containing "#" or "+", which
        /// IsMatch tests against each incoming topic.
        /// </summary>
        private Dictionary<string, List<long>> _wildcardTopicMap = new Dictionary<string, List<long>>();
        /// <summary>
        /// Topics and QosLevelAll are filled from the same filtered sequence of addresses, so index
        /// i in one matches index i in the other.
        /// </summary>
        public string[] Topics;
        public byte[] QosLevelAll;
        private bool _start;
        /// <summary>
        /// Received values wait here until the Scan thread takes them, so the broker callback does
        /// not call UpdateIOTagValue itself.
        /// </summary>
        private ConcurrentQueue<IOTagValueInfo> _msgQueue;
        public override string ClassType
        {
            get
            {
                // Builds a "type full name,module file name" string; the setter ignores any
                // assigned value.
                return typeof(MqttDevice).FullName + "," + typeof(MqttDevice).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }

        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                // Created on first read when no MqttConfig was set, so callers of ProtocolConfig
                // never get null.
                return _protocolConfig ??= new MqttConfig();
            }
            set
            {
                // A config of any other type becomes null here, and the getter then replaces it
                // with a default MqttConfig.
                _protocolConfig = value as MqttConfig;
            }
        }

        /// <summary>
        /// Returns the field as it is, so unlike ProtocolConfig this can be null before the first
        /// read of ProtocolConfig.
        /// </summary>
        internal MqttConfig MqttConfig => _protocolConfig;

        private IMqttClient _mqttclient;

        public override ControlStrategy ControlType => ControlStrategy.ByDevice;

        public override void Init()
        {
            base.Init();
        }
        public override void Start()
        {
            // The maps are rebuilt before the scan thread starts, so address changes made before a
            // restart take effect.
            UpdataTopicMap();
            // The queue is created before _start is set and before the thread runs, so Scan and
            // MessageReceive have a queue to use.
            _msgQueue = new ConcurrentQueue<IOTagValueInfo>();
            _start = true;
            var thread = new Thread(Scan);
            thread.Start();
            base.Start();
        }

        private void Scan()
        {
            while (_start)
            {
                try
                {
                    List<IOTagValueInfo> ioTags = new List<IOTagValueInfo>();
                    // Takes at most 50 values per pass and sleeps 100 ms after each pass, so up to
                    // about 500 values a second reach UpdateIOTagValue; extra values stay queued.
                    for (int i = 0; i < 50; i++)
                    {
                        if (_msgQueue.IsEmpty)
                        {
                            break;
                        }
                        if (_msgQueue.TryDequeue(out var ioTag))
                        {
                            ioTags.Add(ioTag);
                        }
                    }
                    UpdateIOTagValue(ioTags.ToArray());
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
                finally
                {
                    // In finally so a failing batch still pauses before the next pass instead of
                    // spinning.
                    Thread.Sleep(100);
                }
            }
        }

        public override void Stop()
        {
            base.Stop();
            // Scan sees this only at the top of its loop, so it stops after its current pass and
            // sleep.
            _start = false;
            _msgQueue = null;
        }

        private void UpdataTopicMap()
        {
            _topicMap.Clear();
            _wildcardTopicMap.Clear();
            IOAddress[] addresses = Addresses.Values.Where(t => !string.IsNullOrEmpty(t.Register)).ToArray();
            foreach (IOAddress address in addresses)
            {
                // Write-only tags receive nothing, so they get no entry in either map.
                if (address.RwMode == ReadWriteMode.WriteOnly)
                {
                    continue;
                }
                // A register holding "#" or "+" is a filter; it goes to the wildcard map, and any
                // other register is matched by plain equality.
                if (address.Register.Contains("#") || address.Register.Contains("+"))
                {
                    if (!_wildcardTopicMap.ContainsKey(address.Register))
                    {
                        _wildcardTopicMap.Add(address.Register, new List<long>());
                    }

                    // A tag id is stored once per register even if several addresses repeat it.
                    if (!_wildcardTopicMap[address.Register].Contains(address.TagId))
                    {
                        _wildcardTopicMap[address.Register].Add(address.TagId);
                    }
                }
                else
                {
                    if (!_topicMap.ContainsKey(address.Register))
                    {
                        _topicMap.Add(address.Register, new List<long>());
                    }

                    List<long> ids = _topicMap[address.Register];
                    if (!ids.Contains(address.TagId))
                    {
                        ids.Add(address.TagId);
                    }
                }
            }
        }

        protected override async void BeforeStartScan()
        {
            // The receive handler is attached before the subscribe calls, so a retained message the
            // broker sends on subscribe reaches its tags.
            _mqttclient.ApplicationMessageReceivedAsync += MessageReceive;
            if (Topics.Length != 0 && QosLevelAll.Length != 0)
            {
                for (int i = 0; i < Topics.Length; i++)
                {
                    try
                    {
                        // QosLevelAll[i] is cast straight to the MQTTnet QoS enum, so each tag's
                        // ExAddress sets the QoS of its own topic; a failed subscribe is logged
                        // and the loop goes on to the next topic.
                        await _mqttclient.SubscribeAsync(Topics[i], (MQTTnet.Protocol.MqttQualityOfServiceLevel)QosLevelAll[i]);
                    }
                    catch (Exception e)
                    {
                        Logger.WarnException(e);
                    }
                }
            }
            else
            {
                Logger.Info("订阅的主题不能全为空,请检查Tag列表的“地址”是否全为空");
            }

            // The disconnect handler is attached after the subscribe calls, and BeforeStopScan
            // detaches both.
            _mqttclient.DisconnectedAsync += Disconnected;
        }
        //设置断开连接回调处理
        private Task Disconnected(MqttClientDisconnectedEventArgs arg)
        {
            // Only asks the base device to reset through Reconnect; this handler does not
            // reconnect itself.
            Reconnect(this, null);
            return Task.CompletedTask;
        }

        private List<long> SearchClientId(string topic)
        {
            // Copies the exact-match list so the AddRange below does not change the list stored in
            // _topicMap.
            List<long> ids = _topicMap.ContainsKey(topic) ? new List<long>(_topicMap[topic]) : new List<long>();
            foreach (KeyValuePair<string, List<long>> s in _wildcardTopicMap)
            {
                if (IsMatch(s.Key, topic))
                {
                    // A topic matched by both an exact entry and one or more filters collects the
                    // ids of all of them.
                    ids.AddRange(s.Value);
                }
            }
            return ids;
        }
        private bool IsMatch(string subscriptionTopic, string publishedTopic)
        {
            // Compares the filter and the topic one "/" level at a time.
            string[] subLevels = subscriptionTopic.Split('/');
            string[] pubLevels = publishedTopic.Split('/');

            int subIndex = 0;
            int pubIndex = 0;
            int subLevelsLength = subLevels.Length;
            int pubLevelsLength = pubLevels.Length;

            while (subIndex < subLevelsLength && pubIndex < pubLevelsLength)
            {
                // "#" ends the match at once, true only if it is the filter's last level; "a/#/c"
                // never matches "a/b/c".
                if (subLevels[subIndex] == "#")
                {
                    // "#" 匹配当前层级及其所有后代层级
                    return subIndex == subLevelsLength - 1;
                }
                else if (subLevels[subIndex] == "+")
                {
                    // "+" 匹配当前层级的任意单个字符
                    subIndex++;
                    // "+" consumes exactly one whole level of the topic, whatever its text;
                    // "a/+/c" matches "a/b/c" but not "a/c".
                    pubIndex++;
                }
                else if (subLevels[subIndex] == pubLevels[pubIndex])
                {
                    // 当前层级匹配
                    subIndex++;
                    pubIndex++;
                }
                else
                {
                    // 当前层级不匹配
                    return false;
                }
            }

            // The loop also stops when the topic runs out first: "a/b" does not match "a/b/c"
            // because pubIndex is 2 of 3.
            if (pubIndex == pubLevelsLength)
            {
                if (subIndex == subLevelsLength)
                {
                    // 完全匹配
                    return true;
                }
                else if (subIndex == subLevelsLength - 1 && subLevels[subIndex] == "#")
                {
                    // 订阅主题的只有最后一个字符是#，那么#应该匹配0或者更多的层级
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        protected override void BeforeStopScan()
        {
            // Detaches both handlers attached in BeforeStartScan, so a later start does not attach
            // them a second time.
            _mqttclient.DisconnectedAsync -= Disconnected;
            _mqttclient.ApplicationMessageReceivedAsync -= MessageReceive;
        }

        private void Reconnect(object sender, EventArgs e)
        {
            // OnNeedReset belongs to the base device, which handles recovery from here.
            OnNeedReset();
            //再来一次
        }

        //对消费的消息进行读取
        private Task MessageReceive(MqttApplicationMessageReceivedEventArgs e)
        {
            //当前数据对应的tagId
            List<long> tagIds = SearchClientId(e.ApplicationMessage.Topic);

            if (e != null)
            {
                string str = e.ApplicationMessage.ConvertPayloadToString();
                for (int i = 0; i < tagIds?.Count; i++)
                {
                    IOTagValueInfo ioTagValueInfo = new IOTagValueInfo()
                    {
                        Value = str,
                        AddressId = tagIds[i],
                        QualityStamp = DataQuality.Good
                    };
                    // One queue entry per matching tag, each with the same payload text and Good
                    // quality.
                    _msgQueue.Enqueue(ioTagValueInfo);
                }
            }

            return Task.CompletedTask;
        }

        protected override async void AfterStopScan()
        {
            if (Topics.Length != 0)
            {
                //列表进行反订阅
                try
                {
                    var topics = new MqttClientUnsubscribeOptions()
                    {
                        TopicFilters = Topics.ToList()
                    };
                    // All topics are removed in a single unsubscribe request, and a failure is
                    // only logged.
                    await _mqttclient.UnsubscribeAsync(topics);
                }
                catch (Exception e)
                {
                    Logger.WarnException(e);
                }
            }
        }

        protected override InvokeResult Connect()
        {
            // The client, Topics and QosLevelAll are set up on the first connect only; later
            // reconnects reuse them, so address changes after that are not subscribed.
            if (_mqttclient == null)
            {
                IEnumerable<string> strings = Addresses.Values.Select(readAddress => readAddress.Register);
                Topics = strings.Where(s => !string.IsNullOrEmpty(s)).ToArray();
                // Convert.ToByte of each tag's ExAddress gives its QoS level.
                QosLevelAll = Addresses.Values.Where(m => !string.IsNullOrEmpty(m.Register)).Select(readAddress => Convert.ToByte(readAddress.ExAddress)).ToArray();
                var factory = new MqttClientFactory();
                _mqttclient = factory.CreateMqttClient();
            }
            

            InvokeResult invokeResult = new InvokeResult();
            try
            {
                // With a clean session, the broker keeps no earlier subscriptions for this client
                // id across connections.
                var options = new MqttClientOptionsBuilder()
                                    .WithClientId(_clientId)
                                    .WithTcpServer(_protocolConfig.ServerHost, _protocolConfig.Port)
                                    .WithCredentials(_protocolConfig.ServerName, _protocolConfig.Password)
                                    .WithCleanSession(true)
                                    .Build();

                bool success = ConnentClient(options);
                invokeResult.IsSuccess = success;
            }
            catch (Exception e)
            {
                Logger.Warn("与mqtt服务器连接失败 " + e);
                invokeResult.IsSuccess = false;
            }
            return invokeResult;
        }

        private bool ConnentClient(MqttClientOptions options)
        {
            // Waits for the connect to end; a failed connect throws, after the options' timeout at
            // the latest.
            _mqttclient.ConnectAsync(options, CancellationToken.None).Wait();
            // Success is whatever IsConnected reports once the wait has returned.
            return _mqttclient.IsConnected;
        }

        protected override InvokeResult Disconnect()
        {
            InvokeResult invokeResult = new InvokeResult();
            try
            {
                // .Result blocks until the disconnect ends; a failure then arrives as an
                // AggregateException, whose message is the one stored.
                invokeResult.IsSuccess = DisconnectClient().Result;
            }
            catch (Exception ex)
            {
                Logger.Info(ex.ToString());
                invokeResult.IsSuccess = false;
                invokeResult.Message = ex.Message;
            }
            return invokeResult;
        }

        private async Task<bool> DisconnectClient()
        {
            await _mqttclient.DisconnectAsync();
            return true;
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Any address fits any package, so packaging never splits on address.
            return true;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return true;
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            // Nothing is read by command; tag values arrive only through subscriptions.
            return new InvokeResult();

        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            InvokeResult result = new InvokeResult();

            IOPackage ioPackage = deviceCommand.CommandInfo.Content as IOPackage;
            if (ioPackage == null)
            {
                return result;
            }

            // Each address is published on its register topic with the text of its write value; a
            // failed publish marks the result failed and moves on to the next address.
            foreach (IOAddress address in ioPackage.IoAddresses)
            {
                var topic = Convert.ToString(address.Register);
                byte[] payload = Encoding.UTF8.GetBytes(GetWriteValue(address).ToString());
                if (!string.IsNullOrEmpty(topic))
                {
                    try
                    {
                        var pubResult = Publish(topic, GetWriteValue(address).ToString());
                        // .Result blocks this thread until the broker call ends.
                        if (!pubResult.Result.IsSuccess)
                        {
                            result.IsSuccess = false;
                            continue;
                        }
                    }
                    catch (Exception e)
                    {
                        result.IsSuccess = false;
                        result.Message = e.Message;
                        Logger.ErrorException(e);
                        continue;
                    }
                }
                else
                {
                    result.IsSuccess = false;
                    Logger.Info("订阅的主题为空不能发布！");
                    // An empty topic returns at once, skipping the remaining addresses and the
                    // UpdateInvokeCommandResult call below.
                    return result;
                }
            }

            UpdateInvokeCommandResult(deviceCommand, result);
            return result;
        }

        /// <summary>
        /// 发布
        /// </summary>
        /// <param name="topic"></param>
        /// <param name="content"></param>
        public async Task<MqttClientPublishResult> Publish(string topic, string content)
        {
            // No QoS or retain flag is set, so the builder's defaults apply to every published
            // message.
            MqttApplicationMessage applicationMessage = new MqttApplicationMessageBuilder()
                .WithTopic(topic)
                .WithPayload(content)
                .Build();
            MqttClientPublishResult result = await _mqttclient.PublishAsync(applicationMessage, CancellationToken.None);
            return result;
        }

        private object GetWriteValue(IOAddress address)
        {
            object data;
            address.GetWriteValue(out data);
            return data;
        }
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return base.CreateWriteCommand(ioPackage);
        }
        /// <summary>
        /// 创建读取命令.
        /// </summary>
        /// <param name="ioPackage">The 当前IO包.</param>
        /// <returns>创建好的命令.</returns>
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // Returning null means no read command is built, which fits reads arriving only by
            // subscription.
            return null;
        }
    }
}
