/*
 * Generates a square wave per address that alternates between MinValue and MaxValue every Cycle of
 * milliseconds. Each address keeps its current level and a reference time. Reads count the whole
 * steps elapsed since that reference and flip the level when needed. Writes set the level and
 * restart the reference.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class SquareWaveRegister : Register
    {
        public SquareWaveRegister(SimulatorConfig config) : base(config)
        {
        }

        /// <summary>
        /// Half the span, not offset by MinValue, so the bounds 0..1000 give 500.
        /// </summary>
        public long MidValue => ValueRange / 2L;

        public long[] Values { get; set; }

        internal override void Init()
        {
            base.Init();
            Values = new long[MaxAddress +1];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = SimulatorConfig.MinValue;
            }
        }

        public override object GetValue(int address)
        {
            // Flips when an odd number of steps has elapsed since the last level reference, so the
            // output depends on time only.
            var steps = (int)((DateTime.Now - LastDateTimes[address]).TotalMilliseconds / SimulatorConfig.Cycle);
            if ((steps & 1) == 1)
            {
                // Moves the reference forward by the whole steps counted and keeps the fractional
                // remainder. Example with Cycle 100: a read 150 ms after the reference counts 1
                // step, flips the level and moves the reference on by 100 ms. A read 250 ms after
                // it counts 2 and neither flips the level nor moves the reference.
                LastDateTimes[address] = LastDateTimes[address].AddMilliseconds(steps * (double)SimulatorConfig.Cycle);
                if (Values[address] == SimulatorConfig.MinValue)
                {
                    Values[address] = SimulatorConfig.MaxValue;
                }
                else
                {
                    Values[address] = SimulatorConfig.MinValue;
                }
            }
            return Values[address];
        }

        public override bool SetValue(int address, object value)
        {
            try
            {
                if (value is bool)
                {
                    Values[address] = Convert.ToBoolean(value) ? SimulatorConfig.MaxValue : SimulatorConfig.MinValue;

                }
                else
                {
                    // Example with 0..1000: writing 500 selects MinValue and writing 501 selects
                    // MaxValue.
                    var val = Convert.ToInt64(value) > MidValue ? SimulatorConfig.MaxValue : SimulatorConfig.MinValue;
                    Values[address] = val;
                }
                // Restarting the reference holds the written level for a full cycle before the
                // next flip.
                LastDateTimes[address] = DateTime.Now;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
