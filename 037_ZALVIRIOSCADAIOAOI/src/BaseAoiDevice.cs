/*
 * Gives derived devices a typed AOIConfig view: assigning ProtocolConfig stores it in AoiConfig,
 * and reading ProtocolConfig returns that same object.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.AOI
{
    public abstract class BaseAoiDevice : SMTDevice
    {
        [JsonIgnore()]
        protected new AOIConfig AoiConfig
        {
            get; private set;
        }
        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return AoiConfig;
            }
            set
            {
                // Any other configuration type becomes null through this cast.
                AoiConfig = value as AOIConfig;
            }
        }
    }
}
