using ZALVIRIO.SCADA.Common.Attributes;
using ZALVIRIO.SCADA.Common.ExTool;

namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// The communications model.
    /// </summary>
    public enum CommunicationModel
    {
        /// <summary>
        /// FXCPU.
        /// </summary>
        FXCPU = 1,

        /// <summary>
        /// Ethernet.
        /// </summary>
        ENET = 4,
    }

    
}
