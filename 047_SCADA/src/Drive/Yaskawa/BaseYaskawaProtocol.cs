/*
 * Defines the register areas of a Yaskawa controller and the reading logic its protocol variants
 * share, leaving command building to subclasses through CreateCmd. Bit areas use a mixed address
 * form, a decimal word number followed by one hex bit digit, which GetMixHexAddress and
 * GetMixHexAddressStr convert to and from a linear bit index; reads, range expansion and bit names
 * go through that conversion, while word and double-word areas use plain decimal numbers. ReadNReg
 * builds one read command for a whole range, sends it with SendCmd and unpacks the reply into
 * RegInfo entries keyed by register name.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.Drive.Yaskawa
{
    public abstract class BaseYaskawaProtocol : BaseProtocol
    {
        /// <summary>
        /// 生成命令
        /// </summary>
        /// <param name="tagName">地址名称，比如“MW0”,“IL10”,“DI1”,“IR8”,“C3”</param>
        /// <param name="dataDirect">读写方向</param>
        /// <param name="dataLength">读写数量</param>
        /// <returns></returns>
        protected abstract BaseCmd CreateCmd(string tagName, DataDirect dataDirect = DataDirect.Read, int dataLength = 1);

        #region region 构造

        /// <summary>
        /// A null or empty address means device 0; any other text must be a decimal integer.
        /// </summary>
        public BaseYaskawaProtocol(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {
        }

        public BaseYaskawaProtocol(IComm comm, int address) : base(comm, address)
        {
            RegAreas = new List<RegArea>() {
                new RegArea() { AreaName = "GB", AddressWidth = AddressWidth.AddressLayoutBit,AddressType= AddressType.MixHex, RegDataType = RegDataType.Bit, AreaDescription = " 数据寄存器(G) Bit", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "GW", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, AreaDescription = " 数据寄存器(G) 字", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "GL", AddressWidth = AddressWidth.AddressLayoutInt32, RegDataType = RegDataType.DoubleWord, AreaDescription = " 数据寄存器(G) 双字", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },

                new RegArea() { AreaName = "SB", AddressWidth = AddressWidth.AddressLayoutBit,AddressType= AddressType.MixHex, RegDataType = RegDataType.Bit, AreaDescription = "系统寄存器(S) Bit", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "SW", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, AreaDescription = "系统寄存器(S) 字", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "SL", AddressWidth = AddressWidth.AddressLayoutInt32, RegDataType = RegDataType.DoubleWord, AreaDescription = "系统寄存器(S) 双字", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },

                new RegArea() { AreaName = "MB", AddressWidth = AddressWidth.AddressLayoutBit,AddressType= AddressType.MixHex, RegDataType = RegDataType.Bit, AreaDescription = "保持寄存器(M) Bit", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "MW", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, AreaDescription = "保持寄存器(M) 字"    , RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "ML", AddressWidth = AddressWidth.AddressLayoutInt32, RegDataType = RegDataType.DoubleWord,AreaDescription = "保持寄存器(M) 双字" , RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },

                new RegArea() { AreaName = "IB", AddressWidth = AddressWidth.AddressLayoutBit,AddressType= AddressType.MixHex, RegDataType = RegDataType.Bit, AreaDescription = "输入寄存器(I) Bit", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "IW", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, AreaDescription = "输入寄存器(I) 字", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "IL", AddressWidth = AddressWidth.AddressLayoutInt32, RegDataType = RegDataType.DoubleWord, AreaDescription = "输入寄存器(I) 双字" , RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },

                new RegArea() { AreaName = "OB", AddressWidth = AddressWidth.AddressLayoutBit,AddressType= AddressType.MixHex,RegDataType = RegDataType.Bit, AreaDescription = "输出寄存器(O) Bit", RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "OW", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, AreaDescription = "输出寄存器(O) 字"    , RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
                new RegArea() { AreaName = "OL", AddressWidth = AddressWidth.AddressLayoutInt32, RegDataType = RegDataType.DoubleWord,AreaDescription = "输出寄存器(O) 双字" , RegRanges = new List<RegRange>() { new RegRange(0, 32677) } },
            };
        }

        #endregion region 构造

        #region region 读写方法

        /// <summary>
        /// 批量读取寄存器
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            var regArea = GetRegArea(regNameRange.AreaParse());
            BaseCmd cmd;
            RegRange regRrange;
            if (regArea.AddressType == AddressType.MixHex)
            {
                // For bit areas the hex-parsed bounds become linear bit indexes and the command
                // starts at the mixed-form text of the first one: "MB00012A~000131" gives
                // 202..209.
                regRrange = regNameRange.RangeParse(AddressType.HEX);
                int min = GetMixHexAddress(regRrange.Min);
                int max = GetMixHexAddress(regRrange.Max);
                regRrange = new RegRange(min, max);
                cmd = CreateCmd(regArea.AreaName + GetMixHexAddressStr(regRrange.Min), DataDirect.Read, regRrange.RangeLength);
            }
            else
            {
                regRrange = regNameRange.RangeParse(AddressType.DEC);
                cmd = CreateCmd(regArea.AreaName + regRrange.Min.ToString(), DataDirect.Read, regRrange.RangeLength);
            }

            var rtu = SendCmd(cmd);
            // Any error message on the reply makes the whole read return null rather than a
            // partial result.
            if (rtu.ErrorMsg != null)
            {
                return null;
            }
            else if (regArea.AddressType == AddressType.MixHex)
            {
                var keys = new Dictionary<string, RegInfo>();
                // The range is parsed again the same way to name each bit; rtu.Data is indexed
                // from 0 at the first bit, so bit 203 reads Data[1].
                var range = regNameRange.RangeParse(AddressType.HEX);
                int min = GetMixHexAddress(range.Min);
                int max = GetMixHexAddress(range.Max);

                for (int i = min; i <= max; i++)
                {
                    var key = regArea.AreaName + GetMixHexAddressStr(i);
                    keys.Add(key, new RegInfo(this, key, regArea, i) { Value = rtu.Data[i - min] });
                }
                return keys;
            }
            else
            {
                // The width is checked on the command's area, which CreateCmd may replace;
                // BaseMemoBus maps IL and ML to 16-bit Modbus areas, so there those also go
                // through LoadRegs.
                if (cmd.RegArea.AddressWidth == AddressWidth.AddressLayoutInt16)
                {
                    return LoadRegs(regRrange, regArea, rtu);
                }
                else
                {
                    var keys = new Dictionary<string, RegInfo>();
                    // Seven zero bytes are appended so the 8-byte ToInt64 read at the last offset
                    // 2 * (count - 1) stays inside the array when the body holds two bytes per
                    // register. Each register starts two bytes after the previous one, so a double
                    // word overlaps the next register's word, and values decode in the platform's
                    // byte order.
                    var bytesBody = rtu.DataBody.Concat(new byte[7]).ToArray();
                    for (int n = 0; n < (regRrange.Max - regRrange.Min + 1); n++)
                    {
                        string keyName = RegNameFormat(regArea, regRrange.Min + n);
                        int? value = null;
                        // Only 32-bit areas get Value; any other width leaves it null and Int32 at
                        // 0, while Int64 is filled for all.
                        if (regArea.AddressWidth == AddressWidth.AddressLayoutInt32)
                            value = BitConverter.ToInt32(bytesBody, n * 2);
                        var keyInfo = new RegInfo(this, keyName)
                        {
                            Value = value,
                            Int32 = value ?? 0,
                            Int64 = BitConverter.ToInt64(bytesBody, n * 2)
                        };
                        keys.Add(keyName, keyInfo);
                    }
                    return keys;
                }
            }
        }

        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            // Empty input gives an empty dictionary; the name is upper-cased before the area
            // lookup.
            if (string.IsNullOrEmpty(regNameRange)) return new Dictionary<string, RegInfo>();
            regNameRange = regNameRange.ToUpper();
            var regArea = GetRegArea(regNameRange.AreaParse());
            if (regArea.AddressType == AddressType.MixHex)
            {
                var keys = new Dictionary<string, RegInfo>();
                var range = regNameRange.RangeParse(AddressType.HEX);
                int min = GetMixHexAddress(range.Min);
                int max = GetMixHexAddress(range.Max);
                // Lists every bit between the converted bounds with mixed-form keys but no values,
                // e.g. MB00012A~00012C gives MB00012A, MB00012B and MB00012C.
                for (int i = min; i <= max; i++)
                {
                    var key = regArea.AreaName + GetMixHexAddressStr(i);
                    keys.Add(key, new RegInfo(this, key, regArea, i));
                }
                return keys;
            }
            else
                return base.GetRegistersByRangeName(regNameRange);
        }

        internal static int GetMixHexAddress(int address)
        {
            // The upper bits are printed in hex and read back as decimal, which turns the word
            // digits of the mixed form into a word number: 0x12A gives "12", so 12 * 16 + 10 =
            // 202. Word digits must be decimal; an upper part with A–F, such as 0xA0, makes
            // int.Parse throw FormatException.
            return int.Parse((address >> 4).ToString("X1")) * 16 + address % 16;
        }

        internal static string GetMixHexAddressStr(int address)
        {
            // Inverse of GetMixHexAddress: 202 gives word 12 as "00012" and bit 10 as "A", so
            // "00012A".
            return ((int)Math.Floor(address * 1.0 / 16)).ToString("D5") + (address % 16).ToString("X1");
        }

        protected override string RegNameFormat(RegArea regArea, int address)
        {
            if (regArea.AddressWidth != AddressWidth.AddressLayoutBit)
            {
                // Word and double-word names use five decimal digits, e.g. MW with address 12
                // gives "MW00012"; bit names keep the base format.
                return regArea.AreaName + address.ToString("D5");
            }
            return base.RegNameFormat(regArea, address);
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            var regArea = GetRegArea(regName.AreaParse());
            if (regArea.AddressType == AddressType.MixHex)
            {
                // Builds a range text from a start and a count: "MB00012A" with length 8 gives
                // start "12A" (the parsed value in hex) and end GetMixHexAddressStr(202 + 7) =
                // "000131", which the range overload reads as 202..209.
                var range = regName.RangeParse(AddressType.HEX);
                string min = range.Min.ToString("X2");
                string max = GetMixHexAddressStr(GetMixHexAddress(range.Min) + length - 1);
                return ReadNReg(regArea.AreaName + min + "~" + max);
            }
            else
                return base.ReadNReg(regName, length);
        }

        /// <summary>
        /// 写多个线圈或寄存器
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // No function code is set here; BaseMemoBus overrides this method to pick one.
            var cmd = CreateCmd(regName, DataDirect.Write, @params.Length);
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }

        #endregion region 读写方法
    }
}
