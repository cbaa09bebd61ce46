using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing.Design;
    using System.Runtime.Serialization;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using FiducialData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial;
    using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
    using NozzleMagazineTypeData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleMagazineType;
    using ObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
    using Point3dData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d;
    using ReceptacleNCData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ReceptacleNC;

    /// <summary>
    /// Proxy object for a nozzle magazine type.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1601:PartialElementsMustBeDocumented", Justification = "Reviewed."), SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1304:NonPrivateReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Reviewed.")]
    public sealed class NozzleMagazineType : StaticObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// These fields are filled only by LoadData. The public properties have getters only, so
        /// the object is read-only to callers.
        /// </summary>
        private Fiducial _fieldFiducial;
        private System.Drawing.Color _fieldColor;
        private DictionaryProxy<int, Point3d> _fieldDrawPoints;
        private DictionaryProxy<int, ReceptacleNC> _fieldReceptacleNCs;
        /// <summary>
        /// Before any load, the sort is Undefined, and the sizes, offsets and MC number are 0.
        /// </summary>
        private NozzleSort _fieldNozzleSort = NozzleSort.Undefined;
        private double _fieldSizeX = 0d;
        private double _fieldSizeY = 0d;
        private double _fieldOffsetZeroPointX = 0d;
        private double _fieldOffsetZeroPointY = 0d;
        private bool _fieldNozzlePerReceptacle = false;
        private int _fieldMCNumber = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="NozzleMagazineType"/> class.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        [SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1642:ConstructorSummaryDocumentationMustBeginWithStandardText", Justification = "Reviewed.")]
        public NozzleMagazineType()
        {
            // Setting IsLoaded to true makes this object 'clean' from a remoting perspective.
            // This means it won't be posted to the server, but will obviously be passed as a parameter
            // to calls made to the service layer.
            IsLoaded = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NozzleMagazineType"/> class. 
        /// Constructs a proxy object identified by the specified object Id.
        /// </summary>
        /// <param name="nOid">
        /// The unique identifier of the object in the SIPLACE system.
        /// </param>
        /// <param name="session">
        /// The session which the new object will belong to.
        /// </param>
        internal NozzleMagazineType(int nOid, Session session)
            : base(session)
        {
            // This constructor blocks while the load retries. It leaves the object unpopulated if
            // every attempt is used up.
            Load(nOid);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NozzleMagazineType"/> class. 
        /// Constructs a proxy object identified by the specified server path.
        /// </summary>
        /// <param name="strPath">
        /// Server path.
        /// </param>
        /// <param name="session">
        /// The session which the new object will belong to.
        /// </param>
        internal NozzleMagazineType(string strPath, Session session)
            : base(session)
        {
            // This constructor resolves the object by its server path. It does not check whether
            // the service is alive first.
            Load(strPath);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NozzleMagazineType"/> class.
        /// </summary>
        /// <param name="data">
        /// The runtime state of the object described by the Data Contract.
        /// </param>
        /// <param name="session">
        /// The session which the new object will belong to.
        /// </param>
        internal NozzleMagazineType(NozzleMagazineTypeData data, Session session)
            : base(session)
        {
            LoadData(data);
        }

        internal NozzleMagazineType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            // The cast goes through object first, so any NamedObjectBase that is not
            // NozzleMagazineTypeData fails at runtime with InvalidCastException and never reaches
            // LoadData.
            LoadData((NozzleMagazineTypeData)(object)data);
        }

        /// <summary>
        /// Restores the session and the parent links after deserialization.
        /// </summary>
        /// <param name="sender">The object that initiated the callback.</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session has to be restored first, because the cache registration below reads
            // _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put back into the session's static-object cache. Other
            // instances are deserialized without being registered.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            // Parent links are restored last, after this object has its session and cache entry.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Loads the specified object.
        /// </summary>
        /// <param name="nOid">
        /// The (SIPLACE system) identification number of the object.
        /// </param>
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The object created will be owned by the session. Internally the session will keep the object alive.")]
        private void Load(int nOid)
        {
            // The counter is shared by two paths: communication errors advance it through
            // HandleCommunicationError, and ForceCheckAlive overwrites it through its out
            // parameter. The loop therefore ends either on a successful load (break) or once the
            // helpers have pushed the counter to MaxNumberOfRetryAttempts.
            int retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the session marks the service as down, the load is not attempted.
                    // ForceCheckAlive probes the service instead. During session initialization
                    // the call goes ahead even if the alive flag is false.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    }
                    else
                    {
                        // The alive flag is set only after LoadData has returned. A failure inside
                        // LoadData therefore leaves the previous flag in place.
                        LoadData(GetChannel().LoadNi(nOid));

                        SessionInstance.IsServiceAlive = true;

                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    // Only WCF communication errors and socket errors count as retryable.
                    // Everything else falls through to the general handler below and is rethrown
                    // after logging.
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                }
                catch (Exception exception)
                {
                    // Non-communication errors end the retry loop at once. The original exception
                    // propagates unchanged to the constructor's caller.
                    Logger.DoLog("NozzleMagazineType.Load(int nOid): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Loads the specified object from a path.
        /// </summary>
        /// <param name="strPath">
        /// The string path of the specified object.
        /// </param>
        private void Load(string strPath)
        {
            // Unlike the OID overload, this loop does not consult IsServiceAlive before calling
            // the service. Each pass calls LoadNi(strPath) directly, and only communication and
            // socket errors advance the counter.
            int retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("NozzleMagazineType.Load(string strPath): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The DrawPointsDictionary is owned by the session.")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Special object created for testing.")]
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type is ignored silently, and this instance keeps its
            // current state.
            NozzleMagazineTypeData data_NozzleMagazineType = data as NozzleMagazineTypeData;

            if (data_NozzleMagazineType != null)
            {
                LoadData(data_NozzleMagazineType);
            }
        }

        /// <summary>
        /// Loads this instance from the given data contract value.
        /// </summary>
        /// <param name="data">State of the object to reference.</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Kept internal to avoid user visibility.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "Proxy objects are owned by the session.")]
        internal void LoadData(NozzleMagazineTypeData data)
        {
            // Everything below, including the cache registration and the rebuilding of child
            // collections, runs under LockObject. Concurrent loads of the same instance therefore
            // cannot interleave.
            lock (LockObject)
            {
                // This is logged before the early return below, so a skipped load still shows up
                // in the log.
                Logger.DoLog("Loading NozzleMagazineType with OID: {0}", data.OID);

                // Once this object has been loaded as a resource object, later data is not copied
                // in. The cached instance keeps the state from its first load.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                // Note: Toggling the IsLoaded flag here is important so that this object is not considered stale by the dirty management code.
                IsLoaded = false;

                #region OID Check

                // When objects are created by the client in any Get method
                // of the service layer API they are assigned temporary OIDs.
                // When comparing a temporary OID returned by the server
                // with a temporary OID in the client's cache, we need to
                // use this mapping to determine whether we can reuse
                // the cached values. If we don't reuse a cached object,
                // a new object will be created and updated, which might result
                // in duplicate objects in the server.
                if (data.OID < 0)
                {
                    // Only negative (temporary) OIDs are looked up. The data contract itself is
                    // changed, so every later use of data.OID in this method, including
                    // base.LoadData and the cache key, sees the mapped value. A temporary OID with
                    // no mapping is kept as it is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                #endregion

                // The OID is set before any child is created. Children receive this instance as
                // their parent and may read its identity.
                SetOid(data.OID);

                #region Property Copying from data to proxy
                // The integer is cast straight to the enum. A value the enum does not define is
                // stored as it is rather than rejected.
                _fieldNozzleSort = (NozzleSort)data.NozzleSort_Int;
                _fieldColor = data.Color;
                _fieldSizeX = data.SizeX;
                _fieldSizeY = data.SizeY;
                _fieldOffsetZeroPointX = data.OffsetZeroPointX;
                _fieldOffsetZeroPointY = data.OffsetZeroPointY;
                _fieldNozzlePerReceptacle = data.NozzlePerReceptacle;
                _fieldMCNumber = data.MCNumber;
                #endregion

                // The base class loads its own part of the contract after the type-specific
                // fields. It sees the OID already remapped above.
                base.LoadData(data);

                // The object is marked as a resource object and registered in the session cache
                // under its final OID before its children are built. A later LoadData on this
                // instance, with IsLoaded true again, then hits the early return above.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                #region Copy the Aggregate Properties
                #region Fiducial
                // This is initialized if it is null or the child objects changed by checking the OID and Type.
                if (data.Fiducial != null)
                {
                    // The existing Fiducial proxy is reused only when both its OID and its object
                    // type match the incoming data. In that case it is refreshed in place, and
                    // references held elsewhere stay valid.
                    if (_fieldFiducial != null && _fieldFiducial.OID == (data.Fiducial).OID &&
                    (int)_fieldFiducial.ObjectType == (data.Fiducial).ObjectType_Int)
                    {
                        _fieldFiducial.LoadData(data.Fiducial);
                    }
                    else
                    {
                        // Otherwise a proxy is obtained from the session helper with this magazine
                        // type as parent. The helper may hand back an existing instance rather
                        // than a new one.
                        _fieldFiducial = ObjectInstanceHelper.GetOrCreateNonserver<FiducialData, Fiducial>(SessionInstance, data.Fiducial, this, false);
                    }
                }
                else
                {
                    // If the contract carries no fiducial, any previously held one is dropped.
                    _fieldFiducial = null;
                }
                #endregion
                #endregion

                #region Copy the Collection Properties

                #region DrawPoints
                // The single false entry is passed to the dictionary proxy as its loaded-state
                // list, one entry for its one level.
                List<bool> DrawPoints_IsLoadedList = new List<bool>();
                DrawPoints_IsLoadedList.Add(false);
                // The collection is always replaced by a fresh proxy, even when the data has no
                // draw points. After a load, DrawPoints is never null, and entries from an earlier
                // load are not carried over.
                _fieldDrawPoints = new DictionaryProxy<int, Point3d>(SessionInstance, this, false, DrawPoints_IsLoadedList);
                if (data.DrawPoints != null)
                {
                    foreach (KeyValuePair<int, Point3dData> entry in data.DrawPoints)
                    {
                        int childSessionKey = entry.Key;
                        // The contract key is used unchanged as the dictionary key.
                        int childKey = childSessionKey;
                        Point3dData childObjectData = entry.Value;
                        // Draw points are non-server objects, and their parent is the dictionary
                        // proxy rather than this magazine type.
                        Point3d childValue = ObjectInstanceHelper.GetOrCreateNonserver<Point3dData, Point3d>(SessionInstance, childObjectData, _fieldDrawPoints, false);
                        // AddInternal is used here, so building the collection during a load goes
                        // through the internal path rather than the public one.
                        _fieldDrawPoints.AddInternal(childKey, childValue, -1);
                    }
                }
                #endregion

                #region ReceptacleNCs
                List<bool> ReceptacleNCs_IsLoadedList = new List<bool>();
                ReceptacleNCs_IsLoadedList.Add(false);
                // This is rebuilt the same way as DrawPoints, so ReceptacleNCs is never null after
                // a load.
                _fieldReceptacleNCs = new DictionaryProxy<int, ReceptacleNC>(SessionInstance, this, false, ReceptacleNCs_IsLoadedList);
                if (data.ReceptacleNCs != null)
                {
                    foreach (KeyValuePair<int, ReceptacleNCData> entry in data.ReceptacleNCs)
                    {
                        int childSessionKey = entry.Key;
                        int childKey = childSessionKey;
                        ReceptacleNCData childObjectData = entry.Value;
                        // Receptacles are created as static non-server objects, unlike draw
                        // points, which matches the StaticObject stereotype on the ReceptacleNCs
                        // property.
                        ReceptacleNC childValue = ObjectInstanceHelper.GetOrCreateStaticNonserver<ReceptacleNCData, ReceptacleNC>(SessionInstance, childObjectData, _fieldReceptacleNCs);
                        _fieldReceptacleNCs.AddInternal(childKey, childValue, -1);
                    }
                }
                #endregion
                #endregion

                // The object type is set after all fields and children are in place.
                // OnLoadDataComplete then sees a fully populated instance.
                UpdateObjectType(ObjectType.NozzleMagazineType);

                OnLoadDataComplete(data);

                // IsLoaded goes back to true only at the very end. If anything above throws, the
                // object stays marked as not loaded.
                IsLoaded = true;
            }
        }

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The object created will be owned by the session. Internally the session will keep the object alive.")]
        public override void Reload()
        {
            int retryAttempts = 0;

            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    }
                    else
                    {
                        // Reload fetches by the current OID and sends the result through LoadData,
                        // so the resource-object guard there also applies here.
                        NozzleMagazineTypeData data = GetChannel().LoadNi(OID);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("NozzleMagazineType.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        #region Public Properties

        #region Non-Aggregate Properties

        /// <summary>
        /// Gets the nozzle sort.
        /// </summary>
        /// <value>The nozzle sort.</value>
        [DefaultValue(NozzleSort.Undefined)]
        [Documentation("Defines family of nozzles used by a specified nozzle magazine. (7xx, 8xx, 4xx, ..)")]
        [Model(true)]
        public NozzleSort NozzleSort
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldNozzleSort;
            }
        }

        /// <summary>
        /// Gets the fiducial.
        /// </summary>
        /// <value>The fiducial.</value>
        [Documentation("Links to a system-defined non-server Fiducial object useful for working with fiducials on SIPLACE placement machines only  (e.g., feeder fiducials).")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public Fiducial Fiducial
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldFiducial;
            }
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <value>The color.</value>
        [Documentation("Changes an object's color in SIPLACE Pro Desk.")]
        [DefaultValue((string)null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public System.Drawing.Color Color
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldColor;
            }
        }

        /// <summary>
        /// Gets the size x.
        /// </summary>
        /// <value>The size x.</value>
        [DefaultValue(0)]
        [Documentation("X dimension of an object (in mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeX
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldSizeX;
            }
        }

        /// <summary>
        /// Gets the size y.
        /// </summary>
        /// <value>The size y.</value>
        [DefaultValue(0)]
        [Documentation("Y dimension of an object (in mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeY
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldSizeY;
            }
        }

        /// <summary>
        /// Gets the offset zero point x.
        /// </summary>
        /// <value>The offset zero point x.</value>
        [DefaultValue(0)]
        [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointX
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldOffsetZeroPointX;
            }
        }

        /// <summary>
        /// Gets the offset zero point y.
        /// </summary>
        /// <value>The offset zero point y.</value>
        [DefaultValue(0)]
        [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointY
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldOffsetZeroPointY;
            }
        }

        /// <summary>
        /// Gets the draw points.
        /// </summary>
        /// <value>The draw points.</value>
        [Documentation("Read only.  Additional drawing points to display referenced object in SIPLACE Pro Desk.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, Point3d> DrawPoints
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldDrawPoints;
            }
        }

        /// <summary>
        /// Gets the list of nozzle magazine receptacles.
        /// </summary>
        /// <value>The nozzle magazine receptacles.</value>
        [Documentation("Links to a list of nozzle magazine receptacles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("ReceptacleNC", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, ReceptacleNC> ReceptacleNCs
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldReceptacleNCs;
            }
        }

        /// <summary>
        /// Gets a value indicating whether [nozzle per receptacle].
        /// </summary>
        /// <value><c>true</c> if [nozzle per receptacle]; otherwise, <c>false</c>.</value>
        [DefaultValue(false)]
        [Documentation("Determine if the nozzle configuration can be setup per pocket.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool NozzlePerReceptacle
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldNozzlePerReceptacle;
            }
        }

        /// <summary>
        /// Gets the MC number.
        /// </summary>
        /// <value>The MC number.</value>
        [DefaultValue(0)]
        [Documentation("Holds the Identifier for the Magazine Type which is used at the Station.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int MCNumber
        {
            [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
            get
            {
                return _fieldMCNumber;
            }
        }
        #endregion

        #endregion Public Properties

        #region Method Members


        #region Server Related Method Members

        /// <summary>
        /// Gets the size.
        /// </summary>
        /// <param name="pdX">The pd X.</param>
        /// <param name="pdY">The pd Y.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        public void GetSize(out double pdX, out double pdY)
        {
            try
            {
                // Locals receive the service's out values, so pdX and pdY are assigned only after
                // the retry loop has finished.
                double d1 = 0;
                double d2 = 0;
                // Out parameters must be assigned on every path. They start at 0 and stay 0 if no
                // call succeeds before the loop ends.
                pdX = 0;
                pdY = 0;
                // The call runs inside a session transaction. It commits only after the outputs
                // are assigned. If an exception escapes, the scope is disposed without Commit.
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {
                                // The server computes the size from this object's OID. The SizeX
                                // and SizeY fields are neither read nor updated here.
                                GetChannel().GetSize(OID, out d1, out d2);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                    }
                    pdX = d1;
                    pdY = d2;
                    // Commit follows the assignment of outputs even when the loop ended through
                    // the retry limit rather than the break.
                    ts.Commit();
                }
            }
            catch (Exception exception)
            {
                // Every exception, including ones from the transaction scope, is logged here and
                // rethrown unchanged.
                Logger.DoLog("NozzleMagazineType.GetSize(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Gets the offset zero point.
        /// </summary>
        /// <param name="pdX">The pd X.</param>
        /// <param name="pdY">The pd Y.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        public void GetOffsetZeroPoint(out double pdX, out double pdY)
        {
            try
            {
                double d1 = 0;
                double d2 = 0;
                pdX = 0;
                pdY = 0;
                using (TransactionScope ts = new TransactionScope(SessionInstance))
                {
                    int retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                            }
                            else
                            {
                                // The server computes this from the OID. It can differ from the
                                // cached OffsetZeroPointX and OffsetZeroPointY fields loaded with
                                // the data.
                                GetChannel().GetOffsetZeroPoint(OID, out d1, out d2);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException e)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, e, SessionInstance);
                        }
                    }
                    pdX = d1;
                    pdY = d2;
                    // This follows the same pattern as GetSize: outputs are assigned first, then
                    // the transaction commits.
                    ts.Commit();
                }
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Gets the service channel.
        /// </summary>
        /// <returns>The channel to the nozzle magazine type service.</returns>
        private INozzleMagazineType GetChannel()
        {
            // The channel is looked up by the string key "INozzleMagazineType" for this session on
            // every call. It is not cached in the proxy.
            return SessionManager.GetChannel<INozzleMagazineType>("INozzleMagazineType", SessionInstance);
        }

        /// <summary>
        /// Gets the service channel used by this proxy.
        /// </summary>
        /// <returns>The service channel.</returns>
        object IProxy.GetProxy()
        {
            // This exposes the same per-session channel that the proxy uses for its own service
            // calls.
            return GetChannel();
        }

        /// <summary>
        /// Retrieves the object (of any supported type) identified by the specified OID.  Searches only the current object graph.
        /// </summary>
        /// <param name="nOid">
        /// The unique identifier of the object in the SIPLACE system.
        /// </param>
        /// <returns>
        /// An object which implements the <see cref="IObject"/> interface.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "Required for generic dispatching of actions.")]
        public override IObject FindObject(int nOid)
        {
            IObject foundObject = null;
            // Only the start message is gated on debug logging. The result messages in the finally
            // block are always logged.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, this);
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The finally block also runs when the search throws. In that case foundObject is
                // still null and "did not find" is logged before the exception propagates.
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Retrieves the object (of any supported type) identified by the specified OID.  Searches the current object graph and descends to its children.
        /// </summary>
        /// <param name="nOid">
        /// The unique identifier of the object in the SIPLACE system.
        /// </param>
        /// <returns>
        /// An object which implements the <see cref="IObject"/> interface.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "Required for generic dispatching of actions.")]
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this);
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Gets the child server objects, down to the specified hierarchy level.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">if set to <c>true</c>, only loaded objects will be included in the dictionary.</param>
        /// <param name="nHierarchyLevel">Levels of child objects to return.</param>
        /// <param name="dictServerObjects">The dictionary of child objects.  This dictionary must be empty on invocation.</param>
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "Required for generic dispatching of actions.")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Reviewed.")]
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The argument is checked before the try block, so a null argument throws without the
            // error log. It also never reaches the finally block, which reads Count.
            if (dictServerObjects == null)
            {
                throw new System.ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The count covers everything in the dictionary, not only what this call added.
                // The documented precondition that the dictionary starts empty is what makes the
                // number meaningful.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Gets only the child objects explicitly maintained by the proxy.
        /// </summary>
        /// <param name="childObjects">The list of child objects which are maintained by the proxy object.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when argument values are null.
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The null argument throws before the try block, so this case is not logged.
            if (childObjects == null)
            {
                throw new System.ArgumentNullException("childObjects");
            }
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Locates the specified server object.  References to objects which
        /// are not contained in the containment (is-a-part-of why relationship) hierarchy should
        /// be used.
        /// </summary>
        /// <param name="nServerObjectId">The Object id of the server that maintains the desired object.</param>
        /// <returns>The IObject representation which is embedded in the hierarchy.  null if not found.</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "Required for generic dispatching of actions.")]
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this);
            }
            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, this);
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Locates the specified server object to see if the containment (is-a-part-of hierarchy) can find it.
        /// </summary>
        /// <param name="nOid">The unique identifier of the object to look for.</param>
        /// <returns>System.Boolean</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool foundObject = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this);
            }
            try
            {
                foundObject = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, foundObject, this);
            }
            return foundObject;
        }

        /// <summary>
        /// Undo the specified operation.
        /// </summary>
        /// <param name="operation">
        /// The undo operation snapshot.
        /// </param>
        [SuppressMessage("Microsoft.Performance", "CA1808:AvoidCallsThatBoxValueTypes", Justification = "Required for casting.")]
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is used. OnCustomUndo decides the value,
            // and the result is written back into that same snapshot entry.
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            object value = undoProperty.Value;
            value = OnCustomUndo(propertyId, value);
            undoProperty.Value = value;
        }

        /// <summary>
        /// Internaly finds the object (of any supported type) identified by the specified OID.  Searches only the current object graph.
        /// </summary>
        /// <param name="nOid">
        /// The unique identifier of the object in the SIPLACE system.
        /// </param>
        /// <returns>
        /// An object which implements the <see cref="IObject"/> interface.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Multidimensional array used to reduce memory requirements.")]
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // This shallow search checks this object, then the sub-object lookup. It does not
                // descend into Fiducial or the collections the way the deep search does.
                if (OID == nOid)
                {
                    return this;
                }

                return InternalFindSubObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Finds the object (of any supported type) identified by the specified OID.  Searches the current object graph and descends to its children.
        /// </summary>
        /// <param name="nOid">
        /// The unique identifier of the object in the SIPLACE system.
        /// </param>
        /// <returns>
        /// An object which implements the <see cref="IObject"/> interface.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1814:PreferJaggedArraysOverMultidimensional", MessageId = "Body", Justification = "Multidimensional array used to reduce memory requirements.")]
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;
                // The search order is fixed: this object, Fiducial, DrawPoints, ReceptacleNCs,
                // then the OnInternalFindObjectDeep hook. The first match wins, so an OID present
                // in two places resolves to the earlier one.
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldFiducial != null)
                {
                    // The child's own subtree is searched before the child's own OID is compared.
                    // A match inside the child therefore takes precedence over the child itself.
                    foundObject = ((InternalIObject)_fieldFiducial).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (((IObject)_fieldFiducial).OID == nOid)
                    {
                        return _fieldFiducial;
                    }
                }
                if (_fieldDrawPoints != null)
                {
                    foundObject = ((InternalIObject)_fieldDrawPoints).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    // The collection proxy has an OID of its own and can itself be returned as the
                    // match.
                    if (((IObject)_fieldDrawPoints).OID == nOid)
                    {
                        return _fieldDrawPoints;
                    }
                }
                if (_fieldReceptacleNCs != null)
                {
                    foundObject = ((InternalIObject)_fieldReceptacleNCs).InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (((IObject)_fieldReceptacleNCs).OID == nOid)
                    {
                        return _fieldReceptacleNCs;
                    }
                }
                // The hook runs only when no built-in member matched. Its result, possibly null,
                // is returned as is.
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Internally locates the specified server object.  References to objects which
        /// are not contained in the containment (is-a-part-of why relationship) hierarchy should
        /// be avoided.
        /// </summary>
        /// <param name="nServerObjectId">The Object Id of the Server that maintains the desired object.</param>
        /// <returns>
        /// The <see cref="IObject"/> representation which is embedded in the hierarchy.  null if not found.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Reviewed.")]
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject = null;
                // The search order is the same as in the deep search. Here, however, a member's
                // own OID is compared only inside its own InternalFindServerObject, and not again
                // at this level.
                if (OID == nServerObjectId)
                {
                    return this;
                }
                if (_fieldFiducial != null)
                {
                    foundObject = ((InternalIObject)_fieldFiducial).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                if (_fieldDrawPoints != null)
                {
                    foundObject = ((InternalIObject)_fieldDrawPoints).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                if (_fieldReceptacleNCs != null)
                {
                    foundObject = ((InternalIObject)_fieldReceptacleNCs).InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                // Null is returned when neither the members nor the hook find the server object.
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Nothing is added here, so this type contributes no child server objects, whatever the
        /// hierarchy level or loaded-only flag.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Could throw Exception.")]
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Gets the child sub objects internally.
        /// </summary>
        /// <param name="childObjects">
        /// The List of child objects to be populated.
        /// </param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        /// <summary>
        /// This mirrors InternalFindObjectDeep with the same order and the same
        /// child-before-own-OID checks, but returns only whether a match exists.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldFiducial != null)
                {
                    if (((InternalIObject)_fieldFiducial).InternalIsReferencedInHierarchy(nOid) == true)
                    {
                        return true;
                    }
                    if (((IObject)_fieldFiducial).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldDrawPoints != null)
                {
                    if (((InternalIObject)_fieldDrawPoints).InternalIsReferencedInHierarchy(nOid) == true)
                    {
                        return true;
                    }
                    if (((IObject)_fieldDrawPoints).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldReceptacleNCs != null)
                {
                    if (((InternalIObject)_fieldReceptacleNCs).InternalIsReferencedInHierarchy(nOid) == true)
                    {
                        return true;
                    }
                    if (((IObject)_fieldReceptacleNCs).OID == nOid)
                    {
                        return true;
                    }
                }
                // The hook gives the final answer once no member has matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("NozzleMagazineType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        #endregion Method Members
    }
}
