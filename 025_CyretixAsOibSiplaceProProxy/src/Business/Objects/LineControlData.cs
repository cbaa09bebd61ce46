/*
 * Client-side proxy for a line-control object that holds three server-backed dictionaries keyed by
 * Identity: download data, next-manufactured data and device connection information. Contract data
 * reaches it in several ways: a server Create or Reload call through a per-session channel, a
 * parent passing contract data it already holds, or a create notification. LoadData turns each
 * contract entry into a proxy identity and value and merges the result into dictionaries that
 * already exist. Local edits to a dictionary raise adding, removing or clearing events, and the
 * handlers send each change to the server inside a session transaction. Lookups by OID or server
 * object id, child enumeration and reference checks walk the three dictionaries in a fixed order
 * and then fall back to custom hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Runtime.Serialization;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

    // *****************************************************************************
    // DataContract
    using System.Collections.Generic;
    using Identity = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity;
    using Interfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    // *****************************************************************************

    [Serializable]
    public sealed class LineControlData : NonServerObjectBase, IDeserializationCallback, Interfaces.IProxy, Interfaces.IUndo
    {
        /// <summary>
        /// Restores runtime links after binary deserialization. The object is bound to the session
        /// that is currently initializing for deserialization. A resource object is then registered
        /// in that session's static non-server cache under its OID, and parents are set again last.
        /// The null test on _session keeps registration from running when no session is available;
        /// the parents are restored either way.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
            if ((null != _session) && (IsResourceObject))
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }

            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// No session is passed to the base, so SessionInstance is whatever the base class supplies
        /// by default. Otherwise this runs the same probe, create and load loop as the session
        /// constructor below.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. " +
        "Please use LineControlData(ProxyArch.Session session) if you are connecting " +
        "to more than one adapter.")]
        public LineControlData()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LineControlData()");
            }

            // retry is changed only by the helper calls that take it by ref, never directly here.
            // The loop therefore ends in one of three ways: a successful return, a rethrown
            // exception, or a helper raising retry to MaxNumberOfRetryAttempts. In that last case
            // the constructor finishes without LoadData having run.
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // When the service is marked dead and the session is not initializing, the
                    // service is probed instead of the server being called. During initialization
                    // the Create call is attempted even while IsServiceAlive is false.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // Create returns the contract for a new server object. LoadData then sets
                        // this proxy's OID, registers it in the object cache and builds the three
                        // dictionaries from that contract.
                        LoadData(GetChannel().Create());
                        // Marking the service alive after a successful call lets later calls in
                        // this session skip the probe branch.
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    // Communication and socket failures go to the helper, which receives retry by
                    // ref and so decides whether another pass happens. Any other exception type is
                    // logged and rethrown unchanged, which ends construction at once.
                    ReliableChannelHelper.HandleCommunicationError(ref retry, cex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException SockExc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, SockExc, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LineControlData(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Binds the proxy to the given session through the base class, then runs the probe, create
        /// and load loop. GetChannel resolves through SessionInstance, so every later server call
        /// from this object uses that session's channel.
        /// </summary>
        public LineControlData(Architecture.Objects.Session session)
            : base(session)
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LineControlData(ProxyArch.Session session)");
            }

            int retry = 0;
            // Same exit rules as the parameterless constructor: only the helpers move retry, and
            // reaching the limit ends the loop without a load.
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        LoadData(GetChannel().Create());
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, cex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException SockExc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, SockExc, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LineControlData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Builds a sub-object from contract data that a parent already holds, without any server
        /// call. The parent is set before LoadData, and the object is added to the parent's
        /// server-object sub-object cache only after loading finishes. This constructor stores no
        /// association id.
        /// </summary>
        internal LineControlData(Contracts.Data.Business.Objects.LineControlData data, 
			Interfaces.IObject parent, Session session) : base (session)
        {
			SetParent(parent, false);

            LoadData(data);

			AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Same as the previous constructor, but it also records the association id. _aid is
		/// assigned after LoadData, so it is not yet set while loading runs. OnUpdatedAssociation
		/// later sends it to the server as an Int32.
		/// </summary>
		internal LineControlData(Contracts.Data.Business.Objects.LineControlData data,
			Interfaces.IObject parent, AssociationId aid, Session session) : base (session)
        {
			SetParent(parent, false);

            LoadData(data);
            _aid = aid;
			AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Builds the proxy from a server create notification, which the base constructor also
        /// receives. An update carried inside the notification is processed before any of the three
        /// dictionary fields is assigned, so that processing runs while those fields are still
        /// null. The dictionaries then start empty, each bound to its association id and wired to
        /// the handlers that send edits to the server.
        /// </summary>
        internal LineControlData(Interfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session) : base (session, notificationCreate)
        {
			SetParent(parent, false);
		
            UpdateObjectType(ObjectType.LineControlData);

			if (null != notificationCreate.NotificationUpdate)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

            // Each dictionary gets its own list holding a single false flag; the lists are not
            // shared between the dictionaries.
            List<bool> isListReadOnly = new List<bool> { false };
            _fieldDownloadData = new DictionaryProxy<Identity, DownloadData>(SessionInstance, this, AssociationId.LineControlData_m_spDownloadData, false, isListReadOnly);
            // These handlers are the only code in this class that sends dictionary edits to the
            // server. A dictionary created without them issues no Add, Remove or Clear calls from
            // here.
            _fieldDownloadData.DictionaryAdding += this.OnDownloadDataAdding;
            _fieldDownloadData.DictionaryRemoving += this.OnDownloadDataRemoving;
            _fieldDownloadData.DictionaryClearing += this.OnDownloadDataClearing;

            List<bool> isNextListReadOnly = new List<bool> { false };
            _fieldNextManufacturedData = new DictionaryProxy<Identity, NextManufacturedData>(SessionInstance, this, AssociationId.LineControlData_m_spNextManufacturedData, false, isNextListReadOnly);
            _fieldNextManufacturedData.DictionaryAdding += this.OnNextManufacturedDataAdding;
            _fieldNextManufacturedData.DictionaryRemoving += this.OnNextManufacturedDataRemoving;
            _fieldNextManufacturedData.DictionaryClearing += this.OnNextManufacturedDataClearing;

            List<bool> isConnectionListReadOnly = new List<bool> { false };
            _fieldConnectionInformation = new DictionaryProxy<Identity, DeviceConnectionInfo>(SessionInstance, this, AssociationId.LineControlData_m_spConnectionInformation, false, isConnectionListReadOnly);
            _fieldConnectionInformation.DictionaryAdding += this.OnConnectionInformationAdding;
            _fieldConnectionInformation.DictionaryRemoving += this.OnConnectionInformationRemoving;
            _fieldConnectionInformation.DictionaryClearing += this.OnConnectionInformationClearing;

            // IsLoaded is set without LoadData having run, so the object counts as loaded while
            // its dictionaries are empty.
            IsLoaded = true;

			// Cache registration comes last, after all three dictionaries exist.
			AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Creates an empty, already loaded sub-object under a parent for a given association, with
        /// no contract data and no server call. Unlike LoadData, this constructor does not consult
        /// IsResourceObject. All three dictionaries always get their association ids and event
        /// handlers here.
        /// </summary>
        internal LineControlData(Interfaces.IObject parent, AssociationId aid, Session session) : base (session)
        {
			SetParent(parent, false);

			UpdateObjectType(ObjectType.LineControlData);

            List<bool> isDownloadListReadOnly = new List<bool> { false };
            _fieldDownloadData = new DictionaryProxy<Identity, DownloadData>(SessionInstance, this, AssociationId.LineControlData_m_spDownloadData, false, isDownloadListReadOnly);
            _fieldDownloadData.DictionaryAdding += this.OnDownloadDataAdding;
            _fieldDownloadData.DictionaryRemoving += this.OnDownloadDataRemoving;
            _fieldDownloadData.DictionaryClearing += this.OnDownloadDataClearing;

            List<bool> isNextListReadOnly = new List<bool> { false };
            _fieldNextManufacturedData = new DictionaryProxy<Identity, NextManufacturedData>(SessionInstance, this, AssociationId.LineControlData_m_spNextManufacturedData, false, isNextListReadOnly);
            _fieldNextManufacturedData.DictionaryAdding += this.OnNextManufacturedDataAdding;
            _fieldNextManufacturedData.DictionaryRemoving += this.OnNextManufacturedDataRemoving;
            _fieldNextManufacturedData.DictionaryClearing += this.OnNextManufacturedDataClearing;

            List<bool> isConnectionListReadOnly = new List<bool> { false };
            _fieldConnectionInformation = new DictionaryProxy<Identity, DeviceConnectionInfo>(SessionInstance, this, AssociationId.LineControlData_m_spConnectionInformation, false, isConnectionListReadOnly);
            _fieldConnectionInformation.DictionaryAdding += this.OnConnectionInformationAdding;
            _fieldConnectionInformation.DictionaryRemoving += this.OnConnectionInformationRemoving;
            _fieldConnectionInformation.DictionaryClearing += this.OnConnectionInformationClearing;

			// _aid is set after the dictionaries exist but before IsLoaded becomes true and before
			// the cache registration.
			_aid = aid;
            IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Entry point for a base-typed contract. Through the 'as' cast, anything that is not a
		/// LineControlData contract, null included, is ignored without error or logging.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			var derivedData = data as Contracts.Data.Business.Objects.LineControlData;
			if (null != derivedData)
			{
				LoadData(derivedData);
			}
		}

		/// <summary>
		/// Copies a data contract into this proxy while holding LockObject, so concurrent loads of
		/// the same object run one after another. IsLoaded is false during the load and becomes
		/// true only at the end. If an exception is thrown midway, the lock is released but
		/// IsLoaded stays false.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.LineControlData data)
		{
			lock (LockObject)
			{
				// data.OID is read here before any null test, so data must not be null.
				Logger.DoLog("Loading LineControlData with OID: {0}", data.OID);

                // A resource object that is already loaded is never loaded again. The method
                // returns before changing any field, even when the incoming data differs.
                if (IsLoaded && IsResourceObject) { return; } 

				IsLoaded = false;

				// A negative OID is looked up in the session's MapOids and replaced when an entry
				// exists. For example, if MapOids maps -7 to 1500, data.OID becomes 1500 before
				// SetOid, so both the incoming contract and this proxy carry 1500. A negative OID
				// with no entry is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				
				SetOid(data.OID);

                // The proxy enters the newly-created non-server cache under its final OID. This
                // happens before the base fields and the dictionaries are loaded.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				// base.LoadData copies the fields shared by all objects before the three
				// dictionaries are handled below.
				base.LoadData(data);

				// *****************************************************************************
				// DataContract
                if (null == _fieldDownloadData)
                {
                    // First load of the download dictionary. A resource object gets a dictionary
                    // with no association id and no event handlers, so edits to it trigger no
                    // server call from this class. Any other object gets the association-bound
                    // form with the three handlers attached.
                    List<bool> isListReadOnly = new List<bool> { false };
                    if (IsResourceObject)
                    {
                        _fieldDownloadData = new DictionaryProxy<Identity, DownloadData>(SessionInstance, this, false, isListReadOnly);
                    }
                    else
                    {
                        _fieldDownloadData = new DictionaryProxy<Identity, DownloadData>(SessionInstance, this, AssociationId.LineControlData_m_spDownloadData, false, isListReadOnly);
                        _fieldDownloadData.DictionaryAdding += this.OnDownloadDataAdding;
                        _fieldDownloadData.DictionaryRemoving += this.OnDownloadDataRemoving;
                        _fieldDownloadData.DictionaryClearing += this.OnDownloadDataClearing;
                    }

                    // A null incoming dictionary leaves the new one empty. For each entry, the
                    // contract Identity is resolved to a proxy Identity through the session's
                    // IdentityCache. The contract value is resolved to a proxy through
                    // GetOrCreateNonserver, with the new dictionary as owner, and AddInternal then
                    // inserts the pair.
                    if (null != data.DownloadData)
                    {
                        foreach (KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData> pair in data.DownloadData)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity key = pair.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity item1 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);

                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData value = pair.Value;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.DownloadData item2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData, Business.Objects.DownloadData>(SessionInstance, value, _fieldDownloadData, AssociationId.LineControlData_m_spDownloadData, false);
                            _fieldDownloadData.AddInternal(item1, item2, -1);
                        }
                    }
                }
                else
                {
                    // An existing download dictionary is merged, not rebuilt, when contract data
                    // arrives. If the incoming dictionary is null, every entry is dropped with
                    // ClearInternal instead.
                    if (null != data.DownloadData)
                    {
                        // *****************************************************************************
                        // DataContract
                        List<Identity> itemsToBeRemoved = Architecture.Collections.CollectionHelper.GetItemsToBeRemoved<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData, Identity, Business.Objects.DownloadData>(ref _fieldDownloadData, data.DownloadData);
                        // The keys to remove are fetched from the current state before any add.
                        // Take existing keys A and B and incoming keys B and C. C is added, and B
                        // keeps the value it already had even though a proxy is still obtained for
                        // it. After that, every key the helper returned is removed.
                        foreach (KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData> pair in data.DownloadData)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity key = pair.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity item1 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);

                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData value = pair.Value;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.DownloadData item2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData, Business.Objects.DownloadData>(SessionInstance, value, _fieldDownloadData, AssociationId.LineControlData_m_spDownloadData, false);
                            // Values for keys already present are never replaced here; only
                            // missing keys are inserted.
                            if (!_fieldDownloadData.ContainsKey(item1))
                            {
                                _fieldDownloadData.AddInternal(item1, item2, -1);
                            }
                        }
                        // Removal runs after all adds and uses the proxy Identity list captured
                        // before them.
                        foreach (Identity id in itemsToBeRemoved)
                        {
                            _fieldDownloadData.RemoveInternal(id);
                        }
                    }
                    else
                    {
                        _fieldDownloadData.ClearInternal();
                    }

                }

                // Same first-load rule for the next-manufactured dictionary: a resource object
                // gets no association id and no handlers, while other objects get both.
                if (null == _fieldNextManufacturedData)
                {
                    List<bool> isListReadOnly = new List<bool> { false };
                    if (IsResourceObject)
                    {
                        _fieldNextManufacturedData = new DictionaryProxy<Identity, NextManufacturedData>(SessionInstance, this, false, isListReadOnly);
                    }
                    else
                    {
                        _fieldNextManufacturedData = new DictionaryProxy<Identity, NextManufacturedData>(SessionInstance, this, AssociationId.LineControlData_m_spNextManufacturedData, false, isListReadOnly);
                        _fieldNextManufacturedData.DictionaryAdding += this.OnNextManufacturedDataAdding;
                        _fieldNextManufacturedData.DictionaryRemoving += this.OnNextManufacturedDataRemoving;
                        _fieldNextManufacturedData.DictionaryClearing += this.OnNextManufacturedDataClearing;
                    }

                    // Entries are converted and inserted as for the download dictionary. A null
                    // incoming dictionary leaves this one empty.
                    if (null != data.NextManufacturedData)
                    {
                        foreach (KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData> pair in data.NextManufacturedData)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity key = pair.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity item1 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);

                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData value = pair.Value;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NextManufacturedData item2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData, Business.Objects.NextManufacturedData>(SessionInstance, value, _fieldNextManufacturedData, AssociationId.LineControlData_m_spNextManufacturedData, false);
                            _fieldNextManufacturedData.AddInternal(item1, item2, -1);
                        }
                    }
                }
                else
                {
                    // Merged the same way as the download dictionary: keys to remove are taken
                    // first, missing keys are added, existing values are kept, and the listed keys
                    // are removed. A null incoming dictionary clears it.
                    if (null != data.NextManufacturedData)
                    {
                        // *****************************************************************************
                        // DataContract
                        List<Identity> itemsToBeRemoved = Architecture.Collections.CollectionHelper.GetItemsToBeRemoved<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData, Identity, Business.Objects.NextManufacturedData>(ref _fieldNextManufacturedData, data.NextManufacturedData);
                        foreach (KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData> pair in data.NextManufacturedData)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity key = pair.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity item1 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);

                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData value = pair.Value;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.NextManufacturedData item2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedData, Business.Objects.NextManufacturedData>(SessionInstance, value, _fieldNextManufacturedData, AssociationId.LineControlData_m_spNextManufacturedData, false);
                            if (!_fieldNextManufacturedData.ContainsKey(item1))
                            {
                                _fieldNextManufacturedData.AddInternal(item1, item2, -1);
                            }
                        }
                        foreach (Identity id in itemsToBeRemoved)
                        {
                            _fieldNextManufacturedData.RemoveInternal(id);
                        }
                    }
                    else
                    {
                        _fieldNextManufacturedData.ClearInternal();
                    }

                }

                // Same first-load rule for the connection-information dictionary, keyed by
                // Identity with DeviceConnectionInfo values.
                if (null == _fieldConnectionInformation)
                {
                    List<bool> isListReadOnly = new List<bool> { false };
                    if (IsResourceObject)
                    {
                        _fieldConnectionInformation = new DictionaryProxy<Identity, DeviceConnectionInfo>(SessionInstance, this, false, isListReadOnly);
                    }
                    else
                    {
                        _fieldConnectionInformation = new DictionaryProxy<Identity, DeviceConnectionInfo>(SessionInstance, this, AssociationId.LineControlData_m_spConnectionInformation, false, isListReadOnly);
                        _fieldConnectionInformation.DictionaryAdding += this.OnConnectionInformationAdding;
                        _fieldConnectionInformation.DictionaryRemoving += this.OnConnectionInformationRemoving;
                        _fieldConnectionInformation.DictionaryClearing += this.OnConnectionInformationClearing;
                    }

                    // Converted entry by entry as above, with GetOrCreateNonserver bound to the
                    // connection-information association.
                    if (null != data.ConnectionInformation)
                    {
                        foreach (KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo> pair in data.ConnectionInformation)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity key = pair.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity item1 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);

                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo value = pair.Value;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.DeviceConnectionInfo item2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo, Business.Objects.DeviceConnectionInfo>(SessionInstance, value, _fieldConnectionInformation, AssociationId.LineControlData_m_spConnectionInformation, false);
                            _fieldConnectionInformation.AddInternal(item1, item2, -1);
                        }
                    }
                }
                else
                {
                    // Merged with the same remove-list, add-missing and remove order. A null
                    // incoming dictionary empties the existing one through ClearInternal.
                    if (null != data.ConnectionInformation)
                    {
                        // *****************************************************************************
                        // DataContract
                        List<Identity> itemsToBeRemoved = Architecture.Collections.CollectionHelper.GetItemsToBeRemoved<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo, Identity, Business.Objects.DeviceConnectionInfo>(ref _fieldConnectionInformation, data.ConnectionInformation);
                        foreach (KeyValuePair<Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity, Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo> pair in data.ConnectionInformation)
                        {
                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity key = pair.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity item1 = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(key);

                            Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo value = pair.Value;
                            Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.DeviceConnectionInfo item2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DeviceConnectionInfo, Business.Objects.DeviceConnectionInfo>(SessionInstance, value, _fieldConnectionInformation, AssociationId.LineControlData_m_spConnectionInformation, false);
                            if (!_fieldConnectionInformation.ContainsKey(item1))
                            {
                                _fieldConnectionInformation.AddInternal(item1, item2, -1);
                            }
                        }
                        foreach (Identity id in itemsToBeRemoved)
                        {
                            _fieldConnectionInformation.RemoveInternal(id);
                        }
                    }
                    else
                    {
                        _fieldConnectionInformation.ClearInternal();
                    }

                }
				// *****************************************************************************

                if (IsResourceObject)
                {
                    // Resource objects are also registered in the static non-server cache, after
                    // all three dictionaries are filled. OnDeserialization does the same
                    // registration for objects restored from a stream.
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

				// The object type is set and OnLoadDataComplete is called before IsLoaded turns
				// true, so code in that hook still sees IsLoaded as false.
				UpdateObjectType(ObjectType.LineControlData);
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}

		#region Reload

		/// <summary>
		/// Fetches the current server state for this object's OID, ParentId and ServerObjectId,
		/// then applies it through LoadData. It uses the same probe and retry loop as the
		/// constructors. For a resource object that is already loaded, LoadData returns at once, so
		/// the fetched data is not applied.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LineControlData.Reload()");
			}

			int retry = 0;
			while (retry < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					}
					else
					{
						// All three ids are sent so the server can locate this object even when it
						// is a sub-object held by a parent server object.
						Contracts.Data.Business.Objects.LineControlData data = GetChannel().Reload(
							OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (System.ServiceModel.CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException SockExc)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, SockExc, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("LineControlData.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion

        #region dictionary events

		#region DownloadData
		/// <summary>
		/// Runs when an entry is added to the download dictionary. Inside a session
		/// TransactionScope, it checks that the key Identity and the value belong to this session.
		/// It then sends the owner's three ids plus the OIDs of the key and the value. Commit is
		/// reached only if the validation and the server call return without throwing. The method
		/// returns -1 in every case.
		/// </summary>
		private int OnDownloadDataAdding(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				// The casts require the key to be an Identity and the value to be a DownloadData.
				// A value of another type throws InvalidCastException inside the scope, before
				// Commit.
				ValidateObjectSessionInstances((Identity) args.Key);
				ValidateObjectSessionInstances(args.Value);

				GetChannel().DownloadDataAdd(
					OID, ParentId, ServerObjectId,
					((Identity) args.Key).OID,
					((DownloadData) args.Value).OID);

				ts.Commit();
			}

			return result;
		}

		/// <summary>
		/// Sends only the removed key's OID. The value is not read, and no session validation runs
		/// before the server call.
		/// </summary>
		private int OnDownloadDataRemoving(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().DownloadDataRemove(
					OID, ParentId, ServerObjectId,
					((Identity) args.Key).OID);

				ts.Commit();
			}

			return result;
		}

		/// <summary>
		/// One server call covers the whole dictionary, carrying only the owner's OID, ParentId and
		/// ServerObjectId and no per-entry data.
		/// </summary>
		private int OnDownloadDataClearing(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().DownloadDataClear(OID, ParentId, ServerObjectId); 

				ts.Commit();
			}

			return result;
		}
		#endregion

		#region NextManufacturedData
		/// <summary>
		/// Same pattern as OnDownloadDataAdding for the next-manufactured dictionary. The value
		/// must be a NextManufacturedData, and -1 is returned in every case.
		/// </summary>
		private int OnNextManufacturedDataAdding(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances((Identity) args.Key);
				ValidateObjectSessionInstances(args.Value);

				GetChannel().NextManufacturedDataAdd(
					OID, ParentId, ServerObjectId,
					((Identity) args.Key).OID,
					((NextManufacturedData) args.Value).OID);

				ts.Commit();
			}

			return result;
		}

		/// <summary>
		/// Key OID only, no session validation, committed only after the server call returns.
		/// </summary>
		private int OnNextManufacturedDataRemoving(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().NextManufacturedDataRemove(
					OID, ParentId, ServerObjectId,
					((Identity) args.Key).OID);

				ts.Commit();
			}

			return result;
		}

		/// <summary>
		/// Clears the next-manufactured association on the server with a single call that carries
		/// the owner ids.
		/// </summary>
		private int OnNextManufacturedDataClearing(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().NextManufacturedDataClear(OID, ParentId, ServerObjectId); 

				ts.Commit();
			}

			return result;
        }
        #endregion

		#region ConnectionInformation
		/// <summary>
		/// Same pattern for connection information. The key and value are validated against this
		/// session, and the value must be a DeviceConnectionInfo for the OID cast to succeed.
		/// </summary>
		private int OnConnectionInformationAdding(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances((Identity) args.Key);
				ValidateObjectSessionInstances(args.Value);

				GetChannel().ConnectionInformationAdd(
					OID, ParentId, ServerObjectId,
					((Identity) args.Key).OID,
					((DeviceConnectionInfo) args.Value).OID);

				ts.Commit();
			}

			return result;
		}

		/// <summary>
		/// Sends the removed key's OID only; the value of the removed entry is not looked at.
		/// </summary>
		private int OnConnectionInformationRemoving(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().ConnectionInformationRemove(
					OID, ParentId, ServerObjectId,
					((Identity) args.Key).OID);

				ts.Commit();
			}

			return result;
		}

		/// <summary>
		/// One server call for the whole connection-information dictionary, committed only if it
		/// returns normally.
		/// </summary>
		private int OnConnectionInformationClearing(object sender, DictionaryChangeArgs args)
		{
			int result = -1;

			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				GetChannel().ConnectionInformationClear(OID, ParentId, ServerObjectId); 

				ts.Commit();
			}

			return result;
        }
        #endregion

        #endregion

        #region Properties

        #region DownloadData
        /// <summary>
        /// Backing field for DownloadData. It is assigned by the notification and parent
        /// constructors or on the first LoadData, and stays null until one of those runs.
        /// </summary>
        private DictionaryProxy<Identity, DownloadData> _fieldDownloadData;

        [Documentation("Use")]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
		[CollectionType("Identity", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Identity)]
		[CollectionType("DownloadData", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<Identity, DownloadData> DownloadData
        {
            // Returns the field itself, not a copy. A caller keeps seeing the same instance when a
            // later LoadData merges into it in place.
            get
            {
                return _fieldDownloadData;
            }
        }
        #endregion

        #region NextManufacturedData
        /// <summary>
        /// Backing field for NextManufacturedData, assigned by the same constructors or on the
        /// first LoadData.
        /// </summary>
        private DictionaryProxy<Identity, NextManufacturedData> _fieldNextManufacturedData;

        [Documentation("Use")]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
		[CollectionType("Identity", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Identity)]
		[CollectionType("NextManufacturedData", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<Identity, NextManufacturedData> NextManufacturedData
        {
            // Returns the live instance that LoadData later merges into.
            get
            {
                return _fieldNextManufacturedData;
            }
        }
        #endregion

        #region ConnectionInformation
        /// <summary>
        /// Backing field for ConnectionInformation, created with or without handlers according to
        /// IsResourceObject on the first LoadData.
        /// </summary>
        private DictionaryProxy<Identity, DeviceConnectionInfo> _fieldConnectionInformation;

        /// <summary>
        /// Contains the connection information for each DownloadableDevice (Station, Printer....)
        /// </summary>
        [Documentation("Contains the connection information for each DownloadableDevice (Station, Printer....)")]
        [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
        [Model(true)]
		[CollectionType("Identity", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Identity)]
		[CollectionType("DeviceConnectionInfo", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<Identity, DeviceConnectionInfo> ConnectionInformation
        {
            // Returns the live dictionary instance, which LoadData never replaces once it exists.
            get
            {
                return _fieldConnectionInformation;
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Tells the server the association id changed, using the same retry rules as Reload. The
        /// first argument is OID, as in the other calls.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting LineControlData.OnUpdatedAssociation()");
            }

            // As in Reload, only the helpers move retry. Reaching MaxNumberOfRetryAttempts ends
            // the loop without any server call having succeeded.
            int retry = 0;
            while (retry < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
                    }
                    else
                    {
                        // Sends the stored association id as its Int32 value, together with the
                        // three ids that locate this object.
                        GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (System.ServiceModel.CommunicationException cex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, cex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException SockExc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retry, SockExc, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("LineControlData.OnUpdatedAssociation(): Got exception!",
                        Logger.LogLevel.Error, ex);
                    throw;
                }
            }
        }    
  
        /// <summary>
        /// Resolves the service channel on every call from SessionManager, by contract name and
        /// this object's session. Each server call therefore goes to the session this proxy is
        /// bound to.
        /// </summary>
        private Contracts.Service.Business.Objects.ILineControlData GetChannel()
		{
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.ILineControlData>("ILineControlData", SessionInstance);
		}

		/// <summary>
		/// Exposes that same per-session channel to callers through IProxy.
		/// </summary>
		object Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Routes a create notification by its association id to the dictionary that owns that
		/// association; unknown ids go to OnCustomProcessCreateNotification. For example, a
		/// notification whose AID_Int equals LineControlData_m_spConnectionInformation reaches only
		/// _fieldConnectionInformation. The target dictionary field must already be set, since none
		/// is tested for null.
		/// </summary>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
            switch ((AssociationId)notificationCreate.AID_Int)
			{
                case AssociationId.LineControlData_m_spDownloadData:
                {
                    _fieldDownloadData.ProcessCreateNotification(notificationCreate);
			        break;
                }

                case AssociationId.LineControlData_m_spNextManufacturedData:
                {
                    _fieldNextManufacturedData.ProcessCreateNotification(notificationCreate);
			        break;
                }

                case AssociationId.LineControlData_m_spConnectionInformation:
                {
                    _fieldConnectionInformation.ProcessCreateNotification(notificationCreate);
			        break;
                }

				default:
				{
					OnCustomProcessCreateNotification(notificationCreate);
					break;
				}
			}
		}

		/// <summary>
		/// Offers the deleted OID to the three dictionaries in order and stops at the first one
		/// that reports handling it. The custom hook is asked only when none does. All three fields
		/// must be set when this runs.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
            if (_fieldDownloadData.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            if (_fieldNextManufacturedData.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

            if (_fieldConnectionInformation.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// No property of this class has its own case. Every packet, whatever its PropertyId, goes
		/// to OnCustomProcessUpdateNotification, one at a time in packet order.
		/// </summary>
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket np in notificationUpdate.Packets)
			{
				int version = np.Version;
				PropertyId propertyId = (PropertyId)np.PropertyId_Int;
				switch (propertyId)
				{
					default:
					{
						OnCustomProcessUpdateNotification(np);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Logs and delegates to InternalFindObject. The finally block logs the outcome, so a
		/// failed search and an exception both log 'did not find'; an exception is also logged as
		/// an error and rethrown.
		/// </summary>
		public override Architecture.Interfaces.IObject FindObject(int nOid)
		{
			Architecture.Interfaces.IObject obj = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LineControlData[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				obj = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.FindObject(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (null != obj)
				{
					Logger.DoLog("LineControlData[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LineControlData[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return obj;
		}

		/// <summary>
		/// Same logging wrapper around the deep search. A null result is logged as not found,
		/// whether it came from the search or from an exception.
		/// </summary>
		public override Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			Architecture.Interfaces.IObject obj = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LineControlData[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				obj = InternalFindObjectDeep(nOid);    				
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.FindObjectDeep(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (null != obj)
				{
					Logger.DoLog("LineControlData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LineControlData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return obj;
		}

		/// <summary>
		/// A null dictServerObjects is rejected before anything is logged. The count logged in
		/// finally is the dictionary's size afterwards, including entries the caller added earlier.
		/// It is logged even when an exception is rethrown.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{			
			if (null == dictServerObjects)
				throw new ArgumentNullException("dictServerObjects");


			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LineControlData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.GetChildServerObjects(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("LineControlData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
					bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// A null childObjects is rejected. Unlike the other wrappers, this one logs neither the
		/// start nor the result, only an exception.
		/// </summary>
		public override void GetChildSubObjects(List <Architecture.Interfaces.IObject> childObjects)
		{
			if (null == childObjects)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);    				
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.GetChildSubObjects(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Wrapper for the server-object search. obj stays null when an exception is thrown, so
		/// finally logs 'did not find' before the rethrow.
		/// </summary>
		public override Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			Architecture.Interfaces.IObject obj = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LineControlData[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				obj = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.FindServerObject(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (null != obj)
				{
					Logger.DoLog("LineControlData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("LineControlData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return obj;
		}

		/// <summary>
		/// result keeps its initial false when an exception is thrown, so finally then logs false
		/// before the rethrow.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool result = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting LineControlData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				result = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.IsReferencedInHierarchy(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("LineControlData[{2}].IsReferencedInHierarchy({0}) returning: {1}",
					nOid, result, OID);
			}

			return result;
		}

        /// <summary>
        /// Only the first property of the operation is undone. No property has its own case, so the
        /// stored value goes to OnCustomUndo, and whatever it returns replaces the value held in
        /// that undo property.
        /// </summary>
        void Interfaces.IUndo.Undo(UndoOperation operation)
        {
			UndoProperty curUndoProperty = operation[0];
			PropertyId propertyId = curUndoProperty.Id;
			object oldValue = curUndoProperty.Value;

			switch (propertyId)
			{
				default:
				{
					oldValue = OnCustomUndo(propertyId, oldValue);
					break;
				}
			}

			curUndoProperty.Value = oldValue;
		}

		/// <summary>
		/// Checks this object first, then each dictionary in turn: its contents, then the
		/// dictionary itself by OID. The order is download data, next manufactured data, connection
		/// information, and OnInternalFindObject last. When nOid equals this OID, the result is
		/// this, even if a child has the same OID. A match inside DownloadData wins over a match in
		/// the later dictionaries.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}

				Architecture.Interfaces.IObject obj = null;

				// Casting to object makes the null test a reference comparison, unaffected by any
				// equality operator defined on DictionaryProxy.
				if (null != (object) _fieldDownloadData)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldDownloadData).InternalFindObject(nOid);
					if (null != obj)
					{
						return obj;
					}

					if (((Architecture.Interfaces.IObject)_fieldDownloadData).OID == nOid)
					{
						return _fieldDownloadData;
					}
				}

				if (null != (object) _fieldNextManufacturedData)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldNextManufacturedData).InternalFindObject(nOid);
					if (null != obj)
					{
						return obj;
					}

					if (((Architecture.Interfaces.IObject)_fieldNextManufacturedData).OID == nOid)
					{
						return _fieldNextManufacturedData;
					}
				}

				if (null != (object) _fieldConnectionInformation)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldConnectionInformation).InternalFindObject(nOid);
					if (null != obj)
					{
						return obj;
					}

					if (((Architecture.Interfaces.IObject)_fieldConnectionInformation).OID == nOid)
					{
						return _fieldConnectionInformation;
					}
				}

				obj = OnInternalFindObject(nOid);

				return obj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.InternalFindObject(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but each dictionary's contents are searched with
		/// InternalFindObjectDeep.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Architecture.Interfaces.IObject obj = null;

				if (OID == nOid)
				{
					return this;
				}

				if (null != (object) _fieldDownloadData)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldDownloadData).InternalFindObjectDeep(nOid);
					if (null != obj)
					{
						return obj;
					}

					if (((Architecture.Interfaces.IObject)_fieldDownloadData).OID == nOid)
					{
						return _fieldDownloadData;
					}
				}

				if (null != (object) _fieldNextManufacturedData)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldNextManufacturedData).InternalFindObjectDeep(nOid);
					if (null != obj)
					{
						return obj;
					}

					if (((Architecture.Interfaces.IObject)_fieldNextManufacturedData).OID == nOid)
					{
						return _fieldNextManufacturedData;
					}
				}

				if (null != (object) _fieldConnectionInformation)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldConnectionInformation).InternalFindObjectDeep(nOid);
					if (null != obj)
					{
						return obj;
					}

					if (((Architecture.Interfaces.IObject)_fieldConnectionInformation).OID == nOid)
					{
						return _fieldConnectionInformation;
					}
				}

				obj = OnInternalFindObjectDeep(nOid);

				return obj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.InternalFindObjectDeep(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Neither this object nor the dictionaries are matched by id here. Only their contents are
		/// searched, in the same dictionary order, followed by OnInternalFindServerObject.
		/// </summary>
		public override Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Architecture.Interfaces.IObject obj = null;

				if (null != (object) _fieldDownloadData)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldDownloadData).InternalFindServerObject(nServerObjectId);
					if (null != obj)
					{
						return obj;
					}
				}

				if (null != (object) _fieldNextManufacturedData)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldNextManufacturedData).InternalFindServerObject(nServerObjectId);
					if (null != obj)
					{
						return obj;
					}
				}

				if (null != (object) _fieldConnectionInformation)
				{
					obj = ((Architecture.Interfaces.InternalIObject)_fieldConnectionInformation).InternalFindServerObject(nServerObjectId);
					if (null != obj)
					{
						return obj;
					}
				}

				obj = OnInternalFindServerObject(nServerObjectId);

				return obj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.InternalFindServerObject(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// nHierarchyLevel is passed by value, so the increment applies only inside this call.
		/// Called with 2, the dictionaries and OnInternalGetChildServerObjects all receive 3, while
		/// the caller still holds 2. Dictionaries that are resource objects are skipped.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				nHierarchyLevel++;

				if (null != (object) _fieldDownloadData)
				{
					if (!((Architecture.Interfaces.IObject) _fieldDownloadData).IsResourceObject)
					{
						((Architecture.Interfaces.InternalIObject)_fieldDownloadData).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
					}
				}

				if (null != (object) _fieldNextManufacturedData)
				{
					if (!((Architecture.Interfaces.IObject) _fieldNextManufacturedData).IsResourceObject)
					{
						((Architecture.Interfaces.InternalIObject)_fieldNextManufacturedData).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
					}
				}

				if (null != (object) _fieldConnectionInformation)
				{
					if (!((Architecture.Interfaces.IObject) _fieldConnectionInformation).IsResourceObject)
					{
						((Architecture.Interfaces.InternalIObject)_fieldConnectionInformation).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
					}
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.InternalGetChildServerObjects(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This object is added first. Next come the contents of each dictionary that is neither a
		/// resource object nor a named object, then whatever the custom hook adds. The list is only
		/// appended to, never cleared.
		/// </summary>
		public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);

				if (null != (object) _fieldDownloadData)
				{
					if (!((Architecture.Interfaces.IObject) _fieldDownloadData).IsResourceObject
						&& !((Architecture.Interfaces.IObject) _fieldDownloadData).IsNamedObject)
					{
						((Architecture.Interfaces.InternalIObject)_fieldDownloadData).InternalGetChildSubObjects(childObjects);
					}
				}

				if (null != (object) _fieldNextManufacturedData)
				{
					if (!((Architecture.Interfaces.IObject) _fieldNextManufacturedData).IsResourceObject
						&& !((Architecture.Interfaces.IObject) _fieldNextManufacturedData).IsNamedObject)
					{
						((Architecture.Interfaces.InternalIObject)_fieldNextManufacturedData).InternalGetChildSubObjects(childObjects);
					}
				}

				if (null != (object) _fieldConnectionInformation)
				{
					if (!((Architecture.Interfaces.IObject) _fieldConnectionInformation).IsResourceObject
						&& !((Architecture.Interfaces.IObject) _fieldConnectionInformation).IsNamedObject)
					{
						((Architecture.Interfaces.InternalIObject)_fieldConnectionInformation).InternalGetChildSubObjects(childObjects);
					}
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.InternalGetChildSubObjects(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
		}

        /// <summary>
        /// Follows the InternalFindObject order and returns true at the first match: this OID, a
        /// dictionary's contents, or a dictionary's own OID. If nothing matches, the custom hook's
        /// answer is returned.
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

				if (null != _fieldDownloadData)
				{
					if (((Architecture.Interfaces.InternalIObject)_fieldDownloadData).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}

					if (((Architecture.Interfaces.IObject)_fieldDownloadData).OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldNextManufacturedData)
				{
					if (((Architecture.Interfaces.InternalIObject)_fieldNextManufacturedData).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}

					if (((Architecture.Interfaces.IObject)_fieldNextManufacturedData).OID == nOid)
					{
						return true;
					}
				}

				if (null != _fieldConnectionInformation)
				{
					if (((Architecture.Interfaces.InternalIObject)_fieldConnectionInformation).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}

					if (((Architecture.Interfaces.IObject)_fieldConnectionInformation).OID == nOid)
					{
						return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("LineControlData.InternalIsReferencedInHierarchy(): Got exception!",
					Logger.LogLevel.Error, ex);
				throw;
			}
		}
    }
}
