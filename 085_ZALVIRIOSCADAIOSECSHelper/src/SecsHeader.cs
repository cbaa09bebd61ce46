using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    /// <summary>
    /// HSMS data-message header (10 bytes): device id (2), W-bit + stream (1), function (1),
    /// PType (1), SType (1), system bytes (4). SessionID holds the system bytes.
    /// </summary>
    public class SecsHeader
    {
        public SecsHeader()
        {
            RequireReply = true;
        }

        public SecsHeader(List<byte> bytes)
        {
            DeviceID = (bytes[0] << 8) | bytes[1];
            RequireReply = (bytes[2] & 0x80) != 0;
            StreamCode = bytes[2] & 0x7F;
            FunctionCode = bytes[3];
            PType = bytes[4];
            SType = (SType)bytes[5];
            SessionID = (bytes[6] << 24) | (bytes[7] << 16) | (bytes[8] << 8) | bytes[9];
            _sxFx = $"S{StreamCode}F{FunctionCode}";
        }

        public string Desc { get; set; }

        public int DeviceID { get; set; }

        public int SessionID { get; set; }

        public bool RequireReply { get; set; }

        public int StreamCode { get; private set; }

        public int FunctionCode { get; private set; }

        public byte PType { get; set; }

        public SType SType { get; set; }

        string _sxFx;
        public string SxFx
        {
            get { return _sxFx; }
            set
            {
                _sxFx = value;
                if (!string.IsNullOrEmpty(value) && Regex.IsMatch(value, @"S\d{1,}F\d{1,}"))
                {
                    StreamCode = int.Parse(Regex.Match(value, @"(?<=S)\d{1,}").Value);
                    FunctionCode = int.Parse(Regex.Match(value, @"(?<=F)\d{1,}").Value);
                }
            }
        }

        public List<byte> Encoding()
        {
            return new List<byte>
            {
                (byte)(DeviceID >> 8), (byte)DeviceID,
                (byte)((RequireReply ? 0x80 : 0x00) | (StreamCode & 0x7F)), (byte)FunctionCode,
                PType, (byte)SType,
                (byte)(SessionID >> 24), (byte)(SessionID >> 16), (byte)(SessionID >> 8), (byte)SessionID
            };
        }
    }

    /// <summary>SECS-II item format codes (the 6 high bits of the format byte, SEMI E5 table 1).</summary>
    public enum SecsFormatCode
    {
        List = 0x00,
        Bin = 0x08,
        Boolean = 0x09,
        String = 0x10,
        JIS8 = 0x11,
        Int64 = 0x18,
        SByte = 0x19,
        Int16 = 0x1A,
        Int32 = 0x1C,
        Double = 0x20,
        Float = 0x24,
        UInt64 = 0x28,
        Byte = 0x29,
        UInt16 = 0x2A,
        UInt32 = 0x2C,
        // Names the SECS driver (026) uses for the same codes.
        Binary = Bin,
        Ascii = String,
        Integer_8 = Int64,
        Integer_1 = SByte,
        Integer_2 = Int16,
        Integer_4 = Int32,
        UInteger_8 = UInt64,
        UInteger_1 = Byte,
        UInteger_2 = UInt16,
        UInteger_4 = UInt32,
    }

    /// <summary>HSMS SType (header byte 5): 0 data message, else a control message (SEMI E37).</summary>
    public enum SType : byte
    {
        DataMsg = 0,
        SelectReq = 1,
        SelectRsp = 2,
        DeselectReq = 3,
        DeselectRsp = 4,
        LinkTestReq = 5,
        LinkTestRsp = 6,
        RejectReq = 7,
        SeparateReq = 9,
    }

    /// <summary>ALCD bit 8: alarm set or cleared; S5F3 ALED uses the same bit to enable or disable.</summary>
    public enum AlarmAction
    {
        Clear = 0,
        Disable = 0,
        Set = 1,
        Enable = 1,
    }

    /// <summary>ALCD bits 1-7: alarm category (SEMI E5); All for S5F3 / S5F5 requests.</summary>
    public enum AlarmType
    {
        All = 0,
        PersonalSafety = 1,
        EquipmentSafety = 2,
        ParameterControlWarning = 3,
        ParameterControlError = 4,
        IrrecoverableError = 5,
        EquipmentStatusWarning = 6,
        AttentionFlags = 7,
        DataIntegrity = 8,
    }

    public static class SECSEx
    {
        public static SecsFormatCode TypeToFormatCode(this Type type)
        {
            if (type == typeof(string)) return SecsFormatCode.String;
            if (type == typeof(bool)) return SecsFormatCode.Boolean;
            if (type == typeof(byte)) return SecsFormatCode.Byte;
            if (type == typeof(sbyte)) return SecsFormatCode.SByte;
            if (type == typeof(short)) return SecsFormatCode.Int16;
            if (type == typeof(ushort)) return SecsFormatCode.UInt16;
            if (type == typeof(int)) return SecsFormatCode.Int32;
            if (type == typeof(uint)) return SecsFormatCode.UInt32;
            if (type == typeof(long)) return SecsFormatCode.Int64;
            if (type == typeof(ulong)) return SecsFormatCode.UInt64;
            if (type == typeof(float)) return SecsFormatCode.Float;
            if (type == typeof(double)) return SecsFormatCode.Double;
            if (typeof(IEnumerable<byte>).IsAssignableFrom(type)) return SecsFormatCode.Bin;
            return SecsFormatCode.List;
        }

        public static SecsBody ObjToMessage(this object obj)
        {
            if (obj is SecsBody body)
                return body;
            if (obj is System.Collections.IEnumerable list && !(obj is string) && !(obj is IEnumerable<byte>))
            {
                return new SecsBody
                {
                    FormatCode = SecsFormatCode.List,
                    SubMessageBody = list.Cast<object>().Select(t => t.ObjToMessage()).ToList()
                };
            }
            return new SecsBody { FormatCode = obj.GetType().TypeToFormatCode(), Message = obj is IEnumerable<byte> bs ? bs.ToList() : obj };
        }

        public static SecsBody ObjToMessage(this string str)
        {
            return new SecsBody { FormatCode = SecsFormatCode.String, Message = str ?? string.Empty };
        }

        public static SecsBody ByteToBinMessage(this byte value)
        {
            return new SecsBody { FormatCode = SecsFormatCode.Bin, Message = new List<byte> { value } };
        }

        /// <summary>List items become a list of objects; a one-byte binary item becomes that byte.</summary>
        public static object MessageToObject(this SecsBody body)
        {
            if (body == null)
                return null;
            if (body.FormatCode == SecsFormatCode.List)
                return body.SubMessageBody?.Select(t => t.MessageToObject()).ToList() ?? new List<object>();
            if (body.FormatCode == SecsFormatCode.Bin)
            {
                var bytes = ((IEnumerable<byte>)body.Message).ToList();
                return bytes.Count == 1 ? (object)bytes[0] : bytes.ToArray();
            }
            return body.Message;
        }

        /// <summary>SML item name of a format code.</summary>
        public static string ToString(SecsFormatCode code)
        {
            switch (code)
            {
                case SecsFormatCode.List: return "L";
                case SecsFormatCode.Bin: return "B";
                case SecsFormatCode.Boolean: return "BOOLEAN";
                case SecsFormatCode.String: return "A";
                case SecsFormatCode.JIS8: return "J";
                case SecsFormatCode.Int64: return "I8";
                case SecsFormatCode.SByte: return "I1";
                case SecsFormatCode.Int16: return "I2";
                case SecsFormatCode.Int32: return "I4";
                case SecsFormatCode.Double: return "F8";
                case SecsFormatCode.Float: return "F4";
                case SecsFormatCode.UInt64: return "U8";
                case SecsFormatCode.Byte: return "U1";
                case SecsFormatCode.UInt16: return "U2";
                case SecsFormatCode.UInt32: return "U4";
                default: return code.ToString();
            }
        }
    }
}
