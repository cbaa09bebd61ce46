/*
 * Chooses the concrete rule class during JSON deserialisation from the "ClassType" property, which
 * each rule class sets to its own name. Unknown names fall back to BaseJsonConverter's
 * CreateObject.
 */
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Alarm.Interface;
using ZALVIRIO.SCADA.Alarm.Rules.RuleItems;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Repository;
using System;
using ZALVIRIO.SCADA.Common.Object;

namespace ZALVIRIO.SCADA.Alarm.Rules
{
    public class RuleJsonConverter : BaseJsonConverter<IAlarmRule>
    {

        public override IAlarmRule CreateObject(JObject jObject, Type objectType)
        {
            var value = jObject.GetValue("ClassType");
            var token = value.ToString();
            // Each case string must equal the ClassType default of the matching rule class, so
            // that a saved rule is read back as the same type.
            switch (token)
            {
                case "AnalogLimitRule":
                    return new AnalogLimitRule();
                case "AnalogConditionRule":
                    return new AnalogConditionRule();
                case "AnalogDeviationRule":
                    return new AnalogDeviationRule();
                case "AnalogRateRule":
                    return new AnalogRateRule();
                case "DigitalPresetRule":
                    return new DigitalPresetRule();
                case "StringPresetRule":
                    return new StringPresetRule();
                case "StringChangedRule":
                    return new StringChangedRule();
                default:
                    return base.CreateObject(jObject, objectType);

            }

        }
    }
}
