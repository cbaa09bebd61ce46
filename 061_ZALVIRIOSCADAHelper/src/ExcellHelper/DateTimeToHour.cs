/*
 * Convert shows a DateTime as 24-hour "HH:mm" text and leaves other values as they are.
 * ConvertBack parses date-time text, so "08:30" becomes 08:30 on the current date, and bad input
 * gives null.
 */
using System;

namespace ZALVIRIO.SCADA.Helper.ExcellHelper
{
    public class DateTimeToHour : IExcelConverter
    {
        /// <summary>
        /// DateTime类型转换为HH:mm格式的字符串，其他类型直接返回原值
        /// </summary>
        public object Convert(object value)
        {
            if (value is DateTime)
            {
                DateTime dateTime = (DateTime)value;
                return dateTime.ToString("HH:mm");
            }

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
