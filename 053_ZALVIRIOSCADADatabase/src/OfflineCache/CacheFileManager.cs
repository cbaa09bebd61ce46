/*
 * Keeps an in-memory index of cache files, keyed by full path and valued by the number after the
 * first underscore in the file name. Construction reads a recovery-failed list and starts a
 * background directory scan that feeds Add. Callers then use FirstFileName to get the
 * lowest-valued path and DeleteCacheFile to delete up to 60 of the lowest on a background task.
 * Remove and Exists keep and query the index. Add and the ordered snapshots share one lock object,
 * while Remove and Exists rely on the concurrent dictionary alone.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Database.CustEventHandler;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.Utilities;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using System;
using System.Threading;
using System.Diagnostics;

namespace ZALVIRIO.SCADA.Database.OfflineCache
{
    public class CacheFileManager
    {
        private string _moudleName;
        private string _cacheFilePath;
        private IDbLog _log;
        private List<string> _recoryFaild;
        public string MoudleName { get; set; }
        /// <summary>
        /// Maps a full path to the number parsed from its name. The getter creates the dictionary
        /// on first use, but Remove, Exists and FirstFileName read the field directly and return
        /// false or null if it was never created.
        /// </summary>
        private ConcurrentDictionary<string, long> _cacheFileDic;
        public ConcurrentDictionary<string, long> CacheFileDic
        {
            get { return _cacheFileDic ?? (_cacheFileDic = new ConcurrentDictionary<string, long>()); }
            set { _cacheFileDic = value; }
        }

        private readonly string recoveryFailedFolderName = "RecovertFaild";
        private readonly int _batchDeleteCount = 60;
        /// <summary>
        /// Serializes Add with the ordered snapshots taken in DeleteCacheFile and FirstFileName.
        /// </summary>
        private readonly object _lockobj = new object();

        public CacheFileManager(string path, string moudleName, IDbLog log)
        {
            _cacheFilePath = path;
            _moudleName = moudleName;
            _log = log;
            Init();
        }

        private void Init()
        {
            // The logged elapsed time includes the one-second pause in LoadFileDir, so it is
            // always at least about 1000 ms.
            Stopwatch sw = new Stopwatch();
            sw.Start();
            _recoryFaild = GetRecoveryFailed();
            LoadFileDir();
            sw.Stop();
            _log?.Info(string.Format("sw耗时:{0}", sw.ElapsedMilliseconds));

        }

        public void LoadFileDir()
        {
            // The scan is not awaited, so after the pause the caller continues even if the index
            // is still filling. A later call to LoadFileDir adds only paths not yet present,
            // because Add uses TryAdd.
            Task.Factory.StartNew(() => { GetFiles(_cacheFilePath, _moudleName, true); });
            Thread.Sleep(1000);
        }


        /// <summary>  
        /// 获取指定目录中符合规则的文件列表  
        /// </summary>  
        /// <param name="dir">要获取文件列表的目录</param>  
        /// <param name="regexPattern">要搜索的文件名的正则式，如果为null则搜索所有文件</param>  
        /// <param name="recurse">是否搜索子目录中的文件</param>  
        /// <param name="throwEx">是否抛出异常</param>  
        private  void GetFiles(string dir,  
            string regexPattern = null,  
            bool recurse = false,  
            bool throwEx = false)
        {
             // Errors on single entries and on the whole listing are swallowed unless throwEx is
             // true. The recursive call does not pass throwEx on, so errors in nested folders are
             // always swallowed.
             try
            {
                foreach (var s in Directory.GetFileSystemEntries(dir))
                {
                    try
                    {
                        // An entry counts as a file when its attributes lack the Directory flag.
                        // Only files go to Add, and only folders are descended into when recurse
                        // is set.
                        var bIsFile = (File.GetAttributes(s) &
                                            FileAttributes.Directory) != FileAttributes.Directory;

                            if (bIsFile)
                            {
                                // The pattern is matched against the file name only, ignoring
                                // case; a null pattern accepts every file.
                                if (regexPattern == null ||
                                    Regex.IsMatch(Path.GetFileName(s), regexPattern,
                                        RegexOptions.Multiline | RegexOptions.IgnoreCase))

                                    Add(s);
                            }
  
                        if (recurse && !bIsFile)
                        {
                            GetFiles(s, regexPattern,  true);
                        }
                    }
                    catch
                    {
                        if (throwEx)
                        {
                            throw;
                        }
                    }
                }
            }
            catch
            {
                if (throwEx)
                {
                    throw;
                }
            }
        }

        public bool Add(string fullName)
        {
            try
            {
                lock (_lockobj)
                {
                    //需要考虑文件是否存在
                    if (!File.Exists(fullName))
                    {
                        return false;
                        }

                    // Only the segment between the first and second underscore is parsed. For
                    // example, "cache_1700000000000_a.txt" gives "cache_1700000000000_a" here, and
                    // the split yields 1700000000000. Names without an underscore, and paths whose
                    // file no longer exists, are rejected.
                    var filename = Path.GetFileNameWithoutExtension(fullName);
                    if (!filename.Contains("_"))
                        return false;
                    var timeticks = filename.Split('_')[1].ObjToLong();
                    // Returns false for a path that is already indexed.
                    return CacheFileDic.TryAdd(fullName, timeticks);
                }
            }
            catch (Exception e)
            {
                // Any exception, including one thrown by the parse, is logged and reported as
                // false.
                _log?.Error("CacheFileManager Error:"+e.Message);
                return false;
            }
        }

        public bool Remove(string fullName)
        {
            if (_cacheFileDic == null)
            {
                return false;
            }
            long outvalue;
            return _cacheFileDic.TryRemove(fullName, out outvalue);
        }


        public void DeleteCacheFile()
        {
            List<string> files=new List<string>();
            lock (_lockobj)
            {
                // Takes a snapshot under the lock of up to 60 paths with the smallest parsed
                // values, so the deletion task works on a fixed list while Add continues.
                files = _cacheFileDic?.OrderBy(m => m.Value).Take(_batchDeleteCount).Select(m => m.Key).ToList();
            }
            Task.Factory.StartNew(() =>
            {
               
                foreach(var file in files)
                {
                    DeleteFile(file);
                    // The trace line is written for each path, whether or not DeleteFile
                    // succeeded.
                    _log?.Trace("CacheFileManager超出磁盘空间删除缓存文件:" + file);
                }
            });
        }

        private bool DeleteFile(string fullName)
        {
            // The index entry is dropped only after File.Delete succeeds. A path whose file is
            // already gone returns false and stays in the index.
            if (File.Exists(fullName))
            {
                try
                {
                    File.Delete(fullName);
                    var b = Remove(fullName);
                    return b;
                }
                catch (Exception e)
                {
                    _log?.Error("DeleteCacheFile Error:"+e.Message);
                    return false;
                }
            }

            return false;
        }

        public bool Exists(string fileName)
        {
            if (_cacheFileDic == null)
            {
                return false;
            }

            return _cacheFileDic.ContainsKey(fileName);
        }

        public string FirstFileName()
        {
            lock (_lockobj)
            {
                // On an empty index, FirstOrDefault yields a default pair whose Key is null, which
                // is the same result as a never-created dictionary.
                return _cacheFileDic?.OrderBy(m => m.Value).FirstOrDefault().Key;
            }
        }

        public List<string> GetRecoveryFailed()
        {
            List<string> objs = new List<string>();
            try
            {
                // Lines come from RecovertFaild.txt inside the folder path that the helper
                // returns. A false helper result, a missing file or any exception (logged as a
                // warning) gives an empty list.
                if (FileHelper.GetOrCreateFoler(_cacheFilePath, recoveryFailedFolderName, out string parentPath))
                {
                    string filePath = Path.Combine(parentPath, recoveryFailedFolderName + "" + ".txt");
                    if (File.Exists(filePath))
                    {
                        using (FileStream fs = new FileStream(filePath, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.Read))
                        {

                            using (StreamReader sr = new StreamReader(fs))
                            {
                                string line;
                                // Each line is added unchanged, in file order, including blank
                                // lines.
                                while ((line = sr.ReadLine()) != null)
                                    objs.Add(line);
                            }
                            return objs;
                        }
                    }

                }
            }
            catch (Exception e)
            {
                _log?.Warn("创建删除失败备份文件失败:" + e.Message + ",堆栈信息:" + e.StackTrace);
            }

            return objs;
        }
    }
}
