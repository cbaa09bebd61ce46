/*
 * Builds the request frame for an SLMP batch read or write over a register range, as binary bytes
 * or ASCII text depending on CodeType. Both paths read the area name, address width, address base
 * and data type from RegArea.ParentRegArea, the start from RegRange.Min, the count from DataLength
 * and, for writes, the values from WriteParams. They append header, command, subcommand, device,
 * start, count and data, then fill in the length field and store the frame in SendByte.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;

// ReSharper disable InconsistentNaming
namespace ZALVIRIO.SCADA.IO.SLMP
{
    public class SLMPCmd:BasePlcCommand
    {
        /// <summary>
        /// Selects the coding; with neither 二进制 nor ASCII, Encoding builds no frame.
        /// </summary>
        public CodeType CodeType { get; set; }

        /// <summary>
        /// Maps an area name to the one-byte device code that binary frames send after the start
        /// address; a name missing here makes Encoding throw KeyNotFoundException.
        /// </summary>
        protected readonly Dictionary<string, byte> SoftCodeDic = new Dictionary<string, byte>
        {
            {"SM", 0x91},
            {"SD", 0xA9},
            {"X", 0x9C},
            {"Y", 0x9D},
            {"M", 0x90},
            {"L", 0x92},
            {"F", 0x93},
            {"V", 0x94},
            {"B", 0xA0},
            {"D", 0xA8},
            {"W", 0xB4},
            {"TS", 0xC1},
            {"TC", 0xC0},
            {"TN", 0xC2},
            {"SS", 0xC7},
            {"SC", 0xC6},
            {"SN", 0xC8},
            {"CS", 0xC4},
            {"CC", 0xC3},
            {"CN",0xC5},
            {"SB", 0xA1},
            {"SW", 0xB5},
            {"S", 0x98},
            {"DX", 0xa2},
            {"DY", 0xA3},
            {"Z",0xcc },
            {"R", 0xaf },
            {"ZR", 0xb0}
        };

        public override List<byte> Encoding()
        {
            if (CodeType == CodeType.二进制)
            {
                // Fixed binary header: bytes 7 and 8 hold the request length and are overwritten
                // once the command part is built, and bytes 9 and 10 follow them and count toward
                // that length.
                List<byte> SendMsg = new List<byte>
                {
                    0x50, 0x00, 0x00, 0xFF, 0xFF, 0x03,
                    0x00, 0x0C, 0x00, 0x00, 0x00
                };
                List<byte> commandMsg = new List<byte>();
                commandMsg.Add(0x01);
                // Together with the 0x01 before it, this forms command 0x0401 for reads or 0x1401
                // for writes, low byte first.
                commandMsg.Add((byte)(CommandType == CommandType.Read ? 0x04 : 0x14));
                // The 四位 and 十六位 cases each add one byte and jump into the shared case, which adds
                // 0x00, giving 0x0001 or 0x0000 low byte first; the other three widths get only
                // the shared byte, and any other width throws.
                switch (RegArea.ParentRegArea.AddressWidth)
                {
                    case AddressWidth.四位:
                        commandMsg.Add(0x01);
                        goto case AddressWidth.一位;
                    case AddressWidth.十六位:
                        commandMsg.Add(0x00);
                        goto case AddressWidth.一位;
                    default:
                        throw new ArgumentOutOfRangeException();
                    case AddressWidth.一位:
                    case AddressWidth.八位:
                    case AddressWidth.三十二位:
                        {
                            commandMsg.Add(0x00);
                            var datamin = RegRange.Min;
                            if (RegArea.ParentRegArea.RegDataType == RegDataType.Bit && CommandType == CommandType.Read)
                            {
                                // Bit reads are widened to whole 16-bit blocks: Min 21 and Max 40
                                // give a start of 16 and a DataLength of ceil(25/16)*16 = 32,
                                // which replaces any DataLength set earlier.
                                datamin = datamin - (datamin % 16);
                                DataLength = (int)(Math.Ceiling((RegRange.Max - datamin + 1) * 1.0 / 16) * 16);
                            }

                            // The start goes out as three bytes, low byte first, so 16 becomes 10
                            // 00 00 and only bits below 2^24 are kept.
                            for (int i = 0; i < 3; i++)
                            {
                                commandMsg.Add((byte)((datamin >> (8 * i)) & 0xff));
                            }

                            commandMsg.Add(SoftCodeDic[RegArea.ParentRegArea.AreaName]);
                            // The point count is sent as two bytes, low byte first, so only its
                            // low 16 bits reach the device.
                            for (int i = 0; i < 2; i++)
                            {
                                commandMsg.Add((byte)((DataLength >> (8 * i)) & 0xff));
                            }


                            if (CommandType == CommandType.Write)
                            {
                                // A write with null or empty WriteParams throws instead of sending
                                // a frame without data.
                                if (WriteParams?.Count > 0)
                                {
                                    switch (RegArea.ParentRegArea.RegDataType)
                                    {
                                        case RegDataType.Bit:
                                            
                                            // Bit values are packed two per byte, the first in the
                                            // high nibble: [1,0,1] gives 0x10, then the unpaired
                                            // last value gives (1<<4)|1 = 0x11.
                                            for (var i = 0; i < WriteParams.Count; i += 2)
                                            {
                                                if (i + 2 > WriteParams.Count)
                                                {
                                                    commandMsg.Add((byte)((WriteParams[i] << 4)|1));
                                                }
                                                else
                                                {
                                                    commandMsg.Add((byte)((WriteParams[i] << 4|WriteParams[i + 1])));
                                                }
                                            }
                                            break;
                                        case RegDataType.Word:
                                        case RegDataType.DWord:
                                            // Word and DWord values alike are each sent as their
                                            // low 16 bits, low byte first.
                                            foreach (var Wri in WriteParams)
                                            { 
                                                for (int i = 0; i < 2; i++)
                                                {
                                                commandMsg.Add((byte)((Wri >> (8* i)) & 0xff));
                                                }
                                            }
                                            break;
                                        default:
                                            break;
                                    }                                   
                                }
                                else
                                {
                                    throw new Exception("写指令没有要写入的数据");
                                }
                            }

                            break;
                        }
                }

                // The length counts the command part plus the two bytes at indices 9 and 10,
                // stored low byte first.
                SendMsg[7] = (byte)((commandMsg.Count + 2) & 0xFF);
                SendMsg[8] = (byte)(((commandMsg.Count + 2) >> 8) & 0xFF);
                SendMsg.AddRange(commandMsg);
                SendByte = SendMsg;
            }
            else if (CodeType == CodeType.ASCII)
            {
                //报文前端
                string ascpacket = "500000FF03FF000000";
                // ascHeader collects everything after the length field and begins with four zero
                // characters, which the length includes.
                string ascHeader = "0000";
                ascHeader += CommandType == CommandType.Read ? "0401" : "1401";
                // Subcommand text is added only for 四位 ("0001") and 十六位 ("0000"); the other three
                // widths add none, and any other width throws.
                switch (RegArea.ParentRegArea.AddressWidth)
                {

                    case AddressWidth.四位:
                        ascHeader += "0001";
                        break;
                    case AddressWidth.十六位:
                        ascHeader += "0000";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                    case AddressWidth.一位:
                        break;
                    case AddressWidth.八位:
                        break;
                    case AddressWidth.三十二位:
                        break;
                }

                // The area name is padded with '*' and cut to two characters, so "D" becomes "D*"
                // and "ZR" stays "ZR"; SoftCodeDic plays no part here.
                ascHeader += $"{RegArea.ParentRegArea.AreaName}**".Substring(0, 2);
                var datamin = RegRange.Min;
                if (RegArea.ParentRegArea.RegDataType == RegDataType.Bit && CommandType == CommandType.Read)
                {
                    datamin = datamin - (datamin % 16);
                    DataLength = (int)(Math.Ceiling((RegRange.Max - datamin + 1) * 1.0 / 16) * 16);
                }

                // The start takes six characters in the area's address base; the octal text is
                // left-padded by keeping its last six characters, and an unlisted base appends
                // nothing.
                if (RegArea.ParentRegArea.AddressType == AddressType.十进制)
                {
                    ascHeader += datamin.ToString("D6");
                }
                else if (RegArea.ParentRegArea.AddressType == AddressType.八进制)
                {
                    string tempStr = "000000" + ExTool.IntToOct(datamin);
                    ascHeader += tempStr.Substring(tempStr.Length - 6);
                }
                else if (RegArea.ParentRegArea.AddressType == AddressType.十六进制)
                {
                    ascHeader += datamin.ToString("X6");
                }

                // The count is four hex digits, so 32 becomes "0020".
                ascHeader += DataLength.ToString("X4");

                if (CommandType == CommandType.Write)
                {
                    if (WriteParams?.Count > 0)
                    {
                        switch (RegArea.ParentRegArea.RegDataType)
                        {
                            // Each bit value adds one hex character, and each Word or DWord value
                            // adds four.
                            case RegDataType.Bit:

                                for (int i = 0; i < WriteParams?.Count; i++)
                                {
                                    ascHeader += WriteParams[i].ToString("X1");
                                }

                                break;
                            case RegDataType.Word:
                            case RegDataType.DWord:
                                foreach (var s in WriteParams)
                                {
                                    ascHeader += s.ToString("X4");
                                }

                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        throw new Exception("写指令没有要写入的数据");
                    }
                }
                // The prefix is 18 characters and its last four receive the header length in hex:
                // reading one word at D100 in decimal with 十六位 gives 4+4+4+2+6+4 = 24 characters,
                // so "0018".
                ascpacket = ascpacket.Remove(14, 4).Insert(14, ascHeader.Length.ToString("X4"));
                ascpacket += ascHeader;
                SendByte = System.Text.Encoding.ASCII.GetBytes(ascpacket).ToList();
            }

            // With neither coding selected, SendByte is returned as it stood before the call.
            return SendByte;
        }
    }
}
