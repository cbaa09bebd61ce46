/*
 * Builds a Modbus ASCII request frame. Station, function code, address and the count or write data
 * are written as uppercase hex digits. The LRC comes from the bytes those digit pairs stand for.
 * The text is then framed with a leading colon and a trailing CR LF. Unlike the RTU command,
 * Encoding rebuilds the frame on each call.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    public class ModbusASCIICommand : BaseModbusCommand
    {
        public override List<byte> Encoding()
        {
            string sendStr = DeviceAddress.ToString("X2"); // 设备地址
            sendStr += GetModbusFuctionCode().ToString("X2");
            sendStr += Address.ToString("X4");
            if (CommandType == CommandType.Write)
            {
                if (this.ModbusCmdCode == ModbusCmdCode.WriteSingleCoil)
                {
                    if (Convert.ToBoolean(WriteParams[0]))
                    {
                        sendStr += "FF00";
                    }
                    else
                    {
                        sendStr += "0000";
                    }
                }
                else
                {
                    if (this.ModbusCmdCode == ModbusCmdCode.WriteMultipleCoil)
                    {
                        // Here DataLength counts data bytes: the coil quantity is DataLength * 8
                        // and the byte count is DataLength. For example, 2 bytes give 0010 and 02.
                        sendStr += (DataLength * 8).ToString("X4");
                        sendStr += DataLength.ToString("X2");
                    }
                    else if (this.ModbusCmdCode == ModbusCmdCode.WriteMultipleRegister)
                    {
                        sendStr += DataLength.ToString("X4");
                        sendStr += (DataLength * 2).ToString("X2");
                    }
                    // Every write parameter is emitted as four hex digits, except coil bytes, which take two.
                    WriteParams.ForEach(t => { sendStr += t.ToString(this.ModbusCmdCode == ModbusCmdCode.WriteMultipleCoil ? "X2" : "X4"); });
                }
            }
            else
            {
                // Example read: station 1, holding registers, address 0 and DataLength 10 give 01
                // 03 0000 000A.
                sendStr += DataLength.ToString("X4");
            }
            List<byte> tmpArr = new List<byte>();
            for (int i = 0; i < sendStr.Length; i += 2)
            {
                // The LRC is taken over binary values, so each two-digit pair is turned back into
                // one byte.
                tmpArr.Add((byte)(ExTool.HexToInt(sendStr.Substring(i, 2))));
            }
            sendStr += ExTool.CheckLRC(tmpArr).ToString("X2");
            sendStr = ":" + sendStr;
            List<byte> tmpSendByte = ExTool.ToByteList(sendStr);
            // CR LF closes the frame after the LRC digits.
            tmpSendByte.AddRange(new List<byte>() { 0x0D, 0x0A });
            SendByte = tmpSendByte;
            return tmpSendByte;
        }
    }
}
