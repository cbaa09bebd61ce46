/*
 * Turns a raw ASCII reply into three parts: its full text, a value taken from its last
 * comma-separated field and a header taken from its first.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.CNC.Haas
{
    public class HaasMessage
    {

        internal String cmd;
        public String MessageStr { get; internal set; }
        internal String Value { get; set; }
        public String CommandHeader { get; internal set; }

        /// <summary>
        /// 解码
        /// </summary>
        /// <param name="responseMsg"></param>
        public void Decoding(List<byte> responseMsg)
        {
            // Drops the final byte of the reply and then trims whitespace. ASCII yields one char
            // per byte, so Count - 1 cuts exactly that byte; an empty list makes Substring throw.
            var msgStr = Encoding.ASCII.GetString(responseMsg.ToArray()).Substring(0, responseMsg.Count - 1).Trim();
            if (msgStr.EndsWith('\x17'))
            {
                msgStr = msgStr.Substring(0, msgStr.Length - 1);
            }
            msgStr = msgStr.Replace("\r\n\x02", "");
            MessageStr = msgStr;
            // Example: ">X,Y, 12 " followed by one final byte gives MessageStr ">X,Y, 12", Value
            // "12" and CommandHeader ">X". A reply without a comma uses the whole text for both
            // Value and CommandHeader.
            var valArr = Regex.Split(msgStr, ",");
            if (valArr.Length > 1)
            {
                Value = Regex.Split(msgStr, ",")[valArr.Length - 1].Trim();
            }
            else
            {
                Value = valArr[0];
            }
            CommandHeader = valArr[0];
        }

    }
}
