/*
 * Keeps a client-side copy of a fiducial barcode filter's four values (start and stop strings,
 * offset and length integers) and forwards changes to them to a service channel obtained per
 * session from SessionManager. Constructors and Reload get data from the channel, or take it from
 * a parent or a notification, and feed it through LoadData, which assigns the OID, fills the
 * fields and registers the object in the session's ObjectCache. Each channel call goes through the
 * same retry loop: check that the session is alive, call the channel, mark the service alive, and
 * pass communication and socket errors to ReliableChannelHelper, while any other exception is
 * logged and rethrown. Property setters record the old value with RollbackManager, Undo swaps it
 * back, and ProcessUpdateNotification applies server-pushed changes through versioned updates. The
 * find and child-collection methods check this object itself and then delegate to overridable
 * On... hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.ServiceModel;
    using System.Collections.Generic;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;

    using System.Runtime.Serialization;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Sealed, serializable proxy whose own state is the four fields below, alongside the OID,
    /// parent and association id handled through NonServerObjectBase. IDeserializationCallback lets
    /// it rebind to a session after binary deserialization, IProxy exposes its channel, and IUndo
    /// lets recorded property changes be reversed.
    /// </summary>
    [Serializable()]
    public sealed class FiducialBarcodeFilter :NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// Cached copy of the start sequence. It is empty until LoadData copies the server value,
        /// and later changes only through the Start setter after the server accepts a value,
        /// through update notifications, or through Undo.
        /// </summary>
        private string _fieldStart = "";
        /// <summary>
        /// Cached stop sequence, with the same life cycle as the start field.
        /// </summary>
        private string _fieldStop = "";
        /// <summary>
        /// Cached offset, zero until loaded; the same write paths apply as for the string fields.
        /// </summary>
        private int _fieldOffset = 0;
        /// <summary>
        /// Cached length, zero until loaded; objects built by the association-only constructor keep
        /// this default until a notification or Reload fills it.
        /// </summary>
        private int _fieldLength = 0;

        /// <summary>
        /// Constructor (With Parameters)
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialBarcodeFilter(ProxyArch.Session session) if you are connecting to more than one adapter.",false)]
        public FiducialBarcodeFilter(string strStart, string strStop, int? nOffset, int? nLength)
        {
            // Entry is logged only at debug level, while the error path below logs regardless of
            // level.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter(strStart,strStop,nOffset,nLength)");
            }

            // The transaction scope wraps the whole retry loop, so creation is committed once
            // after the loop rather than once per attempt. If an exception is rethrown, the using
            // block disposes the scope without Commit having been called.
            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                // Within this loop the counter changes only through the ReliableChannelHelper
                // calls that take it by reference, so the number of attempts is decided there.
                int tryIndex = 0;

                while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the session is marked dead and is not initializing, no channel call
                        // is made: ForceCheckAlive receives the counter and continue re-tests the
                        // retry limit. While initializing, the call goes ahead even if the service
                        // is not yet marked alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                            continue;
                        }
                        // A fresh contract object is built on each attempt. Only non-null strings
                        // and nullable ints that have a value are copied in, so omitted arguments
                        // keep whatever the contract type starts with.
                        Contracts.Data.Business.Objects.FiducialBarcodeFilter createData = new Contracts.Data.Business.Objects.FiducialBarcodeFilter();
                        if (strStart != null)
                        {
                            createData.Start = strStart;
                        }
                        if (strStop != null)
                        {
                            createData.Stop = strStop;
                        }
                        if (nOffset.HasValue)
                        {
                            createData.Offset = nOffset.Value;
                        }
                        if (nLength.HasValue)
                        {
                            createData.Length = nLength.Value;
                        }
                        // The server returns the created object's data, and LoadData turns it into
                        // this proxy's OID and field values. The service is marked alive only
                        // after this round trip succeeds, and break ends the retries.
                        LoadData(GetChannel().CreateWithInitialData(createData));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication and socket failures are not rethrown here. The helper
                        // receives the counter by reference, and the loop condition then decides
                        // whether another attempt follows.
                        ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // Any other exception is logged at error level and rethrown unchanged,
                        // which ends the loop and skips Commit.
                        Logger.DoLog("FiducialBarcodeFilter(string strStart,string strStop,int? nOffset,int? nLength): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                // Commit is reached only when the loop is left normally, never while an exception
                // is propagating.
                transaction.Commit();
            }
        }



        /// <summary>
        /// Constructor (With Parameters)
        /// </summary>
        public FiducialBarcodeFilter(string strStart, string strStop, int? nOffset, int? nLength, Session session):base(session)
        {
            // Same create-with-initial-data flow as the constructor above, except that
            // SessionInstance here is the session passed to the base constructor.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter(strStart,strStop,nOffset,nLength)");
            }

            using (TransactionScope transaction = new TransactionScope(SessionInstance))
            {
                int tryIndex = 0;

                while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                            continue;
                        }
                        // As above, the contract is rebuilt on every attempt, so a retry after a
                        // failed call sends the same arguments again.
                        Contracts.Data.Business.Objects.FiducialBarcodeFilter createData = new Contracts.Data.Business.Objects.FiducialBarcodeFilter();
                        if (strStart != null)
                        {
                            createData.Start = strStart;
                        }
                        if (strStop != null)
                        {
                            createData.Stop = strStop;
                        }
                        if (nOffset.HasValue)
                        {
                            createData.Offset = nOffset.Value;
                        }
                        if (nLength.HasValue)
                        {
                            createData.Length = nLength.Value;
                        }
                        LoadData(GetChannel().CreateWithInitialData(createData));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        // The logged signature differs from the other constructor's so the two
                        // paths can be told apart in the log.
                        Logger.DoLog("FiducialBarcodeFilter(string strStart,string strStop,int? nOffset,int? nLength, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }

                transaction.Commit();
            }
        }



        /// <summary>
        /// Runs after binary deserialization has restored the fields. The proxy has no live session
        /// yet, so it adopts Session.InitializingSessionForDeserialization before anything reads
        /// SessionInstance.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // A resource object is entered in the session's static non-server cache under its OID
            // so lookups find this deserialized instance; the null check skips registration when
            // no session was assigned.
            if ((this._session != null) && this.IsResourceObject)
            {
                this._session.ObjectCache.AddStaticNonServer(this.OID, this);
            }

            // Parent links are restored last, after the session and the cache entry.
            this.SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Constructor (No Parameters)
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialBarcodeFilter(ProxyArch.Session session) if you are connecting to more than one adapter.",false)]
        public FiducialBarcodeFilter()
        {
            // Unlike the parameterized constructors, the two no-argument ones open no
            // TransactionScope. The object is created with server defaults through Create and
            // loaded from the returned data.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter()");
            }

            int tryIndex = 0;

            while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                        continue;
                    }
                    // Create takes no data, so every field comes from what the server returns.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("FiducialBarcodeFilter(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }



        /// <summary>
        /// Constructor (No Parameters)
        /// </summary>
        public FiducialBarcodeFilter(Session session):base(session)
        {
            // Session-bound form of the constructor above, with the same retry loop and exception
            // handling.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter()");
            }

            int tryIndex = 0;

            while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                        continue;
                    }
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("FiducialBarcodeFilter(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }




        /// <summary>
        /// Used when a parent already holds the data for this sub-object, so no server call is
        /// made. The parent link is set with true, unlike the other internal constructors, then the
        /// data is loaded, and the object is added to the parent's sub-object cache last, once it
        /// is populated.
        /// </summary>
        internal FiducialBarcodeFilter(Contracts.Data.Business.Objects.FiducialBarcodeFilter data, IObject parent, Session session) : base(session)
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as above for an associated object, but SetParent gets false, and _aid is taken from
        /// the argument after LoadData has run.
        /// </summary>
        internal FiducialBarcodeFilter(Contracts.Data.Business.Objects.FiducialBarcodeFilter data, IObject parent, AssociationId aid, Session session):base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a creation notification instead of a server call. The base
        /// constructor receives the notification, the object type is fixed, and any update bundled
        /// with it is applied before the object is marked loaded and cached.
        /// </summary>
        internal FiducialBarcodeFilter(IObject parent, NotificationCreateSubObject notificationCreate, Session session):base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FiducialBarcodeFilter);

            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // IsLoaded is set directly because LoadData never runs on this path.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }


        /// <summary>
        /// Creates an empty, already-loaded proxy for an association. Its fields keep their
        /// defaults (empty strings and zero) until a notification or Reload fills them.
        /// </summary>
        internal FiducialBarcodeFilter(IObject parent, AssociationId aid, Session session):base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.FiducialBarcodeFilter);
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point for base-class code that holds untyped contract data. Anything other than a
        /// FiducialBarcodeFilter contract, including null, is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.FiducialBarcodeFilter typedData = data as Contracts.Data.Business.Objects.FiducialBarcodeFilter;
            if (typedData != null)
            {
                LoadData(typedData);
            }
        }

        /// <summary>
        /// Copies contract data into the proxy under LockObject so that two loads of the same
        /// object cannot interleave.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.FiducialBarcodeFilter data)
        {
            lock (LockObject)
            {
                //Do not allow the client to Load the Resource Object more than once. Once is enough determine all static resource object properties.
                if (IsLoaded && IsResourceObject)
                    return;

                // Logged regardless of level, unlike the debug-gated entry logs. Data must not be
                // null, since data.OID is read here.
                Logger.DoLog("Loading FiducialBarcodeFilter with OID: {0}", data.OID);
                // IsLoaded stays false for the rest of the load. If any step below throws, it is
                // left false, so a resource object can still be loaded later.
                IsLoaded = false;

                // Negative OIDs in the incoming data are looked up in SessionInstance.MapOids and
                // replaced when a mapping exists. For example, data.OID = -4 with MapOids[-4] =
                // 1250 gives both the proxy and the data 1250, while an unmapped -4 is kept as it
                // is. Non-negative OIDs skip the lookup.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // The contract object itself is changed, so the caller's data instance
                        // also carries the mapped OID afterwards, and so does the data passed to
                        // base.LoadData.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // The OID is set before the cache registrations below, which are keyed by it.
                SetOid(data.OID);

                // Values are copied as received, without null or range checks, so a null Start or
                // Stop from the server stays null here.
                _fieldStart = data.Start;
                _fieldStop = data.Stop;
                _fieldOffset = data.Offset;
                _fieldLength = data.Length;

                // Registered as newly created under the final OID on every load, including
                // reloads.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base class receives the same data, with its OID already mapped, after this
                // class's fields are filled.
                base.LoadData(data);

                // Resource objects also go into the static cache. Together with the early return
                // above, this means only their first completed load sets their values.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                this.UpdateObjectType(ObjectType.FiducialBarcodeFilter);

                // OnLoadDataComplete runs while the lock is still held and before IsLoaded becomes
                // true, so code in that hook sees the object as not yet loaded.
                this.OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }


        /// <summary>
        /// Fetches current server data by OID, ParentId and ServerObjectId and passes it to
        /// LoadData. For a resource object that is already loaded, LoadData returns early, so the
        /// round trip leaves the fields unchanged.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter.Reload()");
            }

            int tryIndex = 0;

            while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                        continue;
                    }
                    Contracts.Data.Business.Objects.FiducialBarcodeFilter createData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(createData);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("FiducialBarcodeFilter.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }



        /// <summary>
        /// The range, default and documentation attributes are metadata. The setter below does no
        /// length or range check of its own and passes any value to the server.
        /// </summary>
        [RangeValue(200)]
        [System.ComponentModel.DefaultValue("")]
        [Documentation("Start sequence")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public string Start
        {
            get { return _fieldStart; }
            set
            {
                // The static string.Equals compares ordinally and treats two nulls as equal, so
                // assigning the same text again costs no server call, no rollback entry and no
                // transaction.
                if (string.Equals(_fieldStart, value))
                    return;

                // Each real change runs in its own TransactionScope around the retry loop.
                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    int tryIndex = 0;
                    while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                                continue;
                            }
                            // The server is called first, and only after it returns is the old
                            // value handed to RollbackManager and the field overwritten. If the
                            // call throws, neither the rollback record nor the local value
                            // changes, so a retry starts from the same state.
                            GetChannel().set_Start(OID, ParentId, ServerObjectId, value);
                            // The recorded value is the one being replaced, tagged with
                            // FiducialBarcodeFilter_Start, which is the id Undo switches on to
                            // restore it.
                            RollbackManager.Set(_fieldStart, PropertyId.FiducialBarcodeFilter_Start, this);
                            _fieldStart = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("FiducialBarcodeFilter:string Start: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        [RangeValue(200)]
        [System.ComponentModel.DefaultValue("")]
        [Documentation("Stop sequence")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public string Stop
        {
            get { return _fieldStop; }
            set
            {
                // Mirrors Start for the stop sequence: the same equality shortcut, server-first
                // order, and rollback record under FiducialBarcodeFilter_Stop.
                if (string.Equals(_fieldStop, value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    int tryIndex = 0;
                    while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                                continue;
                            }
                            // Nothing local changes until set_Stop returns without throwing.
                            GetChannel().set_Stop(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldStop, PropertyId.FiducialBarcodeFilter_Stop, this);
                            _fieldStop = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("FiducialBarcodeFilter:string Stop: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        [RangeValue(0, 200)]
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Offset")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public int Offset
        {
            get { return _fieldOffset; }
            set
            {
                // int.Equals is an exact comparison, so assigning the current offset makes no
                // server call.
                if (_fieldOffset.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    int tryIndex = 0;
                    while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                                continue;
                            }
                            // For example, changing Offset from 3 to 7 calls set_Offset with 7,
                            // records 3 for rollback, and then stores 7.
                            GetChannel().set_Offset(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldOffset, PropertyId.FiducialBarcodeFilter_Offset, this);
                            _fieldOffset = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("FiducialBarcodeFilter:int Offset: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        [RangeValue(0, 200)]
        [System.ComponentModel.DefaultValue(0)]
        [Documentation("Length")]
        [Model(true)]
        [PropertyStereoType(Architecture.Types.PropertyType.Primitive)]
        public int Length
        {
            get { return _fieldLength; }
            set
            {
                // Same shortcut as Offset: an unchanged length opens no transaction.
                if (_fieldLength.Equals(value))
                    return;

                using (TransactionScope transaction = new TransactionScope(SessionInstance))
                {
                    int tryIndex = 0;
                    while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                                continue;
                            }
                            // For example, changing Length from 0 to 12 sends 12 first, then
                            // records 0 under FiducialBarcodeFilter_Length, then stores 12.
                            GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldLength, PropertyId.FiducialBarcodeFilter_Length, this);
                            _fieldLength = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("FiducialBarcodeFilter:int Length: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Tells the server that this object's association changed by sending the current _aid.
        /// Unlike the setters, it opens no transaction and changes no local field.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter.OnUpdatedAssociation()");
            }

            int tryIndex = 0;

            while (tryIndex < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref tryIndex);
                        continue;
                    }
                    // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref tryIndex, ex, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("FiducialBarcodeFilter.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }


        /// <summary>
        /// The channel is looked up by contract name for the current session on every call, so each
        /// attempt in a retry loop gets it again instead of reusing a reference stored here.
        /// </summary>
        private IFiducialBarcodeFilter GetChannel()
        {
            return SessionManager.GetChannel<IFiducialBarcodeFilter>("IFiducialBarcodeFilter", SessionInstance);
        }

        /// <summary>
        /// IProxy exposes the same per-session channel as an untyped object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }




        /// <summary>
        /// This class applies creation notifications only through the customizable hook.
        /// </summary>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            this.OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// The hook's result is returned unchanged; this class adds no sub-object deletion logic of
        /// its own.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Applies server-pushed property changes one packet at a time, in the order received.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket instance in notificationUpdate.Packets)
            {

                int version = instance.Version;

                // PropertyId_Int is cast to the PropertyId enum. Each of the four known ids
                // updates its field through SetVersionAndUpdate with the packet's version, and the
                // field is passed by reference so that helper decides whether to overwrite it.
                switch ((PropertyId)instance.PropertyId_Int)
                {
                    case PropertyId.FiducialBarcodeFilter_Start:
                        // NewValue is cast directly, so a packet whose boxed value is not a
                        // string, or below not exactly an int, throws InvalidCastException, and
                        // the packets after it are not processed.
                        SetVersionAndUpdate<string>(PropertyId.FiducialBarcodeFilter_Start, version, ref _fieldStart, (string)(instance.NewValue));
                        break;
                    case PropertyId.FiducialBarcodeFilter_Stop:
                        SetVersionAndUpdate<string>(PropertyId.FiducialBarcodeFilter_Stop, version, ref _fieldStop, (string)(instance.NewValue));
                        break;
                    case PropertyId.FiducialBarcodeFilter_Offset:
                        SetVersionAndUpdate<int>(PropertyId.FiducialBarcodeFilter_Offset, version, ref _fieldOffset, (int)(instance.NewValue));
                        break;
                    case PropertyId.FiducialBarcodeFilter_Length:
                        SetVersionAndUpdate<int>(PropertyId.FiducialBarcodeFilter_Length, version, ref _fieldLength, (int)(instance.NewValue));
                        break;

                    // Ids this class does not own go to OnCustomProcessUpdateNotification instead
                    // of being dropped.
                    default:
                        this.OnCustomProcessUpdateNotification(instance);
                        break;
                }
            }
        }


        /// <summary>
        /// Public lookup wrapper: it delegates to InternalFindObject, logs and rethrows any
        /// failure, and logs the outcome in finally. After an exception result is still null, so
        /// the finally block logs "did not find" before the rethrow leaves.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("FiducialBarcodeFilter[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialBarcodeFilter[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return result;
        }


        /// <summary>
        /// Same wrapper pattern around InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("FiducialBarcodeFilter[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialBarcodeFilter[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return result;
        }


        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check sits outside the try, so the finally block, which reads
            // dictServerObjects.Count, never runs with a null dictionary.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The logged count is the dictionary's total size, including entries that were
                // present before this call.
                Logger.DoLog("FiducialBarcodeFilter[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
                             bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Validates the list and delegates; unlike the other wrappers, this one logs only on
            // failure.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }



        /// <summary>
        /// Wrapper around InternalFindServerObject with the same logging pattern as FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject result = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("FiducialBarcodeFilter[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("FiducialBarcodeFilter[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return result;
        }


        /// <summary>
        /// The boolean result is logged in finally, so after an exception the logged value is
        /// false.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting FiducialBarcodeFilter[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("FiducialBarcodeFilter[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            return result;
        }

        /// <summary>
        /// Reverses one recorded property change by reading only operation[0]. The recorded value
        /// is swapped with the current field, and the field's value before the swap is written back
        /// into undoProperty.Value, so applying the same operation again redoes the change.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            object value = undoProperty.Value;
            // Only the local field changes; no channel call is made here.
            switch (propertyId)
            {
                case PropertyId.FiducialBarcodeFilter_Start:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldStart + "] Orig Value = [" + value + "].", "Undo");
                    // The current value is kept in a local before being overwritten, so it can
                    // become the new record value.
                    object origValue_FiducialBarcodeFilter_Start = _fieldStart;
                    _fieldStart = (string)value;
                    value = origValue_FiducialBarcodeFilter_Start;
                    break;
                case PropertyId.FiducialBarcodeFilter_Stop:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldStop + "] Orig Value = [" + value + "].", "Undo");
                    object origValue_FiducialBarcodeFilter_Stop = _fieldStop;
                    _fieldStop = (string)value;
                    value = origValue_FiducialBarcodeFilter_Stop;
                    break;
                case PropertyId.FiducialBarcodeFilter_Offset:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffset + "] Orig Value = [" + value + "].", "Undo");
                    object origValue_FiducialBarcodeFilter_Offset = _fieldOffset;
                    // For example, with _fieldOffset = 9 and a recorded 4, the field becomes 4 and
                    // the record then holds 9. (int)value unboxes, so the record must hold a boxed
                    // int.
                    _fieldOffset = (int)value;
                    value = origValue_FiducialBarcodeFilter_Offset;
                    break;
                case PropertyId.FiducialBarcodeFilter_Length:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLength + "] Orig Value = [" + value + "].", "Undo");
                    object origValue_FiducialBarcodeFilter_Length = _fieldLength;
                    _fieldLength = (int)value;
                    value = origValue_FiducialBarcodeFilter_Length;
                    break;
                default:
                    // Unknown ids go to OnCustomUndo, whose return value becomes the new record
                    // value, following the same swap contract.
                    value = this.OnCustomUndo(propertyId, value);
                    break;
            }
            // Writing the swapped value back is what lets the record serve for redo.
            undoProperty.Value = value;

        }


        /// <summary>
        /// Checks this object's own OID first, then asks OnInternalFindObject; a null from the hook
        /// means not found.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject result = null;

                result = OnInternalFindObject(nOid);

                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Same self-check for the deep lookup; how far the search goes below this object is left
        /// to OnInternalFindObjectDeep.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject result = null;
                if (OID == nOid)
                {
                    return this;
                }

                result = OnInternalFindObjectDeep(nOid);

                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }




        /// <summary>
        /// No comparison with this object's own id is made; the result comes entirely from
        /// OnInternalFindServerObject.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {

                IObject result = null;

                result = OnInternalFindServerObject(nServerObjectId);

                return result;
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // nHierarchyLevel is a value parameter, so only the hook sees the increment: a
                // caller passing 2 keeps its own variable at 2 while the hook receives 3.
                nHierarchyLevel++;

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its hook runs, so the list holds it ahead of
                // anything the hook adds.
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);

            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match with this object's own OID counts as referenced without consulting the
                // hook.
                if (OID == nOid)
                {
                    return true;
                }


                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("FiducialBarcodeFilter.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
    }

}
