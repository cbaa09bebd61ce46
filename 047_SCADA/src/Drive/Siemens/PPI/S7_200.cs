using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace SCADA.Drive.Siemens.PPI
{

    #region 西门子PPI协议
    /// <summary>
    /// 西门子PPI协议
    /// 此协议仅支持西门子S7-200系列PLC
    /// </summary>
    [Attr.Company("西门子(Siemens)")]
    [DisplayName("西门子S7_200 CPU PPI")]
    [Description("此协议支持西门子S7_200 系列PLC,可操作的范围包括 I,O,SM,VB,VD,VW,默认通信参数9600,E,8,1,地址2")]
    [Attr.DefaultCommWay(typeof(Comm.SerialComm), BaudRate = 9600, DataBits = 8, Parity = System.IO.Ports.Parity.Even, StopBits = System.IO.Ports.StopBits.One)]
    public class S7_200 : BaseS7_200
    {
        public S7_200(Comm.IComm commWay, string address)
            : base(commWay, int.Parse(address))
        {
        }

        public S7_200(Comm.IComm commWay, int address)
            : base(commWay, address)
        {
            TargetDevice = "S7_200 PPI";
        }
        #region 通用函数

        private S7Cmd CreateCmd(RegArea regArea, int address, DataDirect dataDirect = DataDirect.Read, int dataLength = 1)
        {
            S7Cmd cmd = new S7Cmd()
            {
                DeviceAddress = this.DeviceAddress,
                DataDirect = dataDirect,
                RegArea = regArea,
                Address = address,
                DataLength = dataLength,
                S7Type = S7Type
            };
            return cmd;
        }

        #endregion
       
        #region 读操作

        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            try
            {
                // The key combines device, direction and range text, so each distinct range string
                // builds its command once and reuses it afterwards.
                string bufferKey = string.Format("{0}.{1}_{2}", this.DeviceID, DataDirect.Read, regNameRange);
                var cmd = GetBufferCmd(bufferKey);
                if (cmd == null)
                {
                    var regArea = GetRegArea(TagExtersion.AreaParse(regNameRange));
                    RegRange regRange = null;
                    S7BitRegRange s7BitRegRange = null;
                    if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        s7BitRegRange = S7Extersions.S7BitRegRangeParse(regNameRange);
                        // Bit areas are read through their byte area, looked up by the area name
                        // plus "B".
                        regArea.ParentRegArea = GetRegAreas(regArea.AreaName + "B").FirstOrDefault();
                        // Bit ranges are read as whole bytes: the length spans the bytes holding
                        // the first and last bit, inclusive.
                        cmd = CreateCmd(regArea, s7BitRegRange.StartReg.ByteAddr, DataDirect.Read, s7BitRegRange.EndReg.ByteAddr - s7BitRegRange.StartReg.ByteAddr + 1);
                        regRange = new RegRange(s7BitRegRange.StartAddr, s7BitRegRange.EndAddr);
                    }
                    else
                    {
                        regRange = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
                        int dataLength;
                        // Counter and timer areas are read one unit per register, with no
                        // byte-width conversion.
                        if (regArea.AreaName == "C" || regArea.AreaName == "T")
                        {
                            dataLength = regRange.RangeLength;
                        }
                        else
                        {
                            int bit = (int)regArea.AddressWidth;
                            int byteLen = bit / 8;
                            // Unit count for word and dword areas: with 2-byte words a range of 5
                            // registers gives ceil((5-1+2)/2) = 3, so the count is not simply the
                            // register count.
                            dataLength = (int)Math.Ceiling((regRange.RangeLength - 1 + byteLen) * 1.0 / byteLen);
                        }
                        // Analog input and output words are addressed by byte offset, so register
                        // index n is sent as byte address 2n.
                        if (regArea.AreaName == "AIW" || regArea.AreaName == "AQW")
                            cmd = CreateCmd(regArea, regRange.Min * 2, DataDirect.Read, dataLength);
                        else
                            cmd = CreateCmd(regArea, regRange.Min, DataDirect.Read, dataLength);
                    }
                    // These are set after creation so a cached command keeps the parsed range and
                    // area that LoadRegs needs on later calls.
                    cmd.RegRange = regRange;
                    cmd.RegArea = regArea;
                    CmdBuffer.TryAdd(bufferKey, cmd);
                }
                var result = SendCmd(cmd) as PPIMessage;
                var regValues = new Dictionary<string, RegInfo>();
                // On a link or framing error an empty dictionary is returned; null is returned
                // only when an exception escapes.
                if (result.ErrorMsg == null)
                {
                    return LoadRegs(cmd.RegRange, cmd.RegArea, result);
                }
                return regValues;
            }
            catch (Exception ex)
            {
                this.Log?.Error(ex);
                return null;
            }
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            PPIMessage result = new PPIMessage(this, cmd.RegArea);
            // Both exchanges of the two-step handshake stay under one lock, so another caller
            // cannot slip a frame in between them.
            lock (Comm)
            {
                try
                {
                    // This is the follow-up frame that asks for the reply data. The station
                    // address is written into the second byte before the checksum is computed from
                    // index 1 onward.
                    var sendHeaderBytes = new List<byte>() { 0x10, 0x02, 0x00, 0x5c };
                    sendHeaderBytes[1] = (byte)DeviceAddress;
                    sendHeaderBytes.Add(sendHeaderBytes.CheckSum(1));
                    sendHeaderBytes.Add(0x16);
                    // The request is sent first, and only a single 0xE5 acknowledgement lets the
                    // data frame be fetched.
                    var respBuff = Comm.ReadBytes(cmd.Encoding(), new SCADA.Comm.ResponseInfo(SCADA.Comm.ResponseType.EndFlag) { EndFlags = new byte[] { 0xe5 } });
                    if (respBuff.Count == 1 && respBuff[0] == 0xe5)
                    {
                        // The reply is read as a 4-byte head whose second byte gives the remaining
                        // length; two is added to cover the checksum and end bytes.
                        var head = Comm.ReadBytes(sendHeaderBytes, new SCADA.Comm.ResponseInfo(SCADA.Comm.ResponseType.LengthAndUnknownLength) { Length = 4, ComputeLengthFromData = (datas) => datas[1] + 2 });
                        if (head != null && head.Count() > 0)
                        {
                            result.MessageBody = head;
                        }
                        else
                        {
                            result.ErrorMsg = "PPI的头部长度接收不正确";
                        }
                    }
                    else
                    {
                        result.ErrorMsg = "读命令发送后没有收到0xE5的确认结果";
                    }
                }
                catch (Exception ex)
                {
                    Log?.Error(ex);
                    result.ErrorMsg = ex.Message;
                }
            }
            return result;
        }

        #endregion
        #region 写操作

        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            string bufferKey = string.Format("{0}.{1}_{2}", this.DeviceID, DataDirect.Write, regName);
            var cmd = GetBufferCmd(bufferKey);
            if (cmd == null)
            {
                var regArea = GetRegArea(TagExtersion.AreaParse(regName));
                int addr;
                if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                    addr = S7Extersions.S7BitRegParse(regName).StartAddress;
                else
                    addr = TagExtersion.AddrParse(regName, AddressType.DEC);
                cmd = CreateCmd(regArea, addr, DataDirect.Write, @params.Length);
            }
            // A cached write command is reused, so its length and values are reset on every call.
            cmd.DataLength = @params.Length;
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }

        #endregion
    }

    #endregion
}
