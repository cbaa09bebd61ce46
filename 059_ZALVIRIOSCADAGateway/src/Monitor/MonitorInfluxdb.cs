/*
 * Watches an InfluxDB process from a background thread and restarts the InfluxDB Windows service
 * when the process is missing, when its memory stays above a configured limit for too many
 * consecutive samples, or when cache files grow too fast for too many consecutive scans.
 * GetInstance lazily creates one shared instance. Its constructor finds and loads the JSON config
 * and then starts Listen, which polls every ten seconds. Listen calls CheckRuning first, then
 * CheckOffFiles and MemoryCheck. A restart goes from RestartRun through StopRun to RestarService.
 * The counters _IncrCunt, _memoryStack and _lastFilesCount carry state from one poll to the next.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Helper;

namespace ZALVIRIO.SCADA.Gateway.Monitor
{
    public class MonitorInfluxdb : IDisposable
    {

        /// <summary>
        /// 重启influxd运行进程程序名
        /// </summary>
        public static string RunProgressName = "influxd";

        /// <summary>
        /// 影响influxdb运行的带后缀名的执行文件
        /// </summary>
        public static string RunExeName = RunProgressName + ".exe";

        /// <summary>
        /// 服务端要推送的数据标识
        /// </summary>
        public const string NeedSendWebAPI = nameof(NeedSendWebAPI);

        /// <summary>
        /// Backing field for Config. CheckOffFiles and MemoryCheck read it directly, so they rely
        /// on Listen having touched Config.Check first, which creates a default object when none
        /// was loaded.
        /// </summary>
        private MonitorConfig _config;


        /// <summary>
        /// Counts consecutive scans whose file count rose by more than FileIncrease. It drops to 0
        /// on a smaller rise or after it triggers a restart.
        /// </summary>
        private int _IncrCunt = 0;

        private string _configFilePath;

        private Thread _listenThread;

        private static MonitorInfluxdb _instance;

        /// <summary>
        /// Counts consecutive memory samples above the limit. MemoryCheck resets it on a sample
        /// within the limit, and ResetPrivateData resets it after a stop.
        /// </summary>
        private int _memoryStack;

        /// <summary>
        /// Starts at 0, so the first scan counts the whole file total as its increase.
        /// </summary>
        private int _lastFilesCount;//上一次离线文件查出数量


        private string _offFilesPath;
        public MonitorConfig Config
        {
            get
            {
                return _config ?? (_config = new MonitorConfig());
            }
            set { _config = value; }
        }

        /// <summary>
        /// If the constructor throws, the error is logged and null is returned, and the next call
        /// tries to construct again.
        /// </summary>
        public static MonitorInfluxdb GetInstance()
        {
            if (_instance == null)
            {
                try
                {
                    _instance = new MonitorInfluxdb();
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
            //先不考虑多线程访问的问题吧
            return _instance;
        }

        /// <summary>
        /// Influxdb的服务名
        /// </summary>
        private readonly string InfludbService = "InfluxDB";
        private ServiceController service;
        /// <summary>
        /// 是否正常监控
        /// </summary>
        /// <value><c>true</c> if enable motoring; otherwise, <c>false</c>.</value>
        public bool EnableMotoring { get; set; } = true;

       

        private DateTime _lastScanLogTime { get; set; } = DateTime.Now;

        private TimeSpan _prevCpuTime = TimeSpan.Zero;
        private DateTime _memorySampleInterval = DateTime.Now;
        private DateTime _cpuSampleInterval = DateTime.Now;
        private DateTime _runnerStart = DateTime.Now;

        public MonitorInfluxdb()
        {
            // GetParent of the assembly file gives its directory, so project.Parent, used below,
            // is the directory one level above the assembly.
            DirectoryInfo project = System.IO.Directory.GetParent(Assembly.GetExecutingAssembly().Location);
            string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            _configFilePath = Path.Combine(dir, "MonitorInfluxdb.config");
            if (!File.Exists(_configFilePath))
            {
                _configFilePath = Path.Combine(project.Parent.FullName, "MonitorInfluxdb.config");
                if (!File.Exists(_configFilePath))
                {
                    Logger.Warn("服务端：配置文件不存在（" + _configFilePath + "）");
                    // Returning here leaves service null and starts no listener thread, so the
                    // instance exists but never monitors anything.
                    return;
                }
            }

            Load(_configFilePath);
            service = new ServiceController(InfludbService);
            // These names are static, so reassigning them on Linux changes the process name used
            // by every lookup and kill in this class.
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                RunProgressName = "influxd";
                RunExeName = $"{RunProgressName}.dll";
            }
            _listenThread = new Thread(Listen);
            // Runs as a background thread so the endless Listen loop does not keep the host
            // process alive.
            _listenThread.IsBackground = true;
            _listenThread.Start();
            Logger.Info("MonitorInfluxdb started");
        }


        public bool Load(string fileName)
        {
            if (!File.Exists(fileName))
            {
                return false;
            }

            string json = File.ReadAllText(fileName);
            // The deserialized object replaces any earlier Config as a whole.
            Config = JsonConvert.DeserializeObject<MonitorConfig>(json);
            return true;
        }

        private void Listen()
        {
            while (true)
            {
                try
                {
                    if (!Config.Check)
                    {
                        Thread.Sleep(TimeSpan.FromSeconds(10));
                        // The continue skips the sleep at the bottom, so a disabled check still
                        // waits only ten seconds per round.
                        continue;
                    }
                    bool isRuning = true;
                    if (!CheckRuning("循环监听influxd"))
                    {
                        isRuning = false;
                        // A missing process leads to a service restart only when AutoStart is 1;
                        // with any other value the loop just reports and waits.
                        if (Config.AutoStart == 1)
                        {
                            RestarService();
                        }                        
                    }
                    else if (isRuning)
                    {
                        // CheckOffFiles runs first. When it returns true, MemoryCheck is skipped
                        // for that round, and the restart then clears _memoryStack through
                        // StopRun.
                        if (CheckOffFiles() || !MemoryCheck(Config.MonitorMemoryFrequency))
                        {
                            RestartRun("Influxdb内存或离线数据出现异常,正尝试重启Influxdb");
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in a round is logged and the loop keeps polling.
                    Logger.Exception(ex);
                }
                Thread.Sleep(TimeSpan.FromSeconds(10));
            }
        }

        /// <summary>
        /// 重启监控到的运行进程
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        public InvokeMessage RestartRun(string reason)
        {
            InvokeMessage result = new InvokeMessage() { IsSuccess = false };
            try
            {
                Logger.Info($"（{reason}）监听服务重启influxd");
                // The result of StopRun is not inspected, so success here means only that no
                // exception escaped.
                StopRun(reason);
                _lastScanLogTime = DateTime.Now;
                result.IsSuccess = true;
            }
            catch (Exception ex)
            {
                string errorMsg = $"（{reason}）监听服务重启influxd，出现异常";
                Logger.Info(errorMsg);
                Logger.Exception(ex);
                result.ErrorMsg = errorMsg;
            }
            return result;
        }


        //从 docker 拉去的 Influxdb 初始化创建一个库（databast）后，开启了一个定时任务为离线数据生成生成文件
        //而这个文件是不会减少的，导致内存满了，Influxdb 开启一个新进程，然后这时候内存里面有一个 1G 左右的进程
        //但是只要不关闭这个docker镜像，这个进程永远存在，只会多开新进程
        private bool CheckOffFiles()
        {
            // A FileIncrsFlow of 0 turns this check off.
            if (_config.FileIncrsFlow == 0)
            {
                return false;
            }

            int offFiles = GetOffFiles();
            // With FileIncrease 10, FileIncrsFlow 2 and counts 100, 115, 130, the increases are
            // 100, 15 and 15. The counter goes 1, 2, 3, and 3 > 2 asks for a restart. So
            // FileIncrsFlow+1 consecutive rises are needed, and a falling count gives a negative
            // increase that resets the counter.
            int increase = offFiles - _lastFilesCount;
            _lastFilesCount = offFiles;
            if (increase > _config.FileIncrease)
            {
                _IncrCunt++;
            }
            else
            {
                _IncrCunt = 0;
            }
            if (_IncrCunt > _config.FileIncrsFlow)
            {
                Logger.Warn($"离线文件增长异常，增长次数{_IncrCunt}，需重启Influxdb进程");
                _IncrCunt = 0;
                return true;
            }
            return false;
        }

        private int GetOffFiles()
        {
            int result = 0;
            string startFile = ServerHostManager.GetStartupProject();
            if (string.IsNullOrEmpty(startFile))
            {
                // Without a startup project the count is 0, which reads as no growth or a drop.
                return 0;
            }
            string projectPath = Path.GetDirectoryName(startFile);
            if (Directory.Exists(projectPath))
            {
                //Runtime/Caches/energy/conversion/201912040035
                _offFilesPath = Path.Combine(projectPath, "Runtime", "Caches");
                if (Directory.Exists(_offFilesPath))
                {
                    // Only files exactly three directory levels below Caches are counted; files at
                    // any other depth are ignored.
                    result = GetAllFilenames(_offFilesPath).Length;
                }
            }
            return result;
        }

        /// <summary>
        /// 获取指定目录下所有子目录和文件名
        /// </summary>
        /// <param name="path">指定目录</param>
        public FileInfo[] GetAllFilenames(string path)
        {
            // Walks exactly three levels of subdirectories and collects the files of the third
            // level. A directory removed during the walk makes the enumeration throw, and Listen
            // logs that.
            DirectoryInfo dir = new DirectoryInfo(path);
            List<FileInfo> list = new List<FileInfo>();
            //获取所有的子目录名
            DirectoryInfo[] info = dir.GetDirectories();

            foreach (var item in info)
            {
                DirectoryInfo[] tmpInfo = item.GetDirectories();

                foreach (var temp in tmpInfo)
                {
                    DirectoryInfo[] info1 = temp.GetDirectories();

                    foreach (var t1 in info1)
                    {
                        FileInfo[] file = t1.GetFiles();
                        if (file.Any())
                        {
                            list.AddRange(file.ToList());
                        }
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// 停止监控到的正在运行的进程
        /// 但是每个进程在运行之前都有启动命令
        /// </summary>
        /// <param name="reason"></param>
        /// <returns></returns>
        public InvokeMessage StopRun(string reason)
        {
            InvokeMessage result = new InvokeMessage();
            result.IsSuccess = false;
            try
            {
                Logger.Info($"（{reason}）监听服务停止Influxdb");
                // This does not stop anything by itself: when the process is found, RestarService
                // stops and restarts the service. When the process is not found, nothing is
                // started here.
                if (CheckRuning(reason + "，检测Influxdb是否在运行"))
                {
                    RestarService();
                }
                result.IsSuccess = true;
            }
            catch (Exception ex)
            {
                string errorMsg = string.Format($"（{reason}）监听服务停止Influxdb，出现异常");
                Logger.Info(errorMsg);
                Logger.Exception(ex);
                result.ErrorMsg = errorMsg;
            }
            // Runs even when the try block failed, so the memory counter is cleared after every
            // stop attempt.
            ResetPrivateData();
            return result;
        }

        private bool CheckRuning(string reason)
        {
            // Errors from the process lookup are logged and the process is treated as running, so
            // a failing lookup never causes a restart.
            var isRuning = true;//最开始认为是正在运行的，
            try
            {
                var progress = ScadaEnvironment.OSCommand.GetProcesses(RunProgressName);
                //说明监控的进程没有运行
                if (progress == null || progress.Count <= 0)
                {
                    isRuning = false;
                    Logger.Info($"（{reason}）Influxdb未在运行");
                }
            }
            catch (Exception ex)
            {
                Logger.Warn($"监听Influxdb异常:{ex}");
            }
            return isRuning;
        }
   

        /// <summary>
        /// 检测影响influxdb内存是否超过限制
        /// </summary>
        private bool Check()
        {
            try
            {
                // An ExternalException from the memory lookup yields false, which is the same
                // answer MemoryCheck gives when it asks for a restart.
                return MemoryCheck(Config.MonitorMemoryFrequency);
            }
            catch (ExternalException ex)
            {
                //可能服务刚运行未立刻获取到进程的某些信息
                Logger.Trace(ex.Message);
                return false;
            }
        }

        private bool MemoryCheck(double limitMemory)
        {
            // A limit of 0 turns memory checking off; the log line below treats both values as
            // megabytes.
            if (limitMemory == 0)
            {
                return true;
            }
            double memory = Double.NaN;
         
            memory = ScadaEnvironment.OSCommand.GetMemory(RunProgressName);    
                
            // A NaN reading compares false here and so counts as within the limit, which resets
            // the counter.
            if (memory > limitMemory)
            {
                Logger.Warn($"Influxdb process current memory:{Convert.ToInt32(memory)}Mb;limit value:{limitMemory}Mb");
                _memoryStack++;
                // With MemoryRiseTimes 3, four consecutive samples above the limit are needed
                // before false is returned; a single sample within the limit starts the count
                // over.
                if (_memoryStack > _config.MemoryRiseTimes)
                {
                    _memoryStack = 0;
                    Logger.Warn($"influxdb内存连续超过限制内存次数{_config.MemoryRiseTimes}次,准备重启influxdb!");
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                _memoryStack = 0;
                return true;
            }
        }

        public static void StopProcess(string processName)
        {
            Process[] processes = Process.GetProcesses();

            foreach (var item in processes)
            {
                // Matches by substring, so every process whose name contains processName is
                // killed. Each kill is awaited, and a failure is logged without stopping the loop.
                if (item.ProcessName.Contains(processName))
                {
                    try
                    {
                        item.Kill();
                        item.WaitForExit();
                        Logger.Trace("已重启成功" + processName + "进程！！！");
                    }
                    catch (Win32Exception win32ex)
                    {
                        Logger.Warn("重启Influxdb失败" + win32ex.Message);
                    }
                    catch (InvalidOperationException ex)
                    {
                        Logger.Warn("重启Influxdb失败" + ex.Message);
                    }
                }
            }
        }

        protected void RestarService()
        {
            try
            {
                // A new controller is made on each call so that the status read next is current
                // rather than cached.
                service = new ServiceController(InfludbService);
                if (service.Status == System.ServiceProcess.ServiceControllerStatus.Running)
                {
                    service.Stop();
                    service.WaitForStatus(ServiceControllerStatus.Stopped);
                }
                // Waits five seconds between the stop and the start. If the service was not
                // running, it is only started.
                System.Threading.Thread.Sleep(1000 * 5);
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running);
                Logger.Trace("已重启成功Influxdb服务！！！");
            }
            catch (Exception ex)
            {
                // Every failure, including a missing service or one that won't start, is logged
                // and swallowed, so callers cannot tell it from success.
                Logger.Warn("启成功Influxdb服务失败" + ex.Message + "！！！");
            }
        }

        private void ResetPrivateData()
        {
            // Only the memory counter is cleared; _IncrCunt and _lastFilesCount are left
            // unchanged.
            _memoryStack = 0;
        }

        public void Dispose()
        {
            // Only the reference is dropped; the thread is not signalled, and the Listen loop has
            // no exit condition.
            _listenThread = null;
        }
    }
}
