/*
 * Decodes an FX PLC reply by its first byte. An ACK returns without setting anything. An STX
 * checks a checksum and then decodes the data body. A NAK records an error. Any other leading byte
 * leaves Data and ErrorMsg untouched.
 */
using System.Collections.Generic;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using ZALVIRIO.SCADA.IOCore.Config;

namespace ZALVIRIO.SCADA.IO.FX
{
    /// <summary>
    /// FX命令类
    /// </summary>
    public class FXMessage : PlcResponseCommand
    {
        ///<inheritdoc cref="PlcResponseCommand"/>
        ///<param name="device">Plc设备对象</param>
        ///<param name="tagArea">PLC位号区域列表</param>
        public FXMessage(PlcDevice device, RegArea tagArea) : base(device, tagArea)
        {

        }

        /// <see cref="PlcCommand.Decoding(List{byte})"/>
        public override void Decoding(List<byte> ResponseMsg)
        {
            // An empty ResponseMsg throws here, because element 0 is read before any length check.
            if (ResponseMsg[0] == (byte)ExTool.TransCode.ACK)
            {
                return;
            }
            if (ResponseMsg[0] == (byte)ExTool.TransCode.STX)
            {
                string CheckSum = ExTool.CheckSum(this.MessageStr, 1, this.MessageStr.Length - 2);
                // ExTool.CheckSum(MessageStr, 1, Length - 2) works on MessageStr, not ResponseMsg,
                // and its result is compared with the last two characters of MessageStr.
                if (this.MessageStr.Substring(this.MessageStr.Length - 2) == CheckSum)
                {
                    this.DataBody = ExTool.SubBody(ResponseMsg, ASCII.ETX, 1);
                    this.Data = ExTool.Decoding(this.DataBody, this.Device, this.RegArea.ParentRegArea);
                }
                else
                {
                    this.ErrorMsg = "Fx PLC 响应和校验错误";
                }
            }
            if (ResponseMsg[0] == (byte)ExTool.TransCode.NAK)
            {
                this.ErrorMsg = "Fx PLC响应错误";
            }
        }
    }
}
