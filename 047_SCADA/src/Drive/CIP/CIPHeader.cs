/*
 * Encodes and parses the 24-byte encapsulation header: 2-byte command, 2-byte length, session,
 * status, 8-byte Desc and option. Encoding appends the command-specific payload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.Drive.CIP
{
    /// <summary>
    /// 包头结构。
    /// </summary>
    class CIPHeader
    {
        public uint Status { get; set; } = 0;
        /// <summary>
        /// Desc is a long, so it fills the 8 bytes at offset 12.
        /// </summary>
        public long Desc { get; set; } = 0;
        public uint Option { get; set; } = 0;
        public List<byte> CommandSpecificData { get; set; } = new List<byte>();
        public CIPHeader() { }

        public CIPHeader(List<byte> headerBytes)
        {
            // Needs at least 24 bytes, or BitConverter throws; the command is taken from byte 0
            // alone.
            CIPCmd = (CIPCmdType)headerBytes[0];
            Length = BitConverter.ToUInt16(headerBytes.ToArray(), 2);
            SessionID = BitConverter.ToUInt32(headerBytes.ToArray(), 4);
            Status = BitConverter.ToUInt32(headerBytes.ToArray(), 8);
            Desc = BitConverter.ToInt64(headerBytes.ToArray(), 12);
            Option = BitConverter.ToUInt32(headerBytes.ToArray(), 20);

        }

        /// <summary>
        /// 命令类型。
        /// </summary>
        public CIPCmdType CIPCmd { get; set; }
        /// <summary>
        /// 字节长度。
        /// </summary>
        public ushort Length { get; private set; }
        /// <summary>
        /// Session ID 。取值来自驱动返回结果，随Session生命周期发生变化。
        /// </summary>
        public uint SessionID { get; set; }
        public List<byte> Encoding()
        {
            // Length is recomputed from the payload on every call, so a 62-byte body gives Length
            // 62 and 86 bytes in all.
            Length = (ushort)CommandSpecificData.Count;
            List<byte> bytes = new List<byte>();
            // The short cast keeps the command at exactly two bytes.
            bytes.AddRange(BitConverter.GetBytes((short)CIPCmd));
            bytes.AddRange(BitConverter.GetBytes(Length));
            bytes.AddRange(BitConverter.GetBytes(SessionID));
            bytes.AddRange(BitConverter.GetBytes(Status));
            bytes.AddRange(BitConverter.GetBytes(Desc));
            bytes.AddRange(BitConverter.GetBytes(Option));
            bytes.AddRange(CommandSpecificData);
            return bytes;
        }
    }
}
