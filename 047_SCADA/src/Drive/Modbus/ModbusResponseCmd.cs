/*
 * Builds the reply frame a Modbus slave sends back for a parsed request. A normal reply echoes the
 * address and quantity for writes, or carries the requested values for reads. A nonzero ErrorCode
 * yields an exception reply instead. The CRC is appended last and the frame is kept in SendByte.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// 所有基于Modbus协议的类都使用该命令,用于发送响应报文
    /// </summary>
    public class ModbusResponseCmd : BaseModbusCmd
    {
        /// <summary>
        /// 响应的错误码
        /// </summary>
        internal byte ErrorCode { get; set; }

        /// <summary>
        /// 将当前命令编码
        /// </summary>
        public override List<byte> Encoding()
        {
            // A command built from received bytes and marked as a read is returned unchanged.
            if (this.IsCoded && DataDirect == DataDirect.Read)
            {
                return SendByte;
            }
            List<byte> tmpSendByte = new List<byte>() { (byte)DeviceAddress, GetModbusFuctionCode() };
            if (ErrorCode == 0)
            {
                if (DataDirect == DataDirect.Write)
                {
                    // Address and quantity are written big-endian by reversing BitConverter's
                    // host-order bytes.
                    tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)Address).Reverse());
                    tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)DataLength).Reverse());
                }
                else if (DataDirect == DataDirect.Read)
                {
                    if (tmpSendByte[1] == (byte)ModbusFunCode.WriteSingleCoil)
                    {
                        // A single coil reply carries 0xFF or 0x00, followed by 0x00 in both
                        // cases.
                        if (Convert.ToBoolean(this.WriteParams[0])) tmpSendByte.Add(0xFF);
                        else tmpSendByte.Add(0x00); tmpSendByte.Add(0x00);
                    }
                    else if (tmpSendByte[1] == (byte)ModbusFunCode.ReadMultipleCoil || tmpSendByte[1] == (byte)ModbusFunCode.ReadInputStatus)
                    {
                        // Coil and input states are packed 8 per byte, with the lowest address in
                        // bit 0, and the last byte is zero-padded. Example: the values 1,0,1 give
                        // one byte 0x05 with byte count 1.
                        BitArray bits = new BitArray(this.WriteParams.Select(x => x != 0).ToArray());
                        byte[] sendbyte = new byte[(int)Math.Ceiling(WriteParams.Count / 8.0)];
                        for (int rreadIndex = 0; rreadIndex < sendbyte.Length; rreadIndex++)
                        {
                            byte data = 0x00;
                            for (int bitIndex = 0; bitIndex < 8; bitIndex++)
                            {
                                if (rreadIndex * 8 + bitIndex < bits.Length)
                                {
                                    data |= (byte)(((bits[rreadIndex * 8 + bitIndex]) ? 1 : 0) << bitIndex);
                                }
                                else
                                {
                                    break;
                                }
                            }
                            sendbyte[rreadIndex] = data;
                        }
                        tmpSendByte.Add((byte)sendbyte.Length);
                        tmpSendByte.AddRange(sendbyte);
                    }
                    else if (tmpSendByte[1] == (byte)ModbusFunCode.ReadInputRegister || tmpSendByte[1] == (byte)ModbusFunCode.ReadMultipleHoldRegister)
                    {
                        // The byte count is DataLength * 2, and each value is written as 2 bytes,
                        // high byte first unless the area's order is BA.
                        tmpSendByte.Add((byte)(DataLength * 2));
                        this.WriteParams.ForEach(t => {
                            if (this.RegArea.TowByteSeq != TowByteSeq.BA)
                            {
                                tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)t).Reverse());
                            }
                            else
                            {
                                tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)t));
                            }
                        });
                    }
                }
            }
            else
            {
                // Exception reply: the function code plus 0x80, then the error code. Example:
                // function 0x03 with error 0x02 gives 0x83 0x02.
                tmpSendByte[1]+=0x80;
                tmpSendByte.Add(ErrorCode);
            }

            // BitConverter writes the CRC in host byte order, which is low byte first on
            // little-endian hosts, as RTU frames expect.
            tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)tmpSendByte.CheckCRC()));
            SendByte=tmpSendByte;
            return SendByte;
        }

    }
}
