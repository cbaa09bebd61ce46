namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    #pragma warning disable 168
    /// <summary>
    /// Proxy for one next-job record. Changes to the display path are sent to the server first and
    /// only then applied locally, and the old value is recorded so it can be undone. Changes to the
    /// recipe job list go to the server through the list's change events.
    /// </summary>
    [System.SerializableAttribute()]
    public sealed class NextManufacturedJobData : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
    {
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<NextManufacturedRecipeDataJob> _fieldNextManufacturedJobDataCol;
        private string _fieldJobDisplayPath = "";
        #region Constructor / Destructor

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        /// <param name="strJobDisplayPath"></param>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedJobData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedJobData(string strJobDisplayPath)
        {
            // There is no undo on the building of the transfer objects because there is no update call after collection building and 
            // there is no calls that take place during building before the server update call.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData(strJobDisplayPath)");
            // The scope wraps the whole retry loop, so every attempt belongs to one transaction,
            // and it is committed only if the loop finishes without an exception.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {                
                // ForceCheckAlive and HandleCommunicationError take retry by reference, so they
                // can change how many attempts are left. Once the attempts run out the loop ends
                // without an exception and the object is left unloaded.
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; retry++)
                {
                    try
                    {
                        // While the service is thought to be down, and the session is not
                        // initializing, this attempt only checks whether the service is alive and
                        // does no server work.
                        if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData();
                            // A null path is not sent, so the contract object keeps its own
                            // default.
                            if (strJobDisplayPath != null) { initialData.JobDisplayPath = strJobDisplayPath; }
                            // LoadData takes the data the server returns from the create call,
                            // including the OID the server assigned.
                            LoadData(GetChannel().CreateWithInitialData(initialData));                            
                            // Reaching this line proves the channel works, so the alive flag is
                            // set again for later calls.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        // CommunicationException and SocketException are treated as temporary and
                        // retried; any other exception is logged and rethrown, which ends the
                        // loop.
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (System.Exception e)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData(string strJobDisplayPath): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                // Commit also runs when every attempt failed without throwing.
                scope.Commit();
            }        
        }

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        /// <param name="strJobDisplayPath"></param>
        /// <param name="session"></param>
        public NextManufacturedJobData(string strJobDisplayPath, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            // There is no undo on the building of the transfer objects because there is no update call after collection building and 
            // there is no calls that take place during building before the server update call.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData(strJobDisplayPath)");
            // This is the same create-with-path flow as the single-adapter constructor, run
            // against the session passed in rather than the default one.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {                
                for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; retry++)
                {
                    try
                    {
                        if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						else
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData();
                            if (strJobDisplayPath != null) { initialData.JobDisplayPath = strJobDisplayPath; }
                            LoadData(GetChannel().CreateWithInitialData(initialData));                            
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ce)
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                    }
                    catch (System.Exception e)
                    {
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData(string strJobDisplayPath, ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                scope.Commit();
            }        
        }

        /// <summary>
        /// This method is called by the Framework to handle deserialization.
        /// </summary>
        /// <param name="sender"></param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // Add on deserialization of resource object
            // ------------------------------------------------------------ 
            // Justification: OnDeserialization is not called only for resource objects as
            // stated in the .Net Reference. This problem is being addressed in 
            // .NET 4.0 but not in .NET 3.5.
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
            
            if (_session != null && IsResourceObject)
            {                
                // An object only reaches this cache after deserialization if the session set just
                // above is not null and the object is a resource object.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Parent links are restored after the session is set, so the restored objects can find
            // that session.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        [System.Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedJobData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedJobData()
        {
            // There is no undo on the building of the transfer objects because there is no update call after collection building and 
            // there is no calls that take place during building before the server update call.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData()");
            
            // Unlike the path constructors, this one runs no transaction scope, and a successful
            // create returns straight away.
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; retry++)
            {
                try
                {
                    if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					else
                    {
                        // Create takes no initial data, so the path is whatever the server sends
                        // back.
                        LoadData(GetChannel().Create());                        
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }            
        }

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        /// <param name="session"></param>
        public NextManufacturedJobData(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            // There is no undo on the building of the transfer objects because there is no update call after collection building and 
            // there is no calls that take place during building before the server update call.
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData()");
            
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; retry++)
            {
                try
                {
                    if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					else
                    {
                        LoadData(GetChannel().Create());                        
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData(ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }            
        }

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parent"></param>
        /// <param name="session"></param>
        internal NextManufacturedJobData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {   
            // The flag passed here is true, while every other internal constructor passes false;
            // this is the only difference from the association-id overload apart from _aid.
            SetParent(parent, true);            
            LoadData(data);
            // The object is added to the parent's sub-object cache last, after the data is loaded,
            // so other code never finds it half built.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session"></param>
        internal NextManufacturedJobData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {            
            SetParent(parent, false);
            LoadData(data);
            // _aid is set after LoadData, so any code that LoadData calls sees the default
            // association id.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="notificationCreate"></param>
        /// <param name="session"></param>
        internal NextManufacturedJobData(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session, notificationCreate)
        {
            SetParent(parent, false);
            // The object type is set up front because this path does not go through LoadData,
            // which is where it is set otherwise.
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedJobData);

            // Legal Cast
            // ------------------------------------------------------------ 
            // Justification: Make sure any inherited properties are initialized.
            if (notificationCreate.NotificationUpdate != null)
            {
                // An update sent together with the create is applied before the list exists, so it
                // can only set properties, not list entries.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
			// Needed for CollectionChanging Events to work
            _fieldNextManufacturedJobDataCol = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<NextManufacturedRecipeDataJob>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NextManufacturedJobData_m_spNextManufacturedJobDataCol, false, true);
            _fieldNextManufacturedJobDataCol.ListAdding += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColAdding);
            _fieldNextManufacturedJobDataCol.ListRemoving += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColRemoving);
            _fieldNextManufacturedJobDataCol.ListClearing += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColClearing);
            // The object counts as loaded with no server fetch, so IsLoaded here does not mean the
            // list holds the server's entries.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);            
        }

        /// <summary>
        /// Create a new instance of the NextManufacturedJobData class.
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session"></param>
        internal NextManufacturedJobData(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
        {
            // This builds an empty proxy for an association without contacting the server; the
            // display path stays "" until data or a notification arrives.
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedJobData);
			// Needed for CollectionChanging Events to work
            _fieldNextManufacturedJobDataCol = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<NextManufacturedRecipeDataJob>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NextManufacturedJobData_m_spNextManufacturedJobDataCol, false, true);
            _fieldNextManufacturedJobDataCol.ListAdding += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColAdding);
            _fieldNextManufacturedJobDataCol.ListRemoving += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColRemoving);
            _fieldNextManufacturedJobDataCol.ListClearing += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColClearing);
            _aid = aid;            
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);            
        }

        /// <summary>
        /// Load the specified Base (ObjectBase) data into the object. This method exists
        /// to allow potential specialization in the future.
        /// </summary>
        /// <param name="data"></param>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            //  Legal Cast
            // ------------------------------------------------------------ 
            // Justification: The framework guarantees the type.
            var castData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData;
            // Data of any other type is ignored without an error.
            if (castData != null)
                LoadData(castData);
        }

        /// <summary>
        /// Load the specified data into this object.
        /// </summary>
        /// <param name="data"></param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData data)
        {
            // The lock covers the whole load, so two threads cannot merge the list or change
            // IsLoaded at the same time.
            lock(LockObject)
            {
                // A resource object that is already loaded is never overwritten here, so server
                // data for it is ignored after the first load; clearing IsLoaded only happens past
                // this check.
                if (IsLoaded && IsResourceObject) return;
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading NextManufacturedJobData with OID: {0}", data.OID);
                // IsLoaded stays false for the whole load and is set back to true only at the end,
                // so an exception partway through leaves the object marked as not loaded.
                IsLoaded = false;

                // Account for a createWithInitialData
                // ------------------------------------------------------------ 
                // Justification: The framework need to guarantee atomicity of creation.
                // Ticket #432700
                if (data.OID < 0)
                {
                    // If a created object has an id less than zero, it is a transient object.
                    // This occurs only as a result of a CreateWithInitialData where the 
                    // client is supplying the OID.  Check to see if we've already seen this
                    // object (i.e. its in the mapOid's).
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // This object must already exist, since we have already seen the
                        // first creation of this instace.  Set the OID the client created
                        // object to the actual OID.                        
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be set before the object is put into any cache below, because the
                // caches are keyed by OID.
                SetOid(data.OID);
                _fieldJobDisplayPath = data.JobDisplayPath;

                // Add object to unfound cache no need to lock due to its a concurrent dictionary.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // The base load runs after the OID and display path are set and before the
                // collection is built or merged.
                base.LoadData(data);
                // A null collection means this is the first load: the list is built, its change
                // handlers are wired, and every incoming entry is added with AddInternal so no
                // server call is made.
                if(_fieldNextManufacturedJobDataCol == null)
                {
                    // Create new building collection.
                    _fieldNextManufacturedJobDataCol = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<NextManufacturedRecipeDataJob>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NextManufacturedJobData_m_spNextManufacturedJobDataCol, false, true);
                    _fieldNextManufacturedJobDataCol.ListAdding += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColAdding);
                    _fieldNextManufacturedJobDataCol.ListRemoving += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColRemoving);
                    _fieldNextManufacturedJobDataCol.ListClearing += new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeEvent(OnNextManufacturedJobDataColClearing);
                    // A null incoming collection on first load leaves the list empty rather than
                    // failing.
                    if(data.NextManufacturedJobDataCol != null)
                    {
                        // Iterate through the collection of ids.
                        foreach(var dataCol in data.NextManufacturedJobDataCol)
                        {
                            var refCompany = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob, NextManufacturedRecipeDataJob>(SessionInstance, dataCol, _fieldNextManufacturedJobDataCol, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NextManufacturedJobData_m_spNextManufacturedJobDataCol, false);
                            _fieldNextManufacturedJobDataCol.AddInternal(refCompany);
                        }
                    }
                }    
                else
                {
                    // On a later load the list is merged in place instead of replaced, so existing
                    // entries keep their identity and subscribers keep their handlers.
                    if (data.NextManufacturedJobDataCol != null)
                    {
                        // Save off the items to be removed after processing this Data Member.
                        var removeItems = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetListItemsToBeRemoved(ref _fieldNextManufacturedJobDataCol, data.NextManufacturedJobDataCol);

                        // Compare the two lists to find out what needs to be removed or added. 

                        // Iterate through the collection of ids.
                        foreach (var dataCol in data.NextManufacturedJobDataCol)
                        {
                            // GetOrCreateNonserver may return an instance already in the list; the
                            // Contains check below keeps it from being added twice.
                            var refCompany = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataJob, NextManufacturedRecipeDataJob>(SessionInstance, dataCol, _fieldNextManufacturedJobDataCol, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NextManufacturedJobData_m_spNextManufacturedJobDataCol, false);
                            // Check to see if it is already in there and just being updated.
                            if (!_fieldNextManufacturedJobDataCol.Contains(refCompany))
                            {
                                // AddInternal and RemoveInternal change only the local list, so a
                                // server refresh does not raise ListAdding or ListRemoving and is
                                // not sent back to the server.
                                _fieldNextManufacturedJobDataCol.AddInternal(refCompany);
                            }
                        }

                        // Remove the necessary items.
                        foreach (var item in removeItems)
                        {
                            // Removal runs after all additions, so an entry present in both the
                            // old and new data is never dropped and added back.
                            _fieldNextManufacturedJobDataCol.RemoveInternal(item);
                        }
                    }
                    else
                        _fieldNextManufacturedJobDataCol.ClearInternal();
                }

                // Resource objects are also registered in the static cache, so the early return at
                // the top of this method applies to them on the next load.
                if (IsResourceObject)                
                {                    
                    // Add to unfound cache since its a static resource                    
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }                

                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedJobData);
                
                // OnLoadDataComplete runs while IsLoaded is still false and the lock is still
                // held.
                OnLoadDataComplete(data);                
                
                IsLoaded = true;
            }
        }        

        /// <summary>
        /// Reload the contents of this object.
        /// This differs from Refresh in that this
        /// method completely reloads its contents
        /// (i.e. it calls Get for every server object,
        /// etc.) while Refresh just updates what 
        /// has changed.
        /// </summary>
        /// 
        public override void Reload()
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData.Reload()");
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; retry++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					else
                    {
					    // Reload fetches the full server state, and LoadData then merges the list
					    // into the existing one rather than replacing it.
					    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedJobData data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        #endregion

        #region Special Collection Change Event ECs
        private int OnNextManufacturedJobDataColAdding(System.Object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            // The -1 returned by all three handlers is a fixed value and does not depend on
            // whether the server call succeeded.
            int retCode = -1;

            // There is no undo on collection adding since it would revert back to the previous state.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {                
                // The item is checked before the server call; the Remove and Clear handlers do no
                // such check.
                ValidateObjectSessionInstances(args.Item);
                // This cast assumes the list only holds NextManufacturedRecipeDataJob items. The
                // server call has no retry loop, so a communication error goes straight to the
                // caller and the scope is not committed.
                GetChannel().NextManufacturedJobDataColAdd(OID, ParentId, ServerObjectId, ((NextManufacturedRecipeDataJob)args.Item).OID);
                scope.Commit();
            }
            return retCode;
        }

        private int OnNextManufacturedJobDataColRemoving(System.Object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int retCode = -1;

            // There is no undo for collection removing because the server automatically removes any children so if the object
            // is not rolled back on the server side there would be no way to undo the collection removal anyway.
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {                
                // This has no retry loop, so a communication error goes straight to the caller and
                // the scope is not committed.
                GetChannel().NextManufacturedJobDataColRemove(OID, ParentId, ServerObjectId, ((NextManufacturedRecipeDataJob)args.Item).OID);
                scope.Commit();
            }
            return retCode;
        }

        private int OnNextManufacturedJobDataColClearing(System.Object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            // There is no undo because the children objects on the server will automatically remove themselves with the collection
            // and there is no way to undo this without recreating all the children objects on the server.

            int retCode = -1;
            using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
            {                
                // Clear is sent as one server call rather than one call per entry.
                GetChannel().NextManufacturedJobDataColClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return retCode;
        }
        #endregion

        #region Properties
                /// <summary>
                /// The attributes give a limit of 200 and a default of "", but the setter below
                /// does not check the length itself.
                /// </summary>
                [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValueAttribute(200)]
        [System.ComponentModel.DefaultValueAttribute("")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.DocumentationAttribute(
            @"Display Path of the job to be produced next"
        )]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.ModelAttribute(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoTypeAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        public string JobDisplayPath
        {
            // This returns the local copy and never calls the server.
            get => _fieldJobDisplayPath;
            set
            {
                // If the value matches, just return do nothing.
                if (string.Equals(_fieldJobDisplayPath, value))
                    return;
                
                // The scope covers every retry, so the server update and the rollback record are
                // committed together.
                using (Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope scope = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.TransactionScope(SessionInstance))
                {                
                    for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; retry++)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                                Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                            else
                            {
                                // The server is updated first; if that call throws, the rollback
                                // record and the local field stay unchanged.
                                GetChannel().set_JobDisplayPath(OID, ParentId, ServerObjectId, value);
                                // The old value is recorded before the field is overwritten, so
                                // undo can bring it back.
                                RollbackManager.Set(_fieldJobDisplayPath, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedJobData_JobDisplayPath, this);
                                _fieldJobDisplayPath = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (System.ServiceModel.CommunicationException ce)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException se)
                        {
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                        }
                        catch (System.Exception e)
                        {
                            Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData:string JobDisplayPath: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }                
            }        
        }
        
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.DocumentationAttribute(
            @"Holds Job related data."
        )]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.ModelAttribute(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("NextManufacturedRecipeDataJob", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoTypeAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<NextManufacturedRecipeDataJob> NextManufacturedJobDataCol => _fieldNextManufacturedJobDataCol;

        /// <summary>
        /// Sends an association change to the server. This object's OID is passed first and
        /// ServerObjectId third.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData.OnUpdatedAssociation()");
            for (int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; retry++)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					else
                    {
                        // _aid is sent as an int, so the server and the proxy must number the
                        // association ids the same way.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref retry, se, SessionInstance);
                }
                catch (System.Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.OnUpdatedAssociation(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                    throw;
                }
            }            
        }
        #endregion

        #region Proxy Helpers
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INextManufacturedJobData GetChannel()
        {
            return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.INextManufacturedJobData>("INextManufacturedJobData", SessionInstance);
        }

        object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region Notifications
        internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Only the list association is handled here; any other association goes to the custom
            // hook.
            switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.NextManufacturedJobData_m_spNextManufacturedJobDataCol:                    
                    _fieldNextManufacturedJobDataCol.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }        
        
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The list is asked first, and the custom hook is called only if the list did not own
            // the sub-object. The list must already exist here.
            if (_fieldNextManufacturedJobDataCol.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;            
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order they arrive; SetVersionAndUpdate receives each
            // packet's version along with the value.
            foreach (var packet in notificationUpdate.Packets)
            {                
                var version = packet.Version;
                switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int)
                {
                    case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedJobData_JobDisplayPath:
                        // The new value is cast straight to string, so a packet of any other type
                        // throws.
                        SetVersionAndUpdate(Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedJobData_JobDisplayPath, version, ref _fieldJobDisplayPath, (string)packet.NewValue);
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }
        #endregion

        #region FindObject Methods
        /// <summary>
        /// This method is called by the user to find a given Object by looking at this Object 
        /// and all children Objects.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {            
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject ret = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData[{1}]:FindObject({0})", nOid, OID);
            try
            {
                ret = InternalFindObject(nOid);
            }
            catch (System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (ret != null)
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{2}].FindObject({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
				else 
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{1}].FindObject({0}) did not find Object", nOid, OID);
            }            
                        
            return ret;            
        }

        /// <summary>
        /// This method is called by the user to find a given Object by looking at this Object 
        /// and all children Objects.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {            
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject ret = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
                 ret = InternalFindObjectDeep(nOid);
            }
            catch (System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (ret != null)
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
				else 
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
            }            

            return ret;
        }

        /// <summary>
        /// Returns all the child server objects below the specified level.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">If true, only include objects that were loaded from the server. Set to false to get all the possible objects.</param>
        /// <param name="nHierarchyLevel">Always specify a start level 0, which special cases returning containers. If specified depth is less than current depth, return no containers.</param>
        /// <param name="dictServerObjects">The list of server objects.</param>
        /// <returns></returns>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null)
                throw new System.ArgumentNullException("dictServerObjects");
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // This log line runs in finally, so the count is logged even when the search
                // throws; the null check above makes that safe.
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// This function gets all the child sub-objects including this sub-object. This
        /// does not get any SERVER objects that this references.
        /// </summary>
        /// <param name="childObjects"></param>
        public override void GetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
        {
			if (childObjects == null)
				throw new System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Find the object with the specified Server OID. Search this object for the desired
        /// object.
        /// </summary>
        /// <param name="nServerObjectId"></param>
        /// <returns></returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {            
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject ret = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
                ret = InternalFindServerObject(nServerObjectId);
            }
            catch (System.Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (ret != null)
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ret.GetType().Name, OID);
				else 
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
            }            
                        
            return ret;
        }

        /// <summary>
        /// Return true if the specified OID is referenced within the object hierarhcy.
        /// </summary>
        /// <param name="nOid"></param>
        /// <returns></returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool ret = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting NextManufacturedJobData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			try
			{
				ret = InternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception e)
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
			}
			finally
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, ret, OID);
			}
			return ret;
        }
        #endregion

        #region Undoing Changes
        /// <summary>
        /// Only the first entry of the operation is used.
        /// </summary>
        void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
        {
            var undoProperty = operation[0];            
            var id = undoProperty.Id;
            // Notes:
            // Do not use RollbackManager.Set in this method. Use _fieldXYZ or SetRollback method instead
            // this will prevent this property from being added to the roll back list, which will duplicate
            // the command that is currently being executed...which we don't want to do
            // for an undo.

            var value = undoProperty.Value;
            switch (id)
            {
                case Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedJobData_JobDisplayPath:                    
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldJobDisplayPath + "] Orig Value = [" + value + "].", "Undo");
                    // The fields are swapped so that after the undo, value holds what was current.
                    // The swapped value is not used afterwards in this method.
                    object JobDisplayPathSwap = _fieldJobDisplayPath;
                    // The field is written directly so the undo is not itself recorded for
                    // rollback, as the note above says.
                    _fieldJobDisplayPath = (string)value;
                    value = JobDisplayPathSwap;
                    break;
                default:
                    value = OnCustomUndo(id, value);
                    break;
            }
            undoProperty.Value = value;
        }
        #endregion

        #region Session Management      
        /// <summary>
		/// Search this object for the specified OID. This is implemented as part of the
		/// InternalIObject interface. Implementing classes should ensure that MarkObjectAccess
		/// is not called in this method.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// A match on this object's own OID is returned before the list is searched.
				if (OID == nOid)
				{
					return(this);
				}
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject ret = null;
                
                if (_fieldNextManufacturedJobDataCol != null)
                {
                    ret = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldNextManufacturedJobDataCol).InternalFindObject(nOid);
                    if(ret != null) return(ret);

                    //Check the this object
                    if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldNextManufacturedJobDataCol).OID == nOid) return _fieldNextManufacturedJobDataCol;
                }
				
                ret = OnInternalFindObject(nOid);
				return ret;
			}
			catch (System.Exception e)
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
			}
		}               

		/// <summary>
        /// This is the same as InternalFindObject except search all the children, too.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject ret = null;
				
				if (OID == nOid)
				{
                    return(this);
				}
                
                if (_fieldNextManufacturedJobDataCol != null)
                {
                    ret = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldNextManufacturedJobDataCol).InternalFindObjectDeep(nOid);
                    if(ret != null) return(ret);

                    //Check the this object
                    if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldNextManufacturedJobDataCol).OID == nOid) return _fieldNextManufacturedJobDataCol;
                }
				
                ret = OnInternalFindObjectDeep(nOid);
				return ret;
			}
			catch (System.Exception e)
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
			}
		}

		/// <summary>
		/// Search the children of this object for the object with the specified
		/// Server OID.
		/// </summary>
		/// <param name="nServerObjectId"></param>
		/// <returns></returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject ret = null;
				// Only the list is searched here; this object's own OID is not compared, because
				// it is not a server object.
				if (_fieldNextManufacturedJobDataCol != null)
				{
				    ret = ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldNextManufacturedJobDataCol).InternalFindServerObject(nServerObjectId);
				    if(ret != null) return(ret);
				}
				
				ret = OnInternalFindServerObject(nServerObjectId);
				return ret;
			}
			catch (System.Exception e)
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
			}
		}		  

		/// <summary>
		/// Internal method. Do not use.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded"></param>
		/// <param name="nHierarchyLevel">Always specfiy a start level 0, which special cases returning containers. If specified depth is less than current depth, return no containers.</param>
		/// <param name="dictServerObjects"></param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised before it is passed to the list, so the list sees a depth
				// one below this object's.
				nHierarchyLevel++;
				
				// A resource list is skipped, so shared server objects are not gathered through
				// this object.
				if (this._fieldNextManufacturedJobDataCol != null && !this._fieldNextManufacturedJobDataCol.IsResourceObject)
					((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)this._fieldNextManufacturedJobDataCol).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (System.Exception e)
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
			}
		}

		/// <summary>
		/// Internal method. Do not use.
		/// </summary>
		/// <param name="childObjects"></param>
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the output list runs from parent to
				// child.
				childObjects.Add(this);
                // Resource lists and named lists are not searched, so shared sub-objects do not
                // appear in this object's output.
                if (_fieldNextManufacturedJobDataCol != null && !_fieldNextManufacturedJobDataCol.IsResourceObject && !_fieldNextManufacturedJobDataCol.IsNamedObject)
                    ((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldNextManufacturedJobDataCol).InternalGetChildSubObjects(childObjects);
				
                OnInternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception e)
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
			}
		}

		/// <summary>
		/// Search this object and all children objects for the specified OID.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return(true);
				}
                                
                if (_fieldNextManufacturedJobDataCol != null)
                {
                    // The list's contents are checked before the list's own OID.
                    if (((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.InternalIObject)_fieldNextManufacturedJobDataCol).InternalIsReferencedInHierarchy(nOid)) return true;

                    //Check this object
                    if(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject)_fieldNextManufacturedJobDataCol).OID == nOid) return true;
                }

                return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception e)
			{
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("NextManufacturedJobData.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, e);
                throw;
			}		
		}
        #endregion        
    }
	#pragma warning restore 168
}
