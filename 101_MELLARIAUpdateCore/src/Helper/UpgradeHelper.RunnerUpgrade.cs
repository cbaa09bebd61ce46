/*
 * Upgrades the installed program from an update file chosen by its extension. A Windows installer
 * .exe is run after the running processes are killed and the old version is uninstalled. A .deb is
 * removed and reinstalled through dpkg by a generated bash script. A .zip is extracted to a Temp
 * folder, the same-named files under the program root are zipped into a timestamped backup, and
 * then the extracted files overwrite them. Paths come from currentPath, the updater folder, whose
 * parent is the program root. UpdateProgramFile is the entry point; it fills an UpgradeLogModel
 * that SaveUpgradLogs puts into UpdateLog.json, newest first, and GetUpgradeLogs reads back for
 * rollback.
 */
namespace MELLARIAUpdateCore.Helper
{
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using MELLARIAUpdateCore.Model;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// 升级帮助类
    /// </summary>
    public static partial class UpgradeHelper
    {
        #region 公共成员
        /// <summary>
        /// 是否成功升级
        /// </summary>
        public static bool isSuccess = false;
        /// <summary>
        /// 备份文件夹名称
        /// </summary>
        private static string backupFileFolder = "MELLARIABackup";
        /// <summary>
        /// 通用程序夹
        /// </summary>
        private static string[] commonProgramFolder = { "ProgramUpgrade", "IOTComponent" };
        /// <summary>
        /// 临时文件夹
        /// </summary>
        private static string tempFileFolder = "MELLARIATempBackup";
        #endregion
        /// <summary>
        /// 获取程序当前文件夹
        /// </summary>
        private static string currentPath
        {
            // On Linux the path is fixed rather than taken from the running process, so every
            // derived folder (backup, Temp, log file, command.sh) sits under
            // /usr/MELLARIARunnerCore/ProgramUpgrade there.
            get
            {
                if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                {
                    return $"/usr/MELLARIARunnerCore/ProgramUpgrade";
                }
                else
                {
                    // On other platforms the updater folder is the folder of the running
                    // executable.
                    return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
                }
            }
        }
        /// <summary>
        /// 备份文件
        /// </summary>
        /// <param name="fileNames">需要备份的文件集合</param>
        /// <returns>备份文件路径</returns>
        private static string BackupFile(List<string> fileNames)
        {
            // Copies every root file whose name matches an entry in fileNames into a fresh
            // timestamped folder, zips that folder and returns the zip path, or null when no file
            // matches.
            string curDir = currentPath;
            // The program root is the parent of the updater folder; the trailing separator is what
            // gets stripped from each file path below to make it relative to the root.
            string rootDir = Path.GetDirectoryName(curDir) + Path.DirectorySeparatorChar;
            // yyMMddHHmmss gives a twelve-digit stamp, so the order of backup names follows the
            // order they were made.
            string tmpFileFolder = "Tmp" + System.DateTime.Now.ToString("yyMMddHHmmss");
            /*
             * 备份文件的范围扩大到除指定文件夹以外的路径
             * 避免程序添加新文件导致更新后程序无法执行的问题
             */
            List<string> allFiles = GetDirFiles(rootDir, commonProgramFolder);
            // Matching uses only the file name and ignores case, so one name in fileNames selects
            // every file of that name in any subfolder of the root.
            List<string> backupFiles = allFiles.Where(t => fileNames.Any(q => q.ToLower().Equals(Path.GetFileName(t).ToLower()))).ToList();
            // Each selected file keeps its path relative to the root inside the temp backup
            // folder, e.g. root\bin\a.dll becomes MELLARIABackup/TmpXXXX/bin/a.dll.
            List<string> targetFilePaths = backupFiles.Select(t => Path.Combine(curDir, backupFileFolder, tmpFileFolder, t.Replace(rootDir, ""))).Select(t => t.Replace("\\", "/")).ToList();
            if (targetFilePaths?.Count > 0)
            {
                foreach (var targetFile in targetFilePaths)
                {
                    var targetDir = Path.GetDirectoryName(targetFile);
                    if (!Directory.Exists(targetDir))
                    {
                        Directory.CreateDirectory(targetDir);
                    }
                    // The source is looked up again by name alone, and the first file of that name
                    // in allFiles is taken.
                    var sourceFile = allFiles.FirstOrDefault(t => Path.GetFileName(t).ToLower().Equals(Path.GetFileName(targetFile).ToLower()));
                    // Copy is called without overwrite; the timestamped folder is new for each
                    // call.
                    System.IO.File.Copy(sourceFile, targetFile);
                }
                string sourcePath = Path.Combine(curDir, backupFileFolder, tmpFileFolder).Replace("\\", "/");
                string targetPath = Path.Combine(curDir, backupFileFolder, tmpFileFolder + ".zip").Replace("\\", "/");
                // The folder is zipped and then deleted, so only the .zip stays in MELLARIABackup,
                // which is what ClearBackup and GetBackUpFile count.
                Helper.ZipHelper.Zip(sourcePath, targetPath);
                Directory.Delete(sourcePath, true);
                return targetPath;
            }
            else
            {
                // null means no root file matched the update, so the log records no backup path.
                return null;
            }
        }

