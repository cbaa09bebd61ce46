/*
 * Float tag whose IsValidValue rejects NaN, clamps to [MinValue, MaxValue], rounds to Digits
 * places (3 by default) and compares the result against Value.
 */
using System;
using ZALVIRIO.SCADA.Common.Script;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 32位浮点型数值变量
    /// </summary>
    public class FloatTag : RealTag<float>
    {
        /// <summary>
        /// 等于精度
        /// </summary>
        private const float EqualAccuracy = 0.0000000000000001f; 

        private byte _digits = 3;

        [ScriptAttribute("小数位", VisibleLevel = VisibleLevel.Company)]
        public override byte Digits
        {
            get => _digits;
            // Values above 15 are ignored because Math.Round throws for more than 15 digits; no
            // change notification is raised here.
            set { if (value <= 15) { _digits = value; } }
        }
        /// <inheritdoc />
        public override bool IsValidValue(float value, out float actualValue)
        {
            actualValue = value;
            if (float.IsNaN(value))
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
            // The float widens to double for rounding and is narrowed back, so 1.23456f with
            // Digits 3 comes out as about 1.235.
            actualValue = (float)Math.Round(value, Digits, MidpointRounding.ToEven);
            // Because of the EqualAccuracy floor, an unchanged value reports false even when
            // Deadband is 0.
            if (Math.Abs(actualValue - Value) >= (Deadband > EqualAccuracy ? Deadband : EqualAccuracy))
            {
                return true;
            }
            return false;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(FloatTag);

    }
}
