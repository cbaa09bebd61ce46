/*
 * Encodes one twelve-byte request item for a register area. The area name and address width choose
 * the transport size and the form of the address.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;

namespace ZALVIRIO.SCADA.IO.S71200
{
    class S7CommParameterItem
    {
        public const byte VariableSpecification = 0x12;

        public const byte SyntaxID = 0x10;

        public byte TransportSize = 0x02;

        public int RequestedDataLength { get; set; } = 1;

        public RegArea RegArea { get; set; }

        public byte Lofas { get; set; }

        public int DBNumber { get; set; }

        public S7AddressType Area { get; set; }

        public int StartAddress { get; set; }

        public List<byte> Encoding()
        {
            // T and C use their S7AddressType value as the transport size, matched ignoring case.
            // Other areas use 0x01 for Bool and 0x02 for everything else.
            if (RegArea.AreaName == "T" || RegArea.AreaName == "C")
            {
                TransportSize = (byte)(S7AddressType)Enum.Parse(typeof(S7AddressType), RegArea.AreaName, true);
            }
            else
            {
                if (RegArea.AddressWidth == AddressWidth.Bool)
                {
                    TransportSize = 0x01;
                }
                else
                {
                    TransportSize = 0x02;
                }
            }

            var variableByte = new List<byte>()
            {
                 SyntaxID,
                 TransportSize,
            };

            int address = 0;
            if (RegArea.AreaName == "T" || RegArea.AreaName == "C")
            {
                address = StartAddress;
            }
            else
            {
                if (RegArea.AddressWidth == AddressWidth.Bool)
                {
                    RequestedDataLength = RequestedDataLength;//不需要
                    address = StartAddress * 1;
                }
                else
                {
                    // This changes the property itself, so calling Encoding twice on one item
                    // multiplies again; S71200Cmd avoids this by making a new item on each call.
                    // Byte addresses become bit addresses, so StartAddress 100 gives 800.
                    RequestedDataLength *= (short)RegArea.AddressWidth / 8;

                    address = StartAddress * 8;
                }
            }
            variableByte.AddRange(BitConverter.GetBytes((short)RequestedDataLength).Reverse());
            variableByte.AddRange(BitConverter.GetBytes((short)DBNumber).Reverse());

            variableByte.Add((byte)Area);


            // Keeps the low three bytes of the address, big-endian on a little-endian host: 800 is
            // sent as 00 03 20, and any higher byte is lost.
            var areaByte = BitConverter.GetBytes(address).ToList();
            areaByte.Reverse();
            areaByte.RemoveAt(0);
            variableByte.AddRange(areaByte);
            // Lofas is the count of bytes that follow it, which is always 10 here.
            // VariableSpecification then goes in front, making 12 bytes.
            Lofas = (byte)variableByte.Count;
            variableByte.Insert(0, Lofas);

            variableByte.Insert(0, VariableSpecification);

            return variableByte;
        }
    }
}
