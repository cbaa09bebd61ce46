/*
 * Builds ASCII request frames for FX-series PLC registers and checks the replies. FXDevice.Init
 * declares the register areas. BuildCmdInfo turns an IOPackage into an FXCmd, whose Encoding makes
 * the frame bytes, and picks how the reply is recognised as complete. HandleResponse parses the
 * reply. Writing one bit inside a word register takes two steps, linked through
 * CommandInfo.NextCommandInfo: the word is read first, then HandleResponse encodes a write that
 * sends it back with that bit changed. FXConfig holds the CPU model and communication model, which
 * each FXCmd copies before encoding.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.FX
{
    /// <summary>
    /// One request frame. The caller sets CommandType, FxCommand, FxType, CommunicationModel,
    /// RegArea, Address, DataLength and, for writes, WriteParams before calling Encoding, which
    /// fills in the address and byte count.
    /// </summary>
    public class FXCmd : BasePlcCommand
    {
        internal FXCommands FxCommand { get; set; }
        internal FXTypes FxType { get; set; }
        internal FxAddressTypes FxAddressType { get; set; }
        internal CommunicationModel CommunicationModel { get; set; }
        /// <summary>
        /// Set by Encoding only for read and write commands and printed into the frame as two hex
        /// digits. A value of 256 or more would print three digits and shift the rest of the frame.
        /// </summary>
        internal int ByteCount { get; private set; }
        internal int DataBodyCount { get; private set; }
        /// <summary>
        /// The address printed into the frame: a base offset (FxShiftAddress) from the AddressShift
        /// tables for this CPU model and area, plus the register address converted by Encoding.
        /// </summary>
        private int RealFxAddress { get; set; }
        private int FxShiftAddress { get; set; }
        /// <summary>
        /// Builds the frame text in this order: STX, command (with an 'E' prefix on FX3 models),
        /// hex address, then byte count and data for read and write only, then ETX and checksum. It
        /// converts the text with ExTool.ToByteList and stores the result in SendByte before
        /// returning it.
        /// </summary>
        public override List<byte> Encoding()
        {
            string str = "";
            // The STX that opens the frame is the byte that the ENET model changes at the end.
            str = "\x02";
            // The parent area supplies the device letter, so a bit area such as D_Bit is addressed
            // as D. Enum.Parse throws when the name is not an FxAddressTypes member.
            FxAddressType = (FxAddressTypes)Enum.Parse(typeof(FxAddressTypes), RegArea.ParentRegArea.AreaName);
            // Only writes to a true bit area take this branch. BuildCmdInfo gives those the force
            // on/off commands, which carry the bit address with its two bytes swapped.
            if (CommandType == CommandType.Write && RegArea.ParentRegArea.AddressWidth == AddressWidth.Bit)
            {
                FxShiftAddress = AddressShift.FxAddrBit[FxType][FxAddressType];
                int _add = this.Address;
                // Because + binds tighter than &, the whole sum is masked to 16 bits. With Address
                // 0x0123 and base S it is (S + 0x01 + 0x12300) & 0xffff, which is (S + 0x2301) &
                // 0xffff.
                RealFxAddress = FxShiftAddress + (_add >> 8) + ((_add << 8)) & 0xffff;
            }
            else
            {
                FxShiftAddress = AddressShift.FxAddrWord[FxType][FxAddressType];
                // Reads, word writes and reads of a word bit must start on a whole byte. The
                // address times the width's int value must divide by 8, or the command throws and
                // BuildCmdInfo logs it.
                if (this.Address * (int)RegArea.ParentRegArea.AddressWidth % 8 != 0)
                {
                    throw new Exception(RegArea.ParentRegArea.AreaName + "的地址必须为8或者8 的整倍数");
                }
                // The product is divided by 8 and added to the base. For example, a product of 160
                // adds 20 to FxShiftAddress.
                RealFxAddress = FxShiftAddress + this.Address * (int)RegArea.ParentRegArea.AddressWidth / 8;
            }

            // The CPU model decides the command layout. Models with no case here throw, so the
            // command is never sent.
            switch (FxType)
            {
                case FXTypes.FX1S:
                case FXTypes.FX1N:
                case FXTypes.FX2N:
                    // The command character is followed by four hex digits. For example, a
                    // RealFxAddress of 0x1000 is printed as "1000".
                    str = str + ((char)(byte)this.FxCommand) + RealFxAddress.ToString("X4");
                    break;
                case FXTypes.FX3U:
                case FXTypes.FX3G:
                case FXTypes.FX3UC:
                    // FX3 models prefix 'E'. Force commands keep four address digits. Read and
                    // write use five, so 0x1000 is printed as "01000".
                    if (this.FxCommand == FXCommands.FxCmdForceOff || this.FxCommand == FXCommands.FxCmdForceOn)
                    {
                        str = str + 'E' + ((char)(byte)this.FxCommand) + RealFxAddress.ToString("X4");
                    }
                    else
                    {
                        str = str + 'E' + ((char)(byte)this.FxCommand) + RealFxAddress.ToString("X5");
                    }
                    break;
                case FXTypes.AX:
                case FXTypes.Q:
                default:
                    throw new Exception("暂时不支持此CPU");
            }
            // Force commands end after the address. Only read and write carry a byte count, and
            // only write carries data.
            if (this.FxCommand == FXCommands.FxCmdRead || this.FxCommand == FXCommands.FxCmdWrite)
            {
                switch (RegArea.ParentRegArea.AddressWidth)
                {
                    case AddressWidth.Bit:
                        // Bits are counted in whole bytes, so 16 bits gives 2. Integer division
                        // drops any remainder, so 12 bits gives 1.
                        ByteCount = DataLength / 8;
                        break;
                    case AddressWidth.Byte:
                        ByteCount = DataLength;
                        break;
                    case AddressWidth.Word:
                        // A word is 2 bytes and a double word 4. For example, 3 words give
                        // ByteCount 3 * 2 = 6, printed as "06".
                        ByteCount = DataLength * 2;
                        break;
                    case AddressWidth.DWord:
                        ByteCount = DataLength * 4;
                        break;
                    default:
                        ByteCount = 0;
                        break;
                }
                str = str + ByteCount.ToString("X2");
                if (this.FxCommand == FXCommands.FxCmdWrite)
                {
                    // Each value is sent low byte first as two hex digits per byte. For example,
                    // 0x1234 is printed as "3412", and in a DWord area 0x12345678 is printed as
                    // "78563412".
                    foreach (int data in this.WriteParams)
                    {
                        str = str + (data & 0xff).ToString("X2");
                        str = str + ((data >> 8) & 0xff).ToString("X2");
                        if (RegArea.ParentRegArea.AddressWidth == AddressWidth.DWord)
                        {
                            str = str + ((data >> 16) & 0xff).ToString("X2");
                            str = str + ((data >> 24) & 0xff).ToString("X2");
                        }
                    }
                }
            }
            str = str + "\x03";
            // ExTool.CheckSum is given offset 1 and int.MaxValue as its range, so the leading STX
            // is skipped. Its result is appended after ETX.
            str = str + ExTool.CheckSum(str, 1, int.MaxValue);
            SendByte = ExTool.ToByteList(str);
            if (CommunicationModel == CommunicationModel.ENET)
            {
                // Over ENET the first byte is raised by 0x80, which turns STX 0x02 into 0x82.
                SendByte[0] +=0x80;
            }
            return SendByte;
        }
        /// <summary>
        /// Returns the command text for a CPU model: the bare command character for FX1S, or 'E'
        /// plus the character for the FX3 family, with a trailing "0" on all but the force
        /// commands. Every other model throws.
        /// </summary>
        internal string GetFxRealCmd(FXTypes FxCpuModel, FXCommands cmd)
        {
            string extCmdStr = "";
            switch (FxCpuModel)
            {
                case FXTypes.FX1S:
                    extCmdStr = ((char)(byte)cmd).ToString();
                    break;
                case FXTypes.FX3U:
                case FXTypes.FX3G:
                case FXTypes.FX3UC:
                    if (cmd == FXCommands.FxCmdForceOff || cmd == FXCommands.FxCmdForceOn)
                    {
                        extCmdStr = 'E' + ((char)(byte)cmd).ToString();
                    }
                    else
                    {
                        extCmdStr = 'E' + ((char)(byte)cmd).ToString() + "0";
                    }
                    break;
                case FXTypes.AX:
                case FXTypes.Q:
                default:
                    throw new Exception("暂时不支持此CPU");
            }
            return extCmdStr;

        }
    }
    public class FXConfig : PlcProtocolConfig
    {
        /// <summary>
        /// Reports the type name and the module file name. The setter discards its value, so a
        /// stored ClassType never overrides this result.
        /// </summary>
        public override string ClassType { get => typeof(FXConfig).FullName + "," + typeof(FXConfig).Assembly.ManifestModule.Name; set { } }
        public FXTypes FXType { get; set; }
        /// <summary>
        /// FXCPU is used unless the configuration sets a different model. ENET makes Encoding
        /// change the first frame byte.
        /// </summary>
        public CommunicationModel CommunicationModel { get; set; } = CommunicationModel.FXCPU;
        public override string ToString()
        {
            return $"{CommunicationModel},{StringFormat},{MaxPackageLength}";
        }
    }
    public class FXDevice : PlcDevice
    {
        public override string ClassType { get => typeof(FXDevice).FullName + "," + typeof(FXDevice).Assembly.ManifestModule.Name; set { } }
        /// <summary>
        /// The as-cast leaves FXConfig null when the value given is not an FXConfig.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => FXConfig; set => FXConfig = (value as FXConfig); }
        /// <summary>
        /// Fills RegAreas for this device. Every _Bit area looks up its parent word area with
        /// First, so each must be added after its parent, or First throws
        /// InvalidOperationException.
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Addresses and data travel as ASCII hex text, each word low byte first.
            CodeType = CodeType.ASCII;
            try
            {
                // DeviceModels must name an FXTypes member. If it does not, the error is only
                // logged and FXType keeps its previous value.
                FXConfig.FXType = (FXTypes)Enum.Parse(typeof(FXTypes), DeviceModels);
            }
            catch (Exception ex)
            {
                ZALVIRIO.SCADA.Common.Log.Logger.Error($"{DeviceType}  {ex.Message}");

            }
            // X and Y use octal addressing and are read up to 512 bits at once.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.X.ToString(),
                AreaDescription = "输入继电器(X)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                AddressType= AddressType.OCT,
                OnceReadCnt = 512,
                RegRanges=new List<RegRange>{new RegRange(0,255) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.Y.ToString(),
                AreaDescription = "输出继电器(Y)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                AddressType = AddressType.OCT,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>{new RegRange(0,255) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.M.ToString(),
                AreaDescription = "内部继电器(M)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>{new RegRange(0,3071) },

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.S.ToString(),
                AreaDescription = "状态继电器(S)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>{new RegRange(0,999) },

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.T.ToString(),
                AreaDescription = "定时器(T)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>{new RegRange(0,255) },

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.C.ToString(),
                AreaDescription = "计数器(C)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                OnceReadCnt = 512,
                RegRanges = new List<RegRange>{new RegRange(0,255) },

            });
            // D is a word area read 32 words at a time. The byte-order settings say how multi-byte
            // values are put together from the ASCII reply.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.D.ToString(),
                AreaDescription = "数据寄存器(D)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Hex,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>{new RegRange(0,7999) },
            });
            // A bit view of D. Its commands address the D words, and a write to one of its bits
            // becomes the read-then-write pair built in BuildCmdInfo.
            RegAreas.Add(new RegArea()
            {
               
                AreaName ="D_Bit",
                AreaDescription = "数据寄存器(D_Bit)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 512,
                ParentRegArea= RegAreas.First(t=>t.AreaName.Equals(FxAddressTypes.D.ToString())),
                RegRanges = new List<RegRange>{new RegRange(0,7999) },
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.R.ToString(),
                AreaDescription = "数据寄存器(R)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Hex,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>{new RegRange(0,32767) },

            });
       
            RegAreas.Add(new RegArea()
            {
                AreaName = "R_Bit",
                AreaDescription = "数据寄存器(R_Bit)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 512,
                ParentRegArea= RegAreas.First(t=>t.AreaName.Equals(FxAddressTypes.R.ToString())),
                RegRanges = new List<RegRange>{new RegRange(0,7999) },

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.TC.ToString(),
                AreaDescription = "定时器当前值(TC)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Hex,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>{new RegRange(0,255) },
            });
            RegAreas.Add(new RegArea()
            {

                AreaName = "TC_Bit",
                AreaDescription = "定时器当前值(TC_Bit)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 512,
                ParentRegArea= RegAreas.First(t=>t.AreaName.Equals(FxAddressTypes.TC.ToString())),
                RegRanges = new List<RegRange>{new RegRange(0,7999) },

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.CC.ToString(),
                AreaDescription = "计数器当前值(CC)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Hex,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>{new RegRange(0,255) },

            });
            RegAreas.Add(new RegArea()
            {
                AreaName = "CC_Bit",
                AreaDescription = "定时器当前值(CC_Bit)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Boolean,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 512,
                ParentRegArea= RegAreas.First(t=>t.AreaName.Equals(FxAddressTypes.CC.ToString())),
                RegRanges = new List<RegRange>{new RegRange(0,7999) },

            });
            // A double-word area with registers 200 to 255 only. Encoding sends four bytes per
            // written value here.
            RegAreas.Add(new RegArea()
            {
                AreaName = FxAddressTypes.CCL.ToString(),
                AreaDescription = "计数器当前值(CC)",
                AddressWidth = AddressWidth.DWord,
                RegDataType = RegDataType.Hex,
                FourByteSeq = FourByteSeq.CDAB,
                ASCIITowByteSeq = TowByteSeq.BA,
                ASCIIFourByteSeq = FourByteSeq.ABCD,
                OnceReadCnt = 32,
                RegRanges = new List<RegRange>{new RegRange(200,255) },

            });



        }
        /// <summary>
        /// Kept out of JSON. It is stored and read through the ProtocolConfig override.
        /// </summary>
        [JsonIgnore]
        internal FXConfig FXConfig { get; private set; }

        /// <summary>
        /// Turns one IOPackage into a CommandInfo. Polls (WriteRead) become a read. Writes become
        /// force on/off for bit areas, a word write for word areas, or a read of the word for a bit
        /// inside a word register. Any exception is logged, and an empty command with no
        /// ResponseInfos is returned instead.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.WriteRead)
        {
            try
            {
                FXCmd fXCmd = new FXCmd
                {
                    CommandType = commandType
                };
                var area = GetRegArea(ioPackage.Register);
                int len = ioPackage.Length;
                int addr = GetPackageAddr(ioPackage);
                fXCmd.RegArea = area;
                if (commandType == CommandType.WriteRead)
                {
                    fXCmd.FxCommand = FXCommands.FxCmdRead;
                }
                else if (commandType == CommandType.Write)
                {
                    // A write starts at the package's lowest address instead of the address used
                    // for reads.
                    addr = GetPackageStartAddr(ioPackage);

                    var paras = GetWritePara(ioPackage);
                    ZALVIRIO.SCADA.Common.Log.Logger.Info($"{FullName} 写入" + string.Join(",", ioPackage.IoAddresses.Select(t => t.Register + t.RegNo)));
                    if (area.RegDataType == RegDataType.Boolean)
                    {
                        // Boolean packages never merge (see CanAddToWriteIoPackage), so the first
                        // parameter alone decides force on or off. A bit of a word register (D_Bit)
                        // cannot be forced: its word is read first, and HandleResponse writes it
                        // back with that bit changed.
                        if (area.ParentRegArea.AddressWidth != AddressWidth.Bit)
                        {
                            fXCmd.FxCommand = FXCommands.FxCmdRead;
                        }
                        else if (paras[0] == 0)
                        {
                            fXCmd.FxCommand = FXCommands.FxCmdForceOff;
                        }
                        else
                        {
                            fXCmd.FxCommand = FXCommands.FxCmdForceOn;
                        }
                    }
                    else
                    {
                        // Word and double-word values go out in the frame body, low byte first,
                        // through Encoding.
                        fXCmd.FxCommand = FXCommands.FxCmdWrite;
                    }
                    fXCmd.WriteParams = paras;

                }
                fXCmd.CommandType = commandType;
                // The range is inclusive. For example, address 100 with length 4 covers 100 to
                // 103.
                fXCmd.RegRange = new RegRange(addr, addr + len - 1);
                fXCmd.FxType = ((FXConfig)PlcProtocolConfig).FXType;
                fXCmd.CommunicationModel = ((FXConfig)PlcProtocolConfig).CommunicationModel;
                // Bit areas are widened to whole words by ExTool.AddrAlgin, starting from the
                // first address. Word areas use the package length as it is.
                fXCmd.DataLength = area.ParentRegArea.RegDataType == RegDataType.Boolean ? ExTool.AddrAlgin(len, GetRegAddr(ioPackage.IoAddresses[0]), AddressWidth.Word) : len;
                fXCmd.Address = addr;
                ResponseInfo responseInfo = null;
                if (fXCmd.FxCommand == FXCommands.FxCmdRead)
                {
                    // A read reply has no fixed length. It ends at ETX 0x03, and the length
                    // callback adds 2 more bytes, matching the two checksum characters that
                    // Encoding also places after ETX.
                    responseInfo = new ResponseInfo
                    {
                        ResponseType = ResponseType.FlagAndUnknownLength,
                        EndFlags = new byte[] { 0x03 },
                        ComputeLengthFromData = (byte[] data) => 0x02
                    };
                }
                else
                {
                    // Force and write replies end at the ACK byte 0x06.
                    responseInfo = new ResponseInfo
                    {
                        ResponseType = ResponseType.EndFlag,
                        EndFlags = new byte[] { 0x06 }
                    };
                }


                // Encoding may throw, for an unsupported CPU or an unaligned address. The catch
                // below then turns that into the empty fallback command.
                return new CommandInfo(fXCmd.Encoding().ToArray(), commandType)
                {
                    ResponseInfos = new ResponseInfo[] { responseInfo },
                    // The word write that follows the read of a word bit; HandleResponse fills it in.
                    NextCommandInfo = commandType == CommandType.Write && fXCmd.FxCommand == FXCommands.FxCmdRead ? new CommandInfo(new byte[] { }, commandType) { ResponseInfos = new ResponseInfo[] { new ResponseInfo { ResponseType = ResponseType.EndFlag, EndFlags = new byte[] { 0x06 } } } } : null
                };
            }
            catch (Exception ex)
            {
                ZALVIRIO.SCADA.Common.Log.Logger.Error(ex.Message);
            }
            return new CommandInfo(new byte[] { }, commandType) { ResponseInfos = new ResponseInfo[] { } };
        }
        /// <summary>
        /// Wraps the reply in an FXMessage. When the reply has no error, a polled read is parsed
        /// into the package's tags. When it has an error, the FXMessage error text becomes the
        /// failure message.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            FXMessage fXResponse = new FXMessage(this, GetRegArea(deviceCommand.IoPackage.Register))
            {
                MessageBody = data.ToList()
            };
            if (fXResponse.ErrorMsg == null)
            {
                // Only the first step of a word-bit write has a NextCommandInfo. Its content is
                // built here, with DataLength 1, because the current word value exists only after
                // this read.
                if (deviceCommand.CommandType == CommandType.Write && deviceCommand.CommandInfo.NextCommandInfo != null)
                {
                    // The word of a word bit was read: the next command writes it back with only
                    // that bit changed.
                    deviceCommand.CommandInfo.NextCommandInfo.Content = new FXCmd
                    {
                        CommandType = CommandType.Write,
                        FxCommand = FXCommands.FxCmdWrite,
                        FxType = ((FXConfig)PlcProtocolConfig).FXType,
                        CommunicationModel = ((FXConfig)PlcProtocolConfig).CommunicationModel,
                        RegArea = fXResponse.RegArea,
                        DataLength = 1,
                        Address = GetPackageStartAddr(deviceCommand.IoPackage),
                        WriteParams = new List<int> { GetWordWithWriteBit(deviceCommand.IoPackage, fXResponse.Data[0]) }
                    }.Encoding().ToArray();
                }

                // Poll results come from ParsePackage. Writes succeed whenever the reply has no
                // error.
                if (deviceCommand.CommandType == CommandType.WriteRead)
                    return new InvokeResult() { IsSuccess = ParsePackage(deviceCommand.IoPackage, fXResponse) };
            }
            return new InvokeResult() { IsSuccess = fXResponse.ErrorMsg == null, Message = fXResponse.ErrorMsg };
        }
        /// <summary>
        /// Decides whether a write address can join an existing write package. It must use the same
        /// register, be a non-Boolean area, stay within 60% of OnceReadCnt, and touch one end of
        /// the package. Anything else, or an exception, returns false.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }
                RegArea area = GetRegArea(ioPackage.Register);
                if (area != null)
                {
                    //写地址一定只有一个
                    if (area.RegDataType == RegDataType.Boolean)
                    {
                        return false;
                    }
                    // With OnceReadCnt 32 the limit is 19.2, so at most 19 combined registers
                    // merge.
                    if (GetCombineLength(ioPackage, ioAddress) <= area.OnceReadCnt * 0.6)
                    {
                        // The end addresses are exclusive. An address at 96 with length 4 ends at
                        // 100, so it joins a package starting at 100 at the front. An address at
                        // 104 joins a package ending at 104 at the back.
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
                ZALVIRIO.SCADA.Common.Log.Logger.Error(ex.Message);
            }

            return false;
        }
        /// <summary>
        /// Returns one past the last register of the package: the highest address plus its Length.
        /// First throws on an empty package, and int.Parse throws if RegNo is not decimal.
        /// </summary>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            IOAddress iOAddress = ioPackage.IoAddresses.OrderByDescending(t=>GetRegAddr(t)).First();
            return int.Parse(iOAddress.RegNo) + iOAddress.Length;
        }
        /// <summary>
        /// One past the last register covered by a single address. For example, RegNo "100" with
        /// Length 4 gives 104.
        /// </summary>
        protected int GetRegEndAddr(IOAddress address)
        {

            return int.Parse(address.RegNo) + address.Length;
        }
    }
}
