using System;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Common.Repository;

namespace ZALVIRIO.SCADA.Alarm.Rules.RuleItems
{
    /// <summary>
    /// Chooses the concrete rule item from its "ClassType" string (the ClassType default of each
    /// item), like RuleJsonConverter does for the rules.
    /// </summary>
    public class RuleItemJsonConverter : BaseJsonConverter<IAlarmRuleItem>
    {
        public override IAlarmRuleItem CreateObject(JObject jObject, Type objectType)
        {
            var token = jObject.GetValue("ClassType", StringComparison.OrdinalIgnoreCase)?.ToString();
            switch (token)
            {
                case nameof(AnalogCalculatorRuleItem):
                    return new AnalogCalculatorRuleItem();
                case nameof(DeviationRuleItem):
                    return new DeviationRuleItem();
                case nameof(RateOfChangeLowRuleItem):
                    return new RateOfChangeLowRuleItem();
                case nameof(DigitalCalculatorRuleItem):
                    return new DigitalCalculatorRuleItem();
                case nameof(DigitagChangedRuleItem):
                    return new DigitagChangedRuleItem();
                case nameof(StringCalculatorRuleItem):
                    return new StringCalculatorRuleItem();
                case nameof(StringChangedRuleItem):
                    return new StringChangedRuleItem();
                default:
                    return base.CreateObject(jObject, objectType);
            }
        }
    }
}