        /// <summary>
        /// 获得指定文件下的所有文件
        /// </summary>
        /// <param name="dir">文件夹</param>
        /// <param name="exceptDirs">筛除的文件夹名称集合</param>
        /// <returns></returns>
        private static List<string> GetDirFiles(string dir, params string[] exceptDirs)
        {
            // Collects files depth first: this folder's own files, then each subfolder that is not
            // excluded, recursively. Paths keep the form Directory.GetFiles returns for the given
            // dir.
            var files = new List<string>();
            files.AddRange(Directory.GetFiles(dir).ToList());
            files.ForEach(t => t = t.Replace("\\", "/"));
            var dirs = Directory.GetDirectories(dir);
            // Exclusion compares folder names without case and applies at every depth, not only
            // directly under the starting folder.
            dirs = dirs.Where(t => !exceptDirs.Any(q => Path.GetFileName(t.ToLower()).Equals(q.ToLower()))).ToArray();
            foreach (var di in dirs)
            {

                files.AddRange(GetDirFiles(di, exceptDirs));

            }
            return files;
        }

        /// <summary>
        /// 文件升级
        /// </summary>
        /// <param name="upgradeDir">升级目录</param>
        private static void UpgradeFiles(string upgradeDir)
        {
            // Applies an extracted update. Each file whose name exists under the program root
            // overwrites every root file with that name. Any other file is copied to the same
            // relative path under the root, and missing folders are created.
            List<string> upgradeFiles = GetDirFiles(upgradeDir);
            string currentDir = Path.GetDirectoryName(currentPath);
            // Backup, temp, updater and component folders are skipped, so a name match never
            // overwrites files inside them.
            var sourceFiles = GetDirFiles(currentDir, backupFileFolder, tempFileFolder, "ProgramUpgrade", "IOTComponent");
            // This name comparison is case-sensitive, unlike BackupFile, so a name that differs
            // only in case is handled as a new file.
            var files = upgradeFiles.Where(t => sourceFiles.Any(q => Path.GetFileName(t) == Path.GetFileName(q))).ToList();
            var excepts = upgradeFiles.Except(files).ToList();
            foreach (var file in files)
            {
                var targetFiles = sourceFiles.Where(t => Path.GetFileName(t) == Path.GetFileName(file)).ToList();
                // Overwrite is allowed, so one update file can replace several same-named files in
                // different folders.
                targetFiles.ForEach(t => System.IO.File.Copy(file, t, true));
            }
            foreach (var except in excepts)
            {
                // The target path comes from swapping the update folder prefix for the root, e.g.
                // Temp/sub/new.dll becomes root/sub/new.dll.
                var replaceExcept = except.Replace(upgradeDir, currentDir);
                var dir = Path.GetDirectoryName(replaceExcept).Replace("\\", "/");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                System.IO.File.Copy(except.Replace("\\", "/"), replaceExcept.Replace("\\", "/"), true);
            }
        }
        /// <summary>
        /// 文件更新
        /// </summary>
        /// <param name="filePath">更新的文件</param>
        /// <param name="isRestore">是否还原</param>
        /// <returns>更新结果</returns>
        public static bool UpdateProgramFile(string filePath, bool isRestore)
        {
            // Picks the upgrade route by the file's extension and returns the outcome. A missing
            // file, an unknown extension or any thrown error is caught and gives false.
            var log = new UpgradeLogModel();
            // Starts as failure, so an exception thrown before any result is set leaves false.
            log.UpgradeResult = false;
            try
            {
                if (!System.IO.File.Exists(filePath))
                {
                    throw new Exception("不存在更新文件");
                }
                string fileName = Path.GetFileName(filePath);
                //更新记录基本信息，备份信息在各判断逻辑中单独处理

                log.SourcePath = filePath;
                log.UpgradeTime = System.DateTime.Now;
                /*使用文件类型进行判定的升级
                 * 1.EXE窗口客户端的更新
                 * 2.DEB文件Linux服务器的更新
                 */
                if (fileName.ToLower().EndsWith(".exe"))
                {
                    // For installer upgrades the recorded backup is an earlier .exe already in the
                    // backup folder, chosen by GetBackUpFile; nothing is copied here.
                    log.BackupPath = GetBackUpFile("exe");
                    log.UpgradeResult = UpgradeProgramForWin(filePath);
                }
                else if (fileName.ToLower().Trim().EndsWith(".deb"))
                {
                    log.BackupPath = GetBackUpFile("deb");
                    // The installed package is removed before the new one is installed; the result
                    // is whether dpkg installed it.
                    UninstallProgramLinux("MELLARIARun");
                    log.UpgradeResult = InstallProgramLinux(filePath);
                }
                /*
                 * 使用通用方式升级服务器应用程序
                 */
                else if (fileName.ToLower().EndsWith(".zip"))
                {
                    // Temp under the updater folder receives the extracted zip and is deleted once
                    // the files have been applied.
                    string fileSourceFolder = Path.Combine(currentPath, "Temp").Replace("\\", "/");
                    filePath = filePath.Replace("\\", "/");
                    if (!Directory.Exists(fileSourceFolder))
                    {
                        Directory.CreateDirectory(fileSourceFolder);
                    }
                    // Every extracted file, in subfolders too, feeds the backup name list, as
                    // UpgradeFiles copies every file recursively.
                    ZipHelper.Unzip(filePath, fileSourceFolder);
                    var files = Directory.GetFiles(fileSourceFolder, "*", SearchOption.AllDirectories);
                    var fileNames = files.Select(t => Path.GetFileName(t)).ToList();
                    // The backup runs before UpgradeFiles, so the originals are zipped before they
                    // are overwritten.
                    log.BackupPath = BackupFile(fileNames);
                    UpgradeFiles(fileSourceFolder);
                    Directory.Delete(fileSourceFolder, true);
                    // Trimming runs after the new backup zip exists, so that zip is counted too.
                    ClearBackup();
                    // The zip route reports success once every step above has returned without
                    // throwing.
                    log.UpgradeResult = true;
                }
                else
                {
                    throw new Exception("更新文件格式错误");
                }
                isSuccess = log.UpgradeResult;
                // Reached only when no exception was thrown, so a failed upgrade is not written to
                // UpdateLog.json; SaveUpgradLogs also skips restores.
                SaveUpgradLogs(log, isRestore);
            }
            catch (Exception ex)
            {
                log.UpgradeResult = false;
                log.Remark = ex.Message;
            }
            return log.UpgradeResult;
        }
        /// <summary>
        /// 以管理员权限安装linux服务器程序的服务
        /// </summary>
        /// <param name="filePath"></param>
        private static bool InstallProgramLinux(string filePath)
        {
            // Single quotes wrap the path, and each quote inside it becomes '\'' so that bash
            // reads one literal word, e.g. a'b.deb becomes 'a'\''b.deb'.
            String cmd = "dpkg -i '" + filePath?.Replace("'", "'\\''") + "'";
            LogHelper.Info("安装smdc命令" + cmd);
            // The command runs through command.sh in the updater folder, which is rewritten on
            // each call.
            var commandPath = CreateCommandFile(new List<string> { cmd }, "command.sh");
            ExeCmdLinux(commandPath, out int exitCode);
            // A dpkg exit code of 0 counts as a successful install.
            return exitCode == 0;
        }
        private static void ClearBackup()
        {
            // Groups the backup folder's files by extension. In any group with more than three
            // files it deletes one file: the first in the order Directory.GetFiles returned them.
            // A missing folder does nothing.
            var backDirPath = Path.Combine(currentPath, backupFileFolder);
            if (!Directory.Exists(backDirPath))
            {
                return;
            }
            var files = Directory.GetFiles(backDirPath);
            // The group key is the text from the last dot onward, e.g. .zip.
            var group = files.GroupBy(t => t.Substring(t.LastIndexOf(".")));
            foreach (var g in group)
            {
                var names = g.OrderBy(t => t);
                if (g?.Count() > 3)
                {
                    var deleteFile = g.First();
                    File.Delete(deleteFile);
                }
            }
        }

