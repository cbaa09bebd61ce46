/*
 * Frames stream/function messages. BaseSxFx takes stream and function numbers from a name such as
 * S7F3 and parses received bytes into length, header and body. It encodes them back behind a
 * length prefix. Derived classes fill MessageBody before calling the base Encoding, and Format
 * renders header fields and the body tree as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SCADA.SECS
{
    public abstract class BaseSxFx
    {
        public MessageHeader Header;
        /// <summary>
        /// 消息长度
        /// </summary>
        public int MessageLength { get; set; }

        public BaseSxFx()
        {
            Header = new MessageHeader();
            // For S7F2 the name gives stream 7 and function 2; an even function is a reply, so
            // RequireReply is turned off.
            SxFx = GetType().Name;
            if (!string.IsNullOrEmpty(SxFx))
            {
                //偶数 不需要响应
                if ((FunctionCode % 2) == 0) Header.RequireReply = false;
            }
        }
        /// <summary>
        /// Sx
        /// </summary>
        private string _SxFx;
        public string SxFx
        {
            get { return _SxFx; }
            set
            {
                // Only values shaped like S<digits>F<digits> are taken; anything else leaves the
                // name, codes and header unchanged.
                if (Regex.IsMatch(value, @"S\d{1,}F\d{1,}"))
                {
                    _StreamCode = int.Parse(Regex.Match(value, @"(?<=S)\d{1,}").Value);
                    _FunctionCode = int.Parse(Regex.Match(value, @"(?<=F)\d{1,}").Value);
                    _SxFx = value;
                    Header.SxFx = _SxFx;
                }
            }
        }
        #region private

        //S6F11
        private int _StreamCode;
        internal int StreamCode
        { get { return _StreamCode; } }
        //F11
        private int _FunctionCode;
        internal int FunctionCode
        { get { return _FunctionCode; } }
        #endregion

        public BaseSxFx(List<byte> bytes) : this()
        {
            // The first four bytes are reversed so that BitConverter, on a little-endian machine,
            // reads them as a big-endian length.
            MessageLength = BitConverter.ToInt32(bytes.Take(4).Reverse().ToArray(), 0);
            Header = new MessageHeader(bytes.Skip(4).Take(10).ToList());
            // Everything after the 4-byte prefix and 10-byte header is body, parsed only when
            // present, so a header-only message keeps MessageBody null.
            Body = bytes.Skip(4 + 10).ToList();
            if (Body.Count > 0)
            {
                MessageBody = new MessageBody(Body);
            }

        }


        /// <summary>
        /// 收端口数据
        /// </summary>
        public List<byte> Body { get; protected set; }


        public string Desc { get => Header.Desc; }

        public string Format(int deepth = 0)
        {
            // Len drops the four prefix bytes; because Encoding runs here, a derived message
            // without a body builds one and keeps it.
            var str = $"{Desc ?? SxFx}:{SxFx}{" [Reply=" + Header?.RequireReply + "]"}{" [D=" + Header.DeviceID + "]"}{" [Len=" + (Encoding().Count() - 4) + "]"}{" [SB=" + Header.SessionID + "]"}\r\n";
            return str + MessageBody?.Format(deepth + 1).ToString().Trim();
        }
        public MessageBody MessageBody { get; set; }


        /// <summary>
        /// 编码发送数据
        /// </summary>
        /// <returns></returns>
        public virtual List<byte> Encoding()
        {
            var bodybytes = new List<byte>();
            var headerbytes = Header.Encoding();
            if (MessageBody != null)
            {
                bodybytes = MessageBody.Encoding();
            }
            // The prefix counts header and body but not itself: a 10-byte header with a 3-byte
            // body gives 13, sent as 00 00 00 0D.
            var list = BitConverter.GetBytes(headerbytes.Count + bodybytes.Count).Reverse().ToList();
            //Sx,Fx,Header,
            list.AddRange(headerbytes);
            //MessageBody
            list.AddRange(bodybytes);
            return list;
        }
    }



    public class SxFx : BaseSxFx
    {
        public SxFx(string sxfx)
        {
            SxFx = sxfx;

            // GetType().Name here is "SxFx", which does not match the pattern, so the name from
            // the argument is kept.
            SxFx = GetType().Name;
            if (!string.IsNullOrEmpty(SxFx))
            {
                //偶数 不需要响应
                if ((FunctionCode % 2) == 0) Header.RequireReply = false;
            }
        }
        public SxFx(List<byte> bytes) : base(bytes)
        {
        }


    }
}
