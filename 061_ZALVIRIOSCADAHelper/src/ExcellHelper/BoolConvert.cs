/*
 * Maps values to the strings "true" or "false": anything but case-insensitive "true", even null,
 * gives "false". ConvertBack yields false for unparsable text.
 */
using System;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// Bool类型的转换器
    /// </summary>
    public class BoolConvert : IExcelConverter
    {
        public object Convert(object value)
        {
            return value?.ToString().ToLower() == "true" ? "true" : "false";
        }

        public object ConvertBack(object value)
        {
            bool res = bool.TryParse(value?.ToString().Trim().ToLower(), out bool resBool);
            return res && resBool;
        }
    }
}
