/*
 * Describes a machine alarm-cleared message. The string constructor parses the first line of a
 * received message and reads the two error codes as hexadecimal through HexToInt. Encoding writes
 * the same fields back, formatting those codes as eight uppercase hex digits before CommandWarp
 * wraps the text.
 */
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IOCore.ExTool;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 设备报警解除信息
    /// </summary>
    internal class MCALARMOFF : HostInterfaceCommand
    {
        public MCALARMOFF()
        {
        }
        public MCALARMOFF(string str)
        {
            // Only the first line is read; a name mismatch logs and leaves all properties at their
            // defaults.
            var temp = str.Trim().Split('\r')[0].Split('\t');
            if (temp[0] != CommandName)
            {
                Logger.Error("命令内容与命令名称匹配错误,命令名称是" + CommandName);
                return;
            }

            SeqID = int.Parse(temp[1]);
            Time = temp[2].DateTimePares();
            LineName = temp[3];
            MachineName = temp[4];
            ModuleNo = int.Parse(temp[5]);
            // The result of HexToInt is cast to uint; the codes sit at indexes 6 and 7, so eight
            // fields are needed.
            ErrorCode = (uint)temp[6].HexToInt();
            SubErrorCode = (uint)temp[7].HexToInt();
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
        /// 错误代码  主机从数据库提取
        /// </summary>
        public uint ErrorCode { get; set; }
        /// <summary>
        /// 子错误代码  主机从数据库提取
        /// </summary>
        public uint SubErrorCode { get; set; }

        public override List<byte> Encoding()
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                $"{LineName}\t{MachineName}\t{ModuleNo}\t{ErrorCode:X8}\t{SubErrorCode:X8}");
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }
}
