/*
 * Notification items hold rules that subscribe to project events. When a rule's filter passes, the
 * event goes to the rule's owning item, which by default queues it with the NotificationManager
 * singleton. Starting an item starts each rule. A rule's Start walks the event names it lists and
 * hooks its EventHandle into every matching EventItem, including every item under a named
 * EventGroup and its nested groups. The item also acts as an object collection whose only children
 * are its rules, and name-uniqueness checks are answered one level up, among the parent's direct
 * children.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.Notification.Filters;
using ZALVIRIO.SCADA.Notification.Manager;

namespace ZALVIRIO.SCADA.Notification
{
    [JsonConverter(typeof(BaseJsonConverter<BaseNotificationItem>))]
    public class BaseNotificationItem : BaseObjCollection<IBaseObject>
    {
        private List<string> _contents;

        private ObjectCollection<BaseNotificationItem, NotificationRule> _rules;

        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool ContainTitle { get; set; } = true;

        /// <summary>
        /// The base returns the default enum value; the email, SMS and voice subclasses override it
        /// and keep it out of JSON.
        /// </summary>
        public virtual NotificationType NotificationType { get; }

        /// <summary>
        /// 报警内容
        /// </summary>
        public List<string> Contents
        {
            // Created on first read, so readers never see null; assigning null makes the next read
            // start a fresh empty list.
            get => _contents ?? (_contents = new List<string>());
            set => _contents = value;
        }

        public ObjectCollection<BaseNotificationItem, NotificationRule> Rules
        {
            get { return _rules ?? (_rules = new ObjectCollection<BaseNotificationItem, NotificationRule>(this)); }
            set => _rules = value;
        }

        public virtual void Start()
        {
            foreach (NotificationRule notificationRule in Rules) notificationRule.Start();
        }

        public virtual void Stop()
        {
            foreach (NotificationRule notificationRule in Rules) notificationRule.Stop();
        }

        public virtual void EventHandle(EventItem item, IEventData eventData)
        {
            // This default path does not send anything here; it queues the event with the
            // NotificationManager singleton. RecordNotificationItem overrides this method.
            NotificationManager.GetInstance().AddEventData(this, item, eventData);
        }

        public override List<string> GetKeys()
        {
            return Rules.Keys;
        }

        public override List<IBaseObject> GetValues()
        {
            return Rules.Values.OfType<IBaseObject>().ToList();
        }

        /// <summary>
        /// With a parent, the call is forwarded to the parent along with a throwaway item whose
        /// Identity is long.MinValue. That marker makes the receiving collection answer from its
        /// own children, so the name is checked against the parent's direct children. A null parent
        /// means there are no siblings, so any name is accepted. A lookup that yields null counts
        /// as a free name.
        /// </summary>
        public override bool IsUniqueName(string name, IObjCollection parent)
        {
            if (parent != null && parent.Identity == long.MinValue)
                return Rules[name] == null;
            return parent == null || parent.IsUniqueName(name, new BaseNotificationItem {Identity = long.MinValue});
        }

        public override IBaseObject this[string name] => Rules[name];
    }

    public class NotificationRule : BaseObject
    {
        private List<string> _events;

        private NotificationFilter _filter;

        public List<string> Events
        {
            get => _events ?? (_events = new List<string>());
            set => _events = value;
        }

        public NotificationFilter Filter
        {
            get => _filter ?? (_filter = new NotificationFilter());
            set => _filter = value;
        }

        public void Start()
        {
            // Rules subscribe only when they are owned by a notification item, and event names not
            // found among the project objects are skipped.
            if (Parent is BaseNotificationItem)
            {
                IProject project = ServerHostManager.GetServerHost().Project;
                foreach (string eventName in Events)
                {
                    if (project.Objects.ContainsKey(eventName))
                    {
                        if (project.Objects[eventName] is EventGroup group)
                        {
                            foreach (EventItem item in group.Items)
                                item.Notices.Add(EventHandle);
                            foreach (EventGroup childGroup in group.Groups)
                            {
                                UpdateNotice(childGroup);
                            }
                        }
                        else
                        {
                            if (project.Objects[eventName] is EventItem item) item.Notices.Add(EventHandle);
                        }
                    }
                }
            }
        }

        private void UpdateNotice(EventGroup childGroup)
        {
            foreach (EventItem item in childGroup.Items)
                item.Notices.Add(EventHandle);
            foreach (EventGroup subChildGroup in childGroup.Groups)
            {
                UpdateNotice(subChildGroup);
            }
        }

        public void Stop()
        {
        }


        public void EventHandle(EventItem item, IEventData eventData)
        {
            // The filter runs before forwarding, so only events that pass it reach the owning
            // item.
            if (Parent is BaseNotificationItem notificationItem && Filter.Filter(item, eventData))
                notificationItem.EventHandle(item, eventData);
        }
    }
}
