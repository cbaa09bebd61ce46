using System;

namespace ZALVIRIO.SCADA.Database.Utilities
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// A timestamp literal in SQL form, e.g. 2024-05-01 08:30:00.123.
        /// </summary>
        public static string ToTs(this DateTime dateTime)
        {
            return dateTime.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
