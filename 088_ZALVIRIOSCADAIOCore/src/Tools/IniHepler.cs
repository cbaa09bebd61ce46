using System;
using System.Collections.Generic;
using System.IO;

namespace ZALVIRIO.SCADA.IOCore.Tools
{
    /// <summary>
    /// Reads an INI file ([Section] and key=value lines, ';' or '#' comments), as the machines write
    /// their result files. Section and key names match case-insensitively; quotes around a value are
    /// dropped.
    /// </summary>
    public class IniHepler
    {
        private readonly Dictionary<string, Dictionary<string, string>> _sections =
            new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        public string Path { get; }

        public IniHepler(string path)
        {
            Path = path;
            Dictionary<string, string> section = null;
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.Length == 0 || line[0] == ';' || line[0] == '#')
                    continue;
                if (line[0] == '[' && line.EndsWith("]"))
                {
                    var name = line.Substring(1, line.Length - 2).Trim();
                    if (!_sections.TryGetValue(name, out section))
                    {
                        section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        _sections.Add(name, section);
                    }
                    continue;
                }
                int eq = line.IndexOf('=');
                if (section == null || eq <= 0)
                    continue;
                var value = line.Substring(eq + 1).Trim();
                if (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"')
                    value = value.Substring(1, value.Length - 2);
                // The first of two equal keys wins.
                var key = line.Substring(0, eq).Trim();
                if (!section.ContainsKey(key))
                    section.Add(key, value);
            }
        }

        /// <summary>
        /// The value of key in section, or defaultValue when either is missing.
        /// </summary>
        public string readStringData(string section, string key, string defaultValue = "")
        {
            if (_sections.TryGetValue(section, out var keys) && keys.TryGetValue(key, out var value))
                return value;
            return defaultValue;
        }
    }
}
