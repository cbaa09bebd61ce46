/*
 * Converts PLC bit register text such as X01F to and from linear bit numbers, where each word
 * holds 16 bits. FPBitRegParse splits a name into an area prefix, a decimal word and one trailing
 * bit digit. FPBitRegRangeParse runs it on the first and last address in a range string, and
 * FBIntToFPBitRegAddr rebuilds padded word-and-bit text from a bit number.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.MEWTOCOL
{
    /// <summary>
    /// 用於表示松下設備的位地址
    /// </summary>
    internal class FPBitReg
    {
        public FPBitReg(int byteAddr, int bitAddr, string regAreaName)
        {
            // The byteAddr argument is the word number; StartAddress multiplies it by 16 and adds
            // the bit.
            WordAddr = byteAddr;
            BitAddr = bitAddr;
            RegAreaName = regAreaName;
        }

        /// <summary>
        /// X Y R
        /// </summary>
        public string RegAreaName { get; private set; }

        /// <summary>
        /// 占16個BIT帧地址
        /// </summary>
        public int WordAddr { get; private set; }

        /// <summary>
        /// 16bit字节中的占位
        /// </summary>
        public int BitAddr { get; private set; }

        /// <summary>
        /// 转换成原始字节地址
        /// </summary>
        public int StartAddress => WordAddr * 16 + BitAddr;
    }

    internal static class FPExtersions
    {
        /// <summary>
        /// 字符串转松下地址
        /// </summary>
        /// <param name="regName"></param>
        /// <returns></returns>
        internal static FPBitReg FPBitRegParse(this string regName)
        {
            // The first run of digits ending in a hex character is taken, so "X01F" yields "01F":
            // word 1, bit digit F.
            var matchRegName = Regex.Match(regName, @"\d{0,}[0-9a-fA-F]{1}").Value;
            if (matchRegName.Length > 0)
            {
                var byteAddr = "0";
                // A one-character match such as the one in "X5" has no word digits, so the word is
                // 0.
                if (matchRegName.Length != 1)
                    byteAddr = matchRegName.Substring(0, matchRegName.Length - 1);
                var bitAddr = matchRegName.Substring(matchRegName.Length - 1, 1);
                // The area name is everything before the match, counted as the match's length from
                // the end, so "X01F" gives "X".
                return new FPBitReg(int.Parse(byteAddr), bitAddr.HexToInt(), regName.Substring(0, regName.Length - matchRegName.Length));
            }
            throw new Exception($"位读取时寄存器地址设置不正确，请使用 X01F类似的地址格式");
        }

        /// <summary>
        /// 字符串转松下地址范围
        /// </summary>
        internal static RegRange FPBitRegRangeParse(this string regRangeName) 
        {
            var matchRegAddr = Regex.Matches(regRangeName, @"\d{0,}[0-9a-fA-F]{1}");
            if (matchRegAddr.Count <= 0)
            {
                throw new Exception($"{regRangeName}没有找到有效地址,请使用\"X01F~X02E\"类似格式");
            }
            // For "X01F~X02E" the matches are "01F" and "02E", so the range runs from 1*16+F to
            // 2*16+E; with only one match, start equals end.
            var startAddr = FPBitRegParse(matchRegAddr[0].Value).StartAddress;
            var endAddr = FPBitRegParse(matchRegAddr[matchRegAddr.Count - 1].Value).StartAddress;
            return new RegRange(startAddr,endAddr);
        }

        /// <summary>
        /// 轉換為松下PLC 地址
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        internal static string FBIntToFPBitRegAddr(this int address)
        {
            // 31 becomes "001" plus "F", i.e. "001F": three decimal word digits and one hex bit
            // digit.
            return (address / 16).ToString("D3") + (address % 16).ToString("X1");
        }
    }
}
