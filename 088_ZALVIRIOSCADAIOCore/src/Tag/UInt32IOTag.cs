/*
 * Handles a UInt32 tag with no decimals: Digits reads 0, and IsValidValue clamps into
 * MinValue..MaxValue and tests the change against Deadband. CalcTagValue (engineering to tag) and
 * CalcEngineerValue (tag to engineering) are inverse conversions chosen by ConverterMode, bypassed
 * by any non-default ConvertType. Unsigned arithmetic cannot go negative, so the deadband distance
 * is taken by ordering the operands, and linear scaling runs in decimal with an explicit range
 * check. Every false return leaves the out parameter at the current value.
 */
using System;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class UInt32IOTag : RealIOTag<UInt32>
    {
        public override byte Digits
        {
            get
            {
                // Integer tag: the getter always reports 0, while a set still reaches base.Digits.
                return 0;
            }
            set
            {
                base.Digits = value;
            }
        }


        public override bool IsValidValue(UInt32 value, out UInt32 actualValue)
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
            // Subtracts the smaller from the larger so the unsigned difference never wraps: Value
            // 10 and new 7 give 3.
            return ((actualValue > Value ? actualValue - Value : Value - actualValue) >= this.Deadband);
        }

        public override bool CalcTagValue(UInt32 engineerValue, out UInt32 tagValue)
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
                // E.g. tag 0..4,000,000,000 over engineering 0..10 maps 3 to 1,200,000,000. An
                // engineering value below MinEngineerValue gives a negative decimal, which the
                // range check rejects.
                case IoDataConverterMode.Linear:
                    // Worked in decimal so it cannot wrap; a result outside UInt32 fails.
                    decimal linearValue = Decimal.Truncate(((decimal)MaxValue - MinValue) * ((decimal)engineerValue - MinEngineerValue) / ((decimal)MaxEngineerValue - MinEngineerValue)) + MinValue;
                    if (linearValue < UInt32.MinValue || linearValue > UInt32.MaxValue)
                    {
                        return false;
                    }
                    tagValue = (UInt32)linearValue;
                    break;
                case IoDataConverterMode.Sqrt:
                    // Math.Sqrt works in double and the cast truncates: 1000 becomes 31.
                    tagValue = (UInt32)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; a value with no entry fails.
                    UInt32? itemValue = this.GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (UInt32)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    string tmp = engineerValue.ToString("X");//转换成十六进制字符串
                    // A hex letter (A-F) means the value is not BCD and the conversion fails.
                    if (Regex.IsMatch(tmp, @"\D{1,}"))
                    {
                        return false;
                    }
                    // Reads the hex digits as decimal: 0x1234 (4660) becomes 1234. Eight digits at
                    // most, so 99,999,999 is the largest result.
                    tagValue = Convert.ToUInt32(tmp);
                    break;
                case IoDataConverterMode.Expression:
                    UInt32 exprValue;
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
        public override bool CalcEngineerValue(UInt32 tagValue, out UInt32 engineerValue)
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
                    // Inverse of the forward map: with the ranges above, tag 1,200,000,000 gives
                    // 10*1,200,000,000/4,000,000,000 = 3.
                    decimal linearEngineerValue = Decimal.Truncate(((decimal)MaxEngineerValue - MinEngineerValue) * ((decimal)tagValue - MinValue) / ((decimal)MaxValue - MinValue)) + MinEngineerValue;
                    if (linearEngineerValue < UInt32.MinValue || linearEngineerValue > UInt32.MaxValue)
                    {
                        return false;
                    }
                    engineerValue = (UInt32)linearEngineerValue;
                    break;
                case IoDataConverterMode.Sqrt:
                    // Squared in UInt64; Cast rejects a square that no longer fits in UInt32.
                    UInt64 tmpValue = (UInt64)tagValue * tagValue;
                    // E.g. 70,000 squares to 4,900,000,000, which no longer fits in UInt32, so the
                    // conversion returns false.
                    if (Cast(tmpValue, out UInt32 outValue))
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
                    UInt32? value = GetValueTableKey(tagValue);
                    if (value == null)
                    {
                        return false;
                    }
                    engineerValue = (UInt32)value;
                    break;
                case IoDataConverterMode.BCD8421:
                    // No sign check is needed for an unsigned value.
                    string tmp = tagValue.ToString();
                    // Decimal digits are read as hex and narrowed to UInt32, undoing the forward
                    // step: 1234 becomes 0x1234 = 4660.
                    engineerValue = (UInt32)Convert.ToUInt64(tmp, 16);
                    break;
                case IoDataConverterMode.Expression:
                    UInt32 exprValue;
                    // An empty expression passes the value through; a failed evaluation fails the
                    // conversion.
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
        /// Must match the "UInt32IOTag" case in IOTagJsonConverter.CreateObject.
        /// </summary>
        public override string ClassType { get; set; } = "UInt32IOTag";
    }
}
