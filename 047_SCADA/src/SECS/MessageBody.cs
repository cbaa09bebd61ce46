/*
 * Converts between a SECS message body in byte form and a tree of MessageBody items, and prints
 * that tree as indented text. Each item starts with a header byte whose upper six bits are the
 * format code and whose lower two bits give how many big-endian length bytes follow. A List item's
 * length counts child items, and any other item's length counts data bytes. The byte constructor
 * runs the recursive Decoding, which moves one shared offset through the bytes as it builds
 * children. Encoding walks the tree the other way and refreshes each item's count fields before
 * writing its header, and Format reads those fields as they stand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace SCADA.SECS
{
    /// <summary>
    /// One node of the tree: either a List holding SubMessageBody children, or a leaf whose decoded
    /// value sits in Message.
    /// </summary>
    public class MessageBody
    {
        public MessageBody()
        {

        }
        /// <summary>
        /// Decodes the item that starts at the first byte; bytes after that item are ignored,
        /// because the final offset is dropped. A null or empty list gives an item with count 0 and
        /// the default format code.
        /// </summary>
        public MessageBody(List<byte> bytes)
        {
            int shift = 0;
            var msgBody = Decoding(bytes, ref shift);
            if (msgBody != null)
            {
                this.SubMessageBody = msgBody.SubMessageBody;
                this.Message = msgBody.Message;
                this.FormatCode = msgBody.FormatCode;
                this.BodyItemCount = msgBody.BodyItemCount;
                this.BodyItemCountByteCount = msgBody.BodyItemCountByteCount;
            }
            else
            {
                this.BodyItemCount = 0;
            }
        }

        /// <summary>
        /// Reads one item at shift and leaves shift on the byte after it, so the caller can read
        /// the next sibling. Returns null only for a null or empty list; once bytes are present it
        /// either returns an item or throws.
        /// </summary>
        private MessageBody Decoding(List<byte> bytes, ref int shift)
        {
            if (bytes?.Count > 0)
            {
                // Throws InsufficientExecutionStackException before deeply nested lists can
                // overflow the stack.
                RuntimeHelpers.EnsureSufficientExecutionStack();
                if (shift < 0 || shift >= bytes.Count)
                {
                    throw new Exception("消息体长度不足");
                }
                var msgBody = new MessageBody();
                msgBody.FormatCode = (SECSFormatCode)((bytes[shift] >> 2));
                msgBody.BodyItemCountByteCount = bytes[shift] & 0b0000_0011;
                // The header and all its length bytes must be present: with shift 0, three bytes
                // and two length bytes, 2 < 3 passes and bytes 1 and 2 hold the count.
                if (msgBody.BodyItemCountByteCount >= bytes.Count - shift)
                {
                    throw new Exception("消息体长度不足");
                }

                // Length bytes are big-endian, so 01 2C with two length bytes gives 300. With zero
                // length bytes no branch runs and the count stays 0.
                if (msgBody.BodyItemCountByteCount == 3)
                {
                    msgBody.BodyItemCount = (bytes[shift + 1] << 16) + (bytes[shift + 2] << 8) + (bytes[shift + 3]);
                }
                else if (msgBody.BodyItemCountByteCount == 2)
                {
                    msgBody.BodyItemCount = (bytes[shift + 1] << 8) + (bytes[shift + 2]);
                }
                else if (msgBody.BodyItemCountByteCount == 1)
                {
                    msgBody.BodyItemCount = (bytes[shift + 1]);
                }
                // Skips the header and its length bytes, so shift points at the first child or
                // data byte.
                shift = shift + (1 + msgBody.BodyItemCountByteCount);

                if (msgBody.FormatCode == SECSFormatCode.List)
                {
                    // Every child needs at least one byte, so a count above the remaining bytes
                    // cannot be met and is rejected before recursing.
                    if (msgBody.BodyItemCount > bytes.Count - shift)
                    {
                        throw new Exception("消息体长度不足");
                    }
                    msgBody.SubMessageBody = new List<MessageBody>();
                    for (int i = 0; i < msgBody.BodyItemCount; i++)
                    {
                        // Each call advances the shared shift, so the next child is read right
                        // after the previous one.
                        var subMsgBody = Decoding(bytes, ref shift);
                        msgBody.SubMessageBody.Add(subMsgBody);
                    }
                }
                else
                {
                    // Take stops at the end of the list, so a short buffer yields fewer bytes than
                    // the count without an exception here.
                    var msgCode = bytes.Skip(shift).Take(msgBody.BodyItemCount).ToList();
                    if (msgBody.FormatCode == SECSFormatCode.JIS8)
                    {
                        throw new Exception("JSI-8 的解码没有实现");
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Bin)
                    {
                        msgBody.Message = msgCode;
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Boolean)
                    {
                        // Any nonzero first byte is true; an empty item reads as false.
                        msgBody.Message = Convert.ToBoolean(msgCode.FirstOrDefault());
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.String)
                    {
                        msgBody.Message = System.Text.Encoding.UTF8.GetString(msgCode.ToArray());
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Int64)
                    {
                        // A numeric item holds one or more values (see NumericValues).
                        msgBody.Message = NumericValues(msgCode, 8, BitConverter.ToInt64);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Int32)
                    {
                        msgBody.Message = NumericValues(msgCode, 4, BitConverter.ToInt32);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Int16)
                    {
                        msgBody.Message = NumericValues(msgCode, 2, BitConverter.ToInt16);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.SByte)
                    {
                        msgBody.Message = NumericValues(msgCode, 1, (b, i) => (sbyte)b[i]);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Double)
                    {
                        msgBody.Message = NumericValues(msgCode, 8, BitConverter.ToDouble);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Float)
                    {
                        msgBody.Message = NumericValues(msgCode, 4, BitConverter.ToSingle);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.UInt64)
                    {
                        msgBody.Message = NumericValues(msgCode, 8, BitConverter.ToUInt64);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.UInt32)
                    {
                        msgBody.Message = NumericValues(msgCode, 4, BitConverter.ToUInt32);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.UInt16)
                    {
                        msgBody.Message = NumericValues(msgCode, 2, BitConverter.ToUInt16);
                    }
                    else if (msgBody.FormatCode == SECSFormatCode.Byte)
                    {
                        msgBody.Message = NumericValues(msgCode, 1, (b, i) => b[i]);
                    }

                    // Advances by the bytes actually taken. A format code matched by no branch
                    // above is still skipped, with Message left null.
                    shift = shift + msgCode.Count;

                }
                return msgBody;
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
            // Only whole values are read: data.Count / size values, with any remainder dropped.
            // For example, 5 bytes at size 2 give two values, from bytes 0-1 and 2-3. Each chunk
            // is copied, reversed and read at index 0.
            var values = Enumerable.Range(0, data.Count / size).Select(i => read(data.Skip(i * size).Take(size).Reverse().ToArray(), 0)).ToArray();
            return values.Length == 0 ? null : values.Length == 1 ? (object)values[0] : values;
        }

        public SECSFormatCode FormatCode { get; set; }
        /// <summary>
        /// Number of length bytes after the header, from 0 to 3; only decoding and encoding set it.
        /// </summary>
        public int BodyItemCountByteCount { get; private set; }

        /// <summary>
        /// For a List, the number of children; otherwise, the number of data bytes.
        /// </summary>
        public int BodyItemCount { get; set; }

        public List<MessageBody> SubMessageBody { get; set; }
        /// <summary>
        /// Decoded value: a List&lt;byte&gt; for Bin, a bool, a string, or a number or number
        /// array. Encoding casts it according to FormatCode.
        /// </summary>
        public object Message { get; set; }

        /// <summary>
        /// Builds the header and data for this item and, recursively, its children. It overwrites
        /// BodyItemCount and BodyItemCountByteCount, so afterwards both match the returned bytes.
        /// </summary>
        public virtual List<byte> Encoding()
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            // Having children makes the item a List whatever FormatCode was set, and the child
            // count replaces any earlier count.
            if (this.SubMessageBody?.Count > 0)
            {
                this.FormatCode = SECSFormatCode.List;
                this.BodyItemCount = this.SubMessageBody.Count;
            }

            List<byte> tempListCmd = new List<byte>();
            if (this.FormatCode == SECSFormatCode.List)
            {
                for (int i = 0; i < this.BodyItemCount; i++)
                {
                    // Null children add no bytes.
                    if (this.SubMessageBody[i] != null)
                    {
                        tempListCmd.AddRange(this.SubMessageBody[i].Encoding());
                    }
                }
            }
            else
            {
                if (this.FormatCode == SECSFormatCode.JIS8)
                {
                    throw new Exception("JSI-8 的解码没有实现");
                }
                else if (this.FormatCode == SECSFormatCode.Bin)
                {
                    // Message must be a byte sequence here; its bytes go out unchanged.
                    tempListCmd.AddRange((IEnumerable<byte>)this.Message);
                }
                else if (this.FormatCode == SECSFormatCode.Boolean)
                {
                    tempListCmd.Add((bool)this.Message ? (byte)1 : (byte)0);
                }
                else if (this.FormatCode == SECSFormatCode.String)
                {
                    tempListCmd.AddRange(System.Text.Encoding.UTF8.GetBytes(Convert.ToString(Message)));
                }
                else if (this.FormatCode == SECSFormatCode.Int64)
                {
                    // The value is converted to long first, so the byte width follows FormatCode,
                    // not the stored value's type.
                    tempListCmd.AddRange(BitConverter.GetBytes(Convert.ToInt64(this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.Int32)
                {
                    // The dynamic call picks the BitConverter overload from Message's runtime
                    // type, so the width follows that type: a boxed int gives 4 bytes, a boxed
                    // long 8. The Double, Float and UInt32 branches work the same way.
                    tempListCmd.AddRange(((byte[])BitConverter.GetBytes((dynamic)this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.Int16)
                {
                    tempListCmd.AddRange(BitConverter.GetBytes(Convert.ToInt16(this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.SByte)
                {
                    // Keeps only the low byte by going through sbyte, so -1 is written as 0xFF.
                    tempListCmd.Add((byte)(sbyte)((dynamic)this.Message));
                }
                else if (this.FormatCode == SECSFormatCode.Double)
                {
                    tempListCmd.AddRange(((byte[])BitConverter.GetBytes((dynamic)this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.Float)
                {
                    tempListCmd.AddRange(((byte[])BitConverter.GetBytes((dynamic)this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.UInt64)
                {
                    tempListCmd.AddRange(BitConverter.GetBytes(Convert.ToUInt64(this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.UInt32)
                {
                    tempListCmd.AddRange(((byte[])BitConverter.GetBytes((dynamic)this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.UInt16)
                {
                    tempListCmd.AddRange(BitConverter.GetBytes(Convert.ToUInt16(this.Message)).Reverse());
                }
                else if (this.FormatCode == SECSFormatCode.Byte)
                {
                    tempListCmd.Add((byte)((dynamic)this.Message));
                }

                // A leaf's count is its encoded data length in bytes.
                this.BodyItemCount = tempListCmd.Count;
            }

            // Picks the fewest length bytes for the count, never fewer than one: up to 255 takes
            // one byte, 256 to 65535 take two, and larger counts take three.
            if (this.BodyItemCount < 256) /*0x100*/
            {
                this.BodyItemCountByteCount = 1;
            }
            else if (this.BodyItemCount >= 256 && this.BodyItemCount <= 65535)
            {
                this.BodyItemCountByteCount = 2;
            }
            else
            {
                this.BodyItemCountByteCount = 3;
            }

            // Header byte: format code in the upper six bits and length-byte count in the lower
            // two.
            List<byte> tempCmd = new List<byte>() { (byte)(((byte)this.FormatCode << 2) + this.BodyItemCountByteCount) };
            if (this.BodyItemCountByteCount == 1)
            {
                tempCmd.Add((byte)(this.BodyItemCount & 0xff));
            }
            else if (this.BodyItemCountByteCount == 2)
            {
                // The length is written big-endian to match Decoding, so 300 becomes 01 2C.
                tempCmd.Add((byte)((this.BodyItemCount & 0xff00) >> 8));
                tempCmd.Add((byte)(this.BodyItemCount & 0xff));
            }
            else if (this.BodyItemCountByteCount == 3)
            {
                tempCmd.Add((byte)((this.BodyItemCount & 0xff0000) >> 16));
                tempCmd.Add((byte)((this.BodyItemCount & 0xff00) >> 8));
                tempCmd.Add((byte)(this.BodyItemCount & 0xff));
            }
            // Header and length bytes come before the data or the children.
            tempCmd.AddRange(tempListCmd);

            return tempCmd;

        }


        /// <summary>
        /// Renders the item as text, indented one tab per depth level with CRLF line ends,
        /// recursing into children.
        /// </summary>
        public StringBuilder Format(int deepth = 0)
        {
            RuntimeHelpers.EnsureSufficientExecutionStack();
            StringBuilder sb = new StringBuilder();

            if (FormatCode == SECSFormatCode.List)
            {
                // An empty List prints nothing at all, not even its brackets.
                if (this.SubMessageBody?.Count > 0)
                {
                    sb.Append(new string('\t', deepth));
                    sb.Append("<" + SECSEx.ToString(FormatCode) + ",");

                    sb.Append(string.Format("{0}\r\n", SubMessageBody.Count));
                    for (int i = 0; i < this.BodyItemCount; i++)
                    {
                        // Children print one level deeper, between the opening line and the
                        // closing bracket.
                        sb.Append(this.SubMessageBody[i].Format(deepth + 1));
                    }

                    sb.Append(new string('\t', deepth));
                    sb.Append(">\r\n");

                }
            }
            else
            {
                sb.Append(new string('\t', deepth));
                sb.Append("<" + SECSEx.ToString(FormatCode) + ",");

                if (FormatCode == SECSFormatCode.Bin)
                {
                    // Bin data prints as uppercase two-digit hex with no separators, so bytes 0A
                    // FF show as '0AFF'.
                    StringBuilder strMsg = new StringBuilder();
                    ((IEnumerable<byte>)Message).ToList().ForEach((t =>
                    {
                        strMsg.Append(t.ToString("X2"));
                    }));
                    // The count shown is BodyItemCount from the last decode or encode; it is not
                    // recomputed from Message.
                    sb.Append(string.Format("{0} '{1}'>\r\n", this.BodyItemCount, strMsg));

                }
                else
                {
                    // Several numeric values print separated by spaces.
                    sb.Append(string.Format("{0} '{1}'>\r\n", this.BodyItemCount, Message is Array values ? string.Join(" ", values.Cast<object>()) : Convert.ToString(Message)));
                }

            }

            return sb;
        }

    }


}
