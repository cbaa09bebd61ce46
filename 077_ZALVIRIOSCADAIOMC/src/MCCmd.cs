/*
 * Builds the ASCII request frame for one read or write and stores its bytes in SendByte. The frame
 * is ENQ, DeviceAddress as two hex digits, FF, a two-letter command, 0, the device and its
 * address, the count, any write data, an optional checksum and, for Format4, CR LF.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;
using System.Text;
using ZALVIRIO.SCADA.IO.FX;

namespace ZALVIRIO.SCADA.IO.MC
{
    internal class MCCmd : BasePlcCommand
    {
        internal bool IsIncluedCheckSum { get; set; }

        internal MCTypes MCType { get; set; }

        public override List<byte> Encoding()
        {
            // When IsCoded is set, a read returns the stored SendByte without rebuilding; writes
            // are rebuilt on every call.
            if (IsCoded && CommandType == CommandType.Read)
                return SendByte;
            string result = "";
            result += "\u0005";
            result += DeviceAddress.ToString("X2");
            result += "FF";
            if (CommandType == CommandType.Read)
            {
                result += RegArea.RegDataType == RegDataType.Bool ? "BR" : "WR";
            }
            else if (CommandType == CommandType.Write)
            {
                result += RegArea.RegDataType == RegDataType.Bool ? "BW" : "WW";
            }
            result += "0";
            // Timer and counter current values use TN or CN with a three-digit address, so Address
            // 5 in TC gives TN005.
            if (RegArea.AreaName == FxAddressTypes.CC.ToString() || RegArea.AreaName == FxAddressTypes.TC.ToString())
            {
                if (RegArea.AreaName == FxAddressTypes.CC.ToString())
                {
                    result += "CN";
                }
                else
                    result += "TN";
                result += Address.ToString("D3");
            }
            else if (RegArea.AddressType == AddressType.Decimal)
            {
                result += RegArea.AreaName;
                result += Address.ToString("D4");
            }
            else if (RegArea.AddressType == AddressType.Octal)
            {
                result += RegArea.AreaName;
                // The string from IntToOct is parsed back to an int and padded to four digits, so
                // it must hold only digits. An area whose AddressType is neither Decimal nor
                // Octal, and that is not TC or CC, gets no device field.
                result += int.Parse(Address.IntToOct()).ToString("D4");
            }
            // The count goes as two hex digits: a DataLength of 32 becomes 20.
            result += DataLength.ToString("X2");
            #region write Data
            if (CommandType == CommandType.Write)
            {
                // A null WriteParams also fails this check, because its Count compares as null.
                if (WriteParams?.Count != DataLength)
                {
                    throw new Exception("发送的指令中数据长度不正确");
                }
                // Word values go as four hex digits each (10 becomes 000A), bits as one digit
                // each; other data types add no data.
                if (RegArea.RegDataType == RegDataType.Long)
                {
                    foreach (var val in WriteParams)
                    {
                        result += val.ToString("X4");
                    }
                }
                else if (RegArea.RegDataType == RegDataType.Bool)
                {
                    foreach (var val in WriteParams)
                    {
                        result += val.ToString("X1");
                    }
                }
            }
            #endregion
            if (IsIncluedCheckSum)
            {
                // The checksum is computed over everything built so far, excluding the leading
                // ENQ. It must be appended after all data and before the CR LF.
                result += result.CheckSum(1);
            }
            if (MCType == MCTypes.Format4)
            {
                result += "\r\n";
            }
            SendByte = result.ToByteList();
            return SendByte;
        }
    }
}
