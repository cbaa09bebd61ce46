/*
 * Decodes one KV5000 text reply into integer values or an error message. A reply starting with E
 * is an error, a reply starting with OK yields no data, and any other reply is split on spaces and
 * each field is parsed into Data. An empty reply is itself reported as an error.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.IO.KV5000
{
    /// <summary>
    /// KV5000响应信息
    /// </summary>
    public class KV5000Message : PlcResponseCommand
    {

        public KV5000Message(PlcDevice device, RegArea tagArea) : base(device, tagArea)
        {
        }

        /// <summary>
        /// 报文解析
        /// </summary>
        /// <param name="responseMsg"></param>
        public override void Decoding(List<byte> responseMsg)
        {
            if (responseMsg.Count > 0)
            {
                if (!MessageStr.StartsWith("E"))
                {
                    if (MessageStr.StartsWith("OK"))
                    {
                        return;
                    }
                    else
                    {
                        var str = MessageStr.Split(" ".ToCharArray());
                        foreach (var item in str)
                        {
                            // If MessageStr still ends in CR LF, int.Parse accepts it as trailing
                            // white space. A non-numeric or empty field, for example from two
                            // adjacent spaces, throws FormatException.
                            Data.Add(int.Parse(item));
                        }
                        return;
                    }
                }
                else
                {
                    // Error codes other than E1, E2 and E5 are reported with the raw reply text
                    // as the error message.
                    ErrorMsg = MessageStr.Trim();
                    if (MessageStr.StartsWith("E1"))
                    {
                        ErrorMsg = "E1 命令异常";
                    }
                    if (MessageStr.StartsWith("E2"))
                    {
                        ErrorMsg = "E2 未登录程序";
                    }
                    if (MessageStr.StartsWith("E5"))
                    {
                        ErrorMsg = "E5 单元错误";
                        return;
                    }
                }
            }
            else
            {
                // Setting an error message here makes HandleResponse report failure for an empty
                // reply.
                ErrorMsg = "收到的数据为空";
            }
        }
    }
}
