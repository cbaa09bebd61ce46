/*
 * Heartbeat reply made of only the command name and the sequence number, parsed from and encoded
 * to a tab-separated string that CommandWarp wraps.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 心跳响应
    /// </summary>
    internal class KEEPALIVE_ACK : HostInterfaceCommand
    {
        public KEEPALIVE_ACK()
        { }
        public KEEPALIVE_ACK(string str)
        {
            // The whole trimmed text is split on tabs without first cutting at a carriage return;
            // any fields after index 1 are ignored.
            var temp = str.Trim().Split('\t');
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }

            SeqID = int.Parse(temp[1]);
        }

        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}");
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
}
