namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Net.Sockets;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.ComponentModel.Design.Serialization;
    using System.IO;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using SiplaceBizContracts=Cyretix.As.Oib.SiplacePro.Contracts.Service.Business;
    using SrvContracts=Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture;
    
    using ProxyArch=Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using ProxyBiz=Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
    
    
    
    using ProxyBizTypes=Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using ProxyTypes=Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using DataContractArch=Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
    using DataContractNotification=Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using DataContractBizClasses=Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    
    
    

    
    [Serializable()]
    public sealed class Segment : 
            NonServerObjectBase,
            IDeserializationCallback,
            ProxyArch.Interfaces.IProxy,
            ProxyArch.Interfaces.IUndo
    {
        
        /// <summary>
        /// Resolved nozzle type object. Null means either that no nozzle type is assigned or that
        /// the OID in _fieldNozzleTypeId has not been turned into an object yet; LoadData clears
        /// it, and the NozzleType getter and the deep lookup methods fill it on demand.
        /// </summary>
        private NozzleType _fieldNozzleType;
        
        /// <summary>
        /// Copied from the data contract's SegmentPosition in OnLoadDataSpecialMappings; no setter
        /// or notification case in this class changes it.
        /// </summary>
        private int _fieldSegmentPosition = 0;
        
        /// <summary>
        /// Local copy of the segment index, written by LoadData, the SegmentIndex setter, update
        /// notifications and Undo; reads of SegmentIndex never reach the server.
        /// </summary>
        private int _fieldSegmentIndex = 0;
        
        /// <summary>
        /// Holds the OID of the assigned nozzle type; the code writes 0 here when the nozzle type
        /// is cleared. Its IsLoaded flag decides whether the getter and the lookups may build the
        /// NozzleType object from it.
        /// </summary>
        private readonly ProxyArch.Objects.Coupler _fieldNozzleTypeId = new ProxyArch.Objects.Coupler();

        /// <summary>
        /// Creates the segment on the server with an optional initial index and nozzle type. This
        /// overload takes no session and calls the parameterless base constructor, so every call
        /// uses whatever SessionInstance the base class supplies.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Segment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Segment(int? nSegmentIndex, NozzleType objNozzleType) 
                : 
                    base() 
        {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment(nSegmentIndex,objNozzleType==null?0:objNozzleType.OID)");
            }
            // The create call runs inside a transaction scope. Commit runs once the loop ends,
            // whether through break after a successful create or through reaching the retry limit;
            // a rethrown exception leaves the using block without reaching Commit.
            using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance)) {
                int nRetryLoop = 0;
                // nRetryLoop is passed by reference to the helper calls, which is how the attempt
                // count changes; the loop ends only through break after a successful call, through
                // the counter reaching MaxNumberOfRetryAttempts, or through a rethrown exception.
                while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        // When the session reports the service as down and is not initializing, no
                        // request is sent on this pass; the helper is asked to check liveness
                        // instead and the loop tries again.
                        if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                        } else {
                            DataContractBizClasses.Segment dataSegment = new  DataContractBizClasses.Segment();
                            // A null index or nozzle type leaves that contract field at the value
                            // the data contract starts with. Only the nozzle type's OID is sent,
                            // not the object itself.
                            if (nSegmentIndex.HasValue) {
                                dataSegment.SegmentIndex = nSegmentIndex.Value;
                            }
                            if (objNozzleType != null) {
                                dataSegment.NozzleType = objNozzleType.OID;
                            }
                            // The server answers with the created segment as a data contract, and
                            // LoadData copies its OID, index, nozzle type OID and other mapped
                            // values into this proxy.
                            LoadData(GetChannel().CreateWithInitialData(dataSegment));
                            // A successful round trip marks the service as alive, so later calls
                            // go straight to the request instead of running the liveness check
                            // first.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce) {
                        // Communication and socket failures do not end the loop; the helper
                        // receives the counter and the exception and the next pass tries again.
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                    }
                    catch (SocketException se) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                    }
                    catch (Exception e) {
                        // Any other exception is logged and rethrown without retrying, which also
                        // skips the Commit below.
                        Logger.DoLog("Segment(int? nSegmentIndex,ProxyBiz.NozzleType objNozzleType): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        /// Same create sequence as the overload without a session, but bound to the given session,
        /// so the channel and the caches used are that session's.
        /// </summary>
        public Segment(
                    int? nSegmentIndex, 
                    NozzleType objNozzleType, 
                    ProxyArch.Objects.Session session) 
                :
                    base(session) 
        {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment(nSegmentIndex,objNozzleType==null?0:objNozzleType.OID)");
            }
            using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance)) {
                int nRetryLoop = 0;
                while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                        } else {
                            DataContractBizClasses.Segment dataSegment = new  DataContractBizClasses.Segment();
                            if (nSegmentIndex.HasValue) {
                                dataSegment.SegmentIndex = nSegmentIndex.Value;
                            }
                            if (objNozzleType != null) {
                                dataSegment.NozzleType = objNozzleType.OID;
                            }
                            LoadData(GetChannel().CreateWithInitialData(dataSegment));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                    }
                    catch (SocketException se) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("Segment(int? nSegmentIndex,ProxyBiz.NozzleType objNozzleType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        /// Creates the segment with an index, nozzle type and segment info. Unlike most other
        /// loops, this one and the session overload below test only IsServiceAlive, so a session
        /// that is initializing but not marked alive gets a liveness check instead of the create;
        /// neither sets IsServiceAlive after success.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Segment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Segment(int? nSegmentIndex, NozzleType objNozzleType, ProxyBizTypes.SegmentInfo? objSegmentInfo) 
                : 
                    base() 
        {
            // These fields are reset before any server call; LoadData later overwrites the index
            // from the server's answer.
            this._fieldSegmentPosition = 0;
            this._fieldSegmentIndex = 0;
            this._fieldNozzleTypeId = new ProxyArch.Objects.Coupler();
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment(nSegmentIndex,objNozzleType==null?0:objNozzleType.OID,(DataContractBizTypes.SegmentInfo)(int)objSegmentInfo)");
            }
            using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance)) {
                int nRetryLoop = 0;
                while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!(SessionInstance.IsServiceAlive)) {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                        } else {
                            DataContractBizClasses.Segment dataSegment = new  DataContractBizClasses.Segment();
                            if (nSegmentIndex.HasValue) {
                                dataSegment.SegmentIndex = nSegmentIndex.Value;
                            }
                            if (objNozzleType != null) {
                                dataSegment.NozzleType = objNozzleType.OID;
                            }
                            if (objSegmentInfo.HasValue) {
                                // The enum is placed on the contract's SegmentInfo property here,
                                // whereas the session overload below sends it as an integer
                                // through SegmentInfo_Int.
                                dataSegment.SegmentInfo = objSegmentInfo.Value;
                            }
                            LoadData(GetChannel().CreateWithInitialData(dataSegment));
                            break;
                        }
                    }
                    catch (CommunicationException ce) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                    }
                    catch (SocketException se) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("Segment(int? nSegmentIndex,ProxyBiz.NozzleType objNozzleType,ProxyBizTypes.SegmentInfo? objSegmentInfo): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        public Segment(
                    int? nSegmentIndex, 
                    NozzleType objNozzleType, 
                    ProxyBizTypes.SegmentInfo? objSegmentInfo, 
                    ProxyArch.Objects.Session session) 
                :
                    base(session) 
        {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment(nSegmentIndex,objNozzleType==null?0:objNozzleType.OID,(DataContractBizTypes.SegmentInfo)(int)objSegmentInfo)");
            }
            using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance)) {
                int nRetryLoop = 0;
                while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!(SessionInstance.IsServiceAlive)) {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                        } else {
                            DataContractBizClasses.Segment dataSegment = new  DataContractBizClasses.Segment();
                            if (nSegmentIndex.HasValue) {
                                dataSegment.SegmentIndex = nSegmentIndex.Value;
                            }
                            if (objNozzleType != null) {
                                dataSegment.NozzleType = objNozzleType.OID;
                            }
                            if (objSegmentInfo.HasValue) {
                                // The enum is sent as its integer value; the server side receives
                                // the number, not the enum type.
                                dataSegment.SegmentInfo_Int = (int)objSegmentInfo.Value;
                            }
                            LoadData(GetChannel().CreateWithInitialData(dataSegment));
                            break;
                        }
                    }
                    catch (CommunicationException ce) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                    }
                    catch (SocketException se) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("Segment(int? nSegmentIndex,ProxyBiz.NozzleType objNozzleType,ProxyBizTypes.SegmentInfo? objSegmentInfo, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                ts.Commit();
            }
        }
        
        /// <summary>
        /// Called with the loaded data contract; the cast yields null for any other contract type,
        /// in which case the position is left as it was.
        /// </summary>
        internal override void OnLoadDataSpecialMappings(DataContractArch.BaseClasses.NonServerObjectBase data) {
            DataContractBizClasses.Segment data_Segment = (data as DataContractBizClasses.Segment);
            if (data_Segment != null) {
                this._fieldSegmentPosition = data_Segment.SegmentPosition;
            }
        }
        
        /// <summary>
        /// Runs after binary deserialization finishes: the segment is attached to the session set
        /// aside for deserialization, resource objects are registered again in that session's
        /// static cache under their OID, and only then are parent links restored.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender) {
            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
            // The session may be null here, so registration in the static cache is skipped unless
            // a session was found.
            if (_session != null && this.IsResourceObject) {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        
        /// <summary>
        /// Creates an empty segment through Create(), sending no initial data. Unlike the
        /// constructors that send initial values, this one runs no transaction scope around the
        /// call.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use Segment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public Segment() 
                : 
                    base() 
        {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment()");
            }
            int nRetryLoop = 0;
            while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                    } else {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                }
                catch (SocketException se) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                }
                catch (Exception e) {
                    Logger.DoLog("Segment(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Session-bound form of the empty create: same loop and Create() call, using the channel
        /// and caches of the given session.
        /// </summary>
        public Segment(ProxyArch.Objects.Session session) 
                : 
                    base(session) 
        {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment()");
            }
            int nRetryLoop = 0;
            while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                    } else {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                }
                catch (SocketException se) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                }
                catch (Exception e) {
                    Logger.DoLog("Segment(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Builds a proxy from data already received, with no server call: the parent is linked
        /// first, the data loaded, and the object then registered in the parent's server object
        /// sub-object cache. This is the only one of these internal constructors that passes true
        /// to SetParent.
        /// </summary>
        internal Segment(
                    DataContractBizClasses.Segment data, 
                    ProxyArch.Interfaces.IObject parent, 
                    ProxyArch.Objects.Session session) 
                :
                    base(session) 
        {
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        
        internal Segment(
                    DataContractBizClasses.Segment data, 
                    ProxyArch.Interfaces.IObject parent, 
                    AssociationId aid,
                    ProxyArch.Objects.Session session) 
                :
                    base(session) 
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is stored after LoadData and is what OnUpdatedAssociation later
            // sends to the server.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Builds a proxy from a server create notification rather than from a data contract,
        /// marking it as a segment explicitly because no LoadData call does it here.
        /// </summary>
        internal Segment(
                    ProxyArch.Interfaces.IObject parent, 
                    DataContractNotification.NotificationCreateSubObject notificationCreate,
                    ProxyArch.Objects.Session session) 
                :
                    base(session, notificationCreate) 
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.Segment);
            // A create notification may carry no update part; when it does, its packets set the
            // index and nozzle type reference through the same path as later update notifications.
            if (notificationCreate.NotificationUpdate != null) {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Marked loaded even when no update was applied, in which case the index stays 0 and
            // the coupler holds no nozzle type.
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Builds a loaded proxy with only a parent and association id, without any data or server
        /// call, so its fields hold their initial values.
        /// </summary>
        internal Segment(
                    ProxyArch.Interfaces.IObject parent, 
                    AssociationId aid,
                    ProxyArch.Objects.Session session) 
                :
                    base(session) 
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.Segment);
            this._aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Entry point used with data typed as the base contract; anything that is not a segment
        /// contract is ignored.
        /// </summary>
        internal override void LoadDataFromBase(DataContractArch.BaseClasses.ObjectBase data) {
            DataContractBizClasses.Segment data_Segment = (data as DataContractBizClasses.Segment);
            if (data_Segment != null) {
                LoadData(data_Segment);
            }
        }
        
        /// <summary>
        /// Copies a segment contract into this proxy under LockObject, so concurrent loads of the
        /// same object run one after another.
        /// </summary>
        internal void LoadData(DataContractBizClasses.Segment data) {
            lock (LockObject) {
                // A resource object that is already loaded keeps its current state and the data is
                // dropped; this also means Reload has no effect on such an object.
                if ((this.IsLoaded == true) && (this.IsResourceObject)) {return;}
                Logger.DoLog("Loading Segment with OID: {0}", data.OID);
                // Preload
                IsLoaded = false;
                // A negative OID is looked up in the session's MapOids and replaced by the mapped
                // value when one exists, for example -5 mapped to 1207 becomes 1207; a negative
                // OID with no entry is kept. The replacement is also written back into the
                // contract passed in.
                if (data.OID < 0) {
                    if(SessionInstance.MapOids.ContainsKey(data.OID) == true) {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be set before the cache registration below, because the cache is
                // keyed by OID.
                this.SetOid(data.OID);
                this._fieldSegmentIndex = data.SegmentIndex;
                //Register here for a possible call to Set* by an associated object.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // Preloaded
                base.LoadData(data);
                #region AssociatedObjects
                // Segment.NozzleType
                this._fieldNozzleTypeId.SetOID(data.NozzleType, SessionInstance);
                // The cached object is dropped so the next read resolves the nozzle type from the
                // coupler's new OID rather than returning the previously loaded one.
                this._fieldNozzleType = null;
                #endregion
                // Resource objects are also kept in the session's static cache so later lookups by
                // OID reuse this instance.
                if (this.IsResourceObject) {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.Segment);
                // Loaded
                OnLoadDataComplete(data);
                // IsLoaded turns true only after OnLoadDataComplete has run, so code that checks
                // it never sees a half-loaded segment.
                this.IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Fetches the segment again from the server and passes it through LoadData, retrying in
        /// the same way as the constructors.
        /// </summary>
        public override void Reload() {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment.Reload()");
            }
            int nRetryLoop = 0;
            while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                    } else {
                        // The segment is identified by its OID together with ParentId and
                        // ServerObjectId, the same triple every channel call in this class sends.
                        DataContractBizClasses.Segment data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                }
                catch (SocketException se) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                }
                catch (Exception e) {
                    Logger.DoLog("Segment.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Index of the segment; the getter returns the local copy and the setter writes through to
        /// the server.
        /// </summary>
        [Documentation("Index in the Static SegmentCollection of the AttachableHead Type.")]
        [PropertyStereoType(PropertyType.Primitive)]
        [DefaultValue(0)]
        [Model(true)]
        public int SegmentIndex {
            get {
                return _fieldSegmentIndex;
            }
            set {
                // Writing the current value returns at once: no transaction, no server call and no
                // rollback entry.
                if (_fieldSegmentIndex.Equals(value)) {return;}
                using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance)) {
                    int nRetryLoop = 0;
                    while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                            } else {
                                // The server is updated first; if that call throws, the field and
                                // the rollback manager are left untouched. The old value is
                                // recorded before the field is overwritten, so for a change from 2
                                // to 5 the rollback entry holds 2 and the field ends as 5.
                                GetChannel().set_SegmentIndex(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldSegmentIndex, PropertyId.Segment_SegmentIndex, this);
                                _fieldSegmentIndex = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce) {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                        }
                        catch (SocketException se) {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Segment:int SegmentIndex: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }
        
        /// <summary>
        /// Reference to the segment's nozzle type, stored as an OID and resolved to an object on
        /// first read.
        /// </summary>
        [Documentation("Specify the type of the nozzle assigned to the segment")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [ExtendedEditor("AllowedNozzleTypesOnThisSegment")]
        [DefaultValue(null)]
        [Model(true)]
        public NozzleType NozzleType {
            get {
                try {
                    // The object is built from the coupler only when the cache is empty and the
                    // coupler holds an OID; otherwise null is returned.
                    if (_fieldNozzleType == null) {
                        if (this._fieldNozzleTypeId.IsLoaded) {
                            _fieldNozzleType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(
                                        SessionInstance, 
                                        _fieldNozzleTypeId);
                        }
                    }
                    return _fieldNozzleType;
                }
                catch (Exception e) {
                    Logger.DoLog("Segment:ProxyBiz.NozzleType NozzleType: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            set {
                // Returns without work when the new value equals the cached object, or when null
                // is written and the coupler holds no OID. If the cache is empty but the coupler
                // is loaded, even an equal value goes to the server.
                if ((_fieldNozzleType != null && _fieldNozzleType.Equals(value)) || (this._fieldNozzleTypeId.IsLoaded == false 
                            && value == null)) {
                    return;
                }
                // Checked before any transaction or server request is started.
                ValidateObjectSessionInstances(value);
                using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance)) {
                    int nRetryLoop = 0;
                    while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                            } else {
                                // A non-null value is sent as an OID reference through
                                // set_NozzleTypeRef; a null value goes through set_NozzleType with
                                // null.
                                if (value != null) {
                                    GetChannel().set_NozzleTypeRef(OID, ParentId, ServerObjectId, value.OID);
                                    // Reading the property here resolves the old nozzle type from
                                    // the coupler before the coupler is switched to the new OID,
                                    // so the rollback entry receives the previous object, not null
                                    // or the new one.
                                    this._fieldNozzleType = NozzleType;
                                    this._fieldNozzleTypeId.SetOID(value.OID, SessionInstance);
                                    RollbackManager.Set(this._fieldNozzleType, PropertyId.Segment_NozzleTypeRef, this);
                                    _fieldNozzleType = value;
                                }
                                else {
                                    // Clearing follows the same order: the old object is resolved,
                                    // the coupler is set to OID 0, the old object is recorded for
                                    // rollback and the cache is cleared.
                                    GetChannel().set_NozzleType(OID, ParentId, ServerObjectId, null);
                                    this._fieldNozzleType = NozzleType;
                                    this._fieldNozzleTypeId.SetOID(0, SessionInstance);
                                    RollbackManager.Set(this._fieldNozzleType, PropertyId.Segment_NozzleTypeRef, this);
                                    _fieldNozzleType = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce) {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                        }
                        catch (SocketException se) {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Segment:ProxyBiz.NozzleType NozzleType: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }
        
        /// <summary>
        /// Segment info is not stored in this proxy: every read and every write is a server round
        /// trip.
        /// </summary>
        [Documentation("For optimization, a head's nozzles must either be all " +
"\'fixed\' or all \'unfixed\'  (\'fixed\' will not be changed by optimi" +
"zation).")]
        [DefaultValue(ProxyBizTypes.SegmentInfo.Undefined)]
        [Model(false)]
        public ProxyBizTypes.SegmentInfo SegmentInfo {
            get {
                // Undefined is returned if the loop ends through the retry limit without a
                // successful read.
                ProxyBizTypes.SegmentInfo vReturn = ProxyBizTypes.SegmentInfo.Undefined;
                int nRetryLoop = 0;
                while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                    try {
                        if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                            ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                        }
                        else {
                            // The server returns an integer that is cast to the enum, so a number
                            // with no matching member is still returned as that number.
                            vReturn = (ProxyBizTypes.SegmentInfo)GetChannel().get_SegmentInfo_Int(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException ce) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                    }
                    catch (SocketException se) {
                        ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                    }
                    catch (Exception e) {
                        Logger.DoLog("Segment:ProxyBizTypes.SegmentInfo SegmentInfo: Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                return vReturn;
            }
            set {
                // Unlike the other setters, this one has no equality check and records nothing for
                // rollback, since no local field changes.
                using (ProxyArch.Objects.TransactionScope ts = new ProxyArch.Objects.TransactionScope(SessionInstance)) {
                    int nRetryLoop = 0;
                    while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                        try {
                            if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                                ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                            } else {
                                GetChannel().set_SegmentInfo_Int(OID, ParentId, ServerObjectId, (int)value);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException ce) {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                        }
                        catch (SocketException se) {
                            ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                        }
                        catch (Exception e) {
                            Logger.DoLog("Segment:ProxyBizTypes.SegmentInfo SegmentInfo: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    ts.Commit();
                }
            }
        }

        /// <summary>
        /// Sends the current association id to the server as an integer, using the same retry loop
        /// as the property calls.
        /// </summary>
        protected override void OnUpdatedAssociation() {
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment.OnUpdatedAssociation()");
            }
            int nRetryLoop = 0;
            while (nRetryLoop < SessionInstance.MaxNumberOfRetryAttempts) {
                try {
                    if (!(SessionInstance.IsServiceAlive) && !(SessionInstance.IsInitializing)) {
                        ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryLoop);
                    } else {
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException ce) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, ce, SessionInstance);
                }
                catch (SocketException se) {
                    ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryLoop, se, SessionInstance);
                }
                catch (Exception e) {
                    Logger.DoLog("Segment.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// The channel is requested from the session manager on every call, keyed by the contract
        /// name and the session.
        /// </summary>
        private SiplaceBizContracts.Objects.ISegment GetChannel() {
            return ProxyArch.Objects.SessionManager.GetChannel<SiplaceBizContracts.Objects.ISegment>("ISegment", SessionInstance);
        }

        /// <summary>
        /// Exposes the raw service channel to callers that work through the proxy interface.
        /// </summary>
        object ProxyArch.Interfaces.IProxy.GetProxy() {
            return GetChannel();
        }

        internal override void ProcessCreateNotification(DataContractNotification.NotificationCreateSubObject notificationCreate) {
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            // Handling of create notifications is left entirely to the custom hook.
            OnCustomProcessCreateNotification(notificationCreate);
        }
        
        /// <summary>
        /// The result of the custom hook is returned unchanged.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(DataContractNotification.NotificationUpdate notificationUpdate) {
            // Packets are applied in order, each one handled according to its property id.
            foreach (DataContractNotification.NotificationUpdatePacket updatePacket in notificationUpdate.Packets) {
                int nVersion = updatePacket.Version;
                switch ((PropertyId)(updatePacket.PropertyId_Int)) {
                    case PropertyId.Segment_SegmentIndex: {
                            // The packet version and new value go to the base helper with the
                            // field by reference, so a packet for the index carrying 7 can set
                            // _fieldSegmentIndex to 7 according to the version rules there.
                            SetVersionAndUpdate<int>((PropertyId)updatePacket.PropertyId_Int, nVersion, ref _fieldSegmentIndex, (int)updatePacket.NewValue);
                            break;
                        }
                    case PropertyId.Segment_NozzleTypeRef: {
                            // Both the cached object and the coupler are passed along with the new
                            // OID, so the reference and its cached object change together.
                            SetVersionAndUpdateReference<NozzleType>((PropertyId)updatePacket.PropertyId_Int, nVersion, ref _fieldNozzleType, _fieldNozzleTypeId, (int)updatePacket.NewValue);
                            break;
                        }
                    default: {
                            // Property ids this class does not map are passed to the custom hook.
                            OnCustomProcessUpdateNotification(updatePacket);
                            break;
                        }
                }
            }
        }
        
        /// <summary>
        /// Wraps InternalFindObject with logging. The finally block always logs the outcome; when
        /// an exception is thrown objReturn is still null, so the log reads as not found before the
        /// exception propagates.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObject(int nOid) {
            ProxyArch.Interfaces.IObject objReturn = null;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment[{1}]:FindObject({0})", nOid, OID);
            }
            try {
                objReturn = InternalFindObject(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                if (objReturn != null) {
                    Logger.DoLog("Segment[{2}].FindObject({0}) found object type: {1}", nOid, objReturn.GetType().Name, OID);
                } else {
                    Logger.DoLog("Segment[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objReturn;
            
        }
        
        /// <summary>
        /// Wraps InternalFindObjectDeep, which also searches the nozzle type, with the same logging
        /// pattern as FindObject.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid) {
            ProxyArch.Interfaces.IObject objReturn = null;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try {
                objReturn = InternalFindObjectDeep(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                if (objReturn != null) {
                    Logger.DoLog("Segment[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objReturn.GetType().Name, OID);
                } else {
                    Logger.DoLog("Segment[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return objReturn;
        }
        
        /// <summary>
        /// A null dictionary is rejected before anything else because the finally block below reads
        /// its Count.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            if (dictServerObjects == null) throw (new ArgumentNullException("dictServerObjects"));
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                // The count is logged in finally, so it is also written when collection fails
                // partway.
                Logger.DoLog("Segment[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        
        /// <summary>
        /// Collects this segment and any sub-objects reported by the hook into the list, rejecting
        /// a null list first.
        /// </summary>
        public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects) {
            if (childObjects == null) throw (new ArgumentNullException("childObjects"));
            try {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        /// <summary>
        /// Wraps InternalFindServerObject with logging; the outcome is logged even if the search
        /// throws.
        /// </summary>
        public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId) {
            ProxyArch.Interfaces.IObject objReturn = null;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try {
                objReturn = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                if (objReturn != null) {
                    Logger.DoLog("Segment[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objReturn.GetType().Name, OID);
                } else {
                    Logger.DoLog("Segment[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return objReturn;
        }
        
        /// <summary>
        /// Wraps InternalIsReferencedInHierarchy; the result is logged in finally, and it still
        /// reads false when the check throws.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid) {
            bool vReturn = false;
            if (Logger.IsDebugEnabled) {
                Logger.DoLog("Starting Segment[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try {
                vReturn = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally {
                Logger.DoLog("Segment[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, vReturn, OID);
            }
            return vReturn;
        }

        /// <summary>
        /// Reverses one recorded change, using only the first property of the operation.
        /// </summary>
        void ProxyArch.Interfaces.IUndo.Undo(UndoOperation operation) {
            ProxyArch.Rollback.UndoProperty undoProperty = operation[0];
            PropertyId propId = undoProperty.Id;
            object objOrigValue = undoProperty.Value;
            switch (propId) {
                case (PropertyId.Segment_SegmentIndex): {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldSegmentIndex + "] Orig Value = [" + objOrigValue + "].", "Undo");
                        object objCurrentValue = _fieldSegmentIndex;
                        _fieldSegmentIndex = ((int)(objOrigValue));
                        // Current and recorded values are swapped, so after undo the property
                        // holds the value that was current; running the same operation again
                        // restores it. For an index changed from 2 to 5, undo sets the field to 2
                        // and stores 5.
                        objOrigValue = objCurrentValue;
                        break;
                    }
                case (PropertyId.Segment_NozzleTypeRef): {
                        Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldNozzleType + "] Orig Value = [" + objOrigValue + "].", "Undo");
                        object objCurrentValue = _fieldNozzleType;
                        _fieldNozzleType = ((NozzleType)(objOrigValue));
                        // The coupler is kept in step with the restored object, using OID 0 when
                        // the restored value is null.
                        if (_fieldNozzleType != null) {
                            this._fieldNozzleTypeId.SetOID(_fieldNozzleType.OID, SessionInstance);
                        } else {
                            this._fieldNozzleTypeId.SetOID(0, SessionInstance);
                        }
                        objOrigValue = objCurrentValue;
                        break;
                    }
                default: {
                        // Other property ids are undone by the hook, whose return value becomes
                        // the stored value.
                        objOrigValue = OnCustomUndo(propId, objOrigValue);
                        break;
                    }
            }
            // Written back so the undo entry holds the swapped value.
            undoProperty.Value = objOrigValue;
        }
        
        /// <summary>
        /// Shallow search: matches only this segment's own OID, then asks the hook; the nozzle type
        /// is not searched here.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid) {
            try {
                if (OID == nOid) {
                    return this;
                }
                ProxyArch.Interfaces.IObject objReturn = null;
                objReturn = OnInternalFindObject(nOid);
                return objReturn;
            }
            catch (Exception e) {
                Logger.DoLog("Segment.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid) {
            try {
                ProxyArch.Interfaces.IObject objReturn = null;
                if (OID == nOid) {
                    return this;
                }
                // The nozzle type is resolved from the coupler if needed, so a deep search may
                // create the object as a side effect.
                if ((this._fieldNozzleType == null) && this._fieldNozzleTypeId.IsLoaded) {
                    this._fieldNozzleType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(
                                SessionInstance, 
                                this._fieldNozzleTypeId);
                }
                if (this._fieldNozzleType != null) {
                    // The nozzle type's own hierarchy is searched first, and its OID is compared
                    // only when nothing below it matched.
                    objReturn = ((ProxyArch.Interfaces.InternalIObject)(_fieldNozzleType)).InternalFindObjectDeep(nOid);
                    if (objReturn != null) {
                        return objReturn;
                    }
                    if ((((ProxyArch.Interfaces.IObject)(_fieldNozzleType)).OID == nOid)) {
                        return _fieldNozzleType;
                    }
                }
                // Reached when neither this segment nor its nozzle type matched.
                objReturn = OnInternalFindObjectDeep(nOid);
                return objReturn;
            }
            catch (Exception e) {
                Logger.DoLog("Segment.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        /// <summary>
        /// Compares the coupler's OID with the requested id, so the nozzle type object is created
        /// only when it actually matches.
        /// </summary>
        public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId) {
            try {
                ProxyArch.Interfaces.IObject objReturn = null;
                if (this._fieldNozzleTypeId.IsLoaded && (this._fieldNozzleTypeId.OID == nServerObjectId)) {
                    if (_fieldNozzleType == null) {
                        _fieldNozzleType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(
                                    SessionInstance, 
                                    this._fieldNozzleTypeId);
                    }
                    // The matched object is logged with its type before being returned.
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldNozzleType.ObjectType);
                    return _fieldNozzleType;
                }
                objReturn = OnInternalFindServerObject(nServerObjectId);
                return objReturn;
            }
            catch (Exception e) {
                Logger.DoLog("Segment.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
            try {
                // The level is raised before use, so objects found directly under this segment are
                // recorded one level deeper than the value passed in; for 0 the nozzle type is
                // recorded as 1.
                nHierarchyLevel++;
                if (!(bOnlyIncludeLoaded)) {
                    // When bOnlyIncludeLoaded is false, the nozzle type is resolved from its
                    // coupler; when true, only an already resolved object is considered.
                    if ((this._fieldNozzleType == null) && this._fieldNozzleTypeId.IsLoaded) {
                        this._fieldNozzleType = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(
                                    SessionInstance, 
                                    this._fieldNozzleTypeId);
                    }
                }
                if ((_fieldNozzleType != null) && (_fieldNozzleType.IsServerObject)) {
                    // An object already present keeps the level it was first recorded with, but
                    // its own children are still visited.
                    if (!dictServerObjects.ContainsKey(_fieldNozzleType)) {
                        dictServerObjects.Add(_fieldNozzleType, nHierarchyLevel);
                    }
                    ((ProxyArch.Interfaces.InternalIObject)(_fieldNozzleType)).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The hook receives the raised level and the same dictionary.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        /// <summary>
        /// The segment adds itself first, then the hook adds further sub-objects.
        /// </summary>
        public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects) {
            try {
                childObjects.Add(this);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        /// <summary>
        /// Returns true if the OID is this segment, the nozzle type or anything below the nozzle
        /// type, otherwise asks the hook.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid) {
            try {
                if (OID == nOid) {
                    return true;
                }
                // Only an already resolved nozzle type is checked; an OID held only in the coupler
                // is not resolved here.
                if (_fieldNozzleType != null) {
                    if (((ProxyArch.Interfaces.InternalIObject)(_fieldNozzleType)).InternalIsReferencedInHierarchy(nOid)) {
                        return true;
                    }
                    if ((((ProxyArch.Interfaces.IObject)(_fieldNozzleType)).OID == nOid)) {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e) {
                Logger.DoLog("Segment.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
    }
}
