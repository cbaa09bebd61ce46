using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IOCore.ExTool
{
    /// <summary>
    /// Helpers of the PLC drivers: register-name parsing ("D100" → area "D", address 100), frame
    /// checks (CRC16, LRC, sum, XOR), byte/text conversions, frame slicing and the decoding of a
    /// reply's data bytes into register values. Called statically and as extensions.
    /// </summary>
    public static class ExTool
    {
        /// <summary>Control characters of the serial PLC protocols.</summary>
        public enum TransCode : byte
        {
            STX = 0x02,
            ETX = 0x03,
            EOT = 0x04,
            ENQ = 0x05,
            ACK = 0x06,
            LF = 0x0A,
            CR = 0x0D,
            NAK = 0x15
        }

        #region log

        public static void Print(this Exception e)
        {
            if (e != null)
            {
                Trace.TraceError($"{DateTime.Now:HH:mm:ss.fff} {e}");
            }
        }

        #endregion

        #region register names

        /// <summary>
        /// The leading letters of a register name: "DM100" gives "DM"; "" when it starts with a digit.
        /// </summary>
        public static string AreaParse(this string tagName)
        {
            return tagName == null ? string.Empty : Regex.Match(tagName.Trim(), "^[a-zA-Z]+").Value;
        }

        /// <summary>
        /// The number after the area letters, read in the area's base: ("D100", DEC) = 100,
        /// ("D_Bit100", DEC) = 100 (a bit view's name may hold "_"),
        /// ("X17", OCT) = 15, ("B0A", HEX) = 10 (a hex number must start with a digit, so the area
        /// letters are not taken for digits). 0 when nothing can be read.
        /// </summary>
        public static int AddrParse(this string tagName, AddressType addressType = AddressType.DEC)
        {
            if (string.IsNullOrWhiteSpace(tagName))
            {
                return 0;
            }

            try
            {
                var name = tagName.Trim();
                string digits;
                switch (addressType)
                {
                    case AddressType.OCT:
                        digits = Regex.Match(name, @"(?<=^[a-zA-Z_]*)[0-7]+").Value;
                        return digits.Length > 0 ? Convert.ToInt32(digits, 8) : 0;
                    case AddressType.HEX:
                    case AddressType.MixHex:
                        digits = Regex.Match(name, @"(?<=^[a-zA-Z_]*)\d[0-9a-fA-F]*").Value;
                        return digits.Length > 0 ? Convert.ToInt32(digits, 16) : 0;
                    case AddressType.BIN:
                        digits = Regex.Match(name, @"(?<=^[a-zA-Z_]*)[01]+").Value;
                        return digits.Length > 0 ? Convert.ToInt32(digits, 2) : 0;
                    default:
                        digits = Regex.Match(name, @"(?<=^[a-zA-Z_]*)\d+").Value;
                        return digits.Length > 0 ? int.Parse(digits) : 0;
                }
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Widens the range to whole blocks of the alignment: 18..40 aligned to 16 gives 16..47.
        /// </summary>
        public static RegRange AddressAlignment(this RegRange regRange, AddressAlignmentType addressAlignmentType = AddressAlignmentType.HEX)
        {
            int m = (int)addressAlignmentType;
            int newMin = regRange.Min / m * m;
            int length = (regRange.Max - newMin + m) / m * m;
            return new RegRange(newMin, newMin + length - 1);
        }

        /// <summary>
        /// Rounds the address down to the alignment: 37 aligned to 16 gives 32.
        /// </summary>
        public static int AddressAlignment(this int address, AddressAlignmentType addressAlignmentType = AddressAlignmentType.HEX)
        {
            return address - address % (int)addressAlignmentType;
        }

        /// <summary>
        /// The number of bits, in whole groups of the width, that covers length bits from
        /// startAddress: 5 bits from bit 14 with Word width give 32 (two 16-bit words).
        /// </summary>
        public static int AddrAlgin(this int length, int startAddress, AddressWidth addressWidth)
        {
            int w = Math.Max(1, (int)addressWidth);
            int offset = startAddress % w;
            return (offset + length + w - 1) / w * w;
        }

        #endregion

        #region checks

        /// <summary>
        /// Modbus CRC16 (polynomial 0xA001) of bytes[start..end); over a frame that ends with its
        /// own CRC (low byte first) the result is 0.
        /// </summary>
        public static int CheckCRC(this IEnumerable<byte> bytes, int crcInit = 0xFFFF, int start = 0, int end = int.MaxValue)
        {
            int crc = crcInit;
            int i = 0;
            foreach (var b in bytes)
            {
                if (i >= end) break;
                if (i++ < start) continue;
                crc ^= b;
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1;
                }
            }
            return crc;
        }

        /// <summary>
        /// Modbus ASCII LRC: the two's complement of the 8-bit sum.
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
        /// 8-bit sum of bytes[start..end).
        /// </summary>
        public static byte CheckSum(this IEnumerable<byte> bytes, int start = 0, int end = int.MaxValue)
        {
            byte sum = 0;
            int i = 0;
            foreach (var b in bytes)
            {
                if (i >= end) break;
                if (i++ >= start) sum += b;
            }
            return sum;
        }

        /// <summary>
        /// 8-bit sum of the characters str[start..end) as two hex digits ("STX...ETX" frames).
        /// </summary>
        public static string CheckSum(this string str, int start = 0, int end = int.MaxValue)
        {
            return Encoding.ASCII.GetBytes(str ?? string.Empty).CheckSum(start, end).ToString("X2");
        }

        /// <summary>
        /// XOR of bytes[start..end).
        /// </summary>
        public static byte CheckXOR(this IEnumerable<byte> bytes, int start = 0, int end = int.MaxValue)
        {
            byte xor = 0;
            int i = 0;
            foreach (var b in bytes)
            {
                if (i >= end) break;
                if (i++ >= start) xor ^= b;
            }
            return xor;
        }

        /// <summary>
        /// XOR of the characters str[start..end) as two hex digits (FINS frame check).
        /// </summary>
        public static string CheckXOR(this string str, int start = 0, int end = int.MaxValue)
        {
            return Encoding.ASCII.GetBytes(str ?? string.Empty).CheckXOR(start, end).ToString("X2");
        }

        #endregion

        #region conversions

        /// <summary>"01 03 0A" text of the bytes.</summary>
        public static string ByteToHexStr(this IEnumerable<byte> bytes)
        {
            return bytes == null ? string.Empty : string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>"01030A" text of the bytes.</summary>
        public static string ToHexString(this IEnumerable<byte> bytes)
        {
            return bytes == null ? string.Empty : string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        /// <summary>The bytes read as ASCII text.</summary>
        public static string ListToString(this IEnumerable<byte> bytes)
        {
            return bytes == null ? string.Empty : Encoding.ASCII.GetString(bytes.ToArray());
        }

        /// <summary>The ASCII bytes of the text.</summary>
        public static List<byte> ToByteList(this string str)
        {
            return Encoding.ASCII.GetBytes(str ?? string.Empty).ToList();
        }

        public static int HexToInt(this string hex)
        {
            return Convert.ToInt32(hex.Trim(), 16);
        }

        public static string IntToHex(this int value)
        {
            return Convert.ToString(value, 16).ToUpper();
        }

        public static string IntToOct(this int value)
        {
            return Convert.ToString(value, 8);
        }

        /// <summary>
        /// The value of length ASCII hex digits at index of an ASCII frame: "0102" at 0 with 4 gives 0x0102.
        /// </summary>
        public static int TransToInt(this List<byte> body, int index, int length)
        {
            return Convert.ToInt32(Encoding.ASCII.GetString(body.ToArray(), index, length), 16);
        }

        #endregion

        #region frames

        /// <summary>
        /// body[start..end), end exclusive and clipped to the body.
        /// </summary>
        public static List<byte> SubBody(this List<byte> body, int start, int end = int.MaxValue)
        {
            if (body == null || start >= body.Count) return new List<byte>();
            end = Math.Min(end, body.Count);
            return body.GetRange(start, Math.Max(0, end - start));
        }

        /// <summary>
        /// The bytes from start up to the first endFlag after it (or the end of the body).
        /// </summary>
        public static List<byte> SubBody(this List<byte> body, byte endFlag, int start)
        {
            if (body == null || start >= body.Count) return new List<byte>();
            int end = body.IndexOf(endFlag, start);
            return SubBody(body, start, end < 0 ? body.Count : end);
        }

        /// <summary>
        /// A reply's data bytes as register values of the area: one value per bit for bit areas (low
        /// bit of each byte first), per byte, per 16-bit word in the area's byte order, or per
        /// 32-bit double word. An ASCII-coded device sends each byte as two hex digits, which are
        /// turned back into bytes first.
        /// </summary>
        public static List<int> Decoding(this List<byte> dataBody, PlcDevice device, RegArea regArea)
        {
            var result = new List<int>();
            if (dataBody == null || regArea == null) return result;
            var ascii = device?.CodeType == CodeType.ASCII;
            var bytes = dataBody;
            if (ascii)
            {
                var text = Encoding.ASCII.GetString(dataBody.ToArray());
                bytes = new List<byte>();
                for (int i = 0; i + 1 < text.Length; i += 2)
                {
                    bytes.Add(Convert.ToByte(text.Substring(i, 2), 16));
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
                    // One point per nibble, high nibble first (MC/SLMP bit-unit replies: "0110"
                    // or 01 10 are points 0,1,1,0).
                    foreach (var b in bytes)
                    {
                        result.Add(b >> 4);
                        result.Add(b & 0x0F);
                    }
                    break;
                case AddressWidth.AddressLayoutInt16:
                    var seq = ascii ? regArea.ASCIITowByteSeq : regArea.TowByteSeq;
                    for (int i = 0; i + 1 < bytes.Count; i += 2)
                    {
                        result.Add(seq == TowByteSeq.AB ? (bytes[i] << 8) | bytes[i + 1] : (bytes[i + 1] << 8) | bytes[i]);
                    }
                    break;
                case AddressWidth.AddressLayoutInt32:
                    var four = ascii ? regArea.ASCIIFourByteSeq : regArea.FourByteSeq;
                    for (int i = 0; i + 3 < bytes.Count; i += 4)
                    {
                        result.Add(four == FourByteSeq.CDAB
                            ? (bytes[i + 2] << 24) | (bytes[i + 3] << 16) | (bytes[i] << 8) | bytes[i + 1]
                            : (bytes[i] << 24) | (bytes[i + 1] << 16) | (bytes[i + 2] << 8) | bytes[i + 3]);
                    }
                    break;
                default:
                    result.AddRange(bytes.Select(b => (int)b));
                    break;
            }
            return result;
        }

        #endregion
    }
}
