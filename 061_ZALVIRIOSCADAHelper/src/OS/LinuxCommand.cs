/*
 * Carries out the operating-system operations of an OSCommand on Linux by running bash and
 * standard tools (dmidecode, ps, df, nmcli, systemctl, lsof) and by reading and rewriting files
 * under /proc and /etc. The constructor runs Init, which fills a private EnvContext cache with
 * CPU, board and MAC identifiers in parallel. The matching getters then return those cached
 * values, while the OS description and start time are cached on first request. Network changes
 * first resolve an adapter to its nmcli connection UUID and then issue modify and up commands. NTP
 * changes always stop both time services and strip earlier settings before enabling at most one
 * mode, and software updates write a shell script that a systemd unit starts.
 */
using ZALVIRIO.SCADA.Common.Collection;
using ZALVIRIO.SCADA.Common.Helper;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Message;
using ZALVIRIO.SCADA.Helper.OS.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace ZALVIRIO.SCADA.Helper.OS
{
    /// <summary>
    /// Every instance, including one created by reflection in GetNewLinuxCommand, runs the hardware
    /// probes in Init from its constructor, so construction can block for about five seconds.
    /// </summary>
    public class LinuxCommand : OSCommand
    {
        public string PrettyName { get; }
        #region 常量

        

        //下面为Linux中识别eCube的设备信息文件
        private const string SN_PATH = "/proc/sysinfo/sn";
        /// <summary>
        /// GetHardwareInfo needs both of these files to exist; if either is missing it returns
        /// null.
        /// </summary>
        private const string MODEL_PATH = "/proc/sysinfo/model";

        public const string NTPClientSettingFilePath_linux = "/etc/systemd/timesyncd.conf";
        public const string NTPServerSettingFilePath_linux = "/etc/ntp.conf";
        /// <summary>
        /// These two lines are appended to ntp.conf after any upstream server lines in server mode.
        /// RecoverOriginalSetting_Linux removes them again, the first through its "server" prefix
        /// filter and the second by matching its content. CheckEnableNTPServer_Linux skips both
        /// when it collects upstream servers.
        /// </summary>
        public const string NTPServerSetting_1 = "server 127.127.1.0";
        public const string NTPServerSetting_2 = "fudge 127.127.1.0 stratum 10";

        public const string UpdateSoftwareTmpDirName = "UpdateSoftwareTmp";
        /// <summary>
        /// The script is created inside the update's SubDir, and WriteTxtToFile then copies it into
        /// UpdateSoftwareTmpDir.
        /// </summary>
        public const string BatchFileName_Linux = "UpdateSoftware.sh";

        #endregion 常量


        #region 内存环境参数上下文（变量）
        /// <summary>
        /// 内存环境参数上下文
        /// </summary>
        private class EnvContext
        {
            public string CpuId { get; set; }

            public string MotherBoardId { get; set; }

            /// <summary>
            /// Set to null when no interfaces are found. It can also still be null after Init if
            /// that task had not finished when the wait timed out.
            /// </summary>
            public List<string> NetAdapterMacAddress { get; set; }

            public string OSDescription { get; set; }

            /// <summary>
            /// Nullable so that GetGatewayStartTime can tell "not read yet" from a stored value; a
            /// failed parse is stored as DateTime.MinValue and is then returned from the cache.
            /// </summary>
            public DateTime? OSStartTime { get; set; }

            public EnvContext()
            {
            }
        }

        /// <summary>
        /// Shared cache. Init's three tasks each write a different property, and GetOSDescription
        /// and GetGatewayStartTime fill theirs on first call.
        /// </summary>
        private EnvContext _envContext = new EnvContext();

        #endregion 内存环境参数上下文（变量）

        /// <summary>
        /// File extensions in an update directory are lowercased and then compared with this value
        /// to find an installer package; a subclass can override it to select a different package
        /// type.
        /// </summary>
        public virtual string PackageSuffix { get; } = "deb";

        public LinuxCommand()
        {
            Init();
        }

        private void Init()
        {
            // Measures the whole probe phase for the timing line logged at the end.
            Stopwatch sw = Stopwatch.StartNew();
            // The three probes run concurrently because each one may spawn an external command.
            // ReadSingleResult keeps the value after the first colon of the first line that has a
            // non-empty value.
            Task tskReadCpuID = Task.Factory.StartNew(() =>
            {
                _envContext.CpuId = ReadSingleResult("sudo dmidecode -t 4 | grep ID");
            });

            Task tskReadMotherBoardId = Task.Factory.StartNew(() =>
            {
                _envContext.MotherBoardId = ReadSingleResult("sudo dmidecode -t 2 | grep Serial");
            });

            Task tskReadNetAdapterMacAddress = Task.Factory.StartNew(() =>
            {
                _envContext.NetAdapterMacAddress = GetAllNetworkMacAddresses();
            });
            // WaitAll returns false after 5000 ms if any task is unfinished. The tasks keep
            // running, so a late result can still reach _envContext after the trace lines below
            // have logged it as empty.
            if (!Task.WaitAll(new Task[] { tskReadCpuID, tskReadMotherBoardId, tskReadNetAdapterMacAddress }, 5000))
            { Logger.Error("Read Hardware infomation timeout 10s"); }
            Logger.Trace("CPU ID: " + _envContext.CpuId);
            Logger.Trace("MotherBoard ID: " + _envContext.MotherBoardId);
            // The ?? covers a MAC task that returned null or has not finished yet.
            Logger.Trace("Mac Address: " + String.Join(";", _envContext.NetAdapterMacAddress ?? new List<string>()));
            Logger.Trace(string.Format("Read Hardware infomation Consume time(ms): {0}", sw.ElapsedMilliseconds));
        }

        /// <summary>
        /// Picks the concrete LinuxCommand subtype from the distribution name and falls back to the
        /// base class.
        /// </summary>
        internal static LinuxCommand GetNewLinuxCommand()
        {
            string clsName = null;
            // redhat-release wins when present, and its full text becomes the type name; otherwise
            // the NAME= entry of os-release is used.
            if (File.Exists("/etc/redhat-release"))
            {
                clsName = File.ReadAllText("/etc/redhat-release");
            }
            else if (File.Exists("/etc/os-release"))
            {
                string[] lines = File.ReadAllLines("/etc/os-release");
                foreach (var line in lines)
                {
                    // The length test leaves room for two quotes and at least one character. For
                    // NAME="Ubuntu" (13 characters) the Substring call is (6, 13 - 2 - 5 = 6),
                    // which drops the quote at each end.
                    if (line.StartsWith("NAME=") && line.Length > ("NAME=".Length + 2))
                    {
                        // 拿出来 NAME="..." 正中间的内容, 从 NAME="Ubuntu" 中拿出 Ubuntu 来
                        clsName = line.Substring("NAME=".Length + 1, line.Length - 2 - "NAME=".Length);
                        break;
                    }
                }
            }

            Console.WriteLine("GetNewLinuxCommand " + clsName);
            // LoadType receives the name together with LinuxCommand as the base type. When it
            // returns a type, Activator.CreateInstance needs a public parameterless constructor,
            // and the as-cast returns the result directly.
            if (!string.IsNullOrWhiteSpace(clsName))
            {
                Type clsType = LoadType(clsName, typeof(LinuxCommand));
                if (clsType != null)
                {
                    return Activator.CreateInstance(clsType) as LinuxCommand;
                }
            }

            // 读取失败的话, 返回基类
            Logger.Warn("无法识别该操作系统的类型");
            // Reached when neither release file yields a name or when LoadType returns null.
            return new LinuxCommand();
        }

        /// <summary>
        /// 获取Cpu使用率
        /// </summary>
        /// <returns></returns>
        public override float GetCpuLoad()
        {
            try
            {
                // ps -aux prints a header and then one line per process; column index 2 is %CPU.
                string output = ReadProcessOutput("ps", "-aux");
                string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                bool isFirstLine = true;
                float result = 0;
                foreach (var line in lines)
                {
                    if (isFirstLine)
                    {
                        isFirstLine = false;
                        continue;
                    }

                    string input = line.Trim();

                    // Collapsing every run of spaces to one lets Split(' ') give one entry per
                    // column. After Trim the text cannot start with a space, so IndexOf > 0 still
                    // finds every remaining double space.
                    while (input.IndexOf("  ") > 0)
                    {
                        input = input.Replace("  ", " ");
                    }

                    var values = input.Split(' ');

                    float percentage;
                    // Each process's %CPU is added with no scaling by core count, so 12.5 and 3.0
                    // give 15.5. A value that fails to parse is skipped, while any exception, such
                    // as a line with fewer than three columns, makes the whole method return 0.
                    if (float.TryParse(values[2], out percentage))
                    {
                        result += percentage;
                    }
                }
                return result;
            }
            catch
            {
                return 0;
            }
        }


        public override string ScriptExecute(string content)
        {
            return LinuxCommand.Bash(content);
        }

        /// <summary>
        /// Runs the text as a bash -c script with embedded double quotes backslash-escaped. It
        /// returns standard output only, because standard error is not redirected and the exit code
        /// is not checked.
        /// </summary>
        public static string Bash(string cmd)
        {
            var escapedArgs = cmd.Replace("\"", "\\\"");

            var process = new Process()
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "/bin/bash",
                    Arguments = $"-c \"{escapedArgs}\"",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                }
            };
            process.Start();
            // Reading standard output to the end before WaitForExit stops a child with large
            // output from blocking on a full pipe.
            string result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            process.Close();
            process?.Dispose();
            return result;
        }

        /// <summary>
        /// Wraps a value in single quotes for bash and turns each embedded quote into '\'' (close,
        /// escaped quote, reopen), so it's becomes 'it'\''s' and null becomes ''.
        /// </summary>
        private static string ShellQuote(string value)
        {
            return "'" + (value ?? string.Empty).Replace("'", "'\\''") + "'";
        }

        /// <summary>
        /// 获取SMDC工作空间路径
        /// </summary>
        /// <returns></returns>
        public override string GetMELLARIADataDir()
        {
            return "/MELLARIAData";
        }

        public override string GetSystemTmpDir()
        {
            // Places the temp directory under the data directory, giving
            // /MELLARIAData/MELLARIATmp.
            string tmpDir = "MELLARIATmp";
            return Path.Combine(GetMELLARIADataDir(), tmpDir);
        }

        public override string GetGatewayBaseDir()
        {
            return "/MELLARIAData";
        }

        public override string GetGatewayCurrentDir()
        {
            // Uses the directory holding the assembly file of the runtime type, so a subclass in
            // another assembly reports that assembly's folder.
            return Path.GetDirectoryName(new Uri(this.GetType().Assembly.CodeBase).AbsolutePath);
        }

        public override string GetLogDir()
        {
            return "/MELLARIAData/logs";
        }

        public override string GetGatewayOutputBaseDir()
        {
            return "/MELLARIAData/MELLARIAFiles";
        }

        public override double GetMemory(string processName)
        {
            // Finds the process through the "<name>.dll" argument in ps output rather than by
            // process name, and returns NaN when it is not found.
            int processId = FindProcessByNameInlinux(processName + ".dll");
            if (processId < 0) return double.NaN;

            List<Process> outs = new List<Process>() { Process.GetProcessById(processId) };
            var p = outs.FirstOrDefault();
            // WorkingSet64 is divided as a long, so the result is whole MiB: 157,286,400 bytes
            // gives 150.
            return p.WorkingSet64 / 1024 / 1024;
        }

        public override bool GetDiskInfo(out List<DiskInfo> diskInfos)
        {
            diskInfos = new List<DiskInfo>();
            try
            {
                // df / reports the filesystem holding the root directory in 1K blocks by default,
                // after a header line.
                string output = ReadProcessOutput("df", "/");
                string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                bool isFirstLine = true;
                foreach (var line in lines)
                {
                    if (isFirstLine)
                    {
                        isFirstLine = false;
                        continue;
                    }

                    string input = line.Trim();

                    while (input.IndexOf("  ") > 0)
                    {
                        input = input.Replace("  ", " ");
                    }

                    var values = input.Split(' ');
                    // A data line has six columns (filesystem, size, used, available, use%, mount
                    // point); shorter lines are skipped.
                    if (values.Length <= 5)
                        continue;

                    // Dividing 1K blocks by 1024 twice gives whole GiB, so 52,428,800 gives 50.
                    // Rate is the used percent computed from the available column: size 1000 and
                    // available 250 give 100 - 25000/1000 = 75. A parse error or a zero size
                    // throws into the catch, which returns false with diskInfos possibly partly
                    // filled.
                    diskInfos.Add(new DiskInfo()
                    {
                        DiskName = values[0],
                        TotalSize = long.Parse(values[1]) / 1024 / 1024,
                        TotalFreeSpace = long.Parse(values[3]) / 1024 / 1024,
                        Rate = 100 - (long.Parse(values[3]) * 100) / long.Parse(values[1]),
                    });
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return false;
            }
        }

        /// <summary>
        /// Returns the trimmed standard output, or an empty string on any exception, which callers
        /// then split into no lines.
        /// </summary>
        private string ReadProcessOutput(string cmd, string args)
        {
            try
            {
                using (Process process = StartProcess(cmd, args))
                {
                    using (StreamReader procDfStandardOutput = process.StandardOutput)
                    {
                        string output = procDfStandardOutput.ReadToEnd().Trim();
                        process.WaitForExit();
                        return output;
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        private Process StartProcess(string cmd, string args)
        {
            // Standard error and input are redirected too, but only standard output is ever read
            // by ReadProcessOutput.
            return Process.Start(
                new ProcessStartInfo(cmd, args)
                {
                    CreateNoWindow = true,
                    UseShellExecute = false,
                    RedirectStandardError = true,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true
                });
        }

        /// <summary>
        /// Both out values are in MiB, and both stay 0 when the method returns false.
        /// </summary>
        public override bool GetMemoryStatus(out long totalPhys, out long availPhys)
        {
            totalPhys = 0;
            availPhys = 0;

            try
            {
                var meminfo = TryReadLinesFromFile("/proc/meminfo");
                // /proc/meminfo is in kB, so MemTotal 8,388,608 kB becomes 8,589,934,592 bytes and
                // then 8192 MiB. An unreadable file gives an empty array, so both values are 0 and
                // the method still returns true.
                totalPhys = GetBytesFromLine(meminfo, "MemTotal:") / 1024 / 1024;
                availPhys = GetBytesFromLine(meminfo, "MemAvailable:") / 1024 / 1024;
                return true;
            }
            catch (Exception ex)
            {
                Logger.WarnException(ex);
                return false;
            }
        }

        private long GetBytesFromLine(string[] meminfo, string token)
        {
            // Only a line that starts with the token and ends in "kB" counts. The token and unit
            // are stripped, the rest is parsed and multiplied by 1024, and a missing or
            // unparseable line gives 0.
            var lineMemAvailable = meminfo.FirstOrDefault(line => line.StartsWith(token) && line.EndsWith("kB"));
            if (lineMemAvailable != null)
            {
                long bytes;
                if (long.TryParse(lineMemAvailable.Replace(token, string.Empty).Replace("kB", string.Empty).Trim(), out bytes))
                {
                    return bytes * 1024;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns an empty array instead of throwing when the file cannot be read.
        /// </summary>
        internal static string[] TryReadLinesFromFile(string path)
        {
            try
            {
                return File.ReadAllLines(path);
            }
            catch
            {
                return new string[0];
            }
        }

        public override string GetOSDescription()
        {
            // Returns the cached text after the first call, so later changes to the release files
            // are not seen.
            if (!string.IsNullOrEmpty(_envContext.OSDescription))
            {
                return _envContext.OSDescription;
            }

            string osdesc = "Linux";

            // os-release is preferred here and redhat-release is only a fallback, the reverse of
            // the order in GetNewLinuxCommand; "Linux" is kept when neither file yields a value.
            if (File.Exists("/etc/os-release"))
            {
                string[] lines = File.ReadAllLines("/etc/os-release");
                foreach (var line in lines)
                {
                    if (line.StartsWith("PRETTY_NAME=") && line.Length > ("PRETTY_NAME=".Length + 2))
                    {
                        // 拿出来 PRETTY_NAME="..." 正中间的内容, 从 PRETTY_NAME="Ubuntu 18.04.1 LTS" 中拿出 Ubuntu 18.04.1 LTS 来
                        osdesc = line.Substring("PRETTY_NAME=".Length + 1, line.Length - 2 - "PRETTY_NAME=".Length);
                        break;
                    }
                }
            }
            else if (File.Exists("/etc/redhat-release"))
            {
                osdesc = File.ReadAllText("/etc/redhat-release");
            }

            _envContext.OSDescription = osdesc;
            return osdesc;
        }

        public override DateTime GetGatewayStartTime()
        {
            // The first result is cached, including DateTime.MinValue from a failed parse.
            if (_envContext.OSStartTime.HasValue)
            {
                return _envContext.OSStartTime.Value;
            }
            DateTime startTime;
            // uptime -s prints the boot time as a local date and time, for example "yyyy-mm-dd
            // HH:MM:SS" with a trailing newline, which TryParse accepts.
            DateTime.TryParse(LinuxCommand.Bash("uptime -s"), out startTime);
            _envContext.OSStartTime = startTime;
            return startTime;
        }

        /// <summary>
        /// Keeps the text after the first colon with spaces, colons and dashes removed, taken from
        /// the first line where that text is not empty. For example "Serial Number: AB-12 34" gives
        /// "AB1234", and no such line gives an empty string.
        /// </summary>
        private string ReadSingleResult(string bashCommand)
        {
            var strs = SplitLines(LinuxCommand.Bash(bashCommand));
            foreach (var str in strs)
            {
                int i = str.IndexOf(":");
                if (i >= 0)
                {
                    var result = str.Substring(i + 1).Replace(" ", string.Empty).Replace(":", string.Empty).Replace("-", string.Empty);
                    if (!string.IsNullOrWhiteSpace(result))
                        return result;
                }
            }
            return string.Empty;
        }

        private List<string> GetAllNetworkMacAddresses()
        {
            IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
            NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
            // Returns null rather than an empty list when there are no interfaces.
            if (nics == null || nics.Length < 1)
            {
                Console.WriteLine("No network interfaces found.");
                return null;
            }

            List<string> result = new List<string>();
            foreach (NetworkInterface adapter in nics)
            {
                // Loopback interfaces are left out of the list.
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;

                IPInterfaceProperties properties = adapter.GetIPProperties();
                // Bytes become lowercase two-digit hex with no separators, so 0x0A, 0x1B gives
                // "0a1b". An interface without a physical address adds an empty string.
                byte[] address = adapter.GetPhysicalAddress().GetAddressBytes();
                string macAddr = string.Empty;
                for (int i = 0; i < address.Length; ++i)
                {
                    macAddr = macAddr + address[i].ToString("x2");
                }
                result.Add(macAddr);
            }

            return result;
        }

        /// <summary>
        /// Splits on Environment.NewLine and drops empty lines; a null input gives null.
        /// </summary>
        private string[] SplitLines(string input)
        {
            if (input == null)
            {
                return null;
            }
            return input.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// 获取Cpu序列号
        /// </summary>
        /// <returns></returns>
        public override string GetCpuID()
        {
            // Returns the value stored by Init, which is empty when dmidecode printed nothing
            // usable and null when the probe had not finished.
            return _envContext.CpuId;
        }

        /// <summary>
        /// 获得主板序列号
        /// </summary>
        /// <returns></returns>
        public override string GetMotherBoardID()
        {
            return _envContext.MotherBoardId;
        }

        /// <summary>
        /// 获取网卡地址
        /// </summary>
        /// <returns></returns>
        public override List<string> GetNetAdapterMacAddress()
        {
            return _envContext.NetAdapterMacAddress;
        }

        /// <summary>
        /// 获取当前Linux系统硬件信息
        /// </summary>
        /// <returns></returns>
        public override System.Collections.Generic.List<string> GetHardwareInfo()
        {
            // Returns a one-element list with the trimmed serial only when both files exist, the
            // serial is not empty and the model starts with the prefix the code checks. Otherwise
            // it returns null.
            if (System.IO.File.Exists(SN_PATH) && System.IO.File.Exists(MODEL_PATH))
            {
                string sn = System.IO.File.ReadAllText(SN_PATH).Trim();

                // 型号文件中数据需以 eCube- 开头
                string model = System.IO.File.ReadAllText(MODEL_PATH).Trim();

                if (model.StartsWith("eCube-") && sn.Length > 0)
                {
                    var result = new System.Collections.Generic.List<string>();
                    result.Add(sn);
                    return result;
                }
            }
            return null;
        }
        private bool Is_eCube_Gateway()
        {
            return File.Exists(MODEL_PATH) && System.IO.File.ReadAllText(MODEL_PATH).Trim().StartsWith("eCube-");
        }
        public override void StartBrowser(string uri)
        {

        }
        private void StartProcessInLinux(string fileName)
        {
            // Runs "dotnet <fileName>" and does not wait for it.
            var psi = new ProcessStartInfo() { FileName = "dotnet", Arguments = fileName, CreateNoWindow = true, UseShellExecute = false };
            Process.Start(psi);
        }

        private int FindProcessByNameInlinux(string name)
        {
            // Reads only ps lines that mention dotnet. Each line is split on runs of spaces, and
            // the first line whose last field ends with name gives its second field, the PID. For
            // example "root 1234 0.5 ... dotnet /opt/app/Foo.dll" with name "Foo.dll" gives 1234,
            // and no match gives -1.
            string[] tmp = LinuxCommand.Bash("ps aux | grep dotnet").Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var line in tmp)
            {
                string[] result = line.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                if (result.Last().EndsWith(name))
                {
                    return Convert.ToInt32(result[1]);
                }
            }
            return -1;
        }
        
        /// <summary>
        /// Returns null when no matching dotnet process is found, otherwise a list with that one
        /// process.
        /// </summary>
        public override List<Process> GetProcesses(string processName)
        {
            int processId = FindProcessByNameInlinux(processName + ".dll");
            if (processId < 0) return null;

            List<Process> outs = new List<Process>() { Process.GetProcessById(processId) };
            return outs;
        }

        public override void StartProcess(string fileFullPathName)
        {
            StartProcessInLinux(fileFullPathName);
        }

        public override void ExitSelfProcess(string processName = null)
        {
            // The name is treated as a systemd unit and stopped; a null name does nothing.
            if (processName != null)
            {
                LinuxCommand.Bash($"systemctl stop {ShellQuote(processName)}");
            }
        }
        /// <summary>
        /// The Systemd helpers quote the unit name and discard systemctl's output.
        /// </summary>
        public void SystemdStop(string serviceName)
        {
            LinuxCommand.Bash($"systemctl stop {ShellQuote(serviceName)}");
        }
        public void SystemdStart(string serviceName)
        {
            LinuxCommand.Bash($"systemctl start {ShellQuote(serviceName)}");
        }
        public void SystemdRestart(string serviceName)
        {
            LinuxCommand.Bash($"systemctl restart {ShellQuote(serviceName)}");
        }

        public override void MonitorHelperStopProcess(string processName, string reason, string serviceName)
        {
            SystemdStop(serviceName);
        }

        public override void MonitorHelperStartProcess(string processName, string reason, string serviceName)
        {
            SystemdStart(serviceName);
        }

        /// <summary>
        /// Stops and then starts the unit named by processName, logging the reason before each
        /// step.
        /// </summary>
        public override void GatewayRestart(string fileFullPathName, string reason, string processName)
        {
            Logger.Info("（" + reason + "）运行时停止监听程序");
            SystemdStop(processName);
            Logger.Info("（" + reason + "）运行时启动监听程序");
            SystemdStart(processName);
        }
        /// <summary>
        /// lsof lists the processes holding the dpkg lock, under a header whose COMMAND column
        /// matches lockKey once lowercased.
        /// </summary>
        public override void CheckOtherUpdate(InvokeMessage msg)
        {
            string lockKey = "command";//用于判定哪个运行命令占用了dpkg锁
            //1.判断当前操作系统是否有其他程序正在占用dpkg管理工具
            string resultMessage = LinuxCommand.Bash("sudo lsof /var/lib/dpkg/lock");
            if (!string.IsNullOrEmpty(resultMessage) && resultMessage.ToLower().Contains(lockKey))
            {
                //由于无法判断当前运行组件中是否是我们自己的程序，暂时直接返回当前资源占用，MonitorHelper将其杀掉
                var splitLines = resultMessage.Split('\n');
                for (int i = 0; i < splitLines.Length; i++)
                {
                    var currentLine = splitLines[i];
                    if (currentLine.ToLower().Contains(lockKey))
                    {
                        //以下内容LOCK指向出的进程ID
                        if (i + 1 >= splitLines.Length)
                        {
                            continue;//错误进程
                        }
                        // The first field of the line after the matching line is put into
                        // msg.ReturnBody. If no line matches, or the match is the last line,
                        // ReturnBody is left unchanged.
                        var currentLineArray = splitLines[i + 1].Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                        var mellariaDpkgPID = currentLineArray[0];
                        msg.ReturnBody = mellariaDpkgPID;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns (dhcpAuto, dnsAuto, dns list) for the adapter's nmcli connection, or null when
        /// the name is empty or no UUID is found.
        /// </summary>
        public override Tuple<bool, bool, List<string>> GetAutoAndDns(string adapterName, IPInterfaceProperties property, string ipv4)
        {
            //1.判断测试名称是否合法
            if (string.IsNullOrEmpty(adapterName))
            {
                return null;
            }
            //2.获取当前指定名称的uuid
            string uuid = GetLinuxUUId(LinuxCommand.Bash("nmcli connection show"), adapterName);
            if (string.IsNullOrEmpty(uuid))
            {
                return null;
            }
            //3.根据uuid查询是否使用了自动DNS以及DCHP方式配置IP
            string[] str = LinuxCommand.Bash("nmcli connection show " + uuid).Split('\n');
            bool dnsAuto = true;//默认值为true
            bool dchpAuto = true;//默认值为true
            List<string> dnsList = new List<string>();//默认值为空列表


            foreach (var row in str)
            {
                // nmcli prints "field: value" with padding, so token 1 is the value. "yes", or the
                // localized "是", means DHCP-supplied DNS is ignored, which sets dnsAuto to false.
                if (row.StartsWith("ipv4.ignore-auto-dns"))
                {
                    //使用Auto进行DNS配置，则False:自动DNS配置 True:使用设置好的DNS
                    Logger.Info(row);
                    var tempArray = row.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tempArray.Length >= 2)
                    {
                        dnsAuto = tempArray[1] == "是" || tempArray[1] == "yes" ? false : true;
                    }
                }
                else if (row.StartsWith("ipv4.addresses"))
                {
                    Logger.Info(row);
                    var tempArray = row.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tempArray.Length >= 2)
                    {
                        //dchpAuto，为true：没有设置静态IP，为DCHP   为false：设置了静态IP，为Manual
                        dchpAuto = tempArray[1] == "--" ? true : false;
                    }
                }
                else if (row.StartsWith("ipv4.dns:"))
                {
                    Logger.Info(row);

                    var tempArray = row.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tempArray.Length >= 2)
                    {
                        // A comma list such as "ipv4.dns: a,b" adds a and b; "--" leaves the list
                        // empty.
                        if (tempArray[1] != "--")
                        {
                            var dnsArray = tempArray[1].Split(new char[] { ',' });
                            foreach (var dns in dnsArray)
                            {
                                dnsList.AddRange(new string[] { dns });
                            }
                        }
                    }
                }
            }
            // A static address always forces dnsAuto to false, whatever ignore-auto-dns said.
            if (!dchpAuto)
            {
                //如果当前为静态IP配置模式，则说明不是自动DNS模式，因此要设置为false
                dnsAuto = false;
            }
            return Tuple.Create(dchpAuto, dnsAuto, dnsList);
        }

        /// <summary>
        /// Skips the header row of nmcli connection show and takes the first row containing the
        /// name. The UUID is read as the third field from the end because NAME may contain spaces:
        /// "Wired connection 1 &lt;uuid&gt; ethernet eth0" splits into six fields, and index 6 - 3
        /// = 3 is the UUID.
        /// </summary>
        public static string GetLinuxUUId(string str, string newworkName)
        {
            //arg [ 网卡uuid 网卡名称]
            //str
            // NAME UUID         TYPE     DEVICE 

            if (string.IsNullOrEmpty(str) || string.IsNullOrEmpty(newworkName))
            {
                return string.Empty;
            }

            var strArray = str.Split(new char[] { '\n' });
            // Output with no line break holds at most a header, so there is no connection to
            // match.
            if (strArray.Length == 1)
            {
                Logger.Info("没有可用的网卡!");
                return string.Empty;
            }
            for (int i = 1; i < strArray.Length; i++)
            {
                if (strArray[i].Contains(newworkName))
                {
                    var tempOtherArray = strArray[i].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (tempOtherArray.Length > 3)
                    {
                        return tempOtherArray[tempOtherArray.Length - 3];
                    }
                }
            }
            return string.Empty;
        }

        public override bool SetIPAddress(string ip, string editIp, string submask, string gateway, string[] dns, bool dnsAuto, bool dchpAuto, string mac)
        {
            return SetLinuxIp(ip, new string[] { editIp }, new string[] { submask }, new string[] { gateway }, dns, dnsAuto, dchpAuto);
        }

        /// <summary>
        /// ipIdentify picks the adapter that currently holds that IPv4 address; ip, submask and
        /// getway are read only at index 0.
        /// </summary>
        private bool SetLinuxIp(string ipIdentify, string[] ip, string[] submask, string[] getway, string[] dns, bool dnsAuto, bool dchpAuto)
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var adapter in nics)
            {
                var properties = adapter.GetIPProperties();
                foreach (var ipInformation in properties.UnicastAddresses)
                {
                    if (ipInformation.Address.AddressFamily == AddressFamily.InterNetwork && ipInformation.Address?.ToString() == ipIdentify)
                    {
                        //获取配置信息命令
                        string cmd_show = LinuxCommand.Bash("nmcli connection show");
                        // The method returns false only when the UUID lookup fails. Empty nmcli
                        // output, or no adapter holding ipIdentify, returns true without any
                        // change.
                        if (!string.IsNullOrEmpty(cmd_show))
                        {
                            string uuid = GetLinuxUUId(cmd_show, adapter.Name);
                            if (string.IsNullOrEmpty(uuid))
                            {
                                Logger.Info("uuId获取失败!");
                                return false;
                            }
                            // DNS entries are joined with commas, and the trailing comma is
                            // removed when the text is longer than two characters: ["a","b"] gives
                            // "a,b," and then "a,b".
                            string tempDns = "";
                            foreach (var item in dns)
                            {
                                tempDns = tempDns + item + ",";
                            }
                            //去掉最后一个 ，
                            if (!string.IsNullOrEmpty(tempDns) && tempDns.Length > 2)
                            {
                                tempDns = tempDns.Substring(0, tempDns.Length - 1);
                            }
                            int subMaskInt = ParseSubnetMask(submask[0]);
                            string editIpCmd;
                            // There are three cases: a static address with manual DNS, DHCP with
                            // automatic DNS, and DHCP with manual DNS. Each case also sets
                            // ignore-auto-dns to match.
                            if (!dchpAuto)
                            {
                                // The gateway is left out of the command when it is empty, so
                                // nmcli keeps its current gateway value.
                                if (string.IsNullOrEmpty(getway[0]))
                                {
                                    //不是自动获取IP
                                    editIpCmd = $"sudo nmcli connection modify {uuid} ipv4.method manual ipv4.addresses {ShellQuote(ip[0] + "/" + subMaskInt)} ipv4.dns {ShellQuote(tempDns)}";
                                }
                                else
                                {
                                    //不是自动获取IP
                                    editIpCmd = $"sudo nmcli connection modify {uuid} ipv4.method manual ipv4.addresses {ShellQuote(ip[0] + "/" + subMaskInt)} ipv4.gateway {ShellQuote(getway[0])} ipv4.dns {ShellQuote(tempDns)}";
                                }
                                //执行编辑IP命令
                                LinuxCommand.Bash(editIpCmd);
                                //文本命令为忽略自动DNS
                                LinuxCommand.Bash("sudo nmcli connection modify " + uuid + " ipv4.ignore-auto-dns true");
                            }
                            else if (dnsAuto)
                            {
                                //修改方式1(自动获取ip地址同时自动获取DNS)
                                editIpCmd = "sudo nmcli connection modify " + uuid + " ipv4.method auto ipv4.dns \"\"";
                                LinuxCommand.Bash(editIpCmd);
                                //文本命令为开启使用自动DNS
                                LinuxCommand.Bash("sudo nmcli connection modify " + uuid + " ipv4.ignore-auto-dns false");
                            }
                            else
                            {
                                //修改方式2(自动获取ip地址同时手动设置DNS)
                                editIpCmd = "sudo nmcli connection modify " + uuid + " ipv4.method auto ipv4.dns " + ShellQuote(tempDns);
                                LinuxCommand.Bash(editIpCmd);
                                //文本命令为忽略自动DNS
                                LinuxCommand.Bash("sudo nmcli connection modify " + uuid + " ipv4.ignore-auto-dns true");
                            }
                            // modify only changes the stored profile, and bringing the connection
                            // up applies it to the interface.
                            LinuxCommand.Bash("sudo nmcli connection up " + uuid);
                            return true;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Counts mask bits: each octet becomes binary padded to eight digits, the pieces are
        /// joined, and the result is the index of the last '1' plus 1. In a contiguous mask every
        /// non-zero octet is at least 128 and already has eight digits, so padding only affects
        /// zero octets. Empty input gives int.MinValue, and a non-numeric octet throws.
        /// </summary>
        private int ParseSubnetMask(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return int.MinValue;
            }
            var array = str.Split('.');
            string binary = "";
            foreach (var item in array)
            {
                string tempBinary = Convert.ToString(int.Parse(item), 2);
                while (tempBinary.Length < 8)
                {
                    tempBinary = tempBinary + "0";
                }
                binary = binary + tempBinary;
            }
            return binary.LastIndexOf('1') + 1;
        }

        /// <summary>
        /// Matches the adapter by exact name, switches its connection to DHCP, and clears static
        /// addresses and gateway before handling DNS. It returns true even when no adapter has that
        /// name.
        /// </summary>
        private bool EnableLinuxDHCP(string name, bool dnsAuto, string[] dnsArray)
        {
            var nics = NetworkInterface.GetAllNetworkInterfaces();

            foreach (var adapter in nics)
            {
                if (adapter.Name != name)
                {
                    continue;
                }
                //获取配置信息命令
                string cmd_show = LinuxCommand.Bash("nmcli connection show");
                if (!string.IsNullOrEmpty(cmd_show))
                {
                    string uuid = GetLinuxUUId(cmd_show, adapter.Name);
                    if (string.IsNullOrEmpty(uuid))
                    {
                        Logger.Info("uuId获取失败!");
                        return false;
                    }
                    //自动获取IP
                    string command = "sudo nmcli connection modify " + uuid + " ipv4.method auto ipv4.addresses \"\" ipv4.gateway \"\"";
                    LinuxCommand.Bash(command);
                    if (dnsAuto)
                    {
                        //用户选择自动获取DNS，则将DNS设置为空
                        LinuxCommand.Bash("sudo nmcli connection modify " + uuid + " ipv4.method auto ipv4.dns \"\"");
                        //文本命令为开启使用自动DNS
                        LinuxCommand.Bash("sudo nmcli connection modify " + uuid + " ipv4.ignore-auto-dns false");
                    }
                    else
                    {
                        //用户指定了DNS信息,将DNS设置为对应值
                        string tempDns = "";
                        foreach (var item in dnsArray)
                        {
                            tempDns = tempDns + item + ",";
                        }
                        //去掉最后一个 ，
                        if (!string.IsNullOrEmpty(tempDns) && tempDns.Length > 2)
                        {
                            tempDns = tempDns.Substring(0, tempDns.Length - 1);
                        }
                        LinuxCommand.Bash("sudo nmcli connection modify " + uuid + " ipv4.method auto ipv4.dns " + ShellQuote(tempDns));
                        //文本命令为忽略自动DNS
                        LinuxCommand.Bash("sudo nmcli connection modify " + uuid + " ipv4.ignore-auto-dns true");
                    }
                    LinuxCommand.Bash("sudo nmcli connection up " + uuid);
                    return true;
                }
            }
            return true;
        }

        public override bool EnableDHCP(string name, string identifyIp, bool dnsAuto, string[] dnsArray)
        {
            return EnableLinuxDHCP(name, dnsAuto, dnsArray);
        }
        #region Linux_NTP
        /// <summary>
        /// Disabling both units keeps either one from starting at boot, and then both are stopped;
        /// any output is logged.
        /// </summary>
        private void StopService_Linux()
        {
            LinuxCommand.Bash("sudo systemctl disable systemd-timesyncd.service");
            LinuxCommand.Bash("sudo systemctl disable ntp.service");
            //开启ntp[作为Client或者Server]的时候都使现有服务stop
            string result = LinuxCommand.Bash("sudo systemctl stop systemd-timesyncd.service");
            if (!string.IsNullOrEmpty(result))
            {
                Logger.Info(result);
            }
            string result1 = LinuxCommand.Bash("sudo systemctl stop ntp");
            if (!string.IsNullOrEmpty(result1))
            {
                Logger.Info(result1);
            }
        }

        /// <summary>
        /// An active NTP= line in timesyncd.conf is replaced by "#NTP=", which comments it out and
        /// drops the servers it listed.
        /// </summary>
        private void RecoverOriginalSetting_Linux()
        {
            string str = GetNTPClientSetting_linux();
            if (!string.IsNullOrEmpty(str) && !str.StartsWith("#NTP"))
            {
                ReplaceText_Linux(NTPClientSettingFilePath_linux, str, "#NTP=");
            }

            if (!File.Exists(NTPServerSettingFilePath_linux))
            {
                return;
            }

            string allText = string.Empty;
            using (StreamReader sr = new StreamReader(NTPServerSettingFilePath_linux, Encoding.UTF8))
            {
                var curLine = sr.ReadLine();
                while (curLine != null)
                {
                    // Rewrites ntp.conf keeping only lines that neither start with "server" (in
                    // any case) nor contain NTPServerSetting_2. This removes upstream server lines
                    // from earlier runs along with the local ones.
                    if (!curLine.ToLower().StartsWith("server") && !curLine.Contains(NTPServerSetting_2))
                    {
                        allText += curLine + Environment.NewLine;
                    }
                    curLine = sr.ReadLine();
                }
            }

            using (StreamWriter sw = new StreamWriter(NTPServerSettingFilePath_linux))
            {
                sw.Write(allText);
            }
        }

        /// <summary>
        /// Runs only in client-only mode; when the server is enabled, SetNTP takes the server path
        /// instead.
        /// </summary>
        private void SetNTPClient_Linux(NTPContext ntpContext)
        {
            if (!ntpContext.EnableNTPServer && ntpContext.EnableNTPClient)
            {
                string str = GetNTPClientSetting_linux();
                // The whole space-separated server list goes on one line, so "a b" becomes "NTP=a
                // b".
                string newStr = @"NTP=" + ntpContext.NTPServerIP;
                // null (no NTP line) or "" (no file) appends a new line. Otherwise the existing
                // line, usually "#NTP=" after RecoverOriginalSetting_Linux, is replaced.
                if (string.IsNullOrEmpty(str))
                {
                    AddLineText_Linux(NTPClientSettingFilePath_linux, new List<string>() { newStr ?? "" });
                }
                else
                {
                    ReplaceText_Linux(NTPClientSettingFilePath_linux, str, newStr);
                }
                //开机自动启动
                LinuxCommand.Bash("sudo systemctl enable systemd-timesyncd.service");
                string result1 = LinuxCommand.Bash("sudo systemctl restart systemd-timesyncd.service");
                if (!string.IsNullOrEmpty(result1))
                {
                    Logger.Info(result1);
                }
            }
        }

        private void SetNTPServer_Linux(NTPContext ntpContext)
        {
            // The early return makes the following EnableNTPServer check always true.
            if (!ntpContext.EnableNTPServer)
            {
                return;
            }
            //大前提方法当前是服务器模式

            if (ntpContext.EnableNTPServer)
            {
                List<string> appendedText = new List<string>();

                // 互相同步ntp服务器
                if (ntpContext.EnableNTPClient && !string.IsNullOrEmpty(ntpContext.NTPServerIP))
                {
                    // Space-separated upstream servers become ntp.conf lines, with the first one
                    // preferred: "a b" gives "server a prefer" and "server b". Empty tokens from
                    // doubled spaces are skipped.
                    var strs = ntpContext.NTPServerIP.Split(' ');
                    if (strs != null && strs.Length > 0)
                    {
                        appendedText.Add("server " + strs[0] + " prefer");
                        if (strs.Length > 1)
                        {
                            for (int i = 1; i < strs.Length; ++i)
                            {
                                if (!string.IsNullOrEmpty(strs[i]))
                                {
                                    appendedText.Add("server " + strs[i]);
                                }
                            }
                        }
                    }
                }
                // The two constant lines always follow any upstream servers and are appended after
                // the text left by RecoverOriginalSetting_Linux.
                appendedText.Add(NTPServerSetting_1);
                appendedText.Add(NTPServerSetting_2);
                AddLineText_Linux(NTPServerSettingFilePath_linux, appendedText);
            }

            //开机自动启动
            LinuxCommand.Bash("sudo systemctl enable ntp.service");
            string result1 = LinuxCommand.Bash("sudo systemctl restart ntp");
            if (!string.IsNullOrEmpty(result1))
            {
                Logger.Info(result1);
            }
        }

        /// <summary>
        /// Returns true as soon as "service ntp status" mentions "running". It then reads the
        /// upstream server lines, skipping the two constant lines, and appends their second field
        /// to NTPServerIP separated by spaces, so "server a prefer" adds a.
        /// </summary>
        private bool CheckEnableNTPServer_Linux(NTPContext ntpContext)
        {
            bool isServerEnable = false;
            try
            {
                string result1 = LinuxCommand.Bash("service ntp status");
                if (!result1.ToLower().Contains("running"))
                {
                    return isServerEnable = false;
                }

                isServerEnable = true;

                using (StreamReader sr = new StreamReader(NTPServerSettingFilePath_linux, Encoding.UTF8))
                {
                    string curLine;
                    while ((curLine = sr.ReadLine()) != null)
                    {
                        if (curLine.StartsWith("server") && curLine != NTPServerSetting_1 && curLine != NTPServerSetting_2)
                        {
                            string tempServerIP = GetIPFromStr_Linux(curLine);
                            if (!string.IsNullOrEmpty(tempServerIP))
                            {
                                // NTPServerIP is extended rather than reset, so any value the
                                // caller left in the context stays at the front.
                                if (string.IsNullOrEmpty(ntpContext.NTPServerIP))
                                    ntpContext.NTPServerIP = tempServerIP;
                                else
                                    ntpContext.NTPServerIP = ntpContext.NTPServerIP + " " + tempServerIP;
                            }
                        }
                    }
                }
                // A server that also has upstream servers reports client mode as enabled too.
                if (!string.IsNullOrEmpty(ntpContext.NTPServerIP))
                {
                    ntpContext.EnableNTPClient = true;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the flag keeps its value at that point, so a running
                // service with an unreadable ntp.conf still returns true.
                Logger.Exception(ex);
            }
            return isServerEnable;
        }
        /// <summary>
        /// Returns whether systemd-timesyncd is running, and reads the server list from the NTP=
        /// line even when it is not.
        /// </summary>
        private bool CheckEnableNTPClient_Linux(NTPContext ntpContext)
        {
            bool isServerEnable = false;
            try
            {
                string result1 = LinuxCommand.Bash("service systemd-timesyncd status");
                if (result1.ToLower().Contains("running"))
                {
                    isServerEnable = true;
                }
                string tmpNTPSetting = GetNTPClientSetting_linux();
                // A commented "#NTP=" line fails the "NTP" prefix test and is ignored. "NTP=a b"
                // gives "a b".
                if (!string.IsNullOrEmpty(tmpNTPSetting) && tmpNTPSetting.StartsWith("NTP"))
                {
                    var arr = tmpNTPSetting.Split('=');
                    if (arr.Length > 1 && !string.IsNullOrEmpty(arr[1]))
                    {
                        ntpContext.NTPServerIP = arr[1].Replace("\n", "");
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
            return isServerEnable;
        }

        /// <summary>
        /// Returns "" when the file is missing, null when no line starts with "#NTP" or "NTP", and
        /// otherwise the first such line.
        /// </summary>
        private string GetNTPClientSetting_linux()
        {
            if (!File.Exists(NTPClientSettingFilePath_linux))
            {
                return "";
            }
            using (StreamReader sr = new StreamReader(NTPClientSettingFilePath_linux, Encoding.UTF8))
            {
                string curLine;
                while ((curLine = sr.ReadLine()) != null)
                {
                    if (curLine.StartsWith("#NTP") || curLine.StartsWith("NTP"))
                    {
                        return curLine;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Replaces every occurrence of oldStr in the whole file, not just one line. WriteLine adds
        /// one more newline at the end on each call.
        /// </summary>
        private void ReplaceText_Linux(string filePath, string oldStr, string newStr)
        {
            string strData = string.Empty;
            using (var streamReader = new StreamReader(filePath, Encoding.UTF8))
            {
                strData = streamReader.ReadToEnd();
                strData = strData.Replace(oldStr, newStr);
            }
            using (StreamWriter sw = new StreamWriter(filePath, false))
            {
                sw.WriteLine(strData);
            }
        }

        /// <summary>
        /// Appends each non-empty line and puts a newline before it when the text so far does not
        /// end with one. An empty file therefore starts with a blank line, and "x\n" plus [a, b]
        /// gives "x\na\nb" before WriteLine adds the final newline.
        /// </summary>
        private void AddLineText_Linux(string filePath, List<string> lines)
        {
            if (lines == null || lines.Count <= 0)
            {
                return;
            }
            string strData = File.Exists(filePath) ? File.ReadAllText(filePath, Encoding.UTF8) : string.Empty;
            foreach (var line in lines)
            {
                if (!string.IsNullOrEmpty(line))
                {
                    if (!strData.EndsWith(Environment.NewLine))
                    {
                        strData = strData + Environment.NewLine + line;
                    }
                    else
                    {
                        strData += line;
                    }
                }
            }
            using (StreamWriter sw = new StreamWriter(filePath, false))
            {
                sw.WriteLine(strData);
            }
        }

        /// <summary>
        /// Returns the second space-separated field, so "server a prefer" gives a; fewer than two
        /// fields give null.
        /// </summary>
        private string GetIPFromStr_Linux(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            var arr = str.Split(' ');
            if (arr.Length >= 2)
            {
                return arr[1];
            }
            return null;
        }

        /// <summary>
        /// Server state is checked first. When the server is running, the client flag is set only
        /// from its upstream server lines, and systemd-timesyncd is not queried.
        /// </summary>
        public override void GetNTP(NTPContext ntpContext)
        {
            ntpContext.EnableNTPClient = false;
            ntpContext.EnableNTPServer = CheckEnableNTPServer_Linux(ntpContext);
            if (!ntpContext.EnableNTPServer)
            {
                ntpContext.EnableNTPClient = CheckEnableNTPClient_Linux(ntpContext);
            }
        }
        /// <summary>
        /// Both services are always stopped and disabled and both configurations stripped before
        /// one mode is set up. With neither flag set, both services stay off.
        /// </summary>
        public override void SetNTP(NTPContext ntpContext)
        {
            //停止所有服务
            StopService_Linux();
            //恢复配置文件
            RecoverOriginalSetting_Linux();
            //开启服务
            if (ntpContext.EnableNTPServer)
            {
                SetNTPServer_Linux(ntpContext);
                return;
            }
            else
            {
                SetNTPClient_Linux(ntpContext);
            }
        }
        #endregion

        #region 实现跨OS系统更新

        /// <summary>
        /// Any exception while generating or starting the update script is logged and not rethrown.
        /// </summary>
        public override void StartUpdate(string updateSoftwareTmpDir, string subDir)
        {
            try
            {
                UpdateSoftwareInfo updateSoftwareInfo = new UpdateSoftwareInfo()
                {
                    UpdateSoftwareTmpDir = updateSoftwareTmpDir,
                    SubDir = subDir
                };

                GenerateUpdateBat_Linux(updateSoftwareInfo);
                ExecuteBatFile_Linux();
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }
        }
        /// <summary>
        /// Returns the script lines that remove the installed package and install the new one from
        /// the quoted path; a subclass can override this for another package tool.
        /// </summary>
        protected virtual System.Collections.Generic.List<string> GenerateReInstallScript(string fullName)
        {
            return new List<string>() { $"dpkg -r MELLARIARun", $"dpkg -i {ShellQuote(fullName)}" };
        }
        /// <summary>
        /// The script stops both services and then either reinstalls from a package or copies
        /// files. It finally deletes SubDir and syncs disks.
        /// </summary>
        private void GenerateUpdateBat_Linux(UpdateSoftwareInfo updateSoftwareInfo)
        {
            List<string> contents = new List<string>();
            string batFilePath = Path.Combine(updateSoftwareInfo.SubDir, BatchFileName_Linux);
            contents.Add("#!/bin/bash");
            contents.Add("echo \"OK\"");

            contents.Add("systemctl stop MELLARIARunner.service");
            contents.Add("systemctl stop MELLARIAMonitor.service");
            // When a package is present the script does not restart the two services itself; only
            // the copy branch adds the start commands.
            if (CheckExistInstaller(updateSoftwareInfo))
            {
                contents.AddRange(GenerateReInstallScript(GetInstallerPath_Linux(updateSoftwareInfo)));
            }
            else
            {
                // Files are copied into the directory of this type's assembly.
                string currentRunningDir = Path.GetDirectoryName(new Uri(this.GetType().Assembly.CodeBase).AbsolutePath);
                GetUpdateSoftwareInfo(currentRunningDir, updateSoftwareInfo);
                if (updateSoftwareInfo == null)
                {
                    Logger.Warn("updateSoftwareInfo is null,return");
                    return;
                }

                if (updateSoftwareInfo != null)
                {
                    if (updateSoftwareInfo.FileNameAndRelativePaths?.Count > 0)
                    {
                        foreach (var kv in updateSoftwareInfo.FileNameAndRelativePaths)
                        {
                            string srcPath = Path.Combine(updateSoftwareInfo.SubDir, kv.Key);
                            string descPath = Path.Combine(currentRunningDir, kv.Value);
                            // Each file goes from SubDir to the running directory joined with its
                            // relative path. An empty relative path gives the running directory
                            // itself, so cp -f puts the file there under the same name.
                            contents.Add("cp -f " + ShellQuote(srcPath) + " " + ShellQuote(descPath));
                        }
                    }
                }


                contents.Add("systemctl start MELLARIARunner.service");
                contents.Add("systemctl start MELLARIAMonitor.service");
            }

            // The update directory is deleted by the script at the end, and sync flushes the
            // written files to disk.
            contents.Add("rm -r " + ShellQuote(updateSoftwareInfo.SubDir));
            contents.Add("sync;sync;sync");

            WriteTxtToFile(contents, batFilePath, updateSoftwareInfo);
        }


        /// <summary>
        /// Copies the unit file into the systemd unit directory, overwriting any copy already
        /// there, and then starts that unit. What the unit runs is defined in the unit file itself.
        /// </summary>
        private void ExecuteBatFile_Linux()
        {
            Logger.Info($"开始执行更新脚本");
            string bs = "MELLARIARunUpdate.service";
            string sm = Path.Combine("/usr/MELLARIARun",bs);
            string sis = Path.Combine("/lib/systemd/system",bs);
            try
            {
                // The unit file shipped in /usr/MELLARIARun is copied into the systemd unit directory
                // on every update, and the update is aborted when it is absent.
                if (System.IO.File.Exists(sm))
                {
                        System.IO.File.Copy(sm,sis,true);
                }
                else
                {
                    Logger.Warn($"当前程序不存在文件{sm},无法执行更新脚本");
                    return;
                }
            }
            catch (Exception e)
            {
                Logger.Info($"{e.ToString()}");
                return;
            }
            
            // The output of systemctl start is only logged and is not checked.
            string command="systemctl start " +bs;
            Logger.Info($"执行脚本：" +command);
            string result = LinuxCommand.Bash(command);
            Logger.Info($"执行脚本完成：" + result);
        }

        /// <summary>
        /// Returns the first file in SubDir whose lowercased extension equals PackageSuffix, such
        /// as "pkg.DEB" for "deb", or null when none matches.
        /// </summary>
        private string GetInstallerPath_Linux(UpdateSoftwareInfo updateSoftwareInfo)
        {

            string[] fileArray = Directory.GetFiles(updateSoftwareInfo.SubDir);
            foreach (var file in fileArray)
            {
                //后缀名比较时不区分大小写
                if (file.Substring(file.LastIndexOf(".") + 1).ToLower() == PackageSuffix)
                {
                    return file;
                }
            }
            return null;
        }
        /// <summary>
        /// Uses the same extension test as GetInstallerPath_Linux, so a true result means that
        /// method will find a file.
        /// </summary>
        private bool CheckExistInstaller(UpdateSoftwareInfo updateSoftwareInfo)
        {

            string[] fileArray = Directory.GetFiles(updateSoftwareInfo.SubDir);
            foreach (var file in fileArray)
            {
                //后缀名比较时不区分大小写
                if (file.Substring(file.LastIndexOf(".") + 1).ToLower() == PackageSuffix)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// With UpdateSoftwareInfo.cfg present, its mapping is used as it is. Otherwise each file
        /// in SubDir is paired with the relative directory where a file of the same name sits under
        /// the running directory, or with "" when there is none.
        /// </summary>
        private void GetUpdateSoftwareInfo(string currentRunningDir, UpdateSoftwareInfo updateSoftwareInfo)
        {
            string fileName = Path.Combine(updateSoftwareInfo.SubDir, "UpdateSoftwareInfo.cfg");
            if (File.Exists(fileName))
            {
                UpdateSoftwareInfo tmpUpdateSoftwareInfo = JsonHelper.JsonDeserializeFromFile(fileName, typeof(UpdateSoftwareInfo), Encoding.UTF8) as UpdateSoftwareInfo;
                updateSoftwareInfo.FileNameAndRelativePaths = tmpUpdateSoftwareInfo.FileNameAndRelativePaths;
            }
            else
            {
                updateSoftwareInfo.FileNameAndRelativePaths = new Dictionary<string, string>();
                // Fills _runfilesInfos by walking the running directory, which the loop below then
                // looks up.
                GetRunFileInfos(currentRunningDir, currentRunningDir);
                DirectoryInfo directory = new DirectoryInfo(updateSoftwareInfo.SubDir);
                var files = directory.GetFiles();
                foreach (var file in files)
                {
                    if (_runfilesInfos.ContainsKey(file.Name))
                    {
                        updateSoftwareInfo.FileNameAndRelativePaths.Add(file.Name, _runfilesInfos[file.Name]);
                    }
                    else
                    {
                        updateSoftwareInfo.FileNameAndRelativePaths.Add(file.Name, string.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// Maps file name to relative directory. It belongs to the instance and is never cleared,
        /// so entries build up across updates and the first directory seen for a name wins.
        /// </summary>
        private Dictionary<string, string> _runfilesInfos = new Dictionary<string, string>();
        /// <summary>
        /// Writes nothing when contents is null or empty. Otherwise it writes one entry per line
        /// and copies the script into UpdateSoftwareTmpDir, overwriting any copy already there.
        /// </summary>
        private void WriteTxtToFile(List<string> contents, string batFilePath, UpdateSoftwareInfo updateSoftwareInfo)
        {
            Logger.Info("批处理文件路径：" + batFilePath);
            if (contents != null && contents.Count > 0)
            {
                FileStream fs = new FileStream(batFilePath, FileMode.OpenOrCreate, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                foreach (string val in contents)
                {
                    sw.WriteLine(val);
                }
                sw.Flush();
                sw.Close();
                fs.Close();
                fs.Dispose();

                if (File.Exists(batFilePath))
                {
                    File.Copy(batFilePath, Path.Combine(updateSoftwareInfo.UpdateSoftwareTmpDir, Path.GetFileName(batFilePath)), true);
                }
                else
                {
                    Logger.Warn("未能生成批处理文件");
                }
            }
        }

        /// <summary>
        /// Walks the tree depth-first. A directory's files are registered before its
        /// subdirectories, so a name that also appears deeper keeps the directory visited first.
        /// </summary>
        private void GetRunFileInfos(string searchDirPath, string runDirPath)
        {
            if (string.IsNullOrEmpty(searchDirPath)) { return; }
            if (string.IsNullOrEmpty(runDirPath)) { return; }

            // Normalizing separators and doubled slashes keeps the equality checks and the
            // Substring offset consistent with runDirPath.
            searchDirPath = searchDirPath.Replace("\\", "/");
            runDirPath = runDirPath.Replace("\\", "/");
            searchDirPath = searchDirPath.Replace("//", "/");
            runDirPath = runDirPath.Replace("//", "/");

            // This directory and everything below it are left out of the mapping.
            if (searchDirPath == "/usr/MELLARIARun/CurrentUser/MELLARIA")
            {
                //跳过临时目录
                return;
            }
            DirectoryInfo directory = new DirectoryInfo(searchDirPath);

            var files = directory.GetFiles();
            foreach (var file in files)
            {
                string dirStr = string.Empty;
                if (searchDirPath != runDirPath)
                {
                    // Relative path of the directory. With run dir /usr/MELLARIARun and search dir
                    // /usr/MELLARIARun/plugins/a, the result is "plugins/a".
                    dirStr = searchDirPath.Substring(runDirPath.Length + 1);
                }
                if (!_runfilesInfos.ContainsKey(file.Name))
                {
                    _runfilesInfos.Add(file.Name, dirStr);
                }
            }
            var dirs = directory.GetDirectories();
            if (dirs != null && dirs.Length > 0)
            {
                foreach (var dir in dirs)
                {
                    GetRunFileInfos(dir.FullName, runDirPath);
                }
            }
        }
        #endregion

        #region 跨OS挂载文件夹
        public override string FormatDirectorySeparatorChar(string content)
        {
            // Turns Windows-style backslashes into forward slashes.
            return content.Replace("\\", "/");
        }

        public override void CreateMountDir(string dirPath)
        {
            // mkdir -p creates missing parent directories and succeeds if the directory already
            // exists.
            ScriptExecute("sudo mkdir -p " + ShellQuote(dirPath));
        }

        public override void RemoveMountDir(string dirPath)
        {
            // This only unmounts; the directory itself stays.
            ScriptExecute("sudo umount " + ShellQuote(dirPath));
        }

        public override void DeleteDir(string dirPath)
        {
            // Removes the directory and its contents recursively with sudo, without prompting.
            ScriptExecute("sudo rm -rf " + ShellQuote(dirPath));
        }
        #endregion

        #region 进程/服务相关
        public override void StartOPCUAServer()
        {
            SystemdStart("SMDCOPCUAService");
        }

        public override void StopOPCUAServer()
        {
            SystemdStop("SMDCOPCUAService");
        }

        public override bool CheckIfOPCUAServerIsRunning()
        {
            // Asks ScadaEnvironment.OSCommand instead of this instance, and a null result from
            // GetProcesses counts as not running.
            if (ScadaEnvironment.OSCommand.GetProcesses("SMDCOPCUAService")?.Count > 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Linux系统设置以及查询和设置该OS是否支持
        public override bool IsSupportIPManager()
        {
            // Always returns false on Linux.
            return false;
        }
        #endregion

        #region Linux操作系统的SSH
        /// <summary>
        /// 获取SSH状态
        /// </summary>
        /// <returns></returns>
        public override FunctionState GetSSHServerState()
        {
            // Returns Running as a constant without querying any service.
            return FunctionState.Running;
        }

        /// <summary>
        /// 重启SSH服务
        /// </summary>
        public override void RestartSSHServer()
        {
        }
        #endregion
    }
}
