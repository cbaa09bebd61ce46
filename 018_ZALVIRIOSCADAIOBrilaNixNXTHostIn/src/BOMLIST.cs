/*
 * Carries the BOM list message: a header of sequence, time, line, machine, lane and program,
 * followed by one row per used BOM. Encoding writes the header, the row count and then the rows,
 * separated by carriage returns, and wraps the text through CommandWarp. The string constructor
 * reads only the header line, so UsedBOMs stays empty on a parsed instance.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// BOM列表
    /// </summary>
    internal class BOMLIST : HostInterfaceCommand
    {
        public BOMLIST()
        {
        }

        /// <summary>
        /// Starts as an empty list, so Encoding can read Count without a null check; an empty list
        /// writes a count of 0, a lone carriage return and no rows.
        /// </summary>
        public List<UsedBOM> UsedBOMs { get; set; } = new List<UsedBOM>();
        public BOMLIST(string str)
        {
            var temp = str.Trim().Split('\r')[0].Split('\t');
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }

            SeqID = int.Parse(temp[1]);
            Time = temp[2].DateTimePares();
            LineName = temp[3];
            MachineName = temp[4];
            LaneNo = temp[5];
            ProgramName = temp[6];
        }

        public DateTime Time { get; set; }
        /// <summary>
        /// WC COMPONENT TYPE NAME (72) 76_PMSPB1 76_PMSPB2
        /// </summary>
        public string LineName { get; set; }
        public string MachineName { get; set; }
        public string LaneNo { get; set; }
        public string ProgramName { get; set; }


        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                $"{LineName}\t{MachineName}\t{LaneNo}\t{ProgramName}\t");
            // With two rows the body is the count 2, a carriage return, then the two rows joined
            // by one carriage return, with none after the last row.
            stringBuilder.Append($"{UsedBOMs.Count}\r");
            //Block号 ZM4123456504	Block号	65ABU055	P/NO	CR-2	Reference
            stringBuilder.Append(string.Join("\r", UsedBOMs.Select(t => t.ToString())));

            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }

    }
    /// <summary>
    /// 使用的BOM
    /// </summary>
    internal class UsedBOM
    {
        public string BlockNo { get; set; }
        public string PartNo { get; set; }
        public string Reference { get; set; }

        /// <summary>
        /// Each row has three tab-separated fields in block, part and reference order.
        /// </summary>
        public override string ToString()
        {
            return BlockNo + "\t" + PartNo + "\t" + Reference;
        }
    }
}
