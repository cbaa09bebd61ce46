/*
 * Holds this device's protocol settings, adding ProgramPort (default 8888). ClassType always
 * returns the class's full name and module name and ignores assignment.
 */
namespace ZALVIRIO.SCADA.IO.DranoTia
{
    using ZALVIRIO.SCADA.IOCore.Device;

    public class DranoTiaConfig : PlcProtocolConfig
    {
        public override string ClassType
        {
            get => typeof(DranoTiaConfig).FullName + "," + typeof(DranoTiaConfig).Assembly.ManifestModule.Name;
            set { }
        }

        /// <summary>
        /// 增加访问程序固件端口
        /// </summary>
        public int ProgramPort { get; set; }= 8888;
    }

}
