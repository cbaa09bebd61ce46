/*
 * Decides whether an event may be notified by checking its module name and its level against two
 * configurable lists. Both checks must pass, and an empty list lets every value through.
 */
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Notification.Interface;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Notification.Filters
{
    /// <summary>
    /// 二级模块满足条件后可以进行通知
    /// 可定制 二级模块， 级别
    /// </summary>
    public class NotificationFilter : INotificationFilter
    {
        public List<string> Modules { get; set; }

        public List<AlarmLevel> Levels { get; set; }

        public NotificationFilter()
        {
            Levels = new List<AlarmLevel>();
            Modules = new List<string>();
        }

        public bool Filter(EventItem item, IEventData eventData)
        {
            bool result = true;
            // Example: with Modules empty and Levels holding one level, events from any module
            // pass, but only at that level.
            result &= CheckModule(item) && CheckLevels(item);
            return result;
        }

        /// <summary>
        /// 通过一级报警级别过滤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool CheckLevels(EventItem item)
        {
            // An empty list places no restriction on level, just as an empty Modules list places
            // none on module.
            if (Levels.Count == 0)
                return true;
            if (Levels.Contains(item.Level))
                return true;
            return false;
        }

        /// <summary>
        /// 通过报警的二级模块分类过滤
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool CheckModule(EventItem item)
        {
            if (Modules.Count == 0)
                return true;
            if (Modules.Contains(item.ModuleName))
                return true;
            return false;
        }
    }
}
