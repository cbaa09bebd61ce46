/*
 * Describes an event by module, event name and source. Equality is defined on those three fields,
 * so EventBus can match registrations and key SessionMaps by value.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.EventBus
{
    public class EventInfo : IEventInfo
    {
        public string ModuleName { get; set; }
        public string DisplayModuleName { get; set ; }
        public string EventName { get; set; }
        /// <summary>
        /// Defaults to an empty string rather than null, so equality compares empty strings.
        /// </summary>
        public string EventSource { get; set; } = "";

        public string FilterType { get; set; }
        public string FilterDevType { get; set; }

        public List<Type> SourceType { get; set; }
        /// <summary>
        /// Only an EventInfo, including an EventClientInfo, can be equal. Static object.Equals
        /// handles a null string on either side.
        /// </summary>
        public override bool Equals(object obj)
        {
            var info = obj as EventInfo;
            if (info == null)
            {
                return false;
            }


            return Equals(info.ModuleName, this.ModuleName)
                   && Equals(info.EventName, this.EventName)
                   && Equals(info.EventSource, this.EventSource);
        }

        /// <summary>
        /// Hashes module and event name only. Equal objects still hash alike, because both fields
        /// are among those Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -2036983958;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.ModuleName);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.EventName);
            return hashCode;
        }
    }
}
