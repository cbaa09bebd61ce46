using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ComponentModel;
using System.Net.Sockets;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyObjects = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyInterfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyCollections = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using CollectionAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.CollectionTypeAttribute;
using DocAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.DocumentationAttribute;



using ModelAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.ModelAttribute;

using PropertyTypeAttribute = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoTypeAttribute;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>Represents a SiplacePro FeederInventory object.</summary>
	[Serializable()]
	public sealed class FeederInventory : ProxyArch.BaseClasses.NonServerObjectBase, IDeserializationCallback, ProxyInterfaces.IProxy, ProxyInterfaces.IUndo
	{
		/// <summary>
		/// After deserialization the object is attached to the session used for deserializing;
		/// resource objects are re-registered as static cache entries, then parent links are
		/// restored.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(ProxyObjects.Session.InitializingSessionForDeserialization);
			if ((_session != null) && (IsResourceObject))
				_session.ObjectCache.AddStaticNonServer(OID, this);
			// Parents are restored last, after the session and cache entry are in place.
			SetParentsAfterDeserialization();
		}
		#region Method: CreateInventories

		/// <summary>Creates feeder inventory for feeder types</summary>
		/// <param name="identitiesFeederTypes">Collection of feeder types</param>
		public void CreateInventories(ProxyObjects.Identity[] identitiesFeederTypes)
		{
			// The list is sized in advance from the array; a null array throws before any server
			// call is made.
			List<int> feederTypesList = new List<int>(identitiesFeederTypes.Length);
			foreach (ProxyObjects.Identity id in identitiesFeederTypes)
				feederTypesList.Add(id.OID);
			// Only the OIDs of the feeder types are sent; the server call is committed as one
			// transaction and rolled back if it throws.
			using (ProxyObjects.TransactionScope Transaction = new ProxyObjects.TransactionScope(SessionInstance))
			{
				GetChannel().CreateInventories(OID, ParentId, ServerObjectId, feederTypesList.ToArray());
				Transaction.Commit();
			}
		}
		#endregion Method: CreateInventories
		#region Constructor proxy object with no parent, and set default session
		/// <summary>Creates FeederInventory with no parent, and set default session</summary>
		/// <remarks>This constructor only works when connecting to one SPI adapter</remarks>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FeederInventory(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FeederInventory()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory()");
			var nRetrys = 0;
			// Retry loop: each pass either forces a liveness check or performs the call. If every
			// attempt fails the loop simply ends, so the object can be left unloaded without an
			// exception reaching the caller.
			while (nRetrys < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// While the session is initializing the call is attempted even if the service
					// is not yet marked alive; otherwise a dead service is probed first and the
					// call waits for a later pass.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ProxyObjects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetrys);
					else
					{
						LoadData(GetChannel().Create());
						// A successful call proves the service is reachable, so the alive flag is
						// restored before leaving the loop.
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("FeederInventory(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion Constructor proxy object with no parent, and set default session

		#region Constructor proxy object with no parent
		/// <summary>Creates FeederInventory with no parent</summary>
		/// <param name="session">Session object representing the SPI adapter where the FeederInventory data is accessible</param>
		public FeederInventory(ProxyObjects.Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory(ProxyArch.Session session)");
			var nRetrys = 0;
			// Same retry pattern as the parameterless constructor, but against the session passed
			// in, so it works when several adapters are connected.
			while (nRetrys < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// During session initialization the service may not be flagged alive yet, so
					// the call is allowed to proceed instead of probing.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ProxyObjects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetrys);
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("FeederInventory(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion Constructor proxy object with no parent
		#region Constructor proxy object with parent
		/// <summary>Creates FeederInventory with a parent</summary>
		/// <param name="data">Data representing a FeederInventory object</param>
		/// <param name="parent">Parent object of FeederInventoryCollection</param>
		/// <param name="session">Session object representing the SPI adapter where the FeederInventory data is accessible</param>
		internal FeederInventory(Contracts.Data.Business.Objects.FeederInventory data, ProxyInterfaces.IObject parent, ProxyObjects.Session session)
			: base(session)
		{
			// The parent must be set before LoadData, which registers this object in caches using
			// state that depends on the parent.
			SetParent(parent, false);
			LoadData(data);
			// Registration in the parent's sub-object cache comes last, after the OID is known
			// from the loaded data.
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>Creates FeederInventory with a parent</summary>
		/// <param name="data">Data representing a FeederInventory object</param>
		/// <param name="parent">Parent object of FeederInventoryCollection</param>
		/// <param name="aid">Association enumerator for the collection to add to, used when collection does not include dataType</param>
		/// <param name="session">Session object representing the SPI adapter where the FeederInventory data is accessible</param>
		internal FeederInventory(Contracts.Data.Business.Objects.FeederInventory data, ProxyInterfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyObjects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// The association id is stored after loading so OnUpdatedAssociation can later report
			// it to the server.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion Constructor proxy object with parent

		#region Constructor notification method
		/// <summary>Creates FeederInventory which processes a subobject_create notification</summary>
		/// <param name="parent">Parent object of FeederInventoryCollection</param>
		/// <param name="notificationCreate">subobject_create Notification</param>
		/// <param name="session">Session object representing the SPI adapter where the FeederInventory data is accessible</param>
		internal FeederInventory(ProxyInterfaces.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyObjects.Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			// A notification carries no full data object, so the object type is set explicitly
			// here rather than by LoadData.
			UpdateObjectType(ProxyTypes.ObjectType.FeederInventory);
			// The update part of a create notification is optional; property packets are applied
			// only when present.
			if (!ReferenceEquals(notificationCreate.NotificationUpdate, null))
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			// Unlike LoadData, this path always creates the list with its association id and
			// change handlers, since a notification-created object is never treated as a resource
			// object here.
			_fieldFeederInventoryData=new ProxyCollections.ListProxy<FeederInventoryData>(SessionInstance, this, ProxyTypes.AssociationId.FeederInventory_m_spFeederInventoryData, false, false);
			_fieldFeederInventoryData.ListAdding += OnFeederInventoryDataAdding;
			_fieldFeederInventoryData.ListRemoving += OnFeederInventoryDataRemoving;
			_fieldFeederInventoryData.ListClearing += OnFeederInventoryDataClearing;
			_fieldFeederInventoryData.ListSwapping += OnFeederInventoryDataSwapping;
			_fieldFeederInventoryData.ListMoving += OnFeederInventoryDataMoving;
			// Marking the object loaded prevents a later LoadData from being skipped incorrectly
			// and signals the list is usable though empty.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>Creates FeederInventory with an aid but no data yet and add it to parent sub object notification</summary>
		/// <param name="parent">Parent object of FeederInventoryCollection</param>
		/// <param name="aid">Association enumerator for the collection to add to, used when collection does not include dataType</param>
		/// <param name="session">Session object representing the SPI adapter where the FeederInventory data is accessible</param>
		internal FeederInventory(ProxyInterfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyObjects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes.ObjectType.FeederInventory);
			// The list is created empty with handlers attached; entries arrive later through
			// create notifications for this association.
			_fieldFeederInventoryData=new ProxyCollections.ListProxy<FeederInventoryData>(SessionInstance, this, ProxyTypes.AssociationId.FeederInventory_m_spFeederInventoryData, false, false);
			_fieldFeederInventoryData.ListAdding += OnFeederInventoryDataAdding;
			_fieldFeederInventoryData.ListRemoving += OnFeederInventoryDataRemoving;
			_fieldFeederInventoryData.ListClearing += OnFeederInventoryDataClearing;
			_fieldFeederInventoryData.ListSwapping += OnFeederInventoryDataSwapping;
			_fieldFeederInventoryData.ListMoving += OnFeederInventoryDataMoving;
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion Constructor notification method
		#region Method: LoadDataFromBase
		/// <summary>Loads the data from an object</summary>
		/// <param name="data">Object data</param>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Base data of any other type is silently ignored rather than raising an error.
			Contracts.Data.Business.Objects.FeederInventory dataFeederInventory = data as Contracts.Data.Business.Objects.FeederInventory;
			if (!ReferenceEquals(dataFeederInventory, null))
				LoadData(dataFeederInventory);
		}
		#endregion Method LoadDataFromBase
		#region Method: LoadData

		/// <summary>Loads a FeederInventory.</summary>
		/// <param name="data">FeederInventory data object</param>
		internal void LoadData(Contracts.Data.Business.Objects.FeederInventory data)
		{
			// Loading is serialized on the instance lock because reloads and notifications may
			// touch the same list concurrently.
			lock (LockObject)
			{
				Logger.DoLog("Loading FeederInventory with OID: {0}", data.OID);
				// Resource objects are loaded only once; later reloads of an already loaded
				// resource object are no-ops.
				if (IsLoaded && IsResourceObject) return;
				// The loaded flag stays false for the whole load and is set again only at the end,
				// so an exception midway leaves the object marked unloaded.
				IsLoaded = false;
				// A negative OID is a temporary id; if the session has mapped it to a server id,
				// the mapped id replaces it in the data before it is used. Unmapped negative ids
				// are kept as they are.
				if (data.OID < 0)
					if (SessionInstance.MapOids.ContainsKey(data.OID))
						data.OID = SessionInstance.MapOids[data.OID];
				SetOid(data.OID);
				// The object is put in the cache before its children are loaded, so child lookups
				// that resolve this OID find this instance.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);
				if (ReferenceEquals(_fieldFeederInventoryData, null))
				{
					// Resource objects get a list without association id or change handlers, so
					// edits to it are not forwarded to the server.
					if (IsResourceObject)
						_fieldFeederInventoryData=new ProxyCollections.ListProxy<FeederInventoryData>(SessionInstance, this, false, false);
					else
					{
						_fieldFeederInventoryData=new ProxyCollections.ListProxy<FeederInventoryData>(SessionInstance, this, ProxyTypes.AssociationId.FeederInventory_m_spFeederInventoryData, false, false);
						_fieldFeederInventoryData.ListAdding += OnFeederInventoryDataAdding;
						_fieldFeederInventoryData.ListRemoving += OnFeederInventoryDataRemoving;
						_fieldFeederInventoryData.ListClearing += OnFeederInventoryDataClearing;
						_fieldFeederInventoryData.ListSwapping += OnFeederInventoryDataSwapping;
						_fieldFeederInventoryData.ListMoving += OnFeederInventoryDataMoving;
					}
					// A null entry list in the data leaves the freshly created list empty.
					if (data.FeederInventoryData != null)
					{
						foreach (Contracts.Data.Business.Objects.FeederInventoryData dataFeederInventoryData in data.FeederInventoryData)
						{
							// Existing instances are reused by the helper where possible, so
							// references held by callers stay valid.
							FeederInventoryData objFeederInventoryData = ProxyObjects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FeederInventoryData, FeederInventoryData>(SessionInstance, dataFeederInventoryData, _fieldFeederInventoryData, ProxyTypes.AssociationId.FeederInventory_m_spFeederInventoryData, false);
							_fieldFeederInventoryData.AddInternal(objFeederInventoryData);
						}
					}
				}
				else
				{
					// Reload path: the existing list object is kept and synchronized in place,
					// which keeps the same instances reachable after a reload.
					if (data.FeederInventoryData != null)
					{
						// The helper maps positions in the incoming data to instances already
						// present, keyed by the index in the new data.
						Dictionary<int, FeederInventoryData> newItemsByIndex = ProxyArch.Collections.CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.FeederInventoryData, FeederInventoryData>(_fieldFeederInventoryData, data.FeederInventoryData);
						List<FeederInventoryData> newList = new List<FeederInventoryData>(data.FeederInventoryData.Count);
						int i = 0;
						foreach (Contracts.Data.Business.Objects.FeederInventoryData dataFeederInventoryData in data.FeederInventoryData)
						{
							FeederInventoryData objFeederInventoryData = null;
							// Position i matches an existing instance: it is refreshed in place
							// rather than replaced. For example, with three incoming entries where
							// index 1 maps to a held instance, that instance is reloaded and
							// indexes 0 and 2 are obtained through the helper.
							if (newItemsByIndex.ContainsKey(i))
							{
								objFeederInventoryData = newItemsByIndex[i];
								objFeederInventoryData.LoadData(dataFeederInventoryData);
							}
							else
							{
								objFeederInventoryData = ProxyObjects.ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FeederInventoryData, FeederInventoryData>(SessionInstance, dataFeederInventoryData, _fieldFeederInventoryData, ProxyTypes.AssociationId.FeederInventory_m_spFeederInventoryData, false);
							}
							newList.Add(objFeederInventoryData);
							// i must advance for every incoming entry, matched or not, to stay
							// aligned with the helper's index keys.
							i++;
						}
						// The whole new order is applied in one internal sync, which does not go
						// through the change handlers and so does not send add or remove calls
						// back to the server.
						_fieldFeederInventoryData.SyncInternal(newList);
					}
					else
						_fieldFeederInventoryData.ClearInternal();
				}
				// Resource objects are also registered as static in the cache, matching what
				// happens after deserialization.
				if (IsResourceObject)
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				UpdateObjectType(ProxyTypes.ObjectType.FeederInventory);
				// The completion hook runs before the loaded flag is set, so it still sees the
				// object as loading.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion Method: LoadData
		#region Method: Reload
		/// <summary>Reloads the object from the SPI adapter.</summary>
		/// <remarks>Note: This method will erase any object data in this instance. Once it 
		/// is done reloading the data will still be accessible by the same objects.</remarks>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory.Reload()");
			var nRetrys = 0;
			// Same retry pattern as construction; on exhausted retries the object keeps its
			// previous data.
			while (nRetrys < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ProxyObjects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetrys);
					else
					{
						// The server locates this object by OID, parent id and server object id
						// together.
						Contracts.Data.Business.Objects.FeederInventory dataFeederInventory = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(dataFeederInventory);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("FeederInventory.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion Method: Reload
		#region Method: Add/Remove/Clear/Swap/Move: FeederInventoryData
		/// <summary>Starts transaction on FeederInventoryData.Add(FeederInventoryData) and commits the transaction if successful.</summary>
		/// <param name="sender">FeederInventoryDataCollection: ProxyCollections.ListProxy&lt;FeederInventoryData&gt;</param>
		/// <param name="args">Type-cast constant: ProxyCollections.ListChangeCancelArgs&lt;FeederInventoryData&gt;</param>
		private int OnFeederInventoryDataAdding(Object sender, ProxyCollections.ListChangeArgs args)
		{
			// Each handler returns -1 regardless of outcome; failures surface only as exceptions
			// from the channel call.
			int nErrorID = -1;
			using (ProxyObjects.TransactionScope Transaction = new ProxyObjects.TransactionScope(SessionInstance))
			{
				// The added entry must belong to the same session as this inventory before it is
				// sent to the server.
				ValidateObjectSessionInstances(args.Item);
				GetChannel().FeederInventoryDataAdd(OID, ParentId, ServerObjectId, ((FeederInventoryData)args.Item).OID);
				Transaction.Commit();
			}
			return nErrorID;
		}
		/// <summary>Starts transaction on FeederInventoryData.Remove(FeederInventoryData) and commits the transaction if successful.</summary>
		/// <param name="sender">FeederInventoryDataCollection: ProxyCollections.ListProxy&lt;FeederInventoryData&gt;</param>
		/// <param name="args">Type-cast constant: ProxyCollections.ListChangeCancelArgs&lt;FeederInventoryData&gt;</param>
		private int OnFeederInventoryDataRemoving(Object sender, ProxyCollections.ListChangeArgs args)
		{
			int nErrorID = -1;
			using (ProxyObjects.TransactionScope Transaction = new ProxyObjects.TransactionScope(SessionInstance))
			{
				// The index is taken before the entry is removed locally, so the server receives
				// the entry's current position.
				GetChannel().FeederInventoryDataRemove(OID, ParentId, ServerObjectId, this.FeederInventoryData.IndexOf((FeederInventoryData)args.Item));
				Transaction.Commit();
			}
			return nErrorID;
		}
		/// <summary>Starts transaction on FeederInventoryData.Clear() and commits the transaction if successful.</summary>
		/// <param name="sender">FeederInventoryDataCollection: ProxyCollections.ListProxy&lt;FeederInventoryData&gt;</param>
		/// <param name="args">Type-cast constant: ProxyCollections.ListChangeCancelArgs&lt;FeederInventoryData&gt;</param>
		private int OnFeederInventoryDataClearing(Object sender, ProxyCollections.ListChangeArgs args)
		{
			int nErrorID = -1;
			using (ProxyObjects.TransactionScope Transaction = new ProxyObjects.TransactionScope(SessionInstance))
			{
				GetChannel().FeederInventoryDataClear(OID, ParentId, ServerObjectId);
				Transaction.Commit();
			}
			return nErrorID;
		}
		/// <summary>Starts transaction on FeederInventoryData.SwapAt(int, int) and commits the transaction if successful.</summary>
		/// <param name="sender">FeederInventoryDataCollection: ProxyCollections.ListProxy&lt;FeederInventoryData&gt;</param>
		/// <param name="args">Type-cast constant: ProxyCollections.ListChangeCancelArgs&lt;FeederInventoryData&gt;</param>
		private int OnFeederInventoryDataSwapping(Object sender, ProxyCollections.ListChangeArgs args)
		{
			int nErrorID = -1;
			using (ProxyObjects.TransactionScope Transaction = new ProxyObjects.TransactionScope(SessionInstance))
			{
				// Value1 and Value2 are the two positions being swapped, passed to the server
				// unchanged.
				GetChannel().FeederInventoryDataSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				Transaction.Commit();
			}
			return nErrorID;
		}
		/// <summary>Starts transaction on FeederInventoryData.MoveTo(int, int) and commits the transaction if successful.</summary>
		/// <param name="sender">FeederInventoryDataCollection: ProxyCollections.ListProxy&lt;FeederInventoryData&gt;</param>
		/// <param name="args">Type-cast constant: ProxyCollections.ListChangeCancelArgs&lt;FeederInventoryData&gt;</param>
		private int OnFeederInventoryDataMoving(Object sender, ProxyCollections.ListChangeArgs args)
		{
			int nErrorID = -1;
			using (ProxyObjects.TransactionScope Transaction = new ProxyObjects.TransactionScope(SessionInstance))
			{
				// Value1 and Value2 are the source and target positions of the move.
				GetChannel().FeederInventoryDataMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				Transaction.Commit();
			}
			return nErrorID;
		}
		#endregion Method: Add/Remove/Clear/Swap/Move: FeederInventoryData

		#region Property: FeederInventoryData
     /// <summary>Gets the FeederInventoryData.</summary>
		[Model(true)]
		[DocAttribute("IFeederInventoryDataCollection")]
		[PropertyTypeAttribute(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Collection)]
		[CollectionAttribute("FeederInventoryData", CollectionAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public ProxyCollections.ListProxy<FeederInventoryData> FeederInventoryData
		{
			get
			{
				return _fieldFeederInventoryData;
			}
		}
		private ProxyCollections.ListProxy<FeederInventoryData> _fieldFeederInventoryData;
		#endregion Property: FeederInventoryData

		#region Method: IsFeederTypeInInventory
		/// <summary>receives if the feeder type is located in the inventory.</summary>
		/// <param name="ifeederType">Interface type of FeederType object.</param>
		/// <returns>True if the feeder type is located in the inventory; otherwise, False is returned.</returns>
		public bool IsFeederTypeInInventory(Proxy.Business.Interfaces.IFeederType ifeederType)
		{
			try
			{
				// The cast to ObjectBase fails with InvalidCastException for an implementation of
				// the interface that does not derive from it; the exception is logged and rethrown
				// by the outer handler.
				int nOid = ((ProxyArch.BaseClasses.ObjectBase)ifeederType).OID;
				bool bReturn = false;
				// If all retries fail the loop ends without an answer and false is returned, so
				// false can also mean the server was not reached.
				bool bResponse = false;
				using (ProxyObjects.TransactionScope Transaction = new ProxyObjects.TransactionScope(SessionInstance))
				{
					var nRetrys = 0;
					// The retry loop runs inside the transaction so that all attempts share one
					// transaction scope.
					while (nRetrys < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								ProxyObjects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetrys);
							else
							{
								bResponse = GetChannel().IsFeederTypeInInventory(OID, ParentId, ServerObjectId, nOid);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
						}
					}
					bReturn = bResponse;
					// The transaction is committed even when the server was never reached.
					Transaction.Commit();
				}
				return bReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.IsFeederTypeInInventory(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method: IsFeederTypeInInventory

		#region Method: OnUpdatedAssociation
		/// <summary>Updates the Association.</summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory.OnUpdatedAssociation()");
			var nRetrys = 0;
			while (nRetrys < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						ProxyObjects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetrys);
					else
					{
						// The first argument is OID, as in the other channel calls in this class.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ProxyObjects.ReliableChannelHelper.HandleCommunicationError(ref nRetrys, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("FeederInventory.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion Method: OnUpdatedAssociation

		#region Method: GetChannel
		/// <summary>Gets the communication channel.</summary>
		private Contracts.Service.Business.Objects.IFeederInventory GetChannel()
		{
			// The channel is looked up again on every call rather than cached, so a reconnected
			// session yields a fresh channel.
			return ProxyObjects.SessionManager.GetChannel<Contracts.Service.Business.Objects.IFeederInventory>("IFeederInventory", SessionInstance);
		}
		/// <summary>Gets the proxy.</summary>
		object ProxyInterfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion Method: GetChannel

		#region Method: ProcessCreateNotification
		/// <summary>Processes subobject_create notification.</summary>
		/// <param name="notificationCreate">Notification interface that packets the information about subobject create.</param>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// Only the FeederInventoryData association is handled here; creates for any other
			// association id go to the custom hook.
			ProxyTypes.AssociationId nAID = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
			switch(nAID)
			{
				case ProxyTypes.AssociationId.FeederInventory_m_spFeederInventoryData: _fieldFeederInventoryData.ProcessCreateNotification(notificationCreate); return;
			}
			OnCustomProcessCreateNotification(notificationCreate);
		}
		#endregion Method: ProcessCreateNotification

		#region Method: ProcessDeleteSubObjectNotification
		/// <summary>Processes subobject_delete notification.</summary>
		/// <param name="nDeleteSubObjectOid">The OID of the object which is going to be deleted.</param>
		/// <returns>True if found in collection; otherwise, it returns false.</returns>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The entry list is searched first; the custom hook is consulted only when the OID is
			// not found there.
			if (_fieldFeederInventoryData.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		#endregion Method: ProcessDeleteSubObjectNotification

		#region Method: ProcessUpdateNotification
		/// <summary>Processes update notification.</summary>
		/// <param name="notificationUpdate">Notification interface that packets the updated information which will be used to update the object.</param>
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
			{
				// Packets are applied in the order received. The version is read but not used, and
				// every property id goes to the custom hook because the class has no own scalar
				// properties.
				int nVersion = notificationUpdatePacket.Version;
				ProxyTypes.PropertyId nPropertyID = (ProxyTypes.PropertyId)notificationUpdatePacket.PropertyId_Int;
				switch(nPropertyID)
				{
					default: OnCustomProcessUpdateNotification(notificationUpdatePacket); break;
				}
				
			}
		}
		#endregion Method: ProcessUpdateNotification

		#region Method: FindObject
		/// <summary>Finds an object identified by its OID.</summary>
		/// <param name="nOid">The OID to search see if the instance is associated with it.</param>
		/// <returns>The found object; otherwise, returns null.</returns>
		public override ProxyInterfaces.IObject FindObject(int nOid)
		{
			ProxyInterfaces.IObject objReturn = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory[{1}]:FindObject({0})", nOid, OID);
			try
			{
				objReturn = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// Logging happens in finally so the result is recorded even when the search
				// throws, in which case it is reported as not found.
				if (objReturn != null)
					Logger.DoLog("FeederInventory[{2}].FindObject({0}) found object type: {1}", nOid, objReturn.GetType().Name, OID);
				else
					Logger.DoLog("FeederInventory[{1}].FindObject({0}) did not find Object", nOid, OID);
			}
			return objReturn;
		}
		#endregion Method: FindObject

		#region Method: FindObjectDeep
		/// <summary>Finds an object identified by its OID, searching nested objects.</summary>
		/// <param name="nOid">The OID to search see if the instance is associated with it.</param>
		/// <returns>The found object; otherwise, returns null.</returns>
		public override ProxyInterfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyInterfaces.IObject objReturn = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory[{1}]:FindObjectDeep({0})", nOid, OID);
			try
			{
				objReturn = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objReturn != null)
					Logger.DoLog("FeederInventory[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objReturn.GetType().Name, OID);
				else
					Logger.DoLog("FeederInventory[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
			}
			return objReturn;
		}
		#endregion Method: FindObjectDeep

		#region Method: GetChildServerObjects
		 /// <summary>
		/// Recursive. Returns the server objects from server object cache in the hierarchy.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if set to <c>true</c> [b only include loaded].</param>
		/// <param name="nHierarchyLevel">The hierarchy level.</param>
		/// <param name="dictServerObjects">The dictionary of server objects using the server object as the
		/// key and the hierarchy level as the value.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try block so the argument error is not logged as an
			// internal failure.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("FeederInventory[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		#endregion Method: GetChildServerObjects

		#region Method GetChildSubObjects
		 /// <summary>
		/// Recursive. Used to report who the reference count when doing a reload. Since
		/// object's reference count is misleading when you have multiple instances of objects
		/// in the same session.
		/// </summary>
		/// <param name="childObjects">The list to append all the child sub objects to.</param>
		public override void GetChildSubObjects(List<ProxyInterfaces.IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method GetChildSubObjects

		#region Method: FindServerObject
		/// <summary>
		/// Recursive. Finds a server object in the hierarchy using its ServerObjectId.
		/// </summary>
		/// <param name="nServerObjectId">The ServerObjectId to search for.</param>
		/// <returns>The found object; otherwise, returns null.</returns>
		public override ProxyInterfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyInterfaces.IObject objReturn = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory[{1}]:FindServerObject({0})", nServerObjectId, OID);
			try
			{
				objReturn = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objReturn != null)
					Logger.DoLog("FeederInventory[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objReturn.GetType().Name, OID);
				else
					Logger.DoLog("FeederInventory[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
			}
			return objReturn;
		}
		#endregion Method: FindServerObject

		#region Method: IsReferencedInHierarchy
		/// <summary>
		/// Recursive. Used to do ReleaseCache to find child objects referenced.
		/// </summary>
		/// <param name="nOid">The OID to search see if the instance is associated with it.</param>
		/// <returns>True if found in either instance,collection,subobject; otherwise, it returns false.</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bReturn = false;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting FeederInventory[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			try
			{
				bReturn = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("FeederInventory[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReturn, OID);
			}
			return bReturn;
		}
		#endregion Method: IsReferencedInHierarchy

		#region IUndo Members
		#region Method: Undo
		/// <summary>Executed when an undo operation is triggered</summary>
		/// <param name="operation">The undo operation.</param>
		void ProxyInterfaces.IUndo.Undo(Architecture.Rollback.UndoOperation operation)
		{
			// Only the first property of the undo operation is handled; the value returned by the
			// custom hook is written back for the caller to apply.
			Architecture.Rollback.UndoProperty up = operation[0];
			ProxyTypes.PropertyId PropId = up.Id;
			object objVariant = up.Value;
			switch(PropId)
			{
				default: objVariant = OnCustomUndo(PropId, objVariant); break;
			}
			up.Value = objVariant;
		}
		#endregion Method: Undo
		#endregion IUndo members

		#region Method: InternalFindObject
		/// <summary>
		/// Finds a child object that contains the OID
		/// </summary>
		/// <param name="nOid">The oid of the object to find</param>
		/// <returns></returns>
		public override ProxyInterfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// Search order is this object, then the entries, then the list itself by its own
				// OID, and finally the custom hook.
				if (OID == nOid) return(this);
				ProxyInterfaces.IObject objReturn = null;
				if (_fieldFeederInventoryData != null)
				{
					objReturn = ((ProxyInterfaces.InternalIObject)_fieldFeederInventoryData).InternalFindObject(nOid);
					if (objReturn != null) return(objReturn);
					if (_fieldFeederInventoryData.OID == nOid) return(_fieldFeederInventoryData);
				}
				objReturn = OnInternalFindObject(nOid);
				return(objReturn);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method: InternalFindObject

		#region Method: InternalFindObjectDeep
		/// <summary>
		/// Finds an object identified by its OID, searching nested objects
		/// </summary>
		/// <param name="nOid">The oid of the object to find</param>
		/// <returns></returns>
		public override ProxyInterfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				ProxyInterfaces.IObject objReturn = null;
				if (OID == nOid) return(this);
				if (_fieldFeederInventoryData != null)
				{
					objReturn = ((ProxyInterfaces.InternalIObject)_fieldFeederInventoryData).InternalFindObjectDeep(nOid);
					if (objReturn != null) return(objReturn);
					if (_fieldFeederInventoryData.OID == nOid) return(_fieldFeederInventoryData);
				}
				objReturn = OnInternalFindObjectDeep(nOid);
				return(objReturn);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method: InternalFindObjectDeep

		#region Method: InternalFindServerObject
		/// <summary>
		/// Recursive. Finds a server object in the hierarchy using ServerObjectId.
		/// </summary>
		/// <param name="nServerObjectId">The server object id of the object to find</param>
		/// <returns></returns>
		public override ProxyInterfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				ProxyInterfaces.IObject objReturn = null;
				if (_fieldFeederInventoryData != null)
				{
					objReturn = ((ProxyInterfaces.InternalIObject)_fieldFeederInventoryData).InternalFindServerObject(nServerObjectId);
					if (objReturn != null) return(objReturn);
				}
				objReturn = OnInternalFindServerObject(nServerObjectId);
				return(objReturn);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method: InternalFindServerObject

		#region Method InternalGetChildServerObjects
		 /// <summary>
		/// Recursive. Returns the server objects from server object cache in the hierarchy.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">if set to <c>true</c> [b only include loaded].</param>
		/// <param name="nHierarchyLevel">The hierarchy level.</param>
		/// <param name="dictServerObjects">The dictionary of server objects using the server object as the
		/// key and the hierarchy level as the value.</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised once here, so children are recorded one level below this
				// object.
				nHierarchyLevel++;

				// Resource lists are skipped because their content is shared and not owned by this
				// hierarchy.
				if ((_fieldFeederInventoryData != null) && (!_fieldFeederInventoryData.IsResourceObject))
					((ProxyInterfaces.InternalIObject)_fieldFeederInventoryData).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method InternalGetChildServerObjects

		#region Method InternalGetChildSubObjects
		 /// <summary>
		/// Recursive. Used to report who the reference count when doing a reload. Since
		/// object's reference count is misleading when you have multiple instances of objects
		/// in the same session.
		/// </summary>
		/// <param name="childObjects">The list to append all the child sub objects to.</param>
		public override void InternalGetChildSubObjects(List<ProxyInterfaces.IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the list is ordered parent first.
				childObjects.Add(this);

				// Named and resource lists are not descended into, since their entries are counted
				// elsewhere.
				if ((_fieldFeederInventoryData != null) && (!_fieldFeederInventoryData.IsResourceObject) && (!_fieldFeederInventoryData.IsNamedObject))
					((ProxyInterfaces.InternalIObject)_fieldFeederInventoryData).InternalGetChildSubObjects(childObjects);

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method InternalGetChildSubObjects

		#region Method: InternalIsReferencedInHierarchy
		/// <summary>
		/// Recursive. Check if object is being referenced in hierarchy
		/// </summary>
		/// <param name="nOid">Object id to search for in the hierarchy</param>
		/// <returns>True if found</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid) return(true);
				if (_fieldFeederInventoryData != null)
				{
					if (((ProxyInterfaces.InternalIObject)_fieldFeederInventoryData).InternalIsReferencedInHierarchy(nOid)) return(true);
					if (_fieldFeederInventoryData.OID == nOid) return(true);
				}
				return(OnInternalIsReferencedInHierarchy(nOid));
			}
			catch (Exception ex)
			{
				Logger.DoLog("FeederInventory.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Method: InternalIsReferencedInHierarchy
	}
}
