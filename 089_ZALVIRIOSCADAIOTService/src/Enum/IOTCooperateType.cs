using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    /// IOT协同类型
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum IOTCooperateType
    {
        /// <summary>
        /// 文件下发
        /// </summary>
        FileIssued,

        /// <summary>
        /// 固件升级
        /// </summary>
        FirmwareUpgrade,

        /// <summary>
        /// 指令下发
        /// </summary>
        OrderIssued,

        /// <summary>
        /// 边缘配置
        /// </summary>
        EdgeConfigAddress,
        /// <summary>
        /// 拉取组态工程
        /// </summary>
        PullProject
    }
}
