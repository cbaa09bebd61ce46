/*
 * Drives a PLC over Modbus framed as ASCII, RTU or TCP, chosen by DVPConfig.CommunicationModel.
 * Init builds the register areas and sets the PLC type from DeviceModels; the CanAddTo methods
 * decide which addresses share one package. BuildCmdInfo turns a package into request bytes plus a
 * rule for when the reply is complete, and HandleResponse parses the reply. CreateCmd maps an area
 * name and address to the PLC's Modbus address and also sets the shared CodeType. Writing one bit
 * of a D word is chained: a read is sent first, and HandleResponse then fills in the write that
 * follows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IO.BaseModbus;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IO.DVP
{
    public class DVPDevice : PlcDevice
    {
        /// <summary>
        /// The setter ignores its value, so the type string is always the full class name plus the
        /// file name of the assembly's manifest module.
        /// </summary>
        public override string ClassType { get => typeof(DVPDevice).FullName + "," + typeof(DVPDevice).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// The setter casts with as, so assigning any config that is not a DVPConfig leaves
        /// DVPConfig null.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => DVPConfig; set => DVPConfig = value as DVPConfig; }
        internal DVPConfig DVPConfig { get; private set; }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            if (ioPackage.Register == ioAddress.Register)
            {
                int pkgaddr = GetPackageAddr(ioPackage);
                int regaddr = GetRegAddr(ioAddress);
                var Area = GetRegArea(ioPackage.Register).ParentRegArea;
                // Enum.Parse throws if the parent area name is not a DVPAddressType member; for
                // D_Bit the parent is D.
                DVPAddressType detalPLCType = (DVPAddressType)Enum.Parse(typeof(DVPAddressType), Area.AreaName);
                // Both addresses are mapped to PLC Modbus addresses before they are subtracted,
                // and the gap must stay under the parent's OnceReadCnt: for X (480), a gap of 479
                // joins the package and 480 does not.
                return DVPAddress.GetDVPAddress(DVPConfig.PLCType, detalPLCType, regaddr) - DVPAddress.GetDVPAddress(DVPConfig.PLCType, detalPLCType, pkgaddr) < Area.OnceReadCnt;
            }
            return false;
        }
        //构建读写指令
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            BaseModbusCommand cmd;
            var Area = GetRegArea(ioPackage.Register);
            int startaddr = GetPackageAddr(ioPackage);
            // The range is inclusive: a start of 10 with length 4 gives 10..13.
            RegRange range = new RegRange(startaddr, startaddr + ioPackage.Length - 1);
            // Bit reads are widened to whole-word boundaries. The command therefore starts at the
            // aligned range and covers its aligned length; the start is written in the area's radix
            // (octal for X/Y), the one CreateCmd parses it in.
            if (Area.ParentRegArea.RegDataType == RegDataType.Bit && commandType == CommandType.Read)
            {
                range = ExTool.AddressAlignment(range, AddressAlignmentType.WORD);
                cmd = CreateCmd(Area.ParentRegArea.AreaName + (Area.ParentRegArea.AddressType == AddressType.OCT ? startaddr.IntToOct() : startaddr.ToString()), commandType, range.RangeLength);
            }
            else
            {
                // Word areas and bit writes use the package's start address text exactly as given.
                cmd = CreateCmd(Area.ParentRegArea.AreaName + ioPackage.StartAddress, commandType, range.RangeLength);
            }
            if (commandType == CommandType.Write)
            {
                cmd.WriteParams = GetWritePara(ioPackage);
                // The parent area decides the code: X, Y, S, T, C and M use WriteSingleCoil, while
                // D and D_Bit, whose parent is D, use WriteMultipleRegister.
                if (Area.ParentRegArea.AddressWidth == AddressWidth.Bit)
                {
                    cmd.ModbusCmdCode = ModbusCmdCode.WriteSingleCoil;
                }
                else
                {
                    cmd.ModbusCmdCode = ModbusCmdCode.WriteMultipleRegister;
                }
            }

            ResponseInfo response = null;
            var request = cmd.Encoding();
            if (DVPConfig.CommunicationModel == CommunicationModel.ASCII)
            {
                // An ASCII reply is complete once CR LF arrives.
                response = new ResponseInfo() { ResponseType = ResponseType.EndFlags, EndFlags = new byte[] { 0x0D, 0x0A } };
            }
            else if (DVPConfig.CommunicationModel == CommunicationModel.RTU)
            {
                response = new ResponseInfo()
                {
                    ResponseType = ResponseType.LengthAndUnknownLength,
                    Length = 3,
                    ComputeLengthFromData = s =>
                    {
                        // RTU replies are sized from the first 3 bytes. A normal read adds byte
                        // count + 2 check bytes (e.g. s[2]=4 gives 6 more). A write echo adds 5
                        // more. A function code above 0x80 is an exception reply, which adds 2
                        // more.
                        var data = s[1] <= 0x80 ? (cmd.CommandType != CommandType.Write ? s[2] + 2 : 5) : 2;
                        return data;
                    }
                };
            }
            else if (DVPConfig.CommunicationModel == CommunicationModel.TCP)
            {
                // For TCP, the two trailing RTU check bytes are dropped. A 6-byte header is then
                // prepended: four zero bytes, then the length of the remaining frame, high byte
                // first. That length is read before the insert, so a 6-byte body gives 0x00, 0x06.
                request.RemoveRange(request.Count - 2, 2);
                request.InsertRange(0, new List<byte> { 0x00, 0x00, 0x00, 0x00, (byte)(request.Count >> 8), (byte)(request.Count & 0xff) });
                response = new ResponseInfo()
                {
                    ResponseType = ResponseType.LengthAndUnknownLength,
                    Length = 6,
                    ComputeLengthFromData = s =>
                    {
                        var data = (s[4] >> 8) + s[5];
                        return data;
                    }
                };
            }

            var commandInfo = new CommandInfo(request, commandType, response);
            // A bit of a word register (D_Bit) is written by reading its word first, with the read
            // command of its package; HandleResponse then fills in this write with the word and
            // only that bit changed.
            if (commandType == CommandType.Write && Area.RegDataType == RegDataType.Bit && Area.ParentRegArea.RegDataType != RegDataType.Bit)
            {
                // An empty placeholder, filled with the real write frame by HandleResponse once
                // the word is known.
                commandInfo.Content = new byte[0];
                var read = BuildCmdInfo(ioPackage, CommandType.Read);
                // The read keeps the Write type, which is how HandleResponse tells this chained
                // read from a plain one.
                read.CommandType = commandType;
                read.NextCommandInfo = commandInfo;
                return read;
            }
            return commandInfo;
        }
        //处理响应信息
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            PlcResponseCommand responseCommand = null;
            var config = (DVPConfig)PlcProtocolConfig;
            var regArea = GetRegArea(deviceCommand.IoPackage.Register);
            var irregArea = DVPAddress.DVPAreaMap[(DVPAddressType)Enum.Parse(typeof(DVPAddressType), regArea.ParentRegArea.AreaName)];
            if (config.CommunicationModel == CommunicationModel.RTU)
            {
                responseCommand = new ModbusRtuMessage(this, irregArea) { MessageBody = data.ToList() };
            }
            if (config.CommunicationModel == CommunicationModel.TCP)
            {
                // The 6-byte TCP header is stripped and a CRC over the rest is appended in
                // BitConverter's byte order, so the frame parses as an RTU message.
                var t = data.Skip(6).ToList();
                t.AddRange(BitConverter.GetBytes((ushort)t.CheckCRC()));
                responseCommand = new ModbusRtuMessage(this, irregArea) { MessageBody = t };
            }
            else if (this.DVPConfig.CommunicationModel == CommunicationModel.ASCII)
            {
                responseCommand = new ModbusASCIIMessage(this, irregArea) { MessageBody = data.ToList() };
            }

            if (responseCommand.ErrorMsg == null && deviceCommand.CommandType == CommandType.Write && deviceCommand.CommandInfo.NextCommandInfo != null)
            {
                // The word of a word bit was read: the next command writes it back with only that
                // bit changed, framed as BuildCmdInfo frames a write.
                var cmd = CreateCmd(regArea.ParentRegArea.AreaName + deviceCommand.IoPackage.StartAddress, CommandType.Write);
                cmd.ModbusCmdCode = ModbusCmdCode.WriteMultipleRegister;
                // The read word, with only the target bit changed, becomes the single register
                // value to write.
                cmd.WriteParams = new List<int> { GetWordWithWriteBit(deviceCommand.IoPackage, responseCommand.Data[0]) };
                var request = cmd.Encoding();
                if (config.CommunicationModel == CommunicationModel.TCP)
                {
                    request.RemoveRange(request.Count - 2, 2);
                    // Same TCP framing as in BuildCmdInfo: the check bytes go and a length header
                    // is added.
                    request.InsertRange(0, new List<byte> { 0x00, 0x00, 0x00, 0x00, (byte)(request.Count >> 8), (byte)(request.Count & 0xff) });
                }
                deviceCommand.CommandInfo.NextCommandInfo.Content = request.ToArray();
            }
            if (responseCommand.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
            {
                if (regArea.RegDataType == RegDataType.Bit && regArea.ParentRegArea.RegDataType != RegDataType.Bit)
                {
                    // For D_Bit reads the bit area is passed on, so parsing takes bits out of the
                    // D words that were read.
                    responseCommand.RegArea = regArea;
                }
                return new InvokeResult { IsSuccess = ParsePackage(deviceCommand.IoPackage, responseCommand) };
            }
            // Writes, and reads that failed, succeed exactly when the message has no ErrorMsg.
            return new InvokeResult { IsSuccess = responseCommand.ErrorMsg == null, Message = responseCommand.ErrorMsg };
        }
        //创建命令
        private BaseModbusCommand CreateCmd(string RegName, CommandType DataDirect = CommandType.Read, int DataLength = 1)
        {
            string regArea = ExTool.AreaParse(RegName);
            var regarea = GetRegArea(regArea).ParentRegArea;
            DVPAddressType detalPLCType = (DVPAddressType)Enum.Parse(typeof(DVPAddressType), regArea);
            var irregArea = DVPAddress.DVPAreaMap[detalPLCType];
            var config = (DVPConfig)PlcProtocolConfig;
            // RegName is an area name followed by an address, e.g. X17. AddrParse reads the number
            // in the area's radix (octal for X, so 17 gives 15), and GetDVPAddress maps it for the
            // PLC type.
            int addr = DVPAddress.GetDVPAddress(config.PLCType, detalPLCType, ExTool.AddrParse(RegName, regarea.AddressType));
            if (this.DVPConfig.CommunicationModel == CommunicationModel.RTU || this.DVPConfig.CommunicationModel == CommunicationModel.TCP)
            {
                // CodeType is set here as a side effect, so it follows the framing of the last
                // command built.
                CodeType = CodeType.Bin;
                ModbusRtuCommand modbusCommand = new ModbusRtuCommand() { DeviceAddress = config.DeviceNo, RegArea = irregArea, CommandType = DataDirect, DataLength = DataLength, Address = addr };

                return modbusCommand;
            }
            else
            {
                CodeType = CodeType.ASCII;
                ModbusASCIICommand modbusCommand = new ModbusASCIICommand() { DeviceAddress = config.DeviceNo, RegArea = irregArea, CommandType = DataDirect, DataLength = DataLength, Address = addr };
                return modbusCommand;
            }
        }

        public override void Init()
        {
            base.Init();
            // ASCII is the default until the first CreateCmd call sets CodeType from the framing.
            CodeType = CodeType.ASCII;
            try
            {
                // DeviceModels must name a DetalPLCTypes member; otherwise the error is only
                // logged and PLCType is left as it was.
                DVPConfig.PLCType = (DetalPLCTypes)Enum.Parse(typeof(DetalPLCTypes), DeviceModels);
            }
            catch (Exception ex)
            {
                Logger.Error($"{DeviceType}  {ex.Message}");
            }
            // Ranges are inclusive. X and Y hold 0..255 in octal, bit areas read up to 480 per
            // command and word areas up to 60; S sets no OnceReadCnt.
            RegAreas = new List<RegArea>
            {
                new RegArea{ AreaName="X",AddressWidth= AddressWidth.Bit,AddressType= AddressType.OCT,RegDataType= RegDataType.Bit, OnceReadCnt=480,RegRanges= new List<RegRange>{new RegRange(0, 255) } },
                new RegArea{ AreaName="Y",AddressWidth= AddressWidth.Bit,AddressType= AddressType.OCT,RegDataType= RegDataType.Bit, OnceReadCnt=480,RegRanges= new List<RegRange>{new RegRange(0, 255) } },
                new RegArea{ AreaName="S",AddressWidth= AddressWidth.Bit,AddressType= AddressType.DEC,RegDataType= RegDataType.Bit,RegRanges= new List<RegRange>{new RegRange(0, 1023) } },
                new RegArea{ AreaName="T",AddressWidth= AddressWidth.Bit,AddressType= AddressType.DEC,RegDataType= RegDataType.Bit, OnceReadCnt=480,RegRanges= new List<RegRange>{new RegRange(0, 1023) } },

                new RegArea{ AreaName="TC",AddressWidth= AddressWidth.Word,AddressType= AddressType.DEC,RegDataType= RegDataType.Word, OnceReadCnt=60,TowByteSeq= TowByteSeq.AB,FourByteSeq= FourByteSeq.CDAB,RegRanges= new List<RegRange>{new RegRange(0, 1023) } },
                new RegArea{ AreaName="C",AddressWidth= AddressWidth.Bit,AddressType= AddressType.DEC,RegDataType= RegDataType.Bit, OnceReadCnt=480,RegRanges= new List<RegRange>{new RegRange(0, 1023) } },
                new RegArea{ AreaName="CC",AddressWidth= AddressWidth.Word,AddressType= AddressType.DEC,RegDataType= RegDataType.Word, OnceReadCnt=60,TowByteSeq= TowByteSeq.AB,FourByteSeq= FourByteSeq.CDAB,RegRanges= new List<RegRange>{new RegRange(0, 1023) } },
                new RegArea{ AreaName="M",AddressWidth= AddressWidth.Bit,AddressType= AddressType.DEC,RegDataType= RegDataType.Bit, OnceReadCnt=480,RegRanges= new List<RegRange>{new RegRange(0, 4095) } },
                new RegArea{ AreaName="D",AddressWidth= AddressWidth.Word,AddressType= AddressType.DEC,RegDataType= RegDataType.Word, OnceReadCnt=60,TowByteSeq= TowByteSeq.AB,FourByteSeq= FourByteSeq.CDAB,RegRanges= new List<RegRange>{new RegRange(0, 11999) } },
            };
            // D_Bit spans the same 0..11999 as D and has D as its parent, so its reads go through
            // D word addresses.
            RegAreas.Add(new RegArea { AreaName = "D_Bit", AreaDescription = $"D:数据寄存器({DVPAddressType.D_Bit.ToString()})", AddressWidth = AddressWidth.Bit, AddressType = AddressType.DEC, RegDataType = RegDataType.Bit, OnceReadCnt = 60, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.CDAB, ParentRegArea = RegAreas.First(t => t.AreaName.Equals(DVPAddressType.D.ToString())), RegRanges = new List<RegRange> { new RegRange(0, 11999) } });
        }
        //判定信号集是否可以添加到写入指令中
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }
                var area = GetRegArea(ioPackage.Register);
                if (area != null)
                {
                    if (area.RegDataType == RegDataType.Bit)
                    {
                        // Bit-area writes are never merged, so each one gets its own package.
                        return false;
                    }
                    // Merged writes stay within 60% of OnceReadCnt, which is 36 registers for D.
                    if (GetCombineLength(ioPackage, ioAddress) <= area.OnceReadCnt * 0.6)
                    {
                        // Ends are exclusive: a package covering 100..104 (end 105) accepts an
                        // address starting at 105, or one whose end is 100.
                        if (GetRegEndAddr(ioAddress) == GetPackageStartAddr(ioPackage) || GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, such as a RegNo that is not a number, is logged and the address
                // is not merged.
                Logger.Error(ex.Message);
            }
            return false;
        }

        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            // The address with the highest register gives the end, which is exclusive: RegNo 20
            // with length 2 gives 22.
            var t = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            return int.Parse(t.RegNo) + t.Length;
        }

        protected int GetRegEndAddr(IOAddress address)
        {
            return int.Parse(address.RegNo) + address.Length;
        }
    }
}
