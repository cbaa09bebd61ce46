/*
 * Represents one Modbus RTU request, either built from fields and encoded into a frame with CRC,
 * or parsed from a received frame. Parsing fills the device address, function code, address,
 * quantity and register area, plus the values to write as a list of ints for write requests. The
 * slave code then answers from these fields. Encoding reverses this: device address, function
 * code, big-endian start address, then the quantity or the write data for that function code.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SCADA.Drive.Modbus
{
    /// <summary>
    /// ModbusRtu协议发送的命令
    /// </summary>
    public class ModbusRtuCmd : BaseModbusCmd
    {
        /// <summary> 构建命令 </summary>
        public ModbusRtuCmd() { }
        /// <summary> 构建命令 </summary>
        public ModbusRtuCmd(List<byte> bytes)
        {
            // The received frame is kept with its CRC, so Encoding returns it unchanged for read
            // requests.
            IsCoded = true;
            SendByte = bytes.ToList();
            DeviceAddress = bytes[0];
            // Function codes 1 to 4 count as reads; any higher code, including every write code,
            // counts as a write.
            if (bytes[1] > 4) this.DataDirect=DataDirect.Write;
            else this.DataDirect=DataDirect.Read;
            FunCode =(ModbusFunCode) bytes[1];
            // Bytes 2-3 and 4-5 are big-endian, and Reverse makes them readable by BitConverter on
            // little-endian hosts. For single writes, bytes 4-5 hold the value rather than a
            // quantity.
            Address = BitConverter.ToUInt16(bytes.Skip(2).Take(2).Reverse().ToArray(),0);
            DataLength = BitConverter.ToUInt16(bytes.Skip(4).Take(2).Reverse().ToArray(),0);
            switch (FunCode)
            {
                case ModbusFunCode.ReadMultipleCoil:
                case ModbusFunCode.WriteSingleCoil:
                case ModbusFunCode.WriteMultipleCoil:
                    // Area names follow the leading digit of the address ranges: 0 for coils, 1
                    // for inputs, 4 for holding registers, 3 for input registers.
                    this.RegArea = new RegArea() { AreaName ="0" };

                    if (this.FunCode==ModbusFunCode.WriteMultipleCoil|| this.FunCode==ModbusFunCode.WriteSingleCoil)
                    {
                        byte[] writeVal;
                        if (this.FunCode==ModbusFunCode.WriteMultipleRegister || this.FunCode==ModbusFunCode.WriteMultipleCoil)
                        {
                            // Multiple writes carry a byte count at index 6 and the data from
                            // index 7; single writes take the 2 value bytes.
                            writeVal = bytes.Skip(7).Take(bytes[6]).ToArray();
                        }
                        else
                        {
                            writeVal = bytes.Skip(4).Take(2).ToArray();
                        }
                        this.WriteParams = new List<int>();
                        foreach (byte b in writeVal)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                // Each byte yields 8 entries, bit 0 first, so the list length is a
                                // multiple of 8 and may exceed DataLength. Example: the single
                                // coil value 0xFF 0x00 gives eight 1s then eight 0s, so entry 0 is
                                // the coil state.
                                this.WriteParams.Add(b >> j & 1);
                            }
                        }
                    }
                    break;
                case ModbusFunCode.ReadInputStatus:
                    RegArea = new RegArea() { AreaName ="1" };
                    break;
                case ModbusFunCode.ReadMultipleHoldRegister:
                case ModbusFunCode.WriteSingleRegister:
                case ModbusFunCode.WriteMultipleRegister:
                    RegArea = new RegArea() { AreaName ="4" };

                    if (FunCode == ModbusFunCode.WriteMultipleRegister || this.FunCode==ModbusFunCode.WriteSingleRegister)
                    {
                        byte[] buf;
                        if (this.FunCode==ModbusFunCode.WriteMultipleRegister)
                        {
                            buf = bytes.Skip(7).Take(bytes[6]).ToArray();
                        }
                        else
                        {
                            // A single register write holds one value, so the quantity read from
                            // bytes 4-5 is replaced by 1.
                            this.DataLength = 1;
                            buf = bytes.Skip(4).Take(2).ToArray();
                        }
                        this.WriteParams = new List<int>();
                        for (int i = 0; i < buf.Length; i += 2)
                        {
                            // Each pair of bytes becomes one value, high byte first. Example: 0x01
                            // 0x2C gives 300.
                            this.WriteParams.Add(BitConverter.ToUInt16(buf.Skip(i).Take(2).Reverse().ToArray(),0));
                        }
                    }
                    break;
                case ModbusFunCode.ReadInputRegister:
                    RegArea = new RegArea() { AreaName ="3" };
                    break;
                case ModbusFunCode.Ws2812Control:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 将当前命令编码
        /// </summary>
        public override List<byte> Encoding()
        {
            // Parsed read requests are sent exactly as they were received.
            if(this.IsCoded&& DataDirect== DataDirect.Read)
            {
                return SendByte;
            }
            List<byte> tmpSendByte = new List<byte>() { (byte)DeviceAddress, GetModbusFuctionCode() };
            tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)Address).Reverse());
            if (DataDirect== DataDirect.Read)
            {
                tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)DataLength).Reverse());
            }
            else if (DataDirect== DataDirect.Write)
            {
                if (tmpSendByte[1] == (byte)ModbusFunCode.WriteSingleCoil)
                {
                    // A single coil value goes out as 0xFF or 0x00, followed by 0x00 in both
                    // cases.
                    if (Convert.ToBoolean(this.WriteParams[0])) tmpSendByte.Add(0xFF);
                    else tmpSendByte.Add(0x00); tmpSendByte.Add(0x00);
                }
                else if(tmpSendByte[1] == (byte)ModbusFunCode.WriteMultipleCoil)
                {
                    tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)DataLength).Reverse());
                    // Bits are packed 8 per byte, with the first value in bit 0. Example: 10
                    // values need Math.Ceiling(10 / 8.0) = 2 bytes, and the second byte holds 2
                    // bits.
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
                else if (tmpSendByte[1] == (byte)ModbusFunCode.WriteSingleRegister || tmpSendByte[1] == (byte)ModbusFunCode.WriteMultipleRegister|| tmpSendByte[1] == (byte)ModbusFunCode.Ws2812Control)
                {
                    // A single register write carries only the value; multiple writes and
                    // Ws2812Control first add the quantity and the byte count DataLength * 2.
                    if(!(tmpSendByte[1]== (byte)ModbusFunCode.WriteSingleRegister))
                    {
                        tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)DataLength).Reverse());
                        tmpSendByte.Add((byte)(DataLength * 2));
                    }

                    this.WriteParams.ForEach(t =>
                    {
                        // Order AB writes each value high byte first; any other order uses host
                        // byte order.
                        if (this.RegArea.TowByteSeq==TowByteSeq.AB)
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

            tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)tmpSendByte.CheckCRC()));
            SendByte=tmpSendByte;
            return SendByte;
        }

    }
}
