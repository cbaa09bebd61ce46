/*
 * Holds a DateTime tag: Digits always reads 0, and IsValidValue clamps a new value into
 * MinValue..MaxValue and reports whether it moved from the current Value by at least Deadband.
 */
using System;

namespace ZALVIRIO.SCADA.IOCore.Tag
{
    public class DateTimeIOTag : RealIOTag<DateTime>
    {
        public override byte Digits
        {
            get
            {
                return 0;
            }
            set
            {
                base.Digits = value;
            }
        }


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
            // Compared in ticks: with a one-second Deadband (10,000,000 ticks), a change of half a
            // second returns false.
            return (Math.Abs((actualValue - Value).Ticks) >= this.Deadband.Ticks);
        }


        public override string ClassType { get; set; } = "DateTimeIOTag";
    }
}
