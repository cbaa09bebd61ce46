using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    ///  IOT上报类型
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public enum IOTReportType
    {
        /// <summary>
        /// 数据上报
        /// </summary>
        DataReport,
        /// <summary>
        /// 物模型上报
        /// </summary>
        ThingInfoReport
    }
}
