/*
 * Protocol settings for the simulator: value bounds shared by all registers, and Cycle, the number
 * of milliseconds per simulated step.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.Simulator
{
    public class SimulatorConfig: ProtocolConfig
    {
        public override string ClassType { get => typeof(SimulatorConfig).FullName + "," + typeof(SimulatorConfig).Assembly.ManifestModule.Name; set { } }
        public int MaxValue { get; set; } = 1000;

        public int MinValue { get; set; }

        public int Cycle { get; set; } = 100;

        public override string ToString()
        {
            // Uses Cycle, MaxValue, MinValue order, so the defaults give "100,1000,0".
            return Cycle + "," + MaxValue + "," + MinValue;
        }
    }
}
