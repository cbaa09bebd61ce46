/*
 * Holds Heidenhain protocol settings on the base PLC config; only ClassType is overridden.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.Heidenhain
{
    /// <summary>
    /// 海德汉通讯参数配置
    /// </summary>
    public class HeidenhainConfig : PlcProtocolConfig
    {
        public override string ClassType { get => typeof(HeidenhainConfig).FullName + "," + typeof(HeidenhainConfig).Assembly.ManifestModule.Name; set { } }
    }
}
