/*
 * Acts as the client-side proxy for one tray feeder type held by a remote service. The
 * constructors fetch a data contract by OID or by path through a typed channel. LoadData copies
 * the contract's scalar geometry, timing and capability values into private fields and rebuilds
 * the fiducial and carrier type lists. The scalar properties answer from those cached fields,
 * while the Get* methods and three computed properties ask the service again on each call, inside
 * retry loops that record service liveness on the session. Undo swaps a cached field with the
 * value held in an undo operation. The find methods search this object, then its two lists, then
 * overridable hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.Sockets;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using System.ServiceModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    // PRQA S 3264, 3111 ++
    // PRQA S 1103 EOF #
    // PRQA S 1104 EOF !
    // PRQA S 1541 EOF +
    // PRQA S 1600 EOF +
    // PRQA S 2004 EOF +
    // PRQA S 3051, 3058 EOF +
    // PRQA S 3105 EOF +
    // PRQA S 3108 EOF +
    // PRQA S 3112 EOF +
    // PRQA S 3246 EOF +
    // PRQA S 3559 EOF +
    // PRQA S 3560 EOF !
    // PRQA S 3677 EOF ~
    // PRQA S 4039 EOF !
    // PRQA S 4040 EOF !
    // PRQA S 4145, 4146 EOF ~
    // PRQA S 4206 EOF +
    // PRQA S 4207 EOF !
    // PRQA S 4305 EOF !
    // PRQA S 4400 EOF ~
    // PRQA S 4409 EOF !
    // PRQA S 4460 EOF !
    // PRQA S 4214, 4233, 4250, 4252, 4342, 4543 EOF #
    // PRQA S 4235, 4236, 4254 EOF +
    // PRQA S 4400 EOF #
    // PRQA S 1510, 3138, 4634 EOF #

    /// <summary>
    /// Client-side proxy of a tray feeder type resource: exposes the read-only feeder and carrier geometry loaded from the service,
    /// its fiducials and carrier types, and supports undo and object lookup within the hierarchy.
    /// </summary>
    [Serializable]
    public sealed class TrayFeederType : StaticObjectBase, IFeederType, IRestrictionObjectBase, IObject, IDeserializationCallback, IProxy, IUndo
    {
        #region Partitioned Member Variable Fields
        #region Property Private Member Variable Declarations

        /// <summary>
        /// Fiducial children, replaced by a new list on every LoadData. The field stays null until
        /// the first load, so Fiducials returns null on an instance built with the parameterless
        /// constructor and never loaded.
        /// </summary>
        private ListProxy<Fiducial> _fieldFiducials;

        /// <summary>
        /// Carrier colour, copied in LoadData and restorable through Undo. It has no initializer,
        /// so before any load it holds default(Color), the same value as Color.Empty.
        /// </summary>
        private Color _fieldColorCarrier;

        /// <summary>
        /// Carrier type children, rebuilt like the fiducial list on each LoadData. The field is
        /// null before the first load, and the search methods below skip it in that state.
        /// </summary>
        private ListProxy<CarrierType> _fieldCarrierTypes;

        /// <summary>
        /// Feeder colour, read in LoadData through the contract's IFeederType view rather than its
        /// concrete type. It is default(Color) until a load happens.
        /// </summary>
        private Color _fieldColor;

        #endregion Property Private Member Variable Declarations
        #endregion Partitioned Member Variable Fields

        #region Partitioned Member Functions

        /// <summary>
        /// Returns null on every call; this type never produces a reserve-type view, so any caller
        /// going through IFeederType has to handle a null result.
        /// </summary>
        public IReserveType ToReserveType()
        {
            return null;
        }

        /// <summary>
        /// Runs once the serializer has rebuilt the whole object graph, so the child lists and
        /// their parents already exist as objects. The session is attached first because the cache
        /// step below reads _session; when no session ends up set, the cache step is skipped, but
        /// parent references are still restored afterwards.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Attach the current Proxy instance to our Session instance, but be prepared for the worst...
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Re-cache our Object instance
            if ((_session != null) && (this.IsResourceObject))
            {
                // Registers the instance through AddStaticObject here, whereas LoadData registers
                // it through AddNamedObject under the same OID.
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            // Set all parent references
            SetParentsAfterDeserialization();
        }
        #endregion Partitioned Member Functions

        #region Generator Generated Member Functions
        #region Property Private Member Variable Declarations
        /// <summary>
        /// The timing and geometry fields from here on are written only by LoadData and by Undo.
        /// Their initializers are what a never-loaded instance reports, and each one matches the
        /// DefaultValue attribute on the property that returns it.
        /// </summary>
        private int _fieldCarrierYTime = 0;
        private int _fieldChangeTimeOneCarrier = 0;
        /// <summary>
        /// Non-zero default: an unloaded instance reports 272 for OffsetTrayTeachingToolY, in step
        /// with the property's DefaultValue(272). LoadData overwrites it with whatever value the
        /// service sends.
        /// </summary>
        private double _fieldOffsetTrayTeachingToolY = 272;
        private double _fieldCarrierSizeY = 0;
        private double _fieldCarrierSizeX = 0;
        private double _fieldCarrierOffsetZeroPointX = 0;
        private double _fieldCarrierOffsetZeroPointY = 0;
        private int _fieldCarrierCount = 0;
        private double _fieldCarrierOffsetX = 0;
        private double _fieldCarrierOffsetY = 0;
        private double _fieldCarrierOffsetZ = 0;
        /// <summary>
        /// The contract stores these enumerations as ints, and LoadData casts them without a range
        /// check. An integer that matches no named member is therefore kept unchanged in the field
        /// and returned by the property.
        /// </summary>
        private ResourceIDs _fieldBaseTypeID = ResourceIDs.Undefined;
        private FeederSpecies _fieldSpecies = FeederSpecies.Undefined;
        private FeederSubclass _fieldSubclass = FeederSubclass.Undefined;
        private int _fieldCode = 0;
        private int _fieldTrackStep = 0;
        private int _fieldTrackCount = 0;
        private double _fieldOffsetHole1Hole2X = 0;
        private double _fieldOffsetHole1Hole2Y = 0;
        private double _fieldSizeY = 0;
        private double _fieldSizeZ = 0;
        private double _fieldSizeX = 0;
        private double _fieldOffsetZeroPointX = 0;
        private double _fieldOffsetZeroPointY = 0;
        private double _fieldOffsetZeroPointZ = 0;
        private bool _fieldHasTrackStep = false;
        private bool _fieldSupports0201 = false;
        private int _fieldFeederGroup = 0;
        /// <summary>
        /// These three start from named defaults (Feeder, Standard) and true, not from Undefined or
        /// false like most fields here. A never-loaded instance reports them that way.
        /// </summary>
        private DeviceSpecies _fieldDeviceSpecies = DeviceSpecies.Feeder;
        private FeederGeneration _fieldFeederGeneration = FeederGeneration.Standard;
        private double _fieldStaticCollisionBorderZ = 0;
        private bool _fieldAllowSetupByOptimizer = true;
        private bool _fieldSupports01005 = false;
        private int _fieldBlockedTracksRight = 0;
        private bool _fieldSupports03015 = false;
        #endregion Property Private Member Variable Declarations
        #region Public Functions

        /// <summary>
        /// Nothing is fetched and no session is handed to the base, yet IsLoaded is set to true.
        /// The instance therefore reports itself as loaded while every field holds its initializer
        /// and both lists are null.
        /// </summary>
        public TrayFeederType() : base()
        {
            IsLoaded = true;
        }
        
        /// <summary>
        /// Fetches the contract by OID through Load. If the service stays unreachable until the
        /// retry limit is reached, Load returns without calling LoadData and the new object keeps
        /// its initial field values, with no exception raised to the caller.
        /// </summary>
        internal TrayFeederType(int nOid, Session session) : base(session)
        {
            this.Load(nOid);
        }
        
        /// <summary>
        /// Fetches by path string. The underlying Load has no liveness pre-check and calls the
        /// channel straight away on every pass.
        /// </summary>
        internal TrayFeederType(string strPath, Session session) : base(session)
        {
            this.Load(strPath);
        }
        
        /// <summary>
        /// Builds directly from a contract the caller already holds, so no service round trip
        /// happens here.
        /// </summary>
        internal TrayFeederType(Contracts.Data.Business.Objects.TrayFeederType data, Session session) : base(session)
        {
            this.LoadData(data);
        }
        
        /// <summary>
        /// Takes the base contract type but casts it explicitly, so any other contract subtype
        /// throws InvalidCastException here; LoadDataFromBase ignores such a mismatch instead. A
        /// null argument reaches LoadData as null and fails on its first read of data.OID.
        /// </summary>
        internal TrayFeederType(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            this.LoadData((Contracts.Data.Business.Objects.TrayFeederType) data);
        }

        #endregion Public Functions

        #region Internal Functions

        /// <summary>
        /// The for loop has no increment clause. x moves only when ForceCheckAlive or
        /// HandleCommunicationError change it through ref, so the number of passes depends entirely
        /// on those helpers and on MaxNumberOfRetryAttempts.
        /// </summary>
        private void Load(int nOid)
        {
            for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // When the session already marks the service as dead and is not initializing,
                    // the channel is not called. ForceCheckAlive probes and updates x, and
                    // continue restarts the pass so IsServiceAlive is read again. Reaching the
                    // limit ends the method quietly, without LoadData ever running.
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                        if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            return;
                        }
                        continue;
                    }
                    // LoadData runs before IsServiceAlive is set to true, so an exception thrown
                    // inside LoadData skips the flag and goes to the catch blocks below. A
                    // non-communication exception is logged and rethrown there.
                    LoadData(GetChannel().LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    // Communication and socket failures are not rethrown here. The helper receives
                    // the error and the session and can move x through ref, and the loop tries
                    // again while x stays below the limit. When the limit is reached, the method
                    // returns without data.
                    ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                }
                catch (Exception e)
                {
                    // No other exception type is retried. It is logged under the OID overload's
                    // tag and rethrown to whichever constructor called Load.
                    Logger.DoLog("TrayFeederType.Load(int nOid): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Uses the same attempt counter as the OID overload. Each pass goes directly to the
        /// channel, and the explicit continue statements in the catch blocks behave the same as
        /// falling through to the end of the loop.
        /// </summary>
        private void Load(string strPath)
        {
            for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // A path lookup still ends in LoadData. The resulting OID, possibly remapped
                    // there, is the one this proxy keeps afterwards.
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    // A failure on the path overload is passed to the same helper as in the OID
                    // overload. Only the helper's changes to x can end the loop short of success.
                    ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    continue;
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    continue;
                }
                catch (Exception e)
                {
                    Logger.DoLog("TrayFeederType.Load(string strPath): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Entry point for shared base-class code. The as-cast means a contract of any other type,
        /// or a null contract, is ignored without error and leaves the current state untouched.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.TrayFeederType theData = data as Contracts.Data.Business.Objects.TrayFeederType;
            if (theData != null)
            {
                this.LoadData(theData);
            }
        }
        
        /// <summary>
        /// Copies one contract into this proxy while holding LockObject, so two loads of the same
        /// instance cannot interleave their field writes. The order of steps is fixed: OID mapping,
        /// SetOid and the scalar fields, base.LoadData, resource marking and the cache entry, the
        /// two child lists, the type tag, the completion hook, and finally IsLoaded set back to
        /// true.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.TrayFeederType data)
        {
            // Will hold a lock until the end of the function.
            lock (LockObject)
            {
                // The log call comes before the early-return check, so a skipped copy still writes
                // a log line. A null contract throws at this line.
                Logger.DoLog("Loading TrayFeederType with OID: {0}", data.OID);

                // An instance that is already loaded and marked as a resource object keeps its
                // current values. Any later LoadData, including the one made by Reload, returns
                // here without copying anything.
                if (IsLoaded && IsResourceObject) return;

                // Cleared for the duration of the copy. If any step below throws, the flag stays
                // false because the final assignment is never reached, and the lock is released by
                // the lock statement.
                IsLoaded = false;

                // Map Oid's created on the client to their server side counter parts
                if (data.OID < 0)
                {
                    // Negative OIDs stand for objects created on the client. When the session has
                    // recorded a server OID for one, the contract itself is rewritten before use.
                    // Example: with MapOids holding -7 mapped to 1042, data.OID becomes 1042 and
                    // SetOid receives 1042. An unmapped -7 is kept as it is.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // This assignment changes the caller's contract object as well, so after
                        // LoadData returns, the contract carries the server OID.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The cache registration below is keyed by OID, so the final, possibly remapped
                // value has to be in place before it runs.
                SetOid(data.OID);
                this._fieldCarrierYTime = data.CarrierYTime;
                this._fieldChangeTimeOneCarrier = data.ChangeTimeOneCarrier;
                this._fieldOffsetTrayTeachingToolY = data.OffsetTrayTeachingToolY;
                this._fieldColorCarrier = data.ColorCarrier;
                this._fieldCarrierSizeY = data.CarrierSizeY;
                this._fieldCarrierSizeX = data.CarrierSizeX;
                this._fieldCarrierOffsetZeroPointX = data.CarrierOffsetZeroPointX;
                this._fieldCarrierOffsetZeroPointY = data.CarrierOffsetZeroPointY;
                this._fieldCarrierCount = data.CarrierCount;
                this._fieldCarrierOffsetX = data.CarrierOffsetX;
                this._fieldCarrierOffsetY = data.CarrierOffsetY;
                this._fieldCarrierOffsetZ = data.CarrierOffsetZ;
                // The _Int members carry enumerations as plain integers. Each one is cast straight
                // to the proxy enum, with no check that a named member exists.
                this._fieldBaseTypeID = (ResourceIDs)data.BaseTypeID_Int;
                // From here on, values are read through the contract's IFeederType interface.
                // Because this is a cast on the same object, a contract class that did not
                // implement that interface would throw InvalidCastException at this line.
                this._fieldSpecies = (FeederSpecies)((Contracts.Data.Business.Interfaces.IFeederType)data).Species_Int;
                this._fieldSubclass = (FeederSubclass)((Contracts.Data.Business.Interfaces.IFeederType)data).Subclass_Int;
                this._fieldCode = ((Contracts.Data.Business.Interfaces.IFeederType)data).Code;
                this._fieldTrackStep = ((Contracts.Data.Business.Interfaces.IFeederType)data).TrackStep;
                this._fieldTrackCount = ((Contracts.Data.Business.Interfaces.IFeederType)data).TrackCount;
                this._fieldOffsetHole1Hole2X = ((Contracts.Data.Business.Interfaces.IFeederType)data).OffsetHole1Hole2X;
                this._fieldOffsetHole1Hole2Y = ((Contracts.Data.Business.Interfaces.IFeederType)data).OffsetHole1Hole2Y;
                this._fieldSizeY = ((Contracts.Data.Business.Interfaces.IFeederType)data).SizeY;
                this._fieldSizeZ = ((Contracts.Data.Business.Interfaces.IFeederType)data).SizeZ;
                this._fieldSizeX = ((Contracts.Data.Business.Interfaces.IFeederType)data).SizeX;
                this._fieldOffsetZeroPointX = ((Contracts.Data.Business.Interfaces.IFeederType)data).OffsetZeroPointX;
                this._fieldOffsetZeroPointY = ((Contracts.Data.Business.Interfaces.IFeederType)data).OffsetZeroPointY;
                this._fieldOffsetZeroPointZ = ((Contracts.Data.Business.Interfaces.IFeederType)data).OffsetZeroPointZ;
                this._fieldHasTrackStep = ((Contracts.Data.Business.Interfaces.IFeederType)data).HasTrackStep;
                this._fieldColor = ((Contracts.Data.Business.Interfaces.IFeederType)data).Color;
                this._fieldSupports0201 = ((Contracts.Data.Business.Interfaces.IFeederType)data).Supports0201;
                this._fieldFeederGroup = ((Contracts.Data.Business.Interfaces.IFeederType)data).FeederGroup;
                this._fieldDeviceSpecies = (DeviceSpecies)((Contracts.Data.Business.Interfaces.IFeederType)data).DeviceSpecies_Int;
                this._fieldFeederGeneration = (FeederGeneration)((Contracts.Data.Business.Interfaces.IFeederType)data).FeederGeneration_Int;
                this._fieldStaticCollisionBorderZ = ((Contracts.Data.Business.Interfaces.IFeederType)data).StaticCollisionBorderZ;
                this._fieldAllowSetupByOptimizer = ((Contracts.Data.Business.Interfaces.IFeederType)data).AllowSetupByOptimizer;
                this._fieldSupports01005 = ((Contracts.Data.Business.Interfaces.IFeederType)data).Supports01005;
                this._fieldBlockedTracksRight = ((Contracts.Data.Business.Interfaces.IFeederType)data).BlockedTracksRight;
                this._fieldSupports03015 = ((Contracts.Data.Business.Interfaces.IFeederType)data).Supports03015;
                // base.LoadData runs after this class's own fields are set and before the object
                // is marked as a resource and cached. Any base logic that reads these fields
                // therefore already sees the new values.
                base.LoadData(data);

                // Marks the instance as a resource object and then registers it in the session's
                // object cache under its OID. Both steps happen before the child lists are
                // rebuilt.
                SetAsResourceObject();
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                // A new list replaces the previous one on each load, so children from an earlier
                // load are dropped from this object rather than merged. A null Fiducials
                // collection in the contract leaves an empty list, not null.
                this._fieldFiducials = new ListProxy<Fiducial>(SessionInstance, this, false, false);
                if (data.Fiducials != null)
                {
                    foreach (var iterfieldFiducials in data.Fiducials)
                    {
                        // The helper receives the session, the contract entry and the new list,
                        // and returns the Fiducial proxy for that entry. AddInternal then adds it,
                        // so the list follows the contract's iteration order.
                        Fiducial newObject = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.Fiducial, Fiducial>(SessionInstance, iterfieldFiducials, this._fieldFiducials);
                        this._fieldFiducials.AddInternal(newObject);
                    }
                }

                // Carrier types are handled exactly like fiducials: a fresh list each load, and
                // empty rather than null when the contract sends no collection.
                this._fieldCarrierTypes = new ListProxy<CarrierType>(SessionInstance, this, false, false);
                if (data.CarrierTypes != null)
                {
                    foreach (var iterfieldCarrierTypes in data.CarrierTypes)
                    {
                        // Same helper call, typed for carrier type contracts and owned by the
                        // carrier type list.
                        CarrierType newObject = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.CarrierType, CarrierType>(SessionInstance, iterfieldCarrierTypes, this._fieldCarrierTypes);
                        this._fieldCarrierTypes.AddInternal(newObject);
                    }
                }

                // The object type tag is set only after both lists exist.
                UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.TrayFeederType);

                // OnLoadDataComplete receives the raw contract while IsLoaded is still false, so
                // code in that hook sees the object as not yet loaded. IsLoaded becomes true only
                // on the next line.
                this.OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Fetches by the current OID with the same retry scheme as Load(int). The fetched data is
        /// copied only when the early-return condition in LoadData does not hold.
        /// </summary>
        public override void Reload()
        {
            for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Same dead-service branch as in Load(int). When the probe exhausts the
                    // attempts, Reload returns quietly and the cached values stay as they were.
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                        if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            return;
                        }
                        continue;
                    }
                    // OID here is the value set by the last LoadData, which may be a remapped
                    // server OID rather than the one first passed in.
                    Contracts.Data.Business.Objects.TrayFeederType data = GetChannel().LoadNi(OID);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("TrayFeederType.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
                    throw;
                }
            }
        }
        #endregion Internal Functions
        
        #region Public PUBLIC_READONLY Properties
        
        /// <summary>
        /// Returns the list built by the last LoadData. The reference changes on each load, so a
        /// caller that kept an older reference still holds the old list.
        /// </summary>
        [Documentation("Associated collection of the fiducials")]
        [Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [CollectionType("Fiducial", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<Fiducial> Fiducials
        {
            get
            {
                return _fieldFiducials;
            }
        }
        
        /// <summary>
        /// This getter and the other attributed getters below only return cached fields. None of
        /// them contacts the service, so they show the values from the last copied contract or from
        /// the last undo.
        /// </summary>
        [Documentation("Read only.  How long it takes to extend and retract a carrier (only horizontal movements).  Eventually used to calculate the change time of components in tray or matrix tray feeder.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int CarrierYTime
        {
            get
            {
                return this._fieldCarrierYTime;
            }
        }
        
        [Documentation("Read only.  The time required to move the carrier stack vertically from one carrier (e.g, level) to the next, up or down.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int ChangeTimeOneCarrier
        {
            get
            {
                return this._fieldChangeTimeOneCarrier;
            }
        }
        
        /// <summary>
        /// Reports 272 before any load because of the field initializer. After a load it reports
        /// the service's value.
        /// </summary>
        [Documentation("Read-only.  Calculates a pickup location y value relative to feeder origin")]
        [DefaultValue(272)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetTrayTeachingToolY
        {
            get
            {
                return this._fieldOffsetTrayTeachingToolY;
            }
        }
        
        /// <summary>
        /// The backing field has no initializer, so an unloaded instance returns default(Color)
        /// here.
        /// </summary>
        [Documentation("Reserved for future use.  This property enables you to change a carrier's color in SIPLACE Pro Desk.")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color ColorCarrier
        {
            get
            {
                return this._fieldColorCarrier;
            }
        }
        
        /// <summary>
        /// Cached at load time. GetCarrierSize asks the service instead, so the two can differ if
        /// the server data changed after this proxy was loaded.
        /// </summary>
        [Documentation("Read only. Dimension Y (mm) of this object. Default: 0.0")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CarrierSizeY
        {
            get
            {
                return this._fieldCarrierSizeY;
            }
        }
        
        [Documentation("Read only. Dimension X (mm) of this object. Default: 0.0")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CarrierSizeX
        {
            get
            {
                return this._fieldCarrierSizeX;
            }
        }
        
        /// <summary>
        /// Load-time value. GetCarrierOffsetZeroPoint is the live counterpart that asks the
        /// service.
        /// </summary>
        [Documentation("Read only.  Offset X vector (mm) from the origin to the corner of this object. Default: 0.0")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CarrierOffsetZeroPointX
        {
            get
            {
                return this._fieldCarrierOffsetZeroPointX;
            }
        }
        
        [Documentation("Read only. Offset Y vector (mm) from the origin to the corner of this object.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CarrierOffsetZeroPointY
        {
            get
            {
                return this._fieldCarrierOffsetZeroPointY;
            }
        }
        
        [Documentation("Read only.  Number of the carriers in the tray feeder.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int CarrierCount
        {
            get
            {
                return this._fieldCarrierCount;
            }
        }
        
        /// <summary>
        /// Load-time value. GetCarrierOffset fetches the X, Y and Z carrier offsets from the
        /// service in a single call.
        /// </summary>
        [Documentation("Read only.  Offset X (mm) from feeder pin1 to origin of level upper left corner.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CarrierOffsetX
        {
            get
            {
                return this._fieldCarrierOffsetX;
            }
        }
        
        [Documentation("Read only. Offset Y (mm) from feeder pin 1 to origin of level upper left corner.  Default: 0.0")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CarrierOffsetY
        {
            get
            {
                return this._fieldCarrierOffsetY;
            }
        }
        
        /// <summary>
        /// Null before the first load, like Fiducials. It becomes a new list instance on every load
        /// that copies data.
        /// </summary>
        [Documentation("Read only.  Associated collection of carrier types.")]
        [Model(true)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [CollectionType("CarrierType", CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.StaticObject)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<CarrierType> CarrierTypes
        {
            get
            {
                return _fieldCarrierTypes;
            }
        }
        
        [Documentation("Read only.  Z (height) offset from feeder pin 1 to the origin of the carrier's left corner.Default: 0.0")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double CarrierOffsetZ
        {
            get
            {
                return this._fieldCarrierOffsetZ;
            }
        }
        
        /// <summary>
        /// Cached from BaseTypeID_Int at load. BaseResourceObjectId below is a separate value
        /// fetched live from the service on each read.
        /// </summary>
        [Documentation("BaseTypeID")]
        [DefaultValue(ResourceIDs.Undefined)]
        [Model(true)]
        public ResourceIDs BaseTypeID
        {
            get
            {
                return this._fieldBaseTypeID;
            }
        }
        
        [Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
        [DefaultValue(FeederSpecies.Undefined)]
        [Model(true)]
        public FeederSpecies Species
        {
            get
            {
                return this._fieldSpecies;
            }
        }
        
        [Documentation("Read only. Generic category of available feeder, which is further subdivided by Species.")]
        [DefaultValue(FeederSubclass.Undefined)]
        [Model(true)]
        public FeederSubclass Subclass
        {
            get
            {
                return this._fieldSubclass;
            }
        }
        
        [Documentation("Read-only.  Required for backward compatibility with the Line Computer.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int Code
        {
            get
            {
                return this._fieldCode;
            }
        }
        
        /// <summary>
        /// TrackStep and HasTrackStep are copied independently in LoadData, and neither is computed
        /// from the other in this class.
        /// </summary>
        [Documentation("Read-only.  Different feeders have different widths and, therefore, require different feeder track steps when placing a feeder on a table.  For instance, a 12mm feeder is 6-tracks wide and has a track step of '6' while a 24mm feeder is 9-tracks wide and has a track step of '3.'Used to prevent feeders from being installed on incompatible tracks.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int TrackStep
        {
            get
            {
                return this._fieldTrackStep;
            }
        }
        
        [Documentation("Read only. Number of tracks that the feeder will occupy.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int TrackCount
        {
            get
            {
                return this._fieldTrackCount;
            }
        }
        
        /// <summary>
        /// Cached at load. GetOffsetHole1Hole2 fetches the same pair of values from the service on
        /// demand.
        /// </summary>
        [Documentation("Read-only x values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetHole1Hole2X
        {
            get
            {
                return this._fieldOffsetHole1Hole2X;
            }
        }
        
        [Documentation("Read-only Y values that depend on the physical characteristics of the feeder and provide the feeder origin necessary when calculating pickup positions (PUPS) for particular components.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetHole1Hole2Y
        {
            get
            {
                return this._fieldOffsetHole1Hole2Y;
            }
        }
        
        /// <summary>
        /// Cached at load. GetSize asks the service for X, Y and Z together.
        /// </summary>
        [Documentation("Y dimension (e.g., width) of an object (in mm's).")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeY
        {
            get
            {
                return this._fieldSizeY;
            }
        }
        
        [Documentation("Read only. Z dimensions (height) of an object.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeZ
        {
            get
            {
                return this._fieldSizeZ;
            }
        }
        
        [Documentation("X dimension of an object (in mm's).")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double SizeX
        {
            get
            {
                return this._fieldSizeX;
            }
        }
        
        /// <summary>
        /// Cached at load. GetOffsetZeroPoint fetches the three zero-point offsets live.
        /// </summary>
        [Documentation("Offset X vector from object's origin to zero point of its current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointX Offset is the vector from that origin to the x coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointX
        {
            get
            {
                return this._fieldOffsetZeroPointX;
            }
        }
        
        [Documentation("Offset Y vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointY Offset is the vector from that origin to the Y coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for IBoardside, IPanel, IReceptacle, and ITrayReserveType only (mm's).")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointY
        {
            get
            {
                return this._fieldOffsetZeroPointY;
            }
        }
        
        [Documentation("Offset Z vector from object's origin to 0 point of current position. For example, SIPLACE Pro assigns the center of a waffle pack tray to be its origin for drawing and positioning purposes.  The ZeroPointZ Offset is the vector from that origin to the Z coordinate to the lower-left corner of the actual waffle pack tray (or tray reserve).  This property is user-defined for Receptacle only.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double OffsetZeroPointZ
        {
            get
            {
                return this._fieldOffsetZeroPointZ;
            }
        }
        
        [Documentation("Read-only.  True indicates if the feeder is assigned a track step, which is based on feeder width and assists with positioning a feeder on a table.  Default value: False.")]
        [DefaultValue(false)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool HasTrackStep
        {
            get
            {
                return this._fieldHasTrackStep;
            }
        }
        
        /// <summary>
        /// Read through IFeederType in LoadData. Undo can restore it, and nothing else in this
        /// class writes it.
        /// </summary>
        [Documentation("Changes an object's color in SIPLACE Pro Desk.")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            get
            {
                return this._fieldColor;
            }
        }
        
        [Documentation("Returns 'True' if the feeder/nozzle/vision system/camera works with 201 components.  Default: False Notes:   Currently, only nozzles with a length ) 16.5 mm  support 0201 components.    Only MVS 340 supports 0201 components at this time.   DCA Cameras are 0201 capable.   Currently, only feeder 3x8_0201 supports 0201 components.")]
        [DefaultValue(false)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Supports0201
        {
            get
            {
                return this._fieldSupports0201;
            }
        }
        
        [Documentation("Determines the group of alternative feeders")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int FeederGroup
        {
            get
            {
                return this._fieldFeederGroup;
            }
        }
        
        [Documentation("")]
        [DefaultValue(DeviceSpecies.Feeder)]
        [Model(true)]
        public DeviceSpecies DeviceSpecies
        {
            get
            {
                return this._fieldDeviceSpecies;
            }
        }
        
        [Documentation("Read-only.  Feeder generation")]
        [DefaultValue(FeederGeneration.Standard)]
        [Model(true)]
        public FeederGeneration FeederGeneration
        {
            get
            {
                return this._fieldFeederGeneration;
            }
        }
        
        /// <summary>
        /// RangeValue(0, 500) is attribute metadata only. The getter returns whatever LoadData or
        /// Undo stored, without clamping.
        /// </summary>
        [RangeValue(0, 500)]
        [Documentation("Border which the feeder is standing into the machine in mm's.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double StaticCollisionBorderZ
        {
            get
            {
                return this._fieldStaticCollisionBorderZ;
            }
        }
        
        [Documentation("Defines that the optimizer is allowed to setup a feeder automatically during a free optimization in case its needed to supply a component")]
        [DefaultValue(true)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool AllowSetupByOptimizer
        {
            get
            {
                return this._fieldAllowSetupByOptimizer;
            }
        }
        
        [Documentation("Marks a Feeder Type as part of the 01005 advanced technology")]
        [DefaultValue(false)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Supports01005
        {
            get
            {
                return this._fieldSupports01005;
            }
        }
        
        [Documentation("Count of tracks, which are additional to the track count blocked on the right side of the feeder.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int BlockedTracksRight
        {
            get
            {
                return this._fieldBlockedTracksRight;
            }
        }
        
        [Documentation("Marks a Feeder Type as part of the 03015 advanced technology")]
        [DefaultValue(false)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public bool Supports03015
        {
            get
            {
                return this._fieldSupports03015;
            }
        }
        #endregion Public PUBLIC_READONLY Properties
        #region Public READONLY Properties
        /// <summary>
        /// Unlike the cached properties, this asks the service on every read. x is advanced by the
        /// loop's own x++ and also by whatever the helpers do through ref. When no attempt gets
        /// through, false is returned rather than an exception being thrown.
        /// </summary>
        [Model(false)]
        public bool IsCustomObject
        {
            get
            {
                bool IsCustomObject = default(bool);
                for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                {
                    try
                    {
                        // After ForceCheckAlive the loop is not restarted. If attempts remain,
                        // execution falls through and the channel is tried anyway.
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                            if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                            {
                                return IsCustomObject;
                            }
                        }
                        // The local holds false until this call succeeds, so every early or
                        // exhausted exit returns false.
                        IsCustomObject = GetChannel().get_IsCustomObject(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TrayFeederType:bool IsCustomObject: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }
                return IsCustomObject;
            }
        }
        
        /// <summary>
        /// A live query whose int result is cast to ResourceIDs. When the retries run out, the
        /// result is default(ResourceIDs), the enum's zero value, which looks the same as a real
        /// answer of zero.
        /// </summary>
        [Model(false)]
        public ResourceIDs BaseResourceObjectId
        {
            get
            {
                ResourceIDs BaseResourceObjectId = default(ResourceIDs);
                for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                            if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                            {
                                return BaseResourceObjectId;
                            }
                        }
                        // The cast accepts any integer the service sends, even one without a named
                        // ResourceIDs member.
                        BaseResourceObjectId = (ResourceIDs)GetChannel().get_BaseResourceObjectId_Int(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TrayFeederType:ProxyBizTypes.ResourceIDs BaseResourceObjectId: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }
                return BaseResourceObjectId;
            }
        }
        
        /// <summary>
        /// Uses the same retry pattern. The result is false both when the service answers false and
        /// when no attempt got through.
        /// </summary>
        [Model(false)]
        public bool IsArbitraryCarrier
        {
            get
            {
                bool IsArbitraryCarrier = default(bool);
                for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                            if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                            {
                                return IsArbitraryCarrier;
                            }
                        }
                        IsArbitraryCarrier = GetChannel().get_IsArbitraryCarrier(OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("TrayFeederType:bool IsArbitraryCarrier: Got exception!", Logger.LogLevel.ERROR, e);
                        throw;
                    }
                }
                return IsArbitraryCarrier;
            }
        }
        #endregion Public READONLY Properties
        #region Public Functions
        /// <summary>
        /// Asks the service for the carrier size instead of reading the cached CarrierSizeX and
        /// CarrierSizeY. The call runs inside a session-bound TransactionScope that is committed
        /// only when the using block reaches its end. Results land in locals and are copied to the
        /// outputs after the loop.
        /// </summary>
        public void GetCarrierSize(out double pdX, out double pdY)
        {
            try 
            {
                double _pdX = 0;
                double _pdY = 0;
                // Both outputs are set to 0 up front, as C# requires for out parameters, so every
                // return path hands back a defined value.
                pdX = 0;
                pdY = 0;
                // The scope is disposed on every exit from the using block. Commit is called only
                // on the path that falls out of the loop normally.
                using (TransactionScope Scope = new TransactionScope(SessionInstance))
                {

                    // Inside the loop only communication and socket errors are caught. Any other
                    // exception leaves the using block without Commit and is logged and rethrown
                    // by the outer catch.
                    for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                                // When the liveness probe uses up the attempts, the method returns
                                // with both outputs 0 and disposes the scope without Commit.
                                if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                                {
                                        return ;
                                }
                            }
                            GetChannel().GetCarrierSize(OID, ref _pdX, ref _pdY);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                    }

                    // Reached both after a successful call and when communication errors used up
                    // the attempts. In the second case the locals are still 0, so the caller
                    // receives 0, 0 and the scope is still committed.
                    pdX = _pdX;
                    pdY = _pdY;

                    // Commit comes after the outputs are set, so a Commit that throws is logged by
                    // the outer catch while the outputs already hold the fetched values.
                    Scope.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetCarrierSize(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        /// <summary>
        /// Follows the same pattern as GetCarrierSize for the carrier zero-point offset: zeroed
        /// outputs, a retry loop inside a TransactionScope, and outputs copied from locals before
        /// Commit.
        /// </summary>
        public void GetCarrierOffsetZeroPoint(out double pdX, out double pdY)
        {
            try 
            {
                double _pdX = 0;
                double _pdY = 0;
                pdX = 0;
                pdY = 0;
                using (TransactionScope Scope = new TransactionScope(SessionInstance))
                {

                    for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                                if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                                {
                                        return ;
                                }
                            }
                            GetChannel().GetCarrierOffsetZeroPoint(OID, ref _pdX, ref _pdY);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                    }

                    pdX = _pdX;
                    pdY = _pdY;

                    Scope.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetCarrierOffsetZeroPoint(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        /// <summary>
        /// Three outputs, all fetched by one channel call and zeroed first. As in the other Get*
        /// methods, 0, 0, 0 is returned when the probe or the communication retries are exhausted.
        /// </summary>
        public void GetCarrierOffset(out double pdX, out double pdY, out double pdZ)
        {
            try 
            {
                double _pdX = 0;
                double _pdY = 0;
                double _pdZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (TransactionScope Scope = new TransactionScope(SessionInstance))
                {

                    for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                                if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                                {
                                        return ;
                                }
                            }
                            GetChannel().GetCarrierOffset(OID, ref _pdX, ref _pdY, ref _pdZ);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                    }

                    pdX = _pdX;
                    pdY = _pdY;
                    pdZ = _pdZ;

                    Scope.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetCarrierOffset(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        /// <summary>
        /// Live counterpart of SizeX, SizeY and SizeZ. It fetches all three in one service call
        /// under a TransactionScope and returns zeros when no attempt succeeds.
        /// </summary>
        public void GetSize(out double pdX, out double pdY, out double pdZ)
        {
            try 
            {
                double _pdX = 0;
                double _pdY = 0;
                double _pdZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (TransactionScope Scope = new TransactionScope(SessionInstance))
                {

                    for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                                if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                                {
                                        return ;
                                }
                            }
                            GetChannel().GetSize(OID, ref _pdX, ref _pdY, ref _pdZ);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                    }

                    pdX = _pdX;
                    pdY = _pdY;
                    pdZ = _pdZ;

                    Scope.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetSize(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        /// <summary>
        /// Fetches the hole 1 to hole 2 offset pair live. The structure matches GetCarrierSize, so
        /// both outputs are 0 if no call gets through.
        /// </summary>
        public void GetOffsetHole1Hole2(out double pdX, out double pdY)
        {
            try 
            {
                double _pdX = 0;
                double _pdY = 0;
                pdX = 0;
                pdY = 0;
                using (TransactionScope Scope = new TransactionScope(SessionInstance))
                {

                    for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                                if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                                {
                                        return ;
                                }
                            }
                            GetChannel().GetOffsetHole1Hole2(OID, ref _pdX, ref _pdY);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                    }

                    pdX = _pdX;
                    pdY = _pdY;

                    Scope.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetOffsetHole1Hole2(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        /// <summary>
        /// Fetches the three zero-point offsets in one call. As in the other Get* methods, the
        /// outputs change from 0 only after a successful channel call.
        /// </summary>
        public void GetOffsetZeroPoint(out double pdX, out double pdY, out double pdZ)
        {
            try 
            {
                double _pdX = 0;
                double _pdY = 0;
                double _pdZ = 0;
                pdX = 0;
                pdY = 0;
                pdZ = 0;
                using (TransactionScope Scope = new TransactionScope(SessionInstance))
                {

                    for (int x = 0; x < SessionInstance.MaxNumberOfRetryAttempts; x++)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref x);
                                if (x >= SessionInstance.MaxNumberOfRetryAttempts)
                                {
                                        return ;
                                }
                            }
                            GetChannel().GetOffsetZeroPoint(OID, ref _pdX, ref _pdY, ref _pdZ);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref x, ex, SessionInstance);
                        }
                    }

                    pdX = _pdX;
                    pdY = _pdY;
                    pdZ = _pdZ;

                    Scope.Commit();
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetOffsetZeroPoint(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion Public Functions

        #region Internal Functions
        /// <summary>
        /// Asks SessionManager on each call for the channel typed to the tray feeder type contract,
        /// keyed by that contract name and this proxy's session. Every remote operation in this
        /// class goes through it.
        /// </summary>
        private Contracts.Service.Business.Objects.ITrayFeederType GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.ITrayFeederType>("ITrayFeederType", SessionInstance);
        }
        
        #endregion Internal Functions

        #region IProxy Implementation
        /// <summary>
        /// Returns the raw channel. Calls made on it do not pass through this class's retry loops
        /// or its IsServiceAlive updates.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion IProxy Implementation

        #region IObject Implementation

        /// <summary>
        /// A wrapper around InternalFindObject that logs on entry only when debug logging is
        /// enabled and logs the result in finally. Because finally also runs on the exception path,
        /// a failing search logs both the error and a "did not find" line before the exception
        /// propagates.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject foundChildObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }

            try
            {
                foundChildObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                #region Logger
                #pragma warning disable 219
                #pragma warning disable 183

                // This result log is written whether or not IsDebugEnabled is set, unlike the
                // entry log above.
                if (foundChildObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundChildObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }

                #pragma warning restore 183
                #pragma warning restore 219
                #endregion
            }

            return foundChildObject;
        }
        
        /// <summary>
        /// Same wrapper shape as FindObject, but it delegates to InternalFindObjectDeep, which also
        /// searches the two child lists and the list objects themselves.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject foundChildObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }

            try
            {
                foundChildObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                #region Logger
                #pragma warning disable 219
                #pragma warning disable 183

                if (foundChildObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundChildObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }

                #pragma warning restore 183
                #pragma warning restore 219
                #endregion
            }

            return foundChildObject;
        }
        
        /// <summary>
        /// The null check runs before any logging because the finally block reads
        /// dictServerObjects.Count. InternalGetChildServerObjects adds nothing for this type, so
        /// the logged count equals the number of entries the caller passed in.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                #region Logger
                #pragma warning disable 219
                #pragma warning disable 183

                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);

                #pragma warning restore 183
                #pragma warning restore 219
                #endregion
            }
        }
        
        /// <summary>
        /// Throws on a null list. Otherwise it delegates to InternalGetChildSubObjects, which has
        /// an empty body here, so the list comes back unchanged.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// Wrapper around InternalFindServerObject with the same logging in finally, so a thrown
        /// exception also produces a "did not find" log line.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundChildObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }

            try
            {
                foundChildObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                #region Logger
                #pragma warning disable 219
                #pragma warning disable 183

                if (foundChildObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundChildObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
                }

                #pragma warning restore 183
                #pragma warning restore 219
                #endregion
            }

            return foundChildObject;
        }
        
        /// <summary>
        /// Wrapper around InternalIsReferencedInHierarchy. The result starts as false, so a search
        /// that throws logs false in finally before the exception propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool IsReferencedInHierarchy = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }

            try
            {
                IsReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
            finally
            {
                #region Logger
                #pragma warning disable 219
                #pragma warning disable 183

                // Logged on every call, whatever the debug setting.
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, IsReferencedInHierarchy, ToString());

                #pragma warning restore 183
                #pragma warning restore 219
                #endregion
            }
            
            return IsReferencedInHierarchy;
        }
        #endregion IObject Implementation

        #region IUndo implemetation
        
        /// <summary>
        /// Reverses one property change by swapping values. The current field value is saved, the
        /// field takes the value stored in the operation, and the saved value is written back into
        /// that same UndoProperty, so applying the operation again swaps them back. Example:
        /// CarrierCount is 4 and the stored value is 2; after Undo the field is 2 and
        /// property.Value is 4.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is read. Any further entries are left
            // untouched by this method.
            UndoProperty property = operation[0];
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId type = property.Id;
            // Held as object. Each case unboxes it to the field's exact type, so a stored value of
            // another type, such as a boxed int for a double field, throws InvalidCastException.
            object origValue = property.Value;

            switch (type)
            {
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierYTime:
        #pragma warning disable 219
                    // The log shows the value about to be replaced next to the stored one, before
                    // any change is made.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierYTime + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    // The current value is boxed into a local first. It has to be captured before
                    // the next statement overwrites the field.
                    Object tempValueForundoCarrierYTime = _fieldCarrierYTime;

                    _fieldCarrierYTime = (System.Int32) origValue;
                    // Putting the old value into origValue is what the final property.Value
                    // assignment hands back to the operation.
                    origValue = tempValueForundoCarrierYTime;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_ChangeTimeOneCarrier:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldChangeTimeOneCarrier + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoChangeTimeOneCarrier = _fieldChangeTimeOneCarrier;

                    _fieldChangeTimeOneCarrier = (System.Int32) origValue;
                    origValue = tempValueForundoChangeTimeOneCarrier;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_OffsetTrayTeachingToolY:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldOffsetTrayTeachingToolY + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoOffsetTrayTeachingToolY = _fieldOffsetTrayTeachingToolY;

                    // Double fields need a boxed double. A boxed int or float stored for this id
                    // would not unbox here.
                    _fieldOffsetTrayTeachingToolY = (System.Double) origValue;
                    origValue = tempValueForundoOffsetTrayTeachingToolY;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_ColorCarrier:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldColorCarrier + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoColorCarrier = _fieldColorCarrier;

                    // Colour is restored as a whole System.Drawing.Color value, named or ARGB,
                    // exactly as it was boxed.
                    _fieldColorCarrier = (System.Drawing.Color) origValue;
                    origValue = tempValueForundoColorCarrier;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierSizeY:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierSizeY + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierSizeY = _fieldCarrierSizeY;

                    _fieldCarrierSizeY = (System.Double) origValue;
                    origValue = tempValueForundoCarrierSizeY;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierSizeX:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierSizeX + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierSizeX = _fieldCarrierSizeX;

                    _fieldCarrierSizeX = (System.Double) origValue;
                    origValue = tempValueForundoCarrierSizeX;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierOffsetZeroPointX:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierOffsetZeroPointX + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierOffsetZeroPointX = _fieldCarrierOffsetZeroPointX;

                    _fieldCarrierOffsetZeroPointX = (System.Double) origValue;
                    origValue = tempValueForundoCarrierOffsetZeroPointX;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierOffsetZeroPointY:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierOffsetZeroPointY + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierOffsetZeroPointY = _fieldCarrierOffsetZeroPointY;

                    _fieldCarrierOffsetZeroPointY = (System.Double) origValue;
                    origValue = tempValueForundoCarrierOffsetZeroPointY;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierCount:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierCount + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierCount = _fieldCarrierCount;

                    _fieldCarrierCount = (System.Int32) origValue;
                    origValue = tempValueForundoCarrierCount;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierOffsetX:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierOffsetX + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierOffsetX = _fieldCarrierOffsetX;

                    _fieldCarrierOffsetX = (System.Double) origValue;
                    origValue = tempValueForundoCarrierOffsetX;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierOffsetY:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierOffsetY + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierOffsetY = _fieldCarrierOffsetY;

                    _fieldCarrierOffsetY = (System.Double) origValue;
                    origValue = tempValueForundoCarrierOffsetY;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_CarrierOffsetZ:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCarrierOffsetZ + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCarrierOffsetZ = _fieldCarrierOffsetZ;

                    _fieldCarrierOffsetZ = (System.Double) origValue;
                    origValue = tempValueForundoCarrierOffsetZ;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_BaseTypeID:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldBaseTypeID + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoBaseTypeID = _fieldBaseTypeID;

                    // Enum cases unbox to the proxy enum. The runtime accepts a boxed value of
                    // that enum or of its underlying integer type, and anything else throws.
                    _fieldBaseTypeID = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.ResourceIDs) origValue;
                    origValue = tempValueForundoBaseTypeID;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_Species:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSpecies + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSpecies = _fieldSpecies;

                    _fieldSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies) origValue;
                    origValue = tempValueForundoSpecies;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_Subclass:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSubclass + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSubclass = _fieldSubclass;

                    _fieldSubclass = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSubclass) origValue;
                    origValue = tempValueForundoSubclass;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_Code:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldCode + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoCode = _fieldCode;

                    _fieldCode = (System.Int32) origValue;
                    origValue = tempValueForundoCode;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_TrackStep:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldTrackStep + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoTrackStep = _fieldTrackStep;

                    _fieldTrackStep = (System.Int32) origValue;
                    origValue = tempValueForundoTrackStep;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_TrackCount:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldTrackCount + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoTrackCount = _fieldTrackCount;

                    _fieldTrackCount = (System.Int32) origValue;
                    origValue = tempValueForundoTrackCount;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_OffsetHole1Hole2X:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldOffsetHole1Hole2X + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoOffsetHole1Hole2X = _fieldOffsetHole1Hole2X;

                    _fieldOffsetHole1Hole2X = (System.Double) origValue;
                    origValue = tempValueForundoOffsetHole1Hole2X;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_OffsetHole1Hole2Y:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldOffsetHole1Hole2Y + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoOffsetHole1Hole2Y = _fieldOffsetHole1Hole2Y;

                    _fieldOffsetHole1Hole2Y = (System.Double) origValue;
                    origValue = tempValueForundoOffsetHole1Hole2Y;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_SizeY:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSizeY + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSizeY = _fieldSizeY;

                    _fieldSizeY = (System.Double) origValue;
                    origValue = tempValueForundoSizeY;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_SizeZ:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSizeZ + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSizeZ = _fieldSizeZ;

                    _fieldSizeZ = (System.Double) origValue;
                    origValue = tempValueForundoSizeZ;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_SizeX:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSizeX + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSizeX = _fieldSizeX;

                    _fieldSizeX = (System.Double) origValue;
                    origValue = tempValueForundoSizeX;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_OffsetZeroPointX:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldOffsetZeroPointX + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoOffsetZeroPointX = _fieldOffsetZeroPointX;

                    _fieldOffsetZeroPointX = (System.Double) origValue;
                    origValue = tempValueForundoOffsetZeroPointX;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_OffsetZeroPointY:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldOffsetZeroPointY + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoOffsetZeroPointY = _fieldOffsetZeroPointY;

                    _fieldOffsetZeroPointY = (System.Double) origValue;
                    origValue = tempValueForundoOffsetZeroPointY;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_OffsetZeroPointZ:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldOffsetZeroPointZ + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoOffsetZeroPointZ = _fieldOffsetZeroPointZ;

                    _fieldOffsetZeroPointZ = (System.Double) origValue;
                    origValue = tempValueForundoOffsetZeroPointZ;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_HasTrackStep:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldHasTrackStep + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoHasTrackStep = _fieldHasTrackStep;

                    // Boolean flags swap the same way. Undoing twice returns the flag to its value
                    // before the first undo.
                    _fieldHasTrackStep = (System.Boolean) origValue;
                    origValue = tempValueForundoHasTrackStep;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_Color:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldColor + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoColor = _fieldColor;

                    _fieldColor = (System.Drawing.Color) origValue;
                    origValue = tempValueForundoColor;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_Supports0201:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSupports0201 + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSupports0201 = _fieldSupports0201;

                    _fieldSupports0201 = (System.Boolean) origValue;
                    origValue = tempValueForundoSupports0201;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_FeederGroup:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldFeederGroup + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoFeederGroup = _fieldFeederGroup;

                    _fieldFeederGroup = (System.Int32) origValue;
                    origValue = tempValueForundoFeederGroup;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_DeviceSpecies:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldDeviceSpecies + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoDeviceSpecies = _fieldDeviceSpecies;

                    _fieldDeviceSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceSpecies) origValue;
                    origValue = tempValueForundoDeviceSpecies;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_FeederGeneration:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldFeederGeneration + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoFeederGeneration = _fieldFeederGeneration;

                    _fieldFeederGeneration = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederGeneration) origValue;
                    origValue = tempValueForundoFeederGeneration;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_StaticCollisionBorderZ:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldStaticCollisionBorderZ + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoStaticCollisionBorderZ = _fieldStaticCollisionBorderZ;

                    _fieldStaticCollisionBorderZ = (System.Double) origValue;
                    origValue = tempValueForundoStaticCollisionBorderZ;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_AllowSetupByOptimizer:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldAllowSetupByOptimizer + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoAllowSetupByOptimizer = _fieldAllowSetupByOptimizer;

                    _fieldAllowSetupByOptimizer = (System.Boolean) origValue;
                    origValue = tempValueForundoAllowSetupByOptimizer;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_Supports01005:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSupports01005 + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSupports01005 = _fieldSupports01005;

                    _fieldSupports01005 = (System.Boolean) origValue;
                    origValue = tempValueForundoSupports01005;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_BlockedTracksRight:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldBlockedTracksRight + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoBlockedTracksRight = _fieldBlockedTracksRight;

                    _fieldBlockedTracksRight = (System.Int32) origValue;
                    origValue = tempValueForundoBlockedTracksRight;
                    break;
                case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.TrayFeederType_Supports03015:
        #pragma warning disable 219
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + type + "] Value ] [" + _fieldSupports03015 + "] " + "Orig Value = [" + origValue + "].", "Undo");
        #pragma warning restore 219
                    Object tempValueForundoSupports03015 = _fieldSupports03015;

                    _fieldSupports03015 = (System.Boolean) origValue;
                    origValue = tempValueForundoSupports03015;
                    break;
                // Ids not matched above, including ids that belong to other types, go to
                // OnCustomUndo. Whatever that hook returns becomes the value written back into the
                // operation.
                default:
                    origValue = OnCustomUndo(type, origValue);
                    break;
            }
            // Writing the replaced value back makes the operation its own inverse, so the same
            // UndoProperty can be applied again to redo the change.
            property.Value = origValue;
        }
        
        #endregion IUndo implemetation
        #region IObject Functions
        /// <summary>
        /// Compares only this object's own OID and then defers to InternalFindSubObject. Unlike the
        /// deep variant, it does not search Fiducials or CarrierTypes directly.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try 
            {
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    return InternalFindSubObject(nOid);
                }
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// The search order decides which object is returned if OIDs repeat: this object first,
        /// then each list's contents before the list itself, fiducials before carrier types, and
        /// the OnInternalFindObjectDeep hook last. Example: asking for the carrier type list's OID
        /// returns that list only after no fiducial, the fiducial list and no carrier type matched.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try 
            {
                IObject foundChildObject = null;

                if (OID == nOid)
                {
                    return this;
                }

                // Both lists are null on an instance that was never loaded, and each is skipped in
                // that case.
                if (_fieldFiducials != null)
                {
                    foundChildObject = ((InternalIObject)_fieldFiducials).InternalFindObjectDeep(nOid);
                    if (foundChildObject != null)
                    {
                        return foundChildObject;
                    }
                    // The list is itself an IObject with its own OID, so a list can be returned as
                    // the result of a lookup.
                    if (((IObject)_fieldFiducials).OID == nOid)
                    {
                        return _fieldFiducials;
                    }
                }
                if (_fieldCarrierTypes != null)
                {
                    foundChildObject = ((InternalIObject)_fieldCarrierTypes).InternalFindObjectDeep(nOid);
                    if (foundChildObject != null)
                    {
                        return foundChildObject;
                    }
                    if (((IObject)_fieldCarrierTypes).OID == nOid)
                    {
                        return _fieldCarrierTypes;
                    }
                }

                foundChildObject = OnInternalFindObjectDeep(nOid);
                return foundChildObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// Uses the same order as the deep search, but the list objects' own OIDs are not compared.
        /// Only this object, list entries and the hook can match.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try 
            {
                IObject foundChildObject = null;

                if (OID == nServerObjectId)
                {
                    return this;
                }

                if (_fieldFiducials != null)
                {
                    foundChildObject = ((InternalIObject)_fieldFiducials).InternalFindServerObject(nServerObjectId);
                    if (foundChildObject != null)
                    {
                        return foundChildObject;
                    }
                }
                if (_fieldCarrierTypes != null)
                {
                    foundChildObject = ((InternalIObject)_fieldCarrierTypes).InternalFindServerObject(nServerObjectId);
                    if (foundChildObject != null)
                    {
                        return foundChildObject;
                    }
                }

                foundChildObject = OnInternalFindServerObject(nServerObjectId);
                return foundChildObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        
        /// <summary>
        /// Empty body: this type adds no child server objects, so the caller's dictionary is left
        /// as it was passed in.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }
        
        /// <summary>
        /// Empty body: no sub-objects are added, so the list is returned unchanged.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }
        
        /// <summary>
        /// Returns true at the first match, in the same order as the deep find: own OID, then
        /// fiducial contents and list, then carrier type contents and list.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try 
            {
                if (OID == nOid)
                {
                    return true;
                }

                #pragma warning disable 183
                if (_fieldFiducials != null)
                {
                    if (((InternalIObject)_fieldFiducials).InternalIsReferencedInHierarchy(nOid) == true)
                    {
                        return true;
                    }
                    if (((IObject)_fieldFiducials).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldCarrierTypes != null)
                {
                    if (((InternalIObject)_fieldCarrierTypes).InternalIsReferencedInHierarchy(nOid) == true)
                    {
                        return true;
                    }
                    if (((IObject)_fieldCarrierTypes).OID == nOid)
                    {
                        return true;
                    }
                }
                #pragma warning restore 183

                // Reached only when nothing above matched. The hook alone decides the result from
                // here, so an unloaded instance with null lists answers by its own OID and the
                // hook only.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("TrayFeederType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
                throw;
            }
        }
        #endregion IObject Functions

        #endregion Generator Generated Member Functions
    }

    // PRQA L:1103
    // PRQA L:1104
    // PRQA L:1541
    // PRQA L:1600
    // PRQA L:2004
    // PRQA L:3051
    // PRQA L:3058
    // PRQA L:3105
    // PRQA L:3108
    // PRQA L:3112
    // PRQA L:3246
    // PRQA L:3559
    // PRQA L:3560
    // PRQA L:3677
    // PRQA L:4039
    // PRQA L:4040
    // PRQA L:4145
    // PRQA L:4146
    // PRQA L:4206
    // PRQA L:4400
    // PRQA L:4409
    // PRQA L:4460
    // PRQA L:4305
    // PRQA L:4214
    // PRQA L:4233
    // PRQA L:4250
    // PRQA L:4252
    // PRQA L:4342
    // PRQA L:4543
    // PRQA L:4674
    // PRQA L:1510
    // PRQA L:3138
    // PRQA L:4634

    // PRQA L:3264
    // PRQA L:3111
}
