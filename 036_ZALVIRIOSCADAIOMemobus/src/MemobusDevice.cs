/*
 * Drives a Memobus PLC through the shared PLC device framework. It defines the register areas,
 * turns an I/O package into an encoded MemobusCmd with a response-length rule, and turns a reply
 * into tag values through MemobusMessage. Bit areas number their addresses in a mixed form, a
 * decimal prefix plus one hex digit, so the address methods convert those strings to linear
 * indices before the base logic uses them. CanAddToWriteIoPackage decides which tags may share one
 * write request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.Memobus
{
    public class MemobusDevice : PlcDevice
    {
        #region 属性

        public override string ClassType
        {
            get => typeof(MemobusDevice).FullName + "," + typeof(MemobusDevice).Assembly.ManifestModule.Name;
            set { }
        }

        public override ProtocolConfig ProtocolConfig
        {
            get => MemobusConfig;
            // Assigning a ProtocolConfig that is not a MemobusConfig leaves MemobusConfig null.
            // BuildCmdInfo then fails on DeviceNo and returns an empty command.
            set => MemobusConfig = value as MemobusConfig;
        }
        
        /// <summary>
        /// Kept out of JSON; the same object is reachable through ProtocolConfig.
        /// </summary>
        [JsonIgnore]
        internal MemobusConfig MemobusConfig { get; private set; }
        #endregion

        /// <summary>
        /// Builds the request bytes for one package plus a response rule. Any exception, such as an
        /// unknown area letter, a bad address string or a null config, is logged, and an empty
        /// command with no expected responses is returned instead.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            try
            {
                var cmd = new MemobusCmd
                {
                    CommandType = commandType
                };
                var regArea = GetRegArea(ioPackage.Register);
                var count = ioPackage.Length;

                if (regArea.RegDataType == RegDataType.Long)
                {
                    count = count + 1;
                }
                var addr = GetPackageAddr(ioPackage);
                cmd.RegArea = regArea;
                cmd.DeviceAddress = MemobusConfig.DeviceNo;

                cmd.CommandType = commandType;
                // The range covers count elements from addr, so addr 10 with count 4 spans 10..13.
                var regRange = new RegRange(addr, addr + count - 1);

                // Bit reads align the range with the HEX mode and send the aligned Min and
                // RangeLength rather than the exact ones. Bit writes and all word reads use the
                // exact address and count.
                if (regArea.AddressWidth == AddressWidth.Bit && commandType == CommandType.Read)
                {
                    var alignRegRange = regRange.AddressAlignment(AddressAlignmentType.HEX);
                    cmd.Address = alignRegRange.Min;
                    cmd.DataLength = alignRegRange.RangeLength;
                }
                else
                {
                    cmd.Address = addr;
                    cmd.DataLength = count;
                }
                // Writes then replace the address with the package start address and attach the
                // values, overriding the address chosen above.
                if (commandType == CommandType.Write)
                {
                    cmd.Address = GetPackageStartAddr(ioPackage);
                    cmd.WriteParams = GetWritePara(ioPackage);
                }
                // The reply is read in two steps: first the 12-byte Header218, whose Length counts
                // the whole frame, then Length - 12 more bytes. For example, a header Length of 30
                // means 18 body bytes follow.
                var responseInfo = new ResponseInfo()
                {
                    ResponseType = ResponseType.LengthDeterminant,
                    Length = 12,
                    ComputeLengthFromData = data =>
                    {
                        var header = new Header218(data.ToList());
                        return header.Length - 12;
                    }
                };
                return new CommandInfo(cmd.Encoding().ToArray(), commandType)
                {
                    ResponseInfos = new[] { responseInfo }
                };
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            return new CommandInfo(new byte[0], commandType) { ResponseInfos = new ResponseInfo[0] };
        }

        /// <summary>
        /// Wraps the reply in a MemobusMessage. A set ErrorMsg becomes a failed result carrying
        /// that text, and writes succeed without further parsing.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            var regArea = GetRegArea(deviceCommand.IoPackage.Register);
            var msg = new MemobusMessage(this, regArea) { MessageBody = data.ToList() };
            if (msg.ErrorMsg == null)
            {
                if (deviceCommand.CommandType == CommandType.Read)
                {
                    // MemobusMessage.Decoding leaves Data unset for Long areas, so the values are
                    // built here from DataBody. Value i comes from the four bytes starting at
                    // offset i*2, in BitConverter order, so i=1 reads bytes 2 to 5. Fewer than
                    // four bytes there makes ToInt32 throw.
                    if (regArea.RegDataType == RegDataType.Long)
                    {
                        var lst = new List<int>();
                        var bytes = msg.DataBody.ToArray();
                        for (int i = 0; i < deviceCommand.IoPackage.Length; i++)
                        {
                            lst.Add(BitConverter.ToInt32(bytes.Skip(i * 2).Take(4).ToArray(), 0));
                        }
                        msg.Data = lst;
                        return new InvokeResult { IsSuccess = ParsePackage(deviceCommand.IoPackage, msg) };
                    }
                    else
                    {
                        return new InvokeResult { IsSuccess = ParsePackage(deviceCommand.IoPackage, msg) };
                    }
                }
                else
                {
                    return new InvokeResult { IsSuccess = true };
                }
            }
            else
            {
                return new InvokeResult { IsSuccess = false, Message = msg.ErrorMsg };
            }
        }

        /// <summary>
        /// 获取包起始地址
        /// </summary>
        /// <param name="packet">IOPackage</param>
        /// <returns></returns>
        public override int GetPackageAddr(IOPackage packet)
        {
            // Mixed-hex areas convert the package's StartAddress string to a linear index, so
            // "12F" gives 207. Other areas use the base rule.
            if (GetRegArea(packet.Register).AddressType == AddressType.MixHex)
            {
                return GetMixHexAddress(packet.StartAddress);
            }
            return base.GetPackageAddr(packet);
        }

        /// <summary>
        /// 根据标签偏移地址得到真正的偏移地址
        /// </summary>
        /// <param name="iOAddress"></param>
        /// <returns></returns>
        public override int GetRegAddr(IOAddress iOAddress)
        {
            // Same mixed-hex conversion, applied to a single tag's RegNo.
            if (GetRegArea(iOAddress.Register).AddressType == AddressType.MixHex)
            {
                return GetMixHexAddress(iOAddress.RegNo);
            }
            return base.GetRegAddr(iOAddress);
        }

        /// <summary>
        /// Reads every character but the last as a decimal number and the last as one hex digit,
        /// then combines them as n*16 + digit, so "3A" gives 3*16+10 = 58. A one-character string
        /// such as "F" leaves an empty decimal part, which int.Parse rejects, and an empty string
        /// throws too.
        /// </summary>
        public int GetMixHexAddress(string str)
        {
            return int.Parse(str.Substring(0, str.Length - 1)) * 16 + str.Substring(str.Length - 1).HexToInt();
        }

        /// <summary>
        /// Reverses GetMixHexAddress for non-negative addresses: 58 gives "3" + "A" = "3A". Address
        /// 5 gives "05", where the leading zero keeps the last digit separate, and "05" parses back
        /// to 5.
        /// </summary>
        public string GetMixHexAddressStr(int address)
        {
            return Math.Floor(address * 1d / 16).ToString() + (address % 16).ToString("X1");
        }

        /// <summary>
        /// A tag can join a write package only if it is in the same register, the area is not a bit
        /// area, the combined length stays within 60% of the area's OnceReadCnt, and the tag
        /// touches the package at either end. With OnceReadCnt 100 the limit is 60. A package
        /// ending at 20 accepts a tag whose address is 20, or a tag whose RegNo plus Length equals
        /// the package start. Errors are logged and count as a refusal.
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
                    if (regArea.RegDataType == RegDataType.Bit)//如果是位状态区就不组装
                    {
                        return false;
                    }
                    if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6)
                    {
                        if (GetRegEndAddr(ioAddress) == GetPackageStartAddr(ioPackage) ||
                            GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                        {
                            return true;
                        }
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Picks the address with the highest register index and returns its RegNo, read as
        /// decimal, plus its Length, so RegNo "100" with Length 4 gives 104. An empty package makes
        /// First throw, which CanAddToWriteIoPackage catches.
        /// </summary>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            var address = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            return int.Parse(address.RegNo) + address.Length;
        }

        /// <summary>
        /// Same end computation for a single tag. RegNo is parsed as plain decimal, so a
        /// non-numeric RegNo throws.
        /// </summary>
        protected int GetRegEndAddr(IOAddress address)
        {
            return int.Parse(address.RegNo) + address.Length;
        }

        /// <summary>
        /// 协议初始化
        /// </summary>
        public override void Init()
        {
            base.Init();
            CodeType = CodeType.Bin;
            RegAreas = new List<RegArea>
            {
                new RegArea
                {
                    // AddressType MixHex routes this area's tag addresses through GetMixHexAddress
                    // and the mixed expansion in CalcIOAddress. Areas without it use the base
                    // address rules.
                    AreaName = "GB",
                    AddressWidth = AddressWidth.Bit,
                    AddressType = AddressType.MixHex,
                    RegDataType = RegDataType.Bit,
                    AreaDescription = " 数据寄存器(G) Bit",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea
                {
                    AreaName = "GW",
                    AddressWidth = AddressWidth.Word,
                    RegDataType = RegDataType.Word,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = " 数据寄存器(G) 字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea
                {
                    AreaName = "GL",
                    AddressWidth = AddressWidth.DbWord,
                    RegDataType = RegDataType.Long,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = " 数据寄存器(G) 双字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "SB",
                    AddressWidth = AddressWidth.Bit,
                    AddressType = AddressType.MixHex,
                    RegDataType = RegDataType.Bit,
                    AreaDescription = "系统寄存器(S) Bit",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "SW",
                    AddressWidth = AddressWidth.Word,
                    RegDataType = RegDataType.Word,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "系统寄存器(S) 字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "SL",
                    AddressWidth = AddressWidth.DbWord,
                    RegDataType = RegDataType.Long,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "系统寄存器(S) 双字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "MB",
                    AddressWidth = AddressWidth.Bit,
                    AddressType = AddressType.MixHex,
                    RegDataType = RegDataType.Bit,
                    AreaDescription = "保持寄存器(M) Bit",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "MW",
                    AddressWidth = AddressWidth.Word,
                    RegDataType = RegDataType.Word,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "保持寄存器(M) 字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "ML",
                    AddressWidth = AddressWidth.DbWord,
                    RegDataType = RegDataType.Long,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "保持寄存器(M) 双字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "IB",
                    AddressWidth = AddressWidth.Bit,
                    AddressType = AddressType.MixHex,
                    RegDataType = RegDataType.Bit,
                    AreaDescription = "输入寄存器(I) Bit",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "IW",
                    AddressWidth = AddressWidth.Word,
                    RegDataType = RegDataType.Word,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "输入寄存器(I) 字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "IL",
                    AddressWidth = AddressWidth.DbWord,
                    RegDataType = RegDataType.Long,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "输入寄存器(I) 双字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "OB",
                    AddressWidth = AddressWidth.Bit,
                    AddressType = AddressType.MixHex,
                    RegDataType = RegDataType.Bit,
                    AreaDescription = "输出寄存器(O) Bit",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "OW",
                    AddressWidth = AddressWidth.Word,
                    RegDataType = RegDataType.Word,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "输出寄存器(O) 字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                },
                new RegArea()
                {
                    AreaName = "OL",
                    AddressWidth = AddressWidth.DbWord,
                    RegDataType = RegDataType.Long,
                    TowByteSeq = TowByteSeq.BA,
                    AreaDescription = "输出寄存器(O) 双字",
                    RegRanges = new List<RegRange>
                    {
                        new RegRange(0, 32677)
                    }
                }
            };
        }
    }
}
