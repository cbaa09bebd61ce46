/*
 * Parses and encodes a recovery message whose tab-separated fields are, in order, the name,
 * sequence id, time, line, machine, module, stage, slot, part, reel, feeder and recover status.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    internal class RECOVERYUP : HostInterfaceCommand
    {
        public RECOVERYUP() { }

        public RECOVERYUP(string str)
        {
            // Only the text before the first carriage return is read, and values[0] must equal the
            // class name. Fewer than twelve fields throw IndexOutOfRangeException, and a
            // non-numeric sequence id or module throws FormatException from Int32.Parse.
            string[] values = str.Trim().Split('\r')[0].Split('\t');
            if (values[0] != this.CommandName)
            {
                ZALVIRIO.SCADA.Common.Log.Logger.Error($"命令内容与命令名称匹配错误,命令名称是{CommandName}");
                // On a name mismatch only the error is logged, and every property keeps its
                // default.
                return;
            }
            this.SeqID = Int32.Parse(values[1]);
            // Accepts the formats DateTimePares allows and throws on any other.
            this.Time = values[2].DateTimePares();
            this.LineName = values[3];
            this.MachineName = values[4];
            this.ModuleNo = Int32.Parse(values[5]);
            this.StageNo = values[6];
            this.SlotNo = values[7];
            this.PartNo = values[8];
            this.ReelID = values[9];
            this.FeederID = values[10];
            this.RecoverStatus = values[11];

        }

        public DateTime Time { get; set; }
        public string LineName { get; set; }
        public string MachineName { get; set; }
        public int ModuleNo { get; set; }
        public string StageNo { get; set; }
        public string SlotNo { get; set; }
        public string PartNo { get; set; }
        public string ReelID { get; set; }
        public string FeederID { get; set; }
        public string RecoverStatus { get; set; }
        public override List<byte> Encoding()
        {
            StringBuilder sendContent = new StringBuilder();
            // Writes fields in the order the constructor reads them, with the time as
            // yyyyMMddHHmmss, then wraps the text in STX and ETX.
            sendContent.Append($"{CommandName}\t" +
                $"{SeqID}\t" +
                $"{Time:yyyyMMddHHmmss}\t" +
                $"{LineName}\t" +
                $"{MachineName}\t" +
                $"{ModuleNo}\t" +
                $"{StageNo}\t" +
                $"{SlotNo}\t" +
                $"{PartNo}\t" +
                $"{ReelID}\t" +
                $"{FeederID}\t" +
                $"{RecoverStatus}");
            var strContent = sendContent.ToString();
            SendByte = strContent.CommandWarp();
            return SendByte;
        }
    }
}
