using System.IO;
using ZALVIRIO.SCADA.IOCore.Tools;

namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.Da
{
    /// <summary>
    /// An INI file read by key and section (through IOCore's IniHepler); a missing file or key
    /// reads as an empty string.
    /// </summary>
    public class IniFile
    {
        private readonly string _path;

        public IniFile(string path)
        {
            _path = path;
        }

        public string Read(string key, string section)
        {
            if (!File.Exists(_path))
                return "";
            return new IniHepler(_path).readStringData(section, key);
        }
    }
}
