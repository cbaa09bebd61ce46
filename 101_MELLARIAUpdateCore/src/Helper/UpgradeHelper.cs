/*
 * Replaces the program under /iot/MELLARIAGreen with a new package or a backup zip, and installs
 * extra components from its Software folder. For a normal update, UpdateGreenProgramFile first
 * zips the current folder into /iot/Backup, records that zip in upgradeLog.json and downloads the
 * package into /tmp. For a restore, the given path is used as the package itself.
 * InstallUpgradeFile then clears the target, unpacks the package and runs its entrypoint.sh. The
 * backup has to come first, because installation deletes what it replaces. greenIsSuccess is
 * shared static state that the component install sets to "1" on success.
 */
using MELLARIAUpdateCore.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection.PortableExecutable;
using System.Threading;

namespace MELLARIAUpdateCore.Helper
{
    public static partial class UpgradeHelper
    {
        /// <summary>
        /// Root of the installed program; it is both the backup source and the install destination.
        /// </summary>
        private const string targetPath = "/iot/MELLARIAGreen";//目标文件夹
        /// <summary>
        /// 备份记录
        /// </summary>
        private const string upgradeLogPath = "/iot/MELLARIAGreen/upgradeLog.json";

        /// <summary>
        /// The program's own subfolder; InstallGreenIotComponent looks in its Software folder for
        /// component packages.
        /// </summary>
        private const string MELLARIAGreenPath = "/iot/MELLARIAGreen/MELLARIAGreen";


