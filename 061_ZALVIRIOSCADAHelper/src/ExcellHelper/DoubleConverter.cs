/*
 * Convert passes values through. ConvertBack parses trimmed text as a double and returns
 * DBNull.Value, not null, when input is null or unparsable.
 */
namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// double类型的转换器
    /// </summary>
    public class DoubleConverter : IExcelConverter
    {
        public object Convert(object value)
        {
            return value;
        }

        public object ConvertBack(object value)
        {
            if (double.TryParse(value?.ToString().Trim(), out double valInt))
            {
                return valInt;
            }
            return System.DBNull.Value;
        }
    }
}
