/*
 * Validates incoming double values and converts between the raw tag value and the engineering
 * value. IsValidValue rejects NaN, clamps to MinValue..MaxValue, rounds to Digits places and
 * reports whether the change reaches the deadband. CalcTagValue (engineering to tag) and
 * CalcEngineerValue (tag to engineering) are mirror conversions chosen by ConverterMode. Both skip
 * that choice and copy the input straight through whenever ConvertType is not its default. A
 * conversion that cannot be done returns false and leaves the current value in the out parameter.
 */
using ZALVIRIO.SCADA.Common.Script;
using System;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class DoubleIOTag : RealIOTag<Double>
    {
        /// <summary>
        /// Floor for the change threshold, so with a Deadband of zero an identical value still
        /// counts as no change.
        /// </summary>
        private const double EqualAccuracy = 0.0000000000000001;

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
                // Values above 15 are ignored, which keeps Digits inside the 0..15 range that
                // Math.Round accepts.
                if (value <= 15)
                {
                    _digits = value;
                }
            }
        }


        public override bool IsValidValue(Double value, out Double actualValue)
        {
            // Set before the NaN check so the out parameter holds the raw input when false is
            // returned early.
            actualValue = value;
            if (Double.IsNaN(value))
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
            // Banker's rounding: with Digits 2, 0.125 becomes 0.12, not 0.13.
            actualValue = Math.Round((Double)value, Digits, MidpointRounding.ToEven);
            // True only when the rounded value differs from the current Value by at least
            // Deadband, or by at least 1e-16 when Deadband is smaller.
            return (Math.Abs(actualValue - Value) >= (this.Deadband > EqualAccuracy ? this.Deadband : EqualAccuracy));
        }

        public override bool CalcTagValue(Double engineerValue, out Double tagValue)
        {
            // The current Value is the result on every false return below.
            tagValue = (Double)Value;
            // A non-default ConvertType bypasses ConverterMode and passes the engineering value
            // through unchanged.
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
                    // Maps MinEngineerValue..MaxEngineerValue onto MinValue..MaxValue; e.g.
                    // engineering 4..20 onto tag 0..100 turns 12 into 100*8/16+0 = 50. Equal
                    // engineering bounds divide by zero, which in double arithmetic yields
                    // infinity or NaN rather than an exception.
                    tagValue = (Double)((MaxValue - MinValue) * (engineerValue - MinEngineerValue) / (MaxEngineerValue - MinEngineerValue) + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Reverse of the squaring in CalcEngineerValue; a negative input gives NaN.
                    tagValue = (Double)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; a value with no entry fails the conversion.
                    Double? itemValue = this.GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (Double)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    // BCD has no meaning for a floating-point tag, so this mode always fails.
                    return false;
                case IoDataConverterMode.Expression:
                    Double exprValue;
                    // An empty expression acts as identity; otherwise a failed evaluation fails
                    // the conversion.
                    if (String.IsNullOrEmpty(EngineerToIOTagExpression))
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
        public override bool CalcEngineerValue(Double tagValue, out Double engineerValue)
        {
            // The current EngineerValue, passed through Cast, is the fallback result; Cast's
            // success flag is not checked here.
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
                    // Inverse of the linear map in CalcTagValue: with the same ranges, tag 50
                    // becomes 16*50/100+4 = 12.
                    engineerValue = (Double)((MaxEngineerValue - MinEngineerValue) * (tagValue - MinValue) / (MaxValue - MinValue) + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Squares the tag value and lets Cast decide whether the result can be used.
                    Double tmpValue = tagValue * tagValue;
                    if (Cast(tmpValue, out Double outValue))
                    {
                        engineerValue = outValue;
                    }
                    else
                    {
                        return false;
                    }
                    break;
                case IoDataConverterMode.ValueTable:
                    // Reverse lookup through GetValueTableKey; a null result fails the conversion.
                    Double? value = GetValueTableKey(tagValue);
                    if (value == null)
                    {
                        return false;
                    }
                    engineerValue = (Double)value;
                    break;
                case IoDataConverterMode.BCD8421:
                    return false;
                case IoDataConverterMode.Expression:
                    Double exprValue;
                    // Same identity fallback as CalcTagValue, using the tag-to-engineering
                    // expression.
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
        /// Must match the "DoubleIOTag" case in IOTagJsonConverter.CreateObject, which picks this
        /// class by that string when deserializing.
        /// </summary>
        public override string ClassType { get; set; } = "DoubleIOTag";
        
    }
}
