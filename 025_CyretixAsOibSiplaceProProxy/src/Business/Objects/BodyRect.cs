/*
 * Client-side proxy for a rectangular component body held on a remote service: it creates the
 * record remotely, keeps its six attributes (angle, color, reflectivity, width, height, length) in
 * private fields, and sends each change back through a service channel. Every remote call uses the
 * same loop: check session liveness, call the channel fetched from SessionManager, mark the
 * service alive on success, pass communication and socket errors to ReliableChannelHelper, and log
 * and rethrow anything else. Data from create, reload and the two data-taking internal
 * constructors all goes through LoadData, which resolves temporary negative OIDs and registers the
 * object in the session's object cache. Setters record the old value with RollbackManager inside a
 * TransactionScope, IUndo.Undo swaps recorded values back into the fields, and update
 * notifications write the fields directly. Hierarchy queries test this object's own OID and leave
 * the rest to the On... hooks.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.Common.Proxy.Logging;


    /// <summary>Body information expressed in x and y dimensions. </summary>
    [Serializable()]
    public sealed partial class BodyRect : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo 
    {
        #region Constructor/Destructors
        
        /// <UseCase related="BodyRect" type="Create"/>
        /// <summary>Creates a new instance of BodyRect on the server associated with SipX2Session.Instance for the BodyRect object.</summary>
        /// <remarks>This can be used when only one Adapter is connected.</remarks>
        /// <param name="dAngle">Body angle, as expressed in radians for offset purposes. Default: 0.0></param>
        /// <param name="objColor">Changes an object's color in SIPLACE Pro Desk.</param>
        /// <param name="nReflectivity">Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.</param>
        /// <param name="dWidth">Component body width (without leads) as expressed in mm's.</param>
        /// <param name="dHeight">Height of specified object in mm's.</param>
        /// <param name="dLength">Component body length (not including leads) as expressed in mm's.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BodyRect(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BodyRect(double? dAngle, Color? objColor, int? nReflectivity, double? dWidth, double? dHeight, double? dLength)
        {
            // This constructor uses the base class's parameterless constructor, so SessionInstance
            // is the session that base provides rather than one passed in; that is why it is
            // marked obsolete for setups with more than one adapter.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect(dAngle,objColor,nReflectivity,dWidth,dHeight,dLength)");
            }

            // The remote create runs inside a TransactionScope bound to the session, and Commit is
            // called only after the retry loop ends. If the non-communication catch rethrows, the
            // using block disposes the scope without reaching Commit.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // The for header has no increment. nNumRetries changes only through the ref
                // arguments of ForceCheckAlive and HandleCommunicationError, so how many attempts
                // happen before MaxNumberOfRetryAttempts is reached depends on those helpers.
                for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // While the session is marked dead and is not initializing, no create is
                        // tried; the liveness helper runs and the loop starts over. During
                        // initialization the call goes ahead even if the service is not yet marked
                        // alive.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                            continue;
                        }
                        // The data contract is rebuilt on every attempt, so a retry never reuses a
                        // half-filled object from a failed try.
                        Contracts.Data.Business.Objects.BodyRect data = new Contracts.Data.Business.Objects.BodyRect();
                        // Only arguments that have a value are copied. A null argument leaves that
                        // property at whatever default the data contract carries, so passing all
                        // nulls creates a record with contract defaults.
                        if (dAngle.HasValue)
                        {
                            data.Angle = dAngle.Value;
                        }
                        if (objColor.HasValue)
                        {
                            data.Color = objColor.Value;
                        }
                        if (nReflectivity.HasValue)
                        {
                            data.Reflectivity = nReflectivity.Value;
                        }
                        if (dWidth.HasValue)
                        {
                            data.Width = dWidth.Value;
                        }
                        if (dHeight.HasValue)
                        {
                            data.Height = dHeight.Value;
                        }
                        if (dLength.HasValue)
                        {
                            data.Length = dLength.Value;
                        }
                        // The service returns the created record, and LoadData copies it into the
                        // fields, sets the OID and registers this instance in the session cache.
                        // After this line the proxy shows the values as the server stored them,
                        // not only the arguments given.
                        LoadData(GetChannel().CreateWithInitialData(data));
                        // A successful round trip sets the session's shared liveness flag, so
                        // later calls from any proxy on this session skip the ForceCheckAlive
                        // branch.
                        SessionInstance.IsServiceAlive = true;
                        // Leaving through break is the only success exit; the other exit is the
                        // counter reaching MaxNumberOfRetryAttempts.
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // WCF communication failures do not leave the loop here; the helper gets
                        // the counter by ref and the loop tries again.
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ce)
                    {
                        // Raw socket errors get the same retry handling as WCF communication
                        // errors.
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is treated as fatal: it is logged with the full
                        // signature and rethrown at once, with no retry, and the transaction scope
                        // is left without Commit.
                        Logger.DoLog("BodyRect(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dWidth,double? dHeight,double? dLength): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Commit comes after the loop, so one transaction covers all retry attempts of the
                // create.
                transactionScope.Commit();
            }
        }
        
        
        /// <UseCase related="BodyRect" type="Create"/>
        /// <summary>Creates a new instance of BodyRect on the server associated with SipX2Session.Instance for the BodyRect object.</summary>
        /// <remarks>To support multiple Session connections, this constructor should be used. Once a new instance of the Session class has been connected, a new object instance should be declared with the associated Session in the constructor.</remarks>
        /// <param name="dAngle">Body angle, as expressed in radians for offset purposes. Default: 0.0></param>
        /// <param name="objColor">Changes an object's color in SIPLACE Pro Desk.</param>
        /// <param name="nReflectivity">Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.</param>
        /// <param name="dWidth">Component body width (without leads) as expressed in mm's.</param>
        /// <param name="dHeight">Height of specified object in mm's.</param>
        /// <param name="dLength">Component body length (not including leads) as expressed in mm's.</param>
        /// <param name="session">Session instance to associate with this object instance.</param>
        public BodyRect(double? dAngle, Color? objColor, int? nReflectivity, double? dWidth, double? dHeight, double? dLength, Session session)
            : base(session)
        {
            // This overload binds the proxy to the given session through base(session); all later
            // channel lookups, cache registrations and liveness flags use that session. Apart from
            // that it follows the same steps as the session-less overload.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect(dAngle,objColor,nReflectivity,dWidth,dHeight,dLength)");
            }

            // The scope is opened on the session passed in, so only that session's transaction is
            // committed below.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // nNumRetries advances only through the ref parameters of the helpers, as the
                // header has no increment.
                for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // A dead, non-initializing session triggers the liveness helper and a
                        // fresh pass instead of a remote call.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                            continue;
                        }
                        // A new data contract per attempt; unset nullable arguments leave the
                        // contract's own defaults in place.
                        Contracts.Data.Business.Objects.BodyRect data = new Contracts.Data.Business.Objects.BodyRect();
                        if (dAngle.HasValue)
                        {
                            data.Angle = dAngle.Value;
                        }
                        if (objColor.HasValue)
                        {
                            data.Color = objColor.Value;
                        }
                        if (nReflectivity.HasValue)
                        {
                            data.Reflectivity = nReflectivity.Value;
                        }
                        if (dWidth.HasValue)
                        {
                            data.Width = dWidth.Value;
                        }
                        if (dHeight.HasValue)
                        {
                            data.Height = dHeight.Value;
                        }
                        if (dLength.HasValue)
                        {
                            data.Length = dLength.Value;
                        }
                        // The server's reply, not the arguments, becomes the proxy's state through
                        // LoadData, which also gives the object its OID.
                        LoadData(GetChannel().CreateWithInitialData(data));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // Communication errors go to the helper with the counter by ref, so the
                        // loop may try again against this session.
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ce)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Non-communication exceptions are logged and rethrown immediately; Commit
                        // below is skipped.
                        Logger.DoLog("BodyRect(double? dAngle,System.Drawing.Color? objColor,int? nReflectivity,double? dWidth,double? dHeight,double? dLength, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Commit runs once the loop has ended.
                transactionScope.Commit();
            }
        }
        #endregion Constructor/Destructors
        
        /// <summary>Assign the angle of rotation (degrees)</summary>
        /// <value>Assign the angle of rotation (degrees)</value>
        [Documentation("Assign the angle of rotation (degrees)")]
        [System.ComponentModel.DefaultValue(0d)]
        public double AngleDegrees
        {
            // Reads the stored Angle and scales it by RADTODEG; nothing is kept in degrees, so
            // this value always follows Angle.
            get { return Globals.RADTODEG * this.Angle; }
            // Setting degrees goes through the Angle setter, so it causes the same server call,
            // rollback record and transaction as setting Angle directly. For example, assigning 90
            // sends 90 * DEGTORAD to the service.
            set { this.Angle = value * Globals.DEGTORAD; }
        }
        
        #region IDeserializationCallback Members
        
        /// <summary>
        /// Runs once the serializer has rebuilt the object graph. Session state is not part of the
        /// serialized data, so the session is taken from
        /// Session.InitializingSessionForDeserialization.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // The session must be set first, because the cache registration below reads _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects are put into the static non-server cache, and only when a
            // session was found; with no initializing session the object stays unregistered.
            if ((_session != null) && (IsResourceObject))
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored last, after the session and cache state exist.
            SetParentsAfterDeserialization();
        }
        
        #endregion
        #region Constructor/Destructors
        
        /// <UseCase related="BodyRect" type="Create"/>
        /// <summary>Creates a new instance of BodyRect on the server associated with SipX2Session.Instance for the BodyRect object.</summary>
        /// <remarks>This can be used when only one Adapter is connected.</remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use BodyRect(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public BodyRect()
        {
            // Unlike the data-taking constructors, this one opens no TransactionScope, so the
            // remote Create is not wrapped in a transaction.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect()");
            }

            // Same retry contract as the other remote calls: no increment in the header, the
            // counter moves only through the helpers' ref parameters.
            for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Skips the remote call while the session is marked dead and not initializing,
                    // and lets the liveness helper handle it first.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                        continue;
                    }
                    // Create takes no arguments; the record the service returns, with its defaults
                    // and OID, is loaded into this proxy.
                    LoadData(GetChannel().Create());
                    // A successful call marks the session's service alive for later callers.
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    // Communication failures are passed on with the counter, which allows another
                    // attempt.
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Other exceptions are logged and rethrown without retry.
                    Logger.DoLog("BodyRect(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        
        
        /// <UseCase related="BodyRect" type="Create"/>
        /// <summary>Creates a new instance of BodyRect on the server associated with SipX2Session.Instance for the BodyRect object.</summary>
        /// <remarks>To support multiple Session connections, this constructor should be used. Once a new instance of the Session class has been connected, a new object instance should be declared with the associated Session in the constructor.</remarks>
        /// <param name="session">The associated session in which to create an instance of BodyRect.</param>
        public BodyRect(Session session)
            : base(session)
        {
            // Same as the parameterless constructor, but bound to the given session through
            // base(session).
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect()");
            }

            // Retry count is advanced only by the helpers through ref.
            for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // A dead, non-initializing session goes to the liveness helper instead of the
                    // remote call.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                        continue;
                    }
                    // Loads whatever the service returns for a default creation on this session.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    // Communication errors lead to a retry through the helper.
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Anything else is logged and rethrown.
                    Logger.DoLog("BodyRect(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Builds a proxy from data that already exists, for example when a parent receives it from
        /// the server; no remote call is made. The parent is set before LoadData, and the
        /// sub-object cache entry is added after LoadData has set the OID.
        /// </summary>
        internal BodyRect(Contracts.Data.Business.Objects.BodyRect data, IObject parent, Session session)
            : base(session)
        {
            // The second argument is true here and false in the other internal constructors; this
            // is the only constructor that passes true.
            this.SetParent(parent, true);
            this.LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Same as the constructor above, but also records the association id the parent holds this
        /// object under; OnUpdatedAssociation later sends _aid to the service.
        /// </summary>
        internal BodyRect(Contracts.Data.Business.Objects.BodyRect data, IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            this.LoadData(data);
            // _aid is assigned after LoadData, so whatever LoadData or its base does cannot
            // overwrite the given association id.
            this._aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Builds the proxy from a create notification without a remote call. The base constructor
        /// receives the notification, the object type is fixed to BodyRect, and any update included
        /// with the notification is applied to the fields.
        /// </summary>
        internal BodyRect(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            this.SetParent(parent, false);
            UpdateObjectType(ObjectType.BodyRect);
            // A create notification may come without an update part; in that case the fields keep
            // their initializer defaults (angle 0, reflectivity -1, width 5, height 1, length 10,
            // empty color).
            if (notificationCreate.NotificationUpdate != null)
            {
                // The nested update goes through the same per-property switch as a standalone
                // update notification.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Marked loaded without LoadData, so no OID mapping or object-cache registration from
            // LoadData happens on this path.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Creates an empty placeholder under a parent with a known association id; the fields keep
        /// their defaults and it is marked loaded at once, with no server call.
        /// </summary>
        internal BodyRect(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            this.SetParent(parent, false);
            UpdateObjectType(ObjectType.BodyRect);
            this._aid = aid;
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructor/Destructors
        /// <summary>
        /// Lets base-class code load any ObjectBase contract. Only a BodyRect contract is loaded;
        /// any other type, or null, is ignored silently, as the as-cast yields null.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyRect bodyrect = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyRect;
            if (bodyrect != null)
            {
                LoadData(bodyrect);
            }
        }
        
        /// <summary>
        /// Copies a BodyRect contract into the proxy under LockObject. It resolves temporary ids,
        /// sets all six fields, registers the object in the session caches, runs the base and
        /// completion hooks, and only then sets IsLoaded.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyRect data)
        {
            // The lock keeps concurrent loads, such as a reload racing a notification-driven load,
            // from interleaving field writes on the same instance.
            lock (LockObject)
            {
                // A resource object that is already loaded is never reloaded: its first loaded
                // state stays, and later data is ignored.
                if (this.IsLoaded && this.IsResourceObject) return;
                Logger.DoLog(@"Loading BodyRect with OID: {0}", data.OID);
                // IsLoaded stays false for the whole copy, so the object does not report itself
                // loaded while the fields are partly written.
                this.IsLoaded = false;
                //This is a temp object
                if (data.OID < 0)
                {
                    // A negative OID marks a client-side temporary id. If the session has mapped
                    // it to a server id, the contract's OID is rewritten before use, e.g. -5
                    // mapped to 1234 makes this proxy take OID 1234. An unmapped negative OID is
                    // kept as it is.
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID is set before the cache calls below, because they use OID as the key.
                SetOid(data.OID);
                // Fields are written directly, not through the property setters, so loading causes
                // no server calls and no rollback entries.
                _fieldAngle = data.Angle;
                _fieldColor = data.Color;
                _fieldReflectivity = data.Reflectivity;
                _fieldWidth = data.Width;
                _fieldHeight = data.Height;
                _fieldLength = data.Length;
                // Registration as newly created happens before base.LoadData, so the object can be
                // found by OID while the base class loads.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // Base-class state is loaded after the BodyRect fields are set.
                base.LoadData(data);
                // IsResourceObject is checked again after base.LoadData; resource objects also go
                // into the static non-server cache.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(ObjectType.BodyRect);
    
                // The completion hook runs while the lock is still held and before IsLoaded turns
                // true.
                OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
        }
        
        #region Methods
        /// <UseCase related="BodyRect" type="Load"/>
        /// <summary>Reloads the attributes of the BodyRect object from the server. All BodyRect's attributes and components are updated if they have changed on the server. This management method may be called on a BodyRect object.</summary>
        public override void Reload()
        {
            // Reload asks the service for the current record by OID, parent id and server object
            // id, then loads it like any other data.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect.Reload()");
            }
            // Retry loop with the same counter rules as the other remote calls.
            for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Dead and not initializing: run the liveness helper and skip the remote call
                    // for this pass.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                        continue;
                    }
                    // All three ids are sent so the service can find the sub-object within its
                    // parent and owning server object.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyRect data = GetChannel().Reload(OID, this.ParentId, this.ServerObjectId);
                    // LoadData returns early for resource objects that are already loaded, so
                    // Reload does not change their fields.
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    // Communication errors lead to a retry through the helper.
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Other failures are logged and rethrown.
                    Logger.DoLog("BodyRect.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        #endregion
        
        #region Fields, Properties, Indexers
        #region Angle
        /// <summary>
        /// Initial value before any server data arrives; LoadData or a notification replaces it.
        /// Stored in radians per the property documentation.
        /// </summary>
        private Double _fieldAngle = 0;
        
        /// <UseCase related="BodyRect" type="Set"/>
        /// <summary>The attribute Angle of BodyRect used to specify the body/vision angle. Body angle, as expressed in radians for offset purposes. Default: 0.0</summary>
        /// <value>Body angle, as expressed in radians for offset purposes. Default: 0.0</value>
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation(@"Body angle, as expressed in radians for offset purposes. Default: 0.0")]
        [System.ComponentModel.DefaultValue(0)]
        public double Angle
        {
            // Returns the cached value; reading never calls the service, so it may be stale until
            // Reload or a notification updates it.
            get
            {
                return _fieldAngle;
            }
            set
            {
                // Double.Equals is used, so setting the current value does nothing: no server call
                // and no rollback entry. Under Double.Equals, NaN equals NaN and 0.0 equals -0.0,
                // so those assignments are skipped too.
                if (_fieldAngle.Equals(value))
                {
                    return;
                }
                // Each effective set runs in its own TransactionScope on the session, committed
                // after the retry loop.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // Retries advance only through the helpers' ref counter.
                    for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // While the session is dead and not initializing, the liveness helper
                            // runs first and the set is tried again.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                                continue;
                            }
                            
                            // The server is updated first. If this throws, the rollback entry and
                            // the field assignment below do not run, so the proxy keeps its old
                            // value.
                            GetChannel().set_Angle(OID, this.ParentId, this.ServerObjectId, value);
                            // The old value is recorded before the field is overwritten;
                            // IUndo.Undo later reads it back under PropertyId.BodyRect_Angle.
                            RollbackManager.Set(_fieldAngle, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyRect_Angle, this);
                            // The field changes only after the server accepted the value and the
                            // rollback entry exists.
                            _fieldAngle = value;
                            // Success marks the shared session as alive.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // Communication errors lead to a retry through the helper.
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown; the scope is disposed
                            // without Commit.
                            Logger.DoLog("BodyRect:double Angle: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit follows the loop for the whole set operation.
                    transactionScope.Commit();
                }
            }
        }
        #endregion Angle
        #region Color
        /// <summary>
        /// Starts as default(Color), the empty color, until data is loaded.
        /// </summary>
        private System.Drawing.Color _fieldColor;
        
        /// <UseCase related="BodyRect" type="Set"/>
        /// <summary>The attribute Color of BodyRect used to specify the Color. Changes an object's color in SIPLACE Pro Desk.</summary>
        /// <value>Changes an object's color in SIPLACE Pro Desk.</value>
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation(@"Changes an object's color in SIPLACE Pro Desk.")]
        [System.ComponentModel.DefaultValue((string)null)]
        public System.Drawing.Color Color
        {
            // Returns the cached color with no service call.
            get
            {
                return _fieldColor;
            }
            set
            {
                // Color.Equals compares the ARGB value and also whether the color is named or
                // known, so Color.Red and Color.FromArgb(255, 255, 0, 0) count as different, and
                // the set goes to the server even though the ARGB is the same.
                if (_fieldColor.Equals(value))
                {
                    return;
                }
                // Color changes run in their own session transaction, like the other setters.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // Same retry contract as the other setters.
                    for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // A dead, non-initializing session goes to the liveness helper before
                            // the call.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                                continue;
                            }
                            
                            // Server first; a failure here leaves the field and the rollback
                            // history unchanged.
                            GetChannel().set_Color(OID, this.ParentId, this.ServerObjectId, value);
                            // Old color recorded for undo under BodyRect_Color before the field
                            // changes.
                            RollbackManager.Set(_fieldColor, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyRect_Color, this);
                            // Field updated only after the server call succeeded.
                            _fieldColor = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // Communication errors lead to a retry through the helper.
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown.
                            Logger.DoLog("BodyRect:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit after the loop ends.
                    transactionScope.Commit();
                }
            }
        }
        #endregion Color
        #region Reflectivity
        /// <summary>
        /// Starts at -1, the low end of the -1 to 100 range given in the attributes below.
        /// </summary>
        private Int32 _fieldReflectivity = -1;
        
        /// <UseCase related="BodyRect" type="Set"/>
        /// <summary>The attribute Reflectivity of BodyRect used to specify the body/vision Reflectivity. Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.</summary>
        /// <value>Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.</value>
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation(@"Illumination values between -1 (dull) and 100 (reflective) to be used with a placement machine vision system.  Default = -1.")]
        [RangeValue(-1, 100)]
        [System.ComponentModel.DefaultValue(-1)]
        public int Reflectivity
        {
            // Cached value, no service call.
            get
            {
                return _fieldReflectivity;
            }
            set
            {
                // Setting the current integer again is a no-op with no server traffic.
                if (_fieldReflectivity.Equals(value))
                {
                    return;
                }
                // The RangeValue attribute declares -1 to 100; this setter does not check the
                // range itself and passes the value to the service as given.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // Retry counter moves only through the helpers.
                    for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Liveness check before the remote call.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                                continue;
                            }
                            
                            // Server update comes first so a failure leaves no local change.
                            GetChannel().set_Reflectivity(OID, this.ParentId, this.ServerObjectId, value);
                            // Old value recorded for undo under BodyRect_Reflectivity.
                            RollbackManager.Set(_fieldReflectivity, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyRect_Reflectivity, this);
                            // Local field updated after server success.
                            _fieldReflectivity = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // Communication errors lead to a retry through the helper.
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown.
                            Logger.DoLog("BodyRect:int Reflectivity: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit after the loop ends.
                    transactionScope.Commit();
                }
            }
        }
        #endregion Reflectivity
        #region Width
        /// <summary>
        /// Starts at 5 until loaded; the declared range for width is 0 to 300, in millimetres per
        /// the documentation.
        /// </summary>
        private Double _fieldWidth = 5;
        
        /// <UseCase related="BodyRect" type="Set"/>
        /// <summary>The attribute Width of BodyRect used to specify the body/vision Width. Component body width (without leads) as expressed in mm's.</summary>
        /// <value>Component body width (without leads) as expressed in mm's.</value>
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation(@"Component body width (without leads) as expressed in mm's.")]
        [RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(5)]
        public double Width
        {
            // Cached value, no service call.
            get
            {
                return _fieldWidth;
            }
            set
            {
                // Same value means no server call and no rollback entry.
                if (_fieldWidth.Equals(value))
                {
                    return;
                }
                // The 0 to 300 RangeValue is not checked in this setter; the value goes to the
                // service unchanged.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // Counter advances only through the helpers.
                    for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Liveness check before the remote call.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                                continue;
                            }
                            
                            // Server first, so a failed call leaves width and history unchanged.
                            GetChannel().set_Width(OID, this.ParentId, this.ServerObjectId, value);
                            // Old width recorded for undo under BodyRect_Width.
                            RollbackManager.Set(_fieldWidth, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyRect_Width, this);
                            // Field updated after server success.
                            _fieldWidth = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // Communication errors lead to a retry through the helper.
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown.
                            Logger.DoLog("BodyRect:double Width: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit after the loop ends.
                    transactionScope.Commit();
                }
            }
        }
        #endregion Width
        #region Height
        /// <summary>
        /// Starts at 1 until loaded; declared range 0 to 300.
        /// </summary>
        private Double _fieldHeight = 1;
        
        /// <UseCase related="BodyRect" type="Set"/>
        /// <summary>The attribute Height of BodyRect used to specify the body/vision Height. Height of specified object in mm's.</summary>
        /// <value>Height of specified object in mm's.</value>
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation(@"Height of specified object in mm's.")]
        [RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(1)]
        public double Height
        {
            // Cached value, no service call.
            get
            {
                return _fieldHeight;
            }
            set
            {
                // Unchanged value skips the whole round trip.
                if (_fieldHeight.Equals(value))
                {
                    return;
                }
                // Range is not checked here; the service receives the value as given.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // Counter advances only through the helpers.
                    for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Liveness check before the remote call.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                                continue;
                            }
                            
                            // Server first, so a failed call changes nothing locally.
                            GetChannel().set_Height(OID, this.ParentId, this.ServerObjectId, value);
                            // Old height recorded for undo under BodyRect_Height.
                            RollbackManager.Set(_fieldHeight, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyRect_Height, this);
                            // Field updated after server success.
                            _fieldHeight = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // Communication errors lead to a retry through the helper.
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown.
                            Logger.DoLog("BodyRect:double Height: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    // Commit after the loop ends.
                    transactionScope.Commit();
                }
            }
        }
        #endregion Height
        #region Length
        /// <summary>
        /// Starts at 10 until loaded; declared range 0 to 300.
        /// </summary>
        private Double _fieldLength = 10;
        
        /// <UseCase related="BodyRect" type="Set"/>
        /// <summary>The attribute Length of BodyRect used to specify the body/vision Length. Component body length (not including leads) as expressed in mm's.</summary>
        /// <value>Component body length (not including leads) as expressed in mm's.</value>
        [PropertyStereoType(PropertyType.Primitive)]
        [Model(true)]
        [Documentation(@"Component body length (not including leads) as expressed in mm's.")]
        [RangeValue(0, 300)]
        [System.ComponentModel.DefaultValue(10)]
        public double Length
        {
            // Cached value, no service call.
            get
            {
                return _fieldLength;
            }
            set
            {
                // Unchanged value skips the whole round trip.
                if (_fieldLength.Equals(value))
                {
                    return;
                }
                // Range is not checked here; the service receives the value as given.
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    // Counter advances only through the helpers.
                    for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            // Liveness check before the remote call.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                                continue;
                            }
                            
                            // Server first, so a failed call changes nothing locally.
                            GetChannel().set_Length(OID, this.ParentId, this.ServerObjectId, value);
                            // Old length recorded for undo under BodyRect_Length.
                            RollbackManager.Set(_fieldLength, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.BodyRect_Length, this);
                            // Field updated after server success.
                            _fieldLength = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            // Communication errors lead to a retry through the helper.
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException ce)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            // Other exceptions are logged and rethrown.
                            Logger.DoLog("BodyRect:double Length: Got exception!", Logger.LogLevel.Error, ex);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        #endregion Length
        #endregion
        
        #region Proxy Specific
        
        #region UpdatedAssociation

        /// <summary>
        /// Called by the base class when the association changes; it reports the current _aid to
        /// the service with the same retry loop but without a TransactionScope.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect.OnUpdatedAssociation()");
            }

            // Retry counter advances only through the helpers.
            for (int nNumRetries = 0; nNumRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Liveness check before the remote call.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumRetries);
                        continue;
                    }

                    // This object's OID is passed with its parent and owning server object,
                    // along with the association id as an int.
                    GetChannel().AssociationChanged_Int(OID, this.ParentId, this.ServerObjectId, (int)this._aid);
                    // Success marks the session alive.
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    // Communication errors lead to a retry through the helper.
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumRetries, ce, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Other exceptions are logged and rethrown.
                    Logger.DoLog("BodyRect.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion UpdatedAssociation

        /// <summary>
        /// The channel is looked up from SessionManager on each call, keyed by the service name and
        /// this session. The retry loops call this inside each attempt, so a retry after a
        /// communication error looks the channel up again.
        /// </summary>
        private Contracts.Service.Business.Objects.IBodyRect GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IBodyRect>("IBodyRect", SessionInstance);
        }
        
        /// <summary>
        /// Exposes the typed service channel through the non-generic IProxy interface; each call
        /// performs a new lookup.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        
        /// <summary>
        /// Create notifications for sub-objects are handed to the custom hook unchanged; BodyRect
        /// itself holds no sub-objects of its own here.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The cast turns the integer association id from the notification back into the
            // AssociationId enum.
            global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
            OnCustomProcessCreateNotification(notificationCreate);
        }
        
        /// <summary>
        /// Deletion of a sub-object is decided entirely by the custom hook; its bool result is
        /// returned as is.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }
        
        /// <summary>
        /// Applies server-pushed changes to the fields directly, without server calls, rollback
        /// entries or transactions. Packets are handled in list order, so for two packets on one
        /// property the later one is processed last.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                // The packet version goes to SetVersionAndUpdate with each numeric property, which
                // gets the field by ref to update it.
                int nVersion = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.BodyRect_Angle:
                    {
                        // The cast unboxes NewValue, so it must hold exactly a double; a boxed int
                        // or float would throw InvalidCastException.
                        SetVersionAndUpdate(PropertyId.BodyRect_Angle, nVersion, ref _fieldAngle, (double)packet.NewValue);
                        break;
                    }
                    case PropertyId.BodyRect_Color:
                    {
                        // Color comes from the packet's own ColorValue rather than NewValue and is
                        // written straight into the field, with no version passed.
                        _fieldColor = packet.ColorValue;
                        break;
                    }
                    case PropertyId.BodyRect_Reflectivity:
                    {
                        // NewValue must be a boxed int here, as the unboxing cast needs the exact
                        // type.
                        SetVersionAndUpdate(PropertyId.BodyRect_Reflectivity, nVersion, ref _fieldReflectivity, (int)packet.NewValue);
                        break;
                    }
                    case PropertyId.BodyRect_Width:
                    {
                        // NewValue must be a boxed double, as for the other dimension properties.
                        SetVersionAndUpdate(PropertyId.BodyRect_Width, nVersion, ref _fieldWidth, (double)packet.NewValue);
                        break;
                    }
                    case PropertyId.BodyRect_Height:
                    {
                        SetVersionAndUpdate(PropertyId.BodyRect_Height, nVersion, ref _fieldHeight, (double)packet.NewValue);
                        break;
                    }
                    case PropertyId.BodyRect_Length:
                    {
                        SetVersionAndUpdate(PropertyId.BodyRect_Length, nVersion, ref _fieldLength, (double)packet.NewValue);
                        break;
                    }
                    // Property ids this class does not know go to the custom hook, so added
                    // properties can be handled without changing this switch.
                    default:
                    {
                        OnCustomProcessUpdateNotification(packet);
                        break;
                    }
                }
            }
        }
        
        /// <summary>Finds the object with the Object ID.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>The iObject object with the object id.</returns>
        /// <param name="nOid">The object id of the object.</param>
        public override IObject FindObject(int nOid)
        {
            // Starts as null so the finally block can log a result even if the search throws.
            IObject objectSearch = null;
            // The start message is written only at debug level, while the result message in
            // finally is always written.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                // The search itself is in InternalFindObject, which checks this object's OID and
                // then the hook.
                objectSearch = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BodyRect.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
                // Rethrown after logging; finally still runs and, with objectSearch still null,
                // logs that nothing was found.
                throw;
            }
            finally
            {
                // The result type name is logged, e.g. BodyRect when the OID given is this
                // object's own.
                if (objectSearch != null)
                {
                    Logger.DoLog("BodyRect[{2}].FindObject({0}) found object type: {1}", nOid, objectSearch.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("BodyRect[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            // Null means neither this object nor the hook matched the OID.
            return objectSearch;
        }
        
        /// <summary>Finds the child iObject of the object.</summary>
        /// <UseCase related="BodyRect" type="query"/>
        /// <returns>The iObject object with the object id.</returns>
        /// <param name="nOid">The object id of the object.</param>
        public override IObject FindObjectDeep(int nOid)
        {
            // Null until the deep search returns, so finally can log a result on every path.
            IObject objectSearch = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                // Checks this object's OID, then defers to the deep-search hook.
                objectSearch = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BodyRect.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                // Logged and rethrown; finally then logs a not-found result.
                throw;
            }
            finally
            {
                // Result logging is not debug-gated.
                if (objectSearch != null)
                {
                    Logger.DoLog("BodyRect[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectSearch.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("BodyRect[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            // Null when there is no match at this level or below.
            return objectSearch;
        }
        
        /// <summary>Finds the child iObject of the object.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>The iObject object with the object id.</returns>
        /// <param name="bOnlyIncludeLoaded">To return only loaded ServerObjects.</param>
        /// <param name="nHierarchyLevel">To indicate the depth in the object tree.</param>
        /// <param name="dictServerObjects">List of server objects retrieved.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before any logging, so a null dictionary throws ArgumentNullException with
            // nothing else done.
            if (dictServerObjects == null)
                throw new System.ArgumentNullException("dictServerObjects");
            // Debug-only start message.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting BodyRect[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                // The internal call raises the hierarchy level by one before passing it to the
                // hook.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BodyRect.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                // Rethrown after logging; the finally count still reports the dictionary size at
                // the time of failure.
                throw;
            }
            finally
            {
                // Logs the dictionary's total count, which includes any entries the caller put in
                // before this call, not only those added here.
                Logger.DoLog("BodyRect[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        
        /// <summary>Gets the sub objects.</summary>
        /// <param name="childObjects">A container to hold the sub objects of this object.</param>
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            // A null list throws before anything is added.
            if (childObjects == null)
                throw new System.ArgumentNullException("childObjects");
            try
            {
                // The internal call adds this object first, so the list always contains this
                // BodyRect after a successful call.
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BodyRect.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                // Logged and rethrown; entries already added stay in the caller's list.
                throw;
            }
        }
        
        /// <summary>Finds the child iObject of the Type ServerObject with the Server Oid.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>The iObject object with the object id.</returns>
        /// <param name="nServerObjectId">The server object id of the object.</param>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Null start value so the finally block can log a miss.
            IObject objectSearch = null;
            if (Logger.IsDebugEnabled)
            {
                // Debug-only start message.
                Logger.DoLog("Starting BodyRect[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                // Unlike FindObject, this does not compare this object's own id; the search is
                // left entirely to the hook.
                objectSearch = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BodyRect.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                // Logged and rethrown; finally logs not found.
                throw;
            }
            finally
            {
                // The result log is always written.
                if (objectSearch != null)
                {
                    Logger.DoLog("BodyRect[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objectSearch.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("BodyRect[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            // Null when the hook found no server object with that id.
            return objectSearch;
        }
        
        /// <summary>Looks up the object hierarchy for the object with the OID.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>True if the object with the OID is in the hierarchy of this instance.</returns>
        /// <param name="nOid">The object id of the object.</param>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // False by default, so an exception path logs false in finally.
            bool bReferenced = false;
            if (Logger.IsDebugEnabled)
            {
                // Debug-only start message.
                Logger.DoLog("Starting BodyRect[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                // True at once if nOid is this object's OID, otherwise the hook decides.
                bReferenced = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("BodyRect.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                // Logged and rethrown; finally logs the value still false.
                throw;
            }
            finally
            {
                // Always logged, whatever the result.
                Logger.DoLog("BodyRect[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, OID);
            }
            // True means the OID is this object or somewhere its hook reports.
            return bReferenced;
        }
        
        /// <summary>Undo operation.</summary>
        /// <param name="operation">The update operation.</param>
        /// <UseCase related="BodyRect" type="void"/>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property in the operation is handled, since each setter records one
            // property per change.
            UndoProperty undoProperty = operation[0];
            // The id selects which field to restore; ids this class does not know go to
            // OnCustomUndo.
            PropertyId propertyId = undoProperty.Id;
            // Holds the recorded value, boxed; the casts below unbox it, so it must have the
            // field's exact type.
            object oldValue = undoProperty.Value;
            // Each case swaps the stored value with the current field and touches only the local
            // field, with no server call.
            switch (propertyId)
            {
                case PropertyId.BodyRect_Angle:
                {
                    // Logs the current and recorded values before the swap, under the Undo
                    // category.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + oldValue + "].", "Undo");
                    // The current value goes back into oldValue after the swap and is stored back
                    // into the operation, so a later redo can restore it.
                    object saveValue = _fieldAngle;
                    // Unboxing needs a boxed double, as recorded by the Angle setter.
                    _fieldAngle = (double)oldValue;
                    // After the swap oldValue holds the value being replaced, e.g. undoing a
                    // change from 0 to 1.5 sets the field to 0 and leaves 1.5 in the operation.
                    oldValue = saveValue;
                    break;
                }
                // Same swap for the color.
                case PropertyId.BodyRect_Color:
                {
                    // Logs the current and recorded color before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + oldValue + "].", "Undo");
                    object saveValue = _fieldColor;
                    // Needs a boxed Color, as recorded by the Color setter.
                    _fieldColor = (System.Drawing.Color)oldValue;
                    // The replaced color goes back into the operation.
                    oldValue = saveValue;
                    break;
                }
                // Same swap for reflectivity.
                case PropertyId.BodyRect_Reflectivity:
                {
                    // Logs the current and recorded reflectivity before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldReflectivity + "] Orig Value = [" + oldValue + "].", "Undo");
                    object saveValue = _fieldReflectivity;
                    // Needs a boxed int.
                    _fieldReflectivity = (int)oldValue;
                    // The replaced reflectivity goes back into the operation.
                    oldValue = saveValue;
                    break;
                }
                // Same swap for width.
                case PropertyId.BodyRect_Width:
                {
                    // Logs the current and recorded width before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldWidth + "] Orig Value = [" + oldValue + "].", "Undo");
                    object saveValue = _fieldWidth;
                    // Needs a boxed double.
                    _fieldWidth = (double)oldValue;
                    // The replaced width goes back into the operation.
                    oldValue = saveValue;
                    break;
                }
                // Same swap for height.
                case PropertyId.BodyRect_Height:
                {
                    // Logs the current and recorded height before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldHeight + "] Orig Value = [" + oldValue + "].", "Undo");
                    object saveValue = _fieldHeight;
                    // Needs a boxed double.
                    _fieldHeight = (double)oldValue;
                    // The replaced height goes back into the operation.
                    oldValue = saveValue;
                    break;
                }
                // Same swap for length.
                case PropertyId.BodyRect_Length:
                {
                    // Logs the current and recorded length before the swap.
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLength + "] Orig Value = [" + oldValue + "].", "Undo");
                    object saveValue = _fieldLength;
                    // Needs a boxed double.
                    _fieldLength = (double)oldValue;
                    // The replaced length goes back into the operation.
                    oldValue = saveValue;
                    break;
                }
                // Unknown ids are handled by the hook, which returns the value to store back.
                default:
                {
                    // Whatever the hook returns is what the operation holds afterwards.
                    oldValue = OnCustomUndo(propertyId, oldValue);
                    break;
                }
            }
            // Writing the swapped value back makes the entry reversible: applying Undo again with
            // the same operation swaps the two values once more.
            undoProperty.Value = oldValue;
        }
        
        /// <summary>Looks up the object hierarchy for the child object with the Type ServerObject with the Server Oid.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>The object with the server object id.</returns>
        /// <param name="nOid">The object id of the object.</param>
        public override IObject InternalFindObject(int nOid)
        {
            // Performs the actual match for FindObject without the logging wrapper, so other
            // objects in a hierarchy can call it directly.
            try
            {
                // Own OID first, so the hook is not consulted when this object itself matches.
                if (OID == nOid)
                {
                    return this;
                }
                IObject objectSearch = null;
                // No own match: the hook searches further and may return null.
                objectSearch = OnInternalFindObject(nOid);
                return objectSearch;
            }
            catch (Exception ex)
            {
                // Logged and rethrown to the public wrapper, which logs again.
                Logger.DoLog("BodyRect.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>Looks up the object hierarchy for the child object with the Type ServerObject with the Server Oid.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>The object with the server object id.</returns>
        /// <param name="nOid">The server object id of the object.</param>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            // Same order as InternalFindObject: own OID, then the deep-search hook.
            try
            {
                IObject objectSearch = null;
                // A match on this object ends the search at once.
                if (OID == nOid)
                {
                    return this;
                }
                // The deep hook is responsible for searching below this object.
                objectSearch = OnInternalFindObjectDeep(nOid);
                return objectSearch;
            }
            catch (Exception ex)
            {
                // Logged and rethrown.
                Logger.DoLog("BodyRect.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>Looks up the object hierarchy for the child object with the Type ServerObject with the Server Oid.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>The object with the server object id.</returns>
        /// <param name="nServerObjectId">The server object id of the object.</param>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            // This object's own OID is not tested; only the hook can find a server object.
            try
            {
                IObject objectSearch = null;
                // May return null when the hook finds nothing.
                objectSearch = OnInternalFindServerObject(nServerObjectId);
                return objectSearch;
            }
            catch (Exception ex)
            {
                // Logged and rethrown.
                Logger.DoLog("BodyRect.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>Gathers all the child ServerObjects of the object.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <param name="bOnlyIncludeLoaded">Gather all ServerObjects or only ServerObjects that have been loaded.</param>
        /// <param name="nHierarchyLevel">The depth in the hierarchy that the ServerObject is stored.</param>
        /// <param name="dictServerObjects">The dictionary of ServerObjects to add to.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // nHierarchyLevel is passed by value, so the increment is local: a call at level 0
            // hands level 1 to the hook and leaves the caller's value unchanged.
            try
            {
                // Increments before the hook, so children are recorded one level deeper than the
                // level passed in.
                nHierarchyLevel++;
                // The hook adds any server objects to the caller's dictionary, keyed by object
                // with the level as value.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                // Logged and rethrown.
                Logger.DoLog("BodyRect.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>Recursively gathers all child sub objects of the object.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <param name="childObjects">The list of child sub objects to add to.</param>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            // Adds this object before its children, so in the list a parent comes before its
            // sub-objects.
            try
            {
                // There is no duplicate check; calling twice with the same list adds this object
                // twice.
                childObjects.Add(this);
                // The hook appends child sub-objects after this one.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                // Logged and rethrown; entries added so far stay in the list.
                Logger.DoLog("BodyRect.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        
        /// <summary>Recursively looks up the object hierarchy for the child object with the associated object id.</summary>
        /// <UseCase related="BodyRect" type="void"/>
        /// <returns>True if the child object with the object id</returns>
        /// <param name="nOid">The object id of the object.</param>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            // Own OID match gives true without consulting the hook.
            try
            {
                // Checks this object's own OID first.
                if (OID == nOid)
                {
                    return true;
                }
                // Otherwise the result depends entirely on the hook.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                // Logged and rethrown.
                Logger.DoLog("BodyRect.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

    }
}
#pragma warning restore 1591
