using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.IO.BaseModbus;
using ZALVIRIO.SCADA.IO.Modbus;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Error;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore.Config.Drivers
{
    /// <summary>
    /// Modbus master protocol of ModbusDevice: frames read and write requests as RTU, ASCII or TCP
    /// (ModbusConfig.ProtocolFormat) with the command classes of BaseModbus, checks replies (length,
    /// CRC/LRC/MBAP, slave address, exception replies) and turns register data into tag values with
    /// the configured byte orders. Tags name a RegisterType as Register and a decimal protocol
    /// address as RegNo; Holding_Bit/InputRegister_Bit take the bit from BitNo.
    /// </summary>
    public class ModbusProtocol
    {
        private readonly ModbusConfig _config;

        /// <summary>The read areas of BaseModbus whose names give the function codes 01..04.</summary>
        private static readonly Dictionary<string, RegArea> Areas = new Dictionary<string, RegArea>
        {
            { nameof(RegisterType.Coil), new RegArea { AreaName = nameof(ModbusAddressType.C) } },
            { nameof(RegisterType.InputStatus), new RegArea { AreaName = nameof(ModbusAddressType.DI) } },
            { nameof(RegisterType.Holding), new RegArea { AreaName = nameof(ModbusAddressType.HR) } },
            { nameof(RegisterType.Holding_Bit), new RegArea { AreaName = nameof(ModbusAddressType.HR) } },
            { nameof(RegisterType.InputRegister), new RegArea { AreaName = nameof(ModbusAddressType.IR) } },
            { nameof(RegisterType.InputRegister_Bit), new RegArea { AreaName = nameof(ModbusAddressType.IR) } },
        };

        public ModbusProtocol(ModbusConfig config)
        {
            _config = config;
        }

        public ModbusDevice Device { get; set; }

        /// <summary>Coils and discrete inputs: one address is one bit.</summary>
        public static bool IsBitRegister(string register)
        {
            return register == nameof(RegisterType.Coil) || register == nameof(RegisterType.InputStatus);
        }

        #region requests

        public CommandInfo BuildReadCmdInfo(IOPackage ioPackage)
        {
            if (ioPackage.Register == nameof(RegisterType.ExceptionStatus))
            {
                return new CommandInfo(Frame(new List<byte> { _config.DeviceNo, (byte)FunCode.ReadExceptionStatus }), CommandType.Read, Response());
            }
            GetRange(ioPackage, out int start, out int count);
            var cmd = NewCommand(ioPackage.Register, CommandType.Read, start, count);
            return new CommandInfo(Encode(cmd), CommandType.Read, Response());
        }

        /// <summary>
        /// A coil is written with 05, holding registers with 10 over the package's contiguous range;
        /// other registers are not writable (null).
        /// </summary>
        public CommandInfo BuildWriteCmdInfo(IOPackage ioPackage)
        {
            BaseModbusCommand cmd;
            if (ioPackage.Register == nameof(RegisterType.Coil))
            {
                var address = ioPackage.IoAddresses[0];
                address.GetWriteValue(out bool on);
                cmd = NewCommand(ioPackage.Register, CommandType.Write, int.Parse(address.RegNo), 1);
                cmd.ModbusCmdCode = ModbusCmdCode.WriteSingleCoil;
                cmd.WriteParams = new List<int> { on ? 1 : 0 };
            }
            else if (ioPackage.Register == nameof(RegisterType.Holding))
            {
                GetRange(ioPackage, out int start, out int count);
                var registers = new int[count];
                foreach (var address in ioPackage.IoAddresses)
                {
                    var wire = EncodeValue(address);
                    int offset = int.Parse(address.RegNo) - start;
                    for (int i = 0; i + 1 < wire.Length; i += 2)
                    {
                        registers[offset + i / 2] = (wire[i] << 8) | wire[i + 1];
                    }
                }
                cmd = NewCommand(ioPackage.Register, CommandType.Write, start, count);
                cmd.ModbusCmdCode = ModbusCmdCode.WriteMultipleRegister;
                cmd.WriteParams = registers.ToList();
            }
            else
            {
                return null;
            }
            return new CommandInfo(Encode(cmd), CommandType.Write, Response());
        }

        private BaseModbusCommand NewCommand(string register, CommandType commandType, int address, int length)
        {
            BaseModbusCommand cmd;
            switch (_config.ProtocolFormat)
            {
                case ProtocolFormat.TCP:
                    cmd = new ModbusTcpCommand();
                    break;
                case ProtocolFormat.ASCII:
                    cmd = new ModbusASCIICommand();
                    break;
                default:
                    cmd = new ModbusRtuCommand();
                    break;
            }
            cmd.DeviceAddress = _config.DeviceNo;
            cmd.RegArea = Areas[register];
            cmd.CommandType = commandType;
            cmd.Address = address;
            cmd.DataLength = length;
            return cmd;
        }

        private byte[] Encode(BaseModbusCommand cmd)
        {
            var bytes = cmd.Encoding().ToArray();
            if (_config.ProtocolFormat == ProtocolFormat.RTU && _config.CRCFormat == CRCFormat.HL)
            {
                Array.Reverse(bytes, bytes.Length - 2, 2);
            }
            return bytes;
        }

        /// <summary>A request given as slave address and PDU, framed for the configured format.</summary>
        private byte[] Frame(List<byte> unitAndPdu)
        {
            switch (_config.ProtocolFormat)
            {
                case ProtocolFormat.TCP:
                    var tcp = new List<byte> { 0, 0, 0, 0, 0, (byte)unitAndPdu.Count };
                    tcp.AddRange(unitAndPdu);
                    return tcp.ToArray();
                case ProtocolFormat.ASCII:
                    var text = ":" + unitAndPdu.ToHexString() + unitAndPdu.CheckLRC().ToString("X2") + "\r\n";
                    return Encoding.ASCII.GetBytes(text);
                default:
                    var crc = unitAndPdu.CheckCRC();
                    var rtu = new List<byte>(unitAndPdu);
                    rtu.AddRange(_config.CRCFormat == CRCFormat.HL ? new[] { (byte)(crc >> 8), (byte)crc } : new[] { (byte)crc, (byte)(crc >> 8) });
                    return rtu.ToArray();
            }
        }

        /// <summary>
        /// RTU: address, function and byte count (or exception code) come first and give the rest;
        /// TCP: the MBAP length; ASCII: the CR LF end.
        /// </summary>
        private ResponseInfo Response()
        {
            switch (_config.ProtocolFormat)
            {
                case ProtocolFormat.TCP:
                    return new ResponseInfo { ResponseType = ResponseType.LengthAndUnknownLength, Length = 6, ComputeLengthFromData = s => (s[4] << 8) | s[5] };
                case ProtocolFormat.ASCII:
                    return new ResponseInfo { ResponseType = ResponseType.EndFlag, EndFlags = new byte[] { 0x0D, 0x0A } };
                default:
                    return new ResponseInfo
                    {
                        ResponseType = ResponseType.LengthAndUnknownLength,
                        Length = 3,
                        ComputeLengthFromData = s => (s[1] & 0x80) != 0 || s[1] == (byte)FunCode.ReadExceptionStatus ? 2 : (s[1] <= 4 ? s[2] + 2 : 5)
                    };
            }
        }

        #endregion

        #region replies

        public int GetReadReceiveSize(IOPackage ioPackage)
        {
            if (ioPackage.Register == nameof(RegisterType.ExceptionStatus))
            {
                return AduSize(2);
            }
            GetRange(ioPackage, out _, out int count);
            return AduSize(2 + (IsBitRegister(ioPackage.Register) ? (count + 7) / 8 : count * 2));
        }

        /// <summary>Every write reply echoes function, address and value or count: a 5-byte PDU.</summary>
        public int GetWriteReceiveSize()
        {
            return AduSize(5);
        }

        private int AduSize(int pduSize)
        {
            switch (_config.ProtocolFormat)
            {
                case ProtocolFormat.TCP:
                    return 7 + pduSize;
                case ProtocolFormat.ASCII:
                    return 1 + (1 + pduSize + 1) * 2 + 2;
                default:
                    return 1 + pduSize + 2;
            }
        }

        /// <summary>
        /// Checks frame, checksum and slave address (VerifyFailed on a bad CRC/LRC), maps an exception
        /// reply to its error code, then the size.
        /// </summary>
        public bool CheckReceiveData(byte[] data, int recvSize, ref ErrorCode errorCode)
        {
            var adu = UnitAndPdu(data, ref errorCode);
            if (adu == null)
            {
                return false;
            }
            if (adu[0] != _config.DeviceNo)
            {
                errorCode = ErrorCode.ReceiveFailure;
                return false;
            }
            if ((adu[1] & 0x80) != 0)
            {
                switch (adu[2])
                {
                    case 1: errorCode = ErrorCode.UnsupportedCommand; break;
                    case 2: errorCode = ErrorCode.IllegalAddress; break;
                    case 3: errorCode = ErrorCode.IllegalDataValue; break;
                    case 4: errorCode = ErrorCode.DeviceError; break;
                    case 5:
                    case 6: errorCode = ErrorCode.DeviceBusy; break;
                    default: errorCode = ErrorCode.UnableDetermine; break;
                }
                return false;
            }
            if (data.Length != recvSize)
            {
                errorCode = ErrorCode.ReceiveFailure;
                return false;
            }
            return true;
        }

        /// <summary>Slave address and PDU of a reply, or null when the frame or its check is bad.</summary>
        private List<byte> UnitAndPdu(byte[] data, ref ErrorCode errorCode)
        {
            errorCode = ErrorCode.ReceiveFailure;
            switch (_config.ProtocolFormat)
            {
                case ProtocolFormat.TCP:
                    if (data == null || data.Length < 9 || data[2] != 0 || data[3] != 0 || ((data[4] << 8) | data[5]) != data.Length - 6)
                        return null;
                    return data.Skip(6).ToList();
                case ProtocolFormat.ASCII:
                    if (data == null || data.Length < 9 || data[0] != ':' || data[data.Length - 2] != 0x0D || data[data.Length - 1] != 0x0A)
                        return null;
                    var bytes = new List<byte>();
                    try
                    {
                        for (int i = 1; i + 1 < data.Length - 2; i += 2)
                            bytes.Add(Convert.ToByte(Encoding.ASCII.GetString(data, i, 2), 16));
                    }
                    catch (FormatException)
                    {
                        return null;
                    }
                    if (bytes.Take(bytes.Count - 1).CheckLRC() != bytes[bytes.Count - 1])
                    {
                        errorCode = ErrorCode.VerifyFailed;
                        return null;
                    }
                    return bytes.Take(bytes.Count - 1).ToList();
                default:
                    if (data == null || data.Length < 5)
                        return null;
                    var crc = data.CheckCRC(0xFFFF, 0, data.Length - 2);
                    var received = _config.CRCFormat == CRCFormat.HL ? (data[data.Length - 2] << 8) | data[data.Length - 1] : (data[data.Length - 1] << 8) | data[data.Length - 2];
                    if (crc != received)
                    {
                        errorCode = ErrorCode.VerifyFailed;
                        return null;
                    }
                    return data.Take(data.Length - 2).ToList();
            }
        }

        /// <summary>
        /// The value of every tag of the package, taken from the reply's data bytes at the tag's
        /// offset from the package start.
        /// </summary>
        public bool ParsePackage(IOPackage ioPackage, byte[] data, out IOTagValueInfo[] ioTagValueInfos)
        {
            ErrorCode errorCode = ErrorCode.None;
            var pdu = UnitAndPdu(data, ref errorCode);
            ioTagValueInfos = new IOTagValueInfo[0];
            if (pdu == null)
            {
                return false;
            }
            var result = new List<IOTagValueInfo>();
            if (ioPackage.Register == nameof(RegisterType.ExceptionStatus))
            {
                foreach (var address in ioPackage.IoAddresses)
                    result.Add(Value(address, pdu[2]));
                ioTagValueInfos = result.ToArray();
                return true;
            }

            var body = pdu.Skip(3).Take(pdu[2]).ToArray();
            GetRange(ioPackage, out int start, out _);
            foreach (var address in ioPackage.IoAddresses)
            {
                int offset = int.Parse(address.RegNo) - start;
                if (IsBitRegister(address.Register))
                {
                    result.Add(Value(address, (body[offset / 8] >> (offset % 8)) & 1));
                }
                else if (address.Register.EndsWith("_Bit"))
                {
                    int word = (body[offset * 2] << 8) | body[offset * 2 + 1];
                    result.Add(Value(address, (word >> int.Parse(string.IsNullOrEmpty(address.BitNo) ? "0" : address.BitNo)) & 1));
                }
                else
                {
                    result.Add(Value(address, DecodeValue(address, body.Skip(offset * 2).Take(Words(address) * 2).ToArray())));
                }
            }
            ioTagValueInfos = result.ToArray();
            return true;
        }

        private static IOTagValueInfo Value(IOAddress address, object value)
        {
            return new IOTagValueInfo(address.TagId, address.ConvertToUserTypeValue(value) ?? value);
        }

        #endregion

        #region values

        /// <summary>
        /// First address and number of addresses (bits or registers) the package spans; a tag spans
        /// one bit, one register of a _Bit register, or its registers.
        /// </summary>
        private static void GetRange(IOPackage ioPackage, out int start, out int count)
        {
            start = ioPackage.IoAddresses.Min(a => int.Parse(a.RegNo));
            var end = ioPackage.IoAddresses.Max(a => int.Parse(a.RegNo) + (IsBitRegister(a.Register) || a.Register.EndsWith("_Bit") ? 1 : Words(a)));
            count = Math.Max(end, int.Parse(ioPackage.StartAddress) + ioPackage.Length) - start;
        }

        /// <summary>Registers of a tag: its Length when above 1, else the size of its data type.</summary>
        private static int Words(IOAddress address)
        {
            if (address.Length > 1)
                return address.Length;
            switch (address.DataType)
            {
                case DataType.Int32:
                case DataType.Uint32:
                case DataType.Float:
                    return 2;
                case DataType.Long:
                case DataType.ULong:
                case DataType.Double:
                    return 4;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// The digits of a SWAPxxxx name give, for each byte of the value in memory (low first), the
        /// position of the byte on the wire; every order the enums name is its own inverse.
        /// </summary>
        private static byte[] Swap(byte[] bytes, Enum swap)
        {
            var digits = swap.ToString().Substring(4);
            var result = new byte[digits.Length];
            for (int i = 0; i < digits.Length && i < result.Length; i++)
            {
                int from = digits[i] - '1';
                result[i] = from < bytes.Length ? bytes[from] : (byte)0;
            }
            return result;
        }

        private bool IsReal(IOAddress address)
        {
            return address.DataType == DataType.Float || address.DataType == DataType.Double;
        }

        private object DecodeValue(IOAddress address, byte[] wire)
        {
            if (address.DataType == DataType.String)
            {
                var text = new List<byte>();
                for (int i = 0; i + 1 < wire.Length; i += 2)
                    text.AddRange(Swap(new[] { wire[i], wire[i + 1] }, _config.StringSwap));
                return GetEncoding().GetString(text.ToArray());
            }
            switch (wire.Length)
            {
                case 2:
                    var w = Swap(wire, _config.Int16Swap);
                    return address.DataType == DataType.Int16 || address.DataType == DataType.SByte ? (object)BitConverter.ToInt16(w, 0) : BitConverter.ToUInt16(w, 0);
                case 4:
                    if (IsReal(address))
                        return BitConverter.ToSingle(Swap(wire, _config.Real32Swap), 0);
                    var d = Swap(wire, _config.Int32Swap);
                    return address.DataType == DataType.Uint32 ? (object)BitConverter.ToUInt32(d, 0) : BitConverter.ToInt32(d, 0);
                case 8:
                    if (IsReal(address))
                        return BitConverter.ToDouble(Swap(wire, _config.Real64Swap), 0);
                    var l = Swap(wire, _config.Int64Swap);
                    return address.DataType == DataType.ULong ? (object)BitConverter.ToUInt64(l, 0) : BitConverter.ToInt64(l, 0);
                default:
                    return wire.Length >= 2 ? DecodeValue(address, wire.Take(wire.Length >= 8 ? 8 : wire.Length >= 4 ? 4 : 2).ToArray()) : null;
            }
        }

        /// <summary>The wire bytes of the value written to a tag, in the tag's registers.</summary>
        private byte[] EncodeValue(IOAddress address)
        {
            int size = Words(address) * 2;
            if (address.DataType == DataType.String)
            {
                address.GetWriteValue(out string text);
                var bytes = new byte[size];
                var encoded = GetEncoding().GetBytes(text ?? string.Empty);
                Array.Copy(encoded, bytes, Math.Min(encoded.Length, size));
                var wire = new List<byte>();
                for (int i = 0; i + 1 < bytes.Length; i += 2)
                    wire.AddRange(Swap(new[] { bytes[i], bytes[i + 1] }, _config.StringSwap));
                return wire.ToArray();
            }
            if (IsReal(address))
            {
                address.GetWriteValue(out double real);
                return size >= 8 ? Swap(BitConverter.GetBytes(real), _config.Real64Swap) : Swap(BitConverter.GetBytes((float)real), _config.Real32Swap);
            }
            address.GetWriteValue(out long value);
            if (size >= 8)
                return Swap(BitConverter.GetBytes(value), _config.Int64Swap);
            if (size >= 4)
                return Swap(BitConverter.GetBytes((int)value), _config.Int32Swap);
            return Swap(BitConverter.GetBytes((short)value), _config.Int16Swap);
        }

        private Encoding GetEncoding()
        {
            switch (_config.StringFormat)
            {
                case StringFormat.UTF8:
                    return Encoding.UTF8;
                case StringFormat.Unicode:
                    return Encoding.Unicode;
                case StringFormat.GB2312:
                    return Encoding.GetEncoding("gb2312");
                default:
                    return Encoding.ASCII;
            }
        }

        #endregion
    }
}
