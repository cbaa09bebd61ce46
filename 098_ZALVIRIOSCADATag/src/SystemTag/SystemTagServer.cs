/*
 * Keeps a tag server's built-in system tags current: clock parts, flashing booleans, test
 * integers, license limits, project details, and host memory, disk and CPU figures. The
 * constructor calls Init, which binds each known tag to a field by name and seeds the clock tags.
 * Start writes the one-time values and starts a 100 ms timer and a 1 s timer, which keep the other
 * tags current. Stop or Exit disposes both timers. A name the tag server does not supply leaves
 * its field null, so most writes are null-conditional, and both timer callbacks share this
 * instance's counters and tag fields.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.PlugIn;
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Helper.OS.Model;
namespace ZALVIRIO.SCADA.Tag.SystemTag
{
    /// <summary>
    /// Implements IController so a host can drive it through Init, Start, Stop and Exit; as a
    /// BaseObject its Parent is set to the owning TagServer.
    /// </summary>
    public class SystemTagServer : BaseObject, IController
    {
        /// <summary>
        /// 24-hour, zero-padded clock text written to the Time tag on each tick, e.g. 2:05:09 PM
        /// becomes 14:05:09.
        /// </summary>
        private const string TimeFormat = "HH:mm:ss";
        /// <summary>
        /// Year-month-day text with a four-digit year and two-digit month and day, written to the
        /// Date tag on each tick.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd";
        private readonly TagServer _tagServer;
        /// <summary>
        /// Taken from the server host in the constructor; supplies path, name, state and start
        /// time, and the Objects lookup used for the reflection calls.
        /// </summary>
        private readonly IProject _project;
        /// <summary>
        /// Calls OnTimer every 100 ms from Start until StopSystemTags disposes it; null while
        /// stopped.
        /// </summary>
        private System.Threading.Timer _systemTagTimer;
        /// <summary>
        /// Calls OnCountTimer every 1000 ms, alongside the 100 ms timer.
        /// </summary>
        private System.Threading.Timer _systemCountTimer;
        /// <summary>
        /// Tick counter for RandomBoolean, cycling 1 to 10: the 500 ms tag flips at 5 and 10, the 1
        /// s tag at 10, after which the counter drops to 0 and is incremented back to 1.
        /// </summary>
        private int _booleanRandomTimes = 1;
        /// <summary>
        /// Tick counter for RandomInt, cycling 1 to 60000; the random analog tag is written on
        /// multiples of 10, about once a second.
        /// </summary>
        private int _intRandomTimes = 1;
        private Random _intRandom = new Random();
        /// <summary>
        /// Current value of the triangle-wave tag, moving one step per tick between 0 and 100.
        /// </summary>
        private int _circleRange;
        /// <summary>
        /// Next value to publish on the sawtooth tag, running 0 to 100 before wrapping.
        /// </summary>
        private int _increaseRange;
        /// <summary>
        /// Direction of _circleRange; it flips only when the value sits at 100 or 0.
        /// </summary>
        private bool _isAscend = true;
        /// <summary>
        /// These tag fields are bound by name in InitSystemTags and stay null when the tag server
        /// has no tag of that name.
        /// </summary>
        private ITag _now;
        private ITag _year;
        private ITag _month;
        private ITag _day;
        private ITag _hour;
        private ITag _minute;
        private ITag _second;
        private ITag _date;
        private ITag _time;
        private ITag _userName;
        private ITag _newAlarm;
        private ITag _projectPath;
        private ITag _dayofWeek;
        private ITag _isAM;
        private ITag _runningTime;
        private ITag _onOff100MS;
        private ITag _onOff1s;
        private ITag _onOff5s;
        private ITag _onOff10s;
        private ITag _onOffRandom;
        private ITag _circularAnalog;
        private ITag _increaseAnalog;
        private ITag _randomAnalog;
        private ITag _onOff500MS;
        private ITag _onOff2S;
        private ITag _startTime;
        private ITag _gatewayStartTime;
        private ITag _projectName;
        private ITag _version;
        private ITag _authorizationStatus;
        private ITag _workState;
        private ITag _machineName;
        private ITag _sn;
        private ITag _osVersion;
        private ITag _ioCount;
        private ITag _tagCount;
        private ITag _deviceCount;
        private ITag _alarmCount;
        /// <summary>
        /// Times of the last 10 s, 5 s and 2 s flips. StartSystemTags resets all three to the start
        /// time, so the first flips come one full interval after Start instead of on the first
        /// tick.
        /// </summary>
        private DateTime _last10sBoolChangedTime = DateTime.MinValue;
        private DateTime _last5sBoolChangedTime = DateTime.MinValue;
        private DateTime _last2sBoolChangedTime = DateTime.MinValue;
        /// <summary>
        /// A separate Random instance drives only the OnOffRandom tag.
        /// </summary>
        private Random _randomBool = new Random();
        private ITag _maxDeviceCount;
        private ITag _maxTagCount;
        private ITag _maxUserCount;
        private ITag _interval;
        private ITag _expiryTime;
        private ITag _serviceMemory;
        private ITag _gatewayMemory;
        private ITag _gatewayAvailMemory;
        private ITag _serviceMemoryRate;
        private ITag _gatewayDiskInfo;
        private ITag _deviceRunCount;
        private ITag _deviceStandbyCount;
        private ITag _cpuLoad;
        /// <summary>
        /// 系统运行进程名称
        /// </summary>
        public static string RunProgressName = "MELLARIARun";
        /// <summary>
        /// The project is resolved before Init runs, so all tag fields are bound during
        /// construction; nothing updates until Start is called.
        /// </summary>
        public SystemTagServer(string name, TagServer server)
        {
            _project = ServerHostManager.GetServerHost().Project;
            Name = name;
            _tagServer = server;
            base.Parent = _tagServer;
            Init();
        }

        /// <summary>
        /// Excluded from Newtonsoft JSON serialization of this object; Start sets it and Stop
        /// clears it.
        /// </summary>
        [JsonIgnore]
        public bool IsRunning { get; private set; }

        public ControllerStatus Status { get; private set; }

        /// <summary>
        /// 卸载系统总貌服务
        /// </summary>
        /// <returns></returns>
        public bool Exit()
        {
            // Stop returns false when not running, so this check only skips a needless call; Exit
            // reports true either way.
            if (IsRunning)
            {
                Stop();
            }
            return true;
        }

        /// <summary>
        /// 初始化系统总貌服务
        /// </summary>
        /// <returns></returns>
        public bool Init()
        {
            InitSystemTags();
            return true;
        }

        public bool Start()
        {
            // Status passes through Starting while the one-time values are written and the timers
            // are created, then becomes Running.
            Status = ControllerStatus.Starting;
            StartSystemTags();
            IsRunning = true;
            Status = ControllerStatus.Running;
            return true;
        }

        public bool Stop()
        {
            // Without this check, StopSystemTags would act on timer fields already set to null by
            // an earlier stop.
            if (!IsRunning)
            {
                return false;
            }

            // IsRunning is cleared before the timers are disposed; Status ends at None.
            IsRunning = false;
            Status = ControllerStatus.Stopping;
            StopSystemTags();
            Status = ControllerStatus.None;
            return true;
        }

        /// <summary>
        /// 系统标签赋值
        /// </summary>
        private void InitSystemTags()
        {
            // Each system tag is matched to a field by exact, case-sensitive name, and names not
            // listed are ignored. If two tags share a name, the later one in the list takes the
            // field.
            _tagServer.GetSystemTags()
                .ForEach(tag =>
                {
                    switch (tag.Name)
                    {
                        case "Now":
                            {
                                _now = tag;
                                // The clock tags get an InitValue from the current time so they
                                // hold a value before the first tick; the integer parts are stored
                                // as ulong.
                                _now.InitValue = DateTime.Now;
                                break;
                            }
                        case "Year":
                            {
                                _year = tag;
                                _year.InitValue = (ulong)DateTime.Now.Year; break;
                            }
                        case "Mouth":
                            {
                                _month = tag;
                                _month.InitValue = (ulong)DateTime.Now.Month;
                                break;
                            }
                        case "Day":
                            {
                                _day = tag;
                                _day.InitValue = (ulong)(DateTime.Now.Day);
                                break;
                            }
                        case "Hour":
                            {
                                _hour = tag;
                                _hour.InitValue = (ulong)(DateTime.Now.Hour);
                                break;
                            }
                        case "Minute":
                            {
                                _minute = tag;
                                _minute.InitValue = (ulong)DateTime.Now.Minute;
                                break;
                            }
                        case "Second":
                            {
                                _second = tag;
                                _second.InitValue = (ulong)DateTime.Now.Second;
                                break;
                            }
                        case "Date":
                            {
                                _date = tag;
                                // The seed uses unpadded parts, so a single-digit month or day
                                // appears as one digit, whereas each tick rewrites Date with
                                // DateFormat's two-digit month and day.
                                _date.InitValue = string.Format("{0}-{1}-{2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                                break;
                            }
                        case "Time":
                            {
                                _time = tag;
                                // The seed also uses unpadded parts: at 9:05:03 it stores "9:5:3",
                                // and the first tick replaces it with "09:05:03".
                                _time.InitValue = string.Format("{0}:{1}:{2}", DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                                break;
                            }
                        case "UserName":
                            {
                                _userName = tag;
                                break;
                            }
                        case "NewAlarm":
                            {
                                _newAlarm = tag;
                                break;
                            }
                        case "ProjectPath":
                            {
                                _projectPath = tag;
                                break;
                            }
                        case "DayOfWeek":
                            {
                                _dayofWeek = tag;
                                // DayOfWeek counts from Sunday as 0 to Saturday as 6, so a
                                // Wednesday seeds 3.
                                _dayofWeek.InitValue = (ulong)((int)DateTime.Now.DayOfWeek); break;
                            }
                        case "IsAM":
                            {
                                _isAM = tag;
                                break;
                            }
                        case "RunningTime":
                            {
                                _runningTime = tag;
                                break;
                            }
                        case "OnOff100Ms":
                            {
                                _onOff100MS = tag;
                                break;
                            }
                        case "OnOff500Ms":
                            {
                                _onOff500MS = tag;
                                break;
                            }
                        case "OnOff1S":
                            {
                                _onOff1s = tag;
                                break;
                            }
                        case "OnOff2S":
                            {
                                _onOff2S = tag;
                                break;
                            }
                        case "OnOff5S":
                            {
                                _onOff5s = tag;
                                break;
                            }
                        case "OnOff10S":
                            {
                                _onOff10s = tag;
                                break;
                            }
                        case "OnOffRandom":
                            {
                                _onOffRandom = tag;
                                break;
                            }
                        case "CircularInteger":
                            {
                                _circularAnalog = tag;
                                break;
                            }
                        case "IncreaseInteger":
                            {
                                _increaseAnalog = tag;
                                break;
                            }
                        case "RandomInteger":
                            {
                                _randomAnalog = tag;
                                break;
                            }
                        case "StartTime":
                            {
                                _startTime = tag;
                                break;
                            }
                        case "GatewayStartTime":
                            {
                                _gatewayStartTime = tag;
                                break;
                            }
                        case "ProjectName":
                            {
                                _projectName = tag;
                                break;
                            }
                        case "Version":
                            {
                                _version = tag;
                                break;
                            }
                        case "AuthorizationStatus":
                            {
                                _authorizationStatus = tag;
                                break;
                            }
                        case "WorkState":
                            {
                                _workState = tag;
                                break;
                            }
                        case "MachineName":
                            {
                                _machineName = tag;
                                break;
                            }
                        case "SN":
                            {
                                _sn = tag;
                                break;
                            }
                        case "OSVersion":
                            {
                                _osVersion = tag;
                                // The OS description is written once, at construction; neither
                                // Start nor the timers refresh it.
                                _osVersion.SetSystemTagValue(ScadaEnvironment.OSCommand.GetOSDescription());
                                break;
                            }
                        case "IOCount":
                            {
                                _ioCount = tag;
                                break;
                            }
                        case "TagCount":
                            {
                                _tagCount = tag;
                                break;
                            }
                        case "DeviceCount":
                            {
                                _deviceCount = tag;
                                break;
                            }
                        case "AlarmCount":
                            {
                                _alarmCount = tag;
                                break;
                            }
                        case "MaxDeviceCount":
                            {
                                _maxDeviceCount = tag;
                                break;
                            }
                        case "MaxTagCount":
                            {
                                _maxTagCount = tag;
                                break;
                            }
                        case "MaxUserCount":
                            {
                                _maxUserCount = tag;
                                break;
                            }
                        case "Interval":
                            {
                                _interval = tag;
                                break;
                            }
                        case "ExpiryTime":
                            {
                                _expiryTime = tag;
                                break;
                            }
                        case "ServiceMemory":
                            {
                                _serviceMemory = tag;
                                break;
                            }
                        case "GatewayMemory":
                            {
                                _gatewayMemory = tag;
                                break;
                            }
                        case "GatewayAvailMemory":
                            {
                                _gatewayAvailMemory = tag;
                                break;
                            }
                        case "ServiceMemoryRate":
                            {
                                _serviceMemoryRate = tag;
                                break;
                            }
                        case "GatewayDiskInfo":
                            {
                                _gatewayDiskInfo = tag;
                                break;
                            }
                        case "DeviceRunCount":
                            {
                                _deviceRunCount = tag;
                                break;
                            }
                        case "DeviceStandbyCount":
                            {
                                _deviceStandbyCount = tag;
                                break;
                            }
                        case "CPULoad":
                            {
                                _cpuLoad = tag;
                                break;
                            }
                    }
                });
        }

        private void StartSystemTags()
        {
            // Config values are applied first, so any tag also written later in this method or by
            // the timers loses its configured value; only tags this class never writes again keep
            // it.
            SetSystemConfigSystemTag();
            // This is null when AuthorizationInfo or its LicenseInfo is null; the limits below
            // then fall back to -1 and the expiry to DateTime.MaxValue.
            var licenseInfo = SoftAuthorizationManager.AuthorizationInfo?.LicenseInfo;
            _last10sBoolChangedTime = DateTime.Now;
            _last5sBoolChangedTime = _last10sBoolChangedTime;
            _last2sBoolChangedTime = _last10sBoolChangedTime;
            _projectPath?.SetSystemTagValue(_project.ProjectFullPath);
            // Runs in the background, so the gateway start time tag may be set after Start has
            // returned.
            GetOSStartTime();
            _projectName?.SetSystemTagValue(_project.Name);
            // A fixed literal, rewritten on each Start.
            _version?.SetSystemTagValue("10.0.0.20251215100147");
            _machineName?.SetSystemTagValue(Environment.MachineName);
            _sn?.SetSystemTagValue(ScadaEnvironment.OSCommand.GetUniqueMachineCode());
            _maxDeviceCount?.SetSystemTagValue(licenseInfo?.MaxDeviceCount ?? -1);
            _maxTagCount?.SetSystemTagValue(licenseInfo?.MaxTagCount ?? -1);
            _maxUserCount?.SetSystemTagValue(licenseInfo?.MaxUserCount ?? -1);
            _expiryTime?.SetSystemTagValue(licenseInfo?.ExpiryTime ?? DateTime.MaxValue);
            _interval?.SetSystemTagValue(licenseInfo?.Interval ?? -1);
            // The tag count is read only here, once per Start, through GetCountValue with a
            // one-element argument array; the 1 s timer refreshes IO, alarm and device counts but
            // not this one.
            _tagCount?.SetSystemTagValue(GetCountValue<int>("TagCommand", "GetTagCount", new object[] { "" }));
            var serviceMemory = ScadaEnvironment.OSCommand.GetMemory(RunProgressName);
            _serviceMemory?.SetSystemTagValue(serviceMemory);
            // Memory tags are written only when GetMemoryStatus reports success; otherwise they
            // keep their previous values. The rate is service memory over total gateway memory,
            // times 100, rounded to two decimals.
            if (ScadaEnvironment.OSCommand.GetMemoryStatus(out var gatewayMemory,
                    out var gatewayAvailMemory))
            {
                _gatewayMemory?.SetSystemTagValue(gatewayMemory);
                _gatewayAvailMemory?.SetSystemTagValue(gatewayAvailMemory);
                _serviceMemoryRate?.SetSystemTagValue(Math.Round(serviceMemory / gatewayMemory * 100, 2));
            }

            if (ScadaEnvironment.OSCommand.GetDiskInfo(out var gatewayDiskInfo))
            {
                // The disk info object is published as a JSON string built by Newtonsoft.
                _gatewayDiskInfo?.SetSystemTagValue(JsonConvert.SerializeObject(gatewayDiskInfo));
            }

            // Both timers have a due time of 0, so their first callbacks run at once on
            // thread-pool threads. System.Threading.Timer can start a new callback while the
            // previous one is still running.
            _systemTagTimer = new System.Threading.Timer(OnTimer, null, 0, 100);
            _systemCountTimer = new System.Threading.Timer(OnCountTimer, null, 0, 1000);
        }

        /// <summary>
        /// 将系统设置中的值赋给系统标签
        /// </summary>
        private void SetSystemConfigSystemTag()
        {
            // Reads a "SystemTag" JSON object from the system config's extension data and writes
            // each property value to the system tag it names.
            try
            {
                var systemConfig = Common.SystemConfiguration.SystemConfigService.GetInstance().SystemConfig;
                var extensionData = systemConfig.ExtensionData;
                // A missing extension data dictionary, a missing "SystemTag" entry or an entry
                // that is not a JSON object leaves every tag unchanged.
                if (extensionData != null && extensionData.TryGetValue("SystemTag", out var token))
                {
                    if (token is not Newtonsoft.Json.Linq.JObject jObject)
                        return;
                    foreach (var item in jObject)
                    {
                        // A key is applied only if it names a project object that is an ITag
                        // flagged as a system tag; other keys are logged and skipped, and the loop
                        // carries on.
                        if (!_project.Objects.TryGetValue(item.Key, out var baseObject) || baseObject is not ITag tag || !tag.IsSysTag)
                        {
                            Common.Log.Logger.Info("SetUserConfigInitValue not fond " + item.Key);
                            continue;
                        }
                        // The value is passed on as the raw JToken taken from the config.
                        tag.SetSystemTagValue(item.Value);
                    }
                }

            }
            catch (Exception ex)
            {
                // Any exception stops the remaining keys and is logged, and StartSystemTags then
                // carries on.
                Logger.Exception(ex);
            }

        }

        /// <summary>
        /// 获取系统开机时间
        /// </summary>
        private void GetOSStartTime()
        {
            // Queries the OS boot time on a Task that is started but not awaited, so Start does
            // not wait for it.
            var now = DateTime.Now;
            var task = new Task(() =>
            {
                try
                {
                    // A failure inside the task is caught and logged as an error; the gateway
                    // start time tag then keeps its prior value.
                    _gatewayStartTime?.SetSystemTagValue(ScadaEnvironment.OSCommand.GetGatewayStartTime());
                }
                catch
                {
                    Logger.Error("获取系统开机时间失败");
                }
            });
            task.Start();
        }

        private void StopSystemTags()
        {
            // Change(-1, -1) sets both due time and period to Timeout.Infinite so no new callbacks
            // are queued, then Dispose releases the timer. The fields are nulled so a later Start
            // creates new timers.
            _systemTagTimer.Change(-1, -1);
            _systemTagTimer.Dispose();
            _systemTagTimer = null;
            _systemCountTimer.Change(-1, -1);
            _systemCountTimer.Dispose();
            _systemCountTimer = null;
        }

        /// <summary>
        /// Runs every 100 ms. It writes the clock parts, the authorization status and the AM flag,
        /// then the project run data while the project is running, then the flashing booleans and
        /// test integers. An exception skips the rest of that tick and is logged as a warning; the
        /// next tick starts over.
        /// </summary>
        private void OnTimer(object state)
        {
            try
            {
                _now?.SetSystemTagValue(DateTime.Now);
                _year?.SetSystemTagValue(DateTime.Now.Year);
                _month?.SetSystemTagValue(DateTime.Now.Month);
                _hour?.SetSystemTagValue(DateTime.Now.Hour);
                _minute?.SetSystemTagValue(DateTime.Now.Minute);
                _second?.SetSystemTagValue(DateTime.Now.Second);
                _date?.SetSystemTagValue(DateTime.Now.ToString(DateFormat));
                _time?.SetSystemTagValue(DateTime.Now.ToString(TimeFormat));
                _day?.SetSystemTagValue(DateTime.Now.Day);
                // The DayOfWeek enum value is published as a long, from Sunday 0 to Saturday 6.
                _dayofWeek?.SetSystemTagValue((long)DateTime.Now.DayOfWeek);
                // The authorization status enum is published as its byte value.
                _authorizationStatus?.SetSystemTagValue((byte)SoftAuthorizationManager.AuthorizationInfo.AuthorizationStatus);
                // Hours 0 to 11 count as AM: 11:59 gives true, 12:00 gives false.
                if (DateTime.Now.Hour >= 12)
                {
                    _isAM?.SetSystemTagValue(false);
                }
                else
                {
                    _isAM?.SetSystemTagValue(true);
                }

                // Start time, work state and running time are written only while the project is
                // Running and otherwise keep their last values. Running time is in seconds:
                // started at 08:00:00 and now 08:01:30 gives 90.
                if (_project.State == ProjectState.Running)
                {
                    _startTime?.SetSystemTagValue(_project.StartTime);
                    _workState?.SetSystemTagValue((int)_project.State);
                    _runningTime?.SetSystemTagValue((DateTime.Now - _project.StartTime).TotalSeconds);
                }
                // RandomBoolean runs first, so an exception inside it also skips RandomInt for
                // that tick.
                RandomBoolean();
                RandomInt();
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
        }

        /// <summary>
        /// Runs every 1000 ms and relies on GetCountValue returning 0 rather than throwing when a
        /// count cannot be read.
        /// </summary>
        private void OnCountTimer(object state)
        {
            UpdateCount();
        }
        private void UpdateCount()
        {
            // Refreshes IO, alarm and device counts from the project's command objects. It then
            // rewrites the license limits, so a license change shows up within about a second,
            // with the same -1 and DateTime.MaxValue fallbacks as at Start.
            _ioCount?.SetSystemTagValue(GetCountValue<int>("IOCommand", "GetIOTagCount"));
            _alarmCount?.SetSystemTagValue(GetCountValue<int>("AlarmCommand", "GetAlarmCount"));
            _deviceCount?.SetSystemTagValue(GetCountValue<int>("IOCommand", "GetDeviceCount", new object[] { "" }));
            var licenseInfo = SoftAuthorizationManager.AuthorizationInfo?.LicenseInfo;
            _maxDeviceCount?.SetSystemTagValue(licenseInfo?.MaxDeviceCount ?? -1);
            _maxTagCount?.SetSystemTagValue(licenseInfo?.MaxTagCount ?? -1);
            _maxUserCount?.SetSystemTagValue(licenseInfo?.MaxUserCount ?? -1);
            _expiryTime?.SetSystemTagValue(licenseInfo?.ExpiryTime ?? DateTime.MaxValue);
            _interval?.SetSystemTagValue(licenseInfo?.Interval ?? -1);
        }
        /// <summary>
        /// 获取数量
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="commandName"></param>
        /// <param name="methodName"></param>
        /// <param name="paras"></param>
        /// <returns></returns>
        private T GetCountValue<T>(string commandName, string methodName, object[] paras = null)
        {
            // Looks up a command object by name in the project's Objects and finds a public method
            // by name with Type.GetMethod. It calls that method through an invoker from
            // DynamicEmitCalls and casts the result to T. A missing object or method gives
            // default(T), which is 0 for int. Any exception, including a failed cast or an
            // ambiguous overload match, is logged as a warning and also gives default(T).
            try
            {
                if (_project.Objects.ContainsKey(commandName))
                {
                    var baseObject = _project.Objects[commandName];
                    var methodInfo = baseObject.GetType().GetMethod(methodName);
                    if (methodInfo != null)
                    {
                        // When the caller passes no arguments, paras stays null, which suits
                        // parameterless methods such as GetIOTagCount.
                        return (T)DynamicEmitCalls.GetMethodInvoker(methodInfo).Invoke(baseObject, paras);
                    }
                }
                return default(T);
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return default(T);
            }
        }
        /// <summary>
        /// 生成随机布尔
        /// </summary>
        private void RandomBoolean()
        {
            // Called once per 100 ms tick. The 100 ms, 500 ms and 1 s tags flip on tick counts;
            // the 2 s, 5 s and 10 s tags flip on elapsed wall-clock time. Each slower branch also
            // does periodic work: CPU load every 2 s, the random boolean every 5 s, and memory,
            // disk and device statistics every 10 s. Each flip reads the tag's current Value as a
            // bool and writes its negation.
            _onOff100MS?.SetSystemTagValue(!(bool)_onOff100MS.Value);
            if (_booleanRandomTimes % 5 == 0)
            {
                _onOff500MS?.SetSystemTagValue(!(bool)_onOff500MS.Value);
            }

            if (_booleanRandomTimes % 10 == 0)
            {
                _onOff1s?.SetSystemTagValue(!(bool)_onOff1s.Value);
                // Resetting at 10 keeps the counter within 1 to 10: it becomes 0 here and 1 after
                // the increment at the end.
                _booleanRandomTimes = 0;
            }

            // The elapsed-time checks tie these periods to the clock rather than to the tick
            // count, so delayed ticks do not stretch them.
            if ((DateTime.Now - _last2sBoolChangedTime).TotalMilliseconds >= 2000)
            {
                _onOff2S?.SetSystemTagValue(!(bool)_onOff2S.Value);
                _last2sBoolChangedTime = DateTime.Now;
                _cpuLoad?.SetSystemTagValue(ScadaEnvironment.OSCommand.GetCpuLoad());
            }

            if ((DateTime.Now - _last5sBoolChangedTime).TotalMilliseconds >= 5000)
            {
                _onOff5s?.SetSystemTagValue(!(bool)_onOff5s.Value);
                _last5sBoolChangedTime = DateTime.Now;
                // Next(0, 1000) returns 0 to 999, and only 501 to 999 count as on, so true comes
                // up 499 times in 1000.
                var offRandom = _randomBool.Next(0, 1000);
                _onOffRandom?.SetSystemTagValue(offRandom > 500);
            }

            if ((DateTime.Now - _last10sBoolChangedTime).TotalMilliseconds >= 10000)
            {
                _onOff10s?.SetSystemTagValue(!(bool)_onOff10s.Value);
                var serviceMemory = ScadaEnvironment.OSCommand.GetMemory(RunProgressName);
                _serviceMemory?.SetSystemTagValue(serviceMemory);

                if (ScadaEnvironment.OSCommand.GetMemoryStatus(out var gatewayMemory,
                        out var gatewayAvailMemory))
                {
                    _gatewayMemory?.SetSystemTagValue(gatewayMemory);
                    _gatewayAvailMemory?.SetSystemTagValue(gatewayAvailMemory);
                    _serviceMemoryRate?.SetSystemTagValue(Math.Round(serviceMemory / gatewayMemory * 100, 2));
                }
                if (ScadaEnvironment.OSCommand.GetDiskInfo(out var gatewayDiskInfo))
                {
                    _gatewayDiskInfo?.SetSystemTagValue(JsonConvert.SerializeObject(gatewayDiskInfo));
                }

                try
                {
                    // Device statistics are read by reflection on the IOCommand object: a
                    // List<int> result gives running devices at index 1 and standby devices at
                    // index 2. Any exception here is swallowed, and both tags keep their prior
                    // values.
                    var baseObject = _project.Objects["IOCommand"];
                    if (baseObject != null)
                    {
                        var result = baseObject.GetType().GetMethod("GetDeviceStatistics").Invoke(baseObject, null);
                        if (result is System.Collections.Generic.List<int> statisticResult)
                        {
                            _deviceRunCount.SetSystemTagValue(statisticResult[1]);
                            _deviceStandbyCount.SetSystemTagValue(statisticResult[2]);
                        }
                    }
                }
                catch
                {
                    //ignore
                }
                // The stamp is taken after the memory, disk and device work, so the next 10 s
                // period counts from when this one finished.
                _last10sBoolChangedTime = DateTime.Now;
            }

            // The increment comes last, so the modulo checks above see the value counted for this
            // tick.
            _booleanRandomTimes++;
        }
  
        /// <summary>
        /// Called once per 100 ms tick. Starting from 0 and ascending, the triangle tag publishes
        /// 1, 2 … 100, 99 … 0, 1 …, a 200-tick cycle of about 20 s.
        /// </summary>
        private void RandomInt()
        {
            if (_circleRange == 100)
            {
                _isAscend = false;
            }
            else if (_circleRange == 0)
            {
                _isAscend = true;
            }

            if (_isAscend)
            {
                _circleRange++;
            }
            else
            {
                _circleRange--;
            }

            _circularAnalog?.SetSystemTagValue(_circleRange);

            // The sawtooth publishes 0 through 100; when the counter reaches 101 it is reset here
            // before publishing, giving a 101-tick cycle of about 10.1 s.
            if (_increaseRange == 101)
            {
                _increaseRange = 0;
            }

            _increaseAnalog?.SetSystemTagValue(_increaseRange);
            _increaseRange++;
            if (_intRandomTimes % 10 == 0)
            {
                // Next(0, 100) returns 0 to 99, written every 10 ticks, so about once a second.
                _randomAnalog?.SetSystemTagValue(_intRandom.Next(0, 100));
            }

            // 60000 is a multiple of 10, so the reset comes after that tick's random write. The
            // counter then becomes 1 and the next write falls at 10, keeping the 10-tick spacing
            // unbroken.
            if (_intRandomTimes.Equals(60000))
            {
                _intRandomTimes = 0;
            }

            _intRandomTimes++;
        }
    }
}
