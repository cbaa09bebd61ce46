/*
 * Builds one FINS request as an ASCII frame. The frame holds a fixed header with the two-digit
 * unit number, the hex text of the command code, the area and address bytes, the item count and
 * any write data, then a check value, "*" and CR. Command 0101 reads and 0102 writes. Bit writes
 * address a single bit, and every other request addresses whole words.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IO.OmronEthernet;

namespace ZALVIRIO.SCADA.IO.FINSSerial
{
    /// <summary>
    /// FINS 串口通信命令
    /// </summary>
    public class FINSSerialCmd : BasePlcCommand
    {
        public override List<byte> Encoding()
        {
            string sendStr = $"@{DeviceAddress.ToString("D2")}FA000000000";

            var encodeBytes = new List<byte>();
            List<byte> cmd;
            List<byte> addrStr = new List<byte>() { 0x00, 0x00, 0x00, 0x00 };
            List<byte> writeData = new List<byte>();
            // Bit writes send the area code unchanged plus the word and bit. For example, Address
            // 163 gives word 10 (0x00, 0x0A) and bit 3.
            if (CommandType == CommandType.Write && RegArea.RegDataType == RegDataType.bit)
            {
                addrStr[0] = (byte)(OmronAddress)Enum.Parse(typeof(OmronAddress), RegArea.AreaName);
                addrStr[1] = (byte)((Address / 16 >> 8) & 0xFF);
                addrStr[2] = (byte)((Address / 16) & 0xFF);
                addrStr[3] = (byte)(Address % 16 & 0xFF);
            }
            else
            {
                // Word access adds 0x80 to the area code. The third byte stays zero because there
                // is no bit offset.
                addrStr[0] = (byte)((int)(OmronAddress)Enum.Parse(typeof(OmronAddress), RegArea.AreaName) + 0x80);
                addrStr[1] = (byte)((Address >> 8) & 0xFF);
                addrStr[2] = (byte)(Address & 0xFF);
            }

            // The item count goes out as two bytes, high byte first. For example, 10 becomes 00
            // 0A.
            writeData.AddRange(BitConverter.GetBytes((short)DataLength).Reverse().ToList());
            if (CommandType == CommandType.Read)
            {
                cmd = new List<byte>() { 0x01, 0x01 };
            }
            else
            {
                cmd = new List<byte>() { 0x01, 0x02 };
                WriteParams.ForEach(t =>
                {
                    if (RegArea.RegDataType == RegDataType.bit)
                    {
                        // Each bit value takes one byte, keeping only its low 8 bits.
                        writeData.Add((byte)(t & 0xFF));
                        return;
                    }
                    writeData.AddRange(BitConverter.GetBytes((short)t).Reverse().ToList());
                });
            }
            encodeBytes.AddRange(cmd);
            encodeBytes.AddRange(addrStr);
            encodeBytes.AddRange(writeData);
            sendStr += $"{encodeBytes.ByteToHexStr().Replace(" ", "")}";
            // CheckXOR over all text written so far, header included, is appended before the "*"
            // and CR terminator.
            sendStr += sendStr.CheckXOR(0, int.MaxValue);
            sendStr += $"*{(char)(13)}";
            SendByte = sendStr.ToByteList();
            return SendByte;
        }
    }
}
