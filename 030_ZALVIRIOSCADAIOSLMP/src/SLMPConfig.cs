/*
 * Holds SLMP protocol settings: the frame coding, binary by default, and the XY address base,
 * octal by default. ClassType reports this type's full name and module name and ignores
 * assignments, and ToString joins the settings with commas.
 */
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.SLMP
{
    public class SLMPConfig : PlcProtocolConfig
    {

        public CodeType CodeType { get; set; } = CodeType.二进制;
        /// <summary>
        /// XY地址（8/16）
        /// </summary>
        public XYAddressType XYAddressType { get; set; } = XYAddressType.OCT;

        public override string ClassType
        {
            get { return typeof(SLMPConfig).FullName + "," + typeof(SLMPConfig).Assembly.ManifestModule.Name; }
            set { }
        }

        public override string ToString()
        {
            return $"{CodeType},{XYAddressType},{StringFormat},{MaxPackageLength}";
        }
    }
}
