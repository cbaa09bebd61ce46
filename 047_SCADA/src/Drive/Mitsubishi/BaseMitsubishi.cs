/*
 * Adds Mitsubishi-style register naming on top of BaseProtocol. This covers octal and hex address
 * areas, plus a mixed form where a word register and a hex bit index are written together, as in
 * D0.A. ReadNReg turns a start name and a count into range text and caches it.
 * GetRegistersByRangeName expands range text into named RegInfo entries, and LoadRegs maps a
 * decoded reply onto mixed bit registers. The extension class at the end converts word.bit text to
 * one bit number, word*16+bit, and the other methods turn bit numbers back into word.bit names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SCADA.Drive.Mitsubishi
{
    public abstract class BaseMitsubishi : BaseProtocol
    {
        /// <summary>
        /// 用于三菱
        /// </summary>
        /// <param name="comm">通信端口</param>
        /// <param name="address">设定地址</param>
        public BaseMitsubishi(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {

        }
        protected BaseMitsubishi(Comm.IComm commWay, int addr) : base(commWay, addr)
        {
        }

        /// <summary>
        /// 读取长度适合于要读取的最大长度的
        /// 可用于一次性读取数据
        /// </summary>
        /// <param name="regName">基地址</param>
        /// <param name="length">长度</param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            // The key joins the name and the count, so D100 with 5 and D100 with 6 are cached
            // separately. Each key's range text is built once and then reused.
            string key = $"{regName}_{length}";
            if (!RegLenRegRangeName.TryGetValue(key, out string regNameRange))
            {
                RegArea area = GetRegArea(regName);
                if (length == 1)
                {
                    regNameRange = regName;
                }
                else if (area.AddressType == AddressType.OCT)
                {
                    // The end address is counted as an integer and written back in octal. If X10
                    // parses to 8, a length of 4 ends at 11, which gives X10~13.
                    regNameRange = regName + "~" + (regName.AddrParse(area.AddressType) + (length - 1)).IntToOct();
                }
                else if (area.AddressType == AddressType.HEX)
                {
                    // Hex areas work the same way with hex text. A start of 0x1A with a length of
                    // 3 ends at 0x1C.
                    regNameRange = regName + "~" + (regName.AddrParse(area.AddressType) + length - 1).IntToHex();
                }
                else if (area.AddressType == AddressType.MixHex)
                {
                    // Mixed names are counted in bits. D0.A is bit 10, so a length of 8 ends at
                    // bit 17, written as word 17>>4=1 and bit 17%16=1. This gives D0.A~1.1, where
                    // the end part has no area name.
                    var regRang = regName.DataRegBitRangeParse(AddressType.DEC);
                    var end = regRang.Min + length - 1;
                    regNameRange = regName + $"~{end >> 4}.{end % 16:X}";
                }
                else
                {
                    // Every other area type is decimal, so D100 with a length of 5 gives D100~104.
                    regNameRange = regName + $"~{regName.AddrParse(AddressType.DEC) + length - 1}";
                }
                RegLenRegRangeName.TryAdd(key, regNameRange);
            }
            return ReadNReg(regNameRange);
        }
        protected override Dictionary<string, RegInfo> LoadRegs(RegRange regRange, RegArea regArea, BaseMessage message)
        {
            Dictionary<string, RegInfo> LoadedRegs = new Dictionary<string, RegInfo>();
            // Only error-free replies for mixed areas are mapped here; every other case goes to
            // the base implementation.
            if (string.IsNullOrEmpty(message.ErrorMsg) && regArea.AddressType == AddressType.MixHex)
            {
                if (regArea.AddressType == AddressType.MixHex)
                {
                    // The reply data is taken to start at bit 0 of the word that holds Min, so the
                    // leading bits are skipped. For Min 10 and Max 17, from is 0, skip is 10, and
                    // i runs from 10 to 17, naming D0.A to D0.F, then D1.0 and D1.1.
                    int from = regRange.Min - (regRange.Min % 16);
                    int skipCount = regRange.Min - from;
                    // The loop also stops at the count of decoded values, so a short reply yields
                    // fewer registers.
                    for (int i = skipCount; i < Math.Min(message.Data.Count, regRange.Max - from + 1); i++)
                    {
                        var bitAddr = from + i;
                        string regName;
                        // Word numbers follow the notation of the parent area, and the bit is
                        // always one hex digit. ParentRegArea must already be set, as
                        // GetRegistersByRangeName does.
                        if (regArea.ParentRegArea.AddressType == AddressType.HEX)
                        {
                            regName = $"{regArea.AreaName}{GetHexAddr(bitAddr >> 4)}.{bitAddr % 16:X}";
                        }
                        else
                        {
                            regName = $"{regArea.AreaName}{bitAddr >> 4}.{bitAddr % 16:X}";
                        }
                        RegInfo regInfo = new RegInfo(this, regName, regArea, bitAddr)
                        { Value = message.Data[i] };
                        LoadedRegs.Add(regInfo.RegName, regInfo);
                    }
                }
                return LoadedRegs;
            }
            else
                return base.LoadRegs(regRange, regArea, message);
        }
        /// <summary>
        /// 根据起始寄存器来获取区域内的寄存器(方便显示使用)
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            // Null or empty text yields an empty dictionary, and other text is upper-cased before
            // it is parsed.
            if (string.IsNullOrEmpty(regNameRange)) return new Dictionary<string, RegInfo>();
            regNameRange = regNameRange.ToUpper();
            RegArea area = GetRegArea(regNameRange);
            switch (area.AddressType)
            {
                case AddressType.OCT:
                    {
                        RegRange RangeStr = TagExtersion.RangeParse(regNameRange, area.AddressType);
                        // The start is aligned down to a multiple of 8 and the loop offset undoes
                        // this. The result is RangeLength addresses starting at Min, each named in
                        // octal.
                        int min = RangeStr.Min - RangeStr.Min % 8;
                        Dictionary<string, RegInfo> regInfos = new Dictionary<string, RegInfo>();
                        for (int i = RangeStr.Min - min; i < RangeStr.Min - min + RangeStr.RangeLength; i++)
                        {
                            RegInfo regInfo = new RegInfo(this, area.AreaName + (min + i).IntToOct(), min + i);
                            regInfos.Add(regInfo.RegName, regInfo);
                        }
                        return regInfos;
                    }
                case AddressType.HEX:
                    {
                        RegRange RangeStr = TagExtersion.RangeParse(regNameRange, area.AddressType);
                        // Hex areas use the same scheme with alignment to 16, and the names pass
                        // through GetHexAddr.
                        int min = RangeStr.Min - RangeStr.Min % 16;
                        Dictionary<string, RegInfo> regInfos = new Dictionary<string, RegInfo>();
                        for (int i = RangeStr.Min - min; i < RangeStr.Min - min + RangeStr.RangeLength; i++)
                        {
                            string addrStr = GetHexAddr(min + i);
                            addrStr = addrStr.ToUpper();
                            RegInfo regInfo = new RegInfo(this, area.AreaName + addrStr, area, min + i);
                            regInfos.Add(regInfo.RegName, regInfo);
                        }
                        return regInfos;
                    }
                case AddressType.MixHex:
                    {
                        // The parent area is stored on the shared area object, and LoadRegs later
                        // reads it to choose hex or decimal word numbers.
                        area.ParentRegArea = GetRegArea(area.AreaName);
                        // The bounds are bit numbers parsed in the notation of the parent area, so
                        // D2.3~2.5 gives 35 to 37.
                        RegRange regRange = regNameRange.DataRegBitRangeParse(area.ParentRegArea.AddressType);
                        Dictionary<string, RegInfo> regInfos = new Dictionary<string, RegInfo>();
                        for (int i = regRange.Min; i < regRange.Min + regRange.RangeLength; i++)
                        {
                            string regName;
                            if (area.ParentRegArea.AddressType == AddressType.HEX)
                            {
                                regName = $"{area.AreaName}{GetHexAddr(i >> 4)}.{i % 16:X}";
                            }
                            else
                            {
                                regName = $"{area.AreaName}{i >> 4}.{i % 16:X}";
                            }
                            // Each bit also gets a ParentReg for its word, numbered i>>4 in the
                            // parent area and named by the text before the dot.
                            RegInfo regInfo = new RegInfo(this, regName, area, i) { ParentReg = new RegInfo(this, regName.Split('.')[0], area.ParentRegArea, i >> 4) };
                            regInfos.Add(regInfo.RegName, regInfo);
                        }
                        return regInfos;
                    }
            }
            return base.GetRegistersByRangeName(regNameRange);
        }

        private string GetHexAddr(int value)
        {
            string addrStr = value.IntToHex();
            // Hex text that starts with a letter A–F gets a leading 0, so the address always
            // begins with a digit. A word whose hex form is A becomes 0A, while 1A stays as it is.
            if (Regex.IsMatch(addrStr, "^[a-fA-F]"))
                addrStr = "0" + addrStr;
            return addrStr;
        }
    }
    internal static class MitsubishiExtersions
    {
        /// <summary>
        /// 寄存器类型 混合类型解析
        /// 例如：D0.A解析为 D000a 即D区的第0个寄存器的第10位（使用的16进制的A）
        /// </summary>
        /// <param name="RegName">寄存器名称</param>
        /// <param name="address">地址范围</param>
        /// <returns></returns>
        internal static int DataRegBitParse(this string RegName, AddressType address = AddressType.DEC)
        {
            // Takes the first word.bit group and splits it at the dot. With DEC, D10.F gives
            // 10*16+15=175, and with hex, 1A.3 gives 26*16+3=419. A word part that contains hex
            // letters makes int.Parse throw in DEC mode.
            var bit = Regex.Match(RegName, bitAddrParrent);
            if (bit != null && bit.Length > 0)
            {
                var part1 = Regex.Match(bit.Value, @"^[A-Fa-f0-9]{1,}(?=\.)").Value;
                var part2 = Regex.Match(bit.Value, @"(?<=\.)[A-Fa-f0-9]").Value;
                if (address == AddressType.DEC)
                {
                    return int.Parse(part1) * 16 + part2.HexToInt();
                }
                else
                {
                    return part1.HexToInt() * 16 + part2.HexToInt();
                }
            }
            else
            {
                throw new System.Exception("数据寄存器位操作地址设置不正确，请使用 D0.1类似的地址格式");
            }
        }
        /// <summary>
        /// 寄存器类型 混合类型解析
        /// 例如：D0.A解析为 D000a 即D区的第0个寄存器的第10位（使用的16进制的A）
        /// </summary>
        /// <param name="regName">寄存器名称位起始地址和结束地址</param>
        /// <param name="address">地址范围</param>
        /// <returns></returns>
        internal static RegRange DataRegBitRangeParse(this string regName, AddressType address = AddressType.DEC)
        {
            if (Regex.IsMatch(regName, bitAddrParrent))
            {
                MatchCollection regMatch = Regex.Matches(regName, bitAddrParrent);
                if (regMatch.Count > 0)
                {
                    // The first match gives Min and the last gives Max, so a single name gives
                    // equal bounds and D0.A~1.1 gives 10 to 17.
                    int min = DataRegBitParse(regMatch[0].Value, address);
                    int max = DataRegBitParse(regMatch[regMatch.Count - 1].Value, address);
                    return new RegRange(min, max);
                }
                else
                    throw new System.Exception("数据寄存器位操作地址设置不正确，请使用 DIO0.1类似的地址格式");
            }
            else
                throw new System.Exception("数据寄存器位操作地址设置不正确，请使用  DIO0.1类似的地址格式");
        }
        /// <summary>
        /// The pattern has no anchor, so it also finds the end of a range that has no area name.
        /// </summary>
        private static string bitAddrParrent = @"\d{1,}[A-Fa-f0-9]{0,}\.[A-Fa-f0-9]";
    }
}
