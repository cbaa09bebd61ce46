/*
 * Base for server objects that carry a name, covering folders and other named objects. It resolves
 * their Identity lazily from the session and exposes name, text, paths and folder type through it,
 * returning "No Identity" placeholders when none is found. It also keeps two OID-keyed
 * dictionaries of the sub-objects beneath it, one for regular and one for remodeled objects,
 * chosen by each object's Remodeled flag. AddSubObject registers the children an object reports
 * through GetChildSubObjects, UpdateSubObjectOID re-keys an entry when
 * CollectionRecordBase.UpdateRecordId changes an id, and RemoveSubObject drops entries. Lookups,
 * adds, re-keys and removals take _lockObjectForSubObjects, and lookups wait for a found entry's
 * loaded event before returning it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses
{
    [Serializable]
    public abstract class NamedObjectBase : ObjectBase
    {
        /// <summary>
        /// Guards both sub-object dictionaries. It is separate from the base LockObject that
        /// LoadData takes.
        /// </summary>
        private readonly object _lockObjectForSubObjects = new object();
        /// <summary>
        /// Set in the constructors only for Folder instances. FolderType uses it to read the
        /// folder's own type instead of the identity's.
        /// </summary>
        private readonly bool _bIsFolder;
        /// <summary>
        /// Regular sub-objects keyed by OID. Entries may be replaced by AddSubObjectOnly or moved
        /// to a new key by UpdateSubObjectOID.
        /// </summary>
        private Dictionary<int, IObject> _dictSubObjects;
        /// <summary>
        /// Remodeled sub-objects keyed by OID. It is created on first use by
        /// CreateRemodeledSubObjectsDictionary, so it may be null until then.
        /// </summary>
        private Dictionary<int, IObject> _dictRemodeledSubObjects;
        
        /// <summary>
        /// Not serialized, so after deserialization the Identity getter resolves it again on first
        /// access.
        /// </summary>
        [NonSerialized]
        private Identity _identity;

        /// <summary>
        /// Folders start with a default-sized dictionary; other named objects preallocate room for
        /// 100 sub-objects.
        /// </summary>
        protected NamedObjectBase()
        {
            if (this is Folder)
            {
                _bIsFolder = true;
                _dictSubObjects = new Dictionary<int, IObject>();
            }
            else
            {
                _dictSubObjects = new Dictionary<int, IObject>(100);
            }
        }
        
        /// <summary>
        /// Same setup as the parameterless constructor, with the session passed on to ObjectBase.
        /// </summary>
        protected NamedObjectBase(Session session)
            : base(session)
        {
            if (this is Folder)
            {
                _bIsFolder = true;
                _dictSubObjects = new Dictionary<int, IObject>();
            }
            else
            {
                _dictSubObjects = new Dictionary<int, IObject>(100);
            }
        }

        public override string ToString()
        {
            if (Identity != null)
            {
                return Identity.ToString();
            }
            return GetType().Name + "[" + OID + "], No Identity";
        }

        public override bool IsNamedObject
        {
            get
            {
                return true;
            }
        }

        public ObjectServerType ObjectServerType
        {
            get
            {
                if (Identity != null) return Identity.ObjectServerType;
                return ObjectServerType.Null;
            }
        }

        #region Folder specific information

        public FolderType FolderType
        {
            get
            {
                if (_bIsFolder) return ((Folder)this).TypeOfFolder;
                if (Identity != null) return Identity.FolderType;
                return FolderType.Null;
            }
        }

        #endregion

        #region Identity specific information

        /// <summary>
        /// Resolved once and then cached. A Folder takes the identity-cache entry for its OID, or a
        /// new Identity built from the folder when the cache has none. Any other type always takes
        /// SessionInstance.GetIdentity(OID), overwriting a cache hit. A null result is not cached,
        /// so the lookup repeats on the next access.
        /// </summary>
        public Identity Identity
        {
            get
            {
                if (_identity == null)
                {
                    var folder = this as Folder;
                    if (!SessionInstance.IdentityCache.TryGetIdentity(OID, out _identity))
                    {
                        if (folder != null)
                        {
                            _identity = new Identity(SessionInstance, folder);
                        }
                    }

                    if (folder == null)
                    {
                        _identity = SessionInstance.GetIdentity(OID);
                    }
                }
                return _identity;
            }
        }

        public string Name
        {
            get
            {
                if (Identity != null) return Identity.Name;
                return "No Identity";
            }
        }

        public string UserText
        {
            get
            {
                if (Identity != null) return Identity.UserText;
                return "No Identity";
            }
        }

        public string ParameterizedPath
        {
            get
            {
                return FullTypePath;
            }
        }

        public string FullPath
        {
            get
            {
                if (Identity != null) return Identity.FullPath;
                return "No Identity";
            }
        }

        /// <summary>
        /// Example: a folder whose TypeOfFolder prints as X and whose identity path is P yields
        /// "X:P". A non-folder without an identity yields its class name followed by ":No
        /// Identity".
        /// </summary>
        public string FullTypePath
        {
            get
            {
                Folder f = this as Folder;
                if (f != null)
                {
                    return f.TypeOfFolder + ":" + (Identity != null ? Identity.FullPath : "No Identity");
                }
                if (Identity != null) return Identity.FullTypePath;
                return GetType().Name + ":No Identity";
            }
        }

        #endregion

        /// <summary>
        /// Disposes each IDisposable entry of both dictionaries and then clears them; entries that
        /// are not IDisposable are simply dropped. In the regular dictionary this instance itself
        /// is skipped so that disposal does not call back into it.
        /// </summary>
        protected void DisposeAllSubobjects()
        {
            if (_dictSubObjects != null && _dictSubObjects.Count > 0)
            {
                foreach (IObject o in _dictSubObjects.Values)
                {
                    if (!ReferenceEquals(this, o))
                    {
                        (o as IDisposable)?.Dispose();
                    }
                }
                _dictSubObjects.Clear();
            }
            if (_dictRemodeledSubObjects != null && _dictRemodeledSubObjects.Count > 0)
            {
                foreach (IObject o in _dictRemodeledSubObjects.Values)
                {
                    {
                        (o as IDisposable)?.Dispose();
                    }
                }
                _dictRemodeledSubObjects.Clear();
            }
        }

        /// <summary>
        /// Only an identity that is already loaded is updated. Otherwise nothing changes here, and
        /// Identity later resolves by the object's current OID. Both ids are logged either way.
        /// </summary>
        internal void UpdateOidOfIdentity(int nDatabaseOid, int prevoiusOid)
        {
            if (_identity != null)
            {
                _identity.UpdateOidOfIdentity(nDatabaseOid);
                Logger.DoLog("UpdateOidOfIdentity(nDatabaseOid={0}, prevoiusOid={1}) updated identity.", nDatabaseOid, prevoiusOid);
            }
            else
            {
                Logger.DoLog("UpdateOidOfIdentity(nDatabaseOid={0}, prevoiusOid={1}) no identity loaded yet.", nDatabaseOid, prevoiusOid);
            }
        }

        /// <summary>
        /// Runs under the object's LockObject. It loads the base data and sets the parent, and when
        /// the contract carries an identity it takes that identity from the identity cache,
        /// replacing any lazily resolved one. UpdateFolderRef then runs through the Identity
        /// property, which may itself trigger the lazy lookup when the contract had none.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data)
        {
            lock (LockObject)
            {
                LoadOBData(data);
                SetParent(this, false);
                if (data.Identity != null)
                {
                    _identity = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(data.Identity);
                }
                Identity?.UpdateFolderRef();
            }
        }

        /// <summary>
        /// Sub-objects are disposed only on an explicit Dispose (disposing true), before the base
        /// Dispose runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeAllSubobjects();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Searches only the regular dictionary. Logging reads the _identity field rather than the
        /// Identity property, so a log line never triggers identity resolution.
        /// </summary>
        public IObject FindSubObject(int nOid)
        {
            IObject found = InternalFindSubObject(nOid);
            if (found != null)
            {
                Logger.DoLog("NamedObjectBase[{2}].FindSubObject({0}) found object type: {1}", nOid,
                    found.GetType().Name, _identity);
            }
            else
            {
                Logger.DoLog("NamedObjectBase[{1}].FindSubObject({0}) did not find Object", nOid, _identity);
            }
            return found;
        }

        /// <summary>
        /// Tries the regular dictionary, then the remodeled one, accepting an entry only if its
        /// type matches. Example: if OID 5 is in both and the regular entry has another type, the
        /// remodeled entry is returned if its type matches; otherwise the result is null.
        /// </summary>
        internal IObject InternalFindSubObjectIncludingRemodeled(int nOid, ObjectType objectType)
        {
            IObject found = InternalFindSubObject(nOid);
            if (found != null && found.ObjectType == objectType) return found;
            found = InternalFindRemodeledSubObject(nOid);
            if (found != null && found.ObjectType == objectType) return found;
            return null;
        }

        /// <summary>
        /// Same two-step search as the overload above, matched on AssociationId instead of
        /// ObjectType.
        /// </summary>
        internal IObject InternalFindSubObjectIncludingRemodeled(int nOid, AssociationId aid)
        {
            IObject found = InternalFindSubObject(nOid);
            if (found != null && found.AssociationId == aid) return found;
            found = InternalFindRemodeledSubObject(nOid);
            if (found != null && found.AssociationId == aid) return found;
            return null;
        }

        internal IObject InternalFindSubObject(int nOid)
        {
            lock (_lockObjectForSubObjects)
            {
                // A dictionary that had to be created here is empty, so there is nothing to find.
                if (CreateSubObjectsDictionary()) return null;
                // The wait below happens while _lockObjectForSubObjects is held, so other lookups,
                // adds, re-keys and removals on this object block until it returns.
                if (_dictSubObjects.ContainsKey(nOid))
                {
                    var foundBase = _dictSubObjects[nOid];
                    var foundObject = foundBase as ObjectBase;
                    // We have to wait here, since another thread may be currently loading the data into these objects
                    // The thread that loads the data into these objects temporarily put some objects into the above dictionary.
                    // So there may be an object that is different from null, but that still wait to be initialized with Data.
                    // We don't want to give access to that temporary instance only, but it has to be fully initialized.
                    foundObject?.WaitForLoadedEvent(60000);
                    return foundBase;
                }
            }
            return null;
        }

        internal IObject InternalFindRemodeledSubObject(int nOid)
        {
            lock (_lockObjectForSubObjects)
            {
                // Same rules as InternalFindSubObject, applied to the remodeled dictionary.
                if (CreateRemodeledSubObjectsDictionary()) return null;
                if (_dictRemodeledSubObjects.ContainsKey(nOid))
                {
                    var foundBase = _dictRemodeledSubObjects[nOid];
                    var foundObject = foundBase as ObjectBase;
                    // We have to wait here, since another thread may be currently loading the data into these objects
                    // The thread that loads the data into these objects temporarily put some objects into the above dictionary.
                    // So there may be an object that is different from null, but that still wait to be initialized with Data.
                    // We don't want to give access to that temporary instance only, but it has to be fully initialized.
                    foundObject?.WaitForLoadedEvent(60000);
                    return foundBase;
                }
            }
            return null;
        }

        /// <summary>
        /// Named objects are not registered here, since they keep their own sub-object
        /// dictionaries, and an object with OID 0 is not registered either. Otherwise every child
        /// that obj reports through GetChildSubObjects is added, all under one lock so the batch is
        /// not interleaved with lookups.
        /// </summary>
        internal void AddSubObject(IObject obj)
        {
            ObjectBase objAsObjectBase = obj as ObjectBase;
            if (objAsObjectBase != null && objAsObjectBase.IsNamedObject)
            {
                return;
            }
            if (obj != null && obj.OID != 0)
            {
                lock (_lockObjectForSubObjects)
                {
                    List<IObject> list = new List<IObject>();
                    obj.GetChildSubObjects(list);
                    foreach (var subObject in list)
                    {
                        AddSubObjectOnly(subObject);
                    }
                }
            }
            else
            {
                if (objAsObjectBase != null)
                {
                    var temp =
                        objAsObjectBase.Persistable;
                }
            }
        }

        /// <summary>
        /// Adds or replaces one entry in the dictionary that matches obj.Remodeled; this instance
        /// itself is never stored.
        /// </summary>
        private void AddSubObjectOnly(IObject obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return;
            }
            if (obj.Remodeled)
            {
                // On a duplicate OID, the existing entry stays if the new object is the same
                // reference or, in this dictionary only, if it is an ICollectionRecord; otherwise
                // the entry is replaced. The debug trace is written only for OIDs above 100000.
                if (CreateRemodeledSubObjectsDictionary() == false && _dictRemodeledSubObjects.ContainsKey(obj.OID))
                {
                    IObject existingObj = _dictRemodeledSubObjects[obj.OID];
                    bool bSameRef = ReferenceEquals(existingObj, obj) || obj is ICollectionRecord;
                    if (obj.OID > 100000)
                    {
                        if (!bSameRef)
                        {
                            Debug.WriteLine("NamedObjectBase[" + _identity + "] overwriting in _dictRemodeledSubObjects " + existingObj + " with OID: " + existingObj.OID + " will be replaced with: " + obj);
                        }
                    }
                    if (!bSameRef)
                    {
                        _dictRemodeledSubObjects[obj.OID] = obj;
                    }
                }
                else
                {
                    // Reached when the dictionary was just created or lacks the key, so Add cannot
                    // meet a duplicate.
                    _dictRemodeledSubObjects.Add(obj.OID, obj);
                }
            }
            else
            {
                // Regular entries are kept only for the identical reference. Any other object
                // under the same OID, including a collection record, replaces the existing one.
                if (CreateSubObjectsDictionary() == false && _dictSubObjects.ContainsKey(obj.OID))
                {
                    IObject existingObj = _dictSubObjects[obj.OID];
                    bool bSameRef = ReferenceEquals(existingObj, obj);
                    if (obj.OID > 100000)
                    {
                        if (!bSameRef)
                        {
                            Debug.WriteLine("NamedObjectBase[" + _identity + "] overwriting in _dictSubObjects " + existingObj + " with OID: " + existingObj.OID + " will be replaced with: " + obj);
                        }
                    }
                    if (!bSameRef)
                    {
                        _dictSubObjects[obj.OID] = obj;
                    }
                }
                else
                {
                    _dictSubObjects[obj.OID] = obj;
                }
            }
        }

        /// <summary>
        /// Moves an entry from nOldOid to nNewOid in the dictionary that matches obj.Remodeled.
        /// Example: a record re-keyed from -1 to 5012 loses its -1 entry and gains one under 5012.
        /// If the dictionary had to be created, nothing is added, and Dictionary.Add throws
        /// ArgumentException when nNewOid is already present.
        /// </summary>
        internal void UpdateSubObjectOID(IObject obj, int nOldOid, int nNewOid)
        {
            if (obj != null)
            {
                if (ReferenceEquals(this, obj))
                {
                    return;
                }
                if (obj.Remodeled)
                {
                    lock (_lockObjectForSubObjects)
                    {
                        if (CreateRemodeledSubObjectsDictionary()) return;
                        if (_dictRemodeledSubObjects.ContainsKey(nOldOid))
                        {
                            _dictRemodeledSubObjects.Remove(nOldOid);
                        }
                        _dictRemodeledSubObjects.Add(nNewOid, obj);
                    }
                }
                else
                {
                    lock (_lockObjectForSubObjects)
                    {
                        if (CreateSubObjectsDictionary()) return;
                        if (_dictSubObjects.ContainsKey(nOldOid))
                        {
                            _dictSubObjects.Remove(nOldOid);
                        }
                        _dictSubObjects.Add(nNewOid, obj);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the keys of the children that obj reports through GetChildSubObjects. The
        /// dictionary is chosen by obj.Remodeled, not by each child's flag, and OIDs that are not
        /// present are ignored.
        /// </summary>
        internal void RemoveSubObject(IObject obj)
        {
            if (obj != null)
            {
                if (obj.Remodeled)
                {
                    List<IObject> list = new List<IObject>();
                    lock (_lockObjectForSubObjects)
                    {
                        if (CreateRemodeledSubObjectsDictionary()) return;
                        obj.GetChildSubObjects(list);
                        foreach (var subObject in list)
                        {
                            if (_dictRemodeledSubObjects.ContainsKey(subObject.OID))
                            {
                                _dictRemodeledSubObjects.Remove(subObject.OID);
                            }
                        }
                    }
                }
                else
                {
                    List<IObject> list = new List<IObject>();
                    lock (_lockObjectForSubObjects)
                    {
                        if (CreateSubObjectsDictionary()) return;
                        obj.GetChildSubObjects(list);
                        foreach (var subObject in list)
                        {
                            if (_dictSubObjects.ContainsKey(subObject.OID))
                            {
                                _dictSubObjects.Remove(subObject.OID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks in the regular dictionary first. An entry that is missing or not a T falls through
        /// to the remodeled dictionary, so one call may wait on two loaded events.
        /// </summary>
        public T FindSubObject<T>(int nOid) where T : class, IObject
        {
            var o = InternalFindSubObject(nOid) as T;
            if (o == null)
            {
                o = InternalFindRemodeledSubObject(nOid) as T;
            }
            return o;
        }

        /// <summary>
        /// Public entry to the type-matched search across both dictionaries.
        /// </summary>
        public IObject FindSubObject(int nOid, ObjectType objectType)
        {
            return InternalFindSubObjectIncludingRemodeled(nOid, objectType);
        }

        /// <summary>
        /// Returns true only when the dictionary was null and has just been made, which callers
        /// read as "empty, nothing to find, re-key or remove". Every caller holds
        /// _lockObjectForSubObjects when calling it.
        /// </summary>
        private bool CreateRemodeledSubObjectsDictionary()
        {
            bool bCreated = false;
            if (_dictRemodeledSubObjects == null)
            {
                _dictRemodeledSubObjects = new Dictionary<int, IObject>();

                bCreated = true;
            }
            return bCreated;
        }

        /// <summary>
        /// Counterpart for the regular dictionary. Since the constructors already create it, it
        /// returns true only if the field is null.
        /// </summary>
        private bool CreateSubObjectsDictionary()
        {
            bool bCreated = false;
            if (_dictSubObjects == null)
            {
                _dictSubObjects = new Dictionary<int, IObject>();
                bCreated = true;
            }
            return bCreated;
        }
    }
}
