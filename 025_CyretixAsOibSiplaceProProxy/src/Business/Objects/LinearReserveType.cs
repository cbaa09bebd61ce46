/*
 * Keeps a local copy of one linear reserve type from a remote service and keeps that copy in step
 * with the service. Data comes in through LoadData, either from a channel call (Load by OID or by
 * path, or Reload) or from a contract object given to an internal constructor. Later changes come
 * in as create, delete and update notifications, which change the cached fields and the three
 * child holders: the receptacle locations, the receptacle and the pick-up Y rules. Every channel
 * call made here runs in a retry loop capped by the session's MaxNumberOfRetryAttempts, and
 * communication and socket errors go to ReliableChannelHelper. The session supplies the channel,
 * object cache, OID map and retry settings. LoadData holds LockObject while it rewrites state, and
 * Undo swaps one stored property value with the live one.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.Serialization;

    /// <summary>
    /// Sealed and private-fielded, so the cached values change only through LoadData, OnLoadData,
    /// notifications and Undo in this class. IDeserializationCallback lets a deserialized copy
    /// rebind to a session and rejoin the object cache before it is used.
    /// </summary>
    [Serializable]
    public sealed class LinearReserveType : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.StaticObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReserveType, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        /// <summary>
        /// Point3d entries for the receptacle origins. Each LoadData replaces this with a new
        /// ListProxy, and create and delete notifications then change it in place. It stays null
        /// until the first LoadData.
        /// </summary>
        private ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point3d> _fieldReceptacleLocations;
        /// <summary>
        /// Composite child, null when the loaded data carries none or after a delete notification
        /// for its OID. LoadData keeps the same instance across reloads when OID and object type
        /// match, so callers holding it keep a live reference.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Receptacle _fieldReceptacle;
        /// <summary>
        /// Rule table keyed by a pair of comparison operator and Y threshold, each mapped to a
        /// double. The keys are built in LoadData from integer operator codes cast to
        /// OperatorPickUpPlaceY.
        /// </summary>
        private DictionaryProxy<KeyValuePair<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OperatorPickUpPlaceY, double>, double> _fieldPickUpPlaceYRules;
        private int _fieldReserveWidth = 0;
        /// <summary>
        /// Undefined until LoadData or an update notification supplies a real base type.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs _fieldBaseTypeID = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs.Undefined;
        /// <summary>
        /// Starts as Undefined. After a load it holds whatever integer code the contract carried,
        /// cast to the enum.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies _fieldSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies.Undefined;
        /// <summary>
        /// Starts as Undefined, like the species. This is the single Y placement setting, apart
        /// from the rule table above.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY _fieldPickUpPlaceY = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY.Undefined;
        private int _fieldCycleTime = 0;
        private int _fieldHeadWaitTime = 0;
        private double _fieldSizeX = 0;
        private double _fieldSizeY = 0;
        private double _fieldOffsetZeroPointX = 0;
        private double _fieldOffsetZeroPointY = 0;
        /// <summary>
        /// Holds default(Color), which is Color.Empty, until loaded. Unlike the other fields,
        /// updates reach it from packet.ColorValue.
        /// </summary>
        private Color _fieldColor;
        private bool _fieldConsiderComponentHeight = false;
        private int _fieldDefaultFeederSpeedProfile = 0;
        /// <summary>
        /// The only enum field whose default is Normal instead of Undefined. Objects built with the
        /// public constructors report Normal until loaded.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX _fieldPickUpPlaceX = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX.Normal;

        /// <summary>
        /// Set only in OnLoadData, which builds a new dictionary each time. Callers holding an
        /// earlier instance keep its old contents, and the property is null until OnLoadData has
        /// run once.
        /// </summary>
        [Documentation("Available feeder speed profiles/ wait times for this reserve type.")]
        [Model(true)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public DictionaryProxy<int, int> FeederSpeedProfiles { get; private set; }

        /// <summary>
        /// Rebuilds FeederSpeedProfiles from the contract object. The hard cast throws
        /// InvalidCastException when dataObjectBase is not the contract LinearReserveType, and a
        /// null argument throws NullReferenceException on the property read below.
        /// </summary>
        protected override void OnLoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
        {
            var instance = (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType)dataObjectBase;
            // Created before the null check, so after any successful call the property is non-null
            // even if the data has no profiles.
            FeederSpeedProfiles = new DictionaryProxy<int, int>(SessionInstance, this, false, new System.Collections.Generic.List<bool> { false });
            if (instance.FeederSpeedProfiles != null)
            {
                // Each key and value is added as it arrives. The extra locals only copy ints, so
                // the added entries match the source pairs one for one, and a null source leaves
                // the dictionary empty.
                foreach (var value in instance.FeederSpeedProfiles)
                {
                    var key = value.Key;
                    var keyCopy = key;
                    var valueValueField2 = value.Value;
                    var valueValueField2Copy = valueValueField2;
                    FeederSpeedProfiles.AddInternal(keyCopy, valueValueField2Copy, -1);
                }
            }
        }

        /// <summary>
        /// Finds the matching feeder type in the session by a name-based key. For example, a
        /// reserve named R8 asks GetObject for "LinearFeederType:R8". If the returned object does
        /// not implement IFeederType, the cast throws; if GetObject returns null, null is returned.
        /// </summary>
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType ToFeederType()
        {
            return (Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType) this.SessionInstance.GetObject("LinearFeederType:" + Name);
        }

        #region IDeserializationCallback Members
        /// <summary>
        /// Runs after the runtime has restored the fields. It binds the object to the session that
        /// is being prepared for deserialization, puts resource objects back into the static cache
        /// under their OID, and then restores parent links.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(System.Object sender)
        {
            // Has to come first, because the cache registration below reads _session and needs the
            // session bound.
            this.SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session
                .InitializingSessionForDeserialization);
            // Only resource objects go into the static cache. With a null session, registration is
            // skipped but parent links are still restored.
            if ((this._session != null) && this.IsResourceObject)
            {
                this._session.ObjectCache.AddStaticObject(this.OID, this);
            }

            // Runs last, after the object is bound and registered, so the parent fix-up sees the
            // final session state.
            SetParentsAfterDeserialization();
        }
        #endregion

        /// <summary>
        /// Marks the object as loaded without asking the service. Every field keeps its declared
        /// default, and the child holders stay null until LoadData runs.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use LinearReserveType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public LinearReserveType()
            : base()
        {
            IsLoaded = true;
        }

        /// <summary>
        /// Same as the obsolete constructor but tied to an explicit session: the object counts as
        /// loaded with default values and no service call.
        /// </summary>
        public LinearReserveType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            IsLoaded = true;
        }

        /// <summary>
        /// Fetches the data by OID through the retrying Load(int). IsLoaded becomes true only if
        /// LoadData runs to its end, so a failed fetch leaves the object unloaded.
        /// </summary>
        internal LinearReserveType(Int32 nOid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Fetches by path through Load(string), which retries without the liveness pre-check that
        /// Load(int) makes.
        /// </summary>
        internal LinearReserveType(String strPath,
                                   Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Builds straight from contract data already in hand, with no service call.
        /// </summary>
        internal LinearReserveType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType data,
                                   Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent,
                                   Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// Takes a general named object and casts it to the contract LinearReserveType. A different
        /// subtype throws InvalidCastException before anything is loaded.
        /// </summary>
        internal LinearReserveType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data,
                                   Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session)
        {
            LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType)data);
        }

        #region Load Methods
        /// <summary>
        /// Retry loop around LoadNi(nOid). For example, with MaxNumberOfRetryAttempts 3, a
        /// CommunicationException on attempt 0 goes to the handler and attempt 1 loads and breaks.
        /// If all three attempts end in handled errors, the loop simply ends with nothing loaded.
        /// </summary>
        private void Load(int nOid)
        {
            for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts; nAttempts++)
            {
                try
                {
                    // If the session thinks the service is down and is not initializing, this turn
                    // is spent on ForceCheckAlive instead of a load. ForceCheckAlive gets the
                    // counter by reference and can change how many turns remain.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                    }
                    else
                    {
                        // Loads and stores the data first. Only after LoadData has returned is the
                        // service marked alive, so later calls skip the liveness branch.
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    // Communication and socket failures are not rethrown here. The helper decides,
                    // through the ref counter, whether the loop keeps going.
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, commEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any other exception stops the retries at once. The bare throw keeps the
                    // original stack trace after logging.
                    Logger.DoLog("LinearReserveType.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Same retry pattern as Load(int), except that every turn calls the service directly
        /// without checking IsServiceAlive first.
        /// </summary>
        private void Load(String strPath)
        {
            for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts; nAttempts++)
            {
                try
                {
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, commEx, SessionInstance);
                    continue;
                }
                catch (System.Net.Sockets.SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, socketEx, SessionInstance);
                    continue;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LinearReserveType.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses as instead of a cast, so a null argument or data of another contract type is
        /// ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var instance = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType;
            if (instance != null)
            {
                LoadData(instance);
            }
        }

        /// <summary>
        /// Central loader. It copies scalar fields, rebuilds the receptacle locations and the rule
        /// table, reuses or replaces the receptacle, then sets the object type and runs the
        /// completion hook. All of this happens under LockObject, so concurrent loads of the same
        /// proxy run one after the other.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType data)
        {
            lock (LockObject)
            {
                // data must not be null: its OID is read here, before any other check.
                Logger.DoLog("Loading LinearReserveType with OID: {0}", data.OID);

                // A resource object that is already loaded is left as it is, so later loads from
                // Reload, constructors or the cache cannot overwrite it. Objects that are not
                // resources are reloaded every time.
                if ((IsLoaded == true)
                    && (IsResourceObject == true))
                {
                    return;
                }

                // Stays false for the rest of the body. If any step below throws, the object is
                // left marked unloaded.
                IsLoaded = false;

                // A negative OID is mapped through the session's MapOids, and the caller's data
                // object is changed in place. For example, data.OID -5 with MapOids[-5] = 1200
                // becomes 1200 before SetOid. A negative OID with no entry is kept as it is.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);
                // Registers under the OID after mapping, so cache lookups and notifications find
                // this proxy by the same number it reports.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                _fieldReserveWidth = data.ReserveWidth;
                // Integer codes from the contract are cast straight to the proxy enums. A code
                // with no matching member is stored as a plain numeric enum value and not
                // rejected.
                _fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
                _fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies)data.Species_Int;
                _fieldPickUpPlaceY = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY)data.PickUpPlaceY_Int;
                _fieldCycleTime = data.CycleTime;
                _fieldHeadWaitTime = data.HeadWaitTime;
                _fieldSizeX = data.SizeX;
                _fieldSizeY = data.SizeY;
                _fieldOffsetZeroPointX = data.OffsetZeroPointX;
                _fieldOffsetZeroPointY = data.OffsetZeroPointY;
                _fieldColor = data.Color;
                _fieldConsiderComponentHeight = data.ConsiderComponentHeight;
                _fieldDefaultFeederSpeedProfile = data.DefaultFeederSpeedProfile;
                _fieldPickUpPlaceX = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX)data.PickUpPlaceX_Int;
                // Runs after the scalar fields are set and before the child holders are rebuilt.
                base.LoadData(data);

                // A new list on each load drops everything the previous list held. A null
                // ReceptacleLocations on the data leaves the new list empty.
                _fieldReceptacleLocations = new ListProxy<Point3d>(SessionInstance, this, false, false);
                if (data.ReceptacleLocations != null)
                {
                    foreach (var subData in data.ReceptacleLocations)
                    {
                        // Each point is fetched or created through the helper with the list as its
                        // parent, so the point's parent is the list and not this reserve type.
                        Point3d element = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, subData, _fieldReceptacleLocations);
                        _fieldReceptacleLocations.AddInternal(element);
                    }
                }

                // Three outcomes. With no receptacle in the data the field is cleared; with a
                // matching one the existing proxy reloads in place; otherwise a proxy is fetched
                // or created with this object as parent.
                if (data.Receptacle != null)
                {
                    // Reuse needs both the same OID and the same object type code. For example,
                    // the same OID with a different ObjectType_Int produces a new proxy instead of
                    // reloading the old one.
                    if ((_fieldReceptacle != null)
                        && (_fieldReceptacle.OID == data.Receptacle.OID)
                        && ((int)_fieldReceptacle.ObjectType == data.Receptacle.ObjectType_Int))
                    {
                        _fieldReceptacle.LoadData(data.Receptacle);
                    }
                    else
                    {
                        _fieldReceptacle = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Receptacle, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Receptacle>(SessionInstance, data.Receptacle, this);
                    }

                }
                else
                {
                    // A reload whose data has no receptacle drops the old reference, so Receptacle
                    // returns null afterwards.
                    _fieldReceptacle = null;
                }

                // Always replaced, like the location list, so rules added by earlier notifications
                // are lost unless the new data contains them.
                _fieldPickUpPlaceYRules = new DictionaryProxy<KeyValuePair<OperatorPickUpPlaceY, double>, double>(SessionInstance, this, false, new System.Collections.Generic.List<bool> {false,false}
                                             );
                if (data.PickUpPlaceYRules_Int != null)
                {
                    foreach (var subData in data.PickUpPlaceYRules_Int)
                    {
                        // Each entry arrives as an operator code with a threshold, plus a value.
                        // The code is cast to OperatorPickUpPlaceY and both numbers to double. For
                        // example, a key (code, 12.5) with value 0.4 becomes the rule
                        // ((OperatorPickUpPlaceY)code, 12.5) mapped to 0.4.
                        var inKeyField1 = subData.Key.Key;
                        var outKeyField1 = ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OperatorPickUpPlaceY)inKeyField1);
                        var inKeyField2 = subData.Key.Value;
                        var outKeyField2 = ((System.Double)inKeyField2);
                        var inVal = subData.Value;
                        var outVal = ((System.Double)inVal);
                        _fieldPickUpPlaceYRules.AddInternal(new KeyValuePair<OperatorPickUpPlaceY,double>(outKeyField1, outKeyField2), outVal);
                    }
                }

                // The object type, the completion hook and IsLoaded come last, so the hook sees
                // every field and child already filled.
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.LinearReserveType);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Re-fetches by the current OID through the same retry pattern as Load(int). For a
        /// resource object that is already loaded, LoadData returns early, so the fetched data is
        /// not applied.
        /// </summary>
        public override void Reload()
        {
            for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts; nAttempts++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                    }
                    else
                    {
                        // Uses OID, so Reload needs an object that has already been given its OID
                        // by an earlier load.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LinearReserveType data = GetChannel().LoadNi(this.OID);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, commEx, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, socketEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LinearReserveType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion

        #region Properties

        #region Model

        #region Objects

        /// <summary>
        /// Returns the live list, not a copy. It is null on objects built by the public
        /// constructors until a load fills it.
        /// </summary>
        [Documentation("Read-only locations of the receptacle origins.")]
        [CollectionType("Point3d", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [Model(true)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Point3d> ReceptacleLocations
        {
            get
            {
                return this._fieldReceptacleLocations;
            }
        }

        /// <summary>
        /// Read-only to callers. The value changes only through LoadData, the ReserveWidth update
        /// notification and Undo.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Read-only.  Track width of a reserve (2, 3, or 6 tracks).  Required by the Siemens Optimizer.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ReserveWidth
        {
            get
            {
                return this._fieldReserveWidth;
            }
        }

        /// <summary>
        /// Null when the last load had no receptacle or after a delete notification for its OID. An
        /// update notification can also swap in a different instance.
        /// </summary>
        [Documentation("Link to receptacle associated with a particular type of linear reserve (vibratory feeder pickup area).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Receptacle Receptacle
        {
            get
            {
                return this._fieldReceptacle;
            }
        }
        #endregion

        #region Value & StringEnum
        /// <summary>
        /// Changes through LoadData and update notifications. Undo has no case of its own for it,
        /// so undoing it is left to OnCustomUndo.
        /// </summary>
        [System.ComponentModel.DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs.Undefined)]
        [Documentation("Base ResourceID, System resource identifier for an original nozzletype (e.g., 412 PP)  or an original feeder type on which a user-defined nozzle or a user-defined feeder is based.")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs BaseTypeID
        {
            get
            {
                return this._fieldBaseTypeID;
            }
        }

        /// <summary>
        /// Set from the contract's integer code; values outside the enum are kept as they come.
        /// </summary>
        [System.ComponentModel.DefaultValue(Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies.Undefined)]
        [Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies Species
        {
            get
            {
                return this._fieldSpecies;
            }
        }

        /// <summary>
        /// The single Y placement setting. The rule table PickUpPlaceYRules is kept separately and
        /// loaded independently.
        /// </summary>
        [System.ComponentModel.DefaultValue(PickUpPlaceY.Undefined)]
        [Documentation("Rules required to pickup and place components based on their length (Y dimensions).")]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY PickUpPlaceY
        {
            get
            {
                return this._fieldPickUpPlaceY;
            }
        }

        /// <summary>
        /// Live dictionary of (operator, threshold) to value. It is null until LoadData, and
        /// notifications add or remove entries in it.
        /// </summary>
        [Documentation("Object property to link to PickUpPlaceYRuleCollection, which holds the rules required to pickup and place components based on their length (Y dimensions).")]
        [CollectionType("OperatorPickUpPlaceY", CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Enum)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Key, 2, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Double)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Double)]
        [Model(true)]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<KeyValuePair<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.OperatorPickUpPlaceY, double>, double> PickUpPlaceYRules
        {
            get
            {
                return this._fieldPickUpPlaceYRules;
            }
        }

        /// <summary>
        /// The RangeValue bounds of 0 to 360000 are metadata here. LoadData and update
        /// notifications store whatever integer arrives.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Model(true)]
        [Documentation("Wait Time (in ms) until a feeder is ready for a subsequent component to be picked up.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 360000)]
        public int CycleTime
        {
            get
            {
                return this._fieldCycleTime;
            }
        }

        /// <summary>
        /// Copied from the contract on load and changed afterwards only by notification or Undo.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Model(true)]
        [Documentation("Read only. For feeders, HeadWaitTime is the time (in ms) the Head is waiting for the component to available for pick up. For INozzleChangerType, HeadWaitTime consists of the time the head remains with the nozzle changer while the nozzle change occurs.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public int HeadWaitTime
        {
            get
            {
                return this._fieldHeadWaitTime;
            }
        }

        /// <summary>
        /// Cached value from the last load or update. GetSize asks the service afresh instead of
        /// reading this field.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Model(true)]
        [Documentation("X dimension of an object (in mm's).")]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeX
        {
            get
            {
                return this._fieldSizeX;
            }
        }

        /// <summary>
        /// Cached like SizeX. GetSize does not write its result back here.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Model(true)]
        [Documentation("Y dimension (e.g., width) of an object (in mm's).")]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeY
        {
            get
            {
                return this._fieldSizeY;
            }
        }

        /// <summary>
        /// Cached value. GetOffsetZeroPoint fetches the current pair from the service and leaves
        /// this field unchanged.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Model(true)]
        [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointX
        {
            get
            {
                return this._fieldOffsetZeroPointX;
            }
        }

        /// <summary>
        /// Cached counterpart of OffsetZeroPointX, read and written the same way.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Model(true)]
        [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointY
        {
            get
            {
                return this._fieldOffsetZeroPointY;
            }
        }

        /// <summary>
        /// Unlike the other properties, its update notification writes packet.ColorValue straight
        /// into the field instead of going through SetVersionAndUpdate.
        /// </summary>
        [System.ComponentModel.DefaultValue((string) null)]
        [Model(true)]
        [Documentation("Changes an object's color in SIPLACE Pro Desk.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            get
            {
                return this._fieldColor;
            }
        }

        /// <summary>
        /// Copied on load, set by its update notification and swapped by Undo like the other scalar
        /// fields.
        /// </summary>
        [System.ComponentModel.DefaultValue(false)]
        [Model(true)]
        [Documentation("Read only for ILinearReserveType and  ITapeFixedReserveType.  'True' indicates if the height of a component factors into the z axis of its pick-up coordinates.   For instance, if a component would normally be picked up at x1, y1, and z1 in a feeder's reserve and ConsiderComponentHeight is True, the new pick-up coordinates are (x1,y1,z1+ the height of the component). Default: False.")]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool ConsiderComponentHeight
        {
            get
            {
                return this._fieldConsiderComponentHeight;
            }
        }

        /// <summary>
        /// The RangeValue of 0 to 100 is declared as metadata. Loads and notifications store the
        /// integer as given.
        /// </summary>
        [System.ComponentModel.DefaultValue(0)]
        [Model(true)]
        [Documentation("Always 0 one case of old feeders --) will be named 'default' in guiProbably 2 in case of x feeders medium")]
        [PropertyStereoType(PropertyType.Primitive)]
        [RangeValue(0, 100)]
        public int DefaultFeederSpeedProfile
        {
            get
            {
                return this._fieldDefaultFeederSpeedProfile;
            }
        }

        /// <summary>
        /// Defaults to Normal before any load, unlike the other enums, which start as Undefined.
        /// </summary>
        [System.ComponentModel.DefaultValue(PickUpPlaceX.Normal)]
        [Model(true)]
        [Documentation("Rules required to pickup and place components based on their width (X dimensions).")]
        public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX PickUpPlaceX
        {
            get
            {
                return this._fieldPickUpPlaceX;
            }
        }
        #endregion
        #endregion

        #region ObjectModel
        /// <summary>
        /// Asks the service for the current size instead of returning SizeX and SizeY. The call
        /// runs inside a session TransactionScope and a retry loop. Both out values are zeroed
        /// first, so they are defined on every path, including an early exception.
        /// </summary>
        public void GetSize(out double pdX,
                            out double pdY)
        {
            try
            {
                double retdX = 0;
                double retdY = 0;
                pdX = 0;
                pdY = 0;

                // Commit is reached only after the loop ends normally. If an exception escapes,
                // Commit is skipped and the using block disposes the scope.
                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (Int32 nAttempts = 0; nAttempts < this.SessionInstance.MaxNumberOfRetryAttempts; nAttempts++)
                    {
                        try
                        {
                            // While the session thinks the service is down and is not
                            // initializing, turns go to ForceCheckAlive, which can change the
                            // counter through ref.
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance,
                                                                      ref nAttempts);
                            }
                            else
                            {
                                // The results go to locals first, so the out parameters are
                                // assigned only once, after the loop.
                                GetChannel().GetSize(this.OID,
                                                      out retdX,
                                                      out retdY);
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            // Handled without rethrowing. Unlike the Load methods, this loop has
                            // no general catch; other exceptions go straight to the outer handler.
                            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, socketEx, this.SessionInstance);
                        }
                    }

                    // If every attempt failed without throwing, the zeros from above are what the
                    // caller gets, and the scope is still committed.
                    pdX = retdX;
                    pdY = retdY;
                    scope.Commit();
                }

            }
            catch (Exception ex)
            {
                // Logs and rethrows with the original stack trace. By this point the out
                // parameters hold 0 or the received values.
                Logger.DoLog("LinearReserveType.GetSize(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as GetSize: zeroed outputs, a transaction scope, a retry loop and a commit
        /// after the loop. It returns the service's current zero-point offset without touching the
        /// cached offset fields.
        /// </summary>
        public void GetOffsetZeroPoint(out double pdX,
                                       out double pdY)
        {
            try
            {
                double retdX = 0;
                double retdY = 0;
                pdX = 0;
                pdY = 0;

                using (TransactionScope scope = new TransactionScope(this.SessionInstance))
                {
                    for (Int32 nAttempts = 0; nAttempts < this.SessionInstance.MaxNumberOfRetryAttempts; nAttempts++)
                    {
                        try
                        {
                            // Same liveness check as GetSize. A session marked down spends the
                            // turn on ForceCheckAlive instead of the query.
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance,
                                                                      ref nAttempts);
                            }
                            else
                            {
                                // A successful query marks the service alive and leaves the loop,
                                // keeping the received pair in the locals.
                                GetChannel().GetOffsetZeroPoint(this.OID,
                                                      out retdX,
                                                      out retdY);
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, commEx, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nAttempts, socketEx, this.SessionInstance);
                        }
                    }

                    // Zeros are passed on when no attempt succeeded, as in GetSize.
                    pdX = retdX;
                    pdY = retdY;
                    scope.Commit();
                }

            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #endregion

        #region Casting
        /// <summary>
        /// Asks the session manager for the typed channel on each call instead of keeping it in a
        /// field, so each retry turn uses whatever channel the manager returns for this session at
        /// that moment.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearReserveType GetChannel()
        {
            return ((Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearReserveType)(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ILinearReserveType>("ILinearReserveType", SessionInstance)));
        }

        /// <summary>
        /// Gives callers of IProxy the same service channel the methods here use.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion


        #region Notifications

        /// <summary>
        /// Sends a create notification to the child holder named by its association id. Ids not
        /// handled here go to OnCustomProcessCreateNotification.
        /// </summary>
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int)
            {
            // The list processes the notification itself, so the new point joins the live
            // ReceptacleLocations collection.
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.LinearReserveType_m_spReceptacleLocations:
                _fieldReceptacleLocations.ProcessCreateNotification(notificationCreate);
               break;
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.LinearReserveType_m_spReceptacle:
               // A receptacle is created only when there is none or the current one has OID 0. An
               // existing receptacle with a nonzero OID is kept, and the notification changes
               // nothing.
               if (_fieldReceptacle == null || _fieldReceptacle.OID == 0)
               {
                  _fieldReceptacle = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Receptacle>(SessionInstance, notificationCreate, this);
               }
               break;
            // Handled by the rule dictionary itself.
            case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.LinearReserveType_m_spPickUpPlaceYRules:
                _fieldPickUpPlaceYRules.ProcessCreateNotification(notificationCreate);
               break;
            default:
               OnCustomProcessCreateNotification(notificationCreate);
               break;
            }
        }

        /// <summary>
        /// Offers the deleted OID to each holder in turn: receptacle locations, then the
        /// receptacle, then the rule table, then the custom hook. The first one that claims it ends
        /// the search and returns true.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (_fieldReceptacleLocations.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
               return true;
            }

            // The receptacle is matched only by its own OID; sub-objects inside the receptacle are
            // not searched here.
            if (_fieldReceptacle != null)
            {
               if (_fieldReceptacle.OID == nDeleteSubObjectOid)
               {
                   // Detaches the receptacle from the named server parent before the reference is
                   // cleared, when such a parent exists.
                   if (ServerParentNamed != null)
                   {
                       ServerParentNamed.RemoveSubObject(_fieldReceptacle);
                   }
                  _fieldReceptacle = null;
                  return true;
               }
            }

            if (_fieldPickUpPlaceYRules.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
               return true;
            }

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies each packet in order, picking the field from its property id. All but Color pass
        /// through SetVersionAndUpdate with the packet's version. Unknown ids go to
        /// OnCustomProcessUpdateNotification.
        /// </summary>
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (var packet in notificationUpdate.Packets)
            {
               // Each packet carries its own version, which is passed with that packet's value.
               var nextVersion = packet.Version;

                switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int)
                {
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_ReserveWidth:
                        // NewValue is unboxed to the exact field type, so a packet whose boxed
                        // value has another type throws InvalidCastException, and the packets
                        // after it are not processed.
                        this.SetVersionAndUpdate<System.Int32>(Proxy.Types.PropertyId.LinearReserveType_ReserveWidth, nextVersion, ref this._fieldReserveWidth, (System.Int32) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_Receptacle:
                        // Swaps in the receptacle object carried by the packet, cast to the proxy
                        // type, instead of reloading the existing one.
                        this.SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Receptacle>(Proxy.Types.PropertyId.LinearReserveType_Receptacle, nextVersion, ref this._fieldReceptacle, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Receptacle) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_BaseTypeID:
                        this.SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs>(Proxy.Types.PropertyId.LinearReserveType_BaseTypeID, nextVersion, ref this._fieldBaseTypeID, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_Species:
                        this.SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies>(Proxy.Types.PropertyId.LinearReserveType_Species, nextVersion, ref this._fieldSpecies, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_PickUpPlaceY:
                        this.SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY>(Proxy.Types.PropertyId.LinearReserveType_PickUpPlaceY, nextVersion, ref this._fieldPickUpPlaceY, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_CycleTime:
                        this.SetVersionAndUpdate<System.Int32>(Proxy.Types.PropertyId.LinearReserveType_CycleTime, nextVersion, ref this._fieldCycleTime, (System.Int32) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_HeadWaitTime:
                        this.SetVersionAndUpdate<System.Int32>(Proxy.Types.PropertyId.LinearReserveType_HeadWaitTime, nextVersion, ref this._fieldHeadWaitTime, (System.Int32) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_SizeX:
                        this.SetVersionAndUpdate<System.Double>(Proxy.Types.PropertyId.LinearReserveType_SizeX, nextVersion, ref this._fieldSizeX, (System.Double) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_SizeY:
                        this.SetVersionAndUpdate<System.Double>(Proxy.Types.PropertyId.LinearReserveType_SizeY, nextVersion, ref this._fieldSizeY, (System.Double) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_OffsetZeroPointX:
                        this.SetVersionAndUpdate<System.Double>(Proxy.Types.PropertyId.LinearReserveType_OffsetZeroPointX, nextVersion, ref this._fieldOffsetZeroPointX, (System.Double) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_OffsetZeroPointY:
                        this.SetVersionAndUpdate<System.Double>(Proxy.Types.PropertyId.LinearReserveType_OffsetZeroPointY, nextVersion, ref this._fieldOffsetZeroPointY, (System.Double) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_Color:
                        // Assigned directly from ColorValue, with no version passed and no
                        // SetVersionAndUpdate call.
                        _fieldColor = packet.ColorValue;
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_ConsiderComponentHeight:
                        this.SetVersionAndUpdate<System.Boolean>(Proxy.Types.PropertyId.LinearReserveType_ConsiderComponentHeight, nextVersion, ref this._fieldConsiderComponentHeight, (System.Boolean) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_DefaultFeederSpeedProfile:
                       this.SetVersionAndUpdate<int>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_DefaultFeederSpeedProfile, nextVersion, ref this._fieldDefaultFeederSpeedProfile, (int) packet.NewValue);
                        break;
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_PickUpPlaceX:
                        this.SetVersionAndUpdate<Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX>(Proxy.Types.PropertyId.LinearReserveType_PickUpPlaceX, nextVersion, ref this._fieldPickUpPlaceX, (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX) packet.NewValue);
                        break;
                    // Ids with no case here, which includes any id for the receptacle locations or
                    // the rule table, go to the custom hook.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion

        #region InternalIObject Members

        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block logs on every exit; when the
        /// search throws, resultObject is still null, so "did not find" is logged before the
        /// exception moves on.
        /// </summary>
        public override IObject FindObject(System.Int32 nOid)
        {
            IObject resultObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})",
                             nOid,
                             ToString());
            }
            try
            {
                resultObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (resultObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}",
                                 nOid,
                                  resultObject.GetType().Name,
                                  ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object",
                                 nOid,
                                  ToString());
                }
            }
            return resultObject;
        }

        /// <summary>
        /// Logging wrapper around InternalFindObjectDeep. On an exception the finally block logs
        /// "did not find" before the rethrow.
        /// </summary>
        public override IObject FindObjectDeep(System.Int32 nOid)
        {
            IObject resultObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})",
                             nOid,
                             ToString());
            }
            try
            {
                resultObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (resultObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}",
                                 nOid,
                                  resultObject.GetType().Name,
                                  ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object",
                                 nOid,
                                  ToString());
                }
            }
            return resultObject;
        }

        /// <summary>
        /// Checks dictServerObjects for null before any logging, because the finally block reads
        /// its Count. The final log reports the dictionary's total, which includes entries that
        /// were there before the call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded,
                                                    int nHierarchyLevel,
                                                    Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})",
                             bOnlyIncludeLoaded,
                             nHierarchyLevel,
                             ToString());
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded,
                                              nHierarchyLevel,
                                              dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.",
                             bOnlyIncludeLoaded,
                             nHierarchyLevel,
                             ToString(),
                             dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Rejects a null list up front; the internal walk only appends to childObjects.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }


        /// <summary>
        /// Logging wrapper around InternalFindServerObject, with the same finally behaviour as
        /// FindObject.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject resultObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})",
                             nServerObjectId,
                             ToString());
            }
            try
            {
                resultObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (resultObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}",
                                 nServerObjectId,
                                  resultObject.GetType().Name,
                                  ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object",
                                 nServerObjectId,
                                  ToString());
                }
            }
            return resultObject;
        }

        /// <summary>
        /// The finally block logs the result on every exit. On an exception it logs false, because
        /// bRet keeps its initial value.
        /// </summary>
        public override bool IsReferencedInHierarchy(Int32 nOid)
        {
            bool bRet = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})",
                             nOid,
                             ToString());
            }
            try
            {
                bRet = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}",
                             nOid,
                             bRet,
                             ToString());
            }
            return bRet;
        }
        #endregion

        /// <summary>
        /// Reverses one property change from the first entry in the operation by swapping the live
        /// field with the stored value. For example, ReserveWidth 6 with a stored value of 3 leaves
        /// the field at 3 and the entry holding 6.
        /// </summary>
        void Architecture.Interfaces.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            // Only operation[0] is read, so an operation with several entries has just its first
            // one applied here.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty undoProperty = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId m_ePropId = undoProperty.Id;
            object origValue = undoProperty.Value;
            switch (m_ePropId)
            {
               // The stored value is unboxed to Int32. A boxed value of another numeric type
               // throws InvalidCastException before the field changes.
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_ReserveWidth:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldReserveWidth
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  // The current value is kept as the new stored value, so applying the same
                  // operation again swaps back to 6 in the example above.
                  object tempValue = this._fieldReserveWidth;
                  this._fieldReserveWidth = (System.Int32)origValue;
                  origValue = tempValue;

                  break;
               // Enum cases cast the stored object back to the field's enum type. The same swap
               // keeps the old value for a later re-apply.
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_Species:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldSpecies.ToString()
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue1 = this._fieldSpecies;
                  this._fieldSpecies = ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ReserveSpecies)(origValue));
                  origValue = tempValue1;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_PickUpPlaceY:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldPickUpPlaceY.ToString()
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue2 = this._fieldPickUpPlaceY;
                  this._fieldPickUpPlaceY = ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceY)(origValue));
                  origValue = tempValue2;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_CycleTime:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldCycleTime
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue3 = this._fieldCycleTime;
                  this._fieldCycleTime = (System.Int32)origValue;
                  origValue = tempValue3;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_HeadWaitTime:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldHeadWaitTime
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue4 = this._fieldHeadWaitTime;
                  this._fieldHeadWaitTime = (System.Int32)origValue;
                  origValue = tempValue4;

                  break;
               // Doubles unbox only from a boxed double. A stored int here would throw.
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_SizeX:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldSizeX
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue5 = this._fieldSizeX;
                  this._fieldSizeX = (System.Double)origValue;
                  origValue = tempValue5;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_SizeY:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldSizeY
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue6 = this._fieldSizeY;
                  this._fieldSizeY = (System.Double)origValue;
                  origValue = tempValue6;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_OffsetZeroPointX:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldOffsetZeroPointX
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue7 = this._fieldOffsetZeroPointX;
                  this._fieldOffsetZeroPointX = (System.Double)origValue;
                  origValue = tempValue7;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_OffsetZeroPointY:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldOffsetZeroPointY
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue8 = this._fieldOffsetZeroPointY;
                  this._fieldOffsetZeroPointY = (System.Double)origValue;
                  origValue = tempValue8;

                  break;
               // Color is undone here like the other fields, even though its notification path
               // skips versioning.
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_Color:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldColor.ToString()
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue9 = this._fieldColor;
                  this._fieldColor = ((System.Drawing.Color)(origValue));
                  origValue = tempValue9;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_ConsiderComponentHeight:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldConsiderComponentHeight.ToString()
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue10 = this._fieldConsiderComponentHeight;
                  this._fieldConsiderComponentHeight = (System.Boolean)origValue;
                  origValue = tempValue10;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_DefaultFeederSpeedProfile:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldDefaultFeederSpeedProfile
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue11 = this._fieldDefaultFeederSpeedProfile;
                  this._fieldDefaultFeederSpeedProfile = (int)origValue;
                  origValue = tempValue11;

                  break;
               case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.LinearReserveType_PickUpPlaceX:
                  Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID
                                     + "] PropertyId [" + m_ePropId + "] Value ] [" + this._fieldPickUpPlaceX.ToString()
                                     + "] Orig Value = [" + origValue + "].", "Undo");
                  object tempValue12 = this._fieldPickUpPlaceX;
                  this._fieldPickUpPlaceX = ((Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.PickUpPlaceX)(origValue));
                  origValue = tempValue12;

                  break;
               // Properties with no case here, such as BaseTypeID and Receptacle, go to
               // OnCustomUndo, and whatever it returns becomes the stored value.
               default:
                  origValue = OnCustomUndo(m_ePropId,origValue);
                  break;
            }

            // Writes the replaced value back into the operation, which makes undo and re-apply the
            // same swap.
            undoProperty.Value = origValue;

        }
        #region Internal Methods

        /// <summary>
        /// Matches this object by OID and otherwise hands the search to InternalFindSubObject.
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
                Logger.DoLog("LinearReserveType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Depth-first search. It tests itself, then each child holder in the order receptacle
        /// locations, receptacle, rule table, then the custom hook. Inside each holder, the
        /// contents are searched before the holder's own OID is compared, so a nested match wins
        /// over the holder.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject resultObject = null;
                if (OID == nOid)
                {
                    return this;
                }

                // Null checks let this run on objects that have never been loaded, whose holders
                // are still null.
                if (this._fieldReceptacleLocations != null)
                {
                    resultObject = this._fieldReceptacleLocations.InternalFindObjectDeep(nOid);
                    if (resultObject != null)
                    {
                        return resultObject;
                    }

                    // The holder itself counts as a match only when nothing inside it matched.
                    if (this._fieldReceptacleLocations.OID == nOid)
                    {
                        return this._fieldReceptacleLocations;
                    }
                }

                if (this._fieldReceptacle != null)
                {
                    resultObject = this._fieldReceptacle.InternalFindObjectDeep(nOid);
                    if (resultObject != null)
                    {
                        return resultObject;
                    }

                    if (this._fieldReceptacle.OID == nOid)
                    {
                        return this._fieldReceptacle;
                    }
                }

                if (this._fieldPickUpPlaceYRules != null)
                {
                    resultObject = this._fieldPickUpPlaceYRules.InternalFindObjectDeep(nOid);
                    if (resultObject != null)
                    {
                        return resultObject;
                    }

                    if (this._fieldPickUpPlaceYRules.OID == nOid)
                    {
                        return this._fieldPickUpPlaceYRules;
                    }
                }
                // Reached only when no built-in child matched, and its result, which may be null,
                // is returned as it is.
                resultObject = OnInternalFindObjectDeep(nOid);
                return resultObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Like the deep search, but it never compares a holder's own OID here; each holder's
        /// InternalFindServerObject decides whether it matches.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject resultObject = null;
                if (OID == nServerObjectId)
                {
                    return this;
                }

                if (this._fieldReceptacleLocations != null)
                {
                    resultObject = this._fieldReceptacleLocations.InternalFindServerObject(nServerObjectId);
                    if (resultObject != null)
                    {
                        return resultObject;
                    }
                }

                if (this._fieldReceptacle != null)
                {
                    resultObject = this._fieldReceptacle.InternalFindServerObject(nServerObjectId);
                    if (resultObject != null)
                    {
                        return resultObject;
                    }
                }

                if (this._fieldPickUpPlaceYRules != null)
                {
                    resultObject = this._fieldPickUpPlaceYRules.InternalFindServerObject(nServerObjectId);
                    if (resultObject != null)
                    {
                        return resultObject;
                    }
                }
                resultObject = OnInternalFindServerObject(nServerObjectId);
                return resultObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Collects server objects below this one. The level is raised once at the start, so with
        /// nHierarchyLevel 0 every direct child holder is asked at level 1. Resource-object holders
        /// are skipped.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded,
                                                            int nHierarchyLevel,
                                                            Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;
                if (this._fieldReceptacleLocations != null)
                {
                    // Resource objects are skipped along with their subtrees.
                    if (!this._fieldReceptacleLocations.IsResourceObject)
                    {
                        this._fieldReceptacleLocations.InternalGetChildServerObjects(bOnlyIncludeLoaded,
                                                                                     nHierarchyLevel,
                                                                                     dictServerObjects);
                    }
                }

                if (this._fieldReceptacle != null)
                {
                    if (!this._fieldReceptacle.IsResourceObject)
                    {
                        this._fieldReceptacle.InternalGetChildServerObjects(bOnlyIncludeLoaded,
                                                                            nHierarchyLevel,
                                                                            dictServerObjects);
                    }
                }

                if (this._fieldPickUpPlaceYRules != null)
                {
                    if (!this._fieldPickUpPlaceYRules.IsResourceObject)
                    {
                        this._fieldPickUpPlaceYRules.InternalGetChildServerObjects(bOnlyIncludeLoaded,
                                                                                    nHierarchyLevel,
                                                                                    dictServerObjects);
                    }
                }
                // The custom hook gets the raised level as well.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded,
                                                nHierarchyLevel,
                                                dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Appends sub-objects to childObjects, skipping holders that are resource objects or named
        /// objects, since those are not plain sub-objects of this reserve type.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {

                if (this._fieldReceptacleLocations != null)
                {
                    if (!this._fieldReceptacleLocations.IsResourceObject && !this._fieldReceptacleLocations.IsNamedObject)
                       {
                        this._fieldReceptacleLocations.InternalGetChildSubObjects(childObjects);
                    }
                }

                if (this._fieldReceptacle != null)
                {
                    if (!this._fieldReceptacle.IsResourceObject && !this._fieldReceptacle.IsNamedObject)
                    {
                        this._fieldReceptacle.InternalGetChildSubObjects(childObjects);
                    }
                }

                if (this._fieldPickUpPlaceYRules != null)
                {
                    if (!this._fieldPickUpPlaceYRules.IsResourceObject && !this._fieldPickUpPlaceYRules.IsNamedObject)
                    {
                        this._fieldPickUpPlaceYRules.InternalGetChildSubObjects(childObjects);
                    }
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// True if nOid is this object, anything inside a child holder, a holder itself, or
        /// something the custom hook reports. Holders are checked in the same order as the deep
        /// search.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                if (this._fieldReceptacleLocations != null)
                {
                    if (this._fieldReceptacleLocations.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    // The holder's own OID is checked after its contents. Both checks lead to the
                    // same true result.
                    if (this._fieldReceptacleLocations.OID == nOid)
                    {
                        return true;
                    }
                }

                if (this._fieldReceptacle != null)
                {
                    if (this._fieldReceptacle.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (this._fieldReceptacle.OID == nOid)
                    {
                        return true;
                    }
                }

                if (this._fieldPickUpPlaceYRules != null)
                {
                    if (this._fieldPickUpPlaceYRules.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (this._fieldPickUpPlaceYRules.OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("LinearReserveType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    }
}
