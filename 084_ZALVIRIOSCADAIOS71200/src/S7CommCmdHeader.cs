/*
 * Encodes the ten-byte request header: ProtocolID and ROSCTR as single bytes, then four int fields
 * as two bytes each. S7CommBody sets the two length fields before calling Encoding.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.S71200
{
    class S7CommCmdHeader
    {
        public Byte ProtocolID { get; set; } = 0x32;

        public Byte ROSCTR { get; set; } = 1;

        public int RedundancyIdentification { get; set; }

        public int ProtocolDataUnit { get; set; } = 0x03;

        public int ParameterLength { get; set; }

        public int DataLength { get; set; }


        public List<byte> Encoding()
        {
            var headerByte = new List<byte>()
            {
                ProtocolID,
                ROSCTR,
            };
            // Each int is cut to 16 bits and reversed, which is big-endian order on a
            // little-endian host; a ParameterLength of 14 becomes 00 0E.
            headerByte.AddRange(BitConverter.GetBytes((short)RedundancyIdentification).Reverse());
            headerByte.AddRange(BitConverter.GetBytes((short)ProtocolDataUnit).Reverse());
            headerByte.AddRange(BitConverter.GetBytes((short)ParameterLength).Reverse());
            headerByte.AddRange(BitConverter.GetBytes((short)DataLength).Reverse());
            return headerByte;
        }
    }
}
