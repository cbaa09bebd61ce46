/*
 * Reads and writes Delta DVP PLC memory (X, Y, S, T, TC, C, CC, M, D) over Modbus ASCII on a
 * serial line. Each PLC-style tag is split into area and index, and DVPAddress turns it into a
 * Modbus data area and numeric address. The result is sent as a ModbusASCIICmd. Single reads cache
 * their command under a per-device key. GetRegsRange packs polled tags into batched reads. SendCmd
 * serialises traffic on the shared Comm object, and the RTU and TCP subclasses replace only
 * command creation and sending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Linq;

using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Modbus;

using Parity = System.IO.Ports.Parity;
using StopBits = System.IO.Ports.StopBits;

namespace SCADA.Drive.Delta
{
    [Company("台达(Delta)")]
    [DisplayName("台达DVP CPU(ASCII)")]
    [Description("此协议 支持台达 DVP CPU通信,默认参数 9600,E,7,1,地址是2")]
    [DefaultCommWay(typeof(SerialComm), PortName = "COM1", BaudRate = 9600,
        DataBits = 7, Parity = System.IO.Ports.Parity.Even, StopBits = StopBits.One)]
    public class DVP : BaseProtocol
    {
        /// <summary>
        /// Selects which table in DVPAddress.DVPAddressShift is used for address translation. The
        /// DVPEX2 default covers S, X, Y, T, TC, M, C, CC and D, but not SM, SR or E.
        /// </summary>
        internal DVPTypes DVPType { get; set; } = DVPTypes.DVPEX2;
        public DVP(IComm comm, int address) : base(comm, address)
        {
            TargetDevice = "Delta DVP PLC";
            // These are the user-facing areas that tag names are validated against. X and Y are
            // numbered in octal, all other areas in decimal, and only TC, CC and D are word areas;
            // the rest are single bits.
            RegAreas = new List<RegArea>() {
                new RegArea(){ AreaName = "X",  RegSample = "X0~X7",  AreaDescription="输入继电器(X)", AddressWidth= AddressWidth.AddressLayoutBit,AddressType= AddressType.OCT, RegDataType = RegDataType.Bit,RegRanges=new List<RegRange>(){ new RegRange(0,255)} } ,
                new RegArea(){ AreaName = "Y",  RegSample = "Y0~Y7",   AreaDescription="输出继电器(Y)", AddressWidth= AddressWidth.AddressLayoutBit,AddressType= AddressType.OCT, RegDataType = RegDataType.Bit ,RegRanges=new List<RegRange>(){ new RegRange(0,255)} }   ,
                new RegArea(){ AreaName = "S",  RegSample = "S0",   AreaDescription="继电器(S)", AddressWidth= AddressWidth.AddressLayoutBit,AddressType= AddressType.DEC, RegDataType = RegDataType.Bit ,RegRanges=new List<RegRange>(){ new RegRange(0,1023)} }   ,
                new RegArea(){ AreaName = "T",  RegSample = "T0",   AreaDescription="定时器触点(T)", AddressWidth= AddressWidth.AddressLayoutBit,AddressType= AddressType.DEC, RegDataType = RegDataType.Bit ,RegRanges=new List<RegRange>(){ new RegRange(0,1023)} } ,
                new RegArea(){ AreaName = "TC", RegSample = "TC0",   AreaDescription="定时器当前值(TC)", AddressWidth=AddressWidth.AddressLayoutInt16,AddressType= AddressType.DEC, RegDataType = RegDataType.Word ,FourByteSeq=FourByteSeq.ABCD,OCTByteSeq=OCTByteSeq.ABCDEFGH,RegRanges=new List<RegRange>(){ new RegRange(0,1023)} },
                new RegArea(){ AreaName = "C",  RegSample = "C0",   AreaDescription="计数器触点(C)", AddressWidth= AddressWidth.AddressLayoutBit,AddressType= AddressType.DEC, RegDataType = RegDataType.Bit ,RegRanges=new List<RegRange>(){ new RegRange(0,1023)} }  ,
                new RegArea(){ AreaName = "CC", RegSample = "CC0",   AreaDescription="计数器当前值(CC)", AddressWidth= AddressWidth.AddressLayoutInt16, AddressType= AddressType.DEC, RegDataType = RegDataType.Word,FourByteSeq=FourByteSeq.ABCD,OCTByteSeq=OCTByteSeq.ABCDEFGH,RegRanges=new List<RegRange>(){ new RegRange(0,1023)}} ,
                new RegArea(){ AreaName = "M",  RegSample = "M0",   AreaDescription="继电器(M)", AddressWidth= AddressWidth.AddressLayoutBit,AddressType= AddressType.DEC, RegDataType = RegDataType.Bit ,RegRanges=new List<RegRange>(){ new RegRange(0,4095)} } ,
                new RegArea(){ AreaName = "D",  RegSample = "D0",   AreaDescription="寄存器(D)", AddressWidth=AddressWidth.AddressLayoutInt16,AddressType= AddressType.DEC, RegDataType = RegDataType.Word,TowByteSeq=TowByteSeq.AB,FourByteSeq=FourByteSeq.CDAB,OCTByteSeq=OCTByteSeq.EFGHABCD,RegRanges=new List<RegRange>(){ new RegRange(0,11999)} }
            };
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            // The area is taken from the whole range text, so every tag in one call must belong to
            // one area.
            RegArea regArea = base.GetRegArea(regNameRange);
            var range = TagExtersion.RangeParse(regNameRange, regArea.AddressType);
            // The key includes the range text, so each distinct range string caches its own
            // command. Later calls with the same text reuse it without re-parsing addresses.
            string key = string.Format("{0}.{1}_{2}", DeviceID, DataDirect.Read, regNameRange);
            BaseCmd cmd = GetBufferCmd(key);
            if (cmd == null)
            {
                // Passing the range text here works because CreateCmd reads only its area letters
                // and its first address.
                cmd = CreateCmd(regNameRange, DataDirect: DataDirect.Read, DataLength: range.RangeLength);
                cmd.RegRange = range;
                CmdBuffer.TryAdd(key, cmd);
            }
            BaseMessage message = SendCmd(cmd);
            Dictionary<string, RegInfo> datas = new Dictionary<string, RegInfo>();
            // If the reply carries fewer values than requested, only that many entries are
            // returned, so a caller may receive fewer keys than the range length.
            for (int i = 0; i < Math.Min(message.Data.Count, range.RangeLength); i++)
            {
                // The key is rebuilt from area name plus the offset formatted in the area's own
                // base, so octal X and Y keys stay octal.
                var addr = regArea.AreaName + TagExtersion.IntToAddr(range.Min + i, regArea.AddressType);
                if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    datas.Add(addr, new RegInfo(this, addr, regArea, range.Min + i) { Value = message.Data[i] });
                }
                else
                {
                    // Word areas also carry the 32-bit and 64-bit views that the message decoded
                    // at the same index.
                    datas.Add(addr, new RegInfo(this, addr, regArea, range.Min + i) { Value = message.Data[i], Int32 = message.Int32[i], Int64 = message.Int64[i] });
                }
            }
            return datas;
        }
        /// <summary>
        /// Turns a tag such as D100 into a Modbus ASCII command. Enum.Parse throws when the area
        /// letters are not a DVPAddressType name. For example, on DVPEX2 D100 becomes holding
        /// register 0x1000 + 100 = 4196, and M1600 becomes coil 0xB000 + 1600 - 1536 = 45120.
        /// </summary>
        internal virtual BaseModbusCmd CreateCmd(string RegName, DataDirect DataDirect = DataDirect.Read, int DataLength = 1)
        {
            string areaName = TagExtersion.AreaParse(RegName);
            RegArea area = base.GetRegArea(areaName);
            DVPAddressType addressType = (DVPAddressType)Enum.Parse(typeof(DVPAddressType), areaName);
            var modbusArea = DVPAddress.DVPAreaMap[addressType];
            ModbusASCIICmd cmd = new ModbusASCIICmd()
            {
                DeviceAddress = DeviceAddress,
                RegArea = modbusArea,
                DataDirect = DataDirect,
                DataLength = DataLength,
                Address = DVPAddress.GetDVPAddress(this.DVPType, addressType, TagExtersion.AddrParse(RegName, area.AddressType))

            };
            return cmd;
        }

        public override ExecuteResult<bool> ResetBit(string regName)
        {
            // The caller gets one coil write carrying 0; SetBit below is identical apart from the
            // value 1.
            var cmd = this.CreateCmd(regName, DataDirect.Write, 1);
            cmd.WriteParams = new List<int> { 0 };
            cmd.FunCode = ModbusFunCode.WriteSingleCoil;
            return SendWriteCmd(cmd);
        }

        public override ExecuteResult<bool> SetBit(string regName)
        {

            var cmd = this.CreateCmd(regName, DataDirect.Write, 1);
            cmd.WriteParams = new List<int> { 1 };
            cmd.FunCode = ModbusFunCode.WriteSingleCoil;
            return SendWriteCmd(cmd);
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // The command is created before the branch, so an unparsable tag throws here, even on
            // the WriteBit path.
            var cmd = this.CreateCmd(regName, DataDirect.Write, @params.Length);
            var area = base.GetRegArea(regName);
            // A MixHex area written with one value is treated as a bit write, where only exactly 1
            // means set.
            if (area.AddressType == AddressType.MixHex && @params.Length == 1)
            {
                return WriteBit(regName, @params[0] == 1);
            }
            else
            {
                // With several values, bit areas go as one multiple-coil write and word areas as
                // one multiple-register write, starting at the translated address.
                if (area.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    cmd.FunCode = ModbusFunCode.WriteMultipleCoil;
                }
                else
                {
                    cmd.FunCode = ModbusFunCode.WriteMultipleRegister;
                }
                cmd.WriteParams = @params.ToList();
                return SendWriteCmd(cmd);
            }
        }


        /// <summary>
        /// Builds the reply message from the command's Modbus area so it decodes bits or words
        /// correctly.
        /// </summary>
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {

            ModbusASCIIMessage message = new ModbusASCIIMessage(this, cmd.RegArea);
            // The lock keeps one request and its reply paired when several callers share the same
            // Comm.
            lock (Comm)
            {
                // The read ends when the CR LF bytes (13, 10) that close a Modbus ASCII frame
                // arrive.
                message.MessageBody = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 13, 10 } });
            }
            return message;
        }


      
        /// <summary>
        /// Splits polled tags into read packages per area. Within an area, tags are sorted both by
        /// logical index (addrs) and by translated Modbus address (addrs2), and index i pairs the
        /// two lists. That pairing relies on the mapping keeping order, which the ascending ranges
        /// in the shift table do.
        /// </summary>
        protected override List<ListenPackage> GetRegsRange(Dictionary<string, RegInfo> regs)
        {
            // 区域
            var listArea = regs.GroupBy(g => g.Value.AreaName).Select(item => GetRegArea(item.Key)).ToList();
            List<ListenPackage> list = new List<ListenPackage>();
            foreach (var item in listArea)
            {
                // 当前数据区包括的点位集
                var addrs = regs.Where(t => t.Value.AreaName == item.AreaName).Select(t => t.Value.Address).OrderBy(t => t).ToList();
                var addrs2 = regs.Where(t => t.Value.AreaName == item.AreaName).Select(t => DVPAddress.GetDVPAddress(this.DVPType, (DVPAddressType)Enum.Parse(typeof(DVPAddressType), t.Value.AreaName), t.Value.Address)).OrderBy(t => t).ToList();
                // 点位分组
                for (int i = 0; i < addrs.Count; i++)
                {
                    // 组起始点,截取一个ReadCount大小
                    var startAddr = addrs2[i];
                    // Everything sorted at or below the window end is taken, including earlier
                    // addresses, so the count of this list is the index of the window's last tag.
                    // Example with OnceReadCnt 50 and addresses 4096, 4100, 4200: the first
                    // package spans 4096–4100 with length 5, then i becomes 1 and the loop moves
                    // to 4200, which forms a package of length 1.
                    var inRange = addrs2.Where(t => t <= startAddr + item.OnceReadCnt - 1).OrderBy(t => t).ToList();
                    var endAddr = inRange.Last();
                    list.Add(new ListenPackage()
                    {
                        StartReg = regs.Where(t => t.Value.AreaName == item.AreaName && t.Value.Address == addrs[i]).FirstOrDefault().Key,
                        RegArea = item,
                        ReadLength = endAddr - startAddr + 1,
                        ContinuousNG = 0,
                        Regs = regs.Values.Where(t => t.AreaName == item.AreaName && DVPAddress.GetDVPAddress(this.DVPType, (DVPAddressType)Enum.Parse(typeof(DVPAddressType), t.AreaName), t.Address) >= startAddr && DVPAddress.GetDVPAddress(this.DVPType, (DVPAddressType)Enum.Parse(typeof(DVPAddressType), t.AreaName), t.Address) <= endAddr).ToList(),
                    });
                    // 计数到范围结束点的下一个点位
                    i = inRange.Count - 1;
                }
            }
            return list;
        }
    }
}
