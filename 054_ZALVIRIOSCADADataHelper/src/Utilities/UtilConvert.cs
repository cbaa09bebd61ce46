using System;

namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    /// <summary>
    /// Lenient conversions used on folder names, file names and loosely typed values: a value that
    /// cannot be converted gives the type's default instead of throwing.
    /// </summary>
    public static class UtilConvert
    {
        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public static int ObjToInt(object thisValue)
        {
            if (thisValue == null || thisValue == DBNull.Value) return 0;
            return int.TryParse(thisValue.ToString(), out int result) ? result : 0;
        }

        public static long ObjToLong(this object thisValue)
        {
            if (thisValue == null || thisValue == DBNull.Value) return 0;
            return long.TryParse(thisValue.ToString(), out long result) ? result : 0;
        }

        public static bool ObjToBool(object thisValue)
        {
            if (thisValue == null || thisValue == DBNull.Value) return false;
            return bool.TryParse(thisValue.ToString(), out bool result) && result;
        }

        /// <summary>
        /// A DateTime is returned as it is; text such as a "yyyy-MM-dd" folder name is parsed;
        /// anything else gives DateTime.MinValue.
        /// </summary>
        public static DateTime ObjToDate(object thisValue)
        {
            if (thisValue is DateTime dateTime) return dateTime;
            if (thisValue == null || thisValue == DBNull.Value) return DateTime.MinValue;
            return DateTime.TryParse(thisValue.ToString(), out DateTime result) ? result : DateTime.MinValue;
        }

        /// <summary>
        /// Milliseconds since 1970-01-01 UTC; a local or unspecified time is taken as local time.
        /// </summary>
        public static long ToUnixTime(this DateTime dateTime)
        {
            return (long)(dateTime.ToUniversalTime() - UnixEpoch).TotalMilliseconds;
        }

        /// <summary>
        /// The UTC time of a millisecond Unix timestamp.
        /// </summary>
        public static DateTime FromUnixTime(long unixTimeInMillis)
        {
            return UnixEpoch.AddMilliseconds(unixTimeInMillis);
        }
    }
}
