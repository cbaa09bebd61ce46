/*
 * Subscribes one configured event, named by source, module and event name and narrowed by
 * EventFilter, to the host project's event client with this item as handler. It then fans each
 * delivered event out to the callbacks in Notices, and Level is carried only as configuration
 * here.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.Event
{
    /// <summary>
    /// 事件配置项
    /// </summary>
    public class EventItem : ZALVIRIO.SCADA.Common.Object.BaseObject, IEventHandle
    {
        /// <summary>
        /// 通知动作
        /// </summary>
        private List<Action<EventItem, IEventData>> _notices;

        /// <summary>
        /// 动作 
        /// </summary>
        [JsonIgnore]
        public List<Action<EventItem, IEventData>> Notices
        {
            get => _notices ?? (_notices = new List<Action<EventItem, IEventData>>());
            set => _notices = value;
        }

        /// <summary>
        /// 事件源
        /// </summary>
        public string EventSource { get; set; }

        /// <summary>
        /// 事件名称
        /// </summary>
        public string EventName { get; set; }

        /// <summary>
        /// 模块名称
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// 事件参数过滤器
        /// </summary>
        public ZALVIRIO.SCADA.Common.Event.BaseEventArgsFilter EventFilter { get; set; }

        /// <summary>
        /// 告警事件类型
        /// </summary>
        public ZALVIRIO.SCADA.Event.AlarmLevel Level { get; set; }
        /// <summary>
        /// 启动
        /// </summary>
        public void Start()
        {
            //默认找当前本机的消息队列
            var eventClientDataInfo = new EventClientInfo(
                new EventInfo() { ModuleName = ModuleName, EventName = EventName, EventSource = EventSource.ToLower() == "localhost" ? "" : EventSource },
                this, EventFilter);
            // EventSource is lowercased before the comparison, so it must be non-null; any casing
            // of localhost becomes an empty source, and this item is registered with the current
            // server host project's event client.
            ZALVIRIO.SCADA.Common.ServerHostManager.GetServerHost().Project.EventManager.EventClient.Binding(new List<IEventClientInfo>() { eventClientDataInfo });
        }

        /// <summary>
        /// 停止
        /// </summary>
        public void Stop()
        {
            // Only the callback list is emptied and nothing here unbinds from the event client, so
            // later deliveries reach Handle but invoke nothing until callbacks are added again.
            Notices.Clear();
        }

        /// <summary>
        /// 处理事件
        /// </summary>
        /// <param name="eventData">事件内容</param>
        public void Handle(IEventData eventData)
        {
            // Callbacks run synchronously in list order and null entries are skipped; an exception
            // from one stops the rest.
            foreach (var item in Notices)
                item?.Invoke(this, eventData);
        }
    }
}
