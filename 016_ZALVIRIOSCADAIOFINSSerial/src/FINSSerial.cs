/*
 * Talks to an Omron PLC over a serial line with FINS commands sent as ASCII hex text. Init
 * declares the readable memory areas and how much each request may cover. BuildCmdInfo turns a tag
 * package into a FINSSerialCmd, whose Encoding builds the frame. HandleResponse passes the
 * CR-terminated reply to FINSSerialMessage, and ParsePackage then spreads the read values over the
 * tags. Bit areas use internal addresses of word*16+bit, so GetRegAddr, GetPackageAddr and
 * BuildCmdInfo convert between bit and word addresses. CanAddToWriteIoPackage decides which word
 * tags may be merged into one write.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IO.OmronEthernet;

namespace ZALVIRIO.SCADA.IO.FINSSerial
{
    /// <summary>
    /// Fins串口设备
    /// </summary>
    public class FINSSerial : PlcDevice
    {
        /// <summary>
        /// 设备型号
        /// </summary>
        public override string ClassType { get => typeof(FINSSerial).FullName + "," + typeof(FINSSerial).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// 协议配置
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => FINSSerialConfig; set => FINSSerialConfig = value as FINSSerialConfig; }

        /// <summary>
        /// 初始化
        /// </summary>
        public override void Init()
        {
            base.Init();
            // Frames are exchanged as ASCII text rather than raw binary.
            CodeType = CodeType.ASCII;
            // Bit areas read up to 2048 bits per request, which equals the 128 words that word
            // areas read. Every area accepts register numbers 0 through 1599.
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.CIO.ToString(),
                AreaDescription = "I/O位",
                AddressWidth = AddressWidth.Bit1,
                RegDataType = RegDataType.bit,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.CIO.ToString(),
                AreaDescription = "I/O字",
                AddressWidth = AddressWidth.Bit16,
                RegDataType = RegDataType.int16,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 128,//2048(OmronBitAddress.CIO字)/16
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.W.ToString(),
                AreaDescription = "工作区域(W)",
                AddressWidth = AddressWidth.Bit1,
                RegDataType = RegDataType.bit,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            // W, H and D word areas set CDAB order, so 32-bit values combine their two words in
            // swapped word order.
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.W.ToString(),
                AreaDescription = "工作区域(W)字",
                AddressWidth = AddressWidth.Bit16,
                FourByteSeq = FourByteSeq.CDAB,
                RegDataType = RegDataType.int16,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 128,//OmronBitAddress.CIO字位/16
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });

            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.H.ToString(),
                AreaDescription = "保持区(H)",
                AddressWidth = AddressWidth.Bit1,
                RegDataType = RegDataType.bit,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            // This is the H word area that GetRegArea returns for the name "HW". The bit area
            // above shares the name H.
            RegAreas.Add(new RegArea()
            {
                AreaName = "H",
                AreaDescription = "保持区(H)字",
                AddressWidth = AddressWidth.Bit16,
                FourByteSeq = FourByteSeq.CDAB,
                RegDataType = RegDataType.int16,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 128,//2048(OmronBitAddress.CIO字位)/16
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.D.ToString(),
                AreaDescription = "数据存储区(D)",
                AddressWidth = AddressWidth.Bit16,
                FourByteSeq = FourByteSeq.CDAB,
                RegDataType = RegDataType.int16,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.T.ToString(),
                AreaDescription = "定时器区(T)",
                AddressWidth = AddressWidth.Bit16,
                RegDataType = RegDataType.int16,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.T.ToString(),
                AreaDescription = "计数器区(C)",
                AddressWidth = AddressWidth.Bit16,
                RegDataType = RegDataType.int16,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 128,//2048(OmronBitAddress.CIO字位)/16
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea()
            {
                AreaName = OmronAddress.A.ToString(),
                AreaDescription = "辅助区(A)",
                AddressWidth = AddressWidth.Bit1,
                RegDataType = RegDataType.bit,
                AddressType = AddressType.Decimal,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            // Host Link FINS sends every word as four hex digits, high byte first.
            RegAreas.ForEach(t => t.ASCIITowByteSeq = TowByteSeq.AB);
        }

        /// <summary>
        /// Excluded from JSON because the same object is already reachable through ProtocolConfig.
        /// </summary>
        [JsonIgnore]
        internal FINSSerialConfig FINSSerialConfig { get; private set; }

        /// <summary>
        /// 处理响应
        /// </summary>
        /// <param name="data"></param>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            // Decoding of the reply depends on the register area, so the area has to be resolved
            // before the message object is built.
            var regAreaInfo = GetRegArea(deviceCommand.IoPackage.Register);
            FINSSerialMessage serialMessage = new FINSSerialMessage(this, regAreaInfo) { MessageBody = data.ToList() };
            // A read succeeds only when the reply has no error and ParsePackage accepts the
            // values. Writes, and reads that fail to decode, report success simply when no error
            // message was set.
            return serialMessage.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read
                ? new InvokeResult()
                {
                    IsSuccess = ParsePackage(deviceCommand.IoPackage, serialMessage)
                }
                : new InvokeResult() { IsSuccess = serialMessage.ErrorMsg == null, Message = serialMessage.ErrorMsg };
        }

        /// <summary>
        /// 构建命令信息
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <returns></returns>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            var regAreaInfo = GetRegArea(ioPackage.Register);
            var cmd = CreateCmd(regAreaInfo);
            cmd.CommandType = commandType;

            if (commandType == CommandType.Read)
            {
                //组装读取命令
                var com1Address = GetPackageAddr(ioPackage);
                // A bit package is read as whole words. For example, StartAddress 10 gives a bit
                // address of 160, which becomes word 10. A Length of 20 bits rounds up to 2 words.
                if (regAreaInfo.RegDataType == RegDataType.bit)
                {
                    cmd.Address = (int)System.Math.Floor(com1Address / 16d);
                    cmd.DataLength = (int)System.Math.Ceiling(ioPackage.Length / 16d);
                }
                else
                {
                    cmd.Address = com1Address;
                    cmd.DataLength = ioPackage.Length;
                }
            }
            else
            {
                // Writes are not converted to words here. For bit areas, Encoding splits this
                // address into word (Address/16) and bit (Address%16).
                cmd.Address = GetPackageStartAddr(ioPackage);
                cmd.DataLength = ioPackage.Length;
                if (cmd.CommandType == CommandType.Write)
                {
                    //取写入的参数
                    cmd.WriteParams = GetWritePara(ioPackage);
                }
            }

            // A reply counts as complete once a carriage return arrives, matching the CR that ends
            // every frame.
            var responseInfos = new ResponseInfo()
            {
                ResponseType = ResponseType.MatchEnd,
                EndFlags = new byte[] { 0x0d }
            };
            return new CommandInfo(cmd.Encoding().ToArray(), commandType, new ResponseInfo[] { responseInfos });
        }

        /// <summary>
        /// 取寄存器地址
        /// </summary>
        /// <param name="iOAddress"></param>
        /// <returns></returns>
        public override int GetRegAddr(IOAddress iOAddress)
        {
            var regAreaInfo = GetRegArea(iOAddress.Register);
            // For bit areas the address is RegNo*16+BitNo. For example, RegNo 10 and BitNo 3 give
            // 163, the same scale that GetPackageAddr and CalcIOAddress use.
            return regAreaInfo.RegDataType == RegDataType.bit
                ? int.Parse(iOAddress.RegNo) * 16 + int.Parse(iOAddress.BitNo)
                : base.GetRegAddr(iOAddress);
        }

        /// <summary>
        /// 取包的地址
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        public override int GetPackageAddr(IOPackage packet)
        {
            var regAreaInfo = GetRegArea(packet.Register);
            var regAddr = $"{packet.Register}{packet.StartAddress}";
            // StartAddress counts words, so bit areas multiply it by 16 to reach the bit-address
            // scale.
            return regAreaInfo.RegDataType == RegDataType.bit
                ? regAddr.AddrParse(regAreaInfo.AddressType) * 16
                : regAddr.AddrParse(regAreaInfo.AddressType);
        }

        /// <summary>
        /// 创建命令
        /// </summary>
        /// <param name="regArea"></param>
        /// <param name="commandType"></param>
        /// <returns></returns>
        internal FINSSerialCmd CreateCmd(RegArea regArea, CommandType commandType = CommandType.Read)
        {
            return new FINSSerialCmd() { RegArea = regArea, CommandType = commandType };
        }

        public override RegArea GetRegArea(string areaName)
        {
            // "HW" is not a stored area name. It selects the 16-bit entry among the areas named H,
            // which the base lookup by name alone could not tell apart.
            if (areaName == "HW")
            {
                return RegAreas.Where(t => t.AreaName == "H" && t.AddressWidth == AddressWidth.Bit16).FirstOrDefault();
            }
            return base.GetRegArea(areaName);
        }

        /// <summary>
        /// 追加判断
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <param name="ioAddress"></param>
        /// <returns></returns>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Any exception is logged and the tag is then treated as not mergeable.
            try
            {
                if (ioPackage.Register != ioAddress.Register) return false;
                RegArea regArea = GetRegArea(ioPackage.Register);

                if (regArea != null)
                {
                    // Bit tags are never merged, so each bit write goes out as its own package.
                    if (regArea.RegDataType == RegDataType.bit) return false;
                    // The merged length may use at most 60% of OnceReadCnt. For 128-word areas
                    // that limit is 76.8, so up to 76 registers are allowed.
                    if (GetCombineLength(ioPackage, ioAddress) <= regArea.OnceReadCnt * 0.6)
                    {
                        // The tag must touch the package at either end. Its end may equal the
                        // package start, or the package end may equal the tag's start.
                        if (GetRegEndAddr(ioAddress) == GetPackageStartAddr(ioPackage) ||
                            GetPackageEndAddr(ioPackage) == GetRegAddr(ioAddress))
                            return true;
                    }
                }
            }
            catch (System.Exception e)
            {
                ZALVIRIO.SCADA.Common.Log.Logger.Error(e.Message);
            }
            return false;
        }
        /// <summary>
        /// 获取包结束地址
        /// </summary>
        /// <param name="ioPackage"></param>
        /// <returns></returns>
        protected int GetPackageEndAddr(IOPackage ioPackage)
        {
            // The end is taken from the tag with the highest address. It is one past its last
            // register, for example RegNo 100 with Length 2 gives 102. An empty package throws
            // here.
            var maxAddress = ioPackage.IoAddresses.OrderByDescending(t => GetRegAddr(t)).First();
            return int.Parse(maxAddress.RegNo) + maxAddress.Length;
        }

        /// <summary>
        /// 获取点位结束地址
        /// </summary>
        /// <param name="address"></param>
        /// <returns></returns>
        protected int GetRegEndAddr(IOAddress address)
        {
            // One past the tag's last register, computed from the raw RegNo without the bit
            // scaling used by GetRegAddr.
            return int.Parse(address.RegNo) + address.Length;
        }
    }
}
