/*
 * Base class shared by the SECS message classes, covering both parsing and framing. The
 * parameterless constructor takes the stream and function numbers from the concrete class name.
 * The byte-list constructor splits a received frame into a 4-byte length, a 10-byte header and a
 * body. Encoding goes the other way: it writes a big-endian length, then the header, then the
 * body. The subclasses shown fill MessageBody from their properties and then call this Encoding to
 * frame it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.SECSHelper
{
    public abstract class BaseSxFx
    {
        public SecsHeader Header;

        public BaseSxFx()
        {
            // Must exist before SxFx is assigned, because the SxFx setter writes into Header.
            Header = new SecsHeader();
            // A class named S1F12 yields function 12, which is even, so RequireReply is cleared.
            // S1F1 yields 1 and leaves the flag as SecsHeader set it. A name that fails the
            // pattern leaves SxFx null and skips the check.
            SxFx = this.GetType().Name;
            if (!string.IsNullOrEmpty(SxFx))
            {
                if (FunctionCode % 2 == 0)
                {
                    Header.RequireReply = false;
                }
            }
        }

        public BaseSxFx(List<byte> bytes) : this()
        {
            // Bytes 0-3 are a big-endian length. For example, 00 00 00 0F is reversed to 0F 00 00
            // 00 and reads as 15 on a little-endian host.
            MessageLength = BitConverter.ToInt32(bytes.Take(4).Reverse().ToArray(), 0);
            // Replaces the header built by this(), so the reply flag and SxFx written there do not
            // carry over to this object's Header.
            Header = new SecsHeader(bytes.Skip(4).Take(10).ToList());
            Body = bytes.Skip(14).ToList();
            if (Body.Count > 0)
            {
                MessageBody = new SecsBody(Body);
            }
        }

        public int MessageLength { get; set; }

        string _SxFx;
        public string SxFx
        {
            get
            {
                return _SxFx;
            }
            set
            {
                // The pattern is unanchored, and the lookbehinds take the first digits after an S
                // and after an F; "S14F3" gives stream 14 and function 3. A value that does not
                // match is ignored and all three fields keep their old values.
                if (Regex.IsMatch(value, @"S\d{1,}F\d{1,}"))
                {
                    _StreamCode = int.Parse(Regex.Match(value, @"(?<=S)\d{1,}").Value);
                    _FunctionCode = int.Parse(Regex.Match(value, @"(?<=F)\d{1,}").Value);
                    _SxFx = value;
                    Header.SxFx = _SxFx;
                }
            }
        }
        int _StreamCode;
        internal int StreamCode
        {
            get
            {
                return _StreamCode;
            }
        }
        int _FunctionCode;
        internal int FunctionCode
        {
            get
            {
                return _FunctionCode;
            }
        }

        public List<byte> Body { get; protected set; }

        public string Desc
        {
            get
            {
                return Header.Desc;
            }
        }

        public string Format(int deepth = 0)
        {
            // Calls Encoding, so subclasses that build MessageBody there do so while formatting;
            // Len excludes the 4-byte prefix.
            return string.Format("{0}:{1} [Reply={2}] [D={3}] [Len={4}] [SB={5}]\r\n", Desc ?? SxFx, SxFx, Header?.RequireReply, Header.DeviceID, Encoding().Count() - 4, Header.SessionID) + MessageBody?.Format(deepth + 1).ToString().Trim();
        }

        public SecsBody MessageBody { get; set; }

        /// <summary>
        /// 编码
        /// </summary>
        /// <returns></returns>
        public virtual List<byte> Encoding()
        {
            //编码数据
            List<byte> messageBodyBytes = new List<byte>();
            List<byte> messageHeaderBytes = Header.Encoding();
            if (MessageBody != null)
            {
                messageBodyBytes = MessageBody.Encoding();
            }
            //计算消息长度
            List<byte> bytes = BitConverter.GetBytes(messageHeaderBytes.Count + messageBodyBytes.Count).Reverse().ToList();
            //组装完整数据
            bytes.AddRange(messageHeaderBytes);
            bytes.AddRange(messageBodyBytes);
            return bytes;
        }
    }
}
