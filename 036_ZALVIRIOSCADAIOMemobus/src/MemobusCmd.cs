/*
 * Builds the binary request frame for one Memobus read or write. MemobusCmd picks the function
 * codes from the command type and area, lays out the body, and prefixes a two-byte body length.
 * Header218 then prepends a 12-byte header whose Length counts the whole frame. Header218 also
 * parses that header from a reply, which MemobusDevice uses to learn how many bytes follow it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;

namespace ZALVIRIO.SCADA.IO.Memobus
{
    internal class MemobusCmd : BasePlcCommand
    {
        #region 属性

        public MemobusMainFuntionCode MainFuntionCode { get; set; }
        public MemoBusSubFunctionCode SubFuntionCode { get; set; }

        #endregion

        public override List<byte> Encoding()
        {
            MainFuntionCode = MemobusMainFuntionCode.Extend;
            if (CommandType == CommandType.Read)//读取指令功能码
            {
                if (RegArea.RegDataType == RegDataType.Bit)
                {
                    SubFuntionCode = MemoBusSubFunctionCode.ReadBit;
                }
                else
                {
                    SubFuntionCode = MemoBusSubFunctionCode.ReadRegister;
                }
            }
            else if(CommandType == CommandType.Write)//写入指令功能码
            {
                if (RegArea.RegDataType == RegDataType.Bit)
                {
                    SubFuntionCode = MemoBusSubFunctionCode.WritMulBit;
                }
                else
                {
                    SubFuntionCode = MemoBusSubFunctionCode.WriteMulRegister;
                }
            }
            // The body starts with the main and sub codes, the device number, a fixed 0 station
            // byte, the area code and a pad byte. The area code is parsed from the first letter of
            // AreaName, so "GW" gives MemoBusAddressType.G. Any other letter makes Enum.Parse
            // throw, which BuildCmdInfo catches.
            var bytes = new List<byte>
            {
                (byte) MainFuntionCode,
                (byte) SubFuntionCode,
                (byte) DeviceAddress,
                0,//部站号暂时设置为0
                (byte)(MemoBusAddressType)Enum.Parse(typeof(MemoBusAddressType), RegArea.AreaName.Substring(0, 1)),//数据类型：M，G，I，O，S
                0//未使用
            };
            //起始软组件地址
            bytes.AddRange(BitConverter.GetBytes(Address));

            //软组件个数
            if (RegArea.AddressWidth == AddressWidth.Bit)
            {
                bytes.AddRange(BitConverter.GetBytes(DataLength));
            }
            else
            {
                // Treats the AddressWidth value as a bit count, converts the elements to 16-bit
                // words and keeps the low two bytes. If the width value were 32, DataLength 5
                // would give 5*32/8/2 = 10. Bit areas append every byte of DataLength instead.
                bytes.AddRange((BitConverter.GetBytes(DataLength * (int)RegArea.AddressWidth / 8 / 2)).Take(2));
            }
            //写入数据
            if (CommandType == CommandType.Write)
            {
                if (RegArea.RegDataType == RegDataType.Bit)
                {
                    var bitArray = new BitArray(WriteParams.Select(x => x != 0).ToArray());
                    // Packs eight values per byte, lowest bit first, and zero-pads the last byte:
                    // 1,0,1,1,0,0,0,0,1 gives two bytes, 0x0D and 0x01. Any nonzero value counts
                    // as a set bit.
                    var bytesTmp = new byte[(int)Math.Ceiling(WriteParams.Count / 8.0)];

                    for (var i = 0; i < bytesTmp.Length; i++)
                    {
                        byte value = 0;
                        for (var j = 0; j < 8; j++)
                        {
                            if (i * 8 + j >= bitArray.Length)
                            {
                                break;
                            }
                            value |= (byte)((!bitArray[i * 8 + j] ? 0 : 1) << j);
                        }
                        bytesTmp[i] = value;
                    }
                    bytes.AddRange(bytesTmp);
                }
                else
                {
                    foreach (int writeParam in WriteParams)
                    {
                        // Keeps only the low width/8 bytes of each value, in BitConverter order.
                        bytes.AddRange(BitConverter.GetBytes(writeParam).Take((int)RegArea.AddressWidth / 8));
                    }
                }
            }
            //命令长度
            bytes.InsertRange(0, BitConverter.GetBytes(bytes.Count).Take(2));
            //头信息
            var header = new Header218()
            {
                Length = bytes.Count + 12
            };
            // The header goes in last, ahead of the length prefix, so its Length (body count + 12)
            // covers the whole frame.
            bytes.InsertRange(0, header.Encoding());
            SendByte = bytes;
            return bytes;
        }
    }
    //memobus 218帧格式
    internal class Header218
    {
        private const byte header = 0x11;
        public byte CmdIndex = 0;//Command Index：每个要求命令的识别编号（0～7）
        private readonly byte dstPort = 0;//目的端口
        private readonly byte srcPort = 0;//源端口
        public int Length { get; set; }

        public List<byte> Encoding()
        {
            var bytes = new List<byte>
            {
                header,
                CmdIndex,
                dstPort,
                srcPort,
                0,//连续块号
                0,
                0,//长度
                0,
                0,//未使用
                0
            };
            // Inserting at index 6 pushes the two placeholder zeros back, giving 12 bytes: six
            // fixed bytes, the low two bytes of Length, then four zeros.
            bytes.InsertRange(6, BitConverter.GetBytes(Length).Take(2));
            return bytes;
        }

        public Header218()
        {

        }

        public Header218(List<byte> bytes)
        {
            CmdIndex = bytes[1];
            dstPort = bytes[2];
            // Length is read as the low byte at 6 and the high byte at 7, matching Encoding, so
            // the list needs at least 8 bytes.
            Length = (bytes[7] << 8) + bytes[6];
        }
    }
}
