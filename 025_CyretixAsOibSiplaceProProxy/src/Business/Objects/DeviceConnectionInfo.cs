/*
 * Client-side proxy for a device's connection record, holding three values (last connect time,
 * line control server ident, machine id) that mirror an instance kept by a remote service. The
 * public constructors ask the service to create an instance and load the returned data. The
 * internal constructors build instances from data or notifications delivered with a parent object,
 * without a remote call. Property setters send each change to the service inside a
 * TransactionScope before recording the old value with RollbackManager and updating the local
 * field; IUndo.Undo swaps those recorded values back. Server update notifications overwrite the
 * fields directly, and the lookup methods wrap Internal* methods that check this object's own OID
 * before calling On* hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using System.Net.Sockets;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #region General documentation
    /// <summary>
    /// Information about the station connection
    /// </summary>
    #endregion
    [Serializable()]
    public sealed class DeviceConnectionInfo : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Deserialization
        /// <summary>
        /// Runs once the formatter has filled the fields, and re-attaches the instance to a session
        /// before anything else uses it; the session must come first, because the cache
        /// registration and parent fix-up below both depend on it.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Uses the session that Session exposes for objects being deserialized; the null check
            // below covers the case where none is set.
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);

            
            // Only resource objects are put in the static non-server cache, the same registration
            // LoadData does for them.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

          
            // Parent links are restored last, once session, OID and cache entry are in place.
            SetParentsAfterDeserialization();
        }
        #endregion

        #region Local Variables

        #region Property Variables

        /// <summary>
        /// Local copies of the three properties. Getters return these without any remote call.
        /// Setters change them only after the service call returned, while update notifications and
        /// Undo write them directly.
        /// </summary>
        private DateTime _fieldLastConnect;



        /// <summary>
        /// Strings start empty, matching their DefaultValue("") attributes.
        /// </summary>
        private string _fieldLineControlServerIdent = "";

        private string _fieldMachineID = "";




        #endregion // Variables

        #region Property Processing Functions

        /// <summary>
        /// Resolves the service contract channel for this object's session, keyed by the contract
        /// name. It is looked up on every call, and no channel is kept between calls.
        /// </summary>
        private Contracts.Service.Business.Objects.IDeviceConnectionInfo GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IDeviceConnectionInfo>(
                "IDeviceConnectionInfo", SessionInstance);
        }

        #endregion // Property Processing Functions

        #endregion // Local Variables

        #region SubClass Constructors

        #region Member Constructors

        /// <summary>
        /// Information about the station connection
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use DeviceConnectionInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public DeviceConnectionInfo()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo()");
            }

            // Retry pattern shared by every remote call in this class. While the session is marked
            // not alive and not initializing, ForceCheckAlive probes the service and gets
            // retryCount by ref; otherwise the call is made. Communication and socket failures go
            // to HandleCommunicationError, also with retryCount by ref; any other exception is
            // logged and rethrown. If retryCount reaches MaxNumberOfRetryAttempts first, the loop
            // simply ends without loading anything and without throwing here.
            int retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    else
                    {
                        // Create asks the service for a new instance and returns its data, which
                        // LoadData copies and registers. IsServiceAlive is set only after both
                        // succeeded.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (Exception err)
                {
                    Logger.DoLog("DeviceConnectionInfo(): Got exception!", Logger.LogLevel.Error, err);
                    throw;
                }
            }

        }

        /// <summary>
        /// Information about the station connection
        /// </summary>
        public DeviceConnectionInfo(Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo()");
            }

            // Same retry pattern as the parameterless constructor, but against the session passed
            // to the base, so each caller picks the adapter session it talks to.
            int retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    else
                    {
                        // The new instance's data is loaded into this object, so OID and field
                        // values come from the service, not from local defaults.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (Exception err)
                {
                    Logger.DoLog("DeviceConnectionInfo(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, err);
                    throw;
                }
            }

        }

        /// <summary>
        /// Wraps data that already came from the service with a parent, so no remote call is made.
        /// Registration in the parent's sub-object cache comes after LoadData, so the OID is
        /// already set when the instance is cached.
        /// </summary>
        internal DeviceConnectionInfo(Contracts.Data.Business.Objects.DeviceConnectionInfo data, IObject parent, Architecture.Objects.Session session)
            : base(session)
        {
            
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Same as the constructor above, but it also records the association id under which the
        /// parent holds this object, and it passes false instead of true to SetParent.
        /// </summary>
        internal DeviceConnectionInfo(Contracts.Data.Business.Objects.DeviceConnectionInfo data, IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Builds an instance from a server create notification instead of full data; the base
        /// constructor receives the notification itself. Field values come only from the nested
        /// update notification. Without one the fields keep their defaults ("" and default
        /// DateTime), yet the object is still marked loaded.
        /// </summary>
        internal DeviceConnectionInfo(IObject parent, NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            
            SetParent(parent, false);
            UpdateObjectType(ObjectType.DeviceConnectionInfo);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Creates an empty instance tied to a parent and association id without contacting the
        /// service; it is marked loaded with its initial field values.
        /// </summary>
        internal DeviceConnectionInfo(IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            
            SetParent(parent, false);
            UpdateObjectType(ObjectType.DeviceConnectionInfo);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);

        }

        #endregion // Member Constructors

        #endregion // SubClass Constructors

        #region LoadData Methods

        /// <summary>
        /// Entry point for base-typed data. Anything that is not a DeviceConnectionInfo data
        /// object, including null, fails the as-cast and is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.DeviceConnectionInfo convertedData = data as Contracts.Data.Business.Objects.DeviceConnectionInfo;
            if (convertedData != null)
            {
                LoadData(convertedData);
            }
        }


        /// <summary>
        /// Copies service data into this instance under LockObject, so two loads of the same object
        /// cannot interleave their field writes.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.DeviceConnectionInfo data)
        {

            lock (LockObject)
            {
                // A resource object that is already loaded is never overwritten, so a later Reload
                // leaves its fields unchanged.
                if (IsLoaded && IsResourceObject) return;

                Logger.DoLog(@"Loading DeviceConnectionInfo with OID: {0}", data.OID);
                // IsLoaded stays false during the copy and becomes true only at the end; an
                // exception part way through leaves it false.
                IsLoaded = false;

// A negative OID is looked up in the session's MapOids and replaced by the mapped value when
// present, both in data and on this object. Example: OID -3 with MapOids[-3] = 120 gives
// SetOid(120), while an unmapped -3 is kept as -3.
if (data.OID < 0) {if (SessionInstance.MapOids.ContainsKey( data.OID )) {data.OID = SessionInstance.MapOids[ data.OID ];} } SetOid(data.OID); 
                _fieldLastConnect = data.LastConnect;
                _fieldLineControlServerIdent = data.LineControlServerIdent;
                _fieldMachineID = data.MachineID;


                // Registered as newly created before base.LoadData runs. Resource objects are
                // added to the static cache as well, as during deserialization.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);

                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.DeviceConnectionInfo);

                // The hook receives the raw data while IsLoaded is still false; it becomes true
                // only on the next line.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }



        #endregion // LoadData Methods

        #region Reload()

        /// <summary>
        /// Reloads an instance of this class.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo.Reload()");
            }

            // Reload sends OID, ParentId and ServerObjectId so the service can locate this
            // instance under its parent and server object. The returned data goes through
            // LoadData, which ignores it for a resource object that is already loaded.
            int retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    else
                    {
                        Contracts.Data.Business.Objects.DeviceConnectionInfo data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (Exception err)
                {
                    Logger.DoLog("DeviceConnectionInfo.Reload(): Got exception!", Logger.LogLevel.Error, err);
                    throw;
                }
            }
        }

        #endregion // Reload()

        #region Class Properties

        #region DateTime LastConnect

        /// <summary>
        /// Time of the last connection to the device.
        /// </summary>
        [Documentation("Time of the last connection to the device.")]
        [DefaultValue(null)]
        [Model( true)]
        [PropertyStereoType( PropertyType.Primitive)]
        public DateTime LastConnect
        {
            get
            {
                return _fieldLastConnect;
            }
            set
            {
                // An unchanged value returns early, so no remote call, rollback entry or
                // transaction is created. DateTime.Equals compares ticks only, so two values that
                // differ only in Kind count as equal here.
                if (_fieldLastConnect.Equals(value))
                    return;

                // The scope groups the remote set with its rollback record. If an exception leaves
                // the block, Commit is never reached and the scope is disposed uncommitted.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    int retryCount=0;
                    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                    {

                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            else
                            {
                                // Order matters here: the service is told first, and only after it
                                // returns is the old value handed to RollbackManager and the field
                                // replaced. A failed call therefore leaves both the local field
                                // and the rollback record unchanged for the next retry.
                                GetChannel().set_LastConnect(OID, ParentId, ServerObjectId, value);
                                // The value captured here is the one from before assignment, and
                                // IUndo.Undo later puts it back.
                                RollbackManager.Set(_fieldLastConnect, PropertyId.DeviceConnectionInfo_LastConnect, this);
                                _fieldLastConnect = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("DeviceConnectionInfo:System.DateTime LastConnect: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit is reached whether the loop ended by break or by the retry limit;
                    // only a thrown exception skips it.
                    transaction.Commit();
                }
            }
        }
        #endregion // DateTime LastConnect


        #region string LineControlServerIdent
        /// <summary>
        /// Identification string of the line control server, which had the connection to the device.
        /// </summary>
        [RangeValue(200)]

        [DefaultValue("")]

        
        [Documentation("Identification string of the line control server, which had the connection to the device.")]
        [Model( true)]
        [PropertyStereoType( PropertyType.Primitive)]
         public string LineControlServerIdent
        {
            get
            {
                return _fieldLineControlServerIdent;
            }
            set
            {
                // Static String.Equals is ordinal and accepts nulls: null against null is equal,
                // but null against "" is not, so replacing a null with "" still makes a remote
                // call.
                if (String.Equals(_fieldLineControlServerIdent, value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    int retryCount = 0;
                    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                    {

                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            else
                            {
                                // Same order as for LastConnect: remote set, then rollback record
                                // of the old string, then local assignment.
                                GetChannel().set_LineControlServerIdent(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldLineControlServerIdent, PropertyId.DeviceConnectionInfo_LineControlServerIdent, this);
                                _fieldLineControlServerIdent = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("DeviceConnectionInfo:string LineControlServerIdent: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        #endregion // string LineControlServerIdent


        #region string MachineID
        /// <summary>
        /// MachineID of the station.
        /// </summary>
        [RangeValue(50)]

        [DefaultValue("")]

        
        [Documentation("MachineID of the station.")]
        [Model( true)]
        [PropertyStereoType( PropertyType.Primitive)]
         public string MachineID
        {
            get
            {
                return _fieldMachineID;
            }
            set
            {
                // Ordinal, case-sensitive comparison: changing only the letter case of the machine
                // id counts as a change and is sent to the service.
                if (String.Equals(_fieldMachineID, value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    int retryCount = 0;
                    while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
                    {

                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                            else
                            {
                                // Same order as the other setters, so a failing call leaves
                                // _fieldMachineID as it was.
                                GetChannel().set_MachineID(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldMachineID, PropertyId.DeviceConnectionInfo_MachineID, this);
                                _fieldMachineID = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("DeviceConnectionInfo:string MachineID: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        #endregion // string MachineID


        #endregion // Class Properties

        #region OnUpdatedAssociation()

        /// <summary>
        /// Runs after the association id changes and pushes the current _aid to the service as an
        /// int, using the same retry pattern as the other remote calls.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo.OnUpdatedAssociation()");
            }

            int retryCount = 0;
            while (retryCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCount);
                    else
                    {
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCount, ex, SessionInstance);
                }
                catch (Exception err)
                {
                    Logger.DoLog("DeviceConnectionInfo.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, err);
                    throw;
                }
            }
        }

        #endregion //OnUpdatedAssociation()

       #region IProxy.GetProxy()
        /// <summary>
        /// Hands out the raw service channel for callers that need the contract directly; it is the
        /// same lookup GetChannel does for each call.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel(); 
        }
        #endregion

        #region Notifications

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            // Create notifications carry nothing this class applies itself; they go straight to
            // the custom hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // No deletion is handled here; the hook decides, and its result is returned unchanged.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, so when one notification holds two packets for the
            // same property, the later packet is applied last.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 nNewVersion = packet.Version;

                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.DeviceConnectionInfo_LastConnect:
                        // LastConnect is taken directly from DateTimeValue; the packet version is
                        // not passed on for this property.
                        _fieldLastConnect = packet.DateTimeValue;
                        break;
                    case PropertyId.DeviceConnectionInfo_LineControlServerIdent:
                        // SetVersionAndUpdate gets the property id, the packet version and the
                        // field by ref, so it writes the field itself.
                        this.SetVersionAndUpdate<string>(PropertyId.DeviceConnectionInfo_LineControlServerIdent, nNewVersion, ref _fieldLineControlServerIdent, (String)packet.NewValue);
                        break;
                    case PropertyId.DeviceConnectionInfo_MachineID:
                        this.SetVersionAndUpdate<string>(PropertyId.DeviceConnectionInfo_MachineID, nNewVersion, ref _fieldMachineID, (String)packet.NewValue);
                        break;
                    default:
                        // Property ids this class doesn't know go to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion // Notifications

        #region Member Lookup methods

        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block also runs when an exception is
        /// rethrown; wantedObject is still null then, so "did not find Object" is logged before the
        /// error reaches the caller.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject wantedObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                wantedObject = InternalFindObject(nOid);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.FindObject(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
            finally
            {
                if (wantedObject != null)
                {
                    Logger.DoLog("DeviceConnectionInfo[{2}].FindObject({0}) found object type: {1}",
                    nOid, wantedObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("DeviceConnectionInfo[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return wantedObject;

        }

        /// <summary>
        /// Same wrapper as FindObject, around the deep search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject wantedObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                wantedObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
            finally
            {
                if (wantedObject != null)
                {
                    Logger.DoLog("DeviceConnectionInfo[{2}].FindObjectDeep({0}) found object type: {1}",
                    nOid, wantedObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("DeviceConnectionInfo[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return wantedObject;

        }

        #endregion // Member Lookup methods

        #region General Lookup Methods

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before anything else because the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
            finally
            {
                // The count logged is the total number of entries in the dictionary, including any
                // the caller put there before this call.
                Logger.DoLog("DeviceConnectionInfo[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Unlike the other lookup wrappers, this one logs only on failure.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }

        }

        /// <summary>
        /// Wraps InternalFindServerObject, which never matches this object itself and leaves the
        /// search entirely to the hook.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject wantedObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                wantedObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.FindServerObject(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
            finally
            {
                if (wantedObject != null)
                {
                    Logger.DoLog("DeviceConnectionInfo[{2}].FindServerObject({0}) found object type: {1}",
                    nServerObjectId, wantedObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("DeviceConnectionInfo[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return wantedObject;
        }

        /// <summary>
        /// Same logging wrapper; the result is logged in the finally block, so false is logged if
        /// the search throws.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bIsReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting DeviceConnectionInfo[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                bIsReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
            finally
            {
                Logger.DoLog("DeviceConnectionInfo[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
            }
            return bIsReferenced;

        }

        #endregion // General Lookup Methods

        #region Undo

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is handled; any further entries are left
            // untouched.
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            object undoValue = undoProperty.Value;

            // Each case swaps the stored value with the current field. Example: MachineID is "B"
            // and the stored value is "A"; afterwards the field is "A" and the stored value
            // becomes "B".
            switch (propertyId)
            {
                case PropertyId.DeviceConnectionInfo_LastConnect:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLastConnect + "] Orig Value = [" + undoValue + "].", "Undo");
                    object objLastConnect = _fieldLastConnect;
                    // The cast requires the stored value to be a DateTime; any other type throws
                    // InvalidCastException before the field is changed.
                    _fieldLastConnect = (DateTime)undoValue;
                    undoValue = objLastConnect;
                    break;
                case PropertyId.DeviceConnectionInfo_LineControlServerIdent:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLineControlServerIdent + "] Orig Value = [" + undoValue + "].", "Undo");
                    object objLineControlServerIdent = _fieldLineControlServerIdent;
                    _fieldLineControlServerIdent = (string)undoValue;
                    undoValue = objLineControlServerIdent;
                    break;
                case PropertyId.DeviceConnectionInfo_MachineID:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldMachineID + "] Orig Value = [" + undoValue + "].", "Undo");
                    object objMachineID = _fieldMachineID;
                    _fieldMachineID = (string)undoValue;
                    undoValue = objMachineID;
                    break;
               default:
                    // Unknown property ids go to OnCustomUndo, whose return value becomes the
                    // stored value.
                    undoValue = OnCustomUndo(propertyId, undoValue);
                    break;
            }
            // Writing the old current value back means applying the same operation again swaps the
            // field back to what it was before this undo.
            undoProperty.Value = undoValue;
        }
        #endregion // Undo

        #region Internal Methods

        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // This object's own OID matches before the hook is asked, so the hook is only
                // called for other OIDs.
                if (OID == nOid)
                {
                    return this;
                }

                IObject wantedObject = null;

                wantedObject = OnInternalFindObject(nOid);

                return wantedObject;
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.InternalFindObject(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject wantedObject = null;
                // As in InternalFindObject, a match on this object's own OID returns before the
                // deep hook is asked.
                if (OID == nOid)
                {
                    return this;
                }

                wantedObject = OnInternalFindObjectDeep(nOid);
                return wantedObject;
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject wantedObject = null;

                wantedObject = OnInternalFindServerObject(nServerObjectId);
                return wantedObject;
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Each level of nesting adds one before the hook runs. Example: called with level
                // 2, the hook gets 3. The caller's value is unchanged because the parameter is
                // passed by value.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added first, so after a successful call the list holds it before
                // anything the hook appends.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }

        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on its own OID counts as referenced without asking the hook.
                if (OID == nOid)
                {
                    return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception err)
            {
                Logger.DoLog("DeviceConnectionInfo.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, err);
                throw;
            }
        }
        #endregion
    }
}
