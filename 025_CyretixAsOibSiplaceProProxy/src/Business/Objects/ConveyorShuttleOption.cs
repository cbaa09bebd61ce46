/*
 * Mirrors a ConveyorShuttleOption held by a remote service: a lane-settings list, a boolean flag
 * and a reference to a StaticConveyorShuttleOption. Server data enters through LoadData, which
 * maps the OID, fills the fields and syncs the list. Later server-side changes arrive as create,
 * delete and update notifications. Local edits go out through the channel from GetChannel: setters
 * call the server first, then record the old value with RollbackManager for IUndo.Undo, then
 * change the field. List edits go out through the OnLaneSettings* handlers. Server calls retry
 * through ReliableChannelHelper, and the Find and GetChild methods walk the list and the cached
 * static reference.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Net.Sockets;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using System.ServiceModel;

	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

	using IncomingDataTypes = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Proxy = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using ProxyBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using ProxyInterface = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
	using ProxyCollections = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using ArchTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

	using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;
	using ProxyAttributes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;


	using OID = System.Int32;
	using AID = Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId;
	using PID = Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId;

	[Serializable()]
	public sealed partial class ConveyorShuttleOption : ProxyBase.NonServerObjectBase, IDeserializationCallback, ProxyInterface.IProxy, ProxyInterface.IUndo
	{
		#region Private members
		/// <summary>
		/// Holds the OID of the referenced static option apart from the resolved object, so the
		/// reference can be known by id before the StaticShuttleOption getter resolves it.
		/// </summary>
		private Coupler _fieldStaticShuttleOptionId = new Coupler();
		/// <summary>
		/// Stays null until LoadData or one of the notification or AID constructors creates it. The
		/// Find and GetChild methods check it for null, but the notification methods use it
		/// directly.
		/// </summary>
		private ProxyCollections.ListProxy<ProxyBiz.ShuttleLaneSetting> _fieldLaneSettings = null;

		/// <summary>
		/// Starts as true, matching the [DefaultValue(true)] on UseLaneSettingsOfNeighbourDevice,
		/// until LoadData, the setter or a notification overwrites it.
		/// </summary>
		private bool _fieldUseLaneSettingsOfNeighbourDevice = true;
		/// <summary>
		/// Cache of the resolved reference. LoadData resets it to null so that the next getter read
		/// resolves it again from _fieldStaticShuttleOptionId.
		/// </summary>
		private StaticConveyorShuttleOption _fieldStaticShuttleOption = null;
		#endregion
		#region OnDeserialization
		/// <summary>
		/// After binary deserialization the object is bound to
		/// Session.InitializingSessionForDeserialization. It is registered in the static cache only
		/// if it is a resource object and the session is set, and its parent links are restored
		/// last.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			
			SetParentsAfterDeserialization();
		}
		#endregion
		#region Constructors
		/// <summary>
		/// Creates a ConveyorShuttleOption
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use ConveyorShuttleOption(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public ConveyorShuttleOption()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption()");
			}
			// Creates an empty object on the server through Create and loads the reply. Unlike the
			// constructors that take initial values, there is no transaction scope around the
			// loop.
			int nNumberOfAttempts = 0;
			while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
						continue;
					}
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException examination)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
				}
				catch (SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("ConveyorShuttleOption(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
			return;
		}
		/// <summary>
		/// Same as the parameterless constructor, but bound to the given session through
		/// base(session).
		/// </summary>
		public ConveyorShuttleOption(Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption()");
			}
			int nNumberOfAttempts = 0;
			while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
						continue;
					}
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException examination)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
				}
				catch (SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("ConveyorShuttleOption(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		/// <summary>
		/// Builds a proxy from data already received from the server. The parent is set first, the
		/// data is loaded next, and the object is added to the parent's sub-object cache last.
		/// </summary>
		internal ConveyorShuttleOption(IncomingDataTypes.ConveyorShuttleOption data, ProxyInterface.IObject parent, Session session)
			: base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			this.AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Like the constructor above, but the parent is set with false and the association id is
		/// stored in _aid, which OnUpdatedAssociation later sends to the server.
		/// </summary>
		internal ConveyorShuttleOption(IncomingDataTypes.ConveyorShuttleOption data, ProxyInterface.IObject parent, AID aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			this.AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Built from a create notification. The update payload is applied before the list exists,
		/// which works because ProcessUpdateNotification only touches the reference and the flag.
		/// The list is then created empty, with the handlers wired so later edits reach the server.
		/// </summary>
		internal ConveyorShuttleOption(ProxyInterface.IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes.ObjectType.ConveyorShuttleOption);
			if (notificationCreate.NotificationUpdate != null) 
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate); 
			} 
			_fieldLaneSettings = new ProxyCollections.ListProxy<ProxyBiz.ShuttleLaneSetting>(SessionInstance, this, AID.ConveyorShuttleOption_m_spLaneSettings, false, false);
			_fieldLaneSettings.ListAdding += new ProxyCollections.ListChangeEvent(OnLaneSettingsAdding);
			_fieldLaneSettings.ListRemoving += new ProxyCollections.ListChangeEvent(OnLaneSettingsRemoving);
			_fieldLaneSettings.ListClearing += new ProxyCollections.ListChangeEvent(OnLaneSettingsClearing);
			_fieldLaneSettings.ListSwapping += new ProxyCollections.ListChangeEvent(OnLaneSettingsSwapping);
			_fieldLaneSettings.ListMoving += new ProxyCollections.ListChangeEvent(OnLaneSettingsMoving);
			IsLoaded = true;
			this.AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Create local instance of server object with oid already assigned
		/// </summary>
		internal ConveyorShuttleOption(ProxyInterface.IObject parent, AID aid, Session session)
			: base(session)
		{
			// No LoadData call is made here, so the list starts empty and IsLoaded is set
			// directly; only the OID given to the base and the AID identify the object.
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes.ObjectType.ConveyorShuttleOption);
			_fieldLaneSettings = new ProxyCollections.ListProxy<ProxyBiz.ShuttleLaneSetting>(SessionInstance, this, AID.ConveyorShuttleOption_m_spLaneSettings, false, false);
			_fieldLaneSettings.ListAdding += new ProxyCollections.ListChangeEvent(OnLaneSettingsAdding);
			_fieldLaneSettings.ListRemoving += new ProxyCollections.ListChangeEvent(OnLaneSettingsRemoving);
			_fieldLaneSettings.ListClearing += new ProxyCollections.ListChangeEvent(OnLaneSettingsClearing);
			_fieldLaneSettings.ListSwapping += new ProxyCollections.ListChangeEvent(OnLaneSettingsSwapping);
			_fieldLaneSettings.ListMoving += new ProxyCollections.ListChangeEvent(OnLaneSettingsMoving);
			_aid = aid;
			IsLoaded = true;
			this.AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Accepts base-typed data and silently ignores anything that is not an
		/// IncomingDataTypes.ConveyorShuttleOption.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			IncomingDataTypes.ConveyorShuttleOption dataConcreteType = data as IncomingDataTypes.ConveyorShuttleOption;
			if (dataConcreteType != null)
			{
				LoadData(dataConcreteType);
			}
		}
		/// <summary>
		/// Copies server data into this proxy under LockObject. The whole body is guarded by the
		/// lock, so concurrent loads and notifications on the same object run one at a time.
		/// </summary>
		internal void LoadData(IncomingDataTypes.ConveyorShuttleOption data)
		{
			lock (LockObject)
			{
				// A resource object that has already loaded is never reloaded, so Reload and later
				// LoadData calls leave it unchanged.
				if (IsLoaded && IsResourceObject) return;
				Logger.DoLog("Loading ConveyorShuttleOption with OID: {0}", data.OID);
				// IsLoaded stays false for the rest of the load and becomes true only at the end;
				// if any step throws, the object is left marked as not loaded.
				IsLoaded = false;
				// A negative OID is replaced through SessionInstance.MapOids when a mapping
				// exists. For example, with MapOids[-5] = 1200, data.OID becomes 1200 before
				// SetOid. Without a mapping it stays -5.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldUseLaneSettingsOfNeighbourDevice = data.UseLaneSettingsOfNeighbourDevice;
				// The object is registered in the newly-created cache under its final OID before
				// base.LoadData and the list are processed.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);
				if (_fieldLaneSettings == null)
				{
					// A resource object gets a list without an association id and without change
					// handlers, so edits to that list are not forwarded to the server by this
					// class.
					if (IsResourceObject)
					{
						_fieldLaneSettings = new ProxyCollections.ListProxy<ProxyBiz.ShuttleLaneSetting>(SessionInstance, this, false, false);
					}
					else
					{
						_fieldLaneSettings = new ProxyCollections.ListProxy<ProxyBiz.ShuttleLaneSetting>(SessionInstance, this, AID.ConveyorShuttleOption_m_spLaneSettings, false, false);
						_fieldLaneSettings.ListAdding += new ProxyCollections.ListChangeEvent(OnLaneSettingsAdding);
						_fieldLaneSettings.ListRemoving += new ProxyCollections.ListChangeEvent(OnLaneSettingsRemoving);
						_fieldLaneSettings.ListClearing += new ProxyCollections.ListChangeEvent(OnLaneSettingsClearing);
						_fieldLaneSettings.ListSwapping += new ProxyCollections.ListChangeEvent(OnLaneSettingsSwapping);
						_fieldLaneSettings.ListMoving += new ProxyCollections.ListChangeEvent(OnLaneSettingsMoving);
					}
					// A null LaneSettings in the data leaves a freshly created list empty.
					if (data.LaneSettings != null)
					{
						foreach (IncomingDataTypes.ShuttleLaneSetting itemLaneSettings in data.LaneSettings)
						{
							// Each incoming item is fetched or created through
							// ObjectInstanceHelper and appended in server order.
							ProxyBiz.ShuttleLaneSetting newLaneSettings = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<IncomingDataTypes.ShuttleLaneSetting, ProxyBiz.ShuttleLaneSetting>(SessionInstance, itemLaneSettings, _fieldLaneSettings, AID.ConveyorShuttleOption_m_spLaneSettings, false);
							_fieldLaneSettings.AddInternal(newLaneSettings, -1);
						}
					}
				}
				else
				{
					if (data.LaneSettings != null)
					{
						// newItems maps positions in data.LaneSettings to existing instances of
						// the list that the helper pairs with those items. If the list holds [A,
						// B] and the helper returns {0: A}, item 0 is reloaded into A and item 1
						// is fetched or created. SyncInternal then makes the list [A, new].
						Dictionary<int, ProxyBiz.ShuttleLaneSetting> newItems = ProxyCollections.CollectionHelper.GetNewIndexesAndObjects(_fieldLaneSettings, data.LaneSettings);
						List<ProxyBiz.ShuttleLaneSetting> updatedList = new List<ProxyBiz.ShuttleLaneSetting>(data.LaneSettings.Count);
						int nIndex = 0;
						foreach (IncomingDataTypes.ShuttleLaneSetting item in data.LaneSettings)
						{
							ProxyBiz.ShuttleLaneSetting existingInstance = null;
							if (newItems.ContainsKey(nIndex))
							{
								existingInstance = newItems[nIndex];
								existingInstance.LoadData(item);
							}
							else
							{
								existingInstance = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<IncomingDataTypes.ShuttleLaneSetting, ProxyBiz.ShuttleLaneSetting>(SessionInstance, item, _fieldLaneSettings, AID.ConveyorShuttleOption_m_spLaneSettings, false);
							}
							updatedList.Add(existingInstance);
							nIndex++;
						}
						_fieldLaneSettings.SyncInternal(updatedList);
					}
					else
					{
						// When the list already exists and the data has no lane settings, the
						// local list is emptied.
						_fieldLaneSettings.ClearInternal();
					}
				}
				// The reference id is taken from the data and the cached object is dropped, so the
				// StaticShuttleOption getter resolves the new reference on its next read.
				_fieldStaticShuttleOptionId.SetOID(data.StaticShuttleOption, SessionInstance);
				_fieldStaticShuttleOption = null;
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				// The object type is set, and OnLoadDataComplete runs before IsLoaded is set back
				// to true.
				UpdateObjectType(ProxyTypes.ObjectType.ConveyorShuttleOption);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion
		#region Methods
		/// <summary>
		/// Discards any local changes to the Object and re-loads it from the server
		/// </summary>
		public override void Reload()
		{
			// Fetches the object by OID, ParentId and ServerObjectId and passes the reply through
			// LoadData. A loaded resource object is therefore not changed, because of the early
			// return in LoadData.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption.Reload()");
			}
			int nNumberOfAttempts = 0;
			while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
						continue;
					}
					IncomingDataTypes.ConveyorShuttleOption data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException examination)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
				}
				catch (SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("ConveyorShuttleOption.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion
		#region Events
		/// <summary>
		/// Each list handler sends one change to the server in its own transaction scope and
		/// returns -1. There is no retry loop here, so a failing call propagates and the scope is
		/// not committed. Adding first checks that the item belongs to this object's session.
		/// </summary>
		private int OnLaneSettingsAdding(object sender, ProxyCollections.ListChangeArgs args)
		{
			int nRetVal = -1;
			using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().LaneSettingsAdd(OID, ParentId, ServerObjectId, ((ProxyBiz.ShuttleLaneSetting)args.Item).OID);
				ts.Commit();
			}
			return nRetVal;
		}
		private int OnLaneSettingsRemoving(object sender, ProxyCollections.ListChangeArgs args)
		{
			int nRetVal = -1;
			using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
			{
				// The removed item is identified to the server by its index in LaneSettings when
				// this handler runs, not by its OID.
				GetChannel().LaneSettingsRemove(OID, ParentId, ServerObjectId, LaneSettings.IndexOf((ProxyBiz.ShuttleLaneSetting)args.Item));
				ts.Commit();
			}
			return nRetVal;
		}
		private int OnLaneSettingsClearing(object sender, ProxyCollections.ListChangeArgs args)
		{
			int nRetVal = -1;
			using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
			{
				// Clearing sends only this object's identifiers; the server is given no item list.
				GetChannel().LaneSettingsClear(OID, ParentId, ServerObjectId);
				ts.Commit();
			}
			return nRetVal;
		}
		private int OnLaneSettingsSwapping(object sender, ProxyCollections.ListChangeArgs args)
		{
			int nRetVal = -1;
			using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
			{
				// Both positions from the list arguments are passed unchanged; the move handler
				// below does the same with LaneSettingsMove.
				GetChannel().LaneSettingsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				ts.Commit();
			}
			return nRetVal;
		}
		private int OnLaneSettingsMoving(object sender, ProxyCollections.ListChangeArgs args)
		{
			int nRetVal = -1;
			using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
			{
				// Move uses the same identifiers and the two positions from args as the swap
				// handler.
				GetChannel().LaneSettingsMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				ts.Commit();
			}
			return nRetVal;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Contains the target fixed positions for each lane of the shuttle in case a non SIPLACE station is operated next to the shuttle.
		/// </summary>
		[ProxyAttributes.Documentation("Contains the target fixed positions for each lane of the shuttle in case a non SIPLACE station is operated next to the shuttle.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[ProxyAttributes.Model(true)]
		[ProxyAttributes.CollectionType("ShuttleLaneSetting", ProxyAttributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[ProxyAttributes.PropertyStereoType(ArchTypes.PropertyType.Collection)]
		public ProxyCollections.ListProxy<ProxyBiz.ShuttleLaneSetting> LaneSettings
			{
				get
				{
					return _fieldLaneSettings;
				}
			}
		/// <summary>
		/// Reference to the static conveyor shuttle option in the station type, which contains the static data.
		/// </summary>
		[ProxyAttributes.Documentation("Reference to the static conveyor shuttle option in the station type, which contains the static data.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[ProxyAttributes.Model(true)]
		[ProxyAttributes.PropertyStereoType(ArchTypes.PropertyType.Reference)]
		public StaticConveyorShuttleOption StaticShuttleOption
		{
			// The getter resolves the reference in up to three steps. It returns the cached object
			// if one exists. Otherwise it looks the id up in the session's object cache when the
			// id is loaded. If the id is empty or the cache misses, it asks the server. A null
			// reply leaves the field null, and null is returned.
			get
			{
				int nNumberOfAttempts = 0;
				while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
							continue;
						}
						// A cached reference ends the loop without any server call or cache
						// lookup.
						if (_fieldStaticShuttleOption != null)
							break;
						if (_fieldStaticShuttleOptionId.IsLoaded)
						{
							_fieldStaticShuttleOption = SessionInstance.ObjectCache.GetSubObject<StaticConveyorShuttleOption>(_fieldStaticShuttleOptionId.OID, false);
						} 
						if (_fieldStaticShuttleOptionId.IsEmpty || _fieldStaticShuttleOption == null)
						{IncomingDataTypes.StaticConveyorShuttleOption data_StaticShuttleOption = GetChannel().get_StaticShuttleOptionNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							// Only a non-null reply updates the id and creates or reuses the
							// proxy; the proxy is attached with this object and ServerParentNamed.
							if (data_StaticShuttleOption != null)
							{
								_fieldStaticShuttleOptionId.SetOID(data_StaticShuttleOption.OID, SessionInstance);
								_fieldStaticShuttleOption = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverReference<IncomingDataTypes.StaticConveyorShuttleOption, StaticConveyorShuttleOption>(SessionInstance, data_StaticShuttleOption, this, ServerParentNamed);
							} }
						break;
					}
					catch (CommunicationException examination)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
					}
					catch (SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("ConveyorShuttleOption:ProxyBiz.StaticConveyorShuttleOption StaticShuttleOption: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return _fieldStaticShuttleOption;
			}
			set
			{
				// Nothing is sent when value equals the cached object, or when no id is loaded and
				// value is null. With the id loaded but nothing cached, the equality test cannot
				// succeed, so the server call proceeds.
				if ((_fieldStaticShuttleOption != null && _fieldStaticShuttleOption.Equals(value)) || (!_fieldStaticShuttleOptionId.IsLoaded && value == null))
				{
					return;
				}

				// The session check on value runs before the transaction opens, so a mismatch
				// throws before any server call.
				ValidateObjectSessionInstances(value);
				using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
				{
					int nNumberOfAttempts = 0;
					while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
								continue;
							}
							// Resolves the old link for undo before the server changes it.
							_fieldStaticShuttleOption = StaticShuttleOption;
							if (value != null){
								// In this branch the order is: server call, then the id, then the
								// undo record holding the old object, then the local field.
								GetChannel().set_StaticShuttleOptionRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldStaticShuttleOptionId.SetOID(value.OID, SessionInstance);
								RollbackManager.Set(_fieldStaticShuttleOption, ProxyTypes.PropertyId.ConveyorShuttleOption_StaticShuttleOption, this);
								_fieldStaticShuttleOption = value;
							}
							else
							{
								// Clearing the reference sends null, resets the id to 0 and
								// records the old object for undo. The old object is removed from
								// ServerParentNamed when that is not null, and the field is
								// cleared last.
								GetChannel().set_StaticShuttleOption(OID, ParentId, ServerObjectId, null);
								_fieldStaticShuttleOptionId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldStaticShuttleOption, ProxyTypes.PropertyId.ConveyorShuttleOption_StaticShuttleOption, this);
								if (ServerParentNamed != null) 
								{
									ServerParentNamed.RemoveSubObject(_fieldStaticShuttleOption);
								}
								_fieldStaticShuttleOption = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException examination)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
						}
						catch (SocketException exception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ConveyorShuttleOption:ProxyBiz.StaticConveyorShuttleOption StaticShuttleOption: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					ts.Commit();
				}
			}
		}
		/// <summary>
		/// Returns the parent StationInLine
		/// </summary>
		[ProxyAttributes.Model(false)]
		public StationInLine ParentStationInLine
		{
			// The parent is fetched from the server on every read and never cached. If the reply
			// is null or the retries run out without a reply, null is returned.
			get
			{
				StationInLine retVal = null;
				IncomingDataTypes.StationInLine data_ParentStationInLine = null;
				{
					int nNumberOfAttempts = 0;
					while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
								continue;
							}
							data_ParentStationInLine = GetChannel().get_ParentStationInLineNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException examination)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
						}
						catch (SocketException exception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ConveyorShuttleOption:ProxyBiz.StationInLine ParentStationInLine: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					if (data_ParentStationInLine != null) 
					{
						retVal = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserver<IncomingDataTypes.StationInLine, StationInLine>(SessionInstance, data_ParentStationInLine, this);
					}
				}
				return retVal;
			}
		}
		/// <summary>
		/// In case the fixed rail positions of the device where the shuttle hands over the boards is already configured in SIPLACE Pro, these settings will be used as lane settings for this shuttle.
		/// </summary>
		[DefaultValue(true)]
		[ProxyAttributes.Documentation("In case the fixed rail positions of the device where the shuttle hands over the boards is already configured in SIPLACE Pro, these settings will be used as lane settings for this shuttle.")]
		[ProxyAttributes.Model(true)]
		[ProxyAttributes.PropertyStereoType(ArchTypes.PropertyType.Primitive)]
		public bool UseLaneSettingsOfNeighbourDevice
		{
			get
			{
				return _fieldUseLaneSettingsOfNeighbourDevice;
			}
			set
			{
				// An unchanged value returns at once without a server call or an undo record.
				if (_fieldUseLaneSettingsOfNeighbourDevice.Equals(value)) 
				{
					return;
				}

				using (Proxy.TransactionScope ts = new Proxy.TransactionScope(SessionInstance))
				{
					int nNumberOfAttempts = 0;
					while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
								continue;
							}
							// The server is updated before the undo record and the field change,
							// so a failing call leaves the local flag and RollbackManager
							// untouched.
							GetChannel().set_UseLaneSettingsOfNeighbourDevice(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldUseLaneSettingsOfNeighbourDevice, ProxyTypes.PropertyId.ConveyorShuttleOption_UseLaneSettingsOfNeighbourDevice, this);
							_fieldUseLaneSettingsOfNeighbourDevice = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException examination)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
						}
						catch (SocketException exception)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("ConveyorShuttleOption:bool UseLaneSettingsOfNeighbourDevice: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					ts.Commit();
				}
			}
		}
		#endregion
		#region Public events
		#endregion
		#region Protected Methods
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption.OnUpdatedAssociation()");
			}
			// Sends the stored association id to the server. _aid is set in this file only by the
			// constructors that take an AID.
			int nNumberOfAttempts = 0;
			while (nNumberOfAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfAttempts);
						continue;
					}
					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException examination)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, examination, SessionInstance);
				}
				catch (SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfAttempts, exception, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("ConveyorShuttleOption.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion
		#region GetChannel()
		private Contracts.Service.Business.Objects.IConveyorShuttleOption GetChannel()
		{
			// A channel is requested from SessionManager on every call, under the name
			// "IConveyorShuttleOption" and for this object's session; nothing is cached here.
			return ProxyArch.SessionManager.GetChannel<Contracts.Service.Business.Objects.IConveyorShuttleOption>("IConveyorShuttleOption", SessionInstance);
		}
		#region Explicit IProxy Implementation
		object ProxyInterface.IProxy.GetProxy()
		{
			// IProxy exposes the same service channel that every server call in this class uses.
			return GetChannel();
		}
		#endregion
		#endregion
		#region Process Notification methods
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// Only creates under the lane-settings association are routed to the list; all other
			// association ids go to the custom hook.
			AID virtualAID = (AID) notificationCreate.AID_Int;
			switch (virtualAID)
			{
				case AID.ConveyorShuttleOption_m_spLaneSettings:
					_fieldLaneSettings.ProcessCreateNotification(notificationCreate);
					return;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					return;
			}
		}
		internal override bool ProcessDeleteSubObjectNotification(OID nDeleteSubObjectOid)
		{
			// The list gets the first chance to handle the deletion. The result is true if either
			// the list or the custom hook handled it.
			if (_fieldLaneSettings.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) 
				return true; 
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		internal override void ProcessUpdateNotification(
			Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Each packet is applied by property id along with its version. NewValue is cast to
			// int for the reference id and to bool for the flag, and unknown ids go to the custom
			// hook. Nothing here is recorded with RollbackManager, so server-driven changes are
			// not undoable through IUndo.
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
			{
				int versionProperty = notificationPacket.Version;
				PID propertyId = (PID)notificationPacket.PropertyId_Int;
				switch (propertyId)
				{
					case PID.ConveyorShuttleOption_StaticShuttleOption:
						this.SetVersionAndUpdateReference(PID.ConveyorShuttleOption_StaticShuttleOption, versionProperty, ref _fieldStaticShuttleOption, _fieldStaticShuttleOptionId, (int)notificationPacket.NewValue);
						break;
					case PID.ConveyorShuttleOption_UseLaneSettingsOfNeighbourDevice:
						this.SetVersionAndUpdate(PID.ConveyorShuttleOption_UseLaneSettingsOfNeighbourDevice, versionProperty, ref _fieldUseLaneSettingsOfNeighbourDevice, (bool)notificationPacket.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(notificationPacket);
						break;
				}
			}
		}
		#endregion
		#region Find Implementations
		public override ProxyInterface.IObject FindObject(OID nOid)
		{
			// Wraps InternalFindObject with logging. The finally block logs the result even when
			// an exception is rethrown, in which case it reports that the object was not found.
			ProxyInterface.IObject o = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				o = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (o != null)
				{
					Logger.DoLog("ConveyorShuttleOption[{2}].FindObject({0}) found object type: {1}", nOid, o.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("ConveyorShuttleOption[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return o;
		}
		
		public override ProxyInterface.IObject FindObjectDeep(OID nOid)
		{
			// Deep variant of FindObject with the same logging and rethrow behaviour, delegating
			// to InternalFindObjectDeep.
			ProxyInterface.IObject o = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				o = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (o != null)
				{
					Logger.DoLog("ConveyorShuttleOption[{2}].FindObjectDeep({0}) found object type: {1}", nOid, o.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("ConveyorShuttleOption[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return o;
		}
		
		
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyBase.ServerObjectBase, int> dictServerObjects)
		{
			// The null check runs before logging because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("ConveyorShuttleOption[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<ProxyInterface.IObject> childObjects)
		{
			// Throws before the try block, so a null list is not logged as an internal error.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override ProxyInterface.IObject FindServerObject(OID nServerObjectId)
		{
			// Wraps InternalFindServerObject with the same logging pattern as FindObject.
			ProxyInterface.IObject o = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				o = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (o != null)
				{
					Logger.DoLog("ConveyorShuttleOption[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, o.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("ConveyorShuttleOption[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return o;
		}

		public override bool IsReferencedInHierarchy(OID nOid)
		{
			// retVal stays false when InternalIsReferencedInHierarchy throws, so the finally log
			// reports false before the exception propagates.
			bool retVal = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting ConveyorShuttleOption[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				retVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("ConveyorShuttleOption[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, OID);
			}
			return retVal;
		}
		#region IUndo Implementation
		void ProxyInterface.IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
		{
			// Only the first property in the operation is applied. The current value and the
			// stored value are swapped so that operationItem.Value ends up holding the replaced
			// value and applying the operation again reverts it. For example, with the flag true
			// and a stored value of false, the flag becomes false and Value becomes true. This
			// restores local fields only, with no server call.
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoProperty operationItem = operation[0];
			PID propertyId = operationItem.Id;
			object origValue = operationItem.Value;
			switch (propertyId)
			{
				case ProxyTypes.PropertyId.ConveyorShuttleOption_StaticShuttleOption:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldStaticShuttleOption + "] Orig Value = [" + origValue + "].", "Undo");
					// The current object is detached from its sub-object cache only when it
					// differs from the restored one. The restored object, if not null, is then
					// re-parented to this object and re-added to the cache.
					if (_fieldStaticShuttleOption != null && (object)_fieldStaticShuttleOption != (object)(StaticConveyorShuttleOption)origValue)
					{
						_fieldStaticShuttleOption.RemoveFromSubObjectCacheAndSetParentNull();
					}
					StaticConveyorShuttleOption temp_fieldStaticShuttleOption = _fieldStaticShuttleOption;
					_fieldStaticShuttleOption = (StaticConveyorShuttleOption)origValue;
					if (_fieldStaticShuttleOption != null) 
					{
						_fieldStaticShuttleOption.SetParent(this, false);
						_fieldStaticShuttleOption.AddToServerObjectSubObjectCache(this);
					}
					origValue = temp_fieldStaticShuttleOption;
					break;
				case ProxyTypes.PropertyId.ConveyorShuttleOption_UseLaneSettingsOfNeighbourDevice:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldUseLaneSettingsOfNeighbourDevice + "] Orig Value = [" + origValue + "].", "Undo");
					bool temp_fieldUseLaneSettingsOfNeighbourDevice = _fieldUseLaneSettingsOfNeighbourDevice;
					_fieldUseLaneSettingsOfNeighbourDevice = (bool)origValue;
					origValue = temp_fieldUseLaneSettingsOfNeighbourDevice;
					break;
				default:
					// Properties not handled here are given to OnCustomUndo, whose return value is
					// stored back as the swapped value.
					origValue = OnCustomUndo(propertyId , origValue);
					break;
			}
			operationItem.Value = origValue;
		}
		#endregion

		public override ProxyInterface.IObject InternalFindObject(OID nOid)
		{
			try
			{
				// The search order is: this object, the list's contents, the list itself, the
				// cached static reference and its contents, then the custom hook. An unresolved
				// reference known only by id is not searched.
				if (OID == nOid) { return this; }
				ProxyInterface.IObject o = null;
				if (_fieldLaneSettings != null)
				{
					o = _fieldLaneSettings.InternalFindObject(nOid);
					if (o != null) { return o; }
					if (_fieldLaneSettings.OID == nOid) { return _fieldLaneSettings; }
				}
				if (_fieldStaticShuttleOption != null)
				{
					o = _fieldStaticShuttleOption.InternalFindObject(nOid);
					if (o != null) { return o; }
					if (_fieldStaticShuttleOption.OID == nOid) { return _fieldStaticShuttleOption; }
				}
				o = OnInternalFindObject(nOid);
				return o;
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		public override ProxyInterface.IObject InternalFindObjectDeep(OID nOid)
		{
			try
			{
				ProxyInterface.IObject o = null;
				// Same order as InternalFindObject, but it descends through the deep variants of
				// the children.
				if (OID == nOid) { return this; }
				if (_fieldLaneSettings != null)
				{
					o = _fieldLaneSettings.InternalFindObjectDeep(nOid);
					if (o != null) { return o; }
					if (_fieldLaneSettings.OID == nOid) { return _fieldLaneSettings; }
				}
				if (_fieldStaticShuttleOption != null)
				{
					o = _fieldStaticShuttleOption.InternalFindObjectDeep(nOid);
					if (o != null) { return o; }
					if (_fieldStaticShuttleOption.OID == nOid) { return _fieldStaticShuttleOption; }
				}
				o = OnInternalFindObjectDeep(nOid);
				return o;
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override ProxyInterface.IObject InternalFindServerObject(OID nServerObjectId)
		{
			try
			{
				// This object itself is never matched here; only the list, the cached reference
				// and the custom hook are searched.
				ProxyInterface.IObject o = null;
				if (_fieldLaneSettings != null)
				{
					o = _fieldLaneSettings.InternalFindServerObject(nServerObjectId);
					if (o != null) { return o; }
				}
				if (_fieldStaticShuttleOption != null)
				{
					o = _fieldStaticShuttleOption.InternalFindServerObject(nServerObjectId);
					if (o != null) { return o; }
				}
				o = OnInternalFindServerObject(nServerObjectId);
				return o;
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyBase.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is increased once before descending, so children receive one more than
				// the caller passed; a call with 0 passes 1 to both children and to the hook.
				// Resource children are skipped.
				nHierarchyLevel++;
				if (_fieldLaneSettings != null && !_fieldLaneSettings.IsResourceObject)
				{
					_fieldLaneSettings.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldStaticShuttleOption != null && !_fieldStaticShuttleOption.IsResourceObject) 
				{
					_fieldStaticShuttleOption.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<ProxyInterface.IObject> childObjects)
		{
			try
			{
				// This object is added before its children. Resource or named children are
				// skipped, along with everything below them.
				childObjects.Add(this);
				if (_fieldLaneSettings != null && !_fieldLaneSettings.IsResourceObject && !_fieldLaneSettings.IsNamedObject) 
				{
					_fieldLaneSettings.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldStaticShuttleOption != null && !_fieldStaticShuttleOption.IsResourceObject && !_fieldStaticShuttleOption.IsNamedObject) 
				{
					_fieldStaticShuttleOption.InternalGetChildSubObjects(childObjects);
				}
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override bool InternalIsReferencedInHierarchy(OID nOid)
		{
			try
			{
				// Checks the same places as InternalFindObject and returns true at the first
				// match; otherwise the custom hook decides.
				if (OID == nOid) { return true; }
				if (_fieldLaneSettings != null)
				{
					if (_fieldLaneSettings.InternalIsReferencedInHierarchy(nOid)) { return true; }
					if (_fieldLaneSettings.OID == nOid) { return true; }
				}
				if (_fieldStaticShuttleOption != null)
				{
					if (_fieldStaticShuttleOption.InternalIsReferencedInHierarchy(nOid)) { return true; }
					if (_fieldStaticShuttleOption.OID == nOid) { return true; }
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("ConveyorShuttleOption.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion
		#pragma warning restore 618
		#pragma warning restore 612
		#pragma warning restore 108
	}
}
