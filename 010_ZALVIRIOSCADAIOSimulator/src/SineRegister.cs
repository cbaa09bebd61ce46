/*
 * Generates a sine wave per address between MinValue and MaxValue that advances one degree per
 * elapsed Cycle; writes are refused.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class SineRegister : Register
    {
        public double[] Values { get; set; }

        public SineRegister(SimulatorConfig config) : base(config)
        {
          
        }

        internal override void Init()
        {
            base.Init();
            Values = new double[MaxAddress + 1];
            for (int i = 0; i < Values.Length; i++)
            {
                // Each address starts i degrees into the wave, so neighbouring addresses are one
                // degree apart in phase.
                Values[i] = i * Math.PI / 180;
            }
        }

        public override object GetValue(int address)
        {
            double value = Values[address] + ((int)((DateTime.Now - LastDateTimes[address]).TotalMilliseconds / SimulatorConfig.Cycle)) * Math.PI / 180;
            // Maps sin from -1..1 onto MinValue..MaxValue. Example with 0..1000 and Cycle 100,
            // address 0 after 900 ms: 9 whole steps, sin(9°) ≈ 0.156, result ≈ 578.2. A full
            // period is 360 steps.
            return (SimulatorConfig.MinValue + ValueRange * (Math.Sin(value) + 1) / 2);
     
        }

        public override bool SetValue(int address, object value)
        {
            return false;
        }
    }
}
