/*
 * Models the reply to a BOM list. The string constructor reads result, machine, lane and program
 * from the first received line, and Encoding writes the same fields in the same order before
 * wrapping them with CommandWarp.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// BOM列表响应
    /// </summary>
    internal class BOMLIST_ACK : HostInterfaceCommand
    {
        public BOMLIST_ACK()
        { }
        public BOMLIST_ACK(string str)
        {
            // Six fields are read, at indexes 0 to 5; a non-numeric SeqID makes int.Parse throw,
            // while a name mismatch only logs and leaves the defaults.
            var temp = str.Trim().Split('\r')[0].Split('\t');
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }
            SeqID = int.Parse(temp[1]);
            Result = temp[2].ResultToBool();
            MachineName = temp[3];
            LaneNo = temp[4];
            ProgramName = temp[5];

        }

        public bool Result { get; set; }
        public string MachineName { get; set; }
        public string LaneNo { get; set; }
        public string ProgramName { get; set; }
        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Result.BoolToResult()}\t{MachineName}\t{LaneNo}\t{ProgramName}");
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
}
