/*
 * Keeps a client-side copy of one server object that holds a string-keyed dictionary of support
 * pin position settings, and keeps that copy in step with a remote service. Public constructors
 * and Reload fetch data over a channel inside a retry loop, and LoadData merges the received
 * contract into the local dictionary proxy. Changes the caller makes to the dictionary raise
 * adding, removing and clearing events, which the handlers here forward to the service inside a
 * session transaction. Server notifications and the tree searches (FindObject, GetChildSubObjects
 * and the others) go first to the dictionary and then to the base class's OnCustom and OnInternal
 * hooks. All state is shared through SessionInstance, which holds the object cache, the OID map
 * and the service-alive flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using DataContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data;
using ServiceContracts = Cyretix.As.Oib.SiplacePro.Contracts.Service;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
		/// <summary>
		/// Serializable, so after a binary round trip the session, the cache entry and the parent
		/// links are rebuilt in OnDeserialization rather than coming from the stream. IUndo and
		/// IProxy are implemented explicitly and are reachable only through those interfaces.
		/// </summary>
		[Serializable()]
		public sealed class PlacingAreaSpecificSupportPinPositionConfig : ProxyArch.BaseClasses.NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo {
		/// <summary>
		/// Holds the settings by string key. It stays null until a constructor or the first
		/// LoadData creates it, which is why every Internal* search checks it for null before
		/// descending.
		/// </summary>
		private ProxyArch.Collections.DictionaryProxy<System.String, SpecificSupportPinPositionConfig> _fieldSpecificSupportPinPositionConfigurations;

		void IDeserializationCallback.OnDeserialization(object sender)
		{

			// The session is set first because the cache registration and
			// SetParentsAfterDeserialization below both work through the session state.
			this.SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);

			if(this._session != null && this.IsResourceObject == true)
			{
				// Only resource objects are put back into the static cache; other deserialized
				// instances are not registered here.
				this._session.ObjectCache.AddStaticNonServer(this.OID, this);
			}
			SetParentsAfterDeserialization();
		}

		/// This method will connect to the SiplacePro Service and
		/// load the data of a newly created object from it.
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacingAreaSpecificSupportPinPositionConfig(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PlacingAreaSpecificSupportPinPositionConfig()
		{
			// The retry loop ends only by return on success, by rethrow of a non-communication
			// exception, or when retryAttempts reaches MaxNumberOfRetryAttempts. The helpers
			// receive the counter by ref and so may change it; if the maximum is 0 the loop never
			// runs and the object is left unloaded.
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting PlacingAreaSpecificSupportPinPositionConfig()");

			int retryAttempts = 0;
			while (retryAttempts < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// When the service is marked down and the session is not initializing, this
					// pass only probes the connection through ForceCheckAlive; the data request is
					// tried on a later pass.
					if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempts);
					}
					else
					{
						// Create returns the new object's data from the service, and LoadData then
						// fills this instance and registers it in the object cache.
						LoadData(GetChannel().Create());
						// A successful call marks the service as alive again, so later calls skip
						// the probe branch.
						this.SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException exc)
				{
					// Communication and socket failures are handed to the helper together with the
					// counter instead of being rethrown, so the loop can try again.
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exc)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (Exception exc)
				{
					// Any other exception is logged and rethrown unchanged, with no retry.
					Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig(): Got exception!", Logger.LogLevel.Error, exc);
					throw;
				}
			}
		}

		/// <summary>
		/// Uses the same retry logic as the parameterless constructor but works against the session
		/// that is passed in, so a caller can choose which connection the new object is created on.
		/// </summary>
		public PlacingAreaSpecificSupportPinPositionConfig(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			:base(session)
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting PlacingAreaSpecificSupportPinPositionConfig(ProxyArch.Session session)");

			int retryAttempts = 0;
			while (retryAttempts < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempts);
					}
					else
					{
						LoadData(GetChannel().Create());
						this.SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException exc)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exc)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (Exception exc)
				{
					Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exc);
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps data the caller already holds without a service call. The parent is set first,
		/// then the data is loaded, then the object is cached under its parent; the cache step
		/// relies on the parent set at the start.
		/// </summary>
		internal PlacingAreaSpecificSupportPinPositionConfig(DataContracts.Business.Objects.PlacingAreaSpecificSupportPinPositionConfig data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session)
			:base(session)
		{
			ProxyArch.Interfaces.IObject tempParent = parent;
			SetParent(tempParent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the data-and-parent constructor, but it also records the association id, which
		/// OnUpdatedAssociation later sends to the service. The id is assigned after LoadData, so
		/// it is already set by the time the object is added to the parent's sub-object cache.
		/// </summary>
		internal PlacingAreaSpecificSupportPinPositionConfig(DataContracts.Business.Objects.PlacingAreaSpecificSupportPinPositionConfig data, ProxyArch.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Objects.Session session)
			:base(session)
		{
			ProxyArch.Interfaces.IObject tempParent = parent;
			SetParent(tempParent, false);
			LoadData(data);
			this._aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the object from a create notification without fetching data. Update packets
		/// carried with the notification are applied before the dictionary exists; that works
		/// because ProcessUpdateNotification here does not touch the dictionary.
		/// </summary>
		internal PlacingAreaSpecificSupportPinPositionConfig(ProxyArch.Interfaces.IObject parent, DataContracts.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
			:base(session, notificationCreate)
		{
			SetParent(parent, false);

			UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.PlacingAreaSpecificSupportPinPositionConfig);

			if(notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// The one-element list passed to the dictionary proxy carries a false
			// settable-by-load-state flag; the same single false value is used in every place the
			// dictionary is created.
			List<bool> isSettableDueToLoadState = new List<bool>();
			isSettableDueToLoadState.Add(false);

			// This dictionary carries the association id and has all three change handlers
			// attached, so edits the caller makes to it are forwarded to the service.
			this._fieldSpecificSupportPinPositionConfigurations = new ProxyArch.Collections.DictionaryProxy<System.String, SpecificSupportPinPositionConfig>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacingAreaSpecificSupportPinPositionConfig_m_spSpecificSupportPinPositionConfigurations, false, isSettableDueToLoadState);
			this._fieldSpecificSupportPinPositionConfigurations.DictionaryAdding += OnSpecificSupportPinPositionConfigurationsAdding;
			this._fieldSpecificSupportPinPositionConfigurations.DictionaryRemoving += OnSpecificSupportPinPositionConfigurationsRemoving;
			this._fieldSpecificSupportPinPositionConfigurations.DictionaryClearing += OnSpecificSupportPinPositionConfigurationsClearing;

			// IsLoaded is set directly because no LoadData call takes place on this path.
			this.IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty, loaded instance under a parent for the given association without any
		/// service call or notification data. The association id is stored for
		/// OnUpdatedAssociation.
		/// </summary>
		internal PlacingAreaSpecificSupportPinPositionConfig(ProxyArch.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Objects.Session session)
			:base(session)
		{
			SetParent(parent, false);

			UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.PlacingAreaSpecificSupportPinPositionConfig);

			List<bool> isSettableDueToLoadState = new List<bool>();
			isSettableDueToLoadState.Add(false);

			this._fieldSpecificSupportPinPositionConfigurations = new ProxyArch.Collections.DictionaryProxy<System.String, SpecificSupportPinPositionConfig>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacingAreaSpecificSupportPinPositionConfig_m_spSpecificSupportPinPositionConfigurations, false, isSettableDueToLoadState);
			this._fieldSpecificSupportPinPositionConfigurations.DictionaryAdding += OnSpecificSupportPinPositionConfigurationsAdding;
			this._fieldSpecificSupportPinPositionConfigurations.DictionaryRemoving += OnSpecificSupportPinPositionConfigurationsRemoving;
			this._fieldSpecificSupportPinPositionConfigurations.DictionaryClearing += OnSpecificSupportPinPositionConfigurationsClearing;
			this._aid = aid;
			this.IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Called with data of the base contract type; data of any other derived type is ignored
		/// silently.
		/// </summary>
		internal override void LoadDataFromBase(DataContracts.Architecture.BaseClasses.ObjectBase data)
		{
			DataContracts.Business.Objects.PlacingAreaSpecificSupportPinPositionConfig derivedData = data as DataContracts.Business.Objects.PlacingAreaSpecificSupportPinPositionConfig;
			if(derivedData != null)
			{
				this.LoadData(derivedData);
			}
		}

		/// <summary>
		/// Merges a data contract into this instance under LockObject. On the first load it builds
		/// the dictionary from the contract; on later loads it brings the existing dictionary into
		/// line with the contract. IsLoaded is false for the whole merge and is set true only at
		/// the end.
		/// </summary>
		internal void LoadData(DataContracts.Business.Objects.PlacingAreaSpecificSupportPinPositionConfig data)
		{
			lock(this.LockObject)
			{
				Logger.DoLog("Loading PlacingAreaSpecificSupportPinPositionConfig with OID: {0}", data.OID);

				// A resource object that is already loaded is never reloaded, so server data sent
				// for it a second time is dropped.
				if(IsLoaded == true && IsResourceObject == true)
					return;

				IsLoaded = false;

				// A negative OID is replaced by its mapped value when the session's MapOids has an
				// entry for it. For example, data.OID = -3 with MapOids[-3] = 17 gives SetOid(17);
				// without an entry the object keeps -3. The contract's own OID field is changed as
				// well.
				if(data.OID < 0)
				{
					if(this.SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = this.SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);

				//Add this instance to the object cache BEFORE any other
				//objects are loaded in case any sub-objects refer back
				//to this instance.
				this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

				// always load base members
				base.LoadData(data);

	            // A null dictionary means this is the first load, so the dictionary is created and
	            // filled directly.
	            if(this._fieldSpecificSupportPinPositionConfigurations == null)
	            {
					List<bool> isSettableDueToLoadState1 = new List<bool>();
					isSettableDueToLoadState1.Add(false);

					// A resource object gets a dictionary with no association id and no change
					// handlers, so edits to it are not forwarded to the service through this
					// class.
					if(IsResourceObject == true)
					{
						this._fieldSpecificSupportPinPositionConfigurations = new ProxyArch.Collections.DictionaryProxy<System.String, SpecificSupportPinPositionConfig>(this.SessionInstance, this, false, isSettableDueToLoadState1);
					}
				    else
					{
						this._fieldSpecificSupportPinPositionConfigurations = new ProxyArch.Collections.DictionaryProxy<System.String, SpecificSupportPinPositionConfig>(this.SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacingAreaSpecificSupportPinPositionConfig_m_spSpecificSupportPinPositionConfigurations, false, isSettableDueToLoadState1);
						this._fieldSpecificSupportPinPositionConfigurations.DictionaryAdding += OnSpecificSupportPinPositionConfigurationsAdding;
						this._fieldSpecificSupportPinPositionConfigurations.DictionaryRemoving += OnSpecificSupportPinPositionConfigurationsRemoving;
						this._fieldSpecificSupportPinPositionConfigurations.DictionaryClearing += OnSpecificSupportPinPositionConfigurationsClearing;
					}


					// If the contract has no dictionary on the first load, the new local
					// dictionary is simply left empty.
					if(data.SpecificSupportPinPositionConfigurations != null)
					{

						foreach(KeyValuePair<System.String, DataContracts.Business.Objects.SpecificSupportPinPositionConfig> pair in data.SpecificSupportPinPositionConfigurations)
						{
							System.String insertKey = pair.Key;
							System.String tmpKey = insertKey;
							DataContracts.Business.Objects.SpecificSupportPinPositionConfig tmpValue = pair.Value;
							SpecificSupportPinPositionConfig tmpValue1;
							// Each value is looked up or created as a non-server proxy through the
							// session helper, so a value that is already known is reused rather
							// than duplicated.
							tmpValue1 = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.Business.Objects.SpecificSupportPinPositionConfig, SpecificSupportPinPositionConfig>(this.SessionInstance, tmpValue, this._fieldSpecificSupportPinPositionConfigurations, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacingAreaSpecificSupportPinPositionConfig_m_spSpecificSupportPinPositionConfigurations, false);

							// Entries are added through AddInternal, which is not the route that
							// fires the DictionaryAdding handler.
							this._fieldSpecificSupportPinPositionConfigurations.AddInternal(tmpKey, tmpValue1, -1);
						}
					}
				}
				else
	            {
					// On a reload the contract's dictionary is the target state. With a null
					// dictionary the local one is cleared in the else branch, unlike the first
					// load, which leaves it empty.
					if(data.SpecificSupportPinPositionConfigurations != null)
					{
						// Build list of items to be removed
						Dictionary<System.String, DataContracts.Business.Objects.SpecificSupportPinPositionConfig> dictItemsToBeAdded;
						// The helper returns the local entries to remove and, through the out
						// argument, the incoming entries to add. The comparison logic lives in
						// CollectionHelper.
						Dictionary<System.String, SpecificSupportPinPositionConfig> dictItemsToBeRemoved = ProxyArch.Collections.CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(this._fieldSpecificSupportPinPositionConfigurations, data.SpecificSupportPinPositionConfigurations, out dictItemsToBeAdded);
						foreach(KeyValuePair<System.String, DataContracts.Business.Objects.SpecificSupportPinPositionConfig> pair in data.SpecificSupportPinPositionConfigurations)
						{
							System.String insertKey = pair.Key;
							System.String tmpKey = insertKey;
							DataContracts.Business.Objects.SpecificSupportPinPositionConfig tmpValue = pair.Value;
							SpecificSupportPinPositionConfig tmpValue2;
							// A proxy is resolved for every incoming pair, including keys whose
							// entry is later left as it is.
							tmpValue2 = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<DataContracts.Business.Objects.SpecificSupportPinPositionConfig, SpecificSupportPinPositionConfig>(this.SessionInstance, tmpValue, this._fieldSpecificSupportPinPositionConfigurations, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacingAreaSpecificSupportPinPositionConfig_m_spSpecificSupportPinPositionConfigurations, false);

							// Keys that are not present locally are added. Keys already present
							// are replaced only when the helper listed them in dictItemsToBeAdded;
							// otherwise the existing entry is kept. For example, with local {A,B}
							// and incoming {B,C}, C is always added, and B is replaced only if the
							// helper reported it.
							if(!this._fieldSpecificSupportPinPositionConfigurations.ContainsKey(tmpKey))
							{
								this._fieldSpecificSupportPinPositionConfigurations.AddInternal(tmpKey, tmpValue2, -1);
							}
							else if(dictItemsToBeAdded.ContainsKey(tmpKey))
							{
								// Replacement is done by a remove followed by an add, because
								// AddInternal is given a key that is already present here.
								this._fieldSpecificSupportPinPositionConfigurations.RemoveInternal(tmpKey);
								this._fieldSpecificSupportPinPositionConfigurations.AddInternal(tmpKey,tmpValue2, -1);
							}
						}
						// Remove all missing items
						foreach(KeyValuePair<System.String, SpecificSupportPinPositionConfig> objectItem in dictItemsToBeRemoved)
						{
							this._fieldSpecificSupportPinPositionConfigurations.RemoveInternal(objectItem.Key);
						}
						// Removed values are then given the dictionary as their parent and put
						// into its sub-object cache, so they stay registered even though they are
						// no longer in the dictionary.
						foreach (KeyValuePair<System.String, SpecificSupportPinPositionConfig> objectItem in dictItemsToBeRemoved)
						{
							if (objectItem.Value != null)
							{
								objectItem.Value.SetParent(this._fieldSpecificSupportPinPositionConfigurations, false);      //We must have the parent set to call the below method.
								objectItem.Value.AddToServerObjectSubObjectCache(this._fieldSpecificSupportPinPositionConfigurations);
							}
						}
					}
					else
					{
						this._fieldSpecificSupportPinPositionConfigurations.ClearInternal();
					}
				}
				// The static cache entry for resource objects is made only after the dictionary is
				// complete.
				if(IsResourceObject == true)
				{
					this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				}
				UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.PlacingAreaSpecificSupportPinPositionConfig);
				// OnLoadDataComplete runs before IsLoaded is set to true, so the hook still sees
				// the object as not loaded.
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}

		/// This method will reload the data of object from the server with updated data.
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting PlacingAreaSpecificSupportPinPositionConfig.Reload()");

			int retryAttempts = 0;
			while (retryAttempts < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempts);
					}
					else
					{
						DataContracts.Business.Objects.PlacingAreaSpecificSupportPinPositionConfig tmp = GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
						LoadData(tmp);
						this.SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException exc)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exc)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (Exception exc)
				{
					Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.Reload(): Got exception!", Logger.LogLevel.Error, exc);
					throw;
				}
			}
		}

		/// <summary>
		/// Runs when the caller adds an entry to the dictionary. The key and the value's OID are
		/// sent to the service inside a transaction scope, and the return value is always -1.
		/// </summary>
		int OnSpecificSupportPinPositionConfigurationsAdding(object sender, ProxyArch.Collections.DictionaryChangeArgs args)
		{
			int retVal = -1;
			using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				// The value must belong to this object's session before its OID is sent. The casts
				// below expect a string key and a SpecificSupportPinPositionConfig value and throw
				// InvalidCastException on anything else.
				ValidateObjectSessionInstances(args.Value);
				GetChannel().SpecificSupportPinPositionConfigurationsAdd(this.OID, this.ParentId, this.ServerObjectId, ((System.String)args.Key), ((SpecificSupportPinPositionConfig)args.Value).OID);
				// Commit is reached only after the service call returns; if that call throws, the
				// scope is disposed without a commit and the exception goes on to the caller.
				scope.Commit();
			}
			return retVal;
		}

		/// <summary>
		/// Sends only the key of the removed entry; the value is not checked or sent. It uses the
		/// same transaction and commit pattern as the add handler and also returns -1.
		/// </summary>
		int OnSpecificSupportPinPositionConfigurationsRemoving(object sender, ProxyArch.Collections.DictionaryChangeArgs args)
		{
			int retVal = -1;
			using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				GetChannel().SpecificSupportPinPositionConfigurationsRemove(this.OID, this.ParentId, this.ServerObjectId, ((System.String)args.Key));
				scope.Commit();
			}
			return retVal;
		}

		/// <summary>
		/// Clears the whole remote dictionary in one service call within a single transaction, and
		/// returns -1.
		/// </summary>
		int OnSpecificSupportPinPositionConfigurationsClearing(object sender, ProxyArch.Collections.DictionaryChangeArgs args)
		{
			int retVal = -1;
			using(ProxyArch.Objects.TransactionScope scope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				GetChannel().SpecificSupportPinPositionConfigurationsClear(this.OID, this.ParentId, this.ServerObjectId);
				scope.Commit();
			}
			return retVal;
		}
		/// <summary>
		/// All support pin position specific settings of the placement area
		/// </summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation( "All support pin position specific settings of the placement area")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("SpecificSupportPinPositionConfig",Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionType("string",Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.String)]
[ProxyArch.Attributes.Model(true)]

		public ProxyArch.Collections.DictionaryProxy<System.String,SpecificSupportPinPositionConfig> SpecificSupportPinPositionConfigurations
		{
			// Returns the live dictionary proxy, which may still be null if no load has happened,
			// for example when the retry loop in a constructor never ran.
			get { return this._fieldSpecificSupportPinPositionConfigurations; }
		}


		/// <summary>
		/// Reports to the service that the association this object belongs to has changed. The
		/// stored association id is passed as its integer value, and the call uses the same retry
		/// loop as Reload.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if(Logger.IsDebugEnabled)
                    Logger.DoLog("Starting PlacingAreaSpecificSupportPinPositionConfig.OnUpdatedAssociation()");

			int retryAttempts = 0;
			while (retryAttempts < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryAttempts);
					}
					else
					{
						GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (Int32)this._aid);
						this.SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException exc)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exc)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, exc, this.SessionInstance);
				}
				catch (Exception exc)
				{
					Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exc);
					throw;
				}
			}
		}


		/// <summary>
		/// A channel is requested from SessionManager on every call, keyed by the interface name
		/// and this object's session; no channel is stored on the instance.
		/// </summary>
		ServiceContracts.Business.Objects.IPlacingAreaSpecificSupportPinPositionConfig GetChannel()
		{
			return ProxyArch.Objects.SessionManager.GetChannel<ServiceContracts.Business.Objects.IPlacingAreaSpecificSupportPinPositionConfig>("IPlacingAreaSpecificSupportPinPositionConfig", this.SessionInstance);
		}

		/// <summary>
		/// Gives callers of the IProxy interface the raw service channel.
		/// </summary>
		object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// The AID carried by the notification chooses the target: the dictionary's association is
		/// handled by the dictionary itself, and every other id goes to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(DataContracts.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;
			switch(aid)
			{
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.PlacingAreaSpecificSupportPinPositionConfig_m_spSpecificSupportPinPositionConfigurations:
					_fieldSpecificSupportPinPositionConfigurations.ProcessCreateNotification(notificationCreate);
					break;
				default:
				OnCustomProcessCreateNotification(notificationCreate);
				break;
			}
		}

		/// <summary>
		/// The dictionary gets the delete first; the custom hook is asked only if the dictionary
		/// did not claim the OID.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
		{
			if(this._fieldSpecificSupportPinPositionConfigurations.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// No property ids are handled here, so each packet, whatever its id, falls to the default
		/// case and is passed to OnCustomProcessUpdateNotification in packet order.
		/// </summary>
		internal override void ProcessUpdateNotification(DataContracts.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach(DataContracts.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				Int32 version = packet.Version;
				global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)packet.PropertyId_Int;
				switch(propertyId)
				{
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}


		/// <summary>
		/// Logging wrapper around InternalFindObject. The finally block always writes the result
		/// line, even when debug logging is off; after an exception it logs the object as not found
		/// before the exception is rethrown.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObject(Int32 nOid)
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog(String.Format("Starting PlacingAreaSpecificSupportPinPositionConfig[{1}]:FindObject({0})", nOid, OID));

			ProxyArch.Interfaces.IObject oResult = null;
			try
			{
				oResult = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (oResult != null)
				{
					Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{2}].FindObject({0}) found object type: {1}", nOid, oResult.GetType().Name, OID));
				}
				else
				{
					Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{1}].FindObject({0}) did not find Object", nOid, OID));
				}
			}

			return oResult;
		}

		/// <summary>
		/// Same wrapper pattern as FindObject, applied to the deep search.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(Int32 nOid)
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog(String.Format("Starting PlacingAreaSpecificSupportPinPositionConfig[{1}]:FindObjectDeep({0})", nOid, OID));

			ProxyArch.Interfaces.IObject oResult = null;
			try
			{
				oResult = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (oResult != null)
				{
					Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{2}].FindObjectDeep({0}) found object type: {1}", nOid, oResult.GetType().Name, OID));
				}
				else
				{
					Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{1}].FindObjectDeep({0}) did not find Object", nOid, OID));
				}
			}

			return oResult;
		}

		/// <summary>
		/// The argument is checked before anything is logged. The finally block reports how many
		/// entries the dictionary argument holds, and that count includes any entries it held
		/// before the call.
		/// </summary>
		public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, Int32> dictServerObjects)
		{
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
				Logger.DoLog(String.Format("Starting PlacingAreaSpecificSupportPinPositionConfig[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID));

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count));
			}
		}

		/// <summary>
		/// The list is checked for null here; InternalGetChildSubObjects itself does no check.
		/// </summary>
		public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Same logging wrapper pattern as FindObject, applied to the search by server object id.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(System.Int32 nServerObjectId)
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog(String.Format("Starting PlacingAreaSpecificSupportPinPositionConfig[{1}]:FindServerObject({0})", nServerObjectId, OID));

			ProxyArch.Interfaces.IObject oResult = null;
			try
			{
				oResult = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (oResult != null)
				{
					Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, oResult.GetType().Name, OID));
				}
				else
				{
					Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID));
				}
			}

			return oResult;
		}

		/// <summary>
		/// The finally block logs bResult, which is still false if the internal call threw.
		/// </summary>
		public override bool IsReferencedInHierarchy(Int32 nOid)
		{
			bool bResult = false;

			if (Logger.IsDebugEnabled)
				Logger.DoLog(String.Format("Starting PlacingAreaSpecificSupportPinPositionConfig[{1}]:IsReferencedInHierarchy({0})", nOid, OID));

			try
			{
				bResult = this.InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog(String.Format("PlacingAreaSpecificSupportPinPositionConfig[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bResult, OID));
			}
			return bResult;
		}
		/// <summary>
		/// Only the first property of the operation is read. Because no property ids are handled
		/// here, every id goes to OnCustomUndo, and the value that hook returns is written back
		/// into that same undo property.
		/// </summary>
		void Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
		{
			ProxyArch.Rollback.UndoProperty undoProp = operation[0];
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId propertyId = undoProp.Id;
			object oValue = undoProp.Value;
			switch (propertyId)
			{
				default:
				oValue = OnCustomUndo(propertyId, oValue);
				break;
			}
			undoProp.Value = oValue;
		}




	#region Internal Methods

		/// <summary>
		/// Searches in a fixed order: this object, then the dictionary's contents, then the
		/// dictionary itself, then the OnInternalFindObject hook. The first match wins.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObject(Int32 nOid)
		{
			try
			{

                if (OID == nOid)
                {
                    return this;
                }
                ProxyArch.Interfaces.IObject oResult = null;

				if(this._fieldSpecificSupportPinPositionConfigurations != null)
				{
					oResult = ((ProxyArch.Interfaces.InternalIObject)this._fieldSpecificSupportPinPositionConfigurations).InternalFindObject(nOid);

					if (oResult != null)
					{
						return oResult;
					}
					else if (((ProxyArch.Interfaces.IObject)this._fieldSpecificSupportPinPositionConfigurations).OID == nOid)
					{
						return this._fieldSpecificSupportPinPositionConfigurations;
					}
				}
				oResult = OnInternalFindObject(nOid);
				return oResult;
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but it descends through InternalFindObjectDeep on the
		/// dictionary.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
				ProxyArch.Interfaces.IObject oResult = null;

                if (OID == nOid)
                {
                    return this;
                }
				
				if(this._fieldSpecificSupportPinPositionConfigurations != null)
				{
					oResult = ((ProxyArch.Interfaces.InternalIObject)this._fieldSpecificSupportPinPositionConfigurations).InternalFindObjectDeep(nOid);

					if (oResult != null)
					{
						return oResult;
					}
					else if (((ProxyArch.Interfaces.IObject)this._fieldSpecificSupportPinPositionConfigurations).OID == nOid)
					{
						return this._fieldSpecificSupportPinPositionConfigurations;
					}
				}
				oResult = OnInternalFindObjectDeep(nOid);
				return oResult;
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Unlike the OID searches, this one does not compare this object itself; it asks only the
		/// dictionary and then the hook.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
				ProxyArch.Interfaces.IObject oResult = null;
				

				if(this._fieldSpecificSupportPinPositionConfigurations != null)
				{
					oResult = ((ProxyArch.Interfaces.InternalIObject)this._fieldSpecificSupportPinPositionConfigurations).InternalFindServerObject(nServerObjectId);
					if (oResult != null)
					{
						return oResult;
					}
				}
				oResult = OnInternalFindServerObject(nServerObjectId);
				return oResult;
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// The level is raised before descending, so the children sit one level below the caller.
		/// For example, a call with level 0 passes 1 to the dictionary and to the hook, and the
		/// caller's variable is not changed because the int is passed by value.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, Int32> dictServerObjects)
		{
			try
			{
				++nHierarchyLevel;
				// A resource dictionary is skipped, so no server objects are collected from it.
				if(this._fieldSpecificSupportPinPositionConfigurations != null && !this._fieldSpecificSupportPinPositionConfigurations.IsResourceObject)
				{
					((ProxyArch.Interfaces.InternalIObject)this._fieldSpecificSupportPinPositionConfigurations).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the list is built parent first.
				childObjects.Add(this);
				// Resource and named dictionaries are not walked; their sub-objects are not added
				// to the list.
				if(this._fieldSpecificSupportPinPositionConfigurations != null && !this._fieldSpecificSupportPinPositionConfigurations.IsResourceObject && !this._fieldSpecificSupportPinPositionConfigurations.IsNamedObject)
				{
					((ProxyArch.Interfaces.InternalIObject)this._fieldSpecificSupportPinPositionConfigurations).InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Returns true if the OID is this object's, is found inside the dictionary, or is the
		/// dictionary's own OID; otherwise the answer comes from the
		/// OnInternalIsReferencedInHierarchy hook.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(Int32 nOid)
		{
			try
			{
                if (OID == nOid)
                {
                    return true;
                }
				if(this._fieldSpecificSupportPinPositionConfigurations != null)
				{
					if (((ProxyArch.Interfaces.InternalIObject)this._fieldSpecificSupportPinPositionConfigurations).InternalIsReferencedInHierarchy(nOid) == true)
					{
						return true;
					}
					else if (((ProxyArch.Interfaces.IObject)this._fieldSpecificSupportPinPositionConfigurations).OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacingAreaSpecificSupportPinPositionConfig.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}



	#endregion //Internal Methods
	}
}
