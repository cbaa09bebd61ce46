/*
 * Builds the byte frame for one FINS memory area read or write. The frame holds a fixed four-byte
 * header, the four SrcDst bytes, a two-byte sequence number, the command code, four address bytes,
 * the item count and, for writes, the data. Multi-byte fields are sent high byte first. The enums
 * give the area codes carried in the first address byte.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.OmronEthernet
{
    public class OmronEthernetCmd : BasePlcCommand
    {
        internal short CmdIndex { get; set; }

        internal List<byte> SrcDst { get; set; }

        /// <summary>
        /// Word access, including bit reads that BuildCmdInfo widened to words, adds 0x80 to the
        /// area code (D's 0x02 becomes 0x82) and leaves the bit byte at 0. A bit write keeps the
        /// bit code and splits Address: 1605 gives word 100 (0x00, 0x64) and bit 5.
        /// </summary>
        public override List<byte> Encoding()
        {
            var buffer = new List<byte>();
            var head = new List<byte> { 0x80, 0x00, 0x02, 0x00 };
            buffer.AddRange(head);
            buffer.AddRange(SrcDst);
            List<byte> order;
            List<byte> reg = new List<byte> { 0x00, 0x00, 0x00, 0x00 };
            List<byte> writeData = new List<byte>();
            if (CommandType == CommandType.Write && RegArea.RegDataType == RegDataType.BIT)
            {
                reg[0] = (byte)(OmronAddress)Enum.Parse(typeof(OmronAddress), RegArea.AreaName);
                reg[1] = (byte)((Address / 16 >> 8) & 0xFF);
            reg[2] = (byte)((Address / 16) & 0xFF);
                reg[3] = (byte)((Address % 16) & 0xFF);
            }
            else
            {
                reg[0] = (byte)(((int)Enum.Parse(typeof(OmronAddress), RegArea.AreaName)) + 0x80);
                reg[1] = (byte)((Address >> 8) & 0xFF);
                reg[2] = (byte)((Address) & 0xFF);
            }
            // The count is written for reads too. Bit writes then add one byte per value, and word
            // writes add two bytes per value, high byte first, so 0x1234 is sent as 0x12, 0x34.
            writeData.AddRange(BitConverter.GetBytes((short)DataLength).Reverse().ToList());

            if (CommandType == CommandType.Read)
            {
                order = new List<byte> { 0x01, 0x01 };
            }
            else
            {
                order = new List<byte> { 0x01, 0x02 };
                WriteParams.ForEach(t =>
                {
                    if (RegArea.RegDataType == RegDataType.BIT)
                    {
                        writeData.Add((byte)(t & 0xFF));
                    }
                    else
                    {
                        writeData.AddRange(BitConverter.GetBytes((short)t).Reverse().ToList());
                    }
                });
            }
            // The sequence bytes sit between SrcDst and the command code, so a read frame totals
            // 18 bytes.
            buffer.AddRange(BitConverter.GetBytes(CmdIndex).Reverse());
            buffer.AddRange(order);
            buffer.AddRange(reg);
            buffer.AddRange(writeData);
            SendByte = buffer;
            return SendByte;
        }
    }

    /// <summary>
    /// FINS memory area codes, shared with the FINS serial driver (016).
    /// </summary>
    public enum OmronAddress
    {
        CIO = 0x30,
        W = 0x31,
        H = 0x32,
        D = 0x02,
        T = 0x09,
        C = 0x09,
        A = 0x33
    }

    public enum OmronBitAddress
    {
        CIO = 0x30,
        W = 0x31,
        H = 0x32,
        A = 0x33
    }

    /// <summary>
    /// Each value equals the OmronAddress code plus 0x80, the offset Encoding adds for word access.
    /// </summary>
    public enum OmronWordAddress
    {
        CIO = 0xB0,
        W = 0xB1,
        H = 0xB2,
        D = 0x82,
        T = 0x89,
        C = 0x89,
        A = 0xB3
    }
}
