/*
 * ConvertBack accepts only whole-number text within int range after trimming: "3.0", "3000000000"
 * and null all yield DBNull.Value, while " 42 " yields 42.
 */
namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// int类型的excel转换器
    /// </summary>
    public class IntConverter : IExcelConverter
    {
        /// <summary>
        /// int类型转成excel时，直接返回原值
        /// </summary>
        public object Convert(object value)
        {
            return value;
        }

        /// <summary>
        /// excel导出时，尝试是否能转换为int，转换失败 返回 DBNull.Value
        /// </summary>
        public object ConvertBack(object value)
        {
            if (int.TryParse(value?.ToString()?.Trim(), out int val))
            {
                return val;
            }
            return System.DBNull.Value;
        }

    }
}
