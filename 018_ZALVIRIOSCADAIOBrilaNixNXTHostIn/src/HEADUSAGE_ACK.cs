/*
 * Represents the reply to a head usage report. The string constructor reads sequence, result,
 * machine and module from the first received line, and Encoding writes them in that order and
 * wraps the text through CommandWarp.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 吸嘴使用信息响应
    /// </summary>
    internal class HEADUSAGE_ACK : HostInterfaceCommand
    {
        public HEADUSAGE_ACK()
        { }
        /// <summary>
        /// Five fields are required; ModuleNo at index 4 goes through int.Parse, so a non-numeric
        /// value throws, while a wrong command name only logs and keeps the defaults.
        /// </summary>
        public HEADUSAGE_ACK(string str)
        {
            var temp = str.Trim().Split('\r')[0].Split('\t');
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }
            SeqID = int.Parse(temp[1]);
            Result = temp[2].ResultToBool();
            MachineName = temp[3];
            ModuleNo = int.Parse(temp[4]);

        }

        public bool Result { get; set; }
        public string MachineName { get; set; }
        public int ModuleNo { get; set; }

        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Result.BoolToResult()}\t{MachineName}\t{ModuleNo}");
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
}
