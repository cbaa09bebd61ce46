/*
 * A condition without an expression: ConditionType defaults to None, and both inherited gate
 * methods return true.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Alarm.Conditions
{
    public class AlarmNoneConditionConfig : BaseAlarmConditionConfig
    {
        [ScriptAttribute("报警触发条件类型", VisibleLevel = VisibleLevel.Advanced)]
        public override ConditionType ConditionType { get; set; }
    }
}
