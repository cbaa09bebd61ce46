/*
 * Drives a PLC over SLMP: it turns tag packages into SLMP read or write frames, decodes the PLC's
 * replies and defines the device areas the PLC exposes. Init must run before any command is built,
 * because it fills RegAreas, which GetRegArea uses to resolve each package's register. Init also
 * copies the binary or ASCII code type from SLMPConfig, and every method here reads that config.
 * BuildCmdInfo encodes a package as one command; for a write to a bit inside a word register it
 * encodes a read and chains an empty follow-up write. HandleResponse decodes the reply, fills that
 * follow-up with the updated word, and parses read data into the package, while
 * CanAddToWriteIoPackage decides which addresses may share one write package.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SLMP;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SLMP
{
    /// <summary>
    /// Word-bit writes span two calls: BuildCmdInfo creates the follow-up command empty, and
    /// HandleResponse gives it its frame once the word has been read.
    /// </summary>
    public class SLMPDevice : PlcDevice
    {
        /// <summary>
        /// Combines the full type name and the assembly's module file name. The setter discards
        /// what it is given, so the value is always computed from the type, even after
        /// deserialization.
        /// </summary>
        public override string ClassType { get => typeof(SLMPDevice).FullName + "," + typeof(SLMPDevice).Assembly.ManifestModule.Name; set { } }
        /// <summary>
        /// Kept out of JSON under its own name; the same object is exposed through ProtocolConfig.
        /// </summary>
        [JsonIgnore]
        internal SLMPConfig SLMPConfig { get; private set; }

        /// <summary>
        /// The setter casts with "as", so a config of another type leaves SLMPConfig null. Init,
        /// BuildCmdInfo and HandleResponse all dereference it.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => this.SLMPConfig; set => this.SLMPConfig = value as SLMPConfig; }

        /// <summary>
        /// Reads cover one contiguous span from the package's first to last register; writes start
        /// at the package start and carry one value per write parameter. The response rule is the
        /// same for both: a fixed-size header followed by a body whose length comes from the
        /// header.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            var cmd = new SLMPCmd { CodeType = this.SLMPConfig.CodeType };
            var regArea = this.GetRegArea(ioPackage.Register);
            if (commandType == CommandType.Read)
            {
                // Example: D100 (length 1) and D101 (length 2) give start 100 and end 101 + 2 =
                // 103, so len is 3 and the range is 100..102.
                int startAddress = GetPackageAddr(ioPackage);
                int len = GetPackageEndAddr(ioPackage) - startAddress;
                cmd.RegRange = new RegRange(startAddress, startAddress + len - 1);
                cmd.Address = startAddress;
                cmd.DataLength = len;
            }
            else if (commandType == CommandType.Write)
            {
                Logger.Info($"{this.FullName} 写入{string.Join(",", ioPackage.IoAddresses.Select(t => t.Register + t.RegNo))}");
                // The range holds only the start address; the number of registers written comes
                // from the WriteParams count.
                cmd.Address = this.GetPackageStartAddr(ioPackage);
                cmd.RegRange = new RegRange(cmd.Address, cmd.Address);
                cmd.WriteParams = GetWritePara(ioPackage);
                cmd.DataLength = cmd.WriteParams.Count;
            }

            cmd.RegArea = regArea;
            cmd.CommandType = commandType;
            // A bit of a word register (D_Bit) is written by reading its word first;
            // HandleResponse then writes the word back with only that bit changed.
            bool wordBit = commandType == CommandType.Write && regArea.RegDataType == RegDataType.Bit && regArea.ParentRegArea.RegDataType != RegDataType.Bit;
            // Only the encoded frame switches to Read. The CommandInfo built below keeps the
            // caller's Write type, and that is what HandleResponse tests to recognise the word
            // read. The && short-circuits, so ParentRegArea is only read for Bit-typed areas.
            if (wordBit)
                cmd.CommandType = CommandType.Read;
            // Header length is 9 bytes in binary and 18 characters in ASCII. The body length is
            // read from the field ending that header: in binary, bytes 7 (low) and 8 (high), e.g.
            // 0x0C, 0x00 gives 12; in ASCII, characters 14..17 parsed as hex, e.g. "000C" gives
            // 12.
            var commandInfo = new CommandInfo(cmd.Encoding().ToArray(), commandType, new ResponseInfo()
            {
                ResponseType = ResponseType.LengthAndUnknownLength,
                ComputeLengthFromData = (data) => this.SLMPConfig.CodeType != CodeType.Binary ? Convert.ToInt32(Encoding.ASCII.GetString(data.Skip(14).Take(4).ToArray()), 16) : (data[8] << 8) + data[7],
                Length = this.SLMPConfig.CodeType == CodeType.Binary ? 9 : 18
            });
            // The word write that follows the read of a word bit; HandleResponse fills it in.
            if (wordBit)
                commandInfo.NextCommandInfo = new CommandInfo(new byte[0], commandType, commandInfo.ResponseInfos);
            return commandInfo;
        }

        /// <summary>
        /// Chooses the binary or ASCII message parser from the configured code type, matching how
        /// BuildCmdInfo encoded the request. Both parsers get the package's register area.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            PlcResponseCommand slmpMessage = null;
            if (this.SLMPConfig.CodeType == CodeType.Binary)
            {
                slmpMessage = new SLMPBinMessage(this, this.GetRegArea(deviceCommand.IoPackage.Register)) { MessageBody = data.ToList() };
            }
            else
            {
                slmpMessage = new SLMPASCIIMessage(this, this.GetRegArea(deviceCommand.IoPackage.Register)) { MessageBody = data.ToList() };
            }
            // Only the first command of a word-bit write has Write type together with a
            // NextCommandInfo. Its reply holds the current word, and this branch turns that word
            // into the content of the follow-up write. If the read failed, the follow-up stays
            // empty.
            if (slmpMessage.ErrorMsg == null && deviceCommand.CommandType == CommandType.Write && deviceCommand.CommandInfo.NextCommandInfo != null)
            {
                // The word of a word bit was read: the next command writes it back with only that
                // bit changed.
                var address = this.GetPackageStartAddr(deviceCommand.IoPackage);
                // Writes one word at the package start address. GetWordWithWriteBit merges the bit
                // value from the package into the word just read (Data[0]), so the word's other
                // bits are written back unchanged.
                deviceCommand.CommandInfo.NextCommandInfo.Content = new SLMPCmd
                {
                    CodeType = this.SLMPConfig.CodeType,
                    RegArea = slmpMessage.RegArea,
                    CommandType = CommandType.Write,
                    Address = address,
                    RegRange = new RegRange(address, address),
                    DataLength = 1,
                    WriteParams = new List<int> { GetWordWithWriteBit(deviceCommand.IoPackage, slmpMessage.Data[0]) }
                }.Encoding().ToArray();
            }
            // Success for a read also depends on ParsePackage being able to place the data into
            // the package's addresses.
            if (slmpMessage.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
            {
                return new InvokeResult { IsSuccess = this.ParsePackage(deviceCommand.IoPackage, slmpMessage) };
            }
            // Writes, and the read step of a word-bit write, succeed whenever the reply carries no
            // error message.
            return new InvokeResult { IsSuccess = slmpMessage.ErrorMsg == null, Message = slmpMessage.ErrorMsg };
        }

        /// <summary>
        /// base.Init runs first, so anything it assigns to RegAreas is replaced by the list below.
        /// </summary>
        public override void Init()
        {
            base.Init();
            this.CodeType = this.SLMPConfig.CodeType;
            // X and Y take their address base from the configured XYAddressType; B and W are
            // hex-addressed, DX and DY octal, ZR decimal. Areas without an OnceReadCnt keep the
            // RegArea default. Word areas also set the byte order used to decode binary and ASCII
            // values.
            this.RegAreas = new List<RegArea>
            {
                /*SM*/new RegArea { AreaName = "SM", AreaDescription = "特殊继电器", AddressWidth=AddressWidth.四位, OnceReadCnt=1920, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,8263)} },
                /*SD*/new RegArea { AreaName = "SD", AreaDescription = "特殊继电器", AddressWidth=AddressWidth.四位, OnceReadCnt=1920, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,8191)} },
                
                /*X*/new RegArea { AreaName = "X", AreaDescription = "输入继电器", AddressWidth=AddressWidth.四位, OnceReadCnt=1920, RegDataType=RegDataType.BOOL,AddressType = (AddressType)this.SLMPConfig.XYAddressType, RegRanges=new List<RegRange>{ new RegRange(0,8191)} },
                
                /*Y*/new RegArea { AreaName = "Y", AreaDescription = "输出继电器 ", AddressWidth=AddressWidth.四位, OnceReadCnt=1920, RegDataType=RegDataType.BOOL, AddressType = (AddressType)this.SLMPConfig.XYAddressType, RegRanges=new List<RegRange>{ new RegRange(0,8191)} },
                
                /*M*/new RegArea { AreaName = "M", AreaDescription = "内部继电器", AddressWidth=AddressWidth.四位, OnceReadCnt=1920, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,8191)} },
                
                /*L*/new RegArea { AreaName = "L", AreaDescription = "锁存继电器", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,RegRanges=new List<RegRange>{ new RegRange(0,8191)} },
                
                /*F*/new RegArea { AreaName = "F", AreaDescription = "报警器", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,RegRanges=new List<RegRange>{ new RegRange(0,8263) } },
                
                /*V*/new RegArea { AreaName = "V", AreaDescription = "边沿继电器", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,RegRanges=new List<RegRange>{ new RegRange(0,8263)} },
                
                /*B*/new RegArea { AreaName = "B", AreaDescription = "链接继电器 ", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,8263)},AddressType=AddressType.NumberBase16 },
                
                /*D*/new RegArea { AreaName = "D", ASCIIFourByteSeq=FourByteSeq.ABCD, AreaDescription = "数据寄存器 ", AddressWidth=AddressWidth.十六位, TowByteSeq=TowByteSeq.DEC_LH, ASCIITowByteSeq=TowByteSeq.AB,OnceReadCnt=240,RegDataType=RegDataType.INT16, RegRanges=new List<RegRange>{ new RegRange(0,74375)}},
                
                /*W*/new RegArea { AreaName = "W", ASCIIFourByteSeq=FourByteSeq.ABCD, AreaDescription = "链接寄存器 ", AddressWidth=AddressWidth.十六位, TowByteSeq=TowByteSeq.DEC_LH, ASCIITowByteSeq=TowByteSeq.AB,OnceReadCnt=240,RegDataType=RegDataType.INT16,AddressType=AddressType.NumberBase16,RegRanges=new List<RegRange>{ new RegRange(0,74375)}},
                
                
                /*TS*/new RegArea { AreaName = "TS", AreaDescription = "定时器触点",  AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,RegRanges=new List<RegRange>{ new RegRange(0,8263)} },
                
                /*TC*/new RegArea { AreaName = "TC", AreaDescription = "定时器线圈", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,RegRanges=new List<RegRange>{ new RegRange(0,8263)} },
                
                /*TN*/new RegArea { AreaName = "TN", AreaDescription = "定时器当前值", ASCIIFourByteSeq=FourByteSeq.ABCD, AddressWidth=AddressWidth.十六位,RegDataType=RegDataType.INT16,TowByteSeq = TowByteSeq.DEC_LH, RegRanges=new List<RegRange>{ new RegRange(0,8263) }},
                
                /*SS*/new RegArea { AreaName = "SS", AreaDescription = "累计定时器触点", AddressWidth=AddressWidth.四位,ASCIIFourByteSeq=FourByteSeq.ABCD, RegDataType=RegDataType.INT16,ASCIITowByteSeq=TowByteSeq.AB, RegRanges=new List<RegRange>{ new RegRange(0,8263)} },
                
                /*SC*/new RegArea { AreaName = "SC", AreaDescription = "累计定时器线圈", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,8263)} },
                
                /*SN*/new RegArea { AreaName = "SN", AreaDescription = "累计定时器当前值", ASCIIFourByteSeq=FourByteSeq.ABCD, AddressWidth=AddressWidth.十六位, OnceReadCnt=480, RegDataType=RegDataType.INT16, TowByteSeq = TowByteSeq.DEC_LH,ASCIITowByteSeq=TowByteSeq.AB, RegRanges=new List<RegRange>{ new RegRange(0,8263)} },
                
                /*CS*/new RegArea { AreaName = "CS", AreaDescription = "计数器点", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,4131)} },
                
                /*CC*/new RegArea { AreaName = "CC", AreaDescription = "计数器线圈", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,4131)} },
                
                /*CN*/new RegArea { AreaName = "CN", AreaDescription = "定时器当前值",ASCIIFourByteSeq=FourByteSeq.ABCD ,  AddressWidth=AddressWidth.十六位, RegDataType=RegDataType.INT16, TowByteSeq = TowByteSeq.DEC_LH,ASCIITowByteSeq=TowByteSeq.AB, RegRanges=new List<RegRange>{ new RegRange(0,4131)} },
                
                /*SB*/new RegArea { AreaName = "SB", AreaDescription = "链接特殊继电器", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
                
                /*SW*/new RegArea { AreaName = "SW", AreaDescription = "链接特殊寄存器", ASCIIFourByteSeq=FourByteSeq.ABCD, AddressWidth=AddressWidth.十六位, RegDataType=RegDataType.INT16, TowByteSeq = TowByteSeq.DEC_LH,ASCIITowByteSeq=TowByteSeq.AB, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
                
                /*S*/new RegArea { AreaName = "S", AreaDescription = "步进继电器", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,OnceReadCnt=1920, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
                
                /*DX*/new RegArea { AreaName = "DX", AreaDescription = "直接输入",  AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,OnceReadCnt=1920,AddressType=AddressType.NumberBase8, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
                
                /*DY*/new RegArea { AreaName = "DY", AreaDescription = "直接输出", AddressWidth=AddressWidth.四位, RegDataType=RegDataType.BOOL,OnceReadCnt=1920,AddressType=AddressType.NumberBase8, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
                
                /*Z*/new RegArea { AreaName = "Z", AreaDescription = "变址寄存器", ASCIIFourByteSeq=FourByteSeq.ABCD, AddressWidth=AddressWidth.十六位, OnceReadCnt=240, RegDataType=RegDataType.INT16, TowByteSeq = TowByteSeq.DEC_LH,ASCIITowByteSeq=TowByteSeq.AB, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
                
                /*R*/new RegArea { AreaName = "R", AreaDescription = "文件寄存器", ASCIIFourByteSeq=FourByteSeq.ABCD, AddressWidth=AddressWidth.十六位, OnceReadCnt=240, RegDataType=RegDataType.INT16, TowByteSeq = TowByteSeq.DEC_LH,ASCIITowByteSeq=TowByteSeq.AB, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
                
                /*ZR*/new RegArea { AreaName = "ZR", AreaDescription = "文件寄存器(链接号访问)",  ASCIIFourByteSeq=FourByteSeq.ABCD,AddressWidth=AddressWidth.十六位, OnceReadCnt=240,AddressType=AddressType.NumberBase10, RegDataType=RegDataType.INT16,TowByteSeq = TowByteSeq.DEC_LH,ASCIITowByteSeq=TowByteSeq.AB, RegRanges=new List<RegRange>{ new RegRange(0,2047)} },
            };

            // The bit areas are appended after the list above because each one looks up its parent
            // word area by name with First. First throws if the name is missing, so a parent must
            // be defined before its bit area. Each bit area allows 512 points per request over the
            // range 0..7999.
            this.RegAreas.Add(new RegArea { AreaName = "D_Bit", AreaDescription = "数据寄存器取位(D_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "D"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "W_Bit", AreaDescription = "链接寄存器取位(W_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "W"), RegDataType = RegDataType.BOOL, AddressType = AddressType.NumberBase16, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "TN_Bit", AreaDescription = "定时器当前值取位(TN_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "TN"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "SN_Bit", AreaDescription = "累计定时器当前值取位(SN_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "SN"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "CN_Bit", AreaDescription = "定时器当前值取位(CN_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "CN"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "SW_Bit", AreaDescription = "累计定时器当前值取位(SWBit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "SW"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "SW_Bit", AreaDescription = "链接特殊寄存器取位(SWBit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "SW"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "Z_Bit", AreaDescription = "链接特殊寄存器取位(Z_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "Z"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "R_Bit", AreaDescription = "文件寄存器取位(R_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "R"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });

            this.RegAreas.Add(new RegArea { AreaName = "ZR_Bit", AreaDescription = "文件寄存器取位(ZR_Bit)", FourByteSeq = FourByteSeq.DCBA, ASCIITowByteSeq = TowByteSeq.DEC_LH, ASCIIFourByteSeq = FourByteSeq.DCBA, AddressWidth = AddressWidth.Bit, OnceReadCnt = 512, ParentRegArea = this.RegAreas.First(t => t.AreaName == "ZR"), RegDataType = RegDataType.BOOL, RegRanges = new List<RegRange> { new RegRange(0, 7999) } });
        }

        /// <summary>
        /// An address may join a write package only if it uses the same register, keeps the
        /// combined length within 60% of the area's OnceReadCnt, and directly touches the package's
        /// current span.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                // A package addresses a single register area, so mixing areas is refused before
                // any lookup.
                if (ioPackage.Register != ioAddress.Register)
                    return false;
                var regArea = this.GetRegArea(ioPackage.Register);
                // Example: D has OnceReadCnt 240, so the combined length may be at most 144. An
                // unknown area (null) falls through to false.
                if (regArea != null && this.GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6)
                {
                    // The package end is exclusive. For a package covering 100..102 (end 103),
                    // D103 appends because it starts at the end, D98 of length 2 prepends because
                    // 98 + 2 = 100, and D105 is refused because it leaves a gap.
                    if (this.GetRegAddr(ioAddress) + ioAddress.Length == this.GetPackageStartAddr(ioPackage) || this.GetPackageEndAddr(ioPackage) == this.GetRegAddr(ioAddress))
                        return true;
                    else
                        return false;
                }
            }
            catch (Exception ex)
            {
                // A failing address lookup is logged and the address is simply not merged.
                Logger.Error(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Returns an exclusive end: one past the last register of the address that starts highest.
        /// Example: the highest start is 101 with length 2, so the end is 103. It throws on an
        /// empty package because First needs an element.
        /// </summary>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            var last = ioPackage.IoAddresses.OrderByDescending(t => this.GetRegAddr(t)).First();
            return this.GetRegAddr(last) + last.Length;
        }

        /// <summary>
        /// Exclusive end of one address, e.g. start 50 with length 4 gives 54.
        /// </summary>
        protected int GetRegEndAddr(IOAddress address)
        {
            return this.GetRegAddr(address) + address.Length;
        }
    }
}
