/*
 * Variant of the MC 1E driver that sends the frame as ASCII hex text. Its constructor runs after
 * MC1E's and switches CodeType to ASCII, halves the per-read limits and sets the four-byte order.
 * CreateCmd hands out MC1EASCIICmd, whose Encoding writes the same fields as the binary MC1ECmd
 * but as hex characters. It places the device code before the address.
 */
using SCADA.Drive.Mitsubishi.FX;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Text;
using System.ComponentModel;
using SCADA.Attr;
using SCADA.Comm;

namespace SCADA.Drive.Mitsubishi.MC
{
    /// <summary>
    /// 兼容三菱MC 1E格式ASCII模式。兼容ENET-ADP,ENET-L通信MC格式3E,4E通信可使用SLMP.QPLC.QJ71E71驱动
    /// </summary>
    [Company("三菱电机(Mitsubishi)")]
    [DisplayName("三菱MC 1E协议(ASCII)")]
    [Description("三菱MC 1E,ENET-ADP,ENET-L通信,模块配置MC协议,使用ASCII通信格式")]
    public class MC1EASCII : MC1E
    {

        /// <summary>
        /// Parses the station the same way as MC1E: empty or null gives 0, and any other text must
        /// be an integer.
        /// </summary>
        public MC1EASCII(IComm comm, string address) : this(comm, string.IsNullOrEmpty(address) ? 0 : int.Parse(address))
        {

        }

        public MC1EASCII(IComm comm, int address) : base(comm, address)
        {
            CodeType = CodeType.ASCII;
            this.TargetDevice = "MC1E ASCII";
            foreach (var area in this.RegAreas)
            {
                if (area.RegDataType == RegDataType.Bit)
                {
                    //每次最大读取256位
                    area.OnceReadCnt = 256;
                }
                else
                {
                    //每次最大读取32字
                    area.OnceReadCnt = 32;
                }
                // Every area, bit or word, gets ABCD ordering for four-byte values in ASCII mode.
                area.ASCIIFourByteSeq = FourByteSeq.ABCD;
            }
        }

        protected override BaseCmd CreateCmd(RegArea area, int address, FxCommandConst fxCommand, int dataLength = 1)
        {
            return new MC1EASCIICmd()
            {
                DataDirect = fxCommand == FxCommandConst.FxCmdRead ? DataDirect.Read : DataDirect.Write,
                RegArea = area,
                Address = address,
                DataLength = dataLength,
                DeviceAddress = this.DeviceAddress,
            };
        }

    }


    class MC1EASCIICmd : MC1ECmd
    {
        public override List<byte> Encoding()
        {
            // A read frame does not change once built, so with IsCoded set the cached SendByte is
            // reused. Writes are always rebuilt because their data differs per call.
            if (IsCoded && DataDirect == DataDirect.Read)
            {
                return SendByte;
            }
            else
            {
                string cmdStr = "";
                if (DataDirect == DataDirect.Read)
                {
                    // The subheader is 01 for a read, 02 for a bit write and 03 for a word write.
                    cmdStr += "01";
                }
                else
                {
                    if (this.RegArea.RegDataType == RegDataType.Bit)
                    {
                        cmdStr += "02";
                    }
                    else
                    {
                        cmdStr += "03";
                    }
                }
                // FF fills the PC number field.
                cmdStr += "FF";
                //CPU监视定时器
                cmdStr += "000A";
                // SoftCodeDic stores device codes in binary frame order, so they are reversed
                // before hex formatting: D's {0x20,0x44} becomes "4420".
                cmdStr += string.Join("", SoftCodeDic[RegArea.AreaName].Reverse().Select(t => t.ToString("X2")));
                // The start address is eight hex digits, so address 100 gives 00000064.
                cmdStr += Address.ToString("X8");
                if (RegArea.RegDataType == RegDataType.Bit && DataDirect == DataDirect.Read)
                {
                    // Bit counts are sent as multiples of 16 in the ASCII frame for reads; bit
                    // writes send the number of bits.
                    cmdStr += $"{DataLength / 16:X2}";
                }
                else
                {
                    // Word counts and bit write counts go out as two hex digits, so 10 words gives
                    // 0A.
                    cmdStr += $"{DataLength:X2}";
                }
                //补0
                cmdStr += "00";
                if (DataDirect == DataDirect.Write)
                {
                    if (RegArea.RegDataType == RegDataType.Bit)
                    {
                        // Bit write data packs two points per character pair, with the first point
                        // in the high nibble. An odd count pads the last low nibble with 0, so
                        // [1,0,1] encodes as "10" "10".
                        for (int i = 0; i < WriteParams.Count; i += 2)
                        {
                            if (i + 2 > WriteParams.Count)
                            {
                                cmdStr += ((WriteParams[i] << 4) | 0x0).ToString("X2");
                            }
                            else
                            {
                                cmdStr += ((WriteParams[i] << 4) | WriteParams[i + 1]).ToString("X2");
                            }
                        }
                    }
                    else
                    {
                        foreach (int i in WriteParams)
                        {
                            cmdStr += i.ToString("X4");
                        }
                    }
                }
                // The text is cached in SendByte as ASCII bytes, which the IsCoded shortcut
                // returns on later reads.
                SendByte = System.Text.Encoding.ASCII.GetBytes(cmdStr).ToList();
                return SendByte;
            }
        }
    }
}
