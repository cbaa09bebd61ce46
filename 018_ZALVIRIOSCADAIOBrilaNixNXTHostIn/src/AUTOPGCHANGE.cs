/*
 * Represents the automatic program change message. The string constructor reads one tab-separated
 * line into the properties. Encoding writes them back in the same field order, wraps the text
 * through CommandWarp and also stores the bytes in the inherited SendByte. The parameterless
 * constructor builds an outgoing message whose properties are set afterwards.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 自动程序切换
    /// </summary>
    internal class AUTOPGCHANGE : HostInterfaceCommand
    {
        public AUTOPGCHANGE()
        {
        }
        public AUTOPGCHANGE(string str)
        {
            // Only the text before the first carriage return is read, and Trim also drops the
            // trailing tab that Encoding adds, so no empty last field appears.
            var temp = str.Trim().Split('\r')[0].Split('\t');
            // On a name mismatch the error is logged, the constructor returns, and every property
            // keeps its default.
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }

            // Ten fields are needed, up to ResponseTime at index 9; fewer throws an index error,
            // and a non-numeric SeqID, ModuleNo or ResponseTime makes int.Parse throw.
            SeqID = int.Parse(temp[1]);
            Time = temp[2].DateTimePares();
            LineName = temp[3];
            MachineName = temp[4];
            ModuleNo=int.Parse(temp[5]);
            LaneNo = temp[6];
            MachineComServerName= temp[7];
            ProgramName= temp[8];
            ResponseTime = int.Parse(temp[9]);
        }

        public  DateTime Time { get; set; }
        /// <summary>
        /// WC COMPONENT TYPE NAME (72) 76_PMSPB1 76_PMSPB2
        /// </summary>
        public string LineName { get; set; }
        public string MachineName { get; set; }
        public int ModuleNo { get; set; }
        public string LaneNo { get; set; }
        public string MachineComServerName { get; set; }
        public string ProgramName { get; set; }
        public int ResponseTime { get; set; }

        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The field order here places LineName before MachineName, as the parser reads them,
            // and a trailing tab follows ResponseTime.
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                $"{LineName}\t{MachineName}\t{ModuleNo}\t{LaneNo}\t" +
                $"{MachineComServerName}\t{ProgramName}\t{ResponseTime}\t");
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }

    }
}
