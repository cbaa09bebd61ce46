using SCADA;
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Consts;
using SCADA.DataDictionary;
using SCADA.Drive;
using SCADA.Drive.CIP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SCADA.Drive.AllenBradley
{
    /// <summary>
    /// 罗克韦尔(AllenBradley)
    /// </summary>
    [Company(CompanyNames.AB)]
    [DisplayName("MicroLogix")]
    [Description("AB Micrologix1400 驱动  默认为TCP通信端口:44818")]
    [DefaultCommWay(typeof(TcpComm), Port = 44818, CanShare = false)]
    public class MicroLogix : BaseCIP
    {
        /// <summary>
        /// Default PLC data-file numbers per area letter, used by CreateCmd when the register name
        /// carries no explicit file number (e.g. "N:5" becomes file 7). A letter missing here makes
        /// CreateCmd throw KeyNotFoundException.
        /// </summary>
        readonly Dictionary<string, int> defaultFileNo = new Dictionary<string, int>
        {
            { "O" , 0 },
            { "I" , 1 },
            { "S" , 2 },
            { "B" , 3 },
            { "T" , 4 },
            { "C" , 5 },
            { "R" , 6 },
            { "N" , 7 },
            { "F" , 8 }
        };
        /// <summary>
        /// Sub-element areas of a timer (ACC, PRE and the EN/TT/DN status bits).
        /// </summary>
        readonly Dictionary<string, RegArea> tempTRegArea = new Dictionary<string, RegArea>
        {
             {"ACC",new RegArea{AreaName = "ACC",AreaDescription = "计时器当前值(ACC)" ,RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"PRE",new RegArea{AreaName = "PRE",AreaDescription = "计时器预置值(PRE)" ,RegDataType= RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"EN",new RegArea{AreaName = "EN",AreaDescription = "启用计时器" ,RegDataType= RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutBit, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"TT",new RegArea{AreaName = "TT",AreaDescription = "计时器定时",RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutBit, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"DN",new RegArea{AreaName = "DN",AreaDescription = "计时器计时器完成",RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutBit, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
        };
        /// <summary>
        /// Sub-element areas of a counter, shaped the same as the timer table.
        /// </summary>
        readonly Dictionary<string, RegArea> tempCRegArea = new Dictionary<string, RegArea>
        {
             {"ACC",new RegArea{AreaName = "ACC",AreaDescription = "计数器当前值(ACC)" ,RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"PRE",new RegArea{AreaName = "PRE",AreaDescription = "计数器预置值(PRE)" ,RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"CU",new RegArea{AreaName = "CU",AreaDescription = "启用递增计数" ,RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutBit, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"OV",new RegArea{AreaName = "OV",AreaDescription = "溢出指标",RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutBit, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
             {"DN",new RegArea{AreaName = "DN",AreaDescription = "完成指标",RegDataType = RegDataType.Word,OnceReadCnt = 50,AddressWidth =  AddressWidth.AddressLayoutBit, RegRanges = new List<RegRange> { new RegRange(0, 32767) }}},
        };
        /// <summary>
        /// Most area letters are registered twice, once as a bit area and once as a word area.
        /// GetRegAreaByName tells them apart by whether the name contains "/", so each pair must
        /// keep one bit-width and one non-bit entry.
        /// </summary>
        public MicroLogix(IComm commWay, int address) : base(commWay, address)
        {
            // Responses are handled as binary frames rather than text.
            CodeType = CodeType.Bin;
            RegAreas.Add(new RegArea { AreaName = "O", AreaDescription = "输出继电器(bit),O0:0/1", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 1600, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea { AreaName = "O", AreaDescription = "输出继电器,O0:0", RegDataType = RegDataType.Word, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });

            RegAreas.Add(new RegArea { AreaName = "I", AreaDescription = "输入继电器(bit),I1:0/1", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 1600, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea { AreaName = "I", AreaDescription = "输入继电器,I1:0", RegDataType = RegDataType.Word, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });

            RegAreas.Add(new RegArea { AreaName = "S", AreaDescription = "状态寄存器(bit),S2:0/1", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 1600, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea { AreaName = "S", AreaDescription = "状态寄存器,S2:0", AddressType = AddressType.DEC, RegDataType = RegDataType.Word, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });

            RegAreas.Add(new RegArea { AreaName = "B", AreaDescription = "内部继电器(bit),B3:0/1", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 1600, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea { AreaName = "B", AreaDescription = "内部继电器,B3:0", RegDataType = RegDataType.Word, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });

            RegAreas.Add(new RegArea { AreaName = "R", AreaDescription = "控制寄存器,R6:0", AddressType = AddressType.DEC, RegDataType = RegDataType.Word, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea { AreaName = "R", AreaDescription = "控制寄存器(bit),R6:0/1", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 1600, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });

            RegAreas.Add(new RegArea { AreaName = "N", AreaDescription = "整形文件区域(bit),N7:0/1", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 1600, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea { AreaName = "N", AreaDescription = "整形文件区域,N7:0", AddressType = AddressType.DEC, RegDataType = RegDataType.Word, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt16, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });

            RegAreas.Add(new RegArea { AreaName = "F", AreaDescription = "浮点数寄存器(bit)", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutBit, RegDataType = RegDataType.Bit, OnceReadCnt = 1600, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            // F words are 32 bits wide, so Encoding asks for 4 bytes per element instead of 2.
            RegAreas.Add(new RegArea { AreaName = "F", AreaDescription = "浮点数寄存器,F8:0", AddressType = AddressType.DEC, RegDataType = RegDataType.DoubleWord, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt32, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });


            // T and C are read as 32-bit elements.
            RegAreas.Add(new RegArea { AreaName = "T", AreaDescription = "定时器", AddressType = AddressType.DEC, RegDataType = RegDataType.DoubleWord, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt32, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
            RegAreas.Add(new RegArea { AreaName = "C", AreaDescription = "计数器", AddressType = AddressType.DEC, RegDataType = RegDataType.DoubleWord, OnceReadCnt = 100, AddressWidth = AddressWidth.AddressLayoutInt32, RegRanges = new List<RegRange> { new RegRange(0, 32767) } });
        }

        /// <summary>
        /// Reads a named range such as "N7:0~N7:9" or "B3:0/3~B3:1/2". Returns null if the
        /// handshake, the send or the parse fails.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            if (Handshake())
            {
                try
                {
                    var regArea = GetRegAreaByName(regNameRange);
                    RegRange regRange;//可能是位
                    int startAddress;
                    int Length;
                    int fileNo = 0;
                    // Takes the digits between the area letters and ":" as the file number, e.g.
                    // "N7:5" gives 7. With no digits it stays 0 and CreateCmd falls back to
                    // defaultFileNo.
                    var match = Regex.Match(regNameRange, @"(?<=[A-Z]{1,})\d{1,}(?=:)");
                    if (match.Value?.Length > 0)
                    {
                        fileNo = int.Parse(match.Value);
                    }
                    if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        regRange = regNameRange.ABBitRegRangeParse();
                        // Bit ranges are widened to whole 16-bit words. The start word is Min/16,
                        // e.g. Min=35 gives word 2.
                        startAddress = (regRange.Min - regRange.Min % 16) / 16;
                        // Length is in bits and ends on the next word boundary past Max, e.g.
                        // Min=35, Max=40 gives 40+8-32 = 16 bits, one word. A Max that already
                        // sits on a boundary still adds a full extra word.
                        Length = regRange.Max + (16 - regRange.Max % 16) - startAddress * 16;
                    }
                    else
                    {
                        regRange = regNameRange.ABRegRangeParese();
                        startAddress = regRange.Min;
                        Length = regRange.RangeLength;
                    }
                    // The prefix is everything up to and including "/" for bits, or up to ":" for
                    // words. Returned names are rebuilt from it.
                    string quitePrefix;
                    if (regNameRange.Contains("/"))
                    {
                        quitePrefix = regNameRange.Split("/".ToCharArray())[0] + "/";
                    }
                    else
                    {
                        quitePrefix = regNameRange.Split(":".ToCharArray())[0] + ":";
                    }
                    BaseCmd cmd = CreateCmd(regArea, startAddress, Length, fileNo, DataDirect.Read);
                    BaseMessage message = SendCmd(cmd);
                    var dic = new Dictionary<string, RegInfo>();
                    if (message.ErrorMsg == null)
                    {
                        // Bit mode: index i counts bits from the first requested word, and each
                        // name is rebuilt as word/bit, e.g. bitPos 35 gives ":2/3".
                        if (quitePrefix.Contains("/") && quitePrefix.Contains(":"))
                        {
                            // The loop stops at the decoded data count, so a short reply yields
                            // fewer entries rather than an index error.
                            for (int i = regRange.Min - startAddress * 16; i < Math.Min(message.Data.Count, regRange.Max + 1 - startAddress * 16); i++)
                            {
                                int bitPos = startAddress * 16 + i;
                                string name = Regex.Replace(quitePrefix, @"(?<=:)\d{1,}", (bitPos / 16).ToString()) + (bitPos % 16).ToString();
                                dic.Add(name, new RegInfo(this, name, bitPos) { Value = message.Data[i] });
                            }
                        }
                        else
                        {
                            // Word mode: i is the offset from startAddress, so it starts at 0.
                            for (int i = regRange.Min - startAddress; i < Math.Min(Length, regRange.Max + 1 - startAddress); i++)
                            {
                                int nnn = startAddress + i;
                                var name = quitePrefix + nnn.ToString();
                                dic.Add(name, new RegInfo(this, name, nnn) { Value = message.Data[i], Int32 = message.Int32[i], Int64 = message.Int64[i] });
                            }
                        }
                        return dic;
                    }
                }
                catch (Exception ex)
                {
                    Log?.Error(ex);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads length consecutive registers from regName by building an end name and calling the
        /// range overload.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            var regArea = GetRegAreaByName(regName);
            string quitePrefix;
            if (regName.Contains("/"))
            {
                quitePrefix = regName.Split("/".ToCharArray())[0] + "/";
            }
            else
            {
                quitePrefix = regName.Split(":".ToCharArray())[0] + ":";
            }
            RegRange regRange;
            if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                regRange = regName.ABBitRegRangeParse();
            }
            else
            {
                regRange = regName.ABRegRangeParese();
            }
            if (quitePrefix.Contains("/") && quitePrefix.Contains(":"))
            {
                // For bits the last position is split into word and bit, e.g. B3:0/14 with length
                // 4 gives end B3:1/1.
                return ReadNReg($"{regName}~{Regex.Replace(quitePrefix, @"\d{1,}(?=/)", ((regRange.Min + length - 1) / 16).ToString())}{(regRange.Min + length - 1) % 16}");
            }
            else
            {
                return ReadNReg($"{regName} ~ {quitePrefix}{regRange.Min + length - 1}");
            }
        }

        /// <summary>
        /// Clears one bit by writing only that bit under a mask, so the other 15 bits of the word
        /// are left unchanged.
        /// </summary>
        public override ExecuteResult<bool> ResetBit(string regName)
        {
            var regArea = GetRegAreaByName(regName);
            RegRange regRange;//可能是位
            regRange = regName.ABBitRegRangeParse();
            // This is the bit index of the word's first bit, not a word number; it is divided by
            // 16 in the call below.
            var startAddress = regRange.Min - regRange.Min % 16;
            MicroLogixCmd cmd = (MicroLogixCmd)CreateCmd(regArea, (startAddress) / 16, 16, GetFileNo(regName), DataDirect.Write);
            // The mask has a single bit set at the target bit's position within the word. For bit
            // 15 the cast to short makes it negative, which still carries the correct bit pattern.
            var index = (short)(1 << (regRange.Min - startAddress));
            cmd.DataMask = new List<short> { index };
            cmd.WriteParams = new List<int> { 0 };
            return SendWriteCmd(cmd);
        }
        /// <summary>
        /// Sets one bit the same way; the data 0xFFFF is truncated to short, so every masked bit
        /// becomes 1.
        /// </summary>
        public override ExecuteResult<bool> SetBit(string regName)
        {
            var regArea = GetRegAreaByName(regName);
            RegRange regRange;//可能是位
            regRange = regName.ABBitRegRangeParse();
            var startAddress = regRange.Min - regRange.Min % 16;
            MicroLogixCmd cmd = (MicroLogixCmd)CreateCmd(regArea, (startAddress) / 16, 16, GetFileNo(regName), DataDirect.Write);
            var index = (short)(1 << (regRange.Min - startAddress));
            cmd.DataMask = new List<short> { index };
            cmd.WriteParams = new List<int> { 0xFFFF };
            return SendWriteCmd(cmd);
        }
        /// <summary>
        /// Chooses the bit-width area when the name contains "/", otherwise the first non-bit area
        /// of that letter. Returns null when the letter is not registered.
        /// </summary>
        private RegArea GetRegAreaByName(string regName)
        {
            RegArea regArea;
            if (regName.Contains("/"))
            {
                regArea = GetRegAreas(regName.AreaParse()).Where(t => t.AddressWidth == AddressWidth.AddressLayoutBit).FirstOrDefault();
            }
            else
            {
                regArea = GetRegAreas(regName.AreaParse()).Where(t => t.AddressWidth != AddressWidth.AddressLayoutBit).FirstOrDefault();
            }

            return regArea;
        }
        /// <summary>
        /// Returns false when no values are given. A single value aimed at a bit area becomes
        /// SetBit (nonzero) or ResetBit (zero).
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            if (@params.Length == 0)
            {
                return false;
            }
            // Whether the full name contains "/" decides which area is picked.
            var regArea = GetRegAreaByName(regName);
            if (regArea.AddressWidth == AddressWidth.AddressLayoutBit && @params.Length == 1)
            {
                if (@params[0] == 0)
                    return ResetBit(regName);
                else
                    return SetBit(regName);
            }
            var regRange = regName.ABRegRangeParese();
            MicroLogixCmd cmd = (MicroLogixCmd)CreateCmd(regArea, regRange.Min, @params.Length, GetFileNo(regName), DataDirect.Write);

            // A mask of -1 (all bits) on every word overwrites whole words.
            cmd.DataMask = @params.Select(t => (short)-1).ToList();
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }
        /// <summary>
        /// Only one request at a time goes over the shared Comm because of the lock. The 24-byte
        /// encapsulation header is stripped before decoding.
        /// </summary>
        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            MicriLogixMessage message = new MicriLogixMessage(this, cmd.RegArea);
            if (Comm != null)
            {
                lock (Comm)
                {
                    try
                    {
                        // The first 24 bytes are read as a header, and the remaining length is
                        // taken from the header's length field.
                        var bbbb = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.LengthAndUnknownLength)
                        {
                            Length = 24,
                            ComputeLengthFromData = (byte[] data) =>
                            {
                                CIPHeader a = new CIPHeader(data.ToList());
                                return a.Length;
                            }
                        });
                        if (bbbb?.Count >= 24)
                        {
                            // Replies shorter than the header are reported as "no data received"
                            // instead of being decoded.
                            message.MessageBody = bbbb.Skip(24).ToList();
                            return message;
                        }
                        else
                        {
                            message.ErrorMsg = "数据没有收到";
                        }
                    }
                    catch (Exception ex)
                    {
                        Log?.Error(ex);
                        message.ErrorMsg = ex.Message;
                    }
                }
            }
            else
            {
                message.ErrorMsg = "Comm is Null";
            }
            return message;
        }
        /// <summary>
        /// Parses a range name with the bit or word parser, chosen by the area the name resolves
        /// to.
        /// </summary>
        internal override RegRange GetRegRange(string regNameRange, AddressType addressType = AddressType.DEC)
        {
            RegRange regRange;//可能是位
            var regArea = GetRegAreaByName(regNameRange);
            if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                regRange = regNameRange.ABBitRegRangeParse();
            }
            else
            {
                regRange = regNameRange.ABRegRangeParese();
            }
            return regRange;
        }

        /// <summary>
        /// Expands a range name into one RegInfo per register without talking to the PLC. An empty
        /// name gives an empty dictionary.
        /// </summary>
        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            if (string.IsNullOrEmpty(regNameRange)) return new Dictionary<string, RegInfo>();
            // Names are upper-cased because the area and file-number regexes only match A-Z.
            regNameRange = regNameRange.ToUpper();
            //所有寄存器
            Dictionary<string, RegInfo> dic = new Dictionary<string, RegInfo>();
            RegRange regRange;//可能是位
            string quitePrefix;
            var regArea = GetRegAreaByName(regNameRange);
            if (regNameRange.Contains('/'))
            {
                quitePrefix = regNameRange.Split("/".ToCharArray())[0] + "/";
            }
            else
            {
                quitePrefix = regNameRange.Split(":".ToCharArray())[0] + ":";
            }
            if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                regRange = regNameRange.ABBitRegRangeParse();
            }
            else
            {
                regRange = regNameRange.ABRegRangeParese();
            }
            if (quitePrefix.Contains('/') && quitePrefix.Contains(':'))
            {
                for (int i = regRange.Min; i <= regRange.Max; i++)
                {
                    // Bit names are rebuilt as word/bit from the running bit index, matching the
                    // naming used by ReadNReg.
                    string ss = Regex.Replace(quitePrefix, @"(?<=:)\d{1,}", (i / 16).ToString()) + (i % 16).ToString();
                    if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        dic.Add(ss, new RegInfo(this, ss, ss.ABBitRegRangeParse().Min) { Extend = GetFileNo(ss), RegArea = regArea });
                    }
                    else
                    {
                        dic.Add(ss, new RegInfo(this, ss, ss.ABRegRangeParese().Min) { Extend = GetFileNo(ss), RegArea = regArea });
                    }
                }
            }
            else
            {
                for (int i = regRange.Min; i <= regRange.Max; i++)
                {
                    string ss = quitePrefix + i.ToString();
                    if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        dic.Add(ss, new RegInfo(this, ss, ss.ABBitRegRangeParse().Min) { Extend = GetFileNo(ss), RegArea = regArea });
                    }
                    else
                    {
                        dic.Add(ss, new RegInfo(this, ss, ss.ABRegRangeParese().Min) { Extend = GetFileNo(ss), RegArea = regArea });
                    }
                }
            }
            return dic;
        }

        /// <summary>
        /// 取文件编号
        /// </summary>
        /// <param name="regName"></param>
        /// <returns></returns>
        private int GetFileNo(string regName)
        {
            int fileNo = 0;
            var match = Regex.Match(regName, @"(?<=[A-Z]{1,})\d{1,}(?=:)");
            if (match.Value?.Length > 0)
            {
                fileNo = int.Parse(match.Value);
            }
            return fileNo;
        }
        /// <summary>
        /// CmdIndex is advanced atomically, so concurrent commands get distinct sequence numbers.
        /// The ushort cast wraps it past 65535.
        /// </summary>
        protected override BaseCmd CreateCmd(RegArea regArea, int startAddress, int length, int fileNo = 0, DataDirect dataDirect = DataDirect.Read)
        {
            return new MicroLogixCmd()
            {
                OriginatorSerialNumber = OriginatorSerialNumber,
                SessionID = SessionID,
                ConnectionID = ConnectedID,
                CmdIndex = (ushort)Interlocked.Add(ref CmdIndex, 1),
                SlotCode = (byte)(fileNo == 0 ? defaultFileNo[regArea.AreaName] : fileNo),
                RegArea = regArea,
                Address = startAddress,
                DataLength = length,
                DataDirect = dataDirect,
            };
        }
    }
}
