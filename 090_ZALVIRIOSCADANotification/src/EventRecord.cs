/*
 * Flattens an event and its data into a time-stamped row, with indexed source, module, name and
 * full-name columns plus a JSON detail.
 */
using System;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Common.Event;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.DataHelper.Entities;

namespace ZALVIRIO.SCADA.Notification
{
    public class EventRecord : BaseTimeData
    {
        public EventRecord(EventItem item, IEventData eventData)
        {
            EventSource = item.EventSource;
            ModuleName = item.ModuleName;
            EventName = item.EventName;
            // Each part is copied only when the event data is of the matching type. Otherwise
            // TimeStamp and FullName are left as this constructor found them, and Detail stays
            // empty.
            if (eventData is EventData eventArg)
            {
                TimeStamp = eventArg.TimeStamp;
            }

            if (eventData is EventArg arg)
            {
                FullName = arg.FullName;
            }

            // For example, plain EventArg data fills FullName but leaves Detail as the empty
            // string.
            if (eventData is EventValueArg || eventData is AlarmEventArg)
            {
                Detail = JsonHelper.JsonSerialize(eventData);
            }
        }

        [DbColumn(IsPrimaryKey = true)] // 数据库表的主键
        public override DateTime TimeStamp { get; set; }

        // 数据库表中的列
        [DbColumn(IsIndex = true)] // 数据库表中的索引列，加快查询速度
        public string EventSource { get; set; }

        [DbColumn(IsIndex = true)] // 数据库表中的索引列，加快查询速度
        public string ModuleName { get; set; }

        [DbColumn(IsIndex = true)] // 数据库表中的索引列，加快查询速度
        public string EventName { get; set; }

        [DbColumn(IsIndex = true)] // 数据库表中的索引列，加快查询速度
        public string FullName { get; set; }

        public string Detail { get; set; } = string.Empty;
    }
}
