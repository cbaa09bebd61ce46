/*
 * Base for the simulated register kinds: it holds the shared configuration, one timestamp per
 * address and the highest address seen. The owner raises MaxAddress for every address first and
 * then calls Init, which sizes the per-address arrays to MaxAddress + 1.
 */
using System;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public abstract class Register
    {
        private int _maxAddress = 0;

        public SimulatorConfig SimulatorConfig { get; set; }

        protected DateTime[] LastDateTimes { get; set; }

        public int MaxAddress
        {
            get { return _maxAddress; }
            set
            {
                // The value only grows, so assigning every address in turn leaves the highest
                // index; lower indexes change nothing.
                if (value > _maxAddress)
                {
                    _maxAddress = value;
                }
            }
        }

        public virtual long ValueRange => SimulatorConfig.MaxValue - SimulatorConfig.MinValue;

        protected Register(SimulatorConfig config)
        {
            SimulatorConfig = config;
        }

        internal virtual void Init()
        {
            // Resets every timestamp to now, so time-driven values restart from their initial
            // state on each Init.
            LastDateTimes = new DateTime[MaxAddress + 1];
            for (int i = 0; i < LastDateTimes.Length; i++)
            {
                LastDateTimes[i] = DateTime.Now;
            }
        }


        public abstract object GetValue(int address);



        public abstract bool SetValue(int address, object value);
    }
}
