/*
 * Checks and decodes a FATEK ASCII reply: it verifies the checksum, reads the status character,
 * and then either decodes the data that follows or turns the status into an error text.
 */
using System.Collections.Generic;

namespace SCADA.Drive.FBs
{
    internal class FatekMessage : BaseMessage
    {
        public FatekMessage(BaseProtocol Protocol, RegArea RegArea) : base(Protocol, RegArea) { }

        /// <summary>
        /// 解码内容
        /// </summary>
        /// <param name="ResponseMsg"></param>
        public override void Decoding(List<byte> ResponseMsg)
        {
            //校验和
            if (ScadaExtersion.CheckSum(MessageStr, 0, MessageStr.Length - 3) == MessageStr.Substring(MessageStr.Length - 3, 2))
            {
                // Reached only when the checksum over all but the last three characters equals the
                // two characters before the final end byte; character 5 holds the status, with '0'
                // meaning success.
                var responseType = MessageStr.Substring(5, 1);
                if (responseType == "0")
                {
                    //数据响应代码
                    if (MessageStr.Substring(4, 1) == "5" || MessageStr.Substring(4, 1) == "7")
                    {
                        // Character 4 is the second digit of the command code, and 45 and 47 are
                        // the write codes built by FatekCmd, so write replies return here with no
                        // data decoded.
                        return;
                    }
                    // Data runs from index 6 up to the checksum and end byte at the tail.
                    DataBody = MsgExtersion.SubBody(ResponseMsg, 6, ResponseMsg.Count - 3);
                    Data = MsgExtersion.Decoding(DataBody, Protocol, this.RegArea);
                }
                else
                {
                    // Status codes not listed here leave ErrorMsg unset.
                    if (responseType == "2")
                        ErrorMsg = "不合法数值";
                    else if (responseType == "4")
                        ErrorMsg = "不合法的命令格式";
                    else if (responseType == "5")
                        ErrorMsg = "不能启动（下 RUN 命令但 Ladder Checksum 不合";
                    else if (responseType == "6")
                        ErrorMsg = "不能启动（下 RUN 命令但 PLC ID ≠Ladder ID ）";
                    else if (responseType == "7")
                        ErrorMsg = "不能启动（下 RUN 命令但程序语法错误）";
                    else if (responseType == "9")
                        ErrorMsg = "不能启动（下 RUN 命令，但 Ladder 的程序指令 PLC 无法执行）";
                    else if (responseType == "A")
                        ErrorMsg = "不合法的地址";
                }
            }
            else
            {
                ErrorMsg = "PLC响应和校验错误";
            }
        }
    }
}
