/*
 * Contract for an alarm point. It names its tag by TagPath, holds the runtime ITag (which is not
 * serialized), carries a TemplateLink string, and evaluates value changes through Check.
 */
using Newtonsoft.Json;
using System;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Alarm.Conditions;

namespace ZALVIRIO.SCADA.Alarm.Interface
{
    public interface IAlarm : IObjCollection
    {
        string TagPath { get; set; }

        [JsonIgnore]
        ITag Tag { get; set; }

        string TemplateLink { get; set; }

        [Obsolete]
        ObjectCollection<IAlarm, IAlarmRule> AlarmRules { get; set; }

        void Check(ValueChangedMsg msg);
    }
}
