/*
 * Builds the request frame for one PLC command, as raw bytes or as hex text encoded to ASCII,
 * depending on CodeType. Encoding reads the base command's CommandType, RegArea, Address,
 * DataLength and WriteParams, and stores the frame in SendByte before returning it. A random read
 * that is already coded returns that stored frame. The frame holds a command code, fixed header
 * values, the address and device code, a point count and, for writes, the packed bits or word
 * values.
 */
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Command;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.MC1E
{
    public class MC1ECmd : BasePlcCommand
    {
        /// <summary>
        /// Maps an area name to its two-byte device code. The binary frame sends the pair as
        /// stored, and the ASCII frame sends it reversed as hex. An area name that is not listed
        /// makes Encoding throw KeyNotFoundException.
        /// </summary>
        protected readonly Dictionary<string, byte[]> SoftCodeDic = new Dictionary<string, byte[]>()
        {
            ["D"] = new byte[] { 0x20, 0x44 },
            ["R"] = new byte[] { 0x20, 0x52 },
            ["TC"] = new byte[] { 0x4E, 0x54 },
            ["T"] = new byte[] { 0x53, 0x54 },
            ["CC"] = new byte[] { 0x4E, 0x43 },
            ["C"] = new byte[] { 0x53, 0x43 },
            ["X"] = new byte[] { 0x20, 0x58 },
            ["Y"] = new byte[] { 0x20, 0x59 },
            ["M"] = new byte[] { 0x20, 0x4D },
            ["S"] = new byte[] { 0x20, 0x53 },
        };
        /// <summary>
        /// Chooses which branch of Encoding builds the frame. Any value other than Binary produces
        /// the ASCII text form.
        /// </summary>
        public CodeType CodeType { get; set; } = CodeType.Binary;
        public override List<byte> Encoding()
        {
            // A random read that is already coded reuses the frame in SendByte. Writes are always
            // rebuilt, so new WriteParams take effect.
            if (IsCoded && CommandType == CommandType.RandomRead)
                return SendByte;
            if (CodeType == CodeType.Binary)
            {
                List<byte> allbyte = new List<byte>();
                //加入命令
                if (CommandType == CommandType.RandomRead)
                    allbyte.Add(0x01);
                else if (RegArea.ParentRegArea.RegDataType == RegDataType.Bool)
                    allbyte.Add(0x02);
                else
                    allbyte.Add(0x03);
                allbyte.Add(0xFF);
                allbyte.Add(0x0A);
                allbyte.Add(0x00);
                // BitConverter gives the address bytes in host order, so they go low byte first on
                // little-endian machines.
                allbyte.AddRange(BitConverter.GetBytes(Address));
                allbyte.AddRange(SoftCodeDic[RegArea.ParentRegArea.AreaName]);
                // Bool areas are counted in units of 16 points, so DataLength 32 sends 2 and 20
                // sends 1 after integer division. The cast keeps only the low byte.
                if (RegArea.ParentRegArea.RegDataType == RegDataType.Bool)
                    allbyte.Add((byte)(DataLength / 16));
                else
                    allbyte.Add((byte)(DataLength));
                allbyte.Add(0x00);
                if (CommandType == CommandType.RandomWrite)
                {
                    if (RegArea.ParentRegArea.RegDataType == RegDataType.Bool)//打包
                    {
                        // Packs two bit values into each byte, the first in the high nibble. For
                        // WriteParams [1,0,1] this gives 0x10 then 0x10, because the odd last
                        // value gets a zero low nibble.
                        for (int i = 0; i < WriteParams.Count; i += 2)
                        {
                            if (i + 2 > WriteParams.Count)
                                allbyte.Add((byte)((WriteParams[i] << 4) | 0));
                            else
                                allbyte.Add((byte)((WriteParams[i] << 4) | WriteParams[i + 1]));
                        }
                    }
                    else
                    {
                        foreach (int i in WriteParams)
                        {
                            // Sends the low two bytes of each value in host order, so 300 becomes
                            // 0x2C, 0x01 on little-endian machines.
                            allbyte.AddRange(BitConverter.GetBytes(i).Take(2));
                        }
                    }

                }
                SendByte = allbyte;
            }
            else
            {
                string asciiCmd = "";
                //加入命令
                if (CommandType == CommandType.RandomRead)
                    asciiCmd += "01";
                else if (RegArea.ParentRegArea.RegDataType == RegDataType.Bool)
                    asciiCmd += "02";
                else
                    asciiCmd += "03";
                asciiCmd += "FF";
                asciiCmd += "000A";
                // Unlike the binary frame, the device code comes before the address and its bytes
                // are reversed, so { 0x20, 0x44 } is written as "4420".
                asciiCmd += string.Join("", SoftCodeDic[RegArea.ParentRegArea.AreaName].Reverse().Select(t => t.ToString("X2")));
                // The address is written as eight upper-case hex digits, so 100 gives "00000064".
                asciiCmd += Address.ToString("X8");
                if (RegArea.ParentRegArea.RegDataType == RegDataType.Bool)
                    asciiCmd += (DataLength / 16).ToString("X2");
                else
                    asciiCmd += DataLength.ToString("X2");
                asciiCmd += "00";
                if (CommandType == CommandType.RandomWrite)
                {
                    if (RegArea.ParentRegArea.RegDataType == RegDataType.Bool)//打包
                    {
                        for (int i = 0; i < WriteParams.Count; i += 2)
                        {
                            if (i + 2 > WriteParams.Count)
                                asciiCmd += ((WriteParams[i] << 4) | 0).ToString("X2");
                            else
                                asciiCmd += ((WriteParams[i] << 4) | WriteParams[i + 1]).ToString("X2");
                        }
                    }
                    else
                    {
                        foreach (int i in WriteParams)
                        {
                            // Each word value is written as four upper-case hex digits, so 300
                            // gives "012C".
                            asciiCmd += i.ToString("X4");
                        }
                    }

                }
                // The hex text is sent as its ASCII bytes, two characters for each encoded byte.
                SendByte = System.Text.Encoding.ASCII.GetBytes(asciiCmd).ToList();
            }
            return SendByte;
        }
    }
}
