/*
 * Handles a UInt64 tag without decimals. IsValidValue clamps into MinValue..MaxValue and checks
 * the change against Deadband. CalcTagValue converts from engineering to tag and CalcEngineerValue
 * converts back, by ConverterMode, unless a non-default ConvertType makes them copy the input. No
 * wider integer type is used for linear scaling here, so it runs in checked UInt64 arithmetic and
 * turns OverflowException into a false return. Squaring widens to UInt128. On every false return
 * the out parameter keeps the current value.
 */
using System;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class ULongIOTag : RealIOTag<UInt64>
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


        public override bool IsValidValue(UInt64 value, out UInt64 actualValue)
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
            // Ordering the operands keeps the unsigned subtraction from wrapping: Value 10 and new
            // 7 give 3 either way round.
            UInt64 difference = actualValue > Value ? actualValue - Value : Value - actualValue;
            return (difference >= this.Deadband);
        }

        public override bool CalcTagValue(UInt64 engineerValue, out UInt64 tagValue)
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
                case IoDataConverterMode.Linear:
                    // Unsigned 64-bit linear scaling; an engineering value below its minimum
                    // or an out-of-range product fails the conversion.
                    try
                    {
                        // E.g. tag 0..1000 over engineering 100..200 maps 150 to 1000*50/100 + 0 =
                        // 500, while 50 underflows in engineerValue - MinEngineerValue. The
                        // assignment only happens if no overflow is raised.
                        tagValue = checked((MaxValue - MinValue) * (engineerValue - MinEngineerValue) / (MaxEngineerValue - MinEngineerValue) + MinValue);
                    }
                    catch (OverflowException)
                    {
                        return false;
                    }
                    break;
                case IoDataConverterMode.Sqrt:
                    // Math.Sqrt takes a double, so values above 2^53 are rounded before the root;
                    // the cast truncates.
                    tagValue = (UInt64)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; a value with no entry fails.
                    UInt64? itemValue = this.GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (UInt64)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    string hexText = engineerValue.ToString("X");//转换成十六进制字符串
                    // A hex letter (A-F) means the value is not BCD and the conversion fails.
                    if (Regex.IsMatch(hexText, @"\D{1,}"))
                    {
                        return false;
                    }
                    // Reads the hex digits as decimal: 0x25 (37) becomes 25. Sixteen digits at
                    // most always fit in UInt64.
                    tagValue = Convert.ToUInt64(hexText);
                    break;
                case IoDataConverterMode.Expression:
                    UInt64 exprValue;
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

        public override bool CalcEngineerValue(UInt64 tagValue, out UInt64 engineerValue)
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
                    try
                    {
                        // With the ranges above, tag 500 maps back to 100*500/1000 + 100 = 150.
                        engineerValue = checked((MaxEngineerValue - MinEngineerValue) * (tagValue - MinValue) / (MaxValue - MinValue) + MinEngineerValue);
                    }
                    catch (OverflowException)
                    {
                        return false;
                    }
                    break;
                case IoDataConverterMode.Sqrt:
                    // Squared in UInt128; fails once the square no longer fits in UInt64.
                    UInt128 squared = (UInt128)tagValue * tagValue;
                    // The narrowing cast runs only after the square is known to fit; 2^32 squared
                    // is already 2^64 and fails.
                    if (squared <= UInt64.MaxValue && Cast((UInt64)squared, out UInt64 outValue))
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
                    UInt64? keyValue = GetValueTableKey(tagValue);
                    if (keyValue == null)
                    {
                        return false;
                    }
                    engineerValue = (UInt64)keyValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    string digits = tagValue.ToString();
                    // Decimal digits are read as hex with no narrowing, undoing the forward step:
                    // 25 becomes 0x25 = 37.
                    engineerValue = Convert.ToUInt64(digits, 16);
                    break;
                case IoDataConverterMode.Expression:
                    UInt64 exprValue;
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
        /// Must match the "ULongIOTag" case in IOTagJsonConverter.CreateObject.
        /// </summary>
        public override string ClassType { get; set; } = "ULongIOTag";
    }
}
