/*
 * Holds a fixed double per address that changes only when written. Values start at MinValue, and
 * writes are clamped to MinValue..MaxValue.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class StaticRegister : Register
    {
        public double[] Values { get; set; }

        public StaticRegister(SimulatorConfig config) : base(config)
        {

        }

        internal override void Init()
        {
            base.Init();
            Values = new double[MaxAddress + 1];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = SimulatorConfig.MinValue;
            }
        }

        public override object GetValue(int address)
        {
            // Returns the last stored value; nothing here depends on time.
            return Values[address];
        }

        public override bool SetValue(int address, object value)
        {
            try
            {
                double val = Convert.ToDouble(value);
                // Example with 0..1000: writing 1234.5 stores 1000 and writing -3 stores 0.
                if (val > SimulatorConfig.MaxValue)
                {
                    val = SimulatorConfig.MaxValue;
                }
                if (val < SimulatorConfig.MinValue)
                {
                    val = SimulatorConfig.MinValue;
                }
                // The timestamp is left alone because the value does not depend on time.
                Values[address] = val;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
