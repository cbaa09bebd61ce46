/*
 * Produces identifiers: random GUIDs, a 64-bit value from GUID bytes, a GUID whose last six bytes
 * carry the current date and time, and snowflake ids from one shared IdWorker.
 */
using System;

namespace ZALVIRIO.SCADA.Common.Helper
{
    public static class GenerateUid
    {

        public static Guid GenerateGuid()
        {
            return Guid.NewGuid();
        }

        public static long GenerateGuidToInt64()
        {
            // Uses the first 8 of the GUID's 16 bytes.
            return BitConverter.ToInt64(Guid.NewGuid().ToByteArray(), 0);
        }

        public static Guid GenerateComb()
        {
            byte[] guidArray = Guid.NewGuid().ToByteArray();
            DateTime baseDate = new DateTime(1900, 1, 1);

            DateTime now = DateTime.Now;
            TimeSpan days = new TimeSpan(now.Ticks - baseDate.Ticks);
            TimeSpan timeOfDay = now.TimeOfDay;
            // Counts days since 1900-01-01 and the time of day divided by 3.333333 ms, both from
            // local time.
            byte[] daysArray = BitConverter.GetBytes(days.Days);
            byte[] milliSecondsArray = BitConverter.GetBytes((long)(timeOfDay.TotalMilliseconds / 3.333333));

            Array.Reverse(daysArray);
            Array.Reverse(milliSecondsArray);

            // After reversal the low bytes come last. Day 45000 (0xAFC8) writes AF C8 into bytes
            // 10 and 11, and the low four bytes of the time count go into bytes 12 to 15.
            Array.Copy(daysArray, daysArray.Length - 2, guidArray, guidArray.Length - 6, 2);
            Array.Copy(milliSecondsArray, milliSecondsArray.Length - 4, guidArray, guidArray.Length - 4, 4);
            return new Guid(guidArray);

        }

        /// <summary>
        /// Worker and datacenter ids are both 0 for every id made here.
        /// </summary>
        static readonly IdWorker IdWorker = new IdWorker(0, 0);

        public static long GenerateSnowFlake()
        {
            return IdWorker.NextId();
        }
    }
}
