/*
 * Encodes one variable address request in the parameter block. Encoding picks the transport size
 * and rescales the address and length by area. It then writes a 12-byte record that starts with
 * the variable specification and the length of the rest.
 */
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.S7200Smart
{
    /// <summary>
    /// S7协议递送参数
    /// </summary>
    internal class S7CommParameterItem
    {
        /// <summary>
        /// 规范说明
        /// </summary>
        public const byte VariableSpecification = 0x12;
        /// <summary>
        /// 语法ID
        /// </summary>
        public const byte SyntaxID = 0x10;
        public RegArea RegArea { get; set; }
        public byte Lofas { get; set; }
        public byte TransportSize = 0x02;
        public int RequestedDataLength { get; set; } = 0x01;
        public int DBNumber { get; set; }

        public S7AddressType Area { get; set; }

        public int StartAddress { get; set; }

        /// <summary>
        /// 编码成二进制字节数组
        /// </summary>
        public List<byte> Encoding()
        {
            // Timers and counters use their own S7AddressType value as the transport size, parsed
            // here without regard to case. Bit areas use 0x01 and all other areas 0x02.
            if (RegArea.AreaName == "T" || RegArea.AreaName == "C")
            {
                TransportSize = (byte)(S7AddressType)Enum.Parse(typeof(S7AddressType), RegArea.AreaName, true);
            }
            else if (RegArea.AddressWidth == AddressWidth.Bit)
            {
                TransportSize = 0X01;
            }
            else
            {
                TransportSize = 0x02;
            }
            var result = new List<byte> {
                SyntaxID,
                TransportSize
            };
            int sAddress = 0;
            if (RegArea.AreaName == "T" || RegArea.AreaName == "C")
            {
                sAddress = StartAddress;
            }
            else if (RegArea.AddressWidth == AddressWidth.Bit)//布尔类型直接地址移位
            {
                RequestedDataLength = RequestedDataLength;
                sAddress = StartAddress * (int)RegArea.AddressWidth;
            }
            else
            {
                // Rewrites RequestedDataLength in place, multiplying it by the width's numeric
                // value and dividing by 8. S7200SmartCmd builds a new item for each encoding, so
                // this scaling happens once. Byte addresses become bit addresses: StartAddress 100
                // becomes 800.
                RequestedDataLength = (short)(RequestedDataLength * (int)(RegArea.AddressWidth) / 8);
                sAddress = StartAddress * 8;
            }
            result.AddRange(BitConverter.GetBytes((short)RequestedDataLength).Reverse());
            result.AddRange(BitConverter.GetBytes((short)DBNumber).Reverse());
            result.Add((byte)Area);
            // The 4-byte address is reversed into big-endian order on a little-endian host and its
            // top byte is dropped, which leaves three bytes; 800 gives 0x00 0x03 0x20.
            var bArray = BitConverter.GetBytes(sAddress).ToList();
            bArray.Reverse();
            bArray.RemoveAt(0);
            result.AddRange(bArray);
            // Counts the syntax ID, transport size, length, DB number, area and address, 10 bytes
            // in all, before this count and the 0x12 specification are put in front.
            Lofas = (byte)result.Count();
            result.Insert(0, Lofas);
            result.Insert(0, VariableSpecification);
            return result;
        }
    }
}
