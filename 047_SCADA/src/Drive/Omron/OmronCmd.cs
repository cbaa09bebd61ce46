/*
 * Builds the FINS memory-area command body for one read or write: a two-byte command code, a
 * four-byte area-and-address block, a big-endian item count, and for writes the values. The area
 * code comes from the parent register area's name, and extension areas add a bank number to it.
 * Bit writes use a word/bit address, while every other access uses a plain word address.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.Drive.Omron
{
    internal class OmronCmd : BaseCmd
    {
        internal List<byte> SrcDst { get; set; }
        internal short CmdIndex { get; set; }
        public OmronCmd()
        {
        }

        public override List<byte> Encoding()
        {

            // An already encoded read reuses SendByte as it is; writes are rebuilt on each call so
            // that the current WriteParams are included.
            if (this.IsCoded && this.DataDirect == DataDirect.Read)
                return SendByte;
            else
            {
                List<byte> cmdList = new List<byte>();
                List<byte> command = new List<byte>() { 0x00, 0x00, 0x00, 0x00 };
                List<byte> writeData = new List<byte>();

                OmronAddress area = (OmronAddress)Enum.Parse(typeof(OmronAddress), this.RegArea.ParentRegArea.AreaName.ToString());
                command[0] = (byte)area;
                if (area == OmronAddress.E)
                {
                    // The characters after the first are read as hex: E10 gives 16, so the first
                    // byte starts as 0xE0, while E5 adds 5 to the E area code.
                    int intareaNumber = MsgExtersion.HexToInt(this.RegArea.AreaName.Substring(1));
                    if (intareaNumber >= 16)
                    {
                        command[0] = (byte)(0xE0 + (intareaNumber - 16));
                    }
                    else
                    {
                        command[0] = (byte)(command[0] + (byte)intareaNumber);
                    }
                }
                if (this.DataDirect == DataDirect.Write && this.RegArea.RegDataType == RegDataType.Bit)
                {
                    // Address is a flat bit index here: 154 becomes word 9 (bytes 00 09) and bit
                    // 10 (0A).
                    command[1] = (byte)((this.Address / 16 >> 8) & 0xFF);
                    command[2] = (byte)((this.Address / 16) & 0xFF);
                    command[3] = (byte)((this.Address % 16) & 0xFF);
                }
                else
                {
                    // Word access sets 0x80 on the area code and leaves the fourth (bit) byte at
                    // 0.
                    command[0] = (byte)(command[0] + 0X80);
                    command[1] = (byte)((this.Address >> 8) & 0xFF);
                    command[2] = (byte)(this.Address & 0xFF);
                }


                // The count is sent high byte first, the reverse of BitConverter's order on
                // little-endian hosts, and write values below follow the same order.
                writeData.AddRange(BitConverter.GetBytes((short)(DataLength)).Reverse().ToList());

                List<byte> mrsrCmd;

                if (this.DataDirect == DataDirect.Read)
                {
                    mrsrCmd = new List<byte>() { 0x01, 0x01 };
                }
                else
                {
                    mrsrCmd = new List<byte>() { 0x01, 0x02 };
                    // Bit writes send one byte per value, and word writes send two bytes per
                    // value.
                    this.WriteParams.ForEach(t =>
                     {
                         if (this.RegArea.RegDataType == RegDataType.Bit)
                             writeData.Add((byte)(t & 0xFF));
                         else
                             writeData.AddRange(BitConverter.GetBytes((short)t).Reverse().ToList());
                     });
                }
                cmdList.AddRange(mrsrCmd);
                cmdList.AddRange(command);
                cmdList.AddRange(writeData);

                return cmdList;
            }
        }
    }
}
