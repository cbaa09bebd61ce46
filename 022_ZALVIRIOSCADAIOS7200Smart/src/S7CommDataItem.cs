/*
 * Encodes one write data item: return code, transport size, a 2-byte big-endian Length, then the
 * raw data bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// S7协议数据
    /// </summary>
    internal class S7CommDataItem
    {
        public byte ReturnCode { get; set; }

        public byte TransportSize { get; set; } = 0x04;
        /// <summary>
        /// Written exactly as given, so the caller decides whether it counts bytes or bits.
        /// </summary>
        public int Length { get; set; }

        public List<byte> Data { get; set; }

        /// <summary>
        /// 编码成二进制字节数组
        /// </summary>
        public List<byte> Encoding()
        {
            var result = new List<byte> {
                ReturnCode  ,
                TransportSize,
            };
            result.AddRange(BitConverter.GetBytes((short)Length).Reverse());
            // Data has no default value, so it must be set before encoding.
            result.AddRange(Data);
            return result;
        }
    }
}
