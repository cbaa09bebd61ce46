/*
 * Parses and encodes the answer to a recovery message: the name, sequence id, OK/NG result,
 * machine, module, stage, slot, part, reel and feeder, separated by tabs.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    internal class RECOVERYUP_ACK : HostInterfaceCommand
    {
        public RECOVERYUP_ACK() { }
        public RECOVERYUP_ACK(string str)
        {
            // Ten fields are needed, and only the text before the first carriage return counts; a
            // missing field throws IndexOutOfRangeException.
            string[] values = str.Trim().Split('\r')[0].Split('\t');
            if (values[0] != this.CommandName)
            {
                ZALVIRIO.SCADA.Common.Log.Logger.Error($"命令内容与命令名称匹配错误,命令名称是{CommandName}");
                // A mismatched name is only logged, and the object keeps its default values.
                return;
            }
            this.SeqID = Int32.Parse(values[1]);
            // Any value other than exactly OK, including "ok", becomes false.
            this.Result = values[2].ResultToBool();
            this.MachineName = values[3];
            this.ModuleNo = Int32.Parse(values[4]);
            this.StageNo = values[5];
            this.SlotNo = values[6];
            this.PartNo = values[7];
            this.ReelID = values[8];
            this.FeederID = values[9];

        }
        public bool Result { get; set; }
        public string MachineName { get; set; }
        public int ModuleNo { get; set; }
        public string StageNo { get; set; }
        public string SlotNo { get; set; }
        public string PartNo { get; set; }
        public string ReelID { get; set; }
        public string FeederID { get; set; }
        /// <summary>
        /// Result is written as OK or NG. The fields are written in the order the constructor reads
        /// them.
        /// </summary>
        public override List<byte> Encoding()
        {
            StringBuilder sendContent = new StringBuilder();
            sendContent.Append($"{CommandName}\t" +
                $"{SeqID}\t" +
                $"{Result.BoolToResult()}\t" +
                $"{MachineName}\t" +
                $"{ModuleNo}\t" +
                $"{StageNo}\t" +
                $"{SlotNo}\t" +
                $"{PartNo}\t" +
                $"{ReelID}\t" +
                $"{FeederID}");
            var strContent = sendContent.ToString();
            // CommandWarp puts STX in front of the ASCII bytes and ETX behind them.
            SendByte = strContent.CommandWarp();
            return SendByte;
        }
    }
}
