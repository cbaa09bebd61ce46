using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security;
using System.ServiceModel;
using System.Text;
using System.Threading;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ContractObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses
{
    /// <summary>
    /// Base class for server objects
    /// </summary>
    [Serializable]
    public abstract class ObjectBase : IDisposable, InternalIObject
    {
        /// <summary>
        /// Per-property version of the last applied update. Null for Identity, Alias and resource
        /// objects, which never take updates.
        /// </summary>
        private Dictionary<PropertyId, int> _dictVersionNumbers;

        [NonSerialized] 
        private Type _type;

        private bool _bReadOnly;
        /// <summary>
        /// Read by waiting threads without taking the lock.
        /// </summary>
        private volatile bool _isLoaded;
        private Object _lockObject;
        private int _serverObjectOid;
        private int _parentObjectOid;
        private string _parentTypeName;
        /// <summary>
        /// If set, then this object is supposed to have a specific hash code.  The hash code must remain the same 
        /// even though the OID may change (for example when it moves from OID negative to positive prior to commit)
        /// </summary>
        private int? _originalOid;

        [NonSerialized] 
        private NamedObjectBase _parentServerObject;

        [NonSerialized] 
        private IObject _iobjParent;

        /// <summary>
        /// Not serialized, so it must be restored through SetSessionInstance after deserialization.
        /// </summary>
        [NonSerialized] protected Session _session;

        [NonSerialized] 
        private ManualResetEvent _loadedEvent;

        /// <summary>
        /// We should only store Persistable objects in the Session Capsule, so default this value to true.
        /// This property will be set to false in cases where a created object turned out to be a transient
        /// object.
        /// </summary>
        public bool Persistable { get; private set; } = true;

        
        #region Constructors

        /// <summary>
        /// Creates an instance of an object
        /// </summary>
        protected ObjectBase()
        {
            _type = GetType();
            // The current session must already be set, because its lock object is read on the next
            // line.
            _session = Session.CurrentSession;

            _lockObject = _session.LockObject;

            // Identity and Alias never get a version table or a load event. Resource status is
            // applied later, by LoadOBData and SetSessionInstance, which drop both again.
            if (_type != typeof(Identity) && _type != typeof(Alias) && !IsResourceObject)
            {
                _dictVersionNumbers = new Dictionary<PropertyId, int>();
                _loadedEvent = new ManualResetEvent(false);
            }
        }

        /// <summary>
        /// Creates an instance of an object
        /// </summary>
        /// <param name="session"></param>
        protected ObjectBase(Session session)
        {
            _type = GetType();
            _session = session;

            if (_type != typeof(Identity) && _type != typeof(Alias) && !IsResourceObject)
            {
                _dictVersionNumbers = new Dictionary<PropertyId, int>();
                _loadedEvent = new ManualResetEvent(false);
            }

            // A null session is only logged, not rejected. The lock object then stays unset, and
            // LockObject creates a private one on first use.
            if (_session == null)
            {
                try
                {
                    var stackTrace = new StackTrace(true);

                    var errorMessage =
                        string.Format(
                            "SetSessionInstance(session == null ? {0}) called although session is already set or passed in session is null. StacckTrace: {1}",
                            session == null, stackTrace);
                    Logger.DoLog(Logger.LogLevel.Error, errorMessage);
                }
                catch (Exception ex)
                {
                    Logger.DoLog(Logger.LogLevel.Critical, "SetSessionInstance(session == null ? {0}) got exception: {1}",
                        session == null, ex);
                }
            }
            else
            {
                _lockObject = _session.LockObject;
            }
        }

        /// <summary>
        /// Creates an instance of an object from a session marked with a creation notification
        /// </summary>
        /// <param name="session"></param>
        /// <param name="createSubObject">Data contract containing the OID and type of object</param>
        protected ObjectBase(Session session, NotificationCreateSubObject createSubObject) : this(session)
        {
            _bReadOnly = false;
            // SetOid runs before SetInternalState because the classification depends on the OID.
            ObjectType = (ObjectType) createSubObject.ObjectType_Int;
            _aid = (AssociationId) createSubObject.AID_Int;
            SetOid(createSubObject.OID);
            Remodeled = createSubObject.Remodeled;

            SetInternalState();
        }

        #endregion

        public Session SessionInstance
        {
            get
            {
                if (_session == null)
                {
                    var logMessage = "Session Instance not initialized for object type [" + ObjectTypeName + "] with OID [" + OID + "].";
                    Logger.DoLog(logMessage, Logger.LogLevel.Error);
                }

                return _session;
            }
        }

        #region Protected Members

        protected void BusinessRuleReload()
        {
            // The reload is registered with the session so that a rollback reloads this object
            // again.
            this.Reload();
            this.SessionInstance.RequiresReloadOnRollback(this);
        }

        protected void SetAsResourceObject()
        {
            IsResourceObject = true;
            // Resource objects are never stored in the Session Capsule.
            Persistable = false;
        }

        protected void UpdateObjectType(ObjectType ot)
        {
            ObjectType = ot;
        }

        protected void ValidateObjectSessionInstances(object other)
        {
            var otherObject = other as ObjectBase;

            // Resource objects are exempt, so they can be linked from objects of any session.
            if (otherObject != null && otherObject.IsResourceObject == false)
            {
                this.ValidateObjectSessionInstances(otherObject.SessionInstance);
            }
        }

        protected void ValidateObjectSessionInstances(Identity otherIdentity)
        {
            // A null identity is not checked.
            if (otherIdentity != (Identity) null)
            {
                this.ValidateObjectSessionInstances(otherIdentity.SessionInstance);
            }
        }

        protected void ValidateObjectSessionInstances(Session otherSession)
        {
            // A mismatch is logged and thrown as ArgumentException.
            if (!this.SessionInstance.Equals(otherSession))
            {
                var sError = "Attempted to assign an object from a different Session Instance which is not allowed. Session Source Id [" + otherSession + "], Session Target Id [" + this.SessionInstance + "].";
                Logger.DoLog(sError, Logger.LogLevel.Error);
                throw new ArgumentException(sError);
            }
        }


        /// <summary>
        /// Must be called by each object's constructor that takes a data contract object.  And each object that will have incoming
        /// or outgoing modified properties should call this method.
        /// </summary>
        /// <param name="objectBase"></param>
        protected void PopulateVersionNumbers(ContractObjectBase objectBase)
        {
            if (_dictVersionNumbers != null)
            {
                // The dictionary itself is the lock. GetVersion re-enters the same lock, which
                // Monitor allows on the same thread.
                lock (_dictVersionNumbers)
                {
                    // The table is cleared first, so any property missing from the contract falls
                    // back to version 0 and will accept the next update.
                    _dictVersionNumbers.Clear();

                    foreach (var kvpVersionNumbers in objectBase.VersionNumbers)
                    {
                        var propId = (PropertyId) kvpVersionNumbers.Key;
                        _dictVersionNumbers[propId] = kvpVersionNumbers.Value;
                    }
                }
            }
        }

        protected bool SetVersionAndUpdate<T>(PropertyId propertyId, int newVersion, ref T propertyToUpdate, T newValue)
        {
            var updated = false;
            // Objects without a version table (Identity, Alias, resource objects) never accept
            // updates here, and the method returns false.
            if (_dictVersionNumbers != null)
            {
                lock (_dictVersionNumbers)
                {
                    var nVersion = GetVersion(propertyId);
                    // A strictly newer version is required. An equal or older packet is logged and
                    // discarded. A property with no recorded version counts as 0, so current 3
                    // with packet 3 is ignored, and packet 4 is applied and stored.
                    if (nVersion < newVersion)
                    {
                        propertyToUpdate = newValue;
                        _dictVersionNumbers[propertyId] = newVersion;
                        updated = true;
                    }
                    else
                    {
                        Logger.DoLog(
                            "SetVersionAndUpdate<{3}> packet received for Property {0} with lower Packet Version [{1}] than Current Property Version [{2}]",
                            propertyId, newVersion, nVersion, typeof (T));
                    }
                }
            }

            return updated;
        }

        protected bool SetVersionAndUpdateInterface<T>(PropertyId propertyId, int newVersion, ref T propertyToUpdate, int oidOfObject) where T : class
        {
            var updated = false;
            if (_dictVersionNumbers != null)
            {
                lock (_dictVersionNumbers)
                {
                    var nVersion = GetVersion(propertyId);
                    // Same rule as SetVersionAndUpdate, except the new value is resolved or
                    // created from an OID. If the found object is not a T, the field becomes null
                    // but the version is still stored.
                    if (nVersion < newVersion)
                    {
                        propertyToUpdate = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, oidOfObject, typeof (T)) as T;
                        _dictVersionNumbers[propertyId] = newVersion;
                        updated = true;
                    }
                    else
                    {
                        Logger.DoLog(
                            "SetVersionAndUpdateInterface<{3}> packet received for Property {0} with lower Packet Version [{1}] than Current Property Version [{2}]",
                            propertyId, newVersion, nVersion, typeof (T));
                    }
                }
            }

            return updated;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Primary Key of Server Object this object is associated with.  This will get back the proper Parent ServerObject
        /// for anything except Non-Named Objects.  In this case, the object hierarchy structure must not reference the server
        /// objects.  Primary use is to track objects that are associated with named server objects by OID only.
        /// This is used by the Association Registry.  This is automatically set when
        /// an object is given a parent.  Do not set this value otherwise.  Always use SetParent for objects of type T_NonNamed
        /// </summary>
        public ObjectBase ServerObjectOwner
        {
            // A named object is always its own owner. Otherwise the owner is looked up in the
            // session cache by the stored OID. If that fails, the parent chain is walked to the
            // nearest named ancestor and the result is cached. It is null for an unanchored object
            // or when there is no session.
            get
            {
                if (this as NamedObjectBase != null)
                {
                    return this;
                }

                if (_parentServerObject == null)
                {
                    if (_session != null)
                    {
                        _parentServerObject = _session.ObjectCache.GetObject(_serverObjectOid, false) as NamedObjectBase;

                        if (_parentServerObject == null)
                        {
                            IObject obj = this;

                            while (!(obj.Parent is NamedObjectBase))
                            {
                                if (obj.Parent == null)
                                {
                                    //Unanchored objects might not always have a parent
                                    return null;
                                }

                                obj = obj.Parent;
                            }
                            this.ServerObjectOwner = (NamedObjectBase) obj.Parent;
                        }
                    }
                }

                return _parentServerObject;
            }

            private set
            {
                if (value == null)
                {
                    _parentServerObject = null;
                    _serverObjectOid = 0;
                }
                else if (value as NamedObjectBase != null)
                {
                    _parentServerObject = (NamedObjectBase) value;
                    _serverObjectOid = _parentServerObject.OID;
                }
            }
        }

        /// <summary>
        /// find an object with the exact same type and oid
        /// </summary>
        /// <param name="nOid">Primary key of the object to find</param>
        /// <returns>The found object or null</returns>
        public abstract IObject FindObject(int nOid);

        /// <summary>
        /// find any object with the given OID
        /// </summary>
        /// <param name="nOid">Primary key of the object to find</param>
        /// <returns>The found object or null</returns>
        public abstract IObject FindObjectDeep(int nOid);

        /// <summary>
        /// find a server object with the exact same OID
        /// </summary>
        /// <param name="nServerObjectId">Primary key of the object to find</param>
        /// <returns>The found object or null</returns>
        public abstract IObject FindServerObject(int nServerObjectId);

        /// <summary>
        /// get a collection of all referenced server objects.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">only include objects whose Load flag is on</param>
        /// <param name="nHierarchyLevel">specifies the hierarchy level of the caller</param>
        /// <param name="dictServerObjects">will receive the resulting collection</param>
        public abstract void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
            Dictionary<ServerObjectBase, int> dictServerObjects);

        /// <summary>
        /// get a collection of all child objects that don't match the server object type
        /// </summary>
        /// <param name="childObjects">will receive the collection</param>
        public abstract void GetChildSubObjects(List<IObject> childObjects);

        /// <summary>
        /// find an object with the exact same type and oid
        /// </summary>
        /// <param name="nOid">Primary key of the object to find</param>
        /// <returns>The found object or null</returns>
        public abstract IObject InternalFindObject(int nOid);

        /// <summary>
        /// find any object with the given OID
        /// </summary>
        /// <param name="nOid">Primary key of the object to find</param>
        /// <returns>The found object or null</returns>
        public abstract IObject InternalFindObjectDeep(int nOid);

        /// <summary>
        /// find a server object with the exact same OID
        /// </summary>
        /// <param name="nServerObjectId">Primary key of the object to find</param>
        /// <returns>The found object or null</returns>
        public abstract IObject InternalFindServerObject(int nServerObjectId);

        /// <summary>
        /// get a collection of all loaded referenced server objects. This does not reload each object and can only be used
        /// inside process notification methods and risk deadlocks
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">only include objects whose Load flag is on</param>
        /// <param name="nHierarchyLevel">specifies the hierarchy level of the caller</param>
        /// <param name="dictServerObjects">will receive the resulting collection</param>
        public abstract void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
            Dictionary<ServerObjectBase, int> dictServerObjects);

        /// <summary>
        /// get a collection of all loaded child objects that don't match the server object type. 
        /// This does not reload each object and can only be used
        /// inside process notification methods and risk deadlocks
        /// </summary>
        /// <param name="childObjects">will receive the collection</param>
        public abstract void InternalGetChildSubObjects(List<IObject> childObjects);

        /// <summary>
        /// returns true if the object given is somehow referenced by this object, without reloading
        /// </summary>
        /// <param name="nOid">Primary key of the object to find</param>
        /// <returns>true if the object is referenced</returns>
        public virtual bool InternalIsReferencedInHierarchy(int nOid)
        {
            return false;
        }

        /// <summary>
        /// returns true if the object given is somehow referenced by this object
        /// </summary>
        /// <param name="nOid">Primary key of the object to find</param>
        /// <returns>true if the object is referenced</returns>
        public virtual bool IsReferencedInHierarchy(int nOid)
        {
            return false;
        }

        /// <summary>
        /// Reloads each object in the Session Capsule associated with this object 
        /// </summary>
        public abstract void Reload();

        /// <summary>
        /// Returns a limited string description of this object containing the OID, ParentOID, and ServerParentOID
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            var sb = new StringBuilder();

            try
            {
                // Only stored OIDs and flags are used, without resolving any parent. A formatting
                // failure yields an empty string, so logging this object never throws.
                sb.AppendFormatSafe("{0}: OID: {1}, ParentOID: {2}, ServerOID: {3}, ParentSet: {4}, ServerSet: {5}",
                    ObjectTypeName, OID, _parentObjectOid, ServerParentOID, (_iobjParent != null),
                    (_parentServerObject != null));
            }
            catch
            {
            }

            return sb.ToString();
        }

        #endregion

        #region Internal Members

        /// <summary>
        /// Loads the object's data from the given data contract object
        /// </summary>
        /// <param name="data">The data contract object</param>
        internal abstract void LoadDataFromBase(ContractObjectBase data);

        internal void AddToServerObjectSubObjectCache(IObject parent)
        {
            if (parent == null) return;

            // An unloaded object is still added. The condition is only logged.
            if (!this.IsLoaded)
            {
                Logger.DoLog(Logger.LogLevel.Error, "AddToServerObjectSubObjectCache({0}) trying to add this Unloaded object: ", parent, this);
            }

            if (this.IsNamedObject == false)
            {
                // Only non-named objects with an assigned OID are cached under their server
                // parent. OID 0 is skipped.
                if (this.ServerParentNamed != null && OID != 0)
                {
                    this.ServerParentNamed.AddSubObject(this);
                }
            }

        }

        internal void LoadData(NotificationCreateObject createObjNotification)
        {
            lock (LockObject)
            {
                _bReadOnly = false;
                ObjectType = (ObjectType) createObjNotification.ObjectType_Int;
                // An Alias takes its alias id as its OID, not the notification's OID.
                if (this is Alias) SetOid(createObjNotification.AliasID);
                else SetOid(createObjNotification.OID);
                Remodeled = createObjNotification.Remodeled;

                SetInternalState();

                if (this._type != typeof(Identity) && this._type != typeof(Alias))
                {
                    if (_loadedEvent == null)
                    {
                        _loadedEvent = new ManualResetEvent(false);
                    }
                }
                else if (_loadedEvent == null)
                {
                    // Identity and Alias have no load event, so finalization can be skipped.
                    GC.SuppressFinalize(this);
                }

            }
        }

        internal void LoadOBData(ContractObjectBase data)
        {
            lock (LockObject)
            {
                OnLoadData(data);
                ObjectType = (ObjectType) data.ObjectType_Int;
                Persistable = data.Persistible;
                Remodeled = data.Remodeled;
                IsResourceObject = data.IsResourceObject;

                // A negative OID is a client-side temporary key. If the session has already mapped
                // it to a server OID, the mapped value replaces it before SetOid runs. For
                // example, -3 mapped to 88 makes this object's OID 88.
                if (data.OID < 0)
                {
                    if (_session.MapOids.ContainsKey(data.OID))
                    {
                        var oldOid = data.OID;
                        data.OID = _session.MapOids[data.OID];
                        // The folder cache is re-keyed only for folders whose mapped OID is
                        // positive. A mapping that is still negative leaves the cache entry under
                        // the old key.
                        if (ObjectType == ObjectType.Folder && data.OID > 0)
                        {
                            _session.FolderCache.UpdateObjectIdAndCache(oldOid, data.OID);
                        }
                    }
                }

                // SetOid must come before SetInternalState, because the static, system or normal
                // classification is derived from the OID.
                SetOid(data.OID);

                SetInternalState();

                // Version numbers are only tracked for persistable, non-resource objects.
                // Transient objects keep whatever versions they had before.
                if (Persistable && IsResourceObject == false)
                {
                    PopulateVersionNumbers(data);

                    if (this._type != typeof(Identity) && this._type != typeof(Alias) && _loadedEvent == null)
                    {
                        _loadedEvent = new ManualResetEvent(false);
                    }
                    else if (_loadedEvent == null)
                    {
                        GC.SuppressFinalize(this);
                    }
                }

                // Resource objects can never be modified or refreshed. The version table and load
                // event are dropped, so version updates are ignored and WaitForLoadedEvent returns
                // at once.
                if (IsResourceObject)
                {
                    _dictVersionNumbers = null;

                    //Dispose of the ManualResetEvent as we won't need it since it can never be modified or refreshed
                    if (_loadedEvent != null)
                    {
                        _loadedEvent.Close();
                        _loadedEvent = null;
                    }
                
                    //suppress the finalize on a resource object to minimize overhead of GC
                    GC.SuppressFinalize(this);
                }
            }
        }

        /// <summary>
        /// OnCustomProcessCreateNotification is called when a create notification is received. By default, nothing happens
        /// </summary>
        /// <param name="notificationCreate">The create notification that was received</param>
        internal virtual void OnCustomProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
        }

        /// <summary>
        /// OnCustomProcessDeleteSubObjectNotification is called when a delete notification is received. By default, nothing happens
        /// </summary>
        /// <param name="nDeleteSubObjectOid">The oid to delete</param>
        /// <returns></returns>
        internal virtual bool OnCustomProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return false;
        }

        /// <summary>
        /// OnCustomProcessUpdateNotification is called when a update notification is received. By default, nothing happens
        /// </summary>
        /// <param name="packet">The update notification that was received</param>
        internal virtual void OnCustomProcessUpdateNotification(NotificationUpdatePacket packet)
        {
        }

        /// <summary>
        /// OnCustomUndo is called when there is a possibility that the value provided by the subclass needs to be replaced with something else for the Do vs Undo case.
        /// </summary>
        /// <param name="propertyId"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        internal virtual object OnCustomUndo(PropertyId propertyId, object value)
        {
            return value;
        }

        /// <summary>
        /// OnLoadDataComplete is called after all data for the object is loaded. By default, nothing is done.
        /// </summary>
        /// <param name="dataContractInstance">The data contract instance the object was created from</param>
        internal virtual void OnLoadDataComplete(object dataContractInstance)
        {
        }

        internal virtual void PrepareUndoRedoDelete()
        {
        }

        /// <summary>
        /// ProcessCreateNotification is called when a create notification is received. By default, nothing happens
        /// </summary>
        /// <param name="notificationCreate">The create notification that was received</param>
        internal virtual void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
        }

        /// <summary>
        /// ProcessDeleteSubObjectNotification is called when a delete notification is received. By default, nothing happens
        /// </summary>
        /// <param name="nDeleteSubObjectOid">The oid to delete</param>
        internal virtual bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return false;
        }

        /// <summary>
        /// ProcessUpdateNotification is called when a update notification is received. By default, nothing happens
        /// </summary>
        /// <param name="notificationUpdate">The update notification that was received</param>
        internal virtual void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
        }

        internal void RemoveFromSubObjectCacheAndSetParentNull()
        {
            if (this.IsNamedObject == false)
            {
                if (this.ServerParentNamed != null)
                {
                    // The cache entry must be removed before SetParent(null) clears the owner, or
                    // the owner could no longer be found.
                    this.ServerParentNamed.RemoveSubObject(this);
                }
            }

            this.SetParent(null);
        }

        internal void SetDeleted()
        {
            IsDeleted = true;
        }


        /// <summary>
        /// This method will set a parent to this object. The object must track the parent object.  This method is used by Notification
        /// objects to track parentage.
        /// </summary>
        /// <param name="parent">The parent to set</param>
        /// <param name="doNotAddServerParent">Disables the use of the given parent to act as the server parent for this object. This
        /// should generally be false unless creating a non-server object</param>
        internal void SetParent(IObject parent, bool doNotAddServerParent = false)
        {
            // Both objects must share the same Session instance, compared by reference. The check
            // is skipped when either side has no session, or when this is a resource object.
            if (parent != null && parent.SessionInstance != null && this._session != null &&
                !ReferenceEquals(parent.SessionInstance, this._session) && IsResourceObject == false)
            {
                throw new ArgumentException("SetParent(): This child object " + ToString() +
                                            " must belong to the same Session as the parent object: " + parent);
            }

            // A named object never records an outside parent. Its parent OID and server OID are
            // both its own OID.
            if (IsNamedObject == false)
            {
                _iobjParent = parent;

                NamedObjectBase namedObj = parent as NamedObjectBase;
                if (namedObj != null)
                {
                    _serverObjectOid = namedObj.OID;
                    // With doNotAddServerParent, the owner's OID is still recorded but the
                    // reference is not cached. ServerObjectOwner then looks it up from the cache
                    // on demand.
                    _parentServerObject = doNotAddServerParent ? null : namedObj;
                }
                else
                {
                    if (parent != null)
                    {
                        // The parent is not named, so the parent's own server owner is inherited
                        // as this object's owner.
                        namedObj = parent.ServerParent as NamedObjectBase;
                        if (namedObj != null)
                        {
                            _serverObjectOid = namedObj.OID;
                            _parentServerObject = doNotAddServerParent ? null : namedObj;
                        }
                    }
                }

                if (_iobjParent == null)
                {
                    _parentServerObject = null;
                    _parentObjectOid = _serverObjectOid = 0;
                    _parentTypeName = String.Empty;
                }
                else
                {
                    _parentObjectOid = _iobjParent.OID;
                    // The full type name is kept so that a resource parent can be found again by
                    // OID and type after deserialization.
                    _parentTypeName = _iobjParent.GetType().FullName;
                }
            }
            else
            {
                _parentObjectOid = _serverObjectOid = OID;
            }
        }

        /// <summary>
        /// This method will set a parent to this object and set the necessary aid to set this object as.
        /// </summary>
        /// <param name="parent">The parent to set</param>
        /// <param name="aid">The aid to set it to.</param>
        internal void SetParent(IObject parent, AssociationId aid)
        {
            this.SetParent(parent, false);
            // The association id is set after the parent, so OnUpdatedAssociation sees both.
            this._aid = aid;
            this.OnUpdatedAssociation();
        }

        internal void SetParentsAfterDeserialization()
        {
            // This rebuilds the parent references that are not serialized, using the stored OIDs.
            // A named object is its own parent and owner, and it re-registers itself in the cache.
            if (this as NamedObjectBase != null)
            {
                _parentServerObject = this as NamedObjectBase;
                _iobjParent = this;

                if (_session != null)
                {
                    _session.ObjectCache.AddNamedObject(OID, _parentServerObject);
                }

            }
            else
            {
                if (_session != null)
                {
                    NonServerObjectBase nso = this as NonServerObjectBase;
                    if (nso != null)
                    {
                        if (IsResourceObject)
                        {
                            _session.ObjectCache.AddStaticNonServer(OID, nso);
                        }
                    }

                    _parentServerObject =
                        _session.ObjectCache.GetObject(_serverObjectOid, false) as NamedObjectBase;

                    // Equal OIDs mean the direct parent is the server object itself, so no second
                    // lookup is needed.
                    if (_serverObjectOid == _parentObjectOid)
                    {
                        _iobjParent = _parentServerObject;
                    }
                    else
                    {
                        // Resource parents come from the static caches. A non-static parent is
                        // tried first in the regular caches, then by OID and type name.
                        if (IsResourceObject)
                        {
                            //get static
                            if (Globals.GetTypeOfObject(_parentObjectOid) ==
                                Globals.TypeOfObject.StaticServerObject)
                            {
                                _iobjParent = _session.ObjectCache.GetStaticObject(_parentObjectOid);
                            }
                            else
                            {
                                _iobjParent =
                                    _session.ObjectCache.GetObjectIncludingCollections(_parentObjectOid);

                                if (_iobjParent == null)
                                {
                                    //get non-static resource
                                    _iobjParent = _session.ObjectCache.GetStaticNonServerReference(
                                        _parentObjectOid, _parentTypeName);
                                }
                            }
                        }
                        else
                        {
                            _iobjParent = _session.ObjectCache.GetObject(_parentObjectOid, false);

                            // A negative parent OID is not yet committed and may only be reachable
                            // through a collection, so the wider lookup is tried.
                            if (_iobjParent == null && _parentObjectOid < 0)
                            {
                                _iobjParent =
                                    _session.ObjectCache.GetObjectIncludingCollections(_parentObjectOid);
                            }
                        }
                    }
                }
            }
        }

        internal void SetSessionInstance(Session session)
        {
            // _type is not serialized and is null after deserialization. The indexer and the
            // checks below need it.
            _type = GetType();

            lock (LockObject)
            {
                // A session is only ever assigned once. A call that would replace an existing
                // session is logged with a stack trace, and the existing session is kept.
                if (_session == null && session != null)
                {
                    _session = session;
                }
                else if (session == null && _session == null)
                {
                    Logger.DoLog("SetSessionInstance(null): OID:{0}, ObjectType: {1}" , OID, ObjectTypeName);
                }
                else
                {
                    try
                    {
                        var stackTrace = new StackTrace(true);

                        var errorMessage =
                            string.Format(
                                "SetSessionInstance(session == null ? {0}) called although session is already set or passed in session is null. StacckTrace: {1}",
                                session == null, stackTrace);
                        Logger.DoLog(Logger.LogLevel.Error, errorMessage);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog(Logger.LogLevel.Critical, "SetSessionInstance(session == null ? {0}) got exception: {1}",
                            session == null, ex);
                    }
                }

                SetInternalState();

                if (_loadedEvent == null)
                {
                    if (_type != typeof (Identity) && _type != typeof (Alias) && !IsResourceObject)
                    {
                        _loadedEvent = new ManualResetEvent(false);
                    }
                }
                
                //Resource objects are never updated, so they don't track version numbers.
                if (IsResourceObject)
                {
                    _dictVersionNumbers = null;
                }

                //suppress the finalize on a resource object to minimize overhead of GC
                if (_loadedEvent == null)
                {
                    GC.SuppressFinalize(this);
                }
            }
        }

        internal bool SetVersionAndUpdateReference<T>(PropertyId propertyId, int newVersion, ref T propertyToUpdate, Coupler coupler, int oidOfNewReference)
                    where T : class 
        {
            var updated = false;
            if (_dictVersionNumbers != null)
            {
                lock (_dictVersionNumbers)
                {
                    var nVersion = GetVersion(propertyId);
                    // Only the OID is stored on the coupler. The cached reference is cleared so it
                    // is resolved again from that OID when next read.
                    if (nVersion < newVersion)
                    {
                        coupler.SetOID(oidOfNewReference, this.SessionInstance);
                        propertyToUpdate = default(T); //null;
                        _dictVersionNumbers[propertyId] = newVersion;
                        updated = true;
                    }
                    else
                    {
                        Logger.DoLog(
                            "SetVersionAndUpdateReference<{3}> packet received for Property {0} with lower Packet Version [{1}] than Current Property Version [{2}]",
                            propertyId, newVersion, nVersion, typeof (T));
                    }

                }
            }

            return updated;
        }

        internal void UpdateOid(int nOid)
        {
            lock (LockObject)
            {
                // The old OID is passed on so the server parent can re-key its sub-object cache.
                // _originalOid is untouched, so the hash code stays the same.
                int nOldOid = OID;
                OID = nOid;

                // A named object is its own server parent and keeps no entry for itself.
                if (this != ServerParentNamed && ServerParentNamed != null)
                {
                    ServerParentNamed.UpdateSubObjectOID(this, nOldOid, nOid);
                }
            }
        }

        internal bool UpdateVersion(PropertyId propertyId, int newVersion)
        {
            if (_dictVersionNumbers != null)
            {
                lock (_dictVersionNumbers)
                {
                    var nVersion = GetVersion(propertyId);
                    // Older or equal versions are silently ignored. The return value is always
                    // true, whether or not anything changed.
                    if (nVersion < newVersion) _dictVersionNumbers[propertyId] = newVersion;
                }
            }
            return true;
        }

        internal bool WaitForLoadedEvent(int milliSeconds = 60000)
        {

            // A loaded resource object never needs waiting for.
            if (IsLoaded && IsResourceObject)
                return true;

            // Objects without a load event (Identity, Alias, resource objects) never block.
            if (_loadedEvent == null)
                return true;


            // The default wait is 60000 ms, which is one minute. On timeout, false is returned
            // after a critical log entry.
            var ret = _loadedEvent.WaitOne(milliSeconds);
            if (ret == false)
            {
                Logger.DoLog(Logger.LogLevel.Critical, "WaitForLoadedEvent({0}) got timeout in ret.LoadedEvent.WaitOne({1})", this, milliSeconds);
            }
            return ret;
        }

        #endregion

        #region Private Members


        /// <summary>
        /// GetVersion returns the current version number for the given property
        /// </summary>
        /// <param name="propertyId">The property to get</param>
        private int GetVersion(PropertyId propertyId)
        {
            var nVersion = 0;
            if (_dictVersionNumbers != null)
            {
                lock (_dictVersionNumbers)
                {
                    if (_dictVersionNumbers.ContainsKey(propertyId))
                    {
                        nVersion = _dictVersionNumbers[propertyId];
                    }
                }
            }

            return nVersion;
        }

        private void SetInternalState()
        {
            // Flags are only ever raised here, never cleared. A static object becomes read-only, a
            // resource object and non-persistable. A system object is flagged as system.
            var enType = Globals.GetTypeOfObject(OID, this);

            if (enType == Globals.TypeOfObject.StaticNonserverObject ||
                enType == Globals.TypeOfObject.StaticServerObject)
            {
                _bReadOnly = IsResourceObject = true;
                Persistable = false;
            }
            else if (enType == Globals.TypeOfObject.SystemObjectServerOrNonserver)
            {
                IsSystemObject = true;
            }
        }

        #endregion

        #region Protected Virtual Methods

        protected virtual IObject OnInternalFindObjectDeep(int nOid)
        {
            return null;
        }

        protected virtual IObject OnInternalFindObject(int nOid)
        {
            return null;
        }

        protected virtual IObject OnInternalFindServerObject(int nOid)
        {
            return null;
        }

        protected virtual void OnInternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
            Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        protected virtual void OnInternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        protected virtual bool OnInternalIsReferencedInHierarchy(int nOid)
        {
            return false;
        }

        /// <summary>
        /// Called after the association id of this object was set. By default, nothing happens
        /// </summary>
        protected virtual void OnUpdatedAssociation()
        {
        }

        /// <summary>
        /// Called before data from a data contract object is loaded. By default, nothing happens
        /// </summary>
        /// <param name="data">The data contract object</param>
        protected virtual void OnLoadData(ContractObjectBase data)
        {
        }

        #endregion

        #region Internal Properties

        /// <summary>
        /// The OID of the closest parent that is a named object, or 0 if there is none.
        /// If this is a named object, its own OID is returned.
        /// </summary>
        internal int ServerObjectId
        {
            get
            {
                // 0 when no named owner can be found.
                if (ServerObjectOwner != null)
                {
                    return ServerObjectOwner.OID;
                }

                return 0;
            }
        }

        protected int ParentId
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.OID;
                }

                return 0;
            }
        }

        internal Object LockObject
        {
            get
            {
                if (_lockObject == null)
                {
                    // Objects without a session get a private lock, which does not serialize
                    // against any session work.
                    _lockObject = SessionInstance != null ? SessionInstance.LockObject : new Object();
                }
                return _lockObject;
            }
        }

        internal bool IsLoaded
        {
            get { return _isLoaded; }
            set
            {   
                // The event mirrors the flag. Setting it releases every thread blocked in
                // WaitForLoadedEvent, and clearing it makes later waits block again.
                if (value)
                {
                    _loadedEvent?.Set();
                }
                else
                {
                    _loadedEvent?.Reset();
                }

                _isLoaded = value;
            }
        }

        /// <summary>
        /// Null when there is no session.
        /// </summary>
        internal RollbackManager RollbackManager => _session?.RollbackManager;

        #endregion

        public AssociationId AssociationId
        {
            get => _aid;
        }
        protected AssociationId _aid = AssociationId.Null;

        public bool IsSystemObject { get; private set; }

        public bool IsDeleted { get; private set; }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Any IObject with the same OID counts as equal, even if it is a different instance or
            // type. A non-IObject gives null, which never equals OID.
            if (((obj as IObject)?.OID ?? (int?)null) == OID)
                return true;

            return false;
        }

        public object this[string strPropertyName]
        {
            get
            {
                // This reflects over the object's public properties by name. An unknown or
                // unreadable name returns null.
                var info = _type.GetProperty(strPropertyName);

                if (info != null && info.CanRead)
                {
                    return info.GetValue(this, null);
                }

                return null;
            }
            set
            {
                var info = _type.GetProperty(strPropertyName);

                // Setting an unknown or read-only property is silently ignored.
                if (info != null && info.CanWrite)
                {
                    info.SetValue(this, value, null);
                }
            }
        }

        public string ObjectTypeName => GetType().Name;

        [Browsable(false)]
        public bool IsReadOnly
        {
            // An object is read-only if it was marked read-only, is a system object, or is a
            // resource object.
            get { return (_bReadOnly || IsSystemObject) || IsResourceObject; }
        }

        public ObjectType ObjectType { get; private set; }

        public int OID { get; private set; }

        /// <summary>
        /// is this a static resource object?
        /// </summary>
        public bool IsResourceObject { get; private set; }

        public IObject Parent
        {
            get
            {
                // The parent is resolved lazily from the session cache by the stored OID. A
                // non-zero parent OID therefore requires a session.
                if (_iobjParent == null && _parentObjectOid != 0)
                {
                    _iobjParent = _session.ObjectCache.GetObjectIncludingCollections(_parentObjectOid);
                }
                return _iobjParent; //Parent can be null
            }
        }

        public IObject ServerParent => ServerObjectOwner;

        public int ServerParentOID => IsNamedObject ? OID : _serverObjectOid;

        public NamedObjectBase ServerParentNamed => ServerObjectOwner as NamedObjectBase;

        [Browsable(false)]
        public bool IsDetached
        {
            get
            {
                if (this as NamedObjectBase != null)
                {
                    return false;
                }

                // An object is detached when no ancestor is a named object. Named objects are
                // never detached.
                for (var iobj = Parent; iobj != null; iobj = iobj.Parent)
                {
                    if (iobj as NamedObjectBase != null)
                    {
                        return false;
                    }
                }

                return true;
            }
        }
        
        public bool Remodeled { get; private set; }

        [Browsable(false)]
        public virtual bool IsServerObject
        {
            get { return false; }
        }

        [Browsable(false)]
        public virtual bool IsNamedObject
        {
            get { return false; }
        }

        /// <summary>
        /// disposes this object
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Handles deterministic cleanup
        /// </summary>
        ~ObjectBase()
        {
            Dispose(false);
        }

        public T FindObject<T>(int nOid) where T : ObjectBase
        {
            return FindObject(nOid) as T;
        }

        public T FindObjectDeep<T>(int nOid) where T : ObjectBase
        {
            return FindObjectDeep(nOid) as T;
        }

        public T FindServerObject<T>(int nServerObjectId) where T : ServerObjectBase
        {
            return FindServerObject(nServerObjectId) as T;
        }

        /// <summary>
        /// Before SetOid has run, every instance hashes to int.MinValue. Afterwards the hash is the
        /// first OID ever set, and it never changes. Example: created as -7 and committed as 1204,
        /// the object still hashes as -7, so it stays findable in hashed collections across the
        /// commit.
        /// </summary>
        public override int GetHashCode()
        {
            //The OID (primary key) can change as data gets committed, so the hash code uses the OID the object was first given.
            return _originalOid ?? int.MinValue;
        }

        /// <summary>
        /// Disposes of unmanaged resources
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Dispose only closes the load event and is safe to call repeatedly.
            if (_loadedEvent != null)
            {
                _loadedEvent?.Close();
                _loadedEvent = null;
            }

            // Finalization is suppressed only on explicit disposal. The finalizer path still
            // closes the event.
            if (disposing)
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Set the OID for this instance; the original OID used as hash code is only set the first time it is called
        /// </summary>
        /// <param name="nOid"></param>
        protected void SetOid(int nOid)
        {
            // Only the first call fixes the hash value. Later calls, including the
            // negative-to-positive change on commit, change OID but leave _originalOid alone.
            if (_originalOid == null)
            {
                if (nOid < 0)
                    if (!(this is Alias))  //without this the logs would be filled with alias's getting their OIDs set.
                        Logger.DoLog("Setting Hash code of {0} to {1}", ObjectTypeName, nOid);

                _originalOid = nOid;
            }

            if (this.OID != nOid)
            {
                // Going from 0 to an OID is the normal first assignment and is not logged. Only a
                // change from one non-zero OID to another is logged.
                if (this.OID != 0)
                {
                    Logger.DoLog("SetOid() updating OID from {0} to {1}", this.OID, nOid);
                }

                this.OID = nOid;
            }
        }
    }
}
