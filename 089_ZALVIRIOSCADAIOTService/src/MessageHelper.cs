using System;

namespace ZALVIRIO.SCADA.IOTService
{
    public static class MessageHelper
    {
        private static readonly long TicksUtc1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).Ticks;

        /// <summary>
        /// Unix time of dateTime, in milliseconds or in seconds.
        /// </summary>
        public static long ToTs(DateTime dateTime, bool millisecond = true)
        {
            var tik = millisecond ? TimeSpan.TicksPerMillisecond : TimeSpan.TicksPerSecond;
            return (dateTime.ToUniversalTime().Ticks - TicksUtc1970) / tik;
        }
    }
}
