/*
 * MSCP is the serial variant of the IDEC driver and inherits all behaviour from MSCPTCP; only its
 * default serial settings differ. MSCPCmd encodes each request as an ASCII frame of ENQ, station,
 * direction character, area character, address, then a count or data, an XOR checksum and a
 * carriage return.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using SCADA.Attr;
using SCADA.Comm;

namespace SCADA.Drive.IDEC
{
    /// <summary>
    /// IDEC CPU 串口通信Cmd
    /// </summary>
    [Company("和泉(IDEC)")]
    [DisplayName("IDEC CPU(串口)")]
    [Description("支持 IDEC 公司 Smart系列PLC")]
    [DefaultCommWay(typeof(SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = Parity.Even, StopBits = StopBits.One)]
    public class MSCP : MSCPTCP
    {
        public MSCP(IComm commWay, int address) : base(commWay, address) { }
    }

    internal class MSCPCmd : BaseCmd
    {
        /// <summary>
        /// 字符串格式内容
        /// </summary>
        /// <returns></returns>
        public override List<byte> Encoding()
        {
            // A read command that is already encoded returns its stored bytes; writes are rebuilt
            // on every call.
            if (IsCoded && DataDirect == DataDirect.Read) return SendByte;
            string sendStr = "";
            sendStr += "\x05";//<ENQ>
            sendStr += DeviceAddress.ToString("X2");
            sendStr += "0";// 发送到指定的单元
            // The DataDirect value itself is cast to a character, so its numeric value is what
            // goes on the wire.
            sendStr += ((char)DataDirect).ToString();
            // The area character is the IDECAddressType value cast to char, upper-cased for bit
            // reads.
            if (DataDirect == DataDirect.Read && RegArea.AddressWidth == AddressWidth.AddressLayoutBit) sendStr += ((char)(IDECAddressType)Enum.Parse(typeof(IDECAddressType), RegArea.AreaName)).ToString().ToUpper();
            else sendStr += ((char)(IDECAddressType)Enum.Parse(typeof(IDECAddressType), RegArea.AreaName)).ToString();
            // MixOct addresses are rewritten by GetMixOctAddressStr before four-digit padding: bit
            // index 19 gives "23", which is sent as "0023".
            if (RegArea.AddressType == AddressType.MixOct)
                sendStr += int.Parse(GetMixOctAddressStr(Address)).ToString("D4");
            else sendStr += Address.ToString("D4");
            // Reads and word writes send the count doubled, two bytes per 16-bit word, in two hex
            // digits, and word writes then add each value as four hex digits; bit writes skip the
            // count and send only the first value as one hex digit.
            if (DataDirect == DataDirect.Read || (DataDirect == DataDirect.Write && RegArea.RegDataType == RegDataType.Word))
            {
                sendStr += (DataLength * 2).ToString("X2");
                if (DataDirect == DataDirect.Write)
                {
                    foreach (var param in WriteParams)
                    {
                        sendStr += param.ToString("X4");
                    }
                }
            }
            else sendStr += WriteParams[0].ToString("X1");
            // An XOR checksum over all text so far, including the ENQ, is followed by the carriage
            // return that SendCmd waits for.
            sendStr += ScadaExtersion.CheckXOR(sendStr, 0, int.MaxValue);
            sendStr += "\x0D";
            SendByte = sendStr.ToByteList();
            return SendByte;
        }
        /// <summary>
        /// The last digit is read as the bit and the rest as the word: 23 becomes "023", then 2 * 8
        /// + 3 = 19.
        /// </summary>
        private int GetMixOctAddress(int Address)
        {
            var str = Address.ToString("D3");
            return int.Parse(str.Substring(0, str.Length - 1)) * 8
                + int.Parse(str.Substring(str.Length - 1));
        }

        private string GetMixOctAddressStr(int address)
        {
            // The whole word number is followed by the bit within the word: 19 gives "2" and "3",
            // so "23", and 100 gives "124".
            return Math.Floor((double)(address * 1.0 / 8.0)).ToString() + (address % 8).ToString("D1");
        }
    }
}
