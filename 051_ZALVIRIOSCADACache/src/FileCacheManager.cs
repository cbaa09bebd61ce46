/*
 * Keeps one shared FileCacheClient per module name in a static concurrent map. Creating a client
 * returns the registered one if it exists, otherwise it builds and registers a new one. Lookup
 * returns null for an unknown module.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ZALVIRIO.SCADA.Cache
{
    public static class FileCacheManager
    {
        private static ConcurrentDictionary<string, FileCacheClient> clients = new ConcurrentDictionary<string, FileCacheClient>();


        public static FileCacheClient CreateFileCacheClient(string moduleName, string projectName, string cachePath)
        {
            FileCacheClient cache = null;

            // A later call with a module name that is already registered ignores its project name
            // and cache path arguments.
            if (!clients.TryGetValue(moduleName, out cache))
            {
                cache = new FileCacheClient(moduleName, projectName, cachePath);
                clients.TryAdd(moduleName, cache);
            }

            return cache;
        }

        public static FileCacheClient GetFileCacheClient(string moduleName)
        {
            FileCacheClient cache = null;

            clients.TryGetValue(moduleName, out cache);

            return cache;
        }
    }
}
