/*
 * Client-side proxy for a tape reserve type held by a remote service. It keeps the service
 * object's properties in private fields, exposes them read-only, and forwards calculations such as
 * pick-up values, Y offsets, default pitch, cycle time, size and zero-point offset to a service
 * channel. State arrives through LoadData, which is reached from the constructors that fetch by
 * OID or path, from Reload, or from a data object handed in; later changes come through create,
 * update and delete notifications and through IUndo. Most remote calls share one retry loop that
 * reads SessionInstance's alive and initializing flags and passes communication and socket errors,
 * with a shared counter, to ReliableChannelHelper. The ReceptacleMatrix child and the
 * PickUpPlaceYRules collection are the sub-objects that the find, child-listing and
 * reference-check methods walk.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using AssociationId = Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId;
using ContractsData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ContractsSvc = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;
using PropertyType = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType;
using System.Drawing;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// The class is sealed and serializable. It implements IDeserializationCallback, so once a
    /// deserialized instance is rebuilt it is bound to a session and its parent links are restored.
    /// </summary>
    [Serializable]
    public sealed class TapeFixedReserveType : StaticObjectBase, IReserveType, IObject, IDeserializationCallback, IProxy, IUndo
    {
        #region Member Variables
        /// <summary>
        /// These fields are cached copies of the service object's scalar properties. In this class
        /// they are written only by LoadData, ProcessUpdateNotification and IUndo.Undo, and the
        /// public getters read them without calling the service. The enum fields start at
        /// Undefined, except PickUpPlaceX, which starts at Normal, until a load replaces them.
        /// </summary>
        private ResourceIDs _fieldBaseTypeID = ResourceIDs.Undefined;
        private ReserveSpecies _fieldSpecies = ReserveSpecies.Undefined;
        private PickUpPlaceY _fieldPickUpPlaceY = PickUpPlaceY.Undefined;
        private int _fieldCycleTime = 0;
        private int _fieldHeadWaitTime = 0;
        private double _fieldSizeX = 0.0f;
        private double _fieldSizeY = 0.0f;
        private double _fieldOffsetZeroPointX = 0.0f;
        private double _fieldOffsetZeroPointY = 0.0f;
        /// <summary>
        /// This field has no initializer, so until LoadData runs it holds default(Color), which is
        /// Color.Empty. Its update path in ProcessUpdateNotification is also the only one that does
        /// not go through SetVersionAndUpdate.
        /// </summary>
        private Color _fieldColor;
        private bool _fieldConsiderComponentHeight = false;
        private int _fieldDefaultFeederSpeedProfile = 0;
        private PickUpPlaceX _fieldPickUpPlaceX = PickUpPlaceX.Normal;
        #endregion

        #region Public Properties
        /// <summary>
        /// This is the composite child. It is null when the loaded data carries no matrix, or after
        /// a delete notification names its OID. LoadData refreshes the existing instance in place
        /// only when both the OID and the object type match the incoming data.
        /// </summary>
        private ReceptacleMatrix _fieldReceptacleMatrix = null;
        [Documentation("Links to a specified ReceptacleMatrix object, which stores the matrix's size and the separation distance between columns and rows.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public ReceptacleMatrix ReceptacleMatrix
        {
            // Returns the cached child without a service call, so null is a normal result here.
            get { return _fieldReceptacleMatrix; }
        }

        /// <summary>
        /// Maps composite (operator, threshold) keys to double values. The field has no
        /// initializer, so it is null until the first LoadData, and every LoadData replaces it with
        /// a new proxy. Create and delete notifications for rules are forwarded to whatever
        /// instance is current at that moment.
        /// </summary>
        private DictionaryProxy<KeyValuePair<OperatorPickUpPlaceY, double>, double> _fieldPickUpPlaceYRules;
        [Documentation("Available feeder speed profiles/ wait times for this reserve type.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        public DictionaryProxy<int, int> FeederSpeedProfiles
        {
            // Assigned only in OnLoadData, so the property reads null until that hook has run on
            // this instance.
            get;
            private set;
        }

        /// <summary>
        /// Hook that receives the contract data object and casts it to the tape-fixed contract
        /// type; a different type throws InvalidCastException. It always installs a fresh proxy
        /// first, so data with a null FeederSpeedProfiles leaves an empty dictionary rather than
        /// null or the previous entries.
        /// </summary>
        protected override void OnLoadData(ObjectBase dataObjectBase)
        {
            var data = (ContractsData.TapeFixedReserveType)dataObjectBase;
            // A single false flag is handed to the DictionaryProxy constructor here, whereas
            // LoadData gives the rules proxy a two-entry list.
            var autoNotifyValues = new List<bool> { false };
            //FeederSpeedProfiles
            FeederSpeedProfiles = new DictionaryProxy<int, int>(this.SessionInstance, this, false, autoNotifyValues);
            if (data.FeederSpeedProfiles != null)
            {
                foreach (var keyValuePair in data.FeederSpeedProfiles)
                {
                    var key = keyValuePair.Key;
                    var lKey = key;
                    var value = keyValuePair.Value;
                    var lValue = value;
                    // Each source pair is copied into the new proxy through AddInternal while the
                    // object is being loaded.
                    FeederSpeedProfiles.AddInternal(lKey, lValue);
                }
            }
        }
        #endregion

        /// <summary>
        /// Asks the service for a pick-up value for a component length, sending this object's OID
        /// together with dComponentLenght. The loop ends in one of three ways: a call succeeds, the
        /// helpers raise retryCounter to MaxNumberOfRetryAttempts, or an exception escapes. If the
        /// counter reaches the limit first, the initial 0 is returned. Any exception that leaves
        /// the loop is logged by the outer catch and rethrown unchanged.
        /// </summary>
        public int GetPUPValue(int nOid, double dComponentLenght)
        {
            try
            {
                int retVal = 0;
                int retryCounter = 0;
                // retryCounter is changed only by the helpers, which receive it by reference. The
                // loop bound therefore depends on them advancing it.
                while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the service is flagged as not alive and the session is not
                        // initializing, no call is made on this pass and ForceCheckAlive is given
                        // the shared counter instead. During initialization the call is attempted
                        // even if the alive flag is false.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                        }
                        else
                        {
                            retVal = GetChannel().GetPUPValue(OID, dComponentLenght);
                            // A successful call sets the alive flag again, so the next remote call
                            // on this session skips the probe branch.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication and socket failures are not rethrown here.
                        // ReliableChannelHelper decides how the counter changes and whether the
                        // loop runs again.
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                }
                // The value is still 0 when the loop stopped on the retry limit, so a caller
                // cannot tell a genuine 0 result from an exhausted retry.
                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType:GetPUPValue(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Looks up the feeder type registered under "TapeFeederType:" followed by this object's
        /// Name; for example, Name "R1" gives the key "TapeFeederType:R1". The explicit cast yields
        /// null if GetObject returns null, and throws InvalidCastException if it returns an object
        /// that does not implement IFeederType.
        /// </summary>
        public IFeederType ToFeederType()
        {
            return (IFeederType)SessionInstance.GetObject("TapeFeederType:" + Name);
        }

        /// <summary>
        /// Runs after the serializer has rebuilt the object graph. The session is set first because
        /// the next steps read it. The object is added to the session's static object cache, keyed
        /// by OID, only when a session was obtained and this is a resource object. Parent links are
        /// restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            SetParentsAfterDeserialization();
        }


        #region Default Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <remarks>
        /// Do not use this constructor when connecting to multiple objects, instead use: TapeFixedReserveType(ProxyArch.Session session).
        /// </remarks>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use TapeFixedReserveType(ProxyArch.Session session) if you are connecting to more than one adapter.")
        ]
        public TapeFixedReserveType()
        {
            // A locally constructed object is flagged as loaded even though nothing is fetched.
            // LoadData later returns early for objects that are both loaded and resource objects.
            IsLoaded = true;
        }
        #endregion

        #region Other Constructors
        /// <summary>
        /// Same as the default constructor, but bound to the given session instead of relying on a
        /// single implicit one.
        /// </summary>
        public TapeFixedReserveType(Architecture.Objects.Session session)
            : base(session)
        {
            IsLoaded = true;
        }

        /// <summary>
        /// Fetches the object by OID through the retry loop in Load(int). If that loop stops on the
        /// retry limit without an exception, the fields keep their initial values.
        /// </summary>
        internal TapeFixedReserveType(int nOid, Architecture.Objects.Session session)
            : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Fetches the object by path through Load(string), which uses a retry loop without the
        /// alive-flag probe.
        /// </summary>
        internal TapeFixedReserveType(string strPath, Architecture.Objects.Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Builds directly from a data object that has already been fetched, so no service call is
        /// made.
        /// </summary>
        internal TapeFixedReserveType(ContractsData.TapeFixedReserveType data, IObject parent, Architecture.Objects.Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// Accepts the named-object base contract and casts it. Data of any other contract type
        /// throws InvalidCastException here, whereas LoadDataFromBase silently ignores it.
        /// </summary>
        internal TapeFixedReserveType(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Architecture.Objects.Session session)
            : base(session)
        {
            LoadData((ContractsData.TapeFixedReserveType)data);
        }
        #endregion

        #region Public Strongly Typed Access Methods
        #region Load Methods
        /// <summary>
        /// Loads a TapeFixedReserveType object.
        /// </summary>
        /// <param name="nOid">Oid of the object to load.</param>
        /// <exception cref="OidNotFoundException">Thrown if the object does not exist.</exception>
        private void Load(int nOid)
        {
            // Uses the same retry pattern as GetPUPValue. Here, though, the catch-all sits inside
            // the loop: any exception that is neither a CommunicationException nor a
            // SocketException is logged and rethrown immediately, ending the load without a retry.
            int retryCounter = 0;
            while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                    }
                    else
                    {
                        // LoadData runs inside the try block. A communication failure raised while
                        // the data is being applied is therefore handled like a failed fetch, and
                        // the fetch is repeated.
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("TapeFixedReserveType.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Loads a TapeFixedReserveType object
        /// </summary>
        /// <param name="strPath">Path to the object to load.</param>
        /// <exception cref="PathNotFoundException">Thrown if the object does not exist.</exception>
        private void Load(string strPath)
        {
            // Unlike the OID variant, this loop calls the service on every pass without checking
            // IsServiceAlive, so a dead-service flag never triggers ForceCheckAlive here. The
            // continue statements only return to the loop test, which is where control would go
            // anyway.
            int retryCounter = 0;
            while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // On success the alive flag is set and the loop ends. Other exceptions are
                    // logged and rethrown by the last catch.
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    continue;
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("TapeFixedReserveType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

        }
        #endregion
        #region Load Data Methods
        /// <summary>
        /// Type-checked entry point used through the base class. Null, or data of any other
        /// contract type, is ignored without error because the as-cast yields null.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {

            ContractsData.TapeFixedReserveType d = data as ContractsData.TapeFixedReserveType;
            if (d != null) LoadData(d);
        }

        /// <summary>
        /// Replaces all cached state from a contract object while holding LockObject. Monitor.Enter
        /// and a finally block with Monitor.Exit release the lock even if a step throws. The order
        /// matters: the OID is resolved and the object is registered in the cache before the fields
        /// are copied, and base.LoadData runs after the scalars but before the children are
        /// rebuilt. IsLoaded turns true only at the end, so an exception partway through leaves it
        /// false.
        /// </summary>
        internal void LoadData(ContractsData.TapeFixedReserveType data)
        {
            object lockobject = LockObject;
            Monitor.Enter(lockobject);
            try
            {
                // The OID is logged before the early-return check, so skipped loads are logged
                // too.
                Logger.DoLog("Loading TapeFixedReserveType with OID: {0}", data.OID);
                // An already loaded resource object is never refreshed. Reload and any later
                // LoadData call return here and leave the cached values unchanged.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }
                // The flag is cleared before any field changes, so a load that throws partway
                // never leaves the object marked as loaded.
                IsLoaded = false;
                // Negative OIDs are looked up in the session's MapOids. For example, a data.OID of
                // -3 with MapOids[-3] = 1500 becomes 1500, and the new value is written back into
                // the data object itself. A negative OID with no map entry is kept unchanged.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                // The object is registered under the resolved OID before its remaining fields are
                // filled in.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                // Enum fields arrive as ints and are cast without a range check, so an int with no
                // matching enum member is stored as that raw numeric value.
                _fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
                _fieldSpecies = (ReserveSpecies)data.Species_Int;
                _fieldPickUpPlaceY = (PickUpPlaceY)data.PickUpPlaceY_Int;
                _fieldCycleTime = data.CycleTime;
                _fieldHeadWaitTime = data.HeadWaitTime;
                _fieldSizeX = data.SizeX;
                _fieldSizeY = data.SizeY;
                _fieldOffsetZeroPointX = data.OffsetZeroPointX;
                _fieldOffsetZeroPointY = data.OffsetZeroPointY;
                _fieldColor = data.Color;
                _fieldConsiderComponentHeight = data.ConsiderComponentHeight;
                _fieldDefaultFeederSpeedProfile = data.DefaultFeederSpeedProfile;
                _fieldPickUpPlaceX = (PickUpPlaceX)data.PickUpPlaceX_Int;
                // base.LoadData runs after this class's scalar fields are set and before the
                // matrix and the rules are rebuilt.
                base.LoadData(data);

                if (data.ReceptacleMatrix != null)
                {
                    // The existing matrix is reloaded in place only when both its OID and its
                    // object type match the incoming data. Otherwise ObjectInstanceHelper supplies
                    // the instance for that data, with this object passed as parent.
                    if (_fieldReceptacleMatrix != null && _fieldReceptacleMatrix.OID == data.ReceptacleMatrix.OID && (int)_fieldReceptacleMatrix.ObjectType == data.ReceptacleMatrix.ObjectType_Int)
                    {
                        _fieldReceptacleMatrix.LoadData(data.ReceptacleMatrix);
                    }
                    else
                    {
                        _fieldReceptacleMatrix = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ReceptacleMatrix, ReceptacleMatrix>(SessionInstance, data.ReceptacleMatrix, this);
                    }
                }
                else
                {
                    // Data without a matrix clears the child, so a reload can drop a matrix that
                    // was present before.
                    _fieldReceptacleMatrix = null;
                }


                // Attributes for _fieldPickUpPlaceYRules
                var autoNotifyValues = new List<bool>();
                // The rules proxy is given two false flags, while the feeder speed profile proxy
                // in OnLoadData gets one.
                autoNotifyValues.Add(false);
                autoNotifyValues.Add(false);


                // A new proxy replaces the previous collection on every load, so the old instance
                // is no longer reachable through this object.
                _fieldPickUpPlaceYRules = new DictionaryProxy<KeyValuePair<OperatorPickUpPlaceY, double>, double>(SessionInstance, this, false, autoNotifyValues);
                if (data.PickUpPlaceYRules_Int != null)
                {
                    // Each source entry has the shape ((operatorInt, threshold), value).
                    // operatorInt is cast to OperatorPickUpPlaceY, and the pair becomes the
                    // composite key; for example, ((1, 2.5), 0.3) is stored as key
                    // (OperatorPickUpPlaceY 1, 2.5) with value 0.3. A null source list leaves the
                    // new proxy empty.
                    foreach (KeyValuePair<KeyValuePair<int, double>, double> rule in data.PickUpPlaceYRules_Int)
                    {
                        int operatorInt = rule.Key.Key;
                        var ruleOperator = (OperatorPickUpPlaceY)operatorInt;
                        var keyValue = (double)rule.Key.Value;
                        var lKeyValue = (double)keyValue;
                        double ruleValue = (double)rule.Value;
                        var lRuleValue = (double)ruleValue;
                        _fieldPickUpPlaceYRules.AddInternal(new KeyValuePair<OperatorPickUpPlaceY, double>(ruleOperator, lKeyValue), lRuleValue);
                    }
                }



                // The type tag and the completion hook run only after every field and child is in
                // place. The object is flagged as loaded only after both.
                UpdateObjectType(ObjectType.TapeFixedReserveType);

                OnLoadDataComplete(data);
                IsLoaded = true;
            }
            finally
            {
                Monitor.Exit(lockobject);
            }

        }

        /// <summary>
        /// Fetches fresh data by the current OID with the standard retry loop and hands it to
        /// LoadData. Because LoadData returns early for a loaded resource object, reloading such an
        /// object still makes the service call but leaves the cached values as they were.
        /// Exceptions other than communication or socket errors are logged and rethrown at once.
        /// </summary>
        public override void Reload()
        {
            int retryCounter = 0;
            while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                    }
                    else
                    {
                        ContractsData.TapeFixedReserveType data = GetChannel().LoadNi(OID);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("TapeFixedReserveType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
           
        }
        #endregion


        [Documentation("Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.")]
        [DefaultValue(ResourceIDs.Undefined)]
        [Model(true)]
        public ResourceIDs BaseTypeID
        {
            // Returns the cached value. Update notifications change it, but IUndo.Undo has no case
            // for it, so an undo entry for BaseTypeID is passed to OnCustomUndo.
            get { return _fieldBaseTypeID; }
        }

        [Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
        [DefaultValue(ReserveSpecies.Undefined)]
        [Model(true)]
        public ReserveSpecies Species
        {
            // Read from the cache. Update notifications and undo can both change it after the
            // load.
            get { return _fieldSpecies; }
        }

        [Documentation("Rules required to pickup and place components based on their length (Y dimensions).")]
        [DefaultValue(PickUpPlaceY.Undefined)]
        [Model(true)]
        public PickUpPlaceY PickUpPlaceY
        {
            // This is the single cached enum value. The per-length rules themselves are held in
            // PickUpPlaceYRules.
            get { return _fieldPickUpPlaceY; }
        }

        [Documentation(
            "Object property to link to PickUpPlaceYRuleCollection, which holds the rules required to pickup and place components based on their length (Y dimensions).")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("OperatorPickUpPlaceY", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Key, 2, ObjectStereotype.Double)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Double)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<KeyValuePair<OperatorPickUpPlaceY, double>, double> PickUpPlaceYRules
        {
            // Returns the proxy built by the most recent LoadData, or null before any load.
            // Callers holding an older reference keep the previous collection after a reload.
            get { return _fieldPickUpPlaceYRules; }
        }

        [RangeValue(0, 360000)]
        [DefaultValue(0)]
        [Documentation(
            "Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int CycleTime
        {
            // RangeValue declares 0 to 360000. The getter returns whatever LoadData, an update or
            // an undo last stored, without checking it.
            get { return _fieldCycleTime; }
        }

        [DefaultValue(0)]
        [Documentation(
            "Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int HeadWaitTime
        {
            // Cached value, changed only by a load, an update notification or an undo.
            get { return _fieldHeadWaitTime; }
        }

        [DefaultValue(0)]
        [Documentation("X dimension of an object (in mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeX
        {
            // Cached from the last load or update. GetSize instead asks the service for current
            // values.
            get { return _fieldSizeX; }
        }

        [DefaultValue(0)]
        [Documentation("Y dimension (e.g., width) of an object (in mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeY
        {
            get { return _fieldSizeY; }
        }

        [DefaultValue(0)]
        [Documentation(
            "Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointX
        {
            // Cached from the last load or update. GetOffsetZeroPoint instead asks the service for
            // current values.
            get { return _fieldOffsetZeroPointX; }
        }

        [DefaultValue(0)]
        [Documentation(
            "Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointY
        {
            get { return _fieldOffsetZeroPointY; }
        }

        [Documentation("Changes an object's color in SIPLACE Pro Desk.")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            // Taken from the data on load and from ColorValue on update, and swapped by undo.
            get { return _fieldColor; }
        }

        [DefaultValue(false)]
        [Documentation(
            "Read only for ILinearReserveType and  ITapeFixedReserveType.  'True' indicates if the height of a component factors into the z axis of its pick-up coordinates.   For instance, if a component would normally be picked up at x1, y1, and z1 in a feeder's reserve and ConsiderComponentHeight is True, the new pick-up coordinates are (x1,y1,z1+ the height of the component). Default: False.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool ConsiderComponentHeight
        {
            // Cached flag. The attributes give false as its default value.
            get { return _fieldConsiderComponentHeight; }
        }

        [RangeValue(0, 100)]
        [DefaultValue(0)]
        [Documentation(
            "Always 0 one case of old feeders --) will be named 'default' in guiProbably 2 in case of x feeders medium")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int DefaultFeederSpeedProfile
        {
            // RangeValue declares 0 to 100. The stored value is returned as received, with no
            // check against that range or against the keys in FeederSpeedProfiles.
            get { return _fieldDefaultFeederSpeedProfile; }
        }

        [DefaultValue(PickUpPlaceX.Normal)]
        [Documentation("Rules required to pickup and place components based on their width (X dimensions).")]
        [Model(true)]
        public PickUpPlaceX PickUpPlaceX
        {
            get { return _fieldPickUpPlaceX; }
        }


        /// <summary>
        /// Not cached: every read makes a service call through the retry loop. If the loop stops on
        /// the retry limit, the property returns null rather than an empty list. Other exceptions
        /// are logged with this property's name and rethrown.
        /// </summary>
        [Model(false)]
        public ArrayList SupportedPickUpPositionValues
        {
            get
            {
                ArrayList retVal = null;
                int retryCounter = 0;
                while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                        }
                        else
                        {
                            // The list comes from the channel unchanged, and a new call is made on
                            // every access, so callers should store it if they read it repeatedly.
                            retVal = GetChannel().get_SupportedPickUpPositionValues(OID);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TapeFixedReserveType:System.Collections.ArrayList SupportedPickUpPositionValues: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Wraps the service call in a TransactionScope bound to the session. Commit is reached
        /// only when the retry loop finishes without an exception escaping; the value returned is
        /// then the service result, or 0 if the loop stopped on the retry limit. An exception
        /// leaves the using block without Commit and is logged and rethrown by the outer catch.
        /// </summary>
        public double GetPUPYOffset(double dComponentWidthInTape)
        {
            try
            {
                double tryGetPUPYOffset = 0;
                // The local copy carries the same value into the call.
                var ldComponentWidthInTape_cast = (double)dComponentWidthInTape;
                double retVal = 0;

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryCounter = 0;
                    while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            }
                            else
                            {
                                retVal = GetChannel().GetPUPYOffset(OID, ldComponentWidthInTape_cast);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }

                    }
                    // The result is copied out inside the scope, before Commit, and returned only
                    // after the scope has been disposed.
                    tryGetPUPYOffset = retVal;

                    scope.Commit();
                }

                return tryGetPUPYOffset;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.GetPUPYOffset(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Asks the service for a default pitch for a component width, sending this object's OID,
        /// inside a committed TransactionScope. The retry rules match GetPUPYOffset: 0 if the loop
        /// stops on the retry limit, and other exceptions are logged and rethrown.
        /// </summary>
        public int GetDefaultPitch(double dComponentWidthInTape)
        {
            try
            {
                double ldComponentWidthInTape_cast = (double)dComponentWidthInTape;
                int retVal = 0;
                int lretVal = 0;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryCounter = 0;
                    while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            }
                            else
                            {
                                // The channel result goes into lretVal and is copied to retVal
                                // only after the loop, just before Commit.
                                lretVal = GetChannel().GetDefaultPitch(OID, ldComponentWidthInTape_cast);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }

                    }
                    retVal = lretVal;

                    scope.Commit();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.GetDefaultPitch(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }





        /// <summary>
        /// Asks the service for a feeder cycle time for a given speed profile and tape pitch.
        /// Unlike the cached CycleTime property, this value is fetched from the service on every
        /// call. The transaction, retry and 0-on-limit behaviour match GetDefaultPitch.
        /// </summary>
        public int GetFeederCycleTime(int lFeederSpeedProfile, int lTapePitch)
        {
            try
            {
                int lFeederSpeedProfile_cast = (int)lFeederSpeedProfile;
                int lTapePitch_cast = (int)lTapePitch;
                int retVal = 0;
                int lretVal = 0;
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryCounter = 0;
                    while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            }
                            else
                            {
                                // The profile and the pitch are passed in that order, after this
                                // object's OID.
                                lretVal = GetChannel().GetFeederCycleTime(OID, lFeederSpeedProfile_cast, lTapePitch_cast);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }

                    }
                    retVal = lretVal;

                    scope.Commit();
                }
                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.GetFeederCycleTime(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Both out parameters are set to 0 before any call, so they are always assigned even if
        /// the loop stops on the retry limit. The channel fills local copies by reference, and
        /// those are copied out only after the loop. The values come live from the service, whereas
        /// SizeX and SizeY return the cached fields.
        /// </summary>
        public void GetSize(out double pdX, out double pdY)
        {
            try
            {
                double lpdX_cast = 0;
                double lpdY_cast = 0;
                pdX = 0;
                pdY = 0;

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryCounter = 0;
                    while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            }
                            else
                            {
                                // Values set by reference here survive a later retry only if that
                                // retry overwrites them, and they reach the caller only when the
                                // loop finishes without an exception escaping.
                                GetChannel().GetSize(OID, ref lpdX_cast, ref lpdY_cast);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }

                    }
                    pdX = lpdX_cast;
                    pdY = lpdY_cast;

                    scope.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.GetSize(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same structure as GetSize: zeroed out-parameters, local copies filled by reference
        /// inside the retry loop, and Commit after copying. It reads the live offsets instead of
        /// the cached OffsetZeroPointX and OffsetZeroPointY.
        /// </summary>
        public void GetOffsetZeroPoint(out double pdX, out double pdY)
        {
            try
            {
                double lpdX_cast = 0;
                double lpdY_cast = 0;
                pdX = 0;
                pdY = 0;

                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    int retryCounter = 0;
                    while (retryCounter < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            }
                            else
                            {
                                GetChannel().GetOffsetZeroPoint(OID, ref lpdX_cast, ref lpdY_cast);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                        }

                    }
                    pdX = lpdX_cast;
                    pdY = lpdY_cast;

                    scope.Commit();
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Internal Strongly Typed Methods
        /// <summary>
        /// Obtains the service contract for this type from SessionManager, using the name
        /// "ITapeFixedReserveType" and the current session. Every remote call asks for the channel
        /// again instead of keeping it in a field.
        /// </summary>
        private ContractsSvc.ITapeFixedReserveType GetChannel()
        {
            return SessionManager.GetChannel<ContractsSvc.ITapeFixedReserveType>("ITapeFixedReserveType", SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel to callers through the IProxy interface.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Dispatches on the association id carried in the notification. A matrix is created only
        /// when none exists or the current one has OID 0, so a create notification for a matrix
        /// that is already populated is ignored. Rule creations are handed to the rules proxy, and
        /// any other association goes to OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.TapeFixedReserveType_m_spReceptacleMatrix:
                    if (_fieldReceptacleMatrix == null || _fieldReceptacleMatrix.OID == 0) // do not create if value already set; no need to check type for ref object, because it's defined
                    {
                        _fieldReceptacleMatrix = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<ReceptacleMatrix>(SessionInstance, notificationCreate, this);
                    }
                    break;
                case AssociationId.TapeFixedReserveType_m_spPickUpPlaceYRules:
                    // This case dereferences the rules proxy, so LoadData must have run before a
                    // rules notification arrives.
                    _fieldPickUpPlaceYRules.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Returns true once a sub-object with the given OID has been handled. The matrix is
        /// checked first: on a match it is removed from the named server parent, if there is one,
        /// and cleared. Otherwise the rules proxy is asked, which requires that LoadData has
        /// already created it, and finally the custom hook gives the answer.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldReceptacleMatrix != null)
            {
                if ((_fieldReceptacleMatrix.OID == nDeleteSubObjectOid))
                {
                    if (this.ServerParentNamed != null)
                    {
                        ServerParentNamed.RemoveSubObject(_fieldReceptacleMatrix);
                    }
                    _fieldReceptacleMatrix = null;
                    return true;
                }
            }
            if (_fieldPickUpPlaceYRules.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Each packet names one property. The matching field is updated through
        /// SetVersionAndUpdate with the packet's version and NewValue cast to the field's type.
        /// Property ids with no case here, including the rules collection, are passed to
        /// OnCustomProcessUpdateNotification. Packets are applied in the order they appear in the
        /// notification.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (var packet in notificationUpdate.Packets)
            {
                int lVersion = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.TapeFixedReserveType_ReceptacleMatrix:
                        // The update replaces the matrix reference itself rather than reloading
                        // the existing instance, as LoadData does when OIDs match.
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_ReceptacleMatrix, lVersion, ref _fieldReceptacleMatrix, (ReceptacleMatrix)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_BaseTypeID:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_BaseTypeID, lVersion, ref _fieldBaseTypeID, (ResourceIDs)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_Species:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_Species, lVersion, ref _fieldSpecies, (ReserveSpecies)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_PickUpPlaceY:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_PickUpPlaceY, lVersion, ref _fieldPickUpPlaceY, (PickUpPlaceY)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_CycleTime:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_CycleTime, lVersion, ref _fieldCycleTime, (int)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_HeadWaitTime:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_HeadWaitTime, lVersion, ref _fieldHeadWaitTime, (int)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_SizeX:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_SizeX, lVersion, ref _fieldSizeX, (double)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_SizeY:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_SizeY, lVersion, ref _fieldSizeY, (double)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_OffsetZeroPointX:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_OffsetZeroPointX, lVersion, ref _fieldOffsetZeroPointX, (double)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_OffsetZeroPointY:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_OffsetZeroPointY, lVersion, ref _fieldOffsetZeroPointY, (double)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_Color:
                        // Color is the only property taken from packet.ColorValue and assigned
                        // directly. No version is recorded for it through SetVersionAndUpdate.
                        _fieldColor = (Color)packet.ColorValue;
                        break;
                    case PropertyId.TapeFixedReserveType_ConsiderComponentHeight:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_ConsiderComponentHeight, lVersion, ref _fieldConsiderComponentHeight, (bool)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_DefaultFeederSpeedProfile:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_DefaultFeederSpeedProfile, lVersion, ref _fieldDefaultFeederSpeedProfile, (int)packet.NewValue);
                        break;
                    case PropertyId.TapeFixedReserveType_PickUpPlaceX:
                        SetVersionAndUpdate(PropertyId.TapeFixedReserveType_PickUpPlaceX, lVersion, ref _fieldPickUpPlaceX, (PickUpPlaceX)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindObject. Only the start message depends on
        /// IsDebugEnabled; the result line in the finally block is always written. After an
        /// exception that line reports nothing found, because retVal is still null when the finally
        /// block runs.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            try
            {
                retVal = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Same logging wrapper, around InternalFindObjectDeep. That method also searches inside
        /// the matrix and the rules, whereas InternalFindObject goes from this object to
        /// InternalFindSubObject.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            try
            {
                retVal = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
            }
            return retVal;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check runs before logging, so the finally block, which reads
            // dictServerObjects.Count, never sees null. The logged count is the dictionary's total
            // size, including any entries the caller added beforehand.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Throws for a null list before any work. Other failures are logged and rethrown, and
            // nothing is logged on success.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject, with the same always-on result line and
        /// the same null-after-exception behaviour as FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            try
            {
                retVal = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (retVal != null)
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Logging wrapper around InternalIsReferencedInHierarchy. The finally block logs retVal
        /// even after an exception, when it is still false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            try
            {
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            { Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, ToString()); }

            return retVal;
        }
        #endregion

        #region IUndo Members
        /// <summary>
        /// Applies only the first UndoProperty of the operation by swapping values. The stored undo
        /// value is written to the matching field, and that field's previous value is put back into
        /// propInfo.Value. For example, a CycleTime of 120 with an undo value of 80 leaves the
        /// field at 80 and the property holding 120. Ids without a case here, including BaseTypeID
        /// and ReceptacleMatrix, go to OnCustomUndo, and its return value is what gets stored.
        /// </summary>
        void IUndo.Undo(Architecture.Rollback.UndoOperation operation)
        {
            // GET THE NEXT UNDO PROPERTY
            Architecture.Rollback.UndoProperty propInfo = operation[0];
            PropertyId propId = propInfo.Id;
            object value = (object)propInfo.Value;
            // CHANGE THE PROPERTY VALUE TO THE UNDO VALUE AND PUT THE NEW CURRENT VALUE BACK INTO PROPERTY INFORMATION
            switch (propId)
            {
                case PropertyId.TapeFixedReserveType_Species:
                    // The log line records both the current field value and the value being
                    // restored, before the swap happens.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSpecies + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpSpecies = (object)_fieldSpecies;
                    // The stored object is cast back to the field's type, so it must hold a value
                    // of that type.
                    _fieldSpecies = (ReserveSpecies)value;
                    value = tmpSpecies;
                    break;
                case PropertyId.TapeFixedReserveType_PickUpPlaceY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldPickUpPlaceY + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpPickUpPlaceY = (object)_fieldPickUpPlaceY;
                    _fieldPickUpPlaceY = (PickUpPlaceY)value;
                    value = tmpPickUpPlaceY;
                    break;
                case PropertyId.TapeFixedReserveType_CycleTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldCycleTime + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpCycleTime = (object)_fieldCycleTime;
                    _fieldCycleTime = (int)value;
                    value = tmpCycleTime;
                    break;
                case PropertyId.TapeFixedReserveType_HeadWaitTime:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldHeadWaitTime + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpHeadWaitTime = (object)_fieldHeadWaitTime;
                    _fieldHeadWaitTime = (int)value;
                    value = tmpHeadWaitTime;
                    break;
                case PropertyId.TapeFixedReserveType_SizeX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeX + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpSizeX = (object)_fieldSizeX;
                    _fieldSizeX = (double)value;
                    value = tmpSizeX;
                    break;
                case PropertyId.TapeFixedReserveType_SizeY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSizeY + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpSizeY = (object)_fieldSizeY;
                    _fieldSizeY = (double)value;
                    value = tmpSizeY;
                    break;
                case PropertyId.TapeFixedReserveType_OffsetZeroPointX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpOffsetZeroPointX = (object)_fieldOffsetZeroPointX;
                    _fieldOffsetZeroPointX = (double)value;
                    value = tmpOffsetZeroPointX;
                    break;
                case PropertyId.TapeFixedReserveType_OffsetZeroPointY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpOffsetZeroPointY = (object)_fieldOffsetZeroPointY;
                    _fieldOffsetZeroPointY = (double)value;
                    value = tmpOffsetZeroPointY;
                    break;
                case PropertyId.TapeFixedReserveType_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldColor + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpColor = (object)_fieldColor;
                    _fieldColor = (Color)value;
                    value = tmpColor;
                    break;
                case PropertyId.TapeFixedReserveType_ConsiderComponentHeight:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldConsiderComponentHeight + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpConsiderComponentHeight = (object)_fieldConsiderComponentHeight;
                    _fieldConsiderComponentHeight = (bool)value;
                    value = tmpConsiderComponentHeight;
                    break;
                case PropertyId.TapeFixedReserveType_DefaultFeederSpeedProfile:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDefaultFeederSpeedProfile + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpDefaultFeederSpeedProfile = (object)_fieldDefaultFeederSpeedProfile;
                    _fieldDefaultFeederSpeedProfile = (int)value;
                    value = tmpDefaultFeederSpeedProfile;
                    break;
                case PropertyId.TapeFixedReserveType_PickUpPlaceX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldPickUpPlaceX + "] Orig Value = [" + ((object)value) + "].", "Undo");
                    var tmpPickUpPlaceX = (object)_fieldPickUpPlaceX;
                    _fieldPickUpPlaceX = (PickUpPlaceX)value;
                    value = tmpPickUpPlaceX;
                    break;

                default:
                    // For ids this switch does not cover, OnCustomUndo both applies the change and
                    // supplies the value that goes back into the undo entry.
                    value = OnCustomUndo(propId, value);
                    break;
            }

            // Writing the value back is what makes the operation hold the value the field had
            // before this undo.
            propInfo.Value = value;
        }
        #endregion

        #region Overriden Proxy Methods
        /// <summary>
        /// Matches this object by OID first, and otherwise delegates to InternalFindSubObject.
        /// Exceptions are logged with this method's name and rethrown.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                return InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Searches depth-first. It checks this object, then the matrix's subtree and the matrix
        /// itself, then the rules' subtree and the rules proxy itself, and finally
        /// OnInternalFindObjectDeep. The first match wins, so an OID found under the matrix is
        /// returned before the rules are searched. Null children are skipped.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldReceptacleMatrix != null)
                {
                    // The child's subtree is searched before its own OID is compared. A nested hit
                    // is therefore returned even if the child shares the same OID.
                    retVal = _fieldReceptacleMatrix.InternalFindObjectDeep(nOid);
                    if (retVal != null) return retVal;
                    if (_fieldReceptacleMatrix.OID == nOid) return _fieldReceptacleMatrix;
                }
                if (_fieldPickUpPlaceYRules != null)
                {
                    retVal = _fieldPickUpPlaceYRules.InternalFindObjectDeep(nOid);
                    if (retVal != null) return retVal;
                    if (_fieldPickUpPlaceYRules.OID == nOid) return _fieldPickUpPlaceYRules;
                }
                retVal = OnInternalFindObjectDeep(nOid);

                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Follows the same order as the deep search. The children's own OIDs are not compared
        /// here, though; only the results of their own InternalFindServerObject calls count,
        /// followed by OnInternalFindServerObject.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retVal = null;
                if (OID == nServerObjectId)
                {
                    return this;
                }
                if (_fieldReceptacleMatrix != null)
                {
                    retVal = _fieldReceptacleMatrix.InternalFindServerObject(nServerObjectId);
                    if (retVal != null) return retVal;
                }
                if (_fieldPickUpPlaceYRules != null)
                {
                    retVal = _fieldPickUpPlaceYRules.InternalFindServerObject(nServerObjectId);
                    if (retVal != null) return retVal;
                }
                retVal = OnInternalFindServerObject(nServerObjectId);

                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is a by-value parameter, incremented once before descending, so
                // children are walked one level below the level that was passed in. For example, a
                // call with 0 walks the matrix and the rules with 1, and
                // OnInternalGetChildServerObjects also receives 1.
                nHierarchyLevel++;
                // Children that are resource objects are skipped and contribute nothing to the
                // dictionary.
                if (_fieldReceptacleMatrix != null && _fieldReceptacleMatrix.IsResourceObject == false)
                {
                    _fieldReceptacleMatrix.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldPickUpPlaceYRules != null && _fieldPickUpPlaceYRules.IsResourceObject == false)
                {
                    _fieldPickUpPlaceYRules.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Descends only into children that are neither resource objects nor named objects.
                // Collection then continues with the custom hook.
                if (_fieldReceptacleMatrix != null && _fieldReceptacleMatrix.IsResourceObject == false && _fieldReceptacleMatrix.IsNamedObject == false)
                {
                    _fieldReceptacleMatrix.InternalGetChildSubObjects(childObjects);
                }
                if (_fieldPickUpPlaceYRules != null && _fieldPickUpPlaceYRules.IsResourceObject == false && _fieldPickUpPlaceYRules.IsNamedObject == false)
                {
                    _fieldPickUpPlaceYRules.InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Returns true if the OID belongs to this object, lies anywhere beneath or equal to the
        /// matrix or the rules proxy, or the custom hook reports it. Checks stop at the first hit,
        /// and null children are skipped.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldReceptacleMatrix != null)
                {
                    // Each child's hierarchy is asked before its own OID is compared. Either
                    // result yields true.
                    if (_fieldReceptacleMatrix.InternalIsReferencedInHierarchy(nOid)) return true;
                    if (_fieldReceptacleMatrix.OID == nOid)
                        return true;
                }
                if (_fieldPickUpPlaceYRules != null)
                {
                    if (_fieldPickUpPlaceYRules.InternalIsReferencedInHierarchy(nOid)) return true;
                    if (_fieldPickUpPlaceYRules.OID == nOid)
                        return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFixedReserveType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    }
}
