/*
 * Encodes one write data item as the return code, the transport size, a two-byte length and then
 * the raw data bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.S71200
{
    class S7CommDataItem
    {
        public byte ReturnCode { get; set; }

        public byte TransportSize { get; set; } = 0x04;

        public int Length { get; set; }

        public List<byte> Data { get; set; }


        public List<byte> Encoding()
        {
            var datalist = new List<byte>()
            {
                ReturnCode,
                TransportSize,
            };
            // Length is written as given, and the caller decides whether it counts bytes or bits.
            // AddRange throws if Data is null.
            datalist.AddRange(BitConverter.GetBytes((short)Length).Reverse());
            datalist.AddRange(Data);
            return datalist;
        }

    }
}
