/*
 * Implements the read and write logic shared by the FX drivers. A register name is resolved to a
 * RegArea, CreateCmd turns it into a command, and SendCmd exchanges that command over the shared
 * Comm object, choosing the response framing from the runtime type (MCF1, MCF4, MC1E or a plain FX
 * driver). ReadNReg keeps the commands it builds in CmdBuffer under a per-range key. Each command
 * remembers its last good response, so an unchanged reply returns the earlier message together
 * with its parsed registers. Single-bit writes to word areas are done by reading the whole word
 * and writing it back.
 */
using SCADA.Drive.Mitsubishi.MC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SCADA.Drive.Mitsubishi.FX
{
    /// <summary>
    /// 三菱FX系列PLC基类
    /// </summary>
    public abstract class BaseFxPLC : BaseMitsubishi
    {
        /// <summary>
        /// Selects the FxCmd variant. Each constructor in the chain assigns it, and the
        /// most-derived one wins: FX0N, for example, replaces the FX2N value set by its base.
        /// </summary>
        protected FxType FxType { get; set; }

        /// <summary>
        /// 初始化三菱Fx系列PLC
        /// </summary>
        /// <param name="comm">通信对象</param>
        /// <param name="address">设备地址</param>
        protected BaseFxPLC(Comm.IComm comm, string address) : this(comm, int.Parse(address)) { }

        protected BaseFxPLC(Comm.IComm commWay, int addr) : base(commWay, addr)
        {
          
        }

        /// <summary>
        /// 创建指令
        /// </summary>
        protected virtual BaseCmd CreateCmd(RegArea area, int address, FxCommandConst fxCommand, int dataLength = 1)
        {
            BaseCmd cmd;
            // Every command other than FxCmdRead (ForceOn, ForceOff, Write) maps to
            // DataDirect.Write. An MCF1 instance gets an MCCmd that carries only that direction,
            // its MCType and checksum settings, and DeviceAddress; the specific fxCommand is not
            // passed on.
            if (this is MCF1)
            {
                cmd = new MCCmd()
                {
                    MCType = ((MCF1)this).MCType,
                    IsIncluedCheckSum = ((MCF1)this).IsIncluedCheckSum,
                    DataDirect = fxCommand == FxCommandConst.FxCmdRead ? DataDirect.Read : DataDirect.Write,
                    RegArea = area,
                    Address = address,
                    DataLength = dataLength,
                    DeviceAddress = DeviceAddress
                };
            }
            else
            {
                // Other drivers get an FxCmd that keeps the exact fxCommand and the constructor's
                // FxType. The ENET flag comes from the runtime type name, so FX1NENET, or any
                // class whose name contains "ENET", gets it without an override.
                cmd = new FxCmd()
                {
                    FxType = FxType,
                    FxCommand = fxCommand,
                    DataDirect = fxCommand == FxCommandConst.FxCmdRead ? DataDirect.Read : DataDirect.Write,
                    RegArea = area,
                    Address = address,
                    DataLength = dataLength
                };
                //设置fx模块 的包头
                if (GetType().Name.Contains("ENET"))
                {
                    ((FxCmd)cmd).IsENETModel = true;
                }
            }

            return cmd;
        }

        /// <summary>
        /// For MixHex areas, which are word registers addressed with a bit suffix such as "D1.0",
        /// the bit is set by reading the whole word, changing one bit and writing the word back.
        /// Other bit areas get a single force-on command.
        /// </summary>
        public override ExecuteResult<bool> SetBit(string regName)
        {
            RegArea area = GetRegArea(regName);
            if (area.AddressType == AddressType.MixHex)
            {
                // Only bitRange.Min % 16 is used as the bit index, so a Min of 26 sets bit 10.
                RegRange bitRange = regName.DataRegBitRangeParse(AddressType.DEC);

                // Removes every "." plus hex-digit suffix, so "D100.A" becomes the word name
                // "D100".
                string wordRegName = Regex.Replace(regName, @"\.[A-Fa-f0-9]{1,}", "");
                // If ReadReg returns null, wordValue.Value throws InvalidOperationException before
                // anything is written.
                int? wordValue = ReadReg(wordRegName);

                return WriteReg(wordRegName, BitHelper.SetBit(wordValue.Value, bitRange.Min % 16));
            }
            else
            {
                // Only the first address of the parsed range is forced on.
                RegRange range = TagExtersion.RangeParse(regName, AddressType.DEC);
                BaseCmd cmd = CreateCmd(area, range.Min, FxCommandConst.FxCmdForceOn);
                return SendWriteCmd(cmd);
            }

        }

        /// <summary>
        /// Mirrors SetBit: MixHex bits are cleared by read-modify-write of the containing word, and
        /// other bit areas get a force-off command.
        /// </summary>
        public override ExecuteResult<bool> ResetBit(string regName)
        {
            RegArea area = GetRegArea(regName);
            if (area.AddressType == AddressType.MixHex)
            {
                RegRange bitRange = regName.DataRegBitRangeParse(AddressType.DEC);

                string wordRegName = Regex.Replace(regName, @"\.[A-Fa-f0-9]{1,}", "");
                int? wordValue = ReadReg(wordRegName);

                // With a bitRange.Min of 5, bit 5 of the word is cleared and the other 15 bits are
                // written back as they were read.
                return WriteReg(wordRegName, BitHelper.ReSetBit(wordValue.Value,  bitRange.Min % 16));
            }
            else
            {
                RegRange range = TagExtersion.RangeParse(regName, AddressType.DEC);
                BaseCmd cmd = CreateCmd(area, range.Min, FxCommandConst.FxCmdForceOff);
                return SendWriteCmd(cmd);
            }

        }

        /// <summary>
        /// Dispatches by area. A single value for a MixHex bit goes through WriteBit. A single
        /// value for a plain bit area becomes SetBit or ResetBit, except on MCF1 and MC1E.
        /// Everything else is sent as one block write starting at the range's first address.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            // An empty value list returns false without any device traffic.
            if (@params.Length == 0) return false;
            RegArea area = GetRegArea(regName);
            if (area.AddressType == AddressType.MixHex && @params.Length == 1)
            {
                // Only exactly 1 counts as true here, so writing 2 clears the bit.
                return WriteBit(regName, @params[0] == 1);
            }
          
            RegRange range =  TagExtersion.RangeParse(regName, area.AddressType);  

            if (area.AddressWidth == AddressWidth.AddressLayoutBit&&@params.Length==1)
            {
                // MCF1 and MC1E fall through to the block write, which sends the value as data
                // instead of as a force command.
                if (!(this is MCF1 || this is MC1E))
                {
                    // On this path any nonzero value sets the bit, so 2 sets it, whereas the
                    // MixHex path above sets the bit only for 1.
                    if(@params[0] == 0) return ResetBit(regName);
                    return SetBit(regName);
                }
            }
            // Values are written one per register starting at range.Min, so the number of values
            // decides how many registers change, not the length of the named range.
            BaseCmd cmd = CreateCmd(area, range.Min, FxCommandConst.FxCmdWrite, @params.Length);
            cmd.DataLength = @params.Length;
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }

        /// <summary>
        /// Builds the read command for a range once and caches it in CmdBuffer under
        /// "{DeviceID}.Read_{regNameRange}". The range text is not uppercased here, so "d0" and
        /// "D0" get separate cache entries.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            string cmdKey = $"{DeviceID}.{DataDirect.Read}_{regNameRange}";
            BaseCmd cmd = GetBufferCmd(cmdKey);
            if (cmd == null)
            {
                RegRange range;
                // The area is taken from the first register the range expands to, so the whole
                // range is assumed to lie in one area.
                RegArea area = GetRegistersByRangeName(regNameRange).FirstOrDefault().Value.RegArea;
                if (area.RegDataType == RegDataType.Bit)
                {
                    RegRange bitRange;
                    // In MixHex mode the command reads the words that hold the bits. range holds
                    // the bit addresses, and its ParentRegRang holds the word range parsed from
                    // the name with the bit suffix removed.
                    if (area.AddressType == AddressType.MixHex)
                    {
                        //混合模式
                        range = regNameRange.DataRegBitRangeParse(AddressType.DEC);
                        bitRange = TagExtersion.RangeParse(Regex.Replace(regNameRange, @"\.[A-Fa-f0-9]{1,}", ""), AddressType.DEC);
                        range.ParentRegRang = bitRange;
                    }
                    else
                    {
                        // Plain bit areas are parsed in the area's own base (octal for X and Y in
                        // FX2N), then aligned with AddressAlignment(HEX), whose result supplies
                        // the ParentRegRang the command uses.
                        bitRange = TagExtersion.RangeParse(regNameRange, area.AddressType);
                        range = bitRange.AddressAlignment(AddressAlignmentType.HEX);
                    }
                      
                }
                else
                {
                    RegRange bitRange = TagExtersion.RangeParse(regNameRange, AddressType.DEC);
                    // Word areas with a bit layout are aligned the same way; ordinary word areas
                    // use the parsed range directly.
                    if (area.AddressWidth == AddressWidth.AddressLayoutBit)
                    {
                        range = bitRange.AddressAlignment(AddressAlignmentType.HEX);
                    }
                    else
                    {
                        range = bitRange;
                    }
                }
                // The command is addressed and sized by range.ParentRegRang, so every branch above
                // must leave that set. The finer range is stored on the command so LoadRegs can
                // pick the requested registers out of the reply.
                cmd = CreateCmd(area, range.ParentRegRang.Min, FxCommandConst.FxCmdRead, range.ParentRegRang.RangeLength);
                cmd.RegRange = range;
                // TryAdd leaves an existing entry untouched; the cmd built locally is still used
                // for this call.
                CmdBuffer.TryAdd(cmdKey, cmd);
            }

            BaseMessage message = SendCmd(cmd);
            // ChildRegs is already filled when SendCmd hands back the cached response for an
            // identical reply, so parsing is skipped.
            if (message.ChildRegs != null)
            {
                return message.ChildRegs;
            }
            else
            {
                // A message carrying an error skips parsing, and the method returns null.
                if (message.ErrorMsg == null)
                {
                    Dictionary<string, RegInfo> ret = LoadRegs(cmd.RegRange, cmd.RegArea, message);
                    message.ChildRegs = ret;
                    return ret;
                }
            }
            return null;
        }

        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            BaseMessage message;
            // The whole exchange runs under lock(Comm), so drivers sharing one Comm object never
            // interleave requests. The early returns inside the block release the lock normally.
            lock (Comm)
            {
                // Framing starts as an end flag plus a known number of trailing bytes; the
                // branches below change the flag, the count or the type for each driver and
                // direction.
                ResponseInfo responseInfo = new ResponseInfo(ResponseType.FlagAndKnownLength);
                if (this is MCF4)
                {
                    // MCF4 replies end at CR LF, whatever the direction.
                    responseInfo.ResponseType = ResponseType.EndFlag;
                    responseInfo.EndFlags = new byte[] { 0x0D, 0x0A };
                }
                else if (this is MCF1 mc)
                {
                    if (cmd.DataDirect == DataDirect.Read)
                    {
                        responseInfo.EndFlags = new byte[] { 0x03 }; //ETX
                        // After ETX, two more bytes are read when the checksum is enabled, and
                        // none otherwise.
                        responseInfo.Length = mc.IsIncluedCheckSum ? 2 : 0;
                    }
                    else
                    {
                        responseInfo.ResponseType = ResponseType.LengthAndUnknownLength;
                        responseInfo.Length = 1;
                        // The callback looks only at the first byte; any value other than 0x06,
                        // including a garbled byte, takes the 6 case.
                        responseInfo.ComputeLengthFromData = s => 
                        {
                            if (s[0] == 0x06) //ACK正常响应
                                return 4;
                            else //NAK异常响应
                                return 6;
                        };
                    }
                }
                else 
                {
                    // Reads and writes end on different markers, so the command's DataDirect must
                    // match what it actually does or the read waits for the wrong byte.
                    if (cmd.DataDirect == DataDirect.Read)
                    {
                        responseInfo.EndFlags = new byte[] { 0x03 }; //ETX
                        responseInfo.Length = 2; //CheckSum
                    }
                    else
                    {
                        responseInfo.EndFlags = new byte[] { 0x06 }; //ACK
                    }
                }


                List<byte> results = Comm.ReadBytes(cmd.Encoding(), responseInfo);
                // A null or empty result counts as no response.
                if (results?.Count > 0)
                {
                    // If the reply is byte-for-byte the previous good one, that earlier message is
                    // returned as is.
                    if (cmd.ResponseMessage != null && results.ByteListEquals(cmd.ResponseMessage.MessageBody))
                        return cmd.ResponseMessage;
                }
                else
                {
                    // The error message is returned at once and never stored on cmd, so the last
                    // good cached response survives a failed poll.
                    message = new FxMessage(this, cmd.RegArea)
                    {
                        Log = Log
                    };
                    message.ErrorMsg = $"{GetType().Name} 设备响应不正确";
                    return message;
                }

                // MCF1 replies are parsed as MCMessage, all others as FxMessage.
                if (this is MCF1)
                {
                    message = new MCMessage(this, cmd.RegArea)
                    {
                        Log = Log,
                        MessageBody = results
                    };
                    
                } 
                else
                {
                    message = new FxMessage(this, cmd.RegArea)
                    {
                        Log = Log,
                        MessageBody = results
                    };
                }
      
            }
            //只有在报文数据正确的情况下，才缓存这个响应报文，否则响应报文中带的报文头，会导致内存占用很高。
            if (string.IsNullOrEmpty(message.ErrorMsg))
            {
                // Only a message whose ErrorMsg is still empty after construction is cached; a
                // rejected reply is compared afresh on the next call.
                cmd.ResponseMessage = message;
            }
           
            return message;
        }


        /// <summary>
        /// Splits CC at 200. Addresses below 200 get a RegInfo without an explicit area; 200 and
        /// above are bound to the 32-bit CC area (CC200~255 in FX2N). All other areas go to the
        /// base implementation.
        /// </summary>
        internal override Dictionary<string, RegInfo> GetRegistersByRangeName( string regNameRange)
        {
            if (string.IsNullOrEmpty(regNameRange))
                return new Dictionary<string, RegInfo>();

            // Names are uppercased first, so "cc5" and "CC5" resolve alike.
            regNameRange = regNameRange.ToUpper();
            RegArea regArea = GetRegArea(regNameRange);
            if (regArea.AreaName == FxAddressType.CC.ToString())
            {
                // Picks the CC area with 32-bit width; FirstOrDefault gives null if the driver
                // defines none.
                RegArea wordArea = RegAreas.Where(t => t.AreaName == regArea.AreaName && t.AddressWidth == AddressWidth.AddressLayoutInt32).FirstOrDefault();
                RegRange range = TagExtersion.RangeParse(regNameRange, regArea.AddressType);
                int startIndex = range.Min;
                Dictionary<string, RegInfo> dicReg = new Dictionary<string, RegInfo>();
                // The counter starts at 0 (range.Min - startIndex) and runs RangeLength times. For
                // example, a range starting at 198 with length 4 yields CC198 and CC199 in the
                // plain form, and CC200 and CC201 bound to wordArea.
                for (int i = range.Min - startIndex; i < range.Min - startIndex + range.RangeLength; i++)
                {
                    RegInfo reg;
                    if ((startIndex+ i) < 200)
                    {
                        reg = new RegInfo(this, regArea.AreaName + (startIndex + i).ToString(), startIndex + i);
                    }
                    else
                    {
                        reg = new RegInfo(this, regArea.AreaName + (startIndex + i).ToString(), wordArea, startIndex + i);
                    }
                    // Each step produces a different name, so Add never meets a duplicate key
                    // here.
                    dicReg.Add(reg.RegName, reg);
                }
                return dicReg;
            }
            else
                return base.GetRegistersByRangeName(regNameRange);
        }


    }
}
