/*
 * Encodes an FX programming-port command as an ASCII frame: STX, command code and hex device
 * address. Reads and writes then add a byte count and little-endian data, followed by ETX and a
 * checksum. Bit writes take their base from Fx.FxAddrBit and swap the address bytes. All other
 * commands use Fx.FxAddrWord plus a byte offset. A read that was already encoded reuses SendByte.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Text;

namespace SCADA.Drive.Mitsubishi.FX
{
    internal class FxCmd : BaseCmd
    {
        /// <summary>
        /// 读或者写Fx命令
        /// </summary>
        internal FxCommandConst FxCommand { get; set; }

        internal FxType FxType { get; set; }

        internal FxAddressType FxAddressType { get; set; }

        /// <summary>
        /// When set, 128 is added to the first frame byte, which turns STX 0x02 into 0x82.
        /// </summary>
        internal bool IsENETModel { get; set; }

        /// <summary>
        /// 求出起始地址
        /// </summary>
        private int RealFxAddress { get; set; }

        /// <summary>
        /// FX 起始地址位移
        /// </summary>
        private int FxShiftAddress { get; set; }

        /// <summary>
        /// 字节数
        /// </summary>
        internal int ByteCount { get; private set; } = 0;

        /// <summary>
        /// 报文体长度
        /// </summary>
        internal int DataBodyCount { get; private set; }

        public override List<byte> Encoding()
        {
            if (IsCoded && this.DataDirect == DataDirect.Read)
            {
                return SendByte;
            }


            var result = "\x02";
            // The area name must match an FxAddressType member, or Enum.Parse throws.
            FxAddressType = (FxAddressType)Enum.Parse(typeof(FxAddressType), RegArea.AreaName);


            //特殊处理 强制修改位 和 Z地址 只可能是Word Bit两种模式
            int tempFxRealAddress;
            if (DataDirect == DataDirect.Write && RegArea.AddressWidth == AddressWidth.AddressLayoutBit)
            {
                FxShiftAddress = Fx.FxAddrBit[FxType][FxAddressType];


                //确定地址
                tempFxRealAddress = Address;
                //如果地址是 八进制地址 先行转换成10进制
                if (RegArea.AddressType == AddressType.OCT)
                {
                    try
                    {
                        // A failed conversion is logged and rethrown as an exception that names
                        // the area.
                        tempFxRealAddress = MsgExtersion.StrToOct(Address.ToString());
                    }
                    catch (Exception ex)
                    {
                        Log?.Error(ex);
                        throw new Exception(RegArea.AreaName + " 的地址必须是8进制的");
                    }
                }


                // For CC at 200 and above, the base is the FxAddrWord entry for CS. Address - 200
                // replaces the octal result, and this sum is not masked to 16 bits.
                if (FxAddressType == FxAddressType.CC && Address >= 200)
                {
                    tempFxRealAddress = Address - 200;
                    RealFxAddress = Fx.FxAddrWord[FxType][FxAddressType.CS] + (tempFxRealAddress >> 8) + (tempFxRealAddress << 8);
                }
                else
                {
                    // Adding the high byte to the low byte shifted up swaps the two address bytes.
                    // With base 0, address 0x0123 gives 0x01 + 0x12300 = 0x12301, which masks to
                    // 0x2301.
                    RealFxAddress = (FxShiftAddress + (tempFxRealAddress >> 8) + (tempFxRealAddress << 8)) & 0xffff;
                }
            }
            else
            {
                FxShiftAddress = Fx.FxAddrWord[FxType][FxAddressType];
                // The start must fall on a byte boundary. With a parent width value of 1, Address
                // 16 gives byte offset 2, while Address 12 throws.
                if (Address * ((int)RegArea.ParentRegArea.AddressWidth) % 8 != 0)
                {
                    throw new Exception(RegArea.AreaName + "的地址必须为8或者8 的整倍数");
                }


                if (FxAddressType == FxAddressType.CC && Address >= 200)
                {
                    RealFxAddress = Fx.FxAddrWord[FxType][FxAddressType.CS] + ((Address - 200) * (int)RegArea.ParentRegArea.AddressWidth / 8);
                }
                else
                {
                    RealFxAddress = FxShiftAddress + (Address * (int)RegArea.ParentRegArea.AddressWidth / 8);
                }
            }


            switch (FxType)
            {
                case FxType.FX1S:
                case FxType.FX1N:
                    // FX1S and FX1N use the command character and a 4-digit address. FX2N, FX2C
                    // and FX3U prefix "E" and use 5 digits, except for force on/off. Any other CPU
                    // type throws.
                    result += ((char)FxCommand) + RealFxAddress.ToString("X4");
                    break;
                case FxType.FX2N:
                case FxType.FX2C:
                case FxType.FX3U:
                    if (FxCommand == FxCommandConst.FxCmdForceOff || FxCommand == FxCommandConst.FxCmdForceOn)
                    {
                        result += "E" + ((char)FxCommand) + RealFxAddress.ToString("X4");
                    }
                    else
                    {
                        result += "E" + ((char)FxCommand) + RealFxAddress.ToString("X5");
                    }
                    break;
                default:
                    throw new Exception("暂时不支持此CPU");
            }


            //只有读和写是需要加入 地址的位数 和写入的数据
            if (FxCommand == FxCommandConst.FxCmdRead || FxCommand == FxCommandConst.FxCmdWrite)
            {
                // The count uses the parent area's width, while the Int32 check below uses the
                // area's own width.
                ByteCount = TagExtersion.RequestBodyCount(RegArea.ParentRegArea.AddressWidth, DataLength);
                result += ByteCount.ToString("X2");
                if (FxCommand == FxCommandConst.FxCmdWrite)
                {
                    //写入的内容
                    foreach (var item in WriteParams)
                    {
                        // Each value is sent low byte first, so 0x1234 becomes "3412". An
                        // Int32-wide area adds its two upper bytes the same way.
                        result += (item & 0xff).ToString("X2");
                        result += ((item >> 8) & 0xff).ToString("X2");
                        if (RegArea.AddressWidth == AddressWidth.AddressLayoutInt32)
                        {
                            result += ((item >> 16) & 0xff).ToString("X2");
                            result += ((item >> 24) & 0xff).ToString("X2");
                        }
                    }
                }
            }


            result += "\x03";
            // The checksum starts at position 1, after STX, and appends after ETX.
            result += ScadaExtersion.CheckSum(result, 1, Int32.MaxValue);
            SendByte = ScadaExtersion.ToByteList(result);


            if (IsENETModel)
            {
                SendByte[0] += 128;
            }


            return SendByte;
        }

        /// <summary>
        /// Returns the command prefix for a CPU model: the bare character for FX1S and FX1N. FX2N,
        /// FX2C and FX3U get "E" plus the character for force on/off, and "E", the character and
        /// "0" otherwise; other models throw.
        /// </summary>
        internal string GetFxRealCmd(FxType FxCpuModel, FxCommandConst cmd)
        {
            switch (FxCpuModel)
            {
                case FxType.FX1S:
                case FxType.FX1N:
                    return ((char)cmd).ToString();
                case FxType.FX2N:
                case FxType.FX2C:
                case FxType.FX3U:
                    if (cmd == FxCommandConst.FxCmdForceOff || cmd == FxCommandConst.FxCmdForceOn)
                    {
                        return 'E' + ((char)cmd).ToString();
                    }
                    else
                    {
                        return 'E' + ((char)cmd).ToString() + '0';
                    }
                default:
                    throw new Exception("暂时不支持此CPU");
            }
        }
    }
}
