/*
 * Manages a time-bucketed cache tree on disk: root, then a yyyy-MM-dd day folder, then unpadded
 * hour and minute folders that hold the files. GetOrCreateTimeFolder builds the folder for the
 * current UTC minute through GetOrCreateFoler. Whenever that creates a new level, it runs
 * DeleteByDay, DeleteByHour or DeleteByMinu to prune older empty siblings. The readers walk the
 * same three levels: filtered by a time window, in full, or only to the first usable file.
 * DeleteEmptyFolder sweeps empty folders. Failed deletions become marker files in a DeleteFaild
 * subfolder, which GetDeleteFailed reads back, and CmdSucess and CatchEorrmessage inspect response
 * lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace ZALVIRIO.SCADA.DataHelper.Utilities
{
    /// <summary>
    /// 文件管理
    /// </summary>
    public class FileHelper
    {
        /// <summary>
        /// CmdSucess compares these against whole response lines, not substrings.
        /// </summary>
        private readonly static string continueMessage = "HTTP/1.1 100 Continue";
        private readonly static string nocontent = "HTTP/1.1 204 No Content";
        private readonly static string errorTag = "error";
        private readonly static string badRequest = "Bad Request";


        /// <summary>
        /// CatchEorrmessage looks for this header prefix and this substring.
        /// </summary>
        private readonly static string influxMessage = "X-Influxdb-Error";
        private readonly static string commonMessage = "error";

        /// <summary>
        /// Collects every file from the minute folders whose time span meets the window, walking
        /// the day, hour and minute levels through the three Serch methods, and returns the files
        /// sorted by creation time. A null startTime leaves the window open at the start, and any
        /// exception returns null instead of a partial array.
        /// </summary>
        public static FileInfo[] GetFileName(string path, DateTime? startTime, DateTime endTime)
        {
            try
            {
                DirectoryInfo root = new DirectoryInfo(path);

                FileComparer fComparer = new FileComparer();

                List<FileInfo> fileInfoLists = new List<FileInfo>();

                var dayFolders = FileHelper.SerchFolderByDay(path, startTime, endTime);
                if (dayFolders != null)
                {
                    foreach (var dayTemp in dayFolders)
                    {
                        var hourFolders = FileHelper.SerchFolderByHour(dayTemp.FullName, dayTemp.Name, startTime, endTime);
                        if (hourFolders != null)
                        {
                            foreach (var hourTmp in hourFolders)
                            {
                                // The hour folder's parent is its day folder; that name, together
                                // with the hour and minute names, rebuilds the minute's start time
                                // for filtering.
                                var minFolders = FileHelper.SerchFolderbyMin(hourTmp.FullName, hourTmp.Parent.Name, hourTmp.Name, startTime, endTime);
                                if (minFolders != null)
                                {
                                    foreach (var mintemp in minFolders)
                                    {
                                        FileInfo[] fileInfoList = mintemp.GetFiles();
                                        if (fileInfoList.Any())
                                        {
                                            fileInfoLists.AddRange(fileInfoList.ToList());
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
               
                FileInfo[] time_FileInfosct = fileInfoLists.ToArray();
                // Order comes from file creation time via FileComparer, not from folder names, so
                // a file created later sorts later even if it sits in an earlier minute folder.
                Array.Sort(time_FileInfosct, fComparer);
                return time_FileInfosct;
            }
            catch (System.Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// Collects files from every third-level folder with no time filter and no catch, so I/O
        /// errors reach the caller. Files lying directly in the root, day or hour folders are not
        /// included.
        /// </summary>
        public static FileInfo[] GetAllFilenames(string path)
        {
            DirectoryInfo root = new DirectoryInfo(path);

            FileComparer fComparer = new FileComparer();

            List<FileInfo> fileInfoLists = new List<FileInfo>();

            foreach (DirectoryInfo dayTemp in root.GetDirectories())
            {
                foreach (DirectoryInfo hourTmp in dayTemp.GetDirectories())
                {
                    foreach (DirectoryInfo mintemp in hourTmp.GetDirectories())
                    {
                        FileInfo[] fileInfoList = mintemp.GetFiles();
                        if (fileInfoList.Any())
                        {
                            fileInfoLists.AddRange(fileInfoList.ToList());
                        }
                    }
                }
            }
            FileInfo[] time_FileInfosct = fileInfoLists.ToArray();
            Array.Sort(time_FileInfosct, fComparer);
            return time_FileInfosct;

        }

        /// <summary>
        /// Finds the oldest file still to be handled. Day folders not named in exclue are ordered
        /// by parsing their names as dates, and hour folders, minute folders and files are ordered
        /// by UtilConvert.ObjToInt of their names. The first file whose full path is not in
        /// faildList is returned, and a non-empty moudleName must also appear in its name. Returns
        /// null when nothing qualifies; exceptions are rethrown.
        /// </summary>
        public static FileInfo? GetFirstFilename(string path, List<string> faildList,List<string> exclue,string moudleName)
        {
            DirectoryInfo root = new DirectoryInfo(path);

            try
            {
                var rootDirs = root.GetDirectories().Where(m => !exclue.Contains(m.Name)).OrderBy(q => UtilConvert.ObjToDate(q.Name));
                foreach (var dayTemp in rootDirs)
                {
                    var hourDirs = dayTemp.GetDirectories();
                    foreach (var hourTmp in hourDirs.OrderBy(w => UtilConvert.ObjToInt(w.Name)))
                    {
                        var minDirs = hourTmp.GetDirectories();
                        minDirs = minDirs.OrderBy(e => UtilConvert.ObjToInt(e.Name)).ToArray();
                        foreach (var mintemp in minDirs.OrderBy(e => UtilConvert.ObjToInt(e.Name)))
                        {
                            var fileInfoList = mintemp.GetFiles().OrderBy(t => UtilConvert.ObjToInt(t.Name));
                            if (fileInfoList.Any())
                            {
                                if (!string.IsNullOrEmpty(moudleName))
                                {
                                    var firstFileNameNoContion = fileInfoList.Where(u => !faildList.Contains(u.FullName) && u.Name.Contains(moudleName)).FirstOrDefault();
                                    if (firstFileNameNoContion != null)
                                    {
                                        return firstFileNameNoContion;
                                    }

                                    // Skips the unfiltered lookup below, so with a module name
                                    // set, a minute folder without a matching file is passed over
                                    // rather than yielding some other file.
                                    continue;
                                }
                                var firstFileNameNoContion2 = fileInfoList.Where(u => !faildList.Contains(u.FullName)).FirstOrDefault();
                                if (firstFileNameNoContion2 != null)
                                {
                                    return firstFileNameNoContion2;
                                }
                            }
                        }
                    }


                }
            }
            catch (System.Exception)
            {
                throw;
            }
            return null;
        }

        /// <summary>
        /// 删除缓存的空目录
        /// </summary>
        /// <param name="path"></param>
        /// <param name="exclue"></param>
        public static void DeleteEmptyFolder(string path, List<string> exclue)
        {
            // Sweeps the cache once, removing day and hour folders that have no subfolders and
            // minute folders that have no files. A parent emptied during this pass is left for a
            // later call, because it was already checked before its children were removed.
            try
            {
                DirectoryInfo root = new DirectoryInfo(path);

                // Folders named in exclue are skipped, and the rest are visited oldest first by
                // creation time.
                var rootDirs = root.GetDirectories().Where(m => !exclue.Contains(m.Name)).OrderBy(m => m.CreationTime);
                foreach (var dayTemp in rootDirs)
                {
                    //没有日目录，则直接删除
                    if (!dayTemp.GetDirectories().Any())
                    {
                        // DeleteFolder removes only a folder with no entries at all, so a day
                        // folder that holds files directly stays.
                        DeleteFolder(dayTemp.FullName);
                        continue;
                    }

                    var hourDirs = dayTemp.GetDirectories().OrderBy(m => m.CreationTime);

                    foreach (var hourTmp in hourDirs)
                    {
                        //若没有小时目录，则直接删除
                        if (!hourTmp.GetDirectories().Any())
                        {
                            DeleteFolder(hourTmp.FullName);
                            continue;
                        }
                        // Only minute folders whose number plus one is below the current local
                        // minute are checked, which keeps the current and previous minute: at
                        // minute 10, folders 0 to 8 qualify. The same threshold applies in every
                        // hour folder, and a non-numeric name makes Convert.ToInt32 throw, which
                        // ends the whole sweep in the catch below.
                        var minDirs = hourTmp.GetDirectories().Where(m => Convert.ToInt32(m.Name) + 1 < DateTime.Now.Minute).OrderBy(m => m.CreationTime);
                        foreach (var mintemp in minDirs)
                        {
                            var fileInfoList = mintemp.GetFiles().OrderBy(t => t.CreationTime);

                            //没有文件，则直接删除
                            if (!fileInfoList.Any())
                            {
                                DeleteFolder(mintemp.FullName);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 删除空目录
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool DeleteFolder(string path)
        {
            try
            {
                // Deletes the folder only when it has no files or subfolders, and returns true
                // only then. A non-empty folder, a missing folder or an I/O failure gives false.
                DirectoryInfo root = new DirectoryInfo(path);
                if (!root.GetFileSystemInfos().Any())
                {
                    root.Delete();
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// 查找日目录
        /// </summary>
        /// <param name="path"></param>
        /// <param name="startTime"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        public static DirectoryInfo[] SerchFolderByDay(string path, DateTime? startTime, DateTime endTime)
        {
            // Keeps day folders whose name, parsed as a date, falls in the window. startTime is
            // cut to midnight so the day containing it stays: a start of 10:30 keeps that day's
            // folder even though its midnight is earlier. A null startTime keeps every day up to
            // endTime.
            DirectoryInfo root = new DirectoryInfo(path);
            var rootDirs = root.GetDirectories();
            // An empty directory returns its empty array rather than null, so callers simply loop
            // zero times.
            if (root.GetDirectories().Length < 1)
            {
                return rootDirs;
            }

            if (startTime != null)
            {
                var startDay = UtilConvert.ObjToDate(startTime).Date;
                rootDirs = rootDirs.Where(t => UtilConvert.ObjToDate(t.Name) >= startDay && UtilConvert.ObjToDate(t.Name) <= endTime).ToArray();

            }
            else
            {
                rootDirs = rootDirs.Where(t => UtilConvert.ObjToDate(t.Name) <= endTime).ToArray();
            }
            return rootDirs;
        }

        public static DirectoryInfo[] SerchFolderByHour(string path, string day, DateTime? startTime, DateTime endTime)
        {
            DirectoryInfo dayRoot = new DirectoryInfo(path);
            var dayDirs = dayRoot.GetDirectories();
            if (dayRoot.GetDirectories().Length < 1)
            {
                return dayDirs;
            }
            // The day folder name gives midnight, and each hour folder is kept when its span from
            // h to h+1 hours overlaps the window. With startTime 10:30, folder 10 stays because
            // 11:00 is not before 10:30, and folder 9 goes because 10:00 is.
            var dayTime = UtilConvert.ObjToDate(day);
            if (startTime != null)
            {
                dayDirs = dayDirs.Where(t => dayTime.AddHours(UtilConvert.ObjToInt(t.Name) + 1) >= startTime && dayTime.AddHours(UtilConvert.ObjToInt(t.Name)) <= endTime).ToArray();

            }
            else
            {
                dayDirs = dayDirs.Where(t => dayTime.AddHours(UtilConvert.ObjToInt(t.Name)) <= endTime).ToArray();
            }
            return dayDirs;
        }

        public static DirectoryInfo[] SerchFolderbyMin(string path, string day, string hour, DateTime? startTime, DateTime endTime)
        {
            DirectoryInfo dayRoot = new DirectoryInfo(path);
            var hourDirs = dayRoot.GetDirectories();
            if (dayRoot.GetDirectories().Length < 1)
            {
                return hourDirs;
            }
            // Same overlap rule one level down: the minute starts at day plus hour plus minute and
            // its span ends one minute later. With startTime 10:30:20, minute 30 stays and minute
            // 29 goes.
            var hourTime = UtilConvert.ObjToDate(day).AddHours(UtilConvert.ObjToInt(hour));
            if (startTime != null)
            {
                hourDirs = hourDirs.Where(t => hourTime.AddMinutes(UtilConvert.ObjToInt(t.Name) + 1) >= startTime && hourTime.AddMinutes(UtilConvert.ObjToInt(t.Name)) <= endTime).ToArray();

            }
            else
            {
                hourDirs = hourDirs.Where(t => hourTime.AddMinutes(UtilConvert.ObjToInt(t.Name)) <= endTime).ToArray();
            }
            return hourDirs;
        }

        /// <summary>
        /// Callback signature for pruning; GetOrCreateFoler passes the parent path and the name of
        /// the folder it has just created.
        /// </summary>
        public delegate void DeleteFolde(string parentPath, string childPath);
        /// <summary>
        /// 按照当前时间获取或创建相应日期的文件夹名称
        /// 不存在则创建，并删除前一天的
        ///  1,自动创建物理路径
        ///  2,自动删除当前时分之前的空目录
        /// </summary>
        /// <param name="parentPath">缓存父路径</param>
        /// <param name="childPath">子路径</param>
        /// <returns></returns>
        public static bool GetOrCreateTimeFolder(string parentPath, out string childPath)
        {
            // Builds root/day/hour/minute for the current UTC time, creating any missing level;
            // hour and minute names are unpadded, so 9:05 gives folders 9 and 5. Older siblings
            // are pruned only when a level is newly created, so at most once per new day, hour or
            // minute. If an inner step returns false, the method still returns true and childPath
            // stays null.
            try
            {
                childPath = null;
                if (!Directory.Exists(parentPath))
                {
                    Directory.CreateDirectory(parentPath);
                }

                var nowTime = DateTime.UtcNow;
                var dayFolder = nowTime.ToString("yyyy-MM-dd");
                string childPath2;

                //一态日目录
                if (GetOrCreateFoler(parentPath, dayFolder, out childPath2, DeleteByDay))
                {
                    var hourFolder = nowTime.Hour.ToString();
                    string childPath3;
                    if (GetOrCreateFoler(childPath2, hourFolder, out childPath3, DeleteByHour))
                    {
                        var minuFolder = nowTime.Minute.ToString();
                        string childPath4;
                        if (GetOrCreateFoler(childPath3, minuFolder, out childPath4, DeleteByMinu))
                        {
                            childPath = childPath4;
                        }
                    }
                }


                return true;
            }
            catch (Exception)
            {
            }
            childPath = null;
            return false;
        }

        /// <summary>
        /// 删除读日目录
        /// </summary>
        /// <param name="parentPath"></param>
        /// <param name="day"></param>
        public static void DeleteByDay(string parentPath, string day)
        {
            try
            {
                DirectoryInfo root = new DirectoryInfo(parentPath);
                // Called with the new day's name, this targets day folders dated before the
                // previous day: for a new day D, folders dated D-2 and earlier qualify and D-1 is
                // kept. Empty ones are deleted, and the others are pruned inside with hour
                // threshold 24.
                var dirs = root.GetDirectories().Where(t => UtilConvert.ObjToDate(t.Name) < UtilConvert.ObjToDate(day).AddDays(-1));
                foreach (var dir in dirs)
                {
                    //若没有小时目录，则直接删除
                    if (dir.GetDirectories().Length < 1)
                    {
                        dir.Delete();
                    }
                    //否则，删除目录下当前时分的空/大于1分钟的目录
                    else if (Directory.Exists(dir.FullName))
                    {
                        // With 24, DeleteByHour considers hours 0 to 22 and, through threshold 60,
                        // minutes 0 to 58 within them; the day folder itself is not removed in
                        // this pass.
                        DeleteByHour(dir.FullName, 24.ToString());

                    }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 删除读小时目录
        /// </summary>
        /// <param name="parentPath"></param>
        /// <param name="hour"></param>
        public static void DeleteByHour(string parentPath, string hour)
        {
            try
            {
                DirectoryInfo root = new DirectoryInfo(parentPath);
                // Hour folders numbered below hour minus one qualify: a new folder 14 leaves 13
                // and 14 alone and checks 0 to 12. Those with no minute folders are deleted, and
                // the rest are pruned with threshold 60.
                var dirs = root.GetDirectories().Where(t => UtilConvert.ObjToInt(t.Name) < UtilConvert.ObjToInt(hour) - 1);
                foreach (var dir in dirs)
                {
                    //若没有分钟目录，则直接删除
                    if (dir.GetDirectories().Length < 1)
                    {
                        dir.Delete();
                    }
                    //否则，删除目录下当前时分的空/大于1分钟的目录
                    else if (Directory.Exists(dir.FullName))
                    {
                        DeleteByMinu(dir.FullName, 60.ToString());

                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 删除读分钟目录
        /// </summary>
        /// <param name="parentPath"></param>
        /// <param name="minute"></param>
        public static void DeleteByMinu(string parentPath, string minute)
        {
            try
            {
                DirectoryInfo root = new DirectoryInfo(parentPath);
                // Minute folders numbered below minute minus one qualify and are deleted only when
                // they hold no files; a new folder 30 checks 0 to 28 and keeps 29 and 30.
                var dirs = root.GetDirectories().Where(t => UtilConvert.ObjToInt(t.Name) < UtilConvert.ObjToInt(minute) - 1);
                foreach (var dir in dirs)
                {
                    //若目录没有文件，则直接删除
                    if (dir.GetFiles().Length < 1)
                    {
                        dir.Delete();
                    }

                }
            }
            catch (Exception)
            {
            }
        }

        //创建目录
        public static bool GetOrCreateFoler(string parentPath, string folderName, out string childPath, DeleteFolde deleteFolder)
        {
            // Combines the path and creates the folder if it is missing, and only then calls
            // deleteFolder with the parent path and the new name, so pruning happens once per
            // created folder. Any failure returns false with a null childPath.
            try
            {
                childPath = Path.Combine(parentPath, folderName);
                if (!Directory.Exists(childPath))
                {
                    Directory.CreateDirectory(childPath);
                    deleteFolder(parentPath, folderName);
                }
                return true;
            }
            catch (Exception)
            {
            }
            childPath = null;
            return false;
        }

        /// <summary>
        /// Same as the overload above, without the pruning callback; the DeleteFaild record folder
        /// is created through this one.
        /// </summary>
        public static bool GetOrCreateFoler(string parentPath, string folderName, out string childPath)
        {
            try
            {
                childPath = Path.Combine(parentPath, folderName);
                if (!Directory.Exists(childPath))
                {
                    Directory.CreateDirectory(childPath);
                }
                return true;
            }
            catch (Exception)
            {
            }
            childPath = null;
            return false;
        }

        public static bool CmdSucess(List<string> message)
        {
            // List.Contains compares whole strings, so success needs a line equal to the 204
            // status line and no line exactly equal to error or Bad Request. A line that merely
            // contains error does not block success.
            if (message != null && message.Count > 0 && message.Contains(FileHelper.nocontent) && !message.Contains(errorTag) && !message.Contains(badRequest)
                )
            {
                return true;
            }

            return false;
        }
        public static ErrorMessage CatchEorrmessage(List<string> message)
        {
            ErrorMessage errorMsg = new ErrorMessage();
            // Takes the first line starting with the error header, and the second search takes the
            // first line containing lowercase error anywhere. A property with no match stays null,
            // and a null list throws from Where.
            var inflMessage = message.Where(t => t.StartsWith(influxMessage)).FirstOrDefault();
            if (inflMessage != null)
            {
                errorMsg.InfluxMessage = inflMessage;
            }

            var commondMessage = message.Where(t => t.Contains(commonMessage)).FirstOrDefault();

            if (commondMessage != null)
            {
                errorMsg.CommondMessage = commondMessage;
            }


            return errorMsg;
        }

        /// <summary>
        /// Returns true only when the file existed and was removed; a missing file or a failed
        /// delete gives false.
        /// </summary>
        public static bool DeleteFile(string fullName)
        {
            try
            {
                if (File.Exists(fullName))
                {
                    File.Delete(fullName);
                    return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        /// <summary>
        /// Like the overload above, but a failed delete is recorded through DeleteFileFailed under
        /// cacheParentPath; a missing file is not recorded.
        /// </summary>
        public static bool DeleteFile(string cacheParentPath, string fullName)
        {
            try
            {
                if (File.Exists(fullName))
                {
                    File.Delete(fullName);
                    return true;
                }
            }
            catch (Exception)
            {
                DeleteFileFailed(cacheParentPath, fullName);
            }

            return false;
        }
        /// <summary>
        ///删除失败，将其记录到文本中
        /// </summary>
        /// <param name="cacheParentPath"></param>
        /// <param name="fullName"></param>
        public static void DeleteFileFailed(string cacheParentPath, string fullName)
        {

            // Records a failed deletion as a marker file in the DeleteFaild subfolder, named after
            // the failed file and holding its full path plus a newline. The static lock serializes
            // writers within this process. If a marker with that name already exists nothing is
            // written, so two failed files with the same name in different folders share one
            // marker and the first path wins.
            lock (lckObj)
            {
                try
                {
                    string faileChild;
                    if (GetOrCreateFoler(cacheParentPath, "DeleteFaild", out faileChild))
                    {
                        string fileName = Path.GetFileName(fullName);
                        var faileDeletefileFullName = Path.Combine(faileChild, fileName);
                        if (!File.Exists(faileDeletefileFullName))
                        {
                            using FileStream stream = new FileStream(faileDeletefileFullName, FileMode.OpenOrCreate, FileAccess.ReadWrite);
                            StringBuilder stringBuilder = new StringBuilder();
                            stringBuilder.Append(fullName);
                            stringBuilder.Append("\n");
                            byte[] buffer = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                            stream.Write(buffer, 0, buffer.Length);
                            stream.Flush();
                            stream.Close();
                        }

                    }
                }
                catch (Exception)
                {
                }
            }

        }

        /// <summary>
        /// Shared by every call to DeleteFileFailed.
        /// </summary>
        private static readonly object lckObj = new object();
        public static List<string> GetDeleteFailed(string cacheParentPath)
        {
            List<string> result = new List<string>();
            try
            {
                 // Returns the full paths of the marker files in DeleteFaild, not the paths
                 // written inside them. If the lookup yields null, Select throws and the empty
                 // list is returned.
                 result = GetDeleteFailedFileInfo(cacheParentPath).Select(t => t.FullName).ToList();

            }
            catch (Exception)
            {
            }
            return result;

        }
        private static readonly string deleteFailedFolderName = "DeleteFaild";
        public static FileInfo[] GetDeleteFailedFileInfo(string cacheParentPath)
        {

            try
            {
                string faileChild;
                // Creates the DeleteFaild folder if it is missing and lists its files; any failure
                // returns null.
                if (GetOrCreateFoler(cacheParentPath, deleteFailedFolderName, out faileChild))
                {
                    DirectoryInfo root = new DirectoryInfo(faileChild);

                    return root.GetFiles(); ;

                }
            }
            catch (Exception)
            {
            }
            return null;
        }
    }
    public class FileComparer : System.Collections.IComparer
    {

        /// <summary>
        /// 按创建时间排序
        /// </summary>
        /// <param name="o1"></param>
        /// <param name="o2"></param>
        /// <returns></returns>
        int System.Collections.IComparer.Compare(object o1, object o2)
        {
            // Orders by creation time, oldest first. Each argument is cast with as, so anything
            // other than a FileInfo becomes null and the comparison throws.
            var first = o1 as FileInfo;
            var second = o2 as FileInfo;
            return first.CreationTime.CompareTo(second.CreationTime);
        }
    }

    /// <summary>
    /// Holds the two lines CatchEorrmessage picks out; either stays null when no line matched.
    /// </summary>
    public class ErrorMessage
    {
        public string CommondMessage { get; set; }
        public string InfluxMessage { get; set; }
    }
}
