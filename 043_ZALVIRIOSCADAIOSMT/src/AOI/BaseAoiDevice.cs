/*
 * Base for AOI devices that stores ProtocolConfig as an AOIConfig; assigning any other config type
 * leaves AoiConfig, and so ProtocolConfig, null.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.SMT.AOI
{
    public abstract class BaseAoiDevice : SMTDevice
    {
        [JsonIgnore]
        protected AOIConfig AoiConfig { get; private set; }

        #region Overrides of Device

        public override ProtocolConfig ProtocolConfig
        {
            get => AoiConfig;
            set => AoiConfig = value as AOIConfig;
        }

        #endregion Overrides of Device
    }
}
