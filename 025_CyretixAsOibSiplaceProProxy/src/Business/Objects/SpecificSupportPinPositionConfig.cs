/*
 * Mirrors a remote object holding one boolean Omit flag, keeping a local copy in step through a
 * typed service channel fetched from the session. Public constructors ask the service to create
 * the object and load the returned data. Internal constructors build it from data, an association
 * id or a create notification supplied by a parent. Each remote call runs the same retry loop,
 * which checks the session first when it is down, and otherwise calls the service, marks it alive
 * and stops. Setting Omit writes to the service before changing the field and records the old
 * value for Undo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Class Definition for  SpecificSupportPinPositionConfig
    /// </summary>
    [Serializable]
    public sealed class SpecificSupportPinPositionConfig : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        #region Private fields
        /// <summary>
        /// Local copy of Omit. LoadData and update notifications write it directly. The Omit setter
        /// writes it only after the service call returns, and Undo swaps it with a recorded value.
        /// It starts false, which matches the property's DefaultValue.
        /// </summary>
        private bool _fieldOmit = false;
        #endregion Private fields

        #region Constructors
        /// <summary>
    /// SpecificSupportPinPositionConfig object constructor that initializes the object's properties with default values.
    ///  This constructor can only be used when SiplacePro is configured with one SPI adapter. Please use the constructor 'SpecificSupportPinPositionConfig(ProxyArch.Session session)' if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SpecificSupportPinPositionConfig(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SpecificSupportPinPositionConfig(bool? bOmit)
        {
            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig(bOmit)"); }

            // The transaction scope wraps the whole retry loop, so all attempts share one unit of
            // work. Commit is reached only when no exception escapes the loop, because a rethrown
            // error leaves through the using block without it.
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // The counter is passed by reference to the helper calls below, so they can change
                // how many attempts remain. The loop ends early only through break, after the
                // create call has returned.
                for (int count = 0; count < SessionInstance.MaxNumberOfRetryAttempts; ++count)
                {
                    try
                    {
                        // When the session is marked down and is not initializing, this attempt
                        // goes to ForceCheckAlive instead of the create call. A later iteration
                        // tries the call again once the session counts as alive or initializing.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                            // A fresh data contract is sent as initial data. Omit is copied into
                            // it only when bOmit has a value, so null leaves the contract's own
                            // default in place.
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig obj = new Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig();
                        if (bOmit != null)
                        {
                            obj.Omit = bOmit.Value;
                        }

                            // The service returns the created object's data, and LoadData turns it
                            // into this proxy's OID, field value and cache entries. The service is
                            // marked alive only after that call has returned.
                            LoadData(GetChannel().CreateWithInitialData(obj));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // Communication and socket failures are retried through the helper, which
                        // gets the counter by reference. Any other exception below is logged and
                        // rethrown, which ends the constructor at once.
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig(bool? bOmit): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Same flow as the obsolete overload, but the session is handed to the base constructor.
        /// Without base(...), C# would call the parameterless base constructor instead.
        /// </summary>
        public SpecificSupportPinPositionConfig(bool? bOmit, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
            {

                if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig(bOmit)"); }

            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                for (int count = 0; count < SessionInstance.MaxNumberOfRetryAttempts; ++count)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                        }
                        else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig obj = new Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig();
                        if (bOmit != null)
                        {
                            obj.Omit = bOmit.Value;
                        }

                            LoadData(GetChannel().CreateWithInitialData(obj));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The log text names this overload, so the two otherwise identical
                        // constructors can be told apart in the error log.
                        Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig(bool? bOmit, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                transaction.Commit();
            }
            }


        /// <summary>
        /// Runs after the serializer has rebuilt the whole object graph. The proxy is bound to the
        /// session used for deserialization, resource objects are registered again in the static
        /// cache under their OID, and parent links are restored last.
        /// </summary>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(Object sender)
        {
            this.SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Objects that are not resource objects are not put back into the static cache, and
            // nothing is registered when no session is set.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            this.SetParentsAfterDeserialization();
        }

        /// <summary>
    /// SpecificSupportPinPositionConfig object constructor that initializes the object's properties with default values.
    ///  This constructor can only be used when SiplacePro is configured with one SPI adapter. Please use the constructor 'SpecificSupportPinPositionConfig(ProxyArch.Session session)' if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SpecificSupportPinPositionConfig(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SpecificSupportPinPositionConfig()
        {
            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig()"); }

            // Unlike the overloads taking bOmit, the constructors that create without data run the
            // retry loop without a transaction scope.
            for (int count = 0; count < SessionInstance.MaxNumberOfRetryAttempts; ++count)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                    }
                    else
                    {
                        // Create sends no initial data, so Omit ends up with whatever value the
                        // service returns.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

    /// <summary>
    /// Session-bound counterpart of the parameterless constructor. The session is passed to the
    /// base constructor before the loop uses SessionInstance.
    /// </summary>
    public SpecificSupportPinPositionConfig(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
    {

    if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig()"); }

            for (int count = 0; count < SessionInstance.MaxNumberOfRetryAttempts; ++count)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// No service call is made here. The parent is set, the data is loaded, and the object is
        /// registered in the parent's sub-object cache, in that order. The second SetParent
        /// argument is true here and false in the other internal constructors.
        /// </summary>
        internal SpecificSupportPinPositionConfig(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session)
            : base(session)
        {
            this.SetParent(parent, true);
            LoadData(data);
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor, but it also stores the association id, which is
        /// assigned after LoadData has run.
        /// </summary>
        internal SpecificSupportPinPositionConfig(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig data, ProxyArch.Interfaces.IObject parent,  AssociationId aid, ProxyArch.Objects.Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a create notification, which the base constructor receives. The type is set
        /// explicitly because LoadData is not called. Any nested update is applied through the
        /// normal update path before the object is marked loaded.
        /// </summary>
        internal SpecificSupportPinPositionConfig(ProxyArch.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            this.SetParent(parent, false);
            UpdateObjectType(ObjectType.SpecificSupportPinPositionConfig);

            // A create notification may carry no update. In that case Omit keeps its initial
            // false.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            this.IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a loaded proxy for an association without any data. Omit stays false until an
        /// update notification or a load changes it.
        /// </summary>
        internal SpecificSupportPinPositionConfig(ProxyArch.Interfaces.IObject parent,  AssociationId aid, ProxyArch.Objects.Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            UpdateObjectType(ObjectType.SpecificSupportPinPositionConfig);
            _aid = aid;
            this.IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// Lets callers holding only the base data type load this proxy. Null, or data of any other
        /// derived type, is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig dataDerived = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig;
            if (dataDerived != null)
            {
                LoadData(dataDerived);
            }
        }

        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig data)
        {
            // The lock covers the whole load, so two loads of the same proxy cannot interleave
            // their field and cache updates.
            lock (LockObject)
            {
                // A resource object that is already loaded is never refreshed here. As a result,
                // Reload also leaves such objects unchanged.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Common.Proxy.Logging.Logger.DoLog("Loading SpecificSupportPinPositionConfig with OID: {0}", data.OID);
                // IsLoaded stays false for the rest of the load, and if any step below throws, it
                // remains false.
                this.IsLoaded = false;

                // Negative OIDs are replaced by their mapped value when the session holds one, and
                // the incoming data is changed as well. For example, data.OID -7 with MapOids[-7]
                // = 1520 makes this proxy's OID 1520, while -7 without an entry is kept as it is.
                if (data.OID < 0)
                {
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                        data.OID = SessionInstance.MapOids[data.OID];
                }

                SetOid(data.OID);
            _fieldOmit =  data.Omit;
                // The object is registered as newly created under the OID set just above, before
                // base.LoadData runs.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                // Resource objects also go into the static cache, the same registration that
                // OnDeserialization performs.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.SpecificSupportPinPositionConfig);

                // The completion hook runs before IsLoaded is set, so it still sees the object as
                // loading.
                OnLoadDataComplete(data);

                this.IsLoaded = true;
            }
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Fetches fresh data by OID, parent id and server object id, using the usual retry loop
        /// but no transaction scope.
        /// </summary>
        public override void Reload()
        {
            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig.Reload()"); }

            for (int count = 0; count < SessionInstance.MaxNumberOfRetryAttempts; ++count)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                    }
                    else
                    {
                        // The returned data replaces local state through LoadData, subject to its
                        // early return for loaded resource objects.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpecificSupportPinPositionConfig objData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(objData);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

            /// <summary>
            /// DefaultValue(false) matches the initial value of the backing field.
            /// </summary>
            [DefaultValue(false)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        [Documentation("True if the object will be skipped during placement process.  Default: False.")]
        public bool Omit
        {
            get
            {
                return _fieldOmit;
            }
            set
            {
                // Assigning the current value returns at once, with no service call, no rollback
                // record and no transaction.
                if (_fieldOmit.Equals(value))
                {
                    return;
                }

                // The transaction covers the service write and the rollback record together.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    for (int count = 0; count < SessionInstance.MaxNumberOfRetryAttempts; ++count)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                            }
                            else
                            {
            // The service is written first. If it throws, neither the rollback record nor the
            // local field changes, so the field keeps its previous value.
            GetChannel().set_Omit(OID, ParentId, ServerObjectId, value);
            
                                // The old value is recorded before the assignment so Undo can
                                // restore it. For example, setting Omit from false to true records
                                // false, and then the field becomes true.
                                RollbackManager.Set(_fieldOmit, PropertyId.SpecificSupportPinPositionConfig_Omit, this);
                                _fieldOmit = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig:bool Omit: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Sends the current association id to the service as an int through the same retry loop.
        /// The only local state it changes is the liveness flag.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig.OnUpdatedAssociation()"); }

            for (int count = 0; count < SessionInstance.MaxNumberOfRetryAttempts; ++count)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref count);
                    }
                    else
                    {
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref count, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// The channel is fetched from the session manager by interface name on every call. Nothing
        /// is cached in this object.
        /// </summary>
        private Contracts.Service.Business.Objects.ISpecificSupportPinPositionConfig GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ISpecificSupportPinPositionConfig>("ISpecificSupportPinPositionConfig", SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel through IProxy.
        /// </summary>
        Object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Handling of create notifications is left entirely to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            AssociationId _aid = (AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// The custom hook decides whether a deleted sub-object was handled, and its result is
        /// returned unchanged.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. Each one names a property by id and carries a version
            // and a new value.
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                PropertyId propId = (PropertyId)(packet.PropertyId_Int);

                switch(propId)
                {
                    // Omit is updated through the versioned helper, with the field passed by
                    // reference. This path skips the service call, the transaction and the
                    // rollback record that the setter uses. NewValue must be a boxed bool, or the
                    // cast throws.
                    case PropertyId.SpecificSupportPinPositionConfig_Omit:
                        SetVersionAndUpdate<bool>(PropertyId.SpecificSupportPinPositionConfig_Omit, version, ref _fieldOmit, (bool)packet.NewValue);
                    break;
                    // Unknown property ids are passed to the custom hook rather than dropped.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                    break;
                }
            }
        }

        /// <summary>
        /// Public entry point that logs and defers to InternalFindObject. The finally block logs
        /// the outcome even when the search throws, and in that case it reports that nothing was
        /// found.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObject(Int32 nOid)
        {
            ProxyArch.Interfaces.IObject foundObject = null;

            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig[{1}]:FindObject({0})", nOid, this.OID); }

            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, this.OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Deep variant of FindObject, with the same pattern of logging the result in finally and
        /// rethrowing errors.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(Int32 nOid)
        {
            ProxyArch.Interfaces.IObject foundObject = null;

            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig[{1}]:FindObjectDeep({0})", nOid, this.OID); }

            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, this.OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// Collects server objects below this one into the caller's dictionary. The logged count is
        /// the dictionary size after the walk, including any entries that were already there.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, 
Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try block because the finally block reads
            // dictServerObjects.Count.
            if(dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID); }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            // Unlike the other public wrappers, this one logs nothing on success.
            if(childObjects == null) throw new System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Same wrapper pattern as FindObject, but keyed by server object id.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindServerObject(Int32 nServerObjectId)
        {
            ProxyArch.Interfaces.IObject foundObject = null;

            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig[{1}]:FindServerObject({0})", nServerObjectId, this.OID); }

            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, this.OID);
                }
                else
                {
                    Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }

            return foundObject;
        }

        /// <summary>
        /// The result is logged in finally, so a search that throws is logged as false before the
        /// exception propagates.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool ret = false;

            if (Common.Proxy.Logging.Logger.IsDebugEnabled) { Common.Proxy.Logging.Logger.DoLog("Starting SpecificSupportPinPositionConfig[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID); }

            try
            {
                ret = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, ret, this.OID);
            }

            return ret;
        }

        /// <summary>
        /// Only the first property of the operation is used. The current and recorded values are
        /// swapped, so afterwards the operation holds the value that was replaced, and applying it
        /// again swaps them back. For example, a field of true with a recorded false gives a field
        /// of false and a recorded true.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty p = operation[0];
            PropertyId propId = p.Id;
            object origVal = p.Value;
            switch(propId)
            {
                case PropertyId.SpecificSupportPinPositionConfig_Omit:
                    Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] " + "OID [" + OID + "] " + "PropertyId [" + propId + "] " + "Value ] [" + _fieldOmit + "] " + "Orig Value = [" + origVal + "].", "Undo");
                    object oldVal = _fieldOmit;
                    _fieldOmit = (bool)origVal;
                    origVal = oldVal;
                break;
                // Other property ids go to the custom hook, and its return value becomes the
                // operation's stored value.
                default:
                    origVal = OnCustomUndo(propId, origVal);
                break;
            }
            p.Value = origVal;
        }

        #region Sub/Server Object Management
        
        /// <summary>
        /// This object's own OID is matched first. Otherwise the hook decides, and its result,
        /// which may be null, is returned.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return this;
                }

                ProxyArch.Interfaces.IObject foundObject = null;

                foundObject = OnInternalFindObject(nOid);

                return foundObject;
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Checks its own OID the same way as InternalFindObject, then defers to the deep-search
        /// hook.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                ProxyArch.Interfaces.IObject foundObject = null;

                if (this.OID == nOid)
                {
                    return this;
                }

                foundObject = OnInternalFindObjectDeep(nOid);

                return foundObject;
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// There is no OID check on this object, so the result comes only from the hook.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                ProxyArch.Interfaces.IObject foundObject = null;

                foundObject = OnInternalFindServerObject(nServerObjectId);

                return foundObject;
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, 
Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised by one before the hook is called, so children are reported
                // one level below the caller. For example, a call with 0 passes 1 to the hook, and
                // the caller's value is unchanged because the int is passed by value.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added before its sub-objects, so the list runs parent first. The
                // caller's list collects results across the whole walk.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An OID equal to this object's own counts as referenced without asking the hook.
                if (this.OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Common.Proxy.Logging.Logger.DoLog("SpecificSupportPinPositionConfig.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #endregion Methods
    }
}
