/*
 * Signed 8-bit analog tag on RealIOTag, with Digits fixed at 0 and int arithmetic for both
 * conversion directions. IsValidValue clamps a reading into MinValue..MaxValue and reports whether
 * it differs from the current Value by at least Deadband. CalcTagValue maps engineering to tag
 * values and CalcEngineerValue maps back. Both copy the input unless ConvertType is
 * TagValueConvertToLinkTag, and then apply the ConverterMode formula: linear range scaling, square
 * root or square, value-table lookup, BCD, or a script expression.
 */
using System;
using System.Runtime.CompilerServices;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    /// <summary>
    /// SByte类型IO测点类
    /// </summary>
    public class SByteIOTag : RealIOTag<sbyte>
    {
        public override string ClassType { get; set; } = "SByteIOTag";
        /// <summary>
        /// Reads as 0 whatever is stored; the setter still writes the base field under its 0..15
        /// rule.
        /// </summary>
        [ScriptAttribute("小数位", VisibleLevel = VisibleLevel.InvisibleRuntime)]
        public override byte Digits { get=>0; set=> base.Digits = value; }
        public override bool IsValidValue(sbyte value, out sbyte actualValue)
        {
            if (value > MaxValue) actualValue = MaxValue;
            else if (value < MinValue) actualValue = MinValue;
            else actualValue = value;
            // The difference is taken in int, so going from -100 to 100 gives 200 without
            // wrapping. Example: Value -5, Deadband 4, reading -2 changes by 3 and returns false.
            return Math.Abs(actualValue - Value) >= Deadband;
        }

        public override bool CalcTagValue(sbyte engineerValue, out sbyte tagValue)
        {
            // The current Value is the result on every false return.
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
                    // Integer scaling with truncating division. Example: tag range -100..100,
                    // engineering range 0..200, engineering value 50 gives 200*50/200-100 = -50.
                    tagValue = (sbyte)((MaxValue - MinValue) *
                                       (engineerValue - MinEngineerValue) / (MaxEngineerValue - MinEngineerValue)
                                       + MinValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    tagValue = (sbyte)Math.Sqrt(engineerValue);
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
                        // Negative values format as two's-complement hex, for example -1 as "FF",
                        // and fail the non-digit match; 0x25 (37) becomes 25.
                        if (System.Text.RegularExpressions.Regex.IsMatch(vs, "\\D{1,}"))
                            return false;
                        tagValue = Convert.ToSByte(vs);
                    }
                    break;
                case IoDataConverterMode.Expression:
                    {
                        sbyte tempree;
                        if (string.IsNullOrEmpty(EngineerToIOTagExpression))
                            tempree = engineerValue;
                        else if (!ExecuteExpression(EngineerToIOTagExpression, out tempree))
                            return false;
                        tagValue = tempree;
                    }
                    break;
                default:
                    return false;
            }

            return true;
        }

        public override bool CalcEngineerValue(sbyte tagValue, out sbyte engineerValue)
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
                case IoDataConverterMode.Linear:
                    engineerValue = (sbyte)((MaxEngineerValue - MinEngineerValue) *
                                            (tagValue - MinValue) / (MaxValue - MinValue)
                                            + MinEngineerValue);
                    break;
                case IoDataConverterMode.Sqrt:
                    {
                        // Squaring in int lets -12*-12 = 144 reach Cast without wrapping; a false
                        // from Cast fails the conversion.
                        var s = tagValue * tagValue;
                        if (Cast(s, out sbyte c))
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
                    // Negative tag values have no BCD reading here and are refused.
                    if (tagValue < 0)
                    {
                        return false;
                    }
                    string vs = tagValue.ToString();
                    // Decimal digits are read as hex: 25 becomes 0x25 = 37.
                    tagValue = (sbyte)Convert.ToUInt64(vs, 16);
                    engineerValue = tagValue;
                    break;
                case IoDataConverterMode.Expression:
                    {
                        sbyte tempree;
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
