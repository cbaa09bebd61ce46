/*
 * Runs a background watchdog that checks every 10 seconds whether the listener process is alive,
 * answering heartbeats and within its memory limits, and restarts it when a check fails.
 * GetInstance builds the single instance only when the global configuration enables monitoring,
 * and the constructor starts the Listen thread. Listen calls CheckIsRun, CheckHearbeatIsNormal,
 * Check and ClientSendMesssage in that order. ClientSendMesssage refreshes LastReceivedMsgTime on
 * each successful heartbeat, and the heartbeat check reads it. Restart resets the shared timers,
 * counters and memory samples so that every check starts fresh after a restart.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Object;
using ZALVIRIO.SCADA.Common.SystemConfiguration;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Gateway.Monitor
{
    /// <summary>
    /// 监听程序监听类
    /// </summary>
    public class ListenMonitor : BaseObject, IDisposable
    {
        /// <summary>
        /// Single instance; it stays null when monitoring is disabled or reading the configuration
        /// throws.
        /// </summary>
        private static ListenMonitor _instance;

        // 运行内存栈
        private ConcurrentStack<double> _cpuStack = new ConcurrentStack<double>();
        /// <summary>
        /// Holds consecutive over-limit memory readings. MemoryCheck empties it as soon as a
        /// reading is within the limit, so its count is a run length.
        /// </summary>
        private ConcurrentStack<double> _memoryStack = new ConcurrentStack<double>();
        /// <summary>
        /// Global configuration, loaded in GetInstance. Listen reads ListenerCheckConfig from it on
        /// every pass.
        /// </summary>
        private static SystemConfig _config;
        // CPU信息
        private TimeSpan _prevCpuTime = TimeSpan.Zero;
        /// <summary>
        /// 内存采样间隔
        /// </summary>
        private DateTime _memorySampleInterval = DateTime.Now;
        // cpu采样间隔
        private DateTime _cpuSampleInterval = DateTime.Now;
        // 运行应用启动时的内存
        private long _startedMemory { get; set; }
       
        // 是否发生了致命异常
        public bool IsFatalException { get; set; }
        /// <summary>
        /// 监听线程对象
        /// </summary>
        private Thread _listenThread { get; set; }
        //上一次消息接收时间
        private DateTime _lastReceivedMsgTime;

        /// <summary>
        /// Set by CheckIsRun on each pass. ClientSendMesssage reads it to decide whether a restart
        /// request can reach the listener.
        /// </summary>
        public bool _isMonitorRunning { get; set; }

        //扫描日志时间
        private DateTime _lastScanLogTime { get; set; } = DateTime.Now;
        /// <summary>
        /// 监听程序进程名
        /// </summary>
        public static string ListenRunServiceProgressName { get; set; }=  "MELLARIAListener";

        /// <summary>
        /// The initializer runs once, at type initialization. Later changes to
        /// ListenRunServiceProgressName do not update this value unless it is set again, as the
        /// constructor does on Linux.
        /// </summary>
        public static string ListenRunServiceExeName { get; set; }= $"{ListenRunServiceProgressName}.exe";
        /// <summary>
        /// 是否监听监听程序的状态
        /// </summary>
        public static bool EnableListenMonitor { get; set; }=true;

        /// <summary>
        /// The getter always returns the fixed monitor name, whatever the setter passed to the base
        /// class.
        /// </summary>
        public override string Name
        {
            get => "MELLARIAListenMonitor";
            set => base.Name = value;
        }


        /// <summary>
        /// 获取监听实例
        /// </summary>
        /// <returns></returns>
        public static ListenMonitor GetInstance()
        {
            //存在性判断
            if (_instance == null)
            {
                // Any failure while reading the configuration is logged, and the method then
                // returns null. Callers must handle a null instance.
                try
                {
                    //获取全局配置文件
                    _config = SystemConfigService.GetInstance().SystemConfig;
                    //判断是否开启监听服务
                    if (_config.EnableMortoring)
                    {
                        _instance = new ListenMonitor();
                    }
                    else
                        Logger.Info("全局配置文件未开启监听服务！");
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
            // Returns null when monitoring is disabled in the configuration.
            return _instance;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        private ListenMonitor()
        {
            //判断当前系统平台Linux
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                // On Linux the listener is started as a .dll, so Restart builds its path from the
                // .dll name instead of the .exe name.
                ListenRunServiceProgressName = "MELLARIAListener";
                ListenRunServiceExeName = $"{ListenRunServiceProgressName}.dll";
            }
            // The instance is stored before the thread starts, so the static reference is set by
            // the time Listen first runs.
            _instance = this;
            // The background thread lets the process exit without waiting for the endless Listen
            // loop.
            _listenThread = new Thread(Listen);
            _listenThread.IsBackground = true;
            _listenThread.Start();
        }
        // 运行了的心跳消息
        private bool _oldHeartbeatStatus;

        // 是否已发送启用监听的消息
        private bool _sendEnableMortoringStatus;

        /// <summary>
        /// Runs one heartbeat exchange with the listener, or, when a fatal exception has been
        /// flagged, asks the listener to restart the runtime instead.
        /// </summary>
        public void ClientSendMesssage()
        {
            try
            {
                //判断是否发生了致命异常
                if (!IsFatalException)
                {
                    //向服务器发送监听请求
                    var result = MonitorHelper.ExecRemoteMethod<InvokeMessage>("ReceiveHeartbeat");
                    // A failed or null reply sets _oldHeartbeatStatus to false, so the WebAPI
                    // address is sent again after the next successful heartbeat.
                    if (result != null && result.IsSuccess)
                    {
                        // The setter also resets the heartbeat timeout counter that
                        // CheckHearbeatIsNormal uses.
                        LastReceivedMsgTime = DateTime.Now;
                        // EnableMotor is sent until the listener acknowledges it once, and never
                        // again after that.
                        if (!_sendEnableMortoringStatus)
                        {
                            var result2 = MonitorHelper.ExecRemoteMethod<InvokeMessage>("EnableMotor");
                            if (result2 != null && result2.IsSuccess)
                            {
                                _sendEnableMortoringStatus = true;
                            }
                        }
                        // In this branch result.IsSuccess is true, so the condition holds when the
                        // previous heartbeat was not successful or the listener asks for the
                        // address with "NeedSendWebAPI". Because && binds before ||, the null
                        // check applies only to the second part.
                        if ( _oldHeartbeatStatus != result.IsSuccess
                             || !string.IsNullOrEmpty(result.ReturnBody) && result.ReturnBody== "NeedSendWebAPI")
                        {
                            // Waits at most 5 seconds. If sending takes longer, the loop moves on
                            // and the task still updates _oldHeartbeatStatus when it finishes.
                            Task.Factory.StartNew(() =>
                            {
                                _oldHeartbeatStatus = SendWebApiInfo();
                            }).Wait(5000);
                        }
                    }
                    else
                    {
                        _oldHeartbeatStatus = false;
                    }
                }
                else
                {
                    // The restart request is sent only if the listener process was found on the
                    // latest CheckIsRun.
                    var reason = "运行时发生异常，请求监听程序重启运行时";
                    if (_isMonitorRunning)
                    {
                        // 通知监听程序执行重启命令
                        MonitorHelper.ExecuteMethod("RestartRun", reason);
                    }
                    else
                    {
                        Logger.Trace($"监听程序未在运行，因此不发送消息给监听程序：要发送的消息：{reason}");
                    }
                    // The flag is cleared whether or not the request was sent, so one fatal
                    // exception produces at most one restart request.
                    IsFatalException = false;
                    _oldHeartbeatStatus = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception counts as a lost heartbeat, so the WebAPI address is resent after
                // the next successful heartbeat.
                _oldHeartbeatStatus = false;
                Logger.Trace(ex.Message);
            }
        }
        /// <summary>
        /// 发送firstWebApi.IP和firstWebApi.port给监听程序
        /// </summary>
        /// <returns></returns>
        private bool SendWebApiInfo()
        {
            // Returns true only when the listener confirms that it received the address. A missing
            // DataServiceCommand object or any exception returns false.
            bool state = false;
            try
            {
                IBaseObject obj = null;
                // The object is looked up by key in the current project's objects. Its
                // GetWebAPIIPPort method is then invoked through reflection, and the result is
                // forwarded as is.
                if (ServerHostManager.GetServerHost()?.Project?.Objects != null &&
                    ServerHostManager.GetServerHost().Project.Objects.ContainsKey("DataServiceCommand"))
                    obj = ServerHostManager.GetServerHost()?.Project?.Objects["DataServiceCommand"];
                if (obj != null)
                {
                    Logger.Trace("运行时获取WebapiIP端口");
                    var methodInfo = obj?.GetType()?.GetMethod("GetWebAPIIPPort");
                    var v = DynamicEmitCalls.GetMethodInvoker(methodInfo)
                        ?.Invoke(obj, null);
                    //发送WebApi IP和端口到监听程序
                    var result = MonitorHelper.ExecRemoteMethod<InvokeMessage>("ReceiveWebApiIpPort", new object[] { v });
                    if (result != null)
                        state = result.IsSuccess;
                }
                else
                {
                    Logger.Info("DataServiceCommand 不存在");
                }
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
            }
            Logger.Trace($"运行时发送WebapiIP端口完成 {state}");
            return state;
        }
        
        /// <summary>
        /// 监听方法
        /// </summary>
        private void Listen()
        {
            // Each pass is wrapped in try/catch, so an exception in one check is logged and the
            // loop keeps running after the 10-second sleep.
            while (true)
            {
                try
                {
                    if (EnableListenMonitor)
                    {
                        // Set to false when the listener process is absent. The heartbeat and
                        // memory checks and the heartbeat send are then skipped for this pass.
                        var isSendMessage = true;

                        //检查监听程序是否在运行，如果没有在运行那么需要重启运行时
                        if (!CheckIsRun())
                        {
                            isSendMessage = false;
                            Logger.Trace("监听程序未在运行");
                            //Linux暂不重启监听
                            if (!ScadaEnvironment.IsLinux())
                            {
                                // On Linux a missing listener is only logged and is not restarted.
                                Restart("监听程序未在运行");
                            }
                        }
                        //判断连续心跳在指定时间内未接受到则重启
                        if (isSendMessage && !CheckHearbeatIsNormal())
                        {
                            // Heartbeat failure and memory failure are exclusive branches, so at
                            // most one of them triggers a restart per pass. The heartbeat is still
                            // sent afterwards in the same pass.
                            Restart("与监听程序的心跳不正常");
                        }
                        else if (isSendMessage && !Check(_config.ListenerCheckConfig))
                        {
                            Restart("监听程序正尝试重启!");
                        }

                        if (isSendMessage)
                        {
                            ClientSendMesssage();
                        }
                        else
                        {
                            Logger.Trace("监听程序未在运行,不发送心跳信息");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
                Thread.Sleep(TimeSpan.FromSeconds(10.0));
            }
        }

        /// <summary>
        /// 检测监听程序是否处于运行状态
        /// </summary>
        /// <returns></returns>
        private  bool CheckIsRun()
        {
            // Starts as true, so an exception while listing processes counts as "running".
            bool result = true;
            try
            {
                var process = ScadaEnvironment.OSCommand.GetProcesses(ListenRunServiceProgressName);
                if (process == null || process.Count <= 0)
                {
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            // The result is stored for ClientSendMesssage, which decides from it whether a restart
            // request can be sent.
            _isMonitorRunning = result;
            return result;
        }

        /// <summary>
        /// 最新收到监听程序回复消息的时间
        /// </summary>
        private DateTime LastReceivedMsgTime
        {
            get => _lastReceivedMsgTime;
            set
            {
                // The counter is reset only when the time actually changes. CheckHearbeatIsNormal
                // writes the field directly so that it keeps its count.
                if (value != _lastReceivedMsgTime)
                {
                    _lastReceivedMsgTime = value;
                    _heartbeatTimeoutCount = 0;
                }
            }
        }

        /// <summary>
        /// 心跳记录间隔
        /// </summary>
        private int _heartbeatTimeoutCount { get; set; }
        /// <summary>
        /// 检测心跳状态
        /// </summary>
        /// <returns></returns>
        private bool CheckHearbeatIsNormal()
        {
            // With the 10-second loop, each 60 seconds without a reply adds one timeout, and the
            // second timeout fails the check. Example: no reply for about 120 seconds gives a
            // count of 2, so the method returns false and Listen restarts the listener.
            bool state = true;
            if ((DateTime.Now - LastReceivedMsgTime).TotalSeconds > 60)
            {
                _heartbeatTimeoutCount++;
                // Moving the reference time forward makes the next timeout need another full 60
                // seconds. Writing the field directly bypasses the setter, which would reset the
                // counter.
                _lastReceivedMsgTime = DateTime.Now;
            }
            if (_heartbeatTimeoutCount >= 2)
            {
                state = false;
            }
            return state;
        }
       
        /// <summary>
        /// 逐级检测
        /// </summary>
        /// <returns></returns>
        private bool Check(ListenerCheckConfig config)
        {
            // A return value of true means no restart is needed. Only ExternalException is caught
            // here, and other exceptions reach the catch in Listen.
            bool isReStart = true;
            try
            {
                //处于默认检测条件
                if (config.DefaultCheck)
                {
                    //是否大于2G
                    isReStart = DefaultMemoryCheck();
                }
                else
                {
                    //本地获取距离上次内存检测的时间
                    var memTimeSpan = ProcessManager.Duration(DateTime.Now, _memorySampleInterval);
                    // A memory sample is taken only after ListenMemoryFrequency has elapsed since
                    // the previous one. Between samples the check passes.
                    if (memTimeSpan >= config.ListenMemoryFrequency)
                    {
                        return MemoryCheck(config);
                    }
                    else
                    {
                        return isReStart;
                    }
                }
                return isReStart;
            }
            catch (ExternalException ex)
            {
               Logger.Trace(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 默认内存检测
        /// </summary>
        /// <returns></returns>
        private bool DefaultMemoryCheck()
        {
            bool result = true;
            try
            {
                var process = ScadaEnvironment.OSCommand.GetProcesses(ListenRunServiceProgressName);
                // With no listener process the check passes, and only the first matching process
                // is examined.
                if (process == null || process.Count <= 0) return result;
                var p = process[0];
                // Integer division rounds down to whole GiB. Example: 2,147,483,648 bytes gives 2
                // and fails the check, while 2,000,000,000 bytes gives 1 and passes.
                if (p.WorkingSet64 / 1024 / 1024 / 1024 >= 2)
                {
                    Logger.Info("监听程序运行内存大于2G");
                    result = false;
                }

            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return result;
        }
        /// <summary>
        /// 非默认内存检测
        /// </summary>
        /// <param name="config"></param>
        /// <returns></returns>
        private bool MemoryCheck(ListenerCheckConfig config, bool test = false)
        {
            //初始化分配内存时间间隔
            _memorySampleInterval = DateTime.Now;
            // In test mode memory stays NaN. Any comparison with NaN is false, so the reading
            // counts as within the limit and the stack is cleared.
            var memory = double.NaN;
            if (!test)
            {
                //获取监听程序占用内存
                memory = ScadaEnvironment.OSCommand.GetMemory(ListenRunServiceProgressName);
            }

            //如果内存大于限制内存
            if (memory > config.MemoryLimit)
            {
                Logger.Warn("Listen process current memory:" + Convert.ToInt32(memory) + "Mb;limit value:" + config.MemoryLimit +
                            "Mb");
                //记录超限内存
                _memoryStack.Push(memory);
                // A restart needs more than MemoryRiseTimes consecutive over-limit samples.
                // Example: with MemoryRiseTimes = 3, the fourth reading in a row above MemoryLimit
                // returns false.
                if (_memoryStack.Count > config.MemoryRiseTimes)
                {
                    _memoryStack?.Clear();
                    Logger.Warn("监听程序内存连续超过限制内存次数" + config.MemoryRiseTimes + "次,准备重启监听程序!");
                    return false;
                }
            }
            else
            {
                // A single reading within the limit ends the run, so the counting starts again
                // from zero.
                _memoryStack?.Clear();
            }
            return true;
        }


        /// <summary>
        /// 重启监听程序运行实例
        /// </summary>
        public void Restart(string reason)
        {
            try
            {
                // The stacks are cleared first, so over-limit counts from before the restart do
                // not carry over.
                _memoryStack.Clear();
                _cpuStack.Clear();
                Logger.Info("（" + reason + "）运行时重启监听程序");
                // The listener path is the application base directory plus
                // ListenRunServiceExeName, which is .exe or .dll depending on the platform.
                ScadaEnvironment.OSCommand.GatewayRestart(AppDomain.CurrentDomain.BaseDirectory + ListenRunServiceExeName, reason, "MELLARIAMonitor");
            }
            catch (Exception ex)
            {
                Logger.Info("（" + reason + "）运行时重启监听程序，出现异常");
                Logger.Exception(ex);
            }
            finally
            {
                // The reset runs even if the restart throws. Setting LastReceivedMsgTime through
                // its setter also zeroes the heartbeat timeout counter, giving the new listener a
                // full window.
                _memorySampleInterval = DateTime.Now;
                _cpuSampleInterval = DateTime.Now;
                LastReceivedMsgTime =
                    DateTime.Now;
                _prevCpuTime = TimeSpan.Zero;
                _oldHeartbeatStatus = false;
                _lastScanLogTime = DateTime.Now;
            }
        }

        /// <summary>
        /// 释放对象
        /// </summary>
        public override void Dispose()
        {
            // The socket client used for the listener connection is disposed before the base
            // object.
            MonitorHelper.GetSocketClientInstance().Dispose();
            base.Dispose();
        }
    }
}
