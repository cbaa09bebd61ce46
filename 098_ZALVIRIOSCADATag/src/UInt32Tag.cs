/*
 * Unsigned 32-bit tag with no decimal places: IsValidValue clamps a candidate into [MinValue,
 * MaxValue] and reports whether it differs from Value by at least Deadband.
 */
namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 无符号32位整型数值变量
    /// </summary>
    public class UInt32Tag : RealTag<uint>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(uint value, out uint actualValue)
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
            // Value 5 and candidate 2 give 3.
            return (actualValue > Value ? actualValue - Value : Value - actualValue) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(UInt32Tag);

    }
}
