/*
 * Drives a PLC over the ASCII MC protocol, using MCCmd to build requests and MCMessage to check
 * replies. Init registers the areas, BuildCmdInfo turns an IOPackage into an encoded request plus
 * rules for how much reply to read, and HandleResponse checks each reply and passes reads to
 * ParsePackage. Writing one bit inside a word register takes two commands: the word is read first,
 * then HandleResponse fills in the prepared follow-up write with the changed word.
 * CanAddToWriteIoPackage and the two end-address helpers decide which addresses may share one
 * write.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using System.Linq;
using JsonIgnore = Newtonsoft.Json.JsonIgnoreAttribute;
using ZALVIRIO.SCADA.Common.Log;
using System;
using ZALVIRIO.SCADA.IOCore.Tag;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IO.FX;

namespace ZALVIRIO.SCADA.IO.MC
{
    public class MCDevice : PlcDevice
    {
        /// <summary>
        /// The setter ignores its value, so the type string is always this class's full name plus
        /// its module name.
        /// </summary>
        public override string ClassType { get { return typeof(MCDevice).FullName + "," + typeof(MCDevice).Assembly.ManifestModule.Name; } set { } }

        /// <summary>
        /// Excluded from JSON; the same object is reached through ProtocolConfig.
        /// </summary>
        [@JsonIgnore]
        internal MCConfig MCConfig { get; private set; }

        /// <summary>
        /// The setter casts with as, so assigning any other config type leaves MCConfig null.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => MCConfig; set => MCConfig = value as MCConfig; }

        public override void Init()
        {
            // Base setup runs before CodeType is set, so ASCII overrides any value the base
            // assigns.
            base.Init();
            CodeType = CodeType.ASCII;
            // X and Y are bit areas numbered in octal, so MCCmd passes their addresses through
            // IntToOct; bit areas read up to 512 points at once.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.X.ToString(),
                AreaDescription = "输入继电器(X)",
                AddressWidth = AddressWidth.AddressLayoutHalfByte,
                RegDataType = RegDataType.Bool,
                AddressType = AddressType.Octal,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>() { new RegRange(0, 255) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.Y.ToString(),
                AreaDescription = "输出继电器(Y)",
                AddressWidth = AddressWidth.AddressLayoutHalfByte,
                RegDataType = RegDataType.Bool,
                AddressType = AddressType.Octal,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>() { new RegRange(0, 255) },
            });
            // M, S, T and C are bit areas with no AddressType set here; MCCmd writes a device
            // field only for Decimal or Octal addressing.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.M.ToString(),
                AreaDescription = "内部继电器(M)",
                AddressWidth = AddressWidth.AddressLayoutHalfByte,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>() { new RegRange(0, 3071) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.S.ToString(),
                AreaDescription = "状态继电器(S)",
                AddressWidth = AddressWidth.AddressLayoutHalfByte,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>() { new RegRange(0, 999) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.T.ToString(),
                AreaDescription = "定时器(T)",
                AddressWidth = AddressWidth.AddressLayoutHalfByte,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>() { new RegRange(0, 255) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.C.ToString(),
                AreaDescription = "计数器(C)",
                AddressWidth = AddressWidth.AddressLayoutHalfByte,
                RegDataType = RegDataType.Bool,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>() { new RegRange(0, 255) },
            });

            // D is a word area, read up to 32 registers at a time over 0 to 7999.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.D.ToString(),
                AreaDescription = "数据寄存器(D)",
                AddressWidth = AddressWidth.Hexadecimal,
                RegDataType = RegDataType.Long,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>() { new RegRange(0, 7999) },
            });
            // D_Bit addresses single bits of D words and points to D through ParentRegArea, which
            // MCCmd and MCMessage use for the actual transfer. The First lookup needs D to be in
            // RegAreas already, so moving D after this entry throws InvalidOperationException.
            RegAreas.Add(new RegArea()
            {
                AreaName = "D_Bit",
                AreaDescription = "数据寄存器(D_Bit)",
                AddressWidth = AddressWidth.One,
                RegDataType = RegDataType.Bool,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 512,
                ParentRegArea = this.RegAreas.First(t => t.AreaName.Equals(FxAddressTypes.D.ToString())),

                RegRanges = new List<RegRange>() { new RegRange(0, 7999) },
            });


            // R matches D but has a wider range, 0 to 32767, while R_Bit below accepts only 0 to
            // 7999.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.R.ToString(),
                AreaDescription = "数据寄存器(R)",
                AddressWidth = AddressWidth.Hexadecimal,
                RegDataType = RegDataType.Long,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>() { new RegRange(0, 32767) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "R_Bit",
                AreaDescription = "数据寄存器(R_Bit)",
                AddressWidth = AddressWidth.One,
                RegDataType = RegDataType.Bool,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 512,
                ParentRegArea = this.RegAreas.First(t => t.AreaName.Equals(FxAddressTypes.R.ToString())),
                RegRanges = new List<RegRange>() { new RegRange(0, 7999) },
            });

            // TC and CC hold timer and counter current values; MCCmd sends them as TN and CN with
            // three-digit addresses.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.TC.ToString(),
                AreaDescription = "定时器当前值(TC)",
                AddressWidth = AddressWidth.Hexadecimal,
                RegDataType = RegDataType.Long,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>() { new RegRange(0, 255) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "TC_Bit",
                AreaDescription = "定时器当前值(TC_Bit)",
                AddressWidth = AddressWidth.One,
                RegDataType = RegDataType.Bool,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 512,
                ParentRegArea = this.RegAreas.First(t => t.AreaName.Equals(FxAddressTypes.TC.ToString())),

                RegRanges = new List<RegRange>() { new RegRange(0, 7999) },
            });

            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.CC.ToString(),
                AreaDescription = "计数器当前值(CC)",
                AddressWidth = AddressWidth.Hexadecimal,
                RegDataType = RegDataType.Long,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>() { new RegRange(0, 255) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "CC_Bit",
                AreaDescription = "定时器当前值(CC_Bit)",
                AddressWidth = AddressWidth.One,
                RegDataType = RegDataType.Bool,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 512,
                ParentRegArea = this.RegAreas.First(t => t.AreaName.Equals(FxAddressTypes.CC.ToString())),

                RegRanges = new List<RegRange>() { new RegRange(0, 7999) },
            });
            // CCL is a separate Int-width word area limited to 200 through 255, and it has no bit
            // view.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.CCL.ToString(),
                AreaDescription = "计数器当前值(CC)",
                AddressWidth = AddressWidth.Int,
                RegDataType = RegDataType.Long,
                FourByteSeq = FourByteSeq._4321,
                ASCIITowByteSeq = TowByteSeq._21,
                ASCIIFourByteSeq = FourByteSeq._1234,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>() { new RegRange(200, 255) },
            });
        }

        /// <summary>
        /// Builds the request for one package. Reads go out as read commands. A write goes out as a
        /// direct write or, for a bit of a word area, as a read of the word followed by a
        /// placeholder write.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            try
            {
                #region 命令封装
                MCCmd mcCmd = new MCCmd();
                mcCmd.CommandType = commandType;
                // Every command carries a checksum, which is also why two checksum bytes are
                // expected after ETX below.
                mcCmd.IsIncluedCheckSum = true;
                mcCmd.DeviceAddress = MCConfig.DeviceNo;
                var r = GetRegArea(ioPackage.Register);
                int length = ioPackage.Length;
                int startAddress = GetPackageAddr(ioPackage);
                // A bit view (D_Bit) is sent as its word area, D.
                mcCmd.RegArea = r.ParentRegArea;
                if (commandType == CommandType.Write)
                {
                    startAddress = GetPackageStartAddr(ioPackage);
                    // WriteParams are kept even when the command is turned into a read; Encoding
                    // then sends no data.
                    var val = GetWritePara(ioPackage);
                    Logger.Info($"{FullName} 写入{string.Join(",", ioPackage.IoAddresses.Select(t => t.Register + t.RegNo))}");
                    mcCmd.WriteParams = val;
                }

                mcCmd.CommandType = commandType;
                // A bit of a word register (D_Bit) is written by reading its word first;
                // HandleResponse then writes the word back with only that bit changed.
                bool wordBit = commandType == CommandType.Write && r.RegDataType == RegDataType.Bool && r.ParentRegArea.RegDataType != RegDataType.Bool;
                // Example: a write to D_Bit is Bool over a Long parent, so the word is read
                // instead; a write to D itself, or to M, stays a write.
                if (wordBit)
                    mcCmd.CommandType = CommandType.Read;
                // The range is inclusive: start 100 with length 3 covers 100 to 102.
                mcCmd.RegRange = new RegRange(startAddress, startAddress + length - 1);
                // Only reads from a bit-typed parent area pass the length through AddrAlgin, based
                // on the first address's register position; word areas and all writes use the
                // package length unchanged.
                mcCmd.DataLength = r.ParentRegArea.RegDataType == RegDataType.Bool && commandType == CommandType.Read ? length.AddrAlgin(GetRegAddr(ioPackage.IoAddresses[0]), AddressWidth.Hexadecimal) : length;
                mcCmd.Address = startAddress;
                #endregion
                #region 返回数据处理
                ResponseInfo responseInfo = null;
                // The reply format follows the command actually encoded, so a word-bit write
                // expects a read reply here.
                if (mcCmd.CommandType == CommandType.Read)
                {
                    // A read reply is taken up to the 0x03 end byte, plus two more bytes for the
                    // checksum.
                    responseInfo = new ResponseInfo()
                    {
                        ResponseType = ResponseType.FlagAndKnownLength,
                        EndFlags = new byte[] { 0x03 },
                        Length = mcCmd.IsIncluedCheckSum ? 2 : 0
                    };
                }
                else
                {
                    // For a write only the first byte is examined: 0x06 selects a length of 4, and
                    // any other byte selects 6.
                    responseInfo = new ResponseInfo()
                    {
                        ResponseType = ResponseType.ComputeLengthFromData,
                        Length = 1,
                        ComputeLengthFromData = (s) => s[0] != 0x06 ? 6 : 4
                    };
                }
                #endregion
                // The CommandInfo keeps the caller's commandType even when a read was encoded,
                // which is how HandleResponse recognises the word-bit case.
                var commandInfo = new CommandInfo(mcCmd.Encoding().ToArray(), commandType);
                commandInfo.ResponseInfos = new ResponseInfo[] { responseInfo };
                // The word write that follows the read of a word bit; HandleResponse fills it in.
                if (wordBit)
                    commandInfo.NextCommandInfo = new CommandInfo(new byte[] { }, commandType) { ResponseInfos = new ResponseInfo[] { new ResponseInfo() { ResponseType = ResponseType.ComputeLengthFromData, Length = 1, ComputeLengthFromData = (s) => s[0] != 0x06 ? 6 : 4 } } };
                return commandInfo;
            }
            catch(Exception ex)
            {
                // Only the log message remains; the empty command below has no content and expects
                // no reply.
                Logger.Error(ex.Message);
            }
            return new CommandInfo(new byte[] { }, commandType)
            {
                ResponseInfos = new ResponseInfo[] { },
            };
        }

        /// <summary>
        /// A read whose validation passes is parsed into tags. Every other case reports whether
        /// validation produced an error message; the read of a word bit's word also fills in the
        /// write that follows it.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            // The message is decoded against the tag's own area, and MCMessage reads data through
            // that area's ParentRegArea.
            MCMessage message = new MCMessage(this, GetRegArea(deviceCommand.IoPackage.Register));
            message.MessageBody = data.ToList();
            // This is the first reply of a word-bit write: a read reply arriving under a Write
            // command. With no error, message.Data[0] is the word just read, and
            // GetWordWithWriteBit supplies the word for the follow-up write. On an error, that
            // write's content stays empty.
            if (message.ErrorMsg == null && deviceCommand.CommandType == CommandType.Write && deviceCommand.CommandInfo.NextCommandInfo != null)
            {
                // The word of a word bit was read: the next command writes it back with only that
                // bit changed.
                deviceCommand.CommandInfo.NextCommandInfo.Content = new MCCmd
                {
                    CommandType = CommandType.Write,
                    IsIncluedCheckSum = true,
                    DeviceAddress = MCConfig.DeviceNo,
                    RegArea = message.RegArea.ParentRegArea,
                    DataLength = 1,
                    Address = GetPackageStartAddr(deviceCommand.IoPackage),
                    WriteParams = new List<int> { GetWordWithWriteBit(deviceCommand.IoPackage, message.Data[0]) }
                }.Encoding().ToArray();
            }
            // Only error-free reads are parsed into tag values; ParsePackage decides whether they
            // succeed.
            if (message.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
            {
                return new InvokeResult()
                {
                    IsSuccess = ParsePackage(deviceCommand.IoPackage, message),
                };
            }
            // Writes, including the word-bit read, succeed exactly when no error message was set.
            return new InvokeResult()
            {
                IsSuccess = message.ErrorMsg == null,
                Message = message.ErrorMsg
            };
        }

        /// <summary>
        /// Decides whether one more address can join a write package. Bit areas never combine, so
        /// each bit write goes alone. Word addresses join only in the same register, within 60% of
        /// OnceReadCnt, and only when they touch the package at either end.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }
                var regArea = GetRegArea(ioPackage.Register);
                if (regArea != null)
                {
                    if (regArea.RegDataType == RegDataType.Bool)
                    {
                        return false;
                    }
                    // For D, OnceReadCnt 32 gives a limit of 19.2, so combined lengths up to 19
                    // pass.
                    if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6)
                    {
                        // Ends are exclusive: a new address with RegNo 98 and Length 2 ends at
                        // 100, so it can join a package that starts at 100.
                        if (GetRegEndAddr(ioAddress) == GetPackageStartAddr(ioPackage)
                            || GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            // Unknown areas, oversized packages and exceptions all fall through to false.
            return false;
        }

        /// <summary>
        /// 获取读取包的结束地址
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <returns></returns>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            // The end is taken from the address with the highest start, which need not be the one
            // that ends last; an empty package makes First throw.
            var iOAddress = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            // RegNo is parsed as decimal, so RegNo 100 with Length 4 gives 104, one past the last
            // register.
            return int.Parse(iOAddress.RegNo) + iOAddress.Length;
        }

        /// <summary>
        /// 获取结束地址
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected int GetRegEndAddr(IOAddress address)
        {
            // Gives the same exclusive end for a single address: RegNo 98 with Length 2 gives 100;
            // a non-numeric RegNo throws FormatException.
            return int.Parse(address.RegNo) + address.Length;
        }
    }
}
