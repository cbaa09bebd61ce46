/*
 * Byte tag with no decimal places: IsValidValue clamps a candidate into [MinValue, MaxValue] and
 * reports whether it differs from Value by at least Deadband.
 */
namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 无符号8位整型数值变量
    /// </summary>
    public class ByteTag : RealTag<byte>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(byte value, out byte actualValue)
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
            // Subtracting the smaller from the larger keeps the difference non-negative; Value 10,
            // candidate 7 and Deadband 3 give 3 >= 3, so true.
            return (actualValue > Value ? actualValue - Value : Value - actualValue) >= Deadband;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(ByteTag);
    }
}
