namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.ServiceModel;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using CdaData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// This is the common client side class that represents the server side NextManufacturedRecipeDataPS
    /// class.  You can use this class on both the client or server side.
    /// </summary>
    /// <pdk:version>8.0</pdk:version>
    [Serializable]
    public sealed class NextManufacturedRecipeDataPS : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields

        private ListProxy<NextManufacturedBoardArrayData> _fieldBoardArray;
        private ListProxy<NextManufacturedBoardArrayData> _fieldBoard2Array;
        private string _fieldRecipeDisplayPath = "";
        private string _fieldProductionScheduleElementID = "";
        private int _fieldReasonForRecipeSelection = 0;
        private string _fieldSetupDisplayPath = "";

        #endregion

        #region Constructors

        /// <summary>
        /// Creates an instance of the NextManufacturedRecipeDataPS class represented by the OID
        /// </summary>
        /// <param name="strRecipeDisplayPath">Hide from divi documentation.</param>
        /// <param name="strProductionScheduleElementID">Hide from divi documentation.</param>
        /// <param name="nReasonForRecipeSelection">Hide from divi documentation.</param>
        /// <param name="strSetupDisplayPath">Hide from divi documentation.</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedRecipeDataPS(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedRecipeDataPS(string strRecipeDisplayPath, string strProductionScheduleElementID, int? nReasonForRecipeSelection, string strSetupDisplayPath)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS(strRecipeDisplayPath,strProductionScheduleElementID,nReasonForRecipeSelection,strSetupDisplayPath)");
            // Creation runs inside a session transaction, so the server create and the load of the
            // returned data commit together.
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The create is retried only for communication and socket failures. The helpers
                // may change the attempt counter through the reference.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                        if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS dataCreate = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS();
                            // Null arguments are not copied, so the contract object keeps its own
                            // defaults for those fields. A null reason likewise leaves the
                            // contract's value.
                            if (null != strRecipeDisplayPath)
                            {
                                dataCreate.RecipeDisplayPath = strRecipeDisplayPath;
                            }
                            if (null != strProductionScheduleElementID)
                            {
                                dataCreate.ProductionScheduleElementID = strProductionScheduleElementID;
                            }
                            if (nReasonForRecipeSelection != null)
                            {
                                dataCreate.ReasonForRecipeSelection = (int)nReasonForRecipeSelection;
                            }
                            if (null != strSetupDisplayPath)
                            {
                                dataCreate.SetupDisplayPath = strSetupDisplayPath;
                            }
                            // The server returns the created data, including its OID, which
                            // LoadData then adopts.
                            LoadData(GetChannel().CreateWithInitialData(dataCreate));
                            // Reaching this line proves the channel works, so the session is
                            // marked alive for the next callers.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Non-communication errors are logged and rethrown without retry, and the
                        // transaction scope is left without Commit.
                        Logger.DoLog("NextManufacturedRecipeDataPS(string strRecipeDisplayPath,string strProductionScheduleElementID,int? nReasonForRecipeSelection,string strSetupDisplayPath): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        /// <summary>
        /// Creates an instance of the NextManufacturedRecipeDataPS class represented by the OID
        /// </summary>
        /// <param name="strRecipeDisplayPath">Hide from divi documentation.</param>
        /// <param name="strProductionScheduleElementID">Hide from divi documentation.</param>
        /// <param name="nReasonForRecipeSelection">Hide from divi documentation.</param>
        /// <param name="strSetupDisplayPath">Hide from divi documentation.</param>
        /// <param name="session">The session to connect to for this instance.</param>
        public NextManufacturedRecipeDataPS(string strRecipeDisplayPath, string strProductionScheduleElementID, int? nReasonForRecipeSelection, string strSetupDisplayPath, Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS(strRecipeDisplayPath,strProductionScheduleElementID,nReasonForRecipeSelection,strSetupDisplayPath)");
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Same retry rules as the session-less overload, but against the given session.
                for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                {
                    try
                    {
                        // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                        if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                        }
                        else
                        {
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS dataCreate = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS();
                            // A null argument leaves that field at the contract object's default.
                            if (null != strRecipeDisplayPath)
                            {
                                dataCreate.RecipeDisplayPath = strRecipeDisplayPath;
                            }
                            if (null != strProductionScheduleElementID)
                            {
                                dataCreate.ProductionScheduleElementID = strProductionScheduleElementID;
                            }
                            if (nReasonForRecipeSelection != null)
                            {
                                dataCreate.ReasonForRecipeSelection = (int)nReasonForRecipeSelection;
                            }
                            if (null != strSetupDisplayPath)
                            {
                                dataCreate.SetupDisplayPath = strSetupDisplayPath;
                            }
                            // Load the server's view of the new object, including its OID.
                            LoadData(GetChannel().CreateWithInitialData(dataCreate));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("NextManufacturedRecipeDataPS(string strRecipeDisplayPath,string strProductionScheduleElementID,int? nReasonForRecipeSelection,string strSetupDisplayPath, ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                ts.Commit();
            }
        }

        #endregion

        #region Method called when the object is deserialized

        #region IDeserializationCallback Members

        /// <summary>
        /// OnDeserialization
        /// </summary>
        /// <param name="sender">sender</param>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session must be set before the cache step below, because that step reads
            // _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Add the resource objects to the static cache, so they will be found.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Setup the parent objects because we have just been deserialized.
            SetParentsAfterDeserialization();
        }

        #endregion

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Creates an instance of the NextManufacturedRecipeDataPS class.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedRecipeDataPS(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedRecipeDataPS()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS()");
            // Unlike the overloads that take initial data, the empty create is not wrapped in a
            // transaction scope.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // Create takes no initial values, so every field gets the server's
                        // defaults.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates an instance of the NextManufacturedRecipeDataPS class.
        /// </summary>
        /// <param name="session">The session to connect to for this instance.</param>
        public NextManufacturedRecipeDataPS(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS()");
            // The retry rules are the same as in the other constructors, with no transaction scope
            // around the call.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The object is created empty on the server and then loaded from the
                        // returned data.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS(ProxyArch.Session session): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Creates an instance of the NextManufacturedRecipeDataPS class from a data object passed into the constructor.
        /// This method is solely for internal framework use.  You should NOT use it.  This also sets the parent of the server object
        /// and all sub objects.  The association ID passed should be the object construction (O-A-O) association.  When
        /// sub objects are created that do not have O-A-O associations (like the collections) a special AssociationId will
        /// be passed down to those sub object (for instance NextManufacturedRecipeDataPS_NextRecipeManufacturedBoardArrays).  This
        /// is because the parent object needs special knowledge of where sub objects are going when created.  So what is passed
        /// down is O-A-O when needed and special associations when needed.
        /// </summary>
        /// <param name="data">Internal use only.</param>
        /// <param name="parent">Internal use only.</param>
        /// <param name="session">The session object to associate this instance with.</param>
        internal NextManufacturedRecipeDataPS(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS data, IObject parent, Session session)
            : base(session)
        {
            // This is the only constructor that passes true to SetParent. The data constructor
            // with an association id passes false and stores the id itself.
            SetParent(parent, true);
            LoadData(data);
            // The object is registered under its parent only after its data, and so its OID, are
            // loaded.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an instance of the NextManufacturedRecipeDataPS class from a data object passed into the constructor.
        /// This method is solely for internal framework use.  You should NOT use it.  This also sets the parent of the server object
        /// and all sub objects.  The association ID passed should be the object construction (O-A-O) association.  When
        /// sub objects are created that do not have O-A-O associations (like the collections) a special AssociationId will
        /// be passed down to those sub object (for instance NextManufacturedRecipeDataPS_NextRecipeManufacturedBoardArrays).  This
        /// is because the parent object needs special knowledge of where sub objects are going when created.  So what is passed
        /// down is O-A-O when needed and special associations when needed.
        /// </summary>
        /// <param name="data">Internal use only.</param>
        /// <param name="aid">Internal use only.</param>
        /// <param name="parent">Internal use only.</param>
        /// <param name="session">The session object to associate this instance with.</param>
        internal NextManufacturedRecipeDataPS(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // The association id is stored after LoadData, and LoadData does not set it.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a new NextManufacturedRecipeDataPS from a NotificationCreate.  This is used by the
        /// framework internally.  This allows callbacks to create strongly typed
        /// objects from callbacks.  This method is only used internally by the
        /// framework and shouldn't be used.
        /// </summary>
        /// <param name="parent">The parent of the current object</param>
        /// <param name="notificationCreate">The NotificationCreateSubObject to get the information about the new object.</param>
        /// <param name="session">The session object to associate this instance with.</param>
        internal NextManufacturedRecipeDataPS(IObject parent, CdaData.Notifications.NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            // No server call is made here. The object is built only from the notification
            // contents.
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedRecipeDataPS);

            // Property values carried with the create are applied before the lists exist, and the
            // update handler touches only the four scalar fields.
            if (notificationCreate.NotificationUpdate != null)    // ServerObjectBase / NonServerObjectBase.
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // The lists start empty, and their items arrive through later create notifications
            // routed by association id.
            _fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, AssociationId.NextManufacturedRecipeDataPS_m_spBoardArray, false, false);
            _fieldBoardArray.ListAdding += OnBoardArrayAdding;
            _fieldBoardArray.ListRemoving += OnBoardArrayRemoving;
            _fieldBoardArray.ListClearing += OnBoardArrayClearing;
            _fieldBoardArray.ListSwapping += OnBoardArraySwapping;
            _fieldBoardArray.ListMoving += OnBoardArrayMoving;
            _fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, AssociationId.NextManufacturedRecipeDataPS_m_spBoard2Array, false, false);
            _fieldBoard2Array.ListAdding += OnBoard2ArrayAdding;
            _fieldBoard2Array.ListRemoving += OnBoard2ArrayRemoving;
            _fieldBoard2Array.ListClearing += OnBoard2ArrayClearing;
            _fieldBoard2Array.ListSwapping += OnBoard2ArraySwapping;
            _fieldBoard2Array.ListMoving += OnBoard2ArrayMoving;
            // The object counts as loaded as soon as its lists exist, so no server reload happens.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty instance of the NextManufacturedRecipeDataPS class below the given parent.
        /// This method is solely for internal framework use.  You should NOT use it.  This also sets the parent of the server object
        /// and all sub objects.  The association ID passed should be the object construction (O-A-O) association.  When
        /// sub objects are created that do not have O-A-O associations (like the collections) a special AssociationId will
        /// be passed down to those sub object (for instance NextManufacturedRecipeDataPS_NextRecipeManufacturedBoardArrays).  This
        /// is because the parent object needs special knowledge of where sub objects are going when created.  So what is passed
        /// down is O-A-O when needed and special associations when needed.
        /// </summary>
        /// <param name="aid">Internal use only.</param>
        /// <param name="parent">Internal use only.</param>
        /// <param name="session">The session object to associate this instance with.</param>
        internal NextManufacturedRecipeDataPS(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            // This builds an empty local object with wired lists and makes no server call.
            SetParent(parent, false);
            UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedRecipeDataPS);
            _fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, AssociationId.NextManufacturedRecipeDataPS_m_spBoardArray, false, false);
            _fieldBoardArray.ListAdding += OnBoardArrayAdding;
            _fieldBoardArray.ListRemoving += OnBoardArrayRemoving;
            _fieldBoardArray.ListClearing += OnBoardArrayClearing;
            _fieldBoardArray.ListSwapping += OnBoardArraySwapping;
            _fieldBoardArray.ListMoving += OnBoardArrayMoving;
            _fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, AssociationId.NextManufacturedRecipeDataPS_m_spBoard2Array, false, false);
            _fieldBoard2Array.ListAdding += OnBoard2ArrayAdding;
            _fieldBoard2Array.ListRemoving += OnBoard2ArrayRemoving;
            _fieldBoard2Array.ListClearing += OnBoard2ArrayClearing;
            _fieldBoard2Array.ListSwapping += OnBoard2ArraySwapping;
            _fieldBoard2Array.ListMoving += OnBoard2ArrayMoving;
            // The association id is kept for OnUpdatedAssociation, which sends it as an int.
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        #endregion

        #region LoadData overloads

        /// <summary>
        /// Internal interface method for loading data.
        /// </summary>
        internal override void LoadDataFromBase(CdaData.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type is ignored silently. Only the matching type is
            // loaded.
            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS castedData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS;
            
            if (castedData != null)
            {
                LoadData(castedData);
            }
        }

        /// <summary>
        /// Internal interface method for loading data.
        /// </summary>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS data)
        {
            // Loading holds the object lock for its whole run, so concurrent loads and
            // notifications cannot interleave with the field and list updates below.
            lock (LockObject)
            {
                // If we are already loaded and we are resource objects then leave
                if (IsLoaded && IsResourceObject)
                    return;

                Logger.DoLog("Loading NextManufacturedRecipeDataPS with OID: {0}", data.OID);
                // IsLoaded stays false for the whole load and is set to true only as the last
                // step, after the lists and caches are in place.
                IsLoaded = false;

                // A negative OID that the session has mapped is replaced by its mapped value
                // before the object takes it. For example, with MapOids[-5] = 1203, data.OID -5
                // becomes 1203. A negative OID without a mapping is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                    
                // Set this object's Oid to the new data's Oid.
                SetOid(data.OID);

                _fieldRecipeDisplayPath = data.RecipeDisplayPath;
                _fieldProductionScheduleElementID = data.ProductionScheduleElementID;
                _fieldReasonForRecipeSelection = data.ReasonForRecipeSelection;
                _fieldSetupDisplayPath = data.SetupDisplayPath;
                // The object is registered in the cache under the OID it has just taken, so this
                // must follow SetOid.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // handle sub objects
                base.LoadData(data);
                // On the first load the list is built and filled from the data. On later loads the
                // existing list is kept and synchronised, so outside holders of BoardArray keep
                // the same instance.
                if (this._fieldBoardArray == null)
                {
                    // A resource object's list has no association and no change handlers, so edits
                    // to it are never sent to the server.
                    if (this.IsResourceObject == true)
                    {
                        this._fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        this._fieldBoardArray = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, AssociationId.NextManufacturedRecipeDataPS_m_spBoardArray, false, false);
                        this._fieldBoardArray.ListAdding += OnBoardArrayAdding;
                        this._fieldBoardArray.ListRemoving += OnBoardArrayRemoving;
                        this._fieldBoardArray.ListClearing += OnBoardArrayClearing;
                        this._fieldBoardArray.ListSwapping += OnBoardArraySwapping;
                        this._fieldBoardArray.ListMoving += OnBoardArrayMoving;

                    }

                    // On first load a null BoardArray from the server leaves an empty list.
                    if (data.BoardArray != null)
                    {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData value in data.BoardArray)
                        {
                            // GetOrCreateNonserver may return an object already known to the
                            // session instead of a new one, so the same board array data keeps one
                            // proxy.
                            NextManufacturedBoardArrayData obj = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(SessionInstance, value, _fieldBoardArray, AssociationId.NextManufacturedRecipeDataPS_m_spBoardArray, false);
                            // AddInternal fills the list without raising ListAdding, so loading
                            // does not echo the items back to the server.
                            this._fieldBoardArray.AddInternal(obj);
                        }
                    }
                }
                else
                {
                    // On a reload, a null BoardArray from the server empties the local list, while
                    // a non-null one replaces its contents in server order.
                    if (data.BoardArray != null)
                    {
                        // Find out the new index of each item, and check for duplicates.
                        Dictionary<int, NextManufacturedBoardArrayData> newIndexesAndObjects = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(_fieldBoardArray, data.BoardArray);

                        // Sync the collection based on the new objects in the data list
                        List<NextManufacturedBoardArrayData> collection = new List<NextManufacturedBoardArrayData>(data.BoardArray.Count);
                        // Items are matched by position in the incoming data. Example: the server
                        // sends three items and the map holds indexes 0 and 2; those two proxies
                        // are reused and reloaded, and the item at index 1 is fetched or created.
                        int index = 0;
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData value in data.BoardArray)
                        {
                            NextManufacturedBoardArrayData existingObject = null;

                            if (newIndexesAndObjects.ContainsKey(index))
                            {
                                existingObject = newIndexesAndObjects[index];
                                // A reused proxy is refreshed in place, so references held
                                // elsewhere stay valid and see the new values.
                                existingObject.LoadData(value);
                            }
                            else
                            {
                                existingObject = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(SessionInstance, value, _fieldBoardArray, AssociationId.NextManufacturedRecipeDataPS_m_spBoardArray, false);
                            }
                            collection.Add(existingObject);
                            index = index + 1;
                        }
                        // SyncInternal applies the whole new order at once without raising the
                        // change events, so nothing is sent back to the server.
                        _fieldBoardArray.SyncInternal(collection);
                    }
                    else
                    {
                        // ClearInternal empties the list silently. No BoardArrayClear call is
                        // made.
                        _fieldBoardArray.ClearInternal();
                    }
                }
                // Board2Array follows exactly the same first-load and reload rules as BoardArray,
                // with its own association id and handlers.
                if (this._fieldBoard2Array == null)
                {
                    if (this.IsResourceObject == true)
                    {
                        // This is a resource object: no association and no handlers, so local
                        // changes stay local.
                        this._fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        this._fieldBoard2Array = new ListProxy<NextManufacturedBoardArrayData>(SessionInstance, this, AssociationId.NextManufacturedRecipeDataPS_m_spBoard2Array, false, false);
                        this._fieldBoard2Array.ListAdding += OnBoard2ArrayAdding;
                        this._fieldBoard2Array.ListRemoving += OnBoard2ArrayRemoving;
                        this._fieldBoard2Array.ListClearing += OnBoard2ArrayClearing;
                        this._fieldBoard2Array.ListSwapping += OnBoard2ArraySwapping;
                        this._fieldBoard2Array.ListMoving += OnBoard2ArrayMoving;

                    }

                    // A null Board2Array on first load leaves the new list empty.
                    if (data.Board2Array != null)
                    {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData value in data.Board2Array)
                        {
                            NextManufacturedBoardArrayData obj = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(SessionInstance, value, _fieldBoard2Array, AssociationId.NextManufacturedRecipeDataPS_m_spBoard2Array, false);
                            this._fieldBoard2Array.AddInternal(obj);
                        }
                    }
                }
                else
                {
                    // On reload a null list clears the local one, and a non-null list is
                    // synchronised by index.
                    if (data.Board2Array != null)
                    {
                        // Find out the new index of each item, and check for duplicates.
                        Dictionary<int, NextManufacturedBoardArrayData> newIndexesAndObjects = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(_fieldBoard2Array, data.Board2Array);

                        // Sync the collection based on the new objects in the data list
                        List<NextManufacturedBoardArrayData> collection = new List<NextManufacturedBoardArrayData>(data.Board2Array.Count);
                        // Position in the incoming data decides reuse. Indexes present in the map
                        // keep their proxy, and any other index gets a fetched or new one.
                        int index = 0;
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData value in data.Board2Array)
                        {
                            NextManufacturedBoardArrayData existingObject = null;

                            if (newIndexesAndObjects.ContainsKey(index))
                            {
                                existingObject = newIndexesAndObjects[index];
                                existingObject.LoadData(value);
                            }
                            else
                            {
                                existingObject = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData, NextManufacturedBoardArrayData>(SessionInstance, value, _fieldBoard2Array, AssociationId.NextManufacturedRecipeDataPS_m_spBoard2Array, false);
                            }
                            collection.Add(existingObject);
                            index = index + 1;
                        }
                        _fieldBoard2Array.SyncInternal(collection);
                    }
                    else
                    {
                        // This clears the list silently and sends nothing to the server.
                        _fieldBoard2Array.ClearInternal();
                    }
                }
                // A resource object goes into the static cache only after its lists are filled, so
                // a lookup never finds it half loaded.
                if (IsResourceObject)
                {
                    // Add the resource objects to the static cache, so they will be found.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.NextManufacturedRecipeDataPS);
                // The completion hook runs before IsLoaded turns true, so it still sees the object
                // as loading.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }

        }

        #endregion

        #region Reload Overrides

        ///<pdk:overloads>Reload_0</pdk:overloads>
        /// <summary>
        /// Reloads the current object.
        /// This only works if the current object has an OID that points inside the object
        /// heirarchy.
        /// </summary>
        /// <pdk:version>8.0</pdk:version>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS.Reload()");
            // Reload retries like the constructors, but without a transaction scope.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The reload is addressed by OID together with ParentId and
                        // ServerObjectId, so the object must already sit in a hierarchy with those
                        // ids.
                        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedRecipeDataPS childData = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        // LoadData applies the reload rules: a resource object that is already
                        // loaded ignores this data.
                        LoadData(childData);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS.Reload(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        #endregion

        #region Collection Methods

#region BoardArray methods


        #region BoardArray callbacks
        private int OnBoardArrayAdding(object sender, ListChangeArgs args)
        {
            // The handler always returns -1. The server call and commit happen inside the handler
            // itself.
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The item must belong to this session before its OID is sent, because an OID from
                // another session would mean nothing to this channel.
                ValidateObjectSessionInstances(args.Item);
                // Only the item's OID is sent, so the item must already exist on the server. The
                // position in the list is not sent.
                GetChannel().BoardArrayAdd(OID, ParentId, ServerObjectId, ((NextManufacturedBoardArrayData)args.Item).OID);
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoardArrayRemoving(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The index comes from the current list, so it relies on the item still being
                // present when the handler runs.
                GetChannel().BoardArrayRemove(OID, ParentId, ServerObjectId, BoardArray.IndexOf((NextManufacturedBoardArrayData)args.Item));
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoardArrayClearing(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // There are no retries in these handlers. A communication error leaves the scope
                // uncommitted and propagates to the list operation.
                GetChannel().BoardArrayClear(OID, ParentId, ServerObjectId);
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoardArraySwapping(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed to the server unchanged as the two positions.
                GetChannel().BoardArraySwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoardArrayMoving(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The move sends Value1 and Value2 exactly as the list supplied them.
                GetChannel().BoardArrayMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return returnValue;
        }
        #endregion

        #endregion

        #region Board2Array methods


        #region Board2Array callbacks
        private int OnBoard2ArrayAdding(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The item's session is checked before its OID is used on this channel.
                ValidateObjectSessionInstances(args.Item);
                // Only the OID is sent, so the item must already be known to the server.
                GetChannel().Board2ArrayAdd(OID, ParentId, ServerObjectId, ((NextManufacturedBoardArrayData)args.Item).OID);
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoard2ArrayRemoving(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // The position is looked up in Board2Array at the time of the event, so the item
                // must still be in the list.
                GetChannel().Board2ArrayRemove(OID, ParentId, ServerObjectId, Board2Array.IndexOf((NextManufacturedBoardArrayData)args.Item));
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoard2ArrayClearing(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // No retry here. A failure propagates out of the scope without a commit.
                GetChannel().Board2ArrayClear(OID, ParentId, ServerObjectId);
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoard2ArraySwapping(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Positions are sent as given, and no range check is made on the client.
                GetChannel().Board2ArraySwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return returnValue;
        }

        private int OnBoard2ArrayMoving(object sender, ListChangeArgs args)
        {
            int returnValue = -1; // no transaction
            // Ensure transaction around this action
            using (TransactionScope ts = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are forwarded as the move positions.
                GetChannel().Board2ArrayMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                ts.Commit();
            }
            return returnValue;
        }
        #endregion

        #endregion

        #endregion

        #region Property Methods

#region RecipeDisplayPath
        /// <summary>
        /// Display Path of the recipe to produced next.
        /// </summary>

        /// <pdk:version>8.0</pdk:version>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(200)]
        #region Attribute Declarations
        [System.ComponentModel.DefaultValueAttribute("")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Display Path of the recipe to produced next.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        #endregion
        public string RecipeDisplayPath
        {
            get
            {
                return this._fieldRecipeDisplayPath;
            }
            set
            {
            // An unchanged value returns at once, so there is no transaction, no server round trip
            // and no rollback entry. The comparison uses the current field as the receiver.
            if (!String.Equals(_fieldRecipeDisplayPath, value))
            {
                // Ensure transaction around this action
                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    // Each pass either checks the connection or performs the call. ForceCheckAlive
                    // and HandleCommunicationError both take the counter by reference, so they
                    // decide how many attempts remain. Only communication and socket errors lead
                    // to another pass; any other exception is logged and rethrown.
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                GetChannel().set_RecipeDisplayPath(OID, ParentId, ServerObjectId, value);
                                // Order matters here: the server call runs first, so if it throws,
                                // nothing is recorded for rollback and the local field keeps its
                                // old value. Only after the server accepted the change is the old
                                // value handed to RollbackManager, and then the field is
                                // overwritten.
                                RollbackManager.Set(this._fieldRecipeDisplayPath, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedRecipeDataPS_RecipeDisplayPath, this);
                                this._fieldRecipeDisplayPath = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException communicationException)
                        {
                            // A WCF communication failure is retried through the helper, which may
                            // adjust the attempt counter.
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance); 
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance); 
                        }
                        catch (Exception ex)
                        {
                            // Anything other than a communication or socket failure is not
                            // retried. It leaves the transaction scope without Commit.
                            Logger.DoLog("NextManufacturedRecipeDataPS:string RecipeDisplayPath: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				            throw;
                        }
                    }
                    // This is reached after a successful break or once the attempts run out. In
                    // both cases the scope is committed.
                    ts.Commit();
                }
            }
            }
        }
#endregion

#region ProductionScheduleElementID
        /// <summary>
        /// Production Schedule element ID that conatins the recipe to be produced next.
        /// </summary>

        /// <pdk:version>8.0</pdk:version>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(200)]
        #region Attribute Declarations
        [System.ComponentModel.DefaultValueAttribute("")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Production Schedule element ID that conatins the recipe to be produced next.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        #endregion
        public string ProductionScheduleElementID
        {
            get
            {
                return this._fieldProductionScheduleElementID;
            }
            set
            {
            // Writing the value it already holds makes no server call and opens no transaction.
            if (!String.Equals(_fieldProductionScheduleElementID, value))
            {
                // Ensure transaction around this action
                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                GetChannel().set_ProductionScheduleElementID(OID, ParentId, ServerObjectId, value);
                                // Same order as the other setters: the server is set first, then
                                // the old value is recorded for rollback, then the local field
                                // changes. A failed call leaves both the rollback log and the
                                // field untouched.
                                RollbackManager.Set(this._fieldProductionScheduleElementID, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedRecipeDataPS_ProductionScheduleElementID, this);
                                this._fieldProductionScheduleElementID = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance); 
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance); 
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NextManufacturedRecipeDataPS:string ProductionScheduleElementID: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				            throw;
                        }
                    }
                    ts.Commit();
                }
            }
            }
        }
#endregion

#region ReasonForRecipeSelection
        /// <summary>
        /// Bitset of reasons for the recipe selection.
        /// </summary>

        /// <pdk:version>8.0</pdk:version>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(0, 7)]
        #region Attribute Declarations
        [System.ComponentModel.DefaultValueAttribute(0)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Bitset of reasons for the recipe selection.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        #endregion
        public int ReasonForRecipeSelection
        {
            get
            {
                return this._fieldReasonForRecipeSelection;
            }
            set
            {
            // Equal integers skip the whole server update, so setting the same bitset twice costs
            // nothing.
            if (!_fieldReasonForRecipeSelection.Equals(value))
            {
                // Ensure transaction around this action
                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                GetChannel().set_ReasonForRecipeSelection(OID, ParentId, ServerObjectId, value);
                                // The old value is recorded only after the server accepted the new
                                // one, so a failed call leaves no rollback entry and no local
                                // change.
                                RollbackManager.Set(this._fieldReasonForRecipeSelection, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedRecipeDataPS_ReasonForRecipeSelection, this);
                                this._fieldReasonForRecipeSelection = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance); 
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance); 
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NextManufacturedRecipeDataPS:int ReasonForRecipeSelection: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				            throw;
                        }
                    }
                    ts.Commit();
                }
            }
            }
        }
