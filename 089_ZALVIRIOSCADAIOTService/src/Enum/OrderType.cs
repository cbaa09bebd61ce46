using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    /// 指令类型
    /// </summary>
    public enum OrderType
    {
        /// <summary>
        /// 标准指令
        /// </summary>
        standard = 0,
        /// <summary>
        /// 第三方命令下发
        /// </summary>
        cmd = 1,

        /// <summary>
        /// 属性值修改
        /// </summary>
        propertyupdate = 2,

        /// <summary>
        /// 边缘日志列表获取通知
        /// </summary>
        edgeLog = 3,
    }
}
