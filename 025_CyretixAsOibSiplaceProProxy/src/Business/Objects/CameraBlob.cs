/*
 * Keeps a local proxy copy of a camera blob whose data lives in a remote service, reached through
 * an ICameraBlob channel looked up for the object's session. Constructors, Reload and the create
 * and update notifications feed data contracts or packets into the private fields and the child
 * StreamWrapper. Each public setter calls the service first, then hands the old value to
 * RollbackManager and changes the field, so IUndo.Undo can swap it back later. All remote calls
 * share one retry loop that reads and sets the session's IsServiceAlive flag. The search and
 * child-collection methods visit this object, then its stream, then overridable hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

    using ReliableChannelHelper = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper;
    using SessionManager = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Instances can be serialized; after the whole graph is restored, the IDeserializationCallback
    /// handler binds the object to a session, registers resource objects in the static cache and
    /// restores parent links.
    /// </summary>
    [Serializable()]
    public sealed class CameraBlob : NonServerObjectBase, IProxy, IDeserializationCallback, IUndo
    {
		#region Deserialization

        /// <summary>
        /// Runs after deserialization of the graph has finished, binding the object to
        /// Session.InitializingSessionForDeserialization rather than to a session passed in by the
        /// caller.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
            if (this._session != null)
            {
                // Only resource objects go into the static non-server cache, keyed by OID; when no
                // session is found nothing is cached, but parents are still restored below.
                if (this.IsResourceObject)
                {
                    this._session.ObjectCache.AddStaticNonServer(this.OID, this);                
                }
            }

            // Parent links are restored after the cache step, for every instance, whether or not a
            // session was found.
            SetParentsAfterDeserialization();
        }

		#endregion //Deserialization

		#region Private Fields

        // ReSharper disable InconsistentNaming
        private double _fieldMeasureTimeOnStation = default(double);
        /// <summary>
        /// Holds default(DateTime), which is DateTime.MinValue, until LoadData, a setter or an
        /// update packet changes it.
        /// </summary>
        private System.DateTime _fieldCreated;
        /// <summary>
        /// Child wrapper that points at the vision data, or null when the blob has no stream;
        /// assigning a different wrapper through the setter detaches the old one from the
        /// sub-object cache.
        /// </summary>
        private StreamWrapper _fieldStream;
        /// <summary>
        /// Starts as BlobType.Blob, matching the DefaultValue on Type; LoadData casts the
        /// contract's Type_Int into it, and an enum cast keeps an integer that has no named member
        /// as it is.
        /// </summary>
        private BlobType _fieldType = BlobType.Blob;
        /// <summary>
        /// Has no public setter, so only LoadData and the TimeStamp update packet change it.
        /// </summary>
        private double _fieldTimeStamp = default(double);
        // ReSharper restore InconsistentNaming

		#endregion  // Private Fields

		#region Constructors

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use CameraBlob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CameraBlob()
        {
            if (Logger.IsDebugEnabled)
            Logger.DoLog("Starting CameraBlob()");
            // The loop never changes nRetryAttempts itself; only ForceCheckAlive and
            // HandleCommunicationError receive it by ref, so only they can move it toward
            // MaxNumberOfRetryAttempts and end the loop. While the session is neither alive nor
            // initializing, a pass runs the liveness check instead of the call and the next pass
            // tries again. Any exception other than the two communication types is logged and
            // rethrown at once, without another attempt.
            int nRetryAttempts = default(int);
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    else
                    {
                        // The contract returned by Create is copied into the fields by LoadData,
                        // and the alive flag is set only after that load succeeded.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("CameraBlob(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

        }

        /// <summary>
        /// Same sequence as the parameterless constructor, but the base constructor binds the given
        /// session first, so GetChannel and the retry limit both come from that session.
        /// </summary>
        public CameraBlob(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            if (Logger.IsDebugEnabled)
            Logger.DoLog("Starting CameraBlob()");
            int nRetryAttempts = default(int);
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("CameraBlob(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }

        }

        // Constructor for Data Contracts.
        internal CameraBlob(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            // SetParent runs before LoadData, so the parent link already exists while the stream
            // child is resolved; the entry in the parent's sub-object cache is added last, once
            // the data is loaded. The flag passed to SetParent is true here, while the AID
            // overload below passes false.
            SetParent(parent, true);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        // Constructor for Data Contracts.
        internal CameraBlob(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob data, IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid is assigned after LoadData, so during loading the field still holds its initial
            // value.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a create notification instead of a contract: no channel call is made, the
        /// object type is set explicitly, and update packets carried inside the notification are
        /// applied before the object counts as loaded.
        /// </summary>
        internal CameraBlob(IObject parent, NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.CameraBlob);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // IsLoaded is set without LoadData having run, so any field the nested update did not
            // cover keeps its initial default.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a placeholder tied to a parent association with no service call: numbers stay 0,
        /// Created stays DateTime.MinValue, Type stays BlobType.Blob and Stream stays null.
        /// </summary>
        internal CameraBlob(IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session): base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.CameraBlob);
            _aid = ((AssociationId)(aid));
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use CameraBlob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CameraBlob(System.Nullable<double> dMeasureTimeOnStation, System.Nullable<System.DateTime> objCreated, StreamWrapper objStream, System.Nullable<BlobType> objType)
        {
            if (Logger.IsDebugEnabled)
            Logger.DoLog("Starting CameraBlob(dMeasureTimeOnStation,objCreated,objStream==null?0:objStream.OID,(DataContractBizTypes.BlobType)(int)objType)");
            // The create call runs inside a TransactionScope committed after the retry loop; an
            // exception rethrown from the loop leaves the using block without reaching Commit.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trset = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {
                int nRetryAttempts = default(int);
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        else
                        {
                            // Only supplied arguments are copied into the outgoing contract; a
                            // null nullable or a null stream leaves that member at the contract's
                            // own default.
                            var tmpVar = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob();
                            if (dMeasureTimeOnStation.HasValue)
                            {
                                tmpVar.MeasureTimeOnStation = dMeasureTimeOnStation.Value;
                            }
                            if (objCreated.HasValue)
                            {
                                tmpVar.Created = objCreated.Value;
                            }
                            if (objStream != null)
                            {
                                // The stream is sent as a fresh contract wrapper carrying only its
                                // OID; no other stream data travels with the create request.
                                tmpVar.Stream = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper()
                                                    {
                                                        OID = objStream.OID
                                                    };
                            }
                            if (objType.HasValue)
                            {
                                // The enum travels as its underlying integer, for example a
                                // BlobType whose value is 2 is sent as Type_Int 2, which is how
                                // LoadData reads it back.
                                tmpVar.Type_Int = (int)objType.Value;
                            }
                            // The fields are loaded from the contract the service returns, not
                            // from the constructor arguments.
                            LoadData(GetChannel().CreateWithInitialData(tmpVar));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("CameraBlob(double? dMeasureTimeOnStation,System.DateTime? objCreated,ProxyBiz.StreamWrapper objStream,ProxyBizTypes.BlobType? objType): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                trset.Commit();
            }
        }

        /// <summary>
        /// Session-bound counterpart of the obsolete initial-data constructor; the base constructor
        /// binds the session before the TransactionScope is opened on it.
        /// </summary>
        public CameraBlob(System.Nullable<double> dMeasureTimeOnStation, System.Nullable<System.DateTime> objCreated, StreamWrapper objStream, System.Nullable<BlobType> objType, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session):
                base(session)
        {
            if (Logger.IsDebugEnabled)
            Logger.DoLog("Starting CameraBlob(dMeasureTimeOnStation,objCreated,objStream==null?0:objStream.OID,(DataContractBizTypes.BlobType)(int)objType)");
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope trset = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {
                int nRetryAttempts = default(int);
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        else
                        {
                            var tmpVar = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob();
                            if (dMeasureTimeOnStation.HasValue)
                            {
                                tmpVar.MeasureTimeOnStation = dMeasureTimeOnStation.Value;
                            }
                            if (objCreated.HasValue)
                            {
                                tmpVar.Created = objCreated.Value;
                            }
                            if (objStream != null)
                            {
                                tmpVar.Stream = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper()
                                                    {
                                                        OID = objStream.OID
                                                    };
                            }
                            if (objType.HasValue)
                            {
                                tmpVar.Type_Int = (int)objType.Value;
                            }
                            LoadData(GetChannel().CreateWithInitialData(tmpVar));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("CameraBlob(double? dMeasureTimeOnStation,System.DateTime? objCreated,ProxyBiz.StreamWrapper objStream,ProxyBizTypes.BlobType? objType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                trset.Commit();
            }
        }

		#endregion Constructors

		#region IServerObjectSetup Members

        /// <summary>
        /// Takes a base-typed contract; one whose concrete type is not a CameraBlob contract fails
        /// the as-cast and is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob objData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob;
            if (objData != null)
            {
                LoadData(objData);
            }
        }

        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob data)
        {
            // The whole load runs under LockObject, so two LoadData calls on the same object run
            // one after the other instead of interleaving their field writes.
            lock (LockObject)
            {
                // A resource object that is already loaded is never refreshed here; Reload on such
                // an object fetches data from the service but leaves the fields unchanged.
                if (IsLoaded && IsResourceObject) return;
                Logger.DoLog("Loading CameraBlob with OID: {0}", data.OID);
                // IsLoaded stays false for the length of the load and is set again only as the
                // last step; if any step throws, the object stays marked as not loaded.
                IsLoaded = false;
                // A negative OID found in the session's MapOids is rewritten in place on the
                // contract, for example -3 mapped to 1042 makes both data.OID and this object's
                // OID 1042; a negative OID without an entry is kept.
                if (data.OID < 0) { if (SessionInstance.MapOids.ContainsKey(data.OID)) data.OID = SessionInstance.MapOids[data.OID]; }
                SetOid(data.OID);
                _fieldMeasureTimeOnStation = data.MeasureTimeOnStation;
                _fieldCreated = data.Created;
                _fieldType = (BlobType)(data.Type_Int);
                _fieldTimeStamp = data.TimeStamp;
                // Registration as newly created uses the OID just set and happens before
                // base.LoadData and before the stream is resolved.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                if (data.Stream != null)
                {
                    // The existing wrapper is reloaded in place only when both its OID and its
                    // object type match the contract's; otherwise a wrapper is fetched or created
                    // for the CameraBlob_m_spStream association with this blob as parent.
                    if (_fieldStream != null && _fieldStream.OID == data.Stream.OID && (int)_fieldStream.ObjectType == data.Stream.ObjectType_Int)
                    {
                        _fieldStream.LoadData(data.Stream);
                    }
                    else
                    {
                        _fieldStream = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper,StreamWrapper>(SessionInstance, data.Stream, this, AssociationId.CameraBlob_m_spStream, false);
                    }
                }
                else
                {
                    // A contract without a stream clears the reference.
                    _fieldStream = null;
                }
                // Resource objects also go into the static cache, the same registration the
                // deserialization handler performs.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.CameraBlob);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

		/// <summary>
		/// Fetches the current contract by OID, ParentId and ServerObjectId and passes it to
		/// LoadData, under the same retry rules as the constructors.
		/// </summary>
		public override void Reload()
		{
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting CameraBlob.Reload()");

            int nRetryAttempts = default(int);
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    else
                    {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.CameraBlob data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("CameraBlob.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

		#endregion //IServerObjectSetup Members

		#region Properties

        [DefaultValue(0)]
        [Documentation(@"The time when the component shape was taught on a station (in ms ?)")]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        // ReSharper disable InconsistentNaming
        public double MeasureTimeOnStation
        // ReSharper restore InconsistentNaming
        {
            get
            {
                return _fieldMeasureTimeOnStation;
            }
            set
            {
                // An equal value returns before any transaction or service call; double.Equals
                // treats NaN as equal to NaN, so assigning NaN over NaN is skipped too.
                if (_fieldMeasureTimeOnStation.Equals(value)) return;

                using (TransactionScope trset = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = default(int);
                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            else
                            {
                                // If this service call throws, neither the rollback entry nor the
                                // field is touched, because both follow it.
                                GetChannel().set_MeasureTimeOnStation(OID, ParentId, ServerObjectId, value);
                                // RollbackManager receives the old value under this property's id;
                                // IUndo.Undo later gets that value back and swaps it into the
                                // field.
                                RollbackManager.Set(_fieldMeasureTimeOnStation, PropertyId.CameraBlob_MeasureTimeOnStation, this);
                                _fieldMeasureTimeOnStation = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("CameraBlob:double MeasureTimeOnStation: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    trset.Commit();
                }
            }
        }

        [Documentation("The time/date when this CameraBlob was created")]
        [DefaultValue(null)]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        // ReSharper disable InconsistentNaming
        public System.DateTime Created
        // ReSharper restore InconsistentNaming
        {
            get
            {
                return _fieldCreated;
            }
            set
            {
                // DateTime.Equals compares ticks only, so a value differing from the current one
                // only in Kind counts as equal and is not sent.
                if (_fieldCreated.Equals(value)) return;

                using (TransactionScope trset = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = default(int);
                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            else
                            {
                                // The DateTime is sent as given; no time-zone or Kind conversion
                                // happens here.
                                GetChannel().set_Created(OID, ParentId, ServerObjectId, value);
                                RollbackManager.Set(_fieldCreated, PropertyId.CameraBlob_Created, this);
                                _fieldCreated = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("CameraBlob:System.DateTime Created: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    trset.Commit();
                }
            }
        }

        [Documentation("Pointer to the actual vision data")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Aggregate)]
        // ReSharper disable InconsistentNaming
        public StreamWrapper Stream
        // ReSharper restore InconsistentNaming
        {
            get
            {
                return _fieldStream;
            }
            set
            {
                // The early return needs a non-null current stream that equals the new value;
                // assigning null when the stream is already null still makes the service call and
                // records a rollback entry.
                if ((_fieldStream != null) && _fieldStream.Equals(value)) return;
                // The session check runs before the transaction opens and before any service
                // traffic.
                ValidateObjectSessionInstances(value);

                using (TransactionScope trset = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = default(int);
                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            else
                            {
                                // A replaced wrapper is removed from the sub-object cache and
                                // loses its parent before the new one is attached; a reference to
                                // the same wrapper is not detached.
                                if ((_fieldStream != null) && (_fieldStream != value)) _fieldStream.RemoveFromSubObjectCacheAndSetParentNull();
                                if (value != null)
                                {
                                    // Only the wrapper's OID is sent; afterwards the new wrapper
                                    // is made a child of this blob and registered in the
                                    // sub-object cache under it.
                                    GetChannel().set_Stream(OID, ParentId, ServerObjectId, value.OID);
                                    RollbackManager.Set(_fieldStream, PropertyId.CameraBlob_Stream, this);
                                    _fieldStream = value;
                                    _fieldStream.SetParent(this, false);
                                    _fieldStream.AddToServerObjectSubObjectCache(this);
                                }
                                else
                                {
                                    GetChannel().set_Stream(OID, ParentId, ServerObjectId, null);
                                    RollbackManager.Set(_fieldStream, PropertyId.CameraBlob_Stream, this);
                                    _fieldStream = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("CameraBlob:ProxyBiz.StreamWrapper Stream: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    trset.Commit();
                }
            }
        }

        [DefaultValue(BlobType.Blob)]
        [Documentation("Blob type. Returns constants associated with five different Blob (binary file) image types.")]
        [Model(true)]
        // ReSharper disable InconsistentNaming
        public BlobType Type
        // ReSharper restore InconsistentNaming
        {
            get
            {
                return _fieldType;
            }
            set
            {
                if (_fieldType.Equals(value)) return;

                using (TransactionScope trset = new TransactionScope(SessionInstance))
                {
                    int nRetryAttempts = default(int);
                    while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            else
                            {
                                // The enum is sent as its integer, the same form LoadData reads
                                // back from Type_Int.
                                GetChannel().set_Type_Int(OID, ParentId, ServerObjectId, ((int)(value)));
                                RollbackManager.Set(_fieldType, PropertyId.CameraBlob_Type, this);
                                _fieldType = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("CameraBlob:ProxyBizTypes.BlobType Type: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    trset.Commit();
                }
            }
        }

        /// <summary>
        /// Read-only on the proxy; its value comes only from LoadData or a TimeStamp update packet.
        /// </summary>
        [DefaultValue(0)]
        [Documentation("The time/date")]
        [Model(true)]
        [PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        // ReSharper disable InconsistentNaming
        public double TimeStamp
        // ReSharper restore InconsistentNaming
        {
            get
            {
                return _fieldTimeStamp;
            }
        }

        /// <summary>
        /// Not a model property and has no backing field: every read makes a service call through
        /// the retry loop.
        /// </summary>
        [Model(false)]
        public string CreatedDateString
        {
            get
            {
                // Stays null if the loop ends without a successful call, so a caller can receive
                // null without any exception.
                string strReturnValue = null;
                int nRetryAttempts = default(int);
                while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        else
                        {
                            strReturnValue = GetChannel().get_CreatedDateString(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("CameraBlob:string CreatedDateString: Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                return strReturnValue;
            }
        }

		#endregion // Properties
		
		#region Methods

        /// <summary>
        /// Reports the current _aid to the service as an integer, under the same retry rules as the
        /// other remote calls.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting CameraBlob.OnUpdatedAssociation()");

            int nRetryAttempts = default(int);
            while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    else
                    {
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, se, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("CameraBlob.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// The channel is looked up by interface name and session on every call, so each remote
        /// operation uses the channel of SessionInstance as it is at that moment.
        /// </summary>
        private ICameraBlob GetChannel()
        {
            return SessionManager.GetChannel<ICameraBlob>("ICameraBlob", SessionInstance);
        }

        /// <summary>
        /// Returns the same channel as GetChannel, typed as object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The notification's integer AID selects the association; only the stream association
            // is handled here and every other one goes to OnCustomProcessCreateNotification.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;

            switch (aid)
            {
                case AssociationId.CameraBlob_m_spStream:
                    {
                        // A wrapper with a non-zero OID is kept, so a repeated create notification
                        // does not replace it; a missing wrapper or one with OID 0 is filled from
                        // the notification.
                        if ((_fieldStream == null) || (_fieldStream.OID == 0))
                        {
                            _fieldStream = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StreamWrapper>(SessionInstance, notificationCreate, this);
                        }
                    }
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Returns true when the deleted OID is this blob's stream, after removing it from the
            // named server parent when there is one and clearing the field; any other OID is left
            // to the custom hook.
            if ((_fieldStream != null) && _fieldStream.OID == nDeleteSubObjectOid)
            {
                if (ServerParentNamed != null)
                {
                    ServerParentNamed.RemoveSubObject(_fieldStream);
                }

                _fieldStream = null;
                return true;
            }


            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order, each chosen by its property id, and unknown ids go to
            // OnCustomProcessUpdateNotification. The double cases unbox NewValue, so a value boxed
            // as anything but double throws InvalidCastException.
            foreach (NotificationUpdatePacket index in notificationUpdate.Packets)
            {
                int version = index.Version;
                switch ((PropertyId)index.PropertyId_Int)
                {
                    case PropertyId.CameraBlob_MeasureTimeOnStation:
                        SetVersionAndUpdate(PropertyId.CameraBlob_MeasureTimeOnStation, version, ref this._fieldMeasureTimeOnStation, (double)(index.NewValue));
                        break;
                    case PropertyId.CameraBlob_Created:
                        // Created is written straight from DateTimeValue without
                        // SetVersionAndUpdate, so the packet's version is not passed on for this
                        // property.
                        _fieldCreated = index.DateTimeValue;
                        break;
                    case PropertyId.CameraBlob_Stream:
                        // No SetParent or sub-object cache call is made in this method for the
                        // incoming wrapper, unlike the Stream setter.
                        SetVersionAndUpdate(PropertyId.CameraBlob_Stream, version, ref this._fieldStream, (StreamWrapper)(index.NewValue));
                        break;
                    case PropertyId.CameraBlob_Type:
                        SetVersionAndUpdate(PropertyId.CameraBlob_Type, version, ref this._fieldType, (BlobType)(index.NewValue));
                        break;
                    case PropertyId.CameraBlob_TimeStamp:
                        SetVersionAndUpdate(PropertyId.CameraBlob_TimeStamp, version, ref this._fieldTimeStamp, (double)(index.NewValue));
                        break;
                    default:
                        OnCustomProcessUpdateNotification(index);
                        break;
                }
            }
        }

        #region Object Search Related Methods
        /// <summary>
        /// Logging wrapper around InternalFindObject; the result is logged in finally, so a search
        /// that throws is still logged as not finding the object before the exception propagates.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject objFound = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting CameraBlob[{1}]:FindObject({0})", nOid, OID);

            try
            {
                objFound = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                    Logger.DoLog("CameraBlob[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, OID);
                else
                    Logger.DoLog("CameraBlob[{1}].FindObject({0}) did not find Object", nOid, OID);
            }
            return objFound;
        }

        /// <summary>
        /// Same logging wrapper, over InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objFound = null; 
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting CameraBlob[{1}]:FindObjectDeep({0})", nOid, OID);

            try
            {
                objFound = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                    Logger.DoLog("CameraBlob[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, OID);
                else
                    Logger.DoLog("CameraBlob[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }
            return objFound;
        }

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected first because the finally block reads its Count; the
            // logged count is the dictionary's size after filling, including entries it held
            // before the call.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting CameraBlob[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("CameraBlob[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The list is filled in place by InternalGetChildSubObjects, and nothing is logged
            // when it succeeds.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper over InternalFindServerObject, reporting the type of the object found or
        /// that none was found.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objFound = null; 
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting CameraBlob[{1}]:FindServerObject({0})", nServerObjectId, OID);

            try
            {
                objFound = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (objFound != null)
                    Logger.DoLog("CameraBlob[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, OID);
                else
                    Logger.DoLog("CameraBlob[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }
            return objFound;
        }

        /// <summary>
        /// Logging wrapper over InternalIsReferencedInHierarchy; the returned flag is logged in
        /// finally, as false when the check throws.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bIsReferencedInHierarchy = false; 
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting CameraBlob[{1}]:IsReferencedInHierarchy({0})", nOid, OID);

            try
            {
                bIsReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("CameraBlob[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferencedInHierarchy, OID);
            }
            return bIsReferencedInHierarchy;
        }

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is handled. Each case swaps: the stored
            // value goes into the field and the field's old value goes back into the operation, so
            // applying the same operation twice restores the start state; for example field 5 with
            // stored 3 becomes field 3 with stored 5.
            UndoProperty op = operation[0];
            PropertyId pid = op.Id;
            object objValue = op.Value;

            switch (pid)
            {
                case PropertyId.CameraBlob_MeasureTimeOnStation:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldMeasureTimeOnStation + "] Orig Value = [" + objValue + "].", "Undo");
                    object objTMeasureTimeOnStation = _fieldMeasureTimeOnStation;
                    _fieldMeasureTimeOnStation = (double)objValue;
                    objValue = objTMeasureTimeOnStation;
                    break;
                case PropertyId.CameraBlob_Created:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldCreated + "] Orig Value = [" + objValue + "].", "Undo");
                    object objTCreated = _fieldCreated;
                    _fieldCreated = (System.DateTime)objValue;
                    objValue = objTCreated;
                    break;
                case PropertyId.CameraBlob_Stream:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldStream + "] Orig Value = [" + objValue + "].", "Undo");
                    // The stream case also moves ownership: a replaced wrapper is detached, and a
                    // restored non-null wrapper is parented to this blob again and re-registered
                    // in its sub-object cache, as in the setter.
                    if ((_fieldStream != null) && (_fieldStream != (StreamWrapper)objValue)) _fieldStream.RemoveFromSubObjectCacheAndSetParentNull();
                    object objTStream = _fieldStream;
                    _fieldStream = (StreamWrapper)objValue;
                    if (_fieldStream != null)
                    {
                        _fieldStream.SetParent(this, false);
                        _fieldStream.AddToServerObjectSubObjectCache(this);
                    }
                    objValue = objTStream;
                    break;
                case PropertyId.CameraBlob_Type:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldType + "] Orig Value = [" + objValue + "].", "Undo");
                    object objTType = _fieldType;
                    _fieldType = (BlobType)objValue;
                    objValue = objTType;
                    break;

                default:
                    // Properties not handled here go to OnCustomUndo, and its return value becomes
                    // the operation's stored value.
                    objValue = OnCustomUndo(pid, objValue);
                    break;
            }
            // Writing the previous field value back into op is what lets the next undo of this
            // operation reverse the swap.
            op.Value = objValue;
        }

        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // Search order is this blob, then whatever the stream's own search returns, then
                // the stream itself by OID, then OnInternalFindObject; the first match is returned
                // and null means nothing matched.
                if (OID == nOid) { return this; }
                IObject objFound = null;
                if (_fieldStream != null)
                {
                    objFound = _fieldStream.InternalFindObject(nOid);
                    if (objFound != null) return objFound;
                    if (_fieldStream.OID == nOid) return _fieldStream;
                }


                objFound = OnInternalFindObject(nOid);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objFound = null;
                // Same order as InternalFindObject, but descending through InternalFindObjectDeep
                // and ending in the deep hook.
                if (OID == nOid) { return this; }
                if (_fieldStream != null)
                {
                    objFound = _fieldStream.InternalFindObjectDeep(nOid);
                    if (objFound != null) return objFound;
                    if (_fieldStream.OID == nOid) return _fieldStream;
                }

                objFound = OnInternalFindObjectDeep(nOid);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject objFound = null;
                // This blob's own id is never compared here; only the stream's server-object
                // search and then the hook can produce a match.
                if (_fieldStream != null)
                {
                    objFound = _fieldStream.InternalFindServerObject(nServerObjectId);
                    if (objFound != null) return objFound;
                }

                objFound = OnInternalFindServerObject(nServerObjectId);
                return objFound;
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once before descending, so a call with level 2 passes 3 to
                // both the stream and the hook; a resource stream is not visited.
                nHierarchyLevel++;
                if (_fieldStream != null)
                {
                    if (!_fieldStream.IsResourceObject) _fieldStream.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This blob adds itself before its children, so the list comes out in pre-order;
                // the stream is skipped when it is a resource or a named object.
                childObjects.Add(this);
                if (_fieldStream != null)
                {
                    if (!_fieldStream.IsResourceObject && !_fieldStream.IsNamedObject) _fieldStream.InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Returns true as soon as this blob's OID, anything under the stream, the stream's
                // own OID or the custom hook matches.
                if (OID == nOid) { return true; }

                if (_fieldStream != null)
                {
                    if (_fieldStream.InternalIsReferencedInHierarchy(nOid)) return true;
                    if (_fieldStream.OID == nOid) return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("CameraBlob.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #endregion
	}
}
