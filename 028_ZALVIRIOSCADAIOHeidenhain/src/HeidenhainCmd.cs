/*
 * Builds the request frame for one PLC read. The frame is a fixed ten-byte prefix, then a two-byte
 * big-endian start address offset by the area type, then a one-byte length. It is stored in
 * SendByte and also returned.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.Heidenhain
{
    /// <summary>
    /// 命令格式
    /// </summary>
    class HeidenhainCmd : BasePlcCommand
    {
        /// <summary>
        /// 编码
        /// </summary>
        /// <returns></returns>
        public override List<byte> Encoding()
        {
            List<byte> cmdMsg = new List<byte>()
            {
                0x00,0x00,0x00,0x05,0x52, 0x5F, 0x4D, 0x42,0x00,0x00
            };
            // Areas that are neither BIT nor WORD match no case, so only the ten-byte prefix is
            // sent.
            switch (RegArea.RegDataType)
            {
                case ZALVIRIO.SCADA.IOCore.Config.RegDataType.BIT:
                    {
                        // On a little-endian host, the low two bytes of the int are reversed into
                        // big-endian order; e.g. Address 10 gives 42074, sent as 0xA4 0x5A.
                        var startAddress = BitConverter.GetBytes(42064 + Address).Take(2).Reverse();
                        cmdMsg.AddRange(startAddress);
                        // Only the lowest byte of DataLength is sent, so the count must fit in
                        // 0..255.
                        var length = BitConverter.GetBytes(DataLength).Take(1);
                        cmdMsg.AddRange(length);
                        break;
                    }
                case ZALVIRIO.SCADA.IOCore.Config.RegDataType.WORD:
                    {
                        var startAddress = BitConverter.GetBytes(64 + Address).Take(2).Reverse();
                        cmdMsg.AddRange(startAddress);
                        var length = BitConverter.GetBytes(DataLength).Take(1);
                        cmdMsg.AddRange(length);
                        break;
                    }
            }
            SendByte = cmdMsg;
            return SendByte;
        }
    }
}
