/*
 * Signed 64-bit tag with no decimal places: IsValidValue clamps a candidate into [MinValue,
 * MaxValue] and reports whether it differs from Value by at least Deadband.
 */
using System;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 有符号64位整型数值变量
    /// </summary>
    public class LongTag : RealTag<long>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(long value, out long actualValue)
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
            // With Value 100 and Deadband 5, candidate 95 gives 5 >= 5 and returns true, while
            // candidate 96 returns false.
            return Math.Abs(actualValue - Value) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(LongTag);

    }
}
