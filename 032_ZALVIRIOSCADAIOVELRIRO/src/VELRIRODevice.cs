/*
 * Polls a folder for JSON inspection results and publishes their fields as IO tags, and separately
 * sweeps PNG images into a local folder. Init takes the VELRIRODeviceSetting from ProtocolConfig
 * and marks the device invalid without it. Start then launches two background loops that share the
 * setting, the tag table and the stop flag. The JSON loop reads files oldest first and picks
 * Board_data_Root or Root by whether the text contains "board_data". It writes the values to the
 * tags named in ColumnEntity and hands each read file to the backup folder. Both loops exit when
 * Stop sets the flag or RunId changes.
 */
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.IO.VELRIRO.Model;
using ZALVIRIO.SCADA.IO.CustomHelper.Extend;
using ZALVIRIO.SCADA.IO.CustomHelper.Service;
using ZALVIRIO.SCADA.IOCore.Device;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.IO.VELRIRO
{
    using Helper = ZALVIRIO.SCADA.IO.CustomHelper.Service.Helper;
    public class VELRIRODevice : VirtualDevice<VELRIRODevice>
    {
        /// <summary>
        /// Cleared by Init when ProtocolConfig is not a VELRIRODeviceSetting; Start then launches
        /// no loops.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Exit flag for both loops. Start clears it, Stop sets it, and each loop reads it only at
        /// its next condition check.
        /// </summary>
        private bool _isStop;
        private VELRIRODeviceSetting VELRIRODeviceSetting { get; set; }

        public override void CreateDefaultAddresses()
        {
            // Registers ColumnEntity's properties as tags. The loops later index IoTags by each
            // property's Description text, such as "Message".
            IoTags.Add<ColumnEntity>("");
        }

        public override void Init()
        {
            base.Init();
            // A disabled device returns before reading ProtocolConfig, so the setting stays null
            // and isValid stays true.
            if (!Enable) { return; }
            // The as cast yields null for a config of any other type, which leads into the error
            // branch below.
            VELRIRODeviceSetting = ProtocolConfig as VELRIRODeviceSetting;
            if (VELRIRODeviceSetting == null)
            {
                isValid = false;
                Logger.Error($"[{Name}]VELRIRODeviceSetting");
                return;
            }
            if (ServerHostManager.GetServerHost().RunMode == RunMode.Designer)
            {
                // Addresses are only created when the host runs as Designer.
                base.CreateDefaultAddresses();
            }
            
        }

        public override void Start()
        {
            try
            {
                // base.Start runs even when the device is invalid. Any exception from it, or from
                // launching the tasks, is only logged.
                base.Start();
                if (isValid)
                {
                    _isStop = false;
                    // RunId is captured so each loop can tell when it is no longer the current run
                    // and leave its while loop.
                    var runId = RunId;
                    // Both tasks are started and not awaited, so Start returns at once. The JSON
                    // and picture loops run independently and share only the setting, the tags and
                    // the stop flag.
                    Task.Run(async () => { await New_FileHandlerTask(runId); });
                    Task.Run(async () => { await CopyPictureFilesTask(runId); });
                    Logger.Info($"[{Name}][{Description}]启动成功");
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"[{Name}]Start报错:{ex}");
            }
        }

        /// <summary>
        /// Every five minutes, hands each PNG found anywhere under PictureFloderPath to
        /// Helper.FileCopyAndDel, with PictureLocalPath as the destination.
        /// </summary>
        private async Task CopyPictureFilesTask(int runId)
        {
            // These startup checks only log. The loop re-checks PictureFloderPath on every pass,
            // so a folder created later is still swept.
            if (!Directory.Exists(VELRIRODeviceSetting.PictureFloderPath))
            {
                Logger.Error($"未找到图片文件夹路径：{VELRIRODeviceSetting.PictureFloderPath},请检查({Name})图片路径是否正确！！！");
            }
            if (!Directory.Exists(VELRIRODeviceSetting.FTPPath))
            {
                Logger.Error($"未找到FTP路径：{VELRIRODeviceSetting.FTPPath},请检查({Name})FTP路径是否正确！！！");
            }
            else
            {
                // Takes the part of AssetsCode before the first '-'; for "AB-12" this gives
                // FTPPath\ImageCopyFolder\AB. Split always returns at least one element, so the
                // first entry exists even when there is no dash.
                var filePath = Path.Combine(VELRIRODeviceSetting.FTPPath, "ImageCopyFolder", AssetsCode.Split('-').ElementAtOrDefault(0));
                if (!Directory.Exists(filePath))
                {
                    Directory.CreateDirectory(filePath);
                }

            }
           
            // After Stop, this task leaves only when its current five-minute delay ends.
            while (!_isStop && runId == RunId)
            {
                try
                {
                    if (Directory.Exists(VELRIRODeviceSetting.PictureFloderPath))
                    {
                        foreach (var FloderPath in Directory.EnumerateFiles(VELRIRODeviceSetting.PictureFloderPath, "*.png",SearchOption.AllDirectories))
                        {
                            // The local folder is created on demand, and only when at least one
                            // PNG is found.
                            if (!Directory.Exists(VELRIRODeviceSetting.PictureLocalPath))
                            {
                                Directory.CreateDirectory(VELRIRODeviceSetting.PictureLocalPath);
                            }
                            Helper.FileCopyAndDel(FloderPath, VELRIRODeviceSetting.PictureLocalPath, 3);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error($"[{Name}]CopyPictureFiles报错:{ex}");
                }
                finally
                {
                    // Because this is in finally, a failed pass still waits five minutes before
                    // the next one.
                    await Task.Delay(new TimeSpan(0, 5, 0));
                }
            }
        }

        /// <summary>
        /// Scans FloderPath every ScanRate milliseconds. It publishes each JSON file's values as
        /// tags and passes every file it has read to the backup folder, whether it parsed or not.
        /// </summary>
        private async Task New_FileHandlerTask(int runId)
        {

            if (!Directory.Exists(VELRIRODeviceSetting.FloderPath))
            {
                Logger.Error($"未找到采集文件夹路径：{VELRIRODeviceSetting.FloderPath},请检查({Name})日志路径是否正确！！！");                
            }
            // This check only logs; the loop runs anyway.
            if (VELRIRODeviceSetting.FloderPath == VELRIRODeviceSetting.FloderPath_Bak)
            {
                Logger.Error("采集文件夹路径与备份文件夹路径不允许在同一路径："+ VELRIRODeviceSetting.FloderPath);
              
            }            
            while (!_isStop && runId == RunId)
            {
                // Reset each pass. It is non-null only from the moment a non-empty file is read
                // until its tags are written, which tells the catch block which file to pass to
                // the backup folder.
                string parsingFile = null;
                try
                {
                    if (Directory.Exists(VELRIRODeviceSetting.FloderPath))
                    {
                        var directoryInfo = new DirectoryInfo(VELRIRODeviceSetting.FloderPath);
                        // Searches recursively and sorts by creation time, so the oldest result is
                        // handled first.
                        var files = directoryInfo
                            .GetFiles("*.json", SearchOption.AllDirectories)
                            .OrderBy(u => File.GetCreationTime(u.FullName))
                            .ToList();
                        foreach (var file in files)
                        {
                            // A locked file aborts the whole pass before parsingFile is set, so no
                            // code passes it on and the pass restarts after ScanRate. Because this
                            // is a plain Exception, no ten-minute wait follows.
                            if (Helper.IsFileLocked(file.FullName))
                            {
                                throw new Exception($"[{file.FullName}]正在被占用");
                            }
                            var _fileData = File.ReadAllText(file.FullName);
                            // The directory, not the file name, is published before parsing, so a
                            // failed file still shows where it came from.
                            IoTags["当前文件"].UpdateIoTagValue(Path.GetDirectoryName(file.FullName), 1, DateTime.Now);
                            IoTags["Message"].UpdateIoTagValue(String.Empty, 1, DateTime.Now);
                            // Whitespace-only text counts as empty. Such a file goes to the backup
                            // folder, and the next file follows without the one-second pause.
                            if (string.IsNullOrWhiteSpace(_fileData))
                            {
                                Logger.Error($"[{Name}]FileHandler报错:[{file.FullName}]文件为空");
                                IoTags["Message"].UpdateIoTagValue($"[{file.FullName}]文件为空", 1, DateTime.Now);
                                Helper.FileCopyAndDel(file.FullName, VELRIRODeviceSetting.FloderPath_Bak, 3);
                                continue;
                            }
                            parsingFile = file.FullName;
                            // The format is chosen by a substring search over the raw text, not by
                            // parsing: any occurrence of "board_data" selects Board_data_Root.
                            if (_fileData.Contains("board_data"))
                            {
                                var _board_data_Root = Newtonsoft.Json.JsonConvert.DeserializeObject<Board_data_Root>(_fileData);
                                IoTags["pcb_project_name"].UpdateIoTagValue(_board_data_Root.pcb_project_name, 1, DateTime.Now);
                                IoTags["pcb_test_time"].UpdateIoTagValue(_board_data_Root.pcb_test_time, 1, DateTime.Now);
                                IoTags["pcb_sn"].UpdateIoTagValue(_board_data_Root.pcb_sn, 1, DateTime.Now);
                                IoTags["pcb_robot_result"].UpdateIoTagValue(_board_data_Root.pcb_robot_result, 1, DateTime.Now);
                                IoTags["pcb_user_result"].UpdateIoTagValue(_board_data_Root.pcb_user_result, 1, DateTime.Now);
                                // Each tag keeps only the last value written. For every board and
                                // component the tags are overwritten in turn, so once the loop
                                // ends they show the final item. A null board_data or comp_data
                                // throws, and the file goes to the backup folder.
                                foreach (var _board_dataItem in _board_data_Root.board_data)
                                {
                                    IoTags["board_robot_result"].UpdateIoTagValue(_board_dataItem.board_robot_result, 1, DateTime.Now);
                                    IoTags["board_user_result"].UpdateIoTagValue(_board_dataItem.board_user_result, 1, DateTime.Now);
                                    IoTags["board_sn"].UpdateIoTagValue(_board_dataItem.board_sn, 1, DateTime.Now);
                                    foreach (var _Comp_dataItem in _board_dataItem.comp_data)
                                    {
                                        IoTags["comp_designator"].UpdateIoTagValue(_Comp_dataItem.comp_designator, 1, DateTime.Now);
                                        IoTags["comp_robot_code"].UpdateIoTagValue(_Comp_dataItem.comp_robot_code, 1, DateTime.Now);
                                        IoTags["comp_user_code"].UpdateIoTagValue(_Comp_dataItem.comp_user_code, 1, DateTime.Now);
                                        IoTags["comp_image"].UpdateIoTagValue(_Comp_dataItem.comp_image, 1, DateTime.Now);
                                    }
                                }

                            }
                            else
                            {
                                var _Root = Newtonsoft.Json.JsonConvert.DeserializeObject<Root>(_fileData);
                                IoTags["pcb_project_name"].UpdateIoTagValue(_Root.pcb_project_name, 1, DateTime.Now);
                                IoTags["pcb_test_time"].UpdateIoTagValue(_Root.pcb_test_time, 1, DateTime.Now);
                                IoTags["board_sn"].UpdateIoTagValue(_Root.board_sn, 1, DateTime.Now);
                                IoTags["board_robot_result"].UpdateIoTagValue(_Root.board_robot_result, 1, DateTime.Now);
                                IoTags["board_user_result"].UpdateIoTagValue(_Root.board_user_result, 1, DateTime.Now);
                                foreach (var _Comp_dataItem in _Root.comp_data)
                                {
                                    IoTags["comp_robot_result"].UpdateIoTagValue(_Comp_dataItem.comp_robot_result, 1, DateTime.Now);
                                    IoTags["comp_user_result"].UpdateIoTagValue(_Comp_dataItem.comp_user_result, 1, DateTime.Now);
                                    IoTags["comp_designator"].UpdateIoTagValue(_Comp_dataItem.comp_designator, 1, DateTime.Now);
                                    IoTags["comp_robot_code"].UpdateIoTagValue(_Comp_dataItem.comp_robot_code, 1, DateTime.Now);
                                    IoTags["comp_user_code"].UpdateIoTagValue(_Comp_dataItem.comp_user_code, 1, DateTime.Now);
                                    IoTags["comp_image"].UpdateIoTagValue(_Comp_dataItem.comp_image, 1, DateTime.Now);
                                }
                            }
                            // "OK" is set only after every tag is written. A file that fails to
                            // parse is moved to the backup folder as well, with its error in
                            // Message, so the newer files are read on the next scan.
                            IoTags["Message"].UpdateIoTagValue("OK", 1, DateTime.Now);
                            // Cleared before the hand-off, so an exception from FileCopyAndDel
                            // does not pass the same file again in the catch block.
                            parsingFile = null;
                            Helper.FileCopyAndDel(file.FullName, VELRIRODeviceSetting.FloderPath_Bak, 3);
                            // One-second pause between files, so a pass over ten files takes at
                            // least ten seconds plus ScanRate.
                            await Task.Delay(1000);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Fatal($"[{Name}]FileHandler报错:" + ex.Message);
                    IoTags["Message"]?.UpdateIoTagValue(ex.Message, 1, DateTime.Now);
                    // Only a file that failed during parsing or tag writing is passed here. A
                    // locked file, or an error before reading, leaves parsingFile null.
                    if (parsingFile != null)
                    {
                        Helper.FileCopyAndDel(parsingFile, VELRIRODeviceSetting.FloderPath_Bak, 3);
                    }

                    // DirectoryNotFoundException derives from IOException, so any I/O error adds a
                    // ten-minute wait on top of the ScanRate delay in finally; with the default
                    // ScanRate that is 10 min + 2 s.
                    if (ex is DirectoryNotFoundException || ex is IOException)
                    {
                        await Task.Delay(new TimeSpan(0, 10, 0));
                    }
                }
                finally
                {
                    // Runs after every pass, whether it succeeded or not.
                    await Task.Delay(VELRIRODeviceSetting.ScanRate);
                }
            }
        }


        public override void Stop()
        {
            base.Stop();
            // Set after base.Stop. The loops see it only at their next condition check, so they
            // may first finish a delay or a pass.
            _isStop = true;
            Logger.Info("设备[" + Name + "][" + Description + "]停止");
        }
    }
}
