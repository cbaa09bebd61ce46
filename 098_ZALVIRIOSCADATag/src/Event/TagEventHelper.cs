/*
 * Builds descriptors for the Tag module's value-change and operation-value-change events and
 * registers both with the event server of the current server host's project. RegisterEvent needs a
 * server host whose Project and EventManager are set, or the chained calls throw.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.EventBus;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Tag.Event
{
    public class TagEventHelper
    {
        public const string ModuleName = "Tag";
        public const string ValueChangedEvent = "ValueChanged";
        public const string OperationValueChangedEvent = "OperationValueChanged";

        /// <summary>
        /// 注册Event
        /// </summary>
        public static void RegisterEvent()
        {
            EventInfo valueChanged = new EventInfo
            {
                ModuleName = ModuleName,
                EventName = ValueChangedEvent,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<Type>() { typeof(TagGroup), typeof(ITag) }
            };
            // This descriptor differs from the first only in EventName. Module name, the "Common"
            // filters and the source types TagGroup and ITag are the same.
            EventInfo operationValueChanged = new EventInfo
            {
                ModuleName = ModuleName,
                EventName = OperationValueChangedEvent,
                FilterType = "Common",
                FilterDevType = "Common",
                SourceType = new List<Type>() { typeof(TagGroup), typeof(ITag) }
            };
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(valueChanged);
            ServerHostManager.GetServerHost().Project.EventManager.EventServer.Register(operationValueChanged);
        }
    }
}
