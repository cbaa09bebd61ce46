using ServiceContract = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStopperInfo;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using DataContract = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StopperInfo;

using ServiceEndpoint = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// The StopperInfo will contain StopperInfo for the current conveyer.
    /// </summary>
    [Serializable]
    public sealed class StopperInfo : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// The PositionX property.
        /// Dictates X coordinates at which a board will stop on the conveyer.  Default: 0.0
        /// </summary>
        private double _fieldPositionX = 0.0;

        /// <summary>
        /// The IsActive property.
        /// </summary>
        private bool _fieldIsActive = true;

        /// <summary>
        /// The ReverseStopper property.
        /// States whether this stopper is a reverse stopper.
        /// </summary>
        private bool _fieldReverseStopper = false;

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        /// <param name="dPositionX">The user supplied value for PositionX</param>
        /// <param name="bIsActive">The user supplied value for IsActive</param>
        /// <param name="bReverseStopper">The user supplied value for ReverseStopper</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter." +
            " Please use StopperInfo(ProxyArch.Session session) if you are connecting" +
            " to more than one adapter.")]
        public StopperInfo(
            double? dPositionX,
            bool? bIsActive,
            bool? bReverseStopper)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(
                    "Starting StopperInfo(dPositionX,bIsActive,bReverseStopper)");
            }
            using (var ts = new ProxyArch.TransactionScope(SessionInstance))
            {
                for (
                    int nRetryCnt = 0;
                    nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                    nRetryCnt++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            var oData = new DataContract();
                            // Only supplied values override the data contract defaults; a null
                            // argument leaves whatever the new DataContract carries, so the server
                            // decides the initial value.
                            if (dPositionX.HasValue)
                            {
                                oData.PositionX = dPositionX.Value;
                            }
                            if (bIsActive.HasValue)
                            {
                                oData.IsActive = bIsActive.Value;
                            }
                            if (bReverseStopper.HasValue)
                            {
                                oData.ReverseStopper = bReverseStopper.Value;
                            }
                            // Creation and loading happen in one call: the server returns the
                            // stored contract, whose OID and values replace anything set locally.
                            LoadData(GetChannel().CreateWithInitialData(oData));
                            // Each attempt either re-checks liveness or performs the call; a
                            // liveness check consumes an iteration through the ref counter, so the
                            // number of server calls is at most MaxNumberOfRetryAttempts.
                            SessionInstance.IsServiceAlive = true;
                            // Marking the service alive only after a successful call lets later
                            // operations skip the liveness check; leaving the loop here is the
                            // only exit that loads data.
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog(
                            "StopperInfo(double? dPositionX,bool? bIsActive,bool? bReverseStopper): Got exception!",
                            Logger.LogLevel.Error,
                            ex);
                        throw;
                    }
                }
                // Commit runs even when every retry failed and the loop ran out without a break,
                // so the transaction scope is committed with no server object created and the
                // fields left at their defaults.
                ts.Commit();
            }
        }

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        /// <param name="dPositionX">The user supplied value for PositionX</param>
        /// <param name="bIsActive">The user supplied value for IsActive</param>
        /// <param name="bReverseStopper">The user supplied value for ReverseStopper</param>
        /// <param name="session">The proxy session associated to this proxy.</param>
        public StopperInfo(
            double? dPositionX,
            bool? bIsActive,
            bool? bReverseStopper,
            ProxyArch.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(
                    "Starting StopperInfo(dPositionX,bIsActive,bReverseStopper)");
            }
            using (var ts = new ProxyArch.TransactionScope(SessionInstance))
            {
                for (
                    int nRetryCnt = 0;
                    nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                    nRetryCnt++)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                        }
                        else
                        {
                            var oData = new DataContract();
                            if (dPositionX.HasValue)
                            {
                                oData.PositionX = dPositionX.Value;
                            }
                            if (bIsActive.HasValue)
                            {
                                oData.IsActive = bIsActive.Value;
                            }
                            if (bReverseStopper.HasValue)
                            {
                                oData.ReverseStopper = bReverseStopper.Value;
                            }
                            LoadData(GetChannel().CreateWithInitialData(oData));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog(
                            "StopperInfo(double? dPositionX,bool? bIsActive,bool? bReverseStopper, ProxyArch.Session session): Got exception!",
                            Logger.LogLevel.Error,
                            ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        /// This is method is part of IDeserializationCallback interface.
        /// </summary>
        /// <param name="sender">The source of the deserialization event.</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // Deserialized instances carry no live session, so they are attached to the session
            // used for deserialization before anything touches the cache.
            SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
            // Only resource objects are registered as static entries; other deserialized instances
            // stay out of the static cache.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after the session and cache entry exist.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter." +
            " Please use StopperInfo(ProxyArch.Session session) if you are connecting" +
            " to more than one adapter.")]
        public StopperInfo()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StopperInfo()");
            }
            for (
                int nRetryCnt = 0;
                nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCnt++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        // Unlike the constructors with initial values, this path has no
                        // transaction scope, so creation is not grouped with other changes for
                        // commit or rollback.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    Logger.DoLog(
                        "StopperInfo(): Got exception!",
                        Logger.LogLevel.Error,
                        ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        /// <param name="session">The proxy session associated to this proxy.</param>
        public StopperInfo(ProxyArch.Session session) : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StopperInfo()");
            }
            for (
                int nRetryCnt = 0;
                nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCnt++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    Logger.DoLog(
                        "StopperInfo(ProxyArch.Session session): Got exception!",
                        Logger.LogLevel.Error,
                        ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        /// <param name="data">The data contract to load.</param>
        /// <param name="parent">The proxy parent.</param>
        /// <param name="session">The proxy session associated to this proxy.</param>
        internal StopperInfo(
            DataContract data,
            IObject parent,
            ProxyArch.Session session) : base(session)
        {
            // The boolean passed here differs from the other internal constructors, which pass
            // false; this is the only loading path that passes true.
            SetParent(parent, true);
            LoadData(data);
            // Registering in the parent's sub-object cache happens after loading so the entry is
            // keyed by the loaded OID.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        /// <param name="data">The data contract to load.</param>
        /// <param name="parent">The proxy parent.</param>
        /// <param name="aid">The association id this objects parent has to this object.</param>
        /// <param name="session">The proxy session associated to this proxy.</param>
        internal StopperInfo(
            DataContract data,
            IObject parent,
            AssociationId aid,
            ProxyArch.Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is stored after LoadData, so anything LoadData does cannot
            // overwrite it.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        /// <param name="parent">The parent proxy.</param>
        /// <param name="notificationCreate">The create notification.</param>
        /// <param name="session">The proxy session associated to this proxy.</param>
        internal StopperInfo(
                IObject parent,
                NotificationCreateSubObject notificationCreate,
                ProxyArch.Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // No data contract is loaded on this path, so the object type must be set explicitly;
            // values come only from the optional update notification.
            UpdateObjectType(ObjectType.StopperInfo);
            // A create notification may arrive without property values; the fields then keep their
            // initializer defaults (0.0, true, false).
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Marked loaded even without server data, so a later LoadData on a resource object
            // returns early and keeps these values.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the StopperInfo class.
        /// </summary>
        /// <param name="parent">The proxy.</param>
        /// <param name="aid">The association id this objects parent has to this object.</param>
        /// <param name="session">The proxy session associated to this proxy.</param>
        internal StopperInfo(
                IObject parent,
                AssociationId aid,
                ProxyArch.Session session) : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.StopperInfo);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

    /// <summary>
    /// Loads the local property values from the object base.
    /// </summary>
    /// <param name="data">The object base.</param>
    internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
    {
        // Bases of any other contract type are ignored silently rather than rejected.
        var objectData = data as DataContract;
        if (objectData != null)
        {
            LoadData(objectData);
        }
    }

    /// <summary>
    /// Loads the data from the supplied data contract.
    /// </summary>
    /// <param name="data">The data contract to load.</param>
    internal void LoadData(DataContract data)
    {
        lock (LockObject)
        {
            // Resource objects are loaded once; later loads, including Reload, leave their fields
            // unchanged.
            if (IsLoaded && IsResourceObject)
            {
                return;
            }
            Logger.DoLog(
                "Loading StopperInfo with OID: {0}",
                data.OID);
            // Cleared during the load so the object reads as not loaded while fields are
            // half-written; it is set back to true only at the end.
            IsLoaded = false;
            // Negative OIDs are temporary ids; if the session has already mapped one to a
            // permanent id, the permanent id is used. An unmapped negative id is kept as is.
            if (data.OID < 0)
            {
                if (SessionInstance.MapOids.ContainsKey(data.OID))
                {
                    // The contract itself is changed, so the base load and OnLoadDataComplete see
                    // the mapped id too.
                    data.OID = SessionInstance.MapOids[data.OID];
                }
            }
            SetOid(data.OID);
            _fieldPositionX = data.PositionX;
            _fieldIsActive = data.IsActive;
            _fieldReverseStopper = data.ReverseStopper;
            // Cache registration needs the final OID, so it must follow SetOid.
            SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
            base.LoadData(data);
            if (IsResourceObject)
            {
                SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
            }
            UpdateObjectType(ObjectType.StopperInfo);
            // Runs before IsLoaded is set, so overrides still see the object as loading.
            OnLoadDataComplete(data);
            IsLoaded = true;
        }
    }

        /// <summary>
        /// Reloads the object from the server.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StopperInfo.Reload()");
            }
            for (
                int nRetryCnt = 0;
                nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCnt++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        // The server object is addressed by OID, parent and server object id
                        // together; all three must be current or the reload targets the wrong
                        // object.
                        var data = GetChannel().Reload(
                            OID,
                            ParentId,
                            ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    Logger.DoLog(
                        "StopperInfo.Reload(): Got exception!",
                        Logger.LogLevel.Error,
                        ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a value of PositionX.
        /// Dictates X coordinates at which a board will stop on the conveyer.  Default: 0.0
        /// </summary>
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(0)]
        [Documentation("Dictates X coordinates at which a board will stop on the conveyer." +
            "  Default: 0.0")]
        [Model(true)]
        public double PositionX
        {
            get
            {
                return _fieldPositionX;
            }
            set
            {
                // An unchanged value makes no server call and leaves no rollback entry. Equals on
                // double treats NaN as equal to NaN, so assigning NaN twice is also skipped.
                if (_fieldPositionX.Equals(value))
                {
                    return;
                }
                using (var ts = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (
                        int nRetryCnt = 0;
                        nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                        nRetryCnt++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                var channel = GetChannel();
                                // The server is updated before the local field; if the call
                                // throws, the field and rollback stack stay at the old value.
                                channel.set_PositionX(
                                    OID,
                                    ParentId,
                                    ServerObjectId,
                                    value);
                                // The old value is pushed for rollback before the field is
                                // overwritten; reversing these two lines would record the new
                                // value and make undo a no-op.
                                RollbackManager.Set(_fieldPositionX, PropertyId.StopperInfo_PositionX, this);
                                _fieldPositionX = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog(
                                "StopperInfo:double PositionX: Got exception!",
                                Logger.LogLevel.Error,
                                ex);
                            throw;
                        }
                    }
                    // As in the constructors, the scope is committed even if all retries ran out
                    // without setting the value.
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Gets a value of IsActive.
        /// </summary>
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(true)]
        [Documentation("Default: true")]
        [Model(true)]
        public bool IsActive
        {
            get
            {
                return _fieldIsActive;
            }
            set
            {
                // Same early exit as PositionX: no call and no rollback entry when the value is
                // unchanged.
                if (_fieldIsActive.Equals(value))
                {
                    return;
                }
                using (var ts = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (
                        int nRetryCnt = 0;
                        nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                        nRetryCnt++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                var channel = GetChannel();
                                channel.set_IsActive(
                                    OID,
                                    ParentId,
                                    ServerObjectId,
                                    value);
                                // The previous value must be recorded before assignment so undo
                                // restores it.
                                RollbackManager.Set(_fieldIsActive, PropertyId.StopperInfo_IsActive, this);
                                _fieldIsActive = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog(
                                "StopperInfo:bool IsActive: Got exception!",
                                Logger.LogLevel.Error,
                                ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Gets a value of ReverseStopper.
        /// States whether this stopper is a reverse stopper.
        /// </summary>
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(false)]
        [Documentation("States whether this stopper is a reverse stopper.")]
        [Model(true)]
        public bool ReverseStopper
        {
            get
            {
                return _fieldReverseStopper;
            }
            set
            {
                // Same early exit: equal values cause no server call and no rollback entry.
                if (_fieldReverseStopper.Equals(value))
                {
                    return;
                }
                using (var ts = new ProxyArch.TransactionScope(SessionInstance))
                {
                    for (
                        int nRetryCnt = 0;
                        nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                        nRetryCnt++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                            }
                            else
                            {
                                var channel = GetChannel();
                                channel.set_ReverseStopper(
                                    OID,
                                    ParentId,
                                    ServerObjectId,
                                    value);
                                // The previous value must be recorded before assignment so undo
                                // restores it.
                                RollbackManager.Set(_fieldReverseStopper, PropertyId.StopperInfo_ReverseStopper, this);
                                _fieldReverseStopper = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                        }
                        catch (System.Exception ex)
                        {
                            Logger.DoLog(
                                "StopperInfo:bool ReverseStopper: Got exception!",
                                Logger.LogLevel.Error,
                                ex);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Called to update the association id AID_StopperInfo
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StopperInfo.OnUpdatedAssociation()");
            }
            for (
                int nRetryCnt = 0;
                nRetryCnt < SessionInstance.MaxNumberOfRetryAttempts;
                nRetryCnt++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCnt);
                    }
                    else
                    {
                        // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(
                            OID,
                            ParentId,
                            ServerObjectId,
                            (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCnt, se, SessionInstance);
                }
                catch (System.Exception ex)
                {
                    Logger.DoLog(
                        "StopperInfo.OnUpdatedAssociation(): Got exception!",
                        Logger.LogLevel.Error,
                        ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the channel used to communicate with the service.
        /// </summary>
        /// <returns>the service channel.</returns>
        private ServiceContract GetChannel()
        {
            // The channel is looked up by the contract name and the session on every call, so each
            // attempt in a retry loop gets a channel from the session.
            return ServiceEndpoint.GetChannel<ServiceContract>(
                "IStopperInfo",
                SessionInstance);
        }

        /// <summary>
        /// Method to get the proxy instance. 
        /// This would return the proxy for the 
        /// underlying interface or service channel
        /// </summary>
        /// <returns>The objects proxy.</returns>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Process the create notification
        /// </summary>
        /// <param name="notificationCreate">The notification.</param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id is read but not used; all processing goes to the custom hook.
            var aid = (AssociationId)notificationCreate.AID_Int;
    
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Process the delete notification to delete the Oid of deleted subobject in the rollback stack.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">The OID of the deleted subobject.</param>
        /// <returns>True if the deleted subobject is referenced in the current object</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Process the update notification
        /// </summary>
        /// <param name="notificationUpdate">The notification.</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (var packet in notificationUpdate.Packets)
            {
                int nVersion = packet.Version;
                // Each packet names one property; unknown ids go to the custom hook, so a
                // notification can carry properties this class does not store.
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.StopperInfo_PositionX:
                        // Values are written through the versioned helper, so the packet version
                        // is passed along with the new value.
                        SetVersionAndUpdate<double>(PropertyId.StopperInfo_PositionX,
                            nVersion,
                            ref _fieldPositionX,
                            (double)packet.NewValue);
                        break;
                    case PropertyId.StopperInfo_IsActive:
                        SetVersionAndUpdate<bool>(PropertyId.StopperInfo_IsActive,
                            nVersion,
                            ref _fieldIsActive,
                            (bool)packet.NewValue);
                        break;
                    case PropertyId.StopperInfo_ReverseStopper:
                        SetVersionAndUpdate<bool>(PropertyId.StopperInfo_ReverseStopper,
                            nVersion,
                            ref _fieldReverseStopper,
                            (bool)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Finds an object in containment hierarchy.
        /// 
        /// Note that if the object is not loaded it will load it automatically with out lazy
        /// loading. It only iterates into one level of the containment children.
        /// 
        /// For your safety this function should only be called when you know the object is
        /// local to the process. This is one of hidden little trap that might change the
        /// performance of your application.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>The object if found; otherwise, null</returns>
        public override IObject FindObject(int nOid)
        {
            IObject objectFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StopperInfo[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                objectFound = InternalFindObject(nOid);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.FindObject(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
            finally
            {
                // Runs on success and failure; after an exception objectFound is still null, so a
                // "did not find" line is logged before the exception propagates.
                if (objectFound != null)
                {
                    Logger.DoLog(
                        "StopperInfo[{2}].FindObject({0}) found object type: {1}",
                        nOid,
                        objectFound.GetType().Name,
                        OID);
                }
                else
                {
                    Logger.DoLog(
                        "StopperInfo[{1}].FindObject({0}) did not find Object",
                        nOid,
                        OID);
                }
            }
            return objectFound;
        }

        /// <summary>
        /// Finds an object in containment hierarchy.
        /// 
        /// This version will fetch the object and populate it by calling the base class 
        /// on_FindObjectDeep with bReturnObjectIfNotSubObject being true.
        /// 
        /// Note that if the object is not loaded it will load it automatically with out lazy
        /// loading.
        /// 
        /// For your safety this function should only be called when you know the object is
        /// local to the process. This is one of hidden little trap that might change the
        /// performance of your application.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>The object if found; otherwise, null</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objectFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StopperInfo[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                objectFound = InternalFindObjectDeep(nOid);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.FindObjectDeep(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
            finally
            {
                if (objectFound != null)
                {
                    Logger.DoLog(
                        "StopperInfo[{2}].FindObjectDeep({0}) found object type: {1}",
                        nOid,
                        objectFound.GetType().Name,
                        OID);
                }
                else
                {
                    Logger.DoLog(
                        "StopperInfo[{1}].FindObjectDeep({0}) did not find Object",
                        nOid,
                        OID);
                }
            }
            return objectFound;
        }

        /// <summary>
        /// Get all the child server object
        /// 
        /// Note that if the object is not loaded it will load it automatically with out lazy
        /// loading. It only iterates into one level of the containment children.
        /// 
        /// For your safety this function should only be called when you know the object is
        /// local to the process. This is one of hidden little trap that might change the
        /// performance of your application.
        /// 
        /// The dictServerObjects is needed to eliminate duplicate server added to the hashtable
        /// since child object can have the same parent.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Indicates to add only loaded children in list.</param>
        /// <param name="nHierarchyLevel">The hierarchy level.</param>
        /// <param name="dictServerObjects">List of all child server objects.</param>
        public override void GetChildServerObjects(
            bool bOnlyIncludeLoaded,
            int nHierarchyLevel,
            Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before the try so the finally block can safely read Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(
                    "Starting StopperInfo[{2}]:GetChildServerObjects({0},{1})",
                    bOnlyIncludeLoaded,
                    nHierarchyLevel,
                    OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.GetChildServerObjects(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
            finally
            {
                Logger.DoLog(
                    "StopperInfo[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
                    bOnlyIncludeLoaded,
                    nHierarchyLevel,
                    OID,
                    dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Get all subObjects
        /// The childObjects is needed to eliminate duplicate server added to the list
        /// since child object can have the same parent.
        /// </summary>
        /// <param name="childObjects">List of all child objects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.GetChildSubObjects(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
        }

        /// <summary>
        /// Finds an object in containment hierarchy.
        /// 
        /// Note that if the object is not loaded it will load it automatically with out lazy
        /// loading. It only iterates into one level of the containment children.
        /// 
        /// For your safety this function should only be called when you know the object is
        /// local to the process. This is one of hidden little trap that might change the
        /// performance of your application.
        /// </summary>
        /// <param name="nServerObjectId">The id of the object to find.</param>
        /// <returns>The object if found; otherwise, null</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objectFound = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting StopperInfo[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                objectFound = InternalFindServerObject(nServerObjectId);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.FindServerObject(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
            finally
            {
                if (objectFound != null)
                {
                    Logger.DoLog(
                        "StopperInfo[{2}].FindServerObject({0}) found object type: {1}",
                        nServerObjectId,
                        objectFound.GetType().Name,
                        OID);
                }
                else
                {
                    Logger.DoLog(
                        "StopperInfo[{1}].FindServerObject({0}) did not find Object",
                        nServerObjectId,
                        OID);
                }
            }
            return objectFound;
        }

        /// <summary>
        /// Check whether this object is referenced from object connection regardless
        /// of containment hierarchy.
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param>
        /// <returns>True if the object is referenced; otherwise, false;</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog(
                    "Starting StopperInfo[{1}]:IsReferencedInHierarchy({0})",
                    nOid,
                    OID);
            }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.IsReferencedInHierarchy(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
            finally
            {
                Logger.DoLog(
                    "StopperInfo[{2}].IsReferencedInHierarchy({0}) returning: {1}",
                    nOid,
                    result,
                    OID);
            }
            return result;
        }

        /// <summary>
        /// Undo the last action.
        /// </summary>
        /// <param name="operation">The undo operation to perform.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is applied; an operation is expected to
            // hold one property per entry.
            UndoProperty property = operation[0];
            PropertyId nPropertyId = property.Id;
            object objValue = property.Value;
            switch (nPropertyId)
            {
                case PropertyId.StopperInfo_PositionX:
                    Logger.DoLog(
                        "Object [" +
                        ObjectTypeName + "] OID [" +
                        OID + "] PropertyId [" +
                        nPropertyId + "] Value ] [" +
                        _fieldPositionX +
                        "] Orig Value = [" + objValue + "].", "Undo");
                    // The current value is swapped into objValue, so undo and redo are the same
                    // swap. objValue is a local, though, so the swapped value is not handed back
                    // to the caller.
                    object valuePositionX = _fieldPositionX;
                    // The cast unboxes and requires the stored value to be exactly a double, which
                    // is what the setter records.
                    _fieldPositionX = (double)objValue;
                    objValue = valuePositionX;
                    break;
                case PropertyId.StopperInfo_IsActive:
                    Logger.DoLog(
                        "Object [" +
                        ObjectTypeName + "] OID [" +
                        OID + "] PropertyId [" +
                        nPropertyId + "] Value ] [" +
                        _fieldIsActive.ToString() +
                        "] Orig Value = [" + objValue + "].", "Undo");
                    object valueIsActive = _fieldIsActive;
                    _fieldIsActive = (bool)objValue;
                    objValue = valueIsActive;
                    break;
                case PropertyId.StopperInfo_ReverseStopper:
                    Logger.DoLog(
                        "Object [" +
                        ObjectTypeName + "] OID [" +
                        OID + "] PropertyId [" +
                        nPropertyId + "] Value ] [" +
                        _fieldReverseStopper.ToString() +
                        "] Orig Value = [" + objValue + "].", "Undo");
                    object valueReverseStopper = _fieldReverseStopper;
                    _fieldReverseStopper = (bool)objValue;
                    objValue = valueReverseStopper;
                    break;
                default:
                    // Property ids not owned by this class are passed to the custom hook.
                    objValue = OnCustomUndo(nPropertyId, objValue);
                    break;
            }
            property.Value = objValue;
        }

        /// <summary>
        /// Finds an object in containment hierarchy.
        /// 
        /// This method shouldn't be used from outside this library.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>The object we are searching for if found; otherwise, null</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this object's own OID ends the search before any child is visited.
                if (OID == nOid)
                {
                    return this;
                }
                IObject foundObject = null;
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.InternalFindObject(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
        }

        /// <summary>
        /// Finds an object in containment hierarchy.
        /// 
        /// This version will fetch the object and populate it by calling the base class 
        /// on_FindObjectDeep with bReturnObjectIfNotSubObject being true.
        /// 
        /// This method shouldn't be used from outside this library.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>The object we are searching for if found; otherwise, null</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject foundObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.InternalFindObjectDeep(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
        }

        /// <summary>
        /// Finds an object in containment hierarchy.
        /// 
        /// This method shouldn't be used from outside this library.
        /// </summary>
        /// <param name="nServerObjectId">The id of the object to find.</param>
        /// <returns>The object we are searching for if found; otherwise, null</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject = null;
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.InternalFindServerObject(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
        }

        /// <summary>
        /// Get all the child server object
        /// 
        /// This method shouldn't be used from outside this library.
        /// 
        /// The dictServerObjects is needed to eliminate duplicate server added to the hashtable
        /// since child object can have the same parent.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Indicates to add only loaded children in list.</param>
        /// <param name="nHierarchyLevel">The hierarchy level.</param>
        /// <param name="dictServerObjects">List of all child server objects.</param>
        public override void InternalGetChildServerObjects(
            bool bOnlyIncludeLoaded,
            int nHierarchyLevel,
            Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised here, so children are reported one level below the level the
                // caller passed in.
                nHierarchyLevel++;
    
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.InternalGetChildServerObjects(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
        }

        /// <summary>
        /// Get all subObjects
        /// 
        /// This method shouldn't be used from outside this library.
        /// 
        /// The childObjects is needed to eliminate duplicate server added to the list
        /// since child object can have the same parent.
        /// </summary>
        /// <param name="childObjects">List of all child objects.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is always added first, before its sub-objects, without a duplicate
                // check.
                childObjects.Add(this);
    
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.InternalGetChildSubObjects(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
        }

        /// <summary>
        /// Internal method to check whether this object is referenced from object
        /// connection regardless of containment hierarchy.
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param>
        /// <returns>True if the object is referenced; otherwise, false;</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // An object counts as referencing itself.
                if (OID == nOid)
                {
                    return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (System.Exception ex)
            {
                Logger.DoLog(
                    "StopperInfo.InternalIsReferencedInHierarchy(): Got exception!",
                    Logger.LogLevel.Error,
                    ex);
                throw;
            }
        }
    }
}
