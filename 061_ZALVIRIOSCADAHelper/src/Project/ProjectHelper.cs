/*
 * Packs a project folder into a password-protected archive under ProjectBackup, unpacks such
 * archives into a temporary folder, and copies the unpacked project or its module files into a
 * live location. ZipProject resolves the project file path, splits it into root folder and name,
 * and hands the root to the recursive Compress. UpdataCurrentProject chains UnzipProject and UnZip
 * into RunProjectTmp, copies with ProjectCopyTo or FileCopyTo, clears RunProjectTmp, and then has
 * UpdateStartConfig point Startup.syscfg at the first .sproj found under the target. Both
 * extractors skip entries that resolve outside their target folder, and the shared ZipKey is used
 * as the password for writing and reading.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Repository;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;


namespace ZALVIRIO.SCADA.Helper.Project
{
    public class ProjectHelper
    {
        /// <summary>
        /// Password set on the output stream by Compress when usePassword is true, and on the input
        /// stream by Decompress and by UnZip when usePassword is true, so archives written by
        /// ZipProject open with UnZip(..., true).
        /// </summary>
        public const string ZipKey = "ZIP_PASSWORD_PLACEHOLDER";

        /// <summary>
        /// 压缩工程文件
        /// </summary>
        /// <returns></returns>
        public static string ZipProject(string projectPath = null)
        {
            try
            {
                // With no path given, the startup config supplies it; GetProjectPath returns an
                // empty string when nothing is configured, and that matches neither pattern below,
                // so it ends in the format exception.
                if (string.IsNullOrEmpty(projectPath))
                {
                    projectPath = GetProjectPath();
                }
                string projectName = string.Empty;
                string rootPath = string.Empty;
                // The Windows pattern needs at least one backslash followed by text ending in
                // "sproj" (the dot is unescaped, so any character may precede it); IsMatch
                // searches anywhere in the string. Because it is tested first, any path containing
                // a backslash takes the Windows branch.
                Regex regexWinRoot = new Regex(@"(\\[\S\s]*)*(\\[\S\s]+.sproj)");
                Regex regexUnixRoot = new Regex(@".(/+[\S\s]*)*(/+[\S\s]+).sproj");
                if (regexWinRoot.IsMatch(projectPath))
                {
                    // Example: "D:\Work\Demo\Demo.sproj" gives rootPath "D:\Work\Demo", then
                    // "Demo.sproj", then projectName "Demo".
                    rootPath = projectPath.Substring(0, projectPath.LastIndexOf(@"\"));
                    projectName = projectPath.Substring(projectPath.LastIndexOf(@"\") + 1);
                    projectName = projectName.Substring(0, projectName.LastIndexOf(@"."));
                }
                else if (regexUnixRoot.IsMatch(projectPath))
                {
                    // Example: "/home/u/Demo/Demo.sproj" gives rootPath "/home/u/Demo" and
                    // projectName "Demo".
                    rootPath = projectPath.Substring(0, projectPath.LastIndexOf(@"/"));
                    projectName = projectPath.Substring(projectPath.LastIndexOf(@"/") + 1);
                    projectName = projectName.Substring(0, projectName.LastIndexOf(@"."));
                }
                else
                {
                    throw new Exception("获取当前工程路径格式出错");
                }
                
                string outputfileName = string.Empty;
                // The stamp has one-second resolution, so two calls within the same second target
                // the same file name and File.Create in Compress overwrites the first archive.
                outputfileName = Path.Combine(Environment.CurrentDirectory, "ProjectBackup", $"{projectName}{DateTime.Now.ToString("yyMMddHHmmss")}.sppkg");
                // File.Create does not create missing folders, so ProjectBackup must exist before
                // Compress opens the output.
                Directory.CreateDirectory(Path.GetDirectoryName(outputfileName));
                // Passing true keeps the root folder name as the prefix of every entry, e.g.
                // "Demo\Demo.sproj". The filter matches the exact string Path.Combine(rootPath,
                // "Runtime"), which equals the paths GetFileSystemEntries yields, so only the
                // top-level Runtime folder and all its contents are left out.
                Compress(rootPath, outputfileName, true, true, (string fullPath) =>
                {
                    string runTimePath = Path.Combine(rootPath, "Runtime");
                    return fullPath == runTimePath;
                });


                return outputfileName;

            }
            catch (Exception ex)
            {
                // The failure is logged with a wrapped message and then rethrown, so callers still
                // see the exception.
                Logger.Exception(new Exception($"压缩工程文件出错,原因{ex.Message}"));
                throw ex;
            }
        }

        /// <summary>
        /// 解压工程文件
        /// 指定文件后进行解压，如果没有指定则解压最新的工程
        /// </summary>
        /// <param name="sourceFile"></param>
        public static string UnzipProject(string sourceFile = null, string targetPath = null, bool hasPassword = true)
        {
            try
            {

                // sourceFile must not be null: the Contains call fails here and the catch logs and
                // rethrows. The check looks for the extension anywhere in the name, so "a.zip.bak"
                // is accepted.
                if (!sourceFile.Contains(".sppkg") && !sourceFile.Contains(".zip"))
                {
                    throw new Exception("工程包格式错误");
                }

                // A ".zip" in the name forces extraction without a password even if the caller
                // passed true; a name containing both extensions is also read without one.
                if (sourceFile.Contains(".zip"))
                {
                    hasPassword = false;
                }
                // The name is taken relative to ProjectBackup; Path.Combine returns the second
                // argument unchanged when it is rooted, so an absolute path is used as given.
                sourceFile = Path.Combine(Environment.CurrentDirectory, "ProjectBackup", sourceFile);
                if (!File.Exists(sourceFile))
                {
                    throw new Exception($"工程文件{sourceFile}不存在");

                }
                Logger.Info("解压并重启运行时");

                if (string.IsNullOrEmpty(targetPath))
                {
                    // RunProjectTmp is the same folder UpdataCurrentProject clears after copying.
                    targetPath = Path.Combine(Environment.CurrentDirectory, "RunProjectTmp");
                }

                UnZip(sourceFile, targetPath, hasPassword);

                return targetPath;
            }
            catch (Exception ex)
            {
                Logger.Exception(new Exception($"解压工程文件出错,原因{ex.Message}"));
                throw ex;
            }
        }


        /// <summary>
        /// Depth-first listing: a folder's own files come before those of its subfolders, and this
        /// order decides which .sproj HasProjectFilePath and GetProjectFilePath see first.
        /// </summary>
        private static List<string> GetAllDirectoryFiles(string dir)
        {
            List<string> list = new List<string>();
            foreach (var item in Directory.GetFiles(dir))
            {
                list.Add(item);
            }

            foreach (var d in Directory.GetDirectories(dir))
            {
                list.AddRange(GetAllDirectoryFiles(d));
            }

            return list;
        }

        /// <summary>
        /// Extracts every entry with ZipKey as the password and reports through oldfilePath the
        /// last .sproj written, or null when none was found or the archive is missing.
        /// </summary>
        private static bool Decompress(string sourceFile, string targetPath,out string oldfilePath)
        {
            string oldfile = null;
            if (!File.Exists(sourceFile))
            {
                Logger.Exception(new Exception("找不到该文件"));
                oldfilePath = oldfile;
                return false;
            }
            if (!File.Exists(targetPath))
            {
                Directory.CreateDirectory(targetPath);
            }
            using (ZipInputStream ZipInput = new ZipInputStream(File.OpenRead(sourceFile)))
            {
                ZipEntry zipEntry;
                while ((zipEntry = ZipInput.GetNextEntry()) != null)
                {
                    //获取文件目录名
                    string directoryName = Path.Combine(targetPath, Path.GetDirectoryName(zipEntry.Name) ?? throw new InvalidOperationException());
                    //获取文件名
                    string fileName = Path.Combine(directoryName, Path.GetFileName(zipEntry.Name) ?? throw new InvalidOperationException());

                    if (!IsWithinDirectory(targetPath, fileName))
                    {
                        Logger.Error($"压缩包条目路径超出解压目录，已跳过：{zipEntry.Name}");
                        continue;
                    }

                    // When several .sproj entries exist, the last one extracted overwrites the
                    // earlier values in oldfile.
                    if (Path.GetExtension(fileName)== ".sproj")
                    {
                        oldfile = fileName;
                    }

                    if (directoryName.Length > 0)
                    {
                        Directory.CreateDirectory(directoryName);
                    }
                    if (fileName != string.Empty)
                    {
                        // The password is set before the entry's data is read, so every entry is
                        // decrypted with ZipKey.
                        ZipInput.Password = ZipKey;
                        using (FileStream outputFileStream = File.Create(fileName))
                        {
                            int size = 4096;
                            byte[] data = new byte[4096];
                            while (true)
                            {
                                size = ZipInput.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    outputFileStream.Write(data, 0, size);
                                }
                                else
                                    break;
                            }
                        }
                    }
                }
            }
            oldfilePath = oldfile;
            return true;
        }

        /// <summary>
        /// 压缩目录或文件
        /// </summary>
        /// <param name="filePath">目录或文件物理地址</param>
        /// <param name="outPath">压缩后路径</param>
        /// <param name="isNeedOutermostFolder">是否需要压缩到最外层的文件夹目录</param>
        /// <param name="usePassword"></param>
        /// <param name="filter">压缩文件过滤器,返回true为不压缩</param>
        private static void Compress(string filePath, string outPath, bool isNeedOutermostFolder, bool usePassword = true, Func<string, bool> filter = null)
        {
            // File.Create replaces any existing archive; the recursive overload writes the entries
            // and Finish writes the closing directory of the archive before the stream is
            // disposed.
            using (ZipOutputStream outZip = new ZipOutputStream(File.Create(outPath)))
            {
                if (isNeedOutermostFolder)
                {
                    // For "D:\Work\Demo" this gives "Demo"; a trailing separator would give an
                    // empty name, and entries would then carry no folder prefix.
                    string outName = Path.GetFileName(filePath);
                    Compress(filePath, outName, outZip, usePassword, filter);
                }
                else
                {
                    Compress(filePath, null, outZip, usePassword, filter);
                }
                outZip.Finish();
                outZip.Close();
            }
        }

        /// <summary>
        /// Only files become entries: folders are recursed into but get no entry of their own, so
        /// empty folders are not stored. The filter sees both files and folders, and a rejected
        /// folder drops its whole subtree. SetLevel and Password are reapplied with the same values
        /// on each recursive call.
        /// </summary>
        private static void Compress(string source, string outPathName, ZipOutputStream s, bool usePassword, Func<string, bool> filter = null)
        {
            string[] folders = Directory.GetFileSystemEntries(source);
            s.SetLevel(6);
            if (usePassword)
            {
                s.Password = ZipKey;
            }

            foreach (string path in folders)
            {
                if (filter != null && filter(path))
                {
                    continue;
                }
                // Entry names are built with Path.Combine, e.g. "Demo" + "Config" gives
                // "Demo\Config" on Windows; UnZip turns backslashes into slashes when it runs
                // elsewhere.
                string pathName = string.IsNullOrEmpty(outPathName) ? Path.GetFileName(path) : Path.Combine(outPathName, Path.GetFileName(path));
                if (Directory.Exists(path))
                {
                    Compress(path, pathName, s, usePassword, filter);
                }
                else
                {
                    // The whole file is loaded into memory so the entry Size can be set from its
                    // length before PutNextEntry.
                    FileStream stream = File.OpenRead(path);
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    ZipEntry entry = new ZipEntry(pathName)
                    {
                        IsUnicodeText = true,
                        DateTime = System.DateTime.Now,
                        Size = stream.Length
                    };
                    stream.Close();
                    stream?.Dispose();
                    s.PutNextEntry(entry);
                    s.Write(buffer, 0, buffer.Length);
                }
            }
        }

        /// <summary>
        /// Works bottom-up: files are deleted, subfolders are cleared recursively, and then the
        /// folder itself is removed only if it is empty. A file that cannot be deleted is logged
        /// and kept, and its folder and every ancestor folder stay in place.
        /// </summary>
        private static void ClearDirectory(string filePath)
        {
            if (!Directory.Exists(filePath))
            { return; }

            foreach (var file in Directory.GetFiles(filePath))
            {
                try
                {
                    File.Delete(file);

                }
                catch (Exception)
                {
                    Logger.Error($"{file}文件正在占用，不能删除");
                }
            }
            foreach (var dir in Directory.GetDirectories(filePath))
            {
                ClearDirectory(dir);
            }
            var fileCount = Directory.GetFiles(filePath).Count();
            var dirCount = Directory.GetDirectories(filePath).Count();

            if (fileCount == 0 && dirCount == 0)
            {
                Directory.Delete(filePath, true);
            }
        }

        /// <summary>
        /// 将Backupath设置为指定的路径并重启
        /// </summary>
        /// <param name="projectPath"></param>
        /// <returns></returns>
        private static void UpdateStartConfig(string projectPath = null)
        {
            // Model is loaded through JsonRepository using the relative file name, but it is
            // written back through the path under Environment.CurrentDirectory; both point to the
            // same file while the working directory is the process current directory.
            string startupPath = Path.Combine(Environment.CurrentDirectory, "Startup.syscfg");
            // lockobj only serializes writers inside this process, so two updates cannot
            // interleave their writes to the file.
            lock (lockobj)
            {
                try
                {
                    var json = new JsonRepository("Startup.syscfg");
                    json.Load(typeof(Startup));
                    var useStart = json.Model as Startup;
                    using (FileStream fileStream = new FileStream(startupPath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    {
                        useStart.CurrentProject = projectPath;
                        string str = JsonConvert.SerializeObject(useStart);
                        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(str);
                        fileStream.Seek(0, System.IO.SeekOrigin.Begin);//清除流里面的数据
                        // Truncating matters when the new JSON is shorter than the old one:
                        // otherwise the tail of the old text would remain after it and the file
                        // would no longer parse.
                        fileStream.SetLength(0);//清除流里面的数据
                        fileStream.Write(buffer, 0, buffer.Length);
                        fileStream.Flush();
                        fileStream.Close();

                    }
                }
                catch (Exception ex)
                {
                    throw ex;

                }
            }

        }

        /// <summary>
        /// 获取当前运行的工程路径
        /// </summary>
        /// <returns></returns>
        public static string GetProjectPath()
        {

            // CurrentProject takes priority over DefaultProject; a missing file or a model that
            // fails the cast gives an empty string, and DefaultProject itself may be empty or
            // null.
            if (File.Exists("Startup.syscfg"))
            {
                var json = new JsonRepository("Startup.syscfg");
                json.Load(typeof(Startup));
                var useStart = json.Model as Startup;
                if (useStart != null)
                {
                    if (!string.IsNullOrEmpty(useStart.CurrentProject))
                    {
                        return useStart.CurrentProject;
                    }
                    return useStart.DefaultProject;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// 解压功能
        /// </summary>
        /// <param name="zipFilePath">需要解压的zip文件</param>
        /// <param name="unZipDir">解压后的文件存放文件夹地址</param>
        /// <param name="usePassword">true:解压需要密码，false不需要密码</param>
        /// <param name="list">不解压的文件列表</param>
        /// <exception cref="System.IO.FileNotFoundException"></exception>
        public static void UnZip(string zipFilePath, string unZipDir, bool usePassword = true, IEnumerable<string> list = null)
        {
            // A null path passes this check, but File.Exists returns false for null, so it ends in
            // FileNotFoundException.
            if (zipFilePath == string.Empty)
            {
                throw new Exception("压缩文件不能为空！");
            }
            if (!File.Exists(zipFilePath))
            {
                throw new FileNotFoundException("压缩文件不存在！");
            }
            if (list != null)
            {
                // Each exclusion prefix is made to end in a backslash so "Demo\Runtime" skips
                // "Demo\Runtime\a.dll" but not "Demo\RuntimeX\a.dll". The prefixes are compared
                // with the raw entry name, before separators are converted.
                list = list.Select(l => l.EndsWith(@"\") ? l : l + @"\").ToList();
            }
            //解压文件夹为空时默认与压缩文件同一级目录下，跟压缩文件同名的文件夹
            if (unZipDir == string.Empty)
            {
                // Example: "C:\b\Demo.sppkg" gives "C:\b\Demo".
                unZipDir = zipFilePath.Replace(Path.GetFileName(zipFilePath), Path.GetFileNameWithoutExtension(zipFilePath));
            }

            // The trailing slash lets the code build output paths by plain concatenation, e.g.
            // "D:\Run\Tmp" becomes "D:/Run/Tmp/" and an entry "Demo\a.txt" maps to
            // "D:/Run/Tmp/Demo\a.txt" on Windows.
            if (!unZipDir.EndsWith("/"))
            {
                unZipDir += "/";
            }

            unZipDir = unZipDir.Replace("\\", "/");

            if (!Directory.Exists(unZipDir))
            {
                Directory.CreateDirectory(unZipDir);
            }

            using (var zipStream = new ZipInputStream(File.OpenRead(zipFilePath)))
            {
                ZipEntry theEntry;

                while ((theEntry = zipStream.GetNextEntry()) != null)
                {
                    if (list == null || list.All(l => !theEntry.Name.StartsWith(l)))
                    {
                        string entryPath = theEntry.Name;
                        // Off Windows a backslash is an ordinary file-name character, so names
                        // written on Windows such as "Demo\a.txt" must be converted to create the
                        // nested folders.
                        if (!ScadaEnvironment.IsWindows())
                        {
                            entryPath = theEntry.Name.Replace("\\","/");
                        }

                        // Example: an entry named "../x.txt" resolves outside unZipDir and is
                        // skipped instead of being written.
                        if (!IsWithinDirectory(unZipDir, unZipDir + entryPath))
                        {
                            Logger.Error($"压缩包条目路径超出解压目录，已跳过：{theEntry.Name}");
                            continue;
                        }
                      
                        // A folder-only entry such as "Demo/Config/" gives an empty fileName, so
                        // only its folder is created and no file is written.
                        string directoryName = Path.GetDirectoryName(entryPath);
                        string fileName = Path.GetFileName(entryPath);
                        if (!string.IsNullOrEmpty(directoryName))
                        {
                            Directory.CreateDirectory(unZipDir + directoryName);
                        }
                        else
                        {
                            Logger.Info("文件路径不存在" + entryPath);
                        }
                      
                        if (fileName != String.Empty)
                        {
                            using (FileStream streamWriter = File.Create(unZipDir + entryPath))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];
                                while (true)
                                {
                                    if (usePassword)
                                    {
                                        // The password is reassigned before every Read; it only
                                        // has to be in place before the first read of the entry's
                                        // data.
                                        zipStream.Password = ZipKey;
                                    }
                                    size = zipStream.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// GetFullPath resolves ".." segments and trailing separators are trimmed, so the test
        /// works on normalized paths. Requiring the separator after the base stops "C:\Run" from
        /// accepting "C:\Run2\x"; the comparison ignores case on Windows only.
        /// </summary>
        private static bool IsWithinDirectory(string baseDir, string path)
        {
            StringComparison comparison = ScadaEnvironment.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            string basePath = Path.GetFullPath(baseDir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fullPath = Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            return string.Equals(fullPath, basePath, comparison)
                || fullPath.StartsWith(basePath + Path.DirectorySeparatorChar, comparison);
        }

        /// <summary>
        /// fileType is a search pattern such as "*.sppkg". Files are sorted oldest first by last
        /// write time, e.g. with keepCount 3 and 5 files the 2 oldest are deleted; keepCount 0
        /// deletes all of them.
        /// </summary>
        private static void ClearBackupFile(int keepCount, string backupPath, string fileType)
        {
            DirectoryInfo info = new DirectoryInfo(backupPath);
            FileInfo[] files = info.GetFiles(fileType);
            files = files.OrderBy(t => t.LastWriteTime).ToArray();
            if (files.Length > keepCount)
            {
                foreach (var f in files.Take(files.Length - keepCount))
                {
                    File.Delete(f.FullName);
                }
            }
        }

        /// <summary>
        /// 上传备份文件
        /// </summary>
        /// <param name="fileFullName"></param>
        public static async void UploadProject(string fileFullName)
        {
            // Callers cannot await this method and get control back at the first await; failures,
            // including a missing file, are only logged.
            try
            {
            HttpClient httpClient = new HttpClient();
            if (!File.Exists(fileFullName))
            {
                throw new Exception($"上传文件{fileFullName}不存在！");
            }
            using (FileStream fs = new FileStream(fileFullName, FileMode.Open, FileAccess.Read))
            {
                // The form file name is the text after the last backslash; a path with only
                // forward slashes is sent whole.
                string fname = fileFullName.Substring(fileFullName.LastIndexOf('\\') + 1);
                byte[] imgBytes = new byte[fs.Length];
                fs.Read(imgBytes, 0, imgBytes.Length);
                using (MemoryStream ms = new MemoryStream(imgBytes))
                {
                    // The file is read fully into memory and posted as the multipart field "file"
                    // together with its name.
                    HttpContent httpContent = new StreamContent(ms, (int)ms.Length);
                    MultipartFormDataContent content = new MultipartFormDataContent()
                    {
                        { httpContent, "file", fname }
                    };
                    await httpClient.PostAsync("https://localhost:7778/api/File/UploadFile", content);
                }
            }
            }
            catch (Exception ex)
            {
                Logger.Exception(new Exception($"上传工程文件出错,原因{ex.Message}"));
            }
        }



        /// <summary>
        /// Searches downward for the first folder level that holds a .sproj and copies that whole
        /// folder to targetDir/&lt;project name&gt;, e.g. RunProjectTmp/Demo with Demo.sproj goes
        /// to targetDir/Demo. Once a folder matches, its subfolders are not searched for further
        /// projects, while sibling folders each get their own search.
        /// </summary>
        private static void ProjectCopyTo(string sourceDir, string targetDir)
        {
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            var sourceName = Directory.GetFiles(sourceDir).Where(t => t.EndsWith(".sproj")).FirstOrDefault();
            if (sourceName != null)
            {
                string fileName = Path.GetFileName(sourceName);
                fileName = fileName.Substring(0, fileName.Length - ".sproj".Length);
                string sourcePath = Path.Combine(targetDir, fileName);
                FileCopyTo(sourceDir, sourcePath);
            }
            else
            {
                var childrenDir = Directory.GetDirectories(sourceDir);
                if (childrenDir != null && childrenDir.Count() > 0)
                {
                    foreach (string dir in childrenDir)
                    { ProjectCopyTo(dir, targetDir); }

                }
            }
        }
        /// <summary>
        /// Overwrites existing files and maps each path by replacing sourceDir with targetDir in
        /// its text. Subfolders named "runtime" in any letter case are skipped at every level below
        /// the starting folder.
        /// </summary>
        private static void FileCopyTo(string sourceDir, string targetDir)
        {
            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }
            var childrenSourceFiles = Directory.GetFiles(sourceDir);
            if (childrenSourceFiles != null && childrenSourceFiles.Count() > 0)
            {
                foreach (string file in childrenSourceFiles)
                {
                    Logger.Info($"下发文件：source:{file}，tarDir:{targetDir}");
                    File.Copy(file, file.Replace(sourceDir, targetDir), true);
                }
            }
            var childrenDir = Directory.GetDirectories(sourceDir);
            if (childrenDir != null && childrenDir.Count() > 0)
            {
                foreach (string dir in childrenDir)
                {
                    if (!Path.GetFileName(dir).ToLower().Equals("runtime"))
                    {
                        FileCopyTo(dir, dir.Replace(sourceDir, targetDir));
                    }



                }
            }
        }

        /// <summary>
        /// Two layouts are handled. If the extracted tree holds a .sproj, the project folder is
        /// copied under targetPath. Otherwise the content is treated as module files and copied
        /// into the Modules folder of the running host's project directory, which replaces
        /// targetPath. In both cases the temp folder is cleared and the startup config is updated
        /// afterwards.
        /// </summary>
        public static void UpdataCurrentProject(string sourcePath, string targetPath)
        {
            string projectDir = UnzipProject(sourcePath);
            string projectName = "";
            if (HasProjectFilePath(projectDir))
            {
                //工程打包文件中字节包含了工程文件夹
                projectName = Path.GetFileNameWithoutExtension(GetProjectFilePath(projectDir));
                ProjectCopyTo(projectDir, targetPath);               
            }
            else
            {
              //完全展开的模块文件夹
                targetPath = ServerHostManager.GetServerHost().Project.ProjectDir;
                projectName = "";
                var modulePath = Path.Combine(targetPath, "Modules");
                string moduleDir = "";
                // When no "modules" folder is found, the whole extracted tree is copied into
                // Modules.
                GetModulesDir(projectDir, ref moduleDir);
                if (string.IsNullOrEmpty(moduleDir))
                {
                    FileCopyTo(projectDir, modulePath);
                }
                else
                {
                    FileCopyTo(moduleDir, modulePath);
                }                
            }     
            // 删除解压目录
            ClearDirectory(Path.Combine(Environment.CurrentDirectory, "RunProjectTmp"));

            // Example: targetPath "D:\Projects" and projectName "Demo" give "D:\Projects\Demo",
            // and the config then points to the first .sproj under it, such as
            // "D:\Projects\Demo\Demo.sproj".
            if (!string.IsNullOrEmpty(projectName))
            {
                targetPath = Path.Combine(targetPath, projectName);
                Logger.Info("工程下载，更新SMDC运行目录:" + targetPath);
            }
            UpdateStartConfig(GetProjectFilePath(targetPath));
        }

        /// <summary>
        /// Depth-first, with a case-insensitive name check, and it does not descend into a folder
        /// once it matches "modules". Each match overwrites moduleDir, so with several such folders
        /// the last one visited is returned.
        /// </summary>
        private static void GetModulesDir(string dir,ref string moduleDir)
        {
            string[] children = Directory.GetDirectories(dir);
          
            foreach (var child in children)
            {
                if(Path.GetFileName(child).ToLower() == "modules")
                {
                    moduleDir = child;
                    continue;
                }else
                {
                    GetModulesDir(child, ref moduleDir);
                }
               
            }
        }
        /// <summary>
        /// The extension test is case-sensitive, so "Demo.SPROJ" is not found.
        /// </summary>
        internal static bool HasProjectFilePath(string projectPath)
        {
            return !string.IsNullOrEmpty(ProjectHelper.GetAllDirectoryFiles(projectPath).FirstOrDefault(t => t.EndsWith(".sproj")));
        }

        private static string GetProjectFilePath(string projectPath)
        {
            // Returns the first .sproj in GetAllDirectoryFiles order and throws when the tree has
            // none.
            return ProjectHelper.GetAllDirectoryFiles(projectPath).FirstOrDefault(t => t.EndsWith(".sproj")) ?? throw new Exception("解压文件不存在工程文件");
        }

        public static void UpdateCurrentProjectConfig(string sourcePath, string targetPath)
        {
            // Extracts into RunProjectTmp and copies everything except runtime subfolders into
            // targetPath; the startup config is not touched and the temp folder is not cleared
            // here.
            string projectDir = UnzipProject(sourcePath);
           
            FileCopyTo(projectDir, targetPath);
        }

        private static readonly object lockobj = new object();

        private static long totalLength = 0;

    }
}
