using System;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.SuperSocket.Message;

namespace ZALVIRIO.SCADA.SuperSocket
{
    /// <summary>
    /// The framing both ends use: a 4-byte big-endian length, then that many bytes of UTF-8 JSON
    /// holding one MessageRequestInfo.
    /// </summary>
    internal static class FrameStream
    {
        internal const string HeartBeatKey = "HeartBeat";

        internal static void Write(Stream stream, MessageRequestInfo message)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(message, Formatting.None));
            var frame = new byte[4 + body.Length];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            Buffer.BlockCopy(body, 0, frame, 4, body.Length);
            stream.Write(frame, 0, frame.Length);
            stream.Flush();
        }

        /// <summary>
        /// The next message, or null when the peer closed the link.
        /// </summary>
        internal static MessageRequestInfo Read(Stream stream)
        {
            var head = new byte[4];
            if (!ReadExactly(stream, head)) return null;
            int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
            if (length < 0) throw new InvalidDataException("Bad frame length " + length);
            var body = new byte[length];
            if (!ReadExactly(stream, body)) throw new EndOfStreamException("The link closed inside a frame");
            return JsonConvert.DeserializeObject<MessageRequestInfo>(Encoding.UTF8.GetString(body));
        }

        private static bool ReadExactly(Stream stream, byte[] buffer)
        {
            int read = 0;
            while (read < buffer.Length)
            {
                int n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    if (read == 0) return false;
                    throw new EndOfStreamException("The link closed inside a frame");
                }
                read += n;
            }
            return true;
        }
    }
}
