/*
 * Drives a EUROMAP 63 machine through a shared folder: each request is written as a SESSnnnn.REQ
 * file, and its outcome is read back from the matching .RSP file. Init fixes every tag as a
 * read-only string polled every CycleTime. Connect sends a CONNECT request and starts a 10-second
 * check timer. Building a read command subscribes a report job, and optionally an alarm job, whose
 * data files InvokeReadCommand then parses into tag values and alarms. When the report file goes
 * stale, the read path sets _isResubscribe, and the timer thread aborts the jobs and subscribes
 * again. Result.dat marks an active subscription, so a later Connect or Disconnect can abort
 * leftover jobs.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.IOCore.Command;
using ZALVIRIO.SCADA.IOCore.Device;
using ZALVIRIO.SCADA.IOCore.Tag;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;

namespace ZALVIRIO.SCADA.IO.EUROMAP63
{
    public class EUROMAP63Device : VirtualDevice
    {
        /// <summary>
        /// Set while a request/response exchange is running; ExecuReqeuest waits in one-second
        /// steps until it clears, so exchanges on the session files follow one another.
        /// </summary>
        private bool _isExcuting = false;
        /// <summary>
        /// Updated by Connect and by each timer check; while it is false, InvokeReadCommand reads
        /// nothing and raises OnNeedReset instead.
        /// </summary>
        private bool _isConnected = false;
        private Timer _checkTimer;
        /// <summary>
        /// Raised by InvokeReadCommand when the report data file is missing or stale, and consumed
        /// by CheckResubscribe on the timer thread.
        /// </summary>
        private bool _isResubscribe = false;
        /// <summary>
        /// Keeps timer callbacks from overlapping, because one CONNECT exchange can take longer
        /// than the 10-second timer period.
        /// </summary>
        private bool _isChecking = false;
        /// <summary>
        /// Path of Result.dat in the share folder, set in Init; Subscribe writes it and
        /// AbortCommand deletes it.
        /// </summary>
        private string _subResultFile;
        private DateTime _subScribeTime;
        /// <summary>
        /// Paths that DeleteFile(string) failed to remove.
        /// </summary>
        private List<string> _deleteFailedFiles = new List<string>();

        public override string ClassType
        {
            // Built from the full type name plus the module file name; assigned values are
            // ignored.
            get { return typeof(EUROMAP63Device).FullName + "," + typeof(EUROMAP63Device).Assembly.ManifestModule.Name; }
            set { }
        }

        public override ProtocolConfig ProtocolConfig
        {
            get { return EUROMAP63Config; }
            // The 'as' cast leaves EUROMAP63Config null when it is given any other config type.
            set { EUROMAP63Config = value as EUROMAP63Config; }
        }

        [JsonIgnore]
        internal EUROMAP63Config EUROMAP63Config { get; private set; }

        [JsonIgnore]
        private List<Eu63AlarmParameter> AlarmHistory { get; set; } = new List<Eu63AlarmParameter>();

        /// <summary>
        /// Set by Subscribe; CheckReportFile and InvokeReadCommand read its DataFile, so Subscribe
        /// must run before reads.
        /// </summary>
        [JsonIgnore]
        private JobFileInfo ReportJobFileInfo { get; set; }

        [JsonIgnore]
        private JobFileInfo AlarmJobFileInfo { get; set; }

        [JsonIgnore]
        private DateTime LastConnectTime { get; set; } = DateTime.Now.AddMinutes(-10);

        [JsonIgnore]
        private DateTime ReportFileLastModifyTime { get; set; } = new DateTime();

        public override ControlStrategy ControlType
        {
            get { return ControlStrategy.OnlySubscriber; }
        }

        protected override InvokeResult Connect()
        {
            // An empty ShareFolder disables the device and fails the connect without sending any
            // request.
            if (string.IsNullOrWhiteSpace(EUROMAP63Config.ShareFolder))
            {
                Logger.Info(DeviceGroupName + "." + Name + " ShareFolder is null, disabled device");
                Enable = false;
                return new InvokeResult
                {
                    IsSuccess = false,
                    Message = "ShareFolder is null"
                };
            }
            if (!Directory.Exists(EUROMAP63Config.ShareFolder))
                Directory.CreateDirectory(EUROMAP63Config.ShareFolder);
            string msg = null;
            if (base.Connect().IsSuccess)
            {
                // The CONNECT request is sent only when more than CycleTime seconds have passed
                // since the last attempt; otherwise a failed result with a null message is
                // returned. Example: with CycleTime 5 and a previous attempt 3 s ago, no request
                // is sent and the result is a failure.
                if ((DateTime.Now - LastConnectTime).TotalSeconds > EUROMAP63Config.CycleTime)
                {
                    LastConnectTime = DateTime.Now;
                    var result = ExecuReqeuest(Eu63RequestType.CONNECT, "", EUROMAP63Config.SessionID);
                    if (result.IsSuccess)
                    {
                        _isConnected = true;
                        // A leftover Result.dat means jobs from an earlier run were never aborted,
                        // so they are aborted before the timer starts.
                        if (File.Exists(_subResultFile))
                        {
                            Logger.Info(Name + " 上次异常退出，结果文件存在，中止所有命令");
                            AbortCommand();
                        }
                        StartCheckTimer();
                    }
                    return result;
                }
            }
            return new InvokeResult
            {
                IsSuccess = false,
                Message = msg
            };
        }

        private void StartCheckTimer()
        {
            StopCheckTimer();
            // The first check runs after 10 s and then every 10 s; any earlier timer is disposed
            // first, so only one timer runs.
            _checkTimer = new Timer(CheckConnection, null, 10000, 10000);
        }

        private void CheckConnection(object state)
        {
            // Skips a tick while the previous check is still running; the finally clears the flag
            // even when a check throws.
            if (!_isChecking)
            {
                _isChecking = true;
                try
                {
                    // Each check is a full CONNECT exchange, which can hold the shared request
                    // slot for roughly 12 seconds when no response arrives.
                    _isConnected = CheckConnectState(EUROMAP63Config.SessionID);
                    if (_isConnected)
                    {
                        CheckResubscribe();
                    }
                }
                finally
                {
                    _isChecking = false;
                }
            }
        }

        private void StopCheckTimer()
        {
            if (_checkTimer != null)
            {
                _checkTimer.Dispose();
                _checkTimer = null;
            }
        }

        protected override InvokeResult Disconnect()
        {
            // Read before StopCheckTimer nulls the timer. Either a running timer or an existing
            // Result.dat triggers an abort of the subscribed jobs.
            bool isActive = _checkTimer != null;
            StopCheckTimer();
            if (isActive || File.Exists(_subResultFile))
                AbortCommand();
            return base.Disconnect();
        }

        private void AbortCommand()
        {
            // Sends an ABORT job, then removes the job file and Result.dat whatever the response
            // was; exceptions are only logged.
            try
            {
                var job = new Eu63Job(EUROMAP63Config.ShareFolder);
                var jobFileInfo = job.CreateAbortJob(EUROMAP63Config.SessionID);
                ExecuReqeuest(Eu63RequestType.EXECUTE, jobFileInfo.JobFile, EUROMAP63Config.SessionID);
                DeleteFile(jobFileInfo.JobFile);
                DeleteFile(_subResultFile);
            }
            catch (Exception ex)
            {
                Logger.ErrorException(ex);
            }
        }

        /// <summary>
        /// Returns true only when the file existed and parsed, including when the alarm list is
        /// empty, and then deletes it. Any exception, including a missing AlarmCommand object, is
        /// logged and gives false.
        /// </summary>
        private bool ReadAlarmFile(string fileName)
        {
            try
            {
                if (File.Exists(fileName))
                {
                    var alarms = AlarmDataAnalysis(fileName);
                    if (alarms != null)
                    {
                        if (alarms.Count > 0)
                        {
                            foreach (var alarm in alarms)
                            {
                                // State 1 raises the alarm: history keeps one entry per code, but
                                // AddAlarm is called for every occurrence.
                                if (alarm.ResetAlarmState == 1)//报警
                                {
                                    if (!AlarmHistory.Any(t => t.AlarmCode == alarm.AlarmCode))
                                    {
                                        AlarmHistory.Add(alarm);
                                    }
                                    AddAlarm(alarm);
                                }
                                else if (alarm.ResetAlarmState == 0)//报警信号恢复
                                {
                                    // State 0 removes every history entry with that code and
                                    // reports recovery; any other state value is ignored.
                                    var historyAlarms = AlarmHistory.Where(t => t.AlarmCode == alarm.AlarmCode).ToList();
                                    foreach (var historyAlarm in historyAlarms)
                                    {
                                        AlarmHistory.Remove(historyAlarm);
                                    }
                                    RecoveryAlarm(alarm);
                                }
                                // Pauses 50 ms after each alarm, so a file with 20 alarms takes
                                // about 1 s.
                                Thread.Sleep(50);
                            }
                        }
                        DeleteFile(fileName);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error($"{FullName}报警采集:可能未加载报警模块。错误信息{ex}");
                return false;
            }
            return false;
        }

        private void AddAlarm(Eu63AlarmParameter eu63Alarm)
        {
            // Looks up the project's AlarmCommand object and calls its AddAlarm(Dictionary)
            // through reflection; a missing object or method throws, and ReadAlarmFile catches it.
            var alarmCommandObj = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];
            var addAlarm = DynamicEmitCalls.GetMethodInvoker(alarmCommandObj.GetType().GetMethod("AddAlarm", new[] { typeof(Dictionary<string, object>) }));
            // The level is fixed to info, both values to 0, the source to this machine's name and
            // the link path to this device's full name.
            var alarmProperties = new Dictionary<string, object>
                                    {
                                        { "AlarmType",eu63Alarm.AlarmCode},
                                        {"AlarmLevel","info"},
                                        {"AlarmValue",0},
                                        {"LimitValue",0},
                                        {"AlarmSource",Environment.MachineName},
                                        {"AlarmContent",eu63Alarm.AlarmDepict},
                                        {"LinkAlarmPath",this.FullName}
                                    };
            var parameters = new object[] { alarmProperties };
            addAlarm(alarmCommandObj, parameters);
        }

        private void RecoveryAlarm(Eu63AlarmParameter eu63Alarm)
        {
            var alarmCommandObj = ServerHostManager.GetServerHost().Project.Objects["AlarmCommand"];
            // RecoveryAlarm takes the property dictionary plus a second argument, which is passed
            // as 0.
            var recoveryAlarm = DynamicEmitCalls.GetMethodInvoker(alarmCommandObj.GetType().GetMethod("RecoveryAlarm", new[] { typeof(Dictionary<string, object>), typeof(object) }));

            var alarmProperties = new Dictionary<string, object>
                                    {
                                        { "AlarmType",eu63Alarm.AlarmCode},
                                        { "LinkAlarmPath",this.FullName},
                                        { "AlarmContent",eu63Alarm.AlarmDepict },
                                     };

            var parameters = new object[] { alarmProperties, 0 };
            recoveryAlarm(alarmCommandObj, parameters);
        }

        private void GetAlarmMessage()
        {
            try
            {
                var job = new Eu63Job(EUROMAP63Config.ShareFolder);
                // The alarm job is built only to learn its data file name; no request is sent, so
                // this reads whatever file already exists under that name.
                var jobFileInfo = job.CreateAlarmJob(EUROMAP63Config.SessionID);
                try
                {
                    ReadAlarmFile(Path.Combine(EUROMAP63Config.ShareFolder, jobFileInfo.DataFile));
                }
                catch (Exception exception)
                { Logger.Error(exception.Message); }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.Message);
            }
        }

        protected override bool CanAddToReadIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            // Every address is accepted into a read package.
            return true;
        }

        /// <summary>
        /// 只读
        /// </summary>
        protected override bool CanAddToWriteIoPackage(IOPackage ioPackage, IOAddress ioAddress)
        {
            return false;
        }

        protected override CommandInfo CreateReadCommand(IOPackage ioPackage)
        {
            // Building a read command subscribes on the machine first; the package's registers
            // become the report job's parameter list.
            Subscribe(ioPackage);
            return base.CreateReadCommand(ioPackage);
        }

        private void Subscribe(IOPackage ioPackage)
        {
            try
            {
                var job = new Eu63Job(EUROMAP63Config.ShareFolder);
                // The cycle is passed in milliseconds: CycleTime 5 gives 5000.
                ReportJobFileInfo = job.CreateReportJob(ioPackage.IoAddresses.Select(t => t.Register).ToList(), EUROMAP63Config.CycleTime * 1000, EUROMAP63Config.SessionID);
                ExecuReqeuest(Eu63RequestType.EXECUTE, ReportJobFileInfo.JobFile, EUROMAP63Config.SessionID);
                // Pauses 2 s after each job request before the next step.
                Thread.Sleep(2000);
                if (EUROMAP63Config.IsAlarm)
                {
                    AlarmJobFileInfo = job.CreateAlarmJob(EUROMAP63Config.SessionID);
                    ExecuReqeuest(Eu63RequestType.EXECUTE, AlarmJobFileInfo.JobFile, EUROMAP63Config.SessionID);
                    Thread.Sleep(2000);
                }
                // Result.dat records the subscription time; Connect and Disconnect treat its
                // presence as jobs that still need aborting.
                File.WriteAllText(_subResultFile, DateTime.Now.ToString());
                _subScribeTime = DateTime.Now;
                Logger.Info(Name + "订阅成功");
            }
            catch (Exception exception)
            {
                Logger.Error(exception.ToString());
            }
        }

        private bool CheckReportFile()
        {
            var fileName = Path.Combine(EUROMAP63Config.ShareFolder, ReportJobFileInfo.DataFile);
            if (File.Exists(fileName))
            {
                // The file counts as fresh if it was written within six cycles, so CycleTime 5
                // allows 30 s. A missing or stale file is deleted, and the caller then flags a
                // resubscribe.
                if ((DateTime.Now - File.GetLastWriteTime(fileName)).TotalSeconds <= (EUROMAP63Config.CycleTime * 6))
                {
                    return true;
                }
            }
            DeleteFile(fileName);
            return false;
        }

        protected override InvokeResult InvokeReadCommand(DeviceCommand deviceCommand)
        {
            var result = new InvokeResult();
            try
            {
                // Reads only when the latest CONNECT check succeeded.
                if (_isConnected)
                {
                    if (CheckReportFile())
                    {
                        _isResubscribe = false;
                        var reg = DataAnalysis(Path.Combine(EUROMAP63Config.ShareFolder, ReportJobFileInfo.DataFile));
                        // reg is keyed by header column name; a register with no matching column
                        // throws KeyNotFoundException, which the catch below turns into a failed
                        // result.
                        UpdateIOTagValue(deviceCommand.IoPackage.IoAddresses.Select(t => new IOTagValueInfo
                        {
                            AddressId = t.TagId,
                            Value = reg[t.Register].Value,
                            QualityStamp = DataQuality.Good
                        }).ToArray());
                        result.IsSuccess = true;
                        UpdateInvokeCommandResult(deviceCommand, result);

                        //获取报警数据
                        if (EUROMAP63Config.IsAlarm)
                        {                           
                            // Uses the alarm job created in Subscribe, which exists only if
                            // IsAlarm was set at subscription time.
                            ReadAlarmFile(Path.Combine(EUROMAP63Config.ShareFolder, AlarmJobFileInfo.DataFile));                            
                        }
                    }
                    else
                    {
                        // A stale report sets all tags to empty strings with NotConnectDevice
                        // quality and leaves the resubscribe to the next timer tick.
                        _isResubscribe = true;
                        Logger.Info($"{Name} report dat file is not update");
                        UpdateIOTagValue(deviceCommand.IoPackage.IoAddresses.Select(t => new IOTagValueInfo
                        {
                            AddressId = t.TagId,
                            Value = "",
                            QualityStamp = DataQuality.NotConnectDevice
                        }).ToArray());
                        result.IsSuccess = false;
                        UpdateInvokeCommandResult(deviceCommand, result);
                    }
                }
                else
                {
                    Logger.Info($"{Name} connection interrupt");
                    result.IsSuccess = false;
                    UpdateInvokeCommandResult(deviceCommand, result);
                    // With the connection lost, the read fails and OnNeedReset is raised.
                    OnNeedReset();
                }
            }
            catch (Exception ex)
            {
                // Exceptions give a failed result carrying the message; UpdateInvokeCommandResult
                // is not called on this path.
                result.IsSuccess = false;
                Logger.Error(ex.ToString());
                result.Message = ex.Message;
            }
            return result;
        }

        private void CheckResubscribe()
        {
            if (_isResubscribe)
            {
                try
                {
                    // The flag is cleared before the work starts and set again on an exception, so
                    // the next tick retries. The 3 s pause separates the abort from the new
                    // subscription.
                    _isResubscribe = false;
                    Logger.Info(Name + "定时中止所有命令");
                    AbortCommand();
                    Thread.Sleep(3000);
                    Logger.Info(Name + "重新订阅");
                    InitIoGroupCommand();
                }
                catch
                {
                    _isResubscribe = true;
                }
            }
        }

        protected override InvokeResult InvokeWriteCommand(DeviceCommand deviceCommand)
        {
            return new InvokeResult { IsSuccess = false, Message = "eu63 is read only" };
        }

        private Dictionary<string, Eu63Parameter> DataAnalysis(string filePath)
        {
            var lines = File.ReadAllLines(filePath);
            var result = new Dictionary<string, Eu63Parameter>();
            // Before splitting, a comma between digits inside an index is swapped for this marker,
            // then restored. Example: header A,B[1,2] splits into A and B[1\n.\n2], which is
            // restored to A and B[1,2].
            string t = "\n.\n";
            var keys = Regex.Split(Regex.Replace(lines[0], @"(?<=\d{1,}),(?=\d{1,}\])", t), ",");
            var values = lines[lines.Length - 1].Split(',');
            for (int i = 0; i < values.Length; i++)
            {
                var key = keys[i].Replace(t, ",");
                if (!result.ContainsKey(key))
                {
                    result.Add(key, new Eu63Parameter());
                    result[key].Value = values[i];
                    result[key].DateTime = DateTime.Now;
                }
            }
            return result;
        }

        private List<Eu63AlarmParameter> AlarmDataAnalysis(string filePath)
        {
            // The file is renamed with a trailing 1 before reading, freeing the original name for
            // new data; the renamed copy is deleted right after it is read.
            string copyFile = filePath + "1";
            FileInfo concrete = new FileInfo(filePath);
            concrete.MoveTo(copyFile);
            var lines = File.ReadAllLines(copyFile);
            DeleteFile(copyFile);
            var result = new List<Eu63AlarmParameter>();
            string replaceString = "\"";
            for (int i = 0; i < lines.Length; i++)
            {
                var values = lines[i].Replace(replaceString, "").Split(',');
                // After quotes are removed, field 1 is the date as yyyyMMdd, field 2 the time as
                // HH:mm:ss, field 4 the state, field 5 the code and field 6 the text. A short or
                // malformed line throws and aborts the whole parse.
                DateTime dateTime = DateTime.ParseExact(values[1] + values[2], "yyyyMMddHH:mm:ss", CultureInfo.CurrentCulture);
                string alarmCode = values[5];
                // A line with the same timestamp and code as an earlier line is kept only once.
                if (result.Find(t => { return t.Datetime == dateTime && t.AlarmCode == alarmCode; }) == null)
                {
                    Logger.Trace("Eu63 Alarm " + Name + " " + lines[i]);
                    result.Add(new Eu63AlarmParameter
                    {
                        Datetime = dateTime,
                        ResetAlarmState = Convert.ToInt16(values[4]),
                        AlarmCode = alarmCode,
                        AlarmDepict = values[6],
                    });
                }
            }
            return result;
        }

        /// <summary>
        /// 主动获取当前存在的报警
        /// </summary>
        private List<Eu63AlarmParameter> GetCurrentAlarms()
        {
            Logger.Trace("获取所有报警");
            var job = new Eu63Job(EUROMAP63Config.ShareFolder);
            // Builds the job files without sending a request, waits 1 s, then parses the data file
            // they name.
            var jobFileInfo = job.CreteGetCurrentAlarmJob(EUROMAP63Config.SessionID);
            Thread.Sleep(1000);
            return AlarmDataAnalysis(Path.Combine(EUROMAP63Config.ShareFolder, jobFileInfo.DataFile));
        }

        public List<string> GetSystemPara()
        {
            var job = new Eu63Job(EUROMAP63Config.ShareFolder);
            // The GETID job is executed and given 1 s, then its data file is read line by line.
            var jobFileInfo = job.CreateGetIDJob(EUROMAP63Config.SessionID);
            ExecuReqeuest(Eu63RequestType.EXECUTE, jobFileInfo.JobFile, EUROMAP63Config.SessionID);
            Thread.Sleep(1000);
            // Null parameters are dropped and the rest are reduced to their names.
            return GetParameters(Path.Combine(EUROMAP63Config.ShareFolder, jobFileInfo.DataFile))
                .Where(t => t != null).Select(t => t?.Name ?? "").ToList();
        }

        private IEnumerable<Eu63Parameter> GetParameters(string filePath)
        {
            if (File.Exists(filePath))
            {
                var lines = File.ReadAllLines(filePath);
                foreach (var line in lines)
                {
                    // Empty lines are skipped, and semicolons are stripped before
                    // Eu63Parameter.Create parses each line; a missing file yields nothing.
                    if (line.Length > 0)
                    {
                        yield return Eu63Parameter.Create(line.Replace(";", ""));
                    }
                }
            }
        }

        private InvokeResult ExecuReqeuest(Eu63RequestType requestType, string jobFilePath, int index)
        {
            var req = new Eu63Req(index, requestType, jobFilePath);
            try
            {
                while (_isExcuting)
                {
                    Thread.Sleep(1000);
                }
                _isExcuting = true;
                // File names come from the session index padded to four digits: index 1 gives
                // SESS0001.REQ and SESS0001.RSP.
                string reqFilePath = Path.Combine(EUROMAP63Config.ShareFolder, "SESS" + index.ToString("D4") + ".REQ");
                // Taken before the request is written; a response counts only if the file was
                // written after this time.
                DateTime dtBeginTime = DateTime.Now;
                Thread.Sleep(200);
                using (FileStream fs = new FileStream(reqFilePath, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter writer = new StreamWriter(fs))
                    {
                        writer.WriteLine(req.ToString());
                    }
                }

                string rspFilePath = Path.Combine(EUROMAP63Config.ShareFolder, "SESS" + index.ToString("D4") + ".RSP");
                Thread.Sleep(1000);
                DateTime now = DateTime.Now;
                do
                {
                    try
                    {
                        // A response is accepted once the file is newer than the request and holds
                        // more than five characters. Polling stops after about 10 s, and read
                        // errors are logged and retried on the next pass.
                        if (File.Exists(rspFilePath) && dtBeginTime < File.GetLastWriteTime(rspFilePath) && File.ReadAllText(rspFilePath).Length > 5)
                        {
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error(Name + " " + ex.Message);
                    }
                    Thread.Sleep(1000);
                } while ((DateTime.Now - now).TotalSeconds < 10);
                if (File.Exists(rspFilePath))
                {
                    DateTime rspTime = File.GetLastWriteTime(rspFilePath);
                    if (dtBeginTime < rspTime)
                    {
                        string[] res1 = File.ReadAllLines(rspFilePath);
                        if (res1.Length >= 1)
                        {
                            string msg = res1[0];
                            // Success requires PROCESSED in the first line. Any other answer, an
                            // empty file or a response older than the request is logged, and the
                            // response file is deleted.
                            if (msg.Contains("PROCESSED"))
                            {
                                return new InvokeResult { IsSuccess = true, Message = "" };
                            }
                            else
                            {
                                Logger.Error(Name + " " + msg);
                            }
                        }
                        else
                        {
                            Logger.Error(Name + "响应文件无内容");
                        }
                    }
                    else
                        Logger.Error($"{Name}响应文件存在但是时间不对,Job执行时间是:{dtBeginTime},响应文件的生成时间是:{rspTime}");
                    DeleteFile(rspFilePath);
                }
                else
                {
                    Logger.Error(Name + "没有收到响应文件");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
            }
            finally
            {
                // Releasing the slot in finally lets waiting requests proceed even after an
                // exception.
                _isExcuting = false;
            }
            // All failure paths return this same message.
            return new InvokeResult { IsSuccess = false, Message = Name + "没有收到响应文件" };
        }

        private void DeleteFile(string fileDirect, string fileType)
        {
            try
            {
                string[] allfile = Directory.GetFiles(fileDirect, fileType, SearchOption.AllDirectories);
                foreach (string file in allfile)
                {
                    var openfile = new FileInfo(file);
                    // Whole hours are truncated before the comparison: a file 12.9 h old counts as
                    // 12 and stays, while one 13 h old is deleted. Errors are ignored.
                    if (((long)((DateTime.Now - openfile.CreationTime).TotalHours)) > 12)
                    {
                        File.Delete(file);
                    }
                }
            }
            catch { }
        }

        private void DeleteFile(string filePath)
        {
            try
            {
                // Blank paths and missing files are skipped; a failed delete records the path
                // instead of throwing.
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                }
            }
            catch (Exception)
            {
                _deleteFailedFiles.Add(filePath);
            }
        }

        public override void Init()
        {
            base.Init();
            // Every tag is forced to a read-only string with a cycle of CycleTime in milliseconds.
            foreach (var item in IoTags)
            {
                item.Address.Cycle = EUROMAP63Config.CycleTime * 1000;
                item.Address.RwMode = ReadWriteMode.ReadOnly;
                item.Address.DataType = IOCore.Tag.DataType.String;
            }
            _subResultFile = Path.Combine(EUROMAP63Config.ShareFolder, "Result.dat");
            // The session index is fixed to 1, so all exchanges use the SESS0001 files.
            EUROMAP63Config.SessionID = 1;
        }

        private bool CheckConnectState(int sessionIndex)
        {
            // A CONNECT request with job path CONNECT serves as the heartbeat; success means a
            // PROCESSED response arrived in time.
            var result = ExecuReqeuest(Eu63RequestType.CONNECT, "CONNECT", sessionIndex);
            return result.IsSuccess;
        }
    }
}
