/*
 * Keeps a local proxy for a glue-division record held by a remote service, together with that
 * record's one reference to a process material. Each constructor either asks the service to create
 * the record or builds the proxy from data, a create notification or an association that the
 * caller supplies. Calls to the service run in a retry loop. The loop checks whether the session
 * thinks the service is alive and passes communication and socket failures to a helper. The
 * material reference is stored twice, as a coupler holding its OID and as a lazily resolved
 * object, and the getter, setter, searches, undo and notification handling keep the two in step. A
 * write goes to the service first, then updates local state and records the previous value with
 * the rollback manager, so that a transaction can undo it through IUndo.Undo.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    [global::System.SerializableAttribute()]
    public sealed class GlueDivision : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, global::System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        
        /// <summary>
        /// Cached material object. Null means either that there is no material or that it has not
        /// yet been resolved from the coupler. The getter and the search methods resolve it on
        /// demand, and LoadData clears it.
        /// </summary>
        private ProcessMaterial _fieldGlueMaterial;
        
        /// <summary>
        /// Coupler holding the referenced material's OID. The cached object above is rebuilt from
        /// it, and its IsLoaded flag decides whether any resolution happens at all. The setter and
        /// Undo write 0 into it when the material is cleared.
        /// </summary>
        private readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldGlueMaterialId = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();

        /// <summary>
        /// Creates a new record on the service, carrying the given material, or no material when it
        /// is null. No session is passed to the base here, so every step uses whatever
        /// SessionInstance the base provides. Creation and retries run inside a transaction scope
        /// that is committed after the loop.
        /// </summary>
        [global::System.ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use GlueDivision(ProxyA" +
            "rch.Session session) if you are connecting to more than one adapter.")]
        public GlueDivision(ProcessMaterial objGlueMaterial)
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision(objGlueMaterial==null?0:objGlueMaterial.OID)");
            }

            // The scope wraps the whole retry loop, so the commit at the end covers the creation.
            // If an exception leaves the block, Commit is skipped and the scope is disposed
            // without being committed.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {
                // Only the helpers that receive the retry counter by ref change it. The loop
                // therefore ends either on the break after a successful call or once those helpers
                // have raised the counter to MaxNumberOfRetryAttempts. For example, with a maximum
                // of 3 the loop keeps going while the counter is 0, 1 or 2.
                int nRetryAttempt = 0;
                while (nRetryAttempt < (int)SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        
                        // When the session has marked the service as down and is not still
                        // initializing, no call is made on this pass. The helper probes the
                        // service and may advance the counter, and continue then starts the next
                        // pass.
                        if ((!(SessionInstance.IsServiceAlive)
                                    && !(SessionInstance.IsInitializing)))
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt); // check if service is up after the timeout way
                            continue;
                        }
                        // Contract data object carrying the initial values to the service. Only
                        // the material OID is filled in, and with a null material the field keeps
                        // its default.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision();
                        
                        if ((objGlueMaterial != null))
                        {
                            data.GlueMaterial = objGlueMaterial.OID;
                        }
                        // params are set
                        this.LoadData(this.GetChannel().CreateWithInitialData(data));
                        // Reached only after both the service call and LoadData succeeded, so a
                        // completed round trip marks the service alive again for later calls in
                        // the same session.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (global::System.ServiceModel.CommunicationException ex)
                    {
                        // Communication failures go to the helper together with the counter, and
                        // the loop tries again while the counter is below the maximum. Socket
                        // failures below are treated the same way.
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException ex)
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                    }
                    catch (global::System.Exception e)
                    {
                        // Any other exception is logged and rethrown unchanged. It leaves the
                        // loop, skips the commit and reaches the caller.
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision(ProxyBiz.ProcessMaterial objGlueMaterial): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                        throw;
                    }
                }
                // Runs once the loop has ended, whether through the break after success or through
                // the counter reaching its limit.
                transaction.Commit();
            }
        }
        
        /// <summary>
        /// Same creation path as the obsolete constructor, but bound to the given session, so the
        /// channel, the caches, the liveness flags and the retry limit all come from that session.
        /// </summary>
        public GlueDivision(ProcessMaterial objGlueMaterial, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session)
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision(objGlueMaterial==null?0:objGlueMaterial.OID)");
            }

            // Both constructors that take a material open a transaction scope. The two
            // constructors that create an empty record do not.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {
                int nRetryAttempt = 0;
                while (nRetryAttempt < (int)SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        
                        if ((!(SessionInstance.IsServiceAlive)
                                    && !(SessionInstance.IsInitializing)))
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt); // check if service is up after the timeout way
                            continue;
                        }
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision();
                        
                        if ((objGlueMaterial != null))
                        {
                            data.GlueMaterial = objGlueMaterial.OID;
                        }
                        // params are set
                        this.LoadData(this.GetChannel().CreateWithInitialData(data));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (global::System.ServiceModel.CommunicationException ex)
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                    }
                    catch (global::System.Net.Sockets.SocketException ex)
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                    }
                    catch (global::System.Exception e)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision(ProxyBiz.ProcessMaterial objGlueMaterial, ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                        throw;
                    }
                }
                transaction.Commit();
            }
        }
        
        /// <summary>
        /// We manually implement this interface method to set the child sessions
        /// Otherwise the child objects belong to the static session of the proxy,
        /// So they can't make any calls to the adapter and there are no events for them.
        /// </summary>
        void global::System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session is replaced before anything else, so the cache registration and the
            // parent fixing below both run against the deserialization session rather than the one
            // present when the fields were restored.
            this.SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
            // Only resource objects go into the session's static cache, keyed by OID. The null
            // check covers the case where no session was set.
            if (((this._session != null) 
                        && this.IsResourceObject))
            {
                this._session.ObjectCache.AddStaticNonServer(this.OID, this);
            }
            // Parents are restored last, after this object already has its session and its cache
            // entry.
            this.SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Creates an empty record on the service with no initial data and no transaction scope.
        /// Because no session is passed, it relies on SessionInstance.
        /// </summary>
        [global::System.ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use GlueDivision(ProxyA" +
            "rch.Session session) if you are connecting to more than one adapter.")]
        public GlueDivision()
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision()");
            }

            int nRetryAttempt = 0;
            while (nRetryAttempt < (int)SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    
                    if ((!(SessionInstance.IsServiceAlive)
                                && !(SessionInstance.IsInitializing)))
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt); // check if service is up after the timeout way
                        continue;
                    }
                    // Create returns the new record's data. LoadData turns it into the OID, the
                    // cache entries and the material coupler.
                    this.LoadData(this.GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (global::System.ServiceModel.CommunicationException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Net.Sockets.SocketException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Session-bound form of the empty creation. Like the parameterless constructor, it opens
        /// no transaction scope.
        /// </summary>
        public GlueDivision(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session)
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision()");
            }

            int nRetryAttempt = 0;
            while (nRetryAttempt < (int)SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    
                    if ((!(SessionInstance.IsServiceAlive)
                                && !(SessionInstance.IsInitializing)))
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt); // check if service is up after the timeout way
                        continue;
                    }
                    this.LoadData(this.GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (global::System.ServiceModel.CommunicationException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Net.Sockets.SocketException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision(ProxyArch.Session session): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        ///Constructor for creating an instance with data
        /// </summary>
        internal GlueDivision(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session)
        {
            // Builds the proxy from data the caller already holds, with no service call. The
            // parent is set first and passed true here, where the association constructors pass
            // false. Registration in the sub-object cache comes last, after LoadData has set the
            // OID.
            this.SetParent(parent, true);
            this.LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        ///Constructor for creating an instance with data and association 
        /// </summary>
        internal GlueDivision(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session)
        {
            // Same as the data constructor, but it passes false to SetParent and stores the
            // association id after loading. OnUpdatedAssociation later sends that id to the
            // service.
            this.SetParent(parent, false);
            this.LoadData(data);
            this._aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Constructor for creating by notification
        /// </summary>
        internal GlueDivision(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session, notificationCreate)
        {
            // Builds the proxy from a create notification, which the base constructor also
            // receives. The object type is set explicitly. Property values are applied only when
            // the notification carries an update, and the object is then flagged loaded without
            // LoadData being called.
            this.SetParent(parent, false);
            this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GlueDivision);
            if ((notificationCreate.NotificationUpdate != null))
            {
                this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Constructor for creatins subobjects in association context
        /// </summary>
        internal GlueDivision(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : 
                base(session)
        {
            // Creates a proxy for an association slot with no data at all and flags it loaded at
            // once. Its coupler is never filled here, so GlueMaterial returns null until a
            // notification or the setter supplies a reference.
            this.SetParent(parent, false);
            this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GlueDivision);
            this._aid = aid;
            this.IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Loads objects from data structure received from service 
        /// 
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Entry point for base-typed data. Anything that is not a glue-division contract
            // object, including null, is ignored without an error.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision datacasted = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision;
            if ((datacasted != null))
            {
                this.LoadData(datacasted);
            }
        }
        
        /// <summary>
        /// Loads objects from data structure received from service 
        /// 
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision data)
        {
            // Locking on LockObject keeps concurrent loads of the same proxy from interleaving
            // their OID, cache and coupler updates.
            lock (this.LockObject)
            {
                
                // A resource object that is already loaded is never loaded again. Later data for
                // it, including a Reload result, is dropped.
                if ((this.IsLoaded && this.IsResourceObject))
                {
                    return;
                }
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading GlueDivision with OID: {0}", data.OID);
                // IsLoaded stays false while the fields change and becomes true only at the very
                // end. If any step in between throws, it remains false.
                this.IsLoaded = false;
                // A negative OID is looked up in the session's MapOids and replaced when an entry
                // exists. For example, if the map holds -5 -> 1200, data.OID -5 becomes 1200
                // before SetOid, and the contract object itself is changed. A negative OID with no
                // entry is used as it is.
                if ((data.OID < 0))
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                this.SetOid(data.OID);
                // The object is registered in the newly-created cache under the final, possibly
                // remapped OID before the base class loads its part of the data.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);
                // Only the OID goes into the coupler. The material object itself is resolved on
                // its next access.
                this._fieldGlueMaterialId.SetOID(data.GlueMaterial, SessionInstance);
                this._fieldGlueMaterial = null; // reset so instance gets updated when accessed next
                // Resource objects are also kept in the session's static cache, the same
                // registration that OnDeserialization performs.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.GlueDivision);
                // OnLoadDataComplete runs inside the lock while IsLoaded is still false.
                OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
        }
        
        /// <summary>
        /// Reloads all properties of the object
        /// 
        /// </summary>
        public override void Reload()
        {
            // Fetches the current state from the service and passes it to LoadData inside the
            // usual retry loop, with no transaction scope. For a loaded resource object, LoadData
            // discards the result.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision.Reload()");
            }

            int nRetryAttempt = 0;
            while (nRetryAttempt < (int)SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    
                    if ((!(SessionInstance.IsServiceAlive)
                                && !(SessionInstance.IsInitializing)))
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt); // check if service is up after the timeout way
                        continue;
                    }
                    // The triple OID, ParentId and ServerObjectId identifies this sub-object on
                    // the service. Every channel call in this class passes the same triple.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GlueDivision data = this.GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (global::System.ServiceModel.CommunicationException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Net.Sockets.SocketException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.Reload(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Reference to the glue material.
        /// 
        /// </summary>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Reference to the glue material.")]
        [global::System.ComponentModel.TypeConverter(typeof(global::System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.SPIEditor(@"Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", @"Siemens.SiplacePro.Framework")]
        [global::System.ComponentModel.DefaultValue(null)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Coupler)]
        public ProcessMaterial GlueMaterial
        {
            // Returns the cached material. If the cache is empty and the coupler holds a
            // reference, the material is resolved once through the helper and cached. With no
            // reference the getter returns null and performs no lookup.
            get
            {
                try
                {
                    if ((this._fieldGlueMaterial == null))
                    {
                        
                        if (this._fieldGlueMaterialId.IsLoaded)
                        {
                            this._fieldGlueMaterial = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, this._fieldGlueMaterialId); // get/create server from coupler
                        }
                    }
                    return this._fieldGlueMaterial;
                }
                catch (global::System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision:ProxyBiz.ProcessMaterial GlueMaterial: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                    throw;
                }
            }
            // The service is updated first. The cache, the coupler and the rollback record change
            // only after that call has returned, all inside a transaction scope that is committed
            // after the loop.
            set
            {
                
                // No call is made when the new value equals the cached material, or when there is
                // neither a stored reference nor a new value. If the cache is still null but the
                // coupler is loaded, even a value equal to the current material is sent to the
                // service.
                if ((((this._fieldGlueMaterial != null) 
                            && this._fieldGlueMaterial.Equals(value)) 
                            || (!(this._fieldGlueMaterialId.IsLoaded) 
                            && (value == null))))
                {
                    return;
                }
                // The new value is checked against this object's session before any service call
                // is made.
                this.ValidateObjectSessionInstances(value);
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope transaction = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
                {
                    int nRetryAttempt = 0;
                    while (nRetryAttempt < (int)SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            
                            if ((!(SessionInstance.IsServiceAlive)
                                        && !(SessionInstance.IsInitializing)))
                            {
                                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt); // check if service is up after the timeout way
                                continue;
                            }
                            if ((value != null))
                            {
                                // The service receives only the new material's OID.
                                this.GetChannel().set_GlueMaterialRef(OID, ParentId, ServerObjectId, value.OID);
                                // Reading the getter before the coupler changes resolves the old
                                // reference from the old OID. That old material is then handed to
                                // the rollback manager.
                                this._fieldGlueMaterial = GlueMaterial;
                                this._fieldGlueMaterialId.SetOID(value.OID, SessionInstance);
                                // The previous material is recorded under this property id, so
                                // IUndo.Undo can put it back if the transaction rolls back.
                                RollbackManager.Set(_fieldGlueMaterial, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GlueDivision_GlueMaterialRef, this);
                                this._fieldGlueMaterial = value;
                            }
                            else
                            {
                                // Clearing path. The service is told the material is null, the old
                                // value is captured in the same way, and the coupler is set to 0.
                                this.GetChannel().set_GlueMaterial(OID, ParentId, ServerObjectId, null);
                                this._fieldGlueMaterial = GlueMaterial;
                                this._fieldGlueMaterialId.SetOID(0, SessionInstance);
                                RollbackManager.Set(_fieldGlueMaterial, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GlueDivision_GlueMaterialRef, this);
                                this._fieldGlueMaterial = null;
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (global::System.ServiceModel.CommunicationException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                        }
                        catch (global::System.Net.Sockets.SocketException ex)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                        }
                        catch (global::System.Exception e)
                        {
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision:ProxyBiz.ProcessMaterial GlueMaterial: Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        
        /// <summary>
        /// Called for objects inserted in associations. Sets the AID in the adapter
        /// but does not lode the data!!!
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision.OnUpdatedAssociation()");
            }

            int nRetryAttempt = 0;
            while (nRetryAttempt < (int)SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    
                    if ((!(SessionInstance.IsServiceAlive)
                                && !(SessionInstance.IsInitializing)))
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt); // check if service is up after the timeout way
                        continue;
                    }
                    // The association id set by the association constructors is sent as an int.
                    // Nothing is read back into the proxy.
                    this.GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, ((int)(this._aid)));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (global::System.ServiceModel.CommunicationException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Net.Sockets.SocketException ex)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, ex, SessionInstance);
                }
                catch (global::System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.OnUpdatedAssociation(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// Returns the service channel for this proxy. Only for internal use.
        /// 
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGlueDivision GetChannel()
        {
            // The channel is looked up on every call by contract name and the current
            // SessionInstance, so it follows whichever session this object is bound to at the time
            // of the call.
            return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGlueDivision>("IGlueDivision", SessionInstance);
        }

        /// <summary>
        /// Access to the service interface from Object interface. Only for internal use 
        /// </summary>
        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            // Exposes the same per-session channel as a plain object.
            return this.GetChannel();
        }
        
        /// <summary>
        /// Processes CreateNotification (object has been created on the service)
        /// Received from service via events 
        /// </summary>
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = ((Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)(notificationCreate.AID_Int));
            // The create notification is forwarded unchanged to the custom hook.
            this.OnCustomProcessCreateNotification(notificationCreate);
        }
        
        /// <summary>
        /// Processes update of notify caches from service 
        /// Received from service via events 
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The hook's result is returned unchanged to the caller.
            return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Process Update notification
        /// </summary>
        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Each packet names one property and carries a version and a new value. Packets are
            // handled in the order they arrive.
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;

                Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = ((Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)(packet.PropertyId_Int));
                switch (propertyId)
                {
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GlueDivision_GlueMaterialRef:
                        // The new value of a material packet is taken as the material's OID. The
                        // helper updates the version, the cache and the coupler together, and
                        // continue stops the packet from also reaching the custom hook.
                        SetVersionAndUpdateReference<ProcessMaterial>(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GlueDivision_GlueMaterialRef, version, ref _fieldGlueMaterial, _fieldGlueMaterialId, ((int)(packet.NewValue))); // coupler
                        continue;
                }
                // Every packet whose property id is not handled above is passed to the custom
                // hook.
                OnCustomProcessUpdateNotification(packet);
            }
        }

        /// <summary>
        /// Allows the ObjectViewer to extract objects based on type and OID. Only for internal use.
        /// 
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            // Logging wrapper around InternalFindObject. The finally block logs even when the
            // search throws, and in that case it reports not found because objectLocal is still
            // null, before the exception propagates.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectLocal = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                objectLocal = InternalFindObject(nOid);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.FindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                if ((objectLocal != null))
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{2}].FindObject({0}) found object type: {1}", nOid, objectLocal.GetType().Name, OID);
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objectLocal;
        }
        
        /// <summary>
        /// Allows the ObjectViewer to extract objects based on type and OID. Only for internal use.
        /// 
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            // Same wrapper for the deep search. That search may resolve the material through the
            // coupler as a side effect.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectLocal = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                objectLocal = InternalFindObjectDeep(nOid);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.FindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                if ((objectLocal != null))
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectLocal.GetType().Name, OID);
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return objectLocal;
        }
        
        /// <summary>
        /// Returns all child server objects of this object 
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // The argument is checked before logging, because the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new global::System.ArgumentNullException("dictServerObjects");
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.GetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                // The logged count is the size of the whole dictionary, so it includes any entries
                // the caller added before the walk.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Returns all child subobjects of this object 
        /// </summary>
        public override void GetChildSubObjects(global::System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects)
        {
            // Null is rejected up front. The list is filled in place, starting with this object.
            if (childObjects == null) throw new global::System.ArgumentNullException("childObjects");
            try
            {
                this.InternalGetChildSubObjects(childObjects);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.GetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
        }

        /// <summary>
        /// Will return reference to a ServerObject if one is found with the specified OID 
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            // Logging wrapper around InternalFindServerObject, which looks only at this object's
            // own material reference and then the hook.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectLocal = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                objectLocal = InternalFindServerObject(nServerObjectId);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.FindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                if ((objectLocal != null))
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objectLocal.GetType().Name, OID);
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return objectLocal;
        }
        
        /// <summary>
        /// Determines whether the passed reference parameter is the parent of this object. 
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // If the check throws, val stays false, and that is the value the finally block logs.
            bool val = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting GlueDivision[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                val = InternalIsReferencedInHierarchy(nOid);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.IsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, val, OID);
            }
            return val;
        }
        
        /// <summary>
        /// Called by the Transactions to set the object to its previous state before a transaction
        /// happened.
        /// </summary>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            // Only the first undo property in the operation is read. The material property is
            // handled here, and every other property id goes to the custom undo hook.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty property = operation[0];
            Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = property.Id;
            object origValue = property.Value;
            switch (propertyId)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.GlueDivision_GlueMaterialRef:
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(("Object [" 
                                    + (ObjectTypeName + ("] OID [" 
                                    + (OID + ("] PropertyId [" 
                                    + (propertyId + ("] Value ] [" 
                                    + (this._fieldGlueMaterial + ("] Orig Value = [" 
                                    + (origValue + "].")))))))))), "Undo");
                    // The value being replaced is kept in e and stored back into the undo property.
                    object e = this._fieldGlueMaterial;
                    // The cache takes the original material, and the coupler is brought in line
                    // with it, using 0 when that material is null.
                    this._fieldGlueMaterial = ((ProcessMaterial)(origValue));
                    if ((this._fieldGlueMaterial != null))
                    {
                        this._fieldGlueMaterialId.SetOID(this._fieldGlueMaterial.OID, SessionInstance);
                    }
                    else
                    {
                        this._fieldGlueMaterialId.SetOID(0, SessionInstance);
                    }
                    property.Value = e;
                    return;
            }
            // For other properties, the hook returns the value to store back into the undo
            // property, following the same swap pattern.
            property.Value = OnCustomUndo(propertyId, origValue);
        }
         
        /// <summary>
        /// Checks only this object's own OID and then the hook. Unlike the deep search, it does not
        /// look at the material.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
        {
            try
            {
                if ((OID == nOid))
                {
                    return this;
                }
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject val = null;
                val = OnInternalFindObject(nOid);
                return val;
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.InternalFindObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
        }
         
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject val = null;
                if ((OID == nOid))
                {
                    return this;
                }
                // Resolving here means a deep search can trigger the coupler lookup even when
                // GlueMaterial was never read.
                if (((this._fieldGlueMaterial == null) 
                            && this._fieldGlueMaterialId.IsLoaded))
                {
                    this._fieldGlueMaterial = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, this._fieldGlueMaterialId); // get/create server from coupler
                }
                if ((this._fieldGlueMaterial != null))
                {
                    // The material's own subtree is searched before the material's OID is
                    // compared, and the custom hook runs only when neither matches.
                    val = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)(this._fieldGlueMaterial)).InternalFindObjectDeep(nOid);
                    if ((val != null))
                    {
                        return val;
                    }
                    else if ((this._fieldGlueMaterial.OID == nOid))
                    {
                        return this._fieldGlueMaterial;
                    }
                }
                val = OnInternalFindObjectDeep(nOid);
                return val;
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.InternalFindObjectDeep(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
        }

        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject val = null;
                
                // The match is made against the coupler's OID, so the material is resolved only
                // when it is the one being looked for. Its children are not searched here.
                if ((this._fieldGlueMaterialId.IsLoaded 
                            && (this._fieldGlueMaterialId.OID == nServerObjectId)))
                {
                    if ((_fieldGlueMaterial == null))
                    {
                        _fieldGlueMaterial = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldGlueMaterialId); // create server from coupler
                    }
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldGlueMaterial.ObjectType);
                    return _fieldGlueMaterial;
                }
                val = OnInternalFindServerObject(nServerObjectId);
                return val;
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.InternalFindServerObject(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
        }
        
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, global::System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is incremented before use, so the material sits one level below the
                // level passed in. For example, a call with 0 records the material at 1, and the
                // material's own walk, starting from 1, records its children at 2.
                nHierarchyLevel++;
                
                // When only loaded objects are wanted, an unresolved material is skipped instead
                // of being fetched.
                if ((bOnlyIncludeLoaded == false))
                {
                    if ((_fieldGlueMaterial == null) 
                                && _fieldGlueMaterialId.IsLoaded)
                    {
                        _fieldGlueMaterial = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProcessMaterial>(SessionInstance, _fieldGlueMaterialId);
                    }
                }
                if (((this._fieldGlueMaterial != null) 
                            && this._fieldGlueMaterial.IsServerObject))
                {
                    // An entry already present keeps the first level recorded for it, but the
                    // material's children are still walked each time it is reached.
                    if ((dictServerObjects.ContainsKey(this._fieldGlueMaterial) == false))
                    {
                        dictServerObjects.Add(this._fieldGlueMaterial, nHierarchyLevel);
                    }
                    ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)(this._fieldGlueMaterial)).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                
                // The hook receives the already incremented level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded , nHierarchyLevel, dictServerObjects);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.InternalGetChildServerObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
        }
        
        /// <summary>
        /// Internal non-recursive name to dispatch instance-based call to the private or protected descendant override method with
        /// predefined signature only accepting lists and allowing the call against the newly created
        /// list from inside the called method
        /// </summary>
        public override void InternalGetChildSubObjects(System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added before the hook runs, so after a successful call the list
                // contains at least this object.
                childObjects.Add(this);
                this.OnInternalGetChildSubObjects(childObjects);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.InternalGetChildSubObjects(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
        }

        /// <summary>
        /// Internal non-recursive name to dispatch instance-based call to the private or protected descendant override method with
        /// predefined signature only accepting an int and returning bool
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if ((OID == nOid))
                {
                    return true;
                }
                // Unlike the deep search, this check uses only the cached material and does not
                // resolve it from the coupler, so a reference that has not yet been resolved is
                // not examined.
                if ((this._fieldGlueMaterial != null))
                {
                    if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)(this._fieldGlueMaterial)).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    else if ((this._fieldGlueMaterial.OID == nOid))
                    {
                        return true;
                    }
                }
                // If neither this object nor its cached material matches, the answer comes from
                // the hook.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (global::System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("GlueDivision.InternalIsReferencedInHierarchy(): Got exception!", Common.Proxy.Logging.Logger.LogLevel.Exception, e);
                throw;
            }
        }
    }
}
