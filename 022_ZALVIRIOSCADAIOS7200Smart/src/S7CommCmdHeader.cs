/*
 * Encodes the fixed 10-byte S7 header. The protocol ID and message type are single bytes.
 * Redundancy identification, ProtocolDataUnit, parameter length and data length follow as 2-byte
 * big-endian values.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// S7协议报文头部
    /// </summary>
    internal class S7CommCmdHeader
    {
        /// <summary>
        /// 协议标识符
        /// </summary>
        public byte ProtocolID { get; set; } = 0x32;

        /// <summary>
        /// 报文类型
        /// </summary>
        public byte ROSCTR { get; set; } = 0x01;

        /// <summary>
        /// 冗余识别
        /// </summary>
        public int RedundancyIdentification { get; set; }

        /// <summary>
        /// 协议数据单元
        /// </summary>
        public int ProtocolDataUnit { get; set; } = 0x0003;

        /// <summary>
        /// 参数长度
        /// </summary>
        public int ParameterLength { get; set; }

        /// <summary>
        /// 数据长度
        /// </summary>
        public int DataLength { get; set; }

        /// <summary>
        /// 编码成二进制字节数组
        /// </summary>
        public List<byte> Encoding()
        {
            var result = new List<byte>
            {
                ProtocolID ,
                ROSCTR,
            };

            // Each int is cast to short, which keeps only its low 16 bits, and its bytes are
            // reversed into big-endian order on a little-endian host. For example, a
            // ParameterLength of 14 becomes 0x00 0x0E.
            result.AddRange(BitConverter.GetBytes((short)RedundancyIdentification).Reverse());
            result.AddRange(BitConverter.GetBytes((short)ProtocolDataUnit).Reverse());
            result.AddRange(BitConverter.GetBytes((short)ParameterLength).Reverse());
            result.AddRange(BitConverter.GetBytes((short)DataLength).Reverse());
            return result;
        }
    }
}
