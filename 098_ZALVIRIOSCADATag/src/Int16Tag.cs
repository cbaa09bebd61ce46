/*
 * Signed 16-bit tag with no decimal places: IsValidValue clamps a candidate into [MinValue,
 * MaxValue] and reports whether it differs from Value by at least Deadband.
 */
using System;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 有符号16位整型数值变量
    /// </summary>
    public class Int16Tag : RealTag<short>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(short value, out short actualValue)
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
            // The shorts are promoted to int, so 32767 minus -32768 yields 65535 without wrapping.
            return Math.Abs(actualValue - Value) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(Int16Tag);
    }
}
