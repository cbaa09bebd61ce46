using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using LocationData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Location;
    using StaticTableData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticTable;
    using StaticCameraData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticCamera;
    using StaticNozzleChangerData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticNozzleChanger;
    using StaticAttachableHeadData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead;
    
    /// <summary>
    /// A location of a station, holding its static tables, cameras, nozzle changers and attachable heads.
    /// </summary>
    [Serializable]
    public sealed class Location : NonServerObjectBase
        , IDeserializationCallback
        , IProxy
        , IUndo {
        #region Private Fields
        private int _fieldMCLocationID = 0;
        private int _fieldSubID = 0;
        private global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location _fieldLocationType = global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location.FrontLeft;
        private bool _fieldSupportsTableDeconfiguration = false;
        private ListProxy<StaticTable> _fieldStaticTables;
        private ListProxy<StaticCamera> _fieldStaticCameras;
        private ListProxy<StaticNozzleChanger> _fieldStaticNozzleChangers;
        private ListProxy<StaticAttachableHead> _fieldStaticAttachableHeads;
        #endregion
        #region .Ctors
        /// <summary>
        /// Default ctor (deserialization).
        /// </summary>
        internal Location() {
        }
        
        /// <summary>
        /// Called by proxy objects when there is a serverside object.
        /// </summary>
        /// <param name="data">The <see cref="LocationData"/>.</param>
        /// <param name="parent">The parent <see cref="LineBase"/>.</param>
        /// <param name="session">The <see cref="Session"/> the object belongs to.</param>
        internal Location(LocationData data, IObject parent, Session session) : base(session) {
            // The parent is set without its side effects (false) before LoadData runs, because
            // loading and the sub-object cache registration both expect the parent to be known
            // already.
            SetParent(parent, false);
            LoadData(data);
            // The object is registered with the parent's sub-object cache only after the data is
            // loaded, so it is never findable with an unset OID.
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Called by proxy objects when there is a serverside object.
        /// </summary>
        /// <param name="parent">The parent <see cref="LineBase"/>.</param>
        /// <param name="aid">The <see cref="IObject.AID"/> for the object.</param>
        /// <param name="session">The <see cref="Session"/> the object belongs to.</param>
        internal Location(IObject parent, AssociationId aid, Session session) : base(session) {
            SetParent(parent, false);
            // This constructor loads no data but is still marked as loaded. Its lists stay null
            // until LoadData runs, and the find methods skip null lists.
            _aid = aid;
            // Setting IsLoaded here means a later LoadData returns early if the object is also a
            // resource object.
            this.IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Called by proxy objects when there is a serverside object.
        /// </summary>
        /// <param name="data">The <see cref="LocationData"/>.</param>
        /// <param name="parent">The parent <see cref="LineBase"/>.</param>
        /// <param name="aid">The <see cref="IObject.AID"/> for the object.</param>
        /// <param name="session">The <see cref="Session"/> the object belongs to.</param>
        internal Location(LocationData data, IObject parent, AssociationId aid, Session session) : base(session) {
            SetParent(parent, false);
            LoadData(data);
            // The aid is assigned after LoadData, so the value passed in wins over anything
            // LoadData or the base load sets.
            _aid = aid;
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Loads the object data from an <see cref="ObjectBase"/> instance.
        /// </summary>
        /// <param name="data">
        /// The <see cref="ObjectBase"/> data. 
        /// </param>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
            // Data of any other type is ignored without an error, and null is ignored the same
            // way.
            LocationData castedData = data as LocationData;
            if(castedData != default(LocationData)) {
                LoadData(castedData);
            }
        }
        
        /// <summary>
        /// Loads the object's data.
        /// </summary>
        /// <param name="data">
        /// The data - <see cref="LocationData"/>. 
        /// </param>
        internal void LoadData(LocationData data) {
            // The whole load runs under LockObject, so no other thread sees a half-filled
            // Location, and no caller sees IsLoaded true before every list is rebuilt.
            lock(this.LockObject) {
                Logger.DoLog("Loading Location with OID: {0}", data.OID);
                // A resource object that is already loaded is never reloaded. Every later call
                // returns here, so data from a second server response is ignored once the first
                // load has finished.
                if (this.IsLoaded && this.IsResourceObject) {
                    return;
                }
                // IsLoaded stays false from here until the last list is filled. A throw part way
                // through leaves the object marked as not loaded.
                this.IsLoaded = false;
                // A negative OID is mapped to its entry in MapOids before it is stored. A negative
                // OID with no entry in the map is kept unchanged.
                if(data.OID < 0) {
                    if(SessionInstance.MapOids.ContainsKey(data.OID)) {
                        // This writes the mapped OID back into the incoming data object, so the
                        // caller's LocationData is changed as well.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be set before AddStaticNonServer below, because the cache entry is
                // keyed by it.
                SetOid(data.OID);
                _fieldMCLocationID = data.MCLocationID;
                _fieldSubID = data.SubID;
                // LocationType_Int is cast straight to the enum and never range-checked. A number
                // with no named member is stored as it is.
                _fieldLocationType = (global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location)data.LocationType_Int;
                _fieldSupportsTableDeconfiguration = data.SupportsTableDeconfiguration;
                // base.LoadData runs before SetAsResourceObject and before the lists are built.
                // Any OnLoadData override, such as the one filling StaticNozzleChangers2,
                // therefore runs while these four lists still hold their previous contents or are
                // null.
                base.LoadData(data);
                SetAsResourceObject();
                // The object is registered in the static non-server cache under its OID before its
                // child lists exist. A lookup through the cache during this load returns a
                // Location whose lists are not yet rebuilt.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                // Each list is created anew on every load, so earlier children are dropped rather
                // than merged. A null collection in the data leaves an empty list, not a null one.
                _fieldStaticTables = new ListProxy<StaticTable>(SessionInstance, this, false, false);
                if(data.StaticTables != null) {
                    foreach(StaticTableData itemStaticTables in data.StaticTables) {
                        // GetOrCreateStaticNonserver is given the new list as the owner. A child
                        // may be an instance taken from the cache, so the same child object can be
                        // shared with whatever else already holds it.
                        StaticTable objectStaticTables = ObjectInstanceHelper.GetOrCreateStaticNonserver<StaticTableData, StaticTable>(SessionInstance, itemStaticTables, _fieldStaticTables);
                        _fieldStaticTables.AddInternal(objectStaticTables);
                    }
                }
                _fieldStaticCameras = new ListProxy<StaticCamera>(SessionInstance, this, false, false);
                if(data.StaticCameras != null) {
                    foreach(StaticCameraData itemStaticCameras in data.StaticCameras) {
                        StaticCamera objectStaticCameras = ObjectInstanceHelper.GetOrCreateStaticNonserver<StaticCameraData, StaticCamera>(SessionInstance, itemStaticCameras, _fieldStaticCameras);
                        _fieldStaticCameras.AddInternal(objectStaticCameras);
                    }
                }
                _fieldStaticNozzleChangers = new ListProxy<StaticNozzleChanger>(SessionInstance, this, false, false);
                if(data.StaticNozzleChangers != null) {
                    foreach(StaticNozzleChangerData itemStaticNozzleChangers in data.StaticNozzleChangers) {
                        StaticNozzleChanger objectStaticNozzleChangers = ObjectInstanceHelper.GetOrCreateStaticNonserver<StaticNozzleChangerData, StaticNozzleChanger>(SessionInstance, itemStaticNozzleChangers, _fieldStaticNozzleChangers);
                        _fieldStaticNozzleChangers.AddInternal(objectStaticNozzleChangers);
                    }
                }
                _fieldStaticAttachableHeads = new ListProxy<StaticAttachableHead>(SessionInstance, this, false, false);
                if(data.StaticAttachableHeads != null) {
                    foreach(StaticAttachableHeadData itemStaticAttachableHeads in data.StaticAttachableHeads) {
                        StaticAttachableHead objectStaticAttachableHeads = ObjectInstanceHelper.GetOrCreateStaticNonserver<StaticAttachableHeadData, StaticAttachableHead>(SessionInstance, itemStaticAttachableHeads, _fieldStaticAttachableHeads);
                        _fieldStaticAttachableHeads.AddInternal(objectStaticAttachableHeads);
                    }
                }
                this.IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Loads the additional data of the object.
        /// </summary>
        /// <param name="dataObjectBase">
        /// The data - <see cref="LocationData"/>. 
        /// </param>
        protected override void OnLoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase) {
            // This is a hard cast, so passing data that is not a LocationData throws
            // InvalidCastException. LoadDataFromBase, by contrast, skips such data quietly.
            LocationData castedData = (LocationData)dataObjectBase;
            // The second row of nozzle changers is filled here and not in LoadData. It is rebuilt
            // on each base load in the same way as the other lists, and it is left empty when the
            // data has none.
            StaticNozzleChangers2 = new ListProxy<StaticNozzleChanger>(SessionInstance, this, false, false);
            if(castedData.StaticNozzleChangers2 != null) {
                foreach(StaticNozzleChangerData itemStaticNozzleChangers2 in castedData.StaticNozzleChangers2) {
                    StaticNozzleChanger objectStaticNozzleChangers2 = ObjectInstanceHelper.GetOrCreateStaticNonserver<StaticNozzleChangerData, StaticNozzleChanger>(SessionInstance, itemStaticNozzleChangers2, StaticNozzleChangers2);
                    StaticNozzleChangers2.AddInternal(objectStaticNozzleChangers2);
                }
            }
        }
        
        /// <summary>
        /// Called after the object is deserialized.
        /// </summary>
        /// <param name="sender">
        /// The sending instance. 
        /// </param>
        void IDeserializationCallback.OnDeserialization(object sender) {
            // The session comes from the session currently being deserialized. It must be set
            // before the cache registration below, which reads _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put back into the static cache after deserialization. A
            // null session skips the registration but still restores the parents.
            if(_session != null && IsResourceObject) {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            SetParentsAfterDeserialization();
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Read only.  Link to a list of associated StaticAttachableHeads, containing the operating range 
        /// of a particular head types per Location.Note: Based on station type, a Location contains a table, 
        /// a head, a nozzlechanger, and may contain cameras.  A station may have up to four locations (e.g., HS-50).  
        /// </summary>
        [Model(true), 
        Documentation(@"Read only.  Link to a list of associated StaticAttachableHeads, containing the operating range of a particular head types per Location.  Note: Based on station type, a Location contains a table, a head, a nozzlechanger, and may contain cameras.  A station may have up to four locations (e.g., HS-50)."),
        PropertyStereoType(Architecture.Types.PropertyType.Collection),
        CollectionType("StaticAttachableHead", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject), 
        System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ListProxy<StaticAttachableHead> StaticAttachableHeads {
            get { return _fieldStaticAttachableHeads; }
        }
        
        /// <summary>
        /// Read only.  Required for backward-compatibility with the Line Computer. 
        ///  
        /// </summary>
        [Model(true), 
        Documentation(@"Read only.  Required for backward-compatibility with the Line Computer."),
        PropertyStereoType(Architecture.Types.PropertyType.Primitive), 
        System.ComponentModel.DefaultValue(0)]
        public int MCLocationID {
            get { return _fieldMCLocationID; }
        }
        
        /// <summary>
        /// For internal use.  Use when working with restrictions, which store information about 
        /// interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). 
        /// Read only.
        /// </summary>
        [Model(true), 
        Documentation(@"For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only."),
        PropertyStereoType(Architecture.Types.PropertyType.Primitive), 
        System.ComponentModel.DefaultValue(0)]
        public int SubID {
            get { return _fieldSubID; }
        }
        
        /// <summary>
        /// Read only.  A location is a portion of a station where component pick up takes place.  Based on stationtype, 
        /// a location contains a table, a head, a nozzlechanger, and may contain cameras.  A station may have up to 
        /// four locations (e.g., HS-50).(FRONT_LEFT, FRONT_RIGHT, BACK_LEFT, BACK_RIGHT)
        /// </summary>
        [Model(true), 
        Documentation(@"Read only.  A location is a portion of a station where component pick up takes place.  Based on stationtype, a location contains a table, a head, a nozzlechanger, and may contain cameras.  A station may have up to four locations (e.g., HS-50).(FRONT_LEFT, FRONT_RIGHT, BACK_LEFT, BACK_RIGHT)"),
        System.ComponentModel.DefaultValue(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location.FrontLeft)]
        public global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.Location LocationType {
            get { return _fieldLocationType; }
        }
        
        /// <summary>
        /// Supports Table Deconfiguration
        /// </summary>
        [Model(true), 
        Documentation(@"Supports Table Deconfiguration"),
        PropertyStereoType(Architecture.Types.PropertyType.Primitive), 
        System.ComponentModel.DefaultValue(false)]
        public bool SupportsTableDeconfiguration {
            get { return _fieldSupportsTableDeconfiguration; }
        }
        
        /// <summary>
        /// A list of read-only offset information from the origin of a station type to the origin of a 
        /// table type in a specified Location.
        /// </summary>
        [Model(true), 
        Documentation(@"A list of read-only offset information from the origin of a station type to the origin of a table type in a specified Location."),
        PropertyStereoType(Architecture.Types.PropertyType.Collection),
        CollectionType("StaticTable", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject), 
        System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ListProxy<StaticTable> StaticTables {
            get { return _fieldStaticTables; }
        }
        
        /// <summary>
        /// Read only.  Link to a list of StaticCamera objects, which contain information about the 
        /// position of a camera.
        /// </summary>
        [Model(true), 
        Documentation(@"Read only.  Link to a list of StaticCamera objects, which contain information about the position of a camera."),
        PropertyStereoType(Architecture.Types.PropertyType.Collection),
        CollectionType("StaticCamera", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject), 
        System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ListProxy<StaticCamera> StaticCameras {
            get { return _fieldStaticCameras; }
        }
        
        /// <summary>
        /// Link to a list of StaticNozzleChangers per Location.Note: Based on station type, a Location contains 
        /// a table, a head, a nozzlechanger, and may contain cameras.  A station may have up to four locations (e.g., HS-50).
        /// </summary>
        [Model(true), 
        Documentation(@"Link to a list of StaticNozzleChangers per Location.Note: Based on station type, a Location contains a table, a head, a nozzlechanger, and may contain cameras.  A station may have up to four locations (e.g., HS-50)."),
        PropertyStereoType(Architecture.Types.PropertyType.Collection),
        CollectionType("StaticNozzleChanger", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject), 
        System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ListProxy<StaticNozzleChanger> StaticNozzleChangers {
            get { return _fieldStaticNozzleChangers; }
        }
        
        /// <summary>
        /// Link to a list of 2nd row StaticNozzleChangers per Location.
        /// </summary>
        [Model(true), 
        Documentation(@"Link to a list of 2nd row StaticNozzleChangers per Location."),
        System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ListProxy<StaticNozzleChanger> StaticNozzleChangers2 {
            // StaticNozzleChangers2 is not searched by any of the find or reference methods in
            // this class. Only the four backing-field lists are searched.
            get;
            private set;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// IObjectProxy.Reload implementation. Reloads all data of this object.
        /// </summary>
        public override void Reload() {
        }
        
        /// <summary>
        /// Locates an object in this hierarchy.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object to be located. 
        /// </param>
        /// <returns>
        /// The object having that OID or null if none was found. 
        /// </returns>
        public override IObject FindObject(int nOid) {
            IObject foundObject = null;
            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Location[{1}]:FindObject({0})", nOid, OID);
            }
            // FindObject only wraps InternalFindObject with logging. Any exception is logged and
            // rethrown unchanged.
            try {
                foundObject = InternalFindObject(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Location.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                // The result is logged in finally, so on an exception it is logged as "did not
                // find" after the error entry.
                if(foundObject != null) {
                    Logger.DoLog("Location[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                } else {
                    Logger.DoLog("Location[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }
        
        /// <summary>
        /// Locates an object in this hierarchy, including deep composition search.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object to be located. 
        /// </param>
        /// <returns>
        /// The object having that OID or null if none was found. 
        /// </returns>
        public override IObject FindObjectDeep(int nOid) {
            IObject foundObject = null;
            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Location[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Location.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if(foundObject != null) {
                    Logger.DoLog("Location[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                } else {
                    Logger.DoLog("Location[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }
        
        /// <summary>
        /// Returns all serverobjects in the child hierarchy, dependent on the hold level.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">
        /// If set to true only loaded objects are included. 
        /// </param>
        /// <param name="nHierarchyLevel">
        /// Level of the hierarchy that should be searched. 
        /// </param>
        /// <param name="dictServerObjects">
        /// Dictionary of ServerObject and its hierarchy level.
        /// </param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects) {
            // This check runs before the try, so a null dictionary throws without an error log.
            // The finally block relies on the dictionary being non-null to read Count.
            if(dictServerObjects == null) {
                throw new ArgumentNullException("dictServerObjects");
            }
            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Location[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try {
                // InternalGetChildServerObjects is empty for Location, so the dictionary is
                // returned unchanged and the count that is logged is whatever the caller passed
                // in.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception ex) {
                Logger.DoLog("Location.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                Logger.DoLog("Location[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        
        /// <summary>
        /// Fills the list with all child objects regardless of being composition or aggregation.
        /// </summary>
        /// <param name="childObjects">
        /// A list to be filled with child objects. 
        /// </param>
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects) {
            if(childObjects == null) {
                throw new ArgumentNullException("childObjects");
            }
            try {
                // InternalGetChildSubObjects is empty, so the list is never filled here.
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception ex) {
                Logger.DoLog("Location.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Locates a server object in this hierarchy.
        /// </summary>
        /// <param name="nServerObjectId">
        /// The OID of the object to be located. 
        /// </param>
        /// <returns>
        /// The object having that OID or null if none was found. 
        /// </returns>
        public override IObject FindServerObject(int nServerObjectId) {
            IObject foundObject = null;
            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Location[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch(Exception ex) {
                Logger.DoLog("Location.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                if(foundObject != null) {
                    Logger.DoLog("Location[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                } else {
                    Logger.DoLog("Location[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }
        
        /// <summary>
        /// Checks if an object having the given OID is referenced in the object hierarchy below this object.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object. 
        /// </param>
        /// <returns>
        /// True if an object with the OID given is in the object hierarchy below this object. 
        /// </returns>
        public override bool IsReferencedInHierarchy(int nOid) {
            bool isReferenced = false;
            if(Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Location[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try {
                isReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Location.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally {
                Logger.DoLog("Location[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, isReferenced, OID);
            }
            return isReferenced;
        }
        #endregion
        #region IProxy Members
        /// <summary>
        /// Returns the proxy that should be the target for proxy commands.
        /// </summary>
        /// <returns>The internal object.</returns>
        private Contracts.Service.Business.Objects.ILocation GetChannel() {
            // A channel is fetched per call for the ILocation contract of this object's session.
            // No channel is cached by this class.
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.ILocation>("ILocation", this.SessionInstance);
        }
        /// <summary>
        /// Returns the internal channel.
        /// </summary>
        /// <returns>The server channel.</returns>
        object IProxy.GetProxy() {
            return GetChannel();
        }
        #endregion
        #region Internal Methods
        /// <summary>
        /// Locates an object in this hierarchy.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object to be located. 
        /// </param>
        /// <returns>
        /// The object having that OID or null if none was found. 
        /// </returns>
        public override IObject InternalFindObject(int nOid) {
            try {
                // The shallow search matches only this object's own OID. Child lists are left to
                // OnInternalFindObject.
                if(OID == nOid) {
                    return this;
                } else {
                    IObject foundObject = null;
                    foundObject = OnInternalFindObject(nOid);
                    return foundObject;
                }
            }
            catch(Exception ex) {
                Logger.DoLog("Location.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Locates an object in this hierarchy, including deep composition search.
        /// Deep composition search means including the full composition 
        /// hierarchy in the search just like as if the object was 
        /// in a list and would be found by finding its parent.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object to be located. 
        /// </param>
        /// <returns>
        /// The object having that OID or null if none was found. 
        /// </returns>
        public override IObject InternalFindObjectDeep(int nOid) {
            try {
                IObject foundObject = null;
                if(OID == nOid) {
                    return this;
                } else {
                    // Each list is searched before its own OID is compared, so a child whose OID
                    // equals the list's OID is returned in place of the list. The order tables,
                    // cameras, nozzle changers, heads decides which match wins when OIDs repeat.
                    if(_fieldStaticTables != default(ListProxy<StaticTable>)) {
                        foundObject = ((InternalIObject)_fieldStaticTables).InternalFindObjectDeep(nOid);
                        if(foundObject != default(IObject)) {
                            return foundObject;
                        } else {
                            if(((IObject)_fieldStaticTables).OID == nOid)
                                return _fieldStaticTables;
                        }
                    }
                    if(_fieldStaticCameras != default(ListProxy<StaticCamera>)) {
                        foundObject = ((InternalIObject)_fieldStaticCameras).InternalFindObjectDeep(nOid);
                        if(foundObject != default(IObject)) {
                            return foundObject;
                        } else {
                            if(((IObject)_fieldStaticCameras).OID == nOid)
                                return _fieldStaticCameras;
                        }
                    }
                    if(_fieldStaticNozzleChangers != default(ListProxy<StaticNozzleChanger>)) {
                        foundObject = ((InternalIObject)_fieldStaticNozzleChangers).InternalFindObjectDeep(nOid);
                        if(foundObject != default(IObject)) {
                            return foundObject;
                        } else {
                            if(((IObject)_fieldStaticNozzleChangers).OID == nOid)
                                return _fieldStaticNozzleChangers;
                        }
                    }
                    if(_fieldStaticAttachableHeads != default(ListProxy<StaticAttachableHead>)) {
                        foundObject = ((InternalIObject)_fieldStaticAttachableHeads).InternalFindObjectDeep(nOid);
                        if(foundObject != default(IObject)) {
                            return foundObject;
                        } else {
                            if(((IObject)_fieldStaticAttachableHeads).OID == nOid)
                                return _fieldStaticAttachableHeads;
                        }
                    }
                    // The hook runs only when no list matched, so overrides cannot shadow a child
                    // found in the lists.
                    foundObject = OnInternalFindObjectDeep(nOid);
                    return foundObject;
                }
            }
            catch(Exception ex) {
                Logger.DoLog("Location.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Locates an object in this hierarchy. If this object is 
        /// no server object it goes up the hierarchy until a server object is found. 
        /// </summary>
        /// <param name="nServerObjectId">
        /// The OID of the object to be located. 
        /// </param>
        /// <returns>
        /// The object having that OID or null if none was found. 
        /// </returns>
        public override IObject InternalFindServerObject(int nServerObjectId) {
            // Unlike InternalFindObject, this never compares this object's own OID, because a
            // Location is not a server object. It compares neither a list's own OID; only the
            // lists' search results are returned.
            try {
                IObject foundObject = null;
                if(_fieldStaticTables != default(ListProxy<StaticTable>)) {
                    foundObject = ((InternalIObject)_fieldStaticTables).InternalFindServerObject(nServerObjectId);
                    if(foundObject != default(IObject)) {
                        return foundObject;
                    }
                }
                if(_fieldStaticCameras != default(ListProxy<StaticCamera>)) {
                    foundObject = ((InternalIObject)_fieldStaticCameras).InternalFindServerObject(nServerObjectId);
                    if(foundObject != default(IObject)) {
                        return foundObject;
                    }
                }
                if(_fieldStaticNozzleChangers != default(ListProxy<StaticNozzleChanger>)) {
                    foundObject = ((InternalIObject)_fieldStaticNozzleChangers).InternalFindServerObject(nServerObjectId);
                    if(foundObject != default(IObject)) {
                        return foundObject;
                    }
                }
                if(_fieldStaticAttachableHeads != default(ListProxy<StaticAttachableHead>)) {
                    foundObject = ((InternalIObject)_fieldStaticAttachableHeads).InternalFindServerObject(nServerObjectId);
                    if(foundObject != default(IObject)) {
                        return foundObject;
                    }
                }
                // The fallback hook is consulted last, so a hit in any list wins over it.
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch(Exception ex) {
                Logger.DoLog("Location.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>
        /// Returns all serverobjects in the child hieararchy, dependent on the hold level
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">
        /// if set to true [b only include loaded]. 
        /// </param>
        /// <param name="nHierarchyLevel">
        /// Level of the hierarchy that should be searched. 0 means just its child objects, 
        /// 1 means its child objects and the child objects of these etc. . 
        /// </param>
        /// <param name="dictServerObjects">
        /// Dictionary of ServerObject and its hierarchy level.
        /// </param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects) {
        }
        
        /// <summary>
        /// Fills the list @ref out_listChildObjects with all child objects regardless of being composition 
        /// or aggregation.
        /// </summary>
        /// <param name="childObjects">
        /// A list to be filled with child objects. 
        /// </param>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects) {
        }
        
        /// <summary>
        /// Checks if an object having the OID @ref nOid is referenced in the object hierarchy
        /// below this object.
        /// </summary>
        /// <param name="nOid">
        /// The OID of the object. 
        /// </param>
        /// <returns>
        /// True if an object with the OID given is in the object hierarchy below this object. 
        /// </returns>
        public override bool InternalIsReferencedInHierarchy(int nOid) {
            try {
                // This follows the same order and null-skipping as InternalFindObjectDeep, so a
                // true result here means that search would find the same OID, unless the hook
                // differs.
                if(OID == nOid) {
                    return true;
                }
                if(_fieldStaticTables != default(ListProxy<StaticTable>)) {
                    if(((InternalIObject)_fieldStaticTables).InternalIsReferencedInHierarchy(nOid)) {
                        return true;
                    } else {
                        if(((IObject)_fieldStaticTables).OID == nOid) {
                            return true;
                        }
                    }
                }
                if(_fieldStaticCameras != default(ListProxy<StaticCamera>)) {
                    if(((InternalIObject)_fieldStaticCameras).InternalIsReferencedInHierarchy(nOid)) {
                        return true;
                    } else {
                        if(((IObject)_fieldStaticCameras).OID == nOid) {
                            return true;
                        }
                    }
                }
                if(_fieldStaticNozzleChangers != default(ListProxy<StaticNozzleChanger>)) {
                    if(((InternalIObject)_fieldStaticNozzleChangers).InternalIsReferencedInHierarchy(nOid)) {
                        return true;
                    } else {
                        if(((IObject)_fieldStaticNozzleChangers).OID == nOid) {
                            return true;
                        }
                    }
                }
                if(_fieldStaticAttachableHeads != default(ListProxy<StaticAttachableHead>)) {
                    if(((InternalIObject)_fieldStaticAttachableHeads).InternalIsReferencedInHierarchy(nOid)) {
                        return true;
                    } else {
                        if(((IObject)_fieldStaticAttachableHeads).OID == nOid) {
                            return true;
                        }
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex) {
                Logger.DoLog("Location.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
        #region IUndo Members
        /// <summary>
        /// Undoes the change.
        /// </summary>
        /// <param name="operation">
        /// The operation to be undone. 
        /// </param>
        void IUndo.Undo(UndoOperation operation) {
            // Only the first property of the operation is undone. Location defines no undoable
            // properties of its own, so every id goes to OnCustomUndo.
            UndoProperty undoItem = operation[0];
            PropertyId id = undoItem.Id;
            object undoValue = undoItem.Value;
            switch(id) {
                default : {
                    undoValue = OnCustomUndo(id, undoValue);
                    break;
                }
            }
            // The value returned by the hook is written back into the undo item, so the operation
            // carries the value the hook produced.
            undoItem.Value = undoValue;
        }
        #endregion
    }
}
