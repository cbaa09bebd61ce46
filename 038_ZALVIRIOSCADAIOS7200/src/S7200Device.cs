/*
 * Defines the register areas of a PPI-style PLC, turns I/O packages into command frames, and turns
 * replies into values. Init fills RegAreas. The address helpers map bit areas to flat bit indexes
 * (byte*8+bit), and BuildCmdInfo, CalcIOAddress and the write-merge check all share that form.
 * Each request is a pair: the encoded read or write frame, whose one-byte reply must be 0xE5,
 * linked to a short follow-up frame whose reply carries the data. HandleResponse tells the two
 * replies apart and rebuilds word and double-word values before ParsePackage maps them onto tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IO.S7200
{
    /// <summary>
    /// 设备实体
    /// </summary>
    public class S7200Device : PlcDevice
    {
        /// <summary>
        /// 初始化时，设置类名为完整的带命名空间的类名：
        /// 以供配置文件知道当前配置类是属于哪个类的配置信息
        /// </summary>
        public override string ClassType
        {
            get
            {
                // Same naming rule as the config class: full type name plus module file name, with
                // the setter ignoring input.
                return typeof(S7200Device).FullName + "," + typeof(S7200Device).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }
        public override void Init()
        {
            base.Init();
            RegAreas.Add(new RegArea { AreaName = "I", AreaDescription = "输入寄存器点", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width001, RegDataType = RegDataType.Unit01, OnceReadCnt = 240, IsReadOnly = true ,RegRanges=new List<RegRange>(){new RegRange(0,127) } });
            // RegDataType is cast from AddressWidth so both enums carry matching values;
            // HandleResponse later compares RegDataType.Unit08 and Unit16 against these areas.
            RegAreas.Add(new RegArea { AreaName = "IB", AreaDescription = "输入寄存器字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width008, RegDataType = (RegDataType)(int)AddressWidth.Width008, OnceReadCnt = 30, IsReadOnly = true, RegRanges = new List<RegRange>() { new RegRange(0, 16) } });
            RegAreas.Add(new RegArea { AreaName = "IW", AreaDescription = "输入寄存器字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, IsReadOnly = true , RegRanges = new List<RegRange>() { new RegRange(0, 8) } });
            RegAreas.Add(new RegArea { AreaName = "ID", AreaDescription = "输入寄存器双字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width032, RegDataType = (RegDataType)(int)AddressWidth.Width032, OnceReadCnt = 30, IsReadOnly = true , RegRanges = new List<RegRange>() { new RegRange(0, 4) } });

            RegAreas.Add(new RegArea { AreaName = "Q", AreaDescription = "输出寄存器点", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width001, RegDataType = RegDataType.Unit01, OnceReadCnt = 256, RegRanges = new List<RegRange>() { new RegRange(0, 127) } });
            RegAreas.Add(new RegArea { AreaName = "QB", AreaDescription = "输出寄存器字节", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width008, RegDataType = (RegDataType)(int)AddressWidth.Width008, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 16) } });
            RegAreas.Add(new RegArea { AreaName = "QW", AreaDescription = "输出寄存器字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 8) } });
            RegAreas.Add(new RegArea { AreaName = "QD", AreaDescription = "输出寄存器双字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width032, RegDataType = (RegDataType)(int)AddressWidth.Width032, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 4) } });

            RegAreas.Add(new RegArea { AreaName = "AI", AreaDescription = "模拟量输入字节", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, IsReadOnly = true , RegRanges = new List<RegRange>() { new RegRange(0, 15) } });
            RegAreas.Add(new RegArea { AreaName = "AIW", AreaDescription = "模拟量输入字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, IsReadOnly = true , RegRanges = new List<RegRange>() { new RegRange(0, 15) } });

            RegAreas.Add(new RegArea { AreaName = "AQ", AreaDescription = "模拟量输出字节", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30 , RegRanges = new List<RegRange>() { new RegRange(0, 15) } });
            RegAreas.Add(new RegArea { AreaName = "AQW", AreaDescription = "模拟量输出字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 15) } });

            RegAreas.Add(new RegArea { AreaName = "V", AreaDescription = "数据寄存器点", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width001, RegDataType = RegDataType.Unit01, OnceReadCnt = 256, RegRanges = new List<RegRange>() { new RegRange(0, 5119) } });
            // Only VB sets byte order explicitly (AB, ABCD); every other area keeps the RegArea
            // defaults.
            RegAreas.Add(new RegArea { AreaName = "VB", AreaDescription = "数据寄存器字节", AddressType = AddressType.DecNo, TowByteSeq = TowByteSeq.AB, FourByteSeq = FourByteSeq.ABCD, AddressWidth = AddressWidth.Width008, RegDataType = (RegDataType)(int)AddressWidth.Width008, OnceReadCnt = 30 , RegRanges = new List<RegRange>() { new RegRange(0, 5119) } });
            // Ranges shrink with width so the last value still ends on the last byte: VB ends at
            // 5119, VW at 5118 (bytes 5118-5119), VD at 5116 (bytes 5116-5119); M, L and SM follow
            // the same pattern.
            RegAreas.Add(new RegArea { AreaName = "VW", AreaDescription = "数据寄存器字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 5118) } });
            RegAreas.Add(new RegArea { AreaName = "VD", AreaDescription = "数据寄存器双字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width032, RegDataType = (RegDataType)(int)AddressWidth.Width032, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 5116) } });

            RegAreas.Add(new RegArea { AreaName = "M", AreaDescription = "辅助继电器点", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width001, RegDataType = RegDataType.Unit01, OnceReadCnt = 256, RegRanges = new List<RegRange>() { new RegRange(0, 255) } });
            RegAreas.Add(new RegArea { AreaName = "MB", AreaDescription = "辅助继电器字节", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width008, RegDataType = (RegDataType)(int)AddressWidth.Width008, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 31) } });
            RegAreas.Add(new RegArea { AreaName = "MW", AreaDescription = "辅助继电器字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 30) } });
            RegAreas.Add(new RegArea { AreaName = "MD", AreaDescription = "辅助继电器双字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width032, RegDataType = (RegDataType)(int)AddressWidth.Width032, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 28) } });

            RegAreas.Add(new RegArea { AreaName = "L", AreaDescription = "临时寄存器点", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width001, RegDataType = RegDataType.Unit01, OnceReadCnt = 256, RegRanges = new List<RegRange>() { new RegRange(0, 511) } });
            RegAreas.Add(new RegArea { AreaName = "LB", AreaDescription = "临时寄存器字节", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width008, RegDataType = (RegDataType)(int)AddressWidth.Width008, OnceReadCnt = 30 , RegRanges = new List<RegRange>() { new RegRange(0, 63) } });
            RegAreas.Add(new RegArea { AreaName = "LW", AreaDescription = "临时寄存器字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 62) } });
            RegAreas.Add(new RegArea { AreaName = "LD", AreaDescription = "临时寄存双字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width032, RegDataType = (RegDataType)(int)AddressWidth.Width032, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 60) } });

            RegAreas.Add(new RegArea { AreaName = "SM", AreaDescription = "特殊寄存器点", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width001, RegDataType = RegDataType.Unit01, OnceReadCnt = 256, RegRanges = new List<RegRange>() { new RegRange(0, 1439) } });
            RegAreas.Add(new RegArea { AreaName = "SMB", AreaDescription = "特殊寄存器字节", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width008, RegDataType = (RegDataType)(int)AddressWidth.Width008, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 179) } });
            RegAreas.Add(new RegArea { AreaName = "SMW", AreaDescription = "特殊寄存器字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 178) } });
            RegAreas.Add(new RegArea { AreaName = "SMD", AreaDescription = "特殊寄存器双字", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width032, RegDataType = (RegDataType)(int)AddressWidth.Width032, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 176) } });

            // Counters and timers are 16-wide, but BuildCmdInfo skips length rounding for them and
            // HandleResponse parses them directly, both by matching the names C and T.
            RegAreas.Add(new RegArea { AreaName = "C", AreaDescription = "计数器", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 255) } });
            RegAreas.Add(new RegArea { AreaName = "T", AreaDescription = "定时器", AddressType = AddressType.DecNo, AddressWidth = AddressWidth.Width016, RegDataType = (RegDataType)(int)AddressWidth.Width016, OnceReadCnt = 30, RegRanges = new List<RegRange>() { new RegRange(0, 255) } });
        }

        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return S7200Config;
            }
            set
            {
                // The as cast stores null when the value is any other config type.
                S7200Config = value as S7200Config;
            }
        }
        /// <summary>
        /// Excluded from JSON; the value is carried through ProtocolConfig instead.
        /// </summary>
        [JsonIgnore]
        internal S7200Config S7200Config { get; private set; }

        protected override InvokeResult Connect()
        {
            return base.Connect();
        }
        /// <summary>
        /// Fills an S7200PPICommand from the package's area, address and length, encodes it, and
        /// links it to a fixed follow-up frame whose reply holds the data.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.ReadCommand)
        {
            var commandContent = new S7200PPICommand();
            commandContent.CommandType = commandType;
            var area = GetRegArea(ioPackage.Register);
            int len = ioPackage.Length;
            int addr = GetPackageAddr(ioPackage);
            if (commandType == CommandType.ReadCommand)
            {
                if (area.RegDataType == RegDataType.Unit01)
                {
                    // Bit reads are sent as whole words. Length 20 bits gives ceil(20/16)=2 words,
                    // and a bit start of 24 (byte 3) rounds down to bit 16 and becomes byte 2.
                    len = (int)(Math.Ceiling(ioPackage.Length/16.0)*16)/16;
                    addr = (addr - addr%16)/8;
                    // The word area is found by name prefix, so register V reads through VW and SM
                    // through SMW.
                    area = RegAreas.Where(t => t.AreaName.StartsWith(ioPackage.Register + "W")).FirstOrDefault();
                }
                else if (area.AreaName != "C" && area.AreaName != "T")
                {
                    // size is the value width in bytes. For a 16-bit area, size is 2 and len 5
                    // becomes ceil((5-1+2)/2)=3.
                    int size = (int) area.AddressWidth/8;
                    len = (int)Math.Ceiling((len - 1 + size)*1.0/ size);
                }
            }else if (commandType == CommandType.WriteCommand)
            {
                // Writes keep the package's original length and use its lowest address, not the
                // rounded read address.
                addr = GetPackageStartAddr(ioPackage);
            }
            commandContent.RegArea = area;
            commandContent.DeviceAddress = S7200Config.DeviceNo;

            commandContent.Address = addr;
            commandContent.DataLength = len;
            if (commandType == CommandType.WriteCommand)
            {
                commandContent.WriteParams = GetWritePara(ioPackage); 
            }
            List<byte> connCmd = new List<byte>()
                {
                    0x10,
                    0x02,
                    0x00,
                    0x5C
                };
            // The second byte is overwritten with the station number, then a checksum over the
            // bytes from index 1 and the fixed byte 0x16 are appended.
            connCmd[1] = (byte)S7200Config.DeviceNo;
            connCmd.Add(ExTool.CheckSum(connCmd, 1));
            connCmd.Add(0x16);

            
            // The follow-up reply is read as a 4-byte header, and ComputeLength derives the rest
            // of its length from that header.
            var connectCommand = new CommandInfo(connCmd.ToArray(), commandType, new ResponseInfo
            {
                ResponseType = ResponseType.LengthAndUnknownLength,
                Length = 4,
                ComputeLengthFromData = ComputeLength
            });

            
            // The main frame expects a single-byte reply. Whether NextCommandInfo is set is how
            // HandleResponse tells this reply from the follow-up's.
            return new CommandInfo(commandContent.Encoding().ToArray(), commandType, new ResponseInfo() { ResponseType = ResponseType.Length ,Length=1})
            {
                NextCommandInfo = connectCommand
            };
        }

        /// <summary>
        /// Given exactly the 4-byte header, returns its second byte plus 2, so 0x1B gives 29; any
        /// other size returns 0.
        /// </summary>
        private int ComputeLength(byte[] bytes)
        {
            if (bytes.Length == 4)
            {
                return bytes[1] + 2;
            }
            return 0;
        }
        public override int GetPackageAddr(IOPackage packet)
        {
            var area = GetRegArea(packet.Register);
            if (area.RegDataType == RegDataType.Unit01)
            {
                // For bit areas, StartAddress is a byte number and the result is its first bit
                // index, so "3" gives 24.
                return int.Parse(packet.StartAddress)*8;
            }

            return base.GetPackageAddr(packet);
        }
        public override int GetRegAddr(IOAddress iOAddress)
        {
            var area = GetRegArea(iOAddress.Register);
            if (area.RegDataType == RegDataType.Unit01)
            {
                // Flat bit index is the base byte number times 8 plus BitNo, so byte 10 bit 3
                // gives 83. BitNo must parse as an integer or int.Parse throws.
                return base.GetRegAddr(iOAddress) * 8 + int.Parse(iOAddress.BitNo);
            }
            return base.GetRegAddr(iOAddress);
        }
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            // Only the follow-up frame (no next command) returns data; the main frame's reply is
            // just an acknowledgement checked below.
            if (deviceCommand.CommandInfo.NextCommandInfo == null)
            {
                var message= new S7200PPIMessage(this, GetRegArea(deviceCommand.IoPackage.Register))
                {
                    MessageBody = data.ToList()                   
                };
                // A non-null ErrorMsg becomes a failed result carrying that text, for reads and
                // writes alike.
                if (message.ErrorMsg == null)
                {
                    if (deviceCommand.CommandType == CommandType.ReadCommand)
                    {
                        var area = GetRegArea(deviceCommand.IoPackage.Register);
                        // Bit, byte, counter and timer data are passed to ParsePackage as the
                        // message already holds them.
                        if (area.RegDataType == RegDataType.Unit01 || area.RegDataType == RegDataType.Unit08 || area.AreaName == "C" || area.AreaName == "T")
                        {
                            return new InvokeResult
                            {
                                IsSuccess = ParsePackage(deviceCommand.IoPackage, message)
                            };
                        }
                        else
                        {
                            List<int> i32data = new List<int>();
                            var bytes = message.DataBody.ToArray();
                            // Each group of bytes is reversed before BitConverter, so on a
                            // little-endian host the first byte is most significant: 0x01 0x02
                            // reads as 258. Unit16 yields unsigned 16-bit values and anything else
                            // signed 32-bit values. The bound keeps a full group of bytes
                            // available at each start index.
                            for (int i = 0; i < message.DataBody.Count - (int) area.RegDataType/8+1; i++)
                            {
                                i32data.Add(area.RegDataType == RegDataType.Unit16
                                    ? BitConverter.ToUInt16(bytes.Skip(i).Take(2).Reverse().ToArray(), 0)
                                    : BitConverter.ToInt32(bytes.Skip(i).Take(4).Reverse().ToArray(), 0));
                            }
                            // The converted values replace message.Data so ParsePackage sees
                            // numbers rather than raw bytes.
                            message.Data =i32data;
                            return new InvokeResult
                            {
                                IsSuccess = ParsePackage(deviceCommand.IoPackage, message)
                            };
                        }

                    }
                    else
                    {
                        // A write reply with no ErrorMsg counts as success.
                        return new InvokeResult { IsSuccess = true };
                    }
                }
                else
                {
                    return new InvokeResult
                    {
                        IsSuccess = false,
                        Message = message.ErrorMsg
                    };
                }

            }
            else
            {
                // The main frame's reply must be exactly the single byte 0xE5; anything else fails
                // with a PPI error message.
                if (data.Length == 1 && data[0] == 0xE5)
                {
                    return new InvokeResult();
                }
                return new InvokeResult() { IsSuccess = false, Message = "PPI响应不正确" };
            }
        }

        /// <summary>
        /// Decides whether a write address may join an existing write package, so adjacent writes
        /// can go out as one frame.
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }
                var area = GetRegArea(ioPackage.Register);
                // Merging needs the same register, a non-bit area, and a combined length within
                // 60% of OnceReadCnt (18 for a 30 area). Bit-area writes are never merged.
                if (area != null && area.AddressWidth != AddressWidth.Width001 && GetCombineLength(ioPackage, ioAddress) <= area.OnceReadCnt * 0.6)
                {
                    // The address must touch the package at one end: it either ends where the
                    // package starts or starts where the package ends.
                    if(GetRegAddr(ioAddress) + ioAddress.Length== GetPackageStartAddr(ioPackage) || GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress) )
                    {
                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged by message only, and the address is kept out of the
                // package.
                Logger.Error(ex.Message);
            }
            return false;
        }

        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            var area = GetRegArea(ioPackage.Register);
            if (area.RegDataType == RegDataType.Unit01)
            {
                // For bit areas, the end is the highest flat bit index plus that address's Length
                // in bits.
                var addr2 = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
                return GetRegAddr(addr2) + addr2.Length;
            }
            else
            {
                // Other areas pick the address with the largest RegNo and add Length times the
                // width in bytes. If GetRegAddr gives 10 for a 16-bit address of Length 2, the end
                // is 14.
                var addr2 = ioPackage.IoAddresses.OrderByDescending(t => int.Parse(t.RegNo) * 8 ).First();
                return GetRegAddr(addr2) + addr2.Length * ((int)area.AddressWidth / 8);
            }
        }

        /// <summary>
        /// End of one address: its start plus Length, in the units GetRegAddr returns for that
        /// area.
        /// </summary>
        protected int GetRegEndAddr(IOAddress address)
        {
            return GetRegAddr(address) + address.Length;
        }
    }
}
