/*
 * Turns each machine log file into one board record that holds cumulative totals and per-file
 * deltas, then caches the record and publishes it on a tag. LogProcessed reads the Index, Time and
 * Count sections from a .U01 INI file or a .INF XML file; for .INF files it also takes the line
 * name and time from the file name and reads per-feeder pickup rows. The file counters are
 * cumulative, so QtyBuffer and lastSmtBoarData keep the previous values and each file is reported
 * as the difference. Start must run first, because it creates the cache.
 */
namespace ZALVIRIO.SCADA.IO.NPM
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text.RegularExpressions;
    using System.Xml.Linq;
    using System.Xml.Serialization;
    using Newtonsoft.Json;
    using ZALVIRIO.SCADA.Common.Collection;
    using ZALVIRIO.SCADA.Common.Log;
    using ZALVIRIO.SCADA.IO.SMT;
    using ZALVIRIO.SCADA.IOCore.Device;
    using ZALVIRIO.SCADA.IOCore.Tag;
    using ZALVIRIO.SCADA.IOCore.Tools;

    #endregion Using Directives

    public class NPMDevice : SMTDevice
    {
        [JsonIgnore]
        internal NPMConfig NPMFileAnnlysisConfig;

        /// <summary>
        /// Created in Start and null before that, so LogProcessed and ClearLog depend on Start
        /// having run.
        /// </summary>
        private CacheItem<SMTBoardData> SMTDataCache;

        /// <summary>
        /// Holds the last seen cumulative count for each key. A line-name key holds the Module
        /// count, and a placement key ending in _Pick or _Lost holds a feeder total; all of them
        /// share this one dictionary.
        /// </summary>
        private Dictionary<string, int> QtyBuffer = new Dictionary<string, int>();

        /// <summary>
        /// The previous board record. Its totals are subtracted from the next file's totals, and
        /// its TimeStamp is the bound for rejecting older files; MinValue means nothing has been
        /// processed yet.
        /// </summary>
        private SMTBoardData lastSmtBoarData = new SMTBoardData { TimeStamp = DateTime.MinValue };

        public override string ClassType { get => typeof(NPMDevice).FullName + "," + typeof(NPMDevice).Assembly.ManifestModule.Name; set { } }

        /// <summary>
        /// The setter keeps the value only when it is an NPMConfig; any other ProtocolConfig is
        /// stored as null.
        /// </summary>
        public override ProtocolConfig ProtocolConfig { get => NPMFileAnnlysisConfig; set => NPMFileAnnlysisConfig = value as NPMConfig; }

        /// <summary>
        /// Accepts only the exact 14-digit yyyyMMddHHmmss layout, taken from the fifth part of a
        /// .INF file name; empty input or any other layout returns null instead of throwing.
        /// </summary>
        private DateTime? ParseDateTime(string str)
        {
            if (string.IsNullOrEmpty(str)) { return null; }
            if (DateTime.TryParseExact(str, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime result))
            {
                return result;
            }
            else
            {
                return null;
            }
        }

        protected override bool LogProcessed(string filePath = null)
        {
            var FileExtension = System.IO.Path.GetExtension(filePath);
            var FileNameWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(filePath);
            // Picks the address whose RegNo equals the fixed register name; the finished record is
            // published to its TagId at the end.
            var dataAddress = Addresses.Values.Where(t => t.RegNo == "生产过程数据").FirstOrDefault();
            var tmpSmtBoardData = new SMTBoardData();
            var indexInfo = new IndexInfo();
            var timesInf = new NPMTime();
            var countInfo = new NPMCount();
            if (FileExtension.ToUpper() == ".U01")
            {
                var ini = new IniHepler(filePath);
                tmpSmtBoardData.DeviceId = MesDeviceId;
                tmpSmtBoardData.TimeStamp = File.GetLastWriteTime(filePath);
                // Reflection fills each property from the INI key with the same name, falling back
                // to "0". .U01 files set neither Qty nor pickup rows, and they use the file's last
                // write time as the timestamp.
                foreach (var item in indexInfo.GetType().GetProperties())
                {
                    item.SetValue(indexInfo, ini.readStringData("Index", item.Name, "0"));
                }
                foreach (var item in timesInf.GetType().GetProperties())
                {
                    // double.Parse and int.Parse use the current culture and throw on text that is
                    // not a number, which ends this call.
                    item.SetValue(timesInf, double.Parse(ini.readStringData("Time", item.Name, "0")));
                }
                foreach (var item in countInfo.GetType().GetProperties())
                {
                    item.SetValue(countInfo, int.Parse(ini.readStringData("Count", item.Name, "0")));
                }
            }
            else if (FileExtension.ToUpper() == ".INF")
            {
                var xmlDoc = XDocument.Load(filePath);
                // Each section is taken from the first matching element, and its XML text is
                // deserialized into the class with the same root name.
                indexInfo = XmlHepler.Deserialize<IndexInfo>(xmlDoc.Descendants("Index").FirstOrDefault().ToString(), "Index");
                timesInf = XmlHepler.Deserialize<NPMTime>(xmlDoc.Descendants("Time").FirstOrDefault().ToString(), "Time");
                countInfo = XmlHepler.Deserialize<NPMCount>(xmlDoc.Descendants("Count").FirstOrDefault().ToString(), "Count");

                // The text of each pickup element is split on runs of whitespace into positional
                // fields; the loop below reads fields 1 to 14.
                IEnumerable<string[]> PickInfs = xmlDoc.Descendants("MountPickupFeederData").Select(t => Regex.Split(t.Value, @"\s{1,}"));
                // File names are '&'-separated, with part 1 as the line name and part 4 as the
                // timestamp. A name with fewer than eight parts skips the quantity, timestamp and
                // pickup handling.
                var splitName = FileNameWithoutExtension.Split('&');
                if (splitName.Length >= 8)
                {
                    var lineName = splitName[1];
                    if (!QtyBuffer.ContainsKey(lineName)) { QtyBuffer.Add(lineName, 0); }
                    var currentDataTime = ParseDateTime(splitName[4]);
                    // A file older than the last processed record is dropped with a warning and
                    // returns true without changing any stored state.
                    if (currentDataTime < lastSmtBoarData.TimeStamp)
                    {
                        Logger.Warn($"检测到日志文件顺序问题,日志被丢弃,被丢弃的日志是{filePath}");
                        return true;
                    }
                    tmpSmtBoardData.DeviceId = MesDeviceId;
                    // Example: Module 120 with a stored value of 100 gives a Qty of 20.
                    tmpSmtBoardData.Qty = countInfo.Module - QtyBuffer[lineName];
                    // A negative difference together with a later file time is treated as a
                    // counter reset. After Clear, Qty is the full Module value, so Module going
                    // from 500 to 30 gives 30 rather than -470.
                    if (tmpSmtBoardData.Qty < 0 && lastSmtBoarData.TimeStamp < currentDataTime)
                    {
                        this.Clear();
                        tmpSmtBoardData.Qty = countInfo.Module;
                    }
                    tmpSmtBoardData.TimeStamp = currentDataTime.Value;
                    // The stored value is Module, matching the subtraction above.
                    QtyBuffer[lineName] = countInfo.Module;

                    foreach (var PickInf in PickInfs)
                    {
                        if (PickInf.Length >= 15)
                        {
                            // Fields 1 and 3 are quoted, and the lookbehind and lookahead keep
                            // only the non-space text inside the quotes. Placholder joins fields 4
                            // and 5, field 8 is the cumulative pickup count, and fields 9 to 14
                            // are summed as the cumulative loss.
                            var pickUpInfo = new SMTPickUpInfo
                            {
                                DrawDate = currentDataTime ?? DateTime.Now,
                                LenaName = lineName,
                                FeederId = Regex.Match(PickInf[1], @"(?<=\"")\S{1,}(?=\"")").Value,
                                Placholder = PickInf[4] + "-" + PickInf[5],
                                TotalPickUpQty = int.Parse(PickInf[8]),
                                PN = Regex.Match(PickInf[3], @"(?<=\"")\S{1,}(?=\"")").Value,
                                TotalLostQty = int.Parse(PickInf[9]) + int.Parse(PickInf[10]) + int.Parse(PickInf[11]) + int.Parse(PickInf[12]) + int.Parse(PickInf[13]) + int.Parse(PickInf[14])
                            };
                            // Each key reports a delta against its last total. A first sighting
                            // reports the whole total, for example 50, and a later total of 65
                            // then reports 15. Keys are not prefixed with the line name.
                            string PickupKey = pickUpInfo.Placholder + "_Pick";
                            if (QtyBuffer.ContainsKey(PickupKey))
                            {
                                pickUpInfo.PickUpQty = pickUpInfo.TotalPickUpQty - QtyBuffer[PickupKey];
                                QtyBuffer[PickupKey] = pickUpInfo.TotalPickUpQty;
                            }
                            else
                            {
                                pickUpInfo.PickUpQty = pickUpInfo.TotalPickUpQty;
                                QtyBuffer.Add(PickupKey, pickUpInfo.TotalPickUpQty);
                            }
                            string LostKey = pickUpInfo.Placholder + "_Lost";
                            if (QtyBuffer.ContainsKey(LostKey))
                            {
                                pickUpInfo.LostQty = pickUpInfo.TotalLostQty - QtyBuffer[LostKey];
                                QtyBuffer[LostKey] = pickUpInfo.TotalLostQty;
                            }
                            else
                            {
                                pickUpInfo.LostQty = pickUpInfo.TotalLostQty;
                                QtyBuffer.Add(LostKey, pickUpInfo.TotalLostQty);
                            }
                            tmpSmtBoardData.PickUpDtlInfos.Add(pickUpInfo);
                        }
                    }
                }
            }
            else
            {
                Logger.Warn($"{filePath} 的文件类型不是松下SMT贴片机的有效类型");
                return false;
            }
            tmpSmtBoardData.BoardId = countInfo.LotBoard.ToString();
            tmpSmtBoardData.ProgramName = indexInfo.MJSID;
            // The four totals add up to PowerON. With PowerON 1500, Prod 1000, TotalStop 200,
            // Fwait 30, Rwait 20, Pwait 10 and OtherLStop 40, they come to run 800, wait 60, stop
            // 100 and other 540.
            tmpSmtBoardData.TotalRunTime = timesInf.Prod - timesInf.TotalStop;
            tmpSmtBoardData.TotalWaitTime = timesInf.Fwait + timesInf.Rwait + timesInf.Pwait;
            tmpSmtBoardData.TotalStopTime = timesInf.TotalStop - timesInf.Fwait - timesInf.Rwait - timesInf.Pwait - timesInf.OtherLStop;
            tmpSmtBoardData.TotalOtherTime = timesInf.PowerON - timesInf.Prod + timesInf.OtherLStop;

            // Each delta is taken against the previous record. After ClearLog that record is a new
            // SMTBoardData, so the deltas are measured against its default totals.
            tmpSmtBoardData.RunTime = tmpSmtBoardData.TotalRunTime - lastSmtBoarData.TotalRunTime;
            tmpSmtBoardData.WaitTime = tmpSmtBoardData.TotalWaitTime - lastSmtBoarData.TotalWaitTime;
            tmpSmtBoardData.StopTime = tmpSmtBoardData.TotalStopTime - lastSmtBoarData.TotalStopTime;
            tmpSmtBoardData.OtherTime = tmpSmtBoardData.TotalOtherTime - lastSmtBoarData.TotalOtherTime;
            // The new record becomes the baseline before it is cached and published, so the next
            // file is measured against it.
            lastSmtBoarData = tmpSmtBoardData;
            SMTDataCache.Value = tmpSmtBoardData;
            UpdateIOTagValue(new IOTagValueInfo(dataAddress.TagId, tmpSmtBoardData));
            return true;
        }

        protected override void ClearLog()
        {
            // Keys are copied to a list before writing, so the dictionary is not changed while its
            // key collection is being enumerated. Keys are set to zero, not removed.
            foreach (var key in QtyBuffer.Keys.ToList()) { QtyBuffer[key] = 0; }
            // A MinValue timestamp lets the next file pass the order check, and this empty record
            // is also written to the cache.
            lastSmtBoarData = new SMTBoardData { TimeStamp = DateTime.MinValue };
            SMTDataCache.Value = lastSmtBoarData;
        }

        public override void Start()
        {
            base.Start();
            // Set after base.Start, so it replaces any work model that was in place earlier.
            FileAnalysisConfig.WorkModel = WorkModel.PassiveTakeOver;
            // The cache key is the MES device id plus _SMTData. lastSmtBoarData then takes the
            // cache's value, so deltas continue from whatever the cache holds rather than from the
            // field initializer.
            SMTDataCache = CacheItem.Create(MesDeviceId + "_SMTData", new SMTBoardData { TimeStamp = DateTime.MinValue });
            lastSmtBoarData = SMTDataCache.Value;
        }
    }
}
