/*
 * Talks to FATEK FBs PLCs in the ASCII command format, with bit areas X, Y, M and S and word areas
 * T, C and R. ReadNReg builds a FatekCmd or reuses one cached per device and register name, sends
 * it through SendCmd and hands the FatekMessage reply to LoadRegs. Writes build a fresh command
 * carrying the values. FatekCmd.Encoding produces the frame text, and SendCmd serialises all
 * exchanges by locking the shared Comm object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SCADA.Attr;
using SCADA.Comm;

namespace SCADA.Drive.FBs
{
    /// <summary>
    /// 永宏 FBs CPU FBs命令格式
    /// </summary>
    [Company("永宏(FATEK)")]
    [DisplayName("永宏 FBs CPU")]
    [Description("此协议 支持永宏 FBs CPU通信,TCP 默认端口 500")]
    [DefaultCommWay(typeof(TcpComm), IPAddress = "192.168.1.3", Port = 500)]
    public class Fatek : BaseProtocol
    {
        /// <summary>
        /// An empty or null address means station 0; any other text must parse as an integer.
        /// </summary>
        public Fatek(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        { }

        public Fatek(IComm comm, int address) : base(comm, address)
        {

            // 设置变量
            TargetDevice = "Fatek PLC";
            CodeType = CodeType.ASCII;
            RegAreas = new List<RegArea>()
            {
                new RegArea()
                {
                    // OnceReadCnt caps how many points of an area go into one request.
                    AreaName = "X",
                    AddressWidth = AddressWidth.AddressLayoutHalfByte,
                    RegDataType = RegDataType.Bit,
                    OnceReadCnt=256,
                    RegRanges=new List<RegRange>(){new RegRange(0,255)}
                },
                new RegArea()
                {
                    AreaName = "Y",
                    AddressWidth = AddressWidth.AddressLayoutHalfByte,
                    RegDataType = RegDataType.Bit,
                    OnceReadCnt=256,
                    RegRanges=new List<RegRange>() { new RegRange(0,255)}
                },
                new RegArea()
                {
                    AreaName = "M",
                    AddressWidth = AddressWidth.AddressLayoutHalfByte,
                    RegDataType = RegDataType.Bit,
                    ASCIIFourByteSeq=FourByteSeq.ABCD,
                    OnceReadCnt=256,
                    RegRanges=new List<RegRange>() { new RegRange(0,1399)}
                },
                new RegArea()
                {
                    AreaName = "S",
                    AddressWidth = AddressWidth.AddressLayoutHalfByte,
                    RegDataType = RegDataType.Bit,
                    ASCIIFourByteSeq=FourByteSeq.ABCD,
                    OnceReadCnt=256,
                    RegRanges=new List<RegRange>() { new RegRange(0,999) }
                },
                new RegArea()
                {
                    AreaName = "T",
                    AddressWidth = AddressWidth.AddressLayoutHalfByte,
                    RegDataType = RegDataType.Word,
                    ASCIIFourByteSeq=FourByteSeq.ABCD,
                    OnceReadCnt=64,
                    RegRanges=new List<RegRange>() { new RegRange(0,255)}
                },

                new RegArea()
                {
                    AreaName = "C",
                    AddressWidth = AddressWidth.AddressLayoutInt16,
                    RegDataType = RegDataType.Word,
                    ASCIIFourByteSeq=FourByteSeq.ABCD,
                    OnceReadCnt=64,
                    RegRanges=new List<RegRange>() { new RegRange(0,255)}
                },



                new RegArea()
                {
                    AreaName = "R",
                    AddressWidth = AddressWidth.AddressLayoutInt16,
                    RegDataType = RegDataType.Word,
                    ASCIIFourByteSeq=FourByteSeq.ABCD,
                    OnceReadCnt=64,
                    RegRanges=new List<RegRange>() { new RegRange(0,3839), new RegRange(5000,8071)}
                },
            };
        }


        /// <summary>
        /// FATEK N个字读取
        /// </summary>
        /// <returns></returns>
        public override Dictionary<string, RegInfo> ReadNReg(string RegName)
        {
            // The cache key joins the device ID, the read direction and the full register name, so
            // reading the same range twice reuses one command object.
            var key = $"{DeviceID}.{DataDirect.Read}_{RegName}";
            var cmd = GetBufferCmd(key);
            if (cmd == null)
            {
                // This block runs only on the first read of a name; later reads skip parsing.
                var regArea = GetRegArea(TagExtersion.AreaParse(RegName));
                var reg = TagExtersion.RangeParse(RegName, AddressType.DEC);
                if (regArea.RegDataType == RegDataType.Bit)
                {
                    // Bit ranges are widened by AddressAlignment with HEX alignment before the
                    // length is taken, so the request can cover more bits than were named.
                    reg = TagExtersion.AddressAlignment(reg, AddressAlignmentType.HEX);
                }
                int length = reg.RangeLength;
                cmd = CreateCmd(regArea, reg.Min, length);
                // Range and area are stored on the command so that cached reads can build the
                // result without parsing again.
                cmd.RegRange = reg;
                cmd.RegArea = regArea;
                //添加缓存
                CmdBuffer[key] = cmd;
            }
            // If the reply is not a FatekMessage, response is null and LoadRegs receives null.
            var response = SendCmd(cmd) as FatekMessage;
            return LoadRegs(cmd.RegRange, cmd.RegArea, response);
        }

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            var regArea = GetRegArea(regName);
            // A single value for an area with MixHex addressing goes through WriteBit; everything
            // else becomes a write command with one entry per value.
            if (regArea.AddressType == AddressType.MixHex && @params.Length == 1)
            {
                return WriteBit(regName, @params[0] == 1);
            }
            else
            {
                var regRange = TagExtersion.RangeParse(regName, AddressType.DEC);
                var cmd = CreateCmd(regArea, regRange.Min, @params.Length, DataDirect.Write);
                // Encoding appends these values after the address.
                cmd.WriteParams = @params.ToList();
                return SendWriteCmd(cmd);
            }
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            // 上锁 , 确保单线程执行
            lock (Comm)
            {
                var response = new FatekMessage(this, cmd.RegArea) { Log = this.Log };
                try
                {
                    // The reply is read up to the 0x03 end byte, the same byte that Encoding
                    // closes each request with.
                    var rs = Comm.ReadBytes(cmd.Encoding(), new ResponseInfo(ResponseType.EndFlag) { EndFlags = new byte[] { 0x03 } });
                    // An empty or missing reply, and any exception below, end up in ErrorMsg on
                    // the reply instead of propagating.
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



        /// <summary>
        /// Only fills fields; the frame text is produced later by FatekCmd.Encoding.
        /// </summary>
        private FatekCmd CreateCmd(RegArea regArea, int startAddress, int dataLength = 1, DataDirect dataDirect = DataDirect.Read)
        {
            var regAddrRule = new FatekCmd()
            {
                DataDirect = dataDirect,
                RegArea = regArea,
                Address = startAddress,
                DeviceAddress = DeviceAddress,
                DataLength = dataLength//数量
            };
            return regAddrRule;
        }
    }

    internal class FatekCmd : BaseCmd
    {
        public override List<byte> Encoding()
        {
            // A read command that is already encoded returns its stored bytes, so cached read
            // commands skip encoding; writes are rebuilt on every call.
            if (IsCoded && DataDirect == DataDirect.Read) return SendByte;
            // Frame layout is 0x02, two-digit station, two-digit command code, count in two hex
            // digits, area name, address, write data, checksum, 0x03; reading 2 words from R100 on
            // station 1 gives 0x02 "01" "46" "02" "R" "00100", then the checksum and 0x03.
            string sendStr;
            sendStr = "";
            // 命令头
            sendStr += "\x02";
            // 站号
            sendStr += DeviceAddress.ToString("D2");
            // 命令代码
            if (DataDirect == DataDirect.Read)
            {
                // Command codes are 44 for bit reads and 46 for word reads; 45 and 47 below are
                // the matching writes.
                if (RegArea.RegDataType == RegDataType.Bit)
                    sendStr += 44.ToString("D2");
                else
                    sendStr += 46.ToString("D2");
            }
            else
            {
                if (RegArea.RegDataType == RegDataType.Bit)
                    sendStr += 45.ToString("D2");
                else
                    sendStr += 47.ToString("D2");
            }
            //资料批(长度)
            sendStr += (DataLength).ToString("X2");
            //内存种类代字码,数据内容地址
            sendStr += RegArea.AreaName;

            // R addresses take five decimal digits and all other areas take four.
            if (RegArea.AreaName == FBsAddressType.R.ToString())
            {
                sendStr += Address.ToString("D5");
            }
            else
            {
                sendStr += Address.ToString("D4");
            }
            //判断是写
            if (DataDirect == DataDirect.Write)
            {
                // A bit value becomes one character, '1' for any non-zero value and '0' otherwise;
                // a word value becomes four hex digits, so 300 is sent as "012C".
                WriteParams.ForEach(t => {
                    if (RegArea.RegDataType == RegDataType.Bit)
                        if (t != 0)
                            sendStr += "1";
                        else
                            sendStr += "0";
                    else
                        sendStr += t.ToString("X4");
                });
            }
            // The checksum covers everything appended so far, including the leading 0x02.
            sendStr += ScadaExtersion.CheckSum(sendStr, 0, int.MaxValue);
            sendStr += "\x03";
            SendByte = sendStr.ToByteList();
            return SendByte;
        }
    }
}
