/*
 * Converts a SECS-II data item between its byte form and an in-memory tree of SecsBody nodes, and
 * prints that tree as indented text. The List constructor runs Decoding from offset zero. Decoding
 * reads one header byte and a big-endian length, then either recurses once per child for a List or
 * turns the payload into a Message value. Every call shares one ref offset and advances it past
 * the bytes it consumed. Encoding walks the tree the other way, encoding children first so that a
 * node's length and header can be written in front of its payload, and Format recurses like
 * Decoding, adding one tab per nesting level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    /// <summary>
    /// Item 是一個 Data 的結構　
    /// Item 的定義請參考 "SEMI E5-1107 (SECS-II) Table2 Sec 7.2"
    /// </summary>
    public class SecsBody
    {
        #region Property(屬性)
        /// <summary>
        /// Item 的格式碼
        /// </summary>
        public SecsFormatCode FormatCode { get; set; }
        /// <summary>
        /// Item 佇列不會超過16777216個
        /// 最大可以編碼到3個位元符
        /// </summary>
        public int BodyItemCountByteCount { get; private set; }
        /// <summary>
        /// Item 佇列計數
        /// Body bytes 長度
        /// </summary>
        public int BodyItemCount { get; set; }
        /// <summary>
        /// Item List 資料集合
        /// 當 <see cref="FormatCode"/> 是 List 時使用
        /// </summary>
        public List<SecsBody> SubMessageBody { get; set; }
        /// <summary>
        /// Item 將會被解析的資料
        /// </summary>
        public dynamic Message { get; set; }
        #endregion
        /// <summary>
        /// 預設建構函式
        /// </summary>
        public SecsBody()
        {
        }
        /// <summary>
        /// 針對一個傳進來的位元組陣列進行ITEm的格式解碼
        /// 不支援JIS-8
        /// </summary>
        /// <param name="bytes"></param>
        public SecsBody(List<byte> bytes)
        {
            // The offset starts at the first byte; only the first complete item is decoded, and
            // bytes after it are not examined.
            int shift = 0;
            var ret = Decoding(bytes, ref shift);
            // Decoding returns null only for a null or empty list; this instance then keeps
            // default properties with BodyItemCount 0.
            if (ret != null)
            {
                SubMessageBody = ret.SubMessageBody;
                Message = ret.Message;
                FormatCode = ret.FormatCode;
                BodyItemCount = ret.BodyItemCount;
                BodyItemCountByteCount = ret.BodyItemCountByteCount;
            }
            else
                BodyItemCount = 0;
        }
        /// <summary>
        /// 遞迴結構解碼
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="shift"></param>
        /// <returns></returns>
        private SecsBody Decoding(List<byte> bytes, ref int shift)
        {
            // Null and empty input both yield null rather than throwing, because the
            // null-conditional comparison is false for a null list.
            if (bytes?.Count > 0)
            {
                // Nested lists recurse once per level, so this throws
                // InsufficientExecutionStackException on very deep input instead of letting the
                // stack overflow.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                if (shift < 0 || shift >= bytes.Count)
                    throw new ArgumentOutOfRangeException(nameof(shift));
                SecsBody ret = new SecsBody();
                // The header byte packs the format code in its upper six bits and the number of
                // length bytes (0 to 3) in its lower two bits.
                ret.FormatCode = (SecsFormatCode)(bytes[shift] >> 2);
                ret.BodyItemCountByteCount = (bytes[shift] & 0b0000_0011);
                // All length bytes must lie inside the buffer; for example, a header at the last
                // index that announces one length byte throws here.
                if (shift + ret.BodyItemCountByteCount >= bytes.Count)
                    throw new ArgumentOutOfRangeException(nameof(bytes));
                // Length bytes are big-endian, and with zero length bytes the count stays 0.
                // Example: two length bytes 0x01 0x2C give 256 + 44 = 300.
                if (ret.BodyItemCountByteCount == 3)
                    ret.BodyItemCount = (bytes[shift + 1] << 16)
                        + (bytes[shift + 2] << 8)
                        + (bytes[shift + 3]);
                else if (ret.BodyItemCountByteCount == 2)
                    ret.BodyItemCount = (bytes[shift + 1] << 8)
                        + (bytes[shift + 2]);
                else if (ret.BodyItemCountByteCount == 1)
                    ret.BodyItemCount = bytes[shift + 1];
                // Moves past the header byte and its length bytes, so shift now points at the
                // first child or the first payload byte.
                shift += 1 + ret.BodyItemCountByteCount;
                if (ret.FormatCode == SecsFormatCode.List)
                {
                    // For a List the count is the number of child items, not bytes; each child
                    // needs at least one byte, so a count larger than the bytes left cannot be
                    // satisfied.
                    if (ret.BodyItemCount > bytes.Count - shift)
                        throw new ArgumentOutOfRangeException(nameof(bytes));
                    ret.SubMessageBody = new List<SecsBody>();
                    for (int i = 0; i < ret.BodyItemCount; i++)
                    {
                        // The same shift is passed by ref, so each child starts where the previous
                        // one ended.
                        SecsBody item = Decoding(bytes, ref shift);
                        ret.SubMessageBody.Add(item);
                    }
                }
                else
                {
                    // Take stops at the end of the buffer, so a payload shorter than its declared
                    // length is read as far as it goes without an error.
                    var temp = bytes.Skip(shift).Take(ret.BodyItemCount).ToList();
                    if (ret.FormatCode == SecsFormatCode.JIS8)
                        throw new Exception("JSI-8 的解码没有实现");
                    // Bin keeps the raw bytes as a List<byte>, Boolean uses only the first byte
                    // (empty gives false), and String decodes UTF-8 (empty gives an empty string).
                    // These come before the empty check, so only numeric codes map an empty
                    // payload to null, and a code matched by no branch leaves Message null.
                    if (ret.FormatCode == SecsFormatCode.Bin)
                        ret.Message = temp;
                    else if (ret.FormatCode == SecsFormatCode.Boolean)
                        ret.Message = Convert.ToBoolean(temp.FirstOrDefault());
                    else if (ret.FormatCode == SecsFormatCode.String)
                        ret.Message = System.Text.Encoding.UTF8.GetString(temp.ToArray());
                    else if (temp.Count == 0)
                        ret.Message = null;
                    // A numeric item holds one or more values (see NumericValues).
                    else if (ret.FormatCode == SecsFormatCode.Int64)
                        ret.Message = NumericValues(temp, 8, BitConverter.ToInt64);
                    else if (ret.FormatCode == SecsFormatCode.Int32)
                        ret.Message = NumericValues(temp, 4, BitConverter.ToInt32);
                    else if (ret.FormatCode == SecsFormatCode.Int16)
                        ret.Message = NumericValues(temp, 2, BitConverter.ToInt16);
                    else if (ret.FormatCode == SecsFormatCode.SByte)
                        ret.Message = NumericValues(temp, 1, (b, i) => (sbyte)b[i]);
                    else if (ret.FormatCode == SecsFormatCode.Double)
                        ret.Message = NumericValues(temp, 8, BitConverter.ToDouble);
                    else if (ret.FormatCode == SecsFormatCode.Float)
                        ret.Message = NumericValues(temp, 4, BitConverter.ToSingle);
                    else if (ret.FormatCode == SecsFormatCode.UInt64)
                        ret.Message = NumericValues(temp, 8, BitConverter.ToUInt64);
                    else if (ret.FormatCode == SecsFormatCode.UInt32)
                        ret.Message = NumericValues(temp, 4, BitConverter.ToUInt32);
                    else if (ret.FormatCode == SecsFormatCode.UInt16)
                        ret.Message = NumericValues(temp, 2, BitConverter.ToUInt16);
                    else if (ret.FormatCode == SecsFormatCode.Byte)
                        ret.Message = NumericValues(temp, 1, (b, i) => b[i]);
                    // Advances by the bytes actually taken, which equals BodyItemCount unless the
                    // buffer ran out.
                    shift += temp.Count;
                }
                return ret;
            }
            else
                return null;
        }
        /// <summary>
        /// The values of a numeric item, each size bytes in big-endian wire order (reversed for
        /// BitConverter on a little-endian machine): one value alone, several as an array in wire
        /// order, none as null.
        /// </summary>
        private static object NumericValues<T>(List<byte> data, int size, Func<byte[], int, T> read)
        {
            // Integer division drops a trailing partial value. Example: Int16 with bytes 01 02 03
            // 04 gives two chunks; on a little-endian machine 01 02 becomes 02 01 and reads as
            // 258, and 03 04 reads as 772.
            var values = Enumerable.Range(0, data.Count / size).Select(i => read(data.Skip(i * size).Take(size).Reverse().ToArray(), 0)).ToArray();
            // Returns a boxed scalar for one value and the typed array for several, so readers of
            // Message have to handle both shapes.
            return values.Length == 0 ? null : values.Length == 1 ? (object)values[0] : values;
        }
        /// <summary>
        /// 將類屬性做 byte 編碼
        /// 不支援JIS-8
        /// </summary>
        /// <returns></returns>
        public virtual List<byte> Encoding()
        {
            // Having children overrides whatever FormatCode was set and makes the item count equal
            // to the child count.
            if (SubMessageBody?.Count > 0)
            {
                FormatCode = SecsFormatCode.List;
                BodyItemCount = SubMessageBody.Count;
            }
            List<byte> temp = new List<byte>();
            if (FormatCode == SecsFormatCode.List)
            {
                // Children are encoded recursively and concatenated in order; each carries its own
                // header, so a list's length counts children, not bytes.
                for (int i = 0; i < BodyItemCount; i++)
                {
                    temp.AddRange(SubMessageBody[i].Encoding());
                }
            }
            else
            {
                if (FormatCode == SecsFormatCode.JIS8)
                    throw new Exception("JSI-8 的解码没有实现");
                // Each branch writes one value. Because Message is dynamic, the
                // BitConverter.GetBytes overload is chosen by Message's runtime type, so the
                // number of bytes written follows that type and not FormatCode. Reversing gives
                // big-endian order on a little-endian machine, mirroring NumericValues.
                if (FormatCode == SecsFormatCode.Bin)
                    temp.AddRange((IEnumerable<byte>)Message);
                else if (FormatCode == SecsFormatCode.Boolean)
                    temp.Add((byte)(Message == true ? 0x01 : 0x00));
                else if (FormatCode == SecsFormatCode.String)
                    temp.AddRange(System.Text.Encoding.UTF8.GetBytes(Convert.ToString(Message)));
                else if (FormatCode == SecsFormatCode.Int64)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.Int32)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.Int16)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.SByte)
                    temp.Add((byte)(sbyte)Message);
                else if (FormatCode == SecsFormatCode.Double)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.Float)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.UInt64)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.UInt32)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.UInt16)
                    temp.AddRange(((byte[])BitConverter.GetBytes(Message)).Reverse());
                else if (FormatCode == SecsFormatCode.Byte)
                    temp.Add((byte)Message);
                // For a non-list item the length field is the payload byte count, recomputed on
                // every call.
                BodyItemCount = temp.Count;
            }

            // Picks the fewest length bytes that hold the count; a count of 0 still gets one
            // length byte, and 300 needs two.
            if (BodyItemCount < 256) BodyItemCountByteCount = 1;
            else if (BodyItemCount >= 256 && BodyItemCount <= 0xFFFF) BodyItemCountByteCount = 2;
            else BodyItemCountByteCount = 3;
            // Puts the format code back into the upper six bits and the length-byte count into the
            // lower two, the inverse of the split in Decoding.
            List<byte> result = new List<byte> { (byte)(((byte)FormatCode << 2) + BodyItemCountByteCount) };

            if (BodyItemCountByteCount == 1)
                result.Add((byte)(BodyItemCount));
            else if (BodyItemCountByteCount == 2)
            {
                // A count of 300 is written as 0x01 then 0x2C; each byte cast keeps the low eight
                // bits of its shifted value.
                result.Add((byte)(BodyItemCount >> 8));
                result.Add((byte)(BodyItemCount & 0xFF));
            }
            else if (BodyItemCountByteCount == 3)
            {
                // Three big-endian bytes; since each cast keeps only eight bits, only the lowest
                // 24 bits of the count are written.
                result.Add((byte)(BodyItemCount >> 16));
                result.Add((byte)(BodyItemCount >> 8));
                result.Add((byte)(BodyItemCount));
            }
            // The payload bytes or the encoded children follow the header and length bytes.
            result.AddRange(temp);
            return result;
        }
        /// <summary>
        /// 將資料編碼顯示出來
        /// 要預設的標頭深度
        /// </summary>
        /// <param name="deepth"></param>
        /// <returns></returns>
        public StringBuilder Format(int deepth = 0)
        {
            // Guards the recursion through nested lists in the same way as Decoding.
            RuntimeHelpers.EnsureSufficientExecutionStack();
            StringBuilder str = new StringBuilder();
            // List
            if (FormatCode == SecsFormatCode.List)
            {
                // A List with no children produces no text at all, not even an empty bracket pair.
                if (SubMessageBody?.Count > 0)
                {
                    str.Append(new string('\t', deepth));
                    str.Append("<" + SECSEx.ToString(FormatCode) + ",");
                    str.Append(string.Format("{0}\r\n", SubMessageBody.Count));
                    // Each child is indented one tab deeper than this list, and its text sits
                    // between the opening and closing lines.
                    for (int i = 0; i < BodyItemCount; i++)
                    {
                        str.Append(SubMessageBody[i].Format(deepth + 1));
                    }
                    str.Append(new string('\t', deepth));
                    str.Append(">\r\n");
                }
            }
            else // Item
            {
                str.Append(new string('\t', deepth));
                str.Append("<" + SECSEx.ToString(FormatCode) + ",");
                // Each item line shows BodyItemCount and then the value in quotes; arrays from
                // NumericValues are joined with spaces, as in '258 772', and other values go
                // through Convert.ToString.
                if (FormatCode == SecsFormatCode.Bin)
                {
                    StringBuilder strMsg = new StringBuilder();
                    // Binary，ByteArray 特別處理
                    ((IEnumerable<byte>)Message).ToList().ForEach(t => strMsg.Append(t.ToString("X2")));
                    // Binary payloads print as contiguous two-digit hex, so bytes 0x0A 0xFF give
                    // 0AFF, and the number before the quotes is the byte length.
                    str.Append(string.Format("{0} '{1}'>\r\n", BodyItemCount, strMsg));
                }                
                else
                    str.Append(string.Format("{0} '{1}'>\r\n", BodyItemCount, Message is Array values ? string.Join(" ", values.Cast<object>()) : Convert.ToString(Message)));
            }
            return str;
        }
    }
}
