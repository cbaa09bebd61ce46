/*
 * Unsigned 16-bit tag with no decimal places: IsValidValue clamps a candidate into [MinValue,
 * MaxValue] and reports whether it differs from Value by at least Deadband.
 */
namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 无符号16位整型数值变量
    /// </summary>
    public class UInt16Tag : RealTag<ushort>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(ushort value, out ushort actualValue)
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
            // Subtracting the smaller from the larger keeps the difference non-negative; Value 3
            // and candidate 1 give 2.
            return (actualValue > Value ? actualValue - Value : Value - actualValue) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(UInt16Tag);
    }
}
