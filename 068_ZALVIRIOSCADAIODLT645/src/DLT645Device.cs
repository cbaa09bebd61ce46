/*
 * Reads single values from an electricity meter over DL/T 645 by sending one request frame per tag
 * and decoding the reply. A fixed table built in the constructor maps each register name to a
 * four-byte data identifier, a data length and a decimal-place count. CreateReadCommand looks up
 * the package's register, CreateCommand turns it into a frame addressed to
 * DLT645Config.MeterAddress, and the response-length delegate works out how many bytes the reply
 * needs. ReadResponseHandler then checks the reply's address and identifier against the same table
 * entry, turns the data bytes into a number and stores it on the first address's tag. DLT645Config
 * must be set before any read, since both frame building and reply matching use its MeterAddress.
 * Neither write method builds or handles a frame; both return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.DLT645
{
    /// <summary>
    /// Describes one readable register: ByteCount is the number of data bytes after the identifier
    /// in a reply, DecimalPlaces is how many of the resulting hex digits fall after the decimal
    /// point, and FunctionCode is the four identifier bytes stored most significant first.
    /// </summary>
    internal class DLT645DetectionItem
    {
        /// <summary>
        /// 小数位数
        /// </summary>
        public int DecimalPlaces { get; set; }
        /// <summary>
        /// 数据长度
        /// </summary>
        public int ByteCount { get; set; }
        /// <summary>
        /// 功能码
        /// </summary>
        public List<byte> FunctionCode { get; set; }
    }

    public class DLT645Device : RealDevice
    {
        /// <summary>
        /// 所有功能码及其份数
        /// </summary>
        private Dictionary<string, DLT645DetectionItem> FuntionCode
        {
            get;
        }

        /// <summary>
        /// 获取可用功能码
        /// </summary>
        /// <returns></returns>
        public List<string> GetRegisters()
        {
            // Returns the register names in the table; only these names can be used, since every
            // lookup by Register indexes the dictionary directly and throws KeyNotFoundException
            // for any other name.
            return FuntionCode.Select(t => t.Key).ToList();
        }

        /// <summary>
        /// Full type name plus the module file name, recomputed on each get; the setter discards
        /// any value, so this stays fixed.
        /// </summary>
        public override string ClassType { get => typeof(DLT645Device).FullName + "," + typeof(DLT645Device).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// Hidden from JSON so the config is serialized once, through ProtocolConfig.
        /// </summary>
        [JsonIgnore]
        internal DLT645Config DLT645Config { get; private set; }

        /// <summary>
        /// The as cast means assigning any other ProtocolConfig type leaves DLT645Config null, and
        /// reads then throw NullReferenceException when they reach MeterAddress.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => DLT645Config; set => DLT645Config = value as DLT645Config; }

        /// <summary>
        /// Throws NotSupportedException on every access instead of giving a length.
        /// </summary>
        public override int MaxWritePackageLength => throw new NotSupportedException();

        /// <summary>
        /// DLT645协议不能添加到已有包
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Always false, so no address joins an existing read package; ReadResponseHandler and
            // CreateReadCommand rely on this by using only the package's first address and its
            // Register.
            return false;
        }

        public DLT645Device()
        {
            // Dictionary.Add throws on a repeated name, so a new entry needs a name not yet used;
            // identifiers are written most significant byte first and reversed when framed.
            Dictionary<string, DLT645DetectionItem> dic = new Dictionary<string, DLT645DetectionItem>();
            // Energy readings: four data bytes give eight BCD digits, and two decimals turn
            // 12345678 into 123456.78.
            dic.Add("当前组合有功总电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 0, 0 } });
            dic.Add("当前组合有功费率1电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 1, 0 } });
            dic.Add("当前组合有功费率2电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 2, 0 } });
            dic.Add("当前组合有功费率3电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 3, 0 } });
            dic.Add("当前组合有功费率4电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 4, 0 } });
            dic.Add("当前组合有功费率5电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 5, 0 } });
            dic.Add("当前组合有功费率6电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 6, 0 } });
            dic.Add("当前组合有功费率7电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 7, 0 } });
            dic.Add("当前组合有功费率8电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 8, 0 } });
            dic.Add("上1结算日组合有功总电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 0, 1 } });
            dic.Add("上1结算日组合有功费率1电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 1, 1 } });
            dic.Add("上1结算日组合有功费率2电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 2, 1 } });
            dic.Add("上1结算日组合有功费率3电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 3, 1 } });
            dic.Add("上1结算日组合有功费率4电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 4, 1 } });
            dic.Add("上1结算日组合有功费率5电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 5, 1 } });
            dic.Add("上1结算日组合有功费率6电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 6, 1 } });
            dic.Add("上1结算日组合有功费率7电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 7, 1 } });
            dic.Add("上1结算日组合有功费率8电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 0, 8, 1 } });

            dic.Add("上1结算日正向有功总电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 0, 1 } });
            dic.Add("上1结算日正向有功费率1能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 1, 1 } });
            dic.Add("上1结算日正向有功费率2能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 2, 1 } });
            dic.Add("上1结算日正向有功费率3能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 3, 1 } });
            dic.Add("上1结算日正向有功费率4能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 4, 1 } });
            dic.Add("上1结算日正向有功费率5能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 5, 1 } });
            dic.Add("上1结算日正向有功费率6能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 6, 1 } });
            dic.Add("上1结算日正向有功费率7能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 7, 1 } });
            dic.Add("上1结算日正向有功费率8能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 8, 1 } });

            // Voltage: two bytes give four digits with one decimal, so 2200 reads as 220.0.
            dic.Add("A相电压", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 1, FunctionCode = new List<byte>() { 2, 1, 1, 0 } });
            dic.Add("B相电压", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 1, FunctionCode = new List<byte>() { 2, 1, 2, 0 } });
            dic.Add("C相电压", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 1, FunctionCode = new List<byte>() { 2, 1, 3, 0 } });
            // Current: three bytes with three decimals, so 001234 reads as 1.234.
            dic.Add("A相电流", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 3, FunctionCode = new List<byte>() { 2, 2, 1, 0 } });
            dic.Add("B相电流", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 3, FunctionCode = new List<byte>() { 2, 2, 2, 0 } });
            dic.Add("C相电流", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 3, FunctionCode = new List<byte>() { 2, 2, 3, 0 } });
            // Power entries use three bytes and four decimals; those whose names end in 有功功率 or
            // 无功功率 are read as signed in ReadResponseHandler, the 视在功率 ones as unsigned.
            dic.Add("瞬时总有功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 3, 0, 0 } });
            dic.Add("瞬时A相有功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 3, 1, 0 } });
            dic.Add("瞬时B相有功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 3, 2, 0 } });
            dic.Add("瞬时C相有功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 3, 3, 0 } });
            dic.Add("瞬时总视在功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 5, 0, 0 } });
            dic.Add("A相视在功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 5, 1, 0 } });
            dic.Add("B相视在功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 5, 2, 0 } });
            dic.Add("C相视在功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 5, 3, 0 } });
            // Power factor: two bytes with three decimals, so 0985 reads as 0.985.
            dic.Add("总功率因数", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 3, FunctionCode = new List<byte>() { 2, 6, 0, 0 } });
            dic.Add("A相功率因素", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 3, FunctionCode = new List<byte>() { 2, 6, 1, 0 } });
            dic.Add("B相功率因素", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 3, FunctionCode = new List<byte>() { 2, 6, 2, 0 } });
            dic.Add("C相功率因素", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 3, FunctionCode = new List<byte>() { 2, 6, 3, 0 } });
            dic.Add("正向有功总电量", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 1, 0, 0 } });
            dic.Add("反向有功总电量", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 2, 0, 0 } });
            //当前相角数据
            dic.Add("A相相角", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 1, FunctionCode = new List<byte>() { 2, 7, 1, 0 } });
            dic.Add("B相相角", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 1, FunctionCode = new List<byte>() { 2, 7, 2, 0 } });
            dic.Add("C相相角", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 1, FunctionCode = new List<byte>() { 2, 7, 3, 0 } });
            dic.Add("瞬时总无功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 4, 0, 0 } });
            dic.Add("A相无功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 4, 1, 0 } });
            dic.Add("B相无功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 4, 2, 0 } });
            dic.Add("C相无功功率", new DLT645DetectionItem { ByteCount = 3, DecimalPlaces = 4, FunctionCode = new List<byte>() { 2, 4, 3, 0 } });
            dic.Add("频率", new DLT645DetectionItem { ByteCount = 2, DecimalPlaces = 2, FunctionCode = new List<byte>() { 2, 0x80, 0, 2 } });
            dic.Add("组合无功1总电能", new DLT645DetectionItem { ByteCount = 4, DecimalPlaces = 2, FunctionCode = new List<byte>() { 0, 3, 0, 0 } });
            FuntionCode = dic;
        }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            // Only defers to the base class; nothing specific to this protocol is set up here.
            base.Init();
        }

        /// <summary>
        /// 读响应处理
        /// </summary>
        /// <param name="deviceCommand">设备命令对象</param>
        /// <param name="data">响应数据</param>
        /// <returns>调用结果</returns>
        protected override InvokeResult ReadResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {

            // A null reply counts as not found and gives the length error. Any bytes before the
            // first 0x68 are dropped, and the 14-byte minimum covers the fixed part indexed below:
            // start byte, six address bytes, second 0x68, control byte, length byte and four
            // identifier bytes at positions 0 to 13.
            var startIndex = data == null ? -1 : data.ToList().IndexOf(0x68);//取以68开头
            if (startIndex < 0 || data.Length - startIndex < 14)
            {
                return new InvokeResult { IsSuccess = false, Message = "报文长度错误" };
            }
            data = data.Skip(startIndex).ToArray();
            // Address bytes arrive lowest first at positions 1 to 6; reading 6 down to 1 rebuilds
            // the 12-digit uppercase hex string, so 01 00 00 00 00 00 becomes 000000000001, which
            // must match MeterAddress exactly, including case.
            string adress = "";
            for (int i = 1; i < 7; i++)
            {
                adress += data[7 - i].ToString("X2");
            }
            // A reply for a different meter is reported as success without updating any tag.
            if (adress != DLT645Config.MeterAddress)
            {
                return new InvokeResult { IsSuccess = true, Message = null };
            }
            // Uses only the first address; an unknown register name throws here rather than
            // returning a failed result.
            var DetectionItem = FuntionCode[deviceCommand.IoPackage.IoAddresses[0].Register];
            // Data starts right after the identifier; a reply shorter than the entry's ByteCount
            // is a length error, and bytes after the data are not read here.
            var dataList = data.Skip(14).Take(DetectionItem.ByteCount).ToList();
            if (dataList.Count < DetectionItem.ByteCount)
            {
                return new InvokeResult { IsSuccess = false, Message = "报文长度错误" };
            }

            // Re-encodes the expected identifier the way CreateCommand sends it, adding 0x33 to
            // each byte and reversing, so A相电压 {2,1,1,0} becomes 33 34 34 35, then compares it
            // with reply positions 10 to 13.
            var functioncode = new List<byte>();
            foreach (var item in DetectionItem.FunctionCode)
            {
                functioncode.Add((byte)(item + 0x33));
            }
            functioncode.Reverse();
            var coderesponse = data.Skip(10).Take(4).ToList();

            // The reply is at least 14 bytes from its start here, so all four identifier bytes
            // exist.
            for (int tmpi = 0; tmpi < 4; tmpi++)
            {
                if (coderesponse[tmpi] != functioncode[tmpi])
                {
                    return new InvokeResult { IsSuccess = false, Message = "功能码错误" };
                }
            }

            var retstring = "";
            // Walks the data from its last byte to its first, so the most significant byte is
            // formatted first; each byte minus 0x33 is written as two hex digits, which for BCD
            // data are its two decimal digits. For A相电压 with data 33 55, 0x55-0x33 gives 22 and
            // 0x33-0x33 gives 00, so retstring is 2200.
            for (int i = 0; i < dataList.Count; i++)
            {
                var vv = dataList[DetectionItem.ByteCount - i - 1] - 0x33;
                // Only registers whose name ends in "有功功率" or "无功功率" have a sign bit, in the most
                // significant byte, which is the first one handled; the other items are read as
                // unsigned.
                if ((deviceCommand.IoPackage.IoAddresses[0].Register.EndsWith("有功功率")
                    || deviceCommand.IoPackage.IoAddresses[0].Register.EndsWith("无功功率")) && i == 0)
                {
                    // vv>>7 equals 1 only for values 0x80 to 0xFF, and the mask keeps the low
                    // seven bits; power bytes 81 23 45 after the offset give -012345, which parses
                    // below as -1.2345.
                    if ((vv >> 7) == 1)  //第一个字节的最高位为数据符号（正：0；负：1），其它位数值表示数据的绝对值
                    {
                        retstring = "-";
                    }
                    retstring += string.Format("{0:X2}", vv & 0x7f); // 计算方式是：（接收到的数据-H33）；按照低位在前高位在后的顺序排序
                }
                else
                {
                    // A byte below 0x33 makes vv negative and formats as eight hex digits, and a
                    // nibble above 9 gives A to F; either way the parse below fails.
                    retstring += string.Format("{0:X2}", vv); // 计算方式是：（接收到的数据-H33）；按照低位在前高位在后的顺序排序
                }
            }
            // The length check keeps Insert from getting a negative index; the point goes
            // DecimalPlaces digits from the right, so 2200 with one decimal becomes 220.0 and
            // -012345 with four becomes -01.2345.
            if (retstring.Length < DetectionItem.DecimalPlaces
                || !double.TryParse(retstring.Insert(retstring.Length - DetectionItem.DecimalPlaces, "."), out var vvv))
            {
                return new InvokeResult { IsSuccess = false, Message = "数据格式错误" };
            }
            // The parsed value goes only to the tag of the first address.
            UpdateIOTagValue(new IOTagValueInfo(deviceCommand.IoPackage.IoAddresses[0].TagId, vvv));

            return new InvokeResult { IsSuccess = true, Message = null };
        }

        /// <summary>
        /// 写响应处理
        /// </summary>
        /// <param name="deviceCommand">设备命令对象</param>
        /// <param name="data">响应数据</param>
        /// <returns>调用结果</returns>
        protected override InvokeResult WriteResponseHandler(DeviceCommand deviceCommand, byte[] data)
        {
            // Returns null instead of a result; no write reply is processed.
            return null;
        }

        /// <summary>
        /// DLT645协议不能添加到已有包
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Always false, as on the read side, so no address joins an existing write package.
            return false;
        }

        /// <summary>
        /// 创建读命令
        /// </summary>
        /// <param name="ioPackage">IO包</param>
        /// <returns>命令信息</returns>
        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // The first 14 bytes are asked for up front, and the delegate returns how many more
            // the frame needs. A frame is 10 header bytes, L data bytes with L taken from position
            // 9, a checksum and 0x16, so the remaining count is L + 2 minus the bytes already past
            // the header. For a frame starting at 0 with 14 bytes held and L = 6, that is 6 + 2 -
            // 4 = 4 more bytes.
            var resInfo = new ResponseInfo { ResponseType = ResponseType.LengthAndUnknownLength, Length = 14, ComputeLengthFromData = data => {
                var startIndex = data.ToList().IndexOf(0x68);
                // Without a start byte or a length byte yet, it asks for nothing more; Math.Max
                // keeps the count from going negative when more than the frame is already held.
                if (startIndex < 0 || data.Length < startIndex + 10)
                {
                    return 0;
                }
                return Math.Max(0, data[startIndex + 9] + 2 - (data.Length - 10 - startIndex));
                }
            };//决定接收包长度

            // The package's Register selects the table entry; an unknown name throws here.
            return new CommandInfo(CreateCommand(FuntionCode[ioPackage.Register].FunctionCode), CommandType.None, resInfo);
        }

        /// <summary>
        /// 获取设备报文
        /// </summary>
        /// <param name="functioncode">功能码List</param>
        /// <returns></returns>
        private List<byte> CreateCommand(List<byte> functioncode)
        {
            // Builds a 16-byte request: 0x68, six address bytes, 0x68, control byte 0x11, length
            // 4, four identifier bytes, checksum and 0x16.
            var listcmd = new List<byte>() { 0x68 };
            //添加表地址
            for (int i = 0; i < DLT645Config.MeterAddress.Length; i += 2)
            {
                // MeterAddress must be exactly 12 hex digits: the substrings count back from
                // position 12, so the address goes out lowest byte first (000000000001 becomes 01
                // 00 00 00 00 00), and any other length makes Substring throw.
                listcmd.Add(Convert.ToByte(DLT645Config.MeterAddress.Substring(12 - i - 2, 2), 16));
            }
            listcmd.Add(0x68);
            //控制码
            listcmd.Add(0x11);
            //数据域长度
            listcmd.Add(0x04);
            //实际功能码
            var code = new List<byte>();
            // Each identifier byte is offset by 0x33 and the order is reversed so the least
            // significant byte goes first; ReadResponseHandler repeats this to check replies.
            foreach (var item in functioncode)
            {
                code.Add((byte)(item + 0x33));
            }
            code.Reverse();
            listcmd.AddRange(code);
            //校验码
            var sum = ExTool.CheckSum(listcmd);
            // The checksum covers every byte added so far, from the first 0x68 through the last
            // identifier byte, and comes before the closing 0x16.
            listcmd.Add(sum);
            listcmd.Add(0x16);
            return listcmd;
        }

        /// <summary>
        /// 创建写命令
        /// </summary>
        /// <param name="ioPackage">IO包</param>
        /// <returns>命令信息</returns>
        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            // Returns null; no write frame is built.
            return null;
        }
    }
}
