/*
 * Settings for the LDI device. LogModel picks the receive log: "简单" logs only the event name and
 * message id, and any other value logs the full XML.
 */
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.EAP.OrboTechLDI;
public class OrboTechLDIConfig : ProtocolConfig
{
    public override string ClassType
    {
        get => typeof(OrboTechLDIConfig).FullName + "," + typeof(OrboTechLDIConfig).Assembly.ManifestModule.Name;
        set { }
    }

    /// <summary>
    /// 日志模式
    /// 简单 ：只打印EventName + SerialId
    /// 详细 ：打印所有内容
    /// </summary>
    public string LogModel { get; set; } = "简单";

}
