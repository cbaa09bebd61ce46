/*
 * Decodes a FINS reply into DataBody and Data for the area the command targeted. Replies shorter
 * than 14 bytes, and any exception during decoding, set ErrorMsg instead of data. Word areas are
 * decoded directly; bit areas are decoded as words and then expanded into bits.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Config;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALVIRIO.SCADA.IO.OmronEthernet
{
    public class OmronEthnetPMessage : PlcResponseCommand
    {
        public OmronEthnetPMessage(PlcDevice device, RegArea tagArea) : base(device, tagArea)
        {

        }

        public override void Decoding(List<byte> responseMsg)
        {
            try
            {
                if (responseMsg.Count >= 14)
                {
                    // Data is taken only when byte 11 is 1, the sub-code echoed by a memory area
                    // read, so a write reply yields neither data nor an error. The payload starts
                    // at byte 14, after the header, command code and end code.
                    if (responseMsg[11] == 1)
                    {
                        DataBody = ZALVIRIO.SCADA.IOCore.ExTool.ExTool.SubBody(responseMsg, 14, int.MaxValue);
                        if (RegArea.RegDataType == RegDataType.Word || RegArea.RegDataType == RegDataType.DWord)
                        {
                            Data = ZALVIRIO.SCADA.IOCore.ExTool.ExTool.Decoding(DataBody, Device, RegArea);
                        }
                        else
                        {
                            // Bit replies use the word area of the same name for its byte-order
                            // settings, falling back to the bit area itself. Each word then gives
                            // 16 values, lowest bit first, so word 0x0005 yields 1, 0, 1, 0
                            // followed by twelve zeros.
                            var regCfg = Device.RegAreas.Where(t => t.AreaName == RegArea.AreaName && t.AddressWidth == AddressWidth.Word).FirstOrDefault();
                            if (regCfg == null)
                            {
                                regCfg = RegArea;
                            }
                            ZALVIRIO.SCADA.IOCore.ExTool.ExTool.Decoding(DataBody, Device, regCfg).ForEach(t =>
                            {
                                for (int i = 0; i < 16; i++)
                                {
                                    Data.Add((t >> i) & 0x01);
                                }
                            });
                        }
                    }
                }
                else
                {
                    ErrorMsg = $"OmronEthernet 收到的数据长度不正确,期望收到14个字节实际收到{responseMsg.Count}个字节\r\n" + ZALVIRIO.SCADA.IOCore.ExTool.ExTool.ByteToHexStr(responseMsg);
                }
            }
            catch (Exception ex)
            {
                ErrorMsg = "OmronEthernet 数据解析时发生错误:" + ex.Message;
                ZALVIRIO.SCADA.IOCore.ExTool.ExTool.Print(ex);
            }
        }
    }
}
