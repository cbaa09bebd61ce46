/*
 * Gantry is a read-only proxy object built from a gantry data contract. A constructor binds it to
 * a session and parent, copies the data in through LoadData and registers it in the parent's
 * sub-object cache. LoadData runs under LockObject. It resolves the OID, copies three integers and
 * rebuilds three child collections: locations, static cameras and support pin pickers. The public
 * finder methods add logging around the Internal* methods. Those check the gantry's own OID, then
 * search the three collections in a fixed order, then fall back to the On* hooks of the base
 * class.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    
    
    /// <summary>
    ///Defines a gantry object.
    ///</summary>
    [System.Serializable()]
    public sealed class Gantry : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo {

        #region IDeserializationCallback Members

        /// <summary>
        /// The runtime calls this after the whole serialized graph has been restored. The session
        /// is attached first because the cache registration below reads _session. Parents are
        /// restored last, after the object is back in the cache.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender) {
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
        	// If no session is being initialized, or the object is not a resource object, the
        	// cache registration is skipped, but parents are still restored.
        	if (_session != null && IsResourceObject) {
        		_session.ObjectCache.AddStaticNonServer(OID, this);
        	}
        	SetParentsAfterDeserialization();
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// The three collections stay null until LoadData runs. The constructor that takes only an
        /// association id never fills them, which is why every finder below checks them for null.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Location> _fieldLocations;
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<StaticCamera> _fieldStaticCameras;
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<StaticSupportPinPicker> _fieldSupportPinPickers;
        private int _fieldSubID = 0;
        /// <summary>
        /// The initial 1 matches the DefaultValue(1) on MaxHeadCount. LoadData overwrites it with
        /// the value from the data contract.
        /// </summary>
        private int _fieldMaxHeadCount = 1;
        private int _fieldStationPositionId = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance with no session, parent or data. The integer fields keep their
        /// initializer values (0, 1, 0) and the collections stay null.
        /// </summary>
        internal Gantry() {
        }

        /// <summary>
        /// The base call stores the session before LoadData runs, because LoadData reads
        /// SessionInstance for OID mapping and caching. The parent is set first. Registration in
        /// the parent's cache comes only after LoadData has assigned the OID and built the
        /// collections.
        /// </summary>
        internal Gantry(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) :
                base(session) {
            SetParent(parent, false);
            LoadData(data);
            // add to cache
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Marks the object as loaded without any data, so SubID, MaxHeadCount and
        /// StationPositionId keep 0, 1 and 0 and the three collection properties return null.
        /// Because IsLoaded is true, only a resource object would skip a later LoadData, and this
        /// constructor does not make one.
        /// </summary>
        internal Gantry(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) :
                base(session) {
            SetParent(parent, false);
            _aid = aid;
            IsLoaded = true;
            // add to cache
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the data constructor, but stores the association id after loading, so a value
        /// LoadData's base call may set for _aid is replaced by this one.
        /// </summary>
        internal Gantry(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) :
                base(session) {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            // add to cache
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The as-cast turns data of any other contract type, or null, into null, and the call then
        /// does nothing instead of throwing.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry temp = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry;
            if (temp != null) {
                LoadData(temp);
            }
        }

        /// <summary>
        /// Refreshes the proxy from a data contract while holding LockObject, so concurrent loads
        /// of the same gantry run one after another. data must not be null, because the log call
        /// already reads data.OID.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Gantry data) {
            lock (LockObject) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading Gantry with OID: {0}", data.OID);
                // A gantry that is already loaded and marked as a resource object ignores further
                // loads. Its fields and collections are not replaced, and the OID mapping below
                // does not run.
                if (IsLoaded && IsResourceObject) {
                    return ;
                }
                // IsLoaded stays false until the end. If anything below throws, the object is left
                // marked as not loaded.
                IsLoaded = false;
                // If the oid is negative, the server this is for has already been created, attempt to update the object
                if (data.OID < 0) {
                    if (SessionInstance.MapOids.ContainsKey(data.OID)) {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // update the oid of this object
                SetOid(data.OID);
                // The three integers are copied as received. MaxHeadCount is not checked against
                // its RangeValue(0, 1000) attribute here.
                _fieldSubID = data.SubID;
                _fieldMaxHeadCount = data.MaxHeadCount;
                _fieldStationPositionId = data.StationPositionId;
                // load the data from the base
                base.LoadData(data);
                // After the base load, the object becomes a resource object and is cached under
                // its possibly remapped OID. From then on, the early return above makes later
                // LoadData calls no-ops.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                // A new ListProxy is created on every load, even when data.Locations is null. The
                // property is therefore non-null after a load, and earlier entries are dropped
                // rather than merged.
                _fieldLocations = new Architecture.Collections.ListProxy<Location>(SessionInstance, this, false, false);
                if (data.Locations != null) {
                    foreach (Contracts.Data.Business.Objects.Location dataObject in data.Locations) {
                        // The helper gets the session, the contract item and the target
                        // collection, and returns the proxy instance that is then appended with
                        // AddInternal at position -1. Items are added in the order of the contract
                        // list.
                        Location tempLocation = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.Location, Location>(SessionInstance, dataObject, this._fieldLocations);
                        _fieldLocations.AddInternal(tempLocation, -1);
                    }
                }
                // Built like Locations: a fresh collection on each load, filled from
                // data.StaticCameras when that list is not null.
                _fieldStaticCameras = new Architecture.Collections.ListProxy<StaticCamera>(SessionInstance, this, false, false);
                if (data.StaticCameras != null) {
                    foreach (Contracts.Data.Business.Objects.StaticCamera dataObject in data.StaticCameras) {
                        StaticCamera tempStaticCamera = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.StaticCamera, StaticCamera>(SessionInstance, dataObject, this._fieldStaticCameras);
                        _fieldStaticCameras.AddInternal(tempStaticCamera, -1);
                    }
                }
                // Built the same way from data.SupportPinPickers. A null list leaves an empty,
                // non-null collection.
                _fieldSupportPinPickers = new Architecture.Collections.ListProxy<StaticSupportPinPicker>(SessionInstance, this, false, false);
                if (data.SupportPinPickers != null) {
                    foreach (Contracts.Data.Business.Objects.StaticSupportPinPicker dataObject in data.SupportPinPickers) {
                        StaticSupportPinPicker tempStaticSupportPinPicker = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.StaticSupportPinPicker, StaticSupportPinPicker>(SessionInstance, dataObject, this._fieldSupportPinPickers);
                        _fieldSupportPinPickers.AddInternal(tempStaticSupportPinPicker, -1);
                    }
                }
                // The object is marked loaded only after all three collections have been filled.
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Does nothing. The gantry's values change only through LoadData or LoadDataFromBase.
        /// </summary>
        public override void Reload() {
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///Read only.  Link to associated station location (where pickup operations will be performed).
        ///</summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read only.  Link to associated station location (where pickup operations will be performed)." +
            "")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("Location", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Location> Locations {
            get {
                // Returns null until a LoadData has run, for example on an object made by the
                // association-id constructor.
                return _fieldLocations;
            }
        }

        /// <summary>
        ///Read only.  Link to a list of StaticCamera objects, which contain information about the
        ///position of a camera.
        ///</summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Read only.  Link to a list of StaticCamera objects, which contain information about th" +
            "e " +
            "position of a camera.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("StaticCamera", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<StaticCamera> StaticCameras {
            get {
                return _fieldStaticCameras;
            }
        }

        /// <summary>
        ///For internal use.  Use when working with restrictions, which store information
        ///about interoperability relationships between equipment (e.g., which TableTypes are
        ///allowed for each StationType). Read only.
        ///</summary>
        [System.ComponentModel.DefaultValue(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("For internal use.  Use when working with restrictions, which store information " +
            "about interoperability relationships between equipment (e.g., which TableTypes" +
            " are allowed for each StationType). Read only.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int SubID {
            get {
                // Copied from the data contract in LoadData. It is 0 until a load supplies another
                // value.
                return _fieldSubID;
            }
        }

        /// <summary>
        ///Defines the maximum number of heads that can be mounted on the gantry.
        ///</summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 1000)]
        [System.ComponentModel.DefaultValue(1)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Defines the maximum number of heads that can be mounted on the gantry.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int MaxHeadCount {
            get {
                // Holds whatever LoadData received, or 1 if no data was loaded.
                return _fieldMaxHeadCount;
            }
        }

        /// <summary>
        ///The position id of the gantry, that is used on the station software
        ///</summary>
        [System.ComponentModel.DefaultValue(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("The position id of the gantry, that is used on the station software")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public int StationPositionId {
            get {
                // Copied from data.StationPositionId in LoadData. It is 0 before any load.
                return _fieldStationPositionId;
            }
        }

        /// <summary>
        ///Contains all configurable support pin pickers.
        ///</summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Contains all configurable support pin pickers.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("StaticSupportPinPicker", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<StaticSupportPinPicker> SupportPinPickers {
            get {
                // Null before the first load. After a load it is the ListProxy that LoadData built
                // most recently.
                return _fieldSupportPinPickers;
            }
        }

        #endregion

        #region Proxy Operations

        /// <summary>
        /// Asks SessionManager for a service channel of type IGantry under the key "IGantry" for
        /// this gantry's session. It is requested again on every call.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGantry GetChannel() {
            return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGantry>(@"IGantry", this.SessionInstance);
        }

        /// <summary>
        /// Exposes the IGantry channel as an untyped object through the IProxy interface.
        /// </summary>
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy() {
            return this.GetChannel();
        }

        #endregion

        #region Finders

        #region FindObject/FindObjectDeep Overrides

        /// <summary>
        /// Wraps InternalFindObject with start, error and result logging. Errors are logged and
        /// rethrown with throw, so the original stack trace is kept.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid) {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retval = null;
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Gantry[{1}]:FindObject({0})", nOid, this.OID);
            }
            try {
                retval = this.InternalFindObject(nOid);
            } catch (System.Exception exception) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                throw ;
            } finally {
                // The finally block also runs when the search throws. retval is then null, so a
                // failed search is logged as "did not find" as well.
                if ((retval != null)) {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{2}].FindObject({0}) found object type: {1}", nOid, retval.GetType().Name, this.OID);
                }
                else {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            return retval;
        }

        /// <summary>
        /// The same logging wrapper as FindObject, around the deep search that also looks inside
        /// the three collections.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid) {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retval = null;
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Gantry[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }
            try {
                retval = this.InternalFindObjectDeep(nOid);
            } catch (System.Exception exception) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                throw ;
            } finally {
                if ((retval != null)) {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retval.GetType().Name, this.OID);
                }
                else {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            return retval;
        }

        /// <summary>
        /// The argument is checked before anything else, so a null dictionary throws
        /// ArgumentNullException before any logging. The final log reports the dictionary's total
        /// count, including entries the caller had already added.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects) {
            if ((dictServerObjects == null)) {
                throw new System.ArgumentNullException("dictServerObjects");
            }
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Gantry[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }
            try {
                // InternalGetChildServerObjects is empty in this class, so this call leaves
                // dictServerObjects unchanged.
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            } catch (System.Exception exception) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                throw ;
            } finally {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Unlike the other wrappers, this one logs only failures. Because
        /// InternalGetChildSubObjects is empty here, childObjects comes back unchanged.
        /// </summary>
        public override void GetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects) {
            if ((childObjects == null)) {
                throw new System.ArgumentNullException("childObjects");
            }
            try {
                this.InternalGetChildSubObjects(childObjects);
            } catch (System.Exception exception) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                throw ;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject, which searches only the collections'
        /// contents and the base hook, never the gantry's own OID.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId) {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retval = null;
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Gantry[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }
            try {
                retval = this.InternalFindServerObject(nServerObjectId);
            } catch (System.Exception exception) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                throw ;
            } finally {
                if ((retval != null)) {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retval.GetType().Name, this.OID);
                }
                else {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
            return retval;
        }

        /// <summary>
        /// Logging wrapper around InternalIsReferencedInHierarchy. If the check throws, the finally
        /// block logs "returning: False" before the exception propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid) {
            bool retval = false;
            if ((Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting Gantry[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }
            try {
                retval = this.InternalIsReferencedInHierarchy(nOid);
            } catch (System.Exception exception) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, exception);
                throw ;
            } finally {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retval, this.OID);
            }
            return retval;
        }

        #endregion

        #region Undo

        /// <summary>
        /// Reads only the first UndoProperty of the operation. None of this class's properties has
        /// a setter, so the switch has no cases of its own. Every property id goes to OnCustomUndo,
        /// and the value it returns is written back into the undo state.
        /// </summary>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(Architecture.Rollback.UndoOperation operation) {
            Architecture.Rollback.UndoProperty state = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propId;
            object newValue;
            propId = state.Id;
            newValue = state.Value;
        	switch (propId) {
            	default :
            		newValue = OnCustomUndo(propId, newValue);
            		break;
            }
            state.Value = newValue;
        }

        #endregion

        #region Internal Finders for Proxy Aggregation

        /// <summary>
        /// The shallow search matches only the gantry's own OID and otherwise defers to
        /// OnInternalFindObject. Unlike InternalFindObjectDeep, it does not look into the three
        /// collections.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid) {
            try {
                if ((this.OID == nOid)) {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retval = null;
                retval = this.OnInternalFindObject(nOid);
                return retval;
            } catch (System.Exception e) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw ;
            }
        }

        /// <summary>
        /// The first match wins, in this order: the gantry itself, then Locations, then
        /// StaticCameras, then SupportPinPickers, then the base hook. If an OID occurs in two
        /// collections, the earlier collection's object is returned.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid) {
            try {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retval = null;
                if ((this.OID == nOid)) {
                    return this;
                }
                if ((this._fieldLocations != null)) {
                    // The items inside the collection are searched first. Only if none matches is
                    // the collection's own OID compared below, because a ListProxy is itself an
                    // IObject that can be looked up.
                    retval = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldLocations).InternalFindObjectDeep(nOid);
                    if ((retval != null)) {
                        return retval;
                    }
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this._fieldLocations).OID == nOid)) {
                        return this._fieldLocations;
                    }
                }
                // Same two-step check for the camera collection: its contents first, then the
                // collection's own OID.
                if ((this._fieldStaticCameras != null)) {
                    retval = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldStaticCameras).InternalFindObjectDeep(nOid);
                    if ((retval != null)) {
                        return retval;
                    }
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this._fieldStaticCameras).OID == nOid)) {
                        return this._fieldStaticCameras;
                    }
                }
                // Same two-step check for the support pin picker collection, the last one searched
                // before the base hook.
                if ((this._fieldSupportPinPickers != null)) {
                    retval = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldSupportPinPickers).InternalFindObjectDeep(nOid);
                    if ((retval != null)) {
                        return retval;
                    }
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this._fieldSupportPinPickers).OID == nOid)) {
                        return this._fieldSupportPinPickers;
                    }
                }
                // Reached only when neither the gantry, nor any collection, nor any collection
                // item matched.
                retval = this.OnInternalFindObjectDeep(nOid);
                return retval;
            } catch (System.Exception e) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw ;
            }
        }

        /// <summary>
        /// No self-check is made here, and the collections' own OIDs are not compared. Only the
        /// items inside the three collections are searched, in the same order as the deep search,
        /// and then the base hook.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId) {
            try {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject retval = null;
                if ((this._fieldLocations != null)) {
                    retval = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldLocations).InternalFindServerObject(nServerObjectId);
                    if ((retval != null)) {
                        return retval;
                    }
                }
                if ((this._fieldStaticCameras != null)) {
                    retval = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldStaticCameras).InternalFindServerObject(nServerObjectId);
                    if ((retval != null)) {
                        return retval;
                    }
                }
                if ((this._fieldSupportPinPickers != null)) {
                    retval = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldSupportPinPickers).InternalFindServerObject(nServerObjectId);
                    if ((retval != null)) {
                        return retval;
                    }
                }
                retval = this.OnInternalFindServerObject(nServerObjectId);
                return retval;
            } catch (System.Exception e) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw ;
            }
        }

        /// <summary>
        /// Adds nothing to dictServerObjects, so the public wrapper returns the dictionary as the
        /// caller passed it.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects) {
        }

        /// <summary>
        /// Adds nothing to childObjects. Items in the three collections are not reported through
        /// this method.
        /// </summary>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects) {
        }

        /// <summary>
        /// Answers true on the first hit, in the same order as InternalFindObjectDeep: own OID,
        /// then each collection's contents, then that collection's own OID, and finally
        /// OnInternalIsReferencedInHierarchy. A null collection is skipped, so an unloaded gantry
        /// checks only its own OID and the hook.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid) {
            try {
                if ((this.OID == nOid)) {
                    return true;
                }
                if ((this._fieldLocations != null)) {
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldLocations).InternalIsReferencedInHierarchy(nOid) == true)) {
                        return true;
                    }
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this._fieldLocations).OID == nOid)) {
                        return true;
                    }
                }
                if ((this._fieldStaticCameras != null)) {
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldStaticCameras).InternalIsReferencedInHierarchy(nOid) == true)) {
                        return true;
                    }
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this._fieldStaticCameras).OID == nOid)) {
                        return true;
                    }
                }
                if ((this._fieldSupportPinPickers != null)) {
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldSupportPinPickers).InternalIsReferencedInHierarchy(nOid) == true)) {
                        return true;
                    }
                    if ((((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)this._fieldSupportPinPickers).OID == nOid)) {
                        return true;
                    }
                }
                return this.OnInternalIsReferencedInHierarchy(nOid);
            } catch (System.Exception e) {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Gantry.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw ;
            }
        }
        #endregion
        #endregion
    }
}
