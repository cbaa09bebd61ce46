/*
 * Holds the reply to the automatic program change. The string constructor parses the first line of
 * a received reply into the result and identifying fields, and Encoding serializes them back in
 * the same positions, converting Result with BoolToResult before CommandWarp. Parsing and encoding
 * mirror each other, so a field moved in one must move in the other.
 */
using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 自动程序切换响应
    /// </summary>
    internal class AUTOPGCHANGE_ACK : HostInterfaceCommand
    {
        public AUTOPGCHANGE_ACK()
        { }
        public AUTOPGCHANGE_ACK(string str)
        {
            // Eleven tab-separated fields are needed, up to ErrorCode at index 10; a shorter line
            // throws before the later properties are set.
            var temp = str.Trim().Split('\r')[0].Split('\t');
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }
            SeqID = int.Parse(temp[1]);
            Result = temp[2].ResultToBool();
            LineName = temp[3];
            MachineName = temp[4];
            ModuleNo = int.Parse(temp[5]);
            LaneNo = temp[6];
            ProgramName = temp[7];
            // Both fields at positions 7 and 8 land in ProgramName, so the later one wins.
            ProgramName = temp[8];
            APIName = temp[9];
            ErrorCode = temp[10];

        }

        public bool Result { get; set; }
        public string LineName { get; set; }
        public string MachineName { get; set; }
        public int ModuleNo { get; set; }
        public string LaneNo { get; set; }
        public string ProgramName { get; set; }

        /// <summary>
        /// 主机端Fail原因
        /// </summary>
        public string APIName { get; set; }
        /// <summary>
        /// 主机端返回ERR9999 第三段数据
        /// </summary>
        public string ErrorCode { get; set; }
        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // ProgramName is written twice so that positions 7 and 8 stay filled and APIName and
            // ErrorCode land at indexes 9 and 10 when the text is parsed back.
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Result.BoolToResult()}\t{LineName}\t{MachineName}\t{ModuleNo}\t{LaneNo}\t{ProgramName}\t{ProgramName}\t{APIName}\t{ErrorCode}");
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
}
