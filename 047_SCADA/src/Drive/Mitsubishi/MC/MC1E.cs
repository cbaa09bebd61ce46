/*
 * Reads and writes Mitsubishi PLC registers over the MC 1E binary frame, reusing the FX2N driver's
 * register areas and read/write plumbing. ReadNReg finds or builds an aligned read command, caches
 * it in CmdBuffer and passes it to SendCmd. SendCmd holds the shared Comm port, waits for a reply
 * of known length and wraps it in an MC1EMessage for decoding. CreateCmd picks the frame class:
 * MC1ECmd here, MC1EASCIICmd in the ASCII subclass. The constructor caps per-read counts so a
 * batched read fits in one frame.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Drive.Mitsubishi.FX;
using SCADA.Drive.Mitsubishi.SLMP;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;

namespace SCADA.Drive.Mitsubishi.MC
{
    /// <summary>
    /// Melsec Series  1E格式Mc通信,使用二进制通信格式。兼容ENET-ADP,ENET-L通信MC格式3E,4E通信可使用SLMP.QPLC.QJ71E71驱动
    /// </summary>
    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱MC 1E协议")]
    [Description("三菱MC 1E,ENET-ADP,ENET-L通信,模块配置MC协议,通信格式二进制")]
    public class MC1E : FX2N
    {

        /// <summary>
        /// An empty or null address becomes station 0. Any other text goes through int.Parse, so
        /// non-numeric text throws FormatException before the base constructor runs.
        /// </summary>
        public MC1E(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {
        }



        public MC1E(IComm comm, int address) : base(comm, address)
        {
            // SendCmd reads CodeType later to scale the expected reply length. The ASCII subclass
            // overwrites both CodeType and these read limits after this constructor returns.
            CodeType = CodeType.Bin;
            this.TargetDevice = "MC1E 二进制";
            foreach (var area in this.RegAreas)
            {
                if (area.RegDataType == RegDataType.Bit)
                {
                    //每次最大读取512位
                    area.OnceReadCnt = 512;
                }
                else
                {
                    //每次最大读取64字
                    area.OnceReadCnt = 64;
                }
            }
        }

     
        public override ExecuteResult<bool> SetBit(string regName)
        {
            // Set and reset are plain writes of 1 or 0 to one point, so they use the same write
            // frame as any bit write.
            return WriteReg(regName, new int[] { 0x1 });
        }


        public override ExecuteResult<bool> ResetBit(string tagName)
        {
            return WriteReg(tagName, new int[] { 0});
        }

        /// <summary>
        /// Only FxCmdRead maps to a read; any other command constant becomes a write. DeviceAddress
        /// is copied so the frame carries this driver's station.
        /// </summary>
        protected override BaseCmd CreateCmd(RegArea area, int address, FxCommandConst fxCommand, int dataLength = 1)
        {
            return new MC1ECmd()
            {
                DataDirect = fxCommand == FxCommandConst.FxCmdRead ? DataDirect.Read : DataDirect.Write,
                RegArea = area,
                Address = address,
                DataLength = dataLength,
                DeviceAddress = this.DeviceAddress,
            };
        }

        /// <summary>
        /// This overload builds an SLMPBinCmd keyed by DataDirect and leaves DeviceAddress unset.
        /// </summary>
        protected virtual BaseCmd CreateCmd(RegArea area, int address, DataDirect DataDirect = DataDirect.Read, int DataLength = 1)
        {
            var returnCmd = new SLMPBinCmd()
            {
                RegArea = area,
                DataDirect = DataDirect,
                Address = address,
                DataLength = DataLength,
            };
            return returnCmd;
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
{
    BaseMessage returnMsg=null;            
    // The lock on the shared Comm object keeps one command's request, reply and post-reply delay
    // from interleaving with another thread's traffic on the same port.
    lock (Comm)
            {
int FxresponseLength = 0;
                if (cmd.DataDirect ==  DataDirect.Read)
                {
                    if (cmd.RegArea.RegDataType == RegDataType.Bit)
                    {
                        // Expected reply length is 2 header bytes plus the data, multiplied by the
                        // numeric value of CodeType. A 64-word read gives 64*2+2 = 130 before
                        // scaling, and a 32-bit read gives 32/16*2+2 = 6.
                        FxresponseLength = (cmd.DataLength / 16 * 2 + 2) * (int)CodeType;
                    }
                    else
                    {
                        FxresponseLength = (cmd.DataLength * 2 + 2) * (int)CodeType;
                    }
                }
                else
                {
                    // A write reply carries only the 2 header bytes, scaled the same way.
                    FxresponseLength = 2 * (int)CodeType;
                }
                
                ResponseInfo responseInfo = new ResponseInfo(SCADA.Comm.ResponseType.Length) { Length = FxresponseLength };
                //将所制作的命令转换为协议报文，并通过指定Comm口发送协议报文
                var responseMsg = Comm.ReadBytes(cmd.Encoding(), responseInfo);
                // A null or empty reply returns null instead of a message, and ReadNReg treats
                // that as a failed read.
                if (responseMsg?.Count > 0)
                {
returnMsg = new MC1EMessage(this, cmd.RegArea) { MessageBody = responseMsg , Log = this.Log}; 
                }else
                {
                    returnMsg = null;
                }
                //测试发现必须加上一定的延时才能正常采集
                if (Comm.MinInterval > 0)
                {
                    // The sleep runs inside the lock, so the next command on this port cannot
                    // start until MinInterval milliseconds have passed.
                    Thread.Sleep(Comm.MinInterval);
                }
            }
            return returnMsg;
}

        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            // The key combines DeviceID, the read direction and the raw range text. The same range
            // string on the same device reuses its encoded command.
            string cmdKey = $"{this.DeviceID}.{SCADA.DataDirect.Read}_{regNameRange}";
            var cmd = this.GetBufferCmd(cmdKey);
            if (cmd == null)
            {
                // Only the first register's area is used for the whole range.
                RegArea area = this.GetRegistersByRangeName(regNameRange).FirstOrDefault().Value.RegArea;
                RegRange aligRegRang;//校正后的寄存器区域
                if (area.RegDataType == RegDataType.Bit)
                {
                    RegRange con;
                    if (area.AddressType == AddressType.MixHex)
                    {
                        // For MixHex bit areas the range names word addresses with a hex bit
                        // suffix. The full text is parsed as bit positions, and the parent range
                        // is the same text with each dot and its single hex digit removed, so
                        // D100.A becomes D100.
                        aligRegRang = regNameRange.DataRegBitRangeParse(AddressType.DEC);
                        con = System.Text.RegularExpressions.Regex.Replace(regNameRange, @"\.[A-Fa-f0-9]{1}", "").RangeParse(AddressType.DEC);
                        aligRegRang.ParentRegRang = con;
                    }
                    else
                    {
                        con = regNameRange.RangeParse(area.AddressType);
                        // Other bit areas are parsed in their own address base and passed through
                        // AddressAlignment, whose ParentRegRang supplies the start and length
                        // actually read.
                        aligRegRang = con.AddressAlignment();
                    }
                }
                else
                {
                    RegRange con = regNameRange.RangeParse(AddressType.DEC);
                    // Word areas are always parsed as decimal; only areas with a bit address
                    // layout go through alignment.
                    if (area.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        aligRegRang = con.AddressAlignment();
                    }
                    else
                    {
                        aligRegRang = con;
                    }
                }
                // The frame reads the parent range, while RegRange keeps the requested range so
                // LoadRegs can pick the asked-for registers out of the wider reply.
                cmd = CreateCmd(area, aligRegRang.ParentRegRang.Min, FxCommandConst.FxCmdRead, aligRegRang.ParentRegRang.RangeLength);
                cmd.RegRange = aligRegRang;
                // If another thread cached the same key first, TryAdd keeps that entry and this
                // call still sends the command it just built.
                CmdBuffer.TryAdd(cmdKey, cmd);
            }
            var responseMsg = SendCmd(cmd);
            // A null reply or any ErrorMsg makes the whole range read return null.
            if (responseMsg != null && responseMsg.ErrorMsg == null)
            {
                return LoadRegs(cmd.RegRange, cmd.RegArea, responseMsg);
            }else
            {
                return null;
            }
        }
    }
}
