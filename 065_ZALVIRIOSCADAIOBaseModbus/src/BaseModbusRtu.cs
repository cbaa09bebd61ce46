/*
 * Builds Modbus RTU request frames. CreateCmd turns a register name into a ModbusRtuCommand
 * holding the station number, the register area, the start address and the count. Encoding then
 * lays out the frame in this order: station, function code, address, then the count or the write
 * data, then a CRC. The frame is kept in SendByte, and while IsCoded is true Encoding returns that
 * stored list. The TCP command builds on this encoding.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;

namespace ZALVIRIO.SCADA.IO.BaseModbus
{
    /// <summary>
    /// Modbus Rtu 通讯协议
    /// </summary>
    public abstract class BaseModbusRtu: BaseModbus
    {
        public override ProtocolConfig ProtocolConfig { get; set; }

        protected override BaseModbusCommand CreateCmd(string RegName, 
            CommandType DataDirect = ZALVIRIO.SCADA.IOCore.Command.CommandType.Read, int DataLength = 1)
        {
            BaseModbusCommand cmd = new ModbusRtuCommand()
            {
                DeviceAddress = PlcProtocolConfig.DeviceNo,
                RegArea = GetRegArea(ExTool.AreaParse(RegName)),
                CommandType = DataDirect,
                DataLength = DataLength,
                Address = ExTool.AddrParse(RegName)
            };
            return cmd;
        }
    }

    /// <summary>
    /// Modbus Rtu 的命令
    /// </summary>
    public class ModbusRtuCommand : BaseModbusCommand
    {
        /// <summary>
        /// 按设置规则编码
        /// </summary>
        /// <returns></returns>
        public override List<byte> Encoding()
        {
            if (!IsCoded)
            {
                List<byte> tmpSendByte = new List<byte>() { (byte)DeviceAddress, GetModbusFuctionCode() };
                // Address is cut to 16 bits. GetBytes gives the low byte first on a little-endian
                // host, so Reverse puts it in Modbus high-byte-first order: address 40 (0x0028)
                // becomes 00 28.
                tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)Address).Reverse());
                if (CommandType == CommandType.Read)
                {
                    tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)DataLength).Reverse());
                }
                else if (CommandType == CommandType.Write)
                {
                    // tmpSendByte[1] is the function code just added, which for writes comes from
                    // ModbusCmdCode. A single coil write uses only the first write parameter.
                    if (tmpSendByte[1] == (byte)ModbusCmdCode.WriteSingleCoil)
                    {
                        if (Convert.ToBoolean(WriteParams[0]))
                        {
                            tmpSendByte.Add(0xFF);
                        }
                        else
                        {
                            tmpSendByte.Add(0x00);
                        }
                        tmpSendByte.Add(0x00);
                    }
                    else if (tmpSendByte[1] == (byte)ModbusCmdCode.WriteMultipleCoil)
                    {
                        tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)DataLength).Reverse());
                        //将C区数据转成布尔集合=》转成位数组=》转成字节
                        var isBool_WriteParams = new System.Collections.BitArray(WriteParams.Select(x =>
                        x != 0).ToArray());
                        // Coil values are packed eight per byte, with the first coil in bit 0. For
                        // example, WriteParams 1,0,1,1 gives one data byte 0x0D (bits 0, 2 and 3)
                        // and a byte count of 01.
                        var byteArr = new byte[(int)Math.Ceiling((double)WriteParams.Count/8)];
                        for (int y = 0; y < byteArr.Length; y++)
                        {
                            byte byConvert = (byte)0x00;
                            for (int i = 0; i < 8; i++)
                            {
                                // The last byte stops at the final value, so its unused high bits
                                // stay 0.
                                if (y * 8 + i >= isBool_WriteParams.Length)
                                {
                                    break;
                                }
                                else
                                {
                                    //位操作
                                    byConvert |= (byte)((isBool_WriteParams[y * 8 + i]?1:0) << i);
                                }
                            }
                            byteArr[y] = byConvert;
                        }
                        tmpSendByte.Add((byte) byteArr.Length);
                        tmpSendByte.AddRange(byteArr);
                    }
                    else if (tmpSendByte[1] == (byte)ModbusCmdCode.WriteMultipleRegister || tmpSendByte[1] == (byte)ModbusCmdCode.Ws2812Control)
                    {
                        tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)DataLength).Reverse());
                        // The byte count is DataLength * 2, not WriteParams.Count. Each value is
                        // then sent high byte first, cut to 16 bits. The 0x41 LED command uses the
                        // same layout.
                        tmpSendByte.Add((byte)(DataLength * 2));
                        WriteParams.ForEach(t => { tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)t).Reverse()); });
                    }
                }
                // The CRC over all bytes so far is added without Reverse, so on a little-endian
                // host its low byte goes first.
                tmpSendByte.AddRange(BitConverter.GetBytes((UInt16)ExTool.CheckCRC(tmpSendByte)));
                // The same list object is stored and returned, so a caller that edits the result
                // also changes SendByte. The TCP command does this when it strips the CRC.
                SendByte = tmpSendByte;
                return tmpSendByte;
            }
            else
            {
                return SendByte;
            }
        }
    }
}
