using System;

namespace ZALVIRIO.SCADA.DataHelper.Entities
{
    /// <summary>
    /// String is zero, which is why DbColumn holds this type as nullable.
    /// </summary>
    public enum ColumnDataType
    {
        /// <summary>
        /// 字符串
        /// </summary>
        String,
        /// <summary>
        /// 浮点
        /// </summary>
        Float,
        /// <summary>
        /// 整形
        /// </summary>
        Integer,
        /// <summary>
        /// 布尔
        /// </summary>
        Boolean
    }
}
