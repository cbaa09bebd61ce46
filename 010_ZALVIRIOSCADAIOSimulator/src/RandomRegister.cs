/*
 * Produces a fresh random integer per address at most once per Cycle of milliseconds, and refuses
 * all writes.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class RandomRegister : Register
    {
        private Random _random;
        public RandomRegister(SimulatorConfig config) : base(config)
        {

        }

        internal override void Init()
        {
            base.Init();
            // Init must run before any read, because the generator is created here.
            _random = new Random();
        }

        public override object GetValue(int address)
        {
            // Between cycles the read returns null, which the device treats as no new sample, so
            // the tag keeps its last value.
            if ((DateTime.Now - LastDateTimes[address]).TotalMilliseconds > SimulatorConfig.Cycle)
            {
                LastDateTimes[address] = DateTime.Now;
                // Random.Next excludes its upper bound, so MaxValue itself is never produced.
                return _random.Next(SimulatorConfig.MinValue, SimulatorConfig.MaxValue);
            }
            return null;
        }

        public override bool SetValue(int address, object value)
        {
            return false;
        }
    }
}
