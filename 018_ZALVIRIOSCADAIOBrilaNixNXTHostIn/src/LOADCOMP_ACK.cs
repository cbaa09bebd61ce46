/*
 * Builds the reply to a component load, with one result row per stage and slot. The string
 * constructor sets nothing, so outgoing replies are assembled through the properties. Encoding
 * writes sequence, machine, module and row count on the first line, puts each row on its own line
 * separated by carriage returns, and wraps the text through CommandWarp.
 */
using ZALVIRIO.SCADA.Common.Log;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 上料响应
    /// </summary>
    internal class LOADCOMP_ACK : HostInterfaceCommand
    {
        public LOADCOMP_ACK()
        { }
        public LOADCOMP_ACK(string str)
        {
        }

        /// <summary>
        /// 备料站名
        /// </summary>
        public string MachineName { get; set; }


        /// <summary>
        /// 模组号? IPC id MCM1M IPC投影：M2?
        /// </summary>
        public int ModuleNo { get; set; }

        /// <summary>
        /// Empty by default, which gives a count of 0 and no row lines when nothing is added.
        /// </summary>
        public List<LOADCOMPONENT_ACK> LOADCOMPONENT_ACKs { get; set; } = new List<LOADCOMPONENT_ACK>();
        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The header carries no time and no line name, and the count is the last field before
            // the first carriage return.
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{MachineName}\t{ModuleNo}\t");
            stringBuilder.Append($"{LOADCOMPONENT_ACKs.Count}\r");
            //SlotNo1\tE\t4100000014291\t15\t300
            stringBuilder.Append(string.Join("\r", LOADCOMPONENT_ACKs.Select(t => t.ToString())));
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
    /// <summary>
    /// 上料响应
    /// </summary>
    internal class LOADCOMPONENT_ACK
    {
        /// <summary>
        /// 站位号
        /// </summary>
        public string StageNo { get; set; }
        /// <summary>
        /// 料槽号
        /// </summary>
        public string SlotNo { get; set; }

        /// <summary>
        /// 换料结果
        /// </summary>
        public bool Result { get; set; }
        /// <summary>
        /// 料件号
        /// </summary>
        public string PartNo { get; set; }
        /// <summary>
        /// 料站ID
        /// </summary>
        public string FeederID { get; set; }

        /// <summary>
        /// 料卷ID
        /// </summary>
        public string ReelID { get; set; }
        /// <summary>
        /// 换料剩余时间
        /// </summary>
        public int RemainingTime { get; set; }

        /// <summary>
        /// 料站料卷要求张数
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// Each row has eight tab-separated fields; for example stage 01, slot B, a true result, a
        /// part, feeder and reel, remaining time 15 and quantity 300 come out in that order, with
        /// the result in BoolToResult form.
        /// </summary>
        public override string ToString()
        {
            return $"{StageNo}\t{SlotNo}\t{Result.BoolToResult()}\t{PartNo}\t{FeederID}\t{ReelID}\t{RemainingTime}\t{Quantity}";
        }
    }
}
