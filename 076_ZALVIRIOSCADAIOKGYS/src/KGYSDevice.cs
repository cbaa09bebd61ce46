/*
 * Watches a configured folder for CSV files and writes each data row's values to tags named after
 * the header cells, while a second loop deletes old files from the backup folder. Init takes the
 * settings from ProtocolConfig and marks the device invalid if they are missing. Start then
 * launches both loops only while the device is valid. Each loop keeps the RunId it was started
 * with and ends once Stop sets _isStop or RunId changes. A handled file is copied to the backup
 * folder and then deleted, and progress is reported through the "当前文件" and "Message" tags.
 */
namespace ZALVIRIO.SCADA.IO.KGYS
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    using ZALVIRIO.SCADA.Common;
    using ZALVIRIO.SCADA.Common.Log;
    using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
    using ZALVIRIO.SCADA.IO.CustomHelper.Service;
    using ZALVIRIO.SCADA.IO.KGYS.Model;
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;


    public class KGYSDevice : VirtualDevice<KGYSDevice>
    {

        /// <summary>
        /// Holds the ProtocolConfig cast to this type, which Init sets only when the device is
        /// enabled; both loops read their folders, ScanRate and LogSaveDays from it.
        /// </summary>
        private KGYSDeviceSetting KGYSDeviceSetting { get; set; }

        public override void CreateDefaultAddresses()
        {
            // Init calls the base implementation, not this override, and only in Designer run
            // mode.
            IoTags.Add<ColumnEntity>("");
        }

        /// <summary>
        /// Starts true and is set false only when Init finds no KGYSDeviceSetting; Start launches
        /// the loops only while it stays true.
        /// </summary>
        bool isValid = true;

        public override void Init()
        {
            base.Init();
            if (this.Enable)
            {
                // The as cast gives null when the config is of another type, which the next check
                // handles.
                KGYSDeviceSetting = this.ProtocolConfig as KGYSDeviceSetting;
                if (KGYSDeviceSetting == null)
                {
                    this.isValid = false;
                    Logger.Info(string.Format("[{0}]未找到协议配置KGYSDeviceSetting", this.Name));
                    return;
                }
                //离线模式创建
                if (ServerHostManager.GetServerHost().RunMode == Common.RunMode.Designer)
                {
                    // Tags are created here only in (offline) Designer mode.
                    base.CreateDefaultAddresses();
                }
            }
        }

        /// <summary>
        /// Start clears this and Stop sets it; each loop checks it only at the top of an iteration,
        /// so a loop ends only after its current delay.
        /// </summary>
        private bool _isStop = false;

        public override void Start()
        {
            try
            {
                base.Start();
                if (isValid)
                {
                    _isStop = false;
                    // The loops get the RunId from this moment, so if RunId later differs, they
                    // end at their next check instead of running beside newer loops.
                    var runId = RunId;
                    Task.Run(async () => await this.FileHandlerTask(runId));
                    Task.Run(async () => await this.DelFilesTask(runId));
                    Logger.Info(String.Format("[{0}][{1}]启动成功", this.Name, this.Description));
                }
            }
            catch (Exception ex)
            {
                Logger.Info(string.Format("[{0}]Start报错:{1}", this.Name, ex));
            }
        }

        /// <summary>
        /// Once an hour, deletes files from the backup folder whose last write time is more than
        /// LogSaveDays old; for example, with 30 days a file 30.5 days old goes, and one exactly 30
        /// days old waits for a later pass.
        /// </summary>
        private async Task DelFilesTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(this.KGYSDeviceSetting.FloderPath_Bak))
                    {
                        var files = Directory.GetFiles(this.KGYSDeviceSetting.FloderPath_Bak).ToArray();

                        foreach (var file in files)
                        {
                            // Locked files are left alone and looked at again an hour later.
                            if (!Helper.IsFileLocked(file))
                            {
                                var lastFileModifyDate = File.GetLastWriteTime(file);
                                if ((DateTime.Now - lastFileModifyDate).TotalDays > KGYSDeviceSetting.LogSaveDays)
                                {
                                    Helper.FileDel(file, 3);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(string.Format("[{0}]DelFiles报错:{1}", this.Name, ex));
                }
                finally
                {
                    // The delay sits in finally, so a failed pass also waits an hour, and Stop
                    // takes effect only after this wait.
                    await Task.Delay(new TimeSpan(1, 0, 0));
                }
            }
        }

        /// <summary>
        /// Each pass handles every CSV in FloderPath, oldest creation time first. For each file,
        /// every data row writes to the same tags, so when a file is done each column's tag holds
        /// its value from the last row that reached that column.
        /// </summary>
        private async Task FileHandlerTask(int runId)
        {
            while (!_isStop && runId == RunId)
            {
                try
                {
                    var lastFileName = IoTags["当前文件"].Value?.ToString();
                    var files = Directory.GetFiles(KGYSDeviceSetting.FloderPath, "*.csv").OrderBy(u => File.GetCreationTime(u)).ToArray();
                    foreach (var file in files)
                    {
                        // The time is taken once per file, so all row values from one file share a
                        // timestamp.
                        var time = DateTime.Now;
                        if (Helper.IsFileLocked(file))
                        {
                            // This plain Exception ends the whole pass, and the remaining files
                            // wait for the next scan; it is not an IOException, so the 10-minute
                            // pause below does not apply.
                            throw new Exception($"[{file}]正在被占用");
                        }
                        IoTags["当前文件"].UpdateIoTagValue(file, 1, DateTime.Now);
                        IoTags["Message"].UpdateIoTagValue("", 1, DateTime.Now);
                        var lines = File.ReadLines(file, System.Text.Encoding.Default).ToList();
                        var columnLine = lines.FirstOrDefault();
                        if (columnLine == null)
                        {
                            // An empty file goes to the backup folder, so it does not hold back
                            // the newer files on every scan.
                            Logger.Error("[" + this.Name + "]无法获取列信息:" + file);
                            IoTags["Message"].UpdateIoTagValue($"[{file}]无法获取列信息", 1, DateTime.Now);
                            Helper.FileCopy(file, KGYSDeviceSetting.FloderPath_Bak);
                            Helper.FileDel(file, 3);
                            continue;
                        }
                        // Header cells are used as tag names exactly as written.
                        var columns = columnLine.Split(',');
                        // Starts at 1 to skip the header; empty lines are skipped.
                        for (int i = 1; i < lines.Count; i++)
                        {
                            if (!string.IsNullOrEmpty(lines[i]))
                            {
                                var vals = lines[i].Split(',');
                                // Bounded by both lengths: a row of 5 values under 3 columns
                                // updates 3 tags, and a row of 2 values leaves the third tag at
                                // its earlier value.
                                for (int j = 0; j < vals.Length && j < columns.Length; j++)
                                {
                                    var columnName = columns[j];
                                    // The null-conditional call covers a header cell whose lookup
                                    // yields null.
                                    IoTags[columnName]?.UpdateIoTagValue(vals[j], 1, time);
                                }
                            }
                        }
                        IoTags["Message"].UpdateIoTagValue("OK", 1, DateTime.Now);
                        // The file is copied before it is deleted, so it is in the backup folder
                        // before it leaves the watched folder.
                        Helper.FileCopy(file, KGYSDeviceSetting.FloderPath_Bak);
                        Helper.FileDel(file, 3);
                        //间隔量太大，会造成上位机卡主
                        await Task.Delay(1000);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("[" + this.Name + "]FileHandler报错:" + ex.Message);
                    IoTags["Message"]?.UpdateIoTagValue(ex.Message, 1, DateTime.Now);
                    // A missing folder or an IO error adds 10 minutes on top of the usual ScanRate
                    // wait.
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    // ScanRate is in milliseconds, so the default of 2000 gives 2 seconds between
                    // passes.
                    await Task.Delay(KGYSDeviceSetting.ScanRate);
                }
            }
        }

        /// <summary>
        /// Only sets the flag; the file loop ends after its scan delay, and the cleanup loop may
        /// wait up to an hour.
        /// </summary>
        public override void Stop()
        {
            base.Stop();
            _isStop = true;
            Logger.Info("设备[" + this.Name + "][" + this.Description + "]停止");
        }
    }
}
