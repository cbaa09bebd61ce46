/*
 * Talks to a touch-panel device over TCP by sending Modbus RTU commands inside a six-byte Modbus
 * TCP style header. The constructor declares the tag areas LB (bits) and LW and RW (16-bit words),
 * and CreateCmd maps a tag to the device's own area and address through WeiNViewAddress. ReadNReg
 * calls SendCmd directly, and WriteReg passes its command to SendWriteCmd. SendCmd holds the lock
 * on Comm, replaces the RTU CRC with the header, and strips the header from the reply. It then
 * appends a fresh CRC so ModbusRtuMessage can parse the reply as an RTU frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SCADA.Attr;
using SCADA.Drive.Modbus;
using System.ComponentModel;

namespace SCADA.Drive.WEINVIEW
{
    [Company("台达(Delta)")]
    [DisplayName("威纶通触摸屏")]
    [Description("此协议 支持 威纶通 触摸屏通信,默认端口8000,地址2")]
    [DefaultCommWay(typeof(Comm.TcpComm), Port = 8000)]
    public class WeiNViewHMI : BaseProtocol
    {
        /// <summary>
        /// Transaction number written big-endian into the first two header bytes. It rises by one
        /// after every command, including failed ones, and wraps from 65535 to 0.
        /// </summary>
        ushort cmdIndex = 0;

        /// <summary>
        /// Every area takes decimal addresses: LB is bit-wide over 0 to 0xFFFF, LW is 16-bit over 0
        /// to 9999, and RW is 16-bit over 0 to 55535.
        /// </summary>
        public WeiNViewHMI(Comm.IComm comm, int address) : base(comm, address)
        {
            this.CodeType = CodeType.Bin;
            this.RegAreas.Add(new RegArea
            {
                AreaName = "LB",
                RegSample = "LB0~20",
                AreaDescription = "",
                AddressWidth = AddressWidth.AddressLayoutBit,
                AddressType = AddressType.DEC,
                RegDataType = RegDataType.Bit,
                RegRanges = new() {
                        new RegRange(0, 0xFFFF),//05	Force Single Coil
                    }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "LW",
                RegSample = "LW0~20",
                AreaDescription = "",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                AddressType = AddressType.DEC,
                RegDataType = RegDataType.Word,
                RegRanges = new() {
                        new RegRange(0, 9999),//03	Read  Holding Registers 读保持寄存器
                    }
            });
            this.RegAreas.Add(new RegArea
            {
                AreaName = "RW",
                RegSample = "RW0~20",
                AreaDescription = "",
                AddressWidth = AddressWidth.AddressLayoutInt16,
                AddressType = AddressType.DEC,
                RegDataType = RegDataType.Word,
                RegRanges = new() {
                        new RegRange(0, 55535),//03	Read  Holding Registers 读保持寄存器
                    }
            });
        }

        /// <summary>
        /// A null or empty address string means device address 0. Any other text goes through
        /// int.Parse, which throws if it is not a whole number.
        /// </summary>
        public WeiNViewHMI(Comm.IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {
        }


        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            var cmdBuffer = new ModbusRtuMessage(this, cmd.RegArea) { Log = Log };
            // Locking the shared Comm keeps each request together with its reply and also guards
            // cmdIndex, so threads using the same connection cannot interleave frames.
            lock (Comm)
            {
                try
                {
                    List<byte> buf = cmd.Encoding().ToList();
                    // Drops the two trailing CRC bytes of the RTU encoding, because the header
                    // below takes their place.
                    buf.RemoveRange(buf.Count - 2, 2);
                    // The list initializer reads buf.Count before InsertRange runs, so the length
                    // field counts only the unit address plus the PDU. For example, an 8-byte RTU
                    // read frame leaves 6 bytes, and the header becomes index-high, index-low, 0,
                    // 0, 0, 6.
                    buf.InsertRange(0, new List<byte>()
                    {
                        (byte)(cmdIndex >> 8 & 0xFF),
                        (byte)(cmdIndex & 0xFF),
                        0x00,
                        0x00,
                        (byte)(buf.Count >> 8),
                        (byte)(buf.Count & 0xFF),
                    });

                    // The reply is read as a fixed 6-byte header followed by a part whose length
                    // comes from bytes[5], the low byte of the header's length field.
                    var bytes = Comm.ReadBytes(buf, new SCADA.Comm.ResponseInfo(SCADA.Comm.ResponseType.LengthAndUnknownLength)
                    {
                        Length = 6,//6个字节的消息头
                        ComputeLengthFromData = (bytes) => { return bytes[5]; }
                    });
                    if (bytes?.Count >= 6)
                    {
                        List<byte> rev = bytes.Skip(6).ToList();
                        // Skips the header and appends a CRC of the remaining bytes, in
                        // BitConverter's machine byte order. This gives ModbusRtuMessage the two
                        // trailing bytes it expects of an RTU frame.
                        rev.AddRange(BitConverter.GetBytes((ushort)ScadaExtersion.CheckCRC(rev)));
                        cmdBuffer.MessageBody = rev;
                    }
                    else
                    {
                        cmdBuffer.ErrorMsg = $"WeiNView的消息头没有收到";
                    }
                }
                catch (Exception ex)
                {
                    Log?.Error(ex);
                    cmdBuffer.ErrorMsg = ex.Message;
                }
                cmdIndex++;

                // The pause runs while the lock is still held, so the next command on this Comm
                // waits at least MinInterval milliseconds.
                if (Comm.MinInterval > 0)
                    System.Threading.Thread.Sleep(Comm.MinInterval);
            }
            return cmdBuffer;
        }


        /// <summary>
        /// Returns one RegInfo per address in a range text such as LW10~12. The built command is
        /// cached in CmdBuffer under DeviceID, the read direction and the range text, so repeated
        /// polls of the same range reuse it.
        /// </summary>
        public override Dictionary<string, RegInfo> ReadNReg(string regNameRange)
        {
            RegArea regArea = GetRegArea(regNameRange);
            RegRange regRange = TagExtersion.RangeParse(regNameRange, regArea.AddressType);
            string key = $"{DeviceID}.{DataDirect.Read}_{regNameRange}";
            var cmd = GetBufferCmd(key);
            if (cmd == null)
            {
                cmd = CreateCmd(regNameRange, dataDirect: DataDirect.Read, dataLength: regRange.RangeLength);
                cmd.RegRange = regRange;
                CmdBuffer.TryAdd(key, cmd);
            }

            var revData = SendCmd(cmd);
            var res = new Dictionary<string, RegInfo>();
            // Stops at whichever is shorter, the received values or the requested range, so a
            // short reply yields fewer entries.
            for (int i = 0; i < Math.Min(revData.Data.Count, regRange.RangeLength); i++)
            {
                string tag = regArea.AreaName + TagExtersion.IntToAddr(regRange.Min + i, regArea.AddressType);
                // Bit areas carry only Value. Word areas also take the Int32 and Int64 values the
                // message decoded at the same index.
                if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
                {
                    res.Add(tag, new RegInfo(this, tag, regArea, regRange.Min + i)
                    {
                        Value = revData.Data[i],

                    });
                }
                else
                {
                    res.Add(tag, new RegInfo(this, tag, regArea, regRange.Min + i)
                    {
                        Value = revData.Data[i],
                        Int32 = revData.Int32[i],
                        Int64 = revData.Int64[i],
                    });
                }
            }
            return res;
        }

        /// <summary>
        /// Looks up the tag's area twice. The local area supplies the address type used for
        /// parsing, while WeiNViewAddress.HMIAreaMap supplies the area the command is sent with. An
        /// area name missing from HMIAreaMap throws KeyNotFoundException.
        /// </summary>
        internal virtual BaseModbusCmd CreateCmd(string regName, DataDirect dataDirect = DataDirect.Read, int dataLength = 1)
        {

            string areaName = TagExtersion.AreaParse(regName);
            RegArea area = GetRegArea(areaName);
            RegArea hmiRegArea = WeiNViewAddress.HMIAreaMap[areaName];
            return new ModbusRtuCmd()
            {
                DeviceAddress = DeviceAddress,
                RegArea = hmiRegArea,
                DataDirect = dataDirect,
                DataLength = dataLength,
                Address = WeiNViewAddress.GetHMIAddress(areaName, TagExtersion.AddrParse(regName, area.AddressType))
            };
        }

        /// <summary>
        /// The command is created first, so a bad tag throws before anything is sent. For a MixHex
        /// area given one value, the write goes to WriteBit, which receives true only for the value
        /// 1. Otherwise the local area's width picks a multiple-coil or a multiple-register write,
        /// and every value is sent.
        /// </summary>
        public override ExecuteResult<bool> WriteReg(string regName, params int[] @params)
        {
            var cmd = CreateCmd(regName, dataDirect: DataDirect.Write, dataLength: @params.Length);
            var regArea = GetRegArea(regName);
            if (regArea.AddressType == AddressType.MixHex && @params.Length == 1)
            {
                return WriteBit(regName, @params[0] == 1);
            }

            if (regArea.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                cmd.FunCode = ModbusFunCode.WriteMultipleCoil;
            }
            else
            {
                cmd.FunCode = ModbusFunCode.WriteMultipleRegister;
            }
            cmd.WriteParams = @params.ToList();
            return SendWriteCmd(cmd);
        }
    }
}
