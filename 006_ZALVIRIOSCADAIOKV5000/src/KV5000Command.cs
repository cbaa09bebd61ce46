/*
 * Builds the ASCII request frame for one read or write: RDS or WRS, the area name joined to its
 * address, the item count, the values for a write, then CR LF. The address form follows the parent
 * area's address type, and the encoded bytes are stored in SendByte before being returned.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.KV5000
{
    public class KV5000Command:BasePlcCommand
    {
        public override List<byte> Encoding()
        {
            string cmdStr = "";
            cmdStr += CommandType == CommandType.Read ? "RDS " : "WRS ";


            // Mixed addresses are printed with this area's own name, while hex and decimal
            // addresses use the parent area's name.
            if (RegArea.ParentRegArea.AddressType == AddressType.MixHex)
            {
                cmdStr += $"{RegArea.AreaName}{GetMixHexAddressStr(Address)} ";
            }
            else if (RegArea.ParentRegArea.AddressType == AddressType.HEX)
            {
                cmdStr += $"{RegArea.ParentRegArea.AreaName}{ExTool.IntToHex(Address)} ";
            }
            else
            {
                cmdStr += $"{RegArea.ParentRegArea.AreaName}{Address.ToString()} ";
            }
            cmdStr += $"{DataLength.ToString()}";
            if (CommandType == CommandType.Write)
            {
                if (RegArea.ParentRegArea.RegDataType == RegDataType.Bit)
                {
                    // Bit areas send each value as 0 or 1, so any non-zero entry is written as 1.
                    foreach (var b in WriteParams)
                    {
                        cmdStr += $" {(b == 0 ? "0" : "1")}";
                    }
                }
                else
                {
                    foreach (var b in WriteParams)
                    {
                        cmdStr += $" {b}";
                    }
                }
               
            }
            cmdStr += $"\r\n";
            SendByte = ExTool.ToByteList(cmdStr);
            return SendByte;
        }

        private string GetMixHexAddressStr(int address)
        {
            // Turns a linear bit index into a word number followed by a two-digit bit number: 35
            // gives floor(35/16) = 2 and 35 % 16 = 3, so "203".
            var add = Math.Floor(address * 1.0 / 16);
            return add.ToString() + (address % 16).ToString("D2");
        }
    }
}
