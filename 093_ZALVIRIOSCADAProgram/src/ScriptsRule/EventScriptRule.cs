/*
 * A rule triggered by project events. Start adds EventHandle to the Notices list of each listed
 * EventItem, and Stop removes it. Each notification raises RuleInvoke with an EventSender that
 * carries the event's source, module, name and payload through to the program's parameter check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Repository;
using ZALVIRIO.SCADA.Event;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.Program.ScriptsRule
{
    public class EventScriptRule : BaseScriptRule
    {
        public override ScriptConditionMode ScriptMode => ScriptConditionMode.Event;

        /// <summary>
        /// This tag matches the case in ScriptRuleJsonConverter, so a saved rule is loaded back as
        /// this class.
        /// </summary>
        public override string ClassType { get; set; } = "EventScript";

        private List<string> _events;
        /// <summary>
        /// Lazily created, so an empty rule has an empty list instead of null.
        /// </summary>
        public List<string> Events { get => _events ?? (_events = new List<string>()); set => _events = value; }

        /// <summary>
        /// The project's event items named in Events. Names that are missing or not event items
        /// are skipped.
        /// </summary>
        private IEnumerable<EventItem> GetEventItems()
        {
            var tempProject = ServerHostManager.GetServerHost().Project;

            foreach (var item in Events)
            {
                // Each entry is used as a key in the project's object table.
                if (tempProject.Objects.ContainsKey(item))
                {
                    EventItem eventItem = tempProject.Objects[item] as EventItem;
                    if (eventItem != null)
                    {
                        yield return eventItem;
                    }
                }
            }
        }

        /// <summary>
        /// The Contains check prevents double subscription across restarts.
        /// </summary>
        public override void Start()
        {
            foreach (var eventItem in GetEventItems())
            {
                if (!eventItem.Notices.Contains(EventHandle))
                {
                    eventItem.Notices.Add(EventHandle);
                }
            }
        }

        public override void Stop()
        {
            foreach (var eventItem in GetEventItems())
            {
                // Undoes Start for every event item that can currently be resolved.
                eventItem.Notices.Remove(EventHandle);
            }
        }

        public void EventHandle(EventItem item,IEventData eventData)
        {
            // Accepts only events whose FullName is listed. Because GetEventItems also uses the
            // same strings as object keys, an entry works only if it is both the object key and
            // the event's FullName.
            if (Events.Contains(item.FullName))
            {

                // Trace log that includes the whole payload serialised to JSON.
                Logger.Trace("#Program "+ FullName +" rec event " + item.FullName+ " data:"+ JsonHelper.JsonSerialize(eventData));
                Invoke(new EventSender(item, eventData));
            }
        }
    }

    /// <summary>
    /// A snapshot of the event item's identifying fields plus its payload, taken when the event
    /// fires. ProgramItem later turns EventData into the string for the check script.
    /// </summary>
    public class EventSender
    {

        public string EventSource { get; set; }

        public string EventName { get; set; }
        public string ModuleName { get; set; }
        public IEventData EventData { get; set; }

        public EventSender(EventItem eventItem , IEventData eventData)
        {
            EventSource = eventItem.EventSource;
            ModuleName = eventItem.ModuleName;
            EventName = eventItem.EventName;
            EventData = eventData;
        }
    }
}
