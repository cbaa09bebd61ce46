/*
 * Base for devices whose data comes from log files rather than from commands. Start launches a
 * thread that waits 5 s and then, every ReadCycle ms, reads either new lines of one data file or
 * every file in the log directory, depending on WorkModel. Both paths fill the shared LogBuffer
 * before calling the subclass's LogProcessed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Tag;

namespace ZALVIRIO.SCADA.IOCore.Device
{
    public abstract class FileAnalysisDevice : VirtualDevice
    {
        #region Fields

        private Thread _thread;
        private bool _isWork;
        /// <summary>
        /// Byte offset in the data file where the next incremental read starts. It is kept across
        /// cycles and reset to 0 when the file becomes shorter.
        /// </summary>
        protected long OffsetPostion;
        /// <summary>
        /// The whole-file path clears this buffer for each file, while the incremental path only
        /// appends to it.
        /// </summary>
        protected List<string> LogBuffer = new List<string>();
        #endregion

        #region PublicProperties

        [JsonIgnore]
        public FileAnalysisConfig FileAnalysisConfig => (FileAnalysisConfig)ProtocolConfig;

        #endregion
        
        #region Methods

        /// <summary>
        /// No tag goes into a read or write package, and the invoke methods report success without
        /// any I/O, so the scan thread is the only source of data.
        /// </summary>
        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            return null;
        }

        protected override CommandInfo CreateWriteCommand(IOPackage ioPackage)
        {
            return null;
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult() {IsSuccess = true};
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult() {IsSuccess = true};
        }

        protected abstract bool LogProcessed(string fileName=null);
        protected virtual string GetLogPath()
        {
            return FileAnalysisConfig.DataFileConfig?.LogLocation;
        }

        private void Scan(object obj)
        {
            Thread.Sleep(5000);
            // The identity check makes a thread left over from an earlier Start leave its loop
            // once a later Start has replaced _thread, even though _isWork is true again.
            while (_isWork && ReferenceEquals(_thread, Thread.CurrentThread))
            {
                // Any exception in one cycle is ignored, and the loop goes on to its next sleep.
                try
                {
                    if (FileAnalysisConfig.WorkModel == WorkModel.MonitorProcess)
                    {
                        IncrementAnalysisDevice();
                    }
                    else
                    {
                        NewFileAnalysis();    
                    }   
                }
                catch
                {
                }
                Thread.Sleep(FileAnalysisConfig.ReadCycle);
            }
        }

        protected abstract void ClearLog();

        private void NewFileAnalysis()
        {
            var logPath = GetLogPath();
            var files = Directory.GetFiles(GetLogPath());
            FilePathInfo fileInfo = FileAnalysisConfig.DataFileConfig.ToFilePathInfo();
            try
            {
                fileInfo.GetSourceStream();
            }
            catch (Exception)
            {
            }
            for (int i = 0; i < files.Length; i++)
            {
                string filePath = files[i];
                Thread.Sleep(100);
                // Each file starts with an empty buffer, so LogProcessed sees only that file's
                // lines, which are read with the system default encoding.
                LogBuffer.Clear();
                try
                {
                    // Without a history location no file can be moved, so the whole pass stops
                    // here and runs again on the next cycle.
                    if (string.IsNullOrEmpty(FileAnalysisConfig.HistoryFileConfig.LogLocation))
                    {
                        Logger.Warn("历史日志位置没有配置");
                        break;
                    }
                    string destFilePath = FileAnalysisConfig.HistoryFileConfig.LogLocation + "/" +
                                          Path.GetFileName(filePath);
                    // A history file with the same name is deleted first. If that delete fails,
                    // File.Move throws because the target exists, the error is logged, and the
                    // source stays in place for the next cycle.
                    if (File.Exists(destFilePath))
                    {
                        try
                        {
                            File.Delete(destFilePath);
                        }
                        catch (Exception )
                        {
                            Logger.Info("文件已存在,就文件删除失败");
                        }

                        Logger.Warn(destFilePath + "  文件已经存在");
                    }


                    LogBuffer.AddRange(File.ReadLines(filePath, System.Text.Encoding.Default));

                    // Processing runs before the move, so LogProcessed sees the file at its
                    // original path.
                    LogProcessed(filePath);
                    File.Move(filePath, destFilePath);
                }
                catch (Exception e)
                {
                    Logger.Error( e.ToString());
                }
            }
        }

        private void IncrementAnalysisDevice()
        {
            string logPath = GetLogPath();
            using (var stream = FileAnalysisConfig.DataFileConfig.ToFilePathInfo().GetSourceStream())
            {
                if (stream != null)
                {
                    using (var buffer = new StreamReader(stream))
                    {
                        int oldCount = LogBuffer.Count;
                        // Example: the offset is 500 from the last cycle but the file is now 200
                        // bytes long, so reading restarts at byte 0.
                        if (stream.Length < OffsetPostion)
                        {
                            OffsetPostion = 0;
                        }
                        stream.Position = OffsetPostion;
                        string line;
                        while ((line = buffer.ReadLine()) != null)
                        {
                            LogBuffer.Add(line);
                        }
                        // Once ReadLine has returned null, the reader has consumed the stream to
                        // its end, so this position is where the next cycle begins.
                        OffsetPostion = stream.Position;
                        if (oldCount != LogBuffer.Count)
                        {
                            LogProcessed();
                        }
                    }
                }
                else
                {
                    Logger.Warn("日志文件 " + logPath + " 不存在");
                }
            }
        }

        /// <summary>
        /// Overwrites dst. Returns false when src is missing or the copy throws.
        /// </summary>
        protected bool CopyLog(string src, string dst)
        {
            if (!File.Exists(src))
            {
                return false;
            }

            try
            {
                File.Copy(src, dst, true);
                return true;
            }
            catch (Exception)
            {
            }

            return false;
        }
        #endregion

        #region Override Method
        public override ControlStrategy ControlType => ControlStrategy.Poll;

        public override int MaxWritePackageLength => 0;
        public override void Start()
        {
            base.Start();
            _isWork = true;
            _thread = new Thread(Scan);
            _thread.Start();
        }

        public override void Stop()
        {
            // The scan thread is not joined; it leaves its loop at the next check after its
            // current sleep.
            _isWork = false;
            base.Stop();
        }
        #endregion
    }
}
