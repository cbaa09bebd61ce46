/*
 * Common base of the alarm condition configs. It is named ConditionConfig by default and read from
 * JSON through ConditionJsonConverter. Its gate methods return true, and Start and Stop only flip
 * IsStarted, so a subclass that overrides nothing reports every check as allowed. Subclasses
 * override these members to hold state and bind to an alarm item.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Reference;

namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    [JsonConverter(typeof(ConditionJsonConverter))]
    [Reference]
    public abstract class BaseAlarmConditionConfig : BaseObject
    {
        [JsonIgnore]
        public const string DefaultName = "ConditionConfig";

        /// <summary>
        /// Written even when it equals the default None, because the converter picks the subclass
        /// from this field.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public virtual ConditionType ConditionType { get; set; }

        [JsonIgnore]
        internal bool IsStarted { get; set; }

        public BaseAlarmConditionConfig()
        {
            Name = DefaultName;
        }

        internal virtual bool IsConcludeAlarmExpression()
        {
            return true;
        }

        internal virtual bool IsConcludeStartExpression()
        {
            return true;
        }

        internal virtual void Start()
        {
            IsStarted = true;
        }

        internal virtual void Stop()
        {
            IsStarted = false;
        }

        /// <summary>
        /// 将Alarm item与报警配置项绑定
        /// </summary>
        /// <param name="item"></param>
        internal virtual void RegisterAlarmItem(AlarmItem item)
        {

        }
    }
}
