/*
 * Wraps one OPC UA session for the device layer. ConnectServer replaces any existing session, and
 * every read, write, attribute query, new subscription and method call first goes through
 * CheckSession, which throws BadNotConnected when there is no live session. Node addresses arrive
 * as strings and become NodeId values. Subscriptions are kept in a dictionary keyed by name, so
 * Disconnect can remove them all before it closes the session. Status changes are raised through
 * OpcStatusChange, with Error set for failures and also for disconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Opc.Ua;
using Opc.Ua.Client;
using Opc.Ua.Configuration;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IO.OPCUA
{
    /// <summary>
    /// OPCUA状态发生改变时触发的事件参数
    /// </summary>
    public class OpcUaStatusEventArgs : EventArgs
    {
        /// <summary>
        /// 状态
        /// </summary>
        public bool Error { get; set; }
        /// <summary>
        /// 时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// 消息
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// The time and text are shown after a "[正常]" or "[异常]"
        /// prefix.
        /// </summary>
        public override string ToString()
        {
            // Error false gives the normal prefix and true the error prefix; the time format
            // carries its own two spaces on each side of the date and time.
            var head = !Error ? "[正常]" : "[异常]";
            return head + Time.ToString("  yyyy-MM-dd HH:mm:ss  ") + Text;
        }
    }

    /// <summary>
    /// opc节点属性
    /// </summary>
    public class OpcNodeAttribute
    {
        /// <summary>
        /// 属性名称
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 属性类型
        /// </summary>
        public string Type { get; set; }
        /// <summary>
        /// 状态
        /// </summary>
        public StatusCode StatusCode { get; set; }
        /// <summary>
        /// 属性值
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// OPC UA客户端：连接服务器（一个会话），读写节点、读节点属性、订阅节点变化和调用方法；
    /// 节点地址（NodeId）用其文本形式，如 "ns=2;s=Line1.Temp"。
    /// </summary>
    public class OpcUaClient
    {
        private Session m_session;
        /// <summary>
        /// Keyed by subscription name, and AddSubscription replaces an entry with the same key; all
        /// access locks the dictionary itself.
        /// </summary>
        private readonly Dictionary<string, Subscription> dic_subscriptions = new Dictionary<string, Subscription>();

        /// <summary>
        /// 重连间隔（秒）；0 表示断开后不自动重连，由调用者重新连接
        /// </summary>
        public int ReconnectPeriod { get; set; } = 10;

        /// <summary>
        /// 是否使用安全连接
        /// </summary>
        public bool UseSecurity { get; set; } = true;

        /// <summary>
        /// 登录身份，为空时匿名登录
        /// </summary>
        public IUserIdentity UserIdentity { get; set; }

        /// <summary>
        /// 会话存在且服务器仍在连接时为true
        /// </summary>
        public bool Connected => m_session != null && m_session.Connected;

        /// <summary>
        /// Exposes the raw session, which is null before connecting and after Disconnect.
        /// </summary>
        public Session Session => m_session;

        /// <summary>
        /// 连接、断开和出错时触发
        /// </summary>
        public event EventHandler<OpcUaStatusEventArgs> OpcStatusChange;

        /// <summary>
        /// 连接服务器；失败时报告错误状态并抛出异常
        /// </summary>
        public void ConnectServer(string serverUrl)
        {
            try
            {
                // Any previous session is closed first, which drops its subscriptions and raises a
                // Disconnected status before the new attempt.
                Disconnect();
                m_session = Session.Create(serverUrl, UserIdentity ?? new UserIdentity(new AnonymousIdentityToken()));
                UpdateStatus(false, DateTime.Now, "Connected");
            }
            catch (Exception e)
            {
                // The failure is reported through the event before the rethrow, so listeners see
                // it even when the caller catches the exception.
                UpdateStatus(true, DateTime.Now, e.Message);
                throw;
            }
        }

        /// <summary>
        /// 断开连接，删除所有订阅
        /// </summary>
        public void Disconnect()
        {
            if (m_session == null)
                return;
            // Subscriptions are removed while m_session is still set, because the removal calls go
            // through it.
            RemoveAllSubscription();
            m_session.Close();
            m_session = null;
            // A disconnect is reported with Error true, so listeners that act on errors must tell
            // it apart by its text.
            UpdateStatus(true, DateTime.Now, "Disconnected");
        }

        private void UpdateStatus(bool error, DateTime time, string text)
        {
            OpcStatusChange?.Invoke(this, new OpcUaStatusEventArgs { Error = error, Time = time, Text = text });
        }

        private Session CheckSession()
        {
            if (!Connected)
                throw new ServiceResultException(StatusCodes.BadNotConnected, "Not connected");
            return m_session;
        }

        /// <summary>
        /// 批量读取节点的值，结果顺序与节点顺序一致
        /// </summary>
        public List<DataValue> ReadNodes(string[] tags)
        {
            var session = CheckSession();
            return session.ReadValues(tags.Select(t => new NodeId(t)).ToList()).ToList();
        }

        /// <summary>
        /// 读取数组元素：地址 "Arr[3]" 读取节点 "Arr"，取下标3的元素；节点值不是数组时取其值
        /// </summary>
        public List<DataValue> ReadNodesNoArray(string[] tags)
        {
            var session = CheckSession();
            var result = new List<DataValue>();
            foreach (var tag in tags)
            {
                // The last bracket pair gives the index, so "A[1][2]" reads node "A[1]" and takes
                // element 2; a tag with no ']' after its last '[' is read whole.
                var start = tag.LastIndexOf('[');
                var end = tag.LastIndexOf(']');
                if (start < 0 || end < start)
                {
                    result.Add(session.ReadValue(new NodeId(tag)));
                    continue;
                }
                var dataValue = session.ReadValue(new NodeId(tag.Substring(0, start)));
                // The element keeps the source status code and timestamps, and a non-array value
                // is returned unchanged with the index text ignored. A non-numeric or out-of-range
                // index throws out of the method.
                if (dataValue.Value is Array array)
                {
                    var index = Convert.ToInt32(tag.Substring(start + 1, end - start - 1).Trim());
                    dataValue = new DataValue(new Variant(array.GetValue(index)), dataValue.StatusCode,
                        dataValue.SourceTimestamp, dataValue.ServerTimestamp);
                }
                result.Add(dataValue);
            }
            return result;
        }

        /// <summary>
        /// 读取节点的属性；"Value"属性的Type是值的类型名，读取失败时是状态码名
        /// </summary>
        public OpcNodeAttribute[] ReadNoteAttributes(string tag)
        {
            var session = CheckSession();
            var nodeId = new NodeId(tag);
            // These name and attribute pairs fix both the order and the Name of the returned
            // entries; each attribute is read with its own ReadAttribute call.
            var attributes = new[]
            {
                ("NodeId", Attributes.NodeId), ("BrowseName", Attributes.BrowseName), ("DisplayName", Attributes.DisplayName),
                ("DataType", Attributes.DataType), ("ValueRank", Attributes.ValueRank), ("AccessLevel", Attributes.AccessLevel),
                ("Value", Attributes.Value)
            };
            return attributes.Select(a =>
            {
                var dataValue = session.ReadAttribute(nodeId, a.Item2);
                // On a bad status, Type holds the status code's text, which lets callers spot a
                // failed read by looking for "Bad" in it, as the device's write path does.
                return new OpcNodeAttribute
                {
                    Name = a.Item1,
                    StatusCode = dataValue.StatusCode,
                    Value = dataValue.Value,
                    Type = StatusCode.IsBad(dataValue.StatusCode)
                        ? dataValue.StatusCode.ToString()
                        : dataValue.WrappedValue.TypeInfo.BuiltInType.ToString()
                };
            }).ToArray();
        }

        /// <summary>
        /// 批量写入节点，全部成功时返回true
        /// </summary>
        public bool WriteNodes(string[] tags, object[] values)
        {
            var session = CheckSession();
            // Values pair with tags by position, and each value is wrapped as it is in a Variant,
            // so its .NET type decides what is sent.
            var results = session.Write(tags.Select(t => new NodeId(t)).ToList(),
                values.Select(v => new DataValue(new Variant(v))).ToList());
            // All over an empty result list is true, so writing no tags reports success.
            return results.All(r => StatusCode.IsGood(r));
        }

        /// <summary>
        /// 新增一个订阅（同名的订阅先删除），节点变化时以订阅名回调
        /// </summary>
        public void AddSubscription(string key, string[] tags, Action<string, MonitoredItem, MonitoredItemNotificationEventArgs> callback)
        {
            var session = CheckSession();
            RemoveSubscription(key);
            var subscription = new Subscription { DisplayName = key, PublishingInterval = 0, PublishingEnabled = true };
            foreach (var tag in tags)
            {
                // DisplayName is the tag string itself, which the device uses to map a
                // notification back to its register.
                var item = new MonitoredItem { StartNodeId = new NodeId(tag), DisplayName = tag, AttributeId = Attributes.Value, SamplingInterval = 100 };
                // Each handler captures key, so the callback learns which subscription fired.
                item.Notification += (monitoredItem, args) => callback?.Invoke(key, monitoredItem, args);
                subscription.AddItem(item);
            }
            // The subscription is attached and recorded before Create sends it to the server. If
            // Create throws, the entry stays in the dictionary until the next RemoveSubscription
            // or Disconnect clears it.
            session.AddSubscription(subscription);
            lock (dic_subscriptions) dic_subscriptions[key] = subscription;
            subscription.Create();
        }

        public void RemoveSubscription(string key)
        {
            lock (dic_subscriptions)
            {
                if (dic_subscriptions.TryGetValue(key, out var subscription))
                {
                    // With no session, the entry is still dropped from the dictionary.
                    m_session?.RemoveSubscription(subscription);
                    dic_subscriptions.Remove(key);
                }
            }
        }

        public void RemoveAllSubscription()
        {
            lock (dic_subscriptions)
            {
                foreach (var subscription in dic_subscriptions.Values)
                    m_session?.RemoveSubscription(subscription);
                dic_subscriptions.Clear();
            }
        }

        /// <summary>
        /// 调用对象的方法，返回输出参数
        /// </summary>
        public object[] Call(string tagParent, string tag, params object[] args)
        {
            var session = CheckSession();
            return session.Call(new NodeId(tagParent), new NodeId(tag), args).ToArray();
        }
    }
}
