/*
 * Keeps a per-session cache of proxy objects keyed by integer OID. Server objects, non-server
 * sub-objects, collection records and collections are held through weak references, so they drop
 * out once nothing else uses them. Static objects and static collections are held strongly for the
 * cache's lifetime. Negative OIDs mark client-created objects the server has not yet numbered;
 * UpdateObjectIdsAndCache moves them to their server OIDs and RemoveOrpanedObjectsFromCache drops
 * those still negative. Most map access runs under the session's LockObject, and getters wait for
 * an object's loaded event only after releasing it. A one-minute timer prunes dead entries and may
 * ask the session to synchronize the survivors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Timers;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using TypeOfObject = Cyretix.As.Oib.SiplacePro.Proxy.Globals.TypeOfObject;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Caches
{
    /// <summary>
    /// A single instance serves one Session and shares its LockObject; the public-facing members
    /// take that lock themselves, while the private lookup and cleanup helpers assume the caller
    /// already holds it.
    /// </summary>
    internal class ObjectCache
    {
        /// <summary>
        /// Fixed OIDs that GetServerObject answers from the session's manager properties instead of
        /// the cache, and that GetServerObjectsForReload skips.
        /// </summary>
        private const int SecurityMgrId = 50000;

        private const int VisionDataMgrId = 50002;

        private const int CommentDataMgrId = 50005;

        private const int ProductionDataMgrId = 50006;

        /// <summary>
        /// Order in which Reinitialize reloads live server objects by server type; a cached server
        /// object whose type is absent from this list is not reloaded at all.
        /// </summary>
        private static readonly List<ObjectServerType> ListOrderedReloadTypes;

        /// <summary>
        /// Volatile because the timer handler reads it on a thread-pool thread while other code may
        /// set it through SynchronizeCachedObjects.
        /// </summary>
        private static volatile bool s_synchronizeCachedObjects;

        private readonly Session _session;

        /// <summary>
        /// System.Timers interval in milliseconds, so the handler fires every 60 seconds once
        /// StartCleanupTimer has run; the constructor only wires the handler and leaves the timer
        /// stopped.
        /// </summary>
        private readonly Timer _cleanupTimer = new Timer(60000d);

        /// <summary>
        /// A weak list rather than a map, so the same coupler or OID can appear more than once;
        /// entries stay after UpdateObjectIdsAndCache renumbers them and leave only through
        /// cleanup, RemoveOrpanedObjectsFromCache, Reinitialize or Dispose.
        /// </summary>
        private readonly List<WeakReference> _listNewlyCreatedCouplers = new List<WeakReference>(500);

        /// <summary>
        /// Writable aliases keyed by their negative OID; an entry is removed as soon as
        /// UpdateObjectIdsAndCache gives the alias its server OID.
        /// </summary>
        private readonly Dictionary<int, WeakReference> _mapAliasNewlyCreated = new Dictionary<int, WeakReference>(500);

        /// <summary>
        /// Weak map of collection records by record id; UpdateObjectIdsAndCache moves an entry to
        /// its new id instead of dropping it.
        /// </summary>
        private readonly Dictionary<int, WeakReference> _mapCollectionRecords = new Dictionary<int, WeakReference>(500);

        /// <summary>
        /// Weak map of collections with negative OIDs; Clear and Reinitialize empty it completely.
        /// </summary>
        private readonly Dictionary<int, WeakReference> _mapCollectionReferences = new Dictionary<int, WeakReference>(500);

        /// <summary>
        /// Non-server objects with negative OIDs that still wait for a server OID;
        /// AddNonServerNewlyCreated keeps the first live instance for each OID.
        /// </summary>
        private readonly Dictionary<int, WeakReference> _mapNonServerNewlyCreated = new Dictionary<int, WeakReference>(500);

        /// <summary>
        /// Weak map of non-server objects by OID; lookups through GetNonServerReferencePrivate drop
        /// an entry whose target has been collected.
        /// </summary>
        private readonly Dictionary<int, WeakReference> _mapNonServerReferences = new Dictionary<int, WeakReference>(500);

        /// <summary>
        /// Weak map of server objects by OID and the main input of the cleanup, synchronization,
        /// reload and Reinitialize paths.
        /// </summary>
        private readonly Dictionary<int, WeakReference> _mapServerObjects = new Dictionary<int, WeakReference>(1000);

        /// <summary>
        /// Static non-server objects grouped by their runtime type and held strongly; the
        /// TypeComparer is needed because a SortedDictionary requires an ordering and Type supplies
        /// none of its own.
        /// </summary>
        private readonly SortedDictionary<Type, SortedDictionary<int, NonServerObjectBase>> _mapStaticNonServers =
            new SortedDictionary<Type, SortedDictionary<int, NonServerObjectBase>>(new TypeComparer());

        /// <summary>
        /// Strong map of static server objects; it survives Clear and Reinitialize and is the only
        /// map that SerializeResourceObjects writes out.
        /// </summary>
        private readonly Dictionary<int, NamedObjectBase> _mapStaticObjects = new Dictionary<int, NamedObjectBase>(800);

        /// <summary>
        /// Strong map of static proxy collections by negative OID; the first collection registered
        /// for an OID is kept.
        /// </summary>
        private readonly Dictionary<int, IObject> _mapStaticProxyCollections = new Dictionary<int, IObject>(100);

        /// <summary>
        /// MinValue makes the first timer tick after start eligible to synchronize at once, since
        /// the gap to the current time exceeds any practical frequency.
        /// </summary>
        private DateTime _lastSynchronisationTime = DateTime.MinValue;

        static ObjectCache()
        {
            // Reinitialize reloads by position in this list, so moving an entry changes which
            // objects are reloaded first; for example ComponentShape objects are reloaded before
            // Component objects and Recipe before Job.
            ListOrderedReloadTypes = new List<ObjectServerType>();
            ListOrderedReloadTypes.Add(ObjectServerType.SupportPinType);
            ListOrderedReloadTypes.Add(ObjectServerType.SupportPinList);
            ListOrderedReloadTypes.Add(ObjectServerType.ProcessMaterial);
            ListOrderedReloadTypes.Add(ObjectServerType.GerberLayerTypeDisplaySetting);
            ListOrderedReloadTypes.Add(ObjectServerType.ComponentPackage);
            ListOrderedReloadTypes.Add(ObjectServerType.User);
            ListOrderedReloadTypes.Add(ObjectServerType.Blob);
            ListOrderedReloadTypes.Add(ObjectServerType.FiducialType);
            ListOrderedReloadTypes.Add(ObjectServerType.CadImportMappingRule);
            ListOrderedReloadTypes.Add(ObjectServerType.CadWizardFormat);
            ListOrderedReloadTypes.Add(ObjectServerType.NozzleType);
            ListOrderedReloadTypes.Add(ObjectServerType.TrayReserveType);
            ListOrderedReloadTypes.Add(ObjectServerType.Inventory);
            ListOrderedReloadTypes.Add(ObjectServerType.ComponentShape);
            ListOrderedReloadTypes.Add(ObjectServerType.Component);
            ListOrderedReloadTypes.Add(ObjectServerType.PlacementList);
            ListOrderedReloadTypes.Add(ObjectServerType.Board);
            ListOrderedReloadTypes.Add(ObjectServerType.GridBoard);
            ListOrderedReloadTypes.Add(ObjectServerType.Table);
            ListOrderedReloadTypes.Add(ObjectServerType.Station);
            ListOrderedReloadTypes.Add(ObjectServerType.OptRestrictions);
            ListOrderedReloadTypes.Add(ObjectServerType.Line);
            ListOrderedReloadTypes.Add(ObjectServerType.Setup);
            ListOrderedReloadTypes.Add(ObjectServerType.Recipe);
            ListOrderedReloadTypes.Add(ObjectServerType.Job);
            ListOrderedReloadTypes.Add(ObjectServerType.MultiLineJob);
            ListOrderedReloadTypes.Add(ObjectServerType.ClusterJob);
            ListOrderedReloadTypes.Add(ObjectServerType.ProductionSchedule);

            // Both values are read from the endpoint configuration once per process; they can be
            // changed later through the static properties, which affects every ObjectCache at
            // once.
            s_synchronizeCachedObjects = ProxyEndpointHelper.SynchronizeCachedObjects;
            SynchronizeFrequency = ProxyEndpointHelper.SynchronizeFrequency;
        }

        internal ObjectCache(Session session)
        {
            _session = session;
            // The handler is attached here, but ticks only start after StartCleanupTimer; Dispose
            // detaches it again.
            _cleanupTimer.Elapsed += CleanupTimer_OnElapsed;
        }

        /// <summary>
        /// Read by the cleanup timer on each tick; setting it to false stops synchronization but
        /// not the pruning of dead entries.
        /// </summary>
        internal static bool SynchronizeCachedObjects
        {
            get
            {
                return s_synchronizeCachedObjects;
            }

            set
            {
                s_synchronizeCachedObjects = value;
            }
        }

        /// <summary>
        /// Minimum gap between two synchronizations, checked only once per tick; with a frequency
        /// of five minutes, a tick at exactly five minutes is skipped by the less-or-equal test and
        /// the next one, about six minutes after the last sync, runs it.
        /// </summary>
        internal static TimeSpan SynchronizeFrequency { get; set; }

        /// <summary>
        /// Returns three counts taken together under the lock: static server objects, static
        /// non-server objects summed over all types, and static proxy collections.
        /// </summary>
        internal int[] StaticObjectsCount
        {
            get
            {
                int[] ret;

                lock (_session.LockObject)
                {
                    ret = new[] { _mapStaticObjects.Count, StaticObjectsTotalCount, _mapStaticProxyCollections.Count };
                }

                return ret;
            }
        }

        /// <summary>
        /// Takes no lock itself; it is only reached from StaticObjectsCount, which already holds
        /// it.
        /// </summary>
        private int StaticObjectsTotalCount
        {
            get { return _mapStaticNonServers.Sum(pair => pair.Value.Count); }
        }

        /// <summary>
        /// Only negative OIDs on writable aliases are tracked, since only those can receive a
        /// server OID later; a repeated OID overwrites the earlier weak entry.
        /// </summary>
        internal void AddAliasNewlyCreated(int nOid, Alias alias)
        {
            lock (_session.LockObject)
            {
                if ((nOid < 0) && !alias.IsReadOnly)
                {
                    _mapAliasNewlyCreated[nOid] = new WeakReference(alias);
                }
            }
        }

        /// <summary>
        /// Only -1 is rejected; every other value, negative or not, is stored and replaces any
        /// earlier record with the same OID.
        /// </summary>
        internal void AddCollectionRecord(int nOid, ICollectionRecord record)
        {
            if (nOid == -1)
            {
                return;
            }

            lock (_session.LockObject)
            {
                _mapCollectionRecords[nOid] = new WeakReference(record);
            }
        }

        /// <summary>
        /// OIDs 1 through 810 go to AddStaticObject, which stores them only if Globals classifies
        /// the OID as a static server object and otherwise drops them; everything else, including
        /// negative OIDs, goes to the weak server map. For example 42 is tried as static, while 811
        /// and -7 become weak server entries.
        /// </summary>
        internal void AddNamedObject(int nOid, NamedObjectBase cacheObject)
        {
            if ((nOid > 0) && (nOid < 811))
            {
                AddStaticObject(nOid, cacheObject);
            }
            else
            {
                AddServerObject(nOid, cacheObject);
            }
        }

        /// <summary>
        /// Only couplers with negative OIDs are kept, and there is no duplicate check, so adding
        /// the same coupler twice stores two weak references to it.
        /// </summary>
        internal void AddNewlyCreatedCoupler(Coupler coupler)
        {
            if (coupler.OID < 0)
            {
                lock (_session.LockObject)
                {
                    _listNewlyCreatedCouplers.Add(new WeakReference(coupler));
                }
            }
        }

        /// <summary>
        /// Returns true only when a different live instance already holds this negative OID; the
        /// existing instance is then kept and the new one is not registered. A dead entry is
        /// replaced by the new object, and non-negative OIDs are ignored with a false result.
        /// </summary>
        internal bool AddNonServerNewlyCreated(int nOid, NonServerObjectBase nonServerObjectBase)
        {
            var multipleInstances = false;

            lock (_session.LockObject)
            {
                if (nOid < 0)
                {
                    var weakRefNew = new WeakReference(nonServerObjectBase);
                    WeakReference weakRefOld;
                    if (_mapNonServerNewlyCreated.TryGetValue(nOid, out weakRefOld))
                    {
                        if (weakRefOld.Target is NonServerObjectBase)
                        {
                            if (ReferenceEquals(weakRefOld.Target, nonServerObjectBase))
                            {
                                // no op, as the 'new' item is the same as the old one
                            }
                            else
                            {
                                // found 'new' item already assigned a different instance
                                multipleInstances = true;
                            }
                        }
                        else
                        {
                            // found weakreference but no target, assign new value
                            _mapNonServerNewlyCreated[nOid] = weakRefNew;
                        }
                    }
                    else
                    {
                        _mapNonServerNewlyCreated.Add(nOid, weakRefNew);
                    }
                }
            }

            return multipleInstances;
        }

        /// <summary>
        /// Overwrites any earlier entry for the OID whatever its sign.
        /// </summary>
        internal void AddNonServerReference(int nOid, NonServerObjectBase nonServerObjectBase)
        {
            lock (_session.LockObject)
            {
                _mapNonServerReferences[nOid] = new WeakReference(nonServerObjectBase);
            }
        }

        /// <summary>
        /// Overwrites any earlier entry, so lookups return the most recently added instance for an
        /// OID.
        /// </summary>
        internal void AddServerObject(int nOid, NamedObjectBase serverObject)
        {
            lock (_session.LockObject)
            {
                _mapServerObjects[nOid] = new WeakReference(serverObject);
            }
        }

        /// <summary>
        /// Accepts only negative OIDs, and the first collection per OID wins; the entry is strong,
        /// so the collection stays alive for the cache's lifetime. SetProxySymbolicId is called
        /// only when the OID is first added.
        /// </summary>
        internal void AddStaticCollection(IObject collectionObject)
        {
            lock (_session.LockObject)
            {
                if (collectionObject.OID < 0)
                {
                    if (!_mapStaticProxyCollections.ContainsKey(collectionObject.OID))
                    {
                        _mapStaticProxyCollections.Add(collectionObject.OID, collectionObject);
                        Session.SetProxySymbolicId(collectionObject.OID);
                    }
                }
            }
        }

        /// <summary>
        /// Weak counterpart of AddStaticCollection: the first registration for an OID is kept until
        /// the cleanup timer removes its dead entry or Clear empties the map.
        /// </summary>
        internal void AddCollection(IObject collectionObject)
        {
            lock (_session.LockObject)
            {
                if (collectionObject.OID < 0)
                {
                    if (!_mapCollectionReferences.ContainsKey(collectionObject.OID))
                    {
                        _mapCollectionReferences.Add(collectionObject.OID, new WeakReference(collectionObject));
                        Session.SetProxySymbolicId(collectionObject.OID);
                    }
                }
            }
        }

        /// <summary>
        /// An OID that Globals does not mark as a static non-server object is ignored without a log
        /// entry; accepted objects are filed under their runtime type, and the first object per OID
        /// within that type wins.
        /// </summary>
        internal void AddStaticNonServer(int nOid, NonServerObjectBase obj)
        {
            lock (_session.LockObject)
            {
                var staticObj = Globals.GetTypeOfObject(nOid, null) == TypeOfObject.StaticNonserverObject;
                var type = obj.GetType();
                if (staticObj)
                {
                    if (!_mapStaticNonServers.ContainsKey(type))
                    {
                        _mapStaticNonServers.Add(type, new SortedDictionary<int, NonServerObjectBase>());
                    }

                    if (!_mapStaticNonServers[type].ContainsKey(nOid))
                    {
                        _mapStaticNonServers[type].Add(nOid, obj);
                    }
                }
            }
        }

        internal void AddStaticObject(int nOid, NamedObjectBase namedObjectBase)
        {
            // Only OIDs classified as static server objects are stored; any other OID is dropped
            // without a log entry.
            var staticObj = Globals.GetTypeOfObject(nOid, null) == TypeOfObject.StaticServerObject;
            if (staticObj)
            {
                lock (_session.LockObject)
                {
                    if (_mapStaticObjects.ContainsKey(nOid))
                    {
                        // ignore it, as there could be several unresolved static symbols
                        // of the same static server object, and we want to just keep the 
                        // first result and put it in all the unresolved static symbols
                        // for this static server object
                    }
                    else
                    {
                        _mapStaticObjects.Add(nOid, namedObjectBase);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the entries of server-numbered objects but keeps negative-OID entries, the static
        /// maps and the newly created maps, so pending client-created objects can still be
        /// renumbered by UpdateObjectIdsAndCache.
        /// </summary>
        internal void Clear()
        {
            lock (_session.LockObject)
            {
                Logger.DoLog("Starting ObjectCache.Clear");
                // Keys are copied to a list first because a Dictionary cannot be changed while it
                // is being enumerated.
                var lstServerDelete = _mapServerObjects.Keys.Where(i => i >= 0).ToList();
                foreach (var nOid in lstServerDelete)
                {
                    _mapServerObjects.Remove(nOid);
                }

                lstServerDelete.Clear();
                lstServerDelete.AddRange(_mapNonServerReferences.Keys.Where(j => j >= 0));
                lstServerDelete.AddRange(_mapCollectionRecords.Keys.Where(j => j >= 0));
                foreach (var nOid in lstServerDelete)
                {
                    _mapNonServerReferences.Remove(nOid);
                }

                // Collections are removed whatever the sign of their OID.
                _mapCollectionReferences.Clear();

                // not resetting _listNewlyCreatedCouplers, since we want to update the newly created objects
                // coming back from server and those Couplers have reference to Alias and Group which have references
                // to the given Coupler instance ...
            }
        }

        /// <summary>
        /// Expects the stream to hold the Dictionary&lt;int, NamedObjectBase&gt; written by
        /// SerializeResourceObjects with a compatible formatter; any other root type fails the cast
        /// with InvalidCastException.
        /// </summary>
        internal void DeserializeResourceObjects(FileStream fs, IFormatter formatter)
        {
            Logger.DoLog("DeserializeResourceObjects() starting: {0}...", fs.Name);
            var perf = new PerformanceTrace(true);
            var resources = (Dictionary<int, NamedObjectBase>)formatter.Deserialize(fs);
            foreach (var item in resources)
            {
                // Going through AddStaticObject reapplies the static classification and keeps an
                // object already cached under the same OID instead of the copy from the file.
                AddStaticObject(item.Key, item.Value);
            }

            // A second pass repairs parent links on static non-server objects already in the
            // cache; an object whose parent still cannot be set is only logged and stays in the
            // cache.
            foreach (var value in _mapStaticNonServers.Values)
            {
                foreach (var nob in value.Values)
                {
                    if (nob.Parent == null)
                    {
                        nob.SetParentsAfterDeserialization();
                        if (nob.Parent == null)
                        {
                            Logger.DoLog("Unassigned Parent for " + nob);
                        }
                    }
                }
            }

            Logger.DoLog("DeserializeResourceObjects() took {1} seconds: {0}", fs.Name, perf.ElapsedTime.Seconds);
        }

        /// <summary>
        /// Disposes each live target in the two weak object maps that implements IDisposable, then
        /// empties all maps. It takes no lock and does not stop the timer; it only detaches the
        /// handler, so later ticks do nothing.
        /// </summary>
        internal void Dispose()
        {
            _cleanupTimer.Elapsed -= CleanupTimer_OnElapsed;

            if (_mapNonServerReferences != null)
            {
                foreach (var weakRef in _mapNonServerReferences.Values)
                {
                    (weakRef.Target as IDisposable)?.Dispose();
                }

                _mapNonServerReferences.Clear();
            }

            if (_mapServerObjects != null)
            {
                foreach (var weakRef in _mapServerObjects.Values)
                {
                    (weakRef.Target as IDisposable)?.Dispose();
                }

                _mapServerObjects.Clear();
            }

            if (_mapStaticObjects != null)
            {
                _mapStaticObjects.Clear();
            }

            if (_mapCollectionRecords != null)
            {
                _mapCollectionRecords.Clear();
            }

            if (_mapNonServerNewlyCreated != null)
            {
                _mapNonServerNewlyCreated.Clear();
            }

            if (_mapAliasNewlyCreated != null)
            {
                _mapAliasNewlyCreated.Clear();
            }

            if (_listNewlyCreatedCouplers != null)
            {
                _listNewlyCreatedCouplers.Clear();
            }

            if (_mapStaticNonServers != null)
            {
                _mapStaticNonServers.Clear();
            }

            if (_mapCollectionReferences != null)
            {
                _mapCollectionReferences.Clear();
            }
        }

        /// <summary>
        /// Copies every weak map under the lock into strong dictionaries of live objects, then
        /// writes outside the lock; objects collected before the copy is made do not appear in the
        /// dump.
        /// </summary>
        internal void DumpServerObjectsCache(Stream fs)
        {
            Dictionary <int, NamedObjectBase> copyMapServerObjects;
            Dictionary<int, NonServerObjectBase> copyMapNonServerReferences;
            Dictionary<int, NonServerObjectBase> copyMapNonServerNewlyCreated;
            Dictionary<int, Alias> copyMapAliasNewlyCreated;
            Dictionary<int, ICollectionRecord> copyMapCollectionRecords;
            List<Coupler> copyListNewlyCreatedCouplers;

            lock (_session.LockObject)
            {
                copyMapServerObjects = GetDictionary<NamedObjectBase>(_mapServerObjects);
                copyMapNonServerReferences = GetDictionary<NonServerObjectBase>(_mapNonServerReferences);
                copyMapNonServerNewlyCreated = GetDictionary<NonServerObjectBase>(_mapNonServerNewlyCreated);
                copyMapAliasNewlyCreated = GetDictionary<Alias>(_mapAliasNewlyCreated);
                copyMapCollectionRecords = GetDictionary<ICollectionRecord>(_mapCollectionRecords);
                copyListNewlyCreatedCouplers = GetList<Coupler>(_listNewlyCreatedCouplers);
            }

            // The writer is flushed before each WriteObject because the serializer writes straight
            // to the underlying stream, so buffered marker text must reach it first; the writer is
            // never disposed, since that would also close the caller's stream.
            var sw = new StreamWriter(fs);
            var serializer = new NetDataContractSerializer();
            sw.WriteLine("<!--***********************************************");
            sw.WriteLine("    ***** BEGIN Server Object Cache Contents *************-->");
            sw.WriteLine("<ServerObjects_{0}>", copyMapServerObjects.Count);
            sw.Flush();

            // Server objects are grouped by runtime type name and sorted by OID within each group,
            // so the dump is ordered and each group tag carries its count, e.g. <Board_3>.
            var serverObjectsByType = new SortedDictionary<string, SortedDictionary<int, NamedObjectBase>>();
            foreach (var item in copyMapServerObjects)
            {
                if (!serverObjectsByType.ContainsKey(item.Value.GetType().Name))
                {
                    serverObjectsByType.Add(item.Value.GetType().Name, new SortedDictionary<int, NamedObjectBase>());
                }

                if (!serverObjectsByType[item.Value.GetType().Name].ContainsKey(item.Key))
                {
                    serverObjectsByType[item.Value.GetType().Name].Add(item.Key, item.Value);
                }
            }

            foreach (var item in serverObjectsByType)
            {
                sw.WriteLine("<{0}_{1}>", item.Key, item.Value.Count);
                foreach (var kvp in item.Value)
                {
                    sw.WriteLine("<OID_{0}>", kvp.Key);
                    sw.Flush();
                    serializer.WriteObject(fs, kvp.Value);
                    sw.WriteLine("</OID_{0}>", kvp.Key);
                }

                sw.WriteLine("</{0}_{1}>", item.Key, item.Value.Count);
            }

            sw.WriteLine("</ServerObjects_{0}>", copyMapServerObjects.Count);
            sw.WriteLine("<NonServerReferences_{0}>", copyMapNonServerReferences.Count);
            sw.Flush();
            var nonServerObjectsByType = new SortedDictionary<string, SortedDictionary<int, NonServerObjectBase>>();
            foreach (var item in copyMapNonServerReferences)
            {
                if (!nonServerObjectsByType.ContainsKey(item.Value.GetType().Name))
                {
                    nonServerObjectsByType.Add(item.Value.GetType().Name, new SortedDictionary<int, NonServerObjectBase>());
                }

                if (!nonServerObjectsByType[item.Value.GetType().Name].ContainsKey(item.Key))
                {
                    nonServerObjectsByType[item.Value.GetType().Name].Add(item.Key, item.Value);
                }
            }

            foreach (var kvp in nonServerObjectsByType)
            {
                sw.WriteLine("<{0}_{1}>", kvp.Key, kvp.Value.Count);
                foreach (var item in kvp.Value)
                {
                    sw.WriteLine("<OID_{0}>", item.Key);
                    sw.Flush();
                    serializer.WriteObject(fs, item.Value);
                    sw.WriteLine("</OID_{0}>", item.Key);
                }

                sw.WriteLine("</{0}_{1}>", kvp.Key, kvp.Value.Count);
            }

            sw.WriteLine("</NonServerReferences_{0}>", copyMapNonServerReferences.Count);
            // Newly created non-servers are grouped and written the same way as the non-server
            // references above.
            sw.WriteLine("<NonServerNewlyCreated_{0}>", copyMapNonServerNewlyCreated.Count);
            sw.Flush();
            nonServerObjectsByType = new SortedDictionary<string, SortedDictionary<int, NonServerObjectBase>>();
            foreach (var item in copyMapNonServerNewlyCreated)
            {
                if (!nonServerObjectsByType.ContainsKey(item.Value.GetType().Name))
                {
                    nonServerObjectsByType.Add(item.Value.GetType().Name, new SortedDictionary<int, NonServerObjectBase>());
                }

                if (!nonServerObjectsByType[item.Value.GetType().Name].ContainsKey(item.Key))
                {
                    nonServerObjectsByType[item.Value.GetType().Name].Add(item.Key, item.Value);
                }
            }

            foreach (var kvp in nonServerObjectsByType)
            {
                sw.WriteLine("<{0}_{1}>", kvp.Key, kvp.Value.Count);
                foreach (var item in kvp.Value)
                {
                    sw.WriteLine("<OID_{0}>", item.Key);
                    sw.Flush();
                    serializer.WriteObject(fs, item.Value);
                    sw.WriteLine("</OID_{0}>", item.Key);
                }

                sw.WriteLine("</{0}_{1}>", kvp.Key, kvp.Value.Count);
            }

            sw.WriteLine("</NonServerNewlyCreated_{0}>", copyMapNonServerNewlyCreated.Count);
            sw.WriteLine("<AliasNewlyCreated_{0}>", copyMapAliasNewlyCreated.Count);
            sw.Flush();
            foreach (var item in copyMapAliasNewlyCreated)
            {
                // Aliases are not grouped; each one gets a tag built from its type name and OID.
                sw.WriteLine("<{0}_{1}>", item.Value.GetType().Name, item.Key);
                sw.Flush();
                serializer.WriteObject(fs, item.Value);
                sw.WriteLine("</{0}_{1}>", item.Value.GetType().Name, item.Key);
            }

            sw.WriteLine("</AliasNewlyCreated_{0}>", copyMapAliasNewlyCreated.Count);
            sw.WriteLine("<NewlyCreatedCouplers_{0}>", copyListNewlyCreatedCouplers.Count);
            sw.Flush();
            foreach (var item in copyListNewlyCreatedCouplers)
            {
                sw.WriteLine("<Coupler_{0}>", item.OID);
                sw.Flush();
                serializer.WriteObject(fs, item);
                sw.WriteLine("</Coupler_{0}>", item.OID);
            }

            sw.WriteLine("</NewlyCreatedCouplers_{0}>", copyListNewlyCreatedCouplers.Count);
            // Collection records are grouped by their ObjectTypeName rather than by runtime type.
            sw.WriteLine("<CollectionRecords_{0}>", copyMapCollectionRecords.Count);
            sw.Flush();
            var collectionRecordsByType = new SortedDictionary<string, SortedDictionary<int, ICollectionRecord>>();
            foreach (var item in copyMapCollectionRecords)
            {
                // Generic type names contain characters that would break the tag-like markers, so
                // these become underscores; for example "Dictionary<Int32, String>" turns into
                // "Dictionary_Int32__String_".
                var type = item.Value.ObjectTypeName.Replace("<", "_");
                type = type.Replace(">", "_");
                type = type.Replace(",", "_");
                type = type.Replace(" ", "_");
                if (!collectionRecordsByType.ContainsKey(type))
                {
                    collectionRecordsByType.Add(type, new SortedDictionary<int, ICollectionRecord>());
                }

                if (!collectionRecordsByType[type].ContainsKey(item.Key))
                {
                    collectionRecordsByType[type].Add(item.Key, item.Value);
                }
            }

            foreach (var kvp in collectionRecordsByType)
            {
                sw.WriteLine("<{0}_{1}>", kvp.Key, kvp.Value.Count);
                foreach (var item in kvp.Value)
                {
                    sw.WriteLine("<OID_{0}>", item.Key);
                    sw.Flush();
                    serializer.WriteObject(fs, item.Value);
                    sw.WriteLine("</OID_{0}>", item.Key);
                }

                sw.WriteLine("</{0}_{1}>", kvp.Key, kvp.Value.Count);
            }

            sw.WriteLine("</CollectionRecords_{0}>", copyMapCollectionRecords.Count);
            sw.WriteLine("<!--***********************************************");
            sw.WriteLine("    ******** END Server Object Cache Contents **********");
            sw.WriteLine("    ***********************************************-->");
            sw.Flush();
        }

        /// <summary>
        /// Copies the outer type map under the lock; a record whose serialization throws is written
        /// as EXCEPTION, and the dump goes on with the next OID.
        /// </summary>
        internal void DumpStaticNonServers(Stream fs)
        {
            SortedDictionary<Type, SortedDictionary<int, NonServerObjectBase>> copySortedMapStaticNonServers;
            lock (_session.LockObject)
            {
                copySortedMapStaticNonServers = new SortedDictionary<Type, SortedDictionary<int, NonServerObjectBase>>(
                    _mapStaticNonServers, new TypeComparer());
            }

            var sw = new StreamWriter(fs);
            var serializer = new NetDataContractSerializer();
            sw.WriteLine("<!--***********************************************");
            sw.WriteLine("    ***** BEGIN Static NonServer Object Cache Contents *************-->");
            sw.WriteLine("<StaticNonServers_{0}>", copySortedMapStaticNonServers.Count);
            sw.Flush();
            foreach (var item in copySortedMapStaticNonServers)
            {
                sw.WriteLine("<{0}_{1}>", item.Key.Name, item.Value.Count);
                foreach (var nsItem in item.Value)
                {
                    sw.WriteLine("<OID_{0}>", nsItem.Key);
                    try
                    {
                        sw.Flush();
                        serializer.WriteObject(fs, nsItem.Value);
                    }
                    catch (Exception)
                    {
                        sw.WriteLine("EXCEPTION");
                    }

                    sw.WriteLine("</OID_{0}>", nsItem.Key);
                }

                sw.WriteLine("</{0}_{1}>", item.Key.Name, item.Value.Count);
            }

            sw.Flush();
            sw.WriteLine("</StaticNonServers_{0}>", copySortedMapStaticNonServers.Count);
            sw.WriteLine("<!--***********************************************");
            sw.WriteLine("    ******** END Static NonServer Object Cache Contents **********");
            sw.WriteLine("    ***********************************************-->");
            sw.Flush();
        }

        /// <summary>
        /// Writes a snapshot of the strong static map; entries whose Identity is null are counted
        /// in the group tags but their content is not written.
        /// </summary>
        internal void DumpStaticObjectCache(Stream fs)
        {
            Dictionary<int, NamedObjectBase> copyMapStaticObjects;
            lock (_session.LockObject)
            {
                copyMapStaticObjects = new Dictionary<int, NamedObjectBase>(_mapStaticObjects);
            }

            var sw = new StreamWriter(fs);
            var serializer = new NetDataContractSerializer();
            sw.WriteLine("<!--***********************************************");
            sw.WriteLine("    ***** BEGIN Static Object Cache Contents *************-->");
            sw.WriteLine("<StaticObjects_{0}>", copyMapStaticObjects.Count);
            sw.Flush();
            var list = new SortedDictionary<string, SortedDictionary<int, NamedObjectBase>>();
            foreach (var item in copyMapStaticObjects)
            {
                if (!list.ContainsKey(item.Value.GetType().Name))
                {
                    list.Add(item.Value.GetType().Name, new SortedDictionary<int, NamedObjectBase>());
                }

                if (!list[item.Value.GetType().Name].ContainsKey(item.Key))
                {
                    list[item.Value.GetType().Name].Add(item.Key, item.Value);
                }
            }

            foreach (var cat in list)
            {
                sw.WriteLine("<{0}_{1}>", cat.Key, cat.Value.Count);
                foreach (var kvp in cat.Value)
                {
                    if (kvp.Value.Identity == null)
                    {
                        // ignore the ConstObjNone
                    }
                    else
                    {
                        sw.WriteLine("<OID_{0}>", kvp.Key);
                        sw.Flush();
                        serializer.WriteObject(fs, kvp.Value);
                        sw.WriteLine("</OID_{0}>", kvp.Key);
                    }
                }

                sw.WriteLine("</{0}_{1}>", cat.Key, cat.Value.Count);
            }

            sw.Flush();
            sw.WriteLine("</StaticObjects_{0}>", copyMapStaticObjects.Count);
            sw.WriteLine("<!--***********************************************");
            sw.WriteLine("    ******** END Static Object Cache Contents **********");
            sw.WriteLine("    ***********************************************-->");
            sw.Flush();
        }

        /// <summary>
        /// Child objects are gathered before the lock is taken; the root and every child are then
        /// registered through AddNamedObject, so low static OIDs go to the static map and all
        /// others to the weak server map.
        /// </summary>
        internal void EnsureObjectTreeIsInCache(NamedObjectBase serverObject)
        {
            var perf = new PerformanceTrace(true);
            var dictCollections = new Dictionary<ServerObjectBase, int>();
            serverObject.GetChildServerObjects(true, -1, dictCollections);
            lock (_session.LockObject)
            {
                AddNamedObject(serverObject.OID, serverObject);
                foreach (var entry in dictCollections)
                {
                    AddNamedObject(entry.Key.OID, entry.Key);
                }
            }

            perf.Stop();
            Logger.DoLog("ObjectCache.EnsureObjectTreeIsInCache() took {0} ms", perf.ElapsedMiliseconds);
        }

        /// <summary>
        /// Forces a garbage collection, prunes dead server entries and returns the OIDs still
        /// cached at the moment of the call.
        /// </summary>
        internal List<int> GetCachedServerIds()
        {
            lock (_session.LockObject)
            {
                return CleanupCachedDictionaryObjects(_mapServerObjects, "_mapServerObjects", true);
            }
        }

        /// <summary>
        /// OID 0 is never a valid key and yields null without locking. The optional wait runs in
        /// finally after the lock is released, and WaitForLoadedEvent does nothing when the lookup
        /// found nothing.
        /// </summary>
        internal NonServerObjectBase GetNonServerReference(int nOid, bool waitForLoadedEvent)
        {
            if (nOid == 0)
            {
                return null;
            }

            NonServerObjectBase nonServerObject = null;
            try
            {
                lock (_session.LockObject)
                {
                    nonServerObject = GetNonServerReferencePrivate(nOid);
                }
            }
            finally
            {
                if (waitForLoadedEvent)
                {
                    WaitForLoadedEvent(nonServerObject);
                }
            }

            return nonServerObject;
        }

        /// <summary>True when an object with this OID is cached (nothing is loaded).</summary>
        internal bool ContainsKey(int nOid)
        {
            // Consults the server, static and non-server maps in the same order as GetObject,
            // without waiting.
            return GetObject(nOid, false) != null;
        }

        /// <summary>The cached object with this OID, or null (nothing is loaded).</summary>
        internal ObjectBase this[int nOid]
        {
            get { return GetObject(nOid, false); }
        }

        /// <summary>
        /// The lookup order is weak server map, then strong static map, then non-server references
        /// and newly created non-servers, so an OID present in several maps resolves to the server
        /// object. A return from inside the lock still runs the finally block, which waits for the
        /// loaded event only after the lock has been released.
        /// </summary>
        internal ObjectBase GetObject(int nOid, bool waitForLoadedEvent)
        {
            if (nOid == 0)
            {
                return null;
            }

            ObjectBase objBase = null;
            try
            {
                lock (_session.LockObject)
                {
                    objBase = GetServerObjectPrivate(nOid);
                    if (objBase != null)
                    {
                        return objBase;
                    }

                    objBase = GetStaticObjectPrivate(nOid);
                    if (objBase != null)
                    {
                        return objBase;
                    }

                    objBase = GetNonServerReferencePrivate(nOid);
                }
            }
            finally
            {
                if (waitForLoadedEvent)
                {
                    WaitForLoadedEvent(objBase);
                }
            }

            return objBase;
        }

        /// <summary>
        /// Only negative OIDs are served; zero and positive values return null at once. Resource
        /// objects are cached through the session before the lock is taken, then static proxy
        /// collections, live weak collections and finally GetObject with waiting are tried in turn.
        /// </summary>
        internal IObject GetObjectIncludingCollections(int nOid)
        {
            if (nOid >= 0)
            {
                return null;
            }

            _session.CacheResourceObjectsLocal();
            lock (_session.LockObject)
            {
                if (_mapStaticProxyCollections.ContainsKey(nOid))
                {
                    return _mapStaticProxyCollections[nOid];
                }

                if (_mapCollectionReferences.ContainsKey(nOid))
                {
                    var weakRef = _mapCollectionReferences[nOid];
                    IObject obj;
                    if ((obj = weakRef.Target as IObject) != null)
                    {
                        return obj;
                    }
                }
            }

            return GetObject(nOid, true);
        }

        /// <summary>
        /// The four manager OIDs are answered from session properties without touching the cache or
        /// waiting. Any other OID is looked up in the weak server map only, and the loaded event is
        /// awaited for a hit.
        /// </summary>
        internal NamedObjectBase GetServerObject(int nOid)
        {
            if (nOid == 0)
            {
                return null;
            }

            NamedObjectBase nobBase = null;
            if (ProductionDataMgrId == nOid)
            {
                return _session.ProductionDataManager;
            }

            if (VisionDataMgrId == nOid)
            {
                return _session.VisionDataManager;
            }

            if (CommentDataMgrId == nOid)
            {
                return _session.CommentManager;
            }

            if (SecurityMgrId == nOid)
            {
                return _session.SecurityManager;
            }

            try
            {
                lock (_session.LockObject)
                {
                    nobBase = GetServerObjectPrivate(nOid);
                }
            }
            finally
            {
                WaitForLoadedEvent(nobBase);
            }

            return nobBase;
        }

        /// <summary>
        /// Returns the requested server objects plus every cached server object whose child tree
        /// contains them, each object once, with a requested object placed before its containers.
        /// For example, requesting OID 7 when cached objects 3 and 5 both list 7 among their
        /// children yields 7 followed by 3 and 5; manager OIDs and uncached OIDs add nothing.
        /// </summary>
        internal List<NamedObjectBase> GetServerObjectsForReload(List<int> nOids)
        {
            var list = new List<NamedObjectBase>();
            lock (_session.LockObject)
            {
                if (nOids.Count == 0)
                {
                    return list; // nothing to do
                }

                // first get a map of the 'dependencies' for our ServerObjects, ie containment of OIDs where the key is the object which is not
                // allowed to be reloaded before it's whole tree of 'parents', 
                // from this point on, if a given NamedObject is called more than one, the last call wins, ie it's changed it's ordinal in the list
                var mapOidDetails = new Dictionary<int, List<NamedObjectBase>>();
                // Works on a strong snapshot of live server objects, so none of them can be
                // collected while the containment map is built.
                var mapServerObjects = GetDictionary<NamedObjectBase>(_mapServerObjects);
                foreach (var kvp in mapServerObjects)
                {
                    var collections = new Dictionary<ServerObjectBase, int>();
                    // Every child reported for this object records the object as one of that
                    // child's containers.
                    kvp.Value.InternalGetChildServerObjects(true, 0, collections);
                    foreach (var childs in collections)
                    {
                        if (!mapOidDetails.ContainsKey(childs.Key.OID))
                        {
                            mapOidDetails.Add(childs.Key.OID, new List<NamedObjectBase>());
                        }

                        if (!mapOidDetails[childs.Key.OID].Contains(kvp.Value))
                        {
                            mapOidDetails[childs.Key.OID].Add(kvp.Value);
                        }
                    }
                }

                foreach (var nOid in nOids)
                {
                    if (ProductionDataMgrId == nOid)
                    {
                        // ignore we don't need to reload it
                    }
                    else if (VisionDataMgrId == nOid)
                    {
                        // ignore we don't need to reload it
                    }
                    else if (CommentDataMgrId == nOid)
                    {
                        // ignore we don't need to reload it
                    }
                    else if (SecurityMgrId == nOid)
                    {
                        // we don't need to reload User, since this wouldn't be completely known
                    }
                    else
                    {
                        if (mapServerObjects.ContainsKey(nOid))
                        {
                            // Cached objects that are not a ServerObjectBase are skipped.
                            var serverObject = mapServerObjects[nOid] as ServerObjectBase;
                            if (serverObject != null)
                            {
                                if (!list.Contains(serverObject))
                                {
                                    list.Add(serverObject);
                                }

                                if (mapOidDetails.ContainsKey(nOid))
                                {
                                    foreach (var nob in mapOidDetails[nOid])
                                    {
                                        if (!list.Contains(nob))
                                        {
                                            list.Add(nob);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// The type is resolved by full name from this assembly only. A name not found there, or an
        /// OID that Globals does not classify as static non-server, gives null. Resource objects
        /// are cached through the session before the lock is taken, so the lookup can see them.
        /// </summary>
        internal IObject GetStaticNonServerReference(int nOid, string typeName)
        {
            if (nOid == 0)
            {
                return null;
            }

            var type = Globals.GetTypeOfObject(nOid, null);
            if (type != TypeOfObject.StaticNonserverObject)
            {
                return null;
            }

            _session.CacheResourceObjectsLocal();
            lock (_session.LockObject)
            {
                var t = Assembly.GetExecutingAssembly().GetType(typeName);
                if (t != null)
                {
                    if (_mapStaticNonServers.ContainsKey(t))
                    {
                        if (_mapStaticNonServers[t].ContainsKey(nOid))
                        {
                            return _mapStaticNonServers[t][nOid];
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// The map is keyed by runtime type, so T must name the exact type the object was stored
        /// under; asking for a base type finds nothing.
        /// </summary>
        internal T GetStaticNonServerReference<T>(int nOid) where T : ObjectBase
        {
            if (nOid == 0)
            {
                return null;
            }

            var type = Globals.GetTypeOfObject(nOid, null);
            if (type != TypeOfObject.StaticNonserverObject)
            {
                return null;
            }

            _session.CacheResourceObjectsLocal();
            lock (_session.LockObject)
            {
                var t = typeof(T);
                if (_mapStaticNonServers.ContainsKey(t))
                {
                    if (_mapStaticNonServers[t].ContainsKey(nOid))
                    {
                        return _mapStaticNonServers[t][nOid] as T;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Same lookup as the generic overload, with the type passed at run time; the result is
        /// returned without a cast.
        /// </summary>
        internal NonServerObjectBase GetStaticNonServerReference(int nOid, System.Type type)
        {
            if (nOid == 0)
            {
                return null;
            }

            if (Globals.GetTypeOfObject(nOid, null) != TypeOfObject.StaticNonserverObject)
            {
                return null;
            }

            _session.CacheResourceObjectsLocal();
            lock (_session.LockObject)
            {
                if (_mapStaticNonServers.ContainsKey(type))
                {
                    if (_mapStaticNonServers[type].ContainsKey(nOid))
                    {
                        return _mapStaticNonServers[type][nOid];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Reads only the strong static map and, for a hit, waits for the loaded event after the
        /// lock has been released.
        /// </summary>
        internal NamedObjectBase GetStaticObject(int nOid)
        {
            if (nOid == 0)
            {
                return null;
            }

            NamedObjectBase staticObject = null;
            try
            {
                lock (_session.LockObject)
                {
                    staticObject = GetStaticObjectPrivate(nOid);
                }
            }
            finally
            {
                WaitForLoadedEvent(staticObject);
            }

            return staticObject;
        }

        /// <summary>
        /// Looks in non-server references and newly created non-servers first, and a result of a
        /// type other than T counts as a miss. Only then, if includeStatic is set, is the static
        /// non-server map tried through GetStaticNonServerReference, which takes the lock itself.
        /// </summary>
        internal T GetSubObject<T>(int nOid, bool includeStatic = false) where T : NonServerObjectBase
        {
            if (nOid == 0)
            {
                return null;
            }

            T t = null;
            try
            {
                lock (_session.LockObject)
                {
                    t = GetNonServerReferencePrivate(nOid) as T;
                }

                if ((t == null) && includeStatic)
                {
                    t = GetStaticNonServerReference<T>(nOid);
                }
            }
            finally
            {
                WaitForLoadedEvent(t);
            }

            return t;
        }

        /// <summary>
        /// Holds the lock throughout, including every reload, so no other cache access proceeds
        /// until the whole sequence has finished.
        /// </summary>
        internal void Reinitialize()
        {
            lock (_session.LockObject)
            {
                // Buckets are added in ListOrderedReloadTypes order so that the enumeration of
                // dicReload below visits the types in that sequence.
                var dicReload = new Dictionary<ObjectServerType, List<NamedObjectBase>>(ListOrderedReloadTypes.Count);
                foreach (var type in ListOrderedReloadTypes)
                {
                    dicReload.Add(type, new List<NamedObjectBase>());
                }

                var count = 0;
                // Only live server objects whose type appears in the reload list are collected;
                // count serves only the log lines.
                foreach (var keyValuePair in _mapServerObjects)
                {
                    var objSrv = keyValuePair.Value.Target as NamedObjectBase;
                    if (objSrv != null)
                    {
                        var serversObjectType = objSrv.ObjectServerType;
                        if (dicReload.ContainsKey(serversObjectType))
                        {
                            if (!dicReload[serversObjectType].Contains(objSrv))
                            {
                                dicReload[serversObjectType].Add(objSrv);
                                count++;
                            }
                        }
                    }
                }

                // remove server objects from our cache which Might be invalid
                // this adds some overhead but is necessary since we might get
                // some invalid objects as a result of the Service reconnect, ie
                // some updates went through
                _mapServerObjects.Clear();
                _mapNonServerReferences.Clear();
                _mapCollectionReferences.Clear();
                _mapCollectionRecords.Clear();
                _listNewlyCreatedCouplers.Clear();
                _mapAliasNewlyCreated.Clear();
                _mapNonServerNewlyCreated.Clear();
                if (count > 0)
                {
                    Logger.DoLog(
                        Logger.LogLevel.Notice,
                        "Automatically reloading {0} objects since a reconnect to the spi adapter was detected", count);
                }

                // An object is reloaded only if the identity cache still knows its OID; a failing
                // reload is logged, and the loop moves on to the next object.
                foreach (var keyValuePair in dicReload)
                {
                    foreach (var objSrv in keyValuePair.Value)
                    {
                        var identity = _session.IdentityCache.GetIdentity(objSrv.OID);
                        if (identity != null)
                        {
                            try
                            {
                                Logger.DoLog(Logger.LogLevel.Notice, "Reloading {0}", identity);
                                objSrv.Reload();
                            }
                            catch (Exception ex)
                            {
                                Logger.DoLog(Logger.LogLevel.Error, "Got exception when reloading {0}: {1}", identity, ex);
                            }
                        }
                    }
                }

                if (count > 0)
                {
                    Logger.DoLog(
                        Logger.LogLevel.Notice,
                        "Finished reloading {0} objects since a reconnect to the spi adapter was detected", count);
                }
            }
        }

        /// <summary>
        /// Reload is found by reflection on the runtime type and invoked without arguments.
        /// GetMethod returns null when no public method of that name exists, and Invoke then throws
        /// NullReferenceException. Uncached or already collected OIDs are skipped.
        /// </summary>
        internal void ReloadObjects(List<int> oids)
        {
            lock (_session.LockObject)
            {
                foreach (var nOid in oids)
                {
                    WeakReference weakRef;
                    if (_mapServerObjects.TryGetValue(nOid, out weakRef))
                    {
                        var namedObj = weakRef.Target as NamedObjectBase;
                        if (namedObj != null)
                        {
                            var method = namedObj.GetType().GetMethod("Reload");
                            method.Invoke(namedObj, null);
                        }
                    }
                }
            }
        }

        internal void RemoveCollectionRecord(int nOid)
        {
            lock (_session.LockObject)
            {
                _mapCollectionRecords.Remove(nOid);
            }
        }

        /// <summary>
        /// Drops every negative-OID entry from the server, non-server and collection maps, alive or
        /// not, together with live couplers that still have negative OIDs; the newly created
        /// non-server and alias maps are left as they are.
        /// </summary>
        internal void RemoveOrpanedObjectsFromCache()
        {
            lock (_session.LockObject)
            {
                RemoveOrphanedDictionaryObjects(_mapServerObjects);
                RemoveOrphanedDictionaryObjects(_mapNonServerReferences);
                RemoveOrphanedDictionaryObjects(_mapCollectionReferences);
                RemoveOrphanedListObjects(_listNewlyCreatedCouplers);
            }
        }

        internal void RemoveServerObject(int nOid)
        {
            lock (_session.LockObject)
            {
                _mapServerObjects.Remove(nOid);
            }
        }

        /// <summary>
        /// Runs without taking the lock. Static objects lacking an Identity are removed from the
        /// cache before writing, so they are neither in the file nor available afterwards. Static
        /// non-servers and proxy collections are only logged, and the formatter writes
        /// _mapStaticObjects alone.
        /// </summary>
        internal void SerializeResourceObjects(FileStream fs, IFormatter formatter)
        {
            // we are not resetting Couplers which references a Alias or Group,
            // since this is as side effekt of those objects -> not serializing the Couplers
            Logger.DoLog("SerializeResourceObjects() starting: {0}...", fs.Name);
            var perf = new PerformanceTrace(true);
            var listIds = new List<int>();
            foreach (var res in _mapStaticObjects)
            {
                string name;
                if (res.Value.Identity != null)
                {
                    name = res.Value.Identity.FullTypePath;
                }
                else
                {
                    name = "Unknown name for object type:" + res.Value.ObjectTypeName;
                    listIds.Add(res.Key); // can't assume that the identify is on the server, ie remove this now
                    Logger.DoLog(
                        "SerializeResourceObjects: removing from object cache again since this is unsupported: ResourceId:"
                        + (ResourceIDs)res.Key + " :" + name);
                }

                Logger.DoLog("SerializeResourceObjects: Static: " + res.Key + " :" + name);
            }

            // Removal happens after the loop because the dictionary cannot change while it is
            // being enumerated.
            foreach (var nOid in listIds)
            {
                _mapStaticObjects.Remove(nOid);
            }

            foreach (var kvp in _mapStaticNonServers)
            {
                foreach (var value in kvp.Value)
                {
                    Logger.DoLog(
                        "SerializeResourceObjects: StaticNonserver: {0}:{1}, belongs to: {2}",
                        value.Key,
                        value.Value.ObjectTypeName,
                        value.Value.ServerParent);
                }
            }

            foreach (var kvp in _mapStaticProxyCollections)
            {
                Logger.DoLog("SerializeResourceObjects: StaticCollection: {0}:{1}, belongs to: {2}", kvp.Key, kvp.Value, kvp.Value.ServerParent);
            }

            formatter.Serialize(fs, _mapStaticObjects);
            Logger.DoLog("SerializeResourceObjects() took {1} seconds: {0}", fs.Name, perf.ElapsedTime.Seconds);
        }

        /// <summary>
        /// Ticks continue until StopCleanupTimer; the handler disables the timer itself while a
        /// tick is running.
        /// </summary>
        internal void StartCleanupTimer()
        {
            _cleanupTimer.Start();
        }

        internal void StopCleanupTimer()
        {
            _cleanupTimer.Stop();
        }

        /// <summary>
        /// Each pair maps an old OID to the server-assigned one. Server objects, non-server
        /// references and collection records move to the new key; newly created non-servers and
        /// aliases are renumbered and dropped from their maps; couplers are renumbered but stay in
        /// the list. For example {-3: 1200} calls UpdateOid(1200) on the server object cached at -3
        /// and moves it to key 1200.
        /// </summary>
        internal void UpdateObjectIdsAndCache(Dictionary<int, int> mapOids)
        {
            lock (_session.LockObject)
            {
                foreach (var kvp in mapOids)
                {
                    var oldOid = kvp.Key;

                    // ServerObjects..
                    WeakReference weakRef;
                    if (_mapServerObjects.TryGetValue(oldOid, out weakRef))
                    {
                        // These direct casts throw InvalidCastException if an entry's target is
                        // not of the expected type.
                        var namedObj = (NamedObjectBase)weakRef.Target;
                        if (namedObj != null)
                        {
                            var newOid = kvp.Value;
                            if (namedObj.Identity != null)
                            {
                                Logger.DoLog(
                                    "ObjectCache.UpdateObjectIdsAndCache: found Server {0} OLD OID:{1}, NEW OID:{2}",
                                    namedObj.Identity.FullTypePath, oldOid, newOid);
                                namedObj.Identity.UpdateOidOfIdentity(newOid);
                            }
                            else
                            {
                                Logger.DoLog(
                                    "ObjectCache.UpdateObjectIdsAndCache: found Server 'No Identity' OLD OID:{0}, NEW OID:{1}",
                                    oldOid, newOid);
                            }

                            namedObj.UpdateOid(newOid);
                            _mapServerObjects.Remove(oldOid); // remove all since we dont want them in cache => different type name
                            // Add throws ArgumentException if newOid is already cached, so new
                            // OIDs must not collide with existing server entries; the same holds
                            // for the two re-keyed maps below.
                            _mapServerObjects.Add(newOid, weakRef);
                        }
                    }

                    // NonServers reference objects..
                    if (_mapNonServerReferences.TryGetValue(oldOid, out weakRef))
                    {
                        var nonServerObj = (ObjectBase)weakRef.Target;
                        if (nonServerObj != null)
                        {
                            var newOid = kvp.Value;
                            Logger.DoLog(
                                "ObjectCache.UpdateObjectIdsAndCache: found NONServer Reference {0} OLD OID:{1}, NEW OID:{2}",
                                nonServerObj.ObjectTypeName, oldOid, newOid);
                            nonServerObj.UpdateOid(newOid);
                            _mapNonServerReferences.Remove(oldOid); // just need to fix the id
                            _mapNonServerReferences.Add(newOid, weakRef);
                        }
                    }

                    // CollectionRecordInternal
                    if (_mapCollectionRecords.TryGetValue(oldOid, out weakRef))
                    {
                        var coll = (CollectionRecordInternal)weakRef.Target;
                        if (coll != null)
                        {
                            var newOid = kvp.Value;
                            Logger.DoLog(
                                "ObjectCache.UpdateObjectIdsAndCache: found CollectionRecordInternal {0} OLD OID:{1}, NEW OID:{2}",
                                coll, oldOid, newOid);
                            coll.UpdateRecordId(newOid);
                            _mapCollectionRecords.Remove(oldOid); // just need to fix the id
                            _mapCollectionRecords.Add(newOid, weakRef);
                        }
                    }

                    // NonServer newly created..
                    if (_mapNonServerNewlyCreated.TryGetValue(oldOid, out weakRef))
                    {
                        var namedObj = (ObjectBase)weakRef.Target;
                        if (namedObj != null)
                        {
                            var newOid = kvp.Value;
                            Logger.DoLog(
                                "ObjectCache.UpdateObjectIdsAndCache: found NonServerNewlyCreated {0} OLD OID:{1}, NEW OID:{2}",
                                namedObj, oldOid, newOid);
                            namedObj.UpdateOid(newOid);
                            _mapNonServerNewlyCreated.Remove(oldOid); // once resolved can be removed from this list
                        }
                    }

                    // Aliases newly created..
                    if (_mapAliasNewlyCreated.TryGetValue(oldOid, out weakRef))
                    {
                        var alias = (Alias)weakRef.Target;
                        if (alias != null)
                        {
                            var newOid = kvp.Value;
                            Logger.DoLog(
                                "ObjectCache.UpdateObjectIdsAndCache: found Alias {0} OLD OID:{1}, NEW OID:{2}",
                                alias, oldOid, newOid);
                            alias.UpdateOid(newOid);
                            _mapAliasNewlyCreated.Remove(oldOid); // once resolved can be removed from this list
                        }
                    }

                    // Couplers newly created..
                    foreach (var item in _listNewlyCreatedCouplers.ToArray())
                    {
                        var coupler = item?.Target as Coupler;
                        if ((coupler != null) && (coupler.OID == oldOid))
                        {
                            Logger.DoLog(
                                "ObjectCache.UpdateObjectIdsAndCache: found Coupler OLD OID:{0}, NEW OID:{1}",
                                oldOid, kvp.Value);
                            coupler.SetOID(kvp.Value, _session);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The caller must already hold the session lock. With collect set, a full garbage
        /// collection runs first so that objects no longer referenced elsewhere show as dead;
        /// entries with a null WeakReference are kept. For example, 10 entries with 3 dead targets
        /// lose those 3, and the 7 remaining OIDs are returned.
        /// </summary>
        private List<int> CleanupCachedDictionaryObjects(
            Dictionary<int, WeakReference> dictObjects,
            string name,
            bool collect = false)
        {
            Logger.DoLog(
                "CleanupCachedDictionaryObjects(collect = {1}, Adapter = {2}) found {0} objects in {3}",
                dictObjects.Count, collect, _session.AdapterHostName, name);
            if (collect)
            {
                GC.Collect();
            }

            var lstIdsCleaned =
                dictObjects.Select(entry => new { entry, weakRef = entry.Value })
                .Where(b => b.weakRef != null)
                .Where(b => !b.weakRef.IsAlive)
                .Select(b => b.entry.Key)
                .ToList();
            foreach (var nOid in lstIdsCleaned)
            {
                dictObjects.Remove(nOid);
            }

            Logger.DoLog(
                "CleanupCachedDictionaryObjects(collect = {1}, Adapter = {2}) removed {0} objects from {3}",
                lstIdsCleaned.Count, collect, _session.AdapterHostName, name);
            lstIdsCleaned.Clear();
            var lstRemainingOids = new List<int>(dictObjects.Keys);
            return lstRemainingOids;
        }

        /// <summary>
        /// Takes the lock itself; Monitor locks are re-entrant, so calling it from the timer
        /// handler, which already holds the lock, does not block.
        /// </summary>
        private void CleanupCachedListObjects(List<WeakReference> listObjects, string name)
        {
            Logger.DoLog("CleanupCachedListObjects() found {0} objects in {1}", listObjects.Count, name);
            lock (_session.LockObject)
            {
                var matches =
                    listObjects.Where(weakRef => weakRef != null).Where(weakRef => !weakRef.IsAlive).ToList();
                foreach (var weakRef in matches)
                {
                    // Remove matches by reference because WeakReference does not override
                    // equality, so only this dead entry is removed.
                    listObjects.Remove(weakRef);
                }

                Logger.DoLog("CleanupCachedListObjects() removed {0} objects from {1}", matches.Count, name);
                matches.Clear();
            }
        }

        /// <summary>
        /// Pruning happens on every tick. Synchronization also requires a live, undisposed session,
        /// a reachable service, SynchronizeCachedObjects set, and more than SynchronizeFrequency
        /// since the last sync.
        /// </summary>
        private void CleanupTimer_OnElapsed(object sender, ElapsedEventArgs e)
        {
            _cleanupTimer.Enabled = false; // to prevent more than one cleaup thread

            try
            {
                try
                {
                    List<int> lstIds;

                    lock (_session.LockObject)
                    {
                        // Only the server map gets a forced collection, and its surviving OIDs are
                        // the list passed on for synchronization.
                        lstIds = CleanupCachedDictionaryObjects(_mapServerObjects, "_mapServerObjects", true);
                        CleanupCachedDictionaryObjects(_mapNonServerReferences, "_mapNonServerReferences");
                        CleanupCachedDictionaryObjects(_mapCollectionReferences, "_mapCollectionReferences");
                        CleanupCachedDictionaryObjects(_mapCollectionRecords, "_mapCollectionRecords");
                        CleanupCachedDictionaryObjects(_mapNonServerNewlyCreated, "_mapNonServerNewlyCreated");
                        CleanupCachedDictionaryObjects(_mapAliasNewlyCreated, "_mapAliasNewlyCreated");
                        CleanupCachedListObjects(_listNewlyCreatedCouplers, "_listNewlyCreatedCouplers");
                    }

                    if ((_session == null) || _session.Disposed || !_session.IsServiceAlive || !SynchronizeCachedObjects ||
                        DateTime.Now - _lastSynchronisationTime <= SynchronizeFrequency)
                    {
                        return; // bail out, rety again in 1 min..
                    }

                    // it's time to synch cached objects once again..
                    _session.InternalSynchronizeLoadedServerObjects(lstIds);
                    // The time is taken after the synchronization returns, so the next interval is
                    // measured from its end; if it throws, the time stays unchanged and the next
                    // tick tries again.
                    _lastSynchronisationTime = DateTime.Now;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("CleanupCachedServerObjects threw exception", Logger.LogLevel.Critical, ex);
                }
            }
            finally
            {
                if (_session != null)
                {
                    // Re-enables ticking unless the session was disposed in the meantime; early
                    // returns and caught exceptions also pass through here.
                    _cleanupTimer.Enabled = _session.Disposed == false; // okay to do it again..                    
                }
            }
        }

        /// <summary>
        /// Builds a strong copy of the entries whose targets are alive and of type T, so the
        /// snapshot keeps those objects reachable while it is in use.
        /// </summary>
        private Dictionary<int, T> GetDictionary<T>(Dictionary<int, WeakReference> dictToConvert)
        {
            return dictToConvert.Where(pair => pair.Value.IsAlive && pair.Value.Target is T).ToDictionary(
                pair => pair.Key,
                pair => (T)pair.Value.Target);
        }

        /// <summary>
        /// List counterpart of GetDictionary: keeps only live targets of type T as strong
        /// references.
        /// </summary>
        private List<T> GetList<T>(List<WeakReference> listToConvert)
        {
            return listToConvert.Where(reference => reference.IsAlive && reference.Target is T).Select(reference => (T)reference.Target).ToList();
        }

        /// <summary>
        /// The caller must hold the lock. A collected target in the reference map removes that
        /// entry; the newly created map is then consulted, and its dead entries are left for the
        /// cleanup timer.
        /// </summary>
        private NonServerObjectBase GetNonServerReferencePrivate(int nOid)
        {
            WeakReference weakRef;
            if (_mapNonServerReferences.TryGetValue(nOid, out weakRef))
            {
                var nobBase = weakRef.Target as NonServerObjectBase;
                if (nobBase != null)
                {
                    return nobBase;
                }

                _mapNonServerReferences.Remove(nOid);
            }

            if (_mapNonServerNewlyCreated.TryGetValue(nOid, out weakRef))
            {
                return weakRef.Target as NonServerObjectBase;
            }

            return null;
        }

        /// <summary>
        /// The caller must hold the lock; a dead entry is removed on the spot, and null is
        /// returned.
        /// </summary>
        private NamedObjectBase GetServerObjectPrivate(int nOid)
        {
            NamedObjectBase srvObjBase = null;
            WeakReference weakRef;
            if (_mapServerObjects.TryGetValue(nOid, out weakRef))
            {
                srvObjBase = weakRef.Target as NamedObjectBase;
                if (srvObjBase == null)
                {
                    _mapServerObjects.Remove(nOid);
                }
            }

            return srvObjBase;
        }

        private NamedObjectBase GetStaticObjectPrivate(int nOid)
        {
            if (_mapStaticObjects.ContainsKey(nOid))
            {
                return _mapStaticObjects[nOid];
            }

            return null;
        }

        /// <summary>
        /// Every negative key is removed whether or not its target is still alive.
        /// </summary>
        private static void RemoveOrphanedDictionaryObjects(Dictionary<int, WeakReference> dictObjects)
        {
            var lstIds = dictObjects.Keys.Where(nOid => (nOid < 0)).ToList();
            foreach (var nOid in lstIds)
            {
                dictObjects.Remove(nOid);
            }
        }

        /// <summary>
        /// Only live couplers with negative OIDs are removed; dead references stay until the
        /// cleanup timer removes them.
        /// </summary>
        private static void RemoveOrphanedListObjects(List<WeakReference> listObjects)
        {
            //http://stackoverflow.com/questions/222598/how-do-i-clone-a-generic-list-in-c
            var matches =
                listObjects.Where(weakRef => (weakRef != null) && weakRef.IsAlive)
                .Select(weakRef => new { weakRef, nob = weakRef.Target as Coupler })
                .Where(b => (b.nob != null) && (b.nob.OID < 0))
                .Select(b => b.weakRef)
                .ToList();

            // once resolved can be removed from this list!
            foreach (var weakRef in matches)
            {
                listObjects.Remove(weakRef);
            }
        }

        /// <summary>
        /// Null-safe, so callers can pass the result of a failed lookup straight in; the wait value
        /// is handed to ObjectBase unchanged.
        /// </summary>
        private void WaitForLoadedEvent(ObjectBase obj)
        {
            obj?.WaitForLoadedEvent(60000);
        }

        /// <summary>
        /// Orders types by simple name with an ordinal comparison, nulls first, which gives the
        /// static non-server map and its dump a stable name order.
        /// </summary>
        private class TypeComparer : IComparer<Type>
        {
            public int Compare(Type x, Type y)
            {
                // The same reference, including two nulls, counts as equal.
                if (x == y)
                {
                    return 0;
                }

                if (x == null)
                {
                    return -1;
                }

                if (y == null)
                {
                    return 1;
                }

                // Only Name is compared, without the namespace, so types are sorted by their short
                // names.
                return string.CompareOrdinal(x.Name, y.Name);
            }
        }   
    }
}
