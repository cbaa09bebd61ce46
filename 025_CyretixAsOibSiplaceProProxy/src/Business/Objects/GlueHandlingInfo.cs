/*
 * Mirrors one glue-handling record held by a remote service: a DoInspection flag and an ordered
 * list of glue dots, kept locally and changed only through a service channel fetched per call.
 * Public constructors ask the service to create the record and pass the returned data to LoadData;
 * internal constructors build from data, a create notification or an association id supplied by a
 * parent. Local edits go to the server first: the DoInspection setter calls the channel, and
 * glue-dot list events are relayed by the OnGlueDots handlers, each inside a TransactionScope.
 * Server-side changes come back through the Process*Notification methods, rollback reverses
 * through IUndo.Undo, and the Find/Get methods search this object, then the glue-dot list, then
 * the OnInternal* hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ServiceContracts = Cyretix.As.Oib.SiplacePro.Contracts;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	[Serializable()]
	public sealed class GlueHandlingInfo : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Built once per instance, either by the internal constructors or on the first LoadData,
		/// and kept across reloads; later loads only resynchronise its contents.
		/// </summary>
		private ListProxy<GlueDot> _fieldGlueDots;
		/// <summary>
		/// Starts true to match the DefaultValue(true) on DoInspection; LoadData, update
		/// notifications and Undo overwrite it without calling the service.
		/// </summary>
		private bool _fieldDoInspection = true;
		
		#region Constructors

		/// <summary>
		/// Uses the default session of the base class rather than an explicit one, and wraps
		/// creation in a TransactionScope that is committed after the retry loop.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GlueHandlingInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GlueHandlingInfo(bool? bDoInspection)
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo(bDoInspection)");

			using (TransactionScope txs = new TransactionScope(SessionInstance))
			{
				// The loop ends in one of three ways: a break after a successful call, an
				// exception rethrown from the last catch, or the helpers, which get retryCount by
				// ref, raising it to MaxNumberOfRetryAttempts.
				int retryCount = 0;
				while (retryCount < this.SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// While the session marks the service as down and is not initializing, no
						// call is attempted; ForceCheckAlive runs and continue re-tests the loop
						// condition.
						if ((this.SessionInstance.IsServiceAlive == false) && !this.SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCount);
							continue;
						}

						ServiceContracts.Data.Business.Objects.GlueHandlingInfo initialData = new ServiceContracts.Data.Business.Objects.GlueHandlingInfo();

						// A null argument leaves DoInspection as the data contract object
						// initializes it, so the server decides the value.
						if (bDoInspection != null)
							initialData.DoInspection = bDoInspection.Value;

						// The service returns the created record, and LoadData takes its OID, flag
						// and glue dots from it.
						LoadData(this.GetChannel().CreateWithInitialData(initialData));
						// Reaching this point proves the channel works, so the session is marked
						// alive again for later calls.
						this.SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException CommunicationException)
					{
						// Transport failures are not rethrown here; the helper adjusts retryCount
						// and the loop condition decides whether another attempt is made.
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, CommunicationException, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException SocketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, SocketException, this.SessionInstance);
					}
					catch (Exception exception)
					{
						// Any other exception is logged and rethrown, which leaves the using block
						// without Commit, so the transaction scope is disposed uncommitted.
						Logger.DoLog("GlueHandlingInfo(bool? bDoInspection): Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}
				// Reached only when the loop ends without an exception, including the case where
				// retries ran out and no data was loaded.
				txs.Commit();
			}
		}

		/// <summary>
		/// Same creation sequence as the parameterless-session variant, but bound to the given
		/// session.
		/// </summary>
		public GlueHandlingInfo(bool? bDoInspection, ProxyArch.Objects.Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo(bDoInspection)");


			using (TransactionScope txs = new TransactionScope(SessionInstance))
			{
				int retryCount = 0;
				while (retryCount < this.SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if ((this.SessionInstance.IsServiceAlive == false) && !this.SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCount);
							continue;
						}

						ServiceContracts.Data.Business.Objects.GlueHandlingInfo initialData = new ServiceContracts.Data.Business.Objects.GlueHandlingInfo();
						if (bDoInspection != null)
							initialData.DoInspection = bDoInspection.Value;

						LoadData(this.GetChannel().CreateWithInitialData(initialData));
						this.SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException CommunicationException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, CommunicationException, this.SessionInstance);
					}
					catch (System.Net.Sockets.SocketException SocketException)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retryCount, SocketException, this.SessionInstance);
					}
					catch (Exception exception)
					{
						Logger.DoLog("GlueHandlingInfo(bool? bDoInspection, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}
				txs.Commit();
			}
		}

		/// <summary>
		/// Deserialized instances are bound to the session reserved for deserialization, resource
		/// objects are re-registered as static entries in its cache, and parent links are restored.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			this.SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
			if (_session != null)
				if (IsResourceObject)
					_session.ObjectCache.AddStaticNonServer(this.OID, this);
			SetParentsAfterDeserialization();
		}

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GlueHandlingInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GlueHandlingInfo()
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo()");

			// Unlike the constructors that take bDoInspection, this creation is not wrapped in a
			// TransactionScope.
			int retryCount = 0;
			while (retryCount < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if ((this.SessionInstance.IsServiceAlive == false) && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCount);
						continue;

					}
					LoadData(this.GetChannel().Create());
					this.SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException CommunicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, CommunicationException, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException SocketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, SocketException, this.SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("GlueHandlingInfo(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}

		/// <summary>
		/// Asks the service to create a record with server defaults in the given session and loads
		/// the returned data with the same retry loop.
		/// </summary>
		public GlueHandlingInfo(ProxyArch.Objects.Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo()");

			int retryCount = 0;
			while (retryCount < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if ((this.SessionInstance.IsServiceAlive == false) && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCount);
						continue;

					}
					LoadData(this.GetChannel().Create());
					this.SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException CommunicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, CommunicationException, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException SocketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, SocketException, this.SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("GlueHandlingInfo(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
			
		}

		/// <summary>
		/// Builds the proxy from data already fetched for a parent, then registers it in that
		/// parent's sub-object cache.
		/// </summary>
		internal GlueHandlingInfo(ServiceContracts.Data.Business.Objects.GlueHandlingInfo data, IObject parent, ProxyArch.Objects.Session session)
			: base(session)
		{
			SetParent(parent, true);
			LoadData(data);

			AddToServerObjectSubObjectCache(parent);
		}



		/// <summary>
		/// Keeps aid in _aid so OnUpdatedAssociation can report which association of the parent
		/// holds this object.
		/// </summary>
		internal GlueHandlingInfo(ServiceContracts.Data.Business.Objects.GlueHandlingInfo data, IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);

			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Applies any update packets carried in the notification first, then creates an empty
		/// glue-dot list wired to the change handlers and marks the object loaded.
		/// </summary>
		internal GlueHandlingInfo(IObject parent, ServiceContracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			this.UpdateObjectType(ObjectType.GlueHandlingInfo);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			_fieldGlueDots = new ListProxy<GlueDot>(SessionInstance, this, AssociationId.GlueHandlingInfo_m_spGlueDots, false, false);
			_fieldGlueDots.ListAdding += OnGlueDotsAdding;
			_fieldGlueDots.ListRemoving += OnGlueDotsRemoving;
			_fieldGlueDots.ListClearing += OnGlueDotsClearing;
			_fieldGlueDots.ListSwapping += OnGlueDotsSwapping;
			_fieldGlueDots.ListMoving += OnGlueDotsMoving;
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}


		/// <summary>
		/// Creates an empty, already-loaded object with no server round trip; the glue-dot list is
		/// wired to the change handlers.
		/// </summary>
		internal GlueHandlingInfo(IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			this.UpdateObjectType(ObjectType.GlueHandlingInfo);

			_fieldGlueDots = new ListProxy<GlueDot>(SessionInstance, this, AssociationId.GlueHandlingInfo_m_spGlueDots, false, false);
			_fieldGlueDots.ListAdding += OnGlueDotsAdding;
			_fieldGlueDots.ListRemoving += OnGlueDotsRemoving;
			_fieldGlueDots.ListClearing += OnGlueDotsClearing;
			_fieldGlueDots.ListSwapping += OnGlueDotsSwapping;
			_fieldGlueDots.ListMoving += OnGlueDotsMoving;
			_aid = aid;
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		#endregion

		#region ProcessQueuedNotification

		/// <summary>
		/// Input of any other runtime type is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase (ServiceContracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			ServiceContracts.Data.Business.Objects.GlueHandlingInfo dataAsType = data as ServiceContracts.Data.Business.Objects.GlueHandlingInfo;
			if (dataAsType != null)
			{
				LoadData(dataAsType);
			}
		}
		
		/// <summary>
		/// Holds LockObject for the whole load, so two loads on the same instance do not
		/// interleave.
		/// </summary>
		internal void LoadData(ServiceContracts.Data.Business.Objects.GlueHandlingInfo data)
		{
			lock(this.LockObject)
			{
				// An already loaded resource object is never reloaded; its first data is kept.
				if (IsLoaded)
				{
					if (IsResourceObject)
						return;
				}
				Logger.DoLog("Loading GlueHandlingInfo with OID: {0}", data.OID);

				// Stays false until the load finishes, so an exception part-way leaves the object
				// marked as not loaded.
				IsLoaded = false;

				//	Note:  replacement OID has to be handled here, because OID override is public...
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);

				_fieldDoInspection = data.DoInspection;
				// Registers the object under its final OID before its children are created.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
				base.LoadData(data);


				// First load: a resource object gets a list without an association id or change
				// handlers; other objects get the glue-dot association and all five handlers.
				if (_fieldGlueDots == null)
				{
					if (IsResourceObject)
					{
						_fieldGlueDots = new ListProxy<GlueDot>(SessionInstance, this, false, false);
					}
					else
					{
						_fieldGlueDots = new ListProxy<GlueDot>(SessionInstance, this, AssociationId.GlueHandlingInfo_m_spGlueDots, false, false);
						_fieldGlueDots.ListAdding += OnGlueDotsAdding;
						_fieldGlueDots.ListRemoving += OnGlueDotsRemoving;
						_fieldGlueDots.ListClearing += OnGlueDotsClearing;
						_fieldGlueDots.ListSwapping += OnGlueDotsSwapping;
						_fieldGlueDots.ListMoving += OnGlueDotsMoving;
					}
					if (data.GlueDots != null)
					{
						foreach (ServiceContracts.Data.Business.Objects.GlueDot value in data.GlueDots)
						{
							// Each child is fetched from or created through the helper and
							// appended with index -1, using AddInternal rather than the public add
							// path.
							GlueDot child = ObjectInstanceHelper.GetOrCreateNonserver<ServiceContracts.Data.Business.Objects.GlueDot,GlueDot>(SessionInstance, value, _fieldGlueDots, AssociationId.GlueHandlingInfo_m_spGlueDots, false);
							_fieldGlueDots.AddInternal(child, -1);
						}
					}
				}
				else
				{
					if (data.GlueDots != null)
					{
						// The dictionary maps positions in the incoming data to children that
						// already exist. For each position found there, the existing child is
						// reloaded in place; for any other position, the child is fetched or
						// created.
						Dictionary<int, GlueDot> dataObjects = CollectionHelper.GetNewIndexesAndObjects(_fieldGlueDots, data.GlueDots);
						List<GlueDot> objectsFromIndex = new List<GlueDot>(data.GlueDots.Count);
						// index counts positions in data.GlueDots so dictionary lookups line up;
						// for two incoming dots with the dictionary holding {1: B},
						// objectsFromIndex becomes [new child, B].
						int index = 0;
						foreach (ServiceContracts.Data.Business.Objects.GlueDot value in data.GlueDots)
						{
							GlueDot newChild = null;
							
							if( dataObjects.ContainsKey(index) )
							{
								newChild = dataObjects[index];
								newChild.LoadData(value);
							}
							else
								newChild = ObjectInstanceHelper.GetOrCreateNonserver<ServiceContracts.Data.Business.Objects.GlueDot, GlueDot>(SessionInstance, value, _fieldGlueDots, AssociationId.GlueHandlingInfo_m_spGlueDots, false);


							objectsFromIndex.Add(newChild);
							index++;
						}
						// The list is given the full ordered result in one call.
						_fieldGlueDots.SyncInternal(objectsFromIndex);
					}
					else
					{
						// On a reload, null GlueDots empties the existing list; on a first load,
						// null just leaves the new list empty.
						_fieldGlueDots.ClearInternal();
					}
				}
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				}

				this.UpdateObjectType(ObjectType.GlueHandlingInfo);
				// OnLoadDataComplete runs before IsLoaded is set back to true.
				this.OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		
		/// <summary>
		/// Fetches the record by OID, ParentId and ServerObjectId and reloads it through LoadData.
		/// Uses the same retry rules as the constructors, without a TransactionScope.
		/// </summary>
		public override void Reload()
		{		
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo.Reload()");

			int retryCount = 0;
			while (retryCount < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if ((this.SessionInstance.IsServiceAlive == false) && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCount);
						continue;

					}
					ServiceContracts.Data.Business.Objects.GlueHandlingInfo data = this.GetChannel().Reload(this.OID, this.ParentId, this.ServerObjectId);
					LoadData(data);
					this.SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException CommunicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, CommunicationException, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException SocketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, SocketException, this.SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("GlueHandlingInfo.Reload(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}



		#region OnTemporaryDataObjectUpdated...
		/// <summary>
		/// Sends the added item's OID to the server after checking that the item belongs to a valid
		/// session; like every handler here, it returns -1.
		/// </summary>
		private int OnGlueDotsAdding(object sender, ListChangeArgs args)
		{
			int newId = -1;
			using (TransactionScope txs = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().GlueDotsAdd(this.OID, this.ParentId, this.ServerObjectId, ((GlueDot)args.Item).OID);
				txs.Commit();
			}
			
			return newId;
		}

		/// <summary>
		/// Sends the item's position as given by IndexOf on the current GlueDots list, so the index
		/// reflects the list state at the time of the event.
		/// </summary>
		private int OnGlueDotsRemoving(object sender, ListChangeArgs args)
		{
			int newId = -1;
			using (TransactionScope txs = new TransactionScope(SessionInstance))
			{
				GetChannel().GlueDotsRemove(this.OID, this.ParentId, this.ServerObjectId, this.GlueDots.IndexOf((GlueDot)args.Item));
				txs.Commit();
			}
			
			return newId;
		}

		/// <summary>
		/// Clears the server-side glue-dot list for this object in its own transaction scope.
		/// </summary>
		private int OnGlueDotsClearing(object sender, ListChangeArgs args)
		{
			int newId = -1;
			using (TransactionScope txs = new TransactionScope(SessionInstance))
			{
				GetChannel().GlueDotsClear(this.OID, this.ParentId, this.ServerObjectId);
				txs.Commit();
			}
			
			return newId;
		}

		/// <summary>
		/// Value1 and Value2 are passed to the server unchanged; this handler does not check them.
		/// </summary>
		private int OnGlueDotsSwapping(object sender, ListChangeArgs args)
		{
			int newId = -1;
			using (TransactionScope txs = new TransactionScope(SessionInstance))
			{
				GetChannel().GlueDotsSwap(this.OID, this.ParentId, this.ServerObjectId, args.Value1, args.Value2);
				txs.Commit();
			}
			
			return newId;
		}

		/// <summary>
		/// Value1 and Value2 go to the server unchanged, in the same order they arrive in args.
		/// </summary>
		private int OnGlueDotsMoving(object sender, ListChangeArgs args)
		{
			int newId = -1;
			using (TransactionScope txs = new TransactionScope(SessionInstance))
			{
				GetChannel().GlueDotsMove(this.OID, this.ParentId, this.ServerObjectId, args.Value1, args.Value2);
				txs.Commit();
			}
			
			return newId;
		}

		#endregion

		#endregion


		#region Properties
		
		[Architecture.Attributes.PropertyStereoType(Architecture.Types.PropertyType.Primitive), Architecture.Attributes.Model(true), Architecture.Attributes.Documentation("If true the vision system inspects the glue dots"), DefaultValue(true)]
		public bool DoInspection
		{
			get
			{
				return _fieldDoInspection;
			}
			
			set
			{
				// Setting the value already held does nothing, with no service call and no
				// rollback entry.
				if (_fieldDoInspection.Equals(value))
				{
				}
				else
				{
					using (TransactionScope txs = new TransactionScope(SessionInstance))
					{
						int retryCount = 0;
						while (retryCount < this.SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								if ((this.SessionInstance.IsServiceAlive == false) && !this.SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCount);
									continue;
		
								}
								// The server is updated first; the old value is recorded for
								// rollback and the field changed only after that call returns, so
								// a failed call leaves both untouched.
								GetChannel().set_DoInspection(this.OID, this.ParentId, this.ServerObjectId, value);
								RollbackManager.Set(this._fieldDoInspection, PropertyId.GlueHandlingInfo_DoInspection, this);
								_fieldDoInspection = value;
								this.SessionInstance.IsServiceAlive = true;
								
								break;
							}
							catch (System.ServiceModel.CommunicationException CommunicationException)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, CommunicationException, this.SessionInstance);
							}
							catch (System.Net.Sockets.SocketException SocketException)
							{
								ReliableChannelHelper.HandleCommunicationError(ref retryCount, SocketException, this.SessionInstance);
							}
							catch (Exception exception)
							{
								Logger.DoLog("GlueHandlingInfo:bool DoInspection: Got exception!", Logger.LogLevel.Error, exception);
								throw;
							}
						}
					// Committed once the loop ends without an exception, including when retries
					// ran out before the server was updated.
					txs.Commit();
					}
				}
			}
		}

		[Architecture.Attributes.Documentation("Collection of all glue dots, which have to be applied."), Architecture.Attributes.PropertyStereoType(Architecture.Types.PropertyType.Collection), Architecture.Attributes.Model(true), Architecture.Attributes.CollectionType("GlueDot", ProxyArch.Attributes.CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object), TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		public ListProxy<GlueDot> GlueDots
		{
			// Returns the same ListProxy instance across reloads, since LoadData only creates it
			// when the field is null.
			get
			{
				return _fieldGlueDots;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Tells the service which association holds this object by sending _aid as an int, using
		/// the same retry loop as Reload.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting GlueHandlingInfo.OnUpdatedAssociation()");
            
            int retryCount = 0;
			while (retryCount < this.SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if ((this.SessionInstance.IsServiceAlive == false) && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref retryCount);
						continue;
					}
					GetChannel().AssociationChanged_Int(this.OID, this.ParentId, this.ServerObjectId, (int)_aid);
					this.SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException CommunicationException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, CommunicationException, this.SessionInstance);
				}
				catch (System.Net.Sockets.SocketException SocketException)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryCount, SocketException, this.SessionInstance);
				}
				catch (Exception exception)
				{
					Logger.DoLog("GlueHandlingInfo.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}


		//Only place you are allowed to keep a reference for this Channel
		private ServiceContracts.Service.Business.Objects.IGlueHandlingInfo GetChannel()
		{
			// Fetched from SessionManager on every call, keyed by the contract name and this
			// session, so each call uses the session's current channel.
			return SessionManager.GetChannel<ServiceContracts.Service.Business.Objects.IGlueHandlingInfo>("IGlueHandlingInfo", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Only create notifications for the glue-dot association go to the list; all others go to
		/// the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(ServiceContracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			AssociationId associationId = (AssociationId)notificationCreate.AID_Int;
			
				if (associationId != AssociationId.GlueHandlingInfo_m_spGlueDots)
				{
					OnCustomProcessCreateNotification(notificationCreate);
					return;
				}
				_fieldGlueDots.ProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			
				// The glue-dot list gets the first chance to handle the delete; the custom hook
				// runs only if the list reports that it did not handle it.
				if (_fieldGlueDots.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
					return true;

				return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Each packet is applied on its own: DoInspection through SetVersionAndUpdate with the
		/// packet's version, other property ids through the custom hook. The bool cast throws if
		/// NewValue is not a boxed bool.
		/// </summary>
		internal override void ProcessUpdateNotification(ServiceContracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (ServiceContracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
			{
				int packetVersion = notificationUpdatePacket.Version;
				PropertyId propertyId = (PropertyId)notificationUpdatePacket.PropertyId_Int;
				
				switch (propertyId)
				{
					case PropertyId.GlueHandlingInfo_DoInspection:
						this.SetVersionAndUpdate(PropertyId.GlueHandlingInfo_DoInspection, packetVersion, ref _fieldDoInspection, (bool) notificationUpdatePacket.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(notificationUpdatePacket);
						break;
				}
			}
		}

		/// <summary>
		/// Thin wrapper around InternalFindObject that adds logging; the finally block logs the
		/// outcome even when an exception is rethrown.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject result = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo[{1}]:FindObject({0})", nOid, OID);

			try
			{
				result = InternalFindObject(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (result != null)
					Logger.DoLog("GlueHandlingInfo[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
				else
					Logger.DoLog("GlueHandlingInfo[{1}].FindObject({0}) did not find Object", nOid, OID);
			}

			return result;
		}

		public override IObject FindObjectDeep(int nOid)
		{
			IObject result = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo[{1}]:FindObjectDeep({0})", nOid, OID);
			try
			{
				result = InternalFindObjectDeep(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (result != null)
					Logger.DoLog("GlueHandlingInfo[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
				else
					Logger.DoLog("GlueHandlingInfo[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
			}

			return result;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// Checked before logging because the finally block reads dictServerObjects.Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				// Logs the total size of the shared dictionary, which may include entries added
				// before this call.
				Logger.DoLog("GlueHandlingInfo[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count );
			}
		}

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Rejects a null list before the walk, which adds entries to it.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Thin logging wrapper around InternalFindServerObject.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject result = null;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo[{1}]:FindServerObject({0})", nServerObjectId, OID);
			try
			{
				result = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if (result != null)
					Logger.DoLog("GlueHandlingInfo[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
				else
					Logger.DoLog("GlueHandlingInfo[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
			}

			return result;
		}

		/// <summary>
		/// Thin logging wrapper around InternalIsReferencedInHierarchy; the finally block logs the
		/// result even when an exception is rethrown.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool result = false;
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting GlueHandlingInfo[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			try
			{
				result = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				Logger.DoLog("GlueHandlingInfo[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
			}

			return result;
		}

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is handled.
			UndoProperty undoProperty = operation[0];
			PropertyId propertyId = undoProperty.Id;
			Object value = undoProperty.Value;
		
			switch (propertyId)
			{
				case PropertyId.GlueHandlingInfo_DoInspection:
					Logger.DoLog("Object ["+ this.ObjectTypeName +"] OID ["+ this.OID + "] PropertyId ["+ propertyId  + "] Value ] ["+ _fieldDoInspection + "] Orig Value = [" + value + "].", "Undo");
					// Swaps values: the current value is written back into the undo entry, so
					// applying it again reverses the undo. For example, a field of true and a
					// recorded value of false leave the field false and the entry true.
					Object oldValue = _fieldDoInspection;
					_fieldDoInspection = (bool) value;
					value = oldValue;
					break;
				default:
					// For property ids not handled here, the custom hook returns the value to
					// store back into the undo entry.
					value = OnCustomUndo(propertyId, value);
					break;

			}
			undoProperty.Value = value;
		}


		/// <summary>
		/// Search order is this object, then the glue dots, then the list object's own OID, then
		/// the custom hook; the first match wins.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
			
				if (this.OID == nOid)
				{
					return this;
				}

				IObject result = null;
				if (_fieldGlueDots != null)
				{
					result = _fieldGlueDots.InternalFindObject(nOid);
					if (result != null)
					{
						return result;
					}
					if (((IObject) _fieldGlueDots).OID == nOid)
					{
						return _fieldGlueDots;
					}
				}


				result = OnInternalFindObject(nOid);
				return result;
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but the list is searched with its deep variant.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject result = null;
			
				if (this.OID == nOid)
				{
					return this;
				}
	
				if (_fieldGlueDots != null )
				{
					result = _fieldGlueDots.InternalFindObjectDeep(nOid);
					if (result != null)
					{
						return result;
					}
					if (((IObject)_fieldGlueDots).OID == nOid)
					{
						return _fieldGlueDots;
					}
				}

				result = OnInternalFindObjectDeep(nOid);
				return result;
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// This object itself is never matched here; only the glue-dot list and the custom hook are
		/// searched.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject result = null;
				if (_fieldGlueDots != null )
				{
					result = _fieldGlueDots.InternalFindServerObject(nServerObjectId);
					if (result != null)
					{
						return result;
					}
				}

				result = OnInternalFindServerObject(nServerObjectId);
				return result;
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Children are collected one level below the caller; a call with level 2 passes 3
				// to the list and to the hook.
				nHierarchyLevel++;


				if (_fieldGlueDots != null)
				{
					// A list marked as a resource object is skipped, so its server objects are not
					// collected.
					if (((IObject)_fieldGlueDots).IsResourceObject == false)
					{
						_fieldGlueDots.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
					}
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the output lists parents first.
				childObjects.Add(this);


				if (_fieldGlueDots != null)
				{
					// Glue dots are added only when the list is neither a resource object nor a
					// named object; the custom hook runs in every case.
					if ((((IObject)_fieldGlueDots).IsResourceObject == false) &&  (((IObject)_fieldGlueDots).IsNamedObject == false))
					{
						_fieldGlueDots.InternalGetChildSubObjects(childObjects);
					}
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Returns true when nOid is this object, anything inside the glue-dot list or the list
		/// itself; otherwise the custom hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return true;
				}

				if (_fieldGlueDots != null )
				{
					if (_fieldGlueDots.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (((IObject)_fieldGlueDots).OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception exception)
			{
				Logger.DoLog("GlueHandlingInfo.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		#endregion
	}
}
