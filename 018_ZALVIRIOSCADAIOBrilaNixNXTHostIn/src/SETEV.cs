/*
 * Holds the event-setting message and its answer. SETEV only encodes: its header ends with the
 * event count and a carriage return, followed by one event line each, with lines separated by
 * carriage returns. SETEVACK parses and encodes the sequence id, machine name and an OK/NG result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZALVIRIO.SCADA.Common.Log;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 设定交换
    /// </summary>
    public class SETEV : HostInterfaceCommand
    {
        public string MachineName { get; set; }

        public List<NXTEvent> Events { get; set; } = new List<NXTEvent>();

        public SETEV()
        {
            // The base constructor has already set this same name.
            this.CommandName = "SETEV";
        }

        /// <summary>
        /// CommandName still comes from the base constructor.
        /// </summary>
        public SETEV(string machineName)
        {
            this.MachineName = machineName;
        }

        public override List<byte> Encoding()
        {
            StringBuilder sendContent = new StringBuilder();
            sendContent.Append($"{this.CommandName}\t");
            sendContent.Append($"{this.SeqID}\t");
            sendContent.Append($"{this.MachineName}\t");
            sendContent.Append($"{this.Events.Count}\r");
            // With event A needing an ack and event B not, the tail is "2", CR, "A ACK", CR, "B No
            // ACK"; with no events the text ends in "0" and CR.
            sendContent.Append(string.Join("\r", this.Events.Select(t => t.ToString()).ToArray()));
            var strContent = sendContent.ToString();
            this.SendByte = strContent.CommandWarp();
            return SendByte;
        }
    }

    /// <summary>
    /// 设定交换应答
    /// </summary>
    public class SETEVACK : HostInterfaceCommand
    {
        public SETEVACK()
        {

        }

        public SETEVACK(string str)
        {
            // Carriage returns inside the text are not cut off here; Trim only strips whitespace
            // at the ends, and four fields are needed.
            string[] values = str.Trim().Split('\t');
            if (values[0] != this.CommandName)
            {
                Logger.Error($"命令内容与命令名称匹配错误,命令名称是{CommandName}");
                return;
            }
            this.SeqID = Int32.Parse(values[1]);
            this.MachineName = values[2];
            // Only the exact text OK sets Result to true.
            this.Result = values[3].ResultToBool();
        }

        public string MachineName { get; set; }
        public bool Result { get; set; }
        public override List<byte> Encoding()
        {
            StringBuilder sendContent = new StringBuilder();
            // The name written here is the name the constructor accepts.
            sendContent.Append($"{CommandName}\t" +
                $"{SeqID}\t" +
                $"{MachineName}\t" +
                $"{Result.BoolToResult()}");
            var strContent = sendContent.ToString();
            this.SendByte = strContent.CommandWarp();
            return SendByte;
        }
    }
}
