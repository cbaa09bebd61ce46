using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.Micro500
{
    /// <summary>
    /// 罗克韦尔 MicroLogix/Micro800 通讯参数配置
    /// </summary>
    public class Micro500Config : PlcProtocolConfig
    {
        public override string ClassType { get => typeof(Micro500Config).FullName + "," + typeof(Micro500Config).Assembly.ManifestModule.Name; set { } }
    }
}
