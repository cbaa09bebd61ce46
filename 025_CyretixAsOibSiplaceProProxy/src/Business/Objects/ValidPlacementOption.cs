using Channel = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IValidPlacementOption;
using Cyretix.As.Oib.SiplacePro.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// <para>
    /// Specifies all placement options of a component shape.
    /// </para>
    /// </summary>
    [Serializable]
    public sealed class ValidPlacementOption : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>
        /// <para>
        /// Gets the list of ValidHeadOption objects of this placement option.
        /// </para>
        /// </summary>
        [Documentation("Specifies all placement options of a component shape.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ValidHeadOption", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(Architecture.Types.PropertyType.Collection)]
        public ListProxy<Business.Objects.ValidHeadOption> ValidHeadOptions
        {
            get
            {
                return _fieldValidHeadOptions;
            }
        }

        #region Fields

        private ListProxy<Business.Objects.ValidHeadOption> _fieldValidHeadOptions;
        #endregion Fields

        #region ISerializable Deserialization Callback
        /// <summary>
        /// <para>
        /// Called when this object is deserialized. Supports the .NET Runtime
        /// </para>
        /// </summary>
        /// <param name="sender">
        /// <para>
        /// The object initiating the callback.
        /// </para>
        /// </param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // We need a session instance back before we can initialize the RPC channel
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are added to the static cache again after deserialization.
            // Other objects are registered when their data is next loaded.
            if (null != _session && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            // Parents are linked again last, after the session and cache entry are back in place.
            SetParentsAfterDeserialization();
        }
        #endregion ISerializable Deserialization Callback

        #region Constructors
        /// <summary>
        /// <para>
        /// Creates a new instance of the ValidPlacementOption object
        /// </para>
        /// </summary>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        /// <remarks>
        /// <para>
        /// <note type="implement">
        /// This constructor only works when connecting to one SPI adapter.
        /// Please use ValidPlacementOption(<see cref="ProxyArch.Session">Session</see> session) if you are connecting to more than one adapter.
        /// </note>
        /// </para>
        /// </remarks>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ValidPlacementOption(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ValidPlacementOption()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption()");
            }
            // The loop runs at most MaxNumberOfRetryAttempts times. ForceCheckAlive and
            // HandleCommunicationError are given nNumberOfTries by reference and are expected to
            // advance it; if they did not, a dead service would keep this loop going forever.
            int nNumberOfTries = 0;
            while (nNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // While the service is marked dead and the session is not initializing, no
                    // create call is attempted. The loop only checks whether the service is alive,
                    // then retries.
                    if (!SessionInstance.IsServiceAlive &&
                        !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfTries);
                        continue;
                    }

                    Data.ValidPlacementOption data;
                    data = GetChannel().Create();
                    LoadData(data);
                    // A successful round trip marks the service as alive again, so other retry
                    // loops stop probing it.
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, se, SessionInstance);
                }
                catch(Exception ex)
                {
                    Logger.DoLog("ValidPlacementOption(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }
        
        /// <summary>
        /// <para>
        /// Creates a new instance of the ValidPlacementOption object
        /// </para>
        /// </summary>
        /// <param name="session">Session object that this object belongs to.</param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public ValidPlacementOption(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption(ProxyArch.Session session)");
            }
            // Same retry scheme as the parameterless constructor, but bound to the session given
            // instead of the default one.
            int nNumberOfTries = 0;
            while (nNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive &&
                        !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfTries);
                        continue;
                    }

                    Data.ValidPlacementOption data;
                    data = GetChannel().Create();
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, se, SessionInstance);
                }
                catch(Exception e)
                {
                    Logger.DoLog("ValidPlacementOption(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
            

        /// <summary>
        /// <para>
        /// Called when creating a new instance of the ValidPlacementOption object using ObjectInstanceHelper.CreateInstance
        /// </para>
        /// </summary>
        /// <param name="data">Initial values to use (de-serialized object).</param>
        /// <param name="parent">The parent <see cref="ProxyArch.Interfaces.IObject">ParentObject</see> of this <see cref="ProxyArch.Interfaces.IObject">Object</see>.</param>
        /// <param name="session">The <see cref="ProxyArch.Session">Session</see> to use.</param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        internal ValidPlacementOption(Data.ValidPlacementOption data, IObject parent, Session session)
            : base(session)
        {
            // The parent is set before LoadData, so that the head options created inside LoadData
            // can reach this object's session and parent chain.
            SetParent(parent, false);
            LoadData(data);
            // The call stays after LoadData, because the object only has its final OID and list
            // once LoadData has run.
            AddToServerObjectSubObjectCache(parent); // Not a server object - messy but needed
        }


        /// <summary>
        /// <para>
        /// Called when creating a new instance of the ValidPlacementOption object using ObjectInstanceHelper.CreateInstance
        /// </para>
        /// </summary>
        /// <param name="data">Initial values to use (de-serialized object).</param>
        /// <param name="parent">The parent <see cref="ProxyArch.Interfaces.IObject">ParentObject</see> of this <see cref="ProxyArch.Interfaces.IObject">Object</see>.</param>
        /// <param name="aid">Association ID of this object, see <see cref="AssociationId">AssociationId</see>.</param>
        /// <param name="session">The <see cref="ProxyArch.Session">Session</see> to use.</param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        internal ValidPlacementOption(Data.ValidPlacementOption data, IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid is set after LoadData, so it keeps the value passed in whatever the data
            // contains.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent); // Not a server object - messy but needed
        }


        /// <summary>
        /// <para>
        /// Called when creating a new instance of the ValidPlacementOption object due to a create notification
        /// </para>
        /// </summary>
        /// <param name="parent">The parent <see cref="ProxyArch.Interfaces.IObject">ParentObject</see> of this <see cref="ProxyArch.Interfaces.IObject">Object</see>.</param>
        /// <param name="notificationCreate">Notification data about the created object.</param>
        /// <param name="session">The <see cref="ProxyArch.Session">Session</see> to use.</param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        internal ValidPlacementOption(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ValidPlacementOption);
            if (null != notificationCreate.NotificationUpdate)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // The list is created after the update notification has been processed, so the packets
            // in that notification never reach a list here. The list starts empty and is filled by
            // later create notifications.
            _fieldValidHeadOptions = new ListProxy<ValidHeadOption>(SessionInstance, this, AssociationId.ValidPlacementOption_m_spValidHeadOptions, false, false);
            _fieldValidHeadOptions.ListAdding += OnValidHeadOptionsAdding;
            _fieldValidHeadOptions.ListRemoving += OnValidHeadOptionsRemoving;
            _fieldValidHeadOptions.ListClearing += OnValidHeadOptionsClearing;
            _fieldValidHeadOptions.ListSwapping += OnValidHeadOptionsSwapping;
            _fieldValidHeadOptions.ListMoving += OnValidHeadOptionsMoving;
            // New object which is set to loaded to avoid LoadData calling.
            IsLoaded = true;

            // Not a server object - messy but needed
            AddToServerObjectSubObjectCache(parent);


        }


        /// <summary>
        /// <para>
        /// Called when creating a new instance of the ValidPlacementOption object using ObjectInstanceHelper.CreateInstance
        /// </para>
        /// </summary>
        /// <param name="parent">The parent <see cref="ProxyArch.Interfaces.IObject">ParentObject</see> of this <see cref="ProxyArch.Interfaces.IObject">Object</see>.</param>
        /// <param name="aid">Association ID of this object, see <see cref="AssociationId">AssociationId</see>.</param>
        /// <param name="session">The <see cref="ProxyArch.Session">Session</see> to use.</param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        internal ValidPlacementOption(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ValidPlacementOption);
            _fieldValidHeadOptions = new ListProxy<ValidHeadOption>(SessionInstance, this, AssociationId.ValidPlacementOption_m_spValidHeadOptions, false, false);
            _fieldValidHeadOptions.ListAdding += OnValidHeadOptionsAdding;
            _fieldValidHeadOptions.ListRemoving += OnValidHeadOptionsRemoving;
            _fieldValidHeadOptions.ListClearing += OnValidHeadOptionsClearing;
            _fieldValidHeadOptions.ListSwapping += OnValidHeadOptionsSwapping;
            _fieldValidHeadOptions.ListMoving += OnValidHeadOptionsMoving;
            _aid = aid;
            // New object which is set to loaded to avoid LoadData calling.
            IsLoaded = true;

            // Not a server object - messy but needed
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion Constructors

        #region Internal methods
        /// <summary>
        /// <para>
        /// Called when loading base data from a de-serialized object
        /// </para>
        /// </summary>
        /// <param name="data">An object containing the data from SIPLACE Pro.</param>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            var actualData = data as Data.ValidPlacementOption;
            if (null != actualData)
            {
                LoadData(actualData);
            }

        }

        /// <summary>
        /// <para>
        /// Called when loading data from a de-serialized object
        /// </para>
        /// </summary>
        /// <param name="data">An object containing the data from SIPLACE Pro.</param>
        internal void LoadData(Data.ValidPlacementOption data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading ValidPlacementOption with OID: {0}", data.OID);
                // A resource object that is already loaded is never reloaded; every later LoadData
                // call for it returns here without touching the list or the cache.
                if (IsLoaded && IsResourceObject) return;
                // IsLoaded stays false while the data is applied and becomes true only at the end,
                // so a failure part way through leaves the object marked as not loaded.
                IsLoaded = false;

                // A negative OID from the server is replaced by its mapped positive OID only when
                // SessionInstance.MapOids has an entry for it; an unmapped negative OID is kept as
                // it is. For example, with a map entry of -7 to 1042, data.OID becomes 1042 before
                // SetOid runs, so the cache and the search methods see the positive id.
                if (0 > data.OID) // Negative object ids need to be mapped to positive.
                {
                    if( SessionInstance.MapOids.ContainsKey( data.OID) )
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);
                // The object is registered in the cache under its final OID, which is why this
                // call comes after the negative id has been mapped and SetOid has run.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated( OID, this );

                base.LoadData(data);

                // The list is built only on the first load. Later loads take the else branch and
                // bring the existing list in step with the data instead of replacing it, so the
                // list instance and its event subscriptions survive a reload.
                if (null == _fieldValidHeadOptions)
                {
                    // A resource object's list is created without an association id and without
                    // the change handlers, so edits to it are not forwarded to the service by this
                    // object.
                    if (IsResourceObject)
                    {
                        _fieldValidHeadOptions = new ListProxy<ValidHeadOption>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldValidHeadOptions = new ListProxy<ValidHeadOption>(SessionInstance, this, AssociationId.ValidPlacementOption_m_spValidHeadOptions, false, false);
                        _fieldValidHeadOptions.ListAdding += OnValidHeadOptionsAdding;
                        _fieldValidHeadOptions.ListRemoving += OnValidHeadOptionsRemoving;
                        _fieldValidHeadOptions.ListClearing += OnValidHeadOptionsClearing;
                        _fieldValidHeadOptions.ListSwapping += OnValidHeadOptionsSwapping;
                        _fieldValidHeadOptions.ListMoving += OnValidHeadOptionsMoving;
                    }

                    if (null != data.ValidHeadOptions)
                    {
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidHeadOption item in data.ValidHeadOptions)
                        {
                            ValidHeadOption instanceValidHeadOption = ObjectInstanceHelper.GetOrCreateNonserver<Data.ValidHeadOption, ValidHeadOption>(SessionInstance, item, _fieldValidHeadOptions, AssociationId.ValidPlacementOption_m_spValidHeadOptions, false);
                            // AddInternal is used instead of the public add, so filling the list
                            // from server data does not raise ListAdding and does not send an add
                            // back to the service. An index of -1 appends the item.
                            _fieldValidHeadOptions.AddInternal(instanceValidHeadOption, -1);
                        }
                    }
                }
                else
                {
                    if (null != data.ValidHeadOptions)
                    {
                        // Maps positions in the incoming data to head options that already exist
                        // in the list. Those objects are kept and refreshed in place rather than
                        // replaced, so references held elsewhere stay valid.
                        Dictionary<int, ValidHeadOption> dirtyCollectionObjects = Architecture.Collections.CollectionHelper.GetNewIndexesAndObjects<Data.ValidHeadOption, ValidHeadOption>(_fieldValidHeadOptions, data.ValidHeadOptions);
                        List<ValidHeadOption> objectList = new List<ValidHeadOption>(data.ValidHeadOptions.Count);
                        // i counts the position within data.ValidHeadOptions, and it must match
                        // the keys returned by GetNewIndexesAndObjects.
                        int i = 0;
                        foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ValidHeadOption item in data.ValidHeadOptions)
                        {
                            ValidHeadOption instanceValidHeadOption = null;
                            if (dirtyCollectionObjects.ContainsKey(i))
                            {
                                instanceValidHeadOption = dirtyCollectionObjects[i];
                                instanceValidHeadOption.LoadData(item);
                            }
                            else
                            {
                                instanceValidHeadOption = ObjectInstanceHelper.GetOrCreateNonserver<Data.ValidHeadOption, ValidHeadOption>(SessionInstance, item, _fieldValidHeadOptions, AssociationId.ValidPlacementOption_m_spValidHeadOptions, false);
                            }
                            objectList.Add(instanceValidHeadOption);
                            ++i;
                        }
                        // SyncInternal makes the list match objectList in one step, in the order
                        // the server sent, without raising the change events that would call the
                        // service.
                        _fieldValidHeadOptions.SyncInternal(objectList);
                    }
                    else
                    {
                        // A null collection in the data means the server has no head options, so
                        // the local list is emptied without raising the clearing event.
                        _fieldValidHeadOptions.ClearInternal();
                    }
                }

                // Check if this is a resource object and set it to be under management - caching
                if (IsResourceObject)
                {
                    // A resource object is added to the static cache only after its data and list
                    // are complete.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                // The object type is set and OnLoadDataComplete is called before IsLoaded is set
                // to true, so the completion hook still sees the object as loading.
                UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.ValidPlacementOption);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        #endregion Internal methods

        #region Public methods
        /// <summary>
        /// <para>
        /// Reload object data
        /// </para>
        /// </summary>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption.Reload()");
            }
            // Retries on the same terms as the constructors. If all attempts fail through
            // communication errors the loop ends without an exception and the old data stays in
            // place.
            int nNumberOfTries = 0;
            while (nNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive &&
                        !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfTries);
                        continue;
                    }

                    Data.ValidPlacementOption data;
                    // The object is identified to the service by its own OID together with the
                    // parent and server object ids, because it is not a server object itself.
                    data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, se, SessionInstance);
                }
                catch(Exception e)
                {
                    Logger.DoLog("ValidPlacementOption.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        #endregion Public methods

        #region Private methods
        #region Event handlers

        /// <summary>
        /// The list change handlers send each edit to the service inside a transaction scope. If
        /// the service call throws, Commit is never reached, and the exception passes up to the
        /// list.
        /// </summary>
        private int OnValidHeadOptionsAdding(object sender, ListChangeArgs args)
        {
            // Every handler returns -1. The list is given no position from the service.
            int nPos = -1;
            using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                // The head option being added has to belong to the same session as this object
                // before its OID is sent to the service.
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ValidHeadOptionsAdd(OID, ParentId, ServerObjectId, ((ValidHeadOption)args.Item).OID);
                transactionScope.Commit();
            }
            return nPos;
        }

        private int OnValidHeadOptionsRemoving(object sender, ListChangeArgs args)
        {
            int nPos = -1;
            using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                // The index is read from the list before the removal takes place, so it is the
                // item's current position. For an item that is not in the list, IndexOf returns
                // -1, and -1 is what gets sent.
                GetChannel().ValidHeadOptionsRemove(OID, ParentId, ServerObjectId, ValidHeadOptions.IndexOf((ValidHeadOption)args.Item));
                transactionScope.Commit();
            }
            return nPos;
        }

        private int OnValidHeadOptionsClearing(object sender, ListChangeArgs args)
        {
            int nPos = -1;
            using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                GetChannel().ValidHeadOptionsClear(OID, ParentId, ServerObjectId);
                transactionScope.Commit();
            }
            return nPos;
        }

        private int OnValidHeadOptionsSwapping(object sender, ListChangeArgs args)
        {
            int nPos = -1;
            using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed through unchanged as the two positions to swap.
                GetChannel().ValidHeadOptionsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return nPos;
        }

        private int OnValidHeadOptionsMoving(object sender, ListChangeArgs args)
        {
            int nPos = -1;
            using (Architecture.Objects.TransactionScope transactionScope = new Architecture.Objects.TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed through unchanged as the source and target of the
                // move.
                GetChannel().ValidHeadOptionsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return nPos;
        }
        #endregion Event handlers
        #endregion Private methods

        #region Protected methods
        /// <summary>
        /// <para>
        /// Used internally (by the ProxyArch framework) to indicate that the association to the object has updated.
        /// </para>
        /// </summary>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption.OnUpdatedAssociation()");
            }

            // Unlike the other retry loops, this one only notifies the service and loads no data
            // on success.
            int nNumberOfTries = 0;
            while (nNumberOfTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive &&
                        !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfTries);
                        continue;
                    }

                    // OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (System.ServiceModel.CommunicationException ce)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, ce, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException se)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nNumberOfTries, se, SessionInstance);
                }
                catch(Exception e)
                {
                    Logger.DoLog("ValidPlacementOption.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        #endregion Protected methods

        #region Channel
        private Channel GetChannel()
        {
            // The channel is looked up by its service name on every call and not cached in this
            // object, so it always follows the channel the session currently holds.
            object channel = SessionManager.GetChannel<Channel>("IValidPlacementOption", SessionInstance);
            return (Channel)channel;
        }
        #endregion Channel

        #region IProxy Members
        /// <summary>
        /// Gives callers the raw channel for this object's service.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        /// <summary>
        /// <para>
        /// The internal method to process the create notification.
        /// </para>
        /// </summary>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Create notifications for the head option association are handed to the list; any
            // other association goes to the custom hook.
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
                case AssociationId.ValidPlacementOption_m_spValidHeadOptions:
                    _fieldValidHeadOptions.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }
        
        /// <summary>
        /// <para>
        /// The internal method to process the delete notification.
        /// </para>
        /// </summary>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The list gets the first chance at a deleted sub object. The custom hook is asked
            // only when the list reports that it did not handle the id.
            if (_fieldValidHeadOptions.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// <para>
        /// The internal method to process the update notification.
        /// </para>
        /// </summary>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // This type has no generated properties, so every update packet goes to the custom
            // hook.
            foreach (var item in notificationUpdate.Packets)
            {
                OnCustomProcessUpdateNotification(item);
            }
        }

        #region Internals
        /// <summary>
        /// <para>
        /// The internal method to find a named or sub object with the oid given or null
        /// if not found.
        /// </para>
        /// </summary>
        /// <param name="nOid">
        /// <para>
        /// The oid of the object to find.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Returns the found object or null if not found.
        /// </para>
        /// </returns>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public override IObject FindObject(int nOid)
        {
            IObject objectReturn = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption[{1}]:FindObject({0})", nOid, OID);
            }

            try
            {
                objectReturn = InternalFindObject(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (null != objectReturn)
                {
                    Logger.DoLog("ValidPlacementOption[{2}].FindObject({0}) found object type: {1}", nOid, objectReturn.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ValidPlacementOption[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return objectReturn;
        }


        /// <summary>
        /// <para>
        /// The internal method to find a named or sub object with the oid given or null
        /// if not found. Also means that "class collections" (e.g. HeadMapCollection) will
        /// return one of the "class objects" from that collection. This method will check
        /// all children of those collections depth first. 
        /// </para>
        /// </summary>
        /// <param name="nOid">
        /// <para>
        /// The oid of the object to find.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Returns the found object or null if not found.
        /// </para>
        /// </returns>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objectReturn = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption[{1}]:FindObjectDeep({0})", nOid, OID);
            }

            try
            {
                objectReturn = InternalFindObjectDeep(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (null != objectReturn)
                {
                    Logger.DoLog("ValidPlacementOption[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectReturn.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ValidPlacementOption[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return objectReturn;
        }


        /// <summary>
        /// <para>
        /// The internal method to find all server objects that could possibly be in cache in the
        /// sub object hierarchy.
        /// </para>
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">
        /// <para>
        /// Set to true if only loaded objects should be included (doesn't check children if parent isn't loaded).
        /// If false, doesn't require the objects to be loaded to check and include children,
        /// does create an OM transaction if called by a client.
        /// </para>
        /// </param>
        /// <param name="nHierarchyLevel">
        /// <para>
        /// The current level of where we are in the hierarchy of the object tree, can be used to 
        /// limit the number of levels you wish to search and possibly increase performance
        /// (e.g. set to 0 to only get root objects, set to 1 to get the adapter objects, etc.).
        /// </para>
        /// </param>
        /// <param name="dictServerObjects">
        /// <para>
        /// The collection to fill with all server objects currently in the cache.
        /// </para>
        /// </param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before the try block, because the finally clause reads
            // dictServerObjects.Count and would fail on null.
            if (null == dictServerObjects)
            {
                throw new ArgumentNullException("dictServerObjects");
            }

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The count covers everything in the dictionary, including entries that were
                // already there before this call.
                Logger.DoLog("ValidPlacementOption[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }


        /// <summary>
        /// <para>
        /// The internal method to find all sub objects in this object including the object itself.
        /// </para>
        /// </summary>
        /// <param name="childObjects">
        /// <para>
        /// A list of all sub objects in the hierarchy including this one.
        /// </para>
        /// </param>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (null == childObjects)
            {
                throw new ArgumentNullException("childObjects");
            }

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }

        /// <summary>
        /// <para>
        /// The internal method to find a named object with the server object id given or null
        /// if not found.
        /// </para>
        /// </summary>
        /// <param name="nServerObjectId">
        /// <para>
        /// The server object id of the object to find.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Returns the found object or null if not found.
        /// </para>
        /// </returns>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject foundObject = null;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }

            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (null != foundObject)
                {
                    Logger.DoLog("ValidPlacementOption[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ValidPlacementOption[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return foundObject;
        }


        /// <summary>
        /// <para>
        /// The internal method to find if the object is referenced in a hierarchy.
        /// </para>
        /// </summary>
        /// <param name="nOid">
        /// <para>
        /// The oid that we are looking for in the hierarchy.
        /// </para>
        /// </param>
        /// <returns>
        /// <para>
        /// Returns True if the oid is found, false otherwise.
        /// </para>
        /// </returns>
        /// <exception cref="OmException">
        /// <para>
        /// Throws an OmException exception if an error occurs in the Open Manager.
        /// </para>
        /// </exception>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool bReturn = false;

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidPlacementOption[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }

            try
            {
                bReturn = InternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("ValidPlacementOption[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturn, OID);
            }
            return bReturn;
        }

        #region Undo
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property entry of the operation is undone. The value returned by the
            // custom hook is written back into that entry.
            UndoProperty svp = operation[0];
            PropertyId propId = svp.Id;
            object objValue = svp.Value;
            objValue = OnCustomUndo(propId, objValue);
            svp.Value = objValue;
        }
        #endregion

        /// <summary>
        /// <para>
        /// Finds this object or a sub object with the given oid.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Returns the found object or null if not found.
        /// </para>
        /// </returns>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // This object is checked first, then the items in the list, then the list object
                // itself, then the custom hook. So an item whose OID equals the list's OID is
                // returned before the list is.
                if (OID == nOid)
                {
                    return this;
                }

                IObject findObject = null;
                if (null != _fieldValidHeadOptions)
                {
                    findObject = ((InternalIObject)_fieldValidHeadOptions).InternalFindObject(nOid);
                    if (null != findObject)
                    {
                        return findObject;
                    }
                    else if (((IObject)_fieldValidHeadOptions).OID == nOid)
                    {
                        return _fieldValidHeadOptions;
                    }
                }

                // The custom hook decides the result whenever neither this object nor the list
                // matched, and it may return null.
                findObject = OnInternalFindObject(nOid);
                return findObject;
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        /// <summary>
        /// <para>
        /// Finds this object or a sub object with the given oid, searching collections depth first.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Returns the found object or null if not found.
        /// </para>
        /// </returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject findObject = null;

                // The search order is the same as in InternalFindObject, but collections are
                // searched depth first.
                if (OID == nOid)
                {
                    return this;
                }

                if (null != _fieldValidHeadOptions)
                {
                    findObject = ((InternalIObject)_fieldValidHeadOptions).InternalFindObjectDeep(nOid);
                    if (null != findObject)
                    {
                        return findObject;
                    }
                    else if (((IObject)_fieldValidHeadOptions).OID == nOid)
                    {
                        return _fieldValidHeadOptions;
                    }
                }

                findObject = OnInternalFindObjectDeep(nOid);
                return findObject;
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        /// <summary>
        /// <para>
        /// Finds a server object with the given server object id in the sub object hierarchy.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Returns the found object or null if not found.
        /// </para>
        /// </returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject foundObject = null;

                // This object's own OID is never compared here, because it is not a server object.
                // Only the list and the custom hook can supply a match.
                if (null != _fieldValidHeadOptions)
                {
                    foundObject = ((InternalIObject)_fieldValidHeadOptions).InternalFindServerObject(nServerObjectId);
                    if (null != foundObject)
                    {
                        return foundObject;
                    }
                }

                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        /// <summary>
        /// <para>
        /// Collects the server objects in the sub object hierarchy.
        /// </para>
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once for this object before it descends, so the list and the
                // hook both see the child level. For example, a call with level 2 passes 3 to
                // both.
                ++nHierarchyLevel;

                // A resource list is skipped, so server objects that belong to shared resources
                // are not collected under this owner.
                if (null != _fieldValidHeadOptions &&
                    !((IObject)_fieldValidHeadOptions).IsResourceObject)
                {
                    ((InternalIObject)_fieldValidHeadOptions).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        /// <summary>
        /// <para>
        /// Called to get all objects currently in the sub object hierarchy making a list of all sub objects.
        /// </para>
        /// </summary>
        /// <param name="childObjects">The list to fill with this object and its sub objects.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is added before its children, so the list always begins with the
                // object itself.
                childObjects.Add(this);

                // Resource lists and named lists are not walked, so their items are not reported
                // as sub objects of this object.
                if (null != _fieldValidHeadOptions &&
                    !((IObject)_fieldValidHeadOptions).IsResourceObject &&
                    !((IObject)_fieldValidHeadOptions).IsNamedObject)
                {
                    ((InternalIObject)_fieldValidHeadOptions).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }


        /// <summary>
        /// <para>
        /// Determines whether the given oid is referenced in this object's hierarchy.
        /// </para>
        /// </summary>
        /// <returns>
        /// <para>
        /// Returns true if the oid is found, false otherwise.
        /// </para>
        /// </returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // This object, the items in the list, the list itself and the custom hook are
                // checked in that order, and the method returns true at the first match.
                if (OID == nOid)
                {
                    return true;
                }

                if (null != _fieldValidHeadOptions)
                {
                    if (((InternalIObject)_fieldValidHeadOptions).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    else if (((IObject)_fieldValidHeadOptions).OID == nOid)
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch(Exception e)
            {
                Logger.DoLog("ValidPlacementOption.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion
    }
}
