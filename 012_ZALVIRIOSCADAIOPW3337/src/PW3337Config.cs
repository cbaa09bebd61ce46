/*
 * Protocol settings for the PW3337 driver, reporting its own type name and adding a program port
 * that defaults to 8888.
 */
using ZALVIRIO.SCADA.IOCore.Device;


namespace ZALVIRIO.SCADA.IO.PW3337
{
    public class PW3337Config : PlcProtocolConfig
    {
        public override string ClassType
        {
            get
            {
                return typeof(PW3337Config).FullName + "," + typeof(PW3337Config).Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }
        public int ProgramPort { get; set; } = 8888;
    }
}
