/*
 * Builds the reply to a component change, with one result row per stage and slot. The string
 * constructor reads nothing, so every instance is filled by setting properties. Encoding writes
 * sequence, machine, module and the row count on the first line, puts each row on its own line
 * separated by carriage returns, and wraps the text through CommandWarp.
 */
using ZALVIRIO.SCADA.Common.Log;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 换料响应
    /// </summary>
    internal class CHANGECOMP_ACK : HostInterfaceCommand
    {
        public CHANGECOMP_ACK()
        { }
        public CHANGECOMP_ACK(string str)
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
        /// Starts empty, so Encoding works without rows; an empty list yields a count of 0 and
        /// nothing after the carriage return.
        /// </summary>
        public List<CHANGECOMPONENT_ACK> CHANGECOMPONENT_ACKs { get; set; } = new List<CHANGECOMPONENT_ACK>();
        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // Unlike the change request, this header carries no time and no line name.
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{MachineName}\t{ModuleNo}\t");
            stringBuilder.Append($"{CHANGECOMPONENT_ACKs.Count}\r");
            //SlotNo1\tE\t4100000014291\t15\t300
            stringBuilder.Append(string.Join("\r", CHANGECOMPONENT_ACKs.Select(t => t.ToString())));
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
    /// <summary>
    /// 换料响应
    /// </summary>
    internal class CHANGECOMPONENT_ACK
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
        public string RemainingTime { get; set; }

        /// <summary>
        /// Result passes through BoolToResult; RemainingTime is a string written as set, so a null
        /// value becomes an empty field.
        /// </summary>
        public override string ToString()
        {
            return $"{StageNo}\t{SlotNo}\t{Result.BoolToResult()}\t{FeederID}\t{ReelID}\t{RemainingTime}";
        }

    }
}
