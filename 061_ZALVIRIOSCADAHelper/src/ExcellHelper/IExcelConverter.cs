using System;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common;
using System.Linq.Expressions;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// 转换接口
    /// </summary>
    public interface IExcelConverter
    {
        /// <summary>
        /// 正转换
        /// </summary>
        /// <param name="value">实体类值</param>
        /// <returns>包装后的值</returns> 
        object Convert(Object value);

        /// <summary>
        /// 反转换
        /// </summary>
        /// <param name="value">需要解包的值</param>
        /// <returns></returns>
        object ConvertBack(Object value);
    }
}
