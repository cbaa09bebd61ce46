/*
 * Handles an Int16 tag with no decimal places. IsValidValue clamps into MinValue..MaxValue and
 * applies an integer deadband against the current Value. CalcTagValue (engineering to tag) and
 * CalcEngineerValue (tag to engineering) are inverse conversions chosen by ConverterMode. Both are
 * skipped, copying the input, when ConvertType is non-default. Results come from truncating
 * integer division and casts. The BCD8421 mode rewrites digits between hexadecimal and decimal
 * text.
 */
using System;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class Int16IOTag : RealIOTag<Int16>
    {
        /// <summary>
        /// Integer tags have no fraction, so the getter always reports 0 whatever is passed on to
        /// base.Digits.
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


        public override bool IsValidValue(Int16 value, out Int16 actualValue)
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
            // Int16 operands are promoted to int before subtracting, so the difference cannot
            // wrap: Value -30000 and a new 30000 differ by 60000.
            return (Math.Abs(actualValue - Value) >= this.Deadband);
        }

        public override bool CalcTagValue(Int16 engineerValue, out Int16 tagValue)
        {
            // The current Value is the result on every false return below.
            tagValue = Value;
            // A non-default ConvertType bypasses ConverterMode and copies the engineering value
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
                case IoDataConverterMode.Linear:
                    // Integer division truncates: tag 0..1000 over engineering 0..3 turns 1 into
                    // 1000*1/3 = 333. Equal engineering bounds make the divisor zero, and integer
                    // division by zero throws DivideByZeroException.
                    tagValue = (Int16)((long)(MaxValue - MinValue) * (engineerValue - MinEngineerValue) / (MaxEngineerValue - MinEngineerValue) + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Math.Sqrt works in double and the cast drops the fraction, so 10 becomes 3.
                    tagValue = (Int16)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; a value with no entry fails.
                    Int16? itemValue = this.GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (Int16)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    string tmp = engineerValue.ToString("X");//转换成十六进制字符串
                    // Any non-digit hex character (A-F) means the value is not BCD; negative
                    // values format as FFFF-style text and fail the same way.
                    if (Regex.IsMatch(tmp, @"\D{1,}"))
                    {
                        return false;
                    }
                    // The hex digits are then read as decimal: 37 (0x25) gives "25" and becomes
                    // 25. An all-digit hex form of a non-negative Int16 is at most "7999", so it
                    // always fits.
                    tagValue = Convert.ToInt16(tmp);
                    break;
                case IoDataConverterMode.Expression:
                    Int16 exprValue;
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

        public override bool CalcEngineerValue(Int16 tagValue, out Int16 engineerValue)
        {
            // The current EngineerValue, through Cast, is the fallback result; its success flag is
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
                    // Inverse map, also truncating: with the ranges above, tag 333 gives
                    // 3*333/1000 = 0, so a round trip can lose precision.
                    engineerValue = (Int16)((long)(MaxEngineerValue - MinEngineerValue) * (tagValue - MinValue) / (MaxValue - MinValue) + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Squared in int, which can hold any Int16 squared; 200 squares to 40000,
                    // above Int16.MaxValue (32767), and Cast then decides.
                    var tmpValue = (int)tagValue * (int)tagValue;
                    if (Cast(tmpValue, out Int16 outValue))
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
                    Int16? value = GetValueTableKey(tagValue);
                    if (value == null)
                    {
                        return false;
                    }
                    engineerValue = (Int16)value;
                    break;
                case IoDataConverterMode.BCD8421:
                    // Negative tag values have no BCD form here and fail.
                    if (tagValue < 0) return false;
                    string tmp = tagValue.ToString();
                    // The decimal digits are read as hex, undoing the forward step: 25 becomes
                    // 0x25 = 37.
                    engineerValue = (Int16)Convert.ToUInt64(tmp, 16);
                    break;
                case IoDataConverterMode.Expression:
                    Int16 exprValue;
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
        /// Must match the "Int16IOTag" case in IOTagJsonConverter.CreateObject.
        /// </summary>
        public override string ClassType { get; set; } = "Int16IOTag";
    }
}
