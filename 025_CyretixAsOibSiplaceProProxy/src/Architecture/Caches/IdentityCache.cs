/*
 * Keeps the session's in-memory index of identities by object id, plus a second index that groups
 * the same identities into one bucket per server type, and a holding area for identities marked
 * for deletion that a rollback can restore. Every method except Dispose reads and writes these
 * dictionaries under the session's lock object. Each method that changes one live index changes
 * the other for the same id. Identities enter through Add, move to the pending area through
 * AddPendingDelete, and leave through Remove, the sweep of negative ids, or a move to new ids in
 * UpdateObjectIdsAndCache. Path queries such as 'Board:Lib\*' are split by IdentityPathParser into
 * type, folder and name, then matched against each identity's display paths.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Caches
{
    internal partial class IdentityCache
    {
        #region Private Members
        /// <summary>
        /// Supplies the lock object that guards all three dictionaries, the channel that Initialize
        /// reloads from, and the owner handed to new identities.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Primary index from object id to identity. Folders never enter it because Add returns
        /// early for them.
        /// </summary>
        private readonly Dictionary<int, Identity> _cacheOID = new Dictionary<int, Identity>();
        /// <summary>
        /// The same identities grouped by server type, so a path query scans only one type's
        /// bucket. OstBucket creates buckets lazily, and a bucket can stay empty after removals.
        /// </summary>
        private readonly Dictionary<ObjectServerType, Dictionary<int, Identity>> _cacheOst = new Dictionary<ObjectServerType, Dictionary<int, Identity>>();
        /// <summary>
        /// Identities marked by AddPendingDelete. They stay out of both live indexes until
        /// UndoPendingDeletesOnRollback restores them or Remove discards them.
        /// </summary>
        private readonly Dictionary<int, Identity> _cachePendingDeletes = new Dictionary<int, Identity>();
        #endregion

        #region Constructor
        internal IdentityCache(Session  session)
        {
            _session = session;
        }
        #endregion

        #region Destructor
        /// <summary>
        /// Clears without taking the session lock, unlike the other members. The dictionaries are
        /// only emptied, so they stay usable afterwards.
        /// </summary>
        internal void Dispose()
        {
            if (_cacheOID != null)  _cacheOID.Clear();
            if (_cacheOst != null)  _cacheOst.Clear();
            if (_cachePendingDeletes != null) _cachePendingDeletes.Clear();
        }
        #endregion

        #region Properties
        internal List<Identity> PendingDeleteIdentityList
        {
            get
            {
                lock (_session.LockObject)
                {
                    // Copying the values under the lock gives the caller a snapshot it can
                    // enumerate after the lock is released, while other threads change the pending
                    // set.
                    var identities = new List<Identity>(_cachePendingDeletes.Values);
                    return identities;
                }
            }
        }
        #endregion

        #region Internal Methods
        /// <summary>
        /// The per-type dictionary of the given server type, created on first use. Callers hold
        /// the session lock.
        /// </summary>
        private Dictionary<int, Identity> OstBucket(ObjectServerType ost)
        {
            Dictionary<int, Identity> bucket;
            // A missing bucket is created and registered right away, so the caller can add to it
            // directly.
            if (!_cacheOst.TryGetValue(ost, out bucket))
            {
                bucket = new Dictionary<int, Identity>();
                _cacheOst.Add(ost, bucket);
            }
            return bucket;
        }

        internal void Add(int nOid, Identity identity)
        {
            //Don't add folders to identity cache
            if (identity.ObjectServerType == ObjectServerType.Folder) return;

            lock (_session.LockObject)
            {
                // First sighting of this id: the identity goes into the id index and into its
                // type's bucket.
                if (!_cacheOID.ContainsKey(nOid))
                {
                    _cacheOID.Add(nOid, identity);

                    OstBucket(identity.ObjectServerType).Add(nOid, identity);
                }
                else if(!_cacheOID[nOid].Equals(identity))
                {
                    // Same id but a different identity by Equals. The entry is taken out of the
                    // old type's bucket first, because the new identity may have another server
                    // type and would otherwise leave a stale copy there. An equal identity that is
                    // already cached is left untouched.
                    var oldOst = _cacheOID[nOid].ObjectServerType;
                    if (_cacheOst.ContainsKey(oldOst)) _cacheOst[oldOst].Remove(nOid);
                    _cacheOID[nOid] = identity;
                    OstBucket(identity.ObjectServerType)[nOid] = identity;
                }
            }
        }
        
        internal void AddPendingDelete(int nOid)
        {
            lock (_session.LockObject)
            {
                // Ids missing from the live index are ignored, so a repeated call does nothing. If
                // the id is already pending, the earlier pending entry is kept, and the id still
                // leaves both live indexes.
                if (_cacheOID.ContainsKey(nOid))
                {
                    //do not change position of following code
                    Identity identity = _cacheOID[nOid];
                    if (!_cachePendingDeletes.ContainsKey(nOid))
                    {
                        _cachePendingDeletes.Add(nOid, identity);
                    }
                    _cacheOID.Remove(nOid);
                    // The bucket exists because every path that puts an id into _cacheOID also
                    // puts it into its type's bucket.
                    _cacheOst[identity.ObjectServerType].Remove(nOid);
                }
            }
        }
        
        internal bool ContainsKey(int nOid)
        {
            lock (_session.LockObject)
            {
                return _cacheOID.ContainsKey(nOid);
            }
        }

        /// <summary>
        /// Writes a readable dump to the stream: tag lines whose names carry counts, and each
        /// identity as NetDataContractSerializer XML between &lt;OID_n&gt; tags.
        /// </summary>
        internal void DumpCache(Stream fs)
        {
            Dictionary<ObjectServerType, Dictionary<int, Identity>> cacheOSTCopy;
            Dictionary<int, Identity> cachePendingDeletesCopy;
            int nAllIdentitiesCount;

            // Only the count and the dictionary copies are taken under the lock, so the sorting
            // and writing that follow do not block other users of the session.
            lock (_session.LockObject)
            {
                nAllIdentitiesCount = _cacheOID.Count;
                cacheOSTCopy = new Dictionary<ObjectServerType, Dictionary<int, Identity>>(_cacheOst);
                cachePendingDeletesCopy = new Dictionary<int, Identity>(_cachePendingDeletes);
            }

            // Sorted by type name, then by id, so the dump order is stable. For example, a Board
            // bucket with ids 12 and 3 is written as <Board_2>, then <OID_3>, then <OID_12>.
            var idsByObjectServerType = new SortedDictionary<string, SortedDictionary<int, Identity>>();
            foreach (var item in cacheOSTCopy)
            {
                idsByObjectServerType.Add(item.Key.ToString(), new SortedDictionary<int, Identity>());
                foreach (var item2 in item.Value)
                {
                    idsByObjectServerType[item.Key.ToString()].Add(item2.Key, item2.Value);
                }
            }

            // The writer wraps fs while the serializer writes to fs directly, so tw is flushed
            // before each WriteObject to keep its buffered text ahead of the XML. tw is only
            // flushed, never disposed, which leaves fs open for the caller.
            TextWriter tw = new StreamWriter(fs);
            var serializer = new NetDataContractSerializer();
            tw.WriteLine("<!--***********************************************");
            tw.WriteLine("    ******* BEGIN Identity Cache Contents *********-->");
            tw.WriteLine("<LoadedIdentitiesTotalCount_{0}>", nAllIdentitiesCount);
            tw.Flush();

            foreach (var item in idsByObjectServerType)
            {
                tw.WriteLine("<{0}_{1}>", item.Key, item.Value.Count);
                tw.Flush();
                foreach (var cacheItem in item.Value)
                {
                    tw.WriteLine("<OID_{0}>", cacheItem.Key);
                    tw.Flush();
                    cacheItem.Value.UpdateFolderRef();
                    serializer.WriteObject(fs, cacheItem.Value);
                    tw.WriteLine("</OID_{0}>", cacheItem.Key);
                }
                tw.WriteLine("</{0}_{1}>", item.Key, item.Value.Count);
            }

            tw.WriteLine("</LoadedIdentitiesTotalCount_{0}>", nAllIdentitiesCount);
            // Pending deletes are written after the live entries. They are not part of the total
            // count, which is the size of the id index alone.
            tw.WriteLine("<PendingDeletesIdentities_{0}>", cachePendingDeletesCopy.Count);
            tw.Flush();
            foreach (var item in cachePendingDeletesCopy)
            {
                tw.WriteLine("<OID_{0}>", item.Key);
                tw.Flush();
                item.Value.UpdateFolderRef();
                serializer.WriteObject(fs, item.Value);
                tw.WriteLine("</OID_{0}>", item.Key);
            }
            tw.WriteLine("</PendingDeletesIdentities_{0}>", cachePendingDeletesCopy.Count);
            tw.WriteLine("<!--***********************************************");
            tw.WriteLine("    ******** END Identity Cache Contents **********");
            tw.WriteLine("    ***********************************************-->");
            tw.Flush();

        }


        /// <summary>
        /// Turns a folder into a wildcard query for its direct contents. A root folder, which has
        /// an empty path, gives 'Type:*'; a folder with path Lib\Sub and type text Board gives
        /// 'Board:Lib\Sub\*'.
        /// </summary>
        internal List<Identity> GetIdentities(Folder folder)
        {
            string strParams;
            if (folder.FullPath == "")
            {
                strParams = folder.TypeOfFolder + ":*";
            }
            else
            {
                strParams = folder.TypeOfFolder + ":" + folder.FullPath + @"\*";
            }
            return GetIdentities(strParams);
        }


        /// <summary>
        /// Returns cached identities matching a path query, scanning only the query type's bucket
        /// while holding the session lock. An identity is added at most once, at its first matching
        /// display path. A parse failure is logged and rethrown. An error while reading the parser
        /// is logged by both handlers, then rethrown. An error while comparing one display path is
        /// logged, and the scan moves on.
        /// </summary>
        internal List<Identity> GetIdentities(string strParams)
        {
            lock (_session.LockObject)
            {
                var this_list = new List<Identity>();
                var identityParser = new IdentityPathParser(strParams);
                try
                {
                    identityParser.Parse(false);
                    try
                    {
                        var strObjectName = identityParser.ObjectName;
                        // The folder is lowercased here. The folder test below ignores case
                        // anyway, and the full-path test lowercases both sides.
                        var strFolderPath = identityParser.FolderPath.ToLower();

                        //Passed string is 'Type:Folder\*'  i.e. 'Test Head:*'
                        var getAllObjectsOfThisTypeWithinFolder = strObjectName == "*";

                        //Passed string is 'Type:*'  i.e. 'Test Head:*'
                        var getAllObjectsOfThisType = strFolderPath == "";

                        var thisType = identityParser.ObjectServerType;

                        if (_cacheOst.ContainsKey(thisType))
                        {
                            foreach (Identity identity in _cacheOst[thisType].Values)
                            {
                                if (identity == null) continue;

                                //If the string that is passed is egerything indicated by '*'
                                if (identityParser.IsEverything)
                                {
                                    //add the identity
                                    this_list.Add(identity);
                                    continue;
                                }

                                // An identity may have several display paths. Each is rebuilt as
                                // 'Type:path' and parsed the same way as the query, so both sides
                                // are compared in the same normalized form.
                                for (int i = 0; i != identity.DisplayNameCount; i++)
                                {
                                    try
                                    {
                                        if (identity.ObjectServerType == thisType)
                                        {
                                            var idName = identity.ObjectServerType + ":" + identity.GetDisplayPath(i);
                                            var idParser = new IdentityPathParser(idName);
                                            idParser.Parse(false);
                                            // Folder wildcard. With the query 'Board:Lib\*', a
                                            // display path 'LIB\Panel' gives folder 'LIB', which
                                            // equals 'lib' when case is ignored, so the identity
                                            // is added.
                                            if (getAllObjectsOfThisTypeWithinFolder &&
                                                String.Equals(idParser.FolderPath, strFolderPath, StringComparison.CurrentCultureIgnoreCase))
                                            {
                                                this_list.Add(identity);
                                                break;
                                            }

                                            // Type-wide wildcard 'Type:*'. The folder test above
                                            // only catches root-level objects; this branch adds
                                            // those in any folder.
                                            if (getAllObjectsOfThisTypeWithinFolder && getAllObjectsOfThisType)
                                            {
                                                this_list.Add(identity);
                                                break;
                                            }

                                            //use lower case
                                            if (idParser.FullPath.ToLower() == identityParser.FullPath.ToLower())
                                            {
                                                // Reached for a query that names one object. For
                                                // example, 'Board:Lib\Panel' matches the display
                                                // path 'lib\panel' because both full paths are
                                                // lowercased.
                                                this_list.Add(identity);
                                                break;
                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logged and swallowed, so one display path that cannot be
                                        // parsed does not stop the scan of the remaining names and
                                        // identities.
                                        Logger.DoLog(Logger.LogLevel.Error,
                                            "IdentityCache.GetIdentities(): Could not compare IdentityPathParser results. strParams '{0}', '{1}', Exception: {2}",
                                            strParams, identity, ex);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(Logger.LogLevel.Error,
                            "IdentityCache.GetIdentities(): Could not read IdentityPathParser. strParams '{0}', Exception: {1}",
                            strParams, ex);
                        // Rethrown to the outer handler, which logs it a second time before it
                        // reaches the caller.
                        throw;
                    }
                }
                catch (Exception ex)
                {
                    Logger.DoLog(Logger.LogLevel.Error,
                        "IdentityCache.GetIdentities(): Could not parse Identity using IdentityPathParser. strParams '{0}', Exception: {1}",
                        strParams, ex);
                    throw;
                }
                
                return this_list;
            }
        }


        internal Identity GetIdentity(int nOid)
        {
            // Negative ids select the false flag of the two-argument overload, and other ids
            // select true. Negative ids are also the ones RemoveOrpanedObjectsFromCache drops.
            return nOid < 0 ? GetIdentity(nOid, false) : GetIdentity(nOid, true);
        }
        
        internal bool TryGetIdentity(int nOid, out Identity identity)
        {
            lock (_session.LockObject)
            {
                return _cacheOID.TryGetValue(nOid, out identity);
            }
        }

        internal Identity GetOrCreateIdentityFromDataContract(Contracts.Data.Architecture.Objects.Identity dataIdentity)
        {
            return GetOrCreateIdentityFromDataContract(dataIdentity, true);
        }

        /// <summary>
        /// An OID of 0 returns null without any lookup. The lookup goes through the type bucket, so
        /// an id cached under a different server type is not found and a new identity is built
        /// instead.
        /// </summary>
        internal Identity GetOrCreateIdentityFromDataContract(Contracts.Data.Architecture.Objects.Identity dataIdentity, bool bAddToIdentityCache)
        {
            Identity identity;
            var nOid = dataIdentity.OID;
            // The contract carries the type as an int, which is cast straight to the enum.
            var ost = (ObjectServerType)dataIdentity.ObjectServerType_Int;

            //Do not create identity cache 
            if (nOid == 0) return null;

            lock (_session.LockObject)
            {
                    if (_cacheOst.ContainsKey(ost) && _cacheOst[ost].ContainsKey(nOid))
                    {
                        identity = _cacheOst[ost][nOid];
                        return identity;  
                    }
            }

            // This runs outside the lock, so two callers can each construct an identity for the
            // same id. Add then keeps the latest entry in both indexes.
            identity = new Identity(_session, dataIdentity, bAddToIdentityCache);
            return identity;
        }

        /// <summary>
        /// Empties all three dictionaries, then rebuilds from the channel's '*' query. The lock is
        /// held for the whole reload, including the channel call, so no caller that takes the lock
        /// sees a half-filled cache. The identities built here are not kept; each is constructed
        /// with the add flag set.
        /// </summary>
        internal void Initialize()
        {
            lock (_session.LockObject)
            {
                _cacheOID.Clear();
                _cacheOst.Clear();
                _cachePendingDeletes.Clear();

                //repopulate OID Cache
                var dataIdentites = _session.GetChannel().GetIdentities("*");

                foreach (var di in dataIdentites)
                {
                    var identity = new Identity(_session, di, true);
                }
            }
        }

        /// <summary>
        /// Drops the id from every dictionary that holds it; an unknown id changes nothing. Unlike
        /// AddPendingDelete, nothing is kept for a rollback.
        /// </summary>
        internal void Remove(int nOid)
        {
            lock (_session.LockObject)
            {
                if (_cacheOID.ContainsKey(nOid) )
                {
                    var ost = _cacheOID[nOid].ObjectServerType;
                    _cacheOID.Remove(nOid);
                    if (_cacheOst.ContainsKey(ost) && _cacheOst[ost].ContainsKey(nOid))
                    {
                        _cacheOst[ost].Remove(nOid);
                    }
                }

                if (_cachePendingDeletes.ContainsKey(nOid))
                {
                    _cachePendingDeletes.Remove(nOid);
                }
            }
        }

        internal void RemoveOrpanedObjectsFromCache()
        {
            lock (_session.LockObject)
            {
                // The negative-id entries are copied out first, because removing from _cacheOID
                // while enumerating a query over it would throw InvalidOperationException.
                var orphanedObjects = _cacheOID.Where(ids => ids.Key < 0).ToDictionary(ids => ids.Key,ids => ids.Value);

                foreach (var id in orphanedObjects)
                {
                    _cacheOID.Remove(id.Key);
                    // Each id in _cacheOID was also added to its type's bucket, so the indexer
                    // finds it.
                    _cacheOst[id.Value.ObjectServerType].Remove(id.Key);
                }
            }
        }

        /// <summary>
        /// Puts each pending identity back into both live indexes. It never replaces an entry
        /// already cached under that id, so an identity re-added after the delete wins. The pending
        /// set is emptied afterwards.
        /// </summary>
        internal void UndoPendingDeletesOnRollback()
        {
            lock (_session.LockObject)
            {
                foreach (var item in _cachePendingDeletes)
                {
                    //Add the pending deleted objects back to cache 
                    if (!_cacheOID.ContainsKey(item.Key)) _cacheOID.Add(item.Key, item.Value);

                    var bucket = OstBucket(item.Value.ObjectServerType);
                    if (!bucket.ContainsKey(item.Key))
                    {
                        bucket.Add(item.Key, item.Value);
                    }
                }

                _cachePendingDeletes.Clear();
            }
        }

        /// <summary>
        /// Moves identities from old ids to new ones. For example, the map {-5: 1200} makes the
        /// identity at -5 report 1200 and be reachable only under 1200. Old ids that are absent or
        /// hold null are skipped. If the new id already holds a different identity, Add replaces
        /// it.
        /// </summary>
        internal void UpdateObjectIdsAndCache(Dictionary<int, int> mapOids)
        {
            lock (_session.LockObject)
            {
                foreach (var mapOid in mapOids)
                {
                    var oldOid = mapOid.Key;
                    if (_cacheOID.ContainsKey(oldOid))
                    {
                        var identity = _cacheOID[oldOid];
                        if (identity != null)
                        {
                            var newOid = mapOid.Value;

                            //Set the new oid of the identity
                            identity.UpdateOidOfIdentity(newOid);

                            //Remove identity from the cache 
                            _cacheOID.Remove(oldOid);
                            // The old id must be removed before Add runs, because the identity
                            // must not stay reachable under its old key. The nested lock in Add
                            // re-enters the same monitor.
                            _cacheOst[identity.ObjectServerType].Remove(oldOid);

                            //Add identity to g3 cache
                            Add(newOid, identity);
                        }
                    }
                }
            }
        }
        #endregion
    }


    /// <summary>
    /// Splits a query of the form 'Type:Folder\Sub\Name' into server type, folder path and object
    /// name. The bare '*' is recognized as a query for everything and leaves the other properties
    /// at their defaults.
    /// </summary>
    internal class IdentityPathParser
    {

        private readonly string _strParams;

        /// <summary>
        /// These defaults remain when Parse has not run or the query is '*': empty strings, and
        /// ObjectServerType.Null.
        /// </summary>
        public string FolderPath { get; private set; } = "";

        public ObjectServerType ObjectServerType { get; private set; } = ObjectServerType.Null;

        public string ObjectName { get; private set; } = "";

        public string Type { get; private set; } = "";

        public IdentityPathParser(string strParams)
        {
            _strParams = strParams;
        }

        //Returns True if the parameterized path is '*' 
        public bool IsEverything { get; private set; }
       
        /// <summary>
        /// Joins folder and name with a backslash, or returns just the name at root. Folder 'Lib'
        /// with name 'Panel' gives 'Lib\Panel'.
        /// </summary>
        public string FullPath
        {
            get
            {
                if (string.IsNullOrEmpty(FolderPath))
                {
                    return ObjectName;
                }
                return FolderPath + "\\" + ObjectName;
            }
        }
       
        /// <summary>
        /// FullPath with the type text and a colon in front, for example 'Board:Lib\Panel'.
        /// </summary>
        public string FullTypePath
        {
            get
            {
                if (string.IsNullOrEmpty(FolderPath))
                {
                    return Type + ":" + ObjectName;
                }
                return Type + ":" + FolderPath + "\\" + ObjectName;
            }
        }
        
        /// <summary>
        /// Only the first colon separates the type, and only the last backslash separates the name.
        /// So 'Board:Lib\Sub\Panel' gives type 'Board', folder 'Lib\Sub' and name 'Panel'. A
        /// missing colon, or a type that Globals maps to Null, throws ArgumentException. ObjectName
        /// and Type are already set when the second exception is thrown.
        /// </summary>
        public void Parse(bool bJustFolderPath)
        {
            if (_strParams == "*")
            {
                IsEverything = true;
            }
            else
            {
                var intTypeSeparator = _strParams.IndexOf(":", StringComparison.Ordinal);

                if (intTypeSeparator == -1)
                {
                    throw new ArgumentException("Parameterized Path missing Object Type information. Must be in the format of ObjectType:FolderPath\\ObjectName");
                }


                // get the last of '\' if there is any
                // otheriws set it to type speparator index

                var intLastSeparator = _strParams.LastIndexOf("\\", StringComparison.Ordinal);

                // Without any backslash, the name starts right after the colon: 'Board:Panel'
                // gives name 'Panel' and an empty folder.
                if (intLastSeparator == -1)
                {
                    intLastSeparator = intTypeSeparator;
                }


                ObjectName = _strParams.Substring(intLastSeparator + 1);
                Type = _strParams.Substring(0, intTypeSeparator);
                ObjectServerType = Globals.ToObjectServerType(Type);
                if (ObjectServerType == ObjectServerType.Null)
                {
                    throw new ArgumentException(string.Format("Please specify a valid Object Server Type (e.g. 'Board')! The type '{0}' you specified is invalid.", Type));
                }

                if (intLastSeparator > intTypeSeparator)
                {
                    // When the backslash directly follows the colon, as in 'Board:\Panel', the
                    // one-character substring is that backslash, which the next check resets to
                    // empty. Otherwise the text between the colon and the last backslash is taken;
                    // 'Board:\Lib\Panel' gives '\Lib', which then loses its leading backslash.
                    FolderPath = intTypeSeparator + 1 == intLastSeparator ? _strParams.Substring(intTypeSeparator + 1, 1) : _strParams.Substring(intTypeSeparator + 1, intLastSeparator - intTypeSeparator - 1);
                    if( FolderPath == @"\")
                    {
                        FolderPath = "";
                    }
                    //remove starting '\' if we have non default path
                    else if (FolderPath[0].ToString() == @"\" )
                    {
                        FolderPath = FolderPath.Remove(0, 1);
                    }
                }
                else
                {
                    // Reached when the last backslash does not come after the colon, which
                    // includes the no-backslash case above.
                    FolderPath = "";
                }
            }
            
        }
    }

}
