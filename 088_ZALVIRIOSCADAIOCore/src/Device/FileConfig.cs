/*
 * Holds the settings for one file location: its path kind, its location string and credentials,
 * and raises change notifications so bound views refresh. ToString builds a comma-separated
 * summary, adding credentials only for non-local paths. ToFilePathInfo converts the settings and,
 * for LAN and FTP paths, splits the host part off the location.
 */
using Newtonsoft.Json;
using ZALVIRIO.SCADA.Helper;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace ZALVIRIO.SCADA.IOCore.Device
{

    public class FileConfig : INotifyPropertyChanged
    {
        private string _logLocation;
        public string LogLocation { get => _logLocation; set { if (value != _logLocation) { _logLocation = value; OnPropertyChanged("LogLocation"); } } }

        void OnPropertyChanged(string v)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(v));
        }

        private string _userName;
        public string UserName { get => _userName; set { if (value != _userName) { _userName = value; OnPropertyChanged("UserName"); } } }
        private string _password;
        public string Password { get => _password; set { if (value != _password) { _password = value; OnPropertyChanged("Password"); } } }

        public event PropertyChangedEventHandler PropertyChanged;

        public override string ToString()
        {
            // Non-local settings append the user name and a masked password as extra
            // comma-separated fields.
            if (NeedPassword == true)
            {
                // An empty or null password is written as it is; any other value shows as six
                // asterisks, e.g. "LAN,\\srv\logs\a.txt,op,******".
                return string.Format("{0},{1},{2},{3}", PathType, LogLocation, UserName, string.IsNullOrEmpty(Password) ? Password : "******");
            }
            else
            {
                return string.Format("{0},{1}", PathType, LogLocation);
            }
        }


        private PathType _PathType;
        /// <summary>
        /// NeedPassword is derived from PathType, so its change is announced here as well.
        /// </summary>
        public PathType PathType { get => _PathType; set { if (value != _PathType) { _PathType = value; OnPropertyChanged("PathType"); OnPropertyChanged("NeedPassword"); } } }
        [JsonIgnore]
        public bool NeedPassword => PathType != PathType.Local;
        public FilePathInfo ToFilePathInfo()
        {
            FilePathInfo _info = new FilePathInfo();
            _info.SourceFileName = this.LogLocation;
            _info.SourcePathType = this.PathType;
            _info.SourceUserName = this.UserName;
            _info.SourcePassward = this.Password;
            if (_info.SourcePathType == PathType.LAN)
            {
                // Takes the shortest non-space run after the two leading backslashes up to the
                // next slash or backslash: "\\srv\logs\a.txt" gives "srv".
                _info.SourceIP = Regex.Match(this.LogLocation, "(?<=^\\\\\\\\)\\S{1,}?(?=[\\\\\\/])").Value;
                // Strips "\\srv\", leaving "logs\a.txt".
                _info.SourceFileName = Regex.Replace(this.LogLocation, "^\\\\\\\\\\S{1,}?[\\\\\\/]", "");
            }
            else if (_info.SourcePathType == PathType.FTP)
            {
                _info.SourceIP = Regex.Match(this.LogLocation, "^ftp\\:\\/\\/\\S{1,}?(?=\\/)").Value;
                _info.SourceFileName = Regex.Replace(this.LogLocation, "^ftp\\:\\/\\/\\S{1,}?(?=\\/)", "");
            }
            return _info;
        }

        [JsonIgnore]
        public List<PathType> PathTypeCollection { get; set; } = new List<PathType>() { PathType.Local, PathType.LAN, };
        public FileConfig()
        {
            
        }
    }
   
}