        /// <summary>
        /// 更新
        /// </summary>
        /// <returns></returns>
        public static bool UpdateGreenProgramFile(string downloadPath,bool isRestore = false)
        {

            string upgradeFile = "";
            // A restore passes the path of an earlier backup zip, so no new backup, log entry or
            // download is made; otherwise the current files are zipped and logged before anything
            // is removed.
            if (!isRestore)
            {
                LogHelper.Info("SMDC程序" + targetPath + "备份...");
                //备份老版本
                string backuPath = BackupTargetFile();
                InsertUpgradeLog(backuPath);
                LogHelper.Info("SMDC程序备份完成");

                //获取更新文件
                upgradeFile = GetUpgradeFile(downloadPath, targetPath);
            }
            else
            {
                upgradeFile = downloadPath;
            }
            
            LogHelper.Info("SMDC程序" + upgradeFile+"安装...");
            //开始重名安装包
            var isSuccess = InstallUpgradeFile(upgradeFile, targetPath);
            LogHelper.Info("SMDC程序安装完成");

            //安装完成之后，切换用户
            Thread.Sleep(3000);
            // Runs three seconds after installation, on both the success and the failure path.
            ChmodUser();

            return isSuccess;

        }
        /// <summary>
        /// 安装物联网组件
        /// </summary>
        public static void InstallGreenIotComponent()
        {
            // Component installation runs only off Windows; on Windows the method returns at once.
            if (OperatingSystem.IsWindows()) return;
            var softFolder = Path.Combine(MELLARIAGreenPath, "Software");
            var iot_producerZipPathFiles = HttpHelper.GetFiles(softFolder,new List<string> { "zip" }, "iot_producer*.zip");
            foreach (var filepath in iot_producerZipPathFiles)
            {
                // Each candidate must equal one exact name chosen by its suffix: names ending in
                // xc.zip must be iot_producer-0.0.1_xc.zip, names ending in arm.zip must be
                // iot_producer-0.0.1_arm.zip, all others iot_producer-0.0.1.zip, so
                // iot_producer-0.0.2.zip is skipped.
                var correctFileName = "iot_producer-0.0.1.zip";
                if (filepath.EndsWith("xc.zip"))
                {
                     correctFileName = "iot_producer-0.0.1_xc.zip";
                }
                else if (filepath.EndsWith("arm.zip"))
                {
                    correctFileName = "iot_producer-0.0.1_arm.zip";
                }
                var fileName = FileHelper.GetFileName(filepath);
                if (fileName != correctFileName) continue;

                LogHelper.Info("找到阿里云物联网组件安装包：" + filepath);
                // An empty result from UnZip counts as failure and the next candidate is tried.
                var extractFilePath = FileHelper.UnZip(filepath);
                if (string.IsNullOrWhiteSpace(extractFilePath))
                {
                    LogHelper.Info("阿里云物联网组件安装包解压失败" + filepath);
                    continue;
                }

                // The script is looked for in a folder beside the extracted path, named after it
                // without extension: for /x/pkg.zip that is /x/pkg/install_producer.sh.
                var extractFileFolder = Path.Combine(Path.GetDirectoryName(extractFilePath), Path.GetFileNameWithoutExtension(extractFilePath));
                var shFile = Path.Combine(extractFileFolder, "install_producer.sh");
                
                var result = HttpHelper.Execute("/bin/bash", shFile);
                LogHelper.Info("阿里云物联网组件安装结果：" + result);
                // Success is recognised only by this text in the script output; the first package
                // that produces it also installs the node component and ends the method, so later
                // candidates are not run.
                if (result.Contains("update install_component.sh successfully")) {
                    InstallNodeComponent(extractFileFolder);
                    greenIsSuccess="1";
                    return;
                }
            }
            // Reached only when no candidate reported success; greenIsSuccess keeps whatever value
            // it had.
            LogHelper.Info("阿里云物联网组件安装包安装失败");
        }
        /// <summary>
        /// 安装node组件
        /// </summary>
        public static void InstallNodeComponent(string extractFileFolder) {
            // Looks for a .tar.xz archive in the component's node folder; when none is found the
            // method returns without logging.
            var softFolder = Path.Combine(extractFileFolder, "node");
            var filepaths = HttpHelper.GetFiles(softFolder, new List<string> { "tar.xz" });
            // Only the first archive found is installed.
            var filepath = filepaths.FirstOrDefault();
            if (string.IsNullOrWhiteSpace(filepath)) return;

            LogHelper.Info("找到阿里云node组件安装包：" + filepath);
            var extractFilePath = FileHelper.UnZip(targetPath, "/tmp", filepath);
            if (string.IsNullOrWhiteSpace(extractFilePath))
            {
                LogHelper.Info("阿里云node组件安装包解压失败" + filepath);
                return;
            }

            var nodeFolder = Path.Combine(extractFileFolder, "node");
            var shFile = Path.Combine(nodeFolder, "entrypoint.sh");
            var cmdText = $"/bin/bash {shFile}";
            // The script output is logged but not checked, so a failed node install does not
            // change greenIsSuccess.
            var result = HttpHelper.Execute(extractFilePath, cmdText);
            LogHelper.Info("阿里云node组件安装结果：" + result);
        }

        /// <summary>
        /// 获取日志
        /// </summary>
        /// <returns></returns>
        public static List<UpgradeLogModel> GetGreenUpgradeLogs()
        {

            string content = "";
            //判断有没有文件
            if (!System.IO.File.Exists(upgradeLogPath))
            {
                // Null, not an empty list, means no log file exists yet; callers must check for
                // it.
                return null;
            }

            using (StreamReader reader = new StreamReader(upgradeLogPath))
            {
                content = reader.ReadToEnd();
            }

            var upgradeLogs = Newtonsoft.Json.JsonConvert.DeserializeObject<List<UpgradeLogModel>>(content);

            // Only successful entries are returned, newest first, so element zero is the latest
            // successful backup.
            return upgradeLogs.Where(t=>t.UpgradeResult).OrderByDescending(t => t.UpgradeTime).ToList();
        }

        /// <summary>
        /// 写日志
        /// </summary>
        /// <param name="backuPath"></param>
        public static void InsertUpgradeLog(string backuPath)
        {
            var obj = new UpgradeLogModel
            {
                BackupPath = backuPath,
                SourcePath = targetPath,
                UpgradeTime = DateTime.Now,
                UpgradeResult = true,
                Remark = "自动升级"
            };
            // The whole log is read, extended and rewritten; since the read keeps only successful
            // entries, any entry with UpgradeResult false is dropped from the file on the next
            // write.
            var logs = GetGreenUpgradeLogs();
            if (logs == null)
            {
                logs = new List<UpgradeLogModel>();
            }           
            logs.Add(obj);
            File.WriteAllText(upgradeLogPath, Newtonsoft.Json.JsonConvert.SerializeObject(logs));
        }

