namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.ServiceModel;
    using System.Runtime.Serialization;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Proxies = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using DataObjects = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using ServiceObjects = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

    /// <summary>
    /// Class exhibits spatial and positional attributes of gantry heads that are required by Line Balancing, Simulation and devices optimizer.
    /// </summary>
    [Serializable]
    public sealed class HeadPosition
        : NonServerObjectBase, IDeserializationCallback
        , IProxy, IUndo
    {
        #region attributes

        #region nominalHeadHeight

        /// <summary>
        /// Gets nominalHeadHeight.  Usual height at which a head is mounted on a gantry above the conveyor lane's upper edge. This value is needed to calculate the head's Z position.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0)]
         [Documentation("Read only.   Usual height at which a head is mounted on a gantry above the conveyor lane's upper edge. This value is needed to calculate the head's Z position.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double NominalHeadHeight
        {
            [DebuggerStepThrough]
            get
            {
                // The value is set only by LoadData, and there is no public setter.
                return _fieldNominalHeadHeight;
            }
        }

        /// <summary>
        /// The value is 0 until data is loaded. The aid-only constructor never replaces it.
        /// </summary>
        private double _fieldNominalHeadHeight = default(double);

        #endregion


        #region cOClearance

        /// <summary>
        /// Gets COClearance.  Area from the top of the PCB clamps to the bottom of a head's placing diameter (including the nozzle).  Ensures the head does not contact placed components and dictates where in a Line tall components are placed.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0)]
         [Documentation("Read only.  Area from the top of the PCB clamps to the bottom of a head's placing diameter (including the nozzle).  Ensures the head does not contact placed components and dictates where in a Line tall components are placed.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double COClearance
        {
            [DebuggerStepThrough]
            get
            {
                return _fieldCOClearance;
            }
        }

        private double _fieldCOClearance = default(double);

        #endregion


        #region spatialCubes2
        [Documentation("Read only.  Associated collection of spatial cube objects.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        public DictionaryProxy<KeyValuePair<StaticSupportPinPickerTypeTravelRangeSelector, StaticTableTravelRangeSelector>, SpatialCube> SpatialCubes2
        {
            // The collection is null until the first load, and it is replaced on each load.
            [DebuggerStepThrough]
            get;
            [DebuggerStepThrough]
            private set;
        }
        #endregion

        #region parkPosition

        /// <summary>
        /// Gets ParkPosition.  Default position of the head before component handling operations.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0)]
         [Documentation("Read only.  Default position of the head before component handling operations.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double ParkPosition
        {
            [DebuggerStepThrough]
            get
            {
                return _fieldParkPosition;
            }
        }

        private double _fieldParkPosition = default(double);

        #endregion


        #region parkPosMin1Segment

        /// <summary>
        /// Gets ParkPosMin1Segment.  Waiting position of a revolver head that has one segment unmounted  (Useful for working with taller components).  The optimizer needs to know this position (as well as the normal parking position with all segments mounted) in order to calculate the maximum component height a head can work with without colliding with the board and / or the table(s) on F-machines.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0)]
         [Documentation("Read only.  Waiting position of a revolver head that has one segment unmounted  (Useful for working with taller components).  The optimizer needs to know this position (as well as the normal parking position with all segments mounted) in order to calculate the maximum component height a head can work with without colliding with the board and / or the table(s) on F-machines.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double ParkPosMin1Segment
        {
            [DebuggerStepThrough]
            get
            {
                return _fieldParkPosMin1Segment;
            }
        }

        private double _fieldParkPosMin1Segment = default(double);

        #endregion

        #region spatialCubes
        [Documentation("Read only.  Associated collection of spatial cube objects.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        public ListProxy<SpatialCube> SpatialCubes
        {
            // The collection is null until the first load, and it is replaced on each load.
            [DebuggerStepThrough]
            get;
            [DebuggerStepThrough]
            private set;
        }
        #endregion

        #region waitPositionX

        /// <summary>
        /// Gets WaitPositionX.  Waiting position of a head (along a station's x axis) before beginning its placement sequence.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0)]
         [Documentation("Read only.  Waiting position of a head (along a station's x axis) before beginning its placement sequence.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double WaitPositionX
        {
            [DebuggerStepThrough]
            get
            {
                return _fieldWaitPositionX;
            }
        }

        private double _fieldWaitPositionX = default(double);

        #endregion


        #region waitPositionY

        /// <summary>
        /// Gets WaitPositionY.  Waiting position of a head (along a station's y axis) before beginning its placement sequence.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0)]
         [Documentation("Read only.  Waiting position of a head (along a station's y axis) before beginning its placement sequence.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public double WaitPositionY
        {
            [DebuggerStepThrough]
            get
            {
                return _fieldWaitPositionY;
            }
        }

        private double _fieldWaitPositionY = default(double);

        #endregion


        #region subId

        /// <summary>
        /// Gets SubId.  Contains a restriction element, that is used within the restriction table of the station type, in order to express the station software version dependent behavior.
        /// Default value is 0.
        /// </summary>
        [DefaultValue(0)]
         [Documentation("Contains a restriction element, that is used within the restriction table of the station type, in order to express the station software version dependent behavior.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
        public int SubId
        {
            [DebuggerStepThrough]
            get
            {
                return _fieldSubId;
            }
        }

        private int _fieldSubId = default(int);

        #endregion


        #region globalHeadPositionId

        /// <summary>
        /// Gets GlobalHeadPositionId.  Contains a global identifier for the head position. This is used for internationalisation purposes on the UI.
        /// Default value is Standard.
        /// </summary>
        [DefaultValue(GlobalHeadPositionSettingId.Standard)]
         [Documentation("Contains a global identifier for the head position. This is used for internationalisation purposes on the UI.")]
		[Model(true)]
        public GlobalHeadPositionSettingId GlobalHeadPositionId
        {
            [DebuggerStepThrough]
            get
            {
                return _fieldGlobalHeadPositionId;
            }
        }

        /// <summary>
        /// The value stays Standard until data is loaded.
        /// </summary>
        private GlobalHeadPositionSettingId _fieldGlobalHeadPositionId = GlobalHeadPositionSettingId.Standard;

        #endregion



        #endregion // attributes

        #region constructors

        [DebuggerNonUserCode]
        internal HeadPosition() { }
        /// <summary>
        /// Constructor for HeadPosition.
        /// </summary>
        /// <param name="session">The session that encapulates the LCSCProxy's service proxy reference lifetime.</param>
        /// <param name="parent">The parent object reference.</param>
        internal HeadPosition(DataObjects.HeadPosition data, IObject parent, Session session)
        : base(session)
        {
            // The parent must be set before the data is loaded, because the cache registration
            // after it uses that parent.
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Constructor for HeadPosition.
        /// </summary>
        /// <param name="session">The session that encapulates the LCSCProxy's service proxy reference lifetime.</param>
        /// <param name="aid">The AssociationId</param>
        /// <param name="parent">The parent object reference.</param>
        internal HeadPosition(IObject parent, AssociationId aid, Session session)
        : base(session)
        {
            SetParent(parent, false);
            // This constructor loads no data. It marks the object as loaded, so every value keeps
            // its default (0, or Standard), and a later LoadData of a resource object will not
            // replace those defaults.
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        internal HeadPosition(DataObjects.HeadPosition data, IObject parent, AssociationId aid, Session session)
        : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is assigned after LoadData, so the value passed in here is the
            // one that is kept.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion // constructors

        #region loaddata

        internal override void OnLoadDataSpecialMappings(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NonServerObjectBase data)
        {
            // Both collections are built from scratch on every load. Cubes from an earlier load
            // are dropped, not merged.
            SpatialCubes = new ListProxy<SpatialCube>(SessionInstance, this, false, false);

            DataObjects.HeadPosition b = data as DataObjects.HeadPosition;
            // If the data is of the wrong type or has no cube list, the collection stays empty
            // rather than null.
            if (b != null && b.SpatialCubes != null)
            {
                foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube o in b.SpatialCubes)
                {
                    // Cubes are looked up in the session cache before new ones are created, so a
                    // cube shared with other owners stays a single instance. A null result is
                    // skipped.
                    SpatialCube item = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube, SpatialCube>(SessionInstance, o, SpatialCubes);
                    if (item != null)
                        SpatialCubes.AddInternal(item, -1);
                }
            }
            // There is one flag for each of the two parts of the composite key.
            List<bool> indices = new List<bool>();
            indices.Add(false);
            indices.Add(false);
            SpatialCubes2 = new DictionaryProxy<KeyValuePair<StaticSupportPinPickerTypeTravelRangeSelector, StaticTableTravelRangeSelector>, SpatialCube>(SessionInstance, this, false, indices);
            // On the wire, the key arrives as a pair of ints, for example (2, 1). Each int is cast
            // to its selector enum without validation, so out-of-range ints become unnamed enum
            // values.
            if (b != null && b.SpatialCubes2_Int != null)
            {
                foreach (KeyValuePair<System.Collections.Generic.KeyValuePair<int, int>, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube> kvp in b.SpatialCubes2_Int)
                {
                    int k = kvp.Key.Key;
                    StaticSupportPinPickerTypeTravelRangeSelector value1 = (StaticSupportPinPickerTypeTravelRangeSelector)k;
                    int l = kvp.Key.Value;
                    StaticTableTravelRangeSelector value2 = (StaticTableTravelRangeSelector)l;
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube v = kvp.Value;
                    SpatialCube value = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube, SpatialCube>(SessionInstance, v, SpatialCubes2);
                    // Entries whose cube cannot be resolved are skipped, so the dictionary can end
                    // up with fewer entries than the source data.
                    if (value != null)
                        SpatialCubes2.AddInternal(new KeyValuePair<StaticSupportPinPickerTypeTravelRangeSelector, StaticTableTravelRangeSelector>(value1, value2), value, -1);
                }
            }
        }
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // When an object comes back from deserialization, it holds no session of its own. It
            // takes the session that is currently being initialized for deserialization.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put back into the static cache. Other objects are
            // re-parented but not cached.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        /// <summary>
        /// Allow subclasses to to load the data from the base data type.
        /// This should never be called by any code except subclasses that need to do so for better efficiency when loading
        /// data row from the Data Source Layer.
        /// </summary>
        /// <param name="data">The data from the Data Source Layer to load into this proxy.</param>
        [DebuggerNonUserCode]
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // A cast that fails leaves typedData null, so data of any other type is ignored
            // without an error.
            DataObjects.HeadPosition typedData = data as DataObjects.HeadPosition;
            if (typedData != null)
            {
                LoadData(typedData);
            }
        }
        /// <summary>
        /// Updates the state of this object with the state from a HeadPosition object.
        /// </summary>
        /// <param name="data">The data from the Data Source Layer to load into this proxy.</param>
        internal void LoadData(DataObjects.HeadPosition data)
        {
            // All loading happens under the object's lock. Concurrent loads of the same object run
            // one at a time, and the early-return check sees a consistent IsLoaded.
            System.Object lockTarget = LockObject;
            System.Threading.Monitor.Enter(lockTarget);
            try
            {
                Common.Proxy.Logging.Logger.DoLog("Loading HeadPosition with OID: {0}", data.OID);
                // A resource object that is already loaded is never overwritten. Later loads for
                // the same object return here, and the values from the first load stay in place.
                if (IsLoaded && IsResourceObject) return;
                // IsLoaded stays false while the fields are being replaced, and it becomes true
                // again only at the end. If an exception is thrown partway, the object stays
                // marked as not loaded.
                IsLoaded = false;

                #region oid

                // A negative OID is a temporary id. If the session has already mapped it to a real
                // id, the real id is used, both here and in the data object, so the cache and
                // later lookups agree. Negative ids with no mapping are kept as they are.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                
                // The OID must be set before the object is added to the cache below, because the
                // cache is keyed by OID.
                SetOid(data.OID);
                


                #endregion

                #region fields

                _fieldNominalHeadHeight = data.NominalHeadHeight;
                _fieldCOClearance = data.COClearance;
                _fieldParkPosition = data.ParkPosition;
                _fieldParkPosMin1Segment = data.ParkPosMin1Segment;
                _fieldWaitPositionX = data.WaitPositionX;
                _fieldWaitPositionY = data.WaitPositionY;
                _fieldSubId = data.SubId;
                // The enum is taken from a raw int with no range check. An int that matches no
                // named member still produces an enum value rather than an error.
                _fieldGlobalHeadPositionId = (GlobalHeadPositionSettingId)data.GlobalHeadPositionId_Int;

                #endregion

                #region collections

                // The base load calls OnLoadDataSpecialMappings, which rebuilds both cube
                // collections from this data.
                base.LoadData(data);
                SetAsResourceObject();
                // The object is registered under its OID only after the base load has finished, so
                // a lookup can never find it half filled.
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                
 
                #endregion

                IsLoaded = true;
            }
            finally
            {
                System.Threading.Monitor.Exit(lockTarget);
            }
        }

        #endregion // laddata

        #region reload

        /// <summary>
        /// Reload does nothing. The values change only through LoadData.
        /// </summary>
        public override void Reload()
        {
        }

        #endregion // reload

        #region methods

        /// <summary>
        /// Wrapper method to get the wait position of the head.
        /// </summary>
        /// <param name="pdX">Receives the wait position along the x axis.</param>
        /// <param name="pdY">Receives the wait position along the y axis.</param>
        public void GetWaitPosition(out double pdX, out double pdY)
        {
            try
            {
                double x = 0;
                double y = 0;
                // The outputs start at 0. If every attempt is used up without a successful call,
                // and no exception escapes, the caller receives (0, 0).
                pdX = 0;
                pdY = 0;

                // The transaction is committed only when no exception escapes. It is committed
                // even when the retries end without a successful call.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    // The helpers take the loop counter by reference and can change it, so the
                    // actual number of attempts can differ from MaxNumberOfRetryAttempts.
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // While the service is known to be down, and the session is not
                            // initializing, the loop only probes whether the service is alive. It
                            // makes no remote call until that check succeeds.
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                // A successful call marks the service as alive again and leaves
                                // the loop at once.
                                GetChannel().GetWaitPosition(OID, ParentId, ServerObjectId, ref x, ref y);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            // Only communication and socket errors are retried. Any other
                            // exception leaves the loop and is logged and rethrown by the outer
                            // handler.
                            ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                        }
                        catch (SocketException sex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, sex, SessionInstance);
                        }
                    }
                    // The results are copied to the outputs only after the loop has finished, so
                    // the caller never sees a partial update from a failed attempt.
                    pdX = x;
                    pdY = y;

                    ts.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.GetWaitPosition(): Got exception!", Logger.LogLevel.Error, e);
                // The exception is rethrown unchanged after logging, so callers still see the
                // original error.
                throw;
            }
        }
        private ServiceObjects.IHeadPosition GetChannel()
		{
			// A channel is requested from the session manager on each call, scoped to this
			// session.
			return SessionManager.GetChannel<ServiceObjects.IHeadPosition>("IHeadPosition", SessionInstance);
		}


        [DebuggerNonUserCode]
		object IProxy.GetProxy()
		{
			// The service channel is exposed as this object's proxy.
			return GetChannel();
		}
        public override IObject FindObject(int nOid)
        {
            IObject obj = null;
            // The starting message is written only at debug level. The result message in the
            // finally block is always written.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting HeadPosition[{1}]:FindObject({0})", nOid, OID); }
            try
            {
                obj = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (obj != null)
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
                else
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
            return obj;
        }
        public override IObject FindObjectDeep(int nOid)
        {
            IObject obj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting HeadPosition[{1}]:FindObjectDeep({0})", nOid, OID); }
            try
            {
                obj = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (obj != null)
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
                else
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return obj;
        }
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before anything else, because the finally block logs
            // its Count.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting HeadPosition[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The count includes whatever the caller passed in. The internal step adds
                // nothing, so the count reflects only those existing entries.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject obj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting HeadPosition[{1}]:FindServerObject({0})", nServerObjectId, OID); }
            try
            {
                obj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (obj != null)
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
                else
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
            return obj;
        }
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled) { Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting HeadPosition[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("HeadPosition[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            return result;
        }

    void IUndo.Undo(UndoOperation operation)
    {
        // Only the first property of the operation is undone. The value stored back into it is
        // whatever OnCustomUndo returns, not the original value.
        UndoProperty property1 = operation[0];

        PropertyId id = property1.Id;
        object value1 = property1.Value;
        object value = value1;

        value = OnCustomUndo(id, value1);

        property1.Value = value;
    }


        #endregion // methdods

        #region object management

        /// <summary>
        /// Internal method to find an object of the specific type that is a cache object from an OID.  
        /// Returns the object from cache if it exists. 
        /// Does not attempt any network calls if the object is not in the cache.
        /// Searches only its immediate children.
        /// Invokes by internal threads.
        /// </summary>
        /// <param name="nOid">The OID of the object to retrieve.</param>
        /// <returns>The object deserialized from the DB or null if the object was not in the DB.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID ends the search before any children are
                // searched.
                if (OID == nOid)
                {
                    return this;
                }
                IObject obj = null;
                obj = OnInternalFindObject(nOid);
                return obj;
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Internal method to find an object of the specific type that is a cache object from an OID.  
        /// Returns the object from cache if it exists.  
        /// Does not attempt any network calls if the object is not in the cache.
        /// Makes a recursive crawl to the entire hierarchy below it.
        /// Invokes by internal threads.
        /// </summary>
        /// <param name="nOid">The OID of the object to retrieve.</param>
        /// <returns>The object deserialized from the DB or null if the object was not in the DB.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject result = null;
                // As in the shallow search, this object's own OID takes priority over anything
                // lower in the hierarchy.
                if (OID == nOid)
                {
                    return this;
                }
                result = OnInternalFindObjectDeep(nOid);
                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Internal method to find an object of the specific type that is a cache object from an OID.  
        /// Returns the object from cache if it exists. 
        /// Does not attempt any network calls if the object is not in the cache.
        /// Makes a recursive crawl to the entire hierarchy below it looking only at ServerObjectMappedObjects.
        /// Invokes by internal threads.
        /// </summary>
        /// <param name="nServerObjectId">The OID of the object to retrieve.</param>
        /// <returns>The object deserialized from the DB or null if the object was not in the DB.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject result = null;
                // Unlike the OID searches, the own id is not compared here. The whole search is
                // left to the hook.
                result = OnInternalFindServerObject(nServerObjectId);
                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        /// <summary>
        /// Recursively gives all child ServerObjectMappedObjects objects below.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        { 
        }
        /// <summary>
        /// This type has no child sub-objects to report, so the list is left as it is.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        { 
        }
        /// <summary>
        /// Recursively tests the containment hierarchy for an OID.  Stops when a matching OID is found.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns></returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                bool result = false;
                // A match on this object's own OID counts as referenced without consulting the
                // hook.
                if (OID == nOid)
                {
                    return true;
                }
                result = OnInternalIsReferencedInHierarchy(nOid);
                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("HeadPosition.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        #endregion
    }
}
