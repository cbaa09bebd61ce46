/*
 * Holds the connection settings for a Fanuc CNC. The constructor sets the default port to 8193,
 * ToString renders the settings as "ip,port", and ClassType reports the runtime type name together
 * with its module file name.
 */
using ZALVIRIO.SCADA.IO.CNC.Fanuc.Enum;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.CNC.Fanuc
{
    public class FanucConfig : CNCConfig
    {
        public override string ClassType
        {
            get { return typeof(FanucConfig).FullName + "," + typeof(FanucConfig).Assembly.ManifestModule.Name; }
            set { }
        }

        public FanucConfig()
        {
            Port = 8193;
        }

        public override string ToString()
        {
            return $"{IpAddress},{Port}";
        }
    }
}
