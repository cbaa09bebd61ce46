/*
 * A client-side proxy for a production-data object that keeps a dictionary of recipe production
 * entries, keyed by identity, in step with a remote service channel. Data comes in three ways:
 * from a service call (the public constructors and Reload), from a data contract passed in by a
 * parent, or from a server create notification. LoadData copies that data into the dictionary
 * while holding LockObject and registers the object in the session's object cache. Changes raised
 * by the dictionary go to the service through the adding, removing and clearing callbacks inside a
 * TransactionScope, while server notifications come back through the Process*Notification
 * overrides. The constructors, Reload and OnUpdatedAssociation all use the same retry loop, which
 * is bounded by the session's retry limit.
 */
using Cyretix.As.Oib.SiplacePro.Types;
#pragma warning disable 1591
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using DataContract=Cyretix.As.Oib.SiplacePro.Contracts.Data;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Marked serializable and implements IDeserializationCallback, so after the object graph is
    /// rebuilt the instance can attach itself to a session and the object cache again.
    /// </summary>
    [Serializable]
    public sealed class ProductionData : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase,
    			IDeserializationCallback, Architecture.Interfaces.IProxy, Architecture.Interfaces.IUndo
    {

        #region Field Members
		/// <summary>
		/// Maps proxy Identity keys to RecipeProductionInfo values. It stays null until a
		/// constructor or the first LoadData creates it. For a resource object it is created
		/// without an association id and without the change handlers, so changes to it are not
		/// forwarded to the service by this class.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, RecipeProductionInfo> _fieldRecipeInformation;
        #endregion


        #region Deserialization
		/// <summary>
		/// Runs once the whole object graph has been deserialized, so the fields restored from the
		/// stream are already in place.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session is bound first because the null check and cache registration below read
			// _session.
			SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

			// Only resource objects go into the static non-server cache, which matches the
			// registration at the end of LoadData.
			if (_session != null && IsResourceObject)
			{
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
			// Parent links are restored last, after the object is bound to a session and, where it
			// applies, cached.
			SetParentsAfterDeserialization();
		}
		#endregion


        #region Constructors
         

        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use " +
                  "ProductionData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProductionData() : base()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData()");
            // nAttempts is not incremented in the loop header. Only ForceCheckAlive and
            // HandleCommunicationError change it, through ref, so the loop ends on success, on a
            // rethrown exception, or once those helpers push it to MaxNumberOfRetryAttempts.
            for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    // While the session marks the service as down and is not initializing, it
                    // probes liveness instead of calling the service. The continue statement then
                    // re-tests the loop condition with the updated attempt count.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                        continue;
                    }
                    // Create on the channel returns a fresh data contract, which is loaded into
                    // this new proxy.
                    LoadData(GetChannel().Create());
                    // A successful call marks the service alive again, so later calls skip the
                    // liveness probe.
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    // Communication and socket failures go to the retry helper, which updates the
                    // attempt count. Any other exception type is logged and rethrown at once, with
                    // no retry.
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ProductionData(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

		/// <summary>
		/// Does the same as the parameterless constructor, but against the given session, so it
		/// works when several sessions exist side by side.
		/// </summary>
		public ProductionData(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData(ProxyArch.Session session)");
            for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                        continue;
                    }
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ProductionData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
        
		/// <summary>
		/// Builds a proxy from a contract that a parent already holds, with no service round trip.
		/// It is registered in the parent's sub-object cache only after LoadData has assigned the
		/// OID.
		/// </summary>
		internal ProductionData(DataContract.Business.Objects.ProductionData data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
            SetParent(parent, false);
			LoadData(data);
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the previous constructor, but it also records the association id.
		/// OnUpdatedAssociation later reports that id to the service.
		/// </summary>
		internal ProductionData(DataContract.Business.Objects.ProductionData data, IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
            SetParent(parent, false);
			LoadData(data);
            _aid = aid;
            AddToServerObjectSubObjectCache(parent);
		}


		/// <summary>
		/// Builds the proxy from a server create notification. An embedded update is applied first;
		/// ProcessUpdateNotification only passes packets to the custom hook, so it does not need
		/// the dictionary that is created afterwards. The dictionary starts empty and IsLoaded is
		/// set without calling LoadData.
		/// </summary>
		internal ProductionData(IObject parent, DataContract.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.ProductionData);


            if (notificationCreate.NotificationUpdate != null)
            {
                ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            List<bool> bList;
			bList = new List<bool> { false };
			_fieldRecipeInformation = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, RecipeProductionInfo>(SessionInstance, this, AssociationId.ProductionData_m_spRecipeInformation, false, bList);
			// These subscriptions forward each add, remove or clear raised by the dictionary to
			// the service callbacks below.
			_fieldRecipeInformation.DictionaryAdding += OnRecipeInformationAdding;
			_fieldRecipeInformation.DictionaryRemoving += OnRecipeInformationRemoving;
			_fieldRecipeInformation.DictionaryClearing += OnRecipeInformationClearing;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Creates an empty, already loaded proxy for a given association, with no contract data
		/// and no service call.
		/// </summary>
		internal ProductionData(IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.ProductionData);


            List<bool> bList;
			bList = new List<bool> { false };
			_fieldRecipeInformation = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, RecipeProductionInfo>(SessionInstance, this, AssociationId.ProductionData_m_spRecipeInformation, false, bList);
			_fieldRecipeInformation.DictionaryAdding += OnRecipeInformationAdding;
			_fieldRecipeInformation.DictionaryRemoving += OnRecipeInformationRemoving;
			_fieldRecipeInformation.DictionaryClearing += OnRecipeInformationClearing;
            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
		#endregion


		#region Load from Contract
	    /// <summary>
	    /// Entry point for base-typed contracts. A contract that is not production data is ignored
	    /// without error.
	    /// </summary>
	    internal override void LoadDataFromBase(DataContract.Architecture.BaseClasses.ObjectBase data)
		{
			DataContract.Business.Objects.ProductionData actualData = data as DataContract.Business.Objects.ProductionData;
			if (actualData != null)
            {
				LoadData(actualData);
            }
		}

		internal void LoadData(DataContract.Business.Objects.ProductionData data)
		{
			// Loads are serialized on LockObject, so concurrent reloads and notifications cannot
			// interleave their dictionary merges.
			lock (LockObject)
			{
                Logger.DoLog("Loading ProductionData with OID: {0}", data.OID);
                // A resource object is loaded only once; any later load, including one from
                // Reload, returns here without changes.
                if (IsLoaded && IsResourceObject)
                {
                    return;
                }
                // IsLoaded stays false for the whole load and becomes true only at the end, so an
                // exception midway leaves the object marked as not loaded.
                IsLoaded = false;
				// A negative OID is swapped for its mapped value when MapOids has one. For
				// example, with data.OID -5 and MapOids[-5] = 1200, both the contract and this
				// object end up with 1200. A negative OID with no mapping is kept as it is.
				if (data.OID < 0) 
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
                // Registered under the final OID, after the mapping step above, so the cache key
                // matches OID.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
                base.LoadData(data);

                // The first load builds the dictionary; every later load merges into the existing
                // instance so that references held elsewhere stay valid.
                if (_fieldRecipeInformation == null)
                {
                    List<bool> bList;
				    bList = new List<bool> { false };
                    if (IsResourceObject)
                    {
					    _fieldRecipeInformation = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, RecipeProductionInfo>(SessionInstance, this, false, bList);
                    }
                    else
                    {
					    _fieldRecipeInformation = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, RecipeProductionInfo>(SessionInstance, this, AssociationId.ProductionData_m_spRecipeInformation, false, bList);
					    _fieldRecipeInformation.DictionaryAdding += OnRecipeInformationAdding;
					    _fieldRecipeInformation.DictionaryRemoving += OnRecipeInformationRemoving;
					    _fieldRecipeInformation.DictionaryClearing += OnRecipeInformationClearing;
                    }
                    // On the first load a null RecipeInformation simply leaves the new dictionary
                    // empty.
                    if (data.RecipeInformation != null)
                    {
					    foreach(KeyValuePair<DataContract.Architecture.Objects.Identity, DataContract.Business.Objects.RecipeProductionInfo> pairRecipeInformation in data.RecipeInformation)
					    {
						    DataContract.Architecture.Objects.Identity tempIdentity = pairRecipeInformation.Key;
						    // Contract identities go through the session's IdentityCache, which
						    // returns an existing proxy Identity or creates one, so equal
						    // identities can share a key object.
						    Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity tempIdentityKey = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(tempIdentity);
						    DataContract.Business.Objects.RecipeProductionInfo tempRecipeProductionInfo = pairRecipeInformation.Value;

						    // The value proxy is looked up or created with the dictionary as its
						    // container and the recipe association id.
						    RecipeProductionInfo dataRecipeProductionInfo = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataContract.Business.Objects.RecipeProductionInfo, RecipeProductionInfo>(SessionInstance, tempRecipeProductionInfo, _fieldRecipeInformation, AssociationId.ProductionData_m_spRecipeInformation, false);
						    _fieldRecipeInformation.AddInternal(tempIdentityKey, dataRecipeProductionInfo);
					    }
                    }
                }
                else
                {
                    if (data.RecipeInformation != null)
                    {

					    // Keys to remove are gathered before the merge loop changes the
					    // dictionary, and they are removed only after that loop has finished.
					    List<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> itemsToBeRemoved = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.CollectionHelper.GetItemsToBeRemoved(ref _fieldRecipeInformation, data.RecipeInformation);
						    foreach(KeyValuePair<DataContract.Architecture.Objects.Identity, DataContract.Business.Objects.RecipeProductionInfo> pairRecipeInformation in data.RecipeInformation)
						    {
						
                            DataContract.Architecture.Objects.Identity tempIdentity = pairRecipeInformation.Key;
                            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity tempIdentityKey = SessionInstance.IdentityCache.GetOrCreateIdentityFromDataContract(tempIdentity);
                            DataContract.Business.Objects.RecipeProductionInfo tempRecipeProductionInfo = pairRecipeInformation.Value;
                            // The value is resolved before the key checks; if GetOrCreateNonserver
                            // hands back the instance already stored under the key, the reference
                            // test below leaves that entry alone.
                            RecipeProductionInfo dataRecipeProductionInfo = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataContract.Business.Objects.RecipeProductionInfo, RecipeProductionInfo>(SessionInstance, tempRecipeProductionInfo, _fieldRecipeInformation, AssociationId.ProductionData_m_spRecipeInformation, false);
                            // Keys that are new to the local dictionary are inserted. An existing
                            // key whose entry differs from the incoming one has its entry replaced.
                            if (!_fieldRecipeInformation.ContainsKey(tempIdentityKey))
                            {
                                _fieldRecipeInformation.AddInternal(tempIdentityKey, dataRecipeProductionInfo);
                            }
                            else if (!ReferenceEquals(_fieldRecipeInformation[tempIdentityKey], dataRecipeProductionInfo))
                            {
                                _fieldRecipeInformation.RemoveInternal(tempIdentityKey);
                                _fieldRecipeInformation.AddInternal(tempIdentityKey, dataRecipeProductionInfo);
                            }
						    }
						    // Removals run last, so keys added or replaced above are not affected
						    // by the earlier snapshot.
						    foreach(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity itemToBeRemoved in itemsToBeRemoved)
						    {
						        _fieldRecipeInformation.RemoveInternal(itemToBeRemoved);
						    }

                    }
                    else
					{
                        // When a reload carries no recipe information at all, every local entry is
                        // cleared.
                        _fieldRecipeInformation.ClearInternal();
                    }
                }
				



				// Resource objects are also placed in the static non-server cache, the same
				// registration OnDeserialization performs.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
                UpdateObjectType(ObjectType.ProductionData);

				// The completion hook runs while the lock is still held and before IsLoaded
				// becomes true.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}		
		#endregion

		#region Reload
		/// <summary>
		/// Fetches the current contract by OID, ParentId and ServerObjectId and merges it through
		/// LoadData, using the same retry loop as the constructors.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData.Reload()");
            for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                        continue;
                    }
                    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ProductionData data = GetChannel().Reload(OID,ParentId, ServerObjectId);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ProductionData.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }
		#endregion

		#region Add/Remove/Clear Support Callbacks
		/// <summary>
		/// Checks that the key and the value belong to this object's session, then sends both OIDs
		/// to the service. If anything throws before Commit, the scope is disposed without being
		/// committed.
		/// </summary>
		private int OnRecipeInformationAdding(Object sender, DictionaryChangeArgs args)
		{
			int nRet = -1;

			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// args.Key must be an Identity and args.Value a RecipeProductionInfo; otherwise
				// the casts here and in the call below throw InvalidCastException.
				ValidateObjectSessionInstances((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity)args.Key);

				ValidateObjectSessionInstances(args.Value);



   				GetChannel().RecipeInformationAdd(OID, ParentId, ServerObjectId, new Nullable<int>(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity)args.Key).OID), new Nullable<int>(((RecipeProductionInfo)args.Value).OID));
				transactionScope.Commit();
			}
			return nRet;
		}

		/// <summary>
		/// Only the OID of the key is sent; the removed value is not checked or passed on.
		/// </summary>
		private int OnRecipeInformationRemoving(Object sender, DictionaryChangeArgs args)
		{
			int nRet = -1;

			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{



				GetChannel().RecipeInformationRemove(OID, ParentId, ServerObjectId, new Nullable<int>(((Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity)args.Key).OID));
				transactionScope.Commit();
			}
			return nRet;
		}

		/// <summary>
		/// Sends a clear for the whole dictionary, identified only by this object's ids; args is
		/// not read.
		/// </summary>
		private int OnRecipeInformationClearing(Object sender, DictionaryChangeArgs args)
		{
			int nRet = -1;

			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{



				GetChannel().RecipeInformationClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			return nRet;
		}
        #endregion

		#region Attributes


		/// <summary>
		/// The dictionary is exposed read-only. It returns null until a constructor or LoadData has
		/// created the field, and the attributes only describe the property for metadata consumers.
		/// </summary>
		[Model(true)]
		[Documentation(@"Production information of each recipe, which had been optimzed or produced")]
        [PropertyStereoType(PropertyType.Collection)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[CollectionType("Identity", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Identity)]
		[CollectionType("RecipeProductionInfo", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryProxy<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity, RecipeProductionInfo> RecipeInformation
		{
			get {return _fieldRecipeInformation;}
		}



        #endregion
		/// <summary>
		/// Reports the stored association id to the service as an int, with the shared retry loop.
		/// When no constructor set _aid, the field keeps the value it had before construction.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData.OnUpdatedAssociation()");
            for (int nAttempts = 0; nAttempts < SessionInstance.MaxNumberOfRetryAttempts;)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempts);
                        continue;
                    }
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (System.ServiceModel.CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
                catch (SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nAttempts, e, SessionInstance);
                }
				catch (Exception e)
				{
                    Logger.DoLog("ProductionData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
			}
        }

		
        #region IProxy Interface
        /// <summary>
        /// Looks up the typed channel by name for this object's session on every call; this class
        /// keeps no channel field.
        /// </summary>
        private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IProductionData GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IProductionData>("IProductionData", SessionInstance);
        }

        /// <summary>
        /// Exposes the same channel as an untyped object for callers that only know IProxy.
        /// </summary>
        object Architecture.Interfaces.IProxy.GetProxy()
        {
            return GetChannel();
        }
		#endregion


		
		#region NotificationCallbacks

		/// <summary>
		/// The integer association id in the notification chooses the target: the recipe
		/// association goes to the dictionary, and any other id goes to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
            AssociationId aid = (AssociationId)notificationCreate.AID_Int;
            switch (aid)
            {
			case AssociationId.ProductionData_m_spRecipeInformation:
				_fieldRecipeInformation.ProcessCreateNotification(notificationCreate);
				return;
            default:
				OnCustomProcessCreateNotification(notificationCreate);
				return;
            }
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The dictionary gets the first chance to handle the delete; the custom hook runs only
			// when the dictionary reports it did not handle it.
			if (_fieldRecipeInformation.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// No property ids are handled here, so every packet goes to the custom update hook in
		/// arrival order.
		/// </summary>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
                int nNewVersion = packet.Version;



					PropertyId pid = (PropertyId)packet.PropertyId_Int;
					switch (pid)
					{
						default:
					OnCustomProcessUpdateNotification(packet);
                            break;
					}
				}
			}

		
		#endregion

		#region Finding Objects
			
		/// <summary>
		/// Wraps InternalFindObject with logging. Because the finally block also runs on an
		/// exception, a failed search logs both the error and "did not find".
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject tempObject = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData[{1}]:FindObject({0})", nOid, OID);
			try
			{
				tempObject = InternalFindObject(nOid);
				return tempObject;
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
			finally
			{
                if (tempObject != null)
                {
				    Logger.DoLog("ProductionData[{2}].FindObject({0}) found object type: {1}", nOid, tempObject.GetType().Name, OID);
                }
                else
                {
				    Logger.DoLog("ProductionData[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
			}
		}

		/// <summary>
		/// Deep-search counterpart of FindObject, with the same logging and rethrow pattern.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject tempObject = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData[{1}]:FindObjectDeep({0})", nOid, OID);
			try
			{
				tempObject = InternalFindObjectDeep(nOid);
				return tempObject;
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
			finally
			{
                if (tempObject != null)
                {
				    Logger.DoLog("ProductionData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, tempObject.GetType().Name, OID);
                }
                else
                {
				    Logger.DoLog("ProductionData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
			}
		}
		#endregion

		#region ServerObject Support

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try block because the finally block below reads
			// dictServerObjects.Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
			finally
			{
                Logger.DoLog("ProductionData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		
		/// <summary>
		/// Collects this object and its sub-objects into the caller's list; errors are logged and
		/// rethrown.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Wraps InternalFindServerObject with the same logging pattern as FindObject.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject tempServerObject = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData[{1}]:FindServerObject({0})", nServerObjectId, OID);
			try
			{
				tempServerObject = InternalFindServerObject(nServerObjectId);
				return tempServerObject;
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
			finally
			{
                if (tempServerObject != null)
                {
				    Logger.DoLog("ProductionData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, tempServerObject.GetType().Name, OID);
                }
                else
                {
				    Logger.DoLog("ProductionData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
			}
		}

		/// <summary>
		/// When InternalIsReferencedInHierarchy throws, bRet is still false, so the finally block
		/// logs false before the exception continues upward.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bRet = false;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting ProductionData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			try
			{
				bRet = InternalIsReferencedInHierarchy(nOid);
				return bRet;
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
			finally
			{
                Logger.DoLog("ProductionData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, OID);
			}
		}	
		#endregion

		#region Undo Support

		/// <summary>
		/// Only the first property of the operation is undone. Since no property id is handled
		/// here, OnCustomUndo supplies the value, which is written back into that UndoProperty.
		/// </summary>
		void Architecture.Interfaces.IUndo.Undo(UndoOperation operation)
		{
			UndoProperty undoProperty = operation[0];
			PropertyId propertyID = undoProperty.Id;
			object undoValue = undoProperty.Value;
			switch (propertyID)
			{
				default:
					undoValue = OnCustomUndo(propertyID, undoValue);
                    break;
			}
			undoProperty.Value = undoValue;
		}

		#endregion



        #region Internal Helper Routines used for Deep Objects
        /// <summary>
        /// Search order is this object, then the dictionary's contents, then the dictionary itself,
        /// then the hook. For example, if nOid matches the dictionary's own OID and none of its
        /// entries, the dictionary is returned.
        /// </summary>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectRet = null;
				if (_fieldRecipeInformation != null)
				{
					objectRet = (_fieldRecipeInformation as Architecture.Interfaces.InternalIObject).InternalFindObject(nOid);
					if (objectRet != null)
					{
						return objectRet;
					}
					else if (_fieldRecipeInformation.OID == nOid)
					{
						return _fieldRecipeInformation;
					}
				}
				objectRet = OnInternalFindObject(nOid);
				return objectRet;
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}

		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectRet = null;
				if (OID == nOid)
				{
					return this;
				}
				if (_fieldRecipeInformation != null)
				{
					objectRet = (_fieldRecipeInformation as Architecture.Interfaces.InternalIObject).InternalFindObjectDeep(nOid);
					if (objectRet != null)
					{
						return objectRet;
					}
					else if (_fieldRecipeInformation.OID == nOid)
					{
						return _fieldRecipeInformation;
					}
				}
				objectRet = OnInternalFindObjectDeep(nOid);
				return objectRet;
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}

		/// <summary>
		/// Unlike InternalFindObject, this does not compare this object's own ids; only the
		/// dictionary and the hook are searched.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objectRet = null;
				if (_fieldRecipeInformation != null)
				{
					objectRet = (_fieldRecipeInformation as Architecture.Interfaces.InternalIObject).InternalFindServerObject(nServerObjectId);
					if (!(objectRet == null))
					{
						return objectRet;
					}
				}
				objectRet = OnInternalFindServerObject(nServerObjectId);
				return objectRet;
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is incremented on the local copy before descending, so a call at level
				// 0 passes level 1 to the dictionary and the hook.
				nHierarchyLevel += 1;
				// A resource dictionary is skipped and contributes no server objects.
				if (_fieldRecipeInformation != null && _fieldRecipeInformation.IsResourceObject == false)
				{
					(_fieldRecipeInformation as Architecture.Interfaces.InternalIObject).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is always added before its children. The dictionary is walked only
				// when it is neither a resource object nor a named object.
				childObjects.Add(this);
				if (_fieldRecipeInformation != null && _fieldRecipeInformation.IsResourceObject == false && _fieldRecipeInformation.IsNamedObject == false)
				{
					(_fieldRecipeInformation as Architecture.Interfaces.InternalIObject).InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		
		/// <summary>
		/// Checks in the same order as InternalFindObject, but returns true at the first match
		/// instead of the object.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
					return true;
				if (_fieldRecipeInformation != null)
				{
					if ((_fieldRecipeInformation as Architecture.Interfaces.InternalIObject).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					else if (_fieldRecipeInformation.OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exception)
			{
                Logger.DoLog("ProductionData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
			}
		}
		#endregion
	}
}
