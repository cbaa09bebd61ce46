using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 上料
    /// </summary>
    internal class LOADCOMP : HostInterfaceCommand
    {

        public LOADCOMP()
        {
        }
        /// <summary>
        /// The input text is ignored, so instances built from text keep their defaults.
        /// </summary>
        public LOADCOMP(string str)
        {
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
        /// Rows are of type LOADCOMPONENT, so each row is written through LOADCOMPONENT's
        /// ToString.
        /// </summary>
        public List<LOADCOMPONENT> LOADCOMPs { get; set; }=new List<LOADCOMPONENT>();

        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                $"{LineName}\t{MachineName}\t{ModuleNo}\t");
            //数量
            stringBuilder.Append($"{LOADCOMPs.Count}\r");
            //SlotNo1\tE\t4100000014291\t15\t300
            stringBuilder.Append(string.Join("\r", LOADCOMPs.Select(t => t.ToString())));
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
    /// <summary>
    /// 上料
    /// </summary>
    internal class LOADCOMPONENT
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
        /// 料卷剩余张数
        /// </summary>
        public int Quantity { get; set; }

        public override string ToString()
        {
            // FeederID is not written, so a row has five fields: stage, slot, part, reel and
            // quantity.
            return $"{StageNo}\t{SlotNo}\t{PartNo}\t{ReelID}\t{Quantity}";
        }
    }
}
