/*
 * Signed 8-bit tag with no decimal places: IsValidValue clamps a candidate into [MinValue,
 * MaxValue] and reports whether it differs from Value by at least Deadband.
 */
using System;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 有符号8位整型数值变量
    /// </summary>
    public class SByteTag : RealTag<sbyte>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(sbyte value, out sbyte actualValue)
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
            // The sbytes are promoted to int, so 127 minus -128 yields 255 without wrapping.
            return Math.Abs(actualValue - Value) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(SByteTag);

    }
}
