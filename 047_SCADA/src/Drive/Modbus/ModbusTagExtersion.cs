/*
 * Parses Modbus register names in three forms: six decimal digits like 400001, an area digit
 * followed by four hex digits, and named forms like HR0. Any of these may carry a .bit suffix from
 * 0 to 15. Numeric forms are one-based and become zero-based addresses. Names with a bit suffix
 * reduce to a word address plus a bit, or to a range of word*16+bit.
 */
using System;
using System.Text.RegularExpressions;
namespace SCADA.Drive.Modbus
{
    internal static class ModbusTagExtersion
    {
        public const string FiveBitAddressPattern = @"^[0|1|3|4][0-9a-fA-F]{4}";
        /// <summary>
        /// A six-digit decimal name also matches the five-character pattern, so the six-digit test
        /// comes first.
        /// </summary>
        public const string SixBitAddressPattern = @"^[0|1|3|4][0-9]{5}";
        public static string ModbusAreaParse(this string regName)
        {
            // Once the bit suffix is removed, 400001 gives the area digit 4 and HR0.1 gives HR.
            var str = Regex.Replace(regName, @"\." + bitAddrParrent, "");
            if (Regex.IsMatch(str, SixBitAddressPattern) || Regex.IsMatch(str, FiveBitAddressPattern))
                return str.Substring(0, 1);
            else
                return Regex.Match(str, @"^[a-zA-z]{1,}").Value;
        }
        public static RegRange ModbusRangeParse(this string tagName)
        {
            if (Regex.IsMatch(tagName, SixBitAddressPattern))
            {
                var regMatch_min = Regex.Matches(tagName, SixBitAddressPattern.Replace("^", ""));
                // The first and last matches set the bounds, so 400001~400010 gives 0 to 9.
                var min = int.Parse(regMatch_min[0].Value.Substring(1)) - 1;
                var max = int.Parse(regMatch_min[regMatch_min.Count - 1].Value.Substring(1)) - 1;
                return new RegRange(min, max);
            }
            else if (Regex.IsMatch(tagName, FiveBitAddressPattern))
            {
                var regMatch_min = Regex.Matches(tagName, FiveBitAddressPattern.Replace("^", ""));
                // The four hex digits minus one give the address, so 4000B gives 10.
                var min = regMatch_min[0].Value.Substring(1).HexToInt() - 1;
                var max = regMatch_min[regMatch_min.Count - 1].Value.Substring(1).HexToInt() - 1;
                return new RegRange(min, max);
            }
            else
                return tagName.RangeParse(AddressType.DEC);
        }
        #region MyRegion
        const string bitAddrParrent = @"(0[0-9]|1[0-5]|[0-9])";
        internal static ModbusDataBitReg ModbusDataBitRegParse(this string regName)
        {
            var RealRegName = Regex.Replace(regName, @"\." + bitAddrParrent, "");
            var isFive = RealRegName.IsFivBitAddress();
            var RegRange = RealRegName.ModbusRangeParse();
            string addr;
            if (Regex.IsMatch(RealRegName, SixBitAddressPattern) || Regex.IsMatch(RealRegName, FiveBitAddressPattern))
            {
                // The address is rebuilt as it appears in the name so that the lookbehind finds
                // the bit after it. For 400011.3, Min is 10, the text is 00011 and the bit is 3.
                addr = isFive ? (RegRange.Min + 1).ToString("X4") : (RegRange.Min + 1).ToString("D5");
            }
            else
            {
                addr = RegRange.Min.ToString();
            }
            var bit = Regex.Match(regName, "(?<=" + addr + @"\.)" + bitAddrParrent);
            if (bit != null && bit.Length > 0)
            {
                return new ModbusDataBitReg(RegRange.Min, bit.Length == 0 ? 0 : int.Parse(bit.Value));
            }
            else
            {
                throw new Exception("位读取时寄存器地址设置不正确，请使用 HR0.1类似的地址格式");
            }
        }
        internal static RegRange MobdusDataRegBitParse(this string regName)
        {
            var RealRegName = Regex.Replace(regName, @"\." + bitAddrParrent, "");
            var isFive = RealRegName.IsFivBitAddress();
            var RegRange = RealRegName.ModbusRangeParse();
            string addr_min, addr_max;
            if (Regex.IsMatch(RealRegName, SixBitAddressPattern) || Regex.IsMatch(RealRegName, FiveBitAddressPattern))
            {
                addr_min = isFive ? (RegRange.Min + 1).ToString("X4") : (RegRange.Min + 1).ToString("D5");
                addr_max = isFive ? (RegRange.Max + 1).ToString("X4") : (RegRange.Max + 1).ToString("D5");
            }
            else
            {
                addr_min = RegRange.Min.ToString();
                addr_max = RegRange.Max.ToString();
            }
            var bitMin = Regex.Match(regName, "(?<=" + addr_min + @"\.)" + bitAddrParrent);
            var bitMax = Regex.Match(regName, "(?<=" + addr_max + @"\.)" + bitAddrParrent);
            // For 400003.3~400005.1 the bounds are 2*16+3=35 to 4*16+1=65. A single name such as
            // 400003.3 runs to bit 15 of its word, which is 47.
            var min = RegRange.Min * 16 + int.Parse(bitMin.Value);
            var max = RegRange.Max * 16 + (addr_min == addr_max ? 15 : int.Parse(bitMax.Value));
            return new RegRange(min, max);
        }
        #endregion

        public static int ModbusAddrParse(this string regName)
        {
            return regName.ModbusRangeParse().Min;
        }

        public static bool IsFivBitAddress(this string regName)
        {
            var RealRegName = Regex.Replace(regName, @"\." + bitAddrParrent, "");
            // Returns true for every name that is not six decimal digits, including named forms
            // like HR0.
            return !Regex.IsMatch(RealRegName, SixBitAddressPattern);
        }

    }
}
