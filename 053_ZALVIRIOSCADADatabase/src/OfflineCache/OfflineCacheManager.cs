/*
 * Writes points as text lines to one offline cache file and reads cached points back from such
 * files. The constructor opens the file; if that fails, it creates the missing directories and
 * tries once more. FlushPoint formats a Point with Formatter and writes it as a UTF-8 line,
 * flushing every write, whereas Flush(Point) only raises the FlushHandler event. The static
 * members read files back, either whole or filtered by object paths, convert lines into Points and
 * collect files from a day, hour and minute folder tree. CloseFile and Dispose release the stream,
 * and the finalizer disposes it if neither ran.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ZALVIRIO.SCADA.Database.CustEventHandler;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.Database.Utilities;
using ZALVIRIO.SCADA.DataHelper.Entities;
using ZALVIRIO.SCADA.DataHelper.Utilities;
using ZALVIRIO.SCADA.DataHelper.Utilities.InfluxDB;

namespace ZALVIRIO.SCADA.Database.OfflineCache
{
    public class OfflineCacheManager:IDisposable
    {
        private CacheFileInfo _file;

        private IDbLog _log;
        private string fullName;
        private FileStream fileStream;
        /// <summary>
        /// Set to true only when the FileStream constructor succeeds and cleared by CloseFile.
        /// While it is false, FlushPoint drops points without writing.
        /// </summary>
        private bool isFileOpen;
        private readonly Formatter _formatter;
        public string FullName
        {
            get { return fullName; }
        }
        /// <summary>
        /// Raised by Flush(Point) with the point attached; that path writes nothing to the file
        /// itself.
        /// </summary>
        public event EventHandler<FlushHandler> FlushHandler;
        private string _cacheParentPath;
        public OfflineCacheManager(CacheFileInfo file,IDbLog log,string cacheParentPath)
        {
            _file = file;
            fullName = _file?.FullName;
            _log = log;
            _formatter = new Formatter();
            _cacheParentPath = cacheParentPath;
            Init();
        }

        /// <summary>
        /// Disposes the stream if Dispose was never called; after Dispose the field is null, so
        /// nothing happens here.
        /// </summary>
        ~OfflineCacheManager()
        {
           fileStream?.Dispose();
        }

        private void Init()
        {

            // When the first open fails, RecursionCreate builds the directory chain and makes one
            // more attempt; its outcome shows only in isFileOpen.
            if (!CreateFile())
            {
                RecursionCreate();
            }

        }

        public void Flush(Point point)
        {
            FlushHandler?.Invoke(this, new FlushHandler()
            {
                Point = point
            });
        }
        /// <summary>
        /// Each point becomes one line ending in "\n". Empty formatter output is skipped, and
        /// exceptions are logged at Info level rather than thrown.
        /// </summary>
        public void FlushPoint(Point point)
        {
            try
            {
                if (!isFileOpen)
                {
                    return;
                }

                StringBuilder sb = new StringBuilder();
                var p = _formatter.PointToString(point);
                if (string.IsNullOrEmpty(p))
                {
                    return;
                }
                sb.Append(p);
                sb.Append("\n");
                Flush(sb.ToString());
            }
            catch (Exception ex)
            {
                _log?.Info("写文件失败,"+ex.Message+",堆栈信息:"+ex.StackTrace);
            }
        }

        private bool CreateFile()
        {
            if (string.IsNullOrEmpty(fullName))
            {
                return false;
            }
                try
                {
                    // Unbuffered, so a failed write leaves nothing pending and the stream stays
                    // usable for later points.
                    fileStream = new FileStream(fullName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read, 0);
                    isFileOpen = true;
                }
                catch(Exception ex)
                {
                    isFileOpen = false;
                    _log?.Warn("离线文件创建失败:"+ex.Message+",堆栈信息:"+ex.StackTrace);
                    
                }


            return isFileOpen;
        }
      
        private void Flush(string point)
        {
            try
            {
                // Each call encodes, writes and flushes a single line, so every point reaches the
                // file before the next one is written.
                byte[] bs = Encoding.UTF8.GetBytes(point);
                fileStream.Write(bs, 0, bs.Length);
                fileStream.Flush();
            }
            catch (Exception e)
            {
                // On a write error the exception is logged, not rethrown. The stream stays open,
                // so later points reach the file once the error clears.
                _log?.Warn("离线文件写入失败:"+e.Message+",堆栈信息:"+e.StackTrace);
            }
        }

        #region 

        /// <summary>
        /// Runs on the task pool and reads the files one after another with the object-path filter,
        /// concatenating their points. A file whose conversion gives no points is skipped, and the
        /// Result flags are discarded.
        /// </summary>
        public static Task<List<Point>> GetPointsFromCachefileAsync(List<CacheFileInfo> fileInfos,List<string> objpath)
        {
            return Task.Factory.StartNew(()=> {
                List<Point> points = new List<Point>();
                foreach (var file in fileInfos)
                {
                    var ps = GetPointsFromCachefile(file.FullName, objpath);
                    if (ps.Points != null && ps.Points.Count > 0)
                    {
                        points.AddRange(ps.Points);
                    }
                }

                return points;
            });

        }
        public static CvterPoint GetPointsFromCachefile(string path, List<string> objpath)
        {
            var pointStr = GetPointsStrFromCachefile(path, objpath);
            var points = ConvertToPoint(pointStr);
            return points;
        }

        public static CvterPoint GetPointsFromCachefile(string path)
        {
            var pointStr = GetPointsStrFromCachefile(path);
            var points = ConvertToPoint(pointStr);
            return points;
        }
        public static List<string> GetPointsStrFromCachefile(string path,List<string> objpath)
        {
            try
            {
                List<string> lines = new List<string>();
                if (!File.Exists(path))
                {
                    return lines;
                }
                var pathTags = ObjPathHelper.GetPointTag(objpath);

                string[] temp = File.ReadAllLines(path);
                foreach (var tag in pathTags)
                {
                    // Both lookaheads must match, in either order. The line must contain tag.Name
                    // and tag.ParentPath, each followed by a comma or whitespace. For example,
                    // with Name "T1" and ParentPath "Line1", the line "m,p=Line1,t=T1 v=3"
                    // matches.
                    string pattern = "^(?=.*"+tag.Name+"(,|\\s))(?=.*"+tag.ParentPath+"(,|\\s)).*$";
                    Regex r = new Regex(pattern);
                    var ls = temp.Where(t => r.IsMatch(t)).ToList();
                    if (ls != null && ls.Count >0)
                    {
                        // Lines are grouped by tag order rather than file order. A line that
                        // matches several tags is added once for each tag.
                        lines.AddRange(ls);
                    }
                }

                return lines;
            }
            catch (Exception)
            {
               
            }
            return new List<string>();
        }

        public static List<string> GetPointsStrFromCachefile(string path)
        {
            try
            {
                List<string> lines = new List<string>();
                if (!File.Exists(path))
                {
                    return lines;
                }
                // Blank and whitespace-only lines are dropped.
                lines = File.ReadAllLines(path).ToList().Where(m=> !string.IsNullOrWhiteSpace(m)).ToList();
                return lines;
            }
            catch (Exception)
            {
             
            }
            return new List<string>();
        }

        public static CvterPoint ConvertToPoint(List<string> pointStr)
        {
            // Result starts as true and turns false if any line fails to parse. Lines that fail
            // are skipped, and the others are still returned.
            CvterPoint cvterPoint = new CvterPoint()
            {
                Result=true
            };
            if (pointStr.Count==0)
            {
                // Empty input returns Result true before Points is assigned.
                return cvterPoint;
            }
            Formatter formatter = new Formatter();
            List<Point> objs = new List<Point>();
            foreach (var o in pointStr)
            {
                if (string.IsNullOrEmpty(o))
                {
                    continue;
                }
                var p = formatter.StringToPoint(o,out bool b);
                if (!b)
                {
                    cvterPoint.Result = false;
                    continue;
                }
                objs.Add(p);
            }
            cvterPoint.Points = objs;
            return cvterPoint;
        }

        /// <summary>
        /// Walks day folders, then hour folders, then minute folders through the FileHelper search
        /// methods, skipping any level that returns null. Every file in a matched minute folder is
        /// collected; the files themselves are not checked against the time range.
        /// </summary>
        public static List<FileInfo> GetPointFiles(string cachePath, DateTime startTime, DateTime endTime)
        {
            List<FileInfo> files = new List<FileInfo>();
            var daysFolder = FileHelper.SerchFolderByDay(cachePath,startTime,endTime);
            if (daysFolder ==null)
            {
                return files;
            }
            foreach (var d in daysFolder)
            {
                var hourFolder = FileHelper.SerchFolderByHour(d.FullName, d.Name, startTime, endTime);
                if (hourFolder == null)
                {
                    continue;
                }

                foreach (var h in hourFolder)
                {
                    var mFolder = FileHelper.SerchFolderbyMin(h.FullName,h.Parent.Name, h.Name, startTime, endTime);
                    if (mFolder == null) continue;
                    foreach (var m in mFolder)
                    {
                        var ms = m.GetFiles();
                        files.AddRange(ms.ToList());
                    }
                }
            }

            return files;
        }
        #endregion
        public void CloseFile()
        {
            // Clearing the flag first makes later FlushPoint calls return early. The field still
            // holds the closed stream.
            isFileOpen = false;
            fileStream?.Close();
            fileStream?.Dispose();

        }

        /// <summary>
        /// Releases the stream and nulls the field, but isFileOpen keeps its last value.
        /// </summary>
        public void Dispose()
        {
            fileStream?.Close();
            fileStream?.Dispose();
            fileStream = null;
            _file = null;
        }

        /// <summary>
        /// Any exception from creating directories or opening the file is logged as a warning and
        /// not rethrown.
        /// </summary>
        public void RecursionCreate()
        {
            try
            {
                CreateDir(fullName);
                CreateFile();
            }
            catch(Exception ex)
            {
                _log?.Warn("RecursionCreate创建失败:"+ex.Message+",堆栈信息:"+ex.StackTrace);
            }
        }
        /// <summary>
        /// Climbs up to the nearest existing ancestor, then creates folders on the way back down.
        /// For "D/h/f.txt" with only D present, the recursive call for "D/h" finds D and creates
        /// "D/h". The outer Directory.CreateDirectory then finds that folder already there.
        /// </summary>
        private void CreateDir(string parentName)
        {
            string path = Path.GetDirectoryName(parentName);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }
            if (!Directory.Exists(path))
            {
                CreateDir(path);
                Directory.CreateDirectory(path);
            }
            else
            {
                if (!Directory.Exists(parentName))
                {
                    Directory.CreateDirectory(parentName);
                }
            }

        }
    }
}
