/*
 * Maps Modbus register names onto register areas and turns reads and writes of those names into
 * Modbus commands, which the subclasses encode and send. The constructor registers the supported
 * areas. Named areas (C, DI, HR, IR) are zero-based and numeric areas (0, 1, 3, 4) are one-based,
 * and each kind also has a bit-in-word form flagged MixHex; an LED area is added as well. Reads go
 * from ReadNReg(name, length), which builds and caches a range string, to ReadNReg(range). That
 * overload caches the command, sends it through SendCmd and expands the reply into a
 * key-to-RegInfo dictionary. Writes choose a function code in WriteReg, and a single bit inside a
 * word goes through WriteBit as a read-modify-write of the whole word.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SCADA.Comm;
using System.Text.RegularExpressions;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// Modbus协议业务核心[TCP和RTU共享]
    /// </summary>
    public abstract class BaseModbus : BaseProtocol
    {
        /// <summary>
        /// 读取长度
        /// </summary>
        private const int BaseReadLength = 50;

        /// <summary>
        /// 根据注册区命令创建Modbus命令
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="dataDirect"></param>
        /// <param name="dataLength"></param>
        /// <returns></returns>
        internal abstract BaseModbusCmd CreateCmd(string regName, DataDirect dataDirect = DataDirect.Read, int dataLength = 1);

        /// <summary>
        /// A null or empty address string means device address 0. Any other text goes through
        /// int.Parse, so non-numeric text throws a FormatException before the area table is built.
        /// </summary>
        protected BaseModbus(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        { }



        /// <summary>
        /// 是否优先使用多寄存器写：众多小品牌可能还支持06写规则，但是可能有些不支持
        /// whether to write the preferred multi register: many small brands may also support the 06 writing rules, but some may not support it
        /// </summary>
        public bool PriorityMulWrite { set; get; } = true;

        protected BaseModbus(IComm comm, int address) : base(comm, address)
        {

            this.DeviceAddress = address;

            // Bit areas read up to 1600 points per request and word areas up to 100. An ASCII
            // instance gets half (800, and BaseReadLength of 50), matching frames that spend two
            // characters per byte.
            RegAreas.Add(new()
            {
                AreaName = "C",
                AreaDescription = "01 Read Coils (0x) 地址从0开始",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                RegSample = "C1",
                RegRanges = new() { new(0, 65535) }
            });
            this.DeviceAddress = address;
            // Numeric area names such as "0" are one-based, so the key builders below add 1 back
            // when printing addresses under these names.
            RegAreas.Add(new()
            {
                AreaName = "0",
                AreaDescription = "01 Read Coils (0x) 地址从1开始",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                RegSample = "000001",
                RegRanges = new() { new(0, 65535) }
            });

            RegAreas.Add(new()
            {
                AreaName = "DI",
                AreaDescription = "02 Discrete Inputs (1x) 地址从0开始",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "DI1",
                RegRanges = new() { new(0, 65535) }
            });

            RegAreas.Add(new()
            {
                AreaName = "1",
                AreaDescription = "02 Discrete Inputs (1x) 地址从1开始",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "100001",
                RegRanges = new() { new(0, 65535) }
            });

            RegAreas.Add(new()
            {
                AreaName = "HR",
                AreaDescription = "03 Read Holding Register(4x) 地址从0开始",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                OnceReadCnt = (this is ModbusASCII) ? BaseReadLength : 100,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "HR1",
                RegRanges = new() { new(0, 65535) }
            });

            // Shares the name HR with the word entry above, but is bit-width and MixHex. A name
            // like HR0.3 addresses bit 3 of word 0, with 16 bits per word.
            RegAreas.Add(new()
            {
                AreaName = "HR",
                AreaDescription = "03 Read Holding Register(4x) 位",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.MixHex,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "HR0.0~0.15",
                RegRanges = new() { new(0, 65535) }
            });//16 位一个单元

            RegAreas.Add(new()
            {
                AreaName = "4",
                AreaDescription = "03 数据寄存器,地址(400001~465536或40001~4FFFF) 地址从1开始",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                OnceReadCnt = (this is ModbusASCII) ? BaseReadLength : 100,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "400001",
                RegRanges = new() { new(0, 65535) }
            });
            RegAreas.Add(new()
            {
                AreaName = "4",
                AreaDescription = "03 数据寄存器,地址(400001.0~465536.15或40001.0~4FFFF.15)位",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.MixHex,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "400001.0~400001.15",
                RegRanges = new() { new(0, 65535) }
            });//16 位一单元

            RegAreas.Add(new()
            {
                AreaName = "IR",
                AreaDescription = "04 Read Discrete Register(3x) 地址从0开始",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                OnceReadCnt = (this is ModbusASCII) ? BaseReadLength : 100,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "IR1",
                RegRanges = new() { new(0, 65535) }
            });

            RegAreas.Add(new()
            {
                AreaName = "IR",
                AreaDescription = "04 Read Discrete Register(3x) 位 地址从0开始",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.MixHex,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "IR0.0~IR0.15",
                RegRanges = new() { new(0, 65535) }
            });
            RegAreas.Add(new()
            {
                AreaName = "3",
                AreaDescription = "04输入寄存器,地址(300001~365536或30001~3FFFF) 地址从1开始",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                OnceReadCnt = (this is ModbusASCII) ? BaseReadLength : 100,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "300001",
                RegRanges = new() { new(0, 65535) }
            });
            RegAreas.Add(new()
            {
                AreaName = "3",
                AreaDescription = "04输入寄存器,地址(300001.0~365536.15或30001.0~3FFFF.15) 位",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.MixHex,
                OnceReadCnt = (this is ModbusASCII) ? 800 : 1600,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                OCTByteSeq = OCTByteSeq.ABCDEFGH,
                RegSample = "300001.0~300001.15",
                RegRanges = new() { new(0, 65535) }
            });

            // The LED area has no sample, and WriteReg sends any write to it with the
            // Ws2812Control function code instead of a register-write code.
            RegAreas.Add(new()
            {
                AreaName = "LED",
                AreaDescription = "WS2812控制",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                RegDataType = RegDataType.Word,
                OnceReadCnt = (this is ModbusASCII) ? BaseReadLength : 100,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                RegRanges = new() { new(0, 65535) }
            });


        }
        internal override string AreaParse(string regNameRange)
        {
            // Trims surrounding spaces before ModbusAreaParse, so padding does not change the area
            // found.
            return regNameRange.Trim().ModbusAreaParse();
        }

        internal override RegRange GetRegRange(string regNameRange, AddressType addressType = AddressType.DEC)
        {
            return regNameRange.ModbusRangeParse();
        }


        /// <summary>
        /// 写入单个寄存器
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // The command is built first, with the value count as its data length, so each branch
            // below only has to set FunCode.
            var cmd = CreateCmd(regName, DataDirect.Write, @params.Length) as BaseModbusCmd;
            var regArea = GetRegArea(regName);
            if (regArea.AreaName == "LED")
            {
                cmd.FunCode = ModbusFunCode.Ws2812Control;//WS2812控制
            }
            else
            {
                // A single value for a bit inside a word is handed to WriteBit, which rewrites the
                // containing word. Several values for such an area fall through to the bit-width
                // branch, since MixHex areas are bit-width.
                if (regArea.AddressType == AddressType.MixHex && @params.Length == 1)
                {
                    return WriteBit(regName, @params[0] == 1);
                }

                // Bit areas use WriteMultipleCoil even for one value, so WriteSingleCoil is never
                // chosen in this method.
                if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    cmd.FunCode = ModbusFunCode.WriteMultipleCoil;//写入多个线圈
                }
                else
                {
                    // With PriorityMulWrite at its default of true, even one value goes out as
                    // WriteMultipleRegister. WriteSingleRegister is used only when the flag is
                    // false and at most one value is given.
                    if (PriorityMulWrite || @params.Length > 1)
                    {
                        cmd.FunCode = ModbusFunCode.WriteMultipleRegister;//写入多个寄存器
                    }
                    else
                    {
                        cmd.FunCode = ModbusFunCode.WriteSingleRegister;//写入单个寄存器
                    }
                }
            }

            // WriteParams holds the raw ints; the ASCII encoder keeps only the low 16 bits of each
            // for register writes.
            cmd.WriteParams = (@params).ToList();
            return SendWriteCmd(cmd);
        }



        /// <summary>
        /// 写入位
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        protected override ExecuteResult<bool> WriteBit(string regName, bool value)
        {
            var regArea = GetRegArea(regName);
            if (regArea.AddressType == AddressType.MixHex)
            {
                // For HR3.5 the parsed bit register has StartAddress 3 * 16 + 5 = 53, so the bit
                // index used below is 53 % 16 = 5.
                var bitreg = regName.ModbusDataBitRegParse();// 解析 4有效 4基本
                // Dropping the dot and its hex digits leaves the word name (HR3.5 becomes HR3), so
                // the read and the write below address the whole word.
                var wordStr = Regex.Replace(regName, @"\.[A-Fa-f0-9]{1,}", "");
                // The current word is read first so the other 15 bits are written back unchanged.
                // A null result returns false, and nothing is written.
                var wordValue = (int?)ReadReg(wordStr);
                if (wordValue == null)
                {
                    return false;
                }
                else
                {
                    var wval = value ? BitHelper.SetBit(wordValue.Value, bitreg.StartAddress % 16) : BitHelper.ReSetBit(wordValue.Value, bitreg.StartAddress % 16);
                    // The new word value goes through WriteReg on the word name, which picks a
                    // register-write function code for it.
                    return WriteReg(wordStr, wval);
                }
            }
            else
            {
                // Areas that are not MixHex send the bit as 1 or 0 through WriteReg.
                return WriteReg(regName, (value ? 1 : 0));
            }

        }

        /// <summary>
        /// 置位
        /// </summary>
        /// <param name="regName"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> SetBit(string regName)
        {
            return WriteBit(regName, true);
        }

        /// <summary>
        /// 复位
        /// </summary>
        /// <param name="regName"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> ResetBit(string regName)
        {
            return WriteBit(regName, false);
        }





        /// <summary>
        /// 读取寄存器区域的值【渲染层已经调整 不能用一个区域命名作为type 否则容易出现 x a31001  为namekey】
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            // Commands are cached per device and range text, so repeated polls of one range reuse
            // one command object and, for reads, its already encoded bytes.
            string buffreKey = $"{DeviceID}.{DataDirect.Read}_{regNameRange}";
            var cmd = GetBufferCmd(buffreKey);
            if (cmd == null)
            {
                // Removing a dot plus one or two digits turns a bit range into its word range
                // (HR0.0~1.3 becomes HR0~1), so the command reads whole words.
                var regName = Regex.Replace(regNameRange, @"\.\d{1,2}", "");
                var range = regName.ModbusRangeParse();
                var regArea = GetRegArea(regNameRange);

                // The data length is the number of words or coils in the range, not the number of
                // bits requested.
                cmd = CreateCmd(regName, DataDirect.Read, range.RangeLength);
                (cmd as BaseModbusCmd).IsFiveBitAddress = (regNameRange.IsFivBitAddress());//必须提供所有的
                cmd.RegArea = regArea;
                cmd.RegRange = range;
                // TryAdd leaves in place an entry that another caller stored first; this call
                // still sends its own command.
                CmdBuffer.TryAdd(buffreKey, cmd);
            }
            var msg = SendCmd(cmd);
            // A reply that already carries a key dictionary is returned as is. A reply with an
            // error yields an empty dictionary rather than an exception.
            if (msg.ChildRegs != null) return msg.ChildRegs;
            if (msg.ErrorMsg != null) return new();
            var regs = new Dictionary<string, RegInfo>();

            var isFiveBitAddress = (cmd as BaseModbusCmd).IsFiveBitAddress;//必须提供所有的
            // 在获取注册表内容
            if (cmd.RegArea.AddressType == AddressType.MixHex)
            {
                //bit
                if (IsNumAddress(regNameRange))
                {
                    // Each word read expands into 16 bit entries, and index (i - Min) * 16 + j
                    // picks the bit from msg.Data. With Min 0, word 1, bit 3 gives index 19, keyed
                    // 400002.3 for area 4 (four hex digits instead of five decimal ones for a
                    // five-bit address).
                    for (int i = cmd.RegRange.Min; i <= cmd.RegRange.Max; i++)
                    {
                        for (int j = 0; j < 16; j++)
                        {
                            //展现key为点位
                            var regkey = $"{cmd.RegArea.AreaName}{(isFiveBitAddress ? (i + 1).ToString("X4") : (i + 1).ToString("D5"))}.{j}";
                            var data = (i - cmd.RegRange.Min) * 16 + j;

                            regs.Add(regkey, new RegInfo(this, regkey, cmd.RegArea, data) { Value = msg.Data[data] });
                        }
                    }
                }
                else
                {
                    //原来的初始范围值为结果
                    for (int i = cmd.RegRange.Min; i <= cmd.RegRange.Max; i++)
                    {
                        // Named areas keep zero-based word numbers in the key, so the same bit is
                        // keyed HR1.3.
                        for (int j = 0; j < 16; j++)
                        {
                            //展现key为点位
                            var regkey = $"{cmd.RegArea.AreaName}{i}.{j}";
                            var data = (i - cmd.RegRange.Min) * 16 + j;

                            regs.Add(regkey, new RegInfo(this, regkey, cmd.RegArea, data) { Value = msg.Data[data] });
                        }
                    }

                }

            }
            else
            {

                // Bounding by both the reply length and the range length keeps a short reply from
                // indexing past msg.Data.
                for (int i = 0; i < Math.Min(msg.Data.Count, cmd.RegRange.RangeLength); i++)
                {
                    string key;
                    // Numeric names print the zero-based Min + i plus 1, so area 4 with Min 9
                    // gives 400010 for i = 0. Named areas print Min + i, giving HR9.
                    if (IsNumAddress(regNameRange))
                    {
                        if (isFiveBitAddress)
                            key = cmd.RegArea.AreaName + (cmd.RegRange.Min + i + 1).ToString("X4");
                        else
                            key = cmd.RegArea.AreaName + (cmd.RegRange.Min + i + 1).ToString("D5");
                    }
                    else
                    {
                        key = cmd.RegArea.AreaName + (cmd.RegRange.Min + i).ToString();
                    }


                    if (cmd.RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        regs.Add(key, new RegInfo(this, key, cmd.RegArea, cmd.RegRange.Min + i) { Value = msg.Data[i] });
                    }
                    else
                    {
                        // Word registers also carry the Short, Int32 and Int64 views the message
                        // decoded at the same index.
                        regs.Add(key, new RegInfo(this, key, cmd.RegArea, cmd.RegRange.Min + i) { Value = msg.Data[i], Short = msg.Short[i], Int32 = msg.Int32[i], Int64 = msg.Int64[i] });
                    }
                }

            }

            // The finished dictionary is also kept on the message as ChildRegs.
            msg.ChildRegs = regs;
            return regs;
        }

        /// <summary>
        /// 读取寄存器区域的值【渲染层已经调整 不能用一个区域命名作为type 否则容易出现 x a31001  为namekey32】
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            // Range strings are cached per name and length in RegLenRegRangeName, so the string
            // building below runs once per pair and later calls go straight to the range overload.
            var keyPair = $"{regName}_{length}";
            if (!RegLenRegRangeName.TryGetValue(keyPair, out string regNameRange))
            {
                var isFiveBitAddress = regName.IsFivBitAddress();
                if (IsNumAddress(regName))
                {
                    var regArea = GetRegArea(regName);
                    if (regArea.AddressType == AddressType.MixHex)
                    {
                        //16bit 增加范围值
                        var range = regName.MobdusDataRegBitParse();
                        // For bit areas the length counts bits from the absolute bit offset.
                        // Taking 400001.0 as offset 0 with length 20: end = 19, word (19 >> 4) + 1
                        // = 2 one-based, bit 19 % 16 = 3, giving 400001.0~400002.3.
                        var end = range.Min + length - 1;
                        if (isFiveBitAddress)
                        {
                            regNameRange = regName + $"~{regArea.AreaName}{((end >> 4) + 1).ToString("X4")}.{end % 16}";
                        }
                        else
                        {
                            regNameRange = regName + $"~{regArea.AreaName}{((end >> 4) + 1).ToString("D5")}.{end % 16}";
                        }
                    }
                    else
                    {

                        // Numeric word names are one-based text while Min is zero-based, so Min +
                        // length printed is the last address. Taking 400001 as Min 0 with length
                        // 10 gives 400001~400010.
                        if (isFiveBitAddress)
                        {
                            var range = regName.ModbusRangeParse();
                            //第一个参数使用X 十六进制格
                            regNameRange = regName + "~" + regArea.AreaName + string.Format("{0:X4}", range.Min + length);
                        }
                        else
                        {
                            var range = regName.ModbusRangeParse();
                            //第一个参数使用00000
                            regNameRange = regName + "~" + regArea.AreaName + string.Format("{0:D5}", range.Min + length);
                        }
                    }
                }
                else
                {
                    var regArea = GetRegArea(regName);
                    if (regArea.AddressType == AddressType.MixHex)
                    {
                        //16bit 增加范围值
                        var range = regName.MobdusDataRegBitParse();
                        // Named bit ranges end at word end >> 4 and bit end % 16, with no area
                        // prefix, so HR0.0 with length 20 gives HR0.0~1.3.
                        var end = range.Min + length - 1;
                        //需要修正到具体点位
                        regNameRange = regName + $"~{end >> 4}.{end % 16}";
                    }
                    else
                    {
                        // Named word ranges are inclusive: HR10 with length 5 gives HR10~14.
                        regNameRange = regName + "~" + string.Format("{0}", regName.AddrParse(AddressType.DEC) + length - 1);
                    }

                }
                RegLenRegRangeName.TryAdd(keyPair, regNameRange);
                return ReadNReg(regNameRange);
            }
            else
            {
                return ReadNReg(regNameRange);
            }
        }

        /// <summary>
        /// 解析寄存器区域得到寄存器字典(不会直接操作设备Read)【渲染层调整 不能用一个区域命名作为type 否则容易出现 x a31001  为namekey】
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            // Null or empty text returns an empty dictionary; otherwise the name is upper-cased
            // before any parsing. This method builds keys only and never reads the device.
            if (string.IsNullOrEmpty(regNameRange)) return new();
            regNameRange = regNameRange.ToUpper();


            var regs = new Dictionary<string, RegInfo>();
            var regArea = GetRegArea(regNameRange);

            var isFiveBitAddress = regNameRange.IsFivBitAddress();//必须提供所有的

            if (regArea.AddressType == AddressType.MixHex)
            {
                var range = regNameRange.MobdusDataRegBitParse();
                // The parent word area is looked up from the name with its bit suffixes removed,
                // then stored on the shared bit area object that every RegInfo below refers to.
                regArea.ParentRegArea = GetRegArea(Regex.Replace(regNameRange, @"\.\d{0,2}", ""));
                // Each absolute bit offset splits into word addr / 16 and bit addr % 16. Offset 19
                // gives word 1, bit 3, keyed 400002.3 for area 4 or HR1.3 for HR.
                for (int addr = range.Min; addr <= range.Max; addr++)//用修正支撑地址的值
                {
                    //需要修正key 数据位计算
                    var dataaddr = (addr - addr % 16) / 16;//先计算得到数据位地址
                    string regKeyFormat;
                    if (IsNumAddress(regNameRange))
                    {
                        if (isFiveBitAddress)
                        {
                            regKeyFormat = regArea.AreaName + (dataaddr + 1).ToString("X4");
                        }
                        else
                        {
                            regKeyFormat = regArea.AreaName + (dataaddr + 1).ToString("D5");
                        }
                    }
                    else
                    {
                        regKeyFormat = regArea.AreaName + dataaddr.ToString();
                    }
                    regKeyFormat += $".{addr % 16}";
                    //展现key为点位
                    var regInfo = new RegInfo(this, regKeyFormat, regArea, addr);

                    // The parent RegInfo is the containing word: the key up to the dot, the parent
                    // area and the word address.
                    regInfo.ParentReg = new(this, regKeyFormat.Split('.')[0], regArea.ParentRegArea, dataaddr);
                    // Indexer assignment lets a repeated key overwrite the earlier entry instead
                    // of throwing as Add would.
                    regs[regKeyFormat] = regInfo;

                }

            }
            else
            {
                // Word and coil ranges include Max, and numeric names again print i + 1.
                var range = GetRegRange(regNameRange);
                for (int i = range.Min; i <= range.Max; i++)
                {
                    var regKey = "";
                    if (IsNumAddress(regNameRange))
                    {
                        if (isFiveBitAddress)
                        {
                            regKey = regArea.AreaName + (i + 1).ToString("X4");
                        }
                        else
                        {
                            regKey = regArea.AreaName + (i + 1).ToString("D5");
                        }
                    }
                    else
                    {
                        regKey = regArea.AreaName + i.ToString();
                    }
                    regs[regKey] = new(this, regKey, regArea, i);
                }
            }
            return regs;
        }

        /// <summary>
        /// 确认是否为数字地址格式 C 421 HR100 311 DI4
        /// </summary>
        /// <param name="regName"></param>
        /// <returns></returns>
        private bool IsNumAddress(string regName)
        {
            // Only the first character is checked, against ASCII '0' to '9'. An empty name makes
            // regName[0] throw IndexOutOfRangeException.
            var firstByte = regName[0];
            if (firstByte >= 48 && firstByte <= 57)
            {
                return true;
            }
            return false;
        }
    }
}
