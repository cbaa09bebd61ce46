/*
 * Reports a machine's change from a previous status name to a current one. The string constructor
 * reads sequence, time, line, machine, module and the two statuses from the first line of a
 * received message. Encoding writes them back in that order and wraps the text through
 * CommandWarp.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 待机模式信息
    /// </summary>
    internal class MCSTATECHANGE : HostInterfaceCommand
    {
        public MCSTATECHANGE()
        {
        }
        public MCSTATECHANGE(string str)
        {
            var temp = str.Trim().Split('\r')[0].Split('\t');
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }

            // SeqID uses TryParse, so a non-numeric sequence leaves SeqID unchanged instead of
            // throwing, while a non-numeric ModuleNo still makes int.Parse throw.
            if (int.TryParse(temp[1], out var seqId))
                SeqID = seqId;
            Time = temp[2].DateTimePares();
            LineName = temp[3];
            MachineName = temp[4];
            ModuleNo = int.Parse(temp[5]);
            // The status names are stored as read from indexes 6 and 7, so eight fields are
            // needed, and PreviousStatus must come before CurrentStatus.
            PreviousStatus = temp[6];
            CurrentStatus = temp[7];
        }

        /// <summary>
        /// 日期和时间
        /// </summary>
        public DateTime Time { get; set; }
        /// <summary>
        /// WC COMPONENT TYPE NAME (72) 76_PMSPB1 76_PMSPB2
        /// </summary>
        public string LineName { get; set; }
        /// <summary>
        /// module name
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// 模组号? IPC id MCM1M IPC投影：M2?
        /// </summary>
        public int ModuleNo { get; set; }
        /// <summary>
        ///  之前的状态名（长度:4）
        /// </summary>
        public string PreviousStatus { get; set; }
        /// <summary>
        ///  当前状态名（长度:4）
        /// </summary>
        public string CurrentStatus { get; set; }

        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The two status names come last, with no trailing tab, in the same order the
            // constructor reads them.
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                $"{LineName}\t{MachineName}\t{ModuleNo}\t{PreviousStatus}\t{CurrentStatus}");
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
}