        /// <summary>
        /// Starts the given script with no window and waits up to 10000 ms, returning even if the
        /// script is still running.
        /// </summary>
        private static void ExeBat(string batPath)
        {
            var process = new Process();
            var startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.FileName = batPath;
            startInfo.Verb = "runas";//管理员权限
            process.StartInfo = startInfo;
            process.Start();
            process.WaitForExit(10000);//等待进程结束
        }
        /// <summary>
        /// 卸载linux下程序
        /// </summary>
        /// <param name="programName"></param>
        /// <returns></returns>
        private static string UninstallProgramLinux(string programName)
        {
            // Uses the same quoting as InstallProgramLinux. dpkg -r removes the named package; the
            // script's standard output is returned and the exit code is dropped.
            String cmd = "dpkg -r '" + programName?.Replace("'", "'\\''") + "'";
            LogHelper.Info("卸载smdc命令" + cmd);
            var commandPath = CreateCommandFile(new List<string> { cmd }, "command.sh");
            var result = ExeCmdLinux(commandPath, out _);
            return result;
        }
        /// <summary>
        /// 以Linux方式执行命令
        /// </summary>
        /// <param name="filePath">command文件的路径</param>
        /// <returns></returns>
        private static string ExeCmdLinux(string filePath, out int exitCode)
        {
            // Runs the script file with /bin/bash, reads all standard output, then waits and
            // reports the exit code.
            Process process = new Process();
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = false;
            startInfo.UseShellExecute = false;
            startInfo.FileName = "/bin/bash";//执行bash文件
            startInfo.RedirectStandardInput = true;
            startInfo.RedirectStandardOutput = true;
            // The path is passed unquoted, so a path with spaces would be split by bash; the fixed
            // Linux currentPath contains none.
            startInfo.Arguments = " " + filePath;
            process.StartInfo = startInfo;
            process.Start();
            // Output is read to the end before WaitForExit, so a full output pipe cannot block the
            // child while this process waits.
            var result = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            exitCode = process.ExitCode;
            return result;
        }
        /// <summary>
        /// 创建command文件
        /// </summary>
        /// <param name="commands">需要执行的命令集</param>
        /// <param name="fileNamme">实际执行文件名称</param>
        /// <returns></returns>
        public static string CreateCommandFile(List<string> commands, string fileNamme = "command.sh")
        {
            // Writes a bash shebang line followed by one command per line and returns the script
            // path. An existing file with that name is replaced.
            var filePath = Path.Combine(currentPath, fileNamme).Replace("\\", "/");
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("#!/bin/bash");
            foreach (var command in commands)
            {
                sb.AppendLine(command);
            }
            LogHelper.Info("输出命令文件：" + filePath);
            File.WriteAllText(filePath, sb.ToString());
            return filePath;
        }
        /// <summary>
        /// WINDOW客户端类程序升级
        /// </summary>
        /// <param name="filePath">更新的文件路径</param>
        private static bool UpgradeProgramForWin(string filePath)
        {
            // Kills the three known processes, runs the old version's quiet uninstall string if
            // one is found, and runs the installer with /quiet. It then reads the install folder
            // from the registry and checks that the runner executable exists. If it does not, it
            // starts this updater with restore and the newest logged backup, and returns false.
            try
            {
                Console.WriteLine("正在关闭原有SMDC进程...");
                // {0} is the newline, so the three taskkill commands run as separate lines in one
                // cmd session.
                ExcuteCMD(string.Format("{1}{0}{2}{0}{3}", Environment.NewLine, "taskkill /im MELLARIADev.exe /f", "taskkill /im MELLARIARun.exe /f", "taskkill /im MELLARIAListener.exe /f"));
                Console.WriteLine("正在卸载SMDC...");
                var uninstall = GetUninstallPath();
                if (string.IsNullOrEmpty(uninstall))
                {
                }
                else
                {
                    ExcuteCMD($"{uninstall}");
                }
                Console.WriteLine("正在安装SMDC...");
                // The installer path is quoted for cmd, and /quiet is passed to the installer.
                ExcuteCMD($"\"{filePath}\" /quiet");
                string installPath = "";
                // On 64-bit systems the 32-bit registry view is read.
                string InstallKey = Environment.Is64BitOperatingSystem ? $"SOFTWARE\\WOW6432Node\\MELLARIA\\Capabilities" : $"SOFTWARE\\MELLARIA\\Capabilities";
                var mellariaKey = Registry.LocalMachine.OpenSubKey(InstallKey);
                if (mellariaKey == null)
                {
                    // Fallback is the file-association open command. The regex takes the text from
                    // just after the first double quote up to the last exe, e.g. "C:\X\run.exe"
                    // "%1" gives C:\X\run.exe.
                    var mellariaCommand = Registry.ClassesRoot.OpenSubKey("MELLARIA.ProjectFile\\shell\\open\\command", true);
                    if (mellariaCommand == null)
                    {
                        LogHelper.Error($"注册表没有找到 MELLARIA.ProjectFile\\shell\\open\\command");
                    }
                    else
                    {
                        installPath = Regex.Match(Convert.ToString(((string[])mellariaCommand?.GetValue("command"))[0]), "(?<=\").*exe").Value;
                    }
                }
                else
                {
                    installPath = mellariaKey.GetValue("Install").ToString();
                }

                // The install counts as successful only if MELLARIARun.exe exists next to the
                // registered install path.
                string smdcrun = Path.GetDirectoryName(installPath) + "\\MELLARIARun.exe";
                if (!File.Exists(smdcrun))
                {
                    LogHelper.Error($"安装SMDC失败，回滚上一个版本");
                    // Logs are stored newest first, so First is the latest upgrade. An empty list
                    // makes First throw, and the catch below then returns false.
                    var logs = GetUpgradeLogs();
                    var latestLog = logs.First();
                    if (string.IsNullOrEmpty(latestLog.BackupPath))
                    {
                        LogHelper.Error($"上一版本安装包不存在，回滚失败");
                        return false;
                    }
                    /* 安装SMDC失败 还原为上一个版本*/
                    string MELLARIAUpdateCore = Path.Combine(currentPath, "MELLARIAUpdateCore.exe");
                    Process process = new Process();
                    // The restore runs in a separate process with the arguments restore and the
                    // quoted backup path; this method does not wait for it.
                    string arg = $" restore \"{latestLog.BackupPath}\"";
                    process.StartInfo.FileName = MELLARIAUpdateCore;
                    process.StartInfo.Arguments = arg;
                    process.StartInfo.Verb = "runas";
                    process.Start();

                    isSuccess = false;
                    return false;
                }
                else
                {
                    isSuccess = true;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error(ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// 执行CMD命令
        /// </summary>
        /// <param name="v"></param>
        private static void ExcuteCMD(string v)
        {
            // Writes the command text to cmd.exe's standard input with &exit appended so the shell
            // quits afterwards, logs all output and waits. Start or I/O errors are logged and
            // swallowed, so the caller cannot tell that the command failed.
            System.Diagnostics.Process p = new Process();
            try
            {
                p.StartInfo.FileName = "cmd.exe";
                p.StartInfo.UseShellExecute = false;    //是否使用操作系统shell启动
                p.StartInfo.RedirectStandardInput = true;//接受来自调用程序的输入信息
                p.StartInfo.RedirectStandardOutput = true;//由调用程序获取输出信息
                p.StartInfo.RedirectStandardError = true;//重定向标准错误输出
                p.StartInfo.CreateNoWindow = true;//不显示程序窗口
                p.Start();//启动程序
                          //向cmd窗口发送输入信息
                p.StandardInput.WriteLine(v + "&exit");
                p.StandardInput.AutoFlush = true;
                // Output is read to the end before WaitForExit, so a full output pipe cannot stall
                // the wait.
                var des = p.StandardOutput.ReadToEnd();
                LogHelper.Info(des);
                p.WaitForExit();
                Console.WriteLine("操作成功");
            }
            catch
            {
                LogHelper.Error("执行命令： " + v + " 失败");
                Console.WriteLine("操作失败");
            }
            finally
            {
                p.Close();
            }
        }

        /// <summary>
        /// 获取安装包路径
        /// </summary>
        /// <returns></returns>
        private static string GetUninstallPath()
        {
            // Only the 32-bit uninstall view is searched on 64-bit systems; the first MELLARIA entry
            // with a quiet uninstall string wins.
            var LocalMachine64Key = Environment.Is64BitOperatingSystem ? $@"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall" : $@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
            // An empty string means no matching entry was found or the registry read threw; the
            // caller then skips the uninstall step.
            string uninstallPath = "";
            try
            {
                var microsoftKey = Registry.LocalMachine.OpenSubKey(LocalMachine64Key);
                foreach (var mellariaSubKeyName in microsoftKey.GetSubKeyNames())
                {
                    var mellariaSubKey = microsoftKey.OpenSubKey(mellariaSubKeyName);
                    var displayName = mellariaSubKey.GetValue("DisplayName");


                    if (displayName != null && displayName.ToString().StartsWith("MELLARIA"))
                    {
                        var uninstallKey = mellariaSubKey.GetValue("QuietUninstallString");
                        if (uninstallKey != null)
                        {
                            uninstallPath = uninstallKey.ToString();
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return uninstallPath;
        }

        /// <summary>
        /// 获取升级文件的备份文件
        /// </summary>
        /// <param name="fileType">EXE或者是ZIP文件</param>
        /// <returns>备份文件路径</returns>
        private static string GetBackUpFile(string fileType)
        {
            // Looks for files in the backup folder whose extension ends with fileType. It returns
            // the most recently created one only when at least two exist. Otherwise it returns an
            // empty string, or null when the folder is missing.
            string currentDir = Path.Combine(currentPath, backupFileFolder);
            if (!Directory.Exists(currentDir))
            {
                return null;
            }
            DirectoryInfo di = new DirectoryInfo(currentDir);
            FileInfo[] fis = di.GetFiles();

            FileInfo fi = null;
            var group = fis.GroupBy(t => t.Name.Substring(t.Name.LastIndexOf(".")));
            // The key is the extension from the last dot, so fileType exe matches .exe.
            var sameType = group.FirstOrDefault(t => t.Key.EndsWith(fileType));
            if (sameType?.Count() > 1)
            {
                fi = sameType.OrderByDescending(t => t.CreationTime).First();
            }
            return fi?.FullName ?? "";
        }

        /// <summary>
        /// 获取升级的历史记录
        /// </summary>
        /// <returns></returns>
        public static List<UpgradeLogModel> GetUpgradeLogs()
        {
            // Returns an empty list when UpdateLog.json is absent or empty. Entries keep the saved
            // order, newest first.
            var logs = new List<UpgradeLogModel>();
            string logPath = Path.Combine(currentPath, "UpdateLog.json").Replace("\\", "/");
            if (File.Exists(logPath))
            {
                var jsonStr = File.ReadAllText(logPath);
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    logs = JsonConvert.DeserializeObject<List<UpgradeLogModel>>(jsonStr);
                }
            }
            return logs;
        }
        /// <summary>
        /// 保存升级日志
        /// </summary>
        /// <param name="log">日志</param>
        /// <param name="isRestore">是否还原</param>
        public static void SaveUpgradLogs(UpgradeLogModel log, bool isRestore)
        {
            try
            {
                // Restores are not recorded, so the first log entry stays the latest real upgrade.
                if (!isRestore)
                {
                    var oldLogs = GetUpgradeLogs();
                    oldLogs.Add(log);
                    // Sorted newest first; UpgradeProgramForWin relies on this when it takes First
                    // for rollback.
                    oldLogs = oldLogs.OrderByDescending(t => t.UpgradeTime).ToList();
                    string logPath = Path.Combine(currentPath, "UpdateLog.json").Replace("\\", "/");
                    LogHelper.Info("日志保存路径：" + logPath);
                    // FileMode.Create truncates the file, so the whole list is rewritten each
                    // time.
                    using (var fs = new FileStream(logPath, FileMode.Create, FileAccess.ReadWrite))
                    {
                        //序列化对象，并写入到新json文件中
                        fs.Write(System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(oldLogs)));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("保存升级日志失败：" + ex.Message);
            }
        }

        public static void BackupIOTComponent()
        {
            // This local currentPath hides the property: here it is the program root, while
            // UpgradeHelper.currentPath is the updater folder. The component is copied from
            // root/IOTComponent to updater/IOTComponent.
            var currentPath = Path.GetDirectoryName(UpgradeHelper.currentPath);
            var programIOTPath = Path.Combine(currentPath, "IOTComponent");
            var backupIOTPath = Path.Combine(UpgradeHelper.currentPath, "IOTComponent");
            if (Directory.Exists(programIOTPath))
            {
                // An older copy is wiped first, so files that are no longer in the component do
                // not linger.
                if (Directory.Exists(backupIOTPath))
                {
                    Directory.Delete(backupIOTPath, true);
                    Directory.CreateDirectory(backupIOTPath);
                }
                LogHelper.Info("正在备份文件" + programIOTPath + "到" + backupIOTPath);
                CopyDirectory(programIOTPath, backupIOTPath);
            }
        }

        public static void RestoreIOTComponent()
        {
            try
            {
                // Works in the reverse direction of BackupIOTComponent: the updater folder's copy
                // replaces the root's IOTComponent, then its install.bat runs. Nothing happens if
                // no copy exists, and errors are only logged.
                var currentPath = Path.GetDirectoryName(UpgradeHelper.currentPath);
                var programIOTPath = Path.Combine(currentPath, "IOTComponent");
                var backupIOTPath = Path.Combine(UpgradeHelper.currentPath, "IOTComponent");

                if (Directory.Exists(backupIOTPath))
                {
                    if (Directory.Exists(programIOTPath))
                    {
                        Directory.Delete(programIOTPath, true);
                        Directory.CreateDirectory(programIOTPath);
                    }
                    LogHelper.Info("正在还原文件" + backupIOTPath + "到" + programIOTPath);
                    CopyDirectory(backupIOTPath, programIOTPath);
                    var installPath = Path.Combine(programIOTPath, "install.bat");
                    LogHelper.Info("运行bat文件：" + installPath);
                    ExeBat(installPath);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("还原IOTComponent出错，" + ex.Message);
            }
        }

        public static void InstallIotComponent()
        {
            try
            {
                // Runs install.bat from the root's IOTComponent only when the file exists; errors
                // are logged.
                var currentPath = Path.GetDirectoryName(UpgradeHelper.currentPath);
                var programIOTPath = Path.Combine(currentPath, "IOTComponent");
                var installPath = Path.Combine(programIOTPath, "install.bat");
                LogHelper.Info("bat安装文件：" + installPath);
                if (File.Exists(installPath))
                {
                    LogHelper.Info("运行bat文件：" + installPath);
                    ExeBat(installPath);
                }

            }
            catch (Exception ex)
            {
                LogHelper.Error("还原IOTComponent出错，" + ex.Message);
            }
        }

        private static void CopyDirectory(string sourceDir, string targetDir)
        {
            try
            {
                // Copies files at this level with overwrite, then copies each subfolder by
                // swapping the source prefix for the target. A missing source does nothing, and an
                // exception stops the copy and is only logged.
                if (!Directory.Exists(sourceDir))
                {
                    return;
                }
                var files = Directory.GetFiles(sourceDir);
                //拷贝文件
                if (!Directory.Exists(targetDir))
                {
                    Directory.CreateDirectory(targetDir);
                }
                foreach (var file in files)
                {
                    var targetPath = file.Replace(sourceDir, targetDir);
                    LogHelper.Info($"文件夹复制{sourceDir}->{targetDir}，复制文件：{file}->{targetPath}");
                    File.Copy(file, targetPath, true);
                }

                //拷贝文件夹
                var dirs = Directory.GetDirectories(sourceDir);
                if (dirs?.Count() > 0)
                {
                    foreach (var dir in dirs)
                    {
                        CopyDirectory(dir, dir.Replace(sourceDir, targetDir));
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Info($"文件夹复制{sourceDir}->{targetDir}出错，{ex.Message}");
            }

        }
    }
}
