/*
 * Talks to a Keyence KV5000 with ASCII commands ending in CR LF; each reply is read up to CR LF,
 * and KVMessage turns it into numbers or an error. ReadNReg builds a KVCmd for a range, caches it
 * in CmdBuffer, sends it through SendCmd under a lock on the connection and maps reply values back
 * to register names. Relay areas use MixHex names whose last two digits are a bit after a word
 * number, so R301 is flat bit 3*16+1 = 49; GetMixHexAddress and GetMixHexAddressStr convert
 * between the two. T and C values are subscribed with MBS, then fetched with MBR.
 */
using SCADA.Attr;
using SCADA.Comm;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.Drive.Keyence
{
    [Company("基恩士(Keyence)")]
    [DisplayName("Keyence (KV5000)")]
    [Description("支持 基恩士 公司 KV5000系列PLC以太网通信")]
    [DefaultCommWay(typeof(TcpComm), IPAddress = "192.168.0.10", Port = 8501)]
    public class KV5000 : BaseProtocol
    {
        /// <summary>
        /// The address text is parsed as a decimal device address; null or empty means 0.
        /// </summary>
        public KV5000(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address)) { }

        public KV5000(IComm comm, int address) : base(comm, address)
        {
            CodeType = CodeType.BCD;
            TargetDevice = "KV5000";
            // Replaces the area list. MixHex relay areas (R, MR, LR, CR) hold bits, B and W use
            // hexadecimal addresses, and the T and C families hold 32-bit values, with T, TC and C
            // marked read-only. The remaining areas hold 16-bit words.
            RegAreas = new List<RegArea>()
            {
               new RegArea(){ AreaName="R",             AddressType=AddressType.MixHex,AddressWidth=AddressWidth.AddressLayoutByte,RegDataType=RegDataType.Bit,OnceReadCnt=1024 },
               new RegArea(){ AreaName="B",             AreaDescription="链路继电器",AddressType=AddressType.HEX,     AddressWidth=AddressWidth.AddressLayoutByte,RegDataType=RegDataType.Bit,OnceReadCnt=500 },
               new RegArea(){ AreaName="MR",            AreaDescription="内部辅助继电器",AddressType=AddressType.MixHex,AddressWidth=AddressWidth.AddressLayoutByte,RegDataType=RegDataType.Bit,OnceReadCnt=500 },
               new RegArea(){ AreaName="LR",            AreaDescription="内部辅助继电器",AddressType=AddressType.MixHex,AddressWidth=AddressWidth.AddressLayoutByte,RegDataType=RegDataType.Bit,OnceReadCnt=500 },
               new RegArea(){ AreaName="CR",            AreaDescription="控制继电器",AddressType=AddressType.MixHex,AddressWidth=AddressWidth.AddressLayoutByte,RegDataType=RegDataType.Bit,OnceReadCnt=500 },

               new RegArea(){ AreaName="T",             AreaDescription="定时器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt32, RegDataType=RegDataType.DoubleWord,OnceReadCnt=12,IsReadOnly=true},
               new RegArea(){ AreaName="TC",            AreaDescription="定时器(当前值)",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt32, RegDataType=RegDataType.DoubleWord,OnceReadCnt=12,IsReadOnly=true},
               new RegArea(){ AreaName="TS",            AreaDescription="定时器(设定值)",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt32, RegDataType=RegDataType.DoubleWord,OnceReadCnt=12},

               new RegArea(){ AreaName="C",             AreaDescription="计数器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt32, RegDataType=RegDataType.DoubleWord,OnceReadCnt=64,IsReadOnly=true},
               new RegArea(){ AreaName="CC",            AreaDescription="计数器(当前值)",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt32, RegDataType=RegDataType.DoubleWord,OnceReadCnt=64},
               new RegArea(){ AreaName="CS",            AreaDescription="计数器(设定值)",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt32, RegDataType=RegDataType.DoubleWord,OnceReadCnt=64},


               new RegArea(){ AreaName="DM",            AreaDescription="数据存储器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType=RegDataType.Word,OnceReadCnt=128},
               new RegArea(){ AreaName="EM",            AreaDescription="扩展数据存储器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType=RegDataType.Word,OnceReadCnt=128},
               new RegArea(){ AreaName="FM",            AreaDescription="文件寄存器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType=RegDataType.Word,OnceReadCnt=128},
               new RegArea(){ AreaName="ZF",            AreaDescription="文件寄存器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType=RegDataType.Word,OnceReadCnt=128},
               new RegArea(){ AreaName="W",             AreaDescription="链路寄存器",AddressType=AddressType.HEX,    AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType=RegDataType.Word,OnceReadCnt=128},

               new RegArea(){ AreaName="TM",            AreaDescription="临时存储器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType=RegDataType.Word,OnceReadCnt=128},
               new RegArea(){ AreaName="CM",            AreaDescription="控制存储器",AddressType=AddressType.DEC,    AddressWidth=AddressWidth.AddressLayoutInt16, RegDataType=RegDataType.Word,OnceReadCnt=128},
            };
        }

        #region 读取寄存器 Range格式：D100~101

        /// <summary>
        /// 读取N个寄存器
        /// </summary>
        /// <param name="regNameRange">Dxx~YY</param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            // Returns null both when the PLC reports an error and when any step throws; the
            // exception is only logged.
            try
            {
                // Keyed by device, direction and range text, so later reads of the same range
                // reuse the built command.
                string key = $"{DeviceID}.{DataDirect.Read}_{regNameRange}";
                var cmd = GetBufferCmd(key);
                if (cmd is null)
                {
                    RegArea regArea = GetRegArea(TagExtersion.AreaParse(regNameRange));
                    RegRange range = null;
                    int startAddress = 0;
                    int dataLength = 0;
                    if (regArea.AddressType == AddressType.MixHex)
                    {
                        // MixHex names are parsed as plain decimal numbers and then converted:
                        // R100~R215 gives flat bits 1*16+0 = 16 to 2*16+15 = 47.
                        range = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
                        startAddress = GetMixHexAddress(range.Min);
                        // Bit reads start at the address AddressAlignment returns for HEX, so
                        // dataLength counts from that start rather than from range.Min's own bit.
                        if (regArea.RegDataType == RegDataType.Bit) startAddress = TagExtersion.AddressAlignment( startAddress,AddressAlignmentType.HEX);
                        int maxAddress = GetMixHexAddress(range.Max);
                        dataLength = maxAddress - startAddress + 1;
                    }
                    else//十进制
                    {
                        range = TagExtersion.RangeParse(regNameRange, regArea.AddressType);
                        // Decimal and hex bit areas align the whole range before reading; word
                        // areas use the range as parsed.
                        if (regArea.RegDataType == RegDataType.Bit) range = TagExtersion.AddressAlignment(range, AddressAlignmentType.HEX);
                        startAddress = range.Min;
                        dataLength = range.RangeLength;
                    }
                    cmd = CreateCmd(regArea, startAddress, dataLength, DataDirect.Read);
                    cmd.RegArea = regArea;
                    // RegRange keeps the decimal-form range (100 to 215 in the example above), so
                    // the reply decoder converts it to flat bits again.
                    cmd.RegRange = range;
                    CmdBuffer.TryAdd(key, cmd);
                }

                var msg = SendCmd(cmd);

                if (msg.ErrorMsg == null)
                {
                    if (cmd.RegArea.AddressType == AddressType.MixHex)
                    {
                        Dictionary<string, RegInfo> dt = new Dictionary<string, RegInfo>();
                        var RegRange = cmd.RegRange;
                        int min = GetMixHexAddress(RegRange.Min);
                        int max = GetMixHexAddress(RegRange.Max);
                        int rangeLength = GetMixHexAddress(RegRange.Max) - min + 1;
                        // The reply starts at the aligned address, so each bit's value sits at i -
                        // uintMin in msg.Data.
                        int uintMin = TagExtersion.AddressAlignment(min, AddressAlignmentType.HEX);

                        // The bound includes max, so the last address of the range gets an
                        // entry.
                        for (int i = min; i < Math.Min(max + 1, min + rangeLength); i++)
                        {
                            var newRegName = cmd.RegArea.AreaName + GetMixHexAddressStr(i);
                            dt.Add(newRegName, new RegInfo(this, newRegName, cmd.RegArea, i) { Value = msg.Data[i - uintMin] });
                        }
                        return dt;
                    }
                    else
                    {
                        // Non-MixHex replies are mapped to names by the base LoadRegs.
                        return LoadRegs(cmd.RegRange, cmd.RegArea, msg);
                    }
                }
            }
            catch (Exception ex)
            {
                Log?.Error(ex);
            }
            return null;
        }
        #endregion

        /// <summary>
        /// 复位PLC内部的位状态，状态为false
        /// </summary>
        /// <param name="regName">寄存器名称，如M0</param>
        /// <returns></returns>
        public override ExecuteResult<bool> ResetBit(string regName)
        {
            // Writes a single 0 through WriteReg, which for bit areas is encoded as 0.
            return WriteReg(regName, 0);
        }
        /// <summary>
        /// 读N个寄存器值，Length连续大于1时自动组装Range名 如，D0,3  Range=D0~2
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string regName, int length = 1)
        {
            // MixHex requests are turned into a range name and cached in RegLenRegRangeName; other
            // areas go to base.ReadNReg on every call without being cached here.
            string key = $"{regName}_{length}";
            if (!RegLenRegRangeName.TryGetValue(key, out string rangeName))
            {

                var regArea = GetRegArea(TagExtersion.AreaParse(regName));
                if (regArea.AddressType == AddressType.MixHex)
                {
                    var range = TagExtersion.RangeParse(regName, AddressType.DEC);
                    int min = range.Min;
                    // The end is the flat start plus length, written back in MixHex form: R100
                    // with length 3 is flat 16, end 19, giving R100~119.
                    string max = GetMixHexAddressStr((GetMixHexAddress(min) + length));
                    // D3 keeps at least three digits so the bit part stays two digits: a start of
                    // 5 is written R005.
                    rangeName = $"{regArea.AreaName}{(min.ToString("D3"))}~{max}";
                    RegLenRegRangeName.TryAdd(key, rangeName);
                    return ReadNReg(rangeName);
                }
                return base.ReadNReg(regName, length);
            }
            return ReadNReg(rangeName);
        }

        /// <summary>
        /// 强制寄存器状态为True
        /// </summary>
        /// <param name="regName"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> SetBit(string regName)
        {
            // Writes 1; bit encoding sends any non-zero value as 1.
            return WriteReg(regName, 1);
        }

        #region 写寄存器

        /// <summary>
        /// 写值到寄存器
        /// </summary>
        /// <param name="regName"></param>
        /// <param name="params"></param>
        /// <returns></returns>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // Looks for a cached command under the write key, and builds a new one when none is
            // found.
            string key = $"{DeviceID}.{DataDirect.Write}_{regName}";
            var cmd = GetBufferCmd(key);
            if (cmd is null)
            {
                RegArea regArea = GetRegArea(TagExtersion.AreaParse(regName));
                int startAddress;
                RegRange range;
                if (regArea.AddressType == AddressType.MixHex)
                {
                    // A MixHex start is flattened (R301 becomes 49); other areas parse with their
                    // own address type.
                    range = TagExtersion.RangeParse(regName, AddressType.DEC);
                    startAddress = GetMixHexAddress(range.Min);
                }
                else//十进制
                {
                    range = TagExtersion.RangeParse(regName, regArea.AddressType);
                    startAddress = range.Min;
                }
                cmd = CreateCmd(regArea, startAddress, @params.Length, DataDirect.Write);
            }
            // Length and values are set on every call, and Encoding rebuilds write text each time,
            // so this call's values are the ones sent.
            cmd.DataLength = @params.Length;
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }
        #endregion

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            // Locking the shared connection keeps each command and its reply together when several
            // callers use the same link.
            lock (Comm)
            {
                var responseInfo = new ResponseInfo(ResponseType.EndFlag)
                {
                    EndFlags = new byte[] { 0x0D, 0x0A }
                };

                // T and C need two exchanges: the MBS command built by KVCmd subscribes the
                // addresses, then MBR returns their values. If the subscription reply carries an
                // error, a message with a fixed error text is returned and MBR is not sent.
                if (cmd.RegArea.AreaName == "T" || cmd.RegArea.AreaName == "C")
                {
                    //先读取命令响应
                    var kvMsg = new KVMessage(this, cmd.RegArea)
                    {
                        Log = Log,
                        MessageBody = Comm.ReadBytes(cmd.Encoding(), responseInfo)
                    };

                    if (kvMsg.ErrorMsg is null)
                    {
                        //读取MBR命令
                        var kvMsg1 = new KVMessage(this, cmd.RegArea)
                        {
                            Log = Log,
                            MessageBody = Comm.ReadBytes("MBR\r\n".ToByteList(), responseInfo),
                        };
                        return kvMsg1;
                    }
                    return new KVMessage(this, cmd.RegArea) { Log = Log, ErrorMsg = "T、C 寄存器订阅失败" };
                }
                else
                {
                    return new KVMessage(this, cmd.RegArea)
                    {
                        Log = Log,
                        MessageBody = Comm.ReadBytes(cmd.Encoding(), responseInfo)
                    };
                }
            }
        }
        /// <summary>
        /// 获取N个寄存器名称，D100~200=定时器（T,TC,TS）、计数器（C,CC,CS）、链路继电器B
        /// </summary>
        /// <param name="regNameRange"></param>
        /// <returns></returns>
        internal override Dictionary<string, RegInfo> GetRegistersByRangeName(string regNameRange)
        {
            // Empty input gives an empty dictionary, and the input is uppercased before the area
            // lookup.
            if (string.IsNullOrEmpty(regNameRange)) return new Dictionary<string, RegInfo>();
            regNameRange = regNameRange.ToUpper();
            RegArea regArea = GetRegArea(TagExtersion.AreaParse(regNameRange));
            if (regArea.AddressType == AddressType.MixHex)
            {
                Dictionary<string, RegInfo> dict = new Dictionary<string, RegInfo>();
                var range = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
                int min = GetMixHexAddress(range.Min);
                int max = GetMixHexAddress(range.Max);

                // MixHex ranges are expanded bit by bit from the flat start to the flat end
                // inclusive, each named as word plus two-digit bit: R100~R102 gives R100, R101 and
                // R102 with indexes 16 to 18.
                for (int i = min; i <= max; i++)
                {
                    string newRegName = regArea.AreaName + (Math.Floor(i * 1.0 / 16)) + (i % 16).ToString("D2");
                    dict.Add(newRegName, new RegInfo(this, newRegName, regArea, i));
                }
                return dict;
            }
            else
            {
                return base.GetRegistersByRangeName(regNameRange);
            }
        }

        /// <summary>
        /// Builds an unencoded KVCmd; Address is already a flat bit number for MixHex areas and a
        /// plain number otherwise.
        /// </summary>
        private BaseCmd CreateCmd(RegArea regArea, int startAddress, int dataLength, DataDirect dataDirect = DataDirect.Read)
        {
            return new KVCmd() { RegArea = regArea, Address = startAddress, DataLength = dataLength, DataDirect = dataDirect };
        }

        /// <summary>
        /// 将圈内地址转化为实际地址 
        /// 0301=> 3*16+1
        /// </summary>
        /// <param name="Address"></param>
        /// <returns></returns>
        private int GetMixHexAddress(int Address)
        {
            // Pads to three digits so there is always a word part. 301 becomes word 3, bit 1,
            // giving 3*16+1 = 49, and 5 becomes 005, word 0, bit 5.
            string address = Address.ToString("D3");
            return (int.Parse(address.Substring(0, address.Length - 2)) * 16) + (int.Parse(address.Substring(address.Length - 2)));
        }
        private string GetMixHexAddressStr(int address)
        {
            // Inverse of GetMixHexAddress: 49 gives floor(49/16) = 3 followed by 01, that is 301,
            // and 5 gives 005.
            return Math.Floor(address * 1.0 / 16) + (address % 16).ToString("D2");
        }
    }

    /// <summary>
    /// Renders a command as the ASCII text the KV protocol expects and keeps the bytes in SendByte.
    /// </summary>
    public class KVCmd : BaseCmd
    {
        public override List<byte> Encoding()
        {
            // An already encoded read is resent as is, while writes are always re-encoded so new
            // WriteParams are included.
            if (IsCoded && DataDirect == DataDirect.Read) return SendByte;

            string cmdStr = "";
            // T and C build a subscription list with one four-digit address per item: Address 5
            // with DataLength 2 gives MBS T0005 T0006.
            if (RegArea.AreaName == "C" || RegArea.AreaName == "T")
            {
                //订阅定时器、计数器
                cmdStr = "MBS";
                for (int i = 0; i < DataLength; i++)
                {
                    cmdStr += $" {RegArea.AreaName}{(Address + i).ToString("D4")}";
                }
            }
            else
            {
                // Other areas use RDS for reads and WRS for writes, followed by the area name, the
                // address in the area's notation and the item count. Reading DM address 100 for 3
                // items gives RDS DM100 3.
                cmdStr += DataDirect == DataDirect.Read ? "RDS " : "WRS ";
                if (RegArea.AddressType == AddressType.MixHex)
                {
                    // A MixHex flat address is written back in word-plus-bit form, so 49 becomes
                    // R301.
                    cmdStr += $"{RegArea.AreaName}{GetMixHexAddressStr(Address)} ";
                }
                else if (RegArea.AddressType == AddressType.HEX)
                {
                    cmdStr += $"{RegArea.AreaName}{MsgExtersion.IntToHex(Address)} ";
                }
                else
                {
                    cmdStr += $"{RegArea.AreaName}{Address} ";
                }
                cmdStr += DataLength.ToString();
                if (DataDirect == DataDirect.Write)
                {
                    if (RegArea.RegDataType == RegDataType.Bit)
                    {
                        // Bit writes send 0 for zero and 1 for any other value: WRS R301 2 with
                        // values 5 and 0 ends in 1 0.
                        foreach (int param in WriteParams)
                        {
                            cmdStr += param == 0 ? " 0" : " 1";
                        }
                    }
                    else
                    {
                        foreach (int param in WriteParams)
                        {
                            // Word writes send each value in decimal.
                            cmdStr += $" {param}";
                        }
                    }
                }
            }
            cmdStr += "\r\n";
            SendByte = cmdStr.ToByteList();
            return SendByte;
        }

        /// <summary>
        /// Same conversion as KV5000.GetMixHexAddressStr: flat 49 is written 301.
        /// </summary>
        private string GetMixHexAddressStr(int address)
        {
            return Math.Floor(address * 1.0 / 16) + (address % 16).ToString("D2");
        }
    }

    /// <summary>
    /// Parses one reply line. Error codes set ErrorMsg, OK acknowledges a write with no data, and
    /// anything else is split on spaces into integer values in Data.
    /// </summary>
    internal class KVMessage : BaseMessage
    {
        public KVMessage(BaseProtocol device, RegArea regArea) : base(device, regArea) { }

        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg.Count > 0)
            {
                // Replies starting with E are errors; E1, E2 and E5 get fixed texts, and any other
                // error keeps the trimmed reply text.
                if (!MessageStr.StartsWith("E"))
                {
                    if (MessageStr.StartsWith("OK")) return;
                    string[] values = MessageStr.Split(' ');
                    foreach (string value in values)
                    {
                        // int.Parse throws on any token that is not an integer, such as the empty
                        // token two adjacent spaces would produce.
                        Data.Add(int.Parse(value));
                    }
                }
                else
                {
                    if (MessageStr.StartsWith("E1")) ErrorMsg = "E1 命令异常";
                    if (MessageStr.StartsWith("E2")) ErrorMsg = "E2 未登录程序";
                    if (MessageStr.StartsWith("E5")) ErrorMsg = "E5 单元错误";
                    if (ErrorMsg is null) ErrorMsg = MessageStr.Trim();
                }
            }
            else
            {
                // An empty reply is treated as an error.
                ErrorMsg = "收到的数据为空";
            }
        }
    }
}
