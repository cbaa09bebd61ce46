/*
 * Proxies a vacuum tool setup object that holds one reference, to a VacuumToolType. The object's
 * state comes from the service channel, from server data passed in by a parent, or from create and
 * update notifications, and it always flows through LoadData or the notification handlers. Two
 * fields hold the reference: the coupler keeps the referenced OID, and _fieldType is a lazily
 * resolved cache of that object, so the two must be changed together. Service calls share one
 * retry loop, whose counter is advanced only by ReliableChannelHelper. Setting the reference
 * records the previous object with RollbackManager, and Undo swaps it back. The find and traversal
 * methods check this object first, then the referenced type, then the On... hooks.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using ContractsData = Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using ContractsDataObjects = Contracts.Data.Business.Objects;
    using ProxyArch = Architecture;
    using ProxyArchInt = Architecture.Interfaces;

    /// <summary>
    /// Implements IDeserializationCallback so that a deserialized instance can be bound to a
    /// session again before it is used.
    /// </summary>
    [Serializable]
    public sealed class VacuumToolSetup : NonServerObjectBase, IDeserializationCallback, ProxyArchInt.IProxy, IUndo
    {
        #region Deserialization

        /// <summary>
        /// The session is assigned first because the cache registration below reads _session. A
        /// resource object is re-registered in the static non-server cache under its OID, and
        /// parent links are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
            if (this._session != null && this.IsResourceObject)
            {
                this._session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            SetParentsAfterDeserialization();
        }
        #endregion

        #region Fields

        /// <summary>
        /// A null value has two meanings: no reference, or a reference that has not been resolved
        /// yet. Check _fieldTypeId.IsLoaded to tell them apart.
        /// </summary>
        private VacuumToolType _fieldType;

        /// <summary>
        /// Holds the OID of the referenced VacuumToolType. It is readonly, so the same instance is
        /// reused by LoadData, the setter, Undo and SetVersionAndUpdateReference.
        /// </summary>
        private readonly Coupler _fieldTypeId = new Coupler();
        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new object on the service through the session that the parameterless base
        /// constructor supplies, then loads the returned data into this proxy.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use VacuumToolSetup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public VacuumToolSetup()
            : base()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup()");
            }

            // The loop header has no increment. Retries grows only when ForceCheckAlive or
            // HandleCommunicationError update it through ref, so the loop ends either by return
            // after success or when those helpers push the count to MaxNumberOfRetryAttempts.
            for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // While the session is initializing, the call is attempted even if the service
                    // is not marked alive. Otherwise a dead service is probed first and the call
                    // is retried on the next pass.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        // Create returns the new object's data. LoadData assigns the OID and
                        // registers the proxy in the session caches.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    // Communication and socket errors are counted as retries. Any other exception
                    // is logged and rethrown at once without retrying.
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, socEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSetup(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }



        /// <summary>
        /// Uses the same create-and-load retry pattern as the parameterless constructor, but binds
        /// to the given session instead of the default one.
        /// </summary>
        public VacuumToolSetup(ProxyArch.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup()");
            }

            for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, socEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSetup(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps data already fetched by a parent. The parent is set with true here and with false
        /// in the other internal constructors. LoadData runs before the sub-object cache
        /// registration, so the entry is made under the loaded OID.
        /// </summary>
        internal VacuumToolSetup(ContractsDataObjects.VacuumToolSetup data, ProxyArchInt.IObject parent, ProxyArch.Objects.Session session)
            : base(session)
        {
            this.SetParent(parent, true);
            this.LoadData(data);
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// The association id is stored after loading. OnUpdatedAssociation sends this value to the
        /// service later.
        /// </summary>
        internal VacuumToolSetup(ContractsDataObjects.VacuumToolSetup data, ProxyArchInt.IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            this.LoadData(data);

            this._aid = aid;
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the object from a create notification without fetching data. If the notification
        /// carries an update, its packets fill the type reference through ProcessUpdateNotification
        /// before the object is marked loaded.
        /// </summary>
        internal VacuumToolSetup(ProxyArchInt.IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
            : base(session, notificationCreate)
        {
            this.SetParent(parent, false);
            this.UpdateObjectType(ObjectType.VacuumToolSetup);
            if (notificationCreate.NotificationUpdate != null)
            {
                this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            this.IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty, loaded object with only an association id. Type stays null until it is
        /// set or an update notification arrives.
        /// </summary>
        internal VacuumToolSetup(ProxyArchInt.IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            this.UpdateObjectType(ObjectType.VacuumToolSetup);

            this._aid = aid;

            this.IsLoaded = true;

            this.AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Load Data

        /// <summary>
        /// Data of any other contract type is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(ContractsData.Architecture.BaseClasses.ObjectBase data)
        {
            var doData = data as ContractsDataObjects.VacuumToolSetup;
            if (doData != null)
            {
                LoadData(doData);
            }
        }

        /// <summary>
        /// Runs under LockObject. A resource object that is already loaded is never overwritten, so
        /// the first load wins and later loads of it, including Reload, change nothing.
        /// </summary>
        internal void LoadData(ContractsDataObjects.VacuumToolSetup data)
        {
            lock (LockObject)
            {
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading VacuumToolSetup with OID: {0}", data.OID);
                // IsLoaded stays false until the hooks below have run. An exception part-way
                // through leaves it false.
                this.IsLoaded = false;

                // A negative OID is replaced through MapOids when a mapping exists. For example,
                // data.OID -5 mapped to 1234 gives this object OID 1234, and data.OID itself is
                // also overwritten to 1234. A negative OID with no mapping is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = this.SessionInstance.MapOids[data.OID];
                    }
                }

                this.SetOid(data.OID);

                // The object is registered under its final OID before base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

                base.LoadData(data);

                // The coupler takes the new OID, and the cached object is dropped. Without that,
                // the getter would keep returning the object for the old OID.
                this._fieldTypeId.SetOID(data.Type, this.SessionInstance);
                this._fieldType = null;

                if (this.IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
                }

                this.UpdateObjectType(ObjectType.VacuumToolSetup);

                OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
        }
        #endregion

        #region Reload

        /// <summary>
        /// Fetches fresh data for this OID, parent and server object, using the same retry pattern
        /// as the constructors, and loads it. For a loaded resource object, LoadData returns early,
        /// so Reload leaves the state as it is.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup.Reload()");
            }

            for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        var data = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, socEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSetup.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion

        #region Properties

        [Documentation("Reference to the VacuumToolType.")]
        [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [System.ComponentModel.DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
        public VacuumToolType Type
        {
            // Resolves the referenced object from the coupler on first read and caches it. When
            // the coupler holds no OID, the getter returns null without any lookup.
            get
            {
                try
                {
                    if (this._fieldType == null)
                    {
                        if (this._fieldTypeId.IsLoaded)
                        {
                            this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(SessionInstance, this._fieldTypeId);
                        }
                    }

                    return this._fieldType;
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSetup:ProxyBiz.VacuumToolType Type: Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

            set
            {
                // Skips the service call when the same object is already cached, or when null is
                // assigned and the coupler is already empty. If the reference is set but not yet
                // resolved, an equal value still goes to the service.
                if ((this._fieldType != null && this._fieldType.Equals(value)) ||
                    (!this._fieldTypeId.IsLoaded && value == null))
                {
                    return;
                }

                this.ValidateObjectSessionInstances(value);

                // Commit is called only after the retry loop. An exception thrown out of the loop
                // leaves the scope by dispose without Commit.
                using (var ts = new TransactionScope(SessionInstance))
                {
                    for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                            }
                            else
                            {
                                if (value != null)
                                {
                                    // The order matters. The service is updated first. Reading
                                    // Type then resolves the old object while the coupler still
                                    // holds the old OID. The coupler is then moved to the new OID,
                                    // the old object is recorded for undo, and the new object is
                                    // cached. For example, going from OID 10 to OID 20, the object
                                    // for 10 is recorded and the object for 20 ends up in the
                                    // cache. Swapping these steps would record the new object as
                                    // the undo value.
                                    GetChannel().set_TypeRef(this.OID, this.ParentId, this.ServerObjectId, value.OID);
                                    this._fieldType = Type;
                                    this._fieldTypeId.SetOID(value.OID, this.SessionInstance);

                                    RollbackManager.Set(this._fieldType, PropertyId.VacuumToolSetup_TypeRef, this);
                                    this._fieldType = value;
                                }
                                else
                                {
                                    // Clearing uses set_Type with null rather than set_TypeRef,
                                    // and an OID of 0 in the coupler marks the reference as empty.
                                    GetChannel().set_Type(this.OID, this.ParentId, this.ServerObjectId, null);
                                    this._fieldType = Type;
                                    this._fieldTypeId.SetOID(0, this.SessionInstance);

                                    // The undo entry holds the previous object, resolved through
                                    // the getter before the coupler was reset.
                                    RollbackManager.Set(this._fieldType, PropertyId.VacuumToolSetup_TypeRef, this);
                                    this._fieldType = null;
                                }

                                SessionInstance.IsServiceAlive = true;
                                // Uses break rather than return so that control reaches ts.Commit
                                // after the loop.
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socEx)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, socEx, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("VacuumToolSetup:ProxyBiz.VacuumToolType Type: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    ts.Commit();
                }
            }
        }
        #endregion

        #region On Updated Association

        /// <summary>
        /// Sends the current association id, cast to int, to the service, using the same retry
        /// pattern as Reload.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup.OnUpdatedAssociation()");
            }

            for (var retries = 0; retries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    else
                    {
                        GetChannel().AssociationChanged_Int(OID, this.ParentId, this.ServerObjectId, (int) this._aid);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socEx)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, socEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("VacuumToolSetup.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion

        #region IObject Members

        /// <summary>
        /// Obtains the channel from SessionManager on each call, keyed by the service interface
        /// name and this object's session. GetProxy exposes the same channel.
        /// </summary>
        private Contracts.Service.Business.Objects.IVacuumToolSetup GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IVacuumToolSetup>("IVacuumToolSetup", SessionInstance);
        }

        object ProxyArchInt.IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region Notification methods

        /// <summary>
        /// Create and delete notifications have no handling specific to this type, so both are
        /// passed to the custom hooks.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            this.OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Packets are handled in the order given. A TypeRef packet passes its NewValue, cast to
        /// int as the OID, together with the cache field by ref and the coupler, so
        /// SetVersionAndUpdateReference can update both. Any other property id goes to
        /// OnCustomProcessUpdateNotification.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (var updatePacket in notificationUpdate.Packets)
            {
                var version = updatePacket.Version;
                var propertyId = (PropertyId) updatePacket.PropertyId_Int;
                switch (propertyId)
                {
                    case PropertyId.VacuumToolSetup_TypeRef:     this.SetVersionAndUpdateReference(PropertyId.VacuumToolSetup_TypeRef, version, ref this._fieldType, this._fieldTypeId, (int) updatePacket.NewValue); break;
                    default:
                        {
                            this.OnCustomProcessUpdateNotification(updatePacket);
                            break;
                        }
                }
            }
        }
        #endregion

        #region Find Object

        /// <summary>
        /// Wraps InternalFindObject with logging. If the search throws, obj is still null when the
        /// finally block runs, so "did not find" is logged after the error entry and before the
        /// exception propagates.
        /// </summary>
        public override ProxyArchInt.IObject FindObject(int nOid)
        {
            ProxyArchInt.IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup[{1}]:FindObject({0})", nOid, this.OID);
            }

            try
            {
                obj = this.InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("VacuumToolSetup[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("VacuumToolSetup[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }

            return obj;
        }
        #endregion

        #region Find Object Deep

        /// <summary>
        /// Same wrapper as FindObject, but around the deep search, which also resolves and searches
        /// the referenced type.
        /// </summary>
        public override ProxyArchInt.IObject FindObjectDeep(int nOid)
        {
            ProxyArchInt.IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup[{1}]:FindObjectDeep({0})", nOid, this.OID);
            }

            try
            {
                obj = this.InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("VacuumToolSetup[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("VacuumToolSetup[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }

            return obj;
        }
        #endregion

        #region Get Child Server Objects

        /// <summary>
        /// The null check comes before any logging. The finally block logs the dictionary count
        /// even when the traversal throws, so the count can include partial results.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
            }

            try
            {
                this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("VacuumToolSetup[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }
        #endregion

        #region Get Child Sub Objects
        /// <summary>
        /// Unlike the other wrappers, this one writes no debug entry on start. It only logs
        /// failures.
        /// </summary>
        public override void GetChildSubObjects(List<ProxyArchInt.IObject> childObjects)
        {
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }

            try
            {
                this.InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Find Server Object

        /// <summary>
        /// Logging wrapper around InternalFindServerObject, which matches a server object id
        /// against the referenced type.
        /// </summary>
        public override ProxyArchInt.IObject FindServerObject(int nServerObjectId)
        {
            ProxyArchInt.IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
            }

            try
            {
                obj = this.InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("VacuumToolSetup[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("VacuumToolSetup[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }

            return obj;
        }
        #endregion

        #region Referenced in Hierarchy

        /// <summary>
        /// The finally block logs the result, which reads false if the check threw.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            var retVal = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting VacuumToolSetup[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
            }

            try
            {
                retVal = this.InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("VacuumToolSetup[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, this.OID);
            }

            return retVal;
        }
        #endregion

        #region Rollback Methods

        /// <summary>
        /// Only the first entry of the operation is used. The current object and the stored one are
        /// swapped, so applying the entry again redoes the change. For example, if the entry holds
        /// object 10 and the cache holds object 20, the cache and coupler become 10 and the entry
        /// then holds 20. A null value sets the coupler to 0. No service call is made here; only
        /// local state changes.
        /// </summary>
        void ProxyArchInt.IUndo.Undo(UndoOperation operation)
        {
            var entry = operation[0];
            var propertyId = entry.Id;
            var value = entry.Value;

            switch (propertyId)
            {
                case PropertyId.VacuumToolSetup_TypeRef:
                    {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId ["+ propertyId +"] Value ] [" + _fieldType + "] Orig Value = [" + value + "].", "Undo");
                        var local = this._fieldType;
                        this._fieldType = (VacuumToolType) value;
                        if (this._fieldType != null)
                        {
                            this._fieldTypeId.SetOID(this._fieldType.OID, this.SessionInstance);
                        }
                        else
                        {
                            this._fieldTypeId.SetOID(0, this.SessionInstance);
                        }

                        value = local;
                        break;
                    }
                default:
                    {
                        value = this.OnCustomUndo(propertyId, value);
                        break;
                    }
            }
            entry.Value = value;
        }
        #endregion

        #region Internal Find Object

        /// <summary>
        /// Matches only this object's own OID and then the hook. The referenced type is not
        /// searched here, unlike in InternalFindObjectDeep.
        /// </summary>
        public override ProxyArchInt.IObject InternalFindObject(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }

                ProxyArchInt.IObject retVal = null;

                retVal = OnInternalFindObject(nOid);

                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Internal Find Object Deep

        /// <summary>
        /// Resolving the reference here may create a proxy for the referenced type as a side effect
        /// of searching.
        /// </summary>
        public override ProxyArchInt.IObject InternalFindObjectDeep(int nOid)
        {
            try
            { 
                ProxyArchInt.IObject fieldObj = null;

                if (this.OID == nOid)
                {
                    return this;
                }

                if (this._fieldType == null && this._fieldTypeId.IsLoaded)
                {
                    this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(SessionInstance, this._fieldTypeId);
                }

                // The referenced type's own subtree is searched before its OID is compared, and
                // the hook is consulted only when neither matches.
                if (this._fieldType != null)
                {
                    fieldObj = this._fieldType.InternalFindObjectDeep(nOid);
                    if (fieldObj != null)
                    {
                        return fieldObj;
                    }

                    if (this._fieldType.OID == nOid)
                    {
                        return this._fieldType;
                    }
                }

                fieldObj = OnInternalFindObjectDeep(nOid);

                return fieldObj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Internal Find Server Object

        /// <summary>
        /// The OID is compared against the coupler, so the reference is resolved only when it
        /// matches, and only if it is not cached yet.
        /// </summary>
        public override ProxyArchInt.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                ProxyArchInt.IObject retVal = null;

                if (this._fieldTypeId.IsLoaded && this._fieldTypeId.OID == nServerObjectId)
                {
                    if (this._fieldType == null)
                    {
                        this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(SessionInstance, this._fieldTypeId);
                    }

                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, this._fieldType.ObjectType);
                    return this._fieldType;
                }

                retVal = OnInternalFindServerObject(nServerObjectId);

                return retVal;
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Internal Get Child Server Objects

        /// <summary>
        /// The level is raised before the referenced type is recorded. A call with level 0 records
        /// the type at level 1 and passes 1 to its traversal.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;

                // When only loaded objects are wanted, an unresolved reference is left unresolved
                // and so is skipped.
                if (!bOnlyIncludeLoaded)
                {
                    if (this._fieldType == null && this._fieldTypeId.IsLoaded)
                    {
                        this._fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<VacuumToolType>(SessionInstance, this._fieldTypeId);
                    }
                }

                if (this._fieldType != null && this._fieldType.IsServerObject)
                {
                    // An object already in the dictionary keeps its first level. The traversal
                    // still recurses into it.
                    if (!dictServerObjects.ContainsKey(this._fieldType))
                    {
                        dictServerObjects.Add(this._fieldType, nHierarchyLevel);
                    }
                    this._fieldType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Internal Get Child Sub Objects

        /// <summary>
        /// Adds only this object. The referenced type is treated as a server object and is not
        /// added as a sub-object.
        /// </summary>
        public override void InternalGetChildSubObjects(List<ProxyArchInt.IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region Internal Referenced in Hierarchy

        /// <summary>
        /// Unlike the deep find, this check does not resolve the reference. An unresolved coupler
        /// is not searched, and the check falls through to the hook.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }

                if (this._fieldType != null)
                {
                    if (this._fieldType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }

                    if (this._fieldType.OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("VacuumToolSetup.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
    }
}
#pragma warning restore 1591
