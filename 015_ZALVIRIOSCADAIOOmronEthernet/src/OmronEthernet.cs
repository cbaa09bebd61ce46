/*
 * Drives an Omron PLC over FINS on a network channel by turning IO packages into FINS frames and
 * turning reply bytes back into tag values. Init declares the addressable areas. BuildCmdInfo
 * resolves an area with GetRegArea, asks CreateCmd for an OmronEthernetCmd that carries the shared
 * ServerAddr bytes, fills in address, length and write data, and encodes the frame with an
 * expected reply length. Connect sets the local IP byte in ServerAddr; frames built before it
 * carry the initial value. HandleResponse wraps each reply in an OmronEthnetPMessage and passes
 * read results to ParsePackage.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.OmronEthernet
{
    public class OmronEthernet : PlcDevice
    {

        /// <summary>
        /// Four bytes copied into every frame right after the fixed header. CreateCmd hands this
        /// same list object to every command, and Connect overwrites its last byte. It is not
        /// serialized.
        /// </summary>
        [JsonIgnore]
        private List<byte> ServerAddr = new List<byte> { 0x00, 0x00, 0x00, 0x05 };

        /// <summary>
        /// Always reports this type's full name and module name. The setter discards any assigned
        /// value, so loaded configuration cannot change it.
        /// </summary>
        public override string ClassType
        {
            get
            {
                return typeof(OmronEthernet).FullName + "," + typeof(OmronEthernet).Assembly.ManifestModule.Name;
            }
            set
            {

            }
        }

        [JsonIgnore]
        internal OmronEthernetConfig OmronEthnetConfig { get; private set; }
        /// <summary>
        /// The config is stored only when it is an OmronEthernetConfig; any other type leaves
        /// OmronEthnetConfig null through the as cast.
        /// </summary>
        public override ProtocolConfig ProtocolConfig
        {
            get
            {
                return OmronEthnetConfig;
            }
            set
            {
                OmronEthnetConfig = value as OmronEthernetConfig;
            }
        }
        /// <summary>
        /// Adds the areas after base.Init. CIO, W and H appear twice: once as a bit area read up to
        /// 2048 bits per request, and once as a word area read up to 128 words. A exists only as
        /// bits, and D, T and C only as words. Every area declares addresses 0 to 1599.
        /// </summary>
        public override void Init()
        {
            base.Init();
            RegAreas.Add(new RegArea
            {
                AreaName = OmronAddress.CIO.ToString(),
                AreaDescription = "I/O位",
                AddressWidth = AddressWidth.BIT,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.DEC,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = OmronAddress.CIO.ToString(),
                AreaDescription = "I/O字",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                AddressType = AddressType.DEC,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = OmronAddress.W.ToString(),
                AreaDescription = "工作区域(W)",
                AddressWidth = AddressWidth.BIT,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.DEC,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            // The W, H and D word areas declare CDAB four-byte order; the other areas leave
            // FourByteSeq at its default.
            RegAreas.Add(new RegArea
            {
                AreaName = OmronAddress.W.ToString(),
                AreaDescription = "工作区域(W)字",
                AddressWidth = AddressWidth.Word,
                FourByteSeq = FourByteSeq.CDAB,
                RegDataType = RegDataType.Word,
                AddressType = AddressType.DEC,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = OmronAddress.H.ToString(),
                AreaDescription = "保持区(H)",
                AddressWidth = AddressWidth.BIT,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.DEC,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            // Named with the literal "H", which matches OmronAddress.H. GetRegArea returns this
            // area for the register name "HW".
            RegAreas.Add(new RegArea
            {
                AreaName = "H",
                AreaDescription = "保持区(H)字",
                AddressWidth = AddressWidth.Word,
                FourByteSeq = FourByteSeq.CDAB,
                RegDataType = RegDataType.Word,
                AddressType = AddressType.DEC,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = OmronAddress.D.ToString(),
                AreaDescription = "数据存储区(D)",
                AddressWidth = AddressWidth.Word,
                FourByteSeq = FourByteSeq.CDAB,
                RegDataType = RegDataType.Word,
                AddressType = AddressType.DEC,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            // T and C are word-only. Their names must still parse as OmronAddress members, because
            // Encoding turns AreaName into the area code with Enum.Parse.
            RegAreas.Add(new RegArea
            {
                AreaName = "T",
                AreaDescription = "定时器区(T)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                AddressType = AddressType.DEC,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = "C",
                AreaDescription = "计数器区(C)",
                AddressWidth = AddressWidth.Word,
                RegDataType = RegDataType.Word,
                AddressType = AddressType.DEC,
                OnceReadCnt = 128,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            RegAreas.Add(new RegArea
            {
                AreaName = OmronAddress.A.ToString(),
                AreaDescription = "辅助区(A)",
                AddressWidth = AddressWidth.BIT,
                RegDataType = RegDataType.BIT,
                AddressType = AddressType.DEC,
                OnceReadCnt = 2048,
                RegRanges = new List<RegRange>() { new RegRange(0, 1599) }
            });
            // FINS sends every word high byte first.
            RegAreas.ForEach(t => t.TowByteSeq = TowByteSeq.AB);
        }


        /// <summary>
        /// Builds no commands here. It only makes sure the command dictionary exists when there are
        /// groups, and with no groups it returns early and leaves the dictionary as it is.
        /// </summary>
        protected override void InitIoGroupCommand()
        {
            if (IoGroups.Count == 0)
            {
                return;
            }
            if (IoPackageCmdInfos == null)
            {
                IoPackageCmdInfos = new ConcurrentDictionary<IOPackage, List<CommandInfo>>();
            }
        }

        /// <summary>
        /// Only the first channel is checked. When it is a NetChannel, the fourth byte of the local
        /// endpoint address becomes the last ServerAddr byte before the base connect runs, so every
        /// frame encoded afterwards carries it.
        /// </summary>
        protected override InvokeResult Connect()
        {
            var net = Channels[0] as IOCore.Channel.Net.NetChannel;
            if (net != null)
            {
                ServerAddr[3] = net.LocalIpEndPoint.Address.GetAddressBytes()[3];
            }
            return base.Connect();
        }

        /// <summary>
        /// Counts built commands. Its value is cast to short for the frame's two sequence bytes, so
        /// past 32767 the cast wraps to negative values, e.g. 32768 is sent as 0x80, 0x00.
        /// </summary>
        [JsonIgnore]
        public int CmdIndex = 0;

        /// <summary>
        /// For reads, bit packages are widened to whole words, because Encoding's read path always
        /// uses the word area code. Writes keep the bit address so Encoding can split it into word
        /// and bit. The expected reply is 14 bytes plus two per word read, or 14 alone for a write.
        /// </summary>
        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            RegArea regArea = GetRegArea(ioPackage.Register);
            OmronEthernetCmd plcCmd = CreateCmd(regArea);
            // fins 指令不区分读写批量模式
            plcCmd.CommandType = commandType;
            CmdIndex++;
            ResponseInfo responseInfo;
            if (commandType == CommandType.Read)
            {
                var address = GetPackageAddr(ioPackage);

                if (regArea.RegDataType == RegDataType.BIT)
                {
                    // Example: a bit package that starts at register 10 with 40 bits gives address
                    // 160. That becomes Address 10 and DataLength ceil(40/16) = 3 words, so the
                    // reply should be 14 + 6 = 20 bytes.
                    plcCmd.Address = (int)Math.Floor((address) / 16.0);//除16向下舍入
                    plcCmd.DataLength = (int)Math.Ceiling(ioPackage.Length / 16.0); //除16向上舍入
                }
                else
                {
                    plcCmd.Address = address;
                    plcCmd.DataLength = ioPackage.Length;
                }
            }
            else
            {
                // A write starts at the first IO address. For bit areas this is a bit address
                // (RegNo*16+BitNo), which Encoding splits back into word and bit. Write data is
                // attached only for CommandType.Write.
                plcCmd.Address = GetRegAddr(ioPackage.IoAddresses.First());
                plcCmd.DataLength = ioPackage.Length;
                if (plcCmd.CommandType == CommandType.Write)
                {
                    plcCmd.WriteParams = GetWritePara(ioPackage);
                };
            }
            responseInfo = new ResponseInfo { ResponseType = ResponseType.ByLen };
            if (plcCmd.CommandType == CommandType.Read)
            {
                responseInfo.Length = 14 + plcCmd.DataLength * 2;
            }
            else
            {
                responseInfo.Length = 14;
            };
            plcCmd.CmdIndex = (short)CmdIndex;
            return new CommandInfo(plcCmd.Encoding().ToArray(), commandType, responseInfo);
        }

        /// <summary>
        /// For bit areas, RegNo and BitNo fold into one bit address: RegNo "100" with BitNo "5"
        /// gives 1605. Both must be decimal integers or int.Parse throws. Other areas use the base
        /// rule.
        /// </summary>
        public override int GetRegAddr(IOAddress iOAddress)
        {
            var regArea = GetRegArea(iOAddress.Register);
            if (regArea.RegDataType == RegDataType.BIT)
            {
                return int.Parse(iOAddress.RegNo) * 16 + int.Parse(iOAddress.BitNo);
            }
            else
            {
                return base.GetRegAddr(iOAddress);
            }
        }

        /// <summary>
        /// The register name is prefixed to the start address before AddrParse with the area's
        /// address type. For bit areas the result is scaled by 16 into a bit address, so a parsed
        /// start of 10 becomes 160, matching GetRegAddr's form with bit 0.
        /// </summary>
        public override int GetPackageAddr(IOPackage packet)
        {
            // 要判断 是否为位
            var regArea = GetRegArea(packet.Register);
            var s = packet.Register + packet.StartAddress;
            if (regArea.RegDataType == RegDataType.BIT)
            {
                return IOCore.ExTool.ExTool.AddrParse(s, regArea.AddressType) * 16;
            }
            else
            {
                return IOCore.ExTool.ExTool.AddrParse(s, regArea.AddressType);
            }
        }


        /// <summary>
        /// The message is tied to the package's area so decoding knows whether to expand words into
        /// bits. A read with no ErrorMsg succeeds according to ParsePackage. A write, or any reply
        /// with an error, succeeds exactly when ErrorMsg is null, and the error text is passed on.
        /// </summary>
        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            var omronEthnetPMessage = new OmronEthnetPMessage(this, GetRegArea(deviceCommand.IoPackage.Register)) { MessageBody = data.ToList() };
            if (omronEthnetPMessage.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
            {
                return new InvokeResult { IsSuccess = ParsePackage(deviceCommand.IoPackage, omronEthnetPMessage) };
            }
            else
            {
                return new InvokeResult { IsSuccess = omronEthnetPMessage.ErrorMsg == null, Message = omronEthnetPMessage.ErrorMsg };
            }
        }

        /// <summary>
        /// BuildCmdInfo overwrites the commandType argument afterwards. SrcDst receives the
        /// ServerAddr list reference itself, so every command sees later changes to it.
        /// </summary>
        internal OmronEthernetCmd CreateCmd(RegArea regArea, CommandType commandType = CommandType.Read)
        {
            return new OmronEthernetCmd
            {
                RegArea = regArea,
                CommandType = commandType,
                SrcDst = ServerAddr
            };
        }

        /// <summary>
        /// A register named "HW" resolves to the word-width H area, which is separate from the
        /// bit-width H area that shares the name; FirstOrDefault yields null if no such area
        /// exists. All other names go to the base lookup.
        /// </summary>
        public override RegArea GetRegArea(string areaName)
        {
            if (areaName == "HW")
            {
                return RegAreas.Where(t => t.AreaName == "H" && t.AddressWidth == AddressWidth.Word).FirstOrDefault();
            }
            else
            {
                return base.GetRegArea(areaName);
            }
        }
    }
}
