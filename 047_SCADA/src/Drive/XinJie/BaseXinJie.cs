/*
 * Holds the register map and the shared read, write and polling logic for XinJie XD/XL PLC drivers
 * that talk through Modbus commands. Subclasses supply the actual command through CreateCmd. The
 * constructor fills RegAreas with bit areas and 16-bit word areas, then sizes each area's
 * OnceReadCnt from BaseReadLength. ReadNReg reads one named range, caching its command per device
 * and range text, and turns the reply into RegInfo entries. SetBit, ResetBit and WriteReg choose
 * the Modbus write function code, and GetRegsRange groups monitored registers into packages of at
 * most OnceReadCnt mapped addresses each.
 */
using SCADA.Comm;
using SCADA.Drive.Modbus;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SCADA.Drive.XinJie
{
    public abstract class BaseXinJie : BaseProtocol
    {
        /// <summary>
        /// Subclasses build the protocol-specific command for a register name; DataLength is the
        /// count of bits or registers the command covers, defaulting to one.
        /// </summary>
        internal abstract BaseModbusCmd CreateCmd(string RegName, DataDirect DataDirect = DataDirect.Read, int DataLength = 1);

        /// <summary>
        /// An empty or null address string becomes device address 0; any other text goes through
        /// int.Parse, which throws on non-numeric input.
        /// </summary>
        public BaseXinJie(IComm comm, string address)
            : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {
        }

        /// <summary>
        /// Count of words one poll may cover; both constructor branches overwrite this initial
        /// value before areas are sized, so changing it here does not change OnceReadCnt.
        /// </summary>
        private int BaseReadLength = 50;

        /// <summary>
        /// Model selector passed to XinJieAddress.GetXinJieAddress when GetRegsRange maps register
        /// addresses; starts as XD.
        /// </summary>
        internal XinJieTypes XinJieType { get; set; } = XinJieTypes.XD;

        public BaseXinJie(IComm comm, int address) : base(comm, address)
        {
            this.TargetDevice = "XinJie XD/XL";

            // The XinJieASCII subclass gets a limit of 50 words per read, every other subclass
            // 100.
            if (this is XinJieASCII)
            {
                BaseReadLength = 50;
            }
            else
            {
                BaseReadLength = 100;
            }


            // AddressType tells TagExtersion which number base an area's addresses use: X and Y
            // are OCT, the rest DEC. Word areas share AB order for 16-bit values, CDAB for 32-bit
            // and EFGHABCD for 64-bit.
            RegAreas = new List<RegArea>()
            {      
                new RegArea()
                {
                    // Inputs are the only area here marked read-only.
                    AreaName=$"{XinJieAddressType.X}",RegSample=$"X0~X7",AreaDescription="输入点数(X)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.OCT,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,64),
                    },IsReadOnly=true
                },
                 new RegArea()
                {                                                          
                    AreaName=$"{XinJieAddressType.Y}",RegSample=$"Y0~Y7",AreaDescription="输出点数 (Y)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.OCT,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,1023),
                    }
                },

                 new RegArea()
                 {
                    AreaName=$"{XinJieAddressType.M}",RegSample=$"M0~M9",AreaDescription="内部继电器(M)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.DEC,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,64),
                    }
                 },

                  new RegArea()
                 {
                    AreaName=$"{XinJieAddressType.HM}",RegSample=$"HM0~9",AreaDescription="内部继电器(M)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.DEC,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,64),
                    }
                 },

                 new RegArea()
                 {
                    AreaName=$"{XinJieAddressType.S}",RegSample=$"S0",AreaDescription="流程(S)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.DEC,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,1023),
                    }
                 },

                  new RegArea()
                 {
                    AreaName=$"{XinJieAddressType.SM}",RegSample=$"SM0",AreaDescription="特殊用内部继电器 (TC)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.DEC,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,1023),
                    }
                 },
                      new RegArea()
                 {
                    AreaName=$"{XinJieAddressType.T}",RegSample=$"T0",AreaDescription="定时器(T)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.DEC,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,1023),
                    }
                 },
                        new RegArea()
                 {
                    AreaName=$"{XinJieAddressType.HT}",RegSample=$"HT0",AreaDescription="定时器(HT)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.DEC,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,1023),
                    }
                 },
                        new RegArea()
                 {
                    AreaName=$"{XinJieAddressType.HC}",RegSample=$"HC0",AreaDescription="计数器(HC)",
                    AddressWidth=AddressWidth.AddressLayoutBit,AddressType=AddressType.DEC,RegDataType=RegDataType.Bit,
                    RegRanges=new List<RegRange>()
                    {
                        new RegRange(0,4095),
                    }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.D}",RegSample="D0",AreaDescription="数据寄存器 (D)",      
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },
                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.HD}",RegSample="HD0",AreaDescription="数据寄存器 (HD)",      
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.SD}",RegSample="SD0",AreaDescription="特殊用数据寄存器 (SD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.HSD}",RegSample="HSD0",AreaDescription="特殊用数据寄存器 (SD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.ID}",RegSample="ID0",AreaDescription=" (ID)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.QD}",RegSample="QD0",AreaDescription=" (QD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.TD}",RegSample="TD0",AreaDescription="计数值数据 (TD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },
                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.TD}",RegSample="TD0",AreaDescription="计数值数据 (TD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },
                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.ETD}",RegSample="ETD0",AreaDescription="(ETD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.HTD}",RegSample="HTD0",AreaDescription="(HTD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.HCD}",RegSample="HCD0",AreaDescription="(HCD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.HSCD}",RegSample="HSCD0",AreaDescription="(HSCD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.FD}",RegSample="FD0",AreaDescription="FLASH 寄存器(FD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.SFD}",RegSample="SFD0",AreaDescription="FLASH 寄存器(SFD)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },

                 new RegArea()
                 {
                     AreaName=$"{XinJieAddressType.FS}",RegSample="FS0",AreaDescription="FLASH 寄存器(FS)",
                      AddressWidth=AddressWidth.AddressLayoutInt16, AddressType=AddressType.DEC,RegDataType=RegDataType.Word, TowByteSeq=TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, OCTByteSeq = OCTByteSeq.EFGHABCD,
                      RegRanges=new List<RegRange>() { new RegRange(0,4095) }
                 },
            };

            // Bit areas get 16 times the word limit, so a non-ASCII driver polls 1600 bits or 100
            // words at once, and XinJieASCII polls 800 bits or 50 words.
            foreach (var item in RegAreas)
            {
                if (item.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    item.OnceReadCnt = BaseReadLength * 16;
                }
                else
                {
                    item.OnceReadCnt = BaseReadLength; 
                }
            }
        }



        /// <summary>
        /// Reads one register range in a single command and returns its values keyed by full
        /// register name.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            RegArea area = GetRegArea(regNameRange);
            // RangeParse reads the range text in the area's number base, giving Min and
            // RangeLength.
            RegRange range = TagExtersion.RangeParse(regNameRange, area.AddressType);
            // The key holds DeviceID and the exact range text, so two spellings of the same range
            // get separate cached commands.
            string RegKey = $"{DeviceID}.{DataDirect.Read}_{regNameRange}";
            BaseCmd Cmd = GetBufferCmd(RegKey);
            // Only the first read of a key builds a command; later reads reuse the cached one with
            // the RegRange stored on it.
            if (Cmd == null)
            {
                Cmd = CreateCmd(regNameRange, DataDirect.Read, range.RangeLength);
                Cmd.RegRange = range;
                CmdBuffer.TryAdd(RegKey, Cmd);
            }
            // The explicit cast throws if SendCmd returns anything other than a BaseMessage.
            var msg = (BaseMessage)SendCmd(Cmd);
            Dictionary<string, RegInfo> regInfos = new Dictionary<string, RegInfo>();
            // Bounding by both counts means a short reply yields fewer entries instead of an index
            // error; with Min 10, RangeLength 3 and five data items, entries are made for
            // addresses 10, 11 and 12 only.
            for (int i = 0; i < Math.Min(msg.Data.Count, range.RangeLength); i++)
            {
                // IntToAddr formats Min + i in the area's AddressType, and the area name is put in
                // front to form the dictionary key.
                var regName = area.AreaName + TagExtersion.IntToAddr(range.Min + i, area.AddressType);
                // Bit areas carry only Value. Word areas also copy Int32 and Int64 at the same
                // index, so those lists must be at least as long as the entries taken from Data.
                if (area.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    regInfos.Add(regName, new RegInfo(this, regName, area, range.Min + i)
                    {
                        Value = msg.Data[i]
                    });
                }
                else
                {
                    regInfos.Add(regName, new RegInfo(this, regName, area, range.Min + i)
                    {
                        Value = msg.Data[i],
                        Int32 = msg.Int32[i],
                        Int64 = msg.Int64[i]
                    }); ;
                }
            }
            return regInfos;
        }

        /// <summary>
        /// Writes 0 to a single coil; FunCode is set after CreateCmd, so WriteSingleCoil is the
        /// code sent.
        /// </summary>
        public override ExecuteResult<bool> ResetBit(string regName)
        {
            var SendCmd = CreateCmd(regName, DataDirect.Write);
            SendCmd.WriteParams = new List<int>() { 0 };
            SendCmd.FunCode = ModbusFunCode.WriteSingleCoil;
            return SendWriteCmd(SendCmd);
        }

        /// <summary>
        /// Same path as ResetBit, but writes 1.
        /// </summary>
        public override ExecuteResult<bool> SetBit(string regName)
        {
            var SendCmd = CreateCmd(regName, DataDirect.Write);
            SendCmd.WriteParams = new List<int>() { 1 };
            SendCmd.FunCode = ModbusFunCode.WriteSingleCoil;
            return SendWriteCmd(SendCmd);
        }

        /// <summary>
        /// Builds a command sized to the parameter count, then picks coil or register writes from
        /// the area's width.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            var SendCmd = CreateCmd(regName, DataDirect.Write, @params.Length);
            RegArea area = GetRegArea(regName);
            // A single value for a MixHex area is routed to WriteBit, where 1 means set and any
            // other value means clear.
            if (area.AddressType == AddressType.MixHex && @params.Length == 1)
            {
                return WriteBit(regName, @params[0] == 1);
            }


            // Bit areas use WriteMultipleCoil and word areas use WriteMultipleRegister, even when
            // only one value is given.
            if (area.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                SendCmd.FunCode = ModbusFunCode.WriteMultipleCoil;
            }
            else
            {
                SendCmd.FunCode = ModbusFunCode.WriteMultipleRegister;
            }
            // All values go into one command that starts at regName.
            SendCmd.WriteParams = @params.ToList();
            return SendWriteCmd(SendCmd);
        }

        /// <summary>
        /// Splits the monitored registers into read packages per area, each starting at the lowest
        /// uncovered mapped address and spanning at most OnceReadCnt addresses.
        /// </summary>
        protected override List<ListenPackage> GetRegsRange(Dictionary<string, RegInfo> regs)
        {
            // One RegArea for each distinct area name among the registers; GetRegArea resolves the
            // name.
            var areas = regs.GroupBy(t => t.Value.AreaName).Select(g => GetRegArea(g.Key)).ToList();

            List<ListenPackage> package = new List<ListenPackage>();
            foreach (var item in areas)
            {
                // Logical addresses (addrs) and mapped XinJie addresses (UsedAddrs) are sorted
                // separately, and index i of one is paired with index i of the other. The pairing
                // therefore holds only while the mapping keeps address order within an area.
                var addrs = regs.Where(t => t.Value.AreaName == item.AreaName).Select(t => t.Value.Address).OrderBy(t => t).ToList();
                // Enum.Parse turns the area name into a XinJieAddressType, so every AreaName must
                // be a member name of that enum, or this throws.
                var UsedAddrs = regs.Where(t => t.Value.AreaName == item.AreaName).Select(ls => XinJieAddress.GetXinJieAddress(this.XinJieType, ((XinJieAddressType)(Enum.Parse(typeof(XinJieAddressType), ls.Value.AreaName))), ls.Value.Address)).OrderBy(t => t).ToList();
                for (int i = 0; i < addrs.Count; i++)
                {

                    // Example: with OnceReadCnt 100 and mapped addresses 10, 50, 130 and 200, i=0
                    // starts at 10 with a window ending at 109 and reads 41 addresses covering 10
                    // and 50. i then moves to 2, which starts at 130 with a window ending at 229
                    // and reads 71 addresses covering 130 and 200, and the loop ends.
                    int startAddr = UsedAddrs[i];
                    // The filter has only an upper bound, so tempAddrs also holds every address
                    // below startAddr. Its count minus one is therefore the index of the last
                    // address in the window, which the skip below relies on.
                    var tempAddrs = UsedAddrs.Where(t => t <= startAddr + item.OnceReadCnt - 1).OrderBy(t => t).ToList();
                    // ReadLength counts mapped addresses from start to end inclusive, gaps
                    // included. Regs takes every register whose mapped address falls in that span,
                    // and StartReg is the key of the first register found with logical address
                    // addrs[i].
                    int endAddr = tempAddrs[tempAddrs.Count - 1];
                    package.Add(new ListenPackage()
                    {
                        StartReg = regs.Where(t => t.Value.AreaName == item.AreaName && t.Value.Address == addrs[i]).FirstOrDefault().Key,
                        RegArea = item,
                        ReadLength = endAddr - startAddr + 1,
                        ContinuousNG = 0,
                        Regs = regs.Values.Where(t => t.AreaName == item.AreaName && XinJieAddress.GetXinJieAddress(this.XinJieType, ((XinJieAddressType)(Enum.Parse(typeof(XinJieAddressType), t.AreaName))), t.Address) >= startAddr && XinJieAddress.GetXinJieAddress(this.XinJieType, ((XinJieAddressType)(Enum.Parse(typeof(XinJieAddressType), t.AreaName))), t.Address) <= endAddr).ToList()
                    });
                    //被包含的寄存器跳过
                    i = tempAddrs.Count - 1;
                }
            }
            // An empty regs dictionary gives an empty list.
            return package;
        }
    }
}
