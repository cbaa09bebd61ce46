/*
 * Drives an FX3U PLC and, on a serial link, negotiates the port speed before sending commands.
 * SendCmd runs TryConnectHand while the device is not Connected. The handshake probes with ENQ and
 * falls back to 9600 baud. It then reads a 4-byte value, transforms it with CaclBtl and writes it
 * back. Finally it sends a fixed frame and, once that is acknowledged, reopens the port at 115200.
 * ConnectState is the shared flag that lets later calls skip the handshake. Non-serial links go
 * straight to the base SendCmd.
 */
using SCADA.Attr;
using SCADA.Comm;
using SCADA.Designer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO.Ports;
using System.Threading;

namespace SCADA.Drive.Mitsubishi.FX
{
    /// <summary>
    /// FX3U 的 编程口直接通过 编程命令传输
    /// </summary>
    [DisplayName("三菱FX3U CPU"), Description("三菱FX3U 通信,可以通过编程口,默认波特率9600,E,7,1")]
    [DefaultCommWay(typeof(SerialComm), PortName = "COM1", BaudRate = 9600, DataBits = 7, Parity = Parity.Even, StopBits = StopBits.One)]
    public class FX3U : FX3GA
    {
        /// <summary>
        /// 要根据 CPU 模块进行确定
        /// </summary>
        protected override int MaxPackageWordLength { get; set; } = 112;


        public FX3U(IComm comm, string address) : this(comm, 0)
        {
        }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="commWay"></param>
        /// <param name="address"></param>
        public FX3U(IComm commWay, int address) : base(commWay, address)
        {
            // Because the port is switched to 115200 here, the handshake's first ENQ is tried at
            // that speed.
            if (Comm is SerialComm serial)
            {
                SetBtl(115200);
            }
        }


        /// <summary>
        /// 用于测试是否开启了RS232 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private List<byte> CreateHandReadCommand(int address, int length)
        {
            var result = "";
            result += "\x02";
            // The frame is STX, "E00", a 4-digit hex address, a 2-digit hex length, ETX and a
            // checksum from position 1. For example, 3816 with length 4 gives "E000EE804".
            result += "E00" + address.ToString("X4") + length.ToString("X2");
            result += "\x03";
            result += ScadaExtersion.CheckSum(result, 1, Int32.MaxValue);
            return ScadaExtersion.ToByteList(result);
        }

        /// <summary>
        /// 用于测试是否开启了RS232 
        /// </summary>
        /// <param name="address"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        private List<byte> CreateHandWriteCommand(int address, int length, string val)
        {
            var result = "";
            result += "\x02";
            // Uses the same layout as the read frame, with "E10" and the value text placed after
            // the length.
            result += "E10" + address.ToString("X4") + length.ToString("X2");
            result += val;
            result += "\x03";
            result += ScadaExtersion.CheckSum(result, 1, Int32.MaxValue);
            return ScadaExtersion.ToByteList(result);
        }


        /// <summary>
        /// 尝试连接串口
        /// </summary>
        private void TryConnectHand()
        {
            // At most three ENQ probes are made. Each failed probe waits one second and drops to
            // 9600, so the first try is at the constructor's 115200 and the last two are at 9600.
            var num = 3;
            //尝试握手
            while (num > 0)
            {
                var data = Comm.ReadBytes(new List<byte> { 5 }, new ResponseInfo(ResponseType.Length) { Length = 1 });
                if (data?[0] == 6)
                {
                    //计算波特率
                    if (((SerialComm)Comm).ComPort.BaudRate == 115200)
                    {
                        ConnectState = ConnectStates.Connected;
                        return;
                    }
                    // An ACK at any other speed leaves the loop and goes on to raise the speed.
                    break;
                }


                Thread.Sleep(1000);
                SetBtl(9600);
                num--;
                if (num == 0)
                {
                    // After three failed probes the device stays unconnected, and the next SendCmd
                    // runs the whole handshake again.
                    return;
                }
            }


            //获取 serial Num
            var handCmd = CreateHandReadCommand(3816, 4);
            var readSerResult = Comm.ReadBytes(handCmd, new List<ResponseInfo> { new ResponseInfo(ResponseType.FlagAndKnownLength) { EndFlags = new byte[]{3},Length = 2} });
            if (readSerResult?[0] == 2)
            {
                //stx etx 不需要 所以 去掉
                var serialNum = ScadaExtersion.ListToString(readSerResult).Substring(1, 8);
                var needChangeBtl = CaclBtl(serialNum);


                //计算串口波特率
                if (string.IsNullOrEmpty(needChangeBtl))
                {
                    ConnectState = ConnectStates.Connected;
                    return;
                }


                //如果计算出的Serial 不为空
                var handCmd1 = CreateHandWriteCommand(3820, 4, needChangeBtl);
                var readResult = Comm.ReadBytes(handCmd1, new ResponseInfo(ResponseType.Length) { Length = 1 });
                // Without an ACK to the write, the method returns unconnected and the handshake
                // reruns on the next command.
                if (readResult?[0] != 6)
                {
                    return;
                }


                var hand = Comm.ReadBytes(new List<byte> { 0x02, 0x41, 0x35, 0x03, 0x37, 0x39 }, new ResponseInfo(ResponseType.Length) { Length = 1 });
                if (hand?[0] == 6)
                {
                    //只配置成功波特率 才算成功
                    if (Comm is SerialComm)
                    {
                        // The port moves to 115200 only after the PLC has acknowledged the fixed
                        // frame.
                        SetBtl(115200);
                    }
                    ConnectState = ConnectStates.Connected;
                }
            }
        }


