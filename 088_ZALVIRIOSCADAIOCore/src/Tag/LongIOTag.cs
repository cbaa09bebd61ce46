/*
 * Handles an Int64 tag whose range starts as the whole Int64 span. IsValidValue clamps into
 * MinValue..MaxValue and applies the deadband. CalcTagValue (engineering to tag) and
 * CalcEngineerValue (tag to engineering) are inverse conversions chosen by ConverterMode, bypassed
 * by any non-default ConvertType. Because the default span is as wide as the type, the linear and
 * square steps compute in Int128 and narrow only at the end. The out parameter keeps the current
 * value on every false return.
 */
using System;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class LongIOTag : RealIOTag<Int64>
    {
        /// <summary>
        /// Must match the "LongIOTag" case in IOTagJsonConverter.CreateObject.
        /// </summary>
        public override string ClassType { get; set; } = "LongIOTag";

        // 默认最大值为Int64类型的最大值和最小值
        public LongIOTag()
        {
            // These bounds also decide clamping in IsValidValue and the span used by the Linear
            // mode.
            MaxValue = Int64.MaxValue;
            MinValue = Int64.MinValue;
        }

        /// <summary>
        /// Integer tag: the getter always reports 0, while a set still reaches base.Digits.
        /// </summary>
        public override byte Digits
        {
            get
            {
                return 0;
            }
            set
            {
                base.Digits = value;
            }
        }


        public override bool IsValidValue(Int64 value, out Int64 actualValue)
        {
            if (value > MaxValue)
            {
                actualValue = MaxValue;
            }
            else if (value < MinValue)
            {
                actualValue = MinValue;
            }
            else
            {
                actualValue = value;
            }
            // True when the clamped value moved at least Deadband from the current Value.
            return (Math.Abs(actualValue - Value) >= this.Deadband);
        }

        public override bool CalcTagValue(Int64 engineerValue, out Int64 tagValue)
        {
            // The current Value is the result on every false return below.
            tagValue = Value;
            // A non-default ConvertType skips ConverterMode and copies the engineering value
            // through.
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
                // E.g. tag 0..1000 over engineering 0..3 maps 2 to 1000*2/3 = 666; the Int128
                // quotient is narrowed to Int64 at the end.
                case IoDataConverterMode.Linear:
                    // Worked in Int128, so the default full range does not overflow.
                    tagValue = (Int64)(((Int128)MaxValue - MinValue) * ((Int128)engineerValue - MinEngineerValue) / ((Int128)MaxEngineerValue - MinEngineerValue) + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Math.Sqrt takes a double, and values above 2^53 are rounded on that
                    // conversion before the root is taken; the cast truncates.
                    tagValue = (Int64)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; a value with no entry fails.
                    Int64? itemValue = GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (Int64)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    string tmp = engineerValue.ToString("X");//转换成十六进制字符串
                    // A hex letter (A-F) means the value is not BCD; negative values format with
                    // leading Fs and fail.
                    if (Regex.IsMatch(tmp, @"\D{1,}"))
                    {
                        return false;
                    }
                    // Reads the hex digits as decimal: 0x25 (37) becomes 25. Sixteen decimal
                    // digits at most always fit in Int64.
                    tagValue = Convert.ToInt64(tmp);
                    break;
                case IoDataConverterMode.Expression:
                    Int64 exprValue;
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

        public override bool CalcEngineerValue(Int64 tagValue, out Int64 engineerValue)
        {
            // The current EngineerValue, through Cast, is the fallback; its success flag is
            // ignored.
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
                    // Inverse map, also truncating: with the ranges above, tag 666 gives
                    // 3*666/1000 = 1.
                    engineerValue = (Int64)(((Int128)MaxEngineerValue - MinEngineerValue) * ((Int128)tagValue - MinValue) / ((Int128)MaxValue - MinValue) + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Squared in Int128; a square beyond the Int64 range fails.
                    Int128 square = (Int128)tagValue * tagValue;
                    // The square is never negative, so only the upper bound needs checking:
                    // 3,037,000,500 squared exceeds Int64.MaxValue and fails.
                    if (square > Int64.MaxValue)
                    {
                        return false;
                    }
                    Int64 tmpValue = (Int64)square;
                    // Cast gets the final say even after the range check passes.
                    if (Cast(tmpValue, out Int64 outValue))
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
                    Int64? value = GetValueTableKey(tagValue);
                    if (value == null)
                    {
                        return false;
                    }
                    engineerValue = (Int64)value;
                    break;
                case IoDataConverterMode.BCD8421:
                    // Negative tag values have no BCD form here.
                    if (tagValue < 0) return false;
                    string tmp = tagValue.ToString();
                    // Decimal digits are read as hex, undoing the forward step: 25 becomes 0x25 =
                    // 37.
                    engineerValue = (Int64)Convert.ToUInt64(tmp, 16);
                    break;
                case IoDataConverterMode.Expression:
                    Int64 exprValue;
                    // An empty expression passes the value through; a failed evaluation fails the
                    // conversion.
                    if (String.IsNullOrEmpty(IOTagToEngineerExpression))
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
    }
}
