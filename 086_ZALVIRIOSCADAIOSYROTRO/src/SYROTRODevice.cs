/*
 * Runs a polling device that reads machine output from folders. One loop reads space-separated
 * .dat files into column tags. Another flattens equipment-status XML files into "XML"-prefixed
 * tags. A third hourly loop purges old files from the backup folder. Each processed file is copied
 * to the backup folder and then deleted, so the next scan does not read it again. Init must
 * resolve the protocol settings before Start, because all three loops read SYROTRODeviceSetting.
 * The loops run until Stop sets _isStop or the device's RunId changes.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IO.SYROTRO.Model;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ZALVIRIO.SCADA.IO.SYROTRO
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    public class SYROTRODevice : VirtualDevice<SYROTRODevice>
    {
        /// <summary>
        /// Cleared when Init finds no SYROTRODeviceSetting, so Start then launches no loops.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Shared stop flag read by all three loops. It is reset by Start and set by Stop. A loop
        /// notices it only after its current delay ends.
        /// </summary>
        private bool _isStop;

        /// <inheritdoc />
        public SYROTRODevice() { }

        /// <inheritdoc />
        private SYROTRODeviceSetting SYROTRODeviceSetting { get; set; }

        /// <inheritdoc />
        public override void CreateDefaultAddresses()
        {
            // Registers the tags described by ColumnEntity's properties.
            IoTags.Add<ColumnEntity>();
        }

        /// <inheritdoc />
        public override void Init()
        {
            base.Init();
            if (Enable)
            {
                // ProtocolConfig must be a SYROTRODeviceSetting; any other type gives null here.
                SYROTRODeviceSetting = ProtocolConfig as SYROTRODeviceSetting;
                if (SYROTRODeviceSetting == null)
                { isValid = false; Logger.Info($"[{Name}]未找到协议配置SXTPDeviceSetting"); return; }
                // Default tags from the column model are only created in Designer run mode.
                if(ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
                {
                    base.CreateDefaultAddresses();
                }
            }
        }

        /// <inheritdoc />
        public override void Start()
        {
            try
            {
                base.Start();
                if (isValid)
                {
                    _isStop = false;
                    // Each loop captures the RunId current at start. When RunId later differs,
                    // these loops end even if _isStop has been reset by a new Start.
                    var runId = RunId;
                    Task.Run(async () => { await FileHandlerTask(runId); });
                    Task.Run(async () => { await GetEqpStatusTask(runId); });
                    Task.Run(async () => { await DelFilesTask(runId); });
                    Logger.Info($"[{Name}][{Description}]启动成功");
                }
            }
            catch (Exception ex)
            {
                Logger.Info($"[{Name}]Start报错:{ex}");
            }
        }

        /// <inheritdoc />
        private async Task DelFilesTask(int runId)
        {
            // Ends when the device stops or the run it was started for is replaced.
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(SYROTRODeviceSetting.FloderPath_Bak))
                    {
                        foreach (var file in Directory.GetFiles(SYROTRODeviceSetting.FloderPath_Bak).ToArray())
                        {
                            // Files still held open elsewhere are skipped until the next hourly
                            // pass.
                            if (!Helper.IsFileLocked(file))
                            {
                                var fileTime = File.GetLastWriteTime(file);
                                // Uses last-write time. For example, with LogSaveDays 30, a file
                                // written 31 days ago has TotalDays 31 > 30 and is deleted. One
                                // written exactly 30.0 days ago is kept.
                                if ((DateTime.Now - fileTime).TotalDays > SYROTRODeviceSetting.LogSaveDays)
                                {
                                    Helper.FileDel(file, 3);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{Name}]DelFiles报错:{ex}");
                }
                finally
                {
                    // In the finally block, so the one-hour wait follows errors as well and the
                    // loop never spins.
                    await Task.Delay(new TimeSpan(1, 0, 0));
                }
            }
        }

        /// <inheritdoc />
        private async Task FileHandlerTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    var s = IoTags["当前文件"].Value?.ToString();
                    // Processed oldest first by creation time, so tag values end at the newest
                    // file's data.
                    var files = Directory.GetFiles(SYROTRODeviceSetting.FloderPath, "*.dat")
                        .OrderBy(u => File.GetCreationTime(u)).ToArray();
                    foreach (var file in files)
                    {
                        var dtNow = DateTime.Now;
                        // A locked file aborts the whole batch. The exception is not an
                        // IOException, so the loop retries after only ScanRate.
                        if (Helper.IsFileLocked(file))
                        {
                            throw new Exception($"[{file}]正在被占用");
                        }
                        IoTags["当前文件"].UpdateIoTagValue(file);
                        IoTags["Message"].UpdateIoTagValue("");
                        // Reads with the system's default code page, not a fixed encoding.
                        var FileColumn = File.ReadLines(file, Encoding.Default).ToList();
                        // Line 0 is skipped; line 1 holds the space-separated column names that
                        // become tag names, and data rows start at line 2. A file with fewer than
                        // two lines is logged and moved to the backup folder unread.
                        var strCol = FileColumn.Count > 1 ? FileColumn[1] : null;
                        if (strCol == null)
                        {
                            Logger.Error($"[{Name}]FileHandler报错:[{file}]无法获取列信息");
                            IoTags["Message"].UpdateIoTagValue($"[{file}]无法获取列信息");
                            Helper.FileCopy(file, SYROTRODeviceSetting.FloderPath_Bak);
                            Helper.FileDel(file, 3);
                            continue;
                        }
                        // Columns are matched to row values by position only; fields beyond
                        // the header's columns are ignored.
                        var iCols = strCol.Split(' ');
                        // Data rows from index 2 onward each overwrite the same tags, so the last
                        // non-empty row's values remain.
                        for (int i = 2; i < FileColumn.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(FileColumn[i]))
                            {
                                var strRows = FileColumn[i].Split(' ');
                                for (int j = 0; j < strRows.Length && j < iCols.Length; j++)
                                {
                                    var iColName = iCols[j];
                                    // Every value from one file carries the single timestamp taken
                                    // before the file was read.
                                    IoTags[iColName]?.UpdateIoTagValue(strRows[j], time: dtNow);
                                }
                            }
                        }
                        IoTags["Message"].UpdateIoTagValue("OK");
                        // Copied before deleting, so a failed copy throws and leaves the original
                        // for the next scan.
                        Helper.FileCopy(file, SYROTRODeviceSetting.FloderPath_Bak);
                        Helper.FileDel(file, 3);
                        // One-second pause between files within a batch.
                        await Task.Delay(1000);
                    }

                }
                catch (Exception ex)
                {
                    Logger.Error($"[{Name}]FileHandler报错:{ex.Message}");
                    IoTags["Message"]?.UpdateIoTagValue(ex.Message);
                    // A missing folder or an I/O error backs off for ten minutes before the normal
                    // ScanRate wait. Other errors wait only ScanRate.
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    // ScanRate is in milliseconds, 2000 by default.
                    await Task.Delay(SYROTRODeviceSetting.ScanRate);
                }
            }
        }

        /// <summary>
        /// Mirrors FileHandlerTask for XML files in EquStatusFloderPath. It differs in not touching
        /// the Message tag, and it backs the files up into the same FloderPath_Bak.
        /// </summary>
        private async Task GetEqpStatusTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    var xmlFiles = Directory.GetFiles(SYROTRODeviceSetting.EquStatusFloderPath, "*.xml")
                        .OrderBy(u => File.GetCreationTime(u)).ToArray();
                    foreach (var file in xmlFiles)
                    {
                        var dtNow = DateTime.Now;
                        if (Helper.IsFileLocked(file))
                        {
                            throw new Exception($"[{file}]正在被占用");
                        }
                        // A malformed XML file throws here, before the copy and delete, so the
                        // file stays in place and is retried each scan.
                        var xdoc = XDocument.Load(file);
                        var rootElement = xdoc.Root;
                        //解析XML
                        AnalysisXml(rootElement, dtNow);
                        Helper.FileCopy(file, SYROTRODeviceSetting.FloderPath_Bak);
                        Helper.FileDel(file, 3);
                        await Task.Delay(1000);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{Name}]FileHandler报错:{ex.Message}");
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    await Task.Delay(SYROTRODeviceSetting.ScanRate);
                }
            }


        }

        /// <summary>
        /// 解析XML
        /// </summary>
        /// <param name="rootElement"></param>
        /// <param name="dtNow"></param>
        private void AnalysisXml(XElement rootElement,DateTime dtNow)
        {
            // Walks the tree depth-first. Only elements with no child elements write a tag, and
            // each tag key is "XML" plus the local name alone. For example,
            // <Root><Info><Stage>1</Stage></Info></Root> sets XMLStage to "1". Leaves with the
            // same name at different depths write the same tag, and the later one in document
            // order wins.
            foreach (var ele in rootElement.Elements())
            {
                // An element with attributes but no child elements still counts as a leaf.
                var isEndElement = ele.Elements().ToList().Count == 0;
                if (!isEndElement)  //有子标签
                {
                    AnalysisXml(ele, dtNow);
                }
                else  //最后子标签
                {
                    IoTags["XML" + ele.Name.ToString()]?.UpdateIoTagValue(ele.Value,time:dtNow);
                }
            }
        }

        /// <inheritdoc />
        public override void Stop()
        {
            base.Stop();
            // Only raises the flag. Running loops finish their current delay before exiting.
            _isStop = true;
            Logger.Info($"设备[{Name}][{Description}]停止");
        }
    }
}
