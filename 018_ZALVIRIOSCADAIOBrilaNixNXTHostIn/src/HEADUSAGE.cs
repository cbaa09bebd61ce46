using ZALVIRIO.SCADA.Common.Log;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXTHostInterface
{
    /// <summary>
    /// 吸嘴使用信息
    /// </summary>
    internal class HEADUSAGE : HostInterfaceCommand
    {
        public HEADUSAGE()
        {
        }
        public HEADUSAGE(string str)
        {
            // The header is read as Encoding writes it: line name at position 3, then machine name
            // and module number.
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
        /// Rows are of type HeadUsageInfo, so each row is written
        /// through HeadUsageInfo's ToString.
        /// </summary>
        public List<HeadUsageInfo> HEADUSAGEs { get; set; } = new List<HeadUsageInfo>();

        public override List<byte> Encoding()
        {//SeqID	MID	YYYYMMDDHHMMSS WC	MName	MNo	Macinecount
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append($"{CommandName}\t{SeqID}\t{Time:yyyyMMddHHmmss}\t" +
                            $"{LineName}\t{MachineName}\t{ModuleNo}\t");
            //数量
            stringBuilder.Append($"{HEADUSAGEs.Count}\r");
            // Joined with CR and no trailing CR after the last row.
            stringBuilder.Append(string.Join("\r", HEADUSAGEs.Select(t => t.ToString())));
            var temp = stringBuilder.ToString();
            SendByte = temp.CommandWarp();
            return SendByte;
        }
    }

    /// <summary>
    /// 吸嘴使用信息
    /// </summary>
    internal class HeadUsageInfo
    {
        /// <summary>
        /// TUR编号
        /// </summary>
        public string HeadNo { get; set; }
        /// <summary>
        /// (1……)  注意：FA claim中2010101WJX的吸嘴型号是随机生成的
        /// </summary>
        public string HeadID { get; set; }
        /// <summary>
        /// 吸嘴类型名（吸嘴真空值返回NCT-40，贴装头真空值返回：40）
        /// </summary>
        public string HeadName { get; set; }
        /// <summary>
        /// 生产数量（吸料+贴装次数）============捡料+贴片(90 =75 +15 )
        /// </summary>
        public int PickupCount { get; set; }
        /// <summary>
        /// 剔赛数量 ErrCounts
        /// </summary>
        public int ErrorHead { get; set; }
        /// <summary>
        /// This counter is written between ErrorHead and RejectHead.
        /// </summary>
        public int ErrorReject { get; set; }
        /// <summary>
        /// 出赛数量（贴装剔除的次数，不是捡料剔除的次数）============贴片剔除（7）
        /// </summary>
        public int RejectHead { get; set; }
        /// <summary>
        /// 抛料数量 DsldCounts 
        /// </summary>
        public int DislodgedHead { get; set; }
        /// <summary>
        /// 复测数量 ReScnCnt
        /// </summary>
        public int Rescancount { get; set; }
        /// <summary>
        /// 未吸着数量（贴装吸料失败的次数，不是捡料失败的次数） ==========捡料失败+贴片失败(5) 
        /// </summary>
        public int NoPickUp { get; set; }


        public override string ToString()
        {
            // Ten tab-separated fields per row, in a fixed order that is read by position.
            return $"{HeadNo}\t{HeadID}\t{HeadName}\t{PickupCount}\t{ErrorHead}\t{ErrorReject}\t{RejectHead}\t" +
                $"{DislodgedHead}\t{Rescancount}\t{NoPickUp}";
        }
    }
}
