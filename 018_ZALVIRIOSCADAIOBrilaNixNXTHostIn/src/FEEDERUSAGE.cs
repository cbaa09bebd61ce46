using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 料站使用信息
    /// </summary>
    internal class FEEDERUSAGE : HostInterfaceCommand
    {
        public FEEDERUSAGE()
        {
        }
        public FEEDERUSAGE(string str)
        {
            // Only the header line is parsed; the usage rows after the first CR are not read into
            // FeederUsageInfos.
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
            // int.Parse throws when the module field is non-numeric or missing.
            ModuleNo = int.Parse(temp[5]);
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
        /// The list starts empty, so a message with no rows still encodes a count of 0.
        /// </summary>
        public List<FeederUsageInfo> FeederUsageInfos { get; set; } = new List<FeederUsageInfo>();

        public override List<byte> Encoding()
        {//SeqID	MID	YYYYMMDDHHMMSS WC	MName	MNo	Macinecount
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                            $"{LineName}\t{MachineName}\t{ModuleNo}\t");
            //数量
            stringBuilder.Append($"{FeederUsageInfos.Count}\r");
            //StageNo SlotNo FeederID FeederStatus 01 B 4100000015283 FeederName 15 20 13 0 7 78 126 
            stringBuilder.Append(string.Join("\r", FeederUsageInfos.Select(t => t.ToString())));
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }

    /// <summary>
    /// 料站或吸嘴使用信息
    /// </summary>
    internal class FeederUsageInfo
    {
        /// <summary>
        /// 站位号
        /// </summary>
        public string StageNo { get; set; }
        /// <summary>
        /// 料槽号 Slot 或吸嘴Head号
        /// </summary>
        public string SlotNo { get; set; }

        /// <summary>
        /// FeederID 料站ID
        /// </summary>
        public string FeederID { get; set; }
        /// <summary>
        /// 料站名 FeederName
        /// </summary>
        public string FeederName { get; set; }
        /// <summary>
        /// 生产数量 PickCounts
        /// </summary>
        public int PickCount { get; set; }
        /// <summary>
        /// 剔赛数量 ErrCounts
        /// </summary>
        public int ErrorFeeder { get; set; }
        /// <summary>
        /// This counter is written between ErrorFeeder and RejectFeeder; keep this order in
        /// ToString.
        /// </summary>
        public int ErrorReject { get; set; }
        /// <summary>
        /// 出赛数量（贴装剔除的次数，不是捡料剔除的次数 RejectCount 
        /// </summary>
        public int RejectFeeder { get; set; }
        /// <summary>
        /// 抛料数量 DsldCounts 
        /// </summary>
        public int DislodgedFeeder { get; set; }
        /// <summary>
        /// 复测数量 ReScnCnt
        /// </summary>
        public int Rescancount { get; set; }
        /// <summary>
        /// 未吸着数量（贴装吸料失败的次数，不是捡料失败的次数） NoPickup
        /// </summary>
        public int NoPickup { get; set; }


        public override string ToString()
        {
            // Eleven tab-separated fields per row; the order must stay fixed because the receiver
            // reads them by position.
            return $"{StageNo}\t{SlotNo}\t{FeederID}\t{FeederName}\t{PickCount}\t{ErrorFeeder}\t" +
                $"{ErrorReject}\t{RejectFeeder}\t{DislodgedFeeder}\t{Rescancount}\t{NoPickup}";
        }
    }
}