        /// <summary>
        /// 备份之前的文件
        /// </summary>
        /// <returns></returns>
        private static string BackupTargetFile()
        {
            // Backups accumulate here; the folder is created on first use.
            string backupPath = "/iot/Backup";
            //判断有没有文件
            if (!System.IO.Directory.Exists(backupPath))
            {
                System.IO.Directory.CreateDirectory(backupPath);

            }

            // The name carries the time to the second, so two backups in the same second would
            // target the same zip, and CreateFromDirectory throws when the destination already
            // exists.
            var dateTimeStr = DateTime.Now.ToString("yyyyMMddHHmmss");
            string zipFilePath = Path.Combine(backupPath, $"MELLARIAGreen_{dateTimeStr}.zip");
            ZipFile.CreateFromDirectory(targetPath, zipFilePath);
            return zipFilePath;
        }
        /// <summary>
        /// 安装升级包
        /// </summary>
        /// <param name="filePath"></param>
        private static bool InstallUpgradeFile(string filePath,string folder)
        {
            // A package whose name without extension contains Startup.syscfg, such as
            // Startup.syscfg.zip, replaces only the GreenAppConfig subfolder; any other package
            // empties the whole target folder first.
            if(Path.GetFileNameWithoutExtension(filePath).Contains("Startup.syscfg"))
            {
                RmdirFolder(Path.Combine(folder, "GreenAppConfig"));
            }
            else
            {
                RmdirFolder(folder);
            }               
            
            // An empty path back from UnZip signals failure; by then the target has already been
            // cleared.
            var extractFilePath = FileHelper.UnZip(folder, "/tmp", filePath);
            if (string.IsNullOrWhiteSpace(extractFilePath))
            {
                LogHelper.Info("安装升级包失败" + filePath);
                return false;
            }
            var entryPointFile = Path.Combine(folder,"entrypoint.sh");
            
            // Backslashes produced on Windows are turned into forward slashes so the shell
            // receives a usable script path.
            entryPointFile = entryPointFile.Replace("\\","/");

            var result = HttpHelper.Execute(folder,entryPointFile);
            LogHelper.Info("更新SMDCGreen执行脚本" + result);
            // Only a file at the returned path is deleted; true is returned whatever the script
            // printed.
            if(File.Exists(extractFilePath))
            {
                File.Delete(extractFilePath);
            }
            
            return true;
        }

        /// <summary>
        /// 获取更新文件
        /// </summary>
        public static string GetUpgradeFile(string fileUrl, string folder)
        {
            // The package is downloaded into /tmp; the returned path is built from the folder
            // argument and the downloaded file name.
            var fileName = HttpHelper.Download(fileUrl,"/tmp");
            LogHelper.Info("下载更新安装文件完成：" + folder+ "/" + fileName);
            return folder + "/" + fileName;
        }
        
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="folder"></param>
        public static void RmdirFolder(string folder)
        {
            LogHelper.Info("清理文件夹" + folder);
            // Removes everything inside the folder but keeps the folder itself; a missing folder
            // is a no-op.
            if (Directory.Exists(folder))
            {
                foreach (string d in Directory.GetFileSystemEntries(folder))
                {
                    if (File.Exists(d))
                    {
                        File.Delete(d);//直接删除其中的文件  
                    }
                    else
                    {
                        DirectoryInfo d1 = new DirectoryInfo(d);
                        // Non-empty subfolders are emptied recursively first, because
                        // Directory.Delete without the recursive flag needs an empty folder.
                        if (d1.GetFileSystemInfos().Length != 0)
                        {
                            RmdirFolder(d1.FullName);////递归删除子文件夹
                        }
                        Directory.Delete(d);
                    }
                }
            }
        }


        /// <summary>
        /// 执行升级操作之后，都默认为成功
        /// </summary>
        public static string greenIsSuccess = "1";
    }
}
