/*
 * Extends the SMT protocol settings with separate file locations for OK and NG images and a
 * re-check switch that defaults to on.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.AOI
{
    /// <summary>
    /// 通用AOI配置
    /// </summary>
    public class AOIConfig : SMTConfig
    {
        /// <summary>
        /// OK图片存储
        /// </summary>
        public FileConfig OKImagePath { get; set; } = new FileConfig();

        /// <summary>
        /// NG图片存储
        /// </summary>
        public FileConfig NGImagePath { get; set; } = new FileConfig();

        /// <summary>
        /// 是否启用复判，默认为true
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsEnableRevise { set; get; } = true;

        /// <summary>
        /// The getter always builds "full type name,module file name" from AOIConfig, and the
        /// setter discards its value, so deserialized input cannot change it.
        /// </summary>
        public override string ClassType
        {
            get
            {
                return typeof(AOIConfig).FullName + "," + typeof(AOIConfig).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }
        public override string ToString()
        {
            // Appends both image locations and the switch after the base text, separated by
            // commas.
            return $"{base.ToString()},{this.OKImagePath},{this.NGImagePath},{this.IsEnableRevise}";
        }

    }
}
