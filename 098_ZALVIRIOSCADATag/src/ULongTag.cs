/*
 * Unsigned 64-bit tag with no decimal places: IsValidValue clamps a candidate into [MinValue,
 * MaxValue] and reports whether it differs from Value by at least Deadband.
 */
namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 无符号64位整型数值变量
    /// </summary>
    public class ULongTag : RealTag<ulong>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(ulong value, out ulong actualValue)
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
            // Subtracting the smaller from the larger keeps the unsigned difference from wrapping;
            // Value 0 and candidate 4 give 4.
            return (actualValue > Value ? actualValue - Value : Value - actualValue) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(ULongTag);

    }
}
