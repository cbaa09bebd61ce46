/*
 * Keeps a client-side copy of a production-schedule object that lives on a remote service, and
 * sends each change to that service over a channel. Its state is a display path string and a list
 * proxy of recipe items. The constructors, Reload and the property setter call the service inside
 * a retry loop and feed the returned contract data into LoadData, which holds the lock while it
 * fills the fields, registers the object in the session caches and merges the recipe list. Changes
 * to the recipe list reach the service through the list's Adding, Removing and Clearing events.
 * Server notifications, undo operations and hierarchy searches change or read the same two fields.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using Cyretix.As.Oib.Common.Proxy.Logging;   
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;    
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using System.Collections.Generic;
    using System.ComponentModel;    
    using System.ServiceModel;        
    
    /// <summary>
    /// This class models the NextManufacturedProductionScheduleData object.
    /// </summary>
    [Serializable()]    
    public sealed class NextManufacturedProductionScheduleData : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        #region private members
        /// <summary>
        /// Recipe collection proxy. It stays null until LoadData or one of the notification-based
        /// constructors builds it, and every place that builds it attaches the same three change
        /// handlers so list edits are sent to the service.
        /// </summary>
        ListProxy<NextManufacturedRecipeDataPS> _fieldNextManufacturedRecipes;
        /// <summary>
        /// The path starts as an empty string.
        /// </summary>
        string _fieldProductionScheduleDisplayPath = "";
        #endregion

        #region Special Constructors
        
        /// <summary>
        /// Constructor that takes a productionscheduleitem
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " 
                + "Please use NextManufacturedProductionScheduleData(ProxyArch.Session session) "
                + "if you are connecting to more than one adapter.")]
        public NextManufacturedProductionScheduleData(string strProductionScheduleDisplayPath)
        {
            // This overload runs the base class's parameterless constructor, so SessionInstance is
            // whatever that base supplies. Apart from that and the log text it follows the same
            // steps as the session overload below.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NextManufacturedProductionScheduleData(strProductionScheduleDisplayPath)");
            }
            // A single transaction scope covers every retry attempt. Commit is reached once the
            // loop ends, whether by break or by the attempt count reaching the limit. An exception
            // from the generic catch leaves the using block without Commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The loop header never increments attempt. Only ForceCheckAlive and
                // HandleCommunicationError, which take it by ref, can move it toward
                // MaxNumberOfRetryAttempts, so they decide how many passes the loop makes.
                for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // When the session already knows the service is down and is not
                        // initializing, the remote call is not tried. The liveness check runs, and
                        // continue goes back to the loop header so the condition is tested again
                        // with the updated attempt value.
                        if (!SessionInstance.IsServiceAlive
                            && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                            continue;
                        }
                        // The contract object carries the initial values to the service. Only the
                        // display path is filled in, and the service's reply, not this object, is
                        // what gets loaded.
                        Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData data = new Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData();
                        // With a null path the contract keeps whatever default its own type gives
                        // ProductionScheduleDisplayPath, so null never overwrites that default.
                        if (strProductionScheduleDisplayPath != null) data.ProductionScheduleDisplayPath = strProductionScheduleDisplayPath;
                        // The service creates the object and returns its full data. LoadData then
                        // sets the OID, the path and the recipe list from that reply.
                        LoadData(this.GetChannel().CreateWithInitialData(data));
                        // The call succeeded, so the session is marked alive again. Later calls
                        // then skip the ForceCheckAlive branch until something clears the flag.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException commException)
                    {
                        // Communication and socket failures are retried. The helper decides
                        // whether attempt advances and may rethrow, which is how the loop can end
                        // without break.
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, commException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, socketException, SessionInstance);
                    }  
                    catch (Exception e)
                    {
                        // Any other exception is logged at error level and rethrown at once with
                        // no retry.
                        Logger.DoLog("NextManufacturedProductionScheduleData(string strProductionScheduleDisplayPath): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                scope.Commit();
            }
        }        
        
        /// <summary>
        /// Constructor that takes a productionscheduleitem
        /// </summary>
        public NextManufacturedProductionScheduleData(string strProductionScheduleDisplayPath, Session session)
            : base(session)
        {
            // The session is bound through base(session) before any remote call, so
            // SessionInstance and GetChannel use this session and not a default one.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NextManufacturedProductionScheduleData(strProductionScheduleDisplayPath)");
            }
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive
                            && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                            continue;
                        }
                        // Same flow as the obsolete overload: build the contract with the optional
                        // path, create it on the service, load the reply, then mark the service
                        // alive.
                        Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData data = new Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData();
                        if (strProductionScheduleDisplayPath != null) data.ProductionScheduleDisplayPath = strProductionScheduleDisplayPath;
                        LoadData(this.GetChannel().CreateWithInitialData(data));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException commException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, commException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref attempt, socketException, SessionInstance);
                    }  
                    catch (Exception e)
                    {
                        Logger.DoLog("NextManufacturedProductionScheduleData(string strProductionScheduleDisplayPath, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                scope.Commit();
            }
        }        
        
        
        /// <summary>
        /// OnDeserialization is called after deserialization of the object.
        /// 
        /// Notes: Since OnDeserialization manipulates the underlying mObjectTable object
        ///     we must, for thread safety reasons, take out a lock on mObjectTable object 
        ///     before we perform any manipulations. This lock is done in the AddStaticNonServer method.
        /// </summary>
        
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {   
            // The object is bound to the session set up for deserialization before it touches any
            // cache, because the fields it reads next depend on that session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if(_session != null)
            {
                // Only resource objects are re-registered in the static cache after
                // deserialization. Other objects are not added to any cache here.
                if(IsResourceObject)
                {
                    _session.ObjectCache.AddStaticNonServer(this.OID, this);        
                }
            }        
            // Runs after the session step whatever the object kind, so deserialized objects get
            // their parent links back even when _session is null.
            SetParentsAfterDeserialization();
        }                   
          
        #endregion
        
        #region Create Constructors
        
        /// <summary>
        /// Constructor that creates a new dynamic productionscheduleitem on the server side.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " 
                + "Please use NextManufacturedProductionScheduleData(ProxyArch.Session session) "
                + "if you are connecting to more than one adapter.")]
        public NextManufacturedProductionScheduleData()
        {
            // Unlike the constructors that take a path, the create constructors call Create inside
            // the retry loop with no TransactionScope around it.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NextManufacturedProductionScheduleData()");
            }       
            for (int attempt = 0; attempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive
                        && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }
                    // Create sends no initial values. The service picks the defaults, and LoadData
                    // copies them into the fields.
                    LoadData(this.GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, socketException, SessionInstance);
                }  
                catch (Exception e)
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }                                                                      
        }
        
        /// <summary>
        /// Constructor that creates a new dynamic productionscheduleitem on the server side.
        /// </summary>
        public NextManufacturedProductionScheduleData(Session session)
            : base(session)
        {
			if (Logger.IsDebugEnabled)
			{
            	Logger.DoLog("Starting NextManufacturedProductionScheduleData()");
            }       
            // The same retry loop as the obsolete overload, but against the session passed in
            // through base(session).
            for (int attempt = 0; attempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive
                        && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }
                    // On success the server-side object exists and this proxy holds its data. A
                    // failure that is not retried propagates out of the constructor.
                    LoadData(this.GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, socketException, SessionInstance);
                }  
                catch (Exception e)
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }                                                                      
        }
        
        
        #endregion

        #region Other Constructors
        
        
        /// <summary>
        /// Constructor that takes a Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData instance
        /// </summary>
        internal NextManufacturedProductionScheduleData(Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData data, IObject parent, Session session)
            : base(session)
        {
            // Builds a proxy from data already fetched, for example a child in a parent's reply,
            // with no remote call. The parent is set before LoadData runs.
            SetParent(parent, true);
            LoadData(data);
            // The object is added to the parent's sub-object cache only after LoadData has set its
            // OID.
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        
        /// <summary>
        /// Constructor that takes a Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData instance
        /// </summary>
        internal NextManufacturedProductionScheduleData(Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Same as the overload above, except that SetParent gets false and the association id
            // to the parent is kept.
            SetParent(parent, false);
            LoadData(data);
            // _aid is what OnUpdatedAssociation later sends to the service. It is assigned after
            // LoadData and before the cache registration.
            _aid = aid;
            this.AddToServerObjectSubObjectCache(parent);
        }
               
        /// <summary>
        /// Constructor that takes a create notification of a subobject
        /// </summary>
        internal NextManufacturedProductionScheduleData(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // Builds the proxy from a server create notification, not from contract data. The base
            // constructor gets the notification, and LoadData is never called.
            SetParent(parent, false);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedProductionScheduleData);        
            // A create notification may carry initial property values. They go through the normal
            // update path so the version rules in SetVersionAndUpdate apply to them too.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);            
            }
            // LoadData is not called on this path, so the recipe list has to be built here. A
            // later LoadData then finds the field non-null and takes the merge branch instead of
            // rebuilding it.
            _fieldNextManufacturedRecipes = new ListProxy<NextManufacturedRecipeDataPS>(SessionInstance,this, AssociationId.NextManufacturedProductionScheduleData_m_spNextManufacturedRecipes, false, true);
            _fieldNextManufacturedRecipes.ListAdding += OnNextManufacturedRecipesAdding;
            _fieldNextManufacturedRecipes.ListRemoving += OnNextManufacturedRecipesRemoving;
            _fieldNextManufacturedRecipes.ListClearing += OnNextManufacturedRecipesClearing;        
            // The object counts as loaded right away, even though the recipe list starts empty and
            // only receives items through later notifications.
            IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        internal NextManufacturedProductionScheduleData(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // Builds an empty, loaded proxy tied to a parent by an association id, with no
            // contract data and no remote call.
            SetParent(parent, false);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedProductionScheduleData);
            _fieldNextManufacturedRecipes = new ListProxy<NextManufacturedRecipeDataPS>(SessionInstance,this, AssociationId.NextManufacturedProductionScheduleData_m_spNextManufacturedRecipes, false, true);
            _fieldNextManufacturedRecipes.ListAdding += OnNextManufacturedRecipesAdding;
            _fieldNextManufacturedRecipes.ListRemoving += OnNextManufacturedRecipesRemoving;
            _fieldNextManufacturedRecipes.ListClearing += OnNextManufacturedRecipesClearing;        
            // The association id is stored before IsLoaded is set and before the object goes into
            // the parent's cache.
            _aid = aid;
            IsLoaded = true;
            this.AddToServerObjectSubObjectCache(parent);
        }
        
        #endregion                
               
        #region methods

        /// <summary>
        /// Assumes the type of data passed in is of type Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData!
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type fails the as cast and is ignored without an error,
            // and nothing is loaded.
            Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData tempData = data as Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData;
            if (tempData != null)
            {
                LoadData(tempData);
            }            
        }
       
        /// <summary>
        /// This method is called by other proxy objects & constructors that need 
        /// to load this object with data retrieved from persistence (or loaded from the server). 
        /// The point of this method is to force the use of the appropriate locking mechanism. 
        /// 
        /// We use the locking mechanism loading objects so that we may lazy-load child objects.
        /// We lock on the top level root to ensure that the load process doesn't clash with other
        /// concurrent attempts to get the same data. (The first thread obtains the lock and loads the data,
        /// any other thread attempting to get the data will block until the lock on the root is
        /// released. 
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData data)
        {
            // Loading runs under LockObject, so two threads loading the same object do not
            // interleave their field, list and cache updates.
            lock (LockObject)
            {
                // A resource object that is already loaded keeps its current state, and the rest
                // of the method, including cache registration, is skipped.
                if(IsLoaded && IsResourceObject) return;  //Temopry for expermiental resource objects. 
                Logger.DoLog("Loading NextManufacturedProductionScheduleData with OID: {0}", data.OID);                
                // IsLoaded stays false for the whole load and becomes true only after
                // OnLoadDataComplete returns. If a step throws, the flag is left false.
                IsLoaded = false;   
                // A negative OID that has an entry in MapOids is replaced by the mapped value,
                // both in the incoming data and in what SetOid receives. For example, OID -5 with
                // MapOids[-5] = 1234 loads as 1234. A negative OID with no entry is kept as it is.
                if (data.OID<0)
			    {
				    if (SessionInstance.MapOids.ContainsKey(data.OID))
				    {
					    data.OID = SessionInstance.MapOids[data.OID];
				    }				
			    }
                SetOid(data.OID);
                      
                // The path is copied as received, null included. No server call or rollback entry
                // is made here, unlike in the property setter.
                _fieldProductionScheduleDisplayPath = data.ProductionScheduleDisplayPath;
    
                // The object is registered under its final OID before base.LoadData and before the
                // recipe items are created.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);                
                base.LoadData(data);
                // The first load builds the list and attaches the handlers. Every later load keeps
                // the same list instance and merges into it, so references to
                // NextManufacturedRecipes stay valid.
                if (_fieldNextManufacturedRecipes == null)
                {
                    _fieldNextManufacturedRecipes = new ListProxy<NextManufacturedRecipeDataPS>(SessionInstance,this, AssociationId.NextManufacturedProductionScheduleData_m_spNextManufacturedRecipes, false, true);
                    _fieldNextManufacturedRecipes.ListAdding += OnNextManufacturedRecipesAdding;
                    _fieldNextManufacturedRecipes.ListRemoving += OnNextManufacturedRecipesRemoving;
                    _fieldNextManufacturedRecipes.ListClearing += OnNextManufacturedRecipesClearing;    
                    // If the contract has no recipe list on the first load, the new list stays
                    // empty.
                    if (data.NextManufacturedRecipes != null)
                    {
                        foreach (Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS itemData in data.NextManufacturedRecipes)
                        {
							// GetOrCreateNonserver returns an existing instance or a new one for
							// the item data. The result is cast to the proxy item type and added
							// through AddInternal.
							NextManufacturedRecipeDataPS item = (NextManufacturedRecipeDataPS) ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS,  NextManufacturedRecipeDataPS>(SessionInstance, itemData, _fieldNextManufacturedRecipes, AssociationId.NextManufacturedProductionScheduleData_m_spNextManufacturedRecipes, false);
							_fieldNextManufacturedRecipes.AddInternal(item, -1);
						}
                    }                    
                }
                else
                {
                    // On a reload, a null recipe list in the data clears the local list, while an
                    // empty list works through the merge with nothing to add.
                    if (data.NextManufacturedRecipes != null)
                    {
                        // Remove any items in the collection that are NOT in the collection to be loaded
                        List<NextManufacturedRecipeDataPS> removeList = CollectionHelper.GetListItemsToBeRemoved<Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS, NextManufacturedRecipeDataPS>(ref _fieldNextManufacturedRecipes, data.NextManufacturedRecipes);

                        // Load or add any items in collection that need to be loaded/added
                        foreach (Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS itemData in data.NextManufacturedRecipes)
                        {
                            // The remove list is computed above before any item is added, so items
                            // from this load are not counted for removal.
                            NextManufacturedRecipeDataPS item = (NextManufacturedRecipeDataPS) ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS,  NextManufacturedRecipeDataPS>(SessionInstance, itemData, _fieldNextManufacturedRecipes, AssociationId.NextManufacturedProductionScheduleData_m_spNextManufacturedRecipes, false);
                            // The Contains check keeps an item that is already in the list from
                            // being added twice when a reload returns it again.
                            if (!_fieldNextManufacturedRecipes.Contains(item))
                            {   
                                _fieldNextManufacturedRecipes.AddInternal(item, -1);
                            }
                        }

                        // Remove any items in the collection that are in removes
                        foreach (NextManufacturedRecipeDataPS item in removeList)
                        {
                            // Removal runs after the additions. An item is dropped only if it was
                            // in the list before this load and is missing from the incoming data.
                            _fieldNextManufacturedRecipes.RemoveInternal(item);
                        }
                    }
                    else
                    {
                        // A null recipe collection in the data empties the local list through
                        // ClearInternal.
                        _fieldNextManufacturedRecipes.ClearInternal();                        
                    }
                }       
                                
                // Resource objects also go into the static cache, in addition to the newly-created
                // entry added earlier in this method.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);                    
                }
                // The object type is set on every load, including loads that come from
                // LoadDataFromBase.
                this.UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedProductionScheduleData);                           
                // OnLoadDataComplete gets the data while the lock is still held and IsLoaded is
                // still false.
                OnLoadDataComplete(data);                
                IsLoaded = true;                                
            }
        }
        
        /// <summary>
        /// Reloads this object from the server.
        /// </summary>
        public override void Reload()
        {
            // Fetches the current state from the service and loads it over this instance. The list
            // merge in LoadData keeps the existing recipe list instance.
            if (Logger.IsDebugEnabled)
            {
            	Logger.DoLog("Starting NextManufacturedProductionScheduleData.Reload()");
            }       
            for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive
                        && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }
                    Contracts.Data.Business.Objects.NextManufacturedProductionScheduleData data;    
                    // The service finds the object by OID, parent id and server object id, the
                    // same three keys every channel call in this class uses.
                    data = this.GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, socketException, SessionInstance);
                }  
                catch (Exception e)
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }        
        
        /// <summary>
        /// Runs when an item is added to the recipe list. It tells the service about the item's OID
        /// inside its own transaction scope.
        /// </summary>
        private int OnNextManufacturedRecipesAdding(object sender, ListChangeArgs args)
        {
            // newOID never changes, so this handler and the two that follow always return -1.
            int newOID = -1; 
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {    
                // Before the remote add, the item's session is checked against this object's
                // session. The removing and clearing handlers do not make this check.
                ValidateObjectSessionInstances(args.Item);                               
                // The cast assumes args.Item is a NextManufacturedRecipeDataPS, and only its OID
                // is sent. If the item is of another type the cast throws and nothing is sent.
                GetChannel().NextManufacturedRecipesAdd(this.OID, this.ParentId, this.ServerObjectId,  ((NextManufacturedRecipeDataPS)args.Item).OID);
                // Commit is reached only if the remote call returns normally. An exception from
                // the call leaves the scope without committing.
                scope.Commit();
            }    
            return newOID;
        }
        
        private int OnNextManufacturedRecipesRemoving(object sender, ListChangeArgs args)
        {
            int newOID = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {    
                // The removal is sent by the item's OID, with no session check and no retry loop.
                GetChannel().NextManufacturedRecipesRemove( this.OID, this.ParentId, this.ServerObjectId, ((NextManufacturedRecipeDataPS)args.Item).OID);
                scope.Commit();
            }  
            return newOID;
        }    
        
        private int OnNextManufacturedRecipesClearing(object sender, ListChangeArgs args)
        {
            int newOID = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {    
                // One call clears the whole server-side list. No per-item calls are made.
                GetChannel().NextManufacturedRecipesClear( this.OID, this.ParentId, this.ServerObjectId);
                scope.Commit();
            }  
            return newOID;
        }  
                
     #endregion
     
     #region properties 
               
        
        
        /// <summary>
        ///  Display path of the production schedule.
        /// </summary>
        [RangeValue(200)]
        [DefaultValue("")]
        [Documentation("Display path of the production schedule.")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string ProductionScheduleDisplayPath
        {    
            get
            {
                  // Returns the cached value with no server call. The field changes only through
                  // the setter, LoadData, update notifications and Undo.
                  return _fieldProductionScheduleDisplayPath;
            }
            set
            {                
                // Setting the current value again returns at once, with no server call and no
                // rollback entry. A null value goes on to the server unless the field is also
                // null.
                if (string.Equals(_fieldProductionScheduleDisplayPath, value)) return;
                // The setter's transaction scope covers the retry loop. The rollback record is
                // made inside it.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int attempt = 0; attempt < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive
                                && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                                continue;
                            }
                            // The service is updated first. The local field and the rollback entry
                            // change only after this call returns, so a failed call leaves both as
                            // they were.
                            GetChannel().set_ProductionScheduleDisplayPath(this.OID, this.ParentId, this.ServerObjectId, value);
                            // The previous value is recorded before the field is overwritten. That
                            // recorded value is what IUndo.Undo later restores.
                            RollbackManager.Set(_fieldProductionScheduleDisplayPath, PropertyId.NextManufacturedProductionScheduleData_ProductionScheduleDisplayPath, this);
                            // The local field takes the new value only after a successful remote
                            // call.
                            _fieldProductionScheduleDisplayPath = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (System.ServiceModel.CommunicationException commException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, commException, SessionInstance);
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref attempt, socketException, SessionInstance);
                        }  
                        catch (Exception e)
                        {
                            Logger.DoLog("NextManufacturedProductionScheduleData:string ProductionScheduleDisplayPath: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    scope.Commit();
                }                
            }
        }
        
        
        /// <summary>
        ///  Holds recipe data that belongs to the production schedule.
        /// </summary>
        [Documentation("Holds recipe data that belongs to the production schedule.")]        
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("NextManufacturedRecipeDataPS", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<NextManufacturedRecipeDataPS> NextManufacturedRecipes
        {    
            // The collection has a getter only, so callers edit its contents and cannot replace
            // the list. It is null until a constructor or LoadData creates it.
            get { return _fieldNextManufacturedRecipes; }    
        }
        

        #endregion
        
        #region Update associations

        /// <summary>
        /// Updates an association  on the server
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Tells the service that this object's association changed. It sends the stored _aid
            // as an integer through the usual retry loop, with no transaction scope.
            if (Logger.IsDebugEnabled)
            {
            	Logger.DoLog("Starting NextManufacturedProductionScheduleData.OnUpdatedAssociation()");
            }       
            for (int attempt = 0; attempt < this.SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive
                        && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref attempt);
                        continue;
                    }
                    // _aid is set only by the constructors that take an AssociationId. Otherwise
                    // it keeps whatever value the base class gives it.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref attempt, socketException, SessionInstance);
                }  
                catch (Exception e)
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }                                                    
        }
        
        #endregion    
     
        #region IProxy Members

        /// <summary>
        /// Returns the ClientProxy for this instance.
        /// </summary>
        Contracts.Service.Business.Objects.INextManufacturedProductionScheduleData GetChannel()
        {
            // The channel is looked up each time from SessionManager by interface name and
            // session, so it always belongs to this object's current session.
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.INextManufacturedProductionScheduleData>("INextManufacturedProductionScheduleData", SessionInstance);
        }

        /// <summary>
        /// Returns the ClientProxy for this instance.
        /// </summary>
        object IProxy.GetProxy()
        {
            // Gives IProxy callers the same channel, typed as object.
            return (object)GetChannel();
        }

        #endregion                      
   
        #region Notifications
        /// <summary>
        /// For internal use only. Message handler for service.
        /// This handles create messages from server.
        /// </summary>
        
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The raw association id from the notification selects the child collection that
            // receives the new sub-object.
            AssociationId aid = (AssociationId) notificationCreate.AID_Int;
            switch(aid)
            {                
                // Creates for the recipe association go to the list proxy, which builds the new
                // child itself.
                case AssociationId.NextManufacturedProductionScheduleData_m_spNextManufacturedRecipes:
                    _fieldNextManufacturedRecipes.ProcessCreateNotification(notificationCreate);
                    break;
                // Any other association id goes to the custom hook, so creates that this class
                // does not handle are passed on and not dropped.
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        
        
        /// <summary>
        /// Processes a notification of a subobject deletion.  This would happen when this object has children
        /// that need to be deleted, because it will have a reference to them (ID) and the server will send a 
        /// notification that deletion is required when deletion is removed.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
        {        
            // The recipe list gets the first chance to handle the deletion. The custom hook runs
            // only when the list reports that it did not own the OID.
            if (_fieldNextManufacturedRecipes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            else return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }        
        
        
        /// <summary>
        /// For internal use only. Message handler for updates from service.
        /// </summary>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // A single notification may carry several packets, and each one is applied in order.
            foreach(NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
            {
                // The packet's version goes with the value so SetVersionAndUpdate can decide
                // whether to apply it.
                int version = updatePacket.Version;
                switch((PropertyId) updatePacket.PropertyId_Int)
                {
                    case PropertyId.NextManufacturedProductionScheduleData_ProductionScheduleDisplayPath:
                        // The value is cast to string and written straight into the field by ref,
                        // with no server call and no rollback entry.
                        SetVersionAndUpdate<string>(PropertyId.NextManufacturedProductionScheduleData_ProductionScheduleDisplayPath, version, ref _fieldProductionScheduleDisplayPath, (string)updatePacket.NewValue);
						break;
                    default:
                        // Packets for property ids this class does not handle go to the custom
                        // hook.
                        OnCustomProcessUpdateNotification(updatePacket);
                        break;
                }
            }                
        }
        
        #endregion          

        #region IObject members / Internal methods
        

        /// <summary>
        /// Public wrapper around InternalFindObject that adds logging. The result is logged in
        /// finally, and after an exception that log reads as not found before the exception is
        /// rethrown.
        /// </summary>
        public override IObject FindObject(Int32 nOid)
        {    
            IObject foundObject = null; 
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NextManufacturedProductionScheduleData[{1}]:FindObject({0})" ,nOid, OID);
            }
            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    // These log calls pass no level and sit outside the IsDebugEnabled check, so
                    // they run on every call.
                    Logger.DoLog("NextManufacturedProductionScheduleData[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Same wrapper pattern as FindObject, but it calls the deep search.
        /// </summary>
        public override IObject FindObjectDeep(Int32 nOid)
        {    
            IObject foundObject = null;    
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NextManufacturedProductionScheduleData[{1}]:FindObjectDeep({0})" ,nOid, OID);
            }
            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Collects server objects below this one into the dictionary supplied by the caller. A
        /// null dictionary throws before any logging.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");                            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NextManufacturedProductionScheduleData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The count logged is the dictionary's total, including entries that were there
                // before this call.
                Logger.DoLog("NextManufacturedProductionScheduleData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);    
            }
        }

        /// <summary>
        /// Wrapper that checks for null and logs errors. This object itself is added first by
        /// InternalGetChildSubObjects.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");        
            try
            {            
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        /// <summary>
        /// Searches by server object id, not by OID. The log pattern is the same as in FindObject.
        /// </summary>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {    
            IObject foundObject = null;                                
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting NextManufacturedProductionScheduleData[{1}]:FindServerObject({0})" ,nServerObjectId, OID);
            }
            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("NextManufacturedProductionScheduleData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Reports whether nOid is this object or anything reachable through the recipe list. The
        /// result is logged in finally.
        /// </summary>
        public override bool IsReferencedInHierarchy(Int32 nOid)
        {    
            bool bIsReferencedInHierarchy = false; 
            if (Logger.IsDebugEnabled)
            {                                
                Logger.DoLog("Starting NextManufacturedProductionScheduleData[{1}]:IsReferencedInHierarchy({0})" ,nOid, OID);
            }
            try
            {
                bIsReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("NextManufacturedProductionScheduleData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferencedInHierarchy, OID);
            }
            return bIsReferencedInHierarchy;
        }
        
        #endregion

        #region IUndo Members

            /// <summary>
            /// Undo and redo share this method. The current value and the recorded value swap
            /// places, so running the same operation twice brings the field back to where it
            /// started.
            /// </summary>
            void IUndo.Undo(UndoOperation operation)
            {
                // Only the first UndoProperty in the operation is read, since this class records
                // one property per entry.
                UndoProperty spp = operation[0];
                PropertyId propertyId = spp.Id;
                object orig = spp.Value;
                switch(propertyId)
                {
                    case PropertyId.NextManufacturedProductionScheduleData_ProductionScheduleDisplayPath:
                    {
                        Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldProductionScheduleDisplayPath + "] Orig Value = [" + orig + "].", "Undo");
                        // Example: the field holds "B" and the entry holds "A". After the swap the
                        // field is "A" and the entry holds "B", ready for redo.
                        object temp = _fieldProductionScheduleDisplayPath;
                        _fieldProductionScheduleDisplayPath = (string) orig;
                        orig = temp;
                        break;
                    }
                    default:
                        // Ids this class does not own go to OnCustomUndo, and the value it returns
                        // is stored back into the entry.
                        orig = OnCustomUndo(propertyId, orig);
						break;
                }
                // Writing the swapped value back into the entry is what lets the next call reverse
                // this one.
                spp.Value = orig;
            }
        
        #endregion            

        #region CUSTOM METHODS (Only edit outside of ASMAUTOGEN blocks)               
        
        /// <summary>
        /// Search order is this object, then items in the recipe list, then the list proxy's own
        /// OID, then the custom hook. The first match wins.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }   
                IObject foundObject = null;
                if (_fieldNextManufacturedRecipes != null)
                {
                    foundObject = _fieldNextManufacturedRecipes.InternalFindObject(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    // The list proxy has its own OID, so a lookup can return the collection itself
                    // and not just one of its items.
                    if (_fieldNextManufacturedRecipes.OID == nOid)
                    {
                        return _fieldNextManufacturedRecipes;
                    }
                }
                // Reached when neither this object nor the list matched, or when the list was
                // never created. The hook's result, which may be null, is returned.
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        /// <summary>
        /// Same order as InternalFindObject, but the search goes through the list's deep lookup.
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject foundObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldNextManufacturedRecipes != null)
                {
                    foundObject = _fieldNextManufacturedRecipes.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldNextManufacturedRecipes.OID == nOid)
                    {
                        return _fieldNextManufacturedRecipes;
                    }
                }
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        
        /// <summary>
        /// This object's own id is never compared here. Only the recipe list and the custom hook
        /// are searched by server object id.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject foundObject = null;
                if (_fieldNextManufacturedRecipes != null)
                {
                    foundObject = _fieldNextManufacturedRecipes.InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Walks down through the recipe list, collecting server objects into the shared
        /// dictionary.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level goes up by one before descending. A call with level 0 passes 1 to both
                // the list and the hook, and the caller's value does not change.
                nHierarchyLevel++;
                // A list that is a resource object is skipped, so its contents are not collected
                // from here.
                if ((_fieldNextManufacturedRecipes != null) && (!_fieldNextManufacturedRecipes.IsResourceObject))
                {
                    _fieldNextManufacturedRecipes.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The custom hook runs whether or not the list was searched, and it gets the
                // incremented level.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the output list is in parent-first
                // order.
                childObjects.Add(this);
                // The list is searched only if it exists and is neither a resource object nor a
                // named object. Otherwise only this object and whatever the hook adds appear.
                if ((_fieldNextManufacturedRecipes != null) && (!_fieldNextManufacturedRecipes.IsResourceObject)  && (!_fieldNextManufacturedRecipes.IsNamedObject))
                {
                    _fieldNextManufacturedRecipes.InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// Returns true on the first match in this object, inside the list or on the list's own
        /// OID. Otherwise the custom hook decides.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(Int32 nOid)
        {            
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldNextManufacturedRecipes != null)
                {
                    if (_fieldNextManufacturedRecipes.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldNextManufacturedRecipes.OID == nOid)
                    {
                        return true;
                    }
                }
                // Reached when there is no local match or the list is null. The hook's answer is
                // the final result.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("NextManufacturedProductionScheduleData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }        
        
        
        #endregion                
           
    }    
}
