/*
 * Validates incoming float values and converts between the raw tag value and the engineering
 * value. IsValidValue rejects NaN, clamps to MinValue..MaxValue, rounds to Digits places and
 * checks the change against the deadband. CalcTagValue goes from engineering to tag and
 * CalcEngineerValue goes back, each by the ConverterMode in effect. A non-default ConvertType
 * makes both of them copy the input unchanged. On a false return the out parameter keeps the tag's
 * current value.
 */
using ZALVIRIO.SCADA.Common.Script;
using System;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class FloatIOTag : RealIOTag<Single>
    {
        /// <summary>
        /// Floor for the change threshold when Deadband is zero or tiny.
        /// </summary>
        private const float EqualAccuracy = 0.0000000000000001f;

        /// <summary>
        /// Default of three decimal places, used by the rounding in IsValidValue.
        /// </summary>
        private byte _digits = 3;

        [ScriptAttribute("小数位", VisibleLevel = VisibleLevel.Normal)]
        public override byte Digits
        {
            get
            {
                return _digits;
            }
            set
            {
                // Values above 15 are ignored, keeping Digits within the 0..15 range that
                // Math.Round accepts.
                if (value <= 15)
                {
                    _digits = value;
                }
            }
        }


        public override bool IsValidValue(Single value, out Single actualValue)
        {
            // Assigned before the NaN check so an early false return still sets the out parameter,
            // to the raw input.
            actualValue = value;
            if (Single.IsNaN(value))
            {
                return false;
            }
            if (value.CompareTo(MaxValue) > 0)
            {
                value = MaxValue;
            }
            else if (value.CompareTo(MinValue) < 0)
            {
                value = MinValue;
            }
            // Math.Round works on double: the float is widened, rounded with banker's rounding
            // (0.125 at two places gives 0.12), then narrowed back to the nearest float.
            actualValue = (Single)Math.Round(value, Digits, MidpointRounding.ToEven);
            // EqualAccuracy is far below float resolution (about 1.2e-7 near 1.0), so with a zero
            // Deadband practically any distinct value of ordinary size counts as a change.
            return (Math.Abs(actualValue - Value) >= (this.Deadband > EqualAccuracy ? this.Deadband : EqualAccuracy));
        }

        public override bool CalcTagValue(Single engineerValue, out Single tagValue)
        {
            // The current Value is what the caller gets on every false return.
            tagValue = (Single)Value;
            // A non-default ConvertType bypasses ConverterMode and passes the engineering value
            // straight through.
            if (ConvertType != default(IoDataConvertType))
            {
                tagValue = engineerValue;
                return true;
            }
            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    tagValue = engineerValue;
                    break;
                case IoDataConverterMode.Linear:
                    // Computed in float: engineering 0..10 onto tag 0..1 maps 2.5 to 1*2.5/10+0 =
                    // 0.25.
                    tagValue = (Single)((MaxValue - MinValue) * (engineerValue - MinEngineerValue) / (MaxEngineerValue - MinEngineerValue) + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Math.Sqrt returns a double that is narrowed back to float; a negative input
                    // gives NaN.
                    tagValue = (Single)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; no entry means the conversion fails.
                    Single? itemValue = this.GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (Single)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    // BCD is not defined for float tags and always fails.
                    return false;
                case IoDataConverterMode.Expression:
                    Single exprValue;
                    // An empty expression passes the value through unchanged; a failed evaluation
                    // fails the conversion.
                    if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                    {
                        exprValue = engineerValue;
                    }
                    else
                    {
                        if (!ExecuteExpression(EngineerToIOTagExpression, out exprValue))
                        {
                            return false;
                        }
                    }
                    tagValue = exprValue;
                    break;
                default:
                    return false;
            }
            return true;
        }

        public override bool CalcEngineerValue(Single tagValue, out Single engineerValue)
        {
            // The current EngineerValue, via Cast, is the fallback result; whether Cast succeeds
            // is ignored here.
            Cast(EngineerValue, out engineerValue);
            if (ConvertType != default(IoDataConvertType))
            {
                engineerValue = tagValue;
                return true;
            }
            switch (ConverterMode)
            {
                case IoDataConverterMode.None:
                    engineerValue = tagValue;
                    break;
                case IoDataConverterMode.Linear:
                    // Inverse of the forward map: with the same ranges, tag 0.25 becomes
                    // 10*0.25/1+0 = 2.5.
                    engineerValue = (Single)((MaxEngineerValue - MinEngineerValue) * (tagValue - MinValue) / (MaxValue - MinValue) + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Reverse of the forward square root; Cast decides whether the square is
                    // usable.
                    Single tmpValue = tagValue * tagValue;
                    if (Cast(tmpValue, out Single outValue))
                    {
                        engineerValue = outValue;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case IoDataConverterMode.ValueTable:
                    // Reverse table lookup through GetValueTableKey; null fails.
                    Single? value = GetValueTableKey(tagValue);
                    if (value == null)
                    {
                        return false;
                    }
                    engineerValue = (Single)value;
                    break;
                case IoDataConverterMode.BCD8421:
                    return false;
                case IoDataConverterMode.Expression:
                    Single exprValue;
                    // Same identity fallback, using the tag-to-engineering expression.
                    if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                    {
                        exprValue = tagValue;
                    }
                    else
                    {
                        if (!ExecuteExpression(IOTagToEngineerExpression, out exprValue))
                        {
                            return false;
                        }
                    }
                    engineerValue = exprValue;
                    break;
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Must match the "FloatIOTag" case in IOTagJsonConverter.CreateObject.
        /// </summary>
        public override string ClassType { get; set; } = "FloatIOTag";

    }
}
