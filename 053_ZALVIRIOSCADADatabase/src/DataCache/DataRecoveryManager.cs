/*
 * Replays offline cache files into the database and keeps track of files that failed to upload or
 * could not be deleted. CheckHasOffFile picks the next cache file into CurCache, skipping paths
 * listed in RecovertFaild/RecovertFaild.txt, in DeleteFaild marker files and in an in-memory list.
 * HandleRecovery then uploads one file, either by running a curl POST when curl answered its help
 * check, or by reading the lines, converting them to points and calling InsertPoints. A successful
 * upload removes the path from the CacheFileManager and deletes the file. A failure appends the
 * path to the failed list so later selections pass over it.
 */
using ZALVIRIO.SCADA.Helper;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.OfflineCache;
using ZALVIRIO.SCADA.DataHelper;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;

namespace ZALVIRIO.SCADA.Database.DataCache
{
    public class DataRecoveryManager : IDisposable
    {
        private IDBClient _dBClient;
        private IDbLog _log;
        private string _serverName;
        private string _userName;
        private string _psw;
        private string _databaseName;
        private bool _isLinux;
        private CacheFileInfo _cache;
        private CvterPoint _cvterPoint;
        private bool _IsCurlSupport;
        public int recoveryTryTime { get; set; } = 3;
        public CacheFileInfo CurCache => _cache;
        /// <summary>
        /// Also the base of the list file's name, so failed paths live in
        /// &lt;cache&gt;/RecovertFaild/RecovertFaild.txt.
        /// </summary>
        private readonly String recoveryFailedFolderName = "RecovertFaild";
        private readonly int saveTry = 3;
        private string _cacheFilePath;
        private CacheFileManager _cacheFileManager;

        /// <summary>
        /// Placeholders: {0} server name as the URL prefix, {1} database, {2} user, {3} password,
        /// {4} retention policy, {5} cache file path sent as the request body.
        /// </summary>
        private readonly string _curlCommandTemplate = @"curl -i -XPOST ""{0}/write?db=""{1}""&u={2}&p={3}&precision=ms&rp={4}"" --data-binary @""{5}""";
        private readonly string curlCmd = "curl --help";
        /// <summary>
        /// Serializes appends to the failed-list file within one instance. lckObj below is static,
        /// so DeleteFaild markers are serialized across all instances.
        /// </summary>
        private readonly object rcyLock = new object();
        /// <summary>
        /// Paths whose deletion failed during this object's life. No shown code removes entries, so
        /// these files stay excluded from CheckHasOffFile until the object is rebuilt.
        /// </summary>
        private List<string> _falilMemoryList = new List<string>();

        /// <summary>
        /// Used only by the curl path. The point path passes a null retention policy to
        /// InsertPoints.
        /// </summary>
        private string _rpName;

        /// <summary>
        /// Init runs here. If reading the configuration throws, the exception is only logged,
        /// leaving the credential fields null and curl support off.
        /// </summary>
        public DataRecoveryManager(IDBClient dBClient, IDbLog log, CacheFileManager cacheFileManager, string cacheFilePath, string rpName = "autogen")
        {
            _dBClient = dBClient;
            _log = log;
            _cacheFilePath = cacheFilePath;
            _cacheFileManager = cacheFileManager;
            _rpName = rpName;
            Init();
        }

        private void Init()
        {
            try
            {
                _serverName = _dBClient.Configuration.ServerName;
                // UrlEncode writes spaces as '+', which are swapped for %20 so the query values
                // decode back to spaces, e.g. "my db" -> "my+db" -> "my%20db". The server name is
                // left unencoded because it is the URL prefix.
                _userName = HttpUtility.UrlEncode(_dBClient.Configuration.UserName, Encoding.UTF8).Replace("+", "%20");
                _psw = HttpUtility.UrlEncode(_dBClient.Configuration.Password, Encoding.UTF8).Replace("+", "%20");
                _databaseName = HttpUtility.UrlEncode(_dBClient.Configuration.DatabaseName, Encoding.UTF8).Replace("+", "%20");
                _isLinux = ScadaEnvironment.IsLinux();
                CheckCurl();
            }
            catch (Exception ex)
            {
                _log?.Info($"DataRecoveryManager Init Exception:{ex.Message}");
            }
        }

