/*
 * Double tag whose IsValidValue rejects NaN, clamps to [MinValue, MaxValue], rounds to Digits
 * places and compares the result against Value.
 */
using System;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 64位浮点型数值变量
    /// </summary>
    public class DoubleTag : RealTag<double>
    {
        /// <summary>
        /// 等于精度
        /// </summary>
        private const double EqualAccuracy = 0.0000000000000001;
        private byte _digits;

        [ScriptAttribute("小数位", VisibleLevel = VisibleLevel.Company)]
        public override byte Digits
        {
            get => _digits;
            // Values above 15 are ignored because Math.Round throws for more than 15 digits;
            // unlike the base setter, this one raises no change notification.
            set { if (value <= 15) { _digits = value; } }
        }

        /// <inheritdoc />
        public override bool IsValidValue(double value, out double actualValue)
        {
            actualValue = value;
            if (double.IsNaN(value))
            {
                return false;
            }
            if (value.CompareTo(MaxValue) > 0)
            {
                value = MaxValue;
            }
            else if (value.CompareTo(MinValue) < 0)
            {
                value = MinValue;
            }
            // Banker's rounding: with Digits 0, 2.5 becomes 2 and 3.5 becomes 4.
            actualValue = Math.Round(value, Digits, MidpointRounding.ToEven);
            // The threshold is the larger of Deadband and EqualAccuracy, so an unchanged value
            // never counts as a change, even with Deadband 0.
            if (Math.Abs(actualValue - Value) >= (Deadband > EqualAccuracy ? Deadband : EqualAccuracy))
            {
                return true;
            }
            return false;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(DoubleTag);
    }
}
