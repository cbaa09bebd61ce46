/*
 * Date-time tag with no decimal places: IsValidValue clamps a candidate into [MinValue, MaxValue]
 * and reports whether it lies at least Deadband away from Value.
 */
using System;

namespace ZALVIRIO.SCADA.Tag
{
    /// <summary>
    /// 时间日期型变量
    /// </summary>
    public class DateTimeTag : RealTag<DateTime>
    {
        public override byte Digits
        {
            get => 0;
            set => base.Digits = value;
        }
        /// <inheritdoc />
        public override bool IsValidValue(DateTime value, out DateTime actualValue)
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
            // Deadband is itself a DateTime, so its Ticks counted from DateTime.MinValue act as
            // the threshold; a Deadband of DateTime.MinValue plus 5 seconds requires a change of
            // at least 5 seconds.
            return (actualValue >= Value ? (actualValue - Value).Ticks : (Value - actualValue).Ticks) >= Deadband.Ticks;
        }

        /// <inheritdoc />
        public override string ClassType { get; set; } = nameof(DateTimeTag);
    }
}