        /// <summary>
        /// 设置波特率
        /// </summary>
        /// <param name="bandrate"></param>
        private void SetBtl(int bandrate)
        {
            // Other link types are ignored. The port is closed, set to 7 data bits, even parity
            // and one stop bit, reopened and flushed. Exceptions are swallowed, so a failed reopen
            // leaves the port closed without any report.
            if (Comm is SerialComm serial)
            {
                try
                {
                    var comport = serial.ComPort;
                    var timeout = serial.RespondTimeOut;
                    comport.Close();
                    comport.BaudRate = bandrate;
                    comport.Parity = Parity.Even;
                    comport.DataBits = 7;
                    comport.StopBits = StopBits.One;
                    comport.Open();
                    comport.DiscardInBuffer();
                    comport.DiscardInBuffer();
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// 计算波特率
        /// 从returnMsg中，根据协议计算PLC波特率
        /// number：从通讯板返回的长度为8位十六进制的字符串
        /// return ： 波特率的低字节
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        private string CaclBtl(string val)
        {
            // Parses eight hex digits, and a non-hex string throws. It swaps the two bytes in each
            // 16-bit half, rotates left by 2, adds the half-swapped word, rotates left by 2 again,
            // XORs with that word and reverses the byte order. Example: "00000001" gives Result
            // 0x100 and templow 0x01000000. The steps yield 0x400, 0x01000400, 0x04001000 and
            // 0x05001000, and reversing gives "00100005".
            uint number = Convert.ToUInt32(val, 16);


            uint temphigh = 0x00;
            uint templow = 0x00;
            uint Result = 0x00;
            //48=' 32000高8位，4800低8位
            uint high = ((number >> 16) & 0xffff);
            temphigh = (high >> 8) & 0xff;//32000低8位
            high = ((high << 8) & 0xff00) + temphigh;// 32000高8位
            //从RS接口接收的数据，保存到low中。
            uint low = number & 0xffff;//4800
            temphigh = (low >> 8) & 0xff;//4800低8位
            low = ((low << 8) & 0xff00) + temphigh;//4800高8位
            //交换变量number的高16位和低16位。
            templow = ((low << 16) | high) & 0xffffffff;
            Result = ((high << 16) | low) & 0xffffffff;
            //num1变量右移30位，和num变量左移2位相加。
            uint num1 = Result >> 30 & 0xffffffff;
            uint num = Result << 2 & 0xffffffff;
            num1 = (num1 | num) & 0xffffffff;
            //相加得到结果。
            num1 = num1 + templow & 0xffffffff;
            //变量num1右移30位，与负数相加。
            num = num1 >> 30 & 0xffffffff;
            num1 = num1 << 2 & 0xffffffff;
            num = (num1 | num) & 0xffffffff;
            num = (num ^ templow) & 0xffffffff;


            //从eax取出最低字节；                         (即0x0000006B)&0x000000FF=6B
            uint a = (num << 24) & 0xFF000000;


            //从eax取出倒数第2个字节                   (即0x0000006B)&0x0000FF00=00
            uint b = (num << 8) & 0x00FF0000;


            //从eax取出倒数第3个字节                    (0x0000006B)&0x00FF0000=00
            uint c = (num >> 8) & 0x0000FF00;


            //从eax取出倒数第4个字节                    (0x0000006B)&0xFF000000=00
            uint g = (num >> 24) & 0x000000FF;
            // The four masked bytes do not overlap, so adding them is the same as OR-ing them.
            num = a + b + c + g;


            // X8 always gives eight uppercase hex digits, including leading zeros.
            return num.ToString("X8");
        }


        protected override BaseMessage SendCmd(BaseCmd cmd)
        {
            //只有当通过 串口发送时 如果没握手尝试先握手
            if (ConnectState != ConnectStates.Connected && Comm is SerialComm)
            {
                TryConnectHand();
            }


            //如果串口未握手,那么返回的消息失败消息
            if (ConnectState == ConnectStates.Connected || !(Comm is SerialComm))
            {
                return base.SendCmd(cmd);
            }


            // If the serial handshake has not succeeded, no bytes are sent and a new FxMessage
            // with no decoded data is returned.
            return new FxMessage(this, cmd.RegArea) { Log = Log };
        }
    }
}
