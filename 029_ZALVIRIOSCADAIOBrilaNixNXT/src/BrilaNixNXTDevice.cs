/*
 * Turns buffered log lines into board records with pick-up details, and reports each finished
 * board to the tag whose RegNo is "生产过程数据". LogProcessed scans LogBuffer in order. A PRODSTART
 * line opens a board, PDCOUNT2 lines add pick-up entries to it, and a PRODEND line closes it. A
 * board's quantity is its board number minus the previous board number, which is kept in
 * lastReadCount; ClearLog resets that value to zero.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.SMT;
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IO.BrilaNixNXT
{
    /// <summary>
    /// NXT设备
    /// </summary>
    public class BrilaNixNXTDevice : SMTDevice
    {
        public override string ClassType
        {
            get
            {
                var type = typeof(BrilaNixNXTDevice);
                return type.FullName + "," + type.Assembly.ManifestModule.Name;
            }
            set
            {
            }
        }
        public ConcurrentList<SMTBoardData> SMTDataBuffer { get; set; } = new ConcurrentList<SMTBoardData>();

        /// <summary>
        /// 读取总数量
        /// </summary>
        int lastReadCount = 0;

        /// <summary>
        /// Left out of JSON serialization; it is set and read through ProtocolConfig.
        /// </summary>
        [JsonIgnore]
        internal BrilaNixNXTConfig NXTFileAnnlysisConfig { get; private set; }

        public override ZALVIRIO.SCADA.IOCore.Device.ProtocolConfig ProtocolConfig
        {
            get => NXTFileAnnlysisConfig;
            // The `as` cast means a config of any other type leaves this null.
            set => NXTFileAnnlysisConfig = value as BrilaNixNXTConfig;
        }

        /// <summary>
        /// Accepts only the exact 16-digit yyyyMMddHHmmssff form. Empty or non-matching text gives
        /// null.
        /// </summary>
        DateTime? ParseDateTime(string str)
        {
            if (string.IsNullOrEmpty(str))
                return null;
            if (DateTime.TryParseExact(str,"yyyyMMddHHmmssff",CultureInfo.CurrentCulture,DateTimeStyles.None,out var dt))
            {
                return dt;
            }
            return null;
        }
        protected override bool LogProcessed(string fileName = null)
        {
            //  先尝试切割文件,读取全部数据
            base.LogProcessed();
            // A startIndex of -1 means no PRODSTART line has been seen, so PDCOUNT2 lines are
            // skipped. After a PRODEND it becomes 0, which passes the PDCOUNT2 check but not the
            // publish check.
            int startIndex = -1, endIndex = 0;
            var tag = Addresses.Values.Where(t => t.RegNo == "生产过程数据").FirstOrDefault();
            SMTBoardData currentBoardData = null;
            for (int i = 0; i < LogBuffer.Count; i++)
            {
                var line = LogBuffer[i];
                if (line.StartsWith("PRODSTART"))
                {
                    currentBoardData = new SMTBoardData();
                    var ls = Regex.Split(line, "\t");

                    currentBoardData.DeviceId = MesDeviceId;
                    // The board number is the third colon-separated field of the first tab column;
                    // for "PRODSTART:x:120" it is "120".
                    currentBoardData.BoardId = ls[0].Split(':')[2];
                    // Gives the boards made since the last read. For example, board 120 after
                    // lastReadCount 100 gives Qty 20, while board 95 gives -5, which is dropped at
                    // PRODEND.
                    currentBoardData.Qty = int.Parse(currentBoardData.BoardId)- lastReadCount;
                    
                    currentBoardData.ProgramName = ls[3];
                    currentBoardData.TimeStamp = DateTime.Now;

                    startIndex = i;
                }
                if (line.StartsWith("PRODEND"))
                {
                    endIndex = i;
                    // A board is published only when its PRODSTART line came after index 0 in this
                    // pass.
                    if (startIndex > 0)
                    {
                        if (currentBoardData.Qty > 0)
                        {
                            UpdateIOTagValue(new IOCore.Tag.IOTagValueInfo(tag.TagId, currentBoardData));
                        }
                        else
                        {
                            Logger.Warn("板号错乱,数据被丢弃，被丢弃的板号是 " + currentBoardData.BoardId);
                        }
                    }
                    // Taken once PRODEND is seen, so a dropped board still becomes the base for
                    // the next difference.
                    if (currentBoardData != null)
                        lastReadCount = int.Parse(currentBoardData.BoardId);
                    currentBoardData = null;
                    startIndex = 0;
                }
                // Pick-up rows are attached to the currently open board.
                if(line.StartsWith("PDCOUNT2")&& startIndex >-1)
                {
                    var ls = Regex.Split(line, "\t");
                    if (ls.Length >= 17) //17列后都是  担心数量不够
                    {
                        try
                        {
                            // A parse failure in any field, including a null timestamp from
                            // ParseDateTime, throws here. The error is logged and only this row is
                            // lost.
                            SMTPickUpInfo info = new SMTPickUpInfo
                            {
                                DrawDate = ParseDateTime(Regex.Match(ls[0], @"\d{16}").Value).Value,
                                BoardId = currentBoardData.BoardId,             //电路板号
                                LenaName = ls[1].Substring(ls[1].Length-1), //排位表名称 需要特殊处理一下,从右往左找到\t 然后截取字符串
                                PickUpQty = int.Parse(ls[8]),                   //换算抛料实施数 ls[7]是采集 ls[8]是实施数 ,如果ls[9] 大于0 则是 抛料了
                                LostQty = int.Parse(ls[9]),                     // 抛料数量
                                Placholder = ls[4] + "-" + ls[6],               //部品放置位置  图板ID[2] 图板孔口[4]  站口孔口[6]  微码类型和微码大小都先不要了 
                                PN = ls[16],                                    //品名管理信息
                                FeederId = Regex.Replace(ls[18], @"\[\S{0,}\]", "") //飞达ID[4] 飞达序号[3]  [索引 ID序号 状态 类型 脱料 自动校正 坐标 附加数据]
                            };
                            currentBoardData.PickUpDtlInfos.Add(info);
                        }
                        catch (Exception ex)
                        {
                            Logger.Error(ex.ToString());
                        }
                    }
                }
            }
            // Removes every buffered line before the last PRODEND. That PRODEND line and anything
            // after it stay in the buffer for the next pass.
            if (endIndex > 0)
                LogBuffer.RemoveRange(0, endIndex);
            return true;
        }
        protected override void ClearLog()
        {
            // Starts the quantity difference again from zero, so the next board's Qty equals its
            // own board number.
            lastReadCount = 0;
        }

        public override void Start()
        {
            base.Start();
        }
    }
}
