/*
 * Implements the IDEC protocol over TCP and serves as the base of the serial MSCP class. I, Q and
 * M are bit areas with mixed-octal addresses, r is a decimal bit area, and CP, CC, TP, TC and D
 * are decimal word areas. Reads and writes parse the register name, convert mixed-octal addresses
 * to linear indices, build an MSCPCmd and send it through SendCmd, which locks the shared Comm
 * object. Read results become dictionaries keyed by area name plus a four-character address, and
 * GetRegistersByRangeName builds register dictionaries for a range name without any I/O.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using SCADA.Attr;
using SCADA.Comm;

namespace SCADA.Drive.IDEC
{
    /// <summary>
    /// IDEC CPU 以太网通信 TCP
    /// </summary>
    [Company("和泉(IDEC)")]
    [DisplayName("IDEC CPU (TCP)")]
    [Description("支持 IDEC 公司 Smart系列PLC")]
    [DefaultCommWay(typeof(TcpComm), IPAddress = "192.168.1.5", Port = 2101)]
    public class MSCPTCP : BaseProtocol
    {
        /// <summary>
        /// 每次通讯最大 数据点数
        /// </summary>
        private int MaxPackageWordLength { get; set; } = 50;

        /// <summary>
        /// Empty or null address text means station 0.
        /// </summary>
        public MSCPTCP(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        { }

        public MSCPTCP(IComm commWay, int address) : base(commWay, address)
        {
            CodeType = CodeType.ASCII;
            // MaxPackageWordLength is already 50 when this runs, so bit areas read up to 50 * 16 =
            // 800 points per request and word areas read up to 50.
            RegAreas = new List<RegArea>() {
                new RegArea() {
                    AreaName = IDECAddressType.I.ToString(),
                    AreaDescription = "输入继电器(I)(bit)",
                    AddressWidth = AddressWidth.AddressLayoutBit,
                    RegDataType = RegDataType.Bit,
                    AddressType = AddressType.MixOct,
                    OnceReadCnt = MaxPackageWordLength * 16,
                    RegRanges = new List<RegRange>() { new RegRange(0, 2047)}
                }, 
                new RegArea() {
                    AreaName = IDECAddressType.Q.ToString(),
                    AreaDescription = "输出继电器(Q)(bit)",
                    AddressWidth = AddressWidth.AddressLayoutBit,
                    RegDataType = RegDataType.Bit,
                    AddressType =AddressType.MixOct,
                    OnceReadCnt = MaxPackageWordLength * 16,
                    RegRanges = new List<RegRange>() { new RegRange(0,2047)}
                }, 
                new RegArea() { 
                    AreaName = IDECAddressType.M.ToString(),
                    AreaDescription = "内部继电器(M)(bit)",
                    AddressWidth = AddressWidth.AddressLayoutBit,
                    RegDataType = RegDataType.Bit,
                    AddressType = AddressType.MixOct,
                    OnceReadCnt = MaxPackageWordLength * 16,
                    RegRanges = new List<RegRange>() { new RegRange(0, 2047)}
                },
                new RegArea() {
                    AreaName = IDECAddressType.r.ToString(),
                    AreaDescription = "移位继电器(R)(bit)",
                    AddressWidth = AddressWidth.AddressLayoutBit,
                    RegDataType = RegDataType.Bit,
                    AddressType = AddressType.DEC,
                    OnceReadCnt = MaxPackageWordLength * 16,
                    RegRanges = new List<RegRange>() { new RegRange(0, 2047)}
                },
                new RegArea() {
                    AreaName = IDECAddressType.CP.ToString(),
                    AreaDescription = "计数器设定值",
                    AddressWidth = AddressWidth.AddressLayoutInt16,
                    RegDataType = RegDataType.Word,
                    AddressType = AddressType.DEC,
                    FourByteSeq = FourByteSeq.ABCD,
                    ASCIIFourByteSeq = FourByteSeq.ABCD,
                    ASCIITowByteSeq = TowByteSeq.AB,
                    OnceReadCnt = MaxPackageWordLength,
                    RegRanges = new List<RegRange>() { new RegRange(0, 2047) }
                },
                new RegArea() {
                    AreaName = IDECAddressType.CC.ToString(),
                    AreaDescription = "计数器当前值",
                    AddressWidth = AddressWidth.AddressLayoutInt16,
                    RegDataType = RegDataType.Word,
                    AddressType = AddressType.DEC,
                    FourByteSeq = FourByteSeq.ABCD,
                    ASCIIFourByteSeq = FourByteSeq.ABCD,
                    ASCIITowByteSeq = TowByteSeq.AB,
                    OnceReadCnt = MaxPackageWordLength,
                    RegRanges=new List<RegRange>() { new RegRange(0,2047) } },
                new RegArea() {
                    AreaName = IDECAddressType.TP.ToString(),
                    AreaDescription = "定时器设定值",
                    AddressWidth = AddressWidth.AddressLayoutInt16,
                    RegDataType = RegDataType.Word,
                    AddressType = AddressType.DEC,
                    FourByteSeq = FourByteSeq.ABCD,
                    ASCIIFourByteSeq = FourByteSeq.ABCD,
                    ASCIITowByteSeq = TowByteSeq.AB,
                    OnceReadCnt = MaxPackageWordLength,
                    RegRanges = new List<RegRange>() { new RegRange(0, 2047)
                    }
                },
                        new RegArea() {
                            AreaName = IDECAddressType.TC.ToString(),
                            AreaDescription = "计数器当前值",
                            AddressWidth = AddressWidth.AddressLayoutInt16,
                            RegDataType = RegDataType.Word,
                            AddressType = AddressType.DEC,
                            FourByteSeq = FourByteSeq.ABCD,
                            ASCIIFourByteSeq = FourByteSeq.ABCD,
                            ASCIITowByteSeq = TowByteSeq.AB,
                            OnceReadCnt = MaxPackageWordLength,
                            RegRanges = new List<RegRange>() { new RegRange(0,2047) }
                },
                  new RegArea() {
                      AreaName = IDECAddressType.D.ToString(),
                      AreaDescription = "数据寄存器",
                      AddressWidth = AddressWidth.AddressLayoutInt16,
                      RegDataType = RegDataType.Word,
                      AddressType = AddressType.DEC,
                      FourByteSeq=FourByteSeq.ABCD,
                      ASCIIFourByteSeq=FourByteSeq.ABCD,
                      ASCIITowByteSeq=TowByteSeq.AB,
                      OnceReadCnt = MaxPackageWordLength,
                      RegRanges=new List<RegRange>() { new RegRange(0,2047) }
                  },
                              
            };
        }

        /// <summary>
        /// IMFS 读取
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            // The range is parsed as plain decimal digits even for mixed-octal areas; those digits
            // are converted further down.
            var regArea = GetRegArea(TagExtersion.AreaParse(regNameRange));
            var regRange = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
            int startAddress = 0;
            int length = 0;
            if (regArea.AddressType == AddressType.MixOct)
            {
                // For mixed-octal areas both ends are aligned with HEX alignment and the length
                // counts 16-bit words: aligned ends of 0 and 16 give (16 - 0) / 16 + 1 = 2 words.
                startAddress = TagExtersion.AddressAlignment(regRange.Min, AddressAlignmentType.HEX);
                var endAddress = TagExtersion.AddressAlignment(regRange.Max, AddressAlignmentType.HEX);
                length = (endAddress - startAddress) / 16 + 1;
            }
            else
            {
                // Decimal areas request exactly the named range.
                startAddress = regRange.Min;
                length = regRange.RangeLength;
            }
            var cmd = CreateCmd(regArea, startAddress, length);
            var response = SendCmd(cmd);
            // A reply with ErrorMsg set makes this method return null.
            if (response.ErrorMsg == null)
            {
                var dic = new Dictionary<string, RegInfo>();
                //处理8进制地址
                if (regArea.AddressType == AddressType.MixOct)
                {
                    if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)//处理按bit的数据返回结果字典
                    {
                        // Both ends go through OctToInt to get linear bit indices.
                        int startMinAddress = MsgExtersion.OctToInt(regRange.Min.ToString());
                        int endMaxAddress = MsgExtersion.OctToInt(regRange.Max.ToString());
                        // The loop stops at the range end or at the last bit the requested words
                        // can hold, whichever comes first.
                        for (int i = startMinAddress; i < Math.Min(endMaxAddress + 1, startMinAddress + length * 16); i++)
                        {
                            // Keys use ToIDECOctAddr, the four-character octal form of the index.
                            var key = regArea.AreaName + ToIDECOctAddr(i);
                            dic.Add(key, new RegInfo(this, key, regArea, i) { Value = response.Data[i - startAddress] });
                        }
                    }
                    else//处理按Int16的数据返回结果字典
                    {
                        // Word-wide mixed-octal areas step by 16, one register per word, and each
                        // word's value sits at (i - startAddress) / 16 in the reply data.
                        var regAddressMin = TagExtersion.AddressAlignment(regRange.Min, AddressAlignmentType.HEX);
                        var regAddressMax = TagExtersion.AddressAlignment(regRange.Max,AddressAlignmentType.HEX) + 1;
                        for (int i = regAddressMin; i < regAddressMax; i += 16)
                        {
                            var key = regArea.AreaName + ToIDECOctAddr(i);
                            dic.Add(key, new RegInfo(this, key, regArea, i) { Value = response.Data[(i - startAddress) / 16] });
                        }
                    }
                    return dic;
                }
                else
                {
                    // Value, Int32 and Int64 all come from the same offset from the range start,
                    // and keys are the area name plus the address as four decimal digits.
                    int startAddr = regRange.Min;
                    int end = regRange.Max;
                    for (int i = startAddress; i <= end; i++)
                    {
                        var key = regArea.AreaName + i.ToString("D4");
                        dic.Add(key, new RegInfo(this, key, regArea, i) { Value = response.Data[i - startAddress ], Int32 = response.Int32[i - startAddress ], Int64 = response.Int64[i - startAddress ] });
                    }
                    return dic;
                }
            }
            return null;
        }

        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            var regArea = GetRegArea(TagExtersion.AreaParse(regName));
            // For mixed-octal areas the length becomes a range name ending at start + length - 1
            // and is read through the range overload; other areas use the base implementation.
            if (regArea.AddressType == AddressType.MixOct)
            {
                var regRange = TagExtersion.RangeParse(regName, AddressType.DEC);
                int startAddress = MsgExtersion.OctToInt(regRange.Min.ToString());
               // Only the start carries the area name, giving text of the form area, start, '~',
               // end, with both addresses in octal form.
               return ReadNReg(regArea.AreaName + ToIDECOctAddr(startAddress) + "~" + ToIDECOctAddr(startAddress + length - 1));
            }
            else
            {
                return base.ReadNReg(regName, length);
            }
        }

        private string ToIDECOctAddr(int address)
        {
            // The IntToOct output is left-padded with zeros to four characters.
            return MsgExtersion.IntToOct(address).PadLeft(4, '0');
        }


        /// <summary>
        /// Resetting and setting a bit are writes of 0 and 1 through WriteReg.
        /// </summary>
        public override ExecuteResult<bool> ResetBit(string regName)
        {
            return WriteReg(regName, 0);
        }

        public override ExecuteResult<bool> SetBit(string regName)
        {
            return WriteReg(regName, 1);
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            var regArea = GetRegArea(TagExtersion.AreaParse(regName));
            RegRange regRange = null;
            int startAddress = 0;
            // Mixed-octal names are parsed as decimal digits and then converted with OctToInt;
            // other areas parse with their own address type.
            if (regArea.AddressType == AddressType.MixOct)
            {
                regRange = TagExtersion.RangeParse(regName, AddressType.DEC);
                startAddress = MsgExtersion.OctToInt(regRange.Min.ToString());
            }
            else {
                regRange = TagExtersion.RangeParse(regName, regArea.AddressType);
                startAddress = regRange.Min;
            }
            // 写入
            var cmd = CreateCmd(regArea, startAddress, @params.Length, DataDirect.Write);
            // The command length is the number of values, and Encoding places them after the
            // address.
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }


        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            // 上锁 , 确保单线程执行
            lock (Comm)
            {
                var response = new MSCPMessage(this, cmd.RegArea) { Log = this.Log };
                try
                {
                    // The reply is read up to 0x0D, the carriage return that ends each MSCPCmd
                    // frame; an empty reply or an exception becomes ErrorMsg.
                    var rs = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x0D } });
                    if (rs?.Count > 0) response.MessageBody = rs;
                    else
                        response.ErrorMsg = GetType().Name + " 收到的数据不正确,请确认数据格式";
                }
                catch (Exception er)
                {
                    response.ErrorMsg = er.Message;
                }
                return response;
            }
        }

        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            // An empty name yields an empty dictionary, and the name is upper-cased before the
            // area is looked up.
            if (string.IsNullOrEmpty(regNameRange)) return new Dictionary<string, RegInfo>();
            regNameRange = regNameRange.ToUpper();
            var regArea = GetRegArea(TagExtersion.AreaParse(regNameRange));
            //处理8进制地址
            if (regArea.AddressType == AddressType.MixOct)
            {
                var result = new Dictionary<string, RegInfo>();
                var rage = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
                if (regArea.AddressWidth == AddressWidth.AddressLayoutInt16)
                {
                    // Word-wide mixed-octal ranges are aligned and walked 16 at a time; each key
                    // is floor(i / 8) followed by i % 8 in four digits, so i = 16 in area M gives
                    // M20000.
                    var minAddress = TagExtersion.AddressAlignment(rage.Min, AddressAlignmentType.HEX);
                    var maxAddress = TagExtersion.AddressAlignment(rage.Max, AddressAlignmentType.HEX) + 1;
                    for (int i = minAddress; i < maxAddress; i += 16)
                    {
                        var key = regArea.AreaName + Math.Floor((double)(i * 1.0 / 8.0)).ToString() + (i % 8).ToString("D4");
                        result.Add(key, new RegInfo(this, key, regArea, i));
                    }
                    return result;
                }
                else if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    // Bit-wide ranges are converted with OctToInt, and every index from start to
                    // end inclusive gets a key in ToIDECOctAddr form.
                    var minAddress = MsgExtersion.OctToInt(rage.Min.ToString());
                    var maxAddress = MsgExtersion.OctToInt(rage.Max.ToString());
                    for (int i = minAddress; i <= maxAddress; i++)
                    {
                        var key = regArea.AreaName + ToIDECOctAddr(i);
                        result.Add(key, new RegInfo(this, key, regArea, i));
                    }
                    return result;
                }
                else
                {
                    // Other address widths give null.
                    return null;
                }
            }
            else
            {
                var result = new Dictionary<string, RegInfo>();
                // Decimal areas list every address from Min to Max inclusive, with four-digit
                // decimal keys.
                var rage = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
                int startAddr = rage.Min;
                int end = rage.Max;
                for (int i = startAddr; i <= end; i++)
                {
                    var key = regArea.AreaName + i.ToString("D4");
                    result.Add(key, new RegInfo(this, key, regArea, i));
                }
                return result;
            }
        }

        /// <summary>
        /// Only fills the command fields; Encoding does the framing when SendCmd sends the command.
        /// </summary>
        private BaseCmd CreateCmd(RegArea regArea, int startAddress, int dataLength, DataDirect dataDirect = DataDirect.Read)
        {
            return new MSCPCmd()
            {
                DeviceAddress = DeviceAddress,
                RegArea = regArea,
                Address = startAddress,
                DataLength = dataLength,
                DataDirect = dataDirect
            };
        }
    }
}
