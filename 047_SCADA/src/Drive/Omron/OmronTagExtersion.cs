/*
 * Parses word.bit address text such as CIO0.1 into bit registers and flat bit ranges, and throws
 * when the text has no word.bit part.
 */
using System;
using System.Text.RegularExpressions;

namespace SCADA.Drive.Omron
{
    internal static class OmronTagExtersion
    {
        /// <summary>
        /// Matches digits, a dot, and a bit number from 0 to 15, with 00 to 09 also accepted.
        /// </summary>
        static string bitAddrParrent = "\\d{1,}\\.(0[0-9]|1[0-5]|[0-9])"; //9.10
        internal static OmronBitReg OmronBitRegParse(this string regAddr)
        {
            //格式：byte.bit   
            string s = Regex.Match(regAddr, bitAddrParrent).Value;
            if (s != null && s.Length > 0)
            {
                string iByte = Regex.Match(s, "^\\d{1,}").Value;
                string iBit = Regex.Match(s, @"(?<=\.)(\d{0,1}|0[0-9]|1[0-5])$").Value;
                // An empty bit part falls back to bit 0.
                return new OmronBitReg(int.Parse(iByte), iBit.Length == 0 ? 0 : int.Parse(iBit));
            }
            throw new Exception("位读取时寄存器地址设置不正确，请使用 CIO0.1类似的地址格式");
        }

        internal static RegRange OmronBitRegRangeParse(this string regName)
        {
            if (Regex.IsMatch(regName, bitAddrParrent))
            {
                //处理范围值
                MatchCollection ms = Regex.Matches(regName, bitAddrParrent);
                if (ms.Count > 0)
                {
                    // Only the first and last matches count: CIO0.1-CIO1.3 gives 1 to 19, and a
                    // single address gives an equal start and end.
                    var s = OmronBitRegParse(ms[0].Value).StartAddress;
                    var e = OmronBitRegParse(ms[ms.Count - 1].Value).StartAddress;
                    return new RegRange(s, e);
                }
                else
                {
                    throw new Exception("FINS 位读取时寄存器地址设置不正确，请使用 CIO0.1类似的地址格式");
                }
            }
            else
            {
                throw new Exception("FINS 位读取时寄存器地址设置不正确，请使用  CIO0.1类似的地址格式");
            }

        }
    }
}
