/*
 * Unsigned 8-bit analog tag built on RealIOTag that fixes Digits at 0 and uses byte and int
 * arithmetic for the two conversions. IsValidValue clamps an incoming reading into
 * MinValue..MaxValue and reports whether it moved by at least Deadband. CalcTagValue maps an
 * engineering value to a tag value and CalcEngineerValue maps it back. Both copy unchanged unless
 * ConvertType is TagValueConvertToLinkTag, and then pick the formula by ConverterMode: linear
 * range scaling, square root and square, value-table lookup, BCD, or a script expression.
 */
using System;
using System.Text.RegularExpressions;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// Byte类型IO测点类
    /// </summary>
    public class ByteIOTag : RealIOTag<byte>
    {
        public override string ClassType { get; set; } = "ByteIOTag";
        /// <summary>
        /// Reads as 0 for a byte tag; writes still reach the base field and its 0..15 check.
        /// </summary>
        [ScriptAttribute("小数位", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public override byte Digits { get=>0; set=> base.Digits = value; }
        public override bool IsValidValue(byte value, out byte actualValue)
        {
            if (value > MaxValue) actualValue = MaxValue;
            else if (value < MinValue) actualValue = MinValue;
            else actualValue = value;
            // Example: Value 10, Deadband 3, reading 12 changes by 2, so false; a reading of 200
            // with MaxValue 100 is clamped to 100, changes by 90, and returns true with
            // actualValue 100.
            return (actualValue > Value ? actualValue - Value : Value - actualValue) >= Deadband;

        }
        public override bool CalcTagValue(byte engineerValue, out byte tagValue)
        {
            // Pre-filled with the current Value, which is what the caller receives on every false
            // return.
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
                case IoDataConverterMode.Linear:
                    // Integer arithmetic with truncating division. Example: tag range 0..100,
                    // engineering range 0..200, engineering value 50 gives 100*50/200+0 = 25.
                    tagValue = (byte)((MaxValue - MinValue) *
                                        (engineerValue - MinEngineerValue) / (MaxEngineerValue - MinEngineerValue)
                                        + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    tagValue = (byte)Math.Sqrt(engineerValue);
                    break;
                case IoDataConverterMode.ValueTable:
                    {
                        var k = GetValueTableValue(engineerValue);
                        if (!k.HasValue)
                            return false;
                        tagValue = k.Value;
                    }
                    break;
                case IoDataConverterMode.BCD8421:
                    {
                        var v = engineerValue;
                        var vs = v.ToString("X");
                        // Reads the byte's hex digits as decimal: 0x25 (37) gives "25" and a tag
                        // value of 25, while 0x2A gives "2A", whose letter matches the non-digit
                        // pattern and fails.
                        if (System.Text.RegularExpressions.Regex.IsMatch(vs, "\\D{1,}"))
                            return false;
                        tagValue = Convert.ToByte(vs);
                    }
                    break;
                case IoDataConverterMode.Expression:
                    {
                        byte tempree;
                        if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                            tempree = engineerValue;
                        else if (!ExecuteExpression(EngineerToIOTagExpression, out tempree)) return false;
                        tagValue = tempree;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }

        public override bool CalcEngineerValue(byte tagValue, out byte engineerValue)
        {
            // Starts from the current engineering value passed through Cast, which is returned
            // unchanged when a conversion fails.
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
                case IoDataConverterMode.Linear:
                    engineerValue = (byte)((MaxEngineerValue - MinEngineerValue) *
                                            (tagValue - MinValue) / (MaxValue - MinValue)
                                            + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    {
                        // The square is an int, so 16*16 = 256 reaches Cast without wrapping; a
                        // false from Cast fails the conversion.
                        var s = tagValue * tagValue;
                        if (Cast(s, out byte c))
                            engineerValue = c;
                        else
                            return false;
                    }
                    break;
                case IoDataConverterMode.ValueTable:
                    {
                        var k = GetValueTableKey(tagValue);
                        if (!k.HasValue)
                            return false;
                        engineerValue = k.Value;
                    }
                    break;
                case IoDataConverterMode.BCD8421:
                    {
                        // Inverse of the BCD step in CalcTagValue: the decimal digits are read as
                        // hex, so 25 becomes 0x25 = 37.
                        string vs = tagValue.ToString();
                        tagValue = (byte) Convert.ToUInt64(vs, 16);
                        engineerValue = tagValue;
                    }
                    break;
                case IoDataConverterMode.Expression:
                    {
                        byte tempree;
                        if (string.IsNullOrEmpty(IOTagToEngineerExpression))
                            tempree = tagValue;
                        else if (!ExecuteExpression(IOTagToEngineerExpression, out tempree)) return false;
                        engineerValue = tempree;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }
    }
}
