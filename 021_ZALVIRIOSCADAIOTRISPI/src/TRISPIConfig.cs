/*
 * Settings for this device: the base SMT configuration plus OK and NG image file settings and a
 * switch for whether boards that fail inspection wait for a second, revised result.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IO.SMT;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.TRISPI
{
    public class TRISPIConfig : SMTConfig
    {
        #region 属性

        /// <summary>
        /// 是否启用复判
        /// </summary>
        [JsonProperty(DefaultValueHandling = DefaultValueHandling.Include)]
        public bool IsEnableRevise { get; set; }

        public override string ClassType
        {
            get
            {
                // The value is the full type name and the assembly's module name, joined by a
                // comma; the setter ignores assignment, so this value always holds.
                return typeof(TRISPIConfig).FullName + ',' + typeof(TRISPIConfig).Assembly.ManifestModule.Name;
            }
            set { }
        }

        public FileConfig OKImagePath { get; set; } = new FileConfig();
        public FileConfig NGImagePath { get; set; } = new FileConfig();
        #endregion

        public override string ToString()
        {
            // Appends the image settings and the revise flag, comma-separated, after the base
            // text.
            return string.Format("{0},{1},{2},{3}", base.ToString(), OKImagePath, NGImagePath, IsEnableRevise);
        }
    }
}
