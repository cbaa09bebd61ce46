/*
 * Drives the PLC through TPKT/COTP framing. Connect sends a COTP connection request after the base
 * connection opens and checks the reply, and Init registers the PLC's register areas. BuildCmdInfo
 * and HandleResponse turn each IOPackage into an encoded read or write command and decode its
 * reply. Bit areas are addressed in bits by GetRegAddr and GetPackageAddr, then widened to whole
 * 16-bit words and sent to the matching word area when a read is built. Write packages grow only
 * by adjacent addresses of one register within a size budget. BuildCmdInfo's word-area lookup
 * searches RegAreas, so the areas Init adds must already be there.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// Keeps its protocol settings in S7200SmartConfig; DeviceNo from there becomes the device
    /// address of every command built.
    /// </summary>
    public class S7200SmartDevice : PlcDevice
    {
        public override string ClassType
        {
            // The setter ignores any value, so the type string is always built from this class and
            // its assembly's manifest module name.
            get => typeof(S7200SmartDevice).FullName + "," + typeof(S7200SmartDevice).Assembly.ManifestModule.Name;
            set { }
        }

        public override ProtocolConfig ProtocolConfig
        {
            get => S7200SmartConfig;
            // The as cast turns a config of any other type into null, and BuildCmdInfo reads
            // DeviceNo from it, so callers must pass an S7200SmartConfig.
            set => S7200SmartConfig = value as S7200SmartConfig;
        }

        internal S7200SmartConfig S7200SmartConfig { get; private set; }

        /// <summary>
        /// 连接后进行COTP握手
        /// </summary>
        /// <returns></returns>
        protected override InvokeResult Connect()
        {
            string errMsg = null;
            var isSuccess = false;
            // The handshake needs the base connection. If that fails, the early return carries
            // IsSuccess false and a null Message, since errMsg is not yet set.
            var connResult = base.Connect();
            if (!connResult.IsSuccess)
            {
                return new InvokeResult
                {
                    IsSuccess = isSuccess,
                    Message = errMsg
                };
            }

            #region 初始化

            var tpkt = new TPKT();
            // A connection request (PDUType.CR) with destination 0x00, source 0x01 and three
            // parameters whose codes and bytes are sent exactly as listed.
            var cotp = new COTP
            {
                PDUType = PDUType.CR,
                Destination = 0x00,
                Source = 0x01,
                Parameters =
                {
                    new COTPParameter
                    {
                        Code = 0xc0,
                        Parameters = new List<byte>
                        {
                            0x0a
                        }
                    },
                    new COTPParameter
                    {
                        Code = 0xc1,
                        Parameters = new List<byte>
                        {
                            0x02,
                            0x01
                        }
                    },
                    new COTPParameter
                    {
                        Code = 0xc2,
                        Parameters = new List<byte>
                        {
                            0x02,
                            0x01
                        }
                    }
                }
            };

            var cotpInfo = cotp.Encoding();
            // The TPKT length counts the whole packet: its own 4-byte header plus the encoded COTP
            // bytes, so 18 COTP bytes would give 22.
            tpkt.Length = cotpInfo.Count + 4;
            var content = new List<byte>();
            // Header bytes go first, then the COTP bytes.
            content.AddRange(tpkt.Encoding());
            content.AddRange(cotpInfo);

            #endregion

            #region 首次数据交互 协议确认

            var response = new byte[5];
            var sendBuff = content.ToArray();
            // No callback waits for the reply. After a fixed 500 ms pause, whatever sits at the
            // front of IOController.ReceiveBuffer is taken, so a reply that arrives later fails
            // the length checks below.
            IOController.Session.Write(sendBuff);
            Thread.Sleep(500);
            // The 5-byte array above only supplies the count; it is replaced by the first five
            // buffered bytes.
            response = IOController.ReceiveBuffer.GetAndRemoveRange(0, response.Length);
            if (response != null && response.Count() == 5)
            {
                // The fifth byte is read as the length of what follows. For a reply starting 03 00
                // 00 16 11, len is 0x11 = 17, so 17 more bytes are taken, 5 + 17 = 22 in all.
                var len = (int) response[4];
                var responseData = new byte[len];

                responseData = IOController.ReceiveBuffer.GetAndRemoveRange(0, responseData.Length);
                // Success needs exactly len bytes whose first byte is 0xD0, the only value
                // accepted as the confirmation.
                if (responseData.Count() == len && responseData[0] == 0xD0)
                {
                    isSuccess = true;
                }
                else if (responseData.Count() < len)
                {
                    // Fewer than len bytes were in the buffer when it was read.
                    errMsg = "在握手时收到的COTP长度不正确";
                    return new InvokeResult
                    {
                        IsSuccess = false,
                        Message = errMsg
                    };
                }
                else
                {
                    // Enough bytes arrived but the first was not 0xD0; isSuccess is still false
                    // here.
                    errMsg = "在握手是没有收到正确的确认信号";
                    return new InvokeResult
                    {
                        IsSuccess = isSuccess,
                        Message = errMsg
                    };
                }
            }
            else
            {
                // Covers both a null result and fewer than five bytes.
                errMsg = "在握手时收到的数据长度小于5";
                return new InvokeResult
                {
                    IsSuccess = false,
                    Message = errMsg
                };
            }

            #endregion

            // Reached only on the 0xD0 path, so this returns success with a null message.
            return new InvokeResult
            {
                IsSuccess = isSuccess,
                Message = errMsg
            };
        }

        /// <summary>
        /// Encodes one IOPackage into an S7200SmartCmd and declares how its reply is framed.
        /// Bit-area reads widen the bit address and count to whole 16-bit words and go to the
        /// matching word area. Other reads rescale the length by the area width. Writes take the
        /// base start address and a length equal to the write data.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            var siemensCmd = new S7200SmartCmd();
            siemensCmd.CommandType = commandType;
            var regArea = GetRegArea(ioPackage.Register);
            var length = ioPackage.Length;
            // For bit areas this is StartAddress * 8, a bit address.
            var addr = GetPackageAddr(ioPackage);
            // Only areas whose name starts with V get 1; every other area sends 0. The later remap
            // of a bit area keeps the V prefix, since V becomes VW.
            siemensCmd.DBNo = regArea.AreaName.StartsWith("V") ? 1 : 0;
            // 读的时候 需要将点型的地址对齐
            if (commandType == CommandType.Read)
            {
                if (regArea.RegDataType == RegDataType.Point)
                {
                    // Counts the 16-bit words that cover the bits from the word-aligned start.
                    // StartAddress 3 gives addr 24 and addr % 16 = 8, so a Length of 10 gives
                    // ceil((10 + 8) / 16) = 2 words.
                    length = (int) (System.Math.Ceiling((float) (ioPackage.Length + addr % 16) / 16) * 16) /
                             16; // 取被16整除的
                    // Rounds the bit address down to a 16-bit boundary and converts it to bytes:
                    // 24 becomes (24 - 8) / 8 = byte 2.
                    addr = (addr - (addr % 16)) / 8;
                    // The command goes to the area named Register + W (V to VW, SM to SMW). Init
                    // must have registered it, or FirstOrDefault gives null.
                    regArea = RegAreas.Where(t => t.AreaName.StartsWith(ioPackage.Register + "W")).FirstOrDefault();
                }
                else if (regArea.AreaName != "C" && regArea.AreaName != "T")
                {
                    // C and T keep the package length unchanged. Here the integer value of
                    // AddressWidth divided by 8 serves as the number of bytes per element.
                    var baseLength = (int) regArea.AddressWidth / 8;
                    // Computes ceil((length - 1) / baseLength) + 1: with baseLength 2, length 4
                    // gives 3 and length 1 gives 1.
                    length = (int) System.Math.Ceiling((length - 1 + baseLength) * 1d / baseLength);
                }
            }
            else if (commandType == CommandType.Write)
            {
                // Writes ignore the addresses computed above and use the base start address, with
                // no bit widening.
                addr = GetPackageStartAddr(ioPackage);
            }

            siemensCmd.RegArea = regArea;
            siemensCmd.DeviceAddress = S7200SmartConfig.DeviceNo;
            siemensCmd.Address = addr;
            siemensCmd.DataLength = length;
            if (commandType == CommandType.Write)
            {
                // DataLength becomes the number of write parameter items, replacing the read
                // length.
                siemensCmd.WriteParams = GetWritePara(ioPackage);
                siemensCmd.DataLength = siemensCmd.WriteParams.Count();
            }

            // The reply is framed by its first 4 bytes. Bytes 2 and 3 form a big-endian total from
            // which the 4 already read are subtracted, so header bytes 2 and 3 of 00 1B ask for 27
            // - 4 = 23 more bytes.
            return new CommandInfo(siemensCmd.Encoding().ToArray(), commandType, new[]
            {
                new ResponseInfo
                {
                    ResponseType = ResponseType.LengthAndUnknownLength, // TPKT header, then the rest of the length it gives
                    Length = 4, // 数据长度是 头的后两位
                    ComputeLengthFromData = data => ((data[2] << 8) + data[3]) - 4
                }
            });
        }


        /// <summary>
        /// Wraps the raw reply in an S7200SmartMessage for the package's area and, for reads, hands
        /// it to ParsePackage. Writes only report whether ErrorMsg stayed null.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            var message = new S7200SmartMessage(this, GetRegArea(deviceCommand.IoPackage.Register));
            message.MessageBody = data.ToList();
            // ErrorMsg is read only after MessageBody has been assigned.
            if (message.ErrorMsg == null)
            {
                if (deviceCommand.CommandType == CommandType.Read)
                {
                    var area = GetRegArea(deviceCommand.IoPackage.Register);
                    // Bit, byte, counter and timer areas go to ParsePackage without the conversion
                    // below. For bit areas the area looked up here is the original bit area, not
                    // the word area BuildCmdInfo sent to.
                    if (area.RegDataType == RegDataType.Point
                        || area.RegDataType == RegDataType.Byte
                        || area.AreaName == "C" || area.AreaName == "T")
                    {
                        return new InvokeResult {IsSuccess = ParsePackage(deviceCommand.IoPackage, message)};
                    }

                    // For wider areas, builds one value per starting byte offset with overlapping
                    // windows, taking the integer value of RegDataType divided by 8 as the byte
                    // count. A 6-byte DataBody in an area whose RegDataType value is 16 yields 5
                    // values, each from bytes i and i + 1. Reverse puts the big-endian bytes in
                    // the order BitConverter reads on a little-endian host. Words become unsigned
                    // 16-bit values; other widths become signed 32-bit values.
                    var ss = new List<int>();
                    var tttt = message.DataBody.ToArray();
                    for (var i = 0; i < message.DataBody.Count - ((int) area.RegDataType / 8) + 1; i++)
                    {
                        ss.Add(area.RegDataType == RegDataType.Word
                            ? System.BitConverter.ToUInt16(
                                tttt.Skip(i).Take(2).Reverse().ToArray(), 0)
                            : System.BitConverter.ToInt32(
                                tttt.Skip(i)
                                    .Take(4).Reverse().ToArray(), 0));
                    }

                    // ParsePackage then receives the message with Data set to this list.
                    message.Data = ss;
                    return new InvokeResult {IsSuccess = ParsePackage(deviceCommand.IoPackage, message)};
                }

                // Writes succeed whenever ErrorMsg is null; the reply body is not inspected
                // further here.
                return new InvokeResult {IsSuccess = true};
            }

            return new InvokeResult {IsSuccess = false, Message = message.ErrorMsg};
        }

        /// <summary>
        /// 获取包起始寄存器地址
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        public override int GetPackageAddr(IOPackage packet)
        {
            // Bit areas return a bit address, so StartAddress 3 gives 24; int.Parse throws on a
            // non-numeric StartAddress. Other areas use the base rule.
            var area = GetRegArea(packet.Register);
            if (area.RegDataType == RegDataType.Point)
            {
                return int.Parse(packet.StartAddress) * 8;
            }

            return base.GetPackageAddr(packet);
        }

        /// <summary>
        /// 获取寄存器地址
        /// </summary>
        /// <param name="iOAddress"></param>
        /// <returns></returns>
        public override int GetRegAddr(IOAddress iOAddress)
        {
            // For bit areas the base address is scaled to bits and BitNo is added, so base address
            // 3 with BitNo 5 gives 29, the same units GetPackageAddr uses.
            var regArea = GetRegArea(iOAddress.Register);
            if (regArea.RegDataType == RegDataType.Point)
            {
                return base.GetRegAddr(iOAddress) * 8 + int.Parse(iOAddress.BitNo);
            }

            return base.GetRegAddr(iOAddress);
        }

        /// <summary>
        /// 是否能添加到写包中
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // An address joins a write package only if it is in the same register, the area is not
            // a bit area, the combined length stays within 60% of OnceReadCnt (18 when OnceReadCnt
            // is 30), and it touches either end of the package. Any exception, such as int.Parse
            // on a non-numeric number, is logged and yields false.
            try
            {
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }

                var area = GetRegArea(ioPackage.Register);
                // Bit areas, and a register with no area, fall through to false and are never
                // merged here.
                if (area != null && area.AddressWidth != AddressWidth.PointType)
                {
                    if (GetCombineLength(ioPackage, ioAddress) <= area.OnceReadCnt * 0.6)
                    {
                        // The first test checks that the address ends where the package starts
                        // (prepend); the second checks that the package ends where the address
                        // starts (append).
                        if (GetRegAddr(ioAddress) + ioAddress.Length == GetPackageStartAddr(ioPackage) ||
                            GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                        {
                            return true;
                        }

                        return false;
                    }
                }
            }
            catch (System.Exception e)
            {
                Logger.Error(e.Message);
            }

            return false;
        }

        /// <summary>
        /// Returns the address just past the package's last element. Bit areas take the highest bit
        /// address plus its Length. Other areas take the address with the highest RegNo plus Length
        /// times the width in bytes, so GetRegAddr 10, Length 1 and an AddressWidth value of 16
        /// return 12. First throws on a package with no addresses.
        /// </summary>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            var area = GetRegArea(ioPackage.Register);
            if (area.RegDataType == RegDataType.Point)
            {
                var address = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
                return GetRegAddr(address) + address.Length;
            }

            // Multiplying by 8 does not change the order; int.Parse throws on a non-numeric RegNo.
            var maxAddress = ioPackage.IoAddresses
                .OrderByDescending(t => int.Parse(t.RegNo) * 8).First();
            return GetRegAddr(maxAddress) + maxAddress.Length * ((int) area.AddressWidth / 8);
        }

        /// <summary>
        /// Adds Length without scaling by the area width, unlike GetPackageEndAddr for non-bit
        /// areas.
        /// </summary>
        protected int GetRegEndAddr(IOAddress address)
        {
            return GetRegAddr(address) + address.Length;
        }

        public override void Init()
        {
            // base.Init runs first, and the areas below are then appended to RegAreas.
            base.Init();
            // Each bit area (I, Q, V, M, L, SM) has a matching word area whose name adds W, which
            // BuildCmdInfo looks up when it reads bits.
            RegAreas.Add(new RegArea
            {
                AreaName = "I",
                AreaDescription = "输入寄存器点",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.PointType,
                RegDataType = RegDataType.Point,
                OnceReadCnt = 240,
                IsReadOnly = true,
                RegRanges = new List<RegRange> {new RegRange(0, 127)}
            });
            // IsReadOnly is set on I, IB, IW, ID, AI and AIW; the output, data, auxiliary,
            // temporary and special areas leave it unset.
            RegAreas.Add(new RegArea
            {
                AreaName = "IB",
                AreaDescription = "输入寄存器字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.ByteType,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange> {new RegRange(0, 16)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "IW",
                AreaDescription = "输入寄存器字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange> {new RegRange(0, 8)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "ID",
                AreaDescription = "输入寄存器双字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.DwordType,
                RegDataType = RegDataType.Dword,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange> {new RegRange(0, 4)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "Q",
                AreaDescription = "输出寄存器点",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.PointType,
                RegDataType = RegDataType.Point,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange> {new RegRange(0, 127)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "QB",
                AreaDescription = "输出寄存器字节",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.ByteType,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 16)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "QW",
                AreaDescription = "输出寄存器字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 8)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "QD",
                AreaDescription = "输出寄存器双字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.DwordType,
                RegDataType = RegDataType.Dword,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 4)}
            });
            // AI and AIW carry identical settings, as do AQ and AQW.
            RegAreas.Add(new RegArea
            {
                AreaName = "AI",
                AreaDescription = "模拟量输入字节",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange> {new RegRange(0, 15)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "AIW",
                AreaDescription = "模拟量输入字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                IsReadOnly = true,
                RegRanges = new List<RegRange> {new RegRange(0, 15)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "AQ",
                AreaDescription = "模拟量输出字节",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 15)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "AQW",
                AreaDescription = "模拟量输出字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 15)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "V",
                AreaDescription = "数据寄存器点",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.PointType,
                RegDataType = RegDataType.Point,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange> {new RegRange(0, 5119)}
            });
            // Only VB sets TowByteSeq and FourByteSeq; every other area leaves them unset here.
            RegAreas.Add(new RegArea
            {
                AreaName = "VB",
                AreaDescription = "数据寄存器字节",
                AddressType = AddressType.DoubleOrUShort,
                TowByteSeq = TowByteSeq.AB,
                FourByteSeq = FourByteSeq.ABCD,
                AddressWidth = AddressWidth.ByteType,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 5119)}
            });
            // Upper bounds shrink with width so the last element fits in the byte range: VB ends
            // at 5119, VW at 5118 and VD at 5116. MW, LW and SMW end one below their byte areas'
            // limits, and MD, LD and SMD end three below.
            RegAreas.Add(new RegArea
            {
                AreaName = "VW",
                AreaDescription = "数据寄存器字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 5118)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "VD",
                AreaDescription = "数据寄存器双字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.DwordType,
                RegDataType = RegDataType.Dword,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 5116)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "M",
                AreaDescription = "辅助继电器点",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.PointType,
                RegDataType = RegDataType.Point,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange> {new RegRange(0, 255)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "MB",
                AreaDescription = "辅助继电器字节",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.ByteType,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 31)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "MW",
                AreaDescription = "辅助继电器字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 30)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "MD",
                AreaDescription = "辅助继电器双字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.DwordType,
                RegDataType = RegDataType.Dword,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 28)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "L",
                AreaDescription = "临时寄存器点",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.PointType,
                RegDataType = RegDataType.Point,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange> {new RegRange(0, 511)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "LB",
                AreaDescription = "临时寄存器字节",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.ByteType,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 63)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "LW",
                AreaDescription = "临时寄存器字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 62)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "LD",
                AreaDescription = "临时寄存双字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.DwordType,
                RegDataType = RegDataType.Dword,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 60)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SM",
                AreaDescription = "特殊寄存器点",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.PointType,
                RegDataType = RegDataType.Point,
                OnceReadCnt = 256,
                RegRanges = new List<RegRange> {new RegRange(0, 1439)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SMB",
                AreaDescription = "特殊寄存器字节",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.ByteType,
                RegDataType = RegDataType.Byte,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 179)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SMW",
                AreaDescription = "特殊寄存器字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 178)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "SMD",
                AreaDescription = "特殊寄存器双字",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.DwordType,
                RegDataType = RegDataType.Dword,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 176)}
            });
            // C and T are word areas that BuildCmdInfo reads with the package length unchanged and
            // that HandleResponse passes straight to ParsePackage.
            RegAreas.Add(new RegArea
            {
                AreaName = "C",
                AreaDescription = "计数器",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 255)}
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "T",
                AreaDescription = "定时器",
                AddressType = AddressType.DoubleOrUShort,
                AddressWidth = AddressWidth.WordType,
                RegDataType = RegDataType.Word,
                OnceReadCnt = 30,
                RegRanges = new List<RegRange> {new RegRange(0, 255)}
            });
        }
    }
}
