using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 换料
    /// </summary>
    internal class CHANGECOMP : HostInterfaceCommand
    {

        public CHANGECOMP()
        {
        }
        /// <summary>
        /// This constructor ignores its input, so an instance built from text has only default
        /// values.
        /// </summary>
        public CHANGECOMP(string str)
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
        /// The list starts empty, so Encoding can always take its Count.
        /// </summary>
        public List<CHANGECOMPONENT> CHANGECOMPONENTs { get; set; }=new List<CHANGECOMPONENT>();

        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                $"{LineName}\t{MachineName}\t{ModuleNo}\t");
            //数量
            stringBuilder.Append($"{CHANGECOMPONENTs.Count}\r");
            // CHANGECOMPONENT overrides ToString, so each row is written as its field values.
            stringBuilder.Append(string.Join("\r", CHANGECOMPONENTs.Select(t => t.ToString())));
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
    /// <summary>
    /// 换料
    /// </summary>
    internal class CHANGECOMPONENT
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

        public int Quantity { get; set; }

        public override string ToString()
        {
            return $"{StageNo}\t{SlotNo}\t{PartNo}\t{FeederID}\t{ReelID}\t{Quantity}";
        }

    }
}
