/*
 * Keeps a client-side copy of a sub-object that holds two collections, a map from nozzle types to
 * machine nozzle accelerations and a numbered list of camera types, in step with a remote service
 * reached through GetChannel. Data comes in as a data-contract snapshot, which LoadData merges
 * into the existing collections under a lock, or as create, delete and update notifications that
 * are routed to the matching collection by association id or OID. A local edit to either
 * collection raises its Adding, Removing or Clearing event, and the handler here forwards that
 * change to the service inside a TransactionScope. Every other remote call runs in the same retry
 * loop, where the attempt counter moves only when a ReliableChannelHelper call receives it by ref.
 * The tree-search methods look at this object first, then the accelerations, then the cameras,
 * then an overridable hook.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using DataBusiness = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ContractService = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Sealed, serializable proxy with no server object of its own: each service call identifies it
    /// by the triple OID, ParentId and ServerObjectId. After deserialization,
    /// IDeserializationCallback rebinds it to a session and to its parents.
    /// </summary>
    [Serializable]
    public sealed class NozzleCameraRel : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Fields

        /// <summary>
        /// Map from nozzle type to its acceleration entry. It stays null until a constructor or
        /// LoadData builds it. For resource objects the map is built without an association id and
        /// without change handlers.
        /// </summary>
        private DictionaryProxy<NozzleType, MachineNozzleAcceleration> _fieldNozzleAccelerations;
        /// <summary>
        /// Camera types, each stored under the number it carries in the data contract's Cameras_CR
        /// map. Whenever this list is built, its Adding, Removing and Clearing events are always
        /// wired to this class's handlers.
        /// </summary>
        private ListProxy<CameraType> _fieldCameras;

        #endregion

        #region Called methods

        /// <summary>
        /// Runs on the value that AddComponentSensors gets from the service, and its result becomes
        /// the value that AddComponentSensors returns to the caller.
        /// </summary>
        private bool OnAddComponentSensorsBusinessRuleCheck(bool proxyReturn)
        {
            return false;
        }

        #endregion

        #region RegionBaseMethods

        /// <summary>
        /// Serialization rebuilds the fields but not the runtime links, so this method restores
        /// them in order: first the session, then the static cache entry, then the parent links.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session must be set first, because the cache lookup on the next line reads
            // _session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            // Only resource objects go into the static cache here. Other objects are registered in
            // a cache when LoadData runs.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            // Restores the parent references that serialization did not carry over, so later calls
            // that use ParentId can find them.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Uses the session chosen by the base class's parameterless constructor. It asks the
        /// service to create a new instance and loads the returned snapshot.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use NozzleCameraRel(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NozzleCameraRel()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {0}()", "NozzleCameraRel");
            }
            // The loop has no increment of its own. ForceCheckAlive and HandleCommunicationError
            // advance nRetryAttempts by ref, and a successful call leaves through break. If the
            // counter reaches MaxNumberOfRetryAttempts first, the loop ends without LoadData
            // having run.
            for (int nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // If the service is marked not alive and the session is not initializing, the
                    // code checks the connection instead of calling the service. While the session
                    // is initializing, it calls the service whatever the alive flag says.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // Create returns a data snapshot from the service, and LoadData builds
                        // both collections from it, because no collection exists yet at this
                        // point.
                        LoadData(GetChannel().Create());
                        // A successful round trip marks the service as alive again, so the next
                        // remote call in this session skips the forced alive check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    // Communication and socket failures count as retryable: the helper decides how
                    // far to advance the counter. Any other exception is logged and rethrown on
                    // the spot.
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, communicationException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                }
                catch (Exception exc)
                {
                    // Logs at error level and rethrows with throw, so the caller sees the original
                    // exception and its stack.
                    Logger.DoLog("{0}(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
        }

        /// <summary>
        /// Same create-and-load sequence as the parameterless constructor, with an explicit
        /// session. Use this form when more than one session is open.
        /// </summary>
        public NozzleCameraRel(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {0}(ProxyArch.Session session)", "NozzleCameraRel");
            }
            for (int nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, communicationException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
        }

        /// <summary>
        /// Wraps a snapshot that belongs to an existing parent. It sets the parent first, then
        /// loads the data, then registers in the parent's sub-object cache, so the registration
        /// runs after LoadData has set the OID.
        /// </summary>
        internal NozzleCameraRel(DataBusiness.NozzleCameraRel data, IObject parent, Session session) : base(session)
        {
            // The second argument is false in every constructor here.
            SetParent(parent, false);
            LoadData(data);
            // Called after LoadData, because the OID this object is cached under is only assigned
            // inside LoadData.
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Same as the previous constructor, but it also records which association of the parent
        /// holds this object.
        /// </summary>
        internal NozzleCameraRel(DataBusiness.NozzleCameraRel data, IObject parent, AssociationId aid, Session session) : base(session)
        {
            SetParent(parent, false);
            LoadData(data);
            // _aid is assigned after LoadData, and OnUpdatedAssociation later sends it to the
            // service as an int.
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Built from a create notification sent by the service. The collections start empty with
        /// their handlers wired, and IsLoaded is set without a LoadData call. Later create
        /// notifications fill the collections through ProcessCreateNotification.
        /// </summary>
        internal NozzleCameraRel(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
            : base(session, notificationCreate)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.NozzleCameraRel);
            // An update that comes inside the create notification is applied straight away.
            // ProcessUpdateNotification only passes packets to the custom handler, so it does not
            // need the collections that are built below.
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }
            // Non-resource form: the association id lets the service tell this map apart, and the
            // events send every local change to the service.
            _fieldNozzleAccelerations = new DictionaryProxy<NozzleType, MachineNozzleAcceleration>(SessionInstance, this, AssociationId.NozzleCameraRel_m_spNozzleAccelerations, false, new List<bool> { false });
            _fieldNozzleAccelerations.DictionaryAdding += OnNozzleAccelerationsAdding;
            _fieldNozzleAccelerations.DictionaryRemoving += OnNozzleAccelerationsRemoving;
            _fieldNozzleAccelerations.DictionaryClearing += OnNozzleAccelerationsClearing;
            // The cameras list is created the same way in all construction paths that build it,
            // with handlers always attached.
            _fieldCameras = new ListProxy<CameraType>(SessionInstance, this, AssociationId.NozzleCameraRel_m_spCameras, false, true);
            _fieldCameras.ListAdding += OnCamerasAdding;
            _fieldCameras.ListRemoving += OnCamerasRemoving;
            _fieldCameras.ListClearing += OnCamerasClearing;
            // Marks the object as loaded, so later LoadData calls take the merge branch instead of
            // the first-load branch.
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates a new, empty child under a parent for a given association. Nothing is fetched
        /// from the service, and both collections start empty with their handlers wired.
        /// </summary>
        internal NozzleCameraRel(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
            SetParent(parent, false);
            UpdateObjectType(ObjectType.NozzleCameraRel);
            _fieldNozzleAccelerations = new DictionaryProxy<NozzleType, MachineNozzleAcceleration>(SessionInstance, this, AssociationId.NozzleCameraRel_m_spNozzleAccelerations, false, new List<bool> { false });
            _fieldNozzleAccelerations.DictionaryAdding += OnNozzleAccelerationsAdding;
            _fieldNozzleAccelerations.DictionaryRemoving += OnNozzleAccelerationsRemoving;
            _fieldNozzleAccelerations.DictionaryClearing += OnNozzleAccelerationsClearing;
            _fieldCameras = new ListProxy<CameraType>(SessionInstance, this, AssociationId.NozzleCameraRel_m_spCameras, false, true);
            _fieldCameras.ListAdding += OnCamerasAdding;
            _fieldCameras.ListRemoving += OnCamerasRemoving;
            _fieldCameras.ListClearing += OnCamerasClearing;
            // The association id comes from the caller. OnUpdatedAssociation sends the same value
            // to the service when the association changes.
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Entry point for callers that only hold the base data type. Anything that is not a
        /// NozzleCameraRel snapshot is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // The as cast gives null for a snapshot of another type, and the null check below
            // turns that into a no-op.
            DataBusiness.NozzleCameraRel updateData = data as DataBusiness.NozzleCameraRel;

            if (updateData != null)
            {
                LoadData(updateData);
            }
        }

        /// <summary>
        /// Merges a snapshot into this proxy under LockObject. On the first load it builds the
        /// collections; on later loads it brings them to the snapshot's content using the smallest
        /// set of adds and removes. It never calls the service, because it uses the internal
        /// collection methods that skip the change events.
        /// </summary>
        internal void LoadData(DataBusiness.NozzleCameraRel data)
        {
            lock (LockObject)
            {
                // This message is logged at the default level, not only when debug is on, and it
                // shows the OID as received, before any mapping.
                Logger.DoLog("Loading {0} with OID: {1}", "NozzleCameraRel", data.OID);

                // A resource object that is already loaded is never reloaded. Reload still fetches
                // from the service for it, but this return drops the data.
                if (IsLoaded && IsResourceObject) return;

                // IsLoaded stays false for the rest of the merge and becomes true again only at
                // the end, after OnLoadDataComplete.
                IsLoaded = false;
                // A negative OID can be replaced through the session's MapOids table. For example,
                // if MapOids maps -3 to 512, data.OID becomes 512. A negative OID with no entry in
                // the table is kept as it is.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be set before any cache call, because both caches below use it as
                // the key.
                SetOid(data.OID);
                // This object is registered as newly created under its OID. Resource objects are
                // also added to the static cache near the end of this method.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                // Base fields are loaded before the collections, so the collection code below runs
                // with the base data already in place.
                base.LoadData(data);
                // A null map means this is the first load, so the map is built and filled. An
                // existing map is merged with the snapshot instead.
                if (_fieldNozzleAccelerations == null)
                {
                    List<bool> valueFlags = new List<bool> { false };
                    // A resource copy gets a map with no association id and no event handlers.
                    // Edits to it therefore never reach the Adding, Removing or Clearing handlers
                    // below.
                    if (IsResourceObject)
                    {
                        // The valueFlags list, holding a single false, is passed to both forms of
                        // the map.
                        _fieldNozzleAccelerations = new DictionaryProxy<NozzleType, MachineNozzleAcceleration>(SessionInstance, this, false, valueFlags);
                    }
                    else
                    {
                        _fieldNozzleAccelerations =
                            new DictionaryProxy<NozzleType, MachineNozzleAcceleration>(SessionInstance, this,
                                                                                       AssociationId.
                                                                                           NozzleCameraRel_m_spNozzleAccelerations,
                                                                                       false, valueFlags);
                        _fieldNozzleAccelerations.DictionaryAdding += OnNozzleAccelerationsAdding;
                        _fieldNozzleAccelerations.DictionaryRemoving += OnNozzleAccelerationsRemoving;
                        _fieldNozzleAccelerations.DictionaryClearing += OnNozzleAccelerationsClearing;
                    }
                    // If the snapshot has no accelerations, the new map stays empty.
                    if (data.NozzleAccelerations != null)
                    {
                        foreach (KeyValuePair<DataBusiness.NozzleType, DataBusiness.MachineNozzleAcceleration> item in data.NozzleAccelerations)
                        {
                            DataBusiness.NozzleType newKey = item.Key;
                            NozzleType tmpNewKey = ObjectInstanceHelper.GetOrCreateServer<DataBusiness.NozzleType, NozzleType>(SessionInstance, newKey);
                            DataBusiness.MachineNozzleAcceleration item1 = item.Value;
                            // Keys are resolved through the server-object cache and values through
                            // the non-server one. Each value gets the map itself as its parent and
                            // the accelerations association id.
                            MachineNozzleAcceleration newValue = ObjectInstanceHelper.GetOrCreateNonserver<DataBusiness.MachineNozzleAcceleration, MachineNozzleAcceleration>(SessionInstance, item1, _fieldNozzleAccelerations, AssociationId.NozzleCameraRel_m_spNozzleAccelerations, false);
                            // AddInternal fills the map without raising DictionaryAdding, so
                            // loading data never echoes changes back to the service.
                            _fieldNozzleAccelerations.AddInternal(tmpNewKey, newValue, -1);
                        }
                    }
                }
                else
                {
                    // Merge path for an existing map. A null in the snapshot means empty and
                    // clears the whole map. A non-null snapshot is synchronized key by key.
                    if (data.NozzleAccelerations != null)
                    {
                        // The keys to drop are computed against the snapshot before any change is
                        // made, so the loop below cannot affect which keys end up in this list.
                        List<NozzleType> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemoved(ref _fieldNozzleAccelerations, data.NozzleAccelerations);
                        foreach (KeyValuePair<DataBusiness.NozzleType, DataBusiness.MachineNozzleAcceleration> item in data.NozzleAccelerations)
                        {
                            DataBusiness.NozzleType newKey = item.Key;
                            NozzleType tmpNewKey = ObjectInstanceHelper.GetOrCreateServer<DataBusiness.NozzleType, NozzleType>(SessionInstance, newKey);
                            DataBusiness.MachineNozzleAcceleration item1 = item.Value;
                            MachineNozzleAcceleration newValue = ObjectInstanceHelper.GetOrCreateNonserver<DataBusiness.MachineNozzleAcceleration, MachineNozzleAcceleration>(SessionInstance, item1, _fieldNozzleAccelerations, AssociationId.NozzleCameraRel_m_spNozzleAccelerations, false);
                            // Three cases. A missing key is added. A key whose current value is a
                            // different instance is removed and then added again. A key whose
                            // current value is the same instance, by reference, is left alone.
                            if (!_fieldNozzleAccelerations.ContainsKey(tmpNewKey))
                            {
                                _fieldNozzleAccelerations.AddInternal(tmpNewKey, newValue, -1);
                            }
                            else if (!ReferenceEquals(_fieldNozzleAccelerations[tmpNewKey], newValue))
                            {
                                // Remove and then add, because the internal add is only used here
                                // for keys that are not yet present.
                                _fieldNozzleAccelerations.RemoveInternal(tmpNewKey);
                                _fieldNozzleAccelerations.AddInternal(tmpNewKey, newValue, -1);
                            }
                        }
                        // Keys that exist locally but not in the snapshot are removed after all
                        // adds have been made.
                        foreach (var item in itemsToBeRemoved)
                        {
                            _fieldNozzleAccelerations.RemoveInternal(item);
                        }
                    }
                    else
                    {
                        // A null accelerations map in the snapshot clears the local map without
                        // raising DictionaryClearing.
                        _fieldNozzleAccelerations.ClearInternal();
                    }
                }

                // The first load builds the cameras list with handlers attached. Unlike the
                // acceleration map, this does not depend on IsResourceObject.
                if (_fieldCameras == null)
                {
                    _fieldCameras = new ListProxy<CameraType>(SessionInstance, this, AssociationId.NozzleCameraRel_m_spCameras, false, true);
                    _fieldCameras.ListAdding += OnCamerasAdding;
                    _fieldCameras.ListRemoving += OnCamerasRemoving;
                    _fieldCameras.ListClearing += OnCamerasClearing;
                    // Cameras_CR maps a number to a camera. For example, {0: A, 2: B} stores A
                    // under 0 and B under 2 in the list.
                    if (data.Cameras_CR != null)
                    {
                        foreach (KeyValuePair<int, DataBusiness.CameraType> item in data.Cameras_CR)
                        {
                            var item1 = item.Value;
                            int nScannerNo = item.Key;
                            var item2 = ObjectInstanceHelper.GetOrCreateStatic<DataBusiness.CameraType, CameraType>(SessionInstance, item1);
                            // Cameras are resolved as static objects, and each is stored under its
                            // own number from the snapshot.
                            _fieldCameras.AddInternal(item2, nScannerNo);
                        }
                    }
                }
                else
                {
                    // A null Cameras_CR in the snapshot clears the list. Otherwise the list is
                    // synchronized record by record.
                    if (data.Cameras_CR != null)
                    {
                        // The cameras to drop are computed from data.Cameras, before the
                        // Cameras_CR map is walked.
                        List<CameraType> itemsToBeRemoved = CollectionHelper.GetListItemsToBeRemoved(ref _fieldCameras, data.Cameras);
                        foreach (KeyValuePair<int, DataBusiness.CameraType> item in data.Cameras_CR)
                        {
                            var item1 = item.Value;
                            int nScannerNo = item.Key;
                            var item2 = ObjectInstanceHelper.GetOrCreateStatic<DataBusiness.CameraType, CameraType>(SessionInstance, item1);
                            // A record is a camera together with its number. A record that already
                            // matches exactly is skipped.
                            if (!_fieldCameras.ContainsCollectionRecord(item2, nScannerNo))
                            {
                                // The same camera under a different number is moved. For example,
                                // if A is stored under 0 and the snapshot has A under 2, A is
                                // removed, dropped from the removal list, and then added again
                                // under 2.
                                if (_fieldCameras.Contains(item2))
                                {
                                    _fieldCameras.RemoveInternal(item2);
                                    // This entry must come off the removal list. Otherwise the
                                    // cleanup loop below would remove the camera that was just
                                    // added again.
                                    itemsToBeRemoved.Remove(item2);
                                }
                                _fieldCameras.AddInternal(item2, nScannerNo);
                            }
                        }
                        // Removes the cameras that are still on the list, those present locally
                        // but missing from the snapshot.
                        foreach (var item in itemsToBeRemoved)
                        {
                            _fieldCameras.RemoveInternal(item);
                        }
                    }
                    else
                    {
                        // Clears the list without raising ListClearing.
                        _fieldCameras.ClearInternal();
                    }
                }
                // A resource object is added to the static cache. The early return at the top then
                // blocks any later load of it.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }
                // Sets the object type again after the merge, as in both notification-based
                // constructors.
                UpdateObjectType(ObjectType.NozzleCameraRel);

                // Hook for extra loading work. It runs before IsLoaded turns true, so it still
                // sees the object as not loaded.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Fetches a fresh snapshot by OID, ParentId and ServerObjectId and merges it through
        /// LoadData, using the same retry loop as the constructors.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {0}.Reload()", "NozzleCameraRel");
            }
            for (int nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // The collections already exist at this point, so LoadData takes its merge
                        // branch: only the differences are applied, and the local collection
                        // instances are kept.
                        DataBusiness.NozzleCameraRel data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, communicationException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}.Reload(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
        }

        /// <summary>
        /// Called by the map before a local add takes effect. The handler checks both objects and
        /// then sends their OIDs to the service inside a transaction.
        /// </summary>
        int OnNozzleAccelerationsAdding(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The key and the value are checked against this session before anything is sent
                // to the service.
                ValidateObjectSessionInstances(args.Key);
                ValidateObjectSessionInstances(args.Value);
                // The casts assume the key is a NozzleType and the value is a
                // MachineNozzleAcceleration; any other type throws InvalidCastException here.
                GetChannel().NozzleAccelerationsAdd(OID, ParentId, ServerObjectId, ((NozzleType) args.Key).OID, ((MachineNozzleAcceleration) args.Value).OID);
                scope.Commit();
            }
            // The acceleration handlers always return -1 to the map.
            return nRetVal;
        }

        /// <summary>
        /// Only the key's OID is sent, because the service finds the entry to remove by its nozzle
        /// type.
        /// </summary>
        int OnNozzleAccelerationsRemoving(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().NozzleAccelerationsRemove(OID, ParentId, ServerObjectId, ((NozzleType) args.Key).OID);
                scope.Commit();
            }
            return nRetVal;
        }

        /// <summary>
        /// Asks the service to clear every acceleration of this object. The transaction is
        /// committed only if the call returns.
        /// </summary>
        int OnNozzleAccelerationsClearing(object sender, DictionaryChangeArgs args)
        {
            int nRetVal = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().NozzleAccelerationsClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return nRetVal;
        }

        /// <summary>
        /// Unlike the other handlers, this one returns the service's result from CamerasAdd2 to the
        /// list proxy. The default of -1 is only returned if the code never reaches the assignment,
        /// which can only happen if the call throws.
        /// </summary>
        int OnCamerasAdding(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                // If the service call throws, scope.Commit is skipped, and the using block
                // disposes the uncommitted scope.
                nRetVal = GetChannel().CamerasAdd2(OID, ParentId, ServerObjectId, ((CameraType)args.Item).OID);
                scope.Commit();
            }
            return nRetVal;
        }

        /// <summary>
        /// Removal by camera OID. Unlike the add handler, it does not check session instances
        /// first.
        /// </summary>
        int OnCamerasRemoving(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CamerasRemove(OID, ParentId, ServerObjectId, ((CameraType) args.Item).OID);
                scope.Commit();
            }
            return nRetVal;
        }

        /// <summary>
        /// Sends a single clear request for the whole cameras list of this object.
        /// </summary>
        int OnCamerasClearing(object sender, ListChangeArgs args)
        {
            int nRetVal = -1;
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CamerasClear(OID, ParentId, ServerObjectId);
                scope.Commit();
            }
            return nRetVal;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Link to access read-only information about reduced nozzle acceleration.
        /// </summary>
        [Documentation("Link to access read-only information about reduced nozzle acceleration.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Collection)]
        [CollectionType("NozzleType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Object)]
        [CollectionType("MachineNozzleAcceleration", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        public DictionaryProxy<NozzleType, MachineNozzleAcceleration> NozzleAccelerations
        {
            // Local edits to this map go through the service via the handlers above, except on
            // resource objects, whose map has no handlers attached.
            get { return _fieldNozzleAccelerations; }
        }

        /// <summary>
        /// Link to access a list of cameras to be used with associated component shapes.
        /// </summary>
        [Documentation("Link to access a list of cameras to be used with associated component shapes.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("CameraType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.StaticObject)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<CameraType> Cameras
        {
            // Edits to this list reach the service through the camera handlers, which are attached
            // in every construction path.
            get { return _fieldCameras; }
        }

        /// <summary>
        /// Query if HasAtLeastOneComponentSensorConfigured
        /// </summary>
        [Model(false)]
        public bool HasAtLeastOneComponentSensorConfigured
        {
            // Nothing is cached here: each read calls the service again, with the same retry loop
            // as the constructors.
            get
            {
                // If the retries run out before a call succeeds, the property returns this false.
                bool proxyReturn = false;
                for (int nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                        }
                        else
                        {
                            // The service is asked with the usual triple of identifiers, and a
                            // successful answer marks the service as alive.
                            proxyReturn = GetChannel().HasAtLeastOneComponentSensorConfigured(OID, ParentId, ServerObjectId);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException communicationException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, communicationException, SessionInstance);
                    }
                    catch (SocketException socketException)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                    }
                    catch (Exception exc)
                    {
                        Logger.DoLog("{0}:bool HasAtLeastOneComponentSensorConfigured: Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                        throw;
                    }
                }
                // Returns either the service's answer or false if every attempt failed.
                return proxyReturn;
            }
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// The function automatically adds the component sensors required by the Nozzle Camera Rel.
        /// </summary>
        public bool AddComponentSensors()
        {
            // The outer try only logs and rethrows. Communication and socket errors are handled
            // inside the retry loop, and any other exception leaves the transaction uncommitted
            // and reaches this catch.
            try
            {
                bool proxyReturn = false;
                bool returnValue = false;
                // The whole retry loop runs inside a single TransactionScope, so retries belong to
                // the same transaction.
                using (TransactionScope scope = new TransactionScope(SessionInstance))
                {
                    // This loop has no catch-all. Any exception other than a communication or
                    // socket error leaves both the loop and the using block at once.
                    for (int nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                            }
                            else
                            {
                                returnValue = GetChannel().AddComponentSensors(OID, ParentId, ServerObjectId);
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        catch (CommunicationException communicationException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, communicationException, SessionInstance);
                        }
                        catch (SocketException socketException)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                        }
                    }
                    // If the retries ran out, returnValue is still false, and that false is passed
                    // on.
                    proxyReturn = returnValue;
                    // Commit runs whether or not the service call succeeded; it is only skipped
                    // when an exception escapes.
                    scope.Commit();
                }
                // The result returned to the caller is the hook's value, not the raw service
                // answer.
                proxyReturn = OnAddComponentSensorsBusinessRuleCheck(proxyReturn);
                return proxyReturn;
            }
            catch (Exception exc)
            {
                // Logs and rethrows errors from the transaction, the hook, or uncaught service
                // exceptions, keeping the original exception.
                Logger.DoLog("{0}.AddComponentSensors(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }

        /// <summary>
        /// Tells the service that the association id of this sub-object has changed. This object's
        /// OID is sent in the first argument's position.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {0}.{1}()", "NozzleCameraRel", "OnUpdatedAssociation");
            }
            for (int nRetryAttempts = 0; nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
                    }
                    else
                    {
                        // Sends the current association id as an int, together with this object's
                        // identifiers, and retries the way the other remote calls do.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException communicationException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, communicationException, SessionInstance);
                }
                catch (SocketException socketException)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, socketException, SessionInstance);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}.{1}(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel", "OnUpdatedAssociation");
                    throw;
                }
            }
        }

        #endregion

        #region PerContractRegion

        /// <summary>
        /// The channel is looked up again on each call, by contract name and session, so this
        /// object never holds a channel itself.
        /// </summary>
        ContractService.INozzleCameraRel GetChannel()
        {
            return SessionManager.GetChannel<ContractService.INozzleCameraRel>("INozzleCameraRel", SessionInstance);
        }

        /// <summary>
        /// Gives callers outside this class the raw service channel used for this object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }
        #endregion

        #region Notifications

        /// <summary>
        /// Handles all create notifications received from the service.
        /// </summary>
        /// <param name="notificationCreate">Contains the data of the created sub object</param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id in the notification decides which collection receives the new
            // sub-object.
            switch (notificationCreate.AID_Int)
            {
                case (int)AssociationId.NozzleCameraRel_m_spNozzleAccelerations:
                    // Example: a notification whose AID_Int equals
                    // NozzleCameraRel_m_spNozzleAccelerations is handed to the acceleration map,
                    // which creates and inserts the entry.
                    _fieldNozzleAccelerations.ProcessCreateNotification(notificationCreate);
                    break;
                case (int)AssociationId.NozzleCameraRel_m_spCameras:
                    _fieldCameras.ProcessCreateNotification(notificationCreate);
                    break;
                // Any other association id goes to the custom hook.
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Handles all delete notifications received from the service.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">Oid to delete in the proxy</param>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The first handler that claims the OID wins. The map is asked first, then the
            // cameras, then the hook. The result is true only if one of them handled the deletion.
            if (_fieldNozzleAccelerations.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            // Only reached if the map did not handle this OID.
            if (_fieldCameras.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            // Fallback when neither collection owns the deleted OID. Its return value is passed on
            // as this method's result.
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Handles all updates received from the service.
        /// </summary>
        /// <param name="notificationUpdate">Contains the data that has changed</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Each packet is handled on its own. This class declares no property cases of its own,
            // so every packet is passed on.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int nVersion = packet.Version;
                PropertyId currentPropertyId = (PropertyId)packet.PropertyId_Int;
                switch (currentPropertyId)
                {
                    // With no explicit cases, every property id goes to
                    // OnCustomProcessUpdateNotification.
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion

        #region GenericTree

        /// <summary>
        /// Logging wrapper around InternalFindObject. The start message needs debug level, but the
        /// result message is always written.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject objReturn = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}[{2}]:FindObject({0})", nOid, "NozzleCameraRel", OID);
            }
            try
            {
                try
                {
                    // The inner catch logs and rethrows, and the finally block below still runs.
                    objReturn = InternalFindObject(nOid);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}.FindObject(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
            finally
            {
                // On an exception objReturn is still null, so the finally block logs "did not
                // find" before the exception goes on to the caller.
                if (objReturn != null)
                {
                    Logger.DoLog("{2}[{3}].FindObject({0}) found object type: {1}", nOid, objReturn.GetType().Name, "NozzleCameraRel", OID);
                }
                else
                {
                    Logger.DoLog("{2}[{3}].FindObject({0}) did not find Object", nOid, OID, "NozzleCameraRel", OID);
                }
            }
            return objReturn;
        }

        /// <summary>
        /// Same logging wrapper as FindObject, around the deep search.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject objReturn = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}[{2}]:FindObjectDeep({0})", nOid, "NozzleCameraRel", OID);
            }
            try
            {
                try
                {
                    objReturn = InternalFindObjectDeep(nOid);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
            finally
            {
                if (objReturn != null)
                {
                    Logger.DoLog("{2}[{3}].FindObjectDeep({0}) found object type: {1}", nOid, objReturn.GetType().Name, "NozzleCameraRel", OID);
                }
                else
                {
                    Logger.DoLog("{2}[{3}].FindObjectDeep({0}) did not find Object", nOid, OID, "NozzleCameraRel", OID);
                }
            }
            return objReturn;
        }

        /// <summary>
        /// Collects the server objects under this one into dictServerObjects, with their hierarchy
        /// levels, through InternalGetChildServerObjects.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // The null check comes before logging, because the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}[{3}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, "NozzleCameraRel", OID);
            }
            try
            {
                try
                {
                    InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
            finally
            {
                // Logs the dictionary size after the walk, which includes entries that were
                // already there before this call.
                Logger.DoLog("{2}[{3}]:GetChildServerObjects({0},{1}) returning {4} objects.", bOnlyIncludeLoaded, nHierarchyLevel, "NozzleCameraRel", OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Adds this object and its non-resource, non-named sub-objects to childObjects. No start
        /// message is logged here.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("{0}.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject, with the same message pattern as
        /// FindObject.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject objReturn = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}[{2}]:FindServerObject({0})", nServerObjectId, "NozzleCameraRel", OID);
            }
            try
            {
                try
                {
                    objReturn = InternalFindServerObject(nServerObjectId);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}.FindServerObject(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
            finally
            {
                if (objReturn != null)
                {
                    Logger.DoLog("{2}[{3}].FindServerObject({0}) found object type: {1}", nServerObjectId, objReturn.GetType().Name, "NozzleCameraRel", OID);
                }
                else
                {
                    Logger.DoLog("{2}[{3}].FindServerObject({0}) did not find Object", nServerObjectId, OID, "NozzleCameraRel", OID);
                }
            }
            return objReturn;
        }

        /// <summary>
        /// Logging wrapper around InternalIsReferencedInHierarchy. It logs the boolean result even
        /// when the search throws; in that case false is logged.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool blnReturn = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}[{2}]:IsReferencedInHierarchy({0})", nOid, "NozzleCameraRel", OID);
            }
            try
            {
                try
                {
                    blnReturn = InternalIsReferencedInHierarchy(nOid);
                }
                catch (Exception exc)
                {
                    Logger.DoLog("{0}.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                    throw;
                }
            }
            finally
            {
                Logger.DoLog("{2}[{3}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blnReturn, "NozzleCameraRel", OID);
            }
            return blnReturn;
        }

        #endregion

        #region Undo method

        /// <summary>
        /// method that contains some logic to cancel an Action.
        /// </summary>
        /// <param name="operation">the operation that we are undoing.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the undo operation is read.
            UndoProperty uProperty = operation[0];
            PropertyId currentPropertyId = uProperty.Id;
            object value = uProperty.Value;
       
            // This class has no undoable properties of its own, so every property id goes to
            // OnCustomUndo.
            switch (currentPropertyId)
            {
                default:
                    value = OnCustomUndo(currentPropertyId, value);
                    break;
            }

            // The value returned by the hook is written back into the operation's property entry.
            uProperty.Value = value;
        }

        #endregion

        #region CommunicationCode

        /// <summary>
        /// Depth-first search by OID in a fixed order: this object, then the map's contents, then
        /// the map itself, then the cameras' contents, then the list itself, then the hook.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // This object's own OID is checked first, so a matching OID returns this object.
                if (OID == nOid)
                {
                    return this;
                }
                IObject objReturn;
                // A collection that is still null is skipped without an error.
                if (_fieldNozzleAccelerations != null)
                {
                    objReturn = ((InternalIObject)_fieldNozzleAccelerations).InternalFindObject(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    else if (((IObject)_fieldNozzleAccelerations).OID == nOid)
                    {
                        // A collection has an OID of its own and can itself be the object found.
                        return _fieldNozzleAccelerations;
                    }
                }
                if (_fieldCameras != null)
                {
                    objReturn = ((InternalIObject)_fieldCameras).InternalFindObject(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    else if (((IObject)_fieldCameras).OID == nOid)
                    {
                        return _fieldCameras;
                    }
                }
                // When neither this object nor its collections match, the result comes from the
                // hook, which may be null.
                objReturn = OnInternalFindObject(nOid);
                return objReturn;
            }
            catch (Exception exc)
            {
                Logger.DoLog("{0}.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }

        /// <summary>
        /// Same order as InternalFindObject, but the collections are asked for their deep search.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject objReturn;
                if (OID == nOid)
                {
                    return this;
                }
                if (_fieldNozzleAccelerations != null)
                {
                    objReturn = ((InternalIObject)_fieldNozzleAccelerations).InternalFindObjectDeep(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    else if (((IObject)_fieldNozzleAccelerations).OID == nOid)
                    {
                        return _fieldNozzleAccelerations;
                    }
                }
                if (_fieldCameras != null)
                {
                    objReturn = ((InternalIObject)_fieldCameras).InternalFindObjectDeep(nOid);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                    else if (((IObject)_fieldCameras).OID == nOid)
                    {
                        return _fieldCameras;
                    }
                }
                objReturn = OnInternalFindObjectDeep(nOid);
                return objReturn;
            }
            catch (Exception exc)
            {
                Logger.DoLog("{0}.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }

        /// <summary>
        /// Does not compare this object's OID. Only the collections and the hook are searched for
        /// the server object id.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // The first non-null result wins, in this order: map, cameras, hook.
                IObject objReturn;
                if (_fieldNozzleAccelerations != null)
                {
                    objReturn = ((InternalIObject)_fieldNozzleAccelerations).InternalFindServerObject(nServerObjectId);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                }
                if (_fieldCameras != null)
                {
                    objReturn = ((InternalIObject)_fieldCameras).InternalFindServerObject(nServerObjectId);
                    if (objReturn != null)
                    {
                        return objReturn;
                    }
                }
                objReturn = OnInternalFindServerObject(nServerObjectId);
                return objReturn;
            }
            catch (Exception exc)
            {
                Logger.DoLog("{0}.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }

        /// <summary>
        /// Adds server objects found under this one to dictServerObjects, with their levels.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Children are one level deeper than the caller. For example, a call with level 2
                // passes level 3 to both collections and to the hook.
                nHierarchyLevel++;
                // A collection flagged as a resource object is not walked for server objects.
                if (_fieldNozzleAccelerations != null && !((IObject)_fieldNozzleAccelerations).IsResourceObject)
                {
                    ((InternalIObject)_fieldNozzleAccelerations).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldCameras != null && !((IObject)_fieldCameras).IsResourceObject)
                {
                    ((InternalIObject)_fieldCameras).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("{0}.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }

        /// <summary>
        /// Flattens this object and its sub-objects into childObjects in a fixed order: this
        /// object, the map, the cameras, then the hook.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // This object is always added, before any of its children.
                childObjects.Add(this);
                // Collections that are resource objects or named objects are skipped, so their
                // contents are not included.
                if (_fieldNozzleAccelerations != null && !((IObject)_fieldNozzleAccelerations).IsResourceObject && !((IObject)_fieldNozzleAccelerations).IsNamedObject)
                {
                    ((InternalIObject)_fieldNozzleAccelerations).InternalGetChildSubObjects(childObjects);
                }
                if (_fieldCameras != null && !((IObject)_fieldCameras).IsResourceObject && !((IObject)_fieldCameras).IsNamedObject)
                {
                    ((InternalIObject)_fieldCameras).InternalGetChildSubObjects(childObjects);
                }
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exc)
            {
                Logger.DoLog("{0}.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }

        /// <summary>
        /// Returns true if the OID is this object, anything in either collection, or either
        /// collection itself. Otherwise the hook decides.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                bool blnReturn;
                if (OID == nOid)
                {
                    return true;
                }
                // For each collection the contents are checked first and the collection's own OID
                // second, the same order as in InternalFindObject.
                if (_fieldNozzleAccelerations != null)
                {
                    blnReturn = ((InternalIObject)_fieldNozzleAccelerations).InternalIsReferencedInHierarchy(nOid);
                    if (blnReturn)
                    {
                        return true;
                    }
                    else if (((IObject)_fieldNozzleAccelerations).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldCameras != null)
                {
                    blnReturn = ((InternalIObject)_fieldCameras).InternalIsReferencedInHierarchy(nOid);
                    if (blnReturn)
                    {
                        return true;
                    }
                    else if (((IObject)_fieldCameras).OID == nOid)
                    {
                        return true;
                    }
                }
                // When nothing here matches, the final result is left to the overridable hook.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exc)
            {
                Logger.DoLog("{0}.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exc, "NozzleCameraRel");
                throw;
            }
        }
        #endregion

    }
}
