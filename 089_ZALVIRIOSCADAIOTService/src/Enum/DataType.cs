using System;

namespace ZALVIRIO.SCADA.IOTService.Enum
{
    /// <summary>
    /// 数据类型
    /// </summary>
    public enum DataType
    {
        /// <summary>
        ///设备上传的数据
        /// </summary>
        ReportData,

        /// <summary>
        /// 响应命令
        /// </summary>
        Response,

        /// <summary>
        /// 申请命令
        /// </summary>
        Request,

        /// <summary>
        /// 确认命令
        /// </summary>
        Ack
    }
}
