using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    internal static class NXTHelper
    {

        public static bool ResultToBool(this string str) => str == "OK";
        public static string BoolToResult(this bool val)
        {
            if (val == false)
                return "NG";
            return "OK";
        }

        /// <summary>
        /// 将命令封装成设备的形式
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static List<byte> CommandWarp(this string str)
        {
            // ASCII encoding turns non-ASCII characters into '?'.
            List<byte> bys = Encoding.ASCII.GetBytes(str).ToList();
            // The frame is wrapped as STX (0x02), the body, then ETX (0x03).
            bys.Insert(0, 0x02);
            bys.Add(0x03);
            return bys;
        }

        /// <summary>
        /// 格式化时间(yyyyMMddHHmmss 或 yyyyMM-ddHHmmss)
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static DateTime DateTimePares(this string str)
        {
            DateTime time;
            // The 14-digit "yyyyMMddHHmmss" the encoders write is read, and so is "yyyyM-ddHHmmss",
            // where a month of one or two digits is followed by a dash.
            if (DateTime.TryParseExact(str, new[] { "yyyyMMddHHmmss", "yyyyM-ddHHmmss" }, CultureInfo.CurrentCulture, DateTimeStyles.None, out time))
            {
                return time;
            }
            else
                throw new Exception("日期格式错误");
        }

    }
}
