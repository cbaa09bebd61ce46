/*
 * Decodes a Haas ASCII reply into MessageStr, the cleaned text, and Value, the text after its last
 * comma or the whole text when there is none.
 */
using SCADA.Drive;
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Text.RegularExpressions;

namespace SCADA.CNC.Haas
{
    public class HaasMessage : BaseMessage
    {
        internal string Value { get; set; }
        internal string cmd;
        public HaasMessage(BaseDevice device, RegArea regArea) : base(device, regArea)
        {
        }

        public override void Decoding(List<byte> responseMsg)
        {
            // ASCII gives one character per byte, so Substring drops exactly the final received
            // byte before trimming.
            string s = Encoding.ASCII.GetString(responseMsg.ToArray()).Substring(0, responseMsg.Count - 1).Trim();
            if (s.EndsWith("\x17"))
            {
                s = s.Substring(0, s.Length - 1);
            }
            // A trailing 0x17 is stripped first, then every CR, LF, 0x02 run is removed.
            s = s.Replace("\r\n\x02", "");
            MessageStr = s;
            
            var ss = Regex.Split(s, ",");
            if (ss.Length > 1)
            {
                // Example: ">MACRO, 12.5" gives Value "12.5".
                Value = Regex.Split(s, ",")[ss.Length - 1].Trim();
            }
            else
            {
                Value = ss[0];
            }
        }
    }
}
