/*
 * Wraps one attachable head type record from the remote SiplacePro service as a read-only proxy
 * object. Construction or Reload fetches the data contract over the session's channel, retrying on
 * communication and socket errors, and LoadData copies its scalars into private fields. LoadData
 * also rebuilds the child collections and the acceleration sub-object, and registers the instance
 * in the session's object cache. The find and reference methods search this object and then each
 * loaded child in a fixed order before handing over to the base class hooks. The public wrappers
 * add logging around the Internal variants and rethrow any exception.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using global::Cyretix.As.Oib.Common.Proxy.Logging;

    using global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using global::Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using global::Cyretix.As.Oib.SiplacePro.Proxy.Types;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;

    /// <summary>
    /// Exposes only getters, so the session's load path is the only way values change. A binary
    /// deserialized copy is rewired to a session through the IDeserializationCallback
    /// implementation.
    /// </summary>
    [Serializable]
    public sealed class AttachableHeadType : StaticObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Keyed by int and rebuilt from the data contract in OnLoadData; each value is a static
        /// segment object resolved against this dictionary as its owner.
        /// </summary>
        private DictionaryProxy<int, ActiveSegment> _fieldActiveSegments;
        /// <summary>
        /// Both enums start as Undefined and are overwritten by a direct int cast in LoadData, so
        /// an int with no named member is stored as-is without an exception.
        /// </summary>
        private HeadFunctionPrinciple _fieldFunctionPrinciple = HeadFunctionPrinciple.Undefined;
        private HeadType _fieldID = HeadType.Undefined;
        private double _fieldRadius = 0;
        private double _fieldMaxDiagonal = 0;
        /// <summary>
        /// The three ResourceIDs lists, the geometry dictionary and the segment list stay null
        /// until LoadData runs, so a parameterless-constructed instance returns null from their
        /// properties.
        /// </summary>
        private ListProxy<ResourceIDs> _fieldAllowedNozzleTypes;
        private ListProxy<ResourceIDs> _fieldAllowedCameraTypes;
        private ListProxy<ResourceIDs> _fieldAllowedNozzleChangerTypes;
        private double _fieldNormalParkPosZ = 0;
        private double _fieldParkPosMin1SegmentZ = 0;
        /// <summary>
        /// Maps double keys to double values, copied pair by pair from the contract; duplicate
        /// handling is left to AddInternal.
        /// </summary>
        private DictionaryProxy<double, double> _fieldHeadGeomRestrictions;
        private ListProxy<StaticSegment> _fieldStaticSegments;
        /// <summary>
        /// Held as a composite sub-object and may be null when the contract carries no acceleration
        /// data.
        /// </summary>
        private NozzleAcceleration _fieldMaxNozzleAcceleration;
        private double _fieldMaximumPlacementForce = 0;
        private int _fieldPrecisionCapabilities = 0;


        protected override void OnLoadData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase dataObjectBase)
        {
            var data = dataObjectBase as global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHeadType;

            if (data != null)
            {
                // ActiveSegments is rebuilt here, after the derived LoadData has already run, so
                // it reflects the same data object. As with the other collections, a null
                // data.ActiveSegments from the service yields an empty collection.
                this._fieldActiveSegments = new DictionaryProxy<int, ActiveSegment>(this.SessionInstance, this, false, new List<bool> { false });
                if (data.ActiveSegments != null)
                {
                    foreach (var item in data.ActiveSegments)
                    {
                        // Passing the new dictionary as the owner lets the helper attach each
                        // resolved segment to it; an already known instance may be returned
                        // instead of a new one.
                        var value = ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ActiveSegment, ActiveSegment>(this.SessionInstance, item.Value, this._fieldActiveSegments);
                        this._fieldActiveSegments.AddInternal(item.Key, value);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after binary deserialization, when no constructor has run and the session reference
        /// has not been restored.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Must come first, because the cache registration below and the parent wiring both
            // depend on a session being set.
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects go into the static object cache, keyed by OID, so later
            // lookups by OID return this restored instance.
            if (this._session != null && this.IsResourceObject)
            {
                this._session.ObjectCache.AddStaticObject(this.OID, this);
            }

            // Restores parent links on the children, which deserialization does not rebuild on its
            // own.
            this.SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Marks the object as loaded without contacting the service, so it starts with default
        /// scalars and null collections.
        /// </summary>
        public AttachableHeadType()
        {
            this.IsLoaded = true;
        }

        /// <summary>
        /// Fetches by numeric object id through the retrying Load overload; the session must be
        /// passed to the base before Load runs, because Load reads SessionInstance.
        /// </summary>
        internal AttachableHeadType(int nOid, Session session) : base(session)
        {
            this.Load(nOid);
        }

        /// <summary>
        /// Same as the id constructor, but the record is looked up by its path string.
        /// </summary>
        internal AttachableHeadType(string strPath, Session session) : base(session)
        {
            this.Load(strPath);
        }

        /// <summary>
        /// Builds directly from a contract that is already in hand, with no service call.
        /// </summary>
        internal AttachableHeadType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHeadType data, Session session) : base(session)
        {
            this.LoadData(data);
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException when the contract is another
        /// NamedObjectBase type; a null passes the cast and then fails inside LoadData when
        /// data.OID is read.
        /// </summary>
        internal AttachableHeadType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            this.LoadData((global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHeadType)data);
        }

        /// <summary>
        /// Retries until the counter reaches MaxNumberOfRetryAttempts. The counter only advances
        /// inside the helpers, which get it by reference, so they decide how many attempts a
        /// failure costs.
        /// </summary>
        private void Load(int nOid)
        {
            var i = 0;
            while (i < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the service is marked dead outside initialization, each pass runs a
                    // liveness check instead of a load and loops again.
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                    }
                    else
                    {
                        // On success the service is marked alive again and the loop ends; the
                        // fetched contract goes straight into LoadData.
                        this.LoadData(this.GetChannel().LoadNi(nOid));
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    // Communication and socket failures are both passed to the shared helper and
                    // may lead to another pass.
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any other exception type is logged as critical and rethrown unchanged, so
                    // retries apply only to the two network exception types.
                    Logger.DoLog("AttachableHeadType.Load(int nOid): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Unlike the id overload, this one does no liveness precheck and calls the channel on
        /// every pass.
        /// </summary>
        private void Load(string strPath)
        {
            var i = 0;
            while (i < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The path lookup uses a LoadNi overload that takes a string; the rest of the
                    // flow matches the id overload.
                    this.LoadData(this.GetChannel().LoadNi(strPath));
                    this.SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException comException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, comException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("AttachableHeadType.Load(string strPath): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Entry point for generic base-class loading; a contract of any other type is ignored
        /// without an error.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var dataOfType = data as global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHeadType;
            if (dataOfType != null)
            {
                this.LoadData(dataOfType);
            }
        }

        /// <summary>
        /// Runs entirely under LockObject, so concurrent loads and reloads of one instance are
        /// serialized.
        /// </summary>
        internal void LoadData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHeadType data)
        {
            lock (LockObject)
            {
                // Dereferences data before any null check, so a null contract throws here.
                Logger.DoLog("Loading AttachableHeadType with OID: {0}", data.OID);

                // A resource object that has already loaded ignores later loads, including those
                // coming from Reload, so its values stay those of the first load.
                if (this.IsLoaded && this.IsResourceObject)
                {
                    return;
                }

                // Stays false if anything below throws, which leaves the object marked as not
                // loaded.
                this.IsLoaded = false;
                // Negative OIDs are treated as session-local ids. If the session has a mapping,
                // the contract's own OID is overwritten, for example -5 mapped to 1200 makes both
                // the contract and this object use 1200. Without a mapping the negative id is
                // kept.
                if (data.OID < 0)
                {
                    if (this.SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = this.SessionInstance.MapOids[data.OID];
                    }
                }

                // Set before base.LoadData and the cache registration, which both key on the
                // resolved OID.
                this.SetOid(data.OID);
                this._fieldFunctionPrinciple = (HeadFunctionPrinciple)data.FunctionPrinciple_Int;
                this._fieldID = (HeadType)data.ID_Int;
                this._fieldRadius = data.Radius;
                this._fieldMaxDiagonal = data.MaxDiagonal;
                this._fieldNormalParkPosZ = data.NormalParkPosZ;
                this._fieldParkPosMin1SegmentZ = data.ParkPosMin1SegmentZ;
                this._fieldMaximumPlacementForce = data.MaximumPlacementForce;
                this._fieldPrecisionCapabilities = data.PrecisionCapabilities;

                // Base loading runs after the scalars are copied and before the collections are
                // rebuilt.
                base.LoadData(data);

                // From here on the early return above applies to any later call.
                this.SetAsResourceObject();
                // Registers under the now final OID, so cache lookups can find the object while
                // its collections are still being filled.
                this.SessionInstance.ObjectCache.AddNamedObject(this.OID, this);

                // Each collection is replaced by a fresh instance on every load rather than
                // cleared, so code holding the old collection keeps seeing the old contents. A
                // null list in the contract yields an empty collection.
                this._fieldAllowedNozzleTypes = new ListProxy<ResourceIDs>(this.SessionInstance, this, false, true);
                if (data.AllowedNozzleTypes_Int != null)
                {
                    foreach (var relObjOid in data.AllowedNozzleTypes_Int)
                    {
                        // The contract carries plain ints, each cast to ResourceIDs without
                        // checking that it names a defined member.
                        this._fieldAllowedNozzleTypes.AddInternal((ResourceIDs)relObjOid);
                    }
                }

                this._fieldAllowedCameraTypes = new ListProxy<ResourceIDs>(this.SessionInstance, this, false, true);
                if (data.AllowedCameraTypes_Int != null)
                {
                    foreach (var relObjOid in data.AllowedCameraTypes_Int)
                    {
                        this._fieldAllowedCameraTypes.AddInternal((ResourceIDs)relObjOid);
                    }
                }

                this._fieldAllowedNozzleChangerTypes = new ListProxy<ResourceIDs>(this.SessionInstance, this, false, true);
                if (data.AllowedNozzleChangerTypes_Int != null)
                {
                    foreach (var relObjOid in data.AllowedNozzleChangerTypes_Int)
                    {
                        this._fieldAllowedNozzleChangerTypes.AddInternal((ResourceIDs)relObjOid);
                    }
                }

                // The same null-to-empty rule applies to the geometry restriction pairs.
                this._fieldHeadGeomRestrictions = new DictionaryProxy<double, double>(this.SessionInstance, this, false, new List<bool> { false });
                if (data.HeadGeomRestrictions != null)
                {
                    foreach (var item in data.HeadGeomRestrictions)
                    {
                        // The explicit casts fix the key and value types to double whatever the
                        // contract's declared element type.
                        var key = (double)item.Key;
                        var value = (double)item.Value;
                        this._fieldHeadGeomRestrictions.AddInternal(key, value);
                    }
                }

                // Built with different flags than the ResourceIDs lists, because its items are
                // objects and not enum values.
                this._fieldStaticSegments = new ListProxy<StaticSegment>(this.SessionInstance, this, false, false);
                if (data.StaticSegments != null)
                {
                    foreach (var item in data.StaticSegments)
                    {
                        // Each contract segment is resolved to a proxy owned by the new list,
                        // which may reuse an existing instance.
                        var value = ObjectInstanceHelper.GetOrCreateStaticNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment, StaticSegment>(this.SessionInstance, item, this._fieldStaticSegments);
                        this._fieldStaticSegments.AddInternal(value);
                    }
                }

                // Three outcomes follow: the same sub-object is reloaded in place, a different one
                // is resolved or created, or the field is cleared when the contract has none.
                if (data.MaxNozzleAcceleration != null)
                {
                    // Reuse needs both the OID and the object type to match, so an object of
                    // another type with the same id still gets a new instance.
                    if (this._fieldMaxNozzleAcceleration != null
                        && this._fieldMaxNozzleAcceleration.OID == data.MaxNozzleAcceleration.OID
                        && (int)this._fieldMaxNozzleAcceleration.ObjectType == data.MaxNozzleAcceleration.ObjectType_Int)
                    {

                        // Reloading in place keeps the same reference for any caller that already
                        // holds MaxNozzleAcceleration.
                        this._fieldMaxNozzleAcceleration.LoadData(data.MaxNozzleAcceleration);
                    }
                    else
                    {
                        // The false flag and this as parent are passed to the helper, which may
                        // return a cached instance.
                        this._fieldMaxNozzleAcceleration = ObjectInstanceHelper.GetOrCreateNonserver<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleAcceleration, NozzleAcceleration>(this.SessionInstance, data.MaxNozzleAcceleration, this, false);
                    }
                }
                else
                {
                    this._fieldMaxNozzleAcceleration = null;
                }

                // Tags the object with its concrete type only once all fields are filled.
                this.UpdateObjectType(ObjectType.AttachableHeadType);
                // Runs the completion hook while IsLoaded is still false, which is where
                // ActiveSegments is rebuilt.
                this.OnLoadDataComplete(data);
                // Set last, so IsLoaded becomes true only when every preceding step has finished.
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// Uses the same retry and liveness scheme as Load(int), refetching by the current OID. For
        /// a resource object that is already loaded, LoadData returns early, so the fetched data is
        /// not applied.
        /// </summary>
        public override void Reload()
        {
            var i = 0;
            while (i < this.SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
                    }
                    else
                    {
                        // The fetch happens outside the lock; only LoadData takes it.
                        var data = this.GetChannel().LoadNi(this.OID);
                        this.LoadData(data);
                        this.SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("AttachableHeadType.Reload(): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// FunctionPrinciple and ID have no setters; both reflect the last LoadData.
        /// </summary>
        [DefaultValue(HeadFunctionPrinciple.Undefined)]
        [Documentation("Read-only.  Describes how components will be picked up and placed. HP_COLLECT_N_PLACE indicates that a revolver head will pick up numerous components  and then place them, while HP_PICK_N_PLACE indicates that a pick-and-place head will pick-up and place one component at a time.  Used for optimization.")]
        [Model(true)]
        public HeadFunctionPrinciple FunctionPrinciple
        {
            get
            {
                return this._fieldFunctionPrinciple;
            }
        }

        [DefaultValue(HeadType.Undefined)]
        [Documentation("Read-only.  Identifies type equipment for download purposes.  For internal use.")]
        [Model(true)]
        public HeadType ID
        {
            get
            {
                return this._fieldID;
            }
        }

        [DefaultValue(0)]
        [Documentation("Read-only.  Turn radius of the head in which every segment and associated component must fit.  Used by Northwind optimizer.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double Radius
        {
            get
            {
                return this._fieldRadius;
            }
        }

        [DefaultValue(0)]
        [Documentation("Read-only. The maximum length of a component measured diagonally across its body.  Used to dictate maximum component size per specific head used so its rotational range is not exceeded (which could result in collisions with other components).")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MaxDiagonal
        {
            get
            {
                return this._fieldMaxDiagonal;
            }
        }

        /// <summary>
        /// Returns the collection object itself, so its identity changes after each effective load.
        /// </summary>
        [Documentation("Links to a list of available nozzles.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ResourceIDs", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ResourceIDs> AllowedNozzleTypes
        {
            get
            {
                return this._fieldAllowedNozzleTypes;
            }
        }

        [Documentation("Read-only link to associated ICameraType objects in the IAllowedResourceTypeCollection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ResourceIDs", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ResourceIDs> AllowedCameraTypes
        {
            get
            {
                return this._fieldAllowedCameraTypes;
            }
        }

        [Documentation("Read-only link to associated INozzleChangerTypes in the IAllowedResourceTypeCollection.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ResourceIDs", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Enum)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ResourceIDs> AllowedNozzleChangerTypes
        {
            get
            {
                return this._fieldAllowedNozzleChangerTypes;
            }
        }

        [DefaultValue(0)]
        [Documentation("Collision border of a head in z direction , in case the head moves without components.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double NormalParkPosZ
        {
            get
            {
                return this._fieldNormalParkPosZ;
            }
        }

        [DefaultValue(0)]
        [Documentation("Collision border of a head in z direction, in case the head moves without components and has let one segment empty (this is used on the CP head of F machines to gain a higher placement height of the corresponding IC head)")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double ParkPosMin1SegmentZ
        {
            get
            {
                return this._fieldParkPosMin1SegmentZ;
            }
        }

        [Documentation("For Future use. Intended to describe the allowed collision diameters along the z-Axis.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Double)]
        [CollectionType("double", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Double)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<double, double> HeadGeomRestrictions
        {
            get
            {
                return this._fieldHeadGeomRestrictions;
            }
        }

        /// <summary>
        /// Returns null before the first load; afterwards it is always a list, possibly empty.
        /// </summary>
        [Documentation("All segments of the head type.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("StaticSegment", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<StaticSegment> StaticSegments
        {
            get
            {
                return this._fieldStaticSegments;
            }
        }

        /// <summary>
        /// Null whenever the last loaded contract had no acceleration data.
        /// </summary>
        [Documentation("The maximum values for the head specific accelerations (Z-up, Z-Down, DP and Star axis). The values are the maximum values for each head type regardless which frimware/station software version is used. Values are in m/s^2")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public NozzleAcceleration MaxNozzleAcceleration
        {
            get
            {
                return this._fieldMaxNozzleAcceleration;
            }
        }

        [DefaultValue(0)]
        [Documentation("The maximum force, which can be applied by the placement head when placing a component on the board.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public double MaximumPlacementForce
        {
            get
            {
                return this._fieldMaximumPlacementForce;
            }
        }

        [DefaultValue(0)]
        [Documentation("BitSet value from t_PrecisionClass, which determines the precision capablities of the head type. e.g. used for CP20 M head, to describe the enhanced accuracy of the head type.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int PrecisionCapabilities
        {
            get
            {
                return this._fieldPrecisionCapabilities;
            }
        }


        /// <summary>
        /// Looks the channel up through the session manager on every call, keyed by the interface
        /// name and this session, rather than caching it in the object.
        /// </summary>
        private IAttachableHeadType GetChannel()
        {
            return SessionManager.GetChannel<IAttachableHeadType>("IAttachableHeadType", this.SessionInstance);
        }

        /// <summary>
        /// Hands out the service channel for this type, not a copy of the object's data.
        /// </summary>
        object IProxy.GetProxy()
        {
            return this.GetChannel();
        }

        /// <summary>
        /// Wraps InternalFindObject with logging. The result message is logged in the finally
        /// block, so an exception also produces a did-not-find line before the rethrow.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
            }

            try
            {
                returnValue = this.InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.FindObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                // The "Starting" line is written only when debug logging is on, while this result
                // line is always written.
                if (returnValue != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same wrapper pattern around InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
            }

            try
            {
                returnValue = this.InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.FindObjectDeep(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                if (returnValue != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Validates the dictionary and delegates to InternalGetChildServerObjects, which is empty
        /// here, so the dictionary comes back unchanged.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before logging, because the finally block reads dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
            }

            try
            {
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                // Reports the dictionary's total count, including entries that were already there
                // before the call.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Rejects a null list, then delegates to InternalGetChildSubObjects, which adds nothing
        /// for this type.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                this.InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Same wrapper pattern around InternalFindServerObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
            }

            try
            {
                returnValue = this.InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.FindServerObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                if (returnValue != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, this.ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Logs the boolean result in every case, including false on an exception, before
        /// rethrowing.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool returnValue = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
            }

            try
            {
                returnValue = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, this.ToString());
            }

            return returnValue;
        }

        /// <summary>
        /// Only the first item of the operation is handled, and no property id has a case of its
        /// own.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            // Assumes the operation holds at least one item; an empty one fails in the indexer.
            var item = operation[0];
            var propId = item.Id;
            var value = item.Value;

            var id = propId;
            // Every id falls to default, so OnCustomUndo alone decides the value to restore.
            switch (id)
            {
                default:
                    value = this.OnCustomUndo(propId, value);
                    break;
            }
            // The hook's result is written back into the operation item.
            item.Value = value;
        }

        /// <summary>
        /// Matches this object's own OID first, then leaves the search to the base sub-object
        /// lookup.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }

                return InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.InternalFindObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Searches self, the nozzle, camera and nozzle-changer lists, the geometry dictionary, the
        /// segment list and the acceleration sub-object in that order, and returns the first hit.
        /// Unloaded fields are null and skipped. The base hook runs only when nothing matched.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject returnValue = null;

                if (OID == nOid)
                {
                    return this;
                }

                // Each child is searched inside before it is matched by its own OID, so an element
                // wins over its container when both carry the id.
                if (this._fieldAllowedNozzleTypes != null)
                {
                    returnValue = ((InternalIObject)this._fieldAllowedNozzleTypes).InternalFindObjectDeep(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    // Collections have an OID of their own and can be the object found.
                    if (((IObject)this._fieldAllowedNozzleTypes).OID == nOid)
                    {
                        return this._fieldAllowedNozzleTypes;
                    }
                }

                if (this._fieldAllowedCameraTypes != null)
                {
                    returnValue = ((InternalIObject)this._fieldAllowedCameraTypes).InternalFindObjectDeep(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    if (((IObject)this._fieldAllowedCameraTypes).OID == nOid)
                    {
                        return this._fieldAllowedCameraTypes;
                    }
                }

                if (this._fieldAllowedNozzleChangerTypes != null)
                {
                    returnValue = ((InternalIObject)this._fieldAllowedNozzleChangerTypes).InternalFindObjectDeep(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    if (((IObject)this._fieldAllowedNozzleChangerTypes).OID == nOid)
                    {
                        return this._fieldAllowedNozzleChangerTypes;
                    }
                }

                if (this._fieldHeadGeomRestrictions != null)
                {
                    returnValue = ((InternalIObject)this._fieldHeadGeomRestrictions).InternalFindObjectDeep(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    if (((IObject)this._fieldHeadGeomRestrictions).OID == nOid)
                    {
                        return this._fieldHeadGeomRestrictions;
                    }
                }

                if (this._fieldStaticSegments != null)
                {
                    returnValue = ((InternalIObject)this._fieldStaticSegments).InternalFindObjectDeep(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    if (((IObject)this._fieldStaticSegments).OID == nOid)
                    {
                        return this._fieldStaticSegments;
                    }
                }

                if (this._fieldMaxNozzleAcceleration != null)
                {
                    returnValue = ((InternalIObject)this._fieldMaxNozzleAcceleration).InternalFindObjectDeep(nOid);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }

                    if (((IObject)this._fieldMaxNozzleAcceleration).OID == nOid)
                    {
                        return this._fieldMaxNozzleAcceleration;
                    }
                }

                // Returns null when neither this type's children nor the base hook find the id.
                returnValue = this.OnInternalFindObjectDeep(nOid);

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Walks the same children in the same order as the deep search, but does not compare the
        /// containers' own OIDs, so only this object or a nested object can match.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject returnValue = null;

                if (this.OID == nServerObjectId)
                {
                    return this;
                }

                if (this._fieldAllowedNozzleTypes != null)
                {
                    returnValue = ((InternalIObject)this._fieldAllowedNozzleTypes).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                }

                if (this._fieldAllowedCameraTypes != null)
                {
                    returnValue = ((InternalIObject)this._fieldAllowedCameraTypes).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                }

                if (this._fieldAllowedNozzleChangerTypes != null)
                {
                    returnValue = ((InternalIObject)this._fieldAllowedNozzleChangerTypes).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                }

                if (this._fieldHeadGeomRestrictions != null)
                {
                    returnValue = ((InternalIObject)this._fieldHeadGeomRestrictions).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                }

                if (this._fieldStaticSegments != null)
                {
                    returnValue = ((InternalIObject)this._fieldStaticSegments).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                }

                if (this._fieldMaxNozzleAcceleration != null)
                {
                    returnValue = ((InternalIObject)this._fieldMaxNozzleAcceleration).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null)
                    {
                        return returnValue;
                    }
                }

                // The base hook is the fallback after every loaded child has returned null.
                returnValue = this.OnInternalFindServerObject(nServerObjectId);

                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }

        /// <summary>
        /// Adds nothing, so this type contributes no child server objects to the dictionary.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
        }

        /// <summary>
        /// Adds nothing to the list for this type.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
        }

        /// <summary>
        /// Mirrors the deep search's order and checks but returns true at the first match instead
        /// of the object.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }

                if (_fieldAllowedNozzleTypes != null)
                {
                    if (((InternalIObject)this._fieldAllowedNozzleTypes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    // A match on a container's own OID also counts as a reference.
                    if (((IObject)this._fieldAllowedNozzleTypes).OID == nOid)
                    {
                        return true;
                    }
                }

                if (_fieldAllowedCameraTypes != null)
                {
                    if (((InternalIObject)this._fieldAllowedCameraTypes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)this._fieldAllowedCameraTypes).OID == nOid)
                    {
                        return true;
                    }
                }

                if (_fieldAllowedNozzleChangerTypes != null)
                {
                    if (((InternalIObject)this._fieldAllowedNozzleChangerTypes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)this._fieldAllowedNozzleChangerTypes).OID == nOid)
                    {
                        return true;
                    }
                }

                if (_fieldHeadGeomRestrictions != null)
                {
                    if (((InternalIObject)this._fieldHeadGeomRestrictions).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)this._fieldHeadGeomRestrictions).OID == nOid)
                    {
                        return true;
                    }
                }

                if (_fieldStaticSegments != null)
                {
                    if (((InternalIObject)this._fieldStaticSegments).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)this._fieldStaticSegments).OID == nOid)
                    {
                        return true;
                    }
                }

                if (_fieldMaxNozzleAcceleration != null)
                {
                    if (((InternalIObject)this._fieldMaxNozzleAcceleration).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (((IObject)this._fieldMaxNozzleAcceleration).OID == nOid)
                    {
                        return true;
                    }
                }

                // Only reached when no loaded child matched; the base hook gives the final answer.
                return this.OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("AttachableHeadType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Critical, ex);
                throw;
            }
        }
    }
}
