/*
 * Client-side proxy for one component sensor settings object, which holds a height tolerance
 * class, a height trigger level and a flag that turns off drift compensation. The public
 * constructors ask the remote service to create the object, optionally with initial values, and
 * pass the returned data contract to LoadData. LoadData maps negative OIDs through the session,
 * fills the fields and registers the object in the session's object cache. Property setters send
 * the new value to the service first and only then record the old value with RollbackManager and
 * store the new one, all inside a TransactionScope; IUndo.Undo swaps those recorded values back.
 * Every remote call runs in the same retry loop driven by the session's liveness flags, while
 * update notifications change fields without calling the service.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using ServiceChannels = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using DataContractArchitecture = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
    using DataContract = Cyretix.As.Oib.SiplacePro.Contracts.Data;

    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

    /// <summary>
    /// Configure settings for the adaptive component sensor for this VMT. 
    /// </summary>
    [Serializable]
    public sealed class ComponentSensorSettings : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Calling Implicit .NET Overloads
        //======================================
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // A deserialized instance has no constructor run, so the session is taken from the one
            // set up for deserialization before anything below reads SessionInstance or _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            
            // _session may still be null here; only a resource object that has a session is put in
            // the static non-server cache under its OID.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            
            // Parent links are restored last, after the cache registration above.
            SetParentsAfterDeserialization();
        }
        #endregion Calling Implicit .NET Overloads

        #region Attributes and Constructors
        //=====================================
        private ComponentSensorHeightToleranceClass _fieldComponentSensorHeightClass = ComponentSensorHeightToleranceClass.ClassUndefined;
        /// <summary>
        /// These backing fields hold the last value that was loaded, set or received by
        /// notification; they keep Undefined and false until LoadData or a notification fills them.
        /// </summary>
        private ComponentSensorHeightTriggerLevel _fieldComponentSensorHeightTriggerLevel = ComponentSensorHeightTriggerLevel.LevelUndefined;
        private Boolean _fieldDeactivateComponentSensorDriftCompensation = false;

        /// <summary>
        /// Parameterless form: no session is passed to the base, so SessionInstance is whatever the
        /// base's default constructor supplies. The body runs the retry loop used throughout this
        /// class.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentSensorSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ComponentSensorSettings()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings()");
            }
            // The counter starts at zero for each call; every constructor, setter and Reload keeps
            // its own.
            int retries = 0;

            // The loop ends by break after a successful call, by a rethrown unexpected exception,
            // or when retries reaches MaxNumberOfRetryAttempts. Only the helper calls receive
            // retries, by reference. In the last case the constructor returns with nothing loaded.
            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // A service call is tried only while the service is marked alive or the
                    // session is still initializing; otherwise ForceCheckAlive is called with the
                    // counter instead.
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        // Create returns the new object's data contract, which LoadData copies
                        // into the fields and the cache; the session is marked alive only after
                        // that succeeded.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                }
                catch (CommunicationException ex)
                {
                    // Communication and socket failures go to the helper with the counter, and the
                    // loop goes round again; any other exception is logged and rethrown at once
                    // without a retry.
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ComponentSensorSettings(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        /// <summary>
        /// Same create-and-load sequence as the parameterless constructor, but the session is
        /// passed to the base explicitly, so SessionInstance is that session.
        /// </summary>
        public ComponentSensorSettings(Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings()");
            }
            int retries = 0;

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ComponentSensorSettings(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion Attributes and Constructors

        #region Constructors used by the Proxy Code ONLY!
        //=================================================
        internal ComponentSensorSettings(DataContract.Business.Objects.ComponentSensorSettings data, IObject parent, Architecture.Objects.Session session)
            : base(session)
        {
            // Builds a proxy from data its parent already fetched. The parent is set before
            // LoadData runs, and the object is added to the parent's sub-object cache afterwards.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as above with an association id, which is stored after LoadData; SetParent gets
        /// false here, unlike the constructor above.
        /// </summary>
        internal ComponentSensorSettings(DataContract.Business.Objects.ComponentSensorSettings data, IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        /// <summary>
        /// Built from a create notification: no data contract is loaded, so the fields keep their
        /// defaults unless the embedded update notification supplies values.
        /// </summary>
        internal ComponentSensorSettings(IObject parent, DataContractArchitecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // The object type is set directly because LoadData, which normally sets it, is not
            // called on this path.
            UpdateObjectType(ObjectType.ComponentSensorSettings);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // Marked loaded by hand since LoadData is skipped; for a resource object, a later
            // LoadData would then return without changing anything.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a proxy with only a parent and an association id; all three fields stay at
        /// Undefined/false.
        /// </summary>
        internal ComponentSensorSettings(IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.ComponentSensorSettings);
            _aid = aid;

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructors used by the Proxy Code ONLY!

        #region Internal LoadData Methods
        //==================================
        internal override void LoadDataFromBase(DataContractArchitecture.BaseClasses.ObjectBase data)
        {
            // A contract of another type makes the 'as' cast yield null, and the call does
            // nothing.
            var specificData = data as DataContract.Business.Objects.ComponentSensorSettings;
            if (specificData != null)
            {
                LoadData(specificData);
            }
        }

        internal void LoadData(DataContract.Business.Objects.ComponentSensorSettings data)
        {
            // All field writes happen under LockObject, so two loads of the same instance do not
            // interleave.
            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten, so Reload and
                // later loads of such an object return here with their data ignored.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                Logger.DoLog("Loading ComponentSensorSettings with OID: {0}", data.OID);
                // IsLoaded is false during loading; if a step below throws, it stays false.
                IsLoaded = false;

                // A negative OID that MapOids knows is rewritten in the contract itself, e.g. -3
                // mapped to 517 leads to SetOid(517). A negative OID with no mapping is kept as it
                // is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // SetOid gets the mapped or original OID, so both cache entries below use the same
                // id.
                SetOid(data.OID);
                {
                    // The contract's integer is cast to the enum without a range check, so a
                    // number with no named member is stored unchanged.
                    _fieldComponentSensorHeightClass = (ComponentSensorHeightToleranceClass)data.ComponentSensorHeightClass_Int;
                }
                {
                    _fieldComponentSensorHeightTriggerLevel = (ComponentSensorHeightTriggerLevel)data.ComponentSensorHeightTriggerLevel_Int;
                }
                {
                    _fieldDeactivateComponentSensorDriftCompensation = data.DeactivateComponentSensorDriftCompensation;
                }

                // The newly-created registration comes before base.LoadData; the static cache
                // entry comes after it, and IsResourceObject is read only at that point.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                
                base.LoadData(data);
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                
                // Type and OnLoadDataComplete come after the fields are filled, so the hook sees
                // the loaded values.
                UpdateObjectType(ObjectType.ComponentSensorSettings);

                OnLoadDataComplete(data);

                IsLoaded = true;
            }
        }
        #endregion Internal LoadData Methods

        #region Reload Methods
        //======================      
        public override void Reload()
        {
            // Fetches the object's current state from the service and feeds it through LoadData,
            // with the same retry loop as the constructors.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings.Reload()");
            }
            int retries = 0;

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        // The service is asked by OID, parent id and server object id; for a
                        // resource object that is already loaded, LoadData ignores the result.
                        DataContract.Business.Objects.ComponentSensorSettings result = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(result);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ComponentSensorSettings.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion Reload Methods

        #region Public Properties
        //===========================
        /// <summary>
        /// Defines the tolerance for height measurement with the component sensor
        /// </summary>
        [DefaultValue(ComponentSensorHeightToleranceClass.ClassUndefined),
        Documentation("Defines the tolerance for height measurement with the component sensor"),
        Model(true)]
        public ComponentSensorHeightToleranceClass ComponentSensorHeightClass
        {
            get
            {
                return this._fieldComponentSensorHeightClass;
            }
            set
            {
                // Assigning the current value returns before any transaction or service call.
                if (_fieldComponentSensorHeightClass.Equals(value))
                {
                    return;
                }

                // The change runs inside a TransactionScope for this session. Commit is reached
                // whenever the loop ends without an exception, including when the attempts run out
                // and nothing was changed.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int retries = 0;

                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The service is updated first. The old value goes to
                                // RollbackManager and the field changes only if that call
                                // returned, so a failed call leaves both untouched. The enum
                                // travels as its int value.
                                GetChannel().set_ComponentSensorHeightClass_Int(OID, ParentId, ServerObjectId, (int)value);
                                RollbackManager.Set(_fieldComponentSensorHeightClass, PropertyId.ComponentSensorSettings_ComponentSensorHeightClass, this);
                                _fieldComponentSensorHeightClass = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            // Reached when neither flag is set; the helper gets the counter by
                            // reference, and the next pass checks the flags again.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentSensorSettings:ProxyBizTypes.ComponentSensorHeightToleranceClass ComponentSensorHeightClass: Got exception!", Logger.LogLevel.Error, ex);
                            // A rethrow leaves the using block without reaching Commit.
                            throw;
                        }
                    }
                    transactionScope.Commit();
                } // Closing using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            }
        }

        /// <summary>
        /// Defines the trigger level of the component sensor: Threshold value of the sensitivity of the component sensor. Small components need a higher level.
        /// </summary>
        [DefaultValue(ComponentSensorHeightTriggerLevel.LevelUndefined),
        Documentation("Defines the trigger level of the component sensor: Threshold value of the sensitivity of the component sensor. Small components need a higher level."),
        Model(true)]
        public ComponentSensorHeightTriggerLevel ComponentSensorHeightTriggerLevel
        {
            get
            {
                return this._fieldComponentSensorHeightTriggerLevel;
            }
            set
            {
                if (_fieldComponentSensorHeightTriggerLevel.Equals(value))
                {
                    return;
                }

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int retries = 0;

                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The trigger level is sent as an int; the rollback entry and the
                                // field update follow the successful call, as in the setter above.
                                GetChannel().set_ComponentSensorHeightTriggerLevel_Int(OID, ParentId, ServerObjectId, (int)value);
                                RollbackManager.Set(_fieldComponentSensorHeightTriggerLevel, PropertyId.ComponentSensorSettings_ComponentSensorHeightTriggerLevel, this);
                                _fieldComponentSensorHeightTriggerLevel = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentSensorSettings:ProxyBizTypes.ComponentSensorHeightTriggerLevel ComponentSensorHeightTriggerLevel: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                } // Closing using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            }
        }

        /// <summary>
        /// Deactivates the drift compensation measuring of the component sensor.
        /// </summary>
        [DefaultValue(false),
        Documentation("Deactivates the drift compensation measuring of the component sensor."),
        Model(true),
        PropertyStereoType(PropertyType.Primitive)]
        public Boolean DeactivateComponentSensorDriftCompensation
        {
            get
            {
                return this._fieldDeactivateComponentSensorDriftCompensation;
            }
            set
            {
                if (_fieldDeactivateComponentSensorDriftCompensation.Equals(value))
                {
                    return;
                }

                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int retries = 0;

                    while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                            {
                                // The flag is sent as a bool, not converted to an int like the two
                                // enum properties.
                                GetChannel().set_DeactivateComponentSensorDriftCompensation(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldDeactivateComponentSensorDriftCompensation, PropertyId.ComponentSensorSettings_DeactivateComponentSensorDriftCompensation, this);
                                _fieldDeactivateComponentSensorDriftCompensation = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ComponentSensorSettings:bool DeactivateComponentSensorDriftCompensation: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        #endregion Public Properties

        #region OnUpdatedAssociation Methods
        //======================================
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings.OnUpdatedAssociation()");
            }
            int retries = 0;

            while (retries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                    {
                        // Only the service is told the association id held in _aid, as an int; no
                        // local state is written here.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ComponentSensorSettings.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion OnUpdatedAssociation Methods

        #region IProxy Overrides
        //===========================
        private ServiceChannels.IComponentSensorSettings GetChannel()
        {
            // The channel is looked up by interface name and session on every call, so each retry
            // asks SessionManager again instead of reusing a channel.
            return SessionManager.GetChannel<ServiceChannels.IComponentSensorSettings>("IComponentSensorSettings", SessionInstance);
        }

        object IProxy.GetProxy()
        {
            // Returns the same service channel that the setters, Reload and the constructors use.
            return GetChannel();
        }
        #endregion

        #region Processing Notifications
        //================================
        internal override void ProcessCreateNotification(DataContractArchitecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;

            // Creation of sub-objects is handled entirely by the custom hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override Boolean ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Deleting a sub-object is left wholly to the hook, whose answer is returned.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(DataContractArchitecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Each packet carries one property id, a version and a new value. Packets are applied
            // in order, so a later packet for the same property is processed after an earlier one.
            foreach (DataContractArchitecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int nVersionOfModification = packet.Version;

                // Known ids go to SetVersionAndUpdate with the field by reference and the boxed
                // new value cast to the field's type; a boxed value of an incompatible type throws
                // InvalidCastException. Unknown ids go to the custom hook, and no service call is
                // made.
                switch (packet.PropertyId_Int)
                {
                    case (int)PropertyId.ComponentSensorSettings_ComponentSensorHeightClass:
                        // Example: a packet with the tolerance class id is applied here with its
                        // version; the setter's service call and rollback entry are not involved.
                        SetVersionAndUpdate(PropertyId.ComponentSensorSettings_ComponentSensorHeightClass, nVersionOfModification, ref _fieldComponentSensorHeightClass, (ComponentSensorHeightToleranceClass)packet.NewValue);
                        break;
                    case (int)PropertyId.ComponentSensorSettings_ComponentSensorHeightTriggerLevel:
                        SetVersionAndUpdate(PropertyId.ComponentSensorSettings_ComponentSensorHeightTriggerLevel, nVersionOfModification, ref _fieldComponentSensorHeightTriggerLevel, (ComponentSensorHeightTriggerLevel)packet.NewValue);
                        break;
                    case (int)PropertyId.ComponentSensorSettings_DeactivateComponentSensorDriftCompensation:
                        SetVersionAndUpdate(PropertyId.ComponentSensorSettings_DeactivateComponentSensorDriftCompensation, nVersionOfModification, ref _fieldDeactivateComponentSensorDriftCompensation, (Boolean)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                } // Closing switch (packet.PropertyId_Int)
            } // Closing foreach (DataContractArchitecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
        }
        #endregion Processing Notifications

        #region IObject Overrides
        //===========================
        public override IObject FindObject(int nOid)
        {
            IObject curObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings[{1}]:FindObject({0})", nOid, OID);
            }
            // The outcome log in finally runs whether or not debug logging is on. It also runs
            // after an exception, when curObject is still null, so the exception is logged as "did
            // not find Object" as well.
            try
            {
                curObject = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (curObject != null)
                {
                    Logger.DoLog("ComponentSensorSettings[{2}].FindObject({0}) found object type: {1}", nOid, curObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentSensorSettings[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return curObject;
        }

        public override IObject FindObjectDeep(int nOid)
        {
            IObject curObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                // Same logging wrapper as FindObject, around the deep search.
                curObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (curObject != null)
                {
                    Logger.DoLog("ComponentSensorSettings[{2}].FindObjectDeep({0}) found object type: {1}", nOid, curObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentSensorSettings[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return curObject;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before logging, because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null)
            {
                throw new ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // Count is the dictionary's total after the call, including entries the caller
                // added earlier.
                Logger.DoLog("ComponentSensorSettings[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
            {
                throw new ArgumentNullException("childObjects");
            }
            try
            {
                // Unlike the other wrappers, this one logs nothing when it succeeds.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject curObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                // Same logging wrapper as FindObject, but the search is by server object id.
                curObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (curObject != null)
                {
                    Logger.DoLog("ComponentSensorSettings[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, curObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ComponentSensorSettings[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return curObject;
        }

        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bResult = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                // The result, still false if an exception was thrown, is logged in finally even
                // when debug logging is off.
                bResult = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("ComponentSensorSettings[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
            }
            return bResult;
        }
        #endregion

        #region IUndo Overrides
        //=========================
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is read; its Value holds the value to
            // restore.
            UndoProperty property = operation[0];
            PropertyId id = property.Id;
            object val = property.Value;

            // Each known id swaps the field with the stored value. The field takes the stored
            // value, and its current value goes back into property.Value, so applying the same
            // operation again returns the field to where it was. Example: stored LevelUndefined,
            // current X gives field LevelUndefined and Value X. Only the local field changes; the
            // service is not called.
            switch (id)
            {
                case PropertyId.ComponentSensorSettings_ComponentSensorHeightClass:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentSensorHeightClass + "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldComponentSensorHeightClass;
                        _fieldComponentSensorHeightClass = (ComponentSensorHeightToleranceClass)val;
                        val = temp;
                    }
                    break;
                case PropertyId.ComponentSensorSettings_ComponentSensorHeightTriggerLevel:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComponentSensorHeightTriggerLevel + "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldComponentSensorHeightTriggerLevel;
                        _fieldComponentSensorHeightTriggerLevel = (ComponentSensorHeightTriggerLevel)val;
                        val = temp;
                    }
                    break;
                case PropertyId.ComponentSensorSettings_DeactivateComponentSensorDriftCompensation:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldDeactivateComponentSensorDriftCompensation.ToString() + "] Orig Value = [" + val + "].", "Undo");
                    {
                        object temp = _fieldDeactivateComponentSensorDriftCompensation;
                        _fieldDeactivateComponentSensorDriftCompensation = (Boolean)val;
                        val = temp;
                    }
                    break;
                default:
                    // Ids not handled here go to OnCustomUndo, and its return value is stored back
                    // the same way.
                    val = OnCustomUndo(id, val);
                    break;
            }
            // Written back in every case, including the value returned by OnCustomUndo.
            property.Value = val;
        }
        #endregion IUndo Overrides

        #region Internal FindObject Methods
        //==========================================
        #region Internal FindObject Method
        public override IObject InternalFindObject(int nOid)
        {
            // This object's own OID is matched first; for any other id the hook decides and may
            // return null.
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    IObject curObject = null;

                    curObject = OnInternalFindObject(nOid);

                    return curObject;
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion Internal FindObject Method

        #region Internal FindObjectDeep Method
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject curObject = null;

                // Differs from InternalFindObject only in the hook that is called when the OID is
                // not this object's.
                if (OID == nOid)
                {
                    return this;
                }
                else
                {
                    curObject = OnInternalFindObjectDeep(nOid);

                    return curObject;
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion Internal FindObjectDeep Method
        #endregion Internal FindObject Methods

        #region Internal FindServerObject Methods
        //====================================================
        #region InternalFindServerObject Method
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject curObject = null;

                // There is no own-id check, so this object is never returned for a server object
                // id; the hook alone answers.
                curObject = OnInternalFindServerObject(nServerObjectId);

                return curObject;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion InternalFindServerObject Method
        #endregion Internal FindServerObject Methods

        #region Internal GetChildServerObjects Methods
        //=====================================================
        #region InternalGetChildServerObjects Method
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // nHierarchyLevel is a value parameter, so only the hook sees the increment: a
                // call with level 2 passes 3 on, while the caller's variable stays 2. This object
                // adds nothing to the dictionary itself.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion InternalGetChildServerObjects Method
        #endregion Internal GetChildServerObjects Methods

        #region Internal GetChildSubObjects Methods
        //==================================================
        #region InternalGetChildSubObjects Method
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before the hook adds its children. The list is not checked
                // for duplicates, so a repeated call adds it again.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion InternalGetChildSubObjects Method
        #endregion Internal GetChildSubObjects Methods

        #region Internal IsReferencedInHierarchy Methods
        //=================================================
        #region InternalIsReferencedInHierarchy Method
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                //===================================================================
                // Check the Reference between this BusinessObject and the other BusinessObjects.
                // A BusinessObject is referenced if it is used within the current
                // Configuration or referred to by any other BusinessObject through the
                // Use of a LinkRelationship.
                //===================================================================
                if (OID == nOid)
                {
                    return true;
                }
                // Any other OID is decided by the hook.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ComponentSensorSettings.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion InternalIsReferencedInHierarchy Method
        #endregion Internal IsReferencedInHierarchy Methods

        #region Calling Explicit .NET Overloads
        //=========================================
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ComponentSensorSettings(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ComponentSensorSettings(ComponentSensorHeightToleranceClass? objComponentSensorHeightClass, ComponentSensorHeightTriggerLevel? objComponentSensorHeightTriggerLevel, bool? bDeactivateComponentSensorDriftCompensation)
        {
            // Creates the object on the service with chosen initial values; this form takes no
            // session argument.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings((DataContractBizTypes.ComponentSensorHeightToleranceClass)(int)objComponentSensorHeightClass,(DataContractBizTypes.ComponentSensorHeightTriggerLevel)(int)objComponentSensorHeightTriggerLevel,bDeactivateComponentSensorDriftCompensation)");
            }
            // Unlike the plain constructors, creation runs inside a TransactionScope that is
            // committed after the loop.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int retries = 0;

                while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            // A fresh contract is built on every attempt. Only arguments that have
                            // a value are copied; the rest keep the new contract's own values. For
                            // example, (null, null, true) sends just the drift flag.
                            DataContract.Business.Objects.ComponentSensorSettings creationInfo = new DataContract.Business.Objects.ComponentSensorSettings();
                            if (objComponentSensorHeightClass.HasValue)
                            {
                                creationInfo.ComponentSensorHeightClass_Int = (int)objComponentSensorHeightClass;
                            }
                            if (objComponentSensorHeightTriggerLevel.HasValue)
                            {
                                creationInfo.ComponentSensorHeightTriggerLevel_Int = (int)objComponentSensorHeightTriggerLevel;
                            }
                            if (bDeactivateComponentSensorDriftCompensation.HasValue)
                            {
                                creationInfo.DeactivateComponentSensorDriftCompensation = (Boolean)bDeactivateComponentSensorDriftCompensation;
                            }

                            // CreateWithInitialData returns the created object's contract, which
                            // is loaded as in the other constructors.
                            LoadData(GetChannel().CreateWithInitialData(creationInfo));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ComponentSensorSettings(ProxyBizTypes.ComponentSensorHeightToleranceClass? objComponentSensorHeightClass,ProxyBizTypes.ComponentSensorHeightTriggerLevel? objComponentSensorHeightTriggerLevel,bool? bDeactivateComponentSensorDriftCompensation): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Session-aware form of the constructor above, with the same per-attempt contract building
        /// and transaction.
        /// </summary>
        public ComponentSensorSettings(ComponentSensorHeightToleranceClass? objComponentSensorHeightClass, ComponentSensorHeightTriggerLevel? objComponentSensorHeightTriggerLevel, bool? bDeactivateComponentSensorDriftCompensation, Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ComponentSensorSettings((DataContractBizTypes.ComponentSensorHeightToleranceClass)(int)objComponentSensorHeightClass,(DataContractBizTypes.ComponentSensorHeightTriggerLevel)(int)objComponentSensorHeightTriggerLevel,bDeactivateComponentSensorDriftCompensation)");
            }
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int retries = 0;

                while (retries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive || SessionInstance.IsInitializing)
                        {
                            DataContract.Business.Objects.ComponentSensorSettings creationInfo = new DataContract.Business.Objects.ComponentSensorSettings();
                            if (objComponentSensorHeightClass.HasValue)
                            {
                                creationInfo.ComponentSensorHeightClass_Int = (int)objComponentSensorHeightClass;
                            }
                            if (objComponentSensorHeightTriggerLevel.HasValue)
                            {
                                creationInfo.ComponentSensorHeightTriggerLevel_Int = (int)objComponentSensorHeightTriggerLevel;
                            }
                            if (bDeactivateComponentSensorDriftCompensation.HasValue)
                            {
                                creationInfo.DeactivateComponentSensorDriftCompensation = (Boolean)bDeactivateComponentSensorDriftCompensation;
                            }

                            LoadData(GetChannel().CreateWithInitialData(creationInfo));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retries);
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ComponentSensorSettings(ProxyBizTypes.ComponentSensorHeightToleranceClass? objComponentSensorHeightClass,ProxyBizTypes.ComponentSensorHeightTriggerLevel? objComponentSensorHeightTriggerLevel,bool? bDeactivateComponentSensorDriftCompensation, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }
        #endregion Calling Explicit .NET Overloads
    }
}
