/*
 * Validates a reply to an MC request and extracts its data. A reply starting with STX (0x02) must
 * pass the checksum and station-number checks; its body is then cut out with ExTool.SubBody and
 * decoded through the area's parent. A reply starting with NAK (0x15), or an empty or null reply,
 * sets ErrorMsg. A reply starting with any other byte sets neither ErrorMsg nor Data.
 */
using System;
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.Common;

namespace ZALVIRIO.SCADA.IO.MC
{
    /// <summary>
    /// MC协议的消息对象，
    /// 需求：分析响应报文的格式是否正常
    /// 组装应答消息的数据
    /// </summary>
    public class MCMessage : PlcResponseCommand
    {
        /// <summary>
        /// The area passed in is the tag's own area; decoding uses its ParentRegArea.
        /// </summary>
        public MCMessage(PlcDevice device, RegArea tagArea) :
            base(device, tagArea)
        { }
        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg?.Count > 0)
            {
                //否定应答格式                15 XX XX 0d 0A 
                //肯定应答格式                02 D(1)...D(n) 03 SM SM 0D 0A 
                if (responseMsg[0] == 0x02)
                {
                    //第2到3位是PLC编号
                    string plc = this.MessageStr.Substring(1, 2);
                    // The cast throws InvalidCastException if the owning device is not an
                    // MCDevice.
                    var mc=(MCDevice)this.Device;
                    //验和长度
                    int num = 2;
                    // The final two characters are the received checksum. They are compared,
                    // ignoring case, with ExTool.CheckSum over the message from position 1, and a
                    // mismatch stops before any data is taken.
                    string etx = ExTool.CheckSum(this.MessageStr, 1, this.MessageStr.Length - num);
                    if (!string.Equals(etx, this.MessageStr.Substring(this.MessageStr.Length - 2, 2), StringComparison.OrdinalIgnoreCase))
                    {
                        this.ErrorMsg = String.Format("{0} 消息校验和不正确", this.GetType());
                        return;
                    }
                    // The station number is compared as two uppercase hex digits, so DeviceNo 10
                    // must arrive as "0A". A mismatch is an error and leaves Data unset.
                    if (plc != mc.MCConfig.DeviceNo.ToString("X2"))
                    {
                        this.ErrorMsg = String.Format("{0} 消息中设备地址不正确", this.GetType());
                        return;
                    }
                    // Data is set only on this path, after both checks pass.
                    this.DataBody = ExTool.SubBody(responseMsg, ASCII.ETX, 5);
                    this.Data = ExTool.Decoding(this.DataBody, this.Device, this.RegArea.ParentRegArea);
                    return;

                }
                //否定应答格式                15 XX XX 0d 0A 
                else if (responseMsg[0] == 0x15)
                {
                    this.ErrorMsg = String.Format("{0} 返回错误,PLC拒绝接收数据", this.GetType());
                }

            }
            else
            {
                this.ErrorMsg = String.Format("{0} 返回的消息为空", this.GetType());
            }


        }
        /// <summary>
        /// Maps an error-code byte to readable text; a code not listed has no entry.
        /// </summary>
        private static Dictionary<byte, string> _errorCode = new Dictionary<byte, string>()
        {
        {0x50,"0x50 副标题的命令/响应种类不是规定的代码"},
        {0x54,"0x54 在操作设置的参数[通信数据格式]中,选择了无法转换为二进制的ASCII码数据"},
        {0x56,"0x56 对方设备指定的软元件有误"},
        {0x57,"0x57 对方设备指定的命令点数超过各处理中的最大处理点数"},
        {0x58,"0x58 随访设备指定的命令的起始软元件号超出科指定的范围,位元件用命令中制定了字软元件,字软元件用了非16的倍数的数值指定了位软原件"},
        {0x5B,"0x5B 可编程控制器和以太网模块无法通信"},
        {0x60,"0x60 以太网模块和可编程控制器的通信时间超过监视定时器值"},
        {0x10,"0x10 PC号错误"},
        {0x11,"0x11 模式错误"},
        {0x18,"0x18 远程错误"},

        {0x01,"" }
        };

    }
}
