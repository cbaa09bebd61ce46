using ZALVIRIO.SCADA.Common.Interfaces;

namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// Holds the hardware-info provider that OSCommand registers when it is created.
    /// </summary>
    public static class MachineHardwareInfoHelper
    {
        public static IHardwareInfo HardwareInfo { get; private set; }

        public static void RegisterHardwareInfoInstance(IHardwareInfo hardwareInfo)
        {
            HardwareInfo = hardwareInfo;
        }
    }
}
