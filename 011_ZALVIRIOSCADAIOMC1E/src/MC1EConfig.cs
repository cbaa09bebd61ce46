/*
 * Holds the code type and string word-swap settings for this protocol, along with a fixed type
 * name and a short text summary.
 */
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.MC1E
{
    public class MC1EConfig: PlcProtocolConfig
    {
        public CodeType CodeType { get; set; } = CodeType.Binary;

        public WordSwap StringSwap { get; set; } = WordSwap.SWAP21;
        public override string ClassType
        {
            get
            {
                return typeof(MC1EConfig).FullName + "," + typeof(MC1EConfig).Assembly.ManifestModule.Name;
            }
            // Assignments are ignored, and the getter always returns the full type name and the
            // module file name, joined by a comma.
            set { }
        }
        public override string ToString()
        {
            return $"{CodeType},{StringFormat}";
        }
    }
}
