/*
 * Client-side proxy for a matrix tray feeder type: it keeps a local copy of the feeder's settings
 * and of its fiducial list and two carrier type lists, and exposes them through read-only
 * properties. It can be filled from an OID or a path through the remote channel, or from a data
 * contract passed in directly, and every route ends in LoadData. LoadData copies the values under
 * a lock, registers the object in the session's object cache and rebuilds the three lists. Server
 * calls share one retry loop that checks service liveness, retries on communication and socket
 * errors, and marks the session alive after a success. The other members search this object and
 * its lists by OID, swap field values back for undo, and re-register the object after
 * deserialization.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net.Sockets;
    using System.ServiceModel;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

    /// <summary>
    /// Sealed proxy whose state lives in private fields behind getter-only properties. After
    /// construction, only LoadData and IUndo.Undo write those fields. Because the class is
    /// [Serializable], the fields are serialized with the object, and OnDeserialization below runs
    /// once the whole object graph has been rebuilt.
    /// </summary>
    [Serializable]
    public sealed class MatrixTrayFeederType : StaticObjectBase, IFeederType, IRestrictionObjectBase, IObject, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
		#region Members 

        /// <summary>
        /// The three list fields stay null until LoadData assigns them. Each LoadData call that
        /// gets past its early return replaces them with new ListProxy instances instead of
        /// clearing the old ones, so a reference taken earlier from a list property keeps pointing
        /// at the old list.
        /// </summary>
        private ListProxy<Fiducial> _fieldFiducials = null;
        /// <summary>
        /// Carrier types of the first tower. LoadData fills the list from data.Tower1CarrierTypes
        /// and leaves it empty when that contract list is null.
        /// </summary>
        private ListProxy<CarrierType> _fieldTower1CarrierTypes = null;
        /// <summary>
        /// Carrier types of the second tower. LoadData fills this list whatever TowerCount says, so
        /// it may hold entries even when TowerCount reports a single tower.
        /// </summary>
        private ListProxy<CarrierType> _fieldTower2CarrierTypes = null;

        /// <summary>
        /// The unsuffixed carrier counts, timings, accelerations, headroom and distances describe
        /// the first tower, and their counterparts ending in 2 further down are documented as Tower
        /// II values. LoadData copies each one straight from the contract, without any conversion
        /// or range check.
        /// </summary>
        private int _fieldMaxCarriersCount = 0;

        private int _fieldMaxCarriersPerBoxCount = 0;

        private int _fieldChangeTimeOneCarrier = 0;

        /// <summary>
        /// TowerCount is only stored and returned. Nothing in this class uses it to choose between
        /// the first-tower and second-tower fields or lists.
        /// </summary>
        private int _fieldTowerCount = 0;

        private double _fieldDefaultYAcceleration = 0;

        private double _fieldDefaultZAcceleration = 0;

        private double _fieldDistanceCarrierToCarrier = 0;

        private double _fieldUsableCarrierHeadRoom = 0;

        /// <summary>
        /// The carrier offset fields hold what the last LoadData copied. GetCarrierOffset1 and
        /// GetCarrierOffset2 ask the server afresh and never write back to these fields, so the
        /// cached and fetched values can differ until the next load.
        /// </summary>
        private double _fieldCarrierOffsetX1 = 0;

        private double _fieldCarrierOffsetY1 = 0;

        private double _fieldCarrierOffsetZ1 = 0;

        private double _fieldCarrierOffsetX2 = 0;

        private double _fieldCarrierOffsetY2 = 0;
        
        private double _fieldCarrierOffsetZ2 = 0;
                
        /// <summary>
        /// Second-tower counterparts of the motion and carrier fields above. They default to zero
        /// and stay zero on an object built with the public constructor.
        /// </summary>
        private double _fieldDefaultYAcceleration2 = 0;

        private double _fieldDefaultZAcceleration2 = 0;

        private double _fieldDistanceCarrierToCarrier2 = 0;

        private double _fieldUsableCarrierHeadRoom2 = 0;

        private int _fieldChangeTimeOneCarrier2 = 0;

        private int _fieldMaxCarriersCount2 = 0;

        private int _fieldMaxCarriersPerBoxCount2 = 0;

        /// <summary>
        /// Velocity values are stored only for the properties to read. No calculation in this class
        /// uses them.
        /// </summary>
        private double _fieldVelocityY = 0;

        private double _fieldVelocityZ = 0;

        /// <summary>
        /// The identical tower setup flag is stored as loaded and has no effect on how the two
        /// tower lists are built here.
        /// </summary>
        private bool _fieldSupportsIdenticalTowerSetup = false;

        private double _fieldVelocityY2 = 0;

        private double _fieldVelocityZ2 = 0;

        private double _fieldCarrierTravelDistanceY = 0;

        private double _fieldCarrierTravelDistanceY2 = 0;
             
        /// <summary>
        /// The enum-typed fields start as Undefined until loaded. LoadData fills them by casting
        /// the contract's integer values. A C# cast from an integer to an enum accepts any number,
        /// so a value with no named member is stored unchanged rather than rejected.
        /// </summary>
        private Business.Types.ResourceIDs _fieldBaseTypeID = Business.Types.ResourceIDs.Undefined;

        private double _fieldMaxComponentAndTrayHeight = 0;

        private Business.Types.FeederSpecies _fieldSpecies = Business.Types.FeederSpecies.Undefined;

        private Business.Types.FeederSubclass _fieldSubclass = Business.Types.FeederSubclass.Undefined;

        /// <summary>
        /// Code is copied as an integer and never interpreted by this class.
        /// </summary>
        private int _fieldCode = 0;

        private int _fieldTrackStep = 0;

        /// <summary>
        /// TrackCount starts at 6, matching its [DefaultValue(6)], so an object from the public
        /// constructor reports 6 tracks. Once loaded, it holds the server's value as sent, because
        /// LoadData copies it directly without applying the [RangeValue(0, 120)] declared on the
        /// property.
        /// </summary>
        private int _fieldTrackCount = 6;

        private double _fieldOffsetHole1Hole2X = 0;

        private double _fieldOffsetHole1Hole2Y = 0;

        private double _fieldSizeY = 0;

        private double _fieldSizeZ = 0;

        private double _fieldSizeX = 0;

        private double _fieldOffsetZeroPointX = 0;

        private double _fieldOffsetZeroPointY = 0;

        private double _fieldOffsetZeroPointZ = 0;

        /// <summary>
        /// HasTrackStep and TrackStep are loaded independently. This class never ties one to the
        /// other.
        /// </summary>
        private bool _fieldHasTrackStep = false;

        /// <summary>
        /// Left without an initializer, so it holds default(Color), which is Color.Empty, until
        /// LoadData copies the contract's colour.
        /// </summary>
        private Color _fieldColor;

        private bool _fieldSupports0201 = false;

        private int _fieldFeederGroup = 0;

        /// <summary>
        /// DeviceSpecies starts as Feeder and FeederGeneration as Standard, both matching their
        /// [DefaultValue] attributes, rather than an Undefined value.
        /// </summary>
        private Business.Types.DeviceSpecies _fieldDeviceSpecies = DeviceSpecies.Feeder;

        private Business.Types.FeederGeneration _fieldFeederGeneration = FeederGeneration.Standard;

        private double _fieldStaticCollisionBorderZ = 0;

        /// <summary>
        /// Starts true, one of the few non-zero initial values. An object that was never loaded
        /// therefore reports that the optimizer may set it up.
        /// </summary>
        private bool _fieldAllowSetupByOptimizer = true;

        private bool _fieldSupports01005 = false;

        /// <summary>
        /// BlockedTracksRight and the 01005/03015 flags are copied last in LoadData's IFeederType
        /// section and used nowhere else in this class.
        /// </summary>
        private int _fieldBlockedTracksRight = 0;

        private bool _fieldSupports03015 = false;

		#endregion

        #region Constructors

        /// <summary>
        /// Creates an empty local object. No session is passed to the base, the three lists stay
        /// null, and every field keeps its initial value from the declarations above. IsLoaded is
        /// set true at once, although no data has been read.
        /// </summary>
        public MatrixTrayFeederType()
            : base()
        {
            IsLoaded = true;
        }

        /// <summary>
        /// Fetches by object ID through Load(int), which retries on connection errors. Load reads
        /// SessionInstance, so it relies on the session handed to the base constructor.
        /// </summary>
        internal MatrixTrayFeederType(int nOid, Session session)
            : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Fetches by path. Unlike Load(int), the path overload calls the channel straight away and
        /// skips the service liveness check.
        /// </summary>
        internal MatrixTrayFeederType(string strPath, Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Makes no server call and fills the object directly from a contract that has already been
        /// received.
        /// </summary>
        internal MatrixTrayFeederType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType data, Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// Uses a direct cast, so a NamedObjectBase contract of any other runtime type throws
        /// InvalidCastException here. LoadDataFromBase, by contrast, silently ignores a mismatch.
        /// </summary>
        internal MatrixTrayFeederType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType)data);
        }
        #endregion

        #region Load/LoadData/Save/SaveData
        /// <summary>
        /// Loads from the server by OID. The loop runs while the counter is below
        /// MaxNumberOfRetryAttempts, and the counter changes only inside the ReliableChannelHelper
        /// calls, which take it by ref. The loop ends on the first successful load (break) or on
        /// any exception other than CommunicationException or SocketException (logged and
        /// rethrown). It also ends when the counter reaches the limit, and then the method returns
        /// with nothing loaded.
        /// </summary>
        private void Load(int nOid)
        {
            int numberOfRetryAttempts = 0;
            while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // When the session has marked the service down and is not still initializing,
                    // this pass only asks the helper to check liveness and makes no channel call.
                    // The next pass re-reads IsServiceAlive before trying the load.
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref numberOfRetryAttempts);
                    }
                    else
                    {
                        LoadData(GetChannel().LoadNi(nOid));
                        // Set only after LoadData has returned, so a load that throws partway does
                        // not mark the service alive.
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException commEx)
                {
                    // A retry happens only while the helper leaves the counter below the limit.
                    // For example, with a limit of 3, a counter raised to 1 and then 2 allows a
                    // third attempt, and a value of 3 ends the loop.
                    ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                }
                catch (Exception e)
                {
                    // Only exceptions that are not communication or socket errors reach this
                    // handler, because the more specific catches come first. They are logged and
                    // rethrown, never retried.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.Load(int nOid): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses the same retry loop as Load(int) but without the IsServiceAlive pre-check, so every
        /// pass goes straight to the channel. Communication and socket errors go to the same helper
        /// and then restart the loop.
        /// </summary>
        private void Load(string strPath)
        {
            int numberOfRetryAttempts = 0;
            while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The path is sent to the server as given. The returned contract goes through
                    // LoadData exactly as an OID load does.
                    LoadData(GetChannel().LoadNi(strPath));
                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                    continue;
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    // Other failures are logged with the path overload's name and rethrown to the
                    // constructor's caller.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.Load(string strPath): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Entry point for base-class code that holds only an ObjectBase contract. The as-cast
        /// yields null for any other contract type, and then nothing is loaded and no error is
        /// raised.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType castedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType;
            if (castedData != null)
            {
                LoadData(castedData);
            }
        }

        /// <summary>
        /// Copies a contract into this proxy under LockObject, so concurrent loads of the same
        /// instance run one after another. IsLoaded is false during the whole copy and becomes true
        /// only as the last step. If any step throws, the object stays marked as not loaded.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType data)
        {
            lock (LockObject)
            {
                // Logged before the early-return check, so the message appears even when the load
                // is skipped. A null data argument fails here with a NullReferenceException,
                // before any field changes.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading MatrixTrayFeederType with OID: {0}", data.OID);

                // Once the object is loaded and flagged as a resource object, further data is
                // ignored. Reload also passes through here, so it cannot refresh such an object.
                if (IsLoaded && IsResourceObject)
                    return;

                IsLoaded = false;

                // A negative OID is replaced through SessionInstance.MapOids when an entry exists.
                // For example, data.OID -7 with MapOids[-7] = 4021 becomes 4021 before SetOid. The
                // contract object itself is rewritten, so the caller sees the mapped OID as well.
                // A negative OID without a map entry is kept as it is.
                if (data.OID < 0)
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];

                // SetOid runs before the cache registration below, which is keyed by this.OID, so
                // the cache receives the mapped value.
                this.SetOid(data.OID);
                _fieldMaxCarriersCount = data.MaxCarriersCount;
                _fieldMaxCarriersPerBoxCount = data.MaxCarriersPerBoxCount;
                _fieldChangeTimeOneCarrier = data.ChangeTimeOneCarrier;
                _fieldTowerCount = data.TowerCount;
                _fieldDefaultYAcceleration = data.DefaultYAcceleration;
                _fieldDefaultZAcceleration = data.DefaultZAcceleration;
                _fieldDistanceCarrierToCarrier = data.DistanceCarrierToCarrier;
                _fieldUsableCarrierHeadRoom = data.UsableCarrierHeadRoom;
                _fieldCarrierOffsetX1 = data.CarrierOffsetX1;
                _fieldCarrierOffsetY1 = data.CarrierOffsetY1;
                _fieldCarrierOffsetZ1 = data.CarrierOffsetZ1;
                _fieldCarrierOffsetX2 = data.CarrierOffsetX2;
                _fieldCarrierOffsetY2 = data.CarrierOffsetY2;
                _fieldCarrierOffsetZ2 = data.CarrierOffsetZ2;
                _fieldDefaultYAcceleration2 = data.DefaultYAcceleration2;
                _fieldDefaultZAcceleration2 = data.DefaultZAcceleration2;
                _fieldDistanceCarrierToCarrier2 = data.DistanceCarrierToCarrier2;
                _fieldUsableCarrierHeadRoom2 = data.UsableCarrierHeadRoom2;
                _fieldChangeTimeOneCarrier2 = data.ChangeTimeOneCarrier2;
                _fieldMaxCarriersCount2 = data.MaxCarriersCount2;
                _fieldMaxCarriersPerBoxCount2 = data.MaxCarriersPerBoxCount2;
                _fieldVelocityY = data.VelocityY;
                _fieldVelocityZ = data.VelocityZ;
                _fieldSupportsIdenticalTowerSetup = data.SupportsIdenticalTowerSetup;
                _fieldVelocityY2 = data.VelocityY2;
                _fieldVelocityZ2 = data.VelocityZ2;
                _fieldCarrierTravelDistanceY = data.CarrierTravelDistanceY;
                _fieldCarrierTravelDistanceY2 = data.CarrierTravelDistanceY2;
                // Integer-to-enum casts here and below store the contract's number as is,
                // including numbers without a named member.
                _fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
                _fieldMaxComponentAndTrayHeight = data.MaxComponentAndTrayHeight;
                // The feeder-level values below are read through the contract's IFeederType
                // interface, assigned from the same data object.
                Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces.IFeederType feederData = data;
                _fieldSpecies = (FeederSpecies)feederData.Species_Int;
                _fieldSubclass = (FeederSubclass)feederData.Subclass_Int;
                _fieldCode = feederData.Code;
                _fieldTrackStep = feederData.TrackStep;
                _fieldTrackCount = feederData.TrackCount;
                _fieldOffsetHole1Hole2X = feederData.OffsetHole1Hole2X;
                _fieldOffsetHole1Hole2Y = feederData.OffsetHole1Hole2Y;
                _fieldSizeY = feederData.SizeY;
                _fieldSizeZ = feederData.SizeZ;
                _fieldSizeX = feederData.SizeX;
                _fieldOffsetZeroPointX = feederData.OffsetZeroPointX;
                _fieldOffsetZeroPointY = feederData.OffsetZeroPointY;
                _fieldOffsetZeroPointZ = feederData.OffsetZeroPointZ;
                _fieldHasTrackStep = feederData.HasTrackStep;
                // Color is a struct, so the contract's value is copied into the field.
                _fieldColor = feederData.Color;
                _fieldSupports0201 = feederData.Supports0201;
                _fieldFeederGroup = feederData.FeederGroup;
                _fieldDeviceSpecies = (DeviceSpecies)feederData.DeviceSpecies_Int;
                _fieldFeederGeneration = (FeederGeneration)feederData.FeederGeneration_Int;
                _fieldStaticCollisionBorderZ = feederData.StaticCollisionBorderZ;
                _fieldAllowSetupByOptimizer = feederData.AllowSetupByOptimizer;
                _fieldSupports01005 = feederData.Supports01005;
                _fieldBlockedTracksRight = feederData.BlockedTracksRight;
                _fieldSupports03015 = feederData.Supports03015;

                ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase)this).LoadData(data);
                // Resource flagging and cache registration run after the base named-object data is
                // loaded but before the three lists are rebuilt. Code reaching this object through
                // the cache at that moment would see IsLoaded still false.
                SetAsResourceObject();
                // LoadData registers through AddNamedObject. OnDeserialization uses
                // AddStaticObject instead.
                SessionInstance.ObjectCache.AddNamedObject(this.OID, this);

                // Each list is created new with this object as its owner and then filled one
                // element at a time. A null contract list leaves an empty list, never null.
                _fieldFiducials = new ListProxy<Fiducial>(SessionInstance, this, false, false);
                if (data.Fiducials != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial x in data.Fiducials)
                    {
                        // The helper receives the list being filled as well as the session and the
                        // contract element, and returns the proxy that AddInternal appends. No
                        // duplicate check is made here, so an element repeated in the contract is
                        // appended once per occurrence.
                        Fiducial xObj = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Fiducial, Fiducial>(SessionInstance, x, _fieldFiducials);
                        _fieldFiducials.AddInternal(xObj);
                    }
                }

                // Tower-one carrier types go through the same create-then-fill pattern as the
                // fiducials.
                _fieldTower1CarrierTypes = new ListProxy<CarrierType>(SessionInstance, this, false, false);
                if (data.Tower1CarrierTypes != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CarrierType x in data.Tower1CarrierTypes)
                    {
                        CarrierType xObj = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CarrierType, CarrierType>(SessionInstance, x, _fieldTower1CarrierTypes);
                        _fieldTower1CarrierTypes.AddInternal(xObj);
                    }
                }

                // Tower-two carrier types likewise, regardless of TowerCount.
                _fieldTower2CarrierTypes = new ListProxy<CarrierType>(SessionInstance, this, false, false);
                if (data.Tower2CarrierTypes != null)
                {
                    foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CarrierType x in data.Tower2CarrierTypes)
                    {
                        CarrierType xObj = ObjectInstanceHelper.GetOrCreateStaticNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CarrierType, CarrierType>(SessionInstance, x, _fieldTower2CarrierTypes);
                        _fieldTower2CarrierTypes.AddInternal(xObj);
                    }
                }

                // The type tag and the completion hook run after all three lists are built, so
                // OnLoadDataComplete sees the full state. IsLoaded turns true only after the hook
                // returns.
                this.UpdateObjectType(ObjectType.MatrixTrayFeederType);
                this.OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches again by the current OID, using the same retry loop as Load(int). The result
        /// passes through LoadData, so for a loaded resource object the server is still called but
        /// the fetched contract is dropped by LoadData's early return.
        /// </summary>
        public override void Reload()
        {
            int numberOfRetryAttempts = 0;
            while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref numberOfRetryAttempts);
                    }
                    else
                    {
                        // The contract is held in a local and applied only after the channel call
                        // has returned. A failed call therefore leaves the current fields
                        // untouched.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MatrixTrayFeederType dc = GetChannel().LoadNi(OID);
                        LoadData(dc);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException commEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                }
                catch (SocketException socketEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                }
                catch (Exception e)
                {
                    // Non-communication failures during a reload are logged and rethrown, and the
                    // object keeps whatever state it had.
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Returns the list field itself, not a copy. It is null on an object made with the public
        /// constructor, and every LoadData that gets past its early return replaces it with a new
        /// instance.
        /// </summary>
        [Documentation("Read only.  Link to system-defined collection of fiducials (track-teaching or feeder).")] [TypeConverter(typeof(ExpandableObjectConverter))] 	[PropertyStereoType(Architecture.Types.PropertyType.Collection)][Model(true)][CollectionType( "Fiducial", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object )]
		public ListProxy<Fiducial> Fiducials
		{
			get { return _fieldFiducials; }
		}
	
        /// <summary>
        /// The scalar properties from here on are plain getters over fields set by LoadData and
        /// IUndo.Undo. None of them calls the server, so they reflect the last load or undo rather
        /// than the current server state.
        /// </summary>
        [DefaultValue(0)][Documentation("Read only.  Maximum number of carriers (or levels) per tower.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int MaxCarriersCount
		{
			get { return _fieldMaxCarriersCount; }
		}

        [DefaultValue(0)][Documentation("Read only.  Maximum number of carriers per box. (e.g., 10).")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int MaxCarriersPerBoxCount
		{
			get { return _fieldMaxCarriersPerBoxCount; }
		}

        [DefaultValue(0)][Documentation("Read only.  The time required to move the carrier stack vertically from one carrier (e.g, level) to the next, up or down.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int ChangeTimeOneCarrier
		{
			get { return _fieldChangeTimeOneCarrier; }
		}

        /// <summary>
        /// Reported as loaded. This class does not use it to choose between Tower1CarrierTypes and
        /// Tower2CarrierTypes.
        /// </summary>
        [DefaultValue(0)][Documentation("Read only.  Returns how many towers make up a matrix tray feeder")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int TowerCount
		{
			get { return _fieldTowerCount; }
		}

        [DefaultValue(0)][Documentation("The default acceleration in y-direction")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double DefaultYAcceleration
		{
			get { return _fieldDefaultYAcceleration; }
		}

        [DefaultValue(0)][Documentation("The default acceleration in z-direction")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double DefaultZAcceleration
		{
			get { return _fieldDefaultZAcceleration; }
		}

        [DefaultValue(0)][Documentation("The distance from carrier to carrier")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double DistanceCarrierToCarrier
		{
			get { return _fieldDistanceCarrierToCarrier; }
		}

        [DefaultValue(0)][Documentation("The distance from carrier surface to bottom of next carrier above minus safety distance")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double UsableCarrierHeadRoom
		{
			get { return _fieldUsableCarrierHeadRoom; }
		}

        /// <summary>
        /// Same identity rule as Fiducials: the live list field, null before the first load and
        /// replaced on each effective LoadData.
        /// </summary>
        [Documentation("Read only.  A list of CarrierTypes (levels) associated with the first tower of a matrix tray changer.")] [TypeConverter(typeof(ExpandableObjectConverter))] 	[PropertyStereoType(Architecture.Types.PropertyType.Collection)][Model(true)][CollectionType( "CarrierType", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject )]
		public ListProxy<CarrierType> Tower1CarrierTypes
		{
			get { return _fieldTower1CarrierTypes; }
		}

        /// <summary>
        /// Holds the second tower's list even though its documentation text matches the first
        /// tower's apart from the suffix.
        /// </summary>
        [Documentation("Read only.  A list of CarrierTypes (levels) associated with the first tower of a matrix tray changer. (for Tower II)")] [TypeConverter(typeof(ExpandableObjectConverter))] 	[PropertyStereoType(Architecture.Types.PropertyType.Collection)][Model(true)][CollectionType( "CarrierType", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.StaticObject )]
		public ListProxy<CarrierType> Tower2CarrierTypes
		{
			get { return _fieldTower2CarrierTypes; }
		}

        /// <summary>
        /// Cached value from the last load. GetCarrierOffset1 below asks the server instead and
        /// does not update this value.
        /// </summary>
        [DefaultValue(0)][Documentation("Offset X (mm) from feeder pin1 to zero point of level upper left corner")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierOffsetX1
		{
			get { return _fieldCarrierOffsetX1; }
		}

        [DefaultValue(0)][Documentation("Offset Y (mm) from feeder pin1 to zero point of level upper left corner")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierOffsetY1
		{
			get { return _fieldCarrierOffsetY1; }
		}

        [DefaultValue(0)][Documentation("Offset Z (mm) from feeder pin1 to zero point of level upper left corner")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierOffsetZ1
		{
			get { return _fieldCarrierOffsetZ1; }
		}

        [DefaultValue(0)][Documentation("Offset X (mm) from feeder pin1 to zero point of level upper left corner")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierOffsetX2
		{
			get { return _fieldCarrierOffsetX2; }
		}

        [DefaultValue(0)][Documentation("Offset Y (mm) from feeder pin1 to zero point of level upper left corner")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierOffsetY2
		{
			get { return _fieldCarrierOffsetY2; }
		}

        [DefaultValue(0)][Documentation("Offset Z (mm) from feeder pin1 to zero point of level upper left corner")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierOffsetZ2
		{
			get { return _fieldCarrierOffsetZ2; }
		}

        [DefaultValue(0)][Documentation("The default acceleration in y-direction (for Tower II)")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double DefaultYAcceleration2
		{
			get { return _fieldDefaultYAcceleration2; }
		}

        [DefaultValue(0)][Documentation("The default acceleration in z-direction (for Tower II)")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double DefaultZAcceleration2
		{
			get { return _fieldDefaultZAcceleration2; }
		}

        [DefaultValue(0)][Documentation("The distance from carrier to carrier (for Tower II)")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double DistanceCarrierToCarrier2
		{
			get { return _fieldDistanceCarrierToCarrier2; }
		}

        [DefaultValue(0)][Documentation("The distance from carrier surface to bottom of next carrier above minus safety distance (for Tower II)")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double UsableCarrierHeadRoom2
		{
			get { return _fieldUsableCarrierHeadRoom2; }
		}

        [DefaultValue(0)][Documentation("Read only.  The time required to move the carrier stack vertically from one carrier (e.g, level) to the next, up or down. (for Tower II)")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int ChangeTimeOneCarrier2
		{
			get { return _fieldChangeTimeOneCarrier2; }
		}

        [DefaultValue(0)][Documentation("Read only.  Maximum number of carriers (or levels) per tower.  (for Tower II)")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int MaxCarriersCount2
		{
			get { return _fieldMaxCarriersCount2; }
		}

        [DefaultValue(0)][Documentation("Read only.  Maximum number of carriers per box. (e.g., 10).   (for Tower II)")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int MaxCarriersPerBoxCount2
		{
			get { return _fieldMaxCarriersPerBoxCount2; }
		}

        [DefaultValue(0)][Documentation("Maximum velocity of the specified axis of a matrix tray changer.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double VelocityY
		{
			get { return _fieldVelocityY; }
		}

        [DefaultValue(0)][Documentation("Maximum velocity of the specified axis of a matrix tray changer.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double VelocityZ
		{
			get { return _fieldVelocityZ; }
		}

        [DefaultValue(false)][Documentation("Specifies that the towers can be setup indentically by the optimizer.  Default value: False.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public bool SupportsIdenticalTowerSetup
		{
			get { return _fieldSupportsIdenticalTowerSetup; }
		}

        [DefaultValue(0)][Documentation("The maximum velocity of the second tower in Y direction.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double VelocityY2
		{
			get { return _fieldVelocityY2; }
		}

        [DefaultValue(0)][Documentation("The maximum velocity of the second tower in Z direction.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double VelocityZ2
		{
			get { return _fieldVelocityZ2; }
		}

        [DefaultValue(0)][Documentation("The distanance a carrier travels from its position in the first tower, to the position, from which the head picks up the components.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierTravelDistanceY
		{
			get { return _fieldCarrierTravelDistanceY; }
		}

        [DefaultValue(0)][Documentation("The distanance a carrier travels from its position in the second tower, to the position, from which the head picks up the components.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double CarrierTravelDistanceY2
		{
			get { return _fieldCarrierTravelDistanceY2; }
		}

        /// <summary>
        /// The enum-typed properties carry no PropertyStereoType attribute, unlike the int, double,
        /// bool and Color properties.
        /// </summary>
        [DefaultValue(Business.Types.ResourceIDs.Undefined)][Documentation("BaseTypeID")] 	[Model(true)]
		public Business.Types.ResourceIDs BaseTypeID
		{
			get { return _fieldBaseTypeID; }
		}

        [DefaultValue(0)][Documentation("Determines the maximum height of a component and its tray, which can be produced by the MTC in mm's.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double MaxComponentAndTrayHeight
		{
			get { return _fieldMaxComponentAndTrayHeight; }
		}

        [DefaultValue(Business.Types.FeederSpecies.Undefined)][Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")] 	[Model(true)]
		public Business.Types.FeederSpecies Species
		{
			get { return _fieldSpecies; }
		}

        [DefaultValue(Business.Types.FeederSubclass.Undefined)][Documentation("Read only. Generic category of available feeder, which is further subdivided by Species.")] 	[Model(true)]
		public Business.Types.FeederSubclass Subclass
		{
			get { return _fieldSubclass; }
		}

        [DefaultValue(0)][Documentation("Read-only.  Required for backward compatibility with the Line Computer.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int Code
		{
			get { return _fieldCode; }
		}

        [DefaultValue(0)][Documentation("Read-only.  Different feeders have different widths and, therefore, require different feeder track steps when placing a feeder on a table.  For instance, a 12mm feeder is 6-tracks wide and has a track step of '6' while a 24mm feeder is 9-tracks wide and has a track step of '3.'Used to prevent feeders from being installed on incompatible tracks.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int TrackStep
		{
			get { return _fieldTrackStep; }
		}

        /// <summary>
        /// The declared range is metadata only. The getter returns whatever LoadData or Undo last
        /// stored, even if it lies outside 0 to 120.
        /// </summary>
        [RangeValue(0, 120)] [DefaultValue(6)][Documentation("Total number of tracks the feeder will take")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int TrackCount
		{
			get { return _fieldTrackCount; }
		}

        /// <summary>
        /// Cached hole offset. GetOffsetHole1Hole2 fetches the same pair from the server on each
        /// call.
        /// </summary>
        [DefaultValue(0)][Documentation("Read-only x values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double OffsetHole1Hole2X
		{
			get { return _fieldOffsetHole1Hole2X; }
		}

        [DefaultValue(0)][Documentation("Read-only Y values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double OffsetHole1Hole2Y
		{
			get { return _fieldOffsetHole1Hole2Y; }
		}

        /// <summary>
        /// The cached size components come from the last load. GetSize returns server values
        /// without touching them.
        /// </summary>
        [DefaultValue(0)][Documentation("Y dimension (e.g., width) of an object (in mm's).")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double SizeY
		{
			get { return _fieldSizeY; }
		}

        [DefaultValue(0)][Documentation("Read only. Z dimensions (height) of an object.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double SizeZ
		{
			get { return _fieldSizeZ; }
		}

        [DefaultValue(0)][Documentation("X dimension of an object (in mm's).")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double SizeX
		{
			get { return _fieldSizeX; }
		}

        /// <summary>
        /// The cached zero-point offsets pair with GetOffsetZeroPoint, which asks the server each
        /// time.
        /// </summary>
        [DefaultValue(0)][Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double OffsetZeroPointX
		{
			get { return _fieldOffsetZeroPointX; }
		}

        [DefaultValue(0)][Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the X coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double OffsetZeroPointY
		{
			get { return _fieldOffsetZeroPointY; }
		}

        [DefaultValue(0)][Documentation("Offset X vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only. Refer to online help for more extensive offset information.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double OffsetZeroPointZ
		{
			get { return _fieldOffsetZeroPointZ; }
		}

        [DefaultValue(false)][Documentation("Read-only.  True indicates if the feeder is assigned a track step, which is based on feeder width and assists with positioning a feeder on a table.  Default value: False.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public bool HasTrackStep
		{
			get { return _fieldHasTrackStep; }
		}

        /// <summary>
        /// Returns Color.Empty on an object that was never loaded, because the backing field has no
        /// initializer.
        /// </summary>
        [Documentation("Changes an object's color in SIPLACE Pro Desk.")] [DefaultValue(null)]	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public Color Color
		{
			get { return _fieldColor; }
		}

        [DefaultValue(false)][Documentation("Returns 'True' if the feeder/nozzle/vision system/camera works with 201 components.  Default: False Notes:   Currently, only nozzles with a length ) 16.5 mm  support 0201 components.    Only MVS 340 supports 0201 components at this time.   DCA Cameras are 0201 capable.   Currently, only feeder 3x8_0201 supports 0201 components.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public bool Supports0201
		{
			get { return _fieldSupports0201; }
		}

        [DefaultValue(0)][Documentation("Determines the group of alternative feeders")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int FeederGroup
		{
			get { return _fieldFeederGroup; }
		}

        [DefaultValue(Business.Types.DeviceSpecies.Feeder)][Documentation("")] 	[Model(true)]
		public Business.Types.DeviceSpecies DeviceSpecies
		{
			get { return _fieldDeviceSpecies; }
		}

        [DefaultValue(Business.Types.FeederGeneration.Standard)][Documentation("Read-only.  Feeder generation")] 	[Model(true)]
		public Business.Types.FeederGeneration FeederGeneration
		{
			get { return _fieldFeederGeneration; }
		}

        /// <summary>
        /// The [RangeValue(0, 500)] is declared on the property only. LoadData and Undo store
        /// whatever value they receive.
        /// </summary>
        [RangeValue(0, 500)] [DefaultValue(0)][Documentation("Border which the feeder is standing into the machine in mm's.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public double StaticCollisionBorderZ
		{
			get { return _fieldStaticCollisionBorderZ; }
		}

        [DefaultValue(true)][Documentation("Defines that the optimizer is allowed to setup a feeder automatically during a free optimization in case its needed to supply a component")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public bool AllowSetupByOptimizer
		{
			get { return _fieldAllowSetupByOptimizer; }
		}

        [DefaultValue(false)][Documentation("Marks a Feeder Type as part of the 01005 advanced technology")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public bool Supports01005
		{
			get { return _fieldSupports01005; }
		}

        [DefaultValue(0)][Documentation("Count of tracks, which are additional to the track count blocked on the right side of the feeder.")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public int BlockedTracksRight
		{
			get { return _fieldBlockedTracksRight; }
		}

        [DefaultValue(false)][Documentation("Marks a Feeder Type as part of the 03015 advanced technology")] 	[PropertyStereoType(Architecture.Types.PropertyType.Primitive)][Model(true)]
		public bool Supports03015
		{
			get { return _fieldSupports03015; }
		}
        #endregion

        #region Methods
        /// <summary>
        /// Asks the server for the first carrier offset set on every call, instead of returning the
        /// cached CarrierOffsetX1/Y1/Z1, and leaves those fields unchanged. Results are staged in
        /// locals because the channel takes ref arguments, and they are copied to the out
        /// parameters after the loop. If the loop runs out of attempts without a successful call,
        /// the outputs keep the zeros set at the start and the scope is still committed.
        /// </summary>
        public void GetCarrierOffset1(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double r_dX = 0;
                double r_dY = 0;
                double r_dZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;

                // The session-bound TransactionScope wraps the whole retry loop. Commit is reached
                // only when the loop ends without an exception. Otherwise the using block disposes
                // the scope without committing it.
                using (TransactionScope tscope = new TransactionScope(this.SessionInstance))
                {
                    int numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // Same liveness gate as in Load: while the service is marked down
                            // outside initialization, a pass only runs ForceCheckAlive and makes
                            // no channel call.
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref numberOfRetryAttempts);
                            }
                            else
                            {
                                GetChannel().GetCarrierOffset1(OID, ref r_dX, ref r_dY, ref r_dZ);
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                        }
                    }
                    // Copied only after the loop, so a call that fails midway never exposes partly
                    // filled locals to the caller.
                    pdX = r_dX;
                    pdY = r_dY;
                    pdZ = r_dZ;
                    tscope.Commit();
                }
            }
            catch (Exception ex)
            {
                // Unlike Load, the inner try has no general catch. Any exception other than a
                // communication or socket error leaves the loop and the using block and is logged
                // and rethrown here.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.GetCarrierOffset1(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }

        }
        /// <summary>
        /// Same pattern as GetCarrierOffset1, for the second offset set. The returned values are
        /// independent of the cached CarrierOffsetX2/Y2/Z2 fields.
        /// </summary>
        public void GetCarrierOffset2(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double r_dX = 0;
                double r_dY = 0;
                double r_dZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;

                using (TransactionScope tscope = new TransactionScope(this.SessionInstance))
                {
                    int numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref numberOfRetryAttempts);
                            }
                            else
                            {
                                GetChannel().GetCarrierOffset2(OID, ref r_dX, ref r_dY, ref r_dZ);
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                        }
                    }
                    pdX = r_dX;
                    pdY = r_dY;
                    pdZ = r_dZ;
                    tscope.Commit();
                }
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.GetCarrierOffset2(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }

        }
        /// <summary>
        /// Server round trip for the X, Y and Z size, with the same retry loop and scope. SizeX,
        /// SizeY and SizeZ keep returning the cached values.
        /// </summary>
        public void GetSize(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double r_dX = 0;
                double r_dY = 0;
                double r_dZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;

                using (TransactionScope tscope = new TransactionScope(this.SessionInstance))
                {
                    int numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref numberOfRetryAttempts);
                            }
                            else
                            {
                                GetChannel().GetSize(OID, ref r_dX, ref r_dY, ref r_dZ);
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                        }
                    }
                    pdX = r_dX;
                    pdY = r_dY;
                    pdZ = r_dZ;
                    tscope.Commit();
                }
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.GetSize(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }

        }
        /// <summary>
        /// Two-value variant of the same pattern, filling only X and Y from GetOffsetHole1Hole2 on
        /// the channel.
        /// </summary>
        public void GetOffsetHole1Hole2(out double pdX, out double pdY)
        {
            try
            {
                double r_dX = 0;
                double r_dY = 0;
                pdX = 0;
                pdY = 0;

                using (TransactionScope tscope = new TransactionScope(this.SessionInstance))
                {
                    int numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref numberOfRetryAttempts);
                            }
                            else
                            {
                                GetChannel().GetOffsetHole1Hole2(OID, ref r_dX, ref r_dY);
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                        }
                    }
                    pdX = r_dX;
                    pdY = r_dY;
                    tscope.Commit();
                }
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.GetOffsetHole1Hole2(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }

        }
        /// <summary>
        /// Fetches the zero-point offset in X, Y and Z from the server. The OffsetZeroPoint
        /// properties are not refreshed by it.
        /// </summary>
        public void GetOffsetZeroPoint(out double pdX, out double pdY, out double pdZ)
        {
            try
            {
                double r_dX = 0;
                double r_dY = 0;
                double r_dZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;

                using (TransactionScope tscope = new TransactionScope(this.SessionInstance))
                {
                    int numberOfRetryAttempts = 0;
                    while (numberOfRetryAttempts < (int)this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref numberOfRetryAttempts);
                            }
                            else
                            {
                                GetChannel().GetOffsetZeroPoint(OID, ref r_dX, ref r_dY, ref r_dZ);
                                this.SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException commEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, commEx, this.SessionInstance);
                        }
                        catch (SocketException socketEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref numberOfRetryAttempts, socketEx, this.SessionInstance);
                        }
                    }
                    pdX = r_dX;
                    pdY = r_dY;
                    pdZ = r_dZ;
                    tscope.Commit();
                }
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }

        }
        /// <summary>
        /// Resolves the service channel through SessionManager by contract name on every call. Each
        /// server call in this class goes through here, so all of them use the channel that
        /// SessionInstance yields for IMatrixTrayFeederType.
        /// </summary>
        private IMatrixTrayFeederType GetChannel()
        {
            return SessionManager.GetChannel<IMatrixTrayFeederType>("IMatrixTrayFeederType", SessionInstance);
        }
         #endregion

        #region IProxy Members
        /// <summary>
        /// The IProxy view returns the service channel, not this object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region IObject Members

        /// <summary>
        /// Logging wrapper around InternalFindObject. The start message is written only when debug
        /// logging is enabled, but the finally block logs the outcome every time. If the search
        /// throws, the error is logged and rethrown, and because obj is still null, the finally
        /// block also reports that nothing was found.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject obj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
            }
            try
            {
                obj = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, this.ToString());
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
                }
            }

            return obj;
        }

        /// <summary>
        /// Same wrapper shape as FindObject, but over InternalFindObjectDeep, which also searches
        /// inside the three lists and checks their own OIDs.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject obj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
            }
            try
            {
                obj = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, this.ToString());
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
                }
            }

            return obj;
        }

        /// <summary>
        /// A null dictionary is rejected before anything is logged. InternalGetChildServerObjects
        /// adds nothing for this type, so the count logged in finally is the dictionary's size as
        /// it was passed in.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MatrixTrayFeederType.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// A null list is rejected. Since InternalGetChildSubObjects is empty here, a non-null list
        /// comes back unchanged.
        /// </summary>
        public override void GetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("MatrixTrayFeederType.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }

        /// <summary>
        /// Wrapper over InternalFindServerObject with the same start, error and outcome logging as
        /// FindObject.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject obj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
            }
            try
            {
                obj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, this.ToString());
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
                }
            }

            return obj;
        }

        /// <summary>
        /// The finally block logs the result, which is still false if the search threw before
        /// assigning it.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
            }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, result, this.ToString());
            }

            return result;
        }

        #endregion

        #region IUndoBlock Members

        /// <summary>
        /// Applies one undo step by swapping values. The recorded value of the first UndoProperty
        /// goes into the matching field, and the field's previous value is written into up.Value.
        /// Applying the same property again therefore swaps the values back. Example:
        /// _fieldTowerCount is 2 and the recorded value is 1, so the field becomes 1 and up.Value
        /// becomes 2.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only index 0 of the operation is read. Any further entries are not handled by this
            // method.
            UndoProperty up = operation[0];
            // undoVal is a boxed object, so each case below unboxes it to the exact field type.
            PropertyId undoPropertyId = up.Id; object undoVal = up.Value;

            switch (undoPropertyId)
            {
                case PropertyId.MatrixTrayFeederType_MaxCarriersCount:
                    // The log line records the current field value and the recorded value before
                    // the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldMaxCarriersCount + "] Orig Value = [" + undoVal + "].", "Undo");
                    // The current value is boxed into a local before the field is overwritten.
                    // Without this copy, the value to hand back would be lost.
                    object myMaxCarriersCount = _fieldMaxCarriersCount;
                    // Unboxing demands a boxed int. A boxed long, or a null recorded value, throws
                    // here and leaves the field unchanged.
                    _fieldMaxCarriersCount = (int)undoVal;
                    undoVal = myMaxCarriersCount;
                    break;
                case PropertyId.MatrixTrayFeederType_MaxCarriersPerBoxCount:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldMaxCarriersPerBoxCount + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myMaxCarriersPerBoxCount = _fieldMaxCarriersPerBoxCount;
                    _fieldMaxCarriersPerBoxCount = (int)undoVal;
                    undoVal = myMaxCarriersPerBoxCount;
                    break;
                case PropertyId.MatrixTrayFeederType_ChangeTimeOneCarrier:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldChangeTimeOneCarrier + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myChangeTimeOneCarrier = _fieldChangeTimeOneCarrier;
                    _fieldChangeTimeOneCarrier = (int)undoVal;
                    undoVal = myChangeTimeOneCarrier;
                    break;
                case PropertyId.MatrixTrayFeederType_TowerCount:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldTowerCount + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myTowerCount = _fieldTowerCount;
                    _fieldTowerCount = (int)undoVal;
                    undoVal = myTowerCount;
                    break;
                case PropertyId.MatrixTrayFeederType_DefaultYAcceleration:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDefaultYAcceleration + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myDefaultYAcceleration = _fieldDefaultYAcceleration;
                    // For double fields the recorded value must be a boxed double. A boxed int
                    // throws InvalidCastException even though int converts implicitly to double.
                    _fieldDefaultYAcceleration = (double)undoVal;
                    undoVal = myDefaultYAcceleration;
                    break;
                case PropertyId.MatrixTrayFeederType_DefaultZAcceleration:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDefaultZAcceleration + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myDefaultZAcceleration = _fieldDefaultZAcceleration;
                    _fieldDefaultZAcceleration = (double)undoVal;
                    undoVal = myDefaultZAcceleration;
                    break;
                case PropertyId.MatrixTrayFeederType_DistanceCarrierToCarrier:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDistanceCarrierToCarrier + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myDistanceCarrierToCarrier = _fieldDistanceCarrierToCarrier;
                    _fieldDistanceCarrierToCarrier = (double)undoVal;
                    undoVal = myDistanceCarrierToCarrier;
                    break;
                case PropertyId.MatrixTrayFeederType_UsableCarrierHeadRoom:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldUsableCarrierHeadRoom + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myUsableCarrierHeadRoom = _fieldUsableCarrierHeadRoom;
                    _fieldUsableCarrierHeadRoom = (double)undoVal;
                    undoVal = myUsableCarrierHeadRoom;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierOffsetX1:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierOffsetX1 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierOffsetX1 = _fieldCarrierOffsetX1;
                    _fieldCarrierOffsetX1 = (double)undoVal;
                    undoVal = myCarrierOffsetX1;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierOffsetY1:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierOffsetY1 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierOffsetY1 = _fieldCarrierOffsetY1;
                    _fieldCarrierOffsetY1 = (double)undoVal;
                    undoVal = myCarrierOffsetY1;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierOffsetZ1:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierOffsetZ1 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierOffsetZ1 = _fieldCarrierOffsetZ1;
                    _fieldCarrierOffsetZ1 = (double)undoVal;
                    undoVal = myCarrierOffsetZ1;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierOffsetX2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierOffsetX2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierOffsetX2 = _fieldCarrierOffsetX2;
                    _fieldCarrierOffsetX2 = (double)undoVal;
                    undoVal = myCarrierOffsetX2;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierOffsetY2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierOffsetY2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierOffsetY2 = _fieldCarrierOffsetY2;
                    _fieldCarrierOffsetY2 = (double)undoVal;
                    undoVal = myCarrierOffsetY2;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierOffsetZ2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierOffsetZ2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierOffsetZ2 = _fieldCarrierOffsetZ2;
                    _fieldCarrierOffsetZ2 = (double)undoVal;
                    undoVal = myCarrierOffsetZ2;
                    break;
                case PropertyId.MatrixTrayFeederType_DefaultYAcceleration2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDefaultYAcceleration2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myDefaultYAcceleration2 = _fieldDefaultYAcceleration2;
                    _fieldDefaultYAcceleration2 = (double)undoVal;
                    undoVal = myDefaultYAcceleration2;
                    break;
                case PropertyId.MatrixTrayFeederType_DefaultZAcceleration2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDefaultZAcceleration2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myDefaultZAcceleration2 = _fieldDefaultZAcceleration2;
                    _fieldDefaultZAcceleration2 = (double)undoVal;
                    undoVal = myDefaultZAcceleration2;
                    break;
                case PropertyId.MatrixTrayFeederType_DistanceCarrierToCarrier2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDistanceCarrierToCarrier2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myDistanceCarrierToCarrier2 = _fieldDistanceCarrierToCarrier2;
                    _fieldDistanceCarrierToCarrier2 = (double)undoVal;
                    undoVal = myDistanceCarrierToCarrier2;
                    break;
                case PropertyId.MatrixTrayFeederType_UsableCarrierHeadRoom2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldUsableCarrierHeadRoom2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myUsableCarrierHeadRoom2 = _fieldUsableCarrierHeadRoom2;
                    _fieldUsableCarrierHeadRoom2 = (double)undoVal;
                    undoVal = myUsableCarrierHeadRoom2;
                    break;
                case PropertyId.MatrixTrayFeederType_ChangeTimeOneCarrier2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldChangeTimeOneCarrier2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myChangeTimeOneCarrier2 = _fieldChangeTimeOneCarrier2;
                    _fieldChangeTimeOneCarrier2 = (int)undoVal;
                    undoVal = myChangeTimeOneCarrier2;
                    break;
                case PropertyId.MatrixTrayFeederType_MaxCarriersCount2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldMaxCarriersCount2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myMaxCarriersCount2 = _fieldMaxCarriersCount2;
                    _fieldMaxCarriersCount2 = (int)undoVal;
                    undoVal = myMaxCarriersCount2;
                    break;
                case PropertyId.MatrixTrayFeederType_MaxCarriersPerBoxCount2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldMaxCarriersPerBoxCount2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myMaxCarriersPerBoxCount2 = _fieldMaxCarriersPerBoxCount2;
                    _fieldMaxCarriersPerBoxCount2 = (int)undoVal;
                    undoVal = myMaxCarriersPerBoxCount2;
                    break;
                case PropertyId.MatrixTrayFeederType_VelocityY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldVelocityY + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myVelocityY = _fieldVelocityY;
                    _fieldVelocityY = (double)undoVal;
                    undoVal = myVelocityY;
                    break;
                case PropertyId.MatrixTrayFeederType_VelocityZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldVelocityZ + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myVelocityZ = _fieldVelocityZ;
                    _fieldVelocityZ = (double)undoVal;
                    undoVal = myVelocityZ;
                    break;
                case PropertyId.MatrixTrayFeederType_SupportsIdenticalTowerSetup:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSupportsIdenticalTowerSetup + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySupportsIdenticalTowerSetup = _fieldSupportsIdenticalTowerSetup;
                    // Bool fields unbox the same way. A boxed value of another type throws before
                    // the field changes.
                    _fieldSupportsIdenticalTowerSetup = (bool)undoVal;
                    undoVal = mySupportsIdenticalTowerSetup;
                    break;
                case PropertyId.MatrixTrayFeederType_VelocityY2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldVelocityY2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myVelocityY2 = _fieldVelocityY2;
                    _fieldVelocityY2 = (double)undoVal;
                    undoVal = myVelocityY2;
                    break;
                case PropertyId.MatrixTrayFeederType_VelocityZ2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldVelocityZ2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myVelocityZ2 = _fieldVelocityZ2;
                    _fieldVelocityZ2 = (double)undoVal;
                    undoVal = myVelocityZ2;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierTravelDistanceY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierTravelDistanceY + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierTravelDistanceY = _fieldCarrierTravelDistanceY;
                    _fieldCarrierTravelDistanceY = (double)undoVal;
                    undoVal = myCarrierTravelDistanceY;
                    break;
                case PropertyId.MatrixTrayFeederType_CarrierTravelDistanceY2:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCarrierTravelDistanceY2 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCarrierTravelDistanceY2 = _fieldCarrierTravelDistanceY2;
                    _fieldCarrierTravelDistanceY2 = (double)undoVal;
                    undoVal = myCarrierTravelDistanceY2;
                    break;
                case PropertyId.MatrixTrayFeederType_BaseTypeID:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myBaseTypeID = _fieldBaseTypeID;
                    // Enum fields are restored by casting the recorded value. The result is not
                    // checked against the enum's named members.
                    _fieldBaseTypeID = (ResourceIDs)undoVal;
                    undoVal = myBaseTypeID;
                    break;
                case PropertyId.MatrixTrayFeederType_MaxComponentAndTrayHeight:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldMaxComponentAndTrayHeight + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myMaxComponentAndTrayHeight = _fieldMaxComponentAndTrayHeight;
                    _fieldMaxComponentAndTrayHeight = (double)undoVal;
                    undoVal = myMaxComponentAndTrayHeight;
                    break;
                case PropertyId.MatrixTrayFeederType_Species:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSpecies + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySpecies = _fieldSpecies;
                    _fieldSpecies = (FeederSpecies)undoVal;
                    undoVal = mySpecies;
                    break;
                case PropertyId.MatrixTrayFeederType_Subclass:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSubclass + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySubclass = _fieldSubclass;
                    _fieldSubclass = (FeederSubclass)undoVal;
                    undoVal = mySubclass;
                    break;
                case PropertyId.MatrixTrayFeederType_Code:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldCode + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myCode = _fieldCode;
                    _fieldCode = (int)undoVal;
                    undoVal = myCode;
                    break;
                case PropertyId.MatrixTrayFeederType_TrackStep:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldTrackStep + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myTrackStep = _fieldTrackStep;
                    _fieldTrackStep = (int)undoVal;
                    undoVal = myTrackStep;
                    break;
                case PropertyId.MatrixTrayFeederType_TrackCount:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldTrackCount + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myTrackCount = _fieldTrackCount;
                    _fieldTrackCount = (int)undoVal;
                    undoVal = myTrackCount;
                    break;
                case PropertyId.MatrixTrayFeederType_OffsetHole1Hole2X:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldOffsetHole1Hole2X + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myOffsetHole1Hole2X = _fieldOffsetHole1Hole2X;
                    _fieldOffsetHole1Hole2X = (double)undoVal;
                    undoVal = myOffsetHole1Hole2X;
                    break;
                case PropertyId.MatrixTrayFeederType_OffsetHole1Hole2Y:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldOffsetHole1Hole2Y + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myOffsetHole1Hole2Y = _fieldOffsetHole1Hole2Y;
                    _fieldOffsetHole1Hole2Y = (double)undoVal;
                    undoVal = myOffsetHole1Hole2Y;
                    break;
                case PropertyId.MatrixTrayFeederType_SizeY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSizeY + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySizeY = _fieldSizeY;
                    _fieldSizeY = (double)undoVal;
                    undoVal = mySizeY;
                    break;
                case PropertyId.MatrixTrayFeederType_SizeZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSizeZ + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySizeZ = _fieldSizeZ;
                    _fieldSizeZ = (double)undoVal;
                    undoVal = mySizeZ;
                    break;
                case PropertyId.MatrixTrayFeederType_SizeX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSizeX + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySizeX = _fieldSizeX;
                    _fieldSizeX = (double)undoVal;
                    undoVal = mySizeX;
                    break;
                case PropertyId.MatrixTrayFeederType_OffsetZeroPointX:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldOffsetZeroPointX + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myOffsetZeroPointX = _fieldOffsetZeroPointX;
                    _fieldOffsetZeroPointX = (double)undoVal;
                    undoVal = myOffsetZeroPointX;
                    break;
                case PropertyId.MatrixTrayFeederType_OffsetZeroPointY:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldOffsetZeroPointY + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myOffsetZeroPointY = _fieldOffsetZeroPointY;
                    _fieldOffsetZeroPointY = (double)undoVal;
                    undoVal = myOffsetZeroPointY;
                    break;
                case PropertyId.MatrixTrayFeederType_OffsetZeroPointZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldOffsetZeroPointZ + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myOffsetZeroPointZ = _fieldOffsetZeroPointZ;
                    _fieldOffsetZeroPointZ = (double)undoVal;
                    undoVal = myOffsetZeroPointZ;
                    break;
                case PropertyId.MatrixTrayFeederType_HasTrackStep:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldHasTrackStep + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myHasTrackStep = _fieldHasTrackStep;
                    _fieldHasTrackStep = (bool)undoVal;
                    undoVal = myHasTrackStep;
                    break;
                case PropertyId.MatrixTrayFeederType_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myColor = _fieldColor;
                    // Color is a struct, so a null recorded value throws here instead of clearing
                    // the colour.
                    _fieldColor = (Color)undoVal;
                    undoVal = myColor;
                    break;
                case PropertyId.MatrixTrayFeederType_Supports0201:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSupports0201 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySupports0201 = _fieldSupports0201;
                    _fieldSupports0201 = (bool)undoVal;
                    undoVal = mySupports0201;
                    break;
                case PropertyId.MatrixTrayFeederType_FeederGroup:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldFeederGroup + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myFeederGroup = _fieldFeederGroup;
                    _fieldFeederGroup = (int)undoVal;
                    undoVal = myFeederGroup;
                    break;
                case PropertyId.MatrixTrayFeederType_DeviceSpecies:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldDeviceSpecies + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myDeviceSpecies = _fieldDeviceSpecies;
                    _fieldDeviceSpecies = (DeviceSpecies)undoVal;
                    undoVal = myDeviceSpecies;
                    break;
                case PropertyId.MatrixTrayFeederType_FeederGeneration:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldFeederGeneration + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myFeederGeneration = _fieldFeederGeneration;
                    _fieldFeederGeneration = (FeederGeneration)undoVal;
                    undoVal = myFeederGeneration;
                    break;
                case PropertyId.MatrixTrayFeederType_StaticCollisionBorderZ:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldStaticCollisionBorderZ + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myStaticCollisionBorderZ = _fieldStaticCollisionBorderZ;
                    _fieldStaticCollisionBorderZ = (double)undoVal;
                    undoVal = myStaticCollisionBorderZ;
                    break;
                case PropertyId.MatrixTrayFeederType_AllowSetupByOptimizer:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldAllowSetupByOptimizer + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myAllowSetupByOptimizer = _fieldAllowSetupByOptimizer;
                    _fieldAllowSetupByOptimizer = (bool)undoVal;
                    undoVal = myAllowSetupByOptimizer;
                    break;
                case PropertyId.MatrixTrayFeederType_Supports01005:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSupports01005 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySupports01005 = _fieldSupports01005;
                    _fieldSupports01005 = (bool)undoVal;
                    undoVal = mySupports01005;
                    break;
                case PropertyId.MatrixTrayFeederType_BlockedTracksRight:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldBlockedTracksRight + "] Orig Value = [" + undoVal + "].", "Undo");
                    object myBlockedTracksRight = _fieldBlockedTracksRight;
                    _fieldBlockedTracksRight = (int)undoVal;
                    undoVal = myBlockedTracksRight;
                    break;
                case PropertyId.MatrixTrayFeederType_Supports03015:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + undoPropertyId + "] Value ] [" + _fieldSupports03015 + "] Orig Value = [" + undoVal + "].", "Undo");
                    object mySupports03015 = _fieldSupports03015;
                    _fieldSupports03015 = (bool)undoVal;
                    undoVal = mySupports03015;
                    break;

                // Property IDs without a case here go to OnCustomUndo, and its return value
                // becomes the value stored back. The hook has to return the value it displaced to
                // keep the swap reversible.
                default:
                    undoVal = OnCustomUndo(undoPropertyId, undoVal);
                    break;
            }

            // The value displaced from the field, or returned by the hook, is stored in up.Value.
            up.Value = undoVal;
        }

        #endregion

        #region Internal Members
        /// <summary>
        /// Matches this object's own OID first and otherwise defers to InternalFindSubObject.
        /// Unlike InternalFindObjectDeep, it does not walk the three lists directly.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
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
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        /// <summary>
        /// Search order: this object's OID, then each list's elements before the list's own OID,
        /// for Fiducials, then Tower1CarrierTypes, then Tower2CarrierTypes, and finally the
        /// OnInternalFindObjectDeep hook. The first match wins and null lists are skipped. For
        /// example, an nOid equal to the tower-two list's own OID returns that ListProxy after the
        /// fiducial and tower-one searches find nothing.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject obj = null;

                if (OID == nOid)
                {
                    return this;
                }

                else
                {
                    if (_fieldFiducials != null)
                    {
                        obj = ((InternalIObject)_fieldFiducials).InternalFindObjectDeep(nOid);
                        if (obj != null)
                        {
                            return obj;
                        }

                        // The list's own OID is compared only after its elements, so an element
                        // sharing the list's OID is returned instead of the list.
                        if (((IObject)_fieldFiducials).OID == nOid)
                        {
                            return _fieldFiducials;
                        }
                    }

                    if (_fieldTower1CarrierTypes != null)
                    {
                        obj = ((InternalIObject)_fieldTower1CarrierTypes).InternalFindObjectDeep(nOid);
                        if (obj != null)
                        {
                            return obj;
                        }

                        if (((IObject)_fieldTower1CarrierTypes).OID == nOid)
                        {
                            return _fieldTower1CarrierTypes;
                        }
                    }

                    if (_fieldTower2CarrierTypes != null)
                    {
                        obj = ((InternalIObject)_fieldTower2CarrierTypes).InternalFindObjectDeep(nOid);
                        if (obj != null)
                        {
                            return obj;
                        }

                        if (((IObject)_fieldTower2CarrierTypes).OID == nOid)
                        {
                            return _fieldTower2CarrierTypes;
                        }
                    }

                    // The hook's result is returned as is and is null when nothing matched.
                    obj = OnInternalFindObjectDeep(nOid);
                }

                return obj;
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        /// <summary>
        /// Like the deep search, but it looks only inside each list and never compares a list's own
        /// OID. The order is Fiducials, Tower1CarrierTypes, Tower2CarrierTypes, then the hook.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject obj = null;

                if (OID == nServerObjectId)
                {
                    return this;
                }

                if (_fieldFiducials != null)
                {
                    obj = ((InternalIObject)_fieldFiducials).InternalFindServerObject(nServerObjectId);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
                if (_fieldTower1CarrierTypes != null)
                {
                    obj = ((InternalIObject)_fieldTower1CarrierTypes).InternalFindServerObject(nServerObjectId);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
                if (_fieldTower2CarrierTypes != null)
                {
                    obj = ((InternalIObject)_fieldTower2CarrierTypes).InternalFindServerObject(nServerObjectId);
                    if (obj != null)
                    {
                        return obj;
                    }
                }

                obj = OnInternalFindServerObject(nServerObjectId);

                return obj;
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        /// <summary>
        /// Empty, so this type adds no child server objects to the dictionary.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Empty, so no child sub-objects are added to the list.
        /// </summary>
        public override void InternalGetChildSubObjects(List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
        }
        /// <summary>
        /// Boolean counterpart of InternalFindObjectDeep, checking this object, each list's
        /// elements, each list's own OID, then the hook in the same order, and returning true on
        /// the first hit.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldFiducials != null)
                {
                    if (((InternalIObject)_fieldFiducials).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)_fieldFiducials).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldTower1CarrierTypes != null)
                {
                    if (((InternalIObject)_fieldTower1CarrierTypes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)_fieldTower1CarrierTypes).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldTower2CarrierTypes != null)
                {
                    if (((InternalIObject)_fieldTower2CarrierTypes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)_fieldTower2CarrierTypes).OID == nOid)
                    {
                        return true;
                    }
                }

                // Reached only when neither this object nor any of the three lists matched, so the
                // hook decides the final result.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("MatrixTrayFeederType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
                throw;
            }
        }
        #endregion

        #region ISerialization Members
        /// <summary>
        /// Runs after the serializer has rebuilt the object graph. The proxy is first attached to
        /// Session.InitializingSessionForDeserialization. It is then re-registered in that
        /// session's cache under its OID, but only if a session is present and the object is a
        /// resource object. Finally its parents are restored.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Read after SetSessionInstance, so the check sees the session that was just assigned.
            if ((_session != null) && this.IsResourceObject)
            {
                // Registration uses AddStaticObject, whereas LoadData registers the same object
                // through AddNamedObject.
                _session.ObjectCache.AddStaticObject(this.OID, this);
            }
            // Parent links are restored after cache registration, as the last deserialization
            // step.
            this.SetParentsAfterDeserialization();
        }
        #endregion

        #region IFeederType Members

        /// <summary>
        /// Constant false for every instance of this type.
        /// </summary>
        public bool IsCustomObject
        {
            get { return false; }
        }

        /// <summary>
        /// Always returns null, so a caller converting through IFeederType gets no reserve type
        /// from this class and has to handle null.
        /// </summary>
        public IReserveType ToReserveType()
        {
            return null;
        }
        #endregion
    }
}
