/*
 * Simulates a register that counts up. Each address starts at MinValue and rises by one per
 * elapsed Cycle of milliseconds, then wraps to MinValue after MaxValue. Each read derives the
 * value from the stored base plus the elapsed steps. SetValue clamps a new base and resets that
 * address's timestamp, so counting resumes from the written value.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class IncreaseRegister : Register
    {
        public IncreaseRegister(SimulatorConfig config) : base(config)
        {
           
        }

        /// <summary>
        /// Adds one so the wrap cycles through all MaxValue - MinValue + 1 integers; the defaults
        /// give 1001.
        /// </summary>
        public override long ValueRange => base.ValueRange+1;

        public long[] Values { get; set; }

        internal override void Init()
        {
            base.Init();
            Values = new long[MaxAddress+1];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = SimulatorConfig.MinValue;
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
                // Index errors and unconvertible values throw inside the try and make the write
                // return false.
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
           // Elapsed steps are taken modulo ValueRange before adding, so one subtraction below is
           // enough to wrap. Example with 0..1000 and Cycle 100: a base of 998 after 500 ms gives
           // 998 + 5 = 1003, minus 1001 leaves 2.
           long value= Values[address] + (long)(span.TotalMilliseconds / SimulatorConfig.Cycle % (ValueRange!=0?ValueRange:4294967296));
            if (value> SimulatorConfig.MaxValue)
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
