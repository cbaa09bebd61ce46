/*
 * Encodes the answer to an unload message: name, sequence id, machine and module, then the
 * component count ending in a carriage return, then one tab-separated line per component, wrapped
 * in STX and ETX.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    internal class UNLOADCOMP_ACK : HostInterfaceCommand
    {
        public UNLOADCOMP_ACK() { }

        public UNLOADCOMP_ACK(string str) { }

        public string MachineName { get; set; }
        public int ModuleNo { get; set; }

        public List<UNLOADCOMPONENT_ACK> UNLOADCOMPONENT_ACKs { get; set; } = new List<UNLOADCOMPONENT_ACK>();

        public override List<byte> Encoding()
        {
            StringBuilder sendContent = new StringBuilder();
            sendContent.Append($"{CommandName}\t" +
                $"{SeqID}\t" +
                $"{MachineName}\t" +
                $"{ModuleNo}\t");
            // The count follows the tab that ends the ModuleNo field; the component lines are
            // separated by carriage returns, and none follows the last.
            sendContent.Append($"{UNLOADCOMPONENT_ACKs.Count}\r");
            sendContent.Append(string.Join("\r", this.UNLOADCOMPONENT_ACKs.Select(t => t.ToString()).ToArray()));
            var strContent = sendContent.ToString();
            this.SendByte = strContent.CommandWarp();

            return SendByte;
        }
    }
}
