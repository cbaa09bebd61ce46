/*
 * Serves as the shared base for PLC drivers. It groups tag addresses into read packages sized by
 * each register area's read limit. It hands each package to a subclass's BuildCmdInfo to form read
 * or write commands. It turns register data back into tag values in ParsePackage, and tag write
 * values into register words in GetWritePara. Every address calculation goes through GetRegArea,
 * GetRegAddr and GetPackageAddr, which find the RegArea by register name and parse the register
 * text in that area's number base. Subclasses must fill RegAreas and supply HandleResponse, which
 * receives both read and write replies; string encoding comes from the attached PlcProtocolConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    /// <summary>
    /// PLC设备
    /// </summary>
    public abstract class PlcDevice : RealDevice
    {
        protected PlcDevice() : base()
        {
        }

        /// <summary>
        /// Maps each supported StringFormat to the encoding name handed to Encoding.GetEncoding in
        /// GetEncoding; a format missing from this map makes that lookup throw
        /// KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<StringFormat, string> stringFormatEncoding = new Dictionary<StringFormat, string>()
        {
            { StringFormat.GB2312, "gb2312" },
            { StringFormat.UTF8, "utf-8" },
            { StringFormat.ASCII, "us-ascii" },
            { StringFormat.Unicode, "utf-16" },
        };

        #region 构造组包命令
        /// <summary>
        /// 构造组包
        /// </summary>
        protected virtual int GetCombineLength(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Measures the span a package would cover if the address joined it, from the lower of
            // the two starts to the higher of the two ends. Example: a package at 100 with length
            // 4 (100–103) and an address at 98 with length 2 give min 98 and max(104, 100) = 104,
            // so the span is 6.
            var start = GetPackageAddr(ioPackage);
            var newStart = GetRegAddr(ioAddress);
            var packageStart = Math.Min(start, newStart);
            return Math.Max(start + ioPackage.Length, newStart + ioAddress.Length) - packageStart;
        }
        #endregion 构造组包命令

        /// <summary>
        /// Defaults to binary; GetWritePara checks it for ASCII when deciding whether to swap the
        /// two bytes of a register.
        /// </summary>
        public CodeType CodeType { get; set; } = CodeType.Bin;

        /// <summary>
        /// Holds the register areas that every address lookup depends on; the setter is protected,
        /// so only derived classes can replace the list.
        /// </summary>
        [JsonIgnore]
        public List<RegArea> RegAreas { get; protected set; } = new List<RegArea>();

        public virtual RegArea GetRegArea(string areaName)
        {
            // Returns the first area whose name matches exactly, or null when none does; callers
            // that read members of the result without checking then throw NullReferenceException.
            return RegAreas.Where(t => t.AreaName == areaName).FirstOrDefault();
        }

        /// <summary>
        /// The cast throws InvalidCastException if the device's ProtocolConfig is not a
        /// PlcProtocolConfig.
        /// </summary>
        [JsonIgnore]
        public PlcProtocolConfig PlcProtocolConfig => (PlcProtocolConfig)this.ProtocolConfig;

        public override int MaxWritePackageLength => 100;

        #region 构造读取命令
        /// <summary>
        /// Implemented by each concrete PLC driver to turn a package into a protocol command; both
        /// CreateReadCommand and CreateWriteCommand come through here.
        /// </summary>
        protected abstract CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read);

        /// <summary>
        /// Tag集合
        /// </summary>
        protected override IOPackage CreateIoPackage(IOAddress ioAddress)
        {
            // Calls GetRegAddr only to check that the address resolves. An unknown register area
            // or register text that cannot be parsed throws, and the catch logs it, marks the tag
            // quality Bad and returns null instead of a package.
            try
            {
                GetRegAddr(ioAddress);
                return base.CreateIoPackage(ioAddress);
            }
            catch (Exception ex)
            {
                Logger.Error($"{ioAddress} 地址违规 ,ex:{ex.Message}");
                UpdateQualityAndTime(new List<IOAddress>() { ioAddress }, DateTime.Now, (ushort)DataQuality.Bad);
            }
            return null;
        }

        /// <summary>
        /// 查询写入组包
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Answers no for every package and address, so this check never lets a write address
            // join an existing write package.
            return false;
        }

        /// <summary>
        /// 构造组包
        /// </summary>
        protected override void AddToIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Skips addresses already in the package, so adding the same address twice leaves
            // start and length unchanged.
            if (!ioPackage.Contains(ioAddress))
            {
                ioPackage.Add(ioAddress);
                // GetPackageAddr reads the package's StartAddress rather than its address list, so
                // it still gives the old start even though the address was added just above.
                var start = GetPackageAddr(ioPackage);
                var newStart = GetRegAddr(ioAddress);
                var packageStart = Math.Min(start, newStart);
                // When the new address lies below the current start, the package start moves down
                // to the address's register text.
                if (start > newStart)
                {
                    ioPackage.StartAddress = ioAddress.RegNo;
                }
                // Grows the length to cover both the old range and the new address. Example: start
                // 100, length 4, new address 98 with length 2 gives max(104, 100) − 98 = 6.
                ioPackage.Length = Math.Max(ioPackage.Length + start, newStart + ioAddress.Length) - packageStart;
            }
        }

        /// <summary>
        /// 查询读取组包
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            try
            {
                // Addresses in different register areas never share a read package.
                if (ioPackage.Register != ioAddress.Register)
                {
                    return false;
                }
                // An area with no matching RegArea falls through to false. Otherwise the combined
                // span must fit in the area's OnceReadCnt: with OnceReadCnt 10, a package at
                // 100–105 can take address 108 (span 9) but not 112 (span 13).
                var regArea = GetRegArea(ioPackage.Register);
                if (regArea != null)
                {
                    return GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt;
                }
            }
            catch (Exception ex)
            {
                // Any failure while measuring the span is logged, and the address is refused.
                Logger.Error(ex.Message);
            }
            return false;
        }

        protected override Command.CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return BuildCmdInfo(ioPackage);
        }

        protected override Command.CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            // Logs each address as register name, register number, an optional ".ExAddress"
            // suffix, then ':' and the write value. Example: register D, number 100, no ExAddress
            // and value 5 log as "D100:5".
            Logger.Info(FullName + ", 写入" + string.Join(",", ioPackage.IoAddresses.Select(t => $"{t.Register}{t.RegNo}{(t.ExAddress == null ? "" : ("." + t.ExAddress))}:{t.GetWriteValue()}")));
            return BuildCmdInfo(ioPackage, CommandType.Write);
        }
        #endregion 构造命令

        #region 响应处理
        /// <summary>
        /// 读取响应
        /// </summary>
        protected override Command.InvokeResult ReadResponseHandler(Command.DeviceCommand deviceCommand, byte[] data)
        {
            // Read and write replies share one subclass handler.
            return HandleResponse(deviceCommand, data);
        }

        /// <summary>
        /// 写入响应
        /// </summary>
        protected override Command.InvokeResult WriteResponseHandler(Command.DeviceCommand deviceCommand, byte[] data)
        {
            return HandleResponse(deviceCommand, data);
        }

        protected abstract InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data);

        protected virtual bool ParsePackage(IOPackage packet, PlcResponseCommand msg)
        {
            // Collects a value per address, then pushes them all in a single UpdateIOTagValue call
            // at the end.
            List<IOTagValueInfo> iOTagValueInfos = new List<IOTagValueInfo>();
            // Every address's position in msg.Data is measured from this package start.
            int packageStart = GetPackageAddr(packet);
            var regArea = msg.RegArea;
            if (regArea.RegDataType == RegDataType.Bit)//读取的是位寄存器
            {
                // This is a bit area whose parent area is not a bit area, so each value is one bit
                // inside a word. The word at the address's offset is shifted right by BitNo and
                // masked with 1. Example: word 0x0005 with BitNo "2" gives (5 >> 2) & 1 = 1.
                if (regArea.ParentRegArea.RegDataType != RegDataType.Bit)//但是实际上并不是位寄存器，是变成了传位寄存器
                {
                    foreach (var item in packet.IoAddresses)
                    {
                        int offset = GetRegAddr(item) - packageStart;
                        var value = (msg.Data[offset] >> int.Parse(item.BitNo)) & 1;
                        iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, value));
                    }
                }
                else//并不是传位寄存器，直接是用的位寄存器
                {
                    try
                    {
                        // This is a true bit area, so msg.Data holds one element per bit. The
                        // index adds the package address modulo 16 to the address's distance from
                        // the package start. Example: a package address of 37 and an address at 40
                        // give index 3 + 5 = 8.
                        int offset = GetPackageAddr(packet) % 16;
                        foreach (var item in packet.IoAddresses)//处理里面的每个IOAddress
                        {
                            int index = GetRegAddr(item) - packageStart + offset;
                            var value = msg.Data[index];
                            iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, item.ConvertToUserTypeValue(value)));
                        }
                        iOTagValueInfos.ToArray();
                    }
                    catch
                    {
                        throw;
                    }
                }
            }
            else//非位寄存器，另外解释
            {
                // Treats the numeric value of RegDataType as a bit width and turns it into bytes
                // per register; a 16 gives 2.
                int count = ((int)regArea.RegDataType) / 8;
                List<byte> bytes = new List<byte>();
                foreach (var item in msg.Data)
                {
                    // Flattens the reply into bytes, keeping only the first count bytes of each
                    // element, so valBytes is indexed in bytes rather than in registers.
                    bytes.AddRange(BitConverter.GetBytes(item).Take(count));//只取有效数据
                }
                var valBytes = bytes.ToArray();
                foreach (var item in packet.IoAddresses)
                {
                    int offset = (GetRegAddr(item) - packageStart);
                    if (item.DataType == DataType.String)
                    {
                        string result = string.Empty;
                        List<Byte> b = new List<byte>();
                        // Takes item.Length registers starting at the address's offset, count
                        // bytes from each, and decodes them with the configured StringFormat. The
                        // raw bytes are also stored on the tag's StringIOTag as OriginalBytes.
                        for (int i = 0; i < item.Length; i++)
                        {
                            b.AddRange(BitConverter.GetBytes(msg.Data[offset + i]).Take(count));
                        }
                        result = GetEncoding(PlcProtocolConfig.StringFormat).GetString(b.ToArray());
                        ((IoTags.Values.Where(t => t.Address == item).FirstOrDefault() as StringIOTag)).OriginalBytes = b.ToArray();
                        iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, result));
                        continue;
                    }
                    // The switch chooses a decoding from the value's total bit width, the number
                    // of registers times the area's address width. Example: Length 2 in a 16-bit
                    // area gives 32, so the value is read from msg.Int32 at the same register
                    // offset.
                    var awidthValue = (int)regArea.AddressWidth;
                    switch (item.Length * awidthValue)
                    {
                        case 8:
                            if (item.DataType == DataType.BCD)
                            {
                                // For BCD, the byte is printed as two hex digits and parsed as a
                                // decimal number. Example: 0x25 becomes "25", which gives 25.
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, sbyte.Parse(BitConverter.GetBytes(msg.Short[offset])[0].ToString("X2"))));
                                break;
                            }
                            if (item.DataType == DataType.Long)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.ULong)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Int16)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Uint16)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Int32)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Float)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Double)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Undefined)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.SByte)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Byte)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, valBytes[offset]));
                                break;
                            }
                            Logger.Error($"{item.Register} {item.RegNo} {item.DataType} 8位数据不支持{item.DataType}类型 ");
                            break;
                        case 16:
                            if (item.DataType == DataType.BCD)
                            {
                                // For BCD, the register is printed as four hex digits and parsed
                                // as a decimal number. Example: 0x0250 becomes "0250", which gives
                                // 250; a nibble above 9 makes the parse throw FormatException.
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, uint.Parse(msg.Data[offset].ToString("X4"))));
                                break;
                            }
                            if (item.DataType == DataType.Long)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            if (item.DataType == DataType.ULong)
                            {
                                // These cases read the same 16 bits as unsigned. Example: short −1
                                // gives 65535.
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToUInt16(BitConverter.GetBytes(msg.Short[offset]), 0)));
                                break;
                            }
                            if (item.DataType == DataType.Uint16)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToUInt16(BitConverter.GetBytes(msg.Short[offset]), 0)));
                                break;
                            }
                            if (item.DataType == DataType.Uint32)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToUInt16(BitConverter.GetBytes(msg.Short[offset]), 0)));
                                break;
                            }
                            if (item.DataType == DataType.Int16)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Int32)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Float)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Double)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Undefined)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            if (item.DataType == DataType.SByte)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            if (item.DataType == DataType.Byte)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Short[offset]));
                                break;
                            }
                            Logger.Error($"{item.Register} {item.RegNo} {item.DataType} 16位数据不支持{item.DataType}类型 ");
                            break;
                        case 32:
                            if (item.DataType == DataType.BCD)
                            {
                                // For a 32-bit BCD, eight hex digits are parsed as decimal.
                                // Example: 0x00012345 gives 12345.
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, uint.Parse(msg.Int32[offset].ToString("X8"))));
                                break;
                            }
                            if (item.DataType == DataType.ULong)
                            {
                                // The signed 32-bit value is reinterpreted as unsigned, so −1
                                // gives 4294967295.
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToUInt32(BitConverter.GetBytes(msg.Int32[offset]), 0)));
                                break;
                            }
                            if (item.Length * awidthValue == 64)
                            {
                                if (item.DataType == DataType.Double || item.DataType == DataType.Float)
                                {
                                    iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToDouble(BitConverter.GetBytes(msg.Int64[offset]), 0)));
                                }
                                else
                                {
                                    iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToInt64(BitConverter.GetBytes(msg.Int32[offset]), 0)));
                                }
                            }
                            if (item.Length * awidthValue == 32)
                            {
                                if (item.DataType == DataType.Float)
                                {
                                    // The 32 bits are reinterpreted as an IEEE single, not
                                    // converted numerically. Example: 0x3F800000 gives 1.0f.
                                    iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToSingle(BitConverter.GetBytes(msg.Int32[offset]), 0)));
                                }
                                else if (item.DataType == DataType.Double)
                                {
                                    iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, (double)BitConverter.ToSingle(BitConverter.GetBytes(msg.Int32[offset]), 0)));
                                }
                                else
                                {
                                    iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToInt32(BitConverter.GetBytes(msg.Int32[offset]), 0)));
                                }
                            }
                            if (item.Length * awidthValue == 16)
                            {

                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToInt16(BitConverter.GetBytes((ushort)msg.Data[offset]), 0)));
                            }
                            if (item.Length * awidthValue == 8)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, (sbyte)(msg.Data[offset] & 0xFF)));
                            }
                            break;
                        case 64:
                            if (item.DataType == DataType.Double)
                            {
                                // For a 64-bit Double, the eight bytes are reinterpreted as an
                                // IEEE double; other types that are not BCD keep the raw Int64.
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, BitConverter.ToDouble(BitConverter.GetBytes(msg.Int64[offset]), 0)));
                            }
                            else if (item.DataType == DataType.BCD)
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, ulong.Parse(msg.Int64[offset].ToString("X8"))));
                            }
                            else
                            {
                                iOTagValueInfos.Add(new IOTagValueInfo(item.TagId, msg.Int64[offset]));
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // Returns true only when at least one address produced a value; in that case the tags
            // are updated first.
            if (iOTagValueInfos.Count > 0)
            {
                //更新对应Tag的新值
                UpdateIOTagValue(iOTagValueInfos.ToArray());
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取Package起始偏移量（地址 + 张传位偏移）
        /// </summary>
        public virtual int GetPackageAddr(IOPackage packet)
        {
            // The area is looked up from the package's register name, so an unknown name throws
            // here.
            var regArea = GetRegArea(packet.Register);

            string packageAddress = packet.Register + packet.StartAddress;
            // When the parent area is bit-addressed, the start is rounded down to a multiple of
            // 16, the first bit of its word. Example: 37 becomes 37 − 5 = 32.
            if (regArea.ParentRegArea.RegDataType == RegDataType.Bit)//那么起始地址应该是一个字地址
            {
                var val = ExTool.ExTool.AddrParse(packageAddress, regArea.AddressType);//获取起始地址
                return val - val % 16;
            }
            return ExTool.ExTool.AddrParse(packageAddress, regArea.AddressType);
        }

        public virtual int GetPackageStartAddr(IOPackage ioPackage)
        {
            // Returns the lowest register address among the package's addresses; First throws on
            // an empty package.
            return ioPackage.IoAddresses.Select(t => GetRegAddr(t)).OrderBy(t => t).First();
        }

        /// <summary>
        /// 获取IoAddress定义的寄存器号（地址 + 张传位偏移）
        /// </summary>
        public virtual int GetRegAddr(IOAddress iOAddress)
        {
            // The register name and RegNo are joined and parsed in the area's AddressType, so the
            // same text can give different numbers in areas with different bases.
            var regArea = GetRegArea(iOAddress.Register);

            var regAddress = iOAddress.Register + iOAddress.RegNo;
            var regType = regArea.RegDataType;
            return ExTool.ExTool.AddrParse(regAddress, regArea.AddressType);
        }

        /// <summary>
        /// The word read for a Boolean written to a bit of a word register (D_Bit), with only
        /// that bit set or cleared as the package's first address asks.
        /// </summary>
        protected static int GetWordWithWriteBit(IOPackage packet, int word)
        {
            // Only the first address of the package is used. The word keeps all its other bits.
            // Example: word 0x00F0 with BitNo "1" set on gives 0x00F2, and with BitNo "4" set off
            // gives 0x00E0.
            var item = packet.IoAddresses[0];
            item.GetWriteValue(out bool on);
            int bit = 1 << int.Parse(item.BitNo);
            return on ? word | bit : word & ~bit;
        }

        /// <summary>
        /// 获取编写数据
        /// </summary>
        protected virtual List<int> GetWritePara(IOPackage packet)
        {
            List<int> list = new List<int>();
            // The area comes from the first address, so an empty package throws here, and every
            // address is encoded with that one area's settings.
            var regArea = GetRegArea(packet.IoAddresses[0].Register);
            list.AddRange(GetWritePara(packet, regArea));
            return list;
        }

        /// <summary>
        /// 获取编写数据
        /// </summary>
        protected virtual List<int> GetWritePara(IOPackage packet, RegArea regArea)
        {
            List<int> list = new List<int>();
            // Sorting by register address makes the returned words follow the register order
            // regardless of the order the addresses were added.
            foreach (var item in packet.IoAddresses.OrderBy(t => GetRegAddr(t)).ToList())
            {
                // Bytes per register, rounded up from the area's bit width: 16 gives 2 and 8 gives
                // 1.
                int Length = (int)Math.Ceiling((int)regArea.RegDataType / 8d);
                if (item.DataType == DataType.Undefined || item.DataType == DataType.Boolean)
                {
                    // Boolean and Undefined values are sent as 1 or 0 in a single list entry.
                    item.GetWriteValue(out bool val);
                    list.Add(val ? 1 : 0);
                }
                else if (item.DataType == DataType.String)
                {
                    item.GetWriteValue(out string val);
                    var rval = GetEncoding(PlcProtocolConfig.StringFormat).GetBytes(val);
                    var iOTag = (IoTags.Values.Where(t => t.Address == item).FirstOrDefault()) as StringIOTag;
                    // Bytes stored in OriginalWriteBytes replace the encoded text, for one write
                    // only, because they are cleared right after use.
                    if (iOTag != null && iOTag.OriginalWriteBytes != null)
                    {
                        rval = iOTag.OriginalWriteBytes;
                        iOTag.OriginalWriteBytes = null;
                    }

                    // The text is copied into a zeroed buffer and cut to item.Length registers'
                    // worth of bytes, so short strings are padded with zeros and long ones are
                    // truncated. Example: "AB" with item.Length 3 and 2 bytes per register gives
                    // 41 42 00 00 00 00, which becomes the words 0x4241, 0 and 0 on a
                    // little-endian host.
                    var rvalbytes = new byte[1024 * 10];
                    int count = 0;
                    Array.Copy(rval, rvalbytes, rval.Length);
                    rval = rvalbytes.Take(item.Length * Length).ToArray();
                    for (int i = 0; i < rval.Length && count < item.Length; count++)
                    {
                        if (Length == 1)
                        {
                            list.Add(rval[i]);
                        }
                        else if (Length == 2)
                        {
                            list.Add(BitConverter.ToUInt16(rval, i));
                        }
                        else
                        {
                            list.Add(BitConverter.ToInt32(rval, i));
                        }
                        i += Length;
                    }
                }
                else
                {
                    byte[] bytes = null;
                    if (item.DataType == DataType.Long)
                    {
                        item.GetWriteValue(out long val);
                        bytes = BitConverter.GetBytes(val);
                    }
                    else if (item.DataType == DataType.ULong)
                    {
                        item.GetWriteValue(out ulong val);
                        bytes = BitConverter.GetBytes(val);
                    }
                    else if (item.DataType == DataType.Double)
                    {
                        // A Double held in 4 bytes is clamped to the single-precision range and
                        // sent as a float, so values beyond that range do not overflow to
                        // infinity.
                        if ((item.Length * Length) == 4)
                        {
                            item.GetWriteValue(out double value);
                            float val = (float)Math.Min(3.4028234663852886E+38, value);
                            val = (float)Math.Max(float.MinValue, val);
                            bytes = BitConverter.GetBytes(val);
                        }
                        else
                        {
                            item.GetWriteValue(out double val);
                            bytes = BitConverter.GetBytes(val);
                        }
                    }
                    else if (item.DataType == DataType.BCD)
                    {
                        item.GetWriteValue(out long val);
                        if (item.DataType == DataType.BCD)
                        {
                            // The value's decimal text is passed to HexToInt before the bytes are
                            // taken.
                            val = ExTool.ExTool.HexToInt(val.ToString());
                        }
                        bytes = BitConverter.GetBytes(val);
                    }
                    else if (item.DataType == DataType.SByte)
                    {
                        item.GetWriteValue(out sbyte val);
                        bytes = new byte[] { (byte)val };
                    }
                    else if (item.DataType == DataType.Byte)
                    {
                        item.GetWriteValue(out byte val);
                        bytes = new byte[] { val };
                    }
                    else if (item.DataType == DataType.Int16)
                    {
                        item.GetWriteValue(out Int16 val);
                        bytes = BitConverter.GetBytes(val);
                    }
                    else if (item.DataType == DataType.Uint16)
                    {
                        item.GetWriteValue(out UInt16 val);
                        bytes = BitConverter.GetBytes(val);
                    }
                    else if (item.DataType == DataType.Int32)
                    {
                        item.GetWriteValue(out Int32 val);
                        bytes = BitConverter.GetBytes(val);
                    }
                    else if (item.DataType == DataType.Uint32)
                    {
                        item.GetWriteValue(out UInt32 val);
                        bytes = BitConverter.GetBytes(val);
                    }
                    else if (item.DataType == DataType.Float)
                    {
                        item.GetWriteValue(out Single val);
                        bytes = BitConverter.GetBytes(val);
                    }
                    else
                    {
                        Logger.Error("使用了不支持的数据类型");
                    }
                    // Cuts the value's bytes to the width that the address occupies: an Int32 in a
                    // single 2-byte register keeps only its low 2 bytes.
                    bytes = bytes.Take(Length * item.Length).ToArray();
                    // For H2_H1_L2_L1 areas, the whole byte array is reversed before it is split.
                    // Example: Int32 0x12345678 over two 2-byte registers splits as 0x5678 and
                    // 0x1234 normally, but as 0x3412 and 0x7856 after the reversal (on a
                    // little-endian host).
                    if (regArea.FourByteSeq == FourByteSeq.H2_H1_L2_L1)//需要交换来使得变为小端传输，这套仅针对四个字节
                    {
                        bytes = bytes.Reverse().ToArray();
                    }
                    for (int i = 0; i < Length * item.Length; i += Length)
                    {
                        var temp = bytes.Skip(i).Take(Length).ToList();
                        // For ASCII code in a BA area that is also H2_H1_L2_L1, each 2-byte
                        // register has its bytes swapped back.
                        if (Length == 2 && regArea.ASCIITowByteSeq == TowByteSeq.BA && CodeType == CodeType.ASCII && regArea.FourByteSeq == FourByteSeq.H2_H1_L2_L1)
                        {
                            temp.Reverse();
                        }
                        // Each chunk is padded with zeros to 4 bytes so it can be read as one
                        // Int32 list entry.
                        for (int k = temp.Count; k < 4; k++)
                        {
                            temp.Add(0);
                        }
                        list.Add(BitConverter.ToInt32(temp.ToArray(), 0));
                    }
                }
            }
            return list;
        }

        #endregion 响应处理

        public override ZALVIRIO.SCADA.IOCore.Channel.Channel CreateDefalutChannel()
        {
            var channel = base.CreateDefalutChannel();
            // When the device type has drive info, a network channel gets its default IP and port;
            // any other channel type, or a device with no info, keeps the base defaults.
            var driveInfo = DriveInfo.GetDriveInfo(DeviceType);
            if (driveInfo == null)
            {
                return channel;
            }
            var netConfig = channel.RemoteConfig as ZALVIRIO.SCADA.IOCore.Channel.Net.NetConfig;
            if (netConfig != null)
            {
                netConfig.Ip = driveInfo.DefaultIp;
                netConfig.Port = driveInfo.DefaultPort;
            }
            return channel;
        }

        #region 封包解包
        protected override ZALVIRIO.SCADA.IOCore.Command.InvokeResult Connect()
        {
            // The receive buffer is emptied before reconnecting, so bytes left from an earlier
            // session are not read as part of the next reply.
            this.IOController?.ReceiveBuffer?.Clear();
            return base.Connect();
        }
        #endregion 封包 解包

        public Encoding GetEncoding(StringFormat stringFormat)
        {
            return Encoding.GetEncoding(stringFormatEncoding[stringFormat]);
        }
    }
}
