/*
 * Convert passes values through unchanged. ConvertBack parses trimmed text as a DateTime with
 * current culture rules and returns null for null or unparsable input.
 */
using System;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// DateTimeConverter
    /// </summary>
    public class DateTimeConverter : IExcelConverter
    {
        public object Convert(object value)
        {
            return value;
        }

        public object ConvertBack(object value)
        {
            if (DateTime.TryParse(value?.ToString().Trim(), out DateTime valInt))
            {
                return valInt;
            }
            return null;
        }
    }
}
