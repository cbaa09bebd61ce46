namespace ZALVIRIO.SCADA.IO.CNC.Syntec
{
    public class SyntecConfig : CNCConfig
    {
        public override string ClassType
        {
            get { return typeof(SyntecConfig).FullName + "," + typeof(SyntecConfig).Assembly.ManifestModule.Name; }
            set { }
        }

        public SyntecConfig()
        {
            Version = "V4";
        }

        public override string ToString()
        {
            return $"{IpAddress},{Version}";
        }
    }
}
