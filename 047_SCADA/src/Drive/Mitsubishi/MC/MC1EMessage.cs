/*
 * Decodes an MC 1E reply in either binary or ASCII form, following the CodeType of the driver that
 * sent it. The end code comes from the second byte or from the third and fourth characters. A zero
 * end code strips the header and passes the rest to MsgExtersion.Decoding. Any other code, or an
 * empty reply, leaves a readable error text in MessageStr.
 */
using System.Collections.Generic;

namespace SCADA.Drive.Mitsubishi.MC
{
    class MC1EMessage:BaseMessage
    {
        public MC1EMessage(BaseProtocol Protocol, RegArea TagArea):base(Protocol, TagArea)
        {
        }

        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg?.Count>0)
            {
                byte ret;
                if (Protocol.CodeType == CodeType.Bin)
                {
                    // In binary the first byte is skipped and the second holds the end code.
                    ret=responseMsg[1];
                }else
                {
                    // In ASCII the end code is the hex pair at character offsets 2-3 of
                    // MessageStr, so "8100" gives 0.
                    ret = byte.Parse(this.MessageStr.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
                }
                if (ret==0)
                {
                    if(Protocol.CodeType==CodeType.Bin)
                    {
                        this.DataBody = MsgExtersion.SubBody(responseMsg, 2, int.MaxValue);
                    }else
                    {
                        // Data starts after the header: 2 bytes in binary, 4 characters in ASCII.
                        this.DataBody = MsgExtersion.SubBody(responseMsg, 4, int.MaxValue);
                    }
                    this.Data = MsgExtersion.Decoding(this.DataBody, Protocol,this.RegArea);
                }else
                {
                    if (_errorCode.ContainsKey(ret))
                    {
                        this.MessageStr = $"{GetType()} 返回错误,错误码是{_errorCode[ret]}";
                    }else
                    {
                        // Codes missing from _errorCode are shown as two hex digits, so 0x5C
                        // prints 5C.
                        this.MessageStr = $"{GetType()} 返回错误,错误码是{ret:X2}";
                    }
                }
            }
            else
            {
                this.MessageStr = $"{GetType()} 返回的消息为空";
            }

        }


        private static Dictionary<byte, string> _errorCode =
            new Dictionary<byte, string>()
            {
                {0x50,"0x50 副标题的命令/响应种类不是规定的代码" },
                {0x54,"0x54 在操作设置的参数[通信数据格式]中,选择了无法转换为二进制的ASCII码数据" },
                {0x56,"0x56 对方设备指定的软元件有误" },
                {0x57,"0x57 对方设备指定的命令点数超过各处理中的最大处理点数" },
                {0x58,"0x58 随访设备指定的命令的起始软元件号超出科指定的范围,位元件用命令中制定了字软元件,字软元件用了非16的倍数的数值指定了位软原件" },
                {0x5B,"0x5B 可编程控制器和以太网模块无法通信" },
                {0x60,"0x60 以太网模块和可编程控制器的通信时间超过监视定时器值" },
                {0x10,"0x10 PC号错误" },
                {0x11,"0x11 模式错误" },
                {0x18,"0x18 远程错误" },
                {0x01,"" }
            };
    }
}
