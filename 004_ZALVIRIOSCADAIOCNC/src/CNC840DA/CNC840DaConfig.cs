/*
 * Reports its full type name and module file name as ClassType; assigning ClassType does nothing.
 */
namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA
{
    public class CNC840DaConfig : CNCConfig
    {
        public override string ClassType
        {
            get { return typeof(CNC840DaConfig).FullName + "," + typeof(CNC840DaConfig).Assembly.ManifestModule.Name; }
            set { }
        }
    }
}
