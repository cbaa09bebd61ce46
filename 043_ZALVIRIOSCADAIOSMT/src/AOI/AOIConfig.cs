/*
 * Extends the SMT configuration with OK and NG image FileConfig settings and a revise flag, and
 * reports a fixed ClassType built from this type.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.SMT.AOI
{
    public class AOIConfig : SMTConfig
    {
        public FileConfig OKImagePath { get; set; } = new FileConfig();

        public FileConfig NGImagePath { get; set; } = new FileConfig();

        /// <summary>
        /// Include makes Json.NET write the flag even when it is false.
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsEnableRevise { get; set; } = true;

        public override string ClassType
        {
            get => typeof(AOIConfig).FullName + "," + typeof(AOIConfig).Assembly.ManifestModule.Name;
            set { }
        }

        public override string ToString()
        {
            return $"{base.ToString()},{OKImagePath},{NGImagePath},{IsEnableRevise}";
        }
    }
}
