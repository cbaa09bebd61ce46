using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace ZALVIRIO.SCADA.Common.Collection
{
    /// <summary>
    /// A value kept under a key that outlives a restart: each change is written to
    /// Cache/&lt;key&gt;.json under the working directory and read back by the next Create of the key.
    /// </summary>
    public class CacheItem<T>
    {
        private readonly string _file;
        private T _value;

        internal CacheItem(string file, T value)
        {
            _file = file;
            _value = value;
        }

        public string Key { get; internal set; }

        public T Value
        {
            get => _value;
            set
            {
                _value = value;
                CacheItem.Save(_file, value);
            }
        }
    }

    public static class CacheItem
    {
        private static readonly ConcurrentDictionary<string, object> Items = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// The item of key: the one made earlier in this run, else the value saved by an earlier run,
        /// else defaultValue.
        /// </summary>
        public static CacheItem<T> Create<T>(string key, T defaultValue)
        {
            return (CacheItem<T>)Items.GetOrAdd(key, k =>
            {
                var name = new string(k.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());
                var file = Path.Combine(Directory.GetCurrentDirectory(), "Cache", name + ".json");
                var value = defaultValue;
                try
                {
                    if (File.Exists(file))
                        value = JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
                }
                catch (Exception)
                {
                    // An unreadable file counts as no saved value.
                    value = defaultValue;
                }
                return new CacheItem<T>(file, value) { Key = k };
            });
        }

        internal static void Save(string file, object value)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, JsonConvert.SerializeObject(value));
            }
            catch (Exception e)
            {
                Log.Logger.Warn("cache " + file + ": " + e.Message);
            }
        }
    }
}
