/*
 * Supplies string and byte helpers for register addressing, plus event-argument and
 * serial-settings types. Register names such as "D1000" or "MW0010~0020" are split into an area
 * prefix (AreaParse) and a number or range (AddrParse, RangeParse) in decimal, octal, hex or
 * binary, and IntToAddr turns numbers back into that text. AddrParse returns 0 on any failure,
 * whereas RangeParse and MixOctRangeParse throw. The remaining helpers size request bodies, align
 * address ranges, split name lists and reverse byte groups.
 */
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SCADA.Drive
{
    /// <summary>
    /// Carries a register's old and new values as untyped objects.
    /// </summary>
    public class RegReadValueChangedEventArgs : EventArgs
    {
        public object NewValue { get; set; }

        public object OldValue { get; set; }
    }

    /// <summary>
    /// Same shape as RegReadValueChangedEventArgs, but with nullable integers for the two values.
    /// </summary>
    public class RegValueChangedEventArgs : EventArgs
    {
        public int? NewValue { get; set; }

        public int? OldValue { get; set; }
    }

    /// <summary>
    /// Serial line settings; MinInterval and TimeOut start at 0, and no property here raises a
    /// change notification.
    /// </summary>
    public class SerialModel : BaseNotifyPropertyChanged
    {
        /// <summary>
        /// 端口名称
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public int BaudRate { get; set; }

        /// <summary>
        /// 奇偶校验
        /// </summary>
        public Parity Parity { get; set; }

        /// <summary>
        /// 数据位
        /// </summary>
        public int DataBits { get; set; }

        /// <summary>
        /// 停止位
        /// </summary>
        public StopBits StopBits { get; set; }

        /// <summary>
        /// 最小发送间隔
        /// </summary>
        public int MinInterval { get; set; } = 0;

        public int TimeOut { get; set; } = 0;

        /// <summary>
        /// With Parity.None and StopBits.One this gives e.g. "COM1,9600,None,8,One[0:0]", since
        /// enum values print by name.
        /// </summary>
        public override string ToString()
        {
            return $"{PortName},{BaudRate},{Parity},{DataBits},{StopBits}[{TimeOut}:{MinInterval}]";
        }
    }

    public static class TagExtersion
    {
        /// <summary>
        /// 地址是否在范围内
        /// </summary>
        /// <param name="list"></param>
        /// <param name="Addr"></param>
        /// <returns></returns>
        public static bool AddrInRange(this List<RegRange> list, uint Addr)
        {
            // Both bounds are inclusive; an empty list gives false.
            foreach (var regRange in list)
            {
                if (Addr >= regRange.Min && Addr <= regRange.Max) return true;
            }
            return false;
        }

        #region string

        /// <summary>                                                                
        /// 解析字符串，获取字符串的区域                                                                
        /// </summary>                                                                
        /// <param name="tagName">地址，比如MW0,M100，读取区域结果为MW,M</param>                                                                
        /// <returns></returns>                                                                
        public static string AreaParse(this string tagName)
        {
            // Takes the run of leading letters after trimming, e.g. "MW0" gives "MW" and " D100"
            // gives "D"; a name with no leading letter gives an empty string, and a null name
            // throws on Trim.
            return Regex.Match(tagName.Trim(), "^[a-zA-z]{1,}").Value;
        }

        /// <summary>
        /// 解析PLC地址，从字符串中获取数值
        /// </summary>
        /// <param name="tagName">十进封装地址，比如 D1000 ，M80，M11，获取数值结果是1000，80，11</param>
        /// <param name="addressType">寄存器格式</param>
        /// <returns></returns>
        public static int AddrParse(this string tagName, AddressType addressType = AddressType.DEC)
        {
            // Every failure, including an int.Parse overflow or a converter exception, is
            // swallowed and ends in the final return 0, so 0 also means the name could not be
            // parsed.
            try
            {
                if (addressType == AddressType.DEC)
                {
                    // The lookbehind needs at least one non-space character before the digits, so
                    // matching starts after the area prefix: "D1000" yields "1000" and so 1000.
                    var matsh = Regex.Match(tagName, @"(?<=^\S{1,})\d{1,}").Value;
                    if (matsh?.Length > 0)
                    {
                        return int.Parse(matsh);
                    }
                }
                if (addressType == AddressType.OCT)
                {
                    var matsh = Regex.Match(tagName, @"(?<=^\S{1,})[0-7]{1,}").Value;
                    if (matsh?.Length > 0)
                    {
                        return MsgExtersion.OctToInt(matsh);
                    }
                }
                if (addressType == AddressType.HEX)
                {
                    // A hex address must begin with a decimal digit, so "MW0A" matches "0A" while
                    // the prefix letters are skipped; IntToAddr prefixes hex text that starts with
                    // a letter with 0 so it can be read back here.
                    var matsh = Regex.Match(tagName, @"(?<=^\S{1,})\d[0-9a-fA-F]{0,}").Value;
                    if (matsh?.Length > 0)
                    {
                        return MsgExtersion.HexToInt(matsh);
                    }
                }
                if (addressType == AddressType.BIN)
                {
                    var matsh = Regex.Match(tagName, @"(?<=^\S{1,})[0-1]{1,}").Value;
                    if (matsh?.Length > 0)
                    {
                        return MsgExtersion.BinToInt(matsh);
                    }
                }
            }
            catch (Exception)
            {
            }
            return 0;
        }

        public static RegRange RangeParse(this string tagName, AddressType addressType = AddressType.DEC)
        {
            // Unlike AddrParse this throws when no number is found. Only the first and last
            // numbers count, so "D1000~1100" gives 1000..1100, "D5" gives 5..5, and numbers in
            // between are ignored. The order of start and end is not checked, and an address type
            // with no branch here, such as MixHex, leaves the range at 0..0.
            int startAddr = 0, endAddr = 0;
            if (addressType == AddressType.DEC)
            {
                var collection = Regex.Matches(tagName, @"\d{1,}");
                if (!(collection.Count > 0))
                {
                    throw new Exception($"{tagName}没有找到有效地址,请使用\"D1000~1100\"类似格式");
                }

                startAddr = int.Parse(collection[0].Value);
                endAddr = int.Parse(collection[collection.Count - 1].Value);
            }
            else if (addressType == AddressType.BIN)
            {
                var matchs = Regex.Matches(tagName, @"[0,1]{1,}");
                if (!(matchs.Count > 0))
                {
                    throw new Exception("没有找到有效的而进制地址");
                }
                startAddr = matchs[0].Value.BinToInt();
                endAddr = matchs[matchs.Count - 1].Value.BinToInt();
            }
            else if (addressType == AddressType.OCT)
            {
                var matchs = Regex.Matches(tagName, @"[0-7]{1,}");
                if (!(matchs.Count > 0))
                {
                    throw new Exception("没有找到有效的8进制地址");
                }

                startAddr = MsgExtersion.StrToOct(matchs[0].Value);
                endAddr = MsgExtersion.StrToOct(matchs[matchs.Count - 1].Value);
            }
            else if (addressType == AddressType.HEX)
            {
                // Matches must start with a decimal digit, so area letters that are also hex
                // digits, like the B of "MB", are not taken as address: "MB0010A~0011F" gives the
                // runs "0010A" and "0011F".
                var matchs = Regex.Matches(tagName, @"\d{1}[0-9a-fA-F]{0,}");
                if (!(matchs.Count > 0))
                {
                    throw new Exception($"{tagName}没有找到有效地址,16进制地址请以数字开头,以字母开头的请在前面补0");
                }

                startAddr = matchs[0].Value.HexToInt();
                endAddr = matchs[matchs.Count - 1].Value.HexToInt();
            }

            return new RegRange(startAddr, endAddr);
        }

        public static RegRange MixOctRangeParse(this string regRangeName)
        {
            // Takes decimal digit runs, converts the first and last with OctToInt, and throws when
            // no number is found or the check on those two runs fails.
            var matns = Regex.Matches(regRangeName, @"\d{1,}");
            if (matns.Count > 0)
            {
                if (Regex.IsMatch(matns[0].Value, @"[0-7]+$") && Regex.IsMatch(matns[matns.Count - 1].Value, @"[0-7]+$"))
                {
                    var addrStart = matns[0].Value.OctToInt();
                    var addrEnd = matns[matns.Count - 1].Value.OctToInt();
                    return new RegRange(addrStart, addrEnd);
                }
                else
                {
                    throw new Exception("8进制地址设置不正确");
                }
            }
            else
            {
                throw new Exception("8进制寄存器格式不正确");
            }
        }

        public static int RequestBodyCount(this AddressWidth addressLayout, int dataLength)
        {
            // Converts a count of units into a byte count: 10 Int16 registers give 20 bytes and 10
            // Int32 values give 40, bits are divided by 8 with truncation so 10 bits give 1, and
            // an unknown width gives 0.
            switch (addressLayout)
            {
                case AddressWidth.AddressLayoutBit:
                    return dataLength / 8;

                case AddressWidth.AddressLayoutByte:
                    return dataLength;

                case AddressWidth.AddressLayoutInt16:
                    return dataLength * 2;

                case AddressWidth.AddressLayoutInt32:
                    return dataLength * 4;

                default:
                    break;
            }
            return 0;
        }

        /// <summary>
        /// 动态地址对齐，向后对齐
        /// </summary>
        /// <param name="regRange"></param>
        /// <param name="addressAlignmentType"></param>
        /// <returns></returns>
        public static RegRange AddressAlignment(this RegRange regRange, AddressAlignmentType addressAlignmentType = AddressAlignmentType.HEX)
        {
            // m is the numeric value of the alignment enum; the start is rounded down to a
            // multiple of m and the length rounded up to one. With m = 16, Min 18 and Max 40:
            // newMin = 16, length = ceil(25 / 16) * 16 = 32, so the result is 16..47. An enum
            // value of 0 throws DivideByZeroException.
            int m = (int)addressAlignmentType;
            int newMin = (regRange.Min / m) * m;
            int charLength = (int)Math.Ceiling((regRange.Max - newMin + 1) * 1.0 / m) * m;
            return new RegRange(newMin, newMin + charLength - 1);
        }

        public static int AddressAlignment(this int address, AddressAlignmentType addressAlignmentType = AddressAlignmentType.HEX)
        {
            // Rounds down to a multiple of the alignment, e.g. 37 with an alignment of 16 gives
            // 32.
            return address - address % (int)addressAlignmentType;
        }

        public static int CharToInt(this string str, Encoding encoding = null)
        {
            int result = 0;
            if (encoding == null) encoding = Encoding.UTF8;

            // Packs at most the first four encoded bytes, least significant first: "AB" in UTF-8
            // gives 0x41 + (0x42 << 8) = 0x4241. A fourth byte of 0x80 or more lands in the sign
            // bit and makes the result negative.
            var s = encoding.GetBytes(str);
            for (int i = 0; i < Math.Min(s.Length, 4); i++)
            {
                result += s[i] << (i * 8);
            }
            return result;
        }

        public static string IntToAddr(this int addr, AddressType addressType = AddressType.DEC)
        {
            switch (addressType)
            {
                case AddressType.BIN:
                    return Convert.ToString(addr, 2);

                case AddressType.DEC:
                    return addr.ToString();

                case AddressType.HEX:
                    // Hex text starting with A–F gets a leading 0 because the hex parsers here
                    // need a leading decimal digit to read it back.
                    var hex = addr.IntToHex().ToUpper();
                    if (hex[0] >= 'A' && hex[0] <= 'F') return "0" + hex;
                    else return hex;

                case AddressType.OCT:
                    return addr.IntToOct();

                default:
                    break;
            }
            // Types without a case above, such as MixHex, fall back to decimal text.
            return addr.ToString();
        }

        public static string IntToAddr(this int addr, RegArea regArea)
        {
            // Prefixes the area name, e.g. area "D" with a decimal type and 100 gives "D100".
            return $"{regArea.AreaName}{addr.IntToAddr(regArea.AddressType)}";
        }

        #endregion string

        /// <summary>
        /// 以分隔符分割寄存器名称字符串，以非用逗号，句号隔开，分号分割。
        /// </summary>
        /// <param name="regNames"></param>
        /// <returns></returns>
        public static List<string> SplitRegNames(this string regNames)
        {
            // Runs of ASCII or full-width commas and semicolons collapse to one ";", the ends are
            // trimmed, then the text is split: "D1,D2；；D3" gives D1, D2, D3. Spaces are kept, and
            // an empty input gives a list holding one empty string.
            return Regex.Replace(regNames, @"[,|，|;|；]{1,}", ";").Trim(';').Split(';').ToList();
        }

        /// <summary>
        /// The three public swaps differ only in name; each passes straight to BytesSwap.
        /// </summary>
        public static byte[] TowByteSwap(this byte[] src, int width)
        {
            return BytesSwap(src, width);
        }

        public static byte[] FourByteSwap(this byte[] src, int width)
        {
            return BytesSwap(src, width);
        }

        public static byte[] OCTByteSwap(this byte[] src, int width)
        {
            return BytesSwap(src, width);
        }

        private static byte[] BytesSwap(byte[] src, int width)
        {
            var list = src.ToList();
            // Whole width-sized groups are reversed while bytes inside a group keep their order:
            // {1,2,3,4,5} with width 2 gives {3,4,1,2}, dropping the trailing byte that fills no
            // group. Fewer bytes than one group returns the input array itself, and width 0 throws
            // DivideByZeroException.
            int count = src.Length / width;
            if (count < 1) return src;
            List<List<byte>> groutSet = new List<List<byte>>();
            for (int i = 0; i < count; i++)
            {
                List<byte> item = new List<byte>();
                for (int j = 0; j < width; j++)
                {
                    item.Add(src[(i * width) + j]);
                }
                groutSet.Add(item);
            }
            groutSet.Reverse();
            List<byte> rst = new List<byte>();
            foreach (var gItem in groutSet)
            {
                rst.AddRange(gItem);
            }
            return rst.ToArray();
        }
    }
}
