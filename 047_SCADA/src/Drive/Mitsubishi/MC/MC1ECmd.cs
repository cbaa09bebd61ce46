/*
 * Builds the binary MC 1E request frame for one read or write. Its fields in order are subheader,
 * PC number, monitoring timer, start address, device code, point count, a zero byte and, for
 * writes, the packed data. The bytes are kept in SendByte so an already coded read is resent
 * without rebuilding. The ASCII subclass reuses SoftCodeDic and the same field rules.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace SCADA.Drive.Mitsubishi.MC
{
    class MC1ECmd : BaseCmd
    {
        /// <summary>
        /// Maps area names to two-byte device codes in frame order. An AreaName missing from this
        /// table makes Encoding throw KeyNotFoundException.
        /// </summary>
        protected readonly Dictionary<string, byte[]> SoftCodeDic = new Dictionary<string, byte[]>()
        {
            {"D",new byte[]{ 0x20, 0x44 } },
            {"R",new byte[]{ 0x20, 0x52 } },
            {"TC",new byte[]{ 0x4E, 0x54 } },
            {"T",new byte[]{ 0x53, 0x54 } },
            {"CC",new byte[]{ 0x4E, 0x43 } },
            {"C",new byte[]{ 0x53, 0x43} },
            {"X",new byte[]{ 0x20, 0x58} },
            {"Y",new byte[]{ 0x20, 0x59} },
            {"M",new byte[]{ 0x20, 0x4D} },
            {"S",new byte[]{ 0x20, 0x53} }
        };

        public override List<byte> Encoding()
        {
            if (IsCoded && DataDirect == DataDirect.Read)
            {
                return SendByte;
            }
            else
            {
                List<byte> returnByte = new List<byte>();
                if (DataDirect == DataDirect.Read)
                {
                    returnByte.Add(0x01);
                }
                else
                {
                    if (this.RegArea.RegDataType == RegDataType.Bit)
                    {
                        returnByte.Add(0x02);
                    }
                    else
                    {
                        returnByte.Add(0x03);
                    }
                }
                returnByte.Add(0xFF);
                //CPU监视定时器
                returnByte.Add(0x0A);
                returnByte.Add(0x00);
                // BitConverter writes the int address as four bytes in host byte order, which is
                // little-endian on common platforms, so 100 gives 64 00 00 00.
                returnByte.AddRange(BitConverter.GetBytes(Address));
                returnByte.AddRange(SoftCodeDic[RegArea.AreaName]);
                if (RegArea.RegDataType == RegDataType.Bit && DataDirect == DataDirect.Read)
                {
                    // Bit reads send the count in 16-point units, so 512 bits becomes 32. Other
                    // counts are cast straight to one byte.
                    returnByte.Add((byte)(DataLength / 16));
                }
                else
                {
                    returnByte.Add((byte)(DataLength));
                }
                returnByte.Add(0x00);
                if (DataDirect == DataDirect.Write)
                {
                    if (RegArea.RegDataType == RegDataType.Bit)
                    {
                        for (int i = 0; i < WriteParams.Count; i += 2)
                        {
                            if (i + 2 > WriteParams.Count)
                            {
                                // Two bit values go in each byte, the first in the high nibble. An
                                // odd last value gets a zero low nibble, so [1,1,0] gives 0x11,
                                // 0x00.
                                returnByte.Add((byte)((WriteParams[i] << 4) | 0x0));

                            }
                            else
                            {
                                returnByte.Add((byte)((WriteParams[i] << 4) | WriteParams[i + 1]));
                            }
                        }
                    }
                    else
                    {
                        foreach (int i in WriteParams)
                        {
                            // Only the low two bytes of each int are sent, in BitConverter order,
                            // so 0x1234 gives 0x34, 0x12 on little-endian hosts.
                            returnByte.AddRange(BitConverter.GetBytes(i).Take(2));
                        }
                    }
                }
                SendByte = returnByte;
                return SendByte;
            }
        }
    }
}
