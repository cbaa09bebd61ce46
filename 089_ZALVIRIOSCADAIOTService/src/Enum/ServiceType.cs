using System;

namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    /// 服务类型
    /// </summary>
    public enum ServiceType
    {
        /// <summary>
        /// 属性改变通知
        /// </summary>
        ChangePropertyValue,

        /// <summary>
        /// 属性值修改
        /// </summary>
        Program
    }
}