#endregion

#region SetupDisplayPath
        /// <summary>
        /// Display Path of the setup to be produced next.
        /// </summary>

        /// <pdk:version>8.0</pdk:version>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.RangeValue(200)]
        #region Attribute Declarations
        [System.ComponentModel.DefaultValueAttribute("")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Display Path of the setup to be produced next.")]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Primitive)]
        #endregion
        public string SetupDisplayPath
        {
            get
            {
                return this._fieldSetupDisplayPath;
            }
            set
            {
            // A repeated value is ignored locally and never reaches the server.
            if (!String.Equals(_fieldSetupDisplayPath, value))
            {
                // Ensure transaction around this action
                using (TransactionScope ts = new TransactionScope(this.SessionInstance))
                {
                    for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
                    {
                        try
                        {
                            // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                            if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                            }
                            else
                            {
                                GetChannel().set_SetupDisplayPath(OID, ParentId, ServerObjectId, value);
                                // The server is updated first, then the previous value goes to
                                // RollbackManager, then the field is set. Moving the local
                                // assignment above the server call would leave the proxy out of
                                // step with the server whenever the call fails.
                                RollbackManager.Set(this._fieldSetupDisplayPath, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.NextManufacturedRecipeDataPS_SetupDisplayPath, this);
                                this._fieldSetupDisplayPath = value;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance); 
                        }
                        catch (System.Net.Sockets.SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance); 
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("NextManufacturedRecipeDataPS:string SetupDisplayPath: Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
				            throw;
                        }
                    }
                    ts.Commit();
                }
            }
            }
        }
#endregion

#region BoardArray
        /// <summary>
        /// Board Array that is planed to be produced.
        /// </summary>

        /// <pdk:version>8.0</pdk:version>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Board Array that is planed to be produced.")]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("NextManufacturedBoardArrayData", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public ListProxy<NextManufacturedBoardArrayData> BoardArray
        {
            get { return _fieldBoardArray; }
        }
#endregion

#region Board2Array
        /// <summary>
        /// Board Array that is planed to be produced in synchronous dual conveyor.
        /// </summary>

        /// <pdk:version>8.0</pdk:version>
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Board Array that is planed to be produced in synchronous dual conveyor.")]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Model(true)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("NextManufacturedBoardArrayData", Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
        [Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
        public ListProxy<NextManufacturedBoardArrayData> Board2Array
        {
            get { return _fieldBoard2Array; }
        }
#endregion

        #endregion

        #region Associations

        /// <summary>
        /// Called when the async request is completed.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS.OnUpdatedAssociation()");
            // This is retried like the other server calls, without a transaction scope.
            for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
            {
                try
                {
                    // used to make sure that SessionTimeoutTimer isnt' initialized twice through two different methods.
                    if ((SessionInstance.IsServiceAlive == false) && (SessionInstance.IsInitializing == false))
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
                    }
                    else
                    {
                        // The stored association id is sent as its integer value.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) this._aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, communicationException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS.OnUpdatedAssociation(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// This method is for internal framework use only.
        /// Gets the channel object for making WCF calls.
        /// </summary>
        /// <returns>A object that implements the correct Channel instance
        /// that has all the appropriate WCF bindings.</returns>
        private INextManufacturedRecipeDataPS GetChannel()
        {

            // A channel is requested from SessionManager on every call, per interface name and
            // session, and no channel is kept on this object.
            return SessionManager.GetChannel<INextManufacturedRecipeDataPS>("INextManufacturedRecipeDataPS",SessionInstance);
}
        /// <summary>
        /// This method is for internal framework use only.
        /// Gets the channel object for making WCF calls.
        /// </summary>
        /// <returns>A object that implements the correct Channel instance
        /// that has all the appropriate WCF bindings.</returns>
        object IProxy.GetProxy ()
        {
            // This exposes the same channel that the property setters and list handlers use.
            return this.GetChannel();
        }

        #endregion
        
        #region Callbacks and override (called by message dispatcher)

        /// <summary>
        /// Callback raised when a create is received for this object.
        /// This method uses the name of inner object tags, the name of the class of the
        /// inner object, and the AssociationId of the inner object to determine which
        /// object was created.
        /// </summary>
        /// <param name="notificationCreate">The Notification object containing the
        /// new inner object information.</param>
        internal override void ProcessCreateNotification(CdaData.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // The association id decides which list receives the new item. Ids that are not list
            // ids go to the custom hook.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.NextManufacturedRecipeDataPS_m_spBoardArray:
                    _fieldBoardArray.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.NextManufacturedRecipeDataPS_m_spBoard2Array:
                    _fieldBoard2Array.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Processes a delete notification to determine if the OID being passed it
        /// is for the current object or any sub objects.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">The OID of the object that was deleted.</param>
        /// <returns>True if the object was deleted.  False otherwise.</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The lists are asked in order, and the first list that claims the OID ends the
            // search. If neither claims it, the custom hook decides.
            if (this._fieldBoardArray.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            if (this._fieldBoard2Array.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// This method is for framework use and should not be called by the User.
        /// This method processes an update event for this object and increments the
        /// version number.
        /// </summary>
        /// <param name="notificationUpdate">The Notification object containing the
        /// property information that has changed.</param>
        internal override void ProcessUpdateNotification(CdaData.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (CdaData.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                // Each packet carries its own version, which SetVersionAndUpdate receives with the
                // value.
                int version = packet.Version;
                switch ((PropertyId)packet.PropertyId_Int)
                {
                    case PropertyId.NextManufacturedRecipeDataPS_RecipeDisplayPath:
                        SetVersionAndUpdate<string>(PropertyId.NextManufacturedRecipeDataPS_RecipeDisplayPath, version, ref _fieldRecipeDisplayPath, (string) packet.NewValue);
                        break;
                    case PropertyId.NextManufacturedRecipeDataPS_ProductionScheduleElementID:
                        SetVersionAndUpdate<string>(PropertyId.NextManufacturedRecipeDataPS_ProductionScheduleElementID, version, ref _fieldProductionScheduleElementID, (string) packet.NewValue);
                        break;
                    case PropertyId.NextManufacturedRecipeDataPS_ReasonForRecipeSelection:
                        // NewValue is unboxed directly, so for this property it has to arrive as a
                        // boxed int.
                        SetVersionAndUpdate<int>(PropertyId.NextManufacturedRecipeDataPS_ReasonForRecipeSelection, version, ref _fieldReasonForRecipeSelection, (int) packet.NewValue);
                        break;
                    case PropertyId.NextManufacturedRecipeDataPS_SetupDisplayPath:
                        SetVersionAndUpdate<string>(PropertyId.NextManufacturedRecipeDataPS_SetupDisplayPath, version, ref _fieldSetupDisplayPath, (string) packet.NewValue);
                        break;
                    // Property ids that are not among the four scalars, such as list changes, go
                    // to the custom hook.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion

        #region Tree Management

        /// <summary>
        /// Finds the appropriate OID for the type of object that is being searched.
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param>
        /// <returns>The object of the OID being searched for, or null if the OID is not in the hierarchy.</returns>
        public override IObject FindObject(int nOid)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS[{1}]:FindObject({0})", nOid, this.OID);

            try
            {
                // This wrapper adds only logging. The search itself is InternalFindObject.
                returnValue = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.FindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The result is logged in finally, so a thrown exception is logged both in catch
                // and as not found.
                if (returnValue != null)
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS[{1}].FindObject({0}) did not find Object", nOid, this.OID);
                }
            }
            return returnValue;
        }

        ///<pdk:overloads>FindObjectDeep_0</pdk:overloads>
        /// <summary>
        /// Finds the appropriate OID for the type of object that is being searched.
        /// Valid for ServerObjects and NonServerObjects.  In addition to returning themselves and
        /// their child NonServerObjects, Resource NonServerObjects (like Movement) will return their
        /// children and Named objects will not have their children traversed.
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param>
        /// <returns>The object of the OID being searched for, or null if the OID is not in the hierarchy.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS[{1}]:FindObjectDeep({0})", nOid, this.OID);
                
            try
            {
                // Logging wrapper around InternalFindObjectDeep.
                returnValue = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.FindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnValue != null)
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Called internally by the framework to gets all the server objects that
        /// are associated as a child to the 'this' NonServerObject.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">True if content should only include loaded objects, false otherwise.</param>
        /// <param name="dictServerObjects">The dictionary to add the ServerObjects to.</param>
        /// <param name="nHierarchyLevel">The number of times recursed into the hierarchy to call this method.</param> 
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before logging, because the finally block reads its
            // Count.
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.GetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("NextManufacturedRecipeDataPS[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Gets all the child objects (and itself) that are attached
        /// directly to this business object and it's child business
        /// objects.
        /// </summary>
        /// <param name="childObjects">The List of objects to add to.</param>
        public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
        {
            // A null list is rejected before the internal walk adds to it.
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.GetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Finds the a ServerObject in the in the server object subscription list under this
        /// NonServerObject.
        /// </summary>
        /// <param name="nServerObjectId">The ServerObjectId of the server object to find.</param>
        /// <returns>The ServerObject if found, null otherwise.</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject returnValue = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS[{1}]:FindServerObject({0})", nServerObjectId, this.OID);

            try
            {
                // Logging wrapper around InternalFindServerObject, and it never matches this
                // object itself.
                returnValue = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.FindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (returnValue != null)
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, this.OID);
                }
                else
                {
                    Logger.DoLog("NextManufacturedRecipeDataPS[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Determines if the OID is myself or anything in my child heirarchy.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>True if found, false otherwise.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool returnValue = false;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting NextManufacturedRecipeDataPS[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
                
                try
                {
                returnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.IsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The finally log runs even after an exception and then reports false.
                Logger.DoLog("NextManufacturedRecipeDataPS[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, this.OID);
            }
            return returnValue;
        }
        #endregion

        #region IUndo

        /// <summary>
        /// This methods is used by the framework to undo property changes.  An
        /// undo operation is done when we get a connection failure and we must handle the
        /// way the client views the world.  We don't want to change anything to match
        /// the server view of the world.
        /// </summary>
        /// <param name="operation">The property to undo.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is undone, and any further entries are
            // ignored.
            UndoProperty undoProperty = operation[0];
            PropertyId nPropId = undoProperty.Id;
            object originalValue = undoProperty.Value;
            
            switch (nPropId)
            {
                // The field takes the recorded value without any server call. The undo changes
                // only the client's view.
                case PropertyId.NextManufacturedRecipeDataPS_RecipeDisplayPath:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + this._fieldRecipeDisplayPath + "] Orig Value = [" + originalValue + "].", "Undo");
                    object tmpPropRecipeDisplayPath = this._fieldRecipeDisplayPath;
                    _fieldRecipeDisplayPath = (string) originalValue;
                    // originalValue now holds the value being replaced. It is not used again in
                    // this method.
                    originalValue = tmpPropRecipeDisplayPath;
                    break;

                case PropertyId.NextManufacturedRecipeDataPS_ProductionScheduleElementID:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + this._fieldProductionScheduleElementID + "] Orig Value = [" + originalValue + "].", "Undo");
                    object tmpPropProductionScheduleElementID = this._fieldProductionScheduleElementID;
                    _fieldProductionScheduleElementID = (string) originalValue;
                    originalValue = tmpPropProductionScheduleElementID;
                    break;

                case PropertyId.NextManufacturedRecipeDataPS_ReasonForRecipeSelection:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + this._fieldReasonForRecipeSelection + "] Orig Value = [" + originalValue + "].", "Undo");
                    object tmpPropReasonForRecipeSelection = this._fieldReasonForRecipeSelection;
                    // The recorded value is unboxed as an int, the type RollbackManager received
                    // from the setter.
                    _fieldReasonForRecipeSelection = (int) originalValue;
                    originalValue = tmpPropReasonForRecipeSelection;
                    break;

                case PropertyId.NextManufacturedRecipeDataPS_SetupDisplayPath:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropId + "] Value ] [" + this._fieldSetupDisplayPath + "] Orig Value = [" + originalValue + "].", "Undo");
                    object tmpPropSetupDisplayPath = this._fieldSetupDisplayPath;
                    _fieldSetupDisplayPath = (string) originalValue;
                    originalValue = tmpPropSetupDisplayPath;
                    break;

                // Properties that are not handled here go to the custom undo hook.
                default:
                    originalValue = OnCustomUndo(nPropId, originalValue);
                    break;
            }
            undoProperty.Value = originalValue;
        }
        #endregion

        #region Internal Tree Management

        /// <summary>
        /// This method is used to avoid sending messages across the proxy/provider
        /// boundary and just do an in-proc call instead.  This method is only
        /// for use by the framework.  Finds the appropriate OID for the type of object that
        /// is being searched.
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param>
        /// <returns>The object of the OID being searched for, or null if the OID is not in the hierarchy.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // The order of the checks: this object first, then the items of each list, then
                // the list proxy itself, and last the custom hook.
                if (this.OID == nOid) return this; // ObjectBase.
                // For resource objects (indirect decendants) such as MoveMentInfo, named objects such as ErrorInfo
                // will not reach this point in their search because they are skipped as they are not in the tree.
                IObject returnValue = null;
                if (_fieldBoardArray != null)
                {
                    returnValue = ((InternalIObject)_fieldBoardArray).InternalFindObject(nOid);
                    if (returnValue != null) return returnValue;
                    // A list proxy has its own OID and can itself be the object being searched
                    // for.
                    if (((IObject)_fieldBoardArray).OID == nOid) return _fieldBoardArray;
                }
                if (_fieldBoard2Array != null)
                {
                    returnValue = ((InternalIObject)_fieldBoard2Array).InternalFindObject(nOid);
                    if (returnValue != null) return returnValue;
                    if (((IObject)_fieldBoard2Array).OID == nOid) return _fieldBoard2Array;
                }
                returnValue = OnInternalFindObject(nOid);
                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.InternalFindObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Finds the appropriate OID for the type of object that is being searched.
        /// Valid for ServerObjects and NonServerObjects.  In addition to returning them selves and
        /// their child NonServerObjects, Resource NonServerObjects (like Movement) will return their
        /// children and Named objects will not have their children traversed.
        /// </summary>
        /// <param name="nOid">The OID of the object to search for.</param>
        /// <returns>The object of the OID being searched for, or null if the OID is not in the hierarchy.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject returnValue = null;

                // The deep search uses the same order as InternalFindObject but descends with the
                // deep variant.
                if (this.OID == nOid) return this;  // ObjectBase.
                if (_fieldBoardArray != null)
                {
                    returnValue = ((InternalIObject)_fieldBoardArray).InternalFindObjectDeep(nOid);
                    if (returnValue != null) return returnValue;
                    if (((IObject)_fieldBoardArray).OID == nOid) return _fieldBoardArray;
                }
                if (_fieldBoard2Array != null)
                {
                    returnValue = ((InternalIObject)_fieldBoard2Array).InternalFindObjectDeep(nOid);
                    if (returnValue != null) return returnValue;
                    if (((IObject)_fieldBoard2Array).OID == nOid) return _fieldBoard2Array;
                }
                returnValue = OnInternalFindObjectDeep(nOid);
                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.InternalFindObjectDeep(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Finds the a ServerObject in the in the server object subscription list under this
        /// NonServerObject.
        /// </summary>
        /// <param name="nServerObjectId">The ServerObjectId of the server object to find.</param>
        /// <returns>The ServerObject if found, null otherwise.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject returnValue = null;

                // This object is never returned here, because only server objects below the lists
                // count.
                if (_fieldBoardArray != null)
                {
                    returnValue = ((InternalIObject)_fieldBoardArray).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null) return returnValue;
                }
                if (_fieldBoard2Array != null)
                {
                    returnValue = ((InternalIObject)_fieldBoard2Array).InternalFindServerObject(nServerObjectId);
                    if (returnValue != null) return returnValue;
                }
                returnValue = OnInternalFindServerObject(nServerObjectId);
                return returnValue;
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.InternalFindServerObject(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Called internally by the framework to gets all the server objects that
        /// are associated as a child to the 'this' NonServerObject.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">True if content should only include loaded objects, false otherwise.</param>
        /// <param name="dictServerObjects">The dictionary to add the ServerObjects to.</param>
        /// <param name="nHierarchyLevel">The number of times recursed into the hierarchy to call this method.</param> 
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Level increments before descending, so direct children see the caller's level
                // plus one.
                nHierarchyLevel++;
                // Lists marked as resource objects are skipped and contribute no server objects.
                if (_fieldBoardArray != null && !((IObject)_fieldBoardArray).IsResourceObject)
                    ((InternalIObject)_fieldBoardArray).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                if (_fieldBoard2Array != null && !((IObject)_fieldBoard2Array).IsResourceObject)
                    ((InternalIObject)_fieldBoard2Array).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.InternalGetChildServerObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets all the child objects (and itself) that are attached
        /// directly to this business object and it's child business
        /// objects.
        /// </summary>
        /// <param name="childObjects">The List of objects to add to.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so it is always the first entry this
                // call contributes.
                childObjects.Add(this); // ObjectBase.
                // Resource and named lists are skipped, so their items are not reported as sub
                // objects.
                if (_fieldBoardArray != null && !((IObject)_fieldBoardArray).IsResourceObject && !((IObject)_fieldBoardArray).IsNamedObject)
                    ((InternalIObject)_fieldBoardArray).InternalGetChildSubObjects(childObjects);
                if (_fieldBoard2Array != null && !((IObject)_fieldBoard2Array).IsResourceObject && !((IObject)_fieldBoard2Array).IsNamedObject)
                    ((InternalIObject)_fieldBoard2Array).InternalGetChildSubObjects(childObjects);
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.InternalGetChildSubObjects(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>
        /// Determines if the OID is myself or anything in my child heirarchy.
        /// </summary>
        /// <param name="nOid">The OID of the object to find.</param>
        /// <returns>True if found, false otherwise.</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // A match on this object or a list proxy OID counts as well as any item inside the
                // lists.
                if (this.OID == nOid) return true;    // ObjectBase.
                if (_fieldBoardArray != null)
                {
                    if (((InternalIObject)_fieldBoardArray).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((IObject)_fieldBoardArray).OID == nOid) return true;
                }
                if (_fieldBoard2Array != null)
                {
                    if (((InternalIObject)_fieldBoard2Array).InternalIsReferencedInHierarchy(nOid)) return true;
                    if (((IObject)_fieldBoard2Array).OID == nOid) return true;
                }
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("NextManufacturedRecipeDataPS.InternalIsReferencedInHierarchy(): Got exception!", Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Error, ex);
                throw;
            }
        } 
        #endregion

    }
}
