/*
 * Handles a UInt16 tag with no decimals. IsValidValue clamps into MinValue..MaxValue and compares
 * the change with Deadband. CalcTagValue turns an engineering value into a tag value and
 * CalcEngineerValue does the reverse, each by ConverterMode. Any non-default ConvertType makes
 * both pass the input through. Arithmetic is promoted to int or long before casting back to
 * UInt16, and the out parameter keeps the current value on every false return.
 */
using System;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class UInt16IOTag : RealIOTag<UInt16>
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


        public override bool IsValidValue(UInt16 value, out UInt16 actualValue)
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
            // UInt16 operands are promoted to int, so the subtraction can go negative instead of
            // wrapping, and Math.Abs gives the distance: 10 and 7 differ by 3 either way round.
            return (Math.Abs(actualValue - Value) >= this.Deadband);
        }

        public override bool CalcTagValue(UInt16 engineerValue, out UInt16 tagValue)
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
                    // Truncating linear map: tag 0..60000 over engineering 0..7 maps 5 to
                    // 60000*5/7 = 42857.
                    tagValue = (UInt16)((long)(MaxValue - MinValue) * (engineerValue - MinEngineerValue) / (MaxEngineerValue - MinEngineerValue) + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Math.Sqrt works in double and the cast truncates: 50 becomes 7.
                    tagValue = (UInt16)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    // Forward table lookup; a value with no entry fails.
                    UInt16? itemValue = this.GetValueTableValue(engineerValue);
                    if (itemValue == null)
                    {
                        return false;
                    }
                    tagValue = (UInt16)itemValue;
                    break;
                case IoDataConverterMode.BCD8421:
                    string tmp = engineerValue.ToString("X");//转换成十六进制字符串
                    // A hex letter (A-F) means the value is not BCD and the conversion fails.
                    if (Regex.IsMatch(tmp, @"\D{1,}"))
                    {
                        return false;
                    }
                    // Reads the hex digits as decimal: 0x99 (153) becomes 99. Four digits at most,
                    // so the result never exceeds 9999 and fits.
                    tagValue = Convert.ToUInt16(tmp);
                    break;
                case IoDataConverterMode.Expression:
                    UInt16 exprValue;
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

        public override bool CalcEngineerValue(UInt16 tagValue, out UInt16 engineerValue)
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
                    // Inverse map: with the ranges above, tag 42857 gives 7*42857/60000 = 4,
                    // showing the loss from truncation on a round trip.
                    engineerValue = (UInt16)((long)(MaxEngineerValue - MinEngineerValue) * (tagValue - MinValue) / (MaxValue - MinValue) + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    // Squared in int, then Cast decides; 300 squares to 90000, above
                    // UInt16.MaxValue (65535).
                    var tmpValue = (int)tagValue * (int)tagValue;
                    if (Cast(tmpValue, out UInt16 outValue))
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
                    UInt16? value = GetValueTableKey(tagValue);
                    if (value == null)
                    {
                        return false;
                    }
                    engineerValue = (UInt16)value;
                    break;
                case IoDataConverterMode.BCD8421:
                    // No sign check is needed for an unsigned value.
                    string tmp = tagValue.ToString();
                    // Decimal digits are read as hex, undoing the forward step: 99 becomes 0x99 =
                    // 153.
                    engineerValue = (UInt16)Convert.ToUInt64(tmp, 16);
                    break;
                case IoDataConverterMode.Expression:
                    UInt16 exprValue;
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
        /// Must match the "UInt16IOTag" case in IOTagJsonConverter.CreateObject.
        /// </summary>
        public override string ClassType { get; set; } = "UInt16IOTag";
    }
}
