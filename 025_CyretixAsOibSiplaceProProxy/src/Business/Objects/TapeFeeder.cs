/*
 * Mirrors one tape feeder that lives on a remote service: it holds a local copy of start track,
 * fixed flag, X/Y/Z offsets, species, a feeder-type reference and a dictionary of tape reserves,
 * and sends every change through a channel taken from the session. Public constructors create the
 * object on the server and pass the returned data contract to LoadData. Internal constructors
 * build it from data or notifications already received. Setters and operations share one pattern:
 * open a TransactionScope, retry the channel call up to the session's limit, then update the local
 * field and record the old value for IUndo.Undo.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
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
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class TapeFeeder.
    /// </summary>
    [Serializable]
    public sealed class TapeFeeder : NonServerObjectBase, IFeeder, IObject, IDeserializationCallback, IProxy, IUndo
    {
        #region Private Fields

        /// <summary>
        /// Stays null until LoadData, or one of the notification or association constructors,
        /// builds it. The hierarchy-walking methods below check for null before they touch it. Keys
        /// are shared static TapeFixedReserve objects and values are per-feeder TapeReserve
        /// objects.
        /// </summary>
        private DictionaryProxy<TapeFixedReserve, TapeReserve> _fieldTapeReserves;

        /// <summary>
        /// Cache of the resolved type object. It is null both when there is no type and when the
        /// type has not been resolved yet. _fieldTypeId holds the OID that counts, and LoadData
        /// resets this field to null so the Type getter resolves it again from that OID.
        /// </summary>
        private TapeFeederType _fieldType;

        /// <summary>
        /// These defaults match the DefaultValue attributes on the matching properties. Each one is
        /// overwritten by LoadData or by an update notification.
        /// </summary>
        private int _fieldStartTrack = 0;

        private bool _fieldFixed = false;

        private double _fieldOffsetX = 0;

        private double _fieldOffsetY = 0;

        private double _fieldOffsetZ = 0;

        /// <summary>
        /// Species has no setter, so only LoadData and a TapeFeeder_Species update notification
        /// ever change this value.
        /// </summary>
        private FeederSpecies _fieldSpecies = FeederSpecies.Tape;

        /// <summary>
        /// Holds the OID of the referenced TapeFeederType. The field is readonly, so the same
        /// Coupler instance is kept and only its OID is changed through SetOID. Its IsLoaded flag
        /// decides whether the Type getter and the hierarchy searches try to resolve a type object
        /// at all.
        /// </summary>
        private readonly Coupler _fieldTypeId = new Coupler();

        #endregion
        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// <para>NOTE: This constructor only works when connecting to one SPI adapter. Please use TapeFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TapeFeederType objType, ProxyArch.Session session) if you are connecting to more than one adapter.</para>
        /// </summary>
        /// <param name="nStartTrack">The n start track.</param>
        /// <param name="bFixed">The b fixed.</param>
        /// <param name="dOffsetX">The d offset X.</param>
        /// <param name="dOffsetY">The d offset Y.</param>
        /// <param name="dOffsetZ">The d offset Z.</param>
        /// <param name="objType">Type of the obj.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TapeFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TapeFeederType objType, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TapeFeeder(System.Nullable<System.Int32> nStartTrack,System.Nullable<System.Boolean> bFixed,System.Nullable<System.Double> dOffsetX,System.Nullable<System.Double> dOffsetY,System.Nullable<System.Double> dOffsetZ,TapeFeederType objType)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }

            // The server create runs inside the session's transaction scope. Commit is reached
            // only when the loop ends normally. An exception rethrown by the catch-all leaves the
            // using block without Commit, and the scope is disposed uncommitted.
            using (TransactionScope scope = new TransactionScope(base.SessionInstance))
            {
                // This counter is changed only by the ReliableChannelHelper calls, which take it
                // by reference. The loop therefore ends either by break after a successful create
                // or when those helpers raise the counter to MaxNumberOfRetryAttempts. With a
                // limit of 0 or less the body never runs.
                Int32 retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the service is flagged down and the session is not initializing,
                        // this pass makes no create call and only probes the connection. During
                        // initialization the create is attempted even if the service is flagged
                        // down.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Only arguments that have a value are copied into the contract. A
                            // null argument leaves the contract's own default in place. The type
                            // is sent as objType.OID, not as an object, and a null objType leaves
                            // Type unset.
                            Contracts.Data.Business.Objects.TapeFeeder data = new Contracts.Data.Business.Objects.TapeFeeder();
                            if (nStartTrack.HasValue)
                                data.StartTrack = nStartTrack.Value;
                            if (bFixed.HasValue)
                                data.Fixed = bFixed.Value;
                            if (dOffsetX.HasValue)
                                data.OffsetX = dOffsetX.Value;
                            if (dOffsetY.HasValue)
                                data.OffsetY = dOffsetY.Value;
                            if (dOffsetZ.HasValue)
                                data.OffsetZ = dOffsetZ.Value;
                            if (objType != null)
                                data.Type = objType.OID;
                            // The server returns the created object's data, and LoadData copies it
                            // into the fields and the reserve collection. A successful round trip
                            // is also taken as proof that the service is reachable, so
                            // IsServiceAlive is set to true.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged and rethrown at once, with no retry.
                        Logger.DoLog("TapeFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TapeFeederType objType): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // Reached after a break on success, or after the counter reaches the retry limit.
                scope.Commit();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="nStartTrack">The n start track.</param>
        /// <param name="bFixed">The b fixed.</param>
        /// <param name="dOffsetX">The d offset X.</param>
        /// <param name="dOffsetY">The d offset Y.</param>
        /// <param name="dOffsetZ">The d offset Z.</param>
        /// <param name="objType">Type of the obj.</param>
        /// <param name="session">The session.</param>
        public TapeFeeder(System.Nullable<System.Int32> nStartTrack,System.Nullable<System.Boolean> bFixed,System.Nullable<System.Double> dOffsetX,System.Nullable<System.Double> dOffsetY,System.Nullable<System.Double> dOffsetZ,TapeFeederType objType, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFeeder(nStartTrack,bFixed,dOffsetX,dOffsetY,dOffsetZ,objType==null?0:objType.OID)");
            }

            // Same flow as the obsolete overload. The difference is that base(session) binds the
            // proxy to the given session, so channel lookup, retry limits and the transaction all
            // use that session.
            using (TransactionScope scope = new TransactionScope(base.SessionInstance))
            {
                Int32 retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the session is initializing, the create is attempted even if the
                        // service is flagged as not alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Null arguments are skipped, so the contract keeps its own defaults
                            // for them.
                            Contracts.Data.Business.Objects.TapeFeeder data = new Contracts.Data.Business.Objects.TapeFeeder();
                            if (nStartTrack.HasValue)
                                data.StartTrack = nStartTrack.Value;
                            if (bFixed.HasValue)
                                data.Fixed = bFixed.Value;
                            if (dOffsetX.HasValue)
                                data.OffsetX = dOffsetX.Value;
                            if (dOffsetY.HasValue)
                                data.OffsetY = dOffsetY.Value;
                            if (dOffsetZ.HasValue)
                                data.OffsetZ = dOffsetZ.Value;
                            if (objType != null)
                                data.Type = objType.OID;
                            // The created object's data comes back from CreateWithInitialData and
                            // is loaded into this proxy.
                            LoadData(GetChannel().CreateWithInitialData(data));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // Network-level failures are retried through the helper, which is passed
                        // the counter by reference.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Non-communication errors are logged and rethrown, which skips the Commit
                        // below.
                        Logger.DoLog("TapeFeeder(int? nStartTrack,bool? bFixed,double? dOffsetX,double? dOffsetY,double? dOffsetZ,ProxyBiz.TapeFeederType objType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        #endregion

        /// <summary>
        /// Interface-typed view of the feeder type. The getter returns the resolved TapeFeederType,
        /// which may be null. The setter goes through PutFeederType, which calls the server's
        /// PutFeederType operation and then base.BusinessRuleReload; it does not assign _fieldType
        /// itself.
        /// </summary>
        public IFeederType IFeederType
        {
            get
            {
                return GetFeederType();
            }

            set
            {
                PutFeederType(value);
            }
        }

        public Table TableOwner
        {
            get
            {
                // The owning Table is the third ancestor: feeder, then parent, then grandparent,
                // then Table. Each level is null-checked, so a feeder that is not attached that
                // deeply returns null. If the third ancestor exists but is not a Table, the
                // explicit cast throws InvalidCastException.
                if ((this.Parent != null) && (this.Parent.Parent != null) && (this.Parent.Parent.Parent != null))
                    return (Table)this.Parent.Parent.Parent;
                else
                    return null;
            }
        }

        #region Methods
        /// <summary>
        /// Called by SetOffset only after the server call and the scope have finished. It writes
        /// all three offsets locally without a RollbackManager.Set per field. Instead it registers
        /// the whole object for reload on rollback, so a rolled-back transaction restores the
        /// offsets from the server rather than through IUndo.Undo.
        /// </summary>
        private void OnSetOffsetBusinessRuleCheck(double dX, double dY, double dZ)
        {
            _fieldOffsetX = (double)dX;
            _fieldOffsetY = (double)dY;
            _fieldOffsetZ = (double)dZ;

            //Rollback via reload
            base.SessionInstance.RequiresReloadOnRollback(this);
        }

        /// <summary>
        /// SetAllFixed changes no local field itself. Any local state after that operation comes
        /// from base.BusinessRuleReload.
        /// </summary>
        private void OnSetAllFixedBusinessRuleCheck()
        {
            base.BusinessRuleReload();
        }

        /// <summary>
        /// PutFeederType does not touch _fieldType or _fieldTypeId. This hands over to
        /// base.BusinessRuleReload after the server call.
        /// </summary>
        private void OnPutFeederTypeBusinessRuleCheck(Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType pFeederType)
        {
            base.BusinessRuleReload();
        }

        /// <summary>
        /// CopyComponents sends only OIDs to the server and keeps no local copy. Local state after
        /// the copy relies on base.BusinessRuleReload.
        /// </summary>
        private void OnCopyComponentsBusinessRuleCheck(IFeeder sourceFeeder)
        {
            base.BusinessRuleReload();
        }

        /// <summary>
        /// Mirror of OnSetAllFixedBusinessRuleCheck for SetAllUnFixed. No local field is written
        /// here.
        /// </summary>
        private void OnSetAllUnFixedBusinessRuleCheck()
        {
            base.BusinessRuleReload();
        }

        #endregion

        #region TapeReservesFromDivision
        /// <summary>
        /// Returns TapeReserve from division
        /// </summary>
        /// <param name="nDivision">The n division.</param>
        /// <returns>Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.TapeReserve.</returns>        
        public TapeReserve TapeReserveFromDivision(Int32 nDivision)
        {
            // Callers pass a 1-based division, while reserve key IDs are compared 0-based. For
            // example, nDivision 2 gives index 1 and returns the value whose TapeFixedReserve key
            // has ID 1. The scan is linear and returns the first match. It returns null when no
            // key matches, such as for nDivision 0 (index -1), unless a key has ID -1.
            Int32 index = nDivision - 1;

            foreach(var item in this.TapeReserves)
            {
                TapeFixedReserve removeRange = item.Key;
                if (index == removeRange.ID)
                {
                    return item.Value;
                }
            }
            return null;
        }
        #endregion

        /// <summary>
        /// Get feeder type
        /// </summary>
        /// <returns>Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IFeederType.</returns>
        public IFeederType GetFeederType()
        {
            // Returns the Type property, so the type is resolved lazily from the coupler on the
            // first call.
            return this.Type;
        }

        #region Cache
        /// <summary>
        /// Runs after binary deserialization. The session is set first, to the shared
        /// InitializingSessionForDeserialization, because the cache registration below reads
        /// _session. Only resource objects are re-registered in the static non-server cache by OID.
        /// Parent links are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
		    SetSessionInstance(Session.InitializingSessionForDeserialization);
            if((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID,this);
            }

		    SetParentsAfterDeserialization();
        }
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// <para>NOTE: This constructor only works when connecting to one SPI adapter. Please use TapeFeeder(ProxyArch.Session session) if you are connecting to more than one adapter.</para>
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use TapeFeeder(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public TapeFeeder()
        {
            // Uses the base default constructor, so SessionInstance is whatever the base class
            // supplies. Create() is called with no type and no initial values, and the server's
            // result is loaded.
            using (var scope1 = new TransactionScope(base.SessionInstance))
            {
                Int32 retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // A successful create also marks the service as alive.
                            LoadData(this.GetChannel().Create());
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // Communication failures are retried. Other exceptions are logged below
                        // and rethrown without committing.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TapeFeeder(): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope1.Commit();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="initObj">Init object</param>
        public TapeFeeder(TapeFeederType initObj) : base(initObj.SessionInstance)
        {
            // Takes the session from initObj for the base constructor, the transaction, the retry
            // limit and the liveness flags. A null initObj throws NullReferenceException while
            // evaluating the base-call argument, before any server call.
            using (var scope1 = new TransactionScope(initObj.SessionInstance))
            {
                Int32 retryAttempts = 0;
                while (retryAttempts < initObj.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Only initObj.OID is sent. The server creates the feeder with that
                            // type and returns the data that LoadData applies.
                            LoadData(this.GetChannel().Create(initObj.OID));
                            initObj.SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, initObj.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, initObj.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TapeFeeder(ProxyBiz.TapeFeederType initObj): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                scope1.Commit();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        public TapeFeeder(Session session)
            : base(session)
        {
            // Uses the given session for the transaction, retries and channel. The plain Create()
            // call sends no type or initial values.
            using (var scope1 = new TransactionScope(base.SessionInstance))
            {
                Int32 retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // The returned data is loaded and the service is marked alive, then
                            // break ends the retry loop.
                            LoadData(this.GetChannel().Create());
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TapeFeeder(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope1.Commit();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="initObj">Type of the initialize object.</param>
        /// <param name="session">The session.</param>
        public TapeFeeder(TapeFeederType initObj, Session session)
            : base(session)
        {
            // The explicit session argument decides which session is used. Only initObj.OID is
            // taken from the type, and initObj's own session is not consulted.
            using (TransactionScope scope = new TransactionScope(base.SessionInstance))
            {
                Int32 retryAttempts = 0;
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Creates the feeder with the given type's OID and loads the returned
                            // data.
                            LoadData(this.GetChannel().Create(initObj.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("TapeFeeder(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="session">The session.</param>
        internal TapeFeeder(Contracts.Data.Business.Objects.TapeFeeder data,IObject parent, Session session)
            : base(session)
        {

            // Builds the proxy from a contract already received, with no server call. LoadData
            // runs before AddToServerObjectSubObjectCache, so the object already has its OID from
            // SetOid when it is registered under its parent.
            SetParent(parent, false);
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="aid">The aid.</param>
        /// <param name="session">The session.</param>
        internal TapeFeeder(Contracts.Data.Business.Objects.TapeFeeder data,IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Same as the data constructor above, but it also keeps the association id.
            SetParent(parent, false);
            LoadData(data);
            // _aid is later sent to the server by OnUpdatedAssociation.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="notificationCreate">The notification create.</param>
        /// <param name="session">The session.</param>
        internal TapeFeeder(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {

            // Built from a create notification and not from a data contract, so LoadData is not
            // called. Field values come from the base constructor and from the nested update
            // notification, if there is one.
            SetParent(parent, false);

            UpdateObjectType(ObjectType.TapeFeeder);

            // The nested update is applied before the reserve collection exists. It can therefore
            // only change scalar fields and the type reference, which is what
            // ProcessUpdateNotification handles.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            List<bool> autoLoad = new List<bool>();

            autoLoad.Add(true);

            // The reserve dictionary starts empty. The three handlers make every public add,
            // remove or clear throw. IsLoaded is set only after the collection exists.
            _fieldTapeReserves = new DictionaryProxy<TapeFixedReserve, TapeReserve>(SessionInstance, this, AssociationId.TapeFeeder_m_spTapeReserves, false, autoLoad);
            _fieldTapeReserves.DictionaryAdding += OnTapeReservesAdding;
            _fieldTapeReserves.DictionaryRemoving += OnTapeReservesRemoving;
            _fieldTapeReserves.DictionaryClearing += OnTapeReservesClearing;
            this.IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Objects.TapeFeeder"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="aid">The aid.</param>
        /// <param name="session">The session.</param>
        internal TapeFeeder(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Creates an empty proxy under a parent for a given association, with no server call
            // and no data. Scalar fields keep their initializer defaults until a load or
            // notification arrives.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.TapeFeeder);

            List<bool> autoLoad = new List<bool>();

            autoLoad.Add(true);

            // The collection is built and its handlers are attached just as in the notification
            // constructor, so public changes to the collection are blocked from the start.
            _fieldTapeReserves = new DictionaryProxy<TapeFixedReserve, TapeReserve>(SessionInstance, this, AssociationId.TapeFeeder_m_spTapeReserves, false, autoLoad);
            _fieldTapeReserves.DictionaryAdding += OnTapeReservesAdding;
            _fieldTapeReserves.DictionaryRemoving += OnTapeReservesRemoving;
            _fieldTapeReserves.DictionaryClearing += OnTapeReservesClearing;
            _aid = aid;
            this.IsLoaded = true;

            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region Reload
        /// <summary>
        /// Fetches fresh data for this OID, parent and server object and merges it through
        /// LoadData. Unlike the setters, this runs without a TransactionScope. If the counter
        /// reaches the limit before a successful call, the method returns and the local state stays
        /// as it was.
        /// </summary>
        public override void Reload()
        {
            Int32 retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                        // The server locates the object by all three ids, not by OID alone.
                        Contracts.Data.Business.Objects.TapeFeeder data = GetChannel().Reload(OID, this.ParentId, this.ServerObjectId);
                            LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                }
	            catch(Exception ex)
	            {
	                // Errors that are not communication errors are logged and rethrown, with no
	                // retry.
	                Logger.DoLog("TapeFeeder.Reload(): Got exception!",Logger.LogLevel.Error, ex);
	                throw;
	            }
	        }
        }
        #endregion
        
        /// <summary>
        /// Entry point from base-class code holding a general ObjectBase contract. The as-cast
        /// makes any contract that is not a TapeFeeder a silent no-op instead of an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var casted = data as Contracts.Data.Business.Objects.TapeFeeder;
            if (casted != null)
            {
                LoadData(casted);
            }
        }

        internal void LoadData(Contracts.Data.Business.Objects.TapeFeeder data)
        {
            // The lock on LockObject keeps two loads of the same proxy from interleaving. A
            // resource object that is already loaded returns at once, so shared static instances
            // are loaded only once and later data does not overwrite them.
            lock (LockObject)
            {
                Logger.DoLog("Loading TapeFeeder with OID: {0}", data.OID);

                if (IsLoaded && IsResourceObject)
                    return;

                // IsLoaded stays false for the whole load. If any step below throws, it stays
                // false because the final assignment is not reached.
                this.IsLoaded = false;

                //Map the Oids (This will happen when offline and created object already - when we sync up they need to be mapped from the negative temporary Oids to the real ones)
                if (data.OID < 0)
                {
                    // A negative OID with no entry in MapOids is kept unchanged.
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                //Load the fields
                SetOid(data.OID);
                // Fields are written directly, without RollbackManager, so loading data never
                // creates undo entries.
                _fieldStartTrack = data.StartTrack;
                _fieldFixed = data.Fixed;
                _fieldOffsetX = data.OffsetX;
                _fieldOffsetY = data.OffsetY;
                _fieldOffsetZ = data.OffsetZ;
                // The int is cast straight to the enum. C# does not validate enum casts, so an
                // unknown value is stored as is.
                _fieldSpecies = (FeederSpecies)data.Species_Int;

                // The object is registered as newly created before base.LoadData and before the
                // collection is filled.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID,this);

                base.LoadData(data);

                // First load: the collection is created here. Resource objects get a dictionary
                // without an association id and without the blocking handlers. Other objects get
                // the TapeFeeder_m_spTapeReserves association and handlers that reject public
                // changes.
                if (_fieldTapeReserves == null)
                {
                    List<bool> autoLoad = new List<bool>();

                    autoLoad.Add(true);

                    if (IsResourceObject)
                    {
                        _fieldTapeReserves = new DictionaryProxy<TapeFixedReserve, TapeReserve>(SessionInstance, this, false, autoLoad);
                    }
                    else
                    {
                        _fieldTapeReserves = new DictionaryProxy<TapeFixedReserve, TapeReserve>(SessionInstance, this, AssociationId.TapeFeeder_m_spTapeReserves, false, autoLoad);
                        _fieldTapeReserves.DictionaryAdding += OnTapeReservesAdding;
                        _fieldTapeReserves.DictionaryRemoving += OnTapeReservesRemoving;
                        _fieldTapeReserves.DictionaryClearing += OnTapeReservesClearing;
                    }

                    if (data.TapeReserves != null)
                        foreach (var entry in data.TapeReserves)
                        {
                            var key = entry.Key;
                            // Keys are fetched or created as shared static non-server objects, so
                            // the same TapeFixedReserve instance can be a key in many feeders.
                            // Values are fetched or created as ordinary non-server objects tied to
                            // this association. AddInternal inserts each pair.
                            var k = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.TapeFixedReserve, TapeFixedReserve>(SessionInstance, key, _fieldTapeReserves);

                            var value = entry.Value;
                            var v = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.TapeReserve, TapeReserve>(SessionInstance, value, _fieldTapeReserves, AssociationId.TapeFeeder_m_spTapeReserves, false);

                            _fieldTapeReserves.AddInternal(k, v);
                        }
                }
                else
                {
                    //Load the values
                    if (data.TapeReserves != null)
                    {
                        // The list of items to remove is computed from the current collection and
                        // the incoming data before any new entries are added. The removals are
                        // applied only after the add loop below.
                        var itemsToBeRemoved = CollectionHelper.GetItemsToBeRemoved<Contracts.Data.Business.Objects.TapeFixedReserve, Contracts.Data.Business.Objects.TapeReserve, TapeFixedReserve, TapeReserve>(ref _fieldTapeReserves, data.TapeReserves);

                        foreach (var entry in data.TapeReserves)
                        {
                            var key = entry.Key;
                            var k = ObjectInstanceHelper.GetOrCreateStaticNonserver<Contracts.Data.Business.Objects.TapeFixedReserve, TapeFixedReserve>(SessionInstance, key, _fieldTapeReserves);

                            var value = entry.Value;
                            var v = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.TapeReserve, TapeReserve>(SessionInstance, value, _fieldTapeReserves, AssociationId.TapeFeeder_m_spTapeReserves, false);

                            // An existing key keeps its current value object and is not replaced.
                            // For example, with local keys {A, B} and incoming {B, C}, only C is
                            // added here. GetOrCreateNonserver is still called for B's incoming
                            // value.
                            if (!_fieldTapeReserves.ContainsKey(k))
                            {
                                _fieldTapeReserves.AddInternal(k, v);
                            }
                        }

                        //Remove the extra items after the load
                        foreach (var item in itemsToBeRemoved)
                        {
                            _fieldTapeReserves.RemoveInternal(item);
                        }
                    }
                    else
                    {
                        // When the incoming data has no reserves, a reload clears the collection
                        // completely. On a first load the same case leaves the new collection
                        // empty.
                        _fieldTapeReserves.ClearInternal();
                    }
                }

                // The coupler receives the new type OID and the cached object is dropped. The next
                // Type access then resolves from the updated OID instead of returning a stale
                // object.
                _fieldTypeId.SetOID(data.Type, SessionInstance);
                _fieldType = null;

                if (IsResourceObject)
                {
                    // Resource objects are also entered in the static non-server cache by OID,
                    // which is what the early return at the top of this method relies on for later
                    // loads.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.TapeFeeder);

                // The hook receives the raw contract while IsLoaded is still false.
                OnLoadDataComplete(data);

                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// Attached to the reserve dictionary so that every public add throws
        /// NotSupportedException. The int return type is never used because the method always
        /// throws. LoadData changes the collection only through AddInternal, RemoveInternal and
        /// ClearInternal.
        /// </summary>
        private static int OnTapeReservesAdding(Object sender, DictionaryChangeArgs args)
        {
            throw new NotSupportedException("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
        }

        /// <summary>
        /// Public removal from the reserve dictionary always throws, for the same reason as adding.
        /// </summary>
        private static int OnTapeReservesRemoving(Object sender, DictionaryChangeArgs args)
        {
            throw new NotSupportedException("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
        }

        /// <summary>
        /// Public clearing of the reserve dictionary always throws.
        /// </summary>
        private static int OnTapeReservesClearing(Object sender, DictionaryChangeArgs args)
        {
            throw new NotSupportedException("Modification of this collection is not supported. Please use appropriate operations to modify the collection implicitly.");
        }

        #region Documentation
        /// <summary>
        /// Link to TapeReserveCollection.
        /// </summary>
        #endregion
        [Documentation("Link to TapeReserveCollection.")]
        [Model(true),CollectionType("TapeFixedReserve", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.StaticObject), CollectionType("TapeReserve", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object), PropertyStereoType(PropertyType.Collection), TypeConverter(typeof(ExpandableObjectConverter))] public DictionaryProxy<TapeFixedReserve, TapeReserve> TapeReserves { get { return _fieldTapeReserves; } }
        #region Documentation
        /// <summary>
        /// Where first track feeder will begin at (0 for empty)
        /// </summary>
        #endregion
        [Documentation("Where first track feeder will begin at (0 for empty).")]
        [Model(true),DefaultValue(0), PropertyStereoType(PropertyType.Primitive)] public int StartTrack
        {
            #region Getter
            get
            {
                return _fieldStartTrack;
            }
            #endregion
            #region Setter
            set
            {
                // An unchanged value makes no server call, opens no transaction and creates no
                // rollback entry.
                if (_fieldStartTrack.Equals(value))
                    return;


                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                                // The server is updated first. If the call throws, both the local
                                // field and the rollback log stay untouched. RollbackManager.Set
                                // records the old value before the field is overwritten. For
                                // example, going from 3 to 5 records 3, and IUndo.Undo later swaps
                                // it back.
                                GetChannel().set_StartTrack(OID,this.ParentId,this.ServerObjectId,(int)value);
                            RollbackManager.Set(_fieldStartTrack,PropertyId.TapeFeeder_StartTrack,this);
                            _fieldStartTrack = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // Communication failures are retried through the helper. Other
                            // exceptions are logged and rethrown without committing.
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("TapeFeeder:int StartTrack: Got exception!",Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
            #endregion
        }

        #region Documentation
        /// <summary>
        /// If True, the current feeder will not be re-positioned during subsequent optimizations.  Default: False
        /// </summary>
        #endregion
        [Documentation("If True, the current feeder will not be re-positioned during subsequent optimizations. Default: False.")]
        [Model(true),DefaultValue(false), PropertyStereoType(PropertyType.Primitive)] public bool Fixed
        {
            #region Getter
            get
            {
                return _fieldFixed;
            }
            #endregion
            #region Setter
            set
            {
                // bool.Equals skips the server call when the flag is unchanged.
                if (_fieldFixed.Equals(value))
                    return;


                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                                // The order is: server update, then rollback entry holding the old
                                // flag, then local assignment. The field changes only after the
                                // server accepts the new value.
                                GetChannel().set_Fixed(OID,this.ParentId,this.ServerObjectId,(bool)value);
                            RollbackManager.Set(_fieldFixed,PropertyId.TapeFeeder_Fixed,this);
                            _fieldFixed = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("TapeFeeder:bool Fixed: Got exception!",Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
            #endregion
        }

        #region Documentation
        /// <summary>
        /// Offset X vector relative to the parent object in mm&#39;s.  The x direction is parallel to the direction the board moves through the printer/placement machine.
        /// </summary>
        #endregion
        [Documentation("Offset X vector relative to the parent object in mm's.  The x direction is parallel to the direction the board moves through the printer/placement machine.")]
        [Model(true),DefaultValue(0), PropertyStereoType(PropertyType.Primitive)] public double OffsetX
        {
            #region Getter
            get
            {
                return _fieldOffsetX;
            }
            #endregion
            #region Setter
            set
            {
                // double.Equals, unlike ==, treats NaN as equal to NaN. Setting NaN over NaN
                // therefore also returns early.
                if (_fieldOffsetX.Equals(value))
                    return;


                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                                // The server gets the new X offset before the old one is logged
                                // for rollback and replaced locally.
                                GetChannel().set_OffsetX(OID,this.ParentId,this.ServerObjectId,(double)value);
                            RollbackManager.Set(_fieldOffsetX,PropertyId.TapeFeeder_OffsetX,this);
                            _fieldOffsetX = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("TapeFeeder:double OffsetX: Got exception!",Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
            #endregion
        }

        #region Documentation
        /// <summary>
        /// Offset Y vector relative to the parent object in mm&#39;s.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.
        /// </summary>
        #endregion
        [Documentation("Offset Y vector relative to the parent object in mm's.  The Y direction is perpendicular to the direction the board moves through the printer/placement machine.")]
        [Model(true),DefaultValue(0), PropertyStereoType(PropertyType.Primitive)] public double OffsetY
        {
            #region Getter
            get
            {
                return _fieldOffsetY;
            }
            #endregion
            #region Setter
            set
            {
                // The same NaN-aware equality check as OffsetX guards the server call.
                if (_fieldOffsetY.Equals(value))
                    return;


                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                                // The rollback entry stores the previous Y offset so that Undo can
                                // swap it back.
                                GetChannel().set_OffsetY(OID,this.ParentId,this.ServerObjectId,(double)value);
                            RollbackManager.Set(_fieldOffsetY,PropertyId.TapeFeeder_OffsetY,this);
                            _fieldOffsetY = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("TapeFeeder:double OffsetY: Got exception!",Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
            #endregion
        }

        #region Documentation
        /// <summary>
        /// Offset Z vector relative to the parent object
        /// </summary>
        #endregion
        [Documentation("Offset Z vector relative to the parent object.")]
        [Model(true),DefaultValue(0), PropertyStereoType(PropertyType.Primitive)] public double OffsetZ
        {
            #region Getter
            get
            {
                return _fieldOffsetZ;
            }
            #endregion
            #region Setter
            set
            {
                // An unchanged Z offset returns before any transaction or retry loop.
                if (_fieldOffsetZ.Equals(value))
                    return;


                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                                // The server call comes first. A failure leaves _fieldOffsetZ and
                                // the rollback log unchanged.
                                GetChannel().set_OffsetZ(OID,this.ParentId,this.ServerObjectId,(double)value);
                            RollbackManager.Set(_fieldOffsetZ,PropertyId.TapeFeeder_OffsetZ,this);
                            _fieldOffsetZ = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                        catch(Exception ex)
                        {
                            Logger.DoLog("TapeFeeder:double OffsetZ: Got exception!",Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
            #endregion
        }

        #region Documentation
        /// <summary>
        /// Read-only.  Categorization of feeder types that subdivides SubClass
        /// </summary>
        #endregion
        [Documentation("Read-only.  Categorization of feeder types that subdivides SubClass.")]
        [Model(true),DefaultValue(FeederSpecies.Tape)] public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.FeederSpecies Species 
        { 
            // Read-only. The value changes only through LoadData or update notifications.
            get { return _fieldSpecies; } 
        }
        #region Documentation
        /// <summary>
        /// Obtain the feeder type (raw)
        /// </summary>
        #endregion
        [Documentation("Obtain the feeder type (raw)")]
        [Model(true), TypeConverter(typeof(ExpandableObjectConverter))] public TapeFeederType Type
        {
            #region Getter
            // Lazy resolution: on the first access with a loaded coupler, the type object is
            // fetched or created from the coupler's OID and cached. Without a loaded coupler it
            // returns null. Errors are logged and rethrown.
            get
            {
                try
                {
                    if(_fieldType == null)
                    {
                        if (_fieldTypeId.IsLoaded)
                        {
                            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TapeFeederType>(SessionInstance, _fieldTypeId);
                        }
                    }
                    return _fieldType;
                }
                catch(Exception ex)
                {
                    Logger.DoLog("TapeFeeder:ProxyBiz.TapeFeederType Type: Got exception!",Logger.LogLevel.Error, ex);
                    throw;
                }
            }
            #endregion
            #region Setter
            set
            {
                // Returns early when the resolved type already equals the value, or when no type
                // is referenced and null is assigned. If a type is referenced but not yet resolved
                // and null is assigned, the server call still runs to clear it.
                if ((_fieldType != null && _fieldType.Equals(value)) || (!_fieldTypeId.IsLoaded && value == null))
                    return;

                // Sessions are checked before any server call or transaction starts.
                ValidateObjectSessionInstances(value);
                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                    }
                    else
                    {
                        // A non-null type is sent by OID through set_TypeRef. Clearing uses
                        // set_Type with null.
                        if (value != null)
                        {
                                GetChannel().set_TypeRef(OID,this.ParentId,this.ServerObjectId,value.OID);
                            // Reading Type here forces lazy resolution of the previous type, so
                            // the rollback entry stores the old object and not an unresolved null.
                            // The coupler must be changed only after this read, because the getter
                            // resolves from the coupler.
                            _fieldType = Type;
                            _fieldTypeId.SetOID(value.OID, SessionInstance);
                            RollbackManager.Set(_fieldType, PropertyId.TapeFeeder_Type, this);
                            _fieldType = value;
                        }
                        else
                        {
                                GetChannel().set_Type(OID,this.ParentId,this.ServerObjectId,null);
                            _fieldType = Type;
                            // After clearing, the coupler is set to OID 0. The rollback entry
                            // still records the previously resolved type.
                            _fieldTypeId.SetOID(0, SessionInstance);
                            RollbackManager.Set(_fieldType, PropertyId.TapeFeeder_Type, this);
                            _fieldType = null;
                        }
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                    }
                    catch(Exception ex)
                    {
                        Logger.DoLog("TapeFeeder:ProxyBiz.TapeFeederType Type: Got exception!",Logger.LogLevel.Error, ex);
                        throw;
                    }
                }

                // Commit runs only when the loop ends normally.
                scope.Commit();
                }

            }
            #endregion
        }

        #region Documentation
        /// <summary>
        /// GetOffset
        /// </summary>
        /// <param name="pdX">X</param>
        /// <param name="pdY">Y</param>
        /// <param name="pdZ">Z</param>
        #endregion
        public void GetOffset(out double pdX,out double pdY,out double pdZ)
        {
            // Offsets are read from the server each time and not from the cached
            // _fieldOffsetX/Y/Z. Exceptions from this whole body are logged by the outer catch and
            // rethrown.
            try
            {
                double dx_reg = 0;
                double dy_reg = 0;
                double dz_reg = 0;

                // The outputs start at zero. If the retry loop ends without a successful call, the
                // caller receives 0, 0, 0.
                pdX = 0;
                pdY = 0;
                pdZ = 0;

                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        // The inner try has no catch-all, so non-communication exceptions go
                        // straight to the outer catch and skip Commit.
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // The channel fills the three locals by reference. They are copied to
                            // the out parameters after the loop.
                            GetChannel().GetOffset(OID,ParentId,ServerObjectId,ref dx_reg,ref dy_reg,ref dz_reg);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                    }
                    pdX = (double)dx_reg;
                    pdY = (double)dy_reg;
                    pdZ = (double)dz_reg;
                    scope.Commit();
                }
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.GetOffset(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }

        }


        #region Documentation
        /// <summary>
        /// SetOffset
        /// </summary>
        /// <param name="dX">X</param>
        /// <param name="dY">Y</param>
        /// <param name="dZ">Z</param>
        #endregion
        public void SetOffset(double dX,double dY,double dZ)
        {
            // All three offsets are sent in one server call. The local fields are updated
            // afterwards by OnSetOffsetBusinessRuleCheck, once the scope has been disposed.
            try
            {
                var dx_reg = (double)dX;
                var dy_reg = (double)dY;
                var dz_reg = (double)dZ;

                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Only this call writes the offsets on the server. No
                            // RollbackManager.Set is made for them here.
                            GetChannel().SetOffset(OID,ParentId,ServerObjectId,dx_reg,dy_reg,dz_reg);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // Runs after the using block. Rollback for these offsets works by reloading the
                // whole object.
                OnSetOffsetBusinessRuleCheck(dX,dY,dZ);
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.SetOffset(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }

        }
        #region Documentation
        /// <summary>
        /// SetAllFixed
        /// </summary>
        #endregion
        public void SetAllFixed()
        {
            // Sends only this feeder's OID, parent id and server object id. The local _fieldFixed
            // is not changed here.
            try
            {
                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Communication failures retry this call. Any other exception goes to
                            // the outer catch and is rethrown.
                            GetChannel().SetAllFixed(OID,ParentId,ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // Runs only if the transaction block finished without throwing.
                OnSetAllFixedBusinessRuleCheck();
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.SetAllFixed(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }

        }

        #region Documentation
        /// <summary>
        /// PutFeederType
        /// </summary>
        /// <param name="pFeederType">Feeder type</param>
        #endregion
        public void PutFeederType(IFeederType pFeederType)
        {
            try
            {
                // The interface is cast to ObjectBase to get its OID. A null argument throws
                // NullReferenceException, and a non-ObjectBase argument throws
                // InvalidCastException, before any transaction starts. Both are logged by the
                // outer catch.
                int pFeederType_reg = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)pFeederType).OID;
                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Only the OID is sent. The local _fieldType and _fieldTypeId are not
                            // assigned here.
                            GetChannel().PutFeederType(OID,ParentId,ServerObjectId,pFeederType_reg);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // The type change is followed by the base business-rule reload.
                OnPutFeederTypeBusinessRuleCheck(pFeederType);
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.PutFeederType(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }

        }

        #region Documentation
        /// <summary>
        /// SetAllUnFixed
        /// </summary>
        #endregion
        public void SetAllUnFixed()
        {
            try
            {
                // Same shape as SetAllFixed, with the server's SetAllUnFixed operation. No local
                // field is written here.
                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Only this feeder's ids are sent to the server.
                            GetChannel().SetAllUnFixed(OID,ParentId,ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                OnSetAllUnFixedBusinessRuleCheck();
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.SetAllUnFixed(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }

        }

        #region Documentation
        /// <summary>
        /// CopyComponents
        /// </summary>
        /// <param name="sourceFeeder">Source feeder</param>
        #endregion
        public void CopyComponents(IFeeder sourceFeeder)
        {
            try
            {
                // Only the source feeder's OID is sent. It must be an ObjectBase, otherwise the
                // cast throws before the transaction opens.
                int sourceFeeder_reg = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase)sourceFeeder).OID;
                using (TransactionScope scope = new TransactionScope(base.SessionInstance))
                {
                    Int32 retryAttempts = 0;
                    while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // The server performs the copy. Nothing is copied on the proxy side.
                            GetChannel().CopyComponents(OID,ParentId,ServerObjectId,sourceFeeder_reg);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                        }
                    }
                    scope.Commit();
                }
                // Local state after the copy relies on the base business-rule reload.
                OnCopyComponentsBusinessRuleCheck(sourceFeeder);
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.CopyComponents(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }

        }

        #region Association Handling
        /// <summary>
        /// Reports this feeder's stored association id to the server, cast to int. This runs
        /// without a TransactionScope. If the retry limit is reached first, it returns without
        /// reporting.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            Int32 retryAttempts = 0;
            while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                    {

                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                        GetChannel().AssociationChanged_Int(OID,base.ParentId,ServerObjectId,(int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ce, this.SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, this.SessionInstance);
                }
	            catch(Exception ex)
	            {
	                Logger.DoLog("TapeFeeder.OnUpdatedAssociation(): Got exception!",Logger.LogLevel.Error, ex);
	                throw;
	            }
	        }
        }
        #endregion

        private Contracts.Service.Business.Objects.ITapeFeeder GetChannel()
        {
            // The channel is looked up by the name "ITapeFeeder" and the current session on every
            // call. Every server operation in this class goes through this method, so each call
            // uses the session this proxy is bound to.
            return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Contracts.Service.Business.Objects.ITapeFeeder>("ITapeFeeder",SessionInstance);
        }

        object IProxy.GetProxy()
        {
            // Exposes the same session-bound channel through IProxy.
            return GetChannel();
        }

        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The association id decides where the new sub-object goes. Only tape reserves are
            // handled here, and any other association goes to the custom hook. _fieldTapeReserves
            // must already exist for the reserve case.
            var associationId = (AssociationId)notificationCreate.AID_Int;

            switch (associationId)
            {
                case AssociationId.TapeFeeder_m_spTapeReserves:
                    _fieldTapeReserves.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {
            // The reserve collection gets the first chance to remove the OID. On true the search
            // stops, otherwise the custom hook decides the result.
            if (_fieldTapeReserves.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            else
                return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        #region Notifications
        /// <summary>
        /// Processes the update notification.
        /// </summary>
        /// <param name="notificationUpdate">The notification update.</param>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. Each packet's version and new value go to
            // SetVersionAndUpdate for its field. NewValue is unboxed with an exact cast, so a
            // boxed value of another type throws InvalidCastException.
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                Int32 version = packet.Version;
                switch((PropertyId)packet.PropertyId_Int)
                {
                    #region StartTrack
                    case PropertyId.TapeFeeder_StartTrack:
                        SetVersionAndUpdate<Int32>(PropertyId.TapeFeeder_StartTrack,version,ref _fieldStartTrack,(Int32)packet.NewValue);
                        break;
                    #endregion
                    #region Fixed
                    case PropertyId.TapeFeeder_Fixed:
                        SetVersionAndUpdate<Boolean>(PropertyId.TapeFeeder_Fixed,version,ref _fieldFixed,(Boolean)packet.NewValue);
                        break;
                    #endregion
                    #region OffsetX
                    case PropertyId.TapeFeeder_OffsetX:
                        SetVersionAndUpdate<Double>(PropertyId.TapeFeeder_OffsetX,version,ref _fieldOffsetX,(Double)packet.NewValue);
                        break;
                    #endregion
                    #region OffsetY
                    case PropertyId.TapeFeeder_OffsetY:
                        SetVersionAndUpdate<Double>(PropertyId.TapeFeeder_OffsetY,version,ref _fieldOffsetY,(Double)packet.NewValue);
                        break;
                    #endregion
                    #region OffsetZ
                    case PropertyId.TapeFeeder_OffsetZ:
                        SetVersionAndUpdate<Double>(PropertyId.TapeFeeder_OffsetZ,version,ref _fieldOffsetZ,(Double)packet.NewValue);
                        break;
                    #endregion
                    #region Species
                    case PropertyId.TapeFeeder_Species:
                        SetVersionAndUpdate<FeederSpecies>(PropertyId.TapeFeeder_Species,version,ref _fieldSpecies,(FeederSpecies)packet.NewValue);
                        break;
                    #endregion
                    #region Type
                    case PropertyId.TapeFeeder_Type:
                        // The type reference uses the reference variant, which gets both the
                        // cached object and the coupler together with the new OID.
                        SetVersionAndUpdateReference<TapeFeederType>(PropertyId.TapeFeeder_Type, version, ref _fieldType, _fieldTypeId, (Int32)packet.NewValue);
                        break;
                    #endregion
                    // Property ids not known here are passed to the custom update hook.
                    default:
                        (this as TapeFeeder).OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #region Serialization Support
        #region FindObject
        #region Documentation
        /// <summary>
        /// Recurses via FindObject() methods to the branch of the hierarchy tree that contains the object reference by nOid and returns the reference to that object. If the Object is
        /// not found, a null reference is returned.
        /// </summary>
        /// <param name="nOid">The Object Identification number (OID) of the Object being searched for.</param>
        /// <returns>Returns a reference to the Object indicated by the input Oid. If no Object is found, null is returned.</returns>
        #endregion
        public override IObject FindObject(int nOid)
        {
            // The debug check covers only the starting log line. The finally block always logs.
            // When InternalFindObject throws, ret is still null, so "did not find" is logged
            // before the exception propagates.
            IObject ret = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFeeder[{1}]:FindObject({0})",nOid,OID);
            }
            try
            {
                ret = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFeeder.FindObject(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("TapeFeeder[{2}].FindObject({0}) found object type: {1}",nOid,ret.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("TapeFeeder[{1}].FindObject({0}) did not find Object",nOid,OID);
                }
            }
            return ret;
        }

        #region Documentation
        /// <summary>
        /// Recurses via FindObjectDeep methods to the branch of the hierarchy tree to find the object reference by nOid and returns the reference to that object. This should always find the Object. 
        /// If not found, a null reference is returned.
        /// </summary>
        /// <param name="nOid">The Object Identification number (OID) of the Object whose identification (OID) has already been serialized by the server.</param>
        /// <returns>Returns a reference to the object indicated by the input Oid. If the Object is not found a null reference is returned.</returns>
        #endregion
        public override IObject FindObjectDeep(int nOid)
        {
            // Same logging wrapper as FindObject, around the deep search, which also resolves and
            // searches the feeder type.
            IObject ret = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFeeder[{1}]:FindObjectDeep({0})",nOid,OID);
            }
            try
            {
                ret = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFeeder.FindObjectDeep(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("TapeFeeder[{2}].FindObjectDeep({0}) found object type: {1}",nOid,ret.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("TapeFeeder[{1}].FindObjectDeep({0}) did not find Object",nOid,OID);
                }
            }
            return ret;
        }
        #endregion

        #region GetChildServerObjects
        #region Documentation
        /// <summary>
        /// Recurses via GetChildServerObjects methods to the branches of the Object hierarchy tree collecting and aggregating all unique (non-repeated) Object that have an ID (OID). 
        /// It does not include the Object&#39;s SubObjects in the returned list of Objects as when using the GetChildSubObjects() method.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">true - Only all loaded child server objects shall be included.</param>
        /// <param name="nHierarchyLevel">The depth of the sub-graph to traverse. 0 starting Hierarchical Level. Setting this to -1 will result in a full search of the sub-graph.</param>
        /// <param name="dictServerObjects">A container for any new children.</param>
        #endregion
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded,int nHierarchyLevel,Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before any logging or traversal. The finally block
            // logs the dictionary's count after the traversal, including when it threw.
            if(null == dictServerObjects)
                throw new System.ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFeeder[{2}]:GetChildServerObjects({0},{1})",bOnlyIncludeLoaded,nHierarchyLevel,OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel,dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFeeder.GetChildServerObjects(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("TapeFeeder[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",bOnlyIncludeLoaded,nHierarchyLevel,OID,dictServerObjects.Count);
            }
        }

        #region Documentation
        /// <summary>
        /// Recurses via GetChildSubObjects methods to the branches of the Object hierarchy tree collecting and aggregating all unique (non-repeated) Objects (SubObjects and parent Objects).
        /// </summary>
        /// <param name="childObjects">Passed pointer to an object supporting the Add method which all the additional children are to be added to.</param>
        #endregion
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            // Guards against null and then delegates. Errors are logged and rethrown.
            if(null == childObjects)
                throw new System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFeeder.GetChildSubObjects(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

        #region FindServerObject
        #region Documentation
        /// <summary>
        /// Recurses via FindServerObject methods to the branch of the hierarchy tree that contains the server object id (OID) nServerObjectId.  Returns a reference to the object or null if not
        /// found.
        /// </summary>
        /// <param name="nServerObjectId">The object identification number (OID) of the Server Object being searched for.</param>
        /// <returns>Returns a reference to the object or null if not found.</returns>
        #endregion
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Wrapper around InternalFindServerObject. The result line is logged whether or not
            // debug logging is enabled.
            IObject ret = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFeeder[{1}]:FindServerObject({0})",nServerObjectId,OID);
            }
            try
            {
                ret = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFeeder.FindServerObject(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (ret != null)
                {
                    Logger.DoLog("TapeFeeder[{2}].FindServerObject({0}) found object type: {1}",nServerObjectId,ret.GetType().Name,OID);
                }
                else
                {
                    Logger.DoLog("TapeFeeder[{1}].FindServerObject({0}) did not find Object",nServerObjectId,OID);
                }
            }
            return ret;
        }
        #endregion

        #region Documentation
        /// <summary>
        /// Recurses via IsReferencedInHierarchy methods to the branch of the hierarchy tree that contains the object nOid. If the Object is not found, a false is returned.  If the
        /// object is found, true is returned.
        /// </summary>
        /// <param name="nOid">The Object Identification number (OID) of the Object being searched for.</param>
        /// <returns>Returns true if the object is referenced. Returns false if not referenced.</returns>
        #endregion
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // The finally block logs the returned flag. It logs false when the internal check
            // threw.
            bool ret = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting TapeFeeder[{1}]:IsReferencedInHierarchy({0})",nOid,OID);
            }
            try
            {
                ret = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("TapeFeeder.IsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("TapeFeeder[{2}].IsReferencedInHierarchy({0}) returning: {1}",nOid,ret,OID);
            }
            return ret;
        }
        #endregion

        #region Rollback Support
        /// <summary>
        /// Handles one undo step by swapping: the stored value goes into the field and the current
        /// field value goes back into the undo entry. For example, with StartTrack at 5 and a
        /// stored value of 3, the field becomes 3 and the entry holds 5. Applying the same
        /// operation again restores 5.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            //Only one property per Rollback operation (no support for array/list/dictionary property rollbacks)
            UndoProperty undoProperty = operation[0];
            PropertyId propertyId = undoProperty.Id;
            Object value = undoProperty.Value;

            switch (propertyId)
            {
                case PropertyId.TapeFeeder_StartTrack:

                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldStartTrack, "] Orig Value = [", value, "]."), "Undo");

                    Object tempStartTrack = _fieldStartTrack;

                    // The stored object is unboxed with an exact cast, so it must be a boxed
                    // Int32.
                    _fieldStartTrack = (Int32)value;

                    value = tempStartTrack;
                    break;


                case PropertyId.TapeFeeder_Fixed:

                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldFixed.ToString(), "] Orig Value = [", value, "]."), "Undo");

                    Object tempFixed = _fieldFixed;

                    _fieldFixed = (Boolean)value;

                    value = tempFixed;
                    break;


                case PropertyId.TapeFeeder_OffsetX:

                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldOffsetX, "] Orig Value = [", value, "]."), "Undo");

                    Object tempOffsetX = _fieldOffsetX;

                    _fieldOffsetX = (Double)value;

                    value = tempOffsetX;
                    break;


                case PropertyId.TapeFeeder_OffsetY:

                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldOffsetY, "] Orig Value = [", value, "]."), "Undo");

                    Object tempOffsetY = _fieldOffsetY;

                    _fieldOffsetY = (Double)value;

                    value = tempOffsetY;
                    break;


                case PropertyId.TapeFeeder_OffsetZ:

                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldOffsetZ, "] Orig Value = [", value, "]."), "Undo");

                    Object tempOffsetZ = _fieldOffsetZ;

                    _fieldOffsetZ = (Double)value;

                    value = tempOffsetZ;
                    break;


                case PropertyId.TapeFeeder_Type:

                    Logger.DoLog(String.Concat("Object [", ObjectTypeName, "] OID [", OID, "] PropertyId [", propertyId, "] Value ] [", _fieldType, "] Orig Value = [", value, "]."), "Undo");

                    Object tempType = _fieldType;

                    // For the type, the coupler is realigned with the restored object: its OID, or
                    // 0 when the restored type is null. Later resolution and hierarchy searches
                    // then match _fieldType.
                    _fieldType = (TapeFeederType)value;
                    if (_fieldType != null)
                    {
                        _fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldTypeId.SetOID(0, SessionInstance);
                    }

                    value = tempType;
                    break;


                default:

                    // Property ids not known here are passed to the hook, which returns the value
                    // to store back.
                    value = OnCustomUndo(propertyId, value);
                    break;
            }

            // Writing the swapped value back makes the operation reversible by applying it again.
            undoProperty.Value = value;
        }
        #endregion

        #region internal API to the Proxy Object
        #region InternalFindObject
        /// <summary>
        /// Search order: this object, then the reserve collection's contents, then the collection
        /// itself by its own OID, then the custom hook. The feeder type is not searched here. Only
        /// the deep search below covers it.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                IObject ret = null;
                if(OID == nOid)
                {
                    return this;
                }
                if(_fieldTapeReserves != null)
                {
                    ret = ((Architecture.Interfaces.InternalIObject)_fieldTapeReserves).InternalFindObject(nOid);
                    if(ret != null)
                    {
                         return ret;
                    }
                    if(((IObject)_fieldTapeReserves).OID == nOid)
                    {
                        return _fieldTapeReserves;
                    }
                }
                ret = OnInternalFindObject(nOid);
                return ret;
            }
	        catch(Exception ex)
	        {
	            Logger.DoLog("TapeFeeder.InternalFindObject(): Got exception!",Logger.LogLevel.Error, ex);
	            throw;
	        }
        }
        #endregion

        #region InternalFindObjectDeep
        /// <summary>
        /// Same order as InternalFindObject, but the type is also resolved from the coupler if
        /// needed and then searched, including by its own OID, before the custom hook.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject ret = null;
                if(OID == nOid)
                {
                    return this;
                }
                if(_fieldTapeReserves != null)
                {
                    ret = ((Architecture.Interfaces.InternalIObject)_fieldTapeReserves).InternalFindObjectDeep(nOid);
                    if(ret != null)
                    {
                         return ret;
                    }
                    if(((IObject)_fieldTapeReserves).OID == nOid)
                    {
                        return _fieldTapeReserves;
                    }
                }
                if (_fieldType == null && _fieldTypeId.IsLoaded)
                {
                    _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TapeFeederType>(SessionInstance, _fieldTypeId);
                }
                if(_fieldType != null)
                {
                    ret = ((Architecture.Interfaces.InternalIObject)_fieldType).InternalFindObjectDeep(nOid);
                    if(ret != null)
                    {
                         return ret;
                    }
                    if(((IObject)_fieldType).OID == nOid)
                    {
                        return _fieldType;
                    }
                }
                ret = OnInternalFindObjectDeep(nOid);
                return ret;
            }
	        catch(Exception ex)
	        {
	            Logger.DoLog("TapeFeeder.InternalFindObjectDeep(): Got exception!",Logger.LogLevel.Error, ex);
	            throw;
	        }
        }
        #endregion

        #region InternalFindServerObject
        /// <summary>
        /// This feeder's own OID is not compared. Reserves are searched first. The type is matched
        /// by the coupler's OID without resolving it first, and is resolved only on a match. A null
        /// result from the reserves falls through to the custom hook.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject ret = null;
                if(_fieldTapeReserves != null)
                {
                    ret = ((Architecture.Interfaces.InternalIObject)_fieldTapeReserves).InternalFindServerObject(nServerObjectId);
                    if(ret != null)
                    {
                         return ret;
                    }
                }
                if (_fieldTypeId.IsLoaded && (_fieldTypeId.OID == nServerObjectId))
                {
                    if (_fieldType == null)
                    {
                        _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<TapeFeederType>(SessionInstance, _fieldTypeId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.",nServerObjectId,_fieldType.ObjectType);
                    return _fieldType;
                }
                ret = OnInternalFindServerObject(nServerObjectId);
                return ret;
            }
	        catch(Exception ex)
	        {
	            Logger.DoLog("TapeFeeder.InternalFindServerObject(): Got exception!",Logger.LogLevel.Error, ex);
	            throw;
	        }
        }
        #endregion

        #region InternalGetChildServerObjects
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded,int nHierarchyLevel,Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once before descending. For example, a caller passing 0
                // makes the children see 1. Children that are resource objects are skipped. The
                // type is included only if already resolved in _fieldType, because it is not
                // resolved here.
                nHierarchyLevel++;
                if (_fieldTapeReserves != null && !((IObject)_fieldTapeReserves).IsResourceObject)
                {
                    ((Architecture.Interfaces.InternalIObject)_fieldTapeReserves).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel,dictServerObjects);
                }
                if (_fieldType != null && !((IObject)_fieldType).IsResourceObject)
                {
                    ((Architecture.Interfaces.InternalIObject)_fieldType).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel,dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel,dictServerObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.InternalGetChildServerObjects(): Got exception!",Logger.LogLevel.Error, ex);
                    throw;
            }
        }
        #endregion

        #region InternalGetChildSubObjects
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This feeder adds itself before its children. Reserves and the type are added
                // only when they are neither resource nor named objects. An unresolved type is
                // skipped.
                childObjects.Add(this);
                if (_fieldTapeReserves != null && !((IObject)_fieldTapeReserves).IsResourceObject && !((IObject)_fieldTapeReserves).IsNamedObject)
                {
                    ((Architecture.Interfaces.InternalIObject)_fieldTapeReserves).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldType != null && !((IObject)_fieldType).IsResourceObject && !((IObject)_fieldType).IsNamedObject)
                {
                    ((Architecture.Interfaces.InternalIObject)_fieldType).InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.InternalGetChildSubObjects(): Got exception!",Logger.LogLevel.Error, ex);
                    throw;
            }
        }
        #endregion

        #region InternalIsReferencedInHierarchy
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // True for this object's own OID, for anything inside or equal to the reserve
                // collection, or for the type. Only a type already resolved in _fieldType is
                // checked, because the coupler is not resolved here.
                if(OID == nOid)
                {
                    return true;
                }
                if(_fieldTapeReserves != null)
                {
                    if(((Architecture.Interfaces.InternalIObject)_fieldTapeReserves).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if(((IObject)_fieldTapeReserves).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldType != null)
                {
                    if (((Architecture.Interfaces.InternalIObject)_fieldType).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (((IObject)_fieldType).OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception ex)
            {
                Logger.DoLog("TapeFeeder.InternalIsReferencedInHierarchy(): Got exception!",Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion
        #endregion

    }
}
