using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

    /// <summary>
    /// Proxy object that holds the valid placement options per component shape.
    /// </summary>
    [Serializable]
    public sealed class AdditionalOperationInformation : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
    {
        #region Fields
        /// <summary>
        /// This Property contains a dictionary with shape &lt;-&gt; valid placement option mappings. One placement option can be shared among several shape keys. 
        /// This list contains additional constraints that will be added to the ordinary placement constraints calculation.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<SiplacePro.Proxy.Business.Objects.ComponentShape, SiplacePro.Proxy.Business.Objects.ValidPlacementOption> _fieldValidPlacementOptions;
        #endregion

        #region Callback
        /// <summary>
        /// Sets the session instance and parents back to their valid state.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
        {
            // set the session to the correct instance
            SetSessionInstance(SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

            // Add to cache after deserialization!
            if (_session != null && IsResourceObject)
            {
                // The object goes into the static cache only after the session has been restored,
                // because the cache is reached through the session.
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parents are restored last, after the session and the cache entry are in place.
            SetParentsAfterDeserialization();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Before using this constructor please consider useng the constructor with the session parameter.
        /// 
        /// Consturctor that defeaults to the fist session instance found
        /// in the session list. Initialize the generated proxy type.
        /// If succeeded, the object will be loaded from the server. 
        /// The object will not be added to 'parent'. This is the 
        /// responsibility  of the caller. The call creates a new 
        /// server object. Get the oid from the server.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use AdditionalOperationInformation(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public AdditionalOperationInformation()
        {
            // Logger
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation()");
            }

            // set the CommunicationError retry delay time
            int delayTime = 0;

            while (delayTime < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The server is called only when the session is known to be alive or is still
                    // initializing. Otherwise this pass only checks liveness, and the load is
                    // tried again on a later pass.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref delayTime);
                    }
                    else
                    {
                        // loads the instance from the server
                        LoadData(this.GetChannel().Create());
                        // The session is marked alive again only after the server round trip and
                        // the local load have both succeeded.
                        SessionInstance.IsServiceAlive = true;

                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    // Communication and socket failures are retried. Any other exception is logged
                    // and rethrown at once, without a retry.
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketExep)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, socketExep, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "AdditionalOperationInformation(): Got exception!",
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                        e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Constructor that takes a session instance. Initialize the generated proxy type.
        /// If succeeded, the object will be loaded from the server. 
        /// The object will not be added to 'parent'. This is the 
        /// responsibility  of the caller. The call creates a new 
        /// server object. Get the oid from the server.
        /// </summary>
        /// <param name="session">
        /// The session.
        /// </param>
        public AdditionalOperationInformation(Architecture.Objects.Session session)
            : base(session)
        {
            // Logger
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            { 
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation(ProxyArch.Session session)");
            }

            // set the CommunicationError retry delay time
            int delayTime = 0;

            // The retry rules are the same as in the parameterless constructor. If the retries run
            // out, the object stays unloaded and no exception is thrown.
            while (delayTime < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref delayTime);
                    }
                    else
                    {
                        // loads the instance from the server
                        LoadData(this.GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;

                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketExep)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, socketExep, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "AdditionalOperationInformation(ProxyArch.Session session): Got exception!",
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                        e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalOperationInformation" /> class. 
        /// Constructor that creates a client object based on  an 
        /// already existing server object. The client object will
        /// not be added to 'parent', this is the responsibility of the caller.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="session">
        /// The session that owns this instance.
        /// </param>
        internal AdditionalOperationInformation(SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation data, IObject parent, Architecture.Objects.Session session)
            : base(session)
        {
            // set parent to guarantee the parent initialization
            SetParent(parent, false);

            // load and initialize all properties
            LoadData(data);
            // Registration in the parent's sub-object cache comes last, so the object is fully
            // loaded before it can be found through that cache.
            AddToServerObjectSubObjectCache(parent);
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalOperationInformation" /> class. 
        /// Constructor that creates a client object based on  an 
        /// already existing server object. The client object will
        /// not be added to 'parent', this is the responsibility of the caller.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="aid">
        /// The aid.
        /// </param>
        /// <param name="session">
        /// The session that owns this instance.
        /// </param>
        internal AdditionalOperationInformation(SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation data, IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            // set parent to guarantee the parent initialization
            SetParent(parent, false);

            // load and initialize all properties
            LoadData(data);

            // set Association Id
            _aid = aid;
            // The association id is set before cache registration, so the cached object already
            // carries the association it belongs to.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalOperationInformation" /> class.
        /// Constructor for a client object that is created trough a notification.
        /// The data for this objects is NOT loaded from the server.
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="notificationCreate">
        /// Received notification with all necessary information.
        /// </param>
        /// <param name="session">
        /// The session that owns this instance.
        /// </param>
        internal AdditionalOperationInformation(IObject parent, NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session)
            : base(session, notificationCreate)
        {
            // The parent is set before the update notification is applied, so any handling that
            // depends on the parent sees it.
            SetParent(parent, false);
            UpdateObjectType(ObjectType.AdditionalOperationInformation);
            
            // update all properties
            if (notificationCreate.NotificationUpdate != null)
            {
                // Update packets are applied before the dictionary exists. This works only because
                // ProcessUpdateNotification here never touches the dictionary.
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // A notification-created object never goes through LoadData. This constructor
            // therefore has to build the dictionary and attach the add, remove and clear handlers
            // itself, or later edits would not reach the server.
            List<bool> bProxyCollection = new List<bool> {false};
            _fieldValidPlacementOptions = new DictionaryProxy<ComponentShape, ValidPlacementOption>(SessionInstance, this, AssociationId.AdditionalOperationInformation_m_spValidPlacementOptions, false, bProxyCollection);
            _fieldValidPlacementOptions.DictionaryAdding += OnValidPlacementOptionsAdding;
            _fieldValidPlacementOptions.DictionaryRemoving += OnValidPlacementOptionsRemoving;
            _fieldValidPlacementOptions.DictionaryClearing += OnValidPlacementOptionsClearing;

            // Everything is set
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);

        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="AdditionalOperationInformation" /> class. 
        /// Constructor that creates a client object based on  an 
        /// already existing server object. The client object will
        /// not be added to 'parent', this is the responsibility of the caller.
        /// The Data will be loaded later / on demand !
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <param name="aid">
        /// The aid.
        /// </param>
        /// <param name="session">
        /// The session that owns this object.
        /// </param>
        internal AdditionalOperationInformation(IObject parent, AssociationId aid, Architecture.Objects.Session session)
            : base(session)
        {
            // set parent to guarantee the parent initialization
            SetParent(parent, false);
            UpdateObjectType(SiplacePro.Proxy.Types.ObjectType.AdditionalOperationInformation);

            // The data is loaded later, on demand. The dictionary is still created now, so that
            // ValidPlacementOptions is never null and edits are forwarded from the start.
            List<bool> bProxyCollection = new List<bool> {false};
            _fieldValidPlacementOptions = new DictionaryProxy<ComponentShape, ValidPlacementOption>(SessionInstance, this, AssociationId.AdditionalOperationInformation_m_spValidPlacementOptions, false, bProxyCollection);
            _fieldValidPlacementOptions.DictionaryAdding += OnValidPlacementOptionsAdding;
            _fieldValidPlacementOptions.DictionaryRemoving += OnValidPlacementOptionsRemoving;
            _fieldValidPlacementOptions.DictionaryClearing += OnValidPlacementOptionsClearing;

            // set association Id
            _aid = aid;
            // IsLoaded is set even though no data was read. Because the dictionary is already
            // non-null, a later LoadData takes the merge branch.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion

        #region Serialization

        /// <summary>
        /// Loads the data from base into this object.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // Data of any other contract type is ignored without an error.
            SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation objectData = data as SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation;
            if (objectData != null)
            {
                LoadData(objectData);
            }
        }

        /// <summary>
        /// Loads the data from server into the object.
        /// </summary>
        /// <param name="data">
        /// The data.
        /// </param>
        internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation data)
        {
            // set lock object
            lock (this.LockObject)
            {
                // Logger
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Loading AdditionalOperationInformation with OID: {0}", data.OID);

                // A resource object that is already loaded is never loaded again. Later server
                // data for it is dropped here.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }

                // the loading process could last longer thus the following lines to 'LoadData' are no reliable to tell wether an 
                // object is loaded or not !
                IsLoaded = false;

                // map iods
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                // set object id
                SetOid(data.OID);

                // remember object that is just constructed
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                // Base Type
                base.LoadData(data);

                // A null dictionary means this is the first load, so the dictionary is built from
                // scratch. On every later load the existing dictionary is merged in place, so
                // references held by callers stay valid.
                if (_fieldValidPlacementOptions == null)
                {
                    List<bool> bProxyCollection = new List<bool> {false};
                    // always create!
                    if (IsResourceObject)
                    {
                        _fieldValidPlacementOptions = new DictionaryProxy<ComponentShape, ValidPlacementOption>(SessionInstance, this, false, bProxyCollection);
                    }
                    else
                    {
                        _fieldValidPlacementOptions = new DictionaryProxy<ComponentShape, ValidPlacementOption>(SessionInstance, this, AssociationId.AdditionalOperationInformation_m_spValidPlacementOptions, false, bProxyCollection);
                        _fieldValidPlacementOptions.DictionaryAdding += OnValidPlacementOptionsAdding;
                        _fieldValidPlacementOptions.DictionaryRemoving += OnValidPlacementOptionsRemoving;
                        _fieldValidPlacementOptions.DictionaryClearing += OnValidPlacementOptionsClearing;
                    }

                    if (data.ValidPlacementOptions != null)
                    {
                        foreach (KeyValuePair<SiplacePro.Contracts.Data.Business.Objects.ComponentShape, SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption> spKvp in data.ValidPlacementOptions)
                        {
                            SiplacePro.Contracts.Data.Business.Objects.ComponentShape spKey = spKvp.Key;
                            // Keys are server objects and go through the session-wide
                            // get-or-create. Values are non-server objects owned by this
                            // dictionary's association.
                            SiplacePro.Proxy.Business.Objects.ComponentShape key = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServer<SiplacePro.Contracts.Data.Business.Objects.ComponentShape, SiplacePro.Proxy.Business.Objects.ComponentShape>(SessionInstance, spKey);

                            SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption spValue = spKvp.Value;
                            SiplacePro.Proxy.Business.Objects.ValidPlacementOption value = Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver<SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption, SiplacePro.Proxy.Business.Objects.ValidPlacementOption>(SessionInstance, spValue, _fieldValidPlacementOptions, AssociationId.AdditionalOperationInformation_m_spValidPlacementOptions, false);

                            // The -1 is passed as it stands. Each entry is loaded through
                            // AddInternal.
                            _fieldValidPlacementOptions.AddInternal(key, value, -1);
                        }
                    }
                }
                else
                {
                    if (data.ValidPlacementOptions != null)
                    {
                        // The keys to be removed are computed against the incoming data before
                        // anything is added, so keys that are only being added cannot be picked
                        // for removal.
                        List<SiplacePro.Proxy.Business.Objects.ComponentShape> keysToBeRemoved = Architecture.Collections.CollectionHelper.GetItemsToBeRemoved(ref _fieldValidPlacementOptions, data.ValidPlacementOptions);
                        foreach (KeyValuePair<SiplacePro.Contracts.Data.Business.Objects.ComponentShape, SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption> spKvp in data.ValidPlacementOptions)
                        {
                            SiplacePro.Contracts.Data.Business.Objects.ComponentShape spKey = spKvp.Key;
                            SiplacePro.Proxy.Business.Objects.ComponentShape key = Architecture.Objects.ObjectInstanceHelper.GetOrCreateServer<SiplacePro.Contracts.Data.Business.Objects.ComponentShape, SiplacePro.Proxy.Business.Objects.ComponentShape>(SessionInstance, spKey);

                            SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption spValue = spKvp.Value;
                            SiplacePro.Proxy.Business.Objects.ValidPlacementOption value = Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver<SiplacePro.Contracts.Data.Business.Objects.ValidPlacementOption, SiplacePro.Proxy.Business.Objects.ValidPlacementOption>(SessionInstance, spValue, _fieldValidPlacementOptions, AssociationId.AdditionalOperationInformation_m_spValidPlacementOptions, false);
                            // A new key is added; an existing key whose value object differs from
                            // the incoming one has its entry replaced.
                            if (!_fieldValidPlacementOptions.ContainsKey(key))
                            {
                                _fieldValidPlacementOptions.AddInternal(key, value, -1);
                            }
                            else if (!ReferenceEquals(_fieldValidPlacementOptions[key], value))
                            {
                                _fieldValidPlacementOptions.RemoveInternal(key);
                                _fieldValidPlacementOptions.AddInternal(key, value, -1);
                            }
                        }

                        // att the end remove not valid objects
                        foreach (SiplacePro.Proxy.Business.Objects.ComponentShape toBeRemovedKey in keysToBeRemoved)
                        {
                            _fieldValidPlacementOptions.RemoveInternal(toBeRemovedKey);
                        }
                    }
                    else
                    {
                        // A null map from the server counts as empty and clears the local
                        // dictionary.
                        _fieldValidPlacementOptions.ClearInternal();
                    }
                }

                if (IsResourceObject)
                {
                    // A resource object is put into the static cache only after it is fully
                    // populated.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(SiplacePro.Proxy.Types.ObjectType.AdditionalOperationInformation);

                // The completion hook runs before IsLoaded becomes true, so the hook still sees a
                // load in progress.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reload this object from the server.
        /// </summary>
        public override void Reload()
        {
            // Logger
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation.Reload()");
            }

            // set the CommunicationError retry delay time
            int delayTime = 0;

            // The retry rules are the same as in the constructors. If the retries run out, Reload
            // returns normally and the local data stays as it was.
            while (delayTime < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref delayTime);
                    }
                    else
                    {
                        // The reload is addressed by OID, parent id and server object id. LoadData
                        // then merges the result into the existing dictionary instead of replacing
                        // it.
                        SiplacePro.Contracts.Data.Business.Objects.AdditionalOperationInformation serviceData = this.GetChannel().Reload(OID, ParentId, ServerObjectId);

                        // load the instance from the server's data
                        LoadData(serviceData);
                        SessionInstance.IsServiceAlive = true;

                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketExep)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, socketExep, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "AdditionalOperationInformation.Reload(): Got exception!",
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                        e);
                    throw;
                }
            }
        }

        /// <summary>
        /// This method is called when an element is about to be added to the member [m__icspValidPlacementOptions].
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// Return -1 if everything wents well otherwise throw an exception.
        /// </returns>
        private int OnValidPlacementOptionsAdding(object sender, DictionaryChangeArgs args)
        {
            // The -1 is returned whenever the call succeeds. A failure is reported only by the
            // exception from the channel call.
            int nReturn = -1;
            // The commit is reached only if the server call succeeds. If the call throws, the
            // scope is disposed without a commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Both the key and the value must belong to this object's session before their
                // OIDs are sent to the server.
                ValidateObjectSessionInstances(args.Key);
                ValidateObjectSessionInstances(args.Value);

                // Only OIDs are sent, so the key and the value must already have OIDs that the
                // server knows.
                GetChannel().ValidPlacementOptionsAdd(OID, ParentId, ServerObjectId, ((SiplacePro.Proxy.Business.Objects.ComponentShape)args.Key).OID, ((SiplacePro.Proxy.Business.Objects.ValidPlacementOption)args.Value).OID);

                scope.Commit();
            }

            return nReturn;
        }

        /// <summary>
        /// This method is called when an element is about to be removed from the member [m__icspValidPlacementOptions].
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// Return -1 if everything wents well otherwise throw an exception.
        /// </returns>
        private int OnValidPlacementOptionsRemoving(object sender, DictionaryChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Removal is addressed by the key's OID alone. No value is sent.
                GetChannel().ValidPlacementOptionsRemove(OID, ParentId, ServerObjectId, ((SiplacePro.Proxy.Business.Objects.ComponentShape)args.Key).OID);

                scope.Commit();
            }

            return nReturn;
        }

        /// <summary>
        /// This method is called when all elements should be cleared of the member [m__icspValidPlacementOptions].
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="args">
        /// The args.
        /// </param>
        /// <returns>
        /// Return -1 if everything wents well otherwise throw an exception.
        /// </returns>
        private int OnValidPlacementOptionsClearing(object sender, DictionaryChangeArgs args)
        {
            int nReturn = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // One server call clears the whole map. It is not sent entry by entry.
                GetChannel().ValidPlacementOptionsClear(OID, ParentId, ServerObjectId);

                scope.Commit();
            }

            return nReturn;
        }

        /// <summary>
        /// This Property contains a dictionary with shape &lt;-&gt; valid placement option mappings. One placement option can be shared among several shape keys. 
        /// This list contains additional constraints that will be added to the ordinary placement constraints calculation.
        /// </summary>
        [CollectionType("ComponentShape", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.ServerObject)]
        [CollectionType("ValidPlacementOption", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [Documentation("The collection contains all head operation mode restrictions for the whole recipe.")]
        [PropertyStereoType(PropertyType.Collection)]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<SiplacePro.Proxy.Business.Objects.ComponentShape, SiplacePro.Proxy.Business.Objects.ValidPlacementOption> ValidPlacementOptions
        {
            // For the shown load paths this getter returns the same dictionary instance for the
            // object's whole life, because later loads only merge into it.
            get { return _fieldValidPlacementOptions; }
        }

        /// <summary>
        /// Called when association was updated on server.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            // Logger
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation.OnUpdatedAssociation()");
            }

            // set the CommunicationError retry delay time
            int delayTime = 0;

            // The same retry rules apply. If the retries run out, the association change is never
            // reported and no exception is thrown.
            while (delayTime < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref delayTime);
                    }
                    else
                    {
                        // force reload
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;

                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException commException)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, commException, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException socketExep)
                {
                    Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref delayTime, socketExep, SessionInstance);
                }
                catch (Exception e)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                        "AdditionalOperationInformation.OnUpdatedAssociation(): Got exception!",
                        Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                        e);
                    throw;
                }
            }
        }
        #endregion

        #region IProxy Members
        /// <summary>
        /// Returns the object instance channel this Proxy object is initialized with.
        /// </summary>
        /// <returns>
        /// ObjectInstance channel.
        /// </returns>
        private IAdditionalOperationInformation GetChannel()
        {
            // The channel is looked up by contract name in this object's session on every call. It
            // is not cached in the object.
            return SessionManager.GetChannel<IAdditionalOperationInformation>("IAdditionalOperationInformation", SessionInstance);
        }

        /// <summary>
        /// Returns the object instance channel this Proxy object is initialized with.
        /// </summary>
        /// <returns>
        /// ObjectInstance channel.
        /// </returns>
        object IProxy.GetProxy()
        {
            return this.GetChannel();
        }
        #endregion

        #region Notifications
        /// <summary>
        /// Handles notifications for create new sub objects.
        /// </summary>
        /// <param name="notificationCreate">
        /// Handled notification.
        /// </param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The notification carries the association as an int. Only the placement-options
            // association is handled here, and every other value goes to the derived hook.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;

         
            if (aid == AssociationId.AdditionalOperationInformation_m_spValidPlacementOptions)
            {
                _fieldValidPlacementOptions.ProcessCreateNotification(notificationCreate);
                return;
            }
            
            // if nothing was found, handle the notification in the derived class.
            OnCustomProcessCreateNotification(notificationCreate);
        }

        /// <summary>
        /// Handles notification for delete sub objects.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">
        /// The oid of the deleted object.
        /// </param>
        /// <returns>
        /// true if the delete sub object was processed.
        /// </returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // if nothing was found, handle the notification in the derived class.
            if (_fieldValidPlacementOptions.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Handles notifications for update properties.
        /// </summary>
        /// <param name="notificationUpdate">
        /// The notification update.
        /// </param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // This type has no properties of its own that can be updated, so every packet is
            // passed to the custom hook.
            foreach (NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
            {
                int nVersion = updatePacket.Version;
                PropertyId propertyId = (PropertyId)updatePacket.PropertyId_Int;

                // property could not be handled, may be handled later on derived level
                OnCustomProcessUpdateNotification(updatePacket);
            }
        }
        #endregion

        #region Tree Traversal
        /// <summary>
        /// The find object recursive in the hierarchy. 
        /// </summary>
        /// <param name="nOid">
        /// The oid.
        /// </param>
        /// <returns>
        /// The found object or null.
        /// </returns>
        public override IObject FindObject(int nOid)
        {
            // Logger
            IObject retObj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                // If the search throws, the finally block still runs with a null result and logs
                // "did not find" before the exception is rethrown.
                retObj = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.FindObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
            finally
            {
                if (retObj != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{2}].FindObject({0}) found object type: {1}", nOid, retObj.GetType().Name, OID);
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }

            return retObj;
        }

        /// <summary>
        /// The find object recursive in the hierarchy. 
        /// </summary>
        /// <param name="nOid">
        /// The oid.
        /// </param>
        /// <returns>
        /// The found object or null.
        /// </returns>
        public override IObject FindObjectDeep(int nOid)
        {
            // Logger
            IObject retObj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                retObj = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.FindObjectDeep(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
            finally
            {
                if (retObj != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retObj.GetType().Name, OID);
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }

            return retObj;
        }

        /// <summary>
        /// Returns all the ServerObjects of the subhierarchy. Returns the object and the number of references hold for each.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">
        /// Indicates wether not loaded objects should be not included.
        /// </param>
        /// <param name="nHierarchyLevel">
        /// 0, if its an top object or any other number.
        /// </param>
        /// <param name="dictServerObjects">
        /// Computed list of all contained server objects.
        /// </param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Parameter validation
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            // Logger
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.GetChildServerObjects(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Computes the list of all contained sub objects. The given params list is extended by all found objects.
        /// </summary>
        /// <param name="childObjects">
        /// Computed list of all contained server objects.
        /// </param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Parameter validation
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.GetChildSubObjects(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
        }

        /// <summary>
        /// The find server object.
        /// </summary>
        /// <param name="nServerObjectId">
        /// The server object id.
        /// </param>
        /// <returns>
        /// The found serverobject or null.
        /// </returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Logger
            IObject retObj = null;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                retObj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.FindServerObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
            finally
            {
                if (retObj != null)
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retObj.GetType().Name, OID);
                }
                else
                {
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }

            return retObj;
        }

        /// <summary>
        /// Determines if the given object id refers to this object or any childs.
        /// </summary>
        /// <param name="nOid">
        /// Object id of the object we are looking for.
        /// </param>
        /// <returns>
        /// True if found.
        /// </returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Logger
            bool bResult = false;
            if (Cyretix.As.Oib.Common.Proxy.Logging.Logger.IsDebugEnabled)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("Starting AdditionalOperationInformation[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                bResult = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.IsReferencedInHierarchy(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
            finally
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("AdditionalOperationInformation[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID);
            }

            return bResult;
        }
        #endregion

        #region Rollback

        /// <summary>
        /// Reverts the activities described by the UndoOperation.
        /// </summary>
        /// <param name="operation">
        /// Describes the value to restore.
        /// </param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property entry of the operation is used. Any further entries are
            // ignored.
            UndoProperty propertyEntry = operation[0];

            // get all property values
            PropertyId propertyId = propertyEntry.Id;
            object propertyValue = propertyEntry.Value;

            // property could not be handled, may be handled later on derived level
            // results in complete override
            propertyValue = OnCustomUndo(propertyId, propertyValue);

            propertyEntry.Value = propertyValue;
        }

        #endregion

        #region INTERNAL Tree Traversal
        /// <summary>
        /// Find the object with the matching oid if it is in the current hierarchy (including the used ones).
        /// </summary>
        /// <param name="nOid">
        /// Object id of the object we are looking for.
        /// </param>
        /// <returns>
        /// The object if found.
        /// </returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // This object is checked before its members, so an OID that is also used by a
                // child resolves to this object.
                if (this.OID == nOid)
                {
                    return this;
                }

                IObject retVal = null;
                if (_fieldValidPlacementOptions != null)
                {
                    // The dictionary's contents are searched before the dictionary's own OID is
                    // compared.
                    retVal = ((InternalIObject)_fieldValidPlacementOptions).InternalFindObject(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    
                    if (_fieldValidPlacementOptions.OID == nOid)
                    {
                        return _fieldValidPlacementOptions;
                    }
                }

                // The derived hook is reached only when nothing in this object matched.
                retVal = OnInternalFindObject(nOid);
                return retVal;
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.InternalFindObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
        }

        /// <summary>
        ///     Find the object with the matching oid if it is in the current hierarchy or 
        ///     in the member hierarchy.
        /// </summary>
        /// <param name="nOid">
        /// Object id of the object we are looking for.
        /// </param>
        /// <returns>
        /// The object if found.
        /// </returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject retVal = null;
                // The order is the same as in InternalFindObject: self first, then the contents,
                // then the dictionary's own OID, then the hook.
                if (this.OID == nOid)
                {
                    return this;
                }

                if (_fieldValidPlacementOptions != null)
                {
                    retVal = ((InternalIObject)_fieldValidPlacementOptions).InternalFindObjectDeep(nOid);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                    
                    if (_fieldValidPlacementOptions.OID == nOid)
                    {
                        return _fieldValidPlacementOptions;
                    }
                }

                retVal = OnInternalFindObjectDeep(nOid);
                return retVal;
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.InternalFindObjectDeep(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
        }

        /// <summary>
        /// Find the serverobject object with the matching serverobject oid if it is in the current hierarchy 
        /// (including the used ones).
        /// </summary>
        /// <param name="nServerObjectId">
        /// The server object id.
        /// </param>
        /// <returns>
        /// The found object or null.
        /// </returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject retVal = null;

                // This object's own id is never compared here. Only the contents of the dictionary
                // and the derived hook are searched.
                if (_fieldValidPlacementOptions != null)
                {
                    retVal = ((InternalIObject)_fieldValidPlacementOptions).InternalFindServerObject(nServerObjectId);
                    if (retVal != null)
                    {
                        return retVal;
                    }
                }

                retVal = OnInternalFindServerObject(nServerObjectId);

                return retVal;
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.InternalFindServerObject(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
        }

        /// <summary>
        /// Returns all the ServerObjects of the subhierarchy. Returns the object and the number of references hold for each.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">
        /// Indicates wether not loaded objects should be not included.
        /// </param>
        /// <param name="nHierarchyLevel">
        /// 0, if its an top object or any other number.
        /// </param>
        /// <param name="dictServerObjects">
        /// Computed known list of server objects.
        /// </param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before descending, so the children are reported one level
                // deeper than the level the caller passed in.
                nHierarchyLevel++;

                // The contents of a resource dictionary are skipped, so their server objects are
                // not counted under this object.
                if (_fieldValidPlacementOptions != null
                    && !_fieldValidPlacementOptions.IsResourceObject)
                {
                    ((InternalIObject)_fieldValidPlacementOptions).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.InternalGetChildServerObjects(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
        }

        /// <summary>
        /// Computes the list of all sub/child objects.
        /// </summary>
        /// <param name="childObjects">
        /// Computed known list of child objects.
        /// </param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is always added first, before any of its children.
                childObjects.Add(this);

                // Named or resource dictionaries are not walked, so their entries are not listed
                // as sub-objects of this object.
                if (_fieldValidPlacementOptions != null
                    && !_fieldValidPlacementOptions.IsNamedObject 
                    && !_fieldValidPlacementOptions.IsResourceObject)
                {
                    ((InternalIObject)_fieldValidPlacementOptions).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.InternalGetChildSubObjects(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
        }


        /// <summary>
        /// Internal method to find object in hierarchy.
        /// </summary>
        /// <param name="nOid">
        /// Object id of the object we are looking for.
        /// </param>
        /// <returns>
        /// True if found.
        /// </returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (this.OID == nOid)
                {
                    return true;
                }

                if (_fieldValidPlacementOptions != null)
                {
                    // The match order is the same as in InternalFindObject. Any match anywhere in
                    // the chain returns true.
                    if (((InternalIObject)_fieldValidPlacementOptions).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    
                    if (_fieldValidPlacementOptions.OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog(
                    "AdditionalOperationInformation.InternalIsReferencedInHierarchy(): Got exception!",
                    Cyretix.As.Oib.Common.Proxy.Logging.Logger.LogLevel.Exception,
                    e);
                throw;
            }
        }
        #endregion
    }
}
