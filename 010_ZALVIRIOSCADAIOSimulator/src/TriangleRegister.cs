/*
 * Generates a triangle wave per address that climbs one unit per Cycle of milliseconds from
 * MinValue to MaxValue, then falls back. Each read computes the value only from the time elapsed
 * since the address's reference timestamp. A write moves that timestamp so the wave passes through
 * the written value while keeping its current direction.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class TriangleRegister : Register
    {
        public long[] Values { get; set; }

        public TriangleRegister(SimulatorConfig config) : base(config)
        {
        }

        internal override void Init()
        {
            base.Init();
            Values = new long[MaxAddress + 1];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = SimulatorConfig.MinValue;
            }
        }


        public override object GetValue(int address)
        {
            return CalCurValue(address);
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
                long cur = CalCurValue(address);
                if (IsUpOrDown(address))
                {
                    // On a rising phase, moving the reference later by (cur - val) steps removes
                    // that much climb. Example with Cycle 100: at 700 and rising, writing 300
                    // moves the reference 40 s later, so the next read gives 300.
                    LastDateTimes[address] = LastDateTimes[address].AddMilliseconds((cur - val) * SimulatorConfig.Cycle);
                }
                else
                {
                    // On a falling phase, a higher target lies earlier on the descent, so the
                    // reference moves later by (val - cur) steps; at 700 and falling, writing 900
                    // shifts it by 20 s.
                    LastDateTimes[address] = LastDateTimes[address].AddMilliseconds((val - cur) * SimulatorConfig.Cycle); ;
                }
                return true;
            }
            catch (Exception)
            {

                return false;
            }
        }

        private long CalCurValue(int index)
        {
            TimeSpan span = DateTime.Now - LastDateTimes[index];
            // A zero span would make the modulus zero, so MaxValue is returned instead.
            if (ValueRange == 0)
            {
                return SimulatorConfig.MaxValue;
            }
            // Position within a period of 2 * ValueRange steps. Example with 0..1000 and Cycle
            // 100: after 150 s the position is 1500, past the peak, which gives 1000 - 500 = 500
            // on the way down.
            double val = (span.TotalMilliseconds / SimulatorConfig.Cycle) % (ValueRange * 2);
            if (val < ValueRange)
            {
                return SimulatorConfig.MinValue + (long)val;
            }
            else
            {
                return SimulatorConfig.MaxValue - (long)(val - ValueRange);
            }
        }

        private bool IsUpOrDown(int index)
        {
            TimeSpan span = DateTime.Now - LastDateTimes[index];
            double val = (span.TotalMilliseconds / SimulatorConfig.Cycle) % (ValueRange * 2);
            // True while rising; it uses the same phase test as CalCurValue.
            return val < ValueRange;
        }
    }
}
