/*
 * Signed 32-bit tag with no decimal places: IsValidValue clamps a candidate into [MinValue,
 * MaxValue] and reports whether it differs from Value by at least Deadband.
 */
using System;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 有符号32位整型数值变量
    /// </summary>
    public class Int32Tag : RealTag<int>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(int value, out int actualValue)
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
            // A Deadband of 0 makes even an unchanged value return true, since 0 >= 0.
            return Math.Abs(actualValue - Value) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(Int32Tag);
    }
}
