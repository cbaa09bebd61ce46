/*
 * Drives a PLC over an ASCII protocol. Init declares the register areas, BuildCmdInfo turns an IO
 * package into an encoded MEWTOCOLCommand, and HandleResponse parses each reply with
 * MEWTOCOLMessage and passes read data to ParsePackage. The areas X, Y, R and L use MIXHEX text, a
 * decimal word followed by one hex bit digit, which GetMixHexAddress and GetMixHexAddressStr
 * convert to and from linear bit numbers. Writing one bit of a DT or LD word takes a word read and
 * then a word write built in HandleResponse. The remaining overrides fix package start addresses
 * and decide which write addresses share a package.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.IO.MEWTOCOL
{
    /// <summary>
    /// The mewtocol设备类.
    /// </summary>
    public class MEWTOCOLDevice : PlcDevice
    {
        public override string ClassType
        {
            // Assignments are ignored; the value is always the full type name plus the module
            // name.
            get => typeof(MEWTOCOLDevice).FullName + "," + typeof(MEWTOCOLDevice).Assembly.ManifestModule.Name;
            set { }
        }

        /// <summary>
        /// Because of the as cast, assigning a config of another type leaves MEWTOCOLConfig null.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => MEWTOCOLConfig; set => MEWTOCOLConfig = value as MEWTOCOLConfig; }

        /// <summary>
        /// Json.NET skips this property; the same object is reachable through ProtocolConfig.
        /// </summary>
        [JsonIgnore]
        internal MEWTOCOLConfig MEWTOCOLConfig { get; private set; }

        /// <summary>
        /// The BuildCmdInfo.
        /// </summary>
        /// <param name="ioPackage">The ioPackage<see cref="IOPackage"/>.</param>
        /// <param name="commandType">The commandType<see cref="CommandType"/>.</param>
        /// <returns>The <see cref="CommandInfo"/>.</returns>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            var regArea = this.GetRegArea(ioPackage.Register);
            var mCommand = new MEWTOCOLCommand();
            var packlength = ioPackage.Length;
            //线圈和输入离散地址特殊处理
            if (regArea.ParentRegArea.AddressWidth == AddressWidth.AddressLayoutBit && commandType == CommandType.Read)
            {
                mCommand.mEWTOCOL = MEWTOCOLCmd.CC;
                // Bit reads are padded to whole words, since CC works in words: 20 bits become
                // ceil(20/16)*16 = 32.
                packlength = (int)Math.Ceiling(packlength / 16f) * 16;
            }
            else if (regArea.ParentRegArea.AddressWidth == AddressWidth.AddressLayoutBit && commandType == CommandType.Write)
            {
                mCommand.mEWTOCOL = MEWTOCOLCmd.CS;
            }
            else
            {
                // Word areas map onto MEWTOCOLCmd by name; Enum.Parse throws ArgumentException for
                // an area name with no matching member.
                mCommand.mEWTOCOL = (MEWTOCOLCmd)Enum.Parse(typeof(MEWTOCOLCmd), regArea.ParentRegArea.AreaName);
            }

            if (commandType == CommandType.Write)
            {
                mCommand.WriteParams = GetWritePara(ioPackage);
            }

            mCommand.DataLength = packlength;

            mCommand.CommandType = commandType;
            // A bit of a word register (DT_Bit) is written by reading its word first;
            // HandleResponse then writes the word back with only that bit changed.
            bool wordBit = commandType == CommandType.Write && regArea.RegDataType == RegDataType.BIT && regArea.ParentRegArea.RegDataType != RegDataType.BIT;
            if (wordBit)
                mCommand.CommandType = CommandType.Read;
            mCommand.DeviceAddress = this.MEWTOCOLConfig.DeviceNo;
            // Bit areas use the linear bit number, e.g. "105" gives 10*16 plus the last digit,
            // while other areas parse StartAddress as a plain decimal number.
            if (regArea.ParentRegArea.AddressType == AddressType.MIXHEX)
            {
                mCommand.Address = GetMixHexAddress(ioPackage.StartAddress);
            }
            else
            {
                mCommand.Address = int.Parse(ioPackage.StartAddress);
            }

            mCommand.RegArea = regArea.ParentRegArea;

            // Replies are read up to byte 13, the carriage return that Encoding also puts at the
            // end of each request.
            var commandInfo = new CommandInfo(mCommand.Encoding().ToArray(), commandType)
            {
                ResponseInfos = new[] { new ResponseInfo { ResponseType = ResponseType.ByteFlag, EndFlags = new byte[] { 13 } } }
            };
            // The word write that follows the read of a word bit; HandleResponse fills it in.
            if (wordBit)
                commandInfo.NextCommandInfo = new CommandInfo(new byte[0], commandType) { ResponseInfos = commandInfo.ResponseInfos };
            return commandInfo;
        }

        /// <summary>
        /// The HandleResponse.
        /// </summary>
        /// <param name="deviceCommand">The deviceCommand<see cref="DeviceCommand"/>.</param>
        /// <param name="data">The data<see cref="byte[]"/>.</param>
        /// <returns>The <see cref="InvokeResult"/>.</returns>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            // A null ErrorMsg is the only success test used below.
            var result = new MEWTOCOLMessage(this, GetRegArea(deviceCommand.IoPackage.Register))
            {
                MessageBody = data.ToList()
            };
            // CommandType is still Write here: BuildCmdInfo encoded the frame as a read but
            // created the CommandInfo with Write. StartAddress is parsed as decimal, which fits
            // the FPDEC word areas, and Data[0] is the first value the read returned.
            if (result.ErrorMsg == null && deviceCommand.CommandType == CommandType.Write && deviceCommand.CommandInfo.NextCommandInfo != null)
            {
                // The word of a word bit was read: the next command writes it back with only that
                // bit changed.
                deviceCommand.CommandInfo.NextCommandInfo.Content = new MEWTOCOLCommand
                {
                    mEWTOCOL = (MEWTOCOLCmd)Enum.Parse(typeof(MEWTOCOLCmd), result.RegArea.ParentRegArea.AreaName),
                    DataLength = 1,
                    CommandType = CommandType.Write,
                    DeviceAddress = this.MEWTOCOLConfig.DeviceNo,
                    Address = int.Parse(deviceCommand.IoPackage.StartAddress),
                    RegArea = result.RegArea.ParentRegArea,
                    WriteParams = new List<int> { GetWordWithWriteBit(deviceCommand.IoPackage, result.Data[0]) }
                }.Encoding().ToArray();
            }
            // Reads report whatever ParsePackage returns. Writes, including the word-read step of
            // a bit write, succeed when no ErrorMsg was set.
            if (result.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
            {
                return new InvokeResult { IsSuccess = ParsePackage(deviceCommand.IoPackage, result) };
            }
            else
            {
                return new InvokeResult { IsSuccess = result.ErrorMsg == null, Message = result.ErrorMsg };
            }
        }

        /// <summary>
        /// For MIXHEX bit areas the start is rounded down to a word boundary, e.g. bit 35 to 32.
        /// This is the same rounding the CC request applies to its start address.
        /// </summary>
        public override int GetPackageAddr(IOPackage packet)
        {
            var area = GetRegArea(packet.Register);
            if (area.AddressType == AddressType.MIXHEX)
            {
                var address = this.GetMixHexAddress(packet.StartAddress);
                if (area.RegDataType == RegDataType.BIT)
                {
                    //向下取整 0.9的话为0
                    return address - address % 16;
                }
                else
                {
                    return address;
                }
            }             
            // Non-MIXHEX areas, such as DT or SV, use the base class rule.
            return base.GetPackageAddr(packet);
        }

        public override int GetRegAddr(IOAddress iOAddress)
        {
            var area = this.GetRegArea(iOAddress.Register);
            if (area.ParentRegArea.AddressType == AddressType.MIXHEX)
            {
                return this.GetMixHexAddress(iOAddress.RegNo);
            }
            else
            {
                // DT_Bit and LD_Bit keep RegNo as a decimal word number, so every bit of one word
                // has the same register address.
                if (area.RegDataType == RegDataType.BIT && area.ParentRegArea.RegDataType != RegDataType.BIT)
                {
                    //DT二进制区域地址
                    return int.Parse(iOAddress.RegNo);
                }
            }


            return base.GetRegAddr(iOAddress);
        }

        /// <summary>
        /// 获取超链接线圈地址
        /// </summary>
        public int GetMixHexAddress(string str)
        {
            // Longer text splits into a decimal word and a last bit digit, so "105" gives 10*16
            // plus the digit. Shorter text goes through HexToInt as a whole, which for a one-digit
            // word gives the same word*16+bit when read as hex, e.g. "1F" as 31.
            if (str.Length > 2)
            {
                return int.Parse(str.Substring(0, str.Length - 1)) * 16 + str.Substring(str.Length - 1).HexToInt();
            }
            else
            {
                return str.HexToInt();
            }
        }

        /// <summary>
        /// 转换为 松下地址
        /// </summary>
        public string GetMixHexAddressStr(int address)
        {
            // This is the inverse of GetMixHexAddress: 165 gives "10" plus "5", and 31 gives "1F".
            // Unlike FBIntToFPBitRegAddr, the word is not zero-padded.
            return Math.Floor((address * 1d) / 16d).ToString() + (address % 16).ToString("X1");
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                // Addresses of different registers never share a package.
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }
                //区域最大读取值
                var regArea = GetRegArea(ioPackage.Register);
                if (regArea != null)//不支持BIT位写入
                {
                    // Bit areas never merge, so each write to X, Y, R, L, DT_Bit or LD_Bit is a
                    // package of its own.
                    if (regArea.RegDataType == RegDataType.BIT)
                        return false;
                    //合并之后实际可读取值在块读数据的60%之内
                    if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6)
                    {
                        //当前包开始地址-设备的结束地址=地址表地址
                        //设备的开始地址-当前包结束地址=地址表地址
                        //非连续区域不连接
                        if (GetRegEndAddr(ioAddress) == GetPackageStartAddr(ioPackage) ||
                            GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                        {
                            // Reached only when the combined length fits, e.g. at most 14 for DT
                            // since 24*0.6 = 14.4, and the address touches the package at either
                            // end.
                            return true;
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the address is not merged. These include a RegNo that
                // int.Parse cannot read as decimal, or a package with no addresses, on which First
                // throws.
                Logger.Error(ex.Message);
            }
            return false;
        }
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            // Takes the address with the highest register number and returns the first address
            // past it: RegNo "100" with Length 2 ends at 102.
            var maxAddress = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            return int.Parse(maxAddress.RegNo) + maxAddress.Length;
        }

        protected int GetRegEndAddr(IOAddress address)
        {
            // RegNo "100" with Length 2 gives 102, equal to the start of a package at 102, so the
            // two count as adjacent.
            return int.Parse(address.RegNo) + address.Length;
        }

        public override void Init()
        {
            base.Init();
            // Replaces whatever areas base.Init set with a fresh list, so the areas below are the
            // full set.
            CodeType = CodeType.ASCII;
            this.RegAreas = new List<RegArea>();
            // X, Y, R and L are MIXHEX bit areas. Their OnceReadCnt of 384 bits equals 24 words,
            // the count the word areas use.
            this.RegAreas.Add(new RegArea
            {
                AreaName = "X",
                AreaDescription = "X:外部输入继电器X",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.MIXHEX,
                OnceReadCnt = 384,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 382)
                }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "Y",
                AreaDescription = "Y:外部输出继电器Y",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.MIXHEX,
                OnceReadCnt = 384,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 382)
                }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "R",
                AreaDescription = "R:内部继电器R",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.MIXHEX,
                OnceReadCnt = 384,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 4096)
                }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "L",
                AreaDescription = "L:链接继电器L",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.MIXHEX,
                OnceReadCnt = 384,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 4096)
                }
            });
            // The names DT, LD, SV and EV must match MEWTOCOLCmd members, because BuildCmdInfo and
            // HandleResponse pass them to Enum.Parse.
            this.RegAreas.Add(new RegArea
            {
                AreaName = "DT",
                AreaDescription = "DT:数据寄存器DT",
                AddressWidth = AddressWidth.FPRegister,
                RegDataType = RegDataType.UINT,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                AddressType = AddressType.FPDEC,
                OnceReadCnt = 24,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 32765)
                }
            });
            // DT must already be in the list, since First throws InvalidOperationException when no
            // area matches; LD must likewise come before LD_Bit.
            this.RegAreas.Add(new RegArea
            {
                AreaName = "DT_Bit",
                AreaDescription = "DT:数据寄存器DT(Bit)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.BIT,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                AddressType = AddressType.FPDEC,
                OnceReadCnt = 24,
                ParentRegArea = RegAreas.First(t => t.AreaName.Equals("DT")),
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 32765)
                }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "LD",
                AreaDescription = "LD:链接寄存器",
                AddressWidth = AddressWidth.FPRegister,
                RegDataType = RegDataType.UINT,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                AddressType = AddressType.FPDEC,
                OnceReadCnt = 24,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 32765)
                }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "LD_Bit",
                AreaDescription = "LD:链接寄存器(Bit)",
                AddressWidth = AddressWidth.AddressLayoutBit,
                RegDataType = RegDataType.BIT,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                AddressType = AddressType.FPDEC,
                OnceReadCnt = 24,
                ParentRegArea = RegAreas.First(t => t.AreaName.Equals("LD")),
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 32765)
                }
            });
            // SV and EV share the range 0 to 1024, and Encoding sends their addresses with four
            // digits instead of five.
            this.RegAreas.Add(new RegArea
            {
                AreaName = "SV",
                AreaDescription = "SV:定时器、计数器设定值(SV)",
                AddressWidth = AddressWidth.FPRegister,
                RegDataType = RegDataType.UINT,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                AddressType = AddressType.FPDEC,
                OnceReadCnt = 24,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 1024)
                }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "EV",
                AreaDescription = "EV:定时器、计数器当前值(EV)",
                AddressWidth = AddressWidth.FPRegister,
                RegDataType = RegDataType.UINT,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.CDAB,
                AddressType = AddressType.FPDEC,
                OnceReadCnt = 24,
                RegRanges = new List<RegRange>
                {
                    new RegRange(0, 1024)
                }
            });
        }
    }
}
