/*
 * Parses Panasonic FP-style bit register names such as X01F, where the digits before the last
 * character give the word number and the last character (0-F) gives the bit within that word.
 * Parsing splits off the area prefix and builds an FPBitReg. The range parser feeds its first and
 * last address through that parser to get a flat bit range. The int formatter turns a flat bit
 * index back into the digit-and-bit text.
 */
using System.Text.RegularExpressions;

namespace SCADA.Drive.Panasonic
{

    internal class FPBitReg
    {
        public FPBitReg(int byteAddr, int bitAddr, string regAreaName)
        {
            WordAddr = byteAddr;
            BitAddr = bitAddr;
            RegAreaName = regAreaName;
        }
        public string RegAreaName { get; private set; }
        public int WordAddr { get; private set; }
        public int BitAddr { get; private set; }
        /// <summary>
        /// Flat bit index at 16 bits per word; for X01F, word 1 and bit 15 give 1*16+15 = 31.
        /// </summary>
        public int StartAddress
        {
            get
            {
                return WordAddr * 16 + BitAddr;
            }
        }
    }
    internal static class FPExtersions
    {
        internal static FPBitReg FPBitRegParse(this string regName)
        {
            // Takes the trailing run of digits plus one final 0-F character; for "X01F" the match
            // is "01F" and the prefix left over is "X".
            var mtch = Regex.Match(regName, @"\d{0,}[0-9a-fA-F]{1}$").Value;

            if (mtch.Length > 0)
            {
                string wordsAddr = "0";
                // With a one-character match such as "X5", the word part stays "0" and only the
                // bit is parsed.
                if (mtch.Length != 1)
                {
                    wordsAddr = mtch.Substring(0, mtch.Length - 1);
                }
                string bitAddr = mtch.Substring(mtch.Length - 1, 1);

                return new FPBitReg(int.Parse(wordsAddr), bitAddr.HexToInt(), regName.Substring(0, regName.Length - mtch.Length));
            }
            else
            {
                throw new System.Exception("位读取时寄存器地址设置不正确，请使用 X01F类似的地址格式");
            }
        }
        /// <summary>
        /// 解析位地址范围，使用 X01F~X02E 类似的格式
        /// </summary>
        /// <param name="regRangeName"></param>
        /// <returns></returns>
        internal static RegRange FPBitRegRangeParse(this string regRangeName)
        {
            // The lookbehind only accepts matches that have non-whitespace text before them from
            // the start of the string. For "X01F~X02E" the matches are "01F" and "02E", which give
            // 31 and 46. A single address gives equal start and end.
            var mts = Regex.Matches(regRangeName, @"(?<=^\S{1,})\d{0,}[0-9a-fA-F]{1}");

            if (mts.Count <= 0) throw new System.Exception($"{regRangeName}没有找到有效地址,请使用\"X01F~X02E\"类似格式");
            int start = mts[0].Value.FPBitRegParse().StartAddress;
            int end = mts[mts.Count - 1].Value.FPBitRegParse().StartAddress;
            return new RegRange(start, end);
        }
        /// <summary>
        /// 整数转换成FP3的位地址
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        internal static string FBIntToFPBitRegAddr(this int address)
        {
            // Inverse of StartAddress: 46 gives "002" plus "E", so "002E". Word numbers are padded
            // to three digits.
            return (address / 16).ToString("D3") + (address % 16).ToString("X1");
        }
    }
}
