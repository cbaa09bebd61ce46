/*
 * Convert passes values through. ConvertBack parses trimmed text as a float with current culture
 * rules and gives DBNull.Value for null or unparsable input.
 */
namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// Float类型的转换器
    /// </summary>
    public class FloatConverter : IExcelConverter
    {
        public object Convert(object value)
        {
            return value;
        }

        /// <summary>
        /// ConvertBack
        /// </summary>
        public object ConvertBack(object value)
        {
            if (float.TryParse(value?.ToString().Trim(), out float valInt))
            {
                return valInt;
            }
            return System.DBNull.Value;
        }
    }
}
