/*
 * Encodes a CCM read or write request as an ASCII frame and caches the bytes in SendByte, so a
 * read that was already encoded is resent unchanged. The frame holds SOH, station, direction, area
 * code, start address, byte count, "00", ETB and a one-character XOR check.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace SCADA.Drive.Koyo
{
    class CCMCmd : BaseCmd
    {
        public CodeType MessageCodeType { get; set; }

        public override List<byte> Encoding()
        {
            if (this.IsCoded && this.DataDirect == DataDirect.Read)
            {
                return this.SendByte;
            }

            var result = "";
            result += "\x01";
            result += DeviceAddress.ToString("X2");
            if (DataDirect == DataDirect.Write) result += "8"; else result += "0";
            // The area code is the character whose code equals the CCMAddressType value named by
            // the area.
            result += ((char)(int)Enum.Parse(typeof(CCMAddressType), RegArea.AreaName)).ToString();


            if (RegArea.AddressWidth == AddressWidth.AddressLayoutInt16)
            {
                var temp = (int)Enum.Parse(typeof(CCMAddressShift), this.RegArea.AreaName) + Address;
                result += temp.ToString("X4");
            }
            else
            {
                var temp = (int)Enum.Parse(typeof(CCMAddressShift), this.RegArea.AreaName) + Address / 8;
                result += temp.ToString("X4");
            }

            // The byte count is DataLength times the width value, divided by 8, times
            // MessageCodeType, in integer order. For example, a width value of 16, MessageCodeType
            // 1 and DataLength 10 give 10*16/8*1 = 20, written "0014".
            result += (this.DataLength * (int)(this.RegArea.AddressWidth) / 8 * (int)this.MessageCodeType).ToString("X4");
            result += "00";
            result += "\x17";
            result += ((char)Convert.ToInt32(ScadaExtersion.CheckXOR(result, 1, result.Length - 1), 16));
            SendByte = ScadaExtersion.ToByteList(result);
            return SendByte;
        }

    }
}
