using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.Micro500
{
    /// <summary>
    /// 罗克韦尔(AllenBradley) MicroLogix/Micro800 over EtherNet/IP (TCP 44818). Connect registers a
    /// session (0x65) and opens a connection (Forward Open in SendRRData 0x6F); every read and write
    /// is then a PCCC typed read (0xA2) or masked write (0xAB) built by CIPClassGeneric and sent as
    /// connected data (SendUnitData 0x70). Replies are taken by the 24-byte encapsulation header and
    /// its length field, and MicriLogixMessage decodes what follows the header.
    /// Register = data file type (O, I, S, B, N; "_Bit" areas take BitNo of a word), RegNo = element.
    /// </summary>
    public class Micro500Device : PlcDevice
    {
        /// <summary>Data-file number of each file type when the PLC keeps the default layout.</summary>
        private static readonly Dictionary<string, byte> DefaultFileNo = new Dictionary<string, byte>
        {
            { "O", 0 }, { "I", 1 }, { "S", 2 }, { "B", 3 }, { "N", 7 }
        };

        public override string ClassType { get => typeof(Micro500Device).FullName + "," + typeof(Micro500Device).Assembly.ManifestModule.Name; set { } }

        public override ProtocolConfig ProtocolConfig { get => Micro500Config; set => Micro500Config = value as Micro500Config; }

        [JsonIgnore]
        internal Micro500Config Micro500Config { get; private set; }

        [JsonIgnore]
        internal uint SessionID { get; private set; }

        [JsonIgnore]
        internal uint ConnectedID { get; private set; }

        [JsonIgnore]
        internal int OriginatorSerialNumber { get; private set; }

        private int _cmdIndex;

        public override void Init()
        {
            base.Init();
            CodeType = CodeType.Bin;
            RegAreas = new List<RegArea>();
            foreach (var area in new[] { "O", "I", "S", "B", "N" })
            {
                var word = new RegArea { AreaName = area, AreaDescription = $"{area}{DefaultFileNo[area]}:n", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Word, OnceReadCnt = 100, RegRanges = new List<RegRange> { new RegRange(0, 255) } };
                RegAreas.Add(word);
                // A bit of a word: read with the word, written alone under a one-bit mask.
                RegAreas.Add(new RegArea { AreaName = area + "_Bit", AreaDescription = $"{area}{DefaultFileNo[area]}:n/b", AddressType = AddressType.DEC, AddressWidth = AddressWidth.AddressLayoutInt16, RegDataType = RegDataType.Bit, OnceReadCnt = 100, ParentRegArea = word, RegRanges = new List<RegRange> { new RegRange(0, 255) } });
            }
        }

        /// <summary>The element number is RegNo itself.</summary>
        public override int GetRegAddr(IOAddress iOAddress)
        {
            return int.Parse(iOAddress.RegNo);
        }

        public override int GetPackageAddr(IOPackage packet)
        {
            return int.Parse(packet.StartAddress);
        }

        /// <summary>
        /// Registers the session and opens the connection the reads and writes travel on.
        /// </summary>
        protected override InvokeResult Connect()
        {
            var result = base.Connect();
            if (!result.IsSuccess)
            {
                return result;
            }
            try
            {
                var register = Exchange(Encapsulate(CIPCmd.RequestRegister, 0, new List<byte> { 0x01, 0x00, 0x00, 0x00 }));
                if (register != null && register.Length >= 28 && BitConverter.ToUInt32(register, 8) == 0)
                {
                    SessionID = BitConverter.ToUInt32(register, 4);
                    OriginatorSerialNumber = Math.Abs(Guid.NewGuid().GetHashCode());
                    var open = Exchange(Encapsulate(CIPCmd.RequestOpen, SessionID, ForwardOpen()));
                    // The O->T connection id follows the reply's service, status and size bytes.
                    if (open != null && open.Length >= 70 && open[42] == 0)
                    {
                        ConnectedID = BitConverter.ToUInt32(open, 44);
                        return new InvokeResult { IsSuccess = true };
                    }
                }
            }
            catch (Exception ex)
            {
                ZALVIRIO.SCADA.Common.Log.Logger.Error($"{FullName} CIP 连接失败:{ex.Message}");
            }
            OnNeedReset();
            return new InvokeResult { IsSuccess = false };
        }

        protected override CommandInfo BuildCmdInfo(IOPackage ioPackage, CommandType commandType = CommandType.Read)
        {
            var regArea = GetRegArea(ioPackage.Register);
            var fileArea = regArea.ParentRegArea;
            var index = (short)Interlocked.Increment(ref _cmdIndex);
            var generic = new CIPClassGeneric
            {
                AreaName = fileArea.AreaName,
                MicroLogixRegType = (MicroLogixRegTypes)Enum.Parse(typeof(MicroLogixRegTypes), fileArea.AreaName),
                CmdIndex = index,
                SlotCode = DefaultFileNo[fileArea.AreaName],
                OriginatorSerialNumber = OriginatorSerialNumber,
                CommandType = commandType,
                RequestAddress = GetPackageAddr(ioPackage),
                RequestBytes = (byte)(ioPackage.Length * (int)fileArea.AddressWidth / 8)
            };
            if (commandType == CommandType.Write)
            {
                var values = GetWritePara(ioPackage);
                var address = ioPackage.IoAddresses.First();
                generic.RequestAddress = GetPackageStartAddr(ioPackage);
                if (regArea.RegDataType == RegDataType.Bit)
                {
                    // Only the tag's bit is written; the other bits of the word stay as they are.
                    var mask = (short)(1 << int.Parse(address.BitNo));
                    generic.DataMask = new List<short> { mask };
                    generic.Data = new List<short> { values[0] == 0 ? (short)0 : mask };
                    generic.RequestBytes = 2;
                }
                else
                {
                    generic.DataMask = new List<short> { -1 };
                    generic.Data = values.Select(t => (short)t).ToList();
                    generic.RequestBytes = (byte)(generic.Data.Count * 2);
                }
            }

            var pccc = generic.Enconding();
            var unitData = new List<byte> { 0, 0, 0, 0, 0, 0, 0x02, 0x00, 0xA1, 0x00, 0x04, 0x00 };
            unitData.AddRange(BitConverter.GetBytes(ConnectedID));
            unitData.AddRange(new byte[] { 0xB1, 0x00 });
            unitData.AddRange(BitConverter.GetBytes((ushort)(pccc.Count + 2)));
            unitData.AddRange(BitConverter.GetBytes(index));
            unitData.AddRange(pccc);
            return new CommandInfo(Encapsulate(CIPCmd.RequestDataReadWrite, SessionID, unitData).ToArray(), commandType, HeaderAndLength());
        }

        protected override InvokeResult HandleResponse(DeviceCommand deviceCommand, byte[] data)
        {
            var message = new MicriLogixMessage(this, GetRegArea(deviceCommand.IoPackage.Register).ParentRegArea) { MessageBody = data.Skip(24).ToList() };
            if (message.ErrorMsg == null && deviceCommand.CommandType == CommandType.Read)
            {
                // ParsePackage tells a bit tag from a word tag by the tag's own area.
                message.RegArea = GetRegArea(deviceCommand.IoPackage.Register);
                return new InvokeResult { IsSuccess = ParsePackage(deviceCommand.IoPackage, message) };
            }
            return new InvokeResult { IsSuccess = message.ErrorMsg == null, Message = message.ErrorMsg };
        }

        /// <summary>An encapsulation frame: command, length, session, status, sender context, options, data.</summary>
        private static List<byte> Encapsulate(CIPCmd cmd, uint session, List<byte> data)
        {
            var frame = new List<byte>();
            frame.AddRange(BitConverter.GetBytes((ushort)cmd));
            frame.AddRange(BitConverter.GetBytes((ushort)data.Count));
            frame.AddRange(BitConverter.GetBytes(session));
            frame.AddRange(new byte[16]);
            frame.AddRange(data);
            return frame;
        }

        private static ResponseInfo HeaderAndLength() => new ResponseInfo
        {
            ResponseType = ResponseType.LengthAndUnknownLength,
            Length = 24,
            ComputeLengthFromData = data => BitConverter.ToUInt16(data, 2)
        };

        /// <summary>
        /// Forward Open (0x54) to the message router, unconnected in SendRRData: class-3 connection,
        /// vendor 0x051B and this originator's serial number.
        /// </summary>
        private List<byte> ForwardOpen()
        {
            var serial = BitConverter.GetBytes(OriginatorSerialNumber);
            return new List<byte>
            {
                0, 0, 0, 0, 0, 0, 0x02, 0x00, 0x00, 0x00, 0x00, 0x00, 0xB2, 0x00, 0x2E, 0x00,
                0x54, 0x02, 0x20, 0x06, 0x24, 0x01, 0x00, 0x00,
                0x02, 0x00, 0x00, 0x80, 0x01, 0x00, 0xFE, 0x80, 0x02, 0x00, 0x1B, 0x05,
                serial[0], serial[1], serial[2], serial[3],
                0x02, 0x00, 0x00, 0x00, 0x80, 0x84, 0x1E, 0x00, 0x02, 0x43, 0x80, 0x84, 0x1E, 0x00, 0x02, 0x43,
                0xA3, 0x02, 0x20, 0x02, 0x24, 0x01
            };
        }

        /// <summary>Sends one frame during Connect and waits up to twice Timeout (3 s when unset) for the whole reply.</summary>
        private byte[] Exchange(List<byte> request)
        {
            var buffer = IOController.ReceiveBuffer;
            buffer.Clear();
            IOController.Session.Write(request.ToArray());
            var end = DateTime.Now.AddMilliseconds(Timeout <= 0 ? 3000 : Timeout * 2);
            while (DateTime.Now < end)
            {
                if (buffer.Count >= 24)
                {
                    var header = new byte[4];
                    buffer.CopyTo(0, header, 0, 4);
                    var total = 24 + BitConverter.ToUInt16(header, 2);
                    if (buffer.Count >= total)
                    {
                        return buffer.GetAndRemoveRange(0, total);
                    }
                }
                Thread.Sleep(10);
            }
            return null;
        }
    }
}
