/*
 * Both directions return the value, ConvertBack as its text. ConvertBack calls ToString with no
 * null check, so null input throws.
 */
using System;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    /// <summary>
    /// string类型的转换器
    /// </summary>
    public class StringConverter : IExcelConverter
    {
        public object Convert(object value)
        {
            return value;
        }

        public object ConvertBack(object value)
        {
            return value.ToString();
        }
    }
}
