/*
 * Handles one HMI websocket client: it parses the client's JSON requests, records which tags, tag
 * properties and data-source entries the client wants, and pushes matching values back as JSON
 * envelopes. A subscribe request sends current values at once, merges the request into _filterDic
 * and, on first use, registers this wrapper with the project's PubSubManager, which then calls
 * CanPush and Push with published messages. Push filters each message against _filterDic, the
 * alarm and system-event flags and the registered DataSourceManagers. Stop cancels the
 * subscription and is called from WsWrapperManager.CloseSocket.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Common.PublishSubscribe;
using ZALVIRIO.SCADA.HMI.Handlers;
using ZALVIRIO.SCADA.HMI.Interfaces;
using ZALVIRIO.SCADA.HMI.Model;

namespace ZALVIRIO.SCADA.HMI.WebSocketWrapper
{
    public class WsWrapper : IPushController
    {
        public HMIWebSocket HMIWebSocket { get; private set; }

        /// <summary>
        /// Guards only the merge of a new subscription into _filterDic.
        /// </summary>
        private readonly object LockObj = new object();

        private IProject _project;

        /// <summary>
        /// Stays -1 until the first subscribe request calls Start; that check keeps the wrapper
        /// from subscribing twice.
        /// </summary>
        private int _subScribeId = -1;

        /// <summary>
        /// Maps a tag's full name to the set of property names the client wants for it, where "-"
        /// means the tag's own value. Both levels ignore case, so "tag1" and "TAG1" share an entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<string, object>> _filterDic =
            new ConcurrentDictionary<string, ConcurrentDictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// DataSourceManagers keyed by display name; they are added by initDataSource requests and
        /// never removed.
        /// </summary>
        private readonly ConcurrentDictionary<string, DataSourceManager> _dataSourceManager =
            new ConcurrentDictionary<string, DataSourceManager>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Set by a subscribe request containing "alarm" or "systemevent"; unsubscribe requests
        /// skip those names, so the flags stay set for the connection.
        /// </summary>
        private bool _supportedAlarmRecord;

        private bool _supportedSystemEvent;

        private readonly JsonSerializerSettings _settings;

        public WsWrapper(IProject project, HMIWebSocket session)
        {
            _project = project;
            HMIWebSocket = session;
            
            // Serialized payloads use camel-case property names.
            _settings = new JsonSerializerSettings { ContractResolver = new CamelCasePropertyNamesContractResolver() };
        }

        public void Start()
        {
            // Matches every name with ".*" and passes this wrapper as the push target, so the
            // PubSubManager calls CanPush and Push. The returned id doubles as the socket's ID.
            var pushSubSetting = new PushSubSetting()
            {
                Source = "MELLARIA",
                RegexPatterns = new List<string>() { ".*" },
                DataCacheMode = DataCacheMode.Sub,
                PublishMode = PublishMode.Unique,
                PushDataAction = this
            };
            _subScribeId = _project.PubSubManager.Subscribe(pushSubSetting);
            HMIWebSocket.ID = _subScribeId; 
            Logger.Info($"HMI 添加订阅：{_subScribeId}");
        }
        
        /// <summary>
        /// Wraps data as {"data": ..., "desc": ...} plus any extra pairs. A duplicate "data" or
        /// "desc" among the extra pairs makes Add throw, which is logged in the same way as
        /// serialization or send failures.
        /// </summary>
        private void Send(object data, string desc, IEnumerable<KeyValuePair<string, object>> keyValuePairs = null)
        {
            try
            {
                var dict = new Dictionary<string, object>() { { "data", data }, { "desc", desc } };
                if (keyValuePairs != null)
                {
                    foreach (var kv in keyValuePairs)
                    {
                        dict.Add(kv.Key, kv.Value);
                    }
                }
                var json = JsonConvert.SerializeObject(dict, _settings);
                HMIWebSocket.Send(json);
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        public void SendGuid(Guid guid)
        {
            
            Send(guid.ToString(), "guid");
        }

        public void SendSummary(Dictionary<string, object> dic)
        {
            Send(dic, "summary");
        }

        /// <summary>
        /// A null or omitted property name means the tag value, "-". Removing from a tag with no
        /// entry does nothing, and the tag's inner set stays in _filterDic even when emptied.
        /// </summary>
        private void DeleteInTagDic(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> set, string key, string value = "-")
        {
            if (value == null)
            {
                value = "-";
            }
            if (set.TryGetValue(key, out var set1))
            {
                set1.TryRemove(value, out _);
            }
        }
        private void AddToTagDic(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> set, string key, string value = "-")
        {
            // Keys that DataSourceManager recognises as data-source data never enter the set; they
            // register with the named manager only if initDataSource created it earlier, and
            // otherwise they are dropped.
            if (DataSourceManager.IsSourceData(key, out string source))
            {
                if (_dataSourceManager.ContainsKey(source))
                {
                    _dataSourceManager[source].Register(key);
                }
                return;
            }

            if (value == null)
            {
                value = "-";
            }
            // The inner set is created on first use; adding an existing property again is a no-op.
            if (!set.TryGetValue(key, out var set1))
            {
                set1 = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                set.TryAdd(key, set1);
            }
            set1.TryAdd(value, null);
        }

        public void AddMessage(string message)
        {
            // The plain text "heartbeat" is answered directly and never parsed; any other text
            // must be a JSON object, or Parse throws to the caller.
            if (message == "heartbeat")
            {
                HMIWebSocket.Send("response-heartbeat");
                return;
            }
            var jObject = JObject.Parse(message);
            // The method is lowercased and compared with lowercased names, so "Subscribe" and
            // "SUBSCRIBE" both match; unknown methods are ignored.
            var method = jObject["method"]?.ToString().ToLower();

            if (string.IsNullOrWhiteSpace(method))
            {
                return;
            }

            if (method == "subscribe")
            {
                if (jObject["datas"] is JArray array)
                {
                    // Current values are sent before the data-source initial values, and the
                    // PubSubManager subscription happens only after both.
                    AddAndSendData(array);

                    SendDataSource();
                    if (_subScribeId < 0)
                    {
                        Start();
                    }
                }
            }
            else if (method == "unSubscribe".ToLower())
            {
                if (jObject["datas"] is JArray array)
                {
                    UnSubscribe(array);
                }
            }
            else if (method == "initDataSource".ToLower())
            {
                if (jObject["datas"] is JArray array)
                {
                    foreach (var item in array)
                    {
                        var mape = item["display"].ToString();
                        var value = item["value"].ToString();
                        // The first manager for a display name is kept; repeats with a different
                        // value are ignored.
                        if (!_dataSourceManager.ContainsKey(mape))
                        {
                            _dataSourceManager.TryAdd(mape, new DataSourceManager(mape, value, _project));
                        }
                    }
                }
            }
            else if (method == "dataSourceChanged".ToLower())
            {
                // Here "datas" is an object with "source" and "value", not an array. Changes for
                // unknown sources are ignored, and nothing is sent when SourceValueChanged returns
                // false.
                var jToken = jObject["datas"];
                var source = jToken["source"].ToString();
                var value = jToken["value"].ToString();

                if (_dataSourceManager.ContainsKey(source))
                {
                    if (_dataSourceManager[source].SourceValueChanged(value, out var datas))
                    {
                        Send(datas, "topic_data");
                    }
                }
            }
            else if (method == "TopicValueWrite".ToLower())
            {

                // The whole request is bound to WriteTopicValue, and the response is sent as it
                // is, without the data/desc envelope.
                var responseWrite = new TopicValueWrite(_project).WriteTopicValue(jObject.ToObject<WriteTopicValue>());
                HMIWebSocket.Send(JsonConvert.SerializeObject(responseWrite, _settings));
            }
        }

        private void UnSubscribe(JArray jArray)
        {
            if (jArray == null || jArray.Count <= 0)
            {
                return;
            }
            foreach (var jToken in jArray)
            {
                // A string unsubscribes the tag value ("-"); an object removes the named property,
                // or the tag value when propertyname is missing. Other token types and objects
                // without "key" are skipped.
                if (jToken.Type == JTokenType.String)
                {
                    var name = jToken.ToString();
                    if (name == "systemevent" || name == "alarm")
                    {
                        continue;
                    }
                    DeleteInTagDic(_filterDic, name);
                }
                else if (jToken.Type == JTokenType.Object && jToken is JObject jObject)
                {
                    var key = jObject["key"]?.ToString();
                    var propertyname = jObject["propertyname"]?.ToString();
                    if (key == null)
                    {
                        continue;
                    }
                    DeleteInTagDic(_filterDic, key, propertyname);
                }
            }
        }

        private void SendDataSource()
        {
            var list = new List<ISMDCData>();
            foreach (var sourceManage in _dataSourceManager.Values)
            {
                list.AddRange(sourceManage.GetInitDatas());
            }
            Send(list, "topic_data");
        }
        private void AddAndSendData(JArray jArray)
        {
            // A private set collects only this request's entries, so SendInitData sends current
            // values for them alone before they are merged into the shared filter.
            var set = new ConcurrentDictionary<string, ConcurrentDictionary<string, object>>(StringComparer.OrdinalIgnoreCase);
            AddTags(jArray, set);
            SendInitData(set);
            lock (LockObj)
            {
                AddToRootFilterDic(set);
            }
        }

        private void AddToRootFilterDic(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> set)
        {
            foreach (var kv in set)
            {
                if (!_filterDic.TryGetValue(kv.Key, out var set1))
                {
                    set1 = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                    _filterDic.TryAdd(kv.Key, set1);
                }

                foreach (var p in kv.Value)
                {
                    // Existing entries are kept, so repeated subscribes do not duplicate anything.
                    if (set1.ContainsKey(p.Key))
                    {
                        continue;
                    }
                    set1.TryAdd(p.Key, null);
                }
            }
        }

        private void SendInitData(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> set)
        {
            try
            {
                var list = new List<ISMDCData>();
                foreach (var kv in set)
                {
                    // Names not found in the project's Objects are skipped.
                    if (!_project.Objects.TryGetValue(kv.Key, out var value))
                    {
                        continue;
                    }

                    foreach (var p in kv.Value)
                    {
                        // The "-" entry yields data only for ITag objects. Other objects
                        // contribute only their named properties, read by name, with ValueType
                        // null when the value is null.
                        if (p.Key == "-")
                        {
                            if (value is ITag tag)
                            {
                                list.Add(new TagData
                                {
                                    Key = kv.Key,
                                    Value = tag.Value,
                                    ValueType = tag.ValueType.FullName
                                });
                            }
                        }
                        else
                        {
                            var propertyValue = value.GetPropertyValue(p.Key);
                            list.Add(new TagData
                            {
                                Key = kv.Key,
                                Property = p.Key,
                                Value = propertyValue,
                                ValueType = propertyValue?.GetType().FullName
                            });
                        }
                    }
                }
                // Nothing is sent when no entry resolves.
                if (list.Count <= 0)
                {
                    return;
                }
                Send(list, "topic_data");
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// Example: ["T1", {"key": "T1", "propertyname": "P"}, "alarm"] gives T1 -&gt; {"-", "P"}
        /// and turns on alarm forwarding. The names "systemevent" and "alarm" must match exactly,
        /// while method names ignore case.
        /// </summary>
        public void AddTags(JArray jArray, ConcurrentDictionary<string, ConcurrentDictionary<string, object>> set)
        {
            if (jArray == null || jArray.Count <= 0)
            {
                return;
            }

            foreach (var jToken in jArray)
            {
                if (jToken.Type == JTokenType.String)
                {
                    var name = jToken.ToString();
                    switch (name)
                    {
                        case "systemevent":
                            _supportedSystemEvent = true;
                            break;
                        case "alarm":
                            _supportedAlarmRecord = true;
                            break;
                        default:
                            AddToTagDic(set, name);
                            break;
                    }
                }
                else if (jToken.Type == JTokenType.Object && jToken is JObject jObject)
                {
                    var key = jObject["key"]?.ToString();
                    var propertyname = jObject["propertyname"]?.ToString();
                    if (key == null)
                    {
                        continue;
                    }
                    AddToTagDic(set, key, propertyname);
                }
            }
        }

        #region IPushController

        public bool CanPush()
        {
            return HMIWebSocket.Connected;
        }

        public void Push(SubscribedMessage subscribedMessage)
        {
            // A message can yield one item from the tag filter and several from data sources. All
            // items go out in a single envelope, and none is sent when nothing matches.
            var dataList = new List<ISMDCData>();
            foreach (var msg in subscribedMessage.Data)
            {
                if (IsMatch(msg, out var model))
                {
                    dataList.Add(model);
                }
                if (IsMatchDataSource(msg, out var models))
                {
                    dataList.AddRange(models);
                }
            }
            if (dataList.Count > 0)
            {
                Send(dataList, "topic_data");
            }
        }

        private bool IsMatch(Msg msg, out ISMDCData data)
        {
            data = null;
            if (msg == null)
            {
                return false;
            }
            // Timed messages bypass _filterDic. A TimeData whose type is named AlarmRecord becomes
            // AlarmData only when the alarm flag is set, and any other type becomes
            // SystemEventData only when the system-event flag is set. An AlarmRecord never falls
            // through to the system-event branch.
            if (msg is TimeDataMsg timeData)
            {
                if (timeData.TimeData.GetType().Name == "AlarmRecord" && _supportedAlarmRecord)
                {
                    data = new AlarmData() { Value = timeData.TimeData };
                }
                else if (_supportedSystemEvent && timeData.TimeData.GetType().Name != "AlarmRecord")
                {
                    data = new SystemEventData() { Value = timeData.TimeData };
                }
        
            }
            else
            {
                // The lookup by full name ignores case. A tag whose inner set was emptied by
                // unsubscribes is still found here, but CreateMELLARIAData then returns null.
                if (_filterDic.TryGetValue(msg.FullName, out var set))
                {
                    data = CreateMELLARIAData(msg, set);
                }
        
            }
            return data != null;
        }
        private bool IsMatchDataSource(Msg msg, out List<ISMDCData> dataList)
        {
            dataList = new List<ISMDCData>();
            if (msg == null)
            {
                return false;
            }
            // Only value messages are offered to the data-source managers.
            if (msg is ValueMsg valueMsg)
            {
                foreach (var dataSource in _dataSourceManager.Values)
                {
                    if(dataSource.IsMatch(msg.FullName, out var item))
                    {
                        dataList.Add(item);
                    }
                }
            }
            return dataList.Count > 0;
        }

        private ISMDCData CreateMELLARIAData(Msg msg, ConcurrentDictionary<string, object> set)
        {
            try
            {
                if (msg is ValueMsg valueMsg)
                {
                    // A value message needs the "-" entry and a property message needs its
                    // property name in the set; any other message type yields null.
                    return set.ContainsKey("-") ? new TagData
                    {
                        Key = valueMsg.FullName,
                        Value = valueMsg.Value,
                        ValueType = valueMsg.ValueType
                    } : null;
                }
                if (msg is PropertyMsg propertyMsg)
                {
                    return set.ContainsKey(propertyMsg.PropertyName) ? new TagData
                    {
                        Key = propertyMsg.FullName,
                        Property = propertyMsg.PropertyName,
                        Value = propertyMsg.Value,
                        ValueType = propertyMsg.ValueType
                    } : null;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return null;
        }
        #endregion
        public void Stop()
        {
            // Does nothing when the wrapper never subscribed.
            if (_subScribeId >= 0)
            {
                _project.PubSubManager.UnSubscribe(_subScribeId);
                Logger.Info($"HMI 取消订阅：{_subScribeId}");
            }
        }
    }
}
