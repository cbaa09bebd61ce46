/*
 * Decodes a PLC reply of at least 37 bytes whose byte at index 34 is zero, passing the bytes from
 * index 37 to ExTool with the device and register area; any other reply only sets ErrorMsg.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.Micro500
{
    class MicriLogixMessage : PlcResponseCommand
    {
        public MicriLogixMessage(PlcDevice device, RegArea regArea) : base(device, regArea)
        {
        }

        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg.Count >= 37)
            {
                // A nonzero byte here leaves DataBody and Data unchanged.
                if (responseMsg[34] == 0)
                {
                    DataBody = ExTool.SubBody(responseMsg, 37);
                    Data = ExTool.Decoding(DataBody, Device, RegArea);
                }
                else
                    ErrorMsg = $"{GetType()}操作失败";
            }
            else
                ErrorMsg = $"{GetType()} 消息主体长度不能小于37个字节";
        }
    }
}
