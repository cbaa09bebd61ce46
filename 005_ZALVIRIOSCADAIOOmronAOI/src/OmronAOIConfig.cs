/*
 * Holds the Omron AOI device settings on top of SMTConfig: two image file locations and a flag
 * that the device checks before it uploads first-pass board results.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.OmronAOI
{
    public class OmronAOIConfig : SMTConfig
    {
        public override string ClassType
        {
            get
            {
                // The setter discards any assigned value, so serialised type info always names
                // this class and its module.
                return typeof(OmronAOIConfig).FullName + "," + typeof(OmronAOIConfig).Assembly.ManifestModule.Name;
            }
            set
            { }
        }
        public override string ToString()
        {
            // Adds the image paths and the revise flag to the base text.
            return $"{base.ToString()},{OKImagePath},{NGImagePath},{IsEnableRevise}";
        }
        /// <summary>
        /// OK图片路径
        /// </summary>
        public FileConfig OKImagePath { get; set; } = new FileConfig();
        /// <summary>
        /// NG图片路径
        /// </summary>
        public FileConfig NGImagePath { get; set; } = new FileConfig();
        /// <summary>
        /// 是否启用维修因子
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsEnableRevise { get; set; } = true;
    }
}
