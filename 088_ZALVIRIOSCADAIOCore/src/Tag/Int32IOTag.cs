/*
 * Handles an Int32 tag without decimals: Digits reads 0, and IsValidValue clamps into
 * MinValue..MaxValue and tests the change against Deadband. CalcTagValue and CalcEngineerValue
 * convert between engineering and tag values by ConverterMode. They are linear, square root, value
 * table, BCD or expression, and they are bypassed by any non-default ConvertType. Linear and
 * square steps widen to 64 bits before multiplying, and every failure path returns false with the
 * out parameter left at the current value.
 */
using System;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class Int32IOTag : RealIOTag<Int32>
    {
        /// <summary>
        /// The getter always reports 0 for this integer tag; a set still reaches base.Digits.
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


        public override bool IsValidValue(Int32 value, out Int32 actualValue)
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
            // True when the clamped value moved at least Deadband away from the current Value in
            // either direction.
            return (Math.Abs(actualValue - Value) >= this.Deadband);
        }

        public override bool CalcTagValue(Int32 engineerValue, out Int32 tagValue)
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
                // E.g. tag 0..1,000,000 over engineering 0..7 maps 3 to 1,000,000*3/7 = 428,571,
                // truncated.
                case IoDataConverterMode.Linear:
                    // Linear scaling with integer division; the spans are multiplied in 64 bits.
                    tagValue = (Int32)(((long)MaxValue - MinValue) * ((long)engineerValue - MinEngineerValue) / ((long)MaxEngineerValue - MinEngineerValue) + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Math.Sqrt works in double and the cast truncates: 99 becomes 9.
                    tagValue = (Int32)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; a value with no entry fails.
                    Int32? itemValue = this.GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (Int32)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    string tmp = engineerValue.ToString("X");//转换成十六进制字符串
                    // A hex letter (A-F) means the value is not BCD; negative values format as
                    // FFFFFFxx and fail the same way.
                    if (Regex.IsMatch(tmp, @"\D{1,}"))
                    {
                        return false;
                    }
                    // Reads the hex digits as decimal, e.g. 0x1234 (4660) becomes 1234. At most
                    // eight digits reach here, and 99,999,999 fits in Int32.
                    tagValue = Convert.ToInt32(tmp);
                    break;
                case IoDataConverterMode.Expression:
                    Int32 exprValue;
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

        public override bool CalcEngineerValue(Int32 tagValue, out Int32 engineerValue)
        {
            // The current EngineerValue, via Cast, is the fallback; the success flag is ignored.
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
                    // Inverse map: with the ranges above, tag 428,571 gives 7*428,571/1,000,000 =
                    // 2, so truncation can lose a step on a round trip.
                    engineerValue = (Int32)(((long)MaxEngineerValue - MinEngineerValue) * ((long)tagValue - MinValue) / ((long)MaxValue - MinValue) + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Squared in 64 bits; Cast rejects a square beyond the Int32 range.
                    long square = (long)tagValue * tagValue;
                    // E.g. 50,000 squares to 2,500,000,000, beyond Int32.MaxValue, and the
                    // conversion returns false.
                    if (Cast(square, out Int32 outValue))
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
                    Int32? value = GetValueTableKey(tagValue);
                    if (value == null)
                    {
                        return false;
                    }
                    engineerValue = (Int32)value;
                    break;
                case IoDataConverterMode.BCD8421:
                    // Negative tag values have no BCD form here.
                    if (tagValue < 0) return false;
                    string tmp = tagValue.ToString();
                    // Decimal digits are read back as hex, undoing the forward step: 1234 becomes
                    // 0x1234 = 4660.
                    engineerValue = (Int32)Convert.ToUInt64(tmp, 16);
                    break;
                case IoDataConverterMode.Expression:
                    Int32 exprValue;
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
        /// Must match the "Int32IOTag" case in IOTagJsonConverter.CreateObject.
        /// </summary>
        public override string ClassType { get; set; } = "Int32IOTag";
    }
}
