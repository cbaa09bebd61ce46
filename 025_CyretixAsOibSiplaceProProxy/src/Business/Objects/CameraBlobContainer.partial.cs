/*
 * Mirrors a service-side container holding three dictionaries of CameraBlob values: two keyed by
 * identity, camera type and blob vision type (line and station), and one keyed by camera type and
 * blob vision type only. LoadData turns a data contract into these dictionaries, either building
 * them fresh or reconciling existing ones. The public constructors and Reload fetch that contract
 * inside a retry loop, over the channel from GetChannel. On non-resource objects, dictionary
 * events forward each local change to the service inside a TransactionScope, and notifications and
 * lookups walk the three dictionaries in a fixed order.
 */
using Cyretix.As.Oib.SiplacePro.Types;
#region Using Directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.ServiceModel;
using System.ServiceModel.Dispatcher;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;


#endregion     //Using directives

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Sealed, serializable non-server object. IDeserializationCallback lets it rejoin a session
    /// after deserialization, IProxy exposes its service channel, and IUndo sends undo operations
    /// to a custom hook. All of its own state lives in three DictionaryProxy fields. Whether those
    /// dictionaries get association ids and event handlers depends on IsResourceObject at the time
    /// LoadData first builds them.
    /// </summary>
    [Serializable]
    public sealed class CameraBlobContainer : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region fields

        /// <summary>
        /// Line-level blobs keyed by ((Identity, CameraType), BlobVisionType). In the data contract
        /// the BlobVisionType travels as an int. The contract's Identity and CameraType are
        /// contract types that LoadData converts through the session's caches before building each
        /// key.
        /// </summary>
        private DictionaryProxy<
            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
            CameraBlob> m_spLineCameraBlobs;

        /// <summary>
        /// Station-level blobs with the same nested key shape as the line dictionary. They are
        /// built, filled and reconciled by the same steps, differing only in association id,
        /// contract property and event handlers.
        /// </summary>
        private DictionaryProxy<
            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
            CameraBlob> m_spStationCameraBlobs;

        /// <summary>
        /// Blobs keyed only by (CameraType, BlobVisionType), with no Identity part. Every builder
        /// in this class passes it a property list of two entries rather than the three used for
        /// the line and station dictionaries.
        /// </summary>
        private DictionaryProxy<
            KeyValuePair<CameraType, BlobVisionType>, 
            CameraBlob> m_spCameraBlobs;

        #endregion     //fields

        /// <summary>
        /// Runs after the serializer has restored the object graph. The session is set first
        /// because the cache registration below goes through _session. A resource object that found
        /// a session is registered as a static non-server object under its OID, and
        /// SetParentsAfterDeserialization runs last whether or not a session was found.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);

            if( _session != null && IsResourceObject )
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            SetParentsAfterDeserialization();
        }

        #region constructors

        /// <summary>
        /// No session is passed to the base constructor, so every use of SessionInstance below
        /// depends on whichever session the base class supplies on its own.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use CameraBlobContainer(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public CameraBlobContainer()
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer()"); }

            // The for loop has no increment clause: nRetry changes only through the ref arguments
            // of the ReliableChannelHelper calls. The loop leaves early only through the return
            // after a successful load or by rethrowing an unexpected exception. If the loop
            // condition fails first, the constructor completes without loading data, and the three
            // dictionary fields stay null.
            for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    // When the service is not marked alive and the session is not initializing,
                    // this pass is spent on ForceCheckAlive instead of a service call. While the
                    // session is initializing, the call is attempted even if IsServiceAlive is
                    // false.
                    if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetry );
                    }
                    else
                    {
                        // Create on the channel returns the contract for a new container, and
                        // LoadData builds the dictionaries from it. IsServiceAlive is set only
                        // after LoadData returns, so an exception while loading leaves the flag as
                        // it was.
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    // Communication and socket failures go to the helper with nRetry passed by
                    // reference, so the helper controls whether another pass is made. Any other
                    // exception is logged at error level and rethrown unchanged, which ends
                    // construction.
                    ReliableChannelHelper.HandleCommunicationError( ref nRetry,  ex, SessionInstance );
                }
                catch (SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
                }
                catch (Exception x)
                {
                    Logger.DoLog("CameraBlobContainer(): Got exception!", Logger.LogLevel.Error, x);
                    throw;
                }
            }
        }

        /// <summary>
        /// Passes the session to the base and then runs the same retry, create and load sequence as
        /// the parameterless constructor, with the same exit rules for the loop.
        /// </summary>
        public CameraBlobContainer(Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer(ProxyArch.Session session)"); }

            for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetry );
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError( ref nRetry,  ex, SessionInstance );
                }
                catch (SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
                }
                catch (Exception x)
                {
                    Logger.DoLog("CameraBlobContainer(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, x);
                    throw;
                }
            }
        }

        #endregion     //constructors

        #region Internal constructors

        /// <summary>
        /// Builds a container from a contract already in hand, with no service call and no retry
        /// loop. SetParent runs before LoadData, and the parent's sub-object cache entry is added
        /// only after loading, so the object is cached with its parent and data already in place.
        /// </summary>
        internal CameraBlobContainer(
            Contracts.Data.Business.Objects.CameraBlobContainer data, 
            IObject parent, 
            Session session)
            : base (session)
        {
            SetParent( parent, false );
            LoadData(data);
            AddToServerObjectSubObjectCache( parent );
        }

        /// <summary>
        /// Same as the previous constructor, but it also records the association under which the
        /// parent holds this object. _aid is assigned after LoadData, and OnUpdatedAssociation
        /// later sends it to the service as an int.
        /// </summary>
        internal CameraBlobContainer(
            Contracts.Data.Business.Objects.CameraBlobContainer data,
            IObject parent, 
            AssociationId aid, 
            Session session)
            : base (session)
        {
            SetParent( parent, false );
            LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache( parent );
        }

        /// <summary>
        /// Builds an empty container from a create notification. Any update packets are processed
        /// before the dictionaries exist, and ProcessUpdateNotification passes each of them to the
        /// custom hook. All three dictionaries are then created with their association ids and
        /// handlers regardless of IsResourceObject, unlike LoadData. IsLoaded is set at the end, so
        /// a later LoadData on a resource object returns early.
        /// </summary>
        internal CameraBlobContainer(
            IObject parent, 
            Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, 
            Session session)
            : base (session, notificationCreate)
        {
            SetParent( parent, false );
            UpdateObjectType( ObjectType.CameraBlobContainer);
            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }


            // Each list holds one false entry per commented property. The line and station lists
            // have three entries and the camera-blob list has two, matching the lists built in
            // LoadData and in the association constructor.
            List<bool> dictProperties1 = new List<bool>();
            dictProperties1.Add( false ); //OID
            dictProperties1.Add( false ); //Version
            dictProperties1.Add( false ); //Deleted
            m_spLineCameraBlobs = new DictionaryProxy<
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                CameraBlob>(
                    SessionInstance, this, AssociationId.CameraBlobContainer_m_spLineCameraBlobs, false, dictProperties1);
                // Attaching the handlers here sends the adding, removing and clearing events of
                // this dictionary to the service-forwarding handlers further down.
                m_spLineCameraBlobs.DictionaryAdding += OnLineCameraBlobsAdding;
                m_spLineCameraBlobs.DictionaryRemoving += OnLineCameraBlobsRemoving;
                m_spLineCameraBlobs.DictionaryClearing += OnLineCameraBlobsClearing;


            List<bool> dictProperties2 = new List<bool>();
            dictProperties2.Add( false ); //OID
            dictProperties2.Add( false ); //Version
            dictProperties2.Add( false ); //Deleted
            m_spStationCameraBlobs = new DictionaryProxy<
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                CameraBlob>(
                    SessionInstance, this, AssociationId.CameraBlobContainer_m_spStationCameraBlobs, false, dictProperties2);
                m_spStationCameraBlobs.DictionaryAdding += OnStationCameraBlobsAdding;
                m_spStationCameraBlobs.DictionaryRemoving += OnStationCameraBlobsRemoving;
                m_spStationCameraBlobs.DictionaryClearing += OnStationCameraBlobsClearing;


            List<bool> dictProperties3 = new List<bool>();
            dictProperties3.Add( false ); //OID
            dictProperties3.Add( false ); //Version
            m_spCameraBlobs = new DictionaryProxy<
                KeyValuePair<CameraType, BlobVisionType>, 
                CameraBlob>(
                    SessionInstance, this, AssociationId.CameraBlobContainer_m_spCameraBlobs, false, dictProperties3);
                m_spCameraBlobs.DictionaryAdding += OnCameraBlobsAdding;
                m_spCameraBlobs.DictionaryRemoving += OnCameraBlobsRemoving;
                m_spCameraBlobs.DictionaryClearing += OnCameraBlobsClearing;



            // IsLoaded becomes true only after all three dictionaries exist. The parent's
            // sub-object cache entry is added last.
            IsLoaded = true;
            AddToServerObjectSubObjectCache( parent );
        }

        /// <summary>
        /// Builds a new, empty container for an association of the given parent without contacting
        /// the service. The dictionaries are wired exactly as in the notification constructor, and
        /// _aid records the association.
        /// </summary>
        internal CameraBlobContainer(IObject parent, AssociationId aid, Session session)
            : base(session)
        {
        	SetParent( parent, false );
            UpdateObjectType( ObjectType.CameraBlobContainer);

            List<bool> dictProperties1 = new List<bool>();
            dictProperties1.Add( false ); //OID
            dictProperties1.Add( false ); //Version
            dictProperties1.Add( false ); //Deleted
            m_spLineCameraBlobs = new DictionaryProxy<
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                CameraBlob>(
                    SessionInstance, this, AssociationId.CameraBlobContainer_m_spLineCameraBlobs, false, dictProperties1);
                m_spLineCameraBlobs.DictionaryAdding += OnLineCameraBlobsAdding;
                m_spLineCameraBlobs.DictionaryRemoving += OnLineCameraBlobsRemoving;
                m_spLineCameraBlobs.DictionaryClearing += OnLineCameraBlobsClearing;


            List<bool> dictProperties2 = new List<bool>();
            dictProperties2.Add( false ); //OID
            dictProperties2.Add( false ); //Version
            dictProperties2.Add( false ); //Deleted
            m_spStationCameraBlobs = new DictionaryProxy<
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                CameraBlob>(
                    SessionInstance, this, AssociationId.CameraBlobContainer_m_spStationCameraBlobs, false, dictProperties2);
                m_spStationCameraBlobs.DictionaryAdding += OnStationCameraBlobsAdding;
                m_spStationCameraBlobs.DictionaryRemoving += OnStationCameraBlobsRemoving;
                m_spStationCameraBlobs.DictionaryClearing += OnStationCameraBlobsClearing;


            List<bool> dictProperties3 = new List<bool>();
            dictProperties3.Add( false ); //OID
            dictProperties3.Add( false ); //Version
            m_spCameraBlobs = new DictionaryProxy<
                KeyValuePair<CameraType, BlobVisionType>, 
                CameraBlob>(
                    SessionInstance, this, AssociationId.CameraBlobContainer_m_spCameraBlobs, false, dictProperties3);
                m_spCameraBlobs.DictionaryAdding += OnCameraBlobsAdding;
                m_spCameraBlobs.DictionaryRemoving += OnCameraBlobsRemoving;
                m_spCameraBlobs.DictionaryClearing += OnCameraBlobsClearing;



        	_aid = aid;
        	IsLoaded = true;
            AddToServerObjectSubObjectCache( parent );
        }

        #endregion     //Internal constructors

        #region internal methods

        /// <summary>
        /// Entry point reached through the base class. A contract of any other type makes the as
        /// cast yield null, so it is ignored without an error.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.CameraBlobContainer dataDerived = data as Contracts.Data.Business.Objects.CameraBlobContainer;
            if (dataDerived != null)
            {
                LoadData(dataDerived);
            }
        }


        /// <summary>
        /// Applies a contract to this object while holding LockObject. An already-loaded resource
        /// object is left untouched. Otherwise IsLoaded stays false during the load while these
        /// steps run in order: the OID is resolved and set, base data loads, and each of the three
        /// dictionaries is built or reconciled in turn. IsLoaded becomes true only after
        /// OnLoadDataComplete.
        /// </summary>
        internal void LoadData(Contracts.Data.Business.Objects.CameraBlobContainer data)
        {
            lock (LockObject)
            {
                // This log is not guarded by IsDebugEnabled. Reading data.OID here means a null
                // contract throws inside the lock, before any state is changed.
                Logger.DoLog("Loading CameraBlobContainer with OID: {0}", data.OID);

                // This return comes before IsLoaded is cleared. A constructor or Reload on a
                // resource object that has already loaded therefore makes its service call but
                // applies nothing.
                if (IsLoaded && IsResourceObject)
                    return;

                // IsLoaded stays false until the last step, so an exception thrown during loading
                // leaves the object marked as not loaded.
                IsLoaded = false;

                
                //Start
                if (data.OID < 0)
                {
                    //Map back the created Oid from the service layer
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // A negative contract OID is replaced by its MapOids entry when one
                        // exists; an unmapped negative OID is kept unchanged. The contract object
                        // itself is modified, so a caller holding it also sees the new value.
                        // Example: if MapOids maps -3 to 1042, data.OID becomes 1042 before
                        // SetOid.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }


                // SetOid and the newly-created cache entry come before base.LoadData and the
                // dictionary loads, so both use the remapped OID.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData(data);


                // First load: the dictionary does not exist yet. A resource object gets a
                // dictionary with no association id and no handlers attached, so this class
                // forwards none of its changes. Any other object gets the association id and the
                // three handlers.
                if (m_spLineCameraBlobs == null)
                {
                    List<bool> dictProperties1 = new List<bool>();
                    dictProperties1.Add( false ); //OID
                    dictProperties1.Add( false ); //Version
                    dictProperties1.Add( false ); //Deleted

                    if (IsResourceObject)
                    {
                        m_spLineCameraBlobs = new DictionaryProxy<
                            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                            CameraBlob>(
                                SessionInstance, this, false, dictProperties1);
                    }
                    else
                    {
                        m_spLineCameraBlobs = new DictionaryProxy<
                            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                            CameraBlob>(
                                SessionInstance, this, AssociationId.CameraBlobContainer_m_spLineCameraBlobs, false, dictProperties1);
                        m_spLineCameraBlobs.DictionaryAdding += OnLineCameraBlobsAdding;
                        m_spLineCameraBlobs.DictionaryRemoving += OnLineCameraBlobsRemoving;
                        m_spLineCameraBlobs.DictionaryClearing += OnLineCameraBlobsClearing;
                    }

                    // A null collection in the contract leaves the newly built dictionary empty.
                    if (data.LineCameraBlobs_Int != null)
                    {
                        // Each contract entry is converted part by part. The Identity goes through
                        // the session's identity cache and the CameraType becomes a server object.
                        // The int becomes a BlobVisionType, and the CameraBlob becomes a
                        // non-server object tied to this dictionary and its association id.
                        foreach (KeyValuePair<
                            KeyValuePair<
                                KeyValuePair<Contracts.Data.Architecture.Objects.Identity, Contracts.Data.Business.Objects.CameraType>, 
                                int>, 
                            Contracts.Data.Business.Objects.CameraBlob> element in data.LineCameraBlobs_Int)
                        {
                            Contracts.Data.Architecture.Objects.Identity dataIdentity23 = element.Key.Key.Key;
                            Architecture.Objects.Identity i32 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract( dataIdentity23 );
                            Contracts.Data.Business.Objects.CameraType dataCameraType24 = element.Key.Key.Value;
                            CameraType ct24 = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, dataCameraType24);
                            int iBlobVisionType25 = element.Key.Value;
                            // An enum cast accepts any int, so a value that matches no named
                            // BlobVisionType member passes through unchanged.
                            BlobVisionType bt25 = (BlobVisionType)iBlobVisionType25;
                            Contracts.Data.Business.Objects.CameraBlob dataCameraBlob26 = element.Value;
                            CameraBlob cb26 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(
                                SessionInstance, dataCameraBlob26, m_spLineCameraBlobs, AssociationId.CameraBlobContainer_m_spLineCameraBlobs, false);

                            // On this first-load path, entries go in through AddInternal without a
                            // ContainsKey test. The reconcile path, by contrast, tests ContainsKey
                            // before adding.
                            m_spLineCameraBlobs.AddInternal(new KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>(new KeyValuePair<Identity,CameraType>(i32, ct24), bt25), cb26);
                        }
                    }
                }
                else
                {
                    if (data.LineCameraBlobs_Int != null)
                    {
                        // Reconcile path. The removal list is computed from the current dictionary
                        // and the contract before any additions, so keys added by the loop below
                        // cannot appear in it. The dictionary is passed by ref to the helper.
                        List<KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>> coll27 = CollectionHelper.GetItemsToBeRemoved3<Identity, CameraType, BlobVisionType, CameraBlob, Contracts.Data.Architecture.Objects.Identity, Contracts.Data.Business.Objects.CameraType, int, Contracts.Data.Business.Objects.CameraBlob>(ref m_spLineCameraBlobs, data.LineCameraBlobs_Int);

                        foreach (KeyValuePair<
                            KeyValuePair<
                                KeyValuePair<Contracts.Data.Architecture.Objects.Identity, Contracts.Data.Business.Objects.CameraType>, 
                                int>, 
                            Contracts.Data.Business.Objects.CameraBlob> element in data.LineCameraBlobs_Int)
                        {
                            Contracts.Data.Architecture.Objects.Identity dataIdentity28 = element.Key.Key.Key;
                            // These conversions run for every contract entry, including entries
                            // whose key is already in the dictionary.
                            Architecture.Objects.Identity i328 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract( dataIdentity28 );
                            Contracts.Data.Business.Objects.CameraType dataCameraType29 = element.Key.Key.Value;
                            CameraType ct29 = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, dataCameraType29);
                            int iBlobVisionType30 = element.Key.Value;
                            BlobVisionType bt30 = (BlobVisionType)iBlobVisionType30;
                            Contracts.Data.Business.Objects.CameraBlob dataCameraBlob31 = element.Value;
                            CameraBlob cb31 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(
                                SessionInstance, dataCameraBlob31, m_spLineCameraBlobs, AssociationId.CameraBlobContainer_m_spLineCameraBlobs, false);

                            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> kv32 = new KeyValuePair<KeyValuePair<Identity,CameraType>,BlobVisionType>(new KeyValuePair<Identity,CameraType>(i328, ct29), bt30);
                            // Only keys not yet present are added. For a key that is already
                            // present, the existing CameraBlob stays in place even if the contract
                            // carries a different blob. Example: current keys {K1, K2} and
                            // contract keys {K2, K3} lead to adding K3, and K2 keeps its current
                            // value.
                            if (!m_spLineCameraBlobs.ContainsKey(kv32))
                            {
                                m_spLineCameraBlobs.AddInternal(kv32, cb31);
                            }
                            else
                            {
                            }
                        }

                        // Removals run after the additions, using the list gathered before them.
                        foreach (KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> item33 in coll27)
                        {
                            m_spLineCameraBlobs.RemoveInternal(item33);
                        }
                    }
                    else
                    {
                        // A null contract collection clears the whole existing dictionary. An
                        // empty but non-null collection takes the reconcile path instead.
                        m_spLineCameraBlobs.ClearInternal();
                    }
                }

                // The station dictionary goes through the same build-or-reconcile steps as the
                // line dictionary, using the station association id, contract property and
                // handlers.
                if (m_spStationCameraBlobs == null)
                {
                    List<bool> dictProperties34 = new List<bool>();
                    dictProperties34.Add( false ); //OID
                    dictProperties34.Add( false ); //Version
                    dictProperties34.Add( false ); //Deleted

                    if (IsResourceObject)
                    {
                        m_spStationCameraBlobs = new DictionaryProxy<
                            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                            CameraBlob>(
                                SessionInstance, this, false, dictProperties34);
                    }
                    else
                    {
                        m_spStationCameraBlobs = new DictionaryProxy<
                            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>, 
                            CameraBlob>(
                                SessionInstance, this, AssociationId.CameraBlobContainer_m_spStationCameraBlobs, false, dictProperties34);
                        m_spStationCameraBlobs.DictionaryAdding += OnStationCameraBlobsAdding;
                        m_spStationCameraBlobs.DictionaryRemoving += OnStationCameraBlobsRemoving;
                        m_spStationCameraBlobs.DictionaryClearing += OnStationCameraBlobsClearing;
                    }

                    if (data.StationCameraBlobs_Int != null)
                    {
                        foreach (KeyValuePair<
                            KeyValuePair<
                                KeyValuePair<Contracts.Data.Architecture.Objects.Identity, Contracts.Data.Business.Objects.CameraType>, 
                                int>, 
                            Contracts.Data.Business.Objects.CameraBlob> element in data.StationCameraBlobs_Int)
                        {
                            Contracts.Data.Architecture.Objects.Identity dataIdentity35 = element.Key.Key.Key;
                            Architecture.Objects.Identity i335 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract( dataIdentity35 );
                            Contracts.Data.Business.Objects.CameraType dataCameraType36 = element.Key.Key.Value;
                            CameraType ct36 = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, dataCameraType36);
                            int iBlobVisionType37 = element.Key.Value;
                            BlobVisionType bt37 = (BlobVisionType)iBlobVisionType37;
                            Contracts.Data.Business.Objects.CameraBlob dataCameraBlob38 = element.Value;
                            CameraBlob cb38 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(
                                SessionInstance, dataCameraBlob38, m_spStationCameraBlobs, AssociationId.CameraBlobContainer_m_spStationCameraBlobs, false);

                            m_spStationCameraBlobs.AddInternal(new KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>(new KeyValuePair<Identity,CameraType>(i335, ct36), bt37), cb38);
                        }
                    }
                }
                else
                {
                    if (data.StationCameraBlobs_Int != null)
                    {
                        List<KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>> coll39 = CollectionHelper.GetItemsToBeRemoved3<Identity, CameraType, BlobVisionType, CameraBlob, Contracts.Data.Architecture.Objects.Identity, Contracts.Data.Business.Objects.CameraType, int, Contracts.Data.Business.Objects.CameraBlob>(ref m_spStationCameraBlobs, data.StationCameraBlobs_Int);

                        foreach (KeyValuePair<
                            KeyValuePair<
                                KeyValuePair<Contracts.Data.Architecture.Objects.Identity, Contracts.Data.Business.Objects.CameraType>, 
                                int>, 
                            Contracts.Data.Business.Objects.CameraBlob> element in data.StationCameraBlobs_Int)
                        {
                            Contracts.Data.Architecture.Objects.Identity dataIdentity40 = element.Key.Key.Key;
                            Architecture.Objects.Identity i340 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract( dataIdentity40 );
                            Contracts.Data.Business.Objects.CameraType dataCameraType41 = element.Key.Key.Value;
                            CameraType ct41 = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, dataCameraType41);
                            int iBlobVisionType42 = element.Key.Value;
                            BlobVisionType bt42 = (BlobVisionType)iBlobVisionType42;
                            Contracts.Data.Business.Objects.CameraBlob dataCameraBlob43 = element.Value;
                            CameraBlob cb43 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(
                                SessionInstance, dataCameraBlob43, m_spStationCameraBlobs, AssociationId.CameraBlobContainer_m_spStationCameraBlobs, false);

                            KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> kv44 = new KeyValuePair<KeyValuePair<Identity,CameraType>,BlobVisionType>(new KeyValuePair<Identity,CameraType>(i340, ct41), bt42);
                            if (!m_spStationCameraBlobs.ContainsKey(kv44))
                            {
                                m_spStationCameraBlobs.AddInternal(kv44, cb43);
                            }
                            else
                            {
                            }
                        }

                        foreach (KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> item45 in coll39)
                        {
                            m_spStationCameraBlobs.RemoveInternal(item45);
                        }
                    }
                    else
                    {
                        m_spStationCameraBlobs.ClearInternal();
                    }
                }

                // The camera dictionary goes through the same steps, but its key has no Identity
                // part. Each contract key is (CameraType, int), and the removal list comes from
                // the helper for an object key combined with an enum key.
                if (m_spCameraBlobs == null)
                {
                    List<bool> dictProperties46 = new List<bool>();
                    dictProperties46.Add( false ); //OID
                    dictProperties46.Add( false ); //Version

                    if (IsResourceObject)
                    {
                        m_spCameraBlobs = new DictionaryProxy<
                            KeyValuePair<CameraType, BlobVisionType>, 
                            CameraBlob>(
                                SessionInstance, this, false, dictProperties46);
                    }
                    else
                    {
                        m_spCameraBlobs = new DictionaryProxy<
                            KeyValuePair<CameraType, BlobVisionType>, 
                            CameraBlob>(
                                SessionInstance, this, AssociationId.CameraBlobContainer_m_spCameraBlobs, false, dictProperties46);
                        m_spCameraBlobs.DictionaryAdding += OnCameraBlobsAdding;
                        m_spCameraBlobs.DictionaryRemoving += OnCameraBlobsRemoving;
                        m_spCameraBlobs.DictionaryClearing += OnCameraBlobsClearing;
                    }

                    if (data.CameraBlobs_Int != null)
                    {
                        foreach (KeyValuePair<
                            KeyValuePair<Contracts.Data.Business.Objects.CameraType,
                            int>,
                            Contracts.Data.Business.Objects.CameraBlob> element in data.CameraBlobs_Int)
                        {
                            Contracts.Data.Business.Objects.CameraType dataCameraType47 = element.Key.Key;
                            CameraType ct47 = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, dataCameraType47);
                            int iBlobVisionType48 = element.Key.Value;
                            BlobVisionType bt48 = (BlobVisionType)iBlobVisionType48;
                            Contracts.Data.Business.Objects.CameraBlob dataCameraBlob49 = element.Value;
                            CameraBlob cb49 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(
                                SessionInstance, dataCameraBlob49, m_spCameraBlobs, AssociationId.CameraBlobContainer_m_spCameraBlobs, false);

                            m_spCameraBlobs.AddInternal(new KeyValuePair<CameraType, BlobVisionType>(ct47, bt48), cb49);
                        }
                    }
                }
                else
                {
                    if (data.CameraBlobs_Int != null)
                    {
                        List<KeyValuePair<CameraType, BlobVisionType>> coll50 = CollectionHelper.GetItemsToBeRemovedIObjectKeyAndEnumKey<CameraType, BlobVisionType, CameraBlob, Contracts.Data.Business.Objects.CameraType, int, Contracts.Data.Business.Objects.CameraBlob>(ref m_spCameraBlobs, data.CameraBlobs_Int);

                        foreach (KeyValuePair<
                            KeyValuePair<Contracts.Data.Business.Objects.CameraType,
                            int>,
                            Contracts.Data.Business.Objects.CameraBlob> element in data.CameraBlobs_Int)
                        {
                            Contracts.Data.Business.Objects.CameraType dataCameraType51 = element.Key.Key;
                            CameraType ct51 = ObjectInstanceHelper.GetOrCreateServer<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, dataCameraType51);
                            int iBlobVisionType52 = element.Key.Value;
                            BlobVisionType bt52 = (BlobVisionType)iBlobVisionType52;
                            Contracts.Data.Business.Objects.CameraBlob dataCameraBlob53 = element.Value;
                            CameraBlob cb53 = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(
                                SessionInstance, dataCameraBlob53, m_spCameraBlobs, AssociationId.CameraBlobContainer_m_spCameraBlobs, false);

                            KeyValuePair<CameraType, BlobVisionType> kv54 = new KeyValuePair<CameraType,BlobVisionType>(ct51, bt52);
                            // As with the other dictionaries, a key already present keeps its
                            // current CameraBlob.
                            if (!m_spCameraBlobs.ContainsKey(kv54))
                            {
                                m_spCameraBlobs.AddInternal(kv54, cb53);
                            }
                            else
                            {
                            }
                        }

                        foreach (KeyValuePair<CameraType, BlobVisionType> item55 in coll50)
                        {
                            m_spCameraBlobs.RemoveInternal(item55);
                        }
                    }
                    else
                    {
                        m_spCameraBlobs.ClearInternal();
                    }
                }


                // A resource object is also registered in the static non-server cache, and only
                // after all three dictionaries are loaded.
                if( IsResourceObject )
                {
                    SessionInstance.ObjectCache.AddStaticNonServer( OID, this );
                }

                // The object type is set and the completion hook receives the contract. IsLoaded
                // is set last, still inside the lock.
                UpdateObjectType(ObjectType.CameraBlobContainer);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }
        #endregion     //internal methods

        #region public methods

        /// <summary>
        /// Fetches the current contract for this object by OID, ParentId and ServerObjectId and
        /// applies it through LoadData. It uses the same retry loop and exit rules as the
        /// constructors. On an already-loaded resource object, LoadData returns early and the
        /// fetched data is discarded.
        /// </summary>
        public override void Reload()
        {
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer.Reload()"); }

            for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetry );
                    }
                    else
                    {
                        Contracts.Data.Business.Objects.CameraBlobContainer data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError( ref nRetry, ex, SessionInstance );
                }
                catch (SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
                }
                catch (Exception x)
                {
                    Logger.DoLog("CameraBlobContainer.Reload(): Got exception!", Logger.LogLevel.Error, x);
                    throw;
                }
            }
        }

        #endregion     //public methods

        #region attributes

             
        /// <summary>
        /// Handler for additions to the line dictionary. Inside the session's TransactionScope it
        /// checks that the identity, camera type and blob belong to this object's session. It then
        /// sends the key parts and the blob to the service. Commit is reached only if the
        /// validation and the service call return without throwing. A key of another type fails at
        /// the cast, and the handler returns -1 in every path.
        /// </summary>
        private int OnLineCameraBlobsAdding(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> key = (KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>)args.Key;
                ValidateObjectSessionInstances(key.Key.Key);
                ValidateObjectSessionInstances(key.Key.Value);
                ValidateObjectSessionInstances( args.Value );

                // Example: a key of ((identity OID 7, camera type OID 12), BlobVisionType value 2)
                // with a blob of OID 40 is sent as 7, 12, 2 and 40, after the container's OID,
                // ParentId and ServerObjectId.
                this.GetChannel().LineCameraBlobs_IntAdd( OID, ParentId, ServerObjectId, key.Key.Key.OID, key.Key.Value.OID, (int)key.Value, ((CameraBlob)args.Value).OID );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Removal sends only the key parts as OIDs and an int. Unlike the add handler, it performs
        /// no session validation and sends no value.
        /// </summary>
        private int OnLineCameraBlobsRemoving(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> key = (KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>)args.Key;
                this.GetChannel().LineCameraBlobs_IntRemove( OID, ParentId, ServerObjectId, key.Key.Key.OID, key.Key.Value.OID, (int)key.Value );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Clearing sends only the container's three ids, so the whole line collection is cleared
        /// on the service in one call.
        /// </summary>
        private int OnLineCameraBlobsClearing(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                this.GetChannel().LineCameraBlobs_IntClear( OID, ParentId, ServerObjectId );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Same steps as the line add handler, but the station operation of the channel is called.
        /// </summary>
        private int OnStationCameraBlobsAdding(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> key = (KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>)args.Key;
                ValidateObjectSessionInstances(key.Key.Key);
                ValidateObjectSessionInstances(key.Key.Value);
                ValidateObjectSessionInstances( args.Value );

                this.GetChannel().StationCameraBlobs_IntAdd( OID, ParentId, ServerObjectId, key.Key.Key.OID, key.Key.Value.OID, (int)key.Value, ((CameraBlob)args.Value).OID );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Same as the line removal: key parts only, with no validation.
        /// </summary>
        private int OnStationCameraBlobsRemoving(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType> key = (KeyValuePair<KeyValuePair<Identity, CameraType>, BlobVisionType>)args.Key;
                this.GetChannel().StationCameraBlobs_IntRemove( OID, ParentId, ServerObjectId, key.Key.Key.OID, key.Key.Value.OID, (int)key.Value );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Clears the whole station collection on the service in one call.
        /// </summary>
        private int OnStationCameraBlobsClearing(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                this.GetChannel().StationCameraBlobs_IntClear( OID, ParentId, ServerObjectId );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Additions to the camera dictionary validate only the camera type and the blob, because
        /// this key has no Identity. The service receives the camera type OID, the enum as an int,
        /// and the blob OID.
        /// </summary>
        private int OnCameraBlobsAdding(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<CameraType, BlobVisionType> key = (KeyValuePair<CameraType, BlobVisionType>)args.Key;
                ValidateObjectSessionInstances(key.Key);
                ValidateObjectSessionInstances( args.Value );

                this.GetChannel().CameraBlobs_IntAdd( OID, ParentId, ServerObjectId, key.Key.OID, (int)key.Value, ((CameraBlob)args.Value).OID );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Removal sends the camera type OID and the enum as an int, with no validation.
        /// </summary>
        private int OnCameraBlobsRemoving(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                KeyValuePair<CameraType, BlobVisionType> key = (KeyValuePair<CameraType, BlobVisionType>)args.Key;
                this.GetChannel().CameraBlobs_IntRemove( OID, ParentId, ServerObjectId, key.Key.OID, (int)key.Value );
                context.Commit();
            }
            return retVal;
        }

        /// <summary>
        /// Clears the whole camera collection on the service in one call.
        /// </summary>
        private int OnCameraBlobsClearing(object sender, DictionaryChangeArgs args)
        {
            int retVal = -1;
            using (TransactionScope context = new TransactionScope(this.SessionInstance))
            {
                this.GetChannel().CameraBlobs_IntClear( OID, ParentId, ServerObjectId );
                context.Commit();
            }
            return retVal;
        }



		#region LineCameraBlobs



        /// <summary>
        /// Reference to the interface of ILineCameraBlobCollection (cameras/blobs collection) : 
        /// The blobs stored here are relevant for all Stations in the Line 
        /// that is associated to this collection.
        /// </summary>
        [Documentation( "Reference to the interface of ILineCameraBlobCollection (cameras/blobs collection) : The blobs stored here are relevant for all Stations in the Line that is associated to this collection." )]
		[TypeConverter( typeof( ExpandableObjectConverter ))]
		[Model( true )]
		[CollectionType( "Identity", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Identity )]
		[CollectionType( "CameraType", CollectionTypeAttribute.PartType.Key, 2, ObjectStereotype.StaticObject )]
		[CollectionType( "BlobVisionType", CollectionTypeAttribute.PartType.Key, 3, ObjectStereotype.Enum )]
		[CollectionType( "CameraBlob", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object )]
		[PropertyStereoType( PropertyType.Collection )]
		public DictionaryProxy<
			KeyValuePair<
				KeyValuePair<Identity, CameraType>, 
				BlobVisionType>, 
			CameraBlob> LineCameraBlobs
		{
			// Returns the field itself, so callers work on the live dictionary. It is null until
			// LoadData or a dictionary-building constructor has run.
			get { return m_spLineCameraBlobs; }
		}



		#endregion


		#region StationCameraBlobs



        /// <summary>
        /// Reference to the interface of IStationCameraBlobCollection (cameras/blobs collection) : 
        /// The blobs stored here are relevant only for the Station that is associated to this collection.
        /// </summary>
        [Documentation( "Reference to the interface of IStationCameraBlobCollection (cameras/blobs collection) : The blobs stored here are relevant only for the Station that is associated to this collection." )]
		[TypeConverter( typeof( ExpandableObjectConverter ))]
		[Model( true )]
		[CollectionType( "Identity", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Identity )]
		[CollectionType( "CameraType", CollectionTypeAttribute.PartType.Key, 2, ObjectStereotype.StaticObject )]
		[CollectionType( "BlobVisionType", CollectionTypeAttribute.PartType.Key, 3, ObjectStereotype.Enum )]
		[CollectionType( "CameraBlob", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object )]
		[PropertyStereoType( PropertyType.Collection )]
		public DictionaryProxy<
			KeyValuePair<
				KeyValuePair<Identity, CameraType>, 
				BlobVisionType>, 
			CameraBlob> StationCameraBlobs
		{
			// Returns the live station dictionary. Like the line dictionary, it is null until one
			// of the building paths has run.
			get { return m_spStationCameraBlobs; }
		}



		#endregion


		#region CameraBlobs



        /// <summary>
        /// A blob is a large binary file for storing different image types.  Use this property to work with camera images.
        /// The blobs stored here are relevant for all Stations and Lines that the associated Component Shape may be downloaded to.
        /// </summary>
        [Documentation( "A blob is a large binary file for storing different image types.  Use this property to work with camera images.The blobs stored here are relevant for all Stations and Lines that the associated Component Shape may be downloaded to." )]
		[TypeConverter( typeof( ExpandableObjectConverter ))]
		[Model( true )]
		[CollectionType( "CameraType", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.StaticObject )]
		[CollectionType( "BlobVisionType", CollectionTypeAttribute.PartType.Key, 2, ObjectStereotype.Enum )]
		[CollectionType( "CameraBlob", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object )]
		[PropertyStereoType( PropertyType.Collection )]
		public DictionaryProxy<
			KeyValuePair<CameraType, 
			BlobVisionType>, 
			CameraBlob> CameraBlobs
		{
			// Returns the live camera dictionary, which is null until it is built.
			get { return m_spCameraBlobs; }
		}



		#endregion



		/// <summary>
		/// Reports _aid as an int for this container's OID, ParentId and ServerObjectId, using the
		/// same retry loop as the constructors. Only the constructors that take an AssociationId
		/// assign _aid in this class.
		/// </summary>
		protected override void OnUpdatedAssociation( )
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer.OnUpdatedAssociation()"); }

            for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                    {
                        ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetry );
                    }
                    else
                    {
		                GetChannel().AssociationChanged_Int( OID, ParentId, ServerObjectId, (int)_aid ); 
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError( ref nRetry, ex, SessionInstance );
                }
                catch (SocketException sex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nRetry, sex, SessionInstance);
                }
                catch (Exception x)
                {
                    Logger.DoLog("CameraBlobContainer.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, x);
                    throw;
                }
            }
		}

		#endregion



        #region private methods

        /// <summary>
        /// The channel is resolved on every call, by its contract name and this object's session,
        /// and nothing here caches it. Each handler and retry pass therefore gets whatever channel
        /// SessionManager currently supplies.
        /// </summary>
        private Contracts.Service.Business.Objects.ICameraBlobContainer GetChannel()
        {
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.ICameraBlobContainer>("ICameraBlobContainer", SessionInstance);
        }


        /// <summary>
        /// Exposes the same channel through IProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #endregion

        #region IObject Members

        /// <summary>
        /// Routes a create notification to the dictionary whose association id matches the
        /// notification's int id cast to AssociationId. Ids other than the three dictionaries' go
        /// to the custom hook.
        /// </summary>
        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            switch ((AssociationId)notificationCreate.AID_Int)
            {
				case AssociationId.CameraBlobContainer_m_spLineCameraBlobs:
					m_spLineCameraBlobs.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.CameraBlobContainer_m_spStationCameraBlobs:
					m_spStationCameraBlobs.ProcessCreateNotification(notificationCreate);
					break;
				case AssociationId.CameraBlobContainer_m_spCameraBlobs:
					m_spCameraBlobs.ProcessCreateNotification(notificationCreate);
					break;
                default: 
					OnCustomProcessCreateNotification(notificationCreate);
					break;
            }
        }

        /// <summary>
        /// Offers the deleted OID to each dictionary in turn, line, station, then camera, and stops
        /// at the first one that reports having handled it. The custom hook is consulted only after
        /// all three have declined.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            if (m_spLineCameraBlobs.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            if (m_spStationCameraBlobs.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            if (m_spCameraBlobs.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            // If the caller is not handled by this method, then we have to check if
            // there is an update handler defined.
            return OnCustomProcessDeleteSubObjectNotification( nDeleteSubObjectOid );
        }

        /// <summary>
        /// Each packet's property id is cast from an int. Because the switch has no
        /// property-specific cases, every packet goes to OnCustomProcessUpdateNotification in the
        /// order the packets arrive.
        /// </summary>
        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket data in notificationUpdate.Packets)
            {
                int iVersion = data.Version;
                PropertyId myPropertyId = (PropertyId)data.PropertyId_Int;

                switch (myPropertyId)
                {
                    default:
                        OnCustomProcessUpdateNotification(data);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds logging around InternalFindObject. The result log sits in finally, so it is also
        /// written when an exception is rethrown, and in that case it reports no object because
        /// retVal is still null.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer[{1}]:FindObject({0})", nOid, OID); }

            try
            {

                retVal = InternalFindObject(nOid);

            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.FindObject(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("CameraBlobContainer[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("CameraBlobContainer[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Same wrapper pattern for the deep search, including the finally log that also runs on
        /// exceptions.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer[{1}]:FindObjectDeep({0})", nOid, OID); }

            try
            {

                retVal = InternalFindObjectDeep(nOid);

            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("CameraBlobContainer[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("CameraBlobContainer[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            return retVal;
        }

        /// <summary>
        /// The null check comes before the try, so a null argument throws ArgumentNullException
        /// without the error log. The finally log reports the total count of the caller's
        /// dictionary, including entries that were already there before the call.
        /// </summary>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }

            try
            {

                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
            finally
            {
                Logger.DoLog("CameraBlobContainer[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        /// <summary>
        /// A null list throws before the try block. Any other exception from the internal walk is
        /// logged and rethrown.
        /// </summary>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
        }

        /// <summary>
        /// Logging wrapper around InternalFindServerObject. The finally log runs on every exit.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject retVal = null;
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer[{1}]:FindServerObject({0})", nServerObjectId, OID); }

            try
            {

                retVal = InternalFindServerObject(nServerObjectId);

            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.FindServerObject(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
            finally
            {
                if (retVal != null)
                {
                    Logger.DoLog("CameraBlobContainer[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("CameraBlobContainer[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            return retVal;
        }

        /// <summary>
        /// The boolean result is logged in finally. On an exception, false is logged before the
        /// rethrow.
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;
            if (Logger.IsDebugEnabled) { Logger.DoLog("Starting CameraBlobContainer[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }

            try
            {

                retVal = InternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
            finally
            {
                Logger.DoLog("CameraBlobContainer[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, OID);
            }
            return retVal;
        }
        #endregion

        #region IUndo Members

        /// <summary>
        /// Only the first UndoProperty of the operation is read. Because the switch has no
        /// property-specific cases, its value is always replaced by whatever OnCustomUndo returns.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
            UndoProperty first = operation[0];
            PropertyId id = first.Id;
            object val = first.Value;

            switch (id)
            {
                default:
                    val = OnCustomUndo(id, val);
                    break;
            }
            first.Value = val;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Search order: this object's OID first, then, for the line, station and camera
        /// dictionaries in turn, their contents before the dictionary's own OID.
        /// OnInternalFindObject comes last. The first match is returned, and null dictionaries are
        /// skipped.
        /// </summary>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                IObject refInternalIObject;

				if (m_spLineCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spLineCameraBlobs).InternalFindObject(nOid);
					if (refInternalIObject != null)
						return refInternalIObject;
					if (((IObject)m_spLineCameraBlobs).OID == nOid)
						return m_spLineCameraBlobs;
				}

				if (m_spStationCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spStationCameraBlobs).InternalFindObject(nOid);
					if (refInternalIObject != null)
						return refInternalIObject;
					if (((IObject)m_spStationCameraBlobs).OID == nOid)
						return m_spStationCameraBlobs;
				}

				if (m_spCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spCameraBlobs).InternalFindObject(nOid);
					if (refInternalIObject != null)
						return refInternalIObject;
					if (((IObject)m_spCameraBlobs).OID == nOid)
						return m_spCameraBlobs;
				}


                refInternalIObject = OnInternalFindObject(nOid);

                return refInternalIObject;
            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.InternalFindObject(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
        }

        /// <summary>
        /// Same order and first-match rule as InternalFindObject, but each dictionary is searched
        /// with its deep variant.
        /// </summary>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {

                IObject refInternalIObject = null;

                if (OID == nOid)
                {
                    return this;
                }
                
				if (m_spLineCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spLineCameraBlobs).InternalFindObjectDeep(nOid);
					if (refInternalIObject != null)
						return refInternalIObject;
					if (((IObject)m_spLineCameraBlobs).OID == nOid)
						return m_spLineCameraBlobs;
				}

				if (m_spStationCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spStationCameraBlobs).InternalFindObjectDeep(nOid);
					if (refInternalIObject != null)
						return refInternalIObject;
					if (((IObject)m_spStationCameraBlobs).OID == nOid)
						return m_spStationCameraBlobs;
				}

				if (m_spCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spCameraBlobs).InternalFindObjectDeep(nOid);
					if (refInternalIObject != null)
						return refInternalIObject;
					if (((IObject)m_spCameraBlobs).OID == nOid)
						return m_spCameraBlobs;
				}



                refInternalIObject = OnInternalFindObjectDeep(nOid);

                return refInternalIObject;
            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
        }

        /// <summary>
        /// Matches by server object id only among the dictionaries' contents and then the custom
        /// hook. Neither this object nor the dictionaries themselves are compared against the id.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {

                IObject refInternalIObject = null;

                
				if (m_spLineCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spLineCameraBlobs).InternalFindServerObject(nServerObjectId);
					if (refInternalIObject != null)
						return refInternalIObject;
				}

				if (m_spStationCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spStationCameraBlobs).InternalFindServerObject(nServerObjectId);
					if (refInternalIObject != null)
						return refInternalIObject;
				}

				if (m_spCameraBlobs != null)
				{
					refInternalIObject = ((InternalIObject)m_spCameraBlobs).InternalFindServerObject(nServerObjectId);
					if (refInternalIObject != null)
						return refInternalIObject;
				}


                refInternalIObject = OnInternalFindServerObject(nServerObjectId);

                return refInternalIObject;
            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
        }

        /// <summary>
        /// nHierarchyLevel is incremented once before descending. A call at level 0 therefore
        /// passes level 1 to each dictionary and to the custom hook. Resource-object dictionaries
        /// are skipped, and results accumulate in the caller's dictionary.
        /// </summary>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                nHierarchyLevel++;
                
				if (m_spLineCameraBlobs != null && !((IObject)m_spLineCameraBlobs).IsResourceObject)
				{
					((InternalIObject)m_spLineCameraBlobs).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (m_spStationCameraBlobs != null && !((IObject)m_spStationCameraBlobs).IsResourceObject)
				{
					((InternalIObject)m_spStationCameraBlobs).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				if (m_spCameraBlobs != null && !((IObject)m_spCameraBlobs).IsResourceObject)
				{
					((InternalIObject)m_spCameraBlobs).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
        }

        /// <summary>
        /// This object is added first. Each dictionary's sub-objects follow unless that dictionary
        /// is null, a resource object or a named object, and the custom hook's additions come last.
        /// The list is only appended to, never cleared.
        /// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                childObjects.Add(this);

                
				if (m_spLineCameraBlobs != null
					&& !((IObject)m_spLineCameraBlobs).IsResourceObject
					&& !((IObject)m_spLineCameraBlobs).IsNamedObject)
				{
					((InternalIObject)m_spLineCameraBlobs).InternalGetChildSubObjects(childObjects);
				}

				if (m_spStationCameraBlobs != null
					&& !((IObject)m_spStationCameraBlobs).IsResourceObject
					&& !((IObject)m_spStationCameraBlobs).IsNamedObject)
				{
					((InternalIObject)m_spStationCameraBlobs).InternalGetChildSubObjects(childObjects);
				}

				if (m_spCameraBlobs != null
					&& !((IObject)m_spCameraBlobs).IsResourceObject
					&& !((IObject)m_spCameraBlobs).IsNamedObject)
				{
					((InternalIObject)m_spCameraBlobs).InternalGetChildSubObjects(childObjects);
				}

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }
        }

        /// <summary>
        /// Returns true for this object's OID, for any OID referenced inside a dictionary, or for
        /// an OID equal to a dictionary's own OID. Dictionaries are checked line, station, then
        /// camera, and the custom hook decides otherwise.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }

                
				if (m_spLineCameraBlobs != null)
				{
					if (((InternalIObject)m_spLineCameraBlobs).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (((IObject)m_spLineCameraBlobs).OID == nOid)
						return true;
				}

				if (m_spStationCameraBlobs != null)
				{
					if (((InternalIObject)m_spStationCameraBlobs).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (((IObject)m_spStationCameraBlobs).OID == nOid)
						return true;
				}

				if (m_spCameraBlobs != null)
				{
					if (((InternalIObject)m_spCameraBlobs).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (((IObject)m_spCameraBlobs).OID == nOid)
						return true;
				}


                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception x)
            {
                Logger.DoLog("CameraBlobContainer.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, x);
                throw;
            }

        }
        #endregion

    }
}
