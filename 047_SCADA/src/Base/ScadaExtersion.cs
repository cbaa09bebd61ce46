using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace SCADA
{
    /// <summary>
    /// Logging, checksum and byte-text helpers shared by the channels and protocols.
    /// </summary>
    public static class ScadaExtersion
    {
        #region 日志

        public static void PrintDebugLine(this string msg)
        {
            Debug.WriteLine($"{DateTime.Now:HH:mm:ss.fff} {msg}");
        }

        public static void PrintTraceError(this string msg)
        {
            Trace.TraceError($"{DateTime.Now:HH:mm:ss.fff} {msg}");
        }

        public static void Print(this Exception e)
        {
            if (e != null)
            {
                Trace.TraceError($"{DateTime.Now:HH:mm:ss.fff} {e}");
            }
        }

        #endregion

        #region 校验

        /// <summary>
        /// Modbus CRC16 (polynomial 0xA001, start 0xFFFF). Over a frame that already ends with
        /// its CRC (low byte first) the result is 0.
        /// </summary>
        public static int CheckCRC(this IEnumerable<byte> bytes, int crcInit = 0xFFFF)
        {
            int crc = crcInit;
            foreach (var b in bytes)
            {
                crc ^= b;
                for (int i = 0; i < 8; i++)
                {
                    if ((crc & 1) != 0)
                    {
                        crc = (crc >> 1) ^ 0xA001;
                    }
                    else
                    {
                        crc >>= 1;
                    }
                }
            }
            return crc;
        }

        /// <summary>
        /// Modbus ASCII LRC over the bytes: the two's complement of their 8-bit sum.
        /// </summary>
        public static byte CheckLRC(this IEnumerable<byte> bytes)
        {
            byte sum = 0;
            foreach (var b in bytes)
            {
                sum += b;
            }
            return (byte)(-sum);
        }

        /// <summary>
        /// 8-bit sum of bytes[start..end) (end is clipped to the length).
        /// </summary>
        public static byte CheckSum(this IEnumerable<byte> bytes, int start = 0, int end = int.MaxValue)
        {
            byte sum = 0;
            int i = 0;
            foreach (var b in bytes)
            {
                if (i >= end) break;
                if (i >= start) sum += b;
                i++;
            }
            return sum;
        }

        /// <summary>
        /// 8-bit sum of the characters str[start..end), as two upper-case hex digits.
        /// </summary>
        public static string CheckSum(this string str, int start, int end)
        {
            return Encoding.ASCII.GetBytes(str).CheckSum(start, end).ToString("X2");
        }

        /// <summary>
        /// XOR of bytes[start..end) (end is clipped to the length).
        /// </summary>
        public static byte CheckXOR(this IEnumerable<byte> bytes, int start = 0, int end = int.MaxValue)
        {
            byte xor = 0;
            int i = 0;
            foreach (var b in bytes)
            {
                if (i >= end) break;
                if (i >= start) xor ^= b;
                i++;
            }
            return xor;
        }

        #endregion

        #region 转换

        /// <summary>
        /// "01 03 00 0A" style text of the bytes; empty for null.
        /// </summary>
        public static string ByteToHexStr(this IEnumerable<byte> bytes)
        {
            if (bytes == null) return string.Empty;
            return string.Join(" ", bytes.Select(t => t.ToString("X2")));
        }

        /// <summary>
        /// The bytes read as ASCII text; empty for null.
        /// </summary>
        public static string ListToString(this IEnumerable<byte> bytes)
        {
            if (bytes == null) return string.Empty;
            return Encoding.ASCII.GetString(bytes.ToArray());
        }

        public static List<byte> ToByteList(this string str)
        {
            return Encoding.ASCII.GetBytes(str ?? string.Empty).ToList();
        }

        public static bool ByteListEquals(List<byte> a, List<byte> b)
        {
            if (a == null || b == null) return a == b;
            return a.SequenceEqual(b);
        }

        #endregion
    }

    /// <summary>
    /// Message-body helpers: slicing, number text and register decoding.
    /// </summary>
    public static class MsgExtersion
    {
        /// <summary>
        /// body[start..end), end exclusive.
        /// </summary>
        public static List<byte> SubBody(List<byte> body, int start, int end)
        {
            return body.Skip(start).Take(end - start).ToList();
        }

        public static int HexToInt(this string hex) => Convert.ToInt32(hex.Trim(), 16);

        public static int OctToInt(this string oct) => Convert.ToInt32(oct.Trim(), 8);

        public static int BinToInt(this string bin) => Convert.ToInt32(bin.Trim(), 2);

        /// <summary>
        /// Octal text to its value.
        /// </summary>
        public static int StrToOct(string oct) => OctToInt(oct);

        public static string IntToHex(this int value) => Convert.ToString(value, 16).ToUpper();

        public static string IntToOct(this int value) => Convert.ToString(value, 8);

        /// <summary>
        /// Turns a reply's data bytes into register values for the area: bit areas give one value
        /// per bit (low bit of each byte first), byte areas one per byte, word areas one per
        /// 16 bits in the area's byte order, double-word areas one per 32 bits. With an ASCII
        /// protocol each byte is sent as two hex digits, which are turned back into bytes first.
        /// </summary>
        public static List<int> Decoding(List<byte> dataBody, BaseDevice protocol, RegArea regArea)
        {
            var result = new List<int>();
            if (dataBody == null) return result;
            var bytes = dataBody;
            bool ascii = protocol?.CodeType == CodeType.ASCII;
            if (ascii)
            {
                bytes = new List<byte>();
                for (int i = 0; i + 1 < dataBody.Count; i += 2)
                {
                    bytes.Add((byte)Convert.ToInt32(Encoding.ASCII.GetString(dataBody.ToArray(), i, 2), 16));
                }
            }

            switch (regArea.AddressWidth)
            {
                case AddressWidth.AddressLayoutBit:
                    foreach (var b in bytes)
                    {
                        for (int bit = 0; bit < 8; bit++)
                        {
                            result.Add((b >> bit) & 1);
                        }
                    }
                    break;
                case AddressWidth.AddressLayoutHalfByte:
                    foreach (var b in bytes)
                    {
                        result.Add(b & 0x0F);
                        result.Add(b >> 4);
                    }
                    break;
                case AddressWidth.AddressLayoutByte:
                    result.AddRange(bytes.Select(t => (int)t));
                    break;
                case AddressWidth.AddressLayoutInt16:
                    var seq = ascii ? regArea.ASCIITowByteSeq : regArea.TowByteSeq;
                    for (int i = 0; i + 1 < bytes.Count; i += 2)
                    {
                        result.Add(seq == TowByteSeq.AB ? (bytes[i] << 8) | bytes[i + 1] : (bytes[i + 1] << 8) | bytes[i]);
                    }
                    break;
                case AddressWidth.AddressLayoutInt32:
                    for (int i = 0; i + 3 < bytes.Count; i += 4)
                    {
                        var four = bytes.Skip(i).Take(4).ToArray();
                        if (regArea.FourByteSeq == FourByteSeq.CDAB)
                        {
                            four = new[] { four[2], four[3], four[0], four[1] };
                        }
                        result.Add((four[0] << 24) | (four[1] << 16) | (four[2] << 8) | four[3]);
                    }
                    break;
                default:
                    result.AddRange(bytes.Select(t => (int)t));
                    break;
            }
            return result;
        }
    }

    public static class BitHelper
    {
        public static int SetBit(int value, int bitIndex) => value | (1 << bitIndex);

        public static int ReSetBit(int value, int bitIndex) => value & ~(1 << bitIndex);
    }
}
