/*
 * Defines the abstract command layer for the host operating system. Derived classes supply
 * directories, hardware and load figures, process control, IP and NTP settings, updates, SSH,
 * scripts, mount directories and an OPC UA server. GetNewOSCommand obtains the Windows
 * implementation and registers it with MachineHardwareInfoHelper, while LoadType finds a subclass
 * by regex through CommandAttribute. The concrete helpers are built on the abstract members:
 * process stop and restart use GetProcesses and StartProcess, and the machine code uses the first
 * MAC address.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Interfaces;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Helper.OS.Model;

namespace ZALVIRIO.SCADA.Helper.OS
{
    /// <summary>
    /// Implements IHardwareInfo so that Register can hand this instance to
    /// MachineHardwareInfoHelper.
    /// </summary>
    public abstract class OSCommand : IHardwareInfo
    {
        public abstract string GetMELLARIADataDir();
        public abstract string GetGatewayBaseDir();
        public abstract string GetGatewayCurrentDir();
        public abstract string GetLogDir();

        public abstract string GetSystemTmpDir();
        public abstract string GetGatewayOutputBaseDir();
        public abstract double GetMemory(string processName);
        public abstract float GetCpuLoad();
        public abstract bool GetMemoryStatus(out long totalPhys, out long availPhys);
        public abstract bool GetDiskInfo(out List<DiskInfo> diskInfos);
        public abstract string GetOSDescription();
        public abstract DateTime GetGatewayStartTime();
        public abstract List<string> GetNetAdapterMacAddress();
        public abstract string GetMotherBoardID();
        public abstract string GetCpuID();
        public abstract List<string> GetHardwareInfo();
        public abstract void StartBrowser(string uri);
        public abstract List<Process> GetProcesses(string processName);
        public abstract void StartProcess(string fileFullPathName);
        public abstract void ExitSelfProcess(string processName = null);
        public abstract void GatewayRestart(string fileFullPathName, string reason, string processName);
        public abstract void MonitorHelperStopProcess(string processName, string reason, string serviceName);
        public abstract void MonitorHelperStartProcess(string processName, string reason, string serviceName);
        public abstract void CheckOtherUpdate(InvokeMessage invokeMessage);
        public abstract bool IsSupportIPManager();

        public abstract Tuple<bool, bool, List<string>> GetAutoAndDns(string adapterName, IPInterfaceProperties property, string ipv4);
        public abstract bool SetIPAddress(string ip, string editIp, string submask, string gateway, string[] dns, bool dnsAuto, bool dchpAuto, string mac);
        public abstract bool EnableDHCP(string name, string identifyIp, bool dnsAuto, string[] dnsArray);


        /// <summary>
        /// Both GetNTP and SetNTP return void and take this class, so any result has to come back
        /// through its settable properties.
        /// </summary>
        public class NTPContext
        {
            public bool EnableNTPServer { get; set; }

            public bool EnableNTPClient { get; set; }

            public string NTPServerIP { get; set; }
        }

        public abstract void GetNTP(NTPContext ntpContext);

        public abstract void SetNTP(NTPContext ntpContext);


        public abstract void StartUpdate(string updateSoftwareTmpDir, string subDir);

        protected class UpdateSoftwareInfo
        {
            /// <summary>
            /// The two JsonIgnore properties keep Newtonsoft from writing these directories, so
            /// serialization writes only the public FileNameAndRelativePaths field.
            /// </summary>
            [JsonIgnore]
            public string UpdateSoftwareTmpDir { get; set; }

            [JsonIgnore]
            public string SubDir { get; set; }

            /// <summary>
            /// 文件名称和相对路径的关系
            /// </summary>
            public Dictionary<string, string> FileNameAndRelativePaths = new Dictionary<string, string>();
        }



        public abstract FunctionState GetSSHServerState();
        public abstract void RestartSSHServer();


        public abstract string ScriptExecute(string content);

        public abstract string FormatDirectorySeparatorChar(string content);

        public abstract void CreateMountDir(string dirPath);
        public abstract void RemoveMountDir(string dirPath);

        public abstract void DeleteDir(string dirPath);

        public abstract void StartOPCUAServer();
        public abstract void StopOPCUAServer();
        public abstract bool CheckIfOPCUAServerIsRunning();



        /// <summary>
        /// Only the Windows factory is tried. If it returns null, a NotImplementedException is
        /// thrown. Otherwise the command is registered as the hardware info instance before it is
        /// returned, so callers need not call Register themselves.
        /// </summary>
        public static OSCommand GetNewOSCommand()
        {
            var command = WindowsCommand.GetNewWindowsCommand();
            if (command == null)
            {
                throw new NotImplementedException("有新的未兼容的操作系统");
            }

            command.Register();

            return command;
        }


        public static Type LoadType(string field, Type baseType)
        {
            Check.NotNullOrWhiteSpace(field, "field");
            if (baseType == null)
            {
                baseType = typeof(OSCommand);
            }
            // Scans every type in every loaded assembly. IsSubclassOf leaves out baseType itself,
            // but abstract subclasses still pass because only IsClass is checked.
            var types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(t => t.GetTypes()).Where(t => t.IsClass && t.IsSubclassOf(baseType));

            foreach (var type in types)
            {
                var attr = type.GetCustomAttributes(typeof(CommandAttribute), true).FirstOrDefault() as CommandAttribute;
                if (attr != null)
                {
                    // The first type in enumeration order wins if any of its patterns matches.
                    // IsMatch matches anywhere in the string unless the pattern is anchored, so
                    // the pattern "Win" matches the field "Windows10". When nothing matches, the
                    // method returns null.
                    if (attr.MatchFields.Any(f => Regex.IsMatch(field, f)))
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        public void Register()
        {
            MachineHardwareInfoHelper.RegisterHardwareInfoInstance(this);
        }

        /// <summary>
        /// Result is "EBOX" followed by the first MAC address in the returned list. For example,
        /// ["001122334455"] gives "EBOX001122334455". An empty list, a null list or an exception
        /// yields an empty string, and a change in adapter order changes the code.
        /// </summary>
        public string GetUniqueMachineCode()
        {
            var uniqueId = string.Empty;
            try
            {
                var macAddress = GetNetAdapterMacAddress();
                if (macAddress?.Count > 0)
                {
                    return uniqueId = "EBOX" + macAddress[0];
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return uniqueId;
        }

        /// <summary>
        /// The base version returns null, so callers get a Process only from a subclass that
        /// overrides this.
        /// </summary>
        public virtual Process StartProcess(string fileFullPathName, bool useShellExecute, bool createNoWindow, string args)
        {
            return null;
        }

        /// <summary>
        /// Kills every process that GetProcesses returns for the name. The reason is logged only
        /// when at least one is found. An exception, including one from a single Kill, stops the
        /// remaining kills and is logged, not rethrown.
        /// </summary>
        public void StopProcess(string processName, string reason)
        {
            try
            {
                var processes = GetProcesses(processName);
                if (processes?.Count > 0)
                {
                    Logger.Info($"（{reason}）停止进程:" + processName);
                    foreach (var process in processes)
                    {
                        process.Kill();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Info($"（{reason}）停止进程:" + processName + "，出现异常");
                Logger.Exception(ex);
            }
        }


        /// <summary>
        /// Null or empty paths do nothing. The process name is the file name without extension, so
        /// "C:\gw\Gateway.exe" stops "Gateway" with an empty reason and then starts the full path.
        /// </summary>
        public virtual void ProcessManagerReStartProcess(string fileFullPathName)
        {
            if (string.IsNullOrEmpty(fileFullPathName))
            {
                return;
            }
            var fileName = Path.GetFileNameWithoutExtension(fileFullPathName);
            StopProcess(fileName, string.Empty);
            StartProcess(fileFullPathName);
        }

        /// <summary>
        /// A missing file is logged as a warning and nothing is started.
        /// </summary>
        public virtual void ProcessManagerStartProcess(string fileFullPathName)
        {
            Logger.Info($"{DateTime.Now} 准备启动进程：{fileFullPathName}");
            if (!CheckIfFileExisted(fileFullPathName))
            {
                Logger.Warn($"{DateTime.Now} {fileFullPathName}文件不存在");
                return;
            }
            StartProcess(fileFullPathName);
        }

        private bool CheckIfFileExisted(string fileFullPathName)
        {
            try
            {
                // Backslashes become forward slashes before File.Exists. A null path throws in
                // Replace, and the catch turns that into false.
                fileFullPathName = fileFullPathName.Replace(@"\", "/");
                return File.Exists(fileFullPathName);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                return false;
            }
        }


        public virtual int GetThreadId()
        {
            return Thread.CurrentThread.ManagedThreadId;
        }

        public virtual string GetSourceName()
        {
            return Environment.MachineName;
        }

        public virtual string GetAppName()
        {
            // ModuleName is the main module's file name including its extension, not a full path.
            return System.Diagnostics.Process.GetCurrentProcess().MainModule.ModuleName;
        }


        /// <summary>
        /// Gathers IPv4 unicast addresses that are not loopback from all interfaces, including ones
        /// that are down, since operational status is not checked. The query is lazy and reruns
        /// each time it is enumerated.
        /// </summary>
        public IEnumerable<string> GetCurrentHostIpList()
        {
            return NetworkInterface.GetAllNetworkInterfaces().Select(p => p.GetIPProperties())
                .SelectMany(p => p.UnicastAddresses).Where(p => p.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(p.Address))
                .Select(ip => ip.Address.ToString());
        }
    }
}
