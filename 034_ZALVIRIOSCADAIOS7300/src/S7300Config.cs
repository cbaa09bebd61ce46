using ZALVIRIO.SCADA.IO.S71200;

namespace ZALVIRIO.SCADA.IO.S7300
{
    /// <summary>
    /// 西门子S7-300配置: the S7-1200 settings (SLOT, string format, package length) under the
    /// S7-300 driver's own ClassType. The device raises a SLOT below 2 to 2 for the called TSAP.
    /// </summary>
    public class S7300Config : S71200Config
    {
        public override string ClassType
        {
            get => typeof(S7300Config).FullName + "," + typeof(S7300Config).Assembly.ManifestModule.Name;
            set { }
        }
    }
}
