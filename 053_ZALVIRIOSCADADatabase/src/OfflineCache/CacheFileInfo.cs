/*
 * Models one offline cache file whose name is a module name, an underscore and a Unix time value.
 * One constructor builds a new name from the current time and places it, with a ".txt" extension,
 * under a folder returned by FileHelper. The other constructor parses an existing path back into
 * module name and time. FullName is recomputed whenever CacheFilePath or FileName is set while
 * both values are non-empty. CacheTime and CacheSize are only stored here.
 */
using System;
using System.IO;
using ZALVIRIO.SCADA.Database.Interfaces;
using ZALVIRIO.SCADA.DataHelper.Utilities;

namespace ZALVIRIO.SCADA.Database.OfflineCache
{
    public class CacheFileInfo : IDisposable
    {
        private string _cacheFilePath = null;
        private int? _cacheTime = null;
        private int? _cacheSize = null;
        private IDbLog _log = null;
        private string _fullName;
        private string _fileName;
        private string _moudleName;
        private DateTime _timeStamp;

        ~CacheFileInfo()
        {
        }

        public CacheFileInfo()
        {

        }

        public CacheFileInfo(string fullName)
        {
            FullName = fullName;
            _fileName = Path.GetFileName(FullName);
            DecodeFileName();
        }

        /// <summary>
        /// The fields are assigned before GetOrCreateTimeFolder runs because it reads the module
        /// name, cache path and log.
        /// </summary>
        public CacheFileInfo(int? cacheTime, int? cacheSize, string cacheFilePath, string moudleName, IDbLog log = null)
        {
            _moudleName = moudleName;
            _cacheSize = cacheSize;
            _cacheTime = cacheTime;
            _cacheFilePath = cacheFilePath;
            _log = log;
            GetOrCreateTimeFolder();

        }

        /// <summary>
        /// Errors are logged rather than thrown, so FullName can stay null. FullName also stays
        /// unset when FileHelper returns false.
        /// </summary>
        private void GetOrCreateTimeFolder()
        {
            try
            {
                GetFileName();
                if (FileHelper.GetOrCreateTimeFolder(_cacheFilePath, out string hourPath))
                {
                    if (string.IsNullOrEmpty(hourPath) || string.IsNullOrEmpty(_fileName))
                    {
                        // This is only a warning: Path.Combine still runs with whatever values are
                        // present.
                        _log?.Warn("传入空路径信息，_cacheFilePath:" + _cacheFilePath + ",hourPath:" + hourPath + ",_fileName:" + _fileName);
                    }
                    FullName = Path.Combine(hourPath, _fileName + ".txt");
                }
            }
            catch (Exception e)
            {
                _log?.Error("生成离线文件路径失败" + e.Message);
            }
           

        }

        /// <summary>
        /// TimeStamp is refreshed here so that it matches the name. For example, module "Alarm"
        /// with a time converting to 1700000000000 gives "Alarm_1700000000000", with no extension.
        /// </summary>
        public string GetFileName()
        {
            _timeStamp = DateTime.Now;
            _fileName = _moudleName + "_" + (UtilConvert.ToUnixTime(_timeStamp)).ToString();
            return FileName;
        }

        public void DecodeFileName()
        {
            if (!String.IsNullOrEmpty(_fileName))
            {
                // The extension is stripped before splitting, so "Alarm_1700000000000.txt" yields
                // "Alarm" and 1700000000000, and TimeStamp is then converted back from that
                // number.
                string[] fileInfoArray = Path.GetFileNameWithoutExtension(_fileName).Split('_');
                _moudleName = fileInfoArray[0];
                UnixTimeInMillis = UtilConvert.ObjToLong(fileInfoArray[1]);
                _timeStamp = UtilConvert.FromUnixTime(UnixTimeInMillis);

            }
        }

        public void Dispose()
        {

        }

        public string CacheFilePath
        {
            get => _cacheFilePath;
            set
            {
                _cacheFilePath = value;
                if (!String.IsNullOrEmpty(_cacheFilePath) && !String.IsNullOrEmpty(_fileName))
                {
                    // _fileName is joined exactly as it stands, and no ".txt" is appended here.
                    FullName = Path.Combine(_cacheFilePath, _fileName);
                }
            }
        }

        public string FullName
        {
            get { return _fullName; }
            // The setter is private, so FullName changes only through the constructors and the two
            // setters.
            private set { _fullName = value;}
        }

        public string FileName
        {
            get => _fileName;
            set
            {
                _fileName = value;
                if (!String.IsNullOrEmpty(_cacheFilePath) && !String.IsNullOrEmpty(_fileName))
                {
                    FullName = Path.Combine(_cacheFilePath, _fileName);
                }
            }
        }

        public string ModuleName
        {
            get => _moudleName;
            set => _moudleName = value;
        }

        public DateTime TimeStamp
        {
            get => _timeStamp;
            set => _timeStamp = value;
        }

        public long UnixTimeInMillis { get; set; }
        public int? CacheTime
        {
            get => _cacheTime;
            set => _cacheTime = value;
        }

        public int? CacheSize
        {
            get => _cacheSize;
            set => _cacheSize = value;
        }
    }
}
