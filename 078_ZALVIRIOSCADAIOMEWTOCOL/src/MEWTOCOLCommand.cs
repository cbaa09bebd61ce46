/*
 * Builds one ASCII request frame from the command's fields, stores it in SendByte and returns it.
 * The frame holds a header with the two-digit hex station number and the command character, then
 * an area code, the address part, any write values, the CheckXOR value and a carriage return.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Config;

namespace ZALVIRIO.SCADA.IO.MEWTOCOL
{
    /// <summary>
    /// The mewtocolCommand.
    /// </summary>
    internal class MEWTOCOLCommand : BasePlcCommand
    {
        /// <summary>
        /// The Matsushita中特有的命令 .
        /// </summary>
        public MEWTOCOLCmd mEWTOCOL;

        /// <summary>
        /// The Encoding.
        /// </summary>
        /// <returns></returns>
        public override List<byte> Encoding()
        {
            string str = "%";
            str += DeviceAddress.ToString("X2");
            str += "#";
            str += ((char)CommandType).ToString();
            // Bit areas send the command name, CC or CS, followed by the area name, e.g. "CC" then
            // "X".
            if (RegArea.RegDataType == RegDataType.BIT)
            {
                str += mEWTOCOL.ToString();//CC
                str += RegArea.AreaName;
            }
            else
            {
                // DT and LD send "D" and then the enum value cast to a char. SV and EV send only
                // that char, and any other area sends it twice.
                if (RegArea.AreaName == "DT" || RegArea.AreaName == "LD")
                {
                    str += "D";
                }                
                else
                    str += ((char)mEWTOCOL).ToString();

                if (RegArea.AreaName != "SV" && RegArea.AreaName != "EV") 
                {
                    str += ((char)mEWTOCOL).ToString();
                }              
            }

            // This is the CS case. A write to bit 35 sends "002" plus "3", i.e. "0023", then "1"
            // for any nonzero first write value.
            if ((byte)mEWTOCOL == 0)
            {
                str += Address.FBIntToFPBitRegAddr();//PLC地址 000000
                str += WriteParams[0] == 0 ? "0" : "1";             
            }
            else
            {
                if (mEWTOCOL == MEWTOCOLCmd.CC)
                {
                    // CC reads whole words. Address 35 with DataLength 32 gives fixAddress 32, so
                    // the frame gets "0002" and then (32+32)/16 as "0004".
                    int fixAddress = Address - Address % 16;
                    str += (fixAddress / 16).ToString("D4") + ((fixAddress+ DataLength) / 16).ToString("D4") ;
                }
                else if(mEWTOCOL == MEWTOCOLCmd.SV || mEWTOCOL == MEWTOCOLCmd.EV)
                {
                    // SV and EV use four-digit addresses and other areas five, so Address 100 with
                    // DataLength 3 gives "00100" and "00102" here.
                    str += Address.ToString("D4") + (Address + DataLength-1).ToString("D4"); //DataLength = 读取长度
                }
                else
                {
                    str += Address.ToString("D5") + (Address + DataLength-1).ToString("D5"); //DataLength = 读取长度
                }

                if (CommandType == CommandType.Write)
                {
                    foreach (var item in WriteParams)
                    {
                        var t = item.ToString("X4");
                        // The low byte goes first: 0x1234 becomes "1234" and is sent as "3412".
                        str += t.Substring(2, 2) + t.Substring(0, 2); //调换高低字节顺序写入
                    }
                }
            }

            str += str.CheckXOR();//sum
            // MEWTOCOLDevice also treats this byte, 13, as the end of a reply.
            str += "\r";

            SendByte = str.ToByteList();
            return SendByte;
        }
    }
}
