/*
 * Client-side proxy for one section object that lives in a remote service. Constructors, property
 * setters and changes to the slot list are forwarded through a per-session service channel, and
 * the data the service returns is loaded into local fields by LoadData. Every direct service call
 * shares one retry loop: while the session counts the service as down it runs an alive check,
 * communication and socket errors go to a helper that may change the retry counter, and any other
 * exception is logged and rethrown. Notifications from the service and undo operations change
 * local fields without calling the service. The lookup and traversal methods walk this object,
 * then its slot list, then the base class.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Runtime;
	using System.Collections.Generic;
	using System.ServiceModel;
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using ProxyIFace = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using ProxyBaseClass = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using ProxyAttr = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using ProxyDataType = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using ProxyCollection = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	
	using Contracts = Cyretix.As.Oib.SiplacePro.Contracts;

	/// <summary>
	/// Serializable; after deserialization the IDeserializationCallback method re-attaches a
	/// session, re-registers resource objects and restores parent links.
	/// </summary>
	[Serializable]
	public sealed class LineSection :
		Architecture.BaseClasses.NonServerObjectBase,
		IDeserializationCallback,
		ProxyIFace.IProxy,
		ProxyIFace.IUndo
	{
		#region Variables
			/// <summary>
			/// Slot list proxy; it stays null until LoadData or one of the notification
			/// constructors creates it, which is why every lookup method checks it for null first.
			/// </summary>
			private ProxyCollection.ListProxy<LineSlot> _fieldLineSlots;
			/// <summary>
			/// Starts as an empty string to match the DefaultValue attribute; LoadData overwrites
			/// it with whatever the service sent, null included.
			/// </summary>
			private string _fieldName = "";
			private string _fieldDescription = "";
		#endregion Variables        
        
		/// <summary>
		/// Asks the service to create a new object with initial values. It uses the default session
		/// instance because no session is passed to the base class.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LineSection(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LineSection(string strName, string strDescription)    //Named
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection(strName,strDescription)");

			// All service work here runs inside one transaction scope, and Commit is reached only
			// after the retry loop ends without rethrowing.
			using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				// Each pass makes one attempt; a successful attempt leaves the loop with break.
				for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
				{   
					try
					{
						// While the session counts the service as down, and is not still
						// initializing, no call is made and only an alive check is run.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							// retriesCount is passed by ref, so the check may change how many
							// attempts remain; continue then moves to the next pass.
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
							continue;
						}

						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection();
						// A null argument skips the assignment, so the contract object keeps its
						// own default for that field.
						if(strName != null) data.Name = strName;
						if(strDescription != null) data.Description = strDescription;

						// The service returns the created object's data, and LoadData takes its
						// OID and field values from it.
						LoadData(GetChannel().CreateWithInitialData(data));
						// Marks the service as reachable again, so later calls skip the alive
						// check.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException cex)
					{
						// The helper can change the counter by ref; the loop then tries again
						// while the counter stays below the session's maximum.
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException socketException)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
					}
					catch(Exception exception)
					{
						// Errors other than communication ones are logged and rethrown, which
						// leaves the loop and the using block without reaching Commit.
						Logger.DoLog("LineSection(string strName,string strDescription): Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}
				
				transactionScope.Commit();
			}
		}
		

		/// <summary>
		/// Same creation path as the obsolete named constructor, but bound to the given session
		/// through the base constructor.
		/// </summary>
		public LineSection(string strName, string strDescription, ProxyArch.Session session)    //Named
			: base(session)
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection(strName,strDescription)");

			using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
				{   
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
							continue;
						}

						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection();
						if(strName != null) data.Name = strName;
						if(strDescription != null) data.Description = strDescription;

						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException cex)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException socketException)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
					}
					catch(Exception exception)
					{
						Logger.DoLog("LineSection(string strName,string strDescription, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}
				
				transactionScope.Commit();
			}
		}
		
		/// <summary>
		/// Runs after the object graph has been deserialized, so the fields are already filled but
		/// no live session is attached yet.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// Deserialized objects are first attached to the session reserved for deserialization.
			this.SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);

			// Only resource objects are put back into that session's static cache, keyed by their
			// deserialized OID.
			if(_session != null && IsResourceObject)
				_session.ObjectCache.AddStaticNonServer(OID, this);

			// Parent links are restored last, after the cache entry exists.
			this.SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Creates an empty server object with no initial data; unlike the named constructors it
		/// opens no transaction scope.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use LineSection(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public LineSection()
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection()");
			for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
			{   
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
						continue;
					}

					// Create takes no arguments; the returned data supplies the OID and the
					// service's defaults.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch(CommunicationException cex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException socketException)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("LineSection(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}
		
		/// <summary>
		/// Session-bound form of the parameterless constructor, with the same retry loop and no
		/// transaction scope.
		/// </summary>
		public LineSection(ProxyArch.Session session)
			: base(session)
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection()");
			
			for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
			{   
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch(CommunicationException cex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException socketException)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("LineSection(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}
		
		#region Server Constructors

		/// <summary>
		/// Wraps data the service already returned for an object owned by parent; no service call
		/// is made. The parent is set before LoadData, and the object is registered with the
		/// parent's sub-object cache only after loading.
		/// </summary>
		internal LineSection(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection data, ProxyIFace.IObject parent, ProxyArch.Session session)	//Server object
			:base(session)
		{
			SetParent(parent, true);
			LoadData(data);

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as above, but it also keeps the association id under which the parent holds this
		/// object, stored after LoadData.
		/// </summary>
		internal LineSection(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection data, ProxyIFace.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session)	//Server object
			:base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}
		
		#endregion Server Constructors


		#region Notification Constructors

		/// <summary>
		/// Builds the object from a create notification without calling the service. Name and
		/// Description keep their empty defaults unless the notification carries an update.
		/// </summary>
		internal LineSection(ProxyIFace.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session)  //Notify create
			:base(session, notificationCreate)
		{
			SetParent(parent, false);

			UpdateObjectType(ProxyTypes.ObjectType.LineSection);
			// A null NotificationUpdate leaves both fields as empty strings.
			if(notificationCreate.NotificationUpdate != null)
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);


			// The list starts empty here; its slots arrive later through create notifications that
			// ProcessCreateNotification routes to it.
			_fieldLineSlots = new ProxyCollection.ListProxy<LineSlot>(SessionInstance, this, (ProxyTypes.AssociationId.LineSection_m_spLineSlots), false, false); //Association
			_fieldLineSlots.ListAdding += new ProxyCollection.ListChangeEvent(OnLineSlotsAdding);
			_fieldLineSlots.ListRemoving += new ProxyCollection.ListChangeEvent(OnLineSlotsRemoving);
			_fieldLineSlots.ListClearing += new ProxyCollection.ListChangeEvent(OnLineSlotsClearing);
			_fieldLineSlots.ListSwapping += new ProxyCollection.ListChangeEvent(OnLineSlotsSwapping);
			_fieldLineSlots.ListMoving += new ProxyCollection.ListChangeEvent(OnLineSlotsMoving);

			// Marked loaded without any LoadData call, so a later LoadData goes down the path that
			// syncs the existing list.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}


		/// <summary>
		/// Instantiated as a child with no data at all: fields stay empty and only the association
		/// id and the list are set.
		/// </summary>
		internal LineSection(ProxyIFace.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session)  //From instantiate child object
			:base(session)
		{
			SetParent(parent, false);

			UpdateObjectType(ProxyTypes.ObjectType.LineSection);

			_fieldLineSlots = new ProxyCollection.ListProxy<LineSlot>(SessionInstance, this, (ProxyTypes.AssociationId.LineSection_m_spLineSlots), false, false); //Association
			_fieldLineSlots.ListAdding += new ProxyCollection.ListChangeEvent(OnLineSlotsAdding);
			_fieldLineSlots.ListRemoving += new ProxyCollection.ListChangeEvent(OnLineSlotsRemoving);
			_fieldLineSlots.ListClearing += new ProxyCollection.ListChangeEvent(OnLineSlotsClearing);
			_fieldLineSlots.ListSwapping += new ProxyCollection.ListChangeEvent(OnLineSlotsSwapping);
			_fieldLineSlots.ListMoving += new ProxyCollection.ListChangeEvent(OnLineSlotsMoving);
			_aid = aid;


			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		
		#endregion Notification Constructors


		/// <summary>
		/// Entry point from the base class; data of any other contract type fails the 'as' cast and
		/// is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection dataDerived = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection;
			if(dataDerived != null)
				LoadData(dataDerived);
		}

		/// <summary>
		/// The only path by which service data becomes local state; the lock keeps concurrent loads
		/// of this object from interleaving.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection data)
		{
			lock(LockObject)
			{
				// A resource object that is already loaded is never reloaded, so Reload and repeat
				// calls leave it unchanged.
				if(IsLoaded && IsResourceObject)
					return;
				
				Logger.DoLog("Loading LineSection with OID: {0}", data.OID);
				// IsLoaded stays false until the end, so if any step below throws, the object
				// stays marked as not loaded.
				IsLoaded = false;
				
				// A negative OID is a temporary id; if the session has mapped it, the server id
				// replaces it. For example, with MapOids[-3] = 1205, data.OID becomes 1205 before
				// SetOid.
				if(data.OID < 0)	//Do processing only if this is done the first time after an add/insert/create where the OID changed.
				{
				   if(SessionInstance.MapOids.ContainsKey(data.OID))
						data.OID = SessionInstance.MapOids[data.OID];
				}

				SetOid(data.OID);

				_fieldName = data.Name;
				_fieldDescription = data.Description;

				// Registered in the cache under the final, possibly mapped, OID.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				
				// The base class loads its shared data only after this class's own fields are set.
				base.LoadData(data);
				
				// First load: the list is built here and filled in the order of data.LineSlots.
				if(_fieldLineSlots == null)
				{
					// Resource objects get a list with no association id and no change handlers,
					// so changes to it are never forwarded to the service.
					if(IsResourceObject)
						_fieldLineSlots = new ProxyCollection.ListProxy<LineSlot>(SessionInstance, this, false, false);
					else
					{
						// Other objects get a list tied to the slot association, with handlers
						// that forward each change to the service.
						_fieldLineSlots = new ProxyCollection.ListProxy<LineSlot>(SessionInstance, this, (ProxyTypes.AssociationId.LineSection_m_spLineSlots), false, false); //Association
						_fieldLineSlots.ListAdding += new ProxyCollection.ListChangeEvent(OnLineSlotsAdding);
						_fieldLineSlots.ListRemoving += new ProxyCollection.ListChangeEvent(OnLineSlotsRemoving);
						_fieldLineSlots.ListClearing += new ProxyCollection.ListChangeEvent(OnLineSlotsClearing);
						_fieldLineSlots.ListSwapping += new ProxyCollection.ListChangeEvent(OnLineSlotsSwapping);
						_fieldLineSlots.ListMoving += new ProxyCollection.ListChangeEvent(OnLineSlotsMoving);
					}


					if(data.LineSlots != null)
					{
						foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSlot line in data.LineSlots)
						{
							// Each contract slot is turned into a proxy, either an existing one or
							// a new one, and appended with index -1.
							LineSlot item = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSlot, LineSlot>(SessionInstance, line, _fieldLineSlots, ProxyTypes.AssociationId.LineSection_m_spLineSlots, false);
							_fieldLineSlots.AddInternal(item, (-1));
						}
					}
				}
				else
				{
					// Later loads: the existing list is synced to the new server order instead of
					// being rebuilt.
					if(data.LineSlots != null)
					{
						// The dictionary is keyed by position in data.LineSlots. For example, with
						// three slots and keys 0 and 2, positions 0 and 2 reuse those proxies and
						// reload them, and position 1 goes through GetOrCreateNonserver.
						Dictionary<int, LineSlot> newItems = ProxyCollection.CollectionHelper.GetNewIndexesAndObjects(
							_fieldLineSlots, data.LineSlots);

						// Holds the proxies in the same order as data.LineSlots; the capacity is
						// preset to that count.
						List<LineSlot> indexesAndObjects = new List<LineSlot>(data.LineSlots.Count);
						int indexArray = 0;
						foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSlot line in data.LineSlots)
						{
							LineSlot item = null;
							if(newItems.ContainsKey(indexArray))
							{
								item = newItems[indexArray];
								item.LoadData(line);
							}
							else
							{
								item = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSlot, LineSlot>(SessionInstance, line, _fieldLineSlots, ProxyTypes.AssociationId.LineSection_m_spLineSlots, false);
							}

							indexesAndObjects.Add(item);
							indexArray++;
						}
						
						// The list is replaced with exactly this ordered set of proxies.
						_fieldLineSlots.SyncInternal(indexesAndObjects);
					}
					else
						_fieldLineSlots.ClearInternal();
				}
				
				
				// Resource objects are also kept in the session's static cache.
				if(IsResourceObject)
						SessionInstance.ObjectCache.AddStaticNonServer(OID, this);

				UpdateObjectType(ProxyTypes.ObjectType.LineSection);
				// The completion hook runs before IsLoaded is set, so it still sees the object as
				// loading.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		
		/// <summary>
		/// Fetches current state by OID, ParentId and ServerObjectId and feeds it to LoadData;
		/// loaded resource objects are therefore left unchanged.
		/// </summary>
		public override void Reload()
		{
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection.Reload()");
			for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
			{   
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
						continue;
					}

					// The service returns full object data, so the slot list is re-synced as well.
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LineSection data = GetChannel().Reload(OID, ParentId, ServerObjectId);

					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch(CommunicationException cex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException socketException)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("LineSection.Reload(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}

		
		#region Collection Event Handlers (Forward to Channel)

		/// <summary>
		/// Runs for list additions; forwards the change to the service in a transaction scope, with
		/// no retry loop, so communication errors reach the list caller. Every handler here returns
		/// -1.
		/// </summary>
		private int OnLineSlotsAdding(object sender, ProxyCollection.ListChangeArgs args)
		{
			int retVal = -1;
			
			using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				// Checks the session of the added item before any service call; the cast below
				// needs args.Item to be a LineSlot.
				ValidateObjectSessionInstances(args.Item);
				// The added slot is identified to the service by its OID.
				GetChannel().LineSlotsAdd(OID, ParentId, ServerObjectId, ((LineSlot)args.Item).OID);
				
				transactionScope.Commit();
			}
			
			return retVal;
		}
		
		/// <summary>
		/// Removal is identified to the service by the item's position in the list, not by its OID.
		/// </summary>
		private int OnLineSlotsRemoving(object sender, ProxyCollection.ListChangeArgs args)
		{
			int retVal = -1;
			
			using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				GetChannel().LineSlotsRemove(OID, ParentId, ServerObjectId,
					LineSlots.IndexOf((LineSlot)args.Item));
				
				transactionScope.Commit();
			}
			
			return retVal;
		}
		
		/// <summary>
		/// Clearing sends one call for the whole list, with no per-item calls.
		/// </summary>
		private int OnLineSlotsClearing(object sender, ProxyCollection.ListChangeArgs args)
		{
			int retVal = -1;
			
			
			using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				GetChannel().LineSlotsClear(OID, ParentId, ServerObjectId);
				
				transactionScope.Commit();
			}
			
			return retVal;
		}
		
		/// <summary>
		/// Value1 and Value2 are passed on unchanged as the two positions to exchange.
		/// </summary>
		private int OnLineSlotsSwapping(object sender, ProxyCollection.ListChangeArgs args)
		{
			int retVal = -1;
			
			using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				GetChannel().LineSlotsSwap(OID, ParentId, ServerObjectId,
					args.Value1, args.Value2);
				
				transactionScope.Commit();
			}
			
			return retVal;
		}

		/// <summary>
		/// Value1 and Value2 are passed on unchanged as the move's source and target.
		/// </summary>
		private int OnLineSlotsMoving(object sender, ProxyCollection.ListChangeArgs args)
		{
			int retVal = -1;
			
			using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				GetChannel().LineSlotsMove(OID, ParentId, ServerObjectId,
					args.Value1, args.Value2);
				
				transactionScope.Commit();
			}
			
			return retVal;
		}
		#endregion Collection Event Handlers (Forward to Channel)

		#region Properties

			/// <summary>
			/// Name setter order: service call first, then rollback record, then local field. A
			/// failed call leaves both the field and the rollback record unchanged.
			/// </summary>
			[ProxyAttr.RangeValue(125)]
			[DefaultValue("")]
			[ProxyAttr.Documentation("Name of the section")]
			[ProxyAttr.Model(true)]
			[ProxyAttr.PropertyStereoType(ProxyDataType.PropertyType.Primitive)]
			public string Name
			{
				get { return _fieldName; }
				set
				{   
					// Setting the current value makes no service call and records no undo step.
					// A null value is sent on unless the field is null as well.
					if(string.Equals(_fieldName, value))
						return;

					// One transaction scope wraps the retry loop; Commit runs once the loop ends
					// without rethrowing.
					using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
					{
						for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
						{   
							try
							{
								if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
									continue;
								}

								// Identifies the object to the service by OID, parent id and
								// server object id, as every forwarded call does.
								GetChannel().set_Name(OID, ParentId, ServerObjectId, value);
								// The old value is recorded before it is overwritten, so Undo can
								// put it back.
								RollbackManager.Set(_fieldName, ProxyTypes.PropertyId.LineSection_Name, this);
								_fieldName = value;
								
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch(CommunicationException cex)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
							}
							catch(System.Net.Sockets.SocketException socketException)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
							}
							catch(Exception exception)
							{
								Logger.DoLog("LineSection:string Name: Got exception!", Logger.LogLevel.Error, exception);
								throw;
							}
						}

						transactionScope.Commit();
					}


				}
			}
			/// <summary>
			/// Same setter pattern as Name: equality shortcut, service call, rollback record, then
			/// local field.
			/// </summary>
			[ProxyAttr.RangeValue(256)]
			[DefaultValue("")]
			[ProxyAttr.Documentation("Description of the section")]
			[ProxyAttr.Model(true)]
			[ProxyAttr.PropertyStereoType(ProxyDataType.PropertyType.Primitive)]
			public string Description
			{
				get { return _fieldDescription; }
				set
				{   
					// An equal value returns at once, so the service is not called and no undo
					// step is recorded.
					if(string.Equals(_fieldDescription, value))
						return;

					using(ProxyArch.TransactionScope transactionScope = new ProxyArch.TransactionScope(SessionInstance))
					{
						for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
						{   
							try
							{
								if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
									continue;
								}

								GetChannel().set_Description(OID, ParentId, ServerObjectId, value);
								// Records the previous description for Undo before it is replaced.
								RollbackManager.Set(_fieldDescription, ProxyTypes.PropertyId.LineSection_Description, this);
								_fieldDescription = value;
								
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch(CommunicationException cex)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
							}
							catch(System.Net.Sockets.SocketException socketException)
							{
								ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
							}
							catch(Exception exception)
							{
								Logger.DoLog("LineSection:string Description: Got exception!", Logger.LogLevel.Error, exception);
								throw;
							}
						}

						transactionScope.Commit();
					}


				}
			}
			/// <summary>
			/// Read-only: callers change the slots through the list, whose handlers forward each
			/// change; the list object itself cannot be replaced.
			/// </summary>
			[ProxyAttr.Documentation("A list of all LineSlots")]
			
			[TypeConverter(typeof(ExpandableObjectConverter))]			
			[ProxyAttr.Model(true)]
			[ProxyAttr.CollectionType("LineSlot", ProxyAttr.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
			[ProxyAttr.PropertyStereoType(ProxyDataType.PropertyType.Collection)]
			public ProxyCollection.ListProxy<LineSlot> LineSlots
			{
				get { return _fieldLineSlots; }
			}			
		#endregion Properties

		#region Associations
			/// <summary>
			/// Tells the service that this object's association changed, passing the stored
			/// association id as an int; the id keeps its default unless a constructor set it.
			/// </summary>
			protected override void OnUpdatedAssociation()
			{
				if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection.OnUpdatedAssociation()");
				for(int retriesCount = 0; retriesCount < SessionInstance.MaxNumberOfRetryAttempts; retriesCount++)
				{   
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retriesCount);
							continue;
						}

						// OID is passed in the first position, as in the other calls.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch(CommunicationException cex)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, cex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException socketException)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref retriesCount, socketException, SessionInstance);
					}
					catch(Exception exception)
					{
						Logger.DoLog("LineSection.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
						throw;
					}
				}
			}

		#endregion Associations

		/// <summary>
		/// Gets a typed channel from the session manager on every call, by contract name and
		/// session; every forwarded call goes through it.
		/// </summary>
		private Contracts.Service.Business.Objects.ILineSection GetChannel()
		{
			return ProxyArch.SessionManager.GetChannel<Contracts.Service.Business.Objects.ILineSection>("ILineSection", SessionInstance);
		}
		
		/// <summary>
		/// Exposes the same channel through the proxy interface.
		/// </summary>
		object ProxyIFace.IProxy.GetProxy()
		{
			return GetChannel();
		}
		
		#region Inform Application

		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
            // The notification's integer association id decides which collection owns the new
            // sub-object.
            ProxyTypes.AssociationId associationId = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
            switch(associationId)
            {
					// Only the slot association is handled here; the list proxy creates and
					// inserts the new slot itself.
					case ProxyTypes.AssociationId.LineSection_m_spLineSlots:
						_fieldLineSlots.ProcessCreateNotification(notificationCreate); break;

				default:
					// Any other association is left to the custom hook.
					OnCustomProcessCreateNotification(notificationCreate); break;
			}
		}

		/// <summary>
		/// Returns true as soon as one handler claims the deleted OID: first the slot list, then
		/// the custom hook.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if(_fieldLineSlots.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies each update packet to the local field it names, with no service call and no
		/// rollback entry, so notifications cannot be undone.
		/// </summary>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdateDetail in notificationUpdate.Packets)
			{
				const int VERSION_OFFSET = 0;								
				// The offset is zero, so the stored version equals the packet's version.
				int newVersion = notificationUpdateDetail.Version + VERSION_OFFSET;
									
				switch((ProxyTypes.PropertyId)notificationUpdateDetail.PropertyId_Int)
				{
					case ProxyTypes.PropertyId.LineSection_Name:
						// The field is written through ref; NewValue must be a string or null, or
						// the cast throws.
						SetVersionAndUpdate(ProxyTypes.PropertyId.LineSection_Name, newVersion, ref _fieldName, (string)notificationUpdateDetail.NewValue); break;
					case ProxyTypes.PropertyId.LineSection_Description:
						SetVersionAndUpdate(ProxyTypes.PropertyId.LineSection_Description, newVersion, ref _fieldDescription, (string)notificationUpdateDetail.NewValue); break;
					
					default:
						// Property ids not handled here go to the custom hook one packet at a
						// time.
						OnCustomProcessUpdateNotification(notificationUpdateDetail); break;
				}
			}
		}
		#endregion Inform Application
        
		/// <summary>
		/// Delegates to InternalFindObject; the finally block logs the outcome even when the search
		/// throws, and then it logs 'did not find'.
		/// </summary>
		public override ProxyIFace.IObject FindObject(int nOid)
		{
			ProxyIFace.IObject iobject = null;
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection[{1}]:FindObject({0})", nOid, OID);
            try
            {
				iobject = InternalFindObject(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if(iobject != null)
				{	
					Logger.DoLog("LineSection[{2}].FindObject({0}) found object type: {1}", nOid, iobject.GetType().Name, OID);	
				}
				else
				{	
					Logger.DoLog("LineSection[{1}].FindObject({0}) did not find Object", nOid, OID);	
				}
			}
				
			return iobject;
		}

		/// <summary>
		/// Same wrapper as FindObject, but around the deep search.
		/// </summary>
		public override ProxyIFace.IObject FindObjectDeep(int nOid)
		{
			ProxyIFace.IObject iobject = null;
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection[{1}]:FindObjectDeep({0})", nOid, OID);
            try
            {
				iobject = InternalFindObjectDeep(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if(iobject != null)
				{	
					Logger.DoLog("LineSection[{2}].FindObjectDeep({0}) found object type: {1}", nOid, iobject.GetType().Name, OID);	
				}
				else
				{	
					Logger.DoLog("LineSection[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);	
				}
			}
				
			return iobject;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyBaseClass.ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try block because the finally block reads
			// dictServerObjects.Count.
			if(dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");
			
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{	
				// The count logged covers the whole dictionary, including entries that were there
				// before this call.
				Logger.DoLog("LineSection[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Checks the argument, then collects this object and its sub-objects into the caller's
		/// list.
		/// </summary>
		public override void GetChildSubObjects(List<ProxyIFace.IObject> childObjects)
		{
			if(childObjects == null)
				throw new ArgumentNullException("childObjects");
			
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}

		/// <summary>
		/// Wraps InternalFindServerObject with the same logging pattern; a null result means no
		/// match was found.
		/// </summary>
		public override ProxyIFace.IObject FindServerObject(int nServerObjectId)
		{
			ProxyIFace.IObject iobject = null;
            if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection[{1}]:FindServerObject({0})", nServerObjectId, OID);
            try
            {
				iobject = InternalFindServerObject(nServerObjectId);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{
				if(iobject != null)
				{	
					Logger.DoLog("LineSection[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, iobject.GetType().Name, OID);	
				}
				else
				{	
					Logger.DoLog("LineSection[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);	
				}
			}
				
			return iobject;
		}

		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bReferenced = false;
			
			if(Logger.IsDebugEnabled) Logger.DoLog("Starting LineSection[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			try
			{
				bReferenced = InternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
			finally
			{	
				// Runs on exceptions too, so it may log false for a search that failed rather than
				// one that found nothing.
				Logger.DoLog("LineSection[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, OID);	
			}

			return bReferenced;
		}


        #region Undo logic

	    /// <summary>
	    /// Only the first property of the operation is used. The field and the stored value are
	    /// swapped, so applying the operation again reverses it. For example, with Name "A" and
	    /// stored "B", Name becomes "B" and the operation then holds "A".
	    /// </summary>
	    void ProxyIFace.IUndo.Undo(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
	    {
	        global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty prop = operation[0];
	        ProxyTypes.PropertyId id = prop.Id;
	        object origValue = prop.Value;
	
			switch(id)
	        {
				case ProxyTypes.PropertyId.LineSection_Name:
	                // Logged at the default level without an IsDebugEnabled check, so every undo
	                // writes a log entry.
	                Logger.DoLog("Object [" +
						ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +
						"] Value ] [" + _fieldName + "] Orig Value = [" + origValue + "].", "Undo");
	            string oldNameValue = _fieldName;
	            // Only the local field changes; no service call is made here.
	            _fieldName = (string)origValue;
	            origValue = oldNameValue;
	            break;
				case ProxyTypes.PropertyId.LineSection_Description:
	                Logger.DoLog("Object [" +
						ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id +
						"] Value ] [" + _fieldDescription + "] Orig Value = [" + origValue + "].", "Undo");
	            string oldDescriptionValue = _fieldDescription;
	            _fieldDescription = (string)origValue;
	            origValue = oldDescriptionValue;
	            break;		
	            default:
	                // The custom hook returns the value that should be stored back in the
	                // operation.
	                origValue = OnCustomUndo(id, origValue);
	            break;
	        }
	        // Writes the displaced value back into the operation's first property.
	        prop.Value = origValue;
		}

        #endregion
		
		#region Internals
		
		/// <summary>
		/// Search order: this object, the slots inside the list, the list object itself by its own
		/// OID, and then the base class.
		/// </summary>
		public override ProxyIFace.IObject InternalFindObject(int nOid)
		{
			try 
			{
				if(this.OID == nOid) return this;
				
				ProxyIFace.IObject internalObject = null;
				
				if(_fieldLineSlots != null)
				{
					internalObject = ((ProxyIFace.InternalIObject)_fieldLineSlots).InternalFindObject(nOid);

					if(internalObject != null)
						return internalObject;
					
					// The list proxy has an OID of its own, so the list itself can be the match.
					if(((ProxyIFace.IObject)_fieldLineSlots).OID == nOid)
						return _fieldLineSlots;
				}

				internalObject = base.OnInternalFindObject(nOid);
				return internalObject;
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		/// <summary>
		/// Same order as InternalFindObject, but each slot is searched deeply.
		/// </summary>
		public override ProxyIFace.IObject InternalFindObjectDeep(int nOid)
		{
			try 
			{
				ProxyIFace.IObject internalObject = null;
				
				if(this.OID == nOid) return this;
				
				if(_fieldLineSlots != null)
				{
					internalObject = ((ProxyIFace.InternalIObject)_fieldLineSlots).InternalFindObjectDeep(nOid);

					if(internalObject != null)
						return internalObject;
					
					if(((ProxyIFace.IObject)_fieldLineSlots).OID == nOid)
						return _fieldLineSlots;
				}

				internalObject = base.OnInternalFindObjectDeep(nOid);
				return internalObject;
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		/// <summary>
		/// Does not compare against this object; it searches only the slot list and then the base
		/// class.
		/// </summary>
		public override ProxyIFace.IObject InternalFindServerObject(int nServerObjectId)
		{
			try 
			{
				ProxyIFace.IObject internalObject = null;
				
				if(_fieldLineSlots != null)
				{
					internalObject = ((ProxyIFace.InternalIObject)_fieldLineSlots).InternalFindServerObject(nServerObjectId);

					if(internalObject != null)
						return internalObject;
				}

				internalObject = base.OnInternalFindServerObject(nServerObjectId);
				return internalObject;
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyBaseClass.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Children are reported one level down; for example, a call with level 0 passes
				// level 1 to the slot list.
				++nHierarchyLevel;

				// A list marked as a resource object is not searched for server objects.
				if(_fieldLineSlots != null && !((ProxyIFace.IObject)_fieldLineSlots).IsResourceObject) ((ProxyIFace.InternalIObject)_fieldLineSlots).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				
				base.OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		public override void InternalGetChildSubObjects(List<ProxyIFace.IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the caller's list comes out in
				// pre-order.
				childObjects.Add(this);

				// Slots are not collected when the list is a resource object or a named object.
				if(_fieldLineSlots != null && !((ProxyIFace.IObject)_fieldLineSlots).IsResourceObject && !((ProxyIFace.IObject)_fieldLineSlots).IsNamedObject) 
					((ProxyIFace.InternalIObject)_fieldLineSlots).InternalGetChildSubObjects(childObjects);
				
				base.OnInternalGetChildSubObjects(childObjects);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}
		}
		
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Returns true when this object, any slot in the list, the list itself or the base
				// class matches the OID, checked in that order.
				if(this.OID == nOid) return true;

				if(_fieldLineSlots != null)
				{
					if(((ProxyIFace.InternalIObject)_fieldLineSlots).InternalIsReferencedInHierarchy(nOid))
						return true;

					if(((ProxyIFace.IObject)_fieldLineSlots).OID == nOid)
						return true;
				}

				return base.OnInternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception exception)
			{
				Logger.DoLog("LineSection.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
				throw;
			}

		}

		#endregion Internals
	}

}
#pragma warning restore 1591
