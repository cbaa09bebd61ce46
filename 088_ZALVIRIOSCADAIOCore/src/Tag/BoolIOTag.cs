/*
 * Boolean IO tag that converts between a device-side tag value and an engineering value, both
 * bool. Each direction copies its input unchanged unless ConvertType is TagValueConvertToLinkTag.
 * In that case ConverterMode chooses between a plain copy and a script expression:
 * EngineerToIOTagExpression toward the tag value, IOTagToEngineerExpression toward the engineering
 * value. A false return means the expression failed or, in the engineering direction only, the
 * mode is unsupported.
 */
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// BOOL类型IO测点
    /// </summary>
    public class BoolIOTag : IOTag<bool>
    {
        public override string ClassType { get; set; } = "BoolIOTag";

        public override bool CalcTagValue(bool engineerValue, out bool tagValue)
        {
            // Seeded with the current Value, so a failed expression leaves the caller holding the
            // existing tag value.
            tagValue = Value;
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                tagValue = engineerValue;
                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    tagValue = engineerValue;
                    break;
                case IoDataConverterMode.Expression:
                    {
                        bool v;
                        if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                            v = engineerValue;
                        else if (!ExecuteExpression(EngineerToIOTagExpression, out v)) return false;
                        tagValue = v;
                    }
                    break;
                // Numeric-only modes such as Linear fall back to a plain copy here, whereas
                // CalcEngineerValue rejects them.
                default:
                    tagValue = engineerValue;
                    break;
            }

            return true;
        }

        public override bool CalcEngineerValue(bool tagValue, out bool engineerValue)
        {
            Cast(EngineerValue, out engineerValue);
            if (ConvertType != IoDataConvertType.TagValueConvertToLinkTag)
            {
                engineerValue = tagValue;
                return true;
            }

            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    engineerValue = tagValue;
                    break;
                case IoDataConverterMode.Expression:
                    {
                        bool v;
                        if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                            v = tagValue;
                        else if (!ExecuteExpression(IOTagToEngineerExpression, out v)) return false;
                        engineerValue = v;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
}
