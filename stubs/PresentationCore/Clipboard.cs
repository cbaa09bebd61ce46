// Stand-in for the WPF clipboard (PresentationCore is Windows-only): a clipboard held in this
// process, with the members the project calls.
using System.Collections.Generic;

namespace System.Windows
{
    public class DataFormat
    {
        public DataFormat(string name) { Name = name; }
        public string Name { get; }
    }

    public static class DataFormats
    {
        public const string Text = "Text";
        public static DataFormat GetDataFormat(string format) => new DataFormat(format);
    }

    public class DataObject
    {
        private readonly Dictionary<string, object> _data = new Dictionary<string, object>();
        public void SetData(string format, object data) => _data[format] = data;
        public void SetText(string text) => _data[DataFormats.Text] = text;
        public string GetText() => _data.TryGetValue(DataFormats.Text, out var text) ? text as string ?? "" : "";
    }

    public static class Clipboard
    {
        private static readonly object Lock = new object();
        private static object _data;
        public static void SetDataObject(object data) { lock (Lock) _data = data; }
        public static object GetDataObject() { lock (Lock) return _data; }
        public static void Clear() { lock (Lock) _data = null; }
    }
}
