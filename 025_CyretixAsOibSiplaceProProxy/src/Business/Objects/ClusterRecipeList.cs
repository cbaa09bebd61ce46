using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Net.Sockets;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using CollectionType = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute;
    using PropertyType = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType;
    using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    
    

    /// <summary>
    /// Client-side proxy for a named list of cluster recipe references. Every change to the name or
    /// the list is first sent to the server through the IClusterRecipeList channel, and only then
    /// applied locally.
    /// </summary>
    [Serializable]
    public sealed class ClusterRecipeList : 
        NonServerObjectBase ,
        IDeserializationCallback, IProxy, IUndo
    {
        private ListProxy<ClusterRecipe> _fieldClusterRecipes;
        private string _fieldName = "";


        /// <summary>
        /// Creates a new instance of the 'Create' method
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterRecipeList(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterRecipeList(String strName)
        {
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList(strName)");
            }
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The loop counter is not increased in the loop header. Only ForceCheckAlive and
                // HandleCommunicationError advance it through the ref parameter. If every retry
                // fails, the loop ends without any exception, LoadData is never called, and the
                // scope is still committed.
                for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check if we have a proper connection to the Application Server.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                            // The continue skips the create call so that the liveness check runs
                            // again on the next pass. The retry count is advanced only inside
                            // ForceCheckAlive.
                            continue; // Restart try/catch
                        }
                        // ProxyBase methods that don't take a reference type as a parameter and return void need this extra
                        // line to make sure the CreateWithInitialData method gets passed a fully loaded object, not one that will
                        // get lazy loading.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList contractArgument0 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList();
                        // A null name leaves the contract's Name at its own default instead of
                        // sending null to the server.
                        if (strName != null)
                        {
                        contractArgument0.Name = strName;
                        }
                        LoadData(GetChannel().CreateWithInitialData(contractArgument0));
                        // IsServiceAlive is set only after a successful round trip, so the next
                        // call does not repeat the liveness probe.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    // Ok, we know that operation retry isn't supported and so we ignore the FaultException type exception.
                    catch (CommunicationException channelException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetries, channelException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetries, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ClusterRecipeList(string strName): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                // The commit runs even when every retry has failed and the loop simply ran out of
                // attempts.
                scope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance of the 'Create' method
        /// </summary>
        public ClusterRecipeList(String strName, Session session)
             : base(session)
        {
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList(strName)");
            }
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // Check if we have a proper connection to the Application Server.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                            continue; // Restart try/catch
                        }
                        // ProxyBase methods that don't take a reference type as a parameter and return void need this extra
                        // line to make sure the CreateWithInitialData method gets passed a fully loaded object, not one that will
                        // get lazy loading.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList contractArgument0 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList();
                        if (strName != null)
                        {
                        contractArgument0.Name = strName;
                        }
                        LoadData(GetChannel().CreateWithInitialData(contractArgument0));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    // Ok, we know that operation retry isn't supported and so we ignore the FaultException type exception.
                    catch (CommunicationException channelException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetries, channelException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetries, socketException, SessionInstance);
                    }
                    catch (Exception exception)
                    {
                        Logger.DoLog("ClusterRecipeList(string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// Deserialisation callback. Used to set the signal locks required to pause the notification thread.
        /// Also used to set/initialise the session object as this does not get serialised.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // The session is not serialised, so it has to be restored first; the cache
            // registration after this line depends on it.
            SetSessionInstance(Session.InitializingSessionForDeserialization); // Deserialization lost this association, restore it
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // The parent links are rebuilt last, once the session and the cache entry are in
            // place.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Creates a new instance of the 'Create' method
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterRecipeList(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterRecipeList()
        {
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList()");
            }
            // This overload does not open a TransactionScope, unlike the constructors that take a
            // name.
            for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check if we have a proper connection to the Application Server.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                        continue; // Restart try/catch
                    }
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                // Ok, we know that operation retry isn't supported and so we ignore the FaultException type exception.
                catch (CommunicationException channelException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, channelException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, socketException, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("ClusterRecipeList(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates a new instance of the 'Create' method
        /// </summary>
        public ClusterRecipeList(Session session)
             : base(session)
        {
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList()");
            }
            for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check if we have a proper connection to the Application Server.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                        continue; // Restart try/catch
                    }
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                // Ok, we know that operation retry isn't supported and so we ignore the FaultException type exception.
                catch (CommunicationException channelException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, channelException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, socketException, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("ClusterRecipeList(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the class from a server side variant representation
        /// </summary>
        /// <param name="data">The data to init the Object from</param>
        /// <param name="parent">The parent object</param>
        /// <param name="session">The session object</param>
        internal ClusterRecipeList(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList data, IObject parent, Session session)
            : base(session)
        {
            // Unlike the other internal constructors, this one passes true to SetParent.
            SetParent(parent, true);
            // nothing to load from base class
            LoadData(data);
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the class from a server side variant representation
        /// </summary>
        /// <param name="data">The data to init the Object from</param>
        /// <param name="parent">The parent object</param>
        /// <param name="aid">The Association ID.</param>
        /// <param name="session">The session object</param>
        internal ClusterRecipeList(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            // nothing to load from base class
            LoadData(data);
            // The association id is assigned only after LoadData has run, so that LoadData cannot
            // overwrite it.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the class from a create notification.
        /// </summary>
        /// <param name="parent">The parent object</param>
        /// <param name="notificationCreate">The create notification to init the Object from.</param>
        /// <param name="session">The session object.</param>
        internal ClusterRecipeList(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            :base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ClusterRecipeList);
            // The update packets of the notification are applied before the recipe list is
            // created, because only the Name is handled there.
            if(notificationCreate.NotificationUpdate != null)
            {
               ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            _fieldClusterRecipes = new ListProxy<ClusterRecipe>(SessionInstance, this, AssociationId.ClusterRecipeList_m_spClusterRecipes, true, true);
            _fieldClusterRecipes.ListAdding += OnClusterRecipesAdding;
            _fieldClusterRecipes.ListRemoving += OnClusterRecipesRemoving;
            _fieldClusterRecipes.ListClearing += OnClusterRecipesClearing;
            // An object created from a notification or an association counts as loaded without any
            // call to the server.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a ClusterRecipeList Object for a given association.
        /// </summary>
        /// <param name="parent">The parent object</param>
        /// <param name="aid">The Association ID.</param>
        /// <param name="session">Session Object.</param>
        internal ClusterRecipeList(IObject parent, AssociationId aid, Session session)
            :base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ClusterRecipeList);
            _fieldClusterRecipes = new ListProxy<ClusterRecipe>(SessionInstance, this, AssociationId.ClusterRecipeList_m_spClusterRecipes, true, true);
            _fieldClusterRecipes.ListAdding += OnClusterRecipesAdding;
            _fieldClusterRecipes.ListRemoving += OnClusterRecipesRemoving;
            _fieldClusterRecipes.ListClearing += OnClusterRecipesClearing;
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }



        /// <summary>
        /// Data of any other contract type is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList variantData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList;
            if(variantData != null)
            {
                LoadData(variantData);
            }        
        }

        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList data)
        {
            lock (LockObject)
            {
                // Resource objects are loaded only once. After that, later LoadData calls return
                // without touching the fields.
                if (this.IsLoaded && this.IsResourceObject) return;
                Logger.DoLog("Loading ClusterRecipeList with OID: {0}", data.OID);
                // While loading, IsLoaded is false so that other readers can tell the object is
                // only partly filled; it is set back to true only at the very end, after the type
                // and completion hooks have run.
                IsLoaded = false;
                // A negative OID stands for an object created locally that has not yet been
                // confirmed. If the session has already mapped it to a real OID, the mapped value
                // is written back into the incoming data before it is used, so both the cache and
                // the base class see the same id. For example, an entry that maps -7 to 4211 makes
                // this object load as 4211.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);
                _fieldName = data.Name;
                // The object has to be registered in the cache under its final OID before the
                // recipe references are resolved below, because those lookups go through the same
                // session cache.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // Load from base classes
                base.LoadData(data);
                // If the list does not exist yet, it is built and then filled with AddInternal,
                // which does not go through the ListAdding handler. Because of that, loading never
                // sends ClusterRecipesAdd calls back to the server.
                if (_fieldClusterRecipes == null)
                {
                    _fieldClusterRecipes = new ListProxy<ClusterRecipe>(SessionInstance, this, AssociationId.ClusterRecipeList_m_spClusterRecipes, true, true);
                    _fieldClusterRecipes.ListAdding += OnClusterRecipesAdding;
                    _fieldClusterRecipes.ListRemoving += OnClusterRecipesRemoving;
                    _fieldClusterRecipes.ListClearing += OnClusterRecipesClearing;
                    if (data.ClusterRecipes != null)
                    {
                        foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipe element in data.ClusterRecipes)
                        {
                            ClusterRecipe item = ObjectInstanceHelper.GetOrCreateNonserverReference<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipe,ClusterRecipe>(SessionInstance,element,_fieldClusterRecipes,ServerParentNamed);
                            _fieldClusterRecipes.AddInternal(item, -1);
                        }
                    }
                }
                else
                {
                    // Create a list of items that are no longer in the list of data and remove them.
                    if (data.ClusterRecipes != null)
                    {
                        // The items to remove are gathered before the new elements are added. This
                        // way the check runs against the old contents only, and entries that are
                        // added here cannot be picked up for removal by mistake.
                        List<ClusterRecipe> itemsToRemove = CollectionHelper.GetListItemsToBeRemoved<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipe,ClusterRecipe>(ref _fieldClusterRecipes, data.ClusterRecipes);
                        foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipe element in data.ClusterRecipes)
                        {
                            ClusterRecipe item = ObjectInstanceHelper.GetOrCreateNonserverReference<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipe,ClusterRecipe>(SessionInstance,element,_fieldClusterRecipes,ServerParentNamed);
                            // The Contains check keeps an item that is already in the list from
                            // being added a second time when the server sends it again.
                            if (!(_fieldClusterRecipes.Contains(item)))
                            {
                                _fieldClusterRecipes.AddInternal(item, -1);
                            }
                        }
                        foreach(ClusterRecipe element in itemsToRemove)
                        {
                            _fieldClusterRecipes.RemoveInternal(element);
                        }
                    }
                    else
                    {
                        _fieldClusterRecipes.ClearInternal();
                    }
                }
                // Resource objects are also added to the static cache. OnDeserialization does the
                // same step, so the registration survives serialisation.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ClusterRecipeList);
                OnLoadDataComplete(data);
                this.IsLoaded = true;
            }
        }

        /// <summary>
        /// Reloads/refreshes this object from the server.
        /// </summary>
        public override void Reload()
        {
            if(Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ClusterRecipeList.Reload()");
            }
            // This method cannot use the OID loading capability since we do not have knowledge of
            // the association that we are loading from on the server.  We will therefore use the
            // method of calling the proxy using the remoting channel.
            for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check if we have a proper connection to the Application Server.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                        continue; // Restart try/catch
                    }
                    // The reload works by OID, parent and server object id, because the
                    // association this object was loaded from is not known here.
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ClusterRecipeList data = GetChannel().Reload(OID, ParentId, ServerObjectId );
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException channelException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, channelException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, socketException, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("ClusterRecipeList.Reload(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        /// <summary>
        /// This handler runs before a recipe is added locally, and it forwards the add to the
        /// server inside a transaction. If the server call throws, the scope is not committed and
        /// the exception reaches the caller of ListProxy. The return value is always -1.
        /// </summary>
        private int OnClusterRecipesAdding(object sender, ListChangeArgs args)
        {
            int aid = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The session check runs before the cast and before the server call, so an item
                // that belongs to another session is rejected before anything is sent.
                ValidateObjectSessionInstances(args.Item);
                ClusterRecipe item = (ClusterRecipe)args.Item;
                GetChannel().ClusterRecipesAdd(OID, ParentId, item.ServerObjectId, item.OID );
                scope.Commit();
            }
            return aid;
        }

        private int OnClusterRecipesRemoving(object sender, ListChangeArgs args)
        {
            int aid = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ClusterRecipe item = (ClusterRecipe)args.Item;
                GetChannel().ClusterRecipesRemove(OID, ParentId, item.ServerObjectId, item.OID );
                scope.Commit();
            }
            return aid;
        }

        /// <summary>
        /// This clears the list on the server with a single call, not one call per item.
        /// </summary>
        private int OnClusterRecipesClearing(object sender, ListChangeArgs args)
        {
            int aid = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ClusterRecipesClear(OID, ParentId, ServerObjectId );
                scope.Commit();
            }
            return aid;
        }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Documentation("A collection of Cluster Recipe references")]
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [CollectionTypeAttribute("ClusterRecipe", CollectionType.PartType.Key, 1, ObjectStereotype.ReferenceNonServerObject )]
        public ListProxy<ClusterRecipe> ClusterRecipes
        {
            get { return _fieldClusterRecipes; }
        }

        [DefaultValue("")]
        [Documentation("Name of ClusterRecipeList")]
        [RangeValue(125)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public string Name
        {
            get { return _fieldName; }
            set
            {
                // Setting a value equal to the current one does nothing: there is no server call,
                // no rollback entry and no transaction. The comparison also handles a current
                // value of null, which loading a null name from the server can cause.
                if (string.Equals(_fieldName, value)) return;
               
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                       try
                        {
                            // Check if we have a proper connection to the Application Server.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                                continue; // Restart try/catch
                            }
                            // The order is deliberate: first the server update, then the rollback
                            // entry with the old value, and only then the local field. If the
                            // server call fails, the field is left unchanged and no rollback entry
                            // is written.
                            GetChannel().set_Name(OID, ParentId, ServerObjectId, value);
                            RollbackManager.Set(_fieldName, PropertyId.ClusterRecipeList_Name, this);
                            _fieldName = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException channelException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetries, channelException, SessionInstance);                        
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetries, socketException, SessionInstance);
                        }
                        catch (Exception exception)
                        {
                            Logger.DoLog("ClusterRecipeList:string Name: Got exception!", Logger.LogLevel.Error, exception);
                            throw;
                        }
                    }
                    scope.Commit();
                }
            }
        }

        /// <summary>
        /// Callback called when this Object is updated with an AssociationId. The properties of
        /// this Object reflect the new database state.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList.OnUpdatedAssociation()");
            }
            for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // Check if we have a proper connection to the Application Server.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
                        continue; // Restart try/catch
                    }
                    // The object's own OID, the parent id and the server object id are passed,
                    // and the association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                // Ok, we know that operation retry isn't supported and so we ignore the FaultException type exception.
                catch (CommunicationException channelException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, channelException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetries, socketException, SessionInstance);
                }
                catch (Exception exception)
                {
                    Logger.DoLog("ClusterRecipeList.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
                    throw;
                }
            }
        }

        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IClusterRecipeList GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IClusterRecipeList>("IClusterRecipeList", SessionInstance);
        }

        Object IProxy.GetProxy()
        {
            return GetChannel();
        }

        /// <summary>
        /// Command distribution function for create notifications.
        /// </summary>
        /// <param name="notificationCreate">Notification for the creation.</param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.ClusterRecipeList_m_spClusterRecipes:
                    // Creates for the recipe association go to the list. Any other association
                    // goes to the custom hook.
                    _fieldClusterRecipes.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Command distribution function to delete sub objects.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">Oid of the deleted object.</param>
        /// <returns>true, if the processed object was found.</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Check the sub collections.
            if(_fieldClusterRecipes.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Process all update notification packets for the ClusterRecipeList.
        /// </summary>
        /// <param name="notificationUpdate">Notification containing the update packets.</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Packets are applied in order. SetVersionAndUpdate receives the packet version, so
            // that it can decide whether the new value replaces the current one.
            foreach(NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int newVersion = packet.Version;
                PropertyId propertyId = (Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int;
                switch(propertyId)
                {
                    case PropertyId.ClusterRecipeList_Name:
                        SetVersionAndUpdate(PropertyId.ClusterRecipeList_Name, newVersion,
                            ref _fieldName, (string)packet.NewValue);             
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                       break;
                }
            }
        }

        /// <summary>
        /// Retrieve an instance of a Proxy object with the given Oid.  Looks at
        /// all nested levels of contained objects. If not found at this level, returns null.
        /// </summary>
        /// <param name="nOid">Oid of the searched Object.</param>
        /// <returns>Object with the given Oid.</returns>
        public override IObject FindObject(Int32 nOid)
        {
            // This is a public function. To prevent redundant logging use the InternalFindObject which doesn't log at all.
            IObject result = null;
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // The finally block logs the result even when the lookup threw, and in that case
                // it reports that nothing was found.
                if (result != null)
                {
                    // This message isn't masked due to the high level requirements for support.
                    Logger.DoLog("ClusterRecipeList[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ClusterRecipeList[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return result;
        }

        /// <summary>
        /// Retrieve an instance of a Proxy object with the given Oid.  Looks at
        /// all nested levels of contained objects. If not found at this level, checks the server.
        /// </summary>
        /// <param name="nOid">Oid of the searched Object.</param>
        /// <returns>Object with the given Oid.</returns>
        public override IObject FindObjectDeep(Int32 nOid)
        {
            // This is a public function. To prevent redundant logging use the InternalFindObjectDeep which doesn't log at all.
            IObject result = null;
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    // This message isn't masked due to the high level requirements for support.
                    Logger.DoLog("ClusterRecipeList[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ClusterRecipeList[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return result;
        }

        /// <summary>
        /// This function returns all child ServerObjects of the Object. 
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Determines, whether non loaded Objects are also included.</param>
        /// <param name="nHierarchyLevels">Number of levels to retrieve from the server. Zero means retrieve all levels.</param>
        /// <param name="dictServerObjects">Output parameter. The resulting list. It is guaranteed, that this is not null. The list is extended.
        /// The key is the ServerObject, the value is its level in the hierarchy.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The argument is checked up front because the finally block reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
            // This is a public function. To prevent redundant logging use the InternalGetChildServerObjects which doesn't log at all.
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                // This count is the total size of the dictionary the caller passed in, not just
                // the entries added by this call.
                Logger.DoLog("ClusterRecipeList[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// This function returns all child SubObjects of the Object. 
        /// </summary>
        /// <param name="childObjects">Output parameter. The resulting list. It is guaranteed, that this is not null. The list is extended.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }


        /// <summary>
        /// Retrieve an instance of a Proxy object with the given Oid.  Looks at
        /// all nested levels of contained objects.  If not found at this level, checks all
        /// nested server objects for indicated Oid.  If not found, retuns null.
        /// </summary>
        /// <param name="nServerObjectId">Id of the searched ServerObject.</param>
        /// <returns>ServerObject with the given Id.</returns>
        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            // This is a public function. To prevent redundant logging use the InternalFindServerObject which doesn't log at all.
            IObject result = null;
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    // This message isn't masked due to the high level requirements for support.
                    Logger.DoLog("ClusterRecipeList[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ClusterRecipeList[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return result;
        }

        /// <summary>
        /// Determines whether a passed oid is referenced within the whole Hierarchy.
        /// </summary>
        /// <param name="nOid">Oid to evaluate.</param>
        /// <returns>True, if the given Oid is found in the Hierarchy.</returns>
        public override bool IsReferencedInHierarchy(Int32 nOid)
        {
            // This is a public function. To prevent redundant logging use the InternalIsReferencedInHierarchy which doesn't log at all.
            bool result = false;
            if (Logger.IsDebugEnabled) 
            {
                Logger.DoLog("Starting ClusterRecipeList[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("ClusterRecipeList[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
            return result;
        }

        /// <summary>
        /// Takes the provided Undo operation and sets all the provided properties back to their old value.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {        
            // IUndo ClusterRecipeList
            UndoProperty property = operation[0];
            PropertyId id = property.Id;
            object val = property.Value;
            switch(id)
            {
                case PropertyId.ClusterRecipeList_Name:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] ["  + _fieldName +"] Orig Value = ["+val+"].", "Undo");
                    // The old and new values are swapped, so that val holds the value that was
                    // just replaced. Undo writes the field directly, without calling the server.
                    object localName = _fieldName;
                    _fieldName = (String)val;
                    val = localName;
                    break;
                default:
                    // The value returned by the custom hook is stored in val and written back into
                    // the operation.
                    val = OnCustomUndo(id, val); // Should not get here
                    break;
            }
            property.Value = val;
        }

        /// <summary>
        /// @nodoc
        /// This function does not log anything.
        /// </summary>
        public override IObject InternalFindObject(Int32 nOid)
        {
            try
            {
                // Check if we are looking for the current Oid first
                if (OID == nOid)
                {
                    return (IObject)this;
                }

                IObject foundObject = null;
                if (_fieldClusterRecipes != null)
                {
                    foundObject = ((InternalIObject)_fieldClusterRecipes).InternalFindObject(nOid);
                    if (null != foundObject)
                    {
                        return foundObject;
                    }  
                    if (((IObject)_fieldClusterRecipes).OID == nOid)
                    {
                        return _fieldClusterRecipes;
                    }  
                }
                foundObject = OnInternalFindObject(nOid);
                return foundObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// @nodoc
        /// This function does not log anything.
        /// </summary>
        public override IObject InternalFindObjectDeep(Int32 nOid)
        {
            try
            {
                IObject foundObject = null;
                // Check if we are looking for the current Oid first
                if (OID == nOid)
                {
                    return (IObject)this;
                }
                // First pass, check if we have the Object loaded already
                if (_fieldClusterRecipes != null)
                {
                    foundObject = ((InternalIObject)_fieldClusterRecipes).InternalFindObjectDeep(nOid);
                    if (null != foundObject)
                    {
                        return foundObject;
                    }  
                    if (((IObject)_fieldClusterRecipes).OID == nOid)
                    {
                        return _fieldClusterRecipes;
                    }  
                }
                    foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// @nodoc
        /// This function does not log anything.
        /// </summary>
        public override IObject InternalFindServerObject(Int32 nServerObjectId)
        {
            try
            {
                IObject foundServerObject = null;
                // First pass, check if we have the ServerObject loaded already
                if (_fieldClusterRecipes != null)
                {
                    foundServerObject = ((InternalIObject)_fieldClusterRecipes).InternalFindServerObject(nServerObjectId);
                    if (null != foundServerObject)
                    {
                        return foundServerObject;
                    }  
                }
                foundServerObject = OnInternalFindServerObject(nServerObjectId);
                return foundServerObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// @nodoc
        /// This function does not log anything.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before descending, so the children of this object are
                // recorded one level deeper than the value the caller passed in.
                nHierarchyLevel++;
                // Resource lists are left out of the server-object walk.
                if (_fieldClusterRecipes != null && !(((IObject)_fieldClusterRecipes).IsResourceObject))
                {
                    ((InternalIObject)_fieldClusterRecipes).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// @nodoc
        /// This function does not log anything.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is always added first, and the recipes are added after it. A list
                // that is a resource or a named object is not descended into.
                childObjects.Add(this);
                if (_fieldClusterRecipes != null && !(((IObject)_fieldClusterRecipes).IsResourceObject) && !(((IObject)_fieldClusterRecipes).IsNamedObject))
                {
                    ((InternalIObject)_fieldClusterRecipes).InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// This function does not log anything.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(Int32 nOid)
        {
            try
            {
                // Check if we are looking for the current Oid first
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldClusterRecipes != null)
                {
                    if (((InternalIObject)_fieldClusterRecipes).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }  
                    // A match on the list's own OID also counts as a reference, as it does in the
                    // find methods.
                    if (((IObject)_fieldClusterRecipes).OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("ClusterRecipeList.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
    }
}
