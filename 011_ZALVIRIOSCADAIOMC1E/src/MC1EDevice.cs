/*
 * Turns a PLC's register areas into SCADA tag values over 1E-frame requests, and writes tag values
 * back. Init fills RegAreas with the device areas and their address ranges, and the ProtocolConfig
 * must already hold an MC1EConfig, because Init reads its CodeType. BuildCmdInfo encodes an
 * MC1ECmd for each IOPackage and gives the expected reply length. HandleResponse wraps the reply
 * in an MC1EMessage and sends reads to ParsePackage, which converts the decoded data and pushes it
 * through UpdateIOTagValue. Writing one bit of a word register takes two commands chained through
 * NextCommandInfo: the word is read first, then written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using Newtonsoft.Json;
namespace ZALVIRIO.SCADA.IO.MC1E
{
    public class MC1EDevice : PlcDevice
    {
        /// <summary>
        /// The getter builds "FullName,ModuleFileName" from the type itself, and the empty setter
        /// throws away any assigned value, so the string always names this class.
        /// </summary>
        public override string ClassType
        {
            get
            {
                return typeof(MC1EDevice).FullName + "," + typeof(MC1EDevice).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }


        /// <summary>
        /// Kept out of JSON. ProtocolConfig exposes the same object under the base-class name.
        /// </summary>
        [JsonIgnore]
        internal MC1EConfig MC1EConfig { get; private set; }
        /// <summary>
        /// The setter casts with 'as', so a config of any other type leaves MC1EConfig null. Init
        /// and StringSwap would then fail on their first access to it.
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get { return this.MC1EConfig; }
            set { this.MC1EConfig = value as MC1EConfig; }
        }
        /// <summary>
        /// Builds the area table that GetRegArea and the packaging logic look areas up in. Areas
        /// that name a ParentRegArea must be added after that parent.
        /// </summary>
        public override void Init()
        {
            // base.Init runs before the areas are added, and CodeType is copied here so that
            // requests and reply decoding see the configured encoding.
            base.Init();
            base.CodeType = MC1EConfig.CodeType;

            // X and Y are bit areas whose addresses are hexadecimal (AddressType.Hex), covering
            // 0-255. A single read may span 512 bits.
            RegAreas.Add(new RegArea()
            {
                AreaName = "X",
                AreaDescription = "输入继电器(X)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.Hex,
                OnceReadCnt = 512,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 255) }
            });



            RegAreas.Add(new RegArea()
            {
                AreaName = "Y",
                AreaDescription = "输出继电器(Y)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                AddressType = AddressType.Hex,
                OnceReadCnt = 512,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 255) }
            });




            // M, S, T and C are bit areas with decimal addressing. Only their upper bounds differ:
            // 3071, 999, 255 and 255.
            RegAreas.Add(new RegArea()
            {
                AreaName = "M",
                AreaDescription = "内部继电器(M)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 512,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 3071) }
            });


            RegAreas.Add(new RegArea()
            {
                AreaName = "S",
                AreaDescription = "状态继电器(S)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 512,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 999) }
            });


            RegAreas.Add(new RegArea()
            {
                AreaName = "T",
                AreaDescription = "定时器(T)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 512,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 255) }
            });




            RegAreas.Add(new RegArea()
            {
                AreaName = "C",
                AreaDescription = "计数器(C)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                OnceReadCnt = 512,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 255) }
            });


            // D is a word area with 32 words per read. Its byte orders differ between binary (BA
            // for two bytes) and ASCII (AB) encoding.
            RegAreas.Add(new RegArea()
            {
                AreaName = "D",
                AreaDescription = "数据寄存器(D)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                FourByteSeq = FourByteSeq.DEAB,
                TowByteSeq = TowByteSeq.BA,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.DEAB,
                OnceReadCnt = 32,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 7999) }
            });



            // D_Bit addresses single bits inside D words. First() throws InvalidOperationException
            // if D has not been added yet, which is why the order of these Add calls matters.
            RegAreas.Add(new RegArea()
            {
                AreaName = "D_Bit",
                AreaDescription = "数据寄存器(D_Bit)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                FourByteSeq = FourByteSeq.DEAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.DEAB,
                OnceReadCnt = 32,
                ParentRegArea = this.RegAreas.First(t => t.AreaName.Equals("D")),
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 7999) }
            });


            // R is a word area like D but with a range up to 32767.
            RegAreas.Add(new RegArea()
            {
                AreaName = "R",
                AreaDescription = "数据寄存器(R)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                FourByteSeq = FourByteSeq.DEAB,
                TowByteSeq = TowByteSeq.BA,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.DEAB,
                OnceReadCnt = 32,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 32767) }
            });



            // R_Bit has R as its parent but a range of only 0-7999, not R's 0-32767.
            RegAreas.Add(new RegArea()
            {
                AreaName = "R_Bit",
                AreaDescription = "数据寄存器(R_Bit)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                FourByteSeq = FourByteSeq.DEAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.DEAB,
                OnceReadCnt = 32,
                ParentRegArea = this.RegAreas.First(t => t.AreaName.Equals("R")),
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 7999) }
            });

            // TC is a word area for timer values over 0-255. Unlike D and R, it sets no two-byte
            // order for binary mode.
            RegAreas.Add(new RegArea()
            {
                AreaName = "TC",
                AreaDescription = "定时器当前值(TC)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                FourByteSeq = FourByteSeq.DEAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.DEAB,
                OnceReadCnt = 32,
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 255) }
            });



            // TC_Bit has TC as its parent, a range up to 7999 and 512 per read, while TC itself
            // has 32 per read and a range of 0-255.
            RegAreas.Add(new RegArea()
            {
                AreaName = "TC_Bit",
                AreaDescription = "定时器当前值(TC_Bit)",
                AddressWidth = AddressWidth.Bit,
                RegDataType = RegDataType.Bit,
                FourByteSeq = FourByteSeq.DEAB,
                ASCIITowByteSeq = TowByteSeq.AB,
                ASCIIFourByteSeq = FourByteSeq.DEAB,
                OnceReadCnt = 512,
                ParentRegArea = RegAreas.First(t => t.AreaName.Equals("TC")),
                RegRanges = new System.Collections.Generic.List<RegRange>() { new RegRange(0, 7999) }
            });

        }
        /// <summary>
        /// Converts one decoded reply into IOTagValueInfo entries for every address in the package.
        /// It returns false when no value was produced, for example when every address had an
        /// unsupported width or type.
        /// </summary>
        protected override bool ParsePackage(IOPackage packet, PlcResponseCommand msg)
        {
            List<IOTagValueInfo> tagValues = new System.Collections.Generic.List<IOTagValueInfo>();

            // Offsets into msg.Data are measured from this package start address.
            int addrStart = this.GetPackageAddr(packet);

            var tagArea = msg.RegArea;
            // There are three cases: a bit inside a word register (shift and mask), a bit in a bit
            // area (one element per bit), and word data (read by total width and DataType).
            if (tagArea.RegDataType == RegDataType.Bit)
            {
                //bit
                if (tagArea.ParentRegArea.RegDataType != RegDataType.Bit)
                {
                    //字地址
                    foreach (var item in packet.IoAddresses)
                    {
                        // For example, D10.3 in a package starting at 10 gives dataPos 0.
                        var dataPos = this.GetRegAddr(item) - addrStart;
                        // The shift binds tighter than the mask, so this is (word >> BitNo) & 1.
                        // With Data[0] = 12 and BitNo 3, the value is (12 >> 3) & 1 = 1.
                        var val = msg.Data[dataPos] >> int.Parse(item.BitNo) & 0x01;
                        tagValues.Add(new IOTagValueInfo(item.TagId, val));
                    }
                }
                else
                {
                    //位地址
                    try
                    {
                        //当地址是位地址时，返回的值应当是所在那16个位的集合，因此找出起始地址前的偏移量
                        int offset = this.GetPackageAddr(packet) % 16;
                        // Each element of msg.Data is one bit, and the data begins at the 16-bit
                        // boundary before the package start. For example, a package starting at 20
                        // gives offset 4, so address 22 lands at dataPos 2 + 4 = 6.
                        foreach (var item in packet.IoAddresses)
                        {
                            var dataPos = this.GetRegAddr(item) - addrStart + offset;
                            // The raw bit value is converted to the tag's user type by the address
                            // itself.
                            var val = msg.Data[dataPos];
                            tagValues.Add(new IOTagValueInfo(item.TagId, item.ConvertToUserTypeValue(val)));
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }

            }
            else
            {
                //字地址

                //制作div：用于计算在读取的数据阵列中相对的偏移量
                int div = (int)tagArea.RegDataType / 8;


                //制作字节数组，避免重复制作
                List<byte> wordsBytesList = new List<byte>();
                // Each Data element adds its first div bytes from BitConverter (its low-order
                // bytes on a little-endian machine). The 8-bit case below indexes this byte array
                // with the register offset dataPos.
                foreach (var item in msg.Data)
                {
                    wordsBytesList.AddRange(BitConverter.GetBytes(item).Take(div));
                }
                byte[] wordsBytes = wordsBytesList.ToArray();


                // Every case either adds a value or logs and skips, and then continues to the next
                // address. A tag that is skipped keeps its previous value.
                foreach (var ioAddress in packet.IoAddresses)
                {
                    // This is a register offset, not a byte offset. It indexes Data, Short, Int32
                    // and Int64 as those arrays are laid out by the decoded message.
                    var dataPos = this.GetRegAddr(ioAddress) - addrStart;


                    // A string covers Length consecutive registers, taking div bytes from each.
                    // The bytes are then swapped according to MC1EConfig.StringSwap before they
                    // are decoded.
                    if (ioAddress.DataType == DataType.String)
                    {
                        string str = string.Empty;
                        List<byte> buffer = new List<byte>();
                        // If dataPos + Length runs past the end of msg.Data, this loop throws
                        // IndexOutOfRangeException.
                        for (int i = 0; i < ioAddress.Length; i++)
                        {
                            buffer.AddRange(BitConverter.GetBytes(msg.Data[dataPos + i]).Take(div));
                        }
                        // The swapped bytes are decoded, and the same swapped bytes are also
                        // stored as OriginalBytes. The lookup expects a StringIOTag bound to
                        // exactly this IOAddress.
                        buffer = StringSwap(buffer);
                        str = GetEncoding(this.PlcProtocolConfig.StringFormat).GetString(buffer.ToArray());

                        (this.IoTags.Values.Where(t => t.Address == ioAddress).FirstOrDefault() as StringIOTag).OriginalBytes = buffer.ToArray();
                        // The string path ends here, so the width checks below apply only to
                        // non-string tags.
                        tagValues.Add(new IOTagValueInfo(ioAddress.TagId, str));
                        continue;
                    }


                    // The product of Length and the area's AddressWidth value is matched against
                    // 8, 16, 32 and 64 to choose a conversion. Any other product skips the tag
                    // silently.
                    if (ioAddress.Length * (int)tagArea.AddressWidth == 8)
                    {
                        if (ioAddress.DataType == DataType.HEX)
                        {
                            // The low byte is printed as two hex digits, and that text is parsed
                            // as a decimal sbyte. So 0x12 becomes 12, while a byte such as 0x1A
                            // makes sbyte.Parse throw.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId, sbyte.Parse((BitConverter.GetBytes(msg.Short[dataPos]))[0].ToString("X2"))));
                            continue;
                        }
                        else if (ioAddress.DataType == DataType.Byte ||
                            ioAddress.DataType == DataType.Word ||
                            ioAddress.DataType == DataType.Binary ||
                            ioAddress.DataType == DataType.BCD ||
                            ioAddress.DataType == DataType.GB2312 ||
                            ioAddress.DataType == DataType.Float ||
                            ioAddress.DataType == DataType.Double ||
                            ioAddress.DataType == DataType.Bool ||
                            ioAddress.DataType == DataType.SByte ||
                            ioAddress.DataType == DataType.SWord)
                        {
                            // This reads wordsBytes at the register offset and reports a single
                            // unsigned byte.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId, wordsBytes[dataPos]));
                            continue;
                        }
                        else
                        {
                            // Unsupported 8-bit types are only logged, and no value is produced.
                            Logger.Error($"{ioAddress.Register} {ioAddress.RegNo} {ioAddress.DataType} 8位数据不支持{ioAddress.DataType}类型 ");
                            continue;
                        }
                    }
                    else if (ioAddress.Length * (int)tagArea.AddressWidth == 16)
                    {
                        // The same hex-as-decimal rule applies with four digits: 0x1234 gives
                        // 1234. A word containing A-F digits makes uint.Parse throw.
                        if (ioAddress.DataType == DataType.HEX)
                        {
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId, uint.Parse(msg.Data[dataPos].ToString("X4"))));
                            continue;
                        }
                        else if (ioAddress.DataType == DataType.Word ||
                            ioAddress.DataType == DataType.BCD ||
                            ioAddress.DataType == DataType.DWord)
                        {
                            // The signed Short is reinterpreted as unsigned, so -1 becomes 65535.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId, BitConverter.ToUInt16(BitConverter.GetBytes(msg.Short[dataPos]), 0)));
                            continue;
                        }
                        else if (ioAddress.DataType == DataType.Byte ||
                            ioAddress.DataType == DataType.Binary ||
                            ioAddress.DataType == DataType.GB2312 ||
                            ioAddress.DataType == DataType.Float ||
                            ioAddress.DataType == DataType.Double ||
                            ioAddress.DataType == DataType.Bool ||
                            ioAddress.DataType == DataType.SByte ||
                            ioAddress.DataType == DataType.SWord)
                        {
                            // These types keep the signed 16-bit value and leave any further
                            // conversion to the tag.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId, msg.Short[dataPos]));
                            continue;
                        }
                        else
                        {
                            // Unsupported 16-bit types are logged and produce no value.
                            Logger.Error($"{ioAddress.Register} {ioAddress.RegNo} {ioAddress.DataType} 16位数据不支持{ioAddress.DataType}类型 ");
                            continue;
                        }


                    }
                    else if (ioAddress.Length * (int)tagArea.AddressWidth == 32)
                    {
                        // This is the 32-bit path, where Data, Int32 and the per-type branches
                        // decide the result.
                        if (ioAddress.DataType == DataType.HEX)
                        {
                            // Eight hex digits are parsed as a decimal number, so 0x00001234 gives
                            // 1234.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId, uint.Parse(msg.Data[dataPos].ToString("X8"))));
                            continue;
                        }
                        else if (ioAddress.DataType == DataType.Word)
                        {
                            // For a 32-bit Word tag, the Data element is passed on without
                            // conversion.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId, msg.Data[dataPos]));
                            continue;
                        }
                        else
                        {
                            if (ioAddress.Length * (int)tagArea.AddressWidth == 32)
                            {
                                // This inner check repeats the outer condition. Float reinterprets
                                // the Int32 bits as an IEEE single.
                                if (ioAddress.DataType == DataType.Float)
                                {
                                    tagValues.Add(new IOTagValueInfo(ioAddress.TagId,
                                       BitConverter.ToSingle(BitConverter.GetBytes(msg.Int32[dataPos]), 0)));
                                }
                                else
                                if (ioAddress.DataType == DataType.Double)
                                {
                                    // Double reads the same 32-bit single and widens it. It does
                                    // not reinterpret 64 bits.
                                    tagValues.Add(new IOTagValueInfo(ioAddress.TagId,
                                       (double)BitConverter.ToSingle(BitConverter.GetBytes(msg.Int32[dataPos]), 0)));
                                }
                                else
                                {
                                    // All other 32-bit types get the signed Int32 value.
                                    tagValues.Add(new IOTagValueInfo(ioAddress.TagId,
                                            BitConverter.ToInt32(BitConverter.GetBytes(msg.Int32[dataPos]), 0)));
                                }

                            }
                        }
                        continue;
                    }
                    else if (ioAddress.Length * (int)tagArea.AddressWidth == 64)
                    {
                        // Double reinterprets the Int64 bits as an IEEE double.
                        if (ioAddress.DataType == DataType.Double)
                        {
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId,
                               BitConverter.ToDouble(BitConverter.GetBytes(msg.Int64[dataPos]), 0)));
                        }
                        else if (ioAddress.DataType == DataType.HEX)
                        {
                            // The X8 format is a minimum width, so larger values print more
                            // digits. The text is then parsed as a decimal ulong.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId,
                              ulong.Parse(msg.Int64[dataPos].ToString("X8"))));
                        }
                        else
                        {
                            // All other 64-bit types get the raw signed Int64.
                            tagValues.Add(new IOTagValueInfo(ioAddress.TagId,
                              msg.Int64[dataPos]));
                        }
                    }
                    else
                    {
                        // Widths other than 8, 16, 32 or 64 bits produce no value for this
                        // address.
                        continue;
                    }

                }
            }

            // Values are pushed in one batch, and only when at least one was produced.
            if (tagValues.Count > 0)
            {
                this.UpdateIOTagValue(tagValues.ToArray());
                return true;
            }
            return false;
        }


        /// <summary>
        /// With SWAP21, bytes are exchanged within each pair: A,B,C,D becomes B,A,D,C. Any other
        /// setting returns the same list instance unchanged.
        /// </summary>
        private List<byte> StringSwap(List<byte> dataBytes)
        {
            if (this.MC1EConfig.StringSwap == WordSwap.SWAP21)
            {
                byte[] ar = dataBytes.ToArray();
                // The index advances by two each pass. With an odd byte count, the last Reverse
                // would run past the end of the array and throw.
                for (int i = 0; i < dataBytes.Count; i++, i++)
                {
                    Array.Reverse(ar, i, 2);
                }
                return ar.ToList();
            }
            else
                return dataBytes;
        }
        /// <summary>
        /// Builds the request bytes and the expected reply length for a read or a write. A bit
        /// write into a word area becomes a read, followed by a chained write that HandleResponse
        /// fills in. Any exception is logged, and an empty command with no ResponseInfos is
        /// returned.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.ReadPackage)
        {
            try
            {
                var req = new MC1ECmd { CommandType = commandType, CodeType = CodeType };
                // The area chooses the bit or word layout, the reply length and the
                // read-then-write path.
                var regArea = GetRegArea(ioPackage.Register);
                var length = ioPackage.Length;
                // Reads start at the package address. The write branch replaces this with the
                // package start address.
                var address = this.GetPackageAddr(ioPackage);

                req.RegArea = regArea;

                if (commandType == CommandType.WritePackage)//如果是写入操作 
                {
                    address = this.GetPackageStartAddr(ioPackage);
                    // The write values are built from the package addresses before encoding, and
                    // the written addresses are logged.
                    var paras = GetWritePara(ioPackage);
                    Logger.Info($"{this.FullName} 写入{string.Join(",", ioPackage.IoAddresses.Select(t => t.Register + t.RegNo))}");
                    req.WriteParams = paras;
                }
                req.CommandType = commandType;
                // A bit of a word register (D_Bit) is written by reading its word first;
                // HandleResponse then writes the word back with only that bit changed.
                bool wordBit = commandType == CommandType.WritePackage && regArea.RegDataType == RegDataType.Bit && regArea.ParentRegArea.RegDataType != RegDataType.Bit;
                if (wordBit)
                    req.CommandType = CommandType.ReadPackage;
                // The range is inclusive. For example, address 100 with length 10 covers 100-109.
                req.RegRange = new RegRange(address, address + length - 1);
                // For areas whose parent is a bit area, the bit count is adjusted by
                // ExTool.AddrAlgin against the first address at word width. For all other areas,
                // the package length is used as is.
                req.DataLength = (regArea.ParentRegArea.RegDataType == RegDataType.Bit) ? ExTool.AddrAlgin(length, this.GetRegAddr(ioPackage.IoAddresses[0]), AddressWidth.Word) : length;
                req.Address = address;

                ResponseInfo responseInfo = null;
                // This tests req.CommandType, so a bit write into a word area expects a read-sized
                // reply.
                if (req.CommandType == CommandType.ReadPackage)
                {
                    //读一般寄存器，长度为寄存器个数
                    if (regArea.ParentRegArea.RegDataType == RegDataType.Bit)
                    {
                        // Bit data comes back packed in words. For example, DataLength 20 gives
                        // ceil(20/16) = 2 words, so 4 data bytes plus a 2-byte header make 6,
                        // multiplied by CodeType's numeric value.
                        responseInfo = new ResponseInfo()
                        {
                            ResponseType = ResponseType.Length,
                            Length = (int)CodeType * ((int)Math.Ceiling(req.DataLength / 16d) * 2 + 2),
                        };
                    }
                    else
                    {
                        // Word reads return 2 bytes per register plus the 2-byte header. For
                        // example, 32 registers give 66 before scaling by CodeType.
                        responseInfo = new ResponseInfo()
                        {
                            ResponseType = ResponseType.Length,
                            Length = (int)CodeType * (req.DataLength * 2 + 2),
                        };
                    }
                }
                else
                {
                    //应答固定长度
                    responseInfo = new ResponseInfo()
                    {
                        ResponseType = ResponseType.Length,
                        Length = (int)CodeType * 2,
                    };
                }
                // The CommandInfo keeps the caller's commandType even when a read was encoded.
                // HandleResponse relies on this to recognise the first step of a bit write.
                return new CommandInfo(req.Encoding().ToArray(), commandType)
                {
                    ResponseInfos = new ResponseInfo[] { responseInfo },
                    // The word write that follows the read of a word bit; HandleResponse fills it in.
                    NextCommandInfo = wordBit ? new CommandInfo(new byte[0], commandType) { ResponseInfos = new ResponseInfo[] { new ResponseInfo() { ResponseType = ResponseType.Length, Length = (int)CodeType * 2 } } } : null
                };
            }
            catch (Exception ex)
            {
                // After logging, control falls through to the empty command below.
                Logger.Error(ex.Message);
            }
            // This empty fallback is returned only after an exception.
            return new CommandInfo(new byte[0], commandType) { ResponseInfos = new ResponseInfo[0] };
        }

        /// <summary>
        /// Decodes a reply and returns the result. For reads, the result is parsed into tags. For
        /// writes, the result is success exactly when the reply carries no error message.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            // The message decodes against the package's area, so bit and word replies use the
            // layout of that area's parent.
            MC1EMessage mC1EMessage = new MC1EMessage(this, GetRegArea(deviceCommand.IoPackage.Register));
            mC1EMessage.MessageBody = data.ToList();
            // This condition matches the read reply of a bit write into a word area: the command
            // is still typed as a write, and its NextCommandInfo is set. Data[0] holds the current
            // word, which is changed in one bit and then written back.
            if (mC1EMessage.ErrorMsg == null && deviceCommand.CommandType == CommandType.WritePackage && deviceCommand.CommandInfo.NextCommandInfo != null)
            {
                // The word of a word bit was read: the next command writes it back with only that
                // bit changed.
                deviceCommand.CommandInfo.NextCommandInfo.Content = new MC1ECmd
                {
                    CommandType = CommandType.WritePackage,
                    CodeType = CodeType,
                    RegArea = mC1EMessage.RegArea,
                    DataLength = 1,
                    Address = GetPackageStartAddr(deviceCommand.IoPackage),
                    WriteParams = new List<int> { GetWordWithWriteBit(deviceCommand.IoPackage, mC1EMessage.Data[0]) }
                }.Encoding().ToArray();
            }
            // Only plain reads go to ParsePackage. The read step of a bit write takes the else
            // branch, so no tag values are updated from it.
            if (mC1EMessage.ErrorMsg == null && deviceCommand.CommandType == CommandType.ReadPackage)
            {
                return new InvokeResult()
                {
                    IsSuccess = this.ParsePackage(deviceCommand.IoPackage, mC1EMessage)
                };
            }
            else
            {
                // For writes and for failed reads, success depends only on whether the reply
                // carried an error code.
                return new InvokeResult()
                {
                    IsSuccess = mC1EMessage.ErrorMsg == null,
                    Message = mC1EMessage.ErrorMsg
                };
            }

        }


        /// <summary>
        /// 判断是否可以添加到写入包
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Packages may merge only when all of these hold: the same register, an area that is
            // not a bit area, a combined length within MaxWritePackageLength, and an address that
            // touches either end of the package.
            try
            {
                //如果寄存器不匹配则false
                if (ioPackage.Register != ioAddress.Register) { return false; }
                // An unknown area skips the checks and falls through to false.
                var regArea = this.GetRegArea(ioPackage.Register);
                // Because bit areas return false, each bit write stays in its own package, which
                // fits the one-bit word write in BuildCmdInfo.
                if (regArea != null)
                {
                    //如果是位地址，则false
                    if (regArea.RegDataType == RegDataType.Bit) { return false; }
                    //如果合并后长度大于最大写入长度，则false
                    if (this.GetCombineLength(ioPackage, ioAddress) <= this.MaxWritePackageLength)
                    {
                        //如果挨着则true，否则false
                        if (GetRegEndAddr(ioAddress) == GetPackageStartAddr(ioPackage) ||
                            this.GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                            return true;
                        else
                            return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a RegNo that does not parse, is logged and treated as
                // "cannot merge".
                Logger.Error(ex.Message);
            }
            // This is reached for an unknown area, a length over the limit or any exception.
            return false;
        }

        /// <summary>
        /// This caps merged write packages at 10, and CanAddToWriteIoPackage compares the combined
        /// length against it.
        /// </summary>
        public override int MaxWritePackageLength
        {
            get
            {

                return 10;
            }
        }

        /// <summary>
        /// 获取Package末尾地址
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <returns></returns>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            // This takes the address with the highest register number. An empty package makes
            // First throw.
            var address = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            // The result is one past the last register. For example, RegNo 100 with length 2 gives
            // 102, so an address at 102 counts as adjacent.
            return int.Parse(address.RegNo) + address.Length;
        }

        /// <summary>
        /// 获取IoAddress末尾地址
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected int GetRegEndAddr(IOAddress address)
        {
            // This is exclusive like the package end. An address ending where the package starts
            // can be merged in front of it.
            return int.Parse(address.RegNo) + address.Length;
        }
    }
    /// <summary>
    /// This selects the byte order StringSwap applies to string registers.
    /// </summary>
    public enum WordSwap
    {
        /// <summary>
        /// With SWAP12, bytes keep their received order.
        /// </summary>
        SWAP12 = 1,
        /// <summary>
        /// With SWAP21, bytes are swapped within each pair.
        /// </summary>
        SWAP21 = 2,
    }
}
