/*
 * Drives Inovance AC800 memory over Modbus by turning AC800-style names (IX/QX bits written
 * byte.bit, MW words, MW word.bit flags, SM, SD) into Modbus commands. ReadNReg turns a name plus
 * length into a range name. The range overload parses it, builds a command through CreateCmd and
 * caches it in CmdBuffer under the device ID and range. It then sends the command and unpacks the
 * reply into RegInfo entries keyed by AC800 names. Bit ranges are widened to whole 16-bit words
 * before reading, so a read can return more entries than were asked for. Writes build a fresh
 * command on each call and go through SendWriteCmd.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;

using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;
using SCADA.Drive.Siemens;

namespace SCADA.Drive.Inovance
{
    [Company("汇川(Inovance)")]
    [DisplayName("汇川 AC800(ModbusTcp)")]
    [Description("此协议 支持汇川AC800系列 使用PLC上自带的以太网口")]
    [DefaultCommWay(typeof(TcpComm), Port = 502)]
    public class AC8000ModbusTcp : ModbusTcp
    {
        /// <summary>
        /// The address text is parsed as a decimal device address; null or empty means 0, and
        /// non-numeric text makes int.Parse throw.
        /// </summary>
        public AC8000ModbusTcp(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address)) { }

        Dictionary<string, string> ModbusToAc800 = new Dictionary<string, string>() { { "HR", "MW" }, { "DI", "IX" }, { "C", "QX" } };
        Dictionary<string, string> Ac800ToModbus = new Dictionary<string, string>() { { "MW", "HR" }, { "IX", "DI" }, { "QX", "C" } };
        public AC8000ModbusTcp(IComm CommWay, int Address) : base(CommWay, Address)
        {
            TargetDevice = "AC800";
            CodeType = CodeType.Bin;
            // The inherited areas are cleared so RegAreas holds only the AC800 areas added below.
            RegAreas.Clear();
            // IX and QX are bit areas addressed MixOct, byte.bit with eight bits per byte as in
            // IX1.3; OnceReadCnt is 1600 here against 120 for the word areas.
            RegAreas.Add(new RegArea() { AreaName = "IX", AreaDescription = "IX", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, ASCIITowByteSeq = TowByteSeq.AB, ASCIIFourByteSeq = FourByteSeq.CDAB, AddressType = AddressType.MixOct, OnceReadCnt = 1600, RegSample = "IX0.0~1.0", RegRanges = new List<RegRange>() { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea() { AreaName = "QX", AreaDescription = "QX", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, ASCIITowByteSeq = TowByteSeq.AB, ASCIIFourByteSeq = FourByteSeq.CDAB, AddressType = AddressType.MixOct, OnceReadCnt = 1600, RegSample = "QX0.0~1.0", RegRanges = new List<RegRange>() { new RegRange(0, 32767) } });
            // MW is declared twice: as 16-bit words (MW10) and as a MixHex bit view with 16 bits
            // per word (MW0.15). Both share the AreaName, so CreateCmd picks the same function
            // codes for either view.
            RegAreas.Add(new RegArea() { AreaName = "MW", AreaDescription = "MW寄存器", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, ASCIITowByteSeq = TowByteSeq.AB, ASCIIFourByteSeq = FourByteSeq.CDAB, OnceReadCnt = 120, RegSample = "MW1~10", RegRanges = new List<RegRange>() { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea() { AreaName = "MW", AreaDescription = "MW寄存器位", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, TowByteSeq = TowByteSeq.AB, AddressType = AddressType.MixHex, FourByteSeq = FourByteSeq.CDAB, ASCIITowByteSeq = TowByteSeq.AB, ASCIIFourByteSeq = FourByteSeq.CDAB, OnceReadCnt = 1600, RegSample = "MW0.0~MW0.15", RegRanges = new List<RegRange>() { new RegRange(0, 32767) } });
            // SM and SD cover addresses 0 to 8000 and get Inovance-specific function codes in
            // CreateCmd.
            RegAreas.Add(new RegArea() { AreaName = "SM", AreaDescription = "SM寄存", AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, ASCIITowByteSeq = TowByteSeq.AB, ASCIIFourByteSeq = FourByteSeq.CDAB, OnceReadCnt = 120, RegSample = "SM1~10", RegRanges = new List<RegRange>() { new RegRange(0, 8000) } });
            RegAreas.Add(new RegArea() { AreaName = "SD", AreaDescription = "SD寄存", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, ASCIITowByteSeq = TowByteSeq.AB, ASCIIFourByteSeq = FourByteSeq.CDAB, OnceReadCnt = 120, RegSample = "SD1~10", RegRanges = new List<RegRange>() { new RegRange(0, 8000) } });

        }

        /// <summary>
        /// Builds an unsent command for one area. It copies the area's layout into a new RegArea,
        /// so the command never holds the RegAreas entry itself, and it picks the Modbus function
        /// code from the area name and direction.
        /// </summary>
        internal BaseModbusCmd CreateCmd(string regName, RegArea regArea, DataDirect dataDirect = DataDirect.Read, int dataLength = 1)
        {
            RegArea parentArae = new RegArea()
            {
                AreaName = regArea.AreaName,
                AreaDescription = regArea.AreaDescription,
                AddressWidth = regArea.AddressWidth,
                RegDataType = regArea.RegDataType,
                OnceReadCnt = regArea.OnceReadCnt,

                TowByteSeq = regArea.TowByteSeq,
                FourByteSeq = regArea.FourByteSeq,
                OCTByteSeq = regArea.OCTByteSeq,
                AddressType = regArea.AddressType
            };
            // MW bit addresses are served from MW words, so the copy gets a word-sized MW parent
            // area describing the registers actually read.
            if (regArea.AddressType == AddressType.MixHex)
            {
                parentArae.ParentRegArea = new RegArea() { AreaName = "MW", AreaDescription = "MW寄存器", AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, ASCIITowByteSeq = TowByteSeq.AB, ASCIIFourByteSeq = FourByteSeq.CDAB, OnceReadCnt = 120 };
            }
            // The start address is parsed from regName by ModbusAddrParse, and the length is
            // supplied by the caller in words or bits depending on the area.
            BaseModbusCmd cmd = new ModbusRtuCmd() { DeviceAddress = DeviceAddress, RegArea = parentArae, DataDirect = dataDirect, DataLength = dataLength, Address = ModbusTagExtersion.ModbusAddrParse(regName) };
            if (dataDirect == DataDirect.Read)
            {
                if (regArea.AreaName == "MW")
                {
                    cmd.FunCode = ModbusFunCode.ReadMultipleHoldRegister;
                }
                else if (regArea.AreaName == "SD")
                {
                    cmd.FunCode = ModbusFunCode.InovanceSDReadMul;
                }
                else if (regArea.AreaName == "SM")
                {
                    cmd.FunCode = ModbusFunCode.InovanceSMReadMul;
                }
                else if (regArea.AreaName == "QX")
                {
                    cmd.FunCode = ModbusFunCode.ReadMultipleCoil;
                }
                else if (regArea.AreaName == "IX")
                {
                    cmd.FunCode = ModbusFunCode.ReadInputStatus;
                }
            }
            else
            {
                // IX has no write branch, so a write to IX leaves FunCode at its default value.
                if (regArea.AreaName == "MW")
                {
                    cmd.FunCode = ModbusFunCode.WriteMultipleRegister;
                }
                else if (regArea.AreaName == "SD")
                {
                    cmd.FunCode = ModbusFunCode.InovanceSDWriteMul;
                }
                else if (regArea.AreaName == "SM")
                {
                    cmd.FunCode = ModbusFunCode.InovanceSMWriteMul;
                }
                else if (regArea.AreaName == "QX")
                {
                    cmd.FunCode = ModbusFunCode.WriteMultipleCoil;
                }
            }
            return cmd;
        }

        #region 读取N个寄存器
        /// <summary>
        /// Results are keyed by AC800 names; on a device error an empty dictionary is returned
        /// rather than null.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            // The key joins device ID, direction and range text, so the parsed command is reused
            // by later reads of the same range.
            string key = $"{DeviceID}.{DataDirect.Read}_{regNameRange}";
            var cmd = GetBufferCmd(key);
            if (cmd is null)
            {
                // Drops one- or two-digit bit suffixes, so MW0.3~MW2.5 becomes MW0~MW2 and the
                // word branch below reads whole words 0 to 2.
                var newRegName = Regex.Replace(regNameRange, @"\.\d{1,2}", "");
                RegArea regArea = GetRegArea(regNameRange);
                if (regArea.AddressType == AddressType.MixOct)
                {
                    S7BitRegRange bitRegRangeParse = S7Extersions.S7BitRegRangeParse(regNameRange);
                    // The bit range is widened to whole 16-bit words. For StartAddr 3 and EndAddr
                    // 20 (flat bit numbers), min is 0 and max is (20+12)/16 = 2, so the command
                    // starts at bit 0 and reads (2-0+1)*16 = 48 bits.
                    int minMixOcAddress = (bitRegRangeParse.StartAddr - (bitRegRangeParse.StartAddr % 16)) / 16;
                    // max always comes out as floor(EndAddr/16)+1, one word past the word holding
                    // EndAddr, even when EndAddr sits on a word boundary.
                    int maxMixOcAddress = (bitRegRangeParse.EndAddr + (16 - (bitRegRangeParse.EndAddr % 16))) / 16;
                    cmd = CreateCmd($"{regArea.AreaName}{minMixOcAddress * 16}", regArea, DataDirect.Read, (maxMixOcAddress - minMixOcAddress + 1) * 16);
                    // RegRange holds the bit numbers min*16 and max*16, which are 0 and 32 in the
                    // example above.
                    cmd.RegRange = new RegRange(minMixOcAddress * 16, maxMixOcAddress * 16);
                }
                else
                {
                    RegRange range = ModbusTagExtersion.ModbusRangeParse(newRegName);
                    cmd = CreateCmd(newRegName, regArea, DataDirect.Read, range.RangeLength);
                    cmd.RegRange = range;
                }
                CmdBuffer.TryAdd(key, cmd);
            }

            var msg = SendCmd(cmd);

            // Any ErrorMsg from SendCmd ends the read with an empty result.
            if (msg.ErrorMsg != null)
            {
                return new Dictionary<string, RegInfo>();
            }
            else
            {
                Dictionary<string, RegInfo> reg_dt = new Dictionary<string, RegInfo>();
                // MixHex replies are read as one entry per bit, 16 per word: MW1.4 in a range
                // starting at MW0 takes msg.Data[(1-0)*16+4] = msg.Data[20].
                if (cmd.RegArea.AddressType == AddressType.MixHex)
                {
                    for (int mixHexAddress = cmd.RegRange.Min; mixHexAddress <= cmd.RegRange.Max; mixHexAddress++)
                    {
                        for (int bit = 0; bit < 16; bit++)
                        {
                            string newRegName = $"{cmd.RegArea.AreaName}{mixHexAddress}.{bit}";
                            int index = ((mixHexAddress - cmd.RegRange.Min) * 16) + bit;
                            reg_dt.Add(newRegName, new RegInfo(this, newRegName, cmd.RegArea, index) { Value = msg.Data[index] });
                        }
                    }
                }
                else if (cmd.RegArea.AddressType == AddressType.MixOct)
                {
                    // Octets run from Address/8 up to but not including (Address+DataLength)/8.
                    // With Address 0 and DataLength 48 that is IX0.0 to IX5.7, 48 entries, each
                    // read from msg.Data at its bit number minus Address.
                    for (int Oct = cmd.Address / 8; Oct < (cmd.Address + cmd.DataLength) / 8; Oct++)
                    {
                        for (int Bit = 0; Bit < 8; Bit++)
                        {
                            string newRegName = $"{cmd.RegArea.AreaName}{Oct}.{Bit}";
                            int index = Oct * 8 + Bit;
                            reg_dt.Add(newRegName, new RegInfo(this, newRegName, cmd.RegArea, index) { Value = msg.Data[index - cmd.Address] });
                        }
                    }
                }
                else
                {
                    // Stops at the shorter of the reply and the range, so a short reply yields
                    // fewer entries instead of an index error.
                    for (int i = 0; i < Math.Min(msg.Data.Count, cmd.RegRange.RangeLength); i++)
                    {
                        var index = cmd.RegRange.Min + i;
                        string newRegName = $"{cmd.RegArea.AreaName}{index}";
                        if (cmd.RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                        {
                            reg_dt.Add(newRegName, new RegInfo(this, newRegName, cmd.RegArea, index) { Value = msg.Data[i] });
                        }
                        else
                        {
                            // Word entries also carry the reply's Short, Int32 and Int64 views at
                            // the same position; the indexer overwrites a repeated name where Add
                            // above would throw.
                            reg_dt[newRegName] = new RegInfo(this, newRegName, cmd.RegArea, index) { Value = msg.Data[i], Short = msg.Short[i], Int32 = msg.Int32[i], Int64 = msg.Int64[i] };
                        }
                    }
                }
                return reg_dt;
            }
        }
        #endregion

        #region 读取N个寄存器

        /// <summary>
        /// 读N个寄存器值，Length连续大于1时自动组装Range名 如，D0,3  Range=D0~2
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            // Each name and length pair is turned into a range name once and kept in
            // RegLenRegRangeName; both paths end in the range overload of ReadNReg.
            string key = $"{regName}_{length}";
            if (!RegLenRegRangeName.TryGetValue(key, out string rangeName))
            {
                RegArea regArea = GetRegArea(regName);
                if (regArea.AddressType == AddressType.MixHex)
                {
                    RegRange range = ModbusTagExtersion.MobdusDataRegBitParse(regName);
                    // The bit position is treated as word*16+bit: a start of 3 with length 20 ends
                    // at bit 22, written 1.6, giving MW0.3~1.6.
                    int min = range.Min + length - 1;
                    rangeName = $"{regName}~{min >> 4}.{min % 16}";
                }
                else if (regArea.AddressType == AddressType.MixOct)
                {
                    S7BitRegRange bitRegRange = S7Extersions.S7BitRegRangeParse(regName);
                    // The same idea applies with eight bits per byte: IX0.2 (bit 2) with length 10
                    // ends at bit 11, giving IX0.2~1.3.
                    int min = bitRegRange.StartAddr + length - 1;
                    rangeName = $"{regName}~{min >> 3}.{min % 8}";
                }
                else
                {
                    // Plain addresses are decimal, so MW10 with length 5 becomes MW10~14.
                    rangeName = regName + "~" + $"{TagExtersion.AddrParse(regName, AddressType.DEC) + length - 1}";
                }
                RegLenRegRangeName.TryAdd(key, rangeName);
                return ReadNReg(rangeName);
            }
            else
            {
                return ReadNReg(rangeName);
            }
        }
        #endregion

        #region 写寄存器

        /// <summary>
        /// 写值到寄存器
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // Write commands are built anew on each call and are not cached; DataLength is the
            // number of values passed.
            var regArea = GetRegArea(regName);
            BaseModbusCmd cmd = null;
            if (regArea.AddressType == AddressType.MixOct)
            {
                S7BitRegRange bitRegRangeParse = S7Extersions.S7BitRegRangeParse(regName);
                // For IX/QX the byte.bit name is flattened to its bit number, so QX1.2 becomes
                // QX10 before CreateCmd parses it as the start address.
                cmd = CreateCmd($"{regArea.AreaName}{bitRegRangeParse.StartAddr}", regArea, DataDirect.Write, @params.Length);
            }
            else
            {
                cmd = CreateCmd(regName, regArea, DataDirect.Write, @params.Length);
            }
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }
        #endregion

        /// <summary>
        /// 获取N个寄存器名称，IX0.0~1.0
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            if (string.IsNullOrEmpty(regNameRange)) return new Dictionary<string, RegInfo>();
            // Uppercasing lets lowercase names match the area names.
            regNameRange = regNameRange.ToUpper();
            Dictionary<string, RegInfo> dic = new Dictionary<string, RegInfo>();
            RegArea regArea = GetRegArea(regNameRange);

            if (regArea.AddressType == AddressType.MixOct)
            {
                // Lists exactly the requested bits, unlike ReadNReg, which widens to whole words.
                // Each RegInfo keeps the flat bit number; bit 10, for example, is named QX1.2.
                S7BitRegRange bitRegRangeParse = S7Extersions.S7BitRegRangeParse(regNameRange);
                for (int i = bitRegRangeParse.StartAddr; i <= bitRegRangeParse.EndAddr; i++)
                {
                    int Oct = (i - (i % 8)) / 8;
                    string newRegName = $"{regArea.AreaName}{Oct}";
                    newRegName += $".{i % 8}";
                    dic[newRegName] = new RegInfo(this, newRegName, regArea, i);
                }
            }
            else
            {
                // Other areas use the base Modbus naming.
                dic = base.GetRegistersByRangeName(regNameRange);
            }
            return dic;
        }
    }
}
