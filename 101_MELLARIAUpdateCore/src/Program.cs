/*
 * Command-line updater run with three arguments: an operation (upgrade or restore), a package path
 * and a request id, which is kept in _requestId for the acknowledgement file. Upgrade stops the
 * main services and copies ProjectList.scfg and Startup.syscfg from the parent of the executable's
 * folder into the executable's folder. It then hands the package to UpgradeHelper, copies the two
 * files back, writes MqttAck.json and restarts the services. On Windows the services are handled
 * as processes; elsewhere systemctl commands are written into command.sh beside the executable and
 * run with bash. Exceptions end up logged in Main.
 */
using MELLARIAUpdateCore.Helper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace MELLARIAUpdateCore
{
    class Program
    {
        /// <summary>
        /// 请求ID
        /// </summary>
        private static string _requestId;

        /// <summary>
        /// Any exception that escapes the update, including the one Upgrade rethrows after trying a
        /// restart, is logged here and the process then ends normally.
        /// </summary>
        static void Main(string[] args)
        {
            try
            {
                LogHelper.Info("开始更新,参数" + string.Join(',', args));
                UpgradeProgram(args);
            }
            catch (Exception ex)
            {
                LogHelper.Error("升级程序失败：" + ex.Message);
            }
        }
        /// <summary>
        /// 更新程序
        /// </summary>
        /// <param name="args"></param>
        private static void UpgradeProgram(string[] args)
        {
            // Exactly three arguments are required: operation, package path and request id; any
            // other count logs an error and does nothing.
            if (args.Length != 3)
            {
                LogHelper.Error("初始化参数数量错误，更新失败");
                return;
            }
            var type = args[0];
            var filePath = args[1];
            _requestId = args[2];
            LogHelper.Info($"type:{type},filePath:{filePath},requestId:{_requestId}");
            // Backslashes become forward slashes so Windows-style paths also work on Linux.
            filePath = filePath.Replace("\\", "/");

            // The operation is compared case-insensitively, so Upgrade and UPGRADE are both
            // accepted.
            if(type.ToLower() == "upgrade")
            {
                //升级
                Upgrade(filePath);
                // Written once Upgrade returns, even if it returned early because the file was
                // missing; if Upgrade throws, the flag is not written.
                SetIsRestore("false");
            }
            else if (type.ToLower() == "restore")
            {
                //还原
                var upgradeLogs = UpgradeHelper.GetUpgradeLogs();
                // The null-conditional check treats a null result and an empty list the same way.
                if (upgradeLogs?.Count > 0)
                {
                    // The first record returned is restored: its BackupPath is installed as the
                    // package with isRestore set to true.
                    var item = upgradeLogs.First();
                    Upgrade(item.BackupPath, true);
                    SetIsRestore("true");
                }
                else
                {
                    LogHelper.Error("不存在升级记录，还原失败");
                }
            }
            else
            {
                LogHelper.Error($"初始化类型{type}错误，更新失败");
                return;
            }
        }

        /// <summary>
        /// 执行升级
        /// </summary>
        /// <param name="targetPath"></param>
        public static void Upgrade(string targetPath,bool isRestore = false)
        {          
            try
            {
                #region 校验
                // A missing package only logs and returns, before any service is stopped or file
                // touched.
                if (!File.Exists(targetPath))
                {
                    LogHelper.Error("文件不存在，文件路径：" + targetPath);
                    return;
                }
                #endregion

                LogHelper.Info("开始更新文件："+targetPath);
                LogHelper.Info("关闭SMDC");
                StopMELLARIA();
                LogHelper.Info("更新SMDC");
                // The two config files are copied aside before the update so RestoreConfig can put
                // them back once the program files are replaced.
                CopyConfig();
                //开始更新程序
                var isSuccess = UpgradeHelper.UpdateProgramFile(targetPath, isRestore);
                
                // Both branches restore config, write the acknowledgement and restart; only the
                // success branch may install IoT components, and only it stops MELLARIAGreen
                // before the restart.
                if (isSuccess)
                {
                    // Components are installed only when the package name ends in .exe, e.g.
                    // setup.exe but not package.zip.
                    if (Path.GetFileName(targetPath).EndsWith(".exe"))
                    {
                        UpgradeHelper.InstallIotComponent();
                    }
                        
                    LogHelper.Info("更新SMDC完毕，启动SMDC");
                    RestoreConfig();
                    SetMqttAck(_requestId);
                    StopMELLARIAGreen();
                    StartupMELLARIA();
                }
                else
                {
                    LogHelper.Error("更新SMDC失败，启动SMDC");
                    RestoreConfig();
                    SetMqttAck(_requestId);
                    StartupMELLARIA();
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("Upgrade:" + ex.ToString());
                // A restart is attempted so a failed update does not leave the services down; a
                // failure here is only logged, and the original exception is still rethrown to
                // Main.
                try
                {
                    StartupMELLARIA();
                }
                catch (Exception startEx)
                {
                    LogHelper.Error("StartupMELLARIA:" + startEx.ToString());
                }
                throw;
            }
        }
        /// <summary>
        /// 设置更新结果
        /// </summary>
        /// <param name="requestId"></param>
        private static void SetMqttAck(string requestId)
        {
            // The file goes two levels above the executable: for /a/b/updater it is
            // /a/MqttAck.json.
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            var greenfolder = Path.GetDirectoryName(filePath);
            var folder = Path.GetDirectoryName(greenfolder);
            var targetFileName = Path.Combine(folder, "MqttAck.json").Replace("\\", "/");
            var jobj = new JObject();
            jobj["requestId"] = requestId;
            // isSuccess is read from UpgradeHelper at the moment of writing, together with the
            // request id from the command line.
            jobj["isSuccess"] = UpgradeHelper.isSuccess;
            File.WriteAllText(targetFileName, jobj.ToString());
        }

        /// <summary>
        /// 关闭程序
        /// </summary>
        private static void StopMELLARIA()
        {
            // On Windows the two programs are killed as processes; elsewhere they are stopped
            // through systemctl.
            if(OperatingSystem.IsWindows())
            {
                StopProcess("MELLARIAListener");
                StopProcess("MELLARIARun");
            }
            else
            {
                StopMELLARIALinux();
            }
        }
        /// <summary>
        /// 关闭绿色模型
        /// </summary>
        private static void StopMELLARIAGreen()
        {
            if (OperatingSystem.IsWindows())
            {
                StopProcess("MELLARIAGreen");
            }
            else
            {
                StopMELLARIAGreenLinux();
            }
        }
        /// <summary>
        /// 开启程序
        /// </summary>
        private static void StartupMELLARIA()
        {
            LogHelper.Info($"准备重启SMDC");
            // Waits five seconds, then starts the programs from the executable's parent folder on
            // Windows, or through systemctl elsewhere.
            Thread.Sleep(5000);
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            var greenfolder = Path.GetDirectoryName(filePath);
            var folder = Path.GetDirectoryName(greenfolder);
            if (OperatingSystem.IsWindows())
            {
                StartProcess(Path.Combine(folder, "MELLARIAListener.exe"));
                StartProcess(Path.Combine(folder, "MELLARIARun.exe"));
            }
            else
            {
                StartMELLARIALinux();
            }
            
        }

        /// <summary>
        /// 关闭进程
        /// </summary>
        /// <param name="processName"></param>
        private static void StopProcess(string processName)
        {
            var processs = Process.GetProcesses().ToList();
            // Names are compared case-insensitively and only the first matching process is killed;
            // with no match nothing happens.
            var process = processs.FirstOrDefault(t => t.ProcessName.ToLower() == processName.ToLower());
            if (process != null)
                process.Kill();
        }
        /// <summary>
        /// 启动进程
        /// </summary>
        /// <param name="filePath"></param>
        private static void StartProcess(string filePath)
        {
            var fileName = Path.GetFileName(filePath);
            // Callers pass .exe names; a name with no dot would make Substring throw, since
            // LastIndexOf then returns -1.
            var processName = fileName.Substring(0, fileName.LastIndexOf("."));
            LogHelper.Info("启动程序" + filePath);

            Process p = new Process();//创建进程对象   
            p.StartInfo.FileName = filePath;//设定需要执行的命令    
            p.StartInfo.Verb = "runas";//命令动词，操作
            // Start does not wait for the program, so the two programs are launched one after the
            // other without pause.
            p.Start();//启动 
        }
        /// <summary>
        /// 执行CMD命令
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        private static string ExeCmd(string command)
        {
            Process p = new Process();//创建进程对象
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            startInfo.FileName = "cmd.exe";//设置启动的应用程序
            startInfo.RedirectStandardInput = true;//重定向输入    
            startInfo.RedirectStandardOutput = true; //重定向输出   
            startInfo.Arguments = "/C " + command;//设置启动参数  
            p.StartInfo = startInfo;
            p.Start();
            // Output is read to the end before WaitForExit, the order that keeps a child with a
            // full output buffer from blocking; standard error is not captured.
            string strResult = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return strResult;
        }
        /// <summary>
        /// 执行脚本文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private static string ExeCmdLinux(string filePath)
        {
            Process p = new Process();//创建进程对象
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            startInfo.FileName = "/bin/bash";//设置启动的应用程序
            startInfo.RedirectStandardInput = true;//重定向输入    
            startInfo.RedirectStandardOutput = true; //重定向输出   
            // The script path is bash's only argument; the leading space does not change it.
            startInfo.Arguments = " " + filePath;//设置启动参数  
            p.StartInfo = startInfo;
            // The script text is logged before it runs, and the exit code and output after.
            LogHelper.Info("执行命令：" + File.ReadAllText(filePath));
            p.Start();
            string strResult = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            LogHelper.Info($"命令执行结束，退出码{p.ExitCode}：{strResult}");
            return strResult;
        }


        /// <summary>
        /// 获取md5值
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetMD5HashFromFile(string fileName)
        {
            // FileShare.ReadWrite lets the hash be computed while another process has the file
            // open for writing.
            using (FileStream file = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] retVal = md5.ComputeHash(file);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits, so the 16-byte MD5 digest gives
                    // a 32-character string.
                    sb.Append(retVal[i].ToString("x2"));
                }

                return sb.ToString();
            }
        }
        /// <summary>
        /// 创建命令文件
        /// </summary>
        /// <param name="commands"></param>
        /// <returns></returns>
        public static string CreateCommandFile(List<string> commands,string fileNamme = "command.sh")
        {
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            var greenfolder = Path.GetDirectoryName(filePath);
            // The script is placed in the executable's folder and overwritten on each call, so
            // every start or stop with the default name reuses the same command.sh.
            var commandFileName = Path.Combine(greenfolder, fileNamme).Replace("\\", "/");
            var strb = new StringBuilder();
            // The bash shebang comes first and each command follows on its own line; the single
            // command in StopMELLARIAGreenLinux yields a two-line script.
            strb.AppendLine("#!/bin/bash");
            foreach (var command in commands)
            {
                strb.AppendLine (command);
            }
               
            File.WriteAllText(commandFileName, strb.ToString());
            return commandFileName;
        }

        /// <summary>
        /// 启动Linux的程序
        /// </summary>
        public static void StartMELLARIALinux()
        {
           
            // MELLARIARun is started before MELLARIAListener; the stop method uses the same order.
            var commandFileName = CreateCommandFile(new List<string>()
            {
                "systemctl start MELLARIARun",
                "systemctl start MELLARIAListener",
            });
            ExeCmdLinux(commandFileName);
        }
        /// <summary>
        /// 关闭Linux的程序
        /// </summary>
        public static void StopMELLARIALinux()
        {
            var commandFileName = CreateCommandFile(new List<string>()
            {
                "systemctl stop MELLARIARun",
                "systemctl stop MELLARIAListener",
                
            });
            ExeCmdLinux(commandFileName);
        }
        /// <summary>
        /// 关闭Linux的绿色模块
        /// </summary>
        public static void StopMELLARIAGreenLinux()
        {
            var commandFileName = CreateCommandFile(new List<string>()
            {
                
                "systemctl stop MELLARIAGreen"
            });
            ExeCmdLinux(commandFileName);
        }
        /// <summary>
        /// 复制config
        /// </summary>
        public static void CopyConfig()
        {
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            var greenfolder = Path.GetDirectoryName(filePath);
            var folder = Path.GetDirectoryName(greenfolder);
            // The dist files sit in the parent of the executable's folder and the source files in
            // the executable's folder; this method copies parent to executable folder,
            // RestoreConfig copies back.
            var distConfigFile = Path.Combine(folder, "ProjectList.scfg").Replace("\\", "/");
            var distSyscfgFile = Path.Combine(folder, "Startup.syscfg").Replace("\\", "/");
            var soruceConfigFile = Path.Combine(greenfolder, "ProjectList.scfg").Replace("\\", "/");
            var soruceSyscfgFile = Path.Combine(greenfolder, "Startup.syscfg").Replace("\\", "/");
            LogHelper.Info("准备复制文件" + distSyscfgFile);
            LogHelper.Info("准备复制文件" + distConfigFile);
            // A file missing from the parent folder is skipped, leaving any older copy in the
            // executable's folder in place.
            if(File.Exists(distSyscfgFile))
            {
                LogHelper.Info("复制文件" + distSyscfgFile + "->" + soruceSyscfgFile);
                if (File.Exists(soruceSyscfgFile))
                {
                    File.Delete(soruceSyscfgFile);
                }
                File.Copy(distSyscfgFile, soruceSyscfgFile, true);
            }
            if (File.Exists(distConfigFile))
            {
                LogHelper.Info("复制文件" + distConfigFile + "->" + soruceConfigFile);
                if (File.Exists(soruceConfigFile))
                {
                    File.Delete(soruceConfigFile);
                }
                File.Copy(distConfigFile, soruceConfigFile, true);
            }

        }

        /// <summary>
        /// 还原config
        /// </summary>
        public static void RestoreConfig()
        {
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            var greenfolder = Path.GetDirectoryName(filePath);
            var folder = Path.GetDirectoryName(greenfolder);
            var distConfigFile = Path.Combine(folder, "ProjectList.scfg").Replace("\\", "/");
            var distSyscfgFile = Path.Combine(folder, "Startup.syscfg").Replace("\\", "/");
            var soruceConfigFile = Path.Combine(greenfolder, "ProjectList.scfg").Replace("\\", "/");
            var soruceSyscfgFile = Path.Combine(greenfolder, "Startup.syscfg").Replace("\\", "/");
            // Only copies present in the executable's folder are restored; a missing one leaves
            // the parent folder's file unchanged.
            if (File.Exists(soruceSyscfgFile))
            {
                LogHelper.Info("还原文件" + soruceSyscfgFile + "->" + distSyscfgFile);
                if (File.Exists(distSyscfgFile))
                {
                    File.Delete(distSyscfgFile);
                }
                File.Copy(soruceSyscfgFile, distSyscfgFile, true);
            }
            if (File.Exists(soruceConfigFile))
            {
                LogHelper.Info("还原文件" + soruceConfigFile + "->" + distConfigFile);
                if (File.Exists(distConfigFile))
                {
                    File.Delete(distConfigFile);
                }
                File.Copy(soruceConfigFile, distConfigFile, true);
            }

        }
        /// <summary>
        /// 设置文件中是否正在更新的程序
        /// </summary>
        /// <param name="isUpgrading"></param>
        public static void SetIsUpgrading(string isUpgrading)
        {
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            var greenfolder = Path.GetDirectoryName(filePath);
            // The flag is stored as plain text and replaces the file's content on each call.
            var targetFileName = Path.Combine(greenfolder, "isUpgrading.txt").Replace("\\", "/");
            File.WriteAllText(targetFileName, isUpgrading);
        }

        /// <summary>
        /// 设置文件中是否为还原操作
        /// </summary>
        /// <param name="isRestore"></param>
        public static void SetIsRestore(string isRestore)
        {
            var filePath = Process.GetCurrentProcess().MainModule.FileName;
            var greenfolder = Path.GetDirectoryName(filePath);
            // UpgradeProgram writes "true" after a restore and "false" after an upgrade.
            var targetFileName = Path.Combine(greenfolder, "isRestore.txt").Replace("\\","/");
            File.WriteAllText(targetFileName, isRestore);
        }

        /// <summary>
        /// 判断程序是否正在运行
        /// </summary>
        /// <param name="programName"></param>
        /// <returns></returns>
        public static bool IsProgramRunning(string programName)
        {
            // GetProcessesByName takes the name without extension; the result is true when at
            // least one process matches.
            Process[] processes = Process.GetProcessesByName(programName);
            if (processes!=null && processes.Length > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
