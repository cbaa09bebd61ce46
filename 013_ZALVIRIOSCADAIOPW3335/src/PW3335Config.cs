/*
 * Protocol configuration for the PW3335 that only fixes its type identifier.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.PW3335
{
    /// <summary>
    /// PW3335 的通訊Config
    /// </summary>
    public class PW3335Config : PlcProtocolConfig
    {
        public override string ClassType
        {
            // Built from the type's full name, a comma and the module name; the setter discards
            // assignments.
            get { return typeof(PW3335Config).FullName + "," + typeof(PW3335Config).Assembly.ManifestModule.Name; }
            set { }
        }
    }
}
