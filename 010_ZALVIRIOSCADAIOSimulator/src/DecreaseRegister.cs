/*
 * Simulates a countdown register. Each address starts at MaxValue and drops by one for every
 * elapsed Cycle of milliseconds, then wraps back to MaxValue after MinValue. Each read computes
 * the value from the stored base and the time since the last write. A write clamps the value,
 * stores it as the new base and restarts the clock.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class DecreaseRegister : Register
    {
        public DecreaseRegister(SimulatorConfig config) : base(config)
        {

        }

        /// <summary>
        /// One more than the base span, so the wrap covers every integer from MinValue to MaxValue
        /// inclusive; the defaults 0..1000 give 1001.
        /// </summary>
        public override long ValueRange => base.ValueRange+1;

        public long[] Values { get; set; }

        internal override void Init()
        {
            base.Init();
            Values = new long[MaxAddress+1];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = SimulatorConfig.MaxValue;
            }
        }


        public override object GetValue(int address)
        {
            return GetCurrentValue(address);
        }

        public override bool SetValue(int address, object value)
        {
            try
            {
                long val = Convert.ToInt64(value);
                if (val > SimulatorConfig.MaxValue)
                {
                    val = SimulatorConfig.MaxValue;
                }
                if (val < SimulatorConfig.MinValue)
                {
                    val = SimulatorConfig.MinValue;
                }
                // An out-of-range address, or a value that Convert cannot turn into a long, throws
                // inside the try and makes the write return false.
                Values[address] = val;
                LastDateTimes[address] = DateTime.Now;
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        private long GetCurrentValue(int address)
        {
            TimeSpan span = DateTime.Now - LastDateTimes[address];
            // Example with 0..1000 and Cycle 100: a base of 5 after 1000 ms gives 10 steps, so 5 -
            // 10 = -5, which the check below lifts by 1001 to 996. The fallback divisor avoids a
            // zero modulus when ValueRange is 0.
            long value = Values[address] - (long)(span.TotalMilliseconds / SimulatorConfig.Cycle % (ValueRange != 0 ? ValueRange : 4294967296));
            if (value > SimulatorConfig.MaxValue)
            {
                value -= ValueRange;
            }
            if (value < SimulatorConfig.MinValue)
            {
                value += ValueRange;
            }
            return value;
        }
    }
}