        ~DataRecoveryManager()
        {

        }

        /// <summary>
        /// 判断是否支持curl
        /// </summary>
        private void CheckCurl()
        {
            try
            {
                // Runs "curl --help". Curl counts as usable only when the output contains "Usage:
                // curl". On an exception the flag keeps its previous value, which starts as false.
                var defaultmessage = ProcessManager.CMD_ReturnWithoutCmd(curlCmd);
                if (defaultmessage.Contains("Usage: curl"))
                {
                    _IsCurlSupport = true;
                }
                else
                {
                    _IsCurlSupport = false;
                }
            }
            catch(Exception ex)
            {
                _log.Warn("获取curl命令报错"+ex.Message);
            }
        }
        private static readonly object lckObj = new object();

        /// <summary>
        /// Returns true and sets _cache to the first eligible file from
        /// FileHelper.GetFirstFilename. Returns false when no file is found or anything throws,
        /// leaving _cache unchanged.
        /// </summary>
        public bool CheckHasOffFile(List<string> exclue, string moudleName)
        {
            try
            {
                List<string> failedList = new List<string>();
                // The failed-list file is read from disk on each call, so entries appended by
                // RecoveryFalied are honoured at the next selection.
                if (GetRecoveryFailed().Any())
                {
                    failedList.AddRange(GetRecoveryFailed());
                }
                if (GetDeletFaildFiels().Any())
                {
                    failedList.AddRange(GetDeletFaildFiels());
                }
                if (_falilMemoryList.Any())
                {
                    failedList.AddRange(_falilMemoryList);
                }
                FileInfo firstFile = FileHelper.GetFirstFilename(_cacheFilePath, failedList, exclue, moudleName);
                if (firstFile != null)
                {
                    _cache = new CacheFileInfo(firstFile.FullName);
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log.Warn($"获取第一个离线文件失败{ex.Message}");
            }
            return false;
        }


        /// <summary>
        /// Returns true when the file is gone or was uploaded, and false when it was recorded as
        /// failed. A missing file counts as done: it is removed from the manager and true is
        /// returned.
        /// </summary>
        public bool HandleRecovery(string fullName)
        {
            try
            {
                if (!File.Exists(fullName))
                {
                    _cacheFileManager.Remove(fullName);
                    return true;
                }
                if (_IsCurlSupport)
                {
                    // RecoryCacheData already asks FileHelper.DeleteFile to remove the file. If
                    // that removal happened, DeleteFile below returns false for the missing file
                    // and the path is also recorded as a delete failure.
                    if (RecoryCacheData(fullName))
                    {
                        _cacheFileManager.Remove(fullName);
                        _log.Trace($"curl命令恢复成功{fullName}");
                        System.Threading.Thread.Sleep(50);
                        RecoryDeleteFile(fullName);
                        return true;
                    }
                    else
                    {
                        RecoveryFalied(fullName);
                        _log.Trace($"curl命令恢复失败{fullName}");
                        System.Threading.Thread.Sleep(500);
                        return false;
                    }
                }
                // Reached only when curl is not available, so the file is parsed in-process
                // instead.
                System.Threading.Thread.Sleep(100);
                // result is false only when reading threw. Empty lines are already filtered out,
                // so an all-blank file yields an empty list with result true.
                List<string> lines = ReadAllLines(fullName, out bool result);
                if (result)
                {
                    // Kept in a field because RcyFromPoints reads its Result flag after the
                    // insert.
                    _cvterPoint = OfflineCacheManager.ConvertToPoint(lines);
                    List<Point> points = _cvterPoint?.Points;
                    // If ConvertToPoint returns null, points is null and Any() throws, so the
                    // catch below records the file as failed.
                    if (points.Any())
                    {
                        if (_dBClient.InsertPoints(points, retentionPolicy: null))
                        {
                            _cacheFileManager.Remove(fullName);
                            _log.Trace($"Point转换恢复成功{fullName}");
                            // Always returns true once the insert succeeded, even when
                            // RcyFromPoints records a partial conversion as failed.
                            return RcyFromPoints(fullName);
                        }
                        else
                        {
                              RecoveryFalied(fullName);
                              System.Threading.Thread.Sleep(500);
                              _log.Trace($"Point转换成功，恢复失败！{fullName}");
                              return false;
                        }

                    }
                    else
                    {
                        // If the file vanished between reading and this check, neither branch runs
                        // and control falls to the failure recording after the catch.
                        if (File.Exists(fullName))
                        {
                            // No non-empty lines means an empty document, which is removed as
                            // done. Lines that yield no points are recorded as failed.
                            if (!lines.Any())
                            {
                                _cacheFileManager.Remove(fullName);
                                _log.Trace($"空文档！{fullName}");
                                RecoryDeleteFile(fullName);
                                return true;
                            }
                            else
                            {
                                RecoveryFalied(fullName);
                                _log.Trace($"Point转换失败！{fullName}");
                                System.Threading.Thread.Sleep(500);
                                return false;
                            }
                        }
                    }
                }
                else
                {
                    RecoveryFalied(fullName);
                    _log.Trace($"读取文件失败！{fullName}");
                    System.Threading.Thread.Sleep(500);
                    return false;
                }
            }
            catch (Exception ex)
            {
                _log.Warn($"恢复数据失败,文件名:{fullName},{ex.Message},{ex.StackTrace}");
            }
            // Reached after an exception or when the file vanished with no points, so the path is
            // always recorded as failed here.
            RecoveryFalied(fullName);
            _log.Trace($"恢复恢复异常，恢复失败,文件名:{fullName}");
            return false;
        }

        /// <summary>
        /// On a failed delete the path goes both into the in-memory list and into a DeleteFaild
        /// marker, so it stays excluded even after a restart.
        /// </summary>
        private void RecoryDeleteFile(string fullName)
        {
            if (!DeleteFile(fullName))
            {
                _falilMemoryList.Add(fullName);
                try
                {
                    DeleteFileFailed(_cacheFilePath, fullName);
                }
                catch (Exception ex)
                {
                    _log.Warn($"DeleteFileFailed 失败{ex.Message},堆栈:{ex.StackTrace}");
                }
            }
        }


        private List<string> ReadAllLines(string Path,out bool result)
        {
            result = false;
            var lines = new List<string>();
            try
            {

                // ReadLines is lazy, so ToList forces the whole read inside the try and any I/O
                // error is caught here.
                var strs = File.ReadLines(Path).Where(m => !string.IsNullOrEmpty(m)).ToList();
                result = true;
                return strs;
            }
            catch (Exception)
            {
                
            }
            return lines;
           
        }

        /// <summary>
        /// Deletes the file only when conversion reported full success, otherwise records it as
        /// failed although its points were inserted. Then clears the conversion state and CurCache.
        /// </summary>
        private bool RcyFromPoints(string fullName)
        {
            if (_cvterPoint.Result)
            {
                DeleteFile(fullName);
            }
            else
            {
                RecoveryFalied(fullName);
            }
            _cvterPoint = new CvterPoint();
            _cache = null;
            return true;
        }

        /// <summary>
        /// True only when the file existed and was deleted. A missing file and a delete error both
        /// return false.
        /// </summary>
        public bool DeleteFile(string fullName)
        {
            try
            {
                if (File.Exists(fullName))
                {
                    File.Delete(fullName);
                    return true;
                }
            }
            catch (Exception ex)
            {
                _log?.Trace("删除文件失败:" + ex.Message + ",堆栈信息:" + ex.StackTrace);
            }
            return false;
        }

        /// <summary>
        /// Writes a marker named like the cache file into &lt;cacheParentPath&gt;/DeleteFaild,
        /// holding the full path and "\n". An existing marker is left as is, so repeated failures
        /// for one file produce one marker.
        /// </summary>
        public void DeleteFileFailed(string cacheParentPath, string fullName)
        {
            lock (lckObj)
            {

                try
                {
                    String filepath = Path.Combine(cacheParentPath, "DeleteFaild");
                    if (!Directory.Exists(filepath))
                    {
                        Directory.CreateDirectory(filepath);
                    }
                    String filename = Path.GetFileName(fullName);
                    String newFilePath = Path.Combine(filepath, filename);
                    if (!File.Exists(newFilePath))
                    {
                        using (FileStream faildFileStream = new FileStream(newFilePath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                        {
                            StringBuilder stringBuilder = new StringBuilder();
                            stringBuilder.Append(fullName);
                            stringBuilder.Append("\n");
                            byte[] buffr = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                            faildFileStream.Write(buffr, 0, buffr.Length);
                            faildFileStream.Flush();
                            faildFileStream.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    _log?.Trace("创建删除失败备份文件失败:" + ex.Message + ",堆栈信息:" + ex.StackTrace);
                }
            }
          
        }

        /// <summary>
        /// Removes the path from the manager first, then appends it to the failed list. The folder
        /// is created on demand, and nothing is written if GetOrCreateFoler returns false.
        /// </summary>
        private void RecoveryFalied(string fullName)
        {
            lock (rcyLock)
            {
                try
                {
                    _cacheFileManager.Remove(fullName);
                    string forlderPath;
                    if (FileHelper.GetOrCreateFoler(_cacheFilePath, recoveryFailedFolderName, out forlderPath))
                    {
                        string recoveryPath = Path.Combine(forlderPath, recoveryFailedFolderName + ".txt");
                        if (File.Exists(recoveryPath))
                        {
                            using (FileStream faildFileStream = new FileStream(recoveryPath, FileMode.Append, FileAccess.Write))
                            {
                                WriteFaildfile(fullName, faildFileStream);
                            }
                        }
                        else
                        {
                            using (FileStream faildFileStream = new FileStream(recoveryPath, FileMode.Create, FileAccess.ReadWrite))
                            {
                                WriteFaildfile(fullName, faildFileStream);
                            }
                        }
                    }

                }
                catch (Exception ex)
                {
                    _log.Warn($"记录还原失败出错,{ex.Message},{ex.StackTrace}");
                }
            }
        }

        /// <summary>
        /// Writes the path plus "\n" as UTF-8 and closes the stream itself. Callers must not write
        /// to it afterwards.
        /// </summary>
        private void WriteFaildfile(string fullName, FileStream fileStream)
        {
            try
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append(fullName);
                stringBuilder.Append("\n");
                byte[] buffr = Encoding.UTF8.GetBytes(stringBuilder.ToString());
                fileStream.Write(buffr, 0, buffr.Length);
                fileStream.Flush();
                fileStream.Close();
            }
            catch (Exception ex)
            {
                _log.Warn($"写入失败文件出错,{ex.Message},{ex.StackTrace}");
            }
        }

        /// <summary>
        /// Returns every line of the failed list as written, untrimmed. The result is empty when
        /// the folder cannot be obtained, the list file is absent or reading throws.
        /// </summary>
        public List<string> GetRecoveryFailed()
        {
            List<string> faildResult = new List<string>();
            try
            {
                string folderName;
                if (FileHelper.GetOrCreateFoler(_cacheFilePath, recoveryFailedFolderName, out folderName))
                {
                    string recoveryPath = Path.Combine(folderName, recoveryFailedFolderName + ".txt");
                    if (File.Exists(recoveryPath))
                    {
                        using (FileStream faildFileStream = new FileStream(recoveryPath, FileMode.OpenOrCreate, FileAccess.Read))
                        {
                            using (StreamReader sr = new StreamReader(faildFileStream))
                            {
                                string currentLine = null;
                                while ((currentLine = sr.ReadLine()) != null)
                                {
                                    faildResult.Add(currentLine);
                                }
                            }
                            return faildResult;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _log?.Warn("创建删除失败备份文件失败:" + ex.Message + ",堆栈信息:" + ex.StackTrace);
            }
            return faildResult;
        }

        /// <summary>
        /// Each call reads every marker file that opens. A listed marker that is missing is
        /// skipped. Markers that throw while being read are passed over.
        /// </summary>
        private List<string> GetDeletFaildFiels()
        {
            List<string> faildResult = new List<string>();
            // Only the first line of each marker is read. Its path is returned only while that
            // file still exists.
            var files = FileHelper.GetDeleteFailedFileInfo(_cacheFilePath);
            if (files != null)
            {
                foreach (var item in files)
                {
                    try
                    {
                        if (!File.Exists(item.FullName))
                        {
                            continue;
                        }
                        using (FileStream faildFileStream = new FileStream(item.FullName, FileMode.Open, FileAccess.Read))
                        {
                            string itemPathName;
                            using (StreamReader sr = new StreamReader(faildFileStream))
                            {
                                string currentLine = sr.ReadLine();
                                itemPathName = currentLine;
                                if (currentLine != null && File.Exists(itemPathName))
                                {
                                    faildResult.Add(itemPathName);
                                }
                                sr.Close();
                            }
                            faildFileStream.Close();
                            // When the recorded cache file no longer exists, or the marker was
                            // empty and itemPathName is null, the marker is deleted, so finished
                            // entries drop out of later scans.
                            if (!File.Exists(itemPathName))
                            {
                                FileHelper.DeleteFile(item.FullName);
                            }
                            continue;
                        }
                    }
                    catch (Exception)
                    {
                        continue;
                    }
                }
            }
            return faildResult;
        }


        /// <summary>
        /// Returns true only when the command output passes FileHelper.CmdSucess, after which
        /// FileHelper.DeleteFile is asked to remove the file. Bash is used on Linux and the command
        /// shell elsewhere. Missing files, failed output and exceptions return false.
        /// </summary>
        private bool RecoryCacheData(string filePath)
        {

            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            // The file path is embedded in double quotes after --data-binary @, so paths with
            // spaces stay one argument.
            string cmdstr = string.Format(GetLineTemplate(), _serverName, _databaseName, _userName, _psw, _rpName, filePath);

            if (!File.Exists(filePath))
            {
                return false;
            }

            try
            {
                if (_isLinux)
                {
                    var lastUploadMsg = GetCMDMessage(ProcessManager.Bash(cmdstr));

                    if (FileHelper.CmdSucess(lastUploadMsg))
                    {
                        FileHelper.DeleteFile(_cacheFilePath, filePath);
                        return true;
                    }
                    else
                    {
                        ErrorProcess(filePath, lastUploadMsg, _log);
                    }
                }
                else
                {
                    string resultStr = ProcessManager.CMD_ReturnWithoutCmd(cmdstr);
                    var lastUploadMsg = GetCMDMessage(resultStr);
                    if (FileHelper.CmdSucess(lastUploadMsg))
                    {
                        FileHelper.DeleteFile(_cacheFilePath, filePath);
                        return true;
                    }
                    else
                    {
                        ErrorProcess(filePath, lastUploadMsg, _log);
                    }

                }
            }
            catch (Exception ex)
            {
                _log.Warn($"curl恢复离线数据{ex.Message},堆栈:{ex.StackTrace}");
            }
            return false;
        }

        private string GetLineTemplate()
        {
            return _curlCommandTemplate;
        }

        /// <summary>
        /// An empty output list is logged as the database not being found. Otherwise
        /// FileHelper.CatchEorrmessage splits the output into a command message and a database
        /// message for the log.
        /// </summary>
        private void ErrorProcess(string filePath, List<string> message, IDbLog _log)
        {
            if (message.Count == 0)
            {
                if (_log != null)
                {
                    _log.Trace($"恢复数据数据失败,文件路径{filePath}," + "未找到数据库！");
                }
            }
            else
            {
                ErrorMessage errorMessage = FileHelper.CatchEorrmessage(message);
                if (_log != null)
                {
                    _log.Trace($"恢复数据失败,文件路径{filePath},"
                        + "命令错误信息:" + errorMessage.CommondMessage
                        + ",数据库错误信息:" + errorMessage.InfluxMessage);
                }
            }
        }

        private List<string> GetCMDMessage(string message)
        {
            // Splits only on "\r\n" and drops empty entries, so the output "a\r\n\r\nb" gives
            // ["a", "b"]. A null message throws, which RecoryCacheData catches.
            return message.Split(new string[] { "\r\n" }, StringSplitOptions.None).ToList().Where(s => !string.IsNullOrEmpty(s)).ToList();

        }
        /// <summary>
        /// Only resets the in-memory conversion state and CurCache. Files, lists and markers on
        /// disk are left untouched.
        /// </summary>
        public void Dispose()
        {
            _cvterPoint = new CvterPoint();
            _cache = new CacheFileInfo();
        }
    }
}
