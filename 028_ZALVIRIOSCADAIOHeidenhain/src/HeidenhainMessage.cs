/*
 * Decodes a Heidenhain reply. The bytes after an 8-byte head are split off as DataBody and turned
 * into Data for the register area. Every problem is left in ErrorMsg rather than thrown.
 */
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.Heidenhain
{
    public class HeidenhainMessage : PlcResponseCommand
    {
        public HeidenhainMessage(PlcDevice device, RegArea regArea) : base(device, regArea) { }


        public override void Decoding(List<byte> responseMsg)
        {
            try
            {
                // A null or empty MessageBody gives the length error; only otherwise is
                // responseMsg examined.
                if (MessageBody?.Count > 0)
                {
                    // Replies shorter than the 8-byte head count as errors and leave Data unset.
                    if (responseMsg.Count >= 8)
                    {
                        DataBody = ExTool.SubBody(responseMsg, 8);
                        Data = ExTool.Decoding(DataBody, Device, RegArea);
                    }
                    else
                    {
                        ErrorMsg = $"{this.GetType()}响应结果中有错误";
                        return;
                    }
                }
                else
                {
                    ErrorMsg = $"{this.GetType()}数据长度小于0";
                }
            }
            catch (Exception e)
            {
                ErrorMsg = e.Message;
            }
        }
    }
}
