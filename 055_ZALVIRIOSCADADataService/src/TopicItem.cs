/*
 * Binds a project tag to a group link's channel so its value can be published under a topic and
 * written back from incoming messages. Init stores the link, picks an optional template by name,
 * looks up the tag by FullTagPath and then builds the topic string. GetDispatcher creates timer
 * and/or value-change dispatchers whose callback is InvokeSend, which builds the message and
 * passes a ValueItem to Send and the channel. Receive writes incoming values to the tag, either
 * directly with a dead band for real tags or through the message template's DeParse. Topic is
 * fixed during Init, while Message is rebuilt from DefaultMessage on every dispatch.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Diapatcher;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.DataService.Templates;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.DataService
{
    public class TopicItem : BaseDataserviceItem
    {
        /// <summary>
        /// 只读的topic
        /// </summary>
        public const string ReadOnlyStr = "ReadOnly";

        /// <summary>
        /// 只写的topic
        /// </summary>
        public const string WriteOnlyStr = "WriteOnly";

        /// <summary>
        /// 读写的topic
        /// </summary>
        public const string ReadWriteStr = "ReadWrite";

        /// <summary>
        /// 默认读写
        /// </summary>
        public string RWModel { get; set; } = ReadWriteStr;

        /// <summary>
        /// topic对应的连接
        /// </summary>
        [JsonIgnore]
        public DataLink DataLink;

        /// <summary>
        /// The getter always returns this type's full name plus its assembly's manifest module
        /// name, and the empty setter discards any deserialized value.
        /// </summary>
        public override string ClassType { get => typeof(TopicItem).FullName + "," + typeof(TopicItem).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// 当前topic绑定的标签
        /// </summary>
        [JsonIgnore]
        public ITag Tag { get; set; }

        /// <summary>
        /// 当前topic的标识
        /// </summary>
        [JsonIgnore]
        public string Topic { get; set; }

        /// <summary>
        /// 当前topic的发布内容
        /// </summary>
        [JsonIgnore]
        public object Message { get; set; }

        /// <summary>
        /// 默认topic
        /// </summary>
        [JsonIgnore]
        internal virtual string DefaultTopic => FullName;

        /// <summary>
        /// 默认发布内容
        /// </summary>
        internal object DefaultMessage { get; set; }

        /// <summary>
        /// 模板名
        /// </summary>
        public string TemplateName { get; set; }

        /// <summary>
        /// 自定义topic
        /// </summary>
        public string CustomTopic { get; set; }

        /// <summary>
        /// 使用模板
        /// </summary>
        [JsonIgnore]
        public Template Template { get; set; }

        internal override void Init(DataLink link)
        {
            DataLink = link;
            if (link is GroupLink groupLink)
            {
                // A template is chosen only when TemplateName matches the Name of some template,
                // but it is then fetched by key, so keys must equal names; an empty or unmatched
                // name leaves Template null.
                var names = groupLink.Templates.Values.Select(m => m.Name);
                Template = !string.IsNullOrEmpty(TemplateName) && names.Contains(TemplateName) ? groupLink?.Templates[TemplateName] : null;
            }
            else
            {
                // For any other link type, Tag and Topic stay unset, so GetDispatcher returns an
                // empty list.
                return;
            }
            // The topic is formatted after Tag is resolved, so a topic template sees the bound Tag.
            if (string.IsNullOrEmpty(FullTagPath))
            {
                // With no tag path, the topic is built with Tag left null.
                FormatTopic();
                return;
            }
            IBaseObject baseObject = null;
            // If Project is null, baseObject stays null and the warning is logged; an object that
            // is not an ITag leaves Tag null with no warning.
            ServerHostManager.GetServerHost().Project?.Objects.TryGetValue(FullTagPath, out baseObject);
            if (baseObject != null)
            {
                Tag = baseObject as ITag;
            }
            else
            {
                Logger.Warn($"Topic link {FullTagPath} not find");
            }
            FormatTopic();
        }

        /// <summary>
        /// Nothing is started here; publishing runs through the dispatchers returned by
        /// GetDispatcher.
        /// </summary>
        internal override void Start(DataLink link)
        {

        }


        /// <summary>
        /// A write-only item, or one with no bound tag, gets an empty list and never publishes.
        /// All yields two dispatchers, one per trigger.
        /// </summary>
        internal List<IDispatcher> GetDispatcher()
        {
            List<IDispatcher> dispatchers = new List<IDispatcher>();
            if (string.IsNullOrEmpty(FullTagPath) || Tag == null)
            {
                return dispatchers;
            }
            if (Tag != null)
            {
                // Both ReadOnly and ReadWrite items publish; only WriteOnly is excluded.
                if (RWModel != WriteOnlyStr)
                {
                    var DispatcherManager = ServerHostManager.GetServerHost().Project.DispatcherManager;
                    if (DispatcherConfig.DispatcherPattern == DispatcherPattern.Timing || DispatcherConfig.DispatcherPattern == DispatcherPattern.All)
                    {
                        var timeDispatcher = new TimerDispatcher(DispatcherConfig, FullTagPath);
                        timeDispatcher.Register(InvokeSend);
                        dispatchers.Add(timeDispatcher);
                    }

                    if (DispatcherConfig.DispatcherPattern == DispatcherPattern.Changed || DispatcherConfig.DispatcherPattern == DispatcherPattern.All)
                    {
                        var valueDispatcher = new ValueChangedDispatcher(DispatcherConfig, FullTagPath, true);
                        valueDispatcher.Register(InvokeSend);
                        dispatchers.Add(valueDispatcher);
                    }
                }
            }
            return dispatchers;
        }

        /// <summary>
        /// 发布数据
        /// </summary>
        public void InvokeSend(DispatchValue dispatchValue)
        {
            try
            {
                // DefaultMessage is overwritten even by a null value, which then stops the send.
                DefaultMessage = dispatchValue.Vale;
                if (dispatchValue.Vale == null)
                {
                    return;
                }
                // Without a message template, Message becomes the raw dispatched value.
                FormatMessage();
                ValueItem valueItem = new ValueItem
                {
                    Key = Topic,
                    Value = Message,
                    TimeStamp = dispatchValue.TimeStamp,
                    QualityStamp = dispatchValue.QualityStamp
                };
                Send(valueItem);
            }
            catch (Exception e)
            {
                // Any failure in formatting or sending is logged here, so the dispatcher callback
                // does not throw.
                Logger.Exception(e);
            }
        }

        internal virtual void Send(ValueItem valueItem)
        {
            // Under the Timing pattern only quality stamps 0 or 1 are sent; Changed and All send
            // every value whatever its quality.
            if (DispatcherConfig.DispatcherPattern == DispatcherPattern.Timing)
            {
                if (valueItem.QualityStamp == 0 || valueItem.QualityStamp == 1)
                {
                    (DataLink as GroupLink).Channel.Send(valueItem);
                }
            }
            else
            {
                (DataLink as GroupLink).Channel.Send(valueItem);
            }
        }


        /// <summary>
        /// 接收数据
        /// </summary>
        internal void Receive(ValueItem valueItem)
        {
            try
            {
                if (valueItem == null)
                {
                    return;
                }
                if (valueItem.Value == null)
                {
                    return;
                }
                // Incoming data is ignored for ReadOnly items and for items with no bound tag.
                if (RWModel == ReadOnlyStr || Tag == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(TemplateName) || string.IsNullOrEmpty(Template.MessageTemplate.Format))
                {
                    if (Tag == null)
                    {
                        return;
                    }
                    // Values are compared in string form, so an incoming "5" against a tag holding
                    // 5 causes no write.
                    if (Tag.Value.ToString() == valueItem.Value.ToString())
                    {
                        return;
                    }
                    if (Tag is IRealTag realTag)
                    {
                        if (double.TryParse(valueItem.Value.ToString(), out var result))
                        {
                            // Numeric input to a real tag is written only when it moves at least
                            // ConsumerDeadBand; with the tag at 10.0 and a band of 0.5, "10.3" is
                            // skipped and "10.6" is written.
                            if (Math.Abs(result - Convert.ToDouble(Tag?.Value)) >= ConsumerDeadBand)
                            {
                                Tag.Value = valueItem.Value;
                            }
                        }
                        else
                        {
                            // Input that does not parse as a double is still written unchanged.
                            Tag.Value = valueItem.Value;
                        }
                    }
                    else
                    {
                        Tag.Value = valueItem.Value;
                    }
                }
                else
                {
                    // The template receives the value, the tag, the dead band and this item, and
                    // it decides whether and how to write.
                    Template.MessageTemplate.DeParse(new object[] { valueItem.Value, Tag, ConsumerDeadBand, this });
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }

        /// <summary>
        /// 格式化topic，检查topic模版
        /// </summary>
        private void FormatTopic()
        {
            if (Template == null || string.IsNullOrEmpty(Template?.TopicTemplate?.Format))
            {
                // DefaultTopic is FullName unless a subclass overrides it.
                Topic = DefaultTopic;
                return;
            }
            try
            {
                Topic = Template.TopicTemplate.Parse(new object[] { Tag, this });
                if (string.IsNullOrEmpty(Topic))
                {
                    // An empty parse result falls back to the raw format string as the topic.
                    Topic = Template?.TopicTemplate?.Format;
                }
            }
            catch (Exception e)
            {
                // If parsing fails, the default topic is used and the error is logged only at
                // trace level.
                Topic = DefaultTopic;
                Logger.Trace(e.Message);
            }
        }

        /// <summary>
        /// 格式化消息内容，检查消息模版
        /// </summary>
        private void FormatMessage()
        {
            if (Template == null || string.IsNullOrEmpty(Template?.MessageTemplate.Format))
            {
                Message = DefaultMessage;
                return;
            }
            try
            {
                if (Template == null)
                {
                    return;
                }
                Message = Template.MessageTemplate.Parse(new object[] { Tag, this });
            }
            catch (Exception e)
            {
                // A failed parse yields an empty-string message, which InvokeSend still sends.
                Message = string.Empty;
                Logger.Trace(e.Message);
            }
        }

        internal override void Stop()
        {
            // Stopping disposes the item.
            Dispose();
        }
    }
}
