using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Caches
{
    internal partial class FolderCache
    {
        #region Private field

        /// <summary>
        /// Holds the session that a process of SiplacePro has.
        /// </summary>
        private readonly Session _session;

        /// <summary>
        /// Holds the cache of all folders that are loaded in the session.
        /// </summary>
        private readonly Dictionary<int, Folder> _cache = new Dictionary<int, Folder>();

        /// <summary>
        /// Holds the cache of folders, grouped by folder type.
        /// </summary>
        private readonly Dictionary<FolderType, Dictionary<int, Folder>> _cacheFolderType = new Dictionary<FolderType, Dictionary<int, Folder>>();

        /// <summary>
        /// Holds the cache of folders, that are deleted in the session. Needed for Undo on Rollback.
        /// </summary>
        private readonly Dictionary<int, Folder> _cachePendingDeletes = new Dictionary<int, Folder>();

        /// <summary>
        /// Holds the cache of root folders.
        /// </summary>
        private readonly Dictionary<FolderType, Folder> _rootFolders = new Dictionary<FolderType, Folder>();

        /// <summary>
        /// Holds the cache of temporary system folders.
        /// </summary>
        private readonly Dictionary<FolderType, Folder> _tempFolders = new Dictionary<FolderType, Folder>();

        #endregion

        #region Constructor (internal)

        /// <summary>
        /// Initializes a new instance of the <see cref="FolderCache"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        internal FolderCache(Session session)
        {
            _session = session;
        }

        #endregion

        #region Properties (internal)

        /// <summary>
        /// Gets the pending delete folder list.
        /// </summary>
        /// <value>
        /// The pending delete folder list.
        /// </value>
        internal List<Folder> PendingDeleteFolderList
        {
            get
            {
                lock (_session.LockObject)
                {
                    return new List<Folder>(_cachePendingDeletes.Values);
                }
            }
        }

        #endregion

        #region Methods (internal)

        /// <summary>
        /// Create a new folder proxy using the service data contract.
        /// Throw exception to client caller if it fails to add the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        internal void Add(Contracts.Data.Business.Objects.Folder folder)
        {
            InternalAddOrUpdate(folder);
        }

        /// <summary>
        /// Retrieve a new or existing folder proxy instance from folder create notification.
        /// </summary>
        /// <param name="folderCreate">The folder create.</param>
        /// <returns></returns>
        internal Folder AddOrGetFolder(NotificationCreateObject folderCreate)
        {
            Folder folder;

            lock (_session.LockObject)
            {
                if (!_cache.ContainsKey(folderCreate.OID))
                {
                    folder = new Folder(_session, folderCreate, false);
                    // The OID comes from the new proxy, so it is expected to equal the
                    // notification OID used in the check above.
                    _cache.Add(folder.OID, folder);

                    if (!_cacheFolderType.ContainsKey(folder.FolderType))
                    {
                        _cacheFolderType.Add(folder.FolderType, new Dictionary<int, Folder>());
                    }

                    _cacheFolderType[folder.FolderType].Add(folder.OID, folder);
                }
                else
                {
                    folder = _cache[folderCreate.OID];
                }
            }

            return folder;
        }

        /// <summary>
        /// Adds the pending delete. This will keep the proxy alive until the commit is done
        /// for the SiplacePro database. The folder be deleted later by the DeleteFolder() method.
        /// </summary>
        /// <param name="nOid">The n oid.</param>
        internal void AddPendingDelete(int nOid)
        {
            lock (_session.LockObject)
            {
                if (_cache.ContainsKey(nOid))
                {
                    var folder = _cache[nOid];

                    // A second delete of the same OID keeps the first stored instance; the folder
                    // is then gone from _cache anyway.
                    if (!_cachePendingDeletes.ContainsKey(nOid))
                    {
                        _cachePendingDeletes.Add(nOid, _cache[nOid]);
                    }

                    // The folder leaves the live indexes right away but stays reachable through
                    // the pending list until commit or rollback.
                    _cache.Remove(nOid);

                    if (_cacheFolderType.ContainsKey(folder.FolderType))
                    {
                        _cacheFolderType[folder.FolderType].Remove(nOid);
                    }

                    Logger.DoLog("AddPendingDelete({0}) called.", nOid);
                }
            }
        }

        /// <summary>
        /// Presentation tier uses this to dispose the object.
        /// </summary>
        internal void Dispose()
        {
            if (_cache != null)
            {
                foreach (var folder in _cache.Values)
                {
                    folder?.Dispose();
                }

                _cache.Clear();
            }

            _cacheFolderType?.Clear();

            if (_rootFolders != null)
            {
                foreach (var folder in _rootFolders.Values)
                {
                    folder?.Dispose();
                }

                _rootFolders.Clear();
            }

            if (_tempFolders != null)
            {
                foreach (var folder in _tempFolders.Values)
                {
                    folder?.Dispose();
                }

                _tempFolders.Clear();
            }

            _cachePendingDeletes?.Clear();
        }

        /// <summary>
        /// Stores the contents of this cache to the given stream, assuming that the stream
        /// is a writable file.
        /// </summary>
        /// <param name="fs">The fs.</param>
        internal void DumpCache(Stream fs)
        {
            Dictionary<int, Folder> cacheCopy;
            Dictionary<int, Folder> deleteCacheCopy;
            lock (_session.LockObject)
            {
                // Snapshots are taken under the lock and serialization runs outside it, so a long
                // dump does not block other session threads; the dump may therefore miss changes
                // made while it runs.
                cacheCopy = new Dictionary<int, Folder>(_cache);
                deleteCacheCopy = new Dictionary<int, Folder>(_cachePendingDeletes);
            }
            // The writer is never disposed here, so the caller keeps ownership of the stream and
            // it stays open after the dump.
            TextWriter tw = new StreamWriter(fs);
            var dcs = new NetDataContractSerializer();

            tw.WriteLine("<!--***********************************************");
            tw.WriteLine("    ******** BEGIN Folder Cache Contents **********-->");

            tw.WriteLine("<LoadedFolders_{0}>", cacheCopy.Count);
            tw.Flush();

            var sortmap = new SortedDictionary<string, SortedDictionary<int, Folder>>();

            // Folders are grouped by folder type name and then by OID, so the dump order is stable
            // across runs regardless of dictionary insertion order.
            foreach (var kv in cacheCopy)
            {
                string key = kv.Value.TypeOfFolder.ToString();
                if (!sortmap.ContainsKey(key))
                {
                    sortmap.Add(key, new SortedDictionary<int, Folder>());
                }
                if (!sortmap[key].ContainsKey(kv.Key))
                {
                    sortmap[key].Add(kv.Key, kv.Value);
                }
            }

            foreach (var kv in sortmap)
            {
                tw.WriteLine("<{0}_{1}>", kv.Key, kv.Value.Count);
                tw.Flush();

                foreach (var kv2 in kv.Value)
                {
                    tw.WriteLine("<OID_{0}>", kv2.Key);
                    tw.Flush();

                    var parentFolder = kv2.Value.ParentFolder;
                    // The serializer writes straight to the underlying stream, so the writer must
                    // be flushed before this call or the opening OID tag would land after the
                    // object data.
                    dcs.WriteObject(fs, kv2.Value);
                    
                    tw.WriteLine("</OID_{0}>", kv2.Key);
                }

                tw.WriteLine("</{0}_{1}>", kv.Key, kv.Value.Count);
            }

            tw.WriteLine("</LoadedFolders_{0}>", cacheCopy.Count);

            tw.WriteLine("<PendingDeletesFolders_{0}>", deleteCacheCopy.Count);
            tw.Flush();

            foreach (var kv in deleteCacheCopy)
            {
                tw.WriteLine("<OID_{0}>", kv.Key);
                tw.Flush();
                dcs.WriteObject(fs, kv.Value);
                tw.WriteLine("</OID_{0}>", kv.Key);
            }

            tw.WriteLine("</PendingDeletesFolders_{0}>", deleteCacheCopy.Count);

            tw.WriteLine("<!--***********************************************");
            tw.WriteLine("    ******** END Folder Cache Contents ************");
            tw.WriteLine("    ***********************************************-->");
            tw.Flush();
        }

        /// <summary>
        /// Gets the folder.
        /// </summary>
        /// <param name="folderId">The folder id.</param>
        /// <returns></returns>
        internal Folder GetFolder(Coupler folderId)
        {
            return GetFolder(folderId.OID);
        }

        /// <summary>
        /// Gets the folder by database OID. Will return null if not folder found for that OID.
        /// Will try to fetch folder from service if not found in cache. 
        /// NOTE: This will throw StandardException if service fetch fails.
        /// </summary>
        /// <param name="nOid">The database OID.</param>
        /// <returns>Folder if found, otherwise null.</returns>
        internal Folder GetFolder(int nOid)
        {
            // Negative OIDs are temporary ids that exist only on the client, so the service fetch
            // is enabled only for OIDs of zero or more.
            return GetFolder(nOid, nOid >= 0);
        }

        /// <summary>
        /// Gets the folder by path name (eg. Configurations:\Tmp\Test). Will return null if not found.
        /// NOTE: This will throw StandardException if service fetch fails.
        /// </summary>
        /// <param name="strName">The name of the folder object.</param>
        /// <param name="parentFolder">The parent folder.</param>
        /// <param name="bCheckUpdate">if set to <c>true</c> [b check update].</param>
        /// <returns>Folder instance if found or null.</returns>
        internal Folder GetFolder(string strName, Folder parentFolder, bool bCheckUpdate)
        {
            if (parentFolder != null)
            {
                string strFolderPath;

                // An empty FullPath marks a root folder; the child path then has no backslash,
                // e.g. type "Configurations" and name "Tmp" gives "Configurations:Tmp".
                if (parentFolder.FullPath == "")
                {
                    strFolderPath = parentFolder.TypeOfFolder + ":" + strName;
                }
                else
                {
                    // Example: type "Configurations", parent path "Tmp" and name "Test" give
                    // "Configurations:Tmp\Test".
                    strFolderPath = parentFolder.TypeOfFolder + ":" + parentFolder.FullPath + "\\" + strName;
                }

                return GetFolder(strFolderPath, bCheckUpdate);
            }

            return null;
        }

        /// <summary>
        /// Gets all folders in the cache.
        /// </summary>
        /// <param name="ft">The ft.</param>
        /// <returns>Dictionary&lt;System.Int32, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Folder&gt;.</returns>
        internal Dictionary<int, Folder> GetFolders(FolderType ft)
        {
            Dictionary<int, Folder> folders;

            lock (_session.LockObject)
            {
                // Asking for an unknown type creates an empty bucket as a side effect, so later
                // lookups of that type find a bucket.
                if (!_cacheFolderType.ContainsKey(ft))
                {
                    _cacheFolderType.Add(ft, new Dictionary<int, Folder>());
                }

                // A copy is returned so callers can enumerate it after the lock is released
                // without seeing concurrent changes.
                folders = new Dictionary<int, Folder>(_cacheFolderType[ft]);
            }

            return folders;
        }

        /// <summary>
        /// Gets the folders in the parent folder path.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>List&lt;Folder&gt;.</returns>
        internal List<Folder> GetFolders(Folder folder)
        {
            string strFolderPath;

            if (folder.FullPath == "")
            {
                // A trailing "*" asks GetFolders(string) for all direct children rather than one
                // named folder.
                strFolderPath = folder.TypeOfFolder + ":*";
            }
            else
            {
                strFolderPath = folder.TypeOfFolder + ":" + folder.FullPath + "\\*";
            }

            return GetFolders(strFolderPath);
        }

        /// <summary>
        /// Gets all folders for the given folder path.
        /// </summary>
        /// <param name="strParams">The STR params.</param>
        /// <returns>List&lt;Folder&gt;.</returns>
        internal List<Folder> GetFolders(string strParams)
        {
            var idParser = new IdentityPathParser(strParams);
            idParser.Parse(true);

            List<Folder> folders = new List<Folder>();

            // For the wildcard the cache is scanned instead of the service, so only children
            // already loaded are found.
            if (idParser.ObjectName == "*")
            {
                List<Folder> serviceFolders;
                lock (_session.LockObject)
                {
                    // The values are copied under the lock; the scan below runs unlocked and may
                    // see folders removed meanwhile.
                    serviceFolders = new List<Folder>(_cache.Values);
                }

                foreach (var serviceFolder in serviceFolders)
                {
                    // Folders without a parent are roots and can never be a child of the requested
                    // path, so they are skipped.
                    if (serviceFolder?.ParentFolder != null)
                    {
                        if (!serviceFolder.IsDefined)
                        {
                            continue;
                        }

                        try
                        {
                            // The parent path gets a trailing backslash so the parser reads it as
                            // a folder path, comparable with the requested folder path.
                            string strParentPath = serviceFolder.ParentFolder.TypeOfFolder + ":" + serviceFolder.ParentFolder.FullPath + "\\";
                            var compareIdParser = new IdentityPathParser(strParentPath);
                            compareIdParser.Parse(true);

                            if (idParser.Type == compareIdParser.Type)
                            {
                                if (idParser.FolderPath == compareIdParser.FolderPath)
                                {
                                    folders.Add(serviceFolder);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A folder whose parent path cannot be parsed is logged and left out,
                            // so one bad entry does not fail the whole listing.
                            Logger.DoLog(Logger.LogLevel.Error, "FolderCache.GetFolders(): Could not parse Folder using IdentityPathParser. Folder '{0}', Parent: '{1}', FullPath: '{2}', Exception: {3}", serviceFolder, serviceFolder.ParentFolder, serviceFolder.ParentFolder.FullPath, ex);
                        }
                    }
                }
            }
            else
            {
                Folder folder = GetFolder(strParams, true);

                if (folder != null)
                {
                    folders.Add(folder);
                }
            }

            return folders;
        }

        /// <summary>
        /// Gets the complete folder tree hierarchy of the given folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>List&lt;Folder&gt;.</returns>
        internal List<Folder> GetFolderTree(Folder folder)
        {
            // The lock is held across the whole recursion; this relies on the session lock being
            // reentrant, since GetFolders takes it again.
            lock (_session.LockObject)
            {
                List<Folder> folders = new List<Folder>();
                // Each level adds the direct children and then their subtrees, so the result is
                // depth first with every parent before its children; the start folder itself is
                // not included.
                List<Folder> subFolders = GetFolders(folder);

                foreach (Folder subFolder in subFolders)
                {
                    folders.Add(subFolder);
                    folders.AddRange(GetFolderTree(subFolder));
                }

                return folders;
            }
        }

        /// <summary>
        /// Gets the complete folder tree hierarchy of the given folder path.
        /// </summary>
        /// <param name="strParams">The STR params.</param>
        /// <returns>List&lt;Folder&gt;.</returns>
        internal List<Folder> GetFolderTree(string strParams)
        {
            lock (_session.LockObject)
            {
                List<Folder> folders = new List<Folder>();
                // Unlike the folder overload, a path without a wildcard returns that folder itself
                // plus its subtree.
                List<Folder> subFolders = GetFolders(strParams);

                foreach (Folder subFolder in subFolders)
                {
                    folders.Add(subFolder);
                    folders.AddRange(GetFolderTree(subFolder));
                }

                return folders;
            }
        }

        /// <summary>
        /// Create a new folder proxy using the service data contract.
        /// Throw exception to client caller if it fails to add the project.
        /// NOTE: The folder will be added to cache after creation.
        /// </summary>
        /// <param name="dataFolder">The data folder.</param>
        /// <returns>
        /// Folder proxy instance.
        /// </returns>
        internal Folder GetOrCreateFolderFromDataContract(Contracts.Data.Business.Objects.Folder dataFolder)
        {
            return GetOrCreateFolderFromDataContract(dataFolder, true);
        }

        /// <summary>
        /// Create a new folder proxy using the service data contract.
        /// Throw exception to client caller if it fails to add the project.
        /// </summary>
        /// <param name="dataFolder">The data folder.</param>
        /// <param name="bAddToCache">if set to <c>true</c> [b add to cache].</param>
        /// <returns>
        /// Folder proxy instance.
        /// </returns>
        internal Folder GetOrCreateFolderFromDataContract(Contracts.Data.Business.Objects.Folder dataFolder, bool bAddToCache)
        {
            int nFolderId = dataFolder.OID;

            // OID 0 is used as "no folder" (it is also the ParentId of roots), so no proxy is
            // created for it.
            if (nFolderId == 0)
            {
                return null;
            }

            lock (_session.LockObject)
            {
                if (_cache.ContainsKey(nFolderId))
                {
                    return _cache[nFolderId];
                }
                else
                {
                    Folder folder = new Folder(_session, dataFolder, true);
                    // Passing true to the Folder constructor here differs from the false used for
                    // loaded folders and notifications.
                    _cache[nFolderId] = folder;

                    if (!_cacheFolderType.ContainsKey(folder.FolderType))
                    {
                        _cacheFolderType.Add(folder.FolderType, new Dictionary<int, Folder>());
                    }

                    _cacheFolderType[folder.FolderType].Add(folder.OID, folder);

                    return folder;
                }
            }
        }

        /// <summary>
        /// Gets the root folder.
        /// </summary>
        /// <param name="ft">The ft.</param>
        /// <returns>Folder.</returns>
        internal Folder GetRootFolder(FolderType ft)
        {
            // Folder types the connected service version does not support never get a root folder.
            if (!_session.IsSiplaceProVersionCompatible(ft))
            {
                return null;
            }

            lock (_session.LockObject)
            {
                if (_rootFolders.ContainsKey(ft))
                {
                    return _rootFolders[ft];
                }
                else
                {
                    if (!_cacheFolderType.ContainsKey(ft))
                    {
                        _cacheFolderType.Add(ft, new Dictionary<int, Folder>());
                    }

                    // The root is the first cached folder of the type with ParentId 0; it is
                    // remembered only when found, so a later call retries if folders load
                    // afterwards.
                    foreach (var entry in _cacheFolderType[ft])
                    {
                        if (entry.Value.ParentId == 0)
                        {
                            _rootFolders.Add(ft, entry.Value);
                            return entry.Value;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Gets the temporary system folder.
        /// </summary>
        /// <param name="ft">The ft.</param>
        /// <returns>Folder.</returns>
        internal Folder GetTempFolder(FolderType ft)
        {
            if (!_session.IsSiplaceProVersionCompatible(ft))
            {
                return null;
            }

            lock (_session.LockObject)
            {
                if (_tempFolders.ContainsKey(ft))
                {
                    return _tempFolders[ft];
                }
                else
                {
                    if (!_cacheFolderType.ContainsKey(ft))
                    {
                        _cacheFolderType.Add(ft, new Dictionary<int, Folder>());
                    }

                    foreach (var entry in _cacheFolderType[ft])
                    {
                        // The temporary system folder is identified by the exact FullPath
                        // "System"; like the root, a miss is not remembered.
                        if (entry.Value.FullPath == "System")
                        {
                            _tempFolders.Add(ft, entry.Value);
                            return entry.Value;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Initializes the cache. This does NOT load security.
        /// </summary>
        internal void Initialize()
        {
            lock (_session.LockObject)
            {
                // Pending deletes are dropped on reload because the service list below is taken as
                // the current state.
                _cachePendingDeletes.Clear();

                // Get folders. We are ONLY interested in folders under the top root folder. The security is maintained under top root folder path.
                List<Contracts.Data.Business.Objects.Folder> folders = _session.GetChannel().GetFolders("*");

                // Add any new / update
                var tmpFoldersCache = new Dictionary<int, Folder>(_cache);
                foreach (var folder in folders)
                {
                    if (folder != null)
                    {
                        var tmpFolder = InternalAddOrUpdate(folder);
                        tmpFoldersCache.Remove(folder.OID);

                        // Roots already known are kept, so a reload never replaces a root proxy
                        // that callers may hold.
                        if (tmpFolder.ParentId == 0)
                        {
                            if (!_rootFolders.ContainsKey(tmpFolder.FolderType))
                            {
                                _rootFolders.Add(tmpFolder.FolderType, tmpFolder);
                            }
                        }
                    }
                }

                // The temp folder scan runs after the add loop so folders new in this load are
                // considered too.
                foreach (var folder in _cache.Values)
                {
                    if (folder.FullPath == "System")
                    {
                        if (!_tempFolders.ContainsKey(folder.FolderType))
                        {
                            _tempFolders.Add(folder.FolderType, folder);
                        }
                    }
                }

                // Dispose any not found anymore on service. Information empty out deleted database.
                foreach (var keyValuePair in tmpFoldersCache)
                {
                    // Stale entries are removed from both indexes but not disposed, so holders of
                    // these proxies keep a usable object.
                    _cache.Remove(keyValuePair.Key);

                    if (_cacheFolderType.ContainsKey(keyValuePair.Value.FolderType))
                    {
                        _cacheFolderType[keyValuePair.Value.FolderType].Remove(keyValuePair.Value.OID);
                    }
                }
            }
        }

        /// <summary>
        /// Initializes the security.
        /// </summary>
        internal void InitializeSecurity()
        {
            lock (_session.LockObject)
            {
                // Get Security List
                List<Contracts.Data.Business.Objects.Folder> folders = _session.GetChannel().GetFolders("*");

                // Add Security to Project from Security List folder
                foreach (var folder in folders)
                {
                    // Security is attached only to folders already cached, which is why Initialize
                    // must run first.
                    if (_cache.ContainsKey(folder.OID))
                    {
                        _cache[folder.OID].LoadSecurity(folder);
                    }
                }

                foreach (var item in _cache)
                {
                    // Reading the count forces every folder's security info to be evaluated now so
                    // a failure shows up during initialization.
                    int c = item.Value.SecurityInfo.Count; // This is just to trigger assert if access to SecurityInfo triggers error.
                }
            }
        }

        /// <summary>
        /// Reinitializes the cache. This does NOT load security.
        /// </summary>
        internal void Reinitialize()
        {
            Initialize();
        }

        /// <summary>
        /// Removes the given database OID from the cache and the pending delete cache.
        /// </summary>
        /// <param name="nOid">The database OID.</param>
        internal void Remove(int nOid)
        {
            lock (_session.LockObject)
            {
                if (_cache.ContainsKey(nOid))
                {
                    var folder = _cache[nOid];
                    _cache.Remove(nOid);

                    if (_cacheFolderType.ContainsKey(folder.FolderType))
                    {
                        _cacheFolderType[folder.FolderType].Remove(nOid);
                    }

                    Logger.DoLog("FolderCache.Remove({0}) removed from _cache.", nOid);
                }

                if (_cachePendingDeletes.ContainsKey(nOid))
                {
                    _cachePendingDeletes.Remove(nOid);
                    Logger.DoLog("FolderCache.Remove({0}) removed from _cachePendingDeletes.", nOid);
                }
            }
        }
        /// <summary>
        /// Removes the orpaned objects from cache. These are objects with temporary OIDs &lt; 0 added as side effects of Notifications.
        /// </summary>
        internal void RemoveOrpanedObjectsFromCache()
        {
            lock (_session.LockObject)
            {
                // The selection is copied with ToDictionary first because removing from _cache
                // while enumerating it would throw.
                var entriesToRemove = _cache.Where(pair => pair.Key < 0).ToDictionary(pair => pair.Key, pair => pair.Value);

                foreach (var entry in entriesToRemove)
                {
                    _cache.Remove(entry.Key);

                    if (_cacheFolderType.ContainsKey(entry.Value.FolderType))
                    {
                        _cacheFolderType[entry.Value.FolderType].Remove(entry.Key);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the folder from the cache.
        /// </summary>
        /// <param name="nFolderId">The folder id.</param>
        /// <param name="folder">The folder.</param>
        /// <returns>True if folder is in the cache, false otherwise.</returns>
        internal bool TryGetFolder(int nFolderId, out Folder folder)
        {
            lock (_session.LockObject)
            {
                return _cache.TryGetValue(nFolderId, out folder);
            }
        }

        /// <summary>
        /// Undoes the pending deletes on rollback.
        /// </summary>
        internal void UndoPendingDeletesOnRollback()
        {
            lock (_session.LockObject)
            {
                foreach (var pair in _cachePendingDeletes)
                {
                    // Folders that reappeared in the cache during the session keep the cached
                    // instance; the pending copy is dropped.
                    if (!_cache.ContainsKey(pair.Key))
                    {
                        _cache.Add(pair.Key, pair.Value);

                        if (!_cacheFolderType.ContainsKey(pair.Value.FolderType))
                        {
                            _cacheFolderType.Add(pair.Value.FolderType, new Dictionary<int, Folder>());
                        }

                        _cacheFolderType[pair.Value.FolderType].Add(pair.Value.OID, pair.Value);
                    }
                }

                // Cleared even for skipped entries, so a rollback leaves no pending deletes
                // behind.
                _cachePendingDeletes.Clear();
            }
        }

        /// <summary>
        /// Updates the object identifier and cache.
        /// </summary>
        /// <param name="nSymbolicId">The symbol id</param>
        /// <param name="nDatabaseOid">The database oid.</param>
        internal void UpdateObjectIdAndCache(int nSymbolicId, int nDatabaseOid)
        {
            lock (_session.LockObject)
            {
                if (_cache.ContainsKey(nSymbolicId))
                {
                    Folder folder = _cache[nSymbolicId];

                    if (folder != null)
                    {
                        // The OID is changed on the object before it is rekeyed, so the new cache
                        // key and folder.OID always agree.
                        folder.UpdateOid(nDatabaseOid);
                        folder.UpdateOidOfIdentity(nDatabaseOid, nSymbolicId);
                        _cache.Remove(nSymbolicId);
                        // The indexer is used instead of Add so an entry already stored under the
                        // database OID is overwritten instead of throwing.
                        _cache[nDatabaseOid] = folder;

                        if (_cacheFolderType.ContainsKey(folder.FolderType))
                        {
                            _cacheFolderType[folder.FolderType].Remove(nSymbolicId);
                            _cacheFolderType[folder.FolderType][nDatabaseOid] = folder;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the object identifier and cache.
        /// </summary>
        /// <param name="mapOids">The map oids.</param>
        internal void UpdateObjectIdsAndCache(Dictionary<int, int> mapOids)
        {
            lock (_session.LockObject)
            {
                foreach (var kvp in mapOids)
                {
                    int nOldId = kvp.Key;

                    if (_cache.ContainsKey(nOldId))
                    {
                        var folder = _cache[nOldId];

                        if (folder != null)
                        {
                            int nNewId = kvp.Value;
                            folder.UpdateOid(nNewId);
                            folder.UpdateOidOfIdentity(nNewId, nOldId);

                            _cache.Remove(nOldId);
                            _cache[nNewId] = folder;

                            if (_cacheFolderType.ContainsKey(folder.FolderType))
                            {
                                _cacheFolderType[folder.FolderType].Remove(nOldId);
                                _cacheFolderType[folder.FolderType][nNewId] = folder;
                            }
                        }
                    }
                }

                // Update any other folders not in the list in case reference is stale.
                var dicOfFolders = new Dictionary<int, Folder>();
                var copyOfCache = new Dictionary<int, Folder>(_cache);
                // Build new Dictionary
                foreach (var kvp in copyOfCache)
                {
                    // Key below zero: the folder was not in the map, so its key is still a
                    // temporary id.
                    if (kvp.Key < 0)
                    {
                        if (kvp.Value != null)
                        {
                            kvp.Value.Reload();
                            dicOfFolders.Add(kvp.Key, kvp.Value);
                        }
                    }
                    else if (kvp.Value != null && kvp.Value.OID < 0)
                    {
                        // Key is a database id but the object still holds a temporary OID; the
                        // object is brought in line with its key.
                        kvp.Value.UpdateOid(kvp.Key);
                    }
                }

                foreach (var knp in dicOfFolders)
                {
                    _cache.Remove(knp.Key);
                    // Rekeyed under the OID after Reload; if Reload did not change it, the same
                    // key is written back.
                    _cache[knp.Value.OID] = knp.Value;

                    if (_cacheFolderType.ContainsKey(knp.Value.FolderType))
                    {
                        _cacheFolderType[knp.Value.FolderType].Remove(knp.Key);
                        _cacheFolderType[knp.Value.FolderType][knp.Value.OID] = knp.Value;
                    }
                    Logger.DoLog("FoldeCache.UpdateObjectIdAndCache(Dictionary<int, int> mapOids) found other folder to update from {0} to {1}.", knp.Key, knp.Value);
                }
            }
        }

        /// <summary>
        /// Internals the add or update.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns>Folder.</returns>
        private Folder InternalAddOrUpdate(Contracts.Data.Business.Objects.Folder folder)
        {
            Folder proxyFolder;

            lock (_session.LockObject)
            {
                // Existing proxies are refreshed in place rather than replaced, so references held
                // elsewhere stay valid.
                if (!_cache.ContainsKey(folder.OID))
                {
                    proxyFolder = new Folder(_session, folder, false);
                    _cache.Add(proxyFolder.OID, proxyFolder);

                    if (!_cacheFolderType.ContainsKey(proxyFolder.FolderType))
                    {
                        _cacheFolderType.Add(proxyFolder.FolderType, new Dictionary<int, Folder>());
                    }

                    _cacheFolderType[proxyFolder.FolderType].Add(proxyFolder.OID, proxyFolder);
                }
                else
                {
                    proxyFolder = _cache[folder.OID];
                    proxyFolder.LoadDataFromBase(folder);
                }
            }

            return proxyFolder;
        }

        #endregion
    }
}
