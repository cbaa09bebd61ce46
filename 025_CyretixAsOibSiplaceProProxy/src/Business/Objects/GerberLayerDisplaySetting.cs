/*
 * Client-side proxy for a gerber layer display setting. It mirrors three values held by a remote
 * service reached through the IGerberLayerDisplaySetting channel: visibility, Z order, and a
 * reference to a GerberLayerTypeDisplaySetting. Public constructors ask the service to create the
 * object and pass the returned data contract to LoadData. Internal constructors build it from
 * data, a notification or an association supplied by a parent. Property setters call the service
 * first, record the old value with RollbackManager and then change the local field, inside a
 * TransactionScope and a ReliableChannelHelper retry loop. IUndo.Undo swaps recorded values back,
 * and update notifications change the fields through version-checked base helpers.
 */
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Represents a gerber layer storage object that relates to a specified GerberLayers.
	/// </summary>
	[Serializable]
	public sealed class GerberLayerDisplaySetting : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Fields

		/// <summary>
		/// Cached, resolved referenced object. It stays null until the getter or a lookup resolves
		/// it from the coupler below, or a setter or Undo assigns it. LoadData clears it so the
		/// next read resolves against the newly loaded id.
		/// </summary>
		private GerberLayerTypeDisplaySetting _fieldGerberLayerTypeDisplaySetting;
		/// <summary>
		/// Starts as true to match the DefaultValue attribute on Visible. Constructors that load no
		/// data leave this initial value in place.
		/// </summary>
		private bool _fieldVisible = true;
		/// <summary>
		/// Holds only the OID of the referenced type setting; IsLoaded tells whether there is an id
		/// to resolve. The field is readonly, so the same coupler instance is kept and only its
		/// content changes through SetOID.
		/// </summary>
		private readonly Coupler _fieldGerberLayerTypeDisplaySettingId = new Coupler();
		/// <summary>
		/// Starts as 0 to match the DefaultValue attribute on ZOrder.
		/// </summary>
		private int _fieldZOrder = 0;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GerberLayerDisplaySetting"/> class.
		/// </summary>
		/// <param name="bVisible">if set to <c>true</c> [b visible].</param>
		/// <param name="objGerberLayerTypeDisplaySetting">The obj gerber layer type display setting.</param>
		/// <param name="nZOrder">The n Z order.</param>
		/// <exception cref="T:System.ServiceModel.CommunicationException"/>
		/// <exception cref="T:System.Net.Sockets.SocketException"/>
		/// <exception cref="T:System.Net.Sockets.SocketException"/>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberLayerDisplaySetting(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberLayerDisplaySetting(bool? bVisible, GerberLayerTypeDisplaySetting objGerberLayerTypeDisplaySetting, int? nZOrder)
		{
			#region Logging

			// The debug check keeps the start message out of the log unless debug logging is on;
			// the exception branch below logs unconditionally.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting(bVisible,objGerberLayerTypeDisplaySetting==null?0:objGerberLayerTypeDisplaySetting.OID,nZOrder)");
			}

			#endregion

			// The scope groups the creation call so it is committed as one unit. If an exception
			// escapes the loop, the scope is disposed without Commit being reached.
			using (var transScope = new TransactionScope(SessionInstance))
			{
				// The loop header never advances nAttempt. Only ForceCheckAlive and
				// HandleCommunicationError can change it, because they receive it by ref, and a
				// successful call leaves the loop through break.
				for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						// When the session already regards the service as down and is not
						// initializing, no call is attempted. The helper checks the service and
						// the loop restarts at the condition.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
							continue;
						}

						// Only arguments that carry a value are copied into the contract. A null
						// argument leaves whatever default the contract type gives that member, so
						// the service decides the value.
						var data = new Contracts.Data.Business.Objects.GerberLayerDisplaySetting();

						if (bVisible.HasValue)
						{
							data.Visible = bVisible.Value;
						}
						if (objGerberLayerTypeDisplaySetting != null)
						{
							// The reference travels to the service as the referenced object's OID
							// only.
							data.GerberLayerTypeDisplaySetting = objGerberLayerTypeDisplaySetting.OID;
						}
						if (nZOrder.HasValue)
						{
							data.ZOrder = nZOrder.Value;
						}

						// The service returns the created object's data, which LoadData applies,
						// so the OID and field values come from the server's answer.
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						// Communication and socket failures are handed to the helper, which may
						// count the attempt; control then returns to the loop condition for
						// another try.
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
					}
					catch (Exception e)
					{
						#region Logging

						// Any other exception is logged and rethrown without a retry.
						Logger.DoLog("GerberLayerDisplaySetting(bool? bVisible,ProxyBiz.GerberLayerTypeDisplaySetting objGerberLayerTypeDisplaySetting,int? nZOrder): Got exception!", Logger.LogLevel.EXCEPTION, e);

						#endregion

						throw;
					}
				}

				transScope.Commit();
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GerberLayerDisplaySetting"/> class.
		/// </summary>
		/// <param name="bVisible">if set to <c>true</c> [b visible].</param>
		/// <param name="objGerberLayerTypeDisplaySetting">The obj gerber layer type display setting.</param>
		/// <param name="nZOrder">The n Z order.</param>
		/// <param name="session">The session instance.</param>
		/// <exception cref="T:System.ServiceModel.CommunicationException"/>
		/// <exception cref="T:System.Net.Sockets.SocketException"/>
		/// <exception cref="T:System.Net.Sockets.SocketException"/>
		public GerberLayerDisplaySetting(bool? bVisible, GerberLayerTypeDisplaySetting objGerberLayerTypeDisplaySetting, int? nZOrder, Session session)
			: base(session)
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting(bVisible,objGerberLayerTypeDisplaySetting==null?0:objGerberLayerTypeDisplaySetting.OID,nZOrder)");
			}

			#endregion

			// Same flow as the overload above, except that SessionInstance is the session given to
			// the base constructor.
			using (var transScope = new TransactionScope(SessionInstance))
			{
				for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
							continue;
						}

						// Arguments left null are not set on the contract, exactly as in the other
						// overload.
						var data = new Contracts.Data.Business.Objects.GerberLayerDisplaySetting();

						if (bVisible.HasValue)
						{
							data.Visible = bVisible.Value;
						}
						if (objGerberLayerTypeDisplaySetting != null)
						{
							data.GerberLayerTypeDisplaySetting = objGerberLayerTypeDisplaySetting.OID;
						}
						if (nZOrder.HasValue)
						{
							data.ZOrder = nZOrder.Value;
						}

						// The server's returned data, not the arguments, becomes the object's
						// state.
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						// Transport failures go to the helper and the loop tries again while
						// nAttempt is below the session's maximum.
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
					}
					catch (Exception e)
					{
						#region Logging

						Logger.DoLog("GerberLayerDisplaySetting(bool? bVisible,ProxyBiz.GerberLayerTypeDisplaySetting objGerberLayerTypeDisplaySetting,int? nZOrder, ProxyArch.Session session): Got exception!", Logger.LogLevel.EXCEPTION, e);

						#endregion

						throw;
					}
				}

				transScope.Commit();
			}
		}
		
		/// <summary>
		/// Runs after the object graph has been deserialized. It binds the object to the session
		/// designated for deserialization before touching _session, because that field is what the
		/// cache call below reads.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Resource objects are also registered in the static non-server cache under their OID.
			// Other objects are only rebound to the session.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, after the session and cache registration are in
			// place.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GerberLayerDisplaySetting"/> class.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberLayerDisplaySetting(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberLayerDisplaySetting()
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting()");
			}

			#endregion

			// Unlike the constructors that take initial values, this one opens no TransactionScope
			// and asks the service for an object with its default values.
			for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}

					// Create takes no data. All field values come from the service's reply through
					// LoadData.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;

					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					#region Logging

					Logger.DoLog("GerberLayerDisplaySetting(): Got exception!", Logger.LogLevel.EXCEPTION, e);

					#endregion

					throw;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GerberLayerDisplaySetting"/> class.
		/// </summary>
		/// <param name="session">The session instance.</param>
		public GerberLayerDisplaySetting(Session session)
				: base(session)
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting()");
			}

			#endregion

			// Same creation flow as the parameterless constructor, but bound to the given session
			// through the base constructor.
			for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;

					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					#region Logging

					Logger.DoLog("GerberLayerDisplaySetting(ProxyArch.Session session): Got exception!", Logger.LogLevel.EXCEPTION, e);

					#endregion

					throw;
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GerberLayerDisplaySetting"/> class.
		/// Internally used constructor:
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="session">The session instance.</param>
		internal GerberLayerDisplaySetting(Contracts.Data.Business.Objects.GerberLayerDisplaySetting data, IObject parent, Session session)
				: base(session)
		{
			// This constructor passes true as SetParent's second argument, while the other
			// internal constructors pass false.
			SetParent(parent, true);
			// LoadData runs before the object is added to the parent's sub-object cache, so the
			// OID from the data is already set when it is cached.
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GerberLayerDisplaySetting"/> class.
		/// Internally used constructor:
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="aid">The association id.</param>
		/// <param name="session">The session instance.</param>
		internal GerberLayerDisplaySetting(Contracts.Data.Business.Objects.GerberLayerDisplaySetting data, IObject parent, AssociationId aid, Session session)
				: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// The association id is kept so that OnUpdatedAssociation can send it to the service
			// as an integer.
			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="GerberLayerDisplaySetting" /> class.
		/// Internally used constructor.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="notificationCreate">The notification create.</param>
		/// <param name="session">The session instance.</param>
		internal GerberLayerDisplaySetting(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
				: base(session, notificationCreate)
		{
			// The base constructor receives the create notification, and no LoadData runs here.
			// The object type is therefore set explicitly, and any update bundled with the
			// notification is applied through the normal update path.
			SetParent(parent, false);

			UpdateObjectType(ObjectType.GerberLayerDisplaySetting);

			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// Marked loaded only after the bundled update has been applied.
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:GerberLayerDisplaySetting"/> class.
		/// Internally used constructor:
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="aid">The association id.</param>
		/// <param name="session">The session instance.</param>
		internal GerberLayerDisplaySetting(IObject parent, AssociationId aid, Session session)
				: base(session)
		{
			// Built without data, so the fields keep their initial values (visible, Z order 0, no
			// reference) until an update notification or Reload supplies others.
			SetParent(parent, false);

			UpdateObjectType(ObjectType.GerberLayerDisplaySetting);

			_aid = aid;

			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Loads the data from base.
		/// </summary>
		/// <param name="data">The data.</param>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="long")]
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Only data of this object's contract type is loaded. Any other ObjectBase subtype is
			// silently ignored.
			var gerberLayerDisplaySetting = data as Contracts.Data.Business.Objects.GerberLayerDisplaySetting;
			if (gerberLayerDisplaySetting != null) LoadData(gerberLayerDisplaySetting);
		}

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="data">The data.</param>
		internal void LoadData(Contracts.Data.Business.Objects.GerberLayerDisplaySetting data)
		{
			// The lock keeps concurrent loads, for example a Reload racing a constructor, from
			// interleaving field writes on the same instance.
			lock (LockObject)
			{
				// A resource object that is already loaded is never overwritten, so a Reload has
				// no effect on it.
				if (IsLoaded && IsResourceObject)
					return;

				#region Logging

				Logger.DoLog("Loading " + "GerberLayerDisplaySetting" + " with OID: " + "{0}", data.OID);

				#endregion

				// IsLoaded stays false while the fields are being replaced and is set back to true
				// only at the end.
				IsLoaded = false;

				// Negative OIDs are looked up in the session's OID map. For example, data arriving
				// with OID -5 where the map holds -5 → 1200 is loaded as 1200, and an unmapped
				// negative OID is kept unchanged.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldVisible = data.Visible;
				_fieldZOrder = data.ZOrder;

				// Registration uses the final OID after any mapping above.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);
				// The coupler takes the new reference id, and the cached object is dropped so the
				// getter resolves the object that matches this id rather than a stale one.
				_fieldGerberLayerTypeDisplaySettingId.SetOID(data.GerberLayerTypeDisplaySetting, SessionInstance);
				_fieldGerberLayerTypeDisplaySetting = null;

				if (IsResourceObject)
				{
					// Resource objects are additionally kept in the static non-server cache.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				UpdateObjectType(ObjectType.GerberLayerDisplaySetting);

				// The hook runs while IsLoaded is still false, after all fields and caches are
				// updated.
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}

		/// <summary>
		/// Reloads this instance.
		/// </summary>
		public override void Reload()
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting.Reload()");
			}

			#endregion

			for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}

					// The service locates the object by its OID together with ParentId and
					// ServerObjectId, and the reply is applied by LoadData with the same rules as
					// at creation.
					var returnData = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(returnData);
					SessionInstance.IsServiceAlive = true;
					
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					#region Logging

					Logger.DoLog("GerberLayerDisplaySetting.Reload(): Got exception!", Logger.LogLevel.EXCEPTION, e);

					#endregion

					throw;
				}
			}
		}

		#endregion

		#region External channels

		private IGerberLayerDisplaySetting GetChannel()
		{
			// The channel is looked up from SessionManager by interface name and session on every
			// call rather than being stored in the object.
			return SessionManager.GetChannel<IGerberLayerDisplaySetting>("IGerberLayerDisplaySetting", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			// IProxy callers receive the same channel that this class uses for its own service
			// calls.
			return GetChannel();
		}

		#endregion

		#region Properties

		/// <summary>
		/// Determines whether the layer is visible or not
		/// </summary>
		[Documentation("Determines whether the layer is visible or not")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return _fieldVisible;
			}
			set
			{
				// Assigning the current value is a no-op: no service call, no transaction and no
				// undo record.
				if (_fieldVisible.Equals(value)) return;

				using (var transScope = new TransactionScope(SessionInstance))
				{
					for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
								continue;
							}

							// The order matters. The service is updated first, then the old value
							// is recorded for rollback, and only then is the local field changed.
							// If the service call throws, neither the field nor the rollback
							// record has changed.
							GetChannel().set_Visible(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldVisible, PropertyId.GerberLayerDisplaySetting_Visible, this);
							_fieldVisible = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
						}
						catch (Exception e)
						{
							#region Logging

							Logger.DoLog("GerberLayerDisplaySetting:bool Visible: Got exception!", Logger.LogLevel.EXCEPTION, e);

							#endregion

							throw;
						}
					}
					transScope.Commit();
				}
			}
		}

		/// <summary>
		/// GerberLayerTypeDisplaySetting contains the attributes for the drawing of a gerber
		/// layer.
		/// </summary>
		[Documentation("GerberLayerTypeDisplaySetting contains the attributes for the drawing of a gerber layer.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		[DefaultValue(null)]
		public GerberLayerTypeDisplaySetting GerberLayerTypeDisplaySetting
		{
			get
			{
				try
				{
					// The reference is resolved lazily. When the coupler holds no id, the getter
					// returns null without contacting the helper.
					if (_fieldGerberLayerTypeDisplaySetting == null)
					{
						if (_fieldGerberLayerTypeDisplaySettingId.IsLoaded)
						{
							// The resolved object is cached, so later reads return the same
							// instance until LoadData, a setter or Undo replaces it.
							_fieldGerberLayerTypeDisplaySetting = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GerberLayerTypeDisplaySetting>(SessionInstance, _fieldGerberLayerTypeDisplaySettingId);
						}
					}

					return _fieldGerberLayerTypeDisplaySetting;
				}
				catch (Exception e)
				{
					#region Logging

					Logger.DoLog("GerberLayerDisplaySetting:ProxyBiz.GerberLayerTypeDisplaySetting GerberLayerTypeDisplaySetting: Got exception!", Logger.LogLevel.EXCEPTION, e);

					#endregion

					throw;
				}
			}
			set
			{
				// Assigning the object that is already cached returns early. The comparison runs
				// only when a cached object exists.
				if (_fieldGerberLayerTypeDisplaySetting != null && _fieldGerberLayerTypeDisplaySetting.Equals(value))
					return;

				// Clearing a reference that was never set is a no-op.
				if (!_fieldGerberLayerTypeDisplaySettingId.IsLoaded && value == null)
					return;

				// The new value is checked against this object's session before any service call
				// is made.
				ValidateObjectSessionInstances(value);

				using (var transScope = new TransactionScope(SessionInstance))
				{
					for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
								continue;
							}

							// A non-null value is sent through the Ref call as its OID. A null
							// value goes through set_GerberLayerTypeDisplaySetting with null, and
							// the coupler is reset to 0.
							if (value != null)
							{
								GetChannel().set_GerberLayerTypeDisplaySettingRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldGerberLayerTypeDisplaySettingId.SetOID(value.OID, SessionInstance);
								// RollbackManager receives the previously cached object, which
								// Undo later puts back and from which it rebuilds the coupler id.
								RollbackManager.Set(_fieldGerberLayerTypeDisplaySetting, PropertyId.GerberLayerDisplaySetting_GerberLayerTypeDisplaySettingRef, this);

								_fieldGerberLayerTypeDisplaySetting = value;
							}
							else
							{
								GetChannel().set_GerberLayerTypeDisplaySetting(OID, ParentId, ServerObjectId, null);
								// SetOID with 0 is the coupler value that Undo also uses for "no
								// reference".
								_fieldGerberLayerTypeDisplaySettingId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldGerberLayerTypeDisplaySetting, PropertyId.GerberLayerDisplaySetting_GerberLayerTypeDisplaySettingRef, this);

								_fieldGerberLayerTypeDisplaySetting = null;
							}

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
						}
						catch (Exception e)
						{
							#region Logging

							Logger.DoLog("GerberLayerDisplaySetting:ProxyBiz.GerberLayerTypeDisplaySetting GerberLayerTypeDisplaySetting: Got exception!", Logger.LogLevel.EXCEPTION, e);

							#endregion

							throw;
						}
					}
					transScope.Commit();
				}
			}
		}

		/// <summary>
		/// Determines the Z-order in which the layer is drawn.
		/// </summary>
		[Documentation("Determines the Z-order in which the layer is drawn.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		[DefaultValue(0)]
		public int ZOrder
		{
			get
			{
				return _fieldZOrder;
			}
			set
			{
				// As with Visible, an unchanged value skips the service call and the undo record.
				if (_fieldZOrder.Equals(value)) return;

				using (var transScope = new TransactionScope(SessionInstance))
				{
					for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
								continue;
							}

							// The service is updated before the old value is recorded and the
							// field changes, so a failed call leaves the local Z order untouched.
							GetChannel().set_ZOrder(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldZOrder, PropertyId.GerberLayerDisplaySetting_ZOrder, this);
							_fieldZOrder = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
						}
						catch (Exception e)
						{
							#region Logging

							Logger.DoLog("GerberLayerDisplaySetting:int ZOrder: Got exception!", Logger.LogLevel.EXCEPTION, e);

							#endregion

							throw;
						}
					}
					transScope.Commit();
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Called when [updated association].
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting.OnUpdatedAssociation()");
			}

			#endregion
			
			// Tells the service that this object's association changed, using the retry loop but
			// no TransactionScope.
			for (int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts;)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}
					
					// OID is sent in the first position, as in the other calls.
					// _aid is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;

					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					#region Logging

					Logger.DoLog("GerberLayerDisplaySetting.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.EXCEPTION, e);

					#endregion

					throw;
				}
			} // for
		}

		/// <summary>
		/// Processes the create notification.
		/// </summary>
		/// <param name="notificationCreate">The notification = new NotificationCreateSubObject();.</param>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			var aid = (AssociationId) notificationCreate.AID_Int;
			
			// Creation notifications are handled entirely by the custom hook; no fields of this
			// class change here.
			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// Processes the delete sub object notification.
		/// </summary>
		/// <param name="nDeleteSubObjectOid">The n delete sub object oid.</param>
		/// <returns></returns>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// Deletion of sub-objects is left to the hook, whose result is returned unchanged.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Processes the update notification.
		/// </summary>
		/// <param name="notificationUpdate">The notification = new NotificationUpdate();.</param>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Packets are applied in the order they arrive, each carrying its own version for the
			// base helper.
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				var iNewVersion = packet.Version;
				
				switch ((PropertyId) packet.PropertyId_Int)
				{
					case PropertyId.GerberLayerDisplaySetting_Visible:
						// SetVersionAndUpdate receives the packet version along with the field by
						// ref, so the base decides whether this version replaces the current
						// value.
						SetVersionAndUpdate(PropertyId.GerberLayerDisplaySetting_Visible, iNewVersion, ref _fieldVisible, (bool)packet.NewValue);
						break;
					case PropertyId.GerberLayerDisplaySetting_GerberLayerTypeDisplaySettingRef:
						// For the reference, the packet value is an OID cast to int. The helper
						// gets both the cached object and the coupler so that it can update the id
						// and the cached instance together.
						SetVersionAndUpdateReference(PropertyId.GerberLayerDisplaySetting_GerberLayerTypeDisplaySettingRef, iNewVersion, ref _fieldGerberLayerTypeDisplaySetting, _fieldGerberLayerTypeDisplaySettingId ,(int)packet.NewValue);
						break;
					case PropertyId.GerberLayerDisplaySetting_ZOrder:
						SetVersionAndUpdate(PropertyId.GerberLayerDisplaySetting_ZOrder, iNewVersion, ref _fieldZOrder, (int)packet.NewValue);
						break;
					default:
						// Property ids this class does not know are passed to the custom hook.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		/// <summary>
		/// Finds the object.
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns></returns>
		public override IObject FindObject(int nOid)
		{
			// Wraps InternalFindObject to add logging. On an exception returnValue stays null, so
			// the finally block logs "did not find" before the exception propagates.
			IObject returnValue = null;
			
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting[{1}]:FindObject({0})", nOid, OID);
			}

			#endregion

			try
			{
				returnValue = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.FindObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
			finally
			{
				#region Logging

				if (returnValue != null)
				{
					Logger.DoLog("GerberLayerDisplaySetting[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("GerberLayerDisplaySetting[{1}].FindObject({0}) did not find Object", nOid, OID);
				}

				#endregion
			}

			return returnValue;
		}

		/// <summary>
		/// Finds the object deep.
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns></returns>
		public override IObject FindObjectDeep(int nOid)
		{
			// Logging wrapper around InternalFindObjectDeep with the same null-on-exception
			// logging as FindObject.
			IObject returnValue = null;
			
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			#endregion

			try
			{
				returnValue = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.FindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
			finally
			{
				#region Logging

				if (returnValue != null)
				{
					Logger.DoLog("GerberLayerDisplaySetting[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("GerberLayerDisplaySetting[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}

				#endregion
			}

			return returnValue;
		}

		/// <summary>
		/// Gets the child server objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Only include loaded objects.</param>
		/// <param name="nHierarchyLevel">The n hierarchy level.</param>
		/// <param name="dictServerObjects">The server objects.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check runs before the try block, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			#endregion

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.GetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
			finally
			{
				#region Logging

				// The logged count covers the whole dictionary, including entries the caller
				// passed in, not only those added by this call.
				Logger.DoLog("GerberLayerDisplaySetting[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);

				#endregion
			}
		}

		/// <summary>
		/// Gets the child sub objects.
		/// </summary>
		/// <param name="childObjects">The child objects.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Checked before delegating so a missing list fails with ArgumentNullException instead
			// of inside the internal method.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.GetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
		}

		/// <summary>
		/// Finds the server object.
		/// </summary>
		/// <param name="nServerObjectId">The n server object id.</param>
		/// <returns></returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			// Logging wrapper around InternalFindServerObject.
			IObject returnValue = null;

			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			#endregion

			try
			{
				returnValue = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.FindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
			finally
			{
				#region Logging

				if (returnValue != null)
				{
					Logger.DoLog("GerberLayerDisplaySetting[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("GerberLayerDisplaySetting[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}

				#endregion
			}

			return returnValue;
		}

		/// <summary>
		/// Determines whether [is referenced in hierarchy] [the specified n oid].
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns>
		/// 	<c>true</c> if [is referenced in hierarchy] [the specified n oid]; otherwise, <c>false</c>.
		/// </returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// Logging wrapper around InternalIsReferencedInHierarchy; the finally block logs false
			// when an exception escapes.
			bool returnValue = false;
			
			#region Logging

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting GerberLayerDisplaySetting[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			#endregion

			try
			{
				returnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
			finally
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);

				#endregion
			}

			return returnValue;
		}

		#endregion

		#region Undo Support

		/// <summary>
		/// Only the first property of the operation is used. After the swap, origValue holds the
		/// value being replaced, and it is stored back into the operation.
		/// </summary>
		void IUndo.Undo(Architecture.Rollback.UndoOperation operation)
		{
			// The property id selects which field is swapped.
			Architecture.Rollback.UndoProperty up = operation[0];
			var propertyId = (PropertyId)up.Id;

			object origValue = up.Value;
			switch (propertyId)
			{
				case PropertyId.GerberLayerDisplaySetting_Visible:
				#region Logging

				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" +
										 _fieldVisible + "] Orig Value = [" + origValue + "].", "Undo");

				#endregion

				var oldGerberLayerDisplaySetting_Visible = _fieldVisible;
				// This is a swap, not a plain restore. For example, with Visible true and a
				// recorded value of false, the field becomes false and the record becomes true, so
				// applying the operation again reverses it.
				_fieldVisible = (bool)origValue;
				origValue = oldGerberLayerDisplaySetting_Visible;
				break;

				case PropertyId.GerberLayerDisplaySetting_GerberLayerTypeDisplaySettingRef:
				#region Logging

				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" +
										 _fieldGerberLayerTypeDisplaySetting + "] Orig Value = [" + origValue + "].", "Undo");

				#endregion

				var oldGerberLayerTypeDisplaySetting = _fieldGerberLayerTypeDisplaySetting;
				_fieldGerberLayerTypeDisplaySetting = (GerberLayerTypeDisplaySetting)origValue;
				// The coupler is kept consistent with the restored object; restoring null sets its
				// id to 0.
				if (_fieldGerberLayerTypeDisplaySetting != null)
				{
					_fieldGerberLayerTypeDisplaySettingId.SetOID(_fieldGerberLayerTypeDisplaySetting.OID, SessionInstance);
				}
				else
				{
					_fieldGerberLayerTypeDisplaySettingId.SetOID(0, SessionInstance);
				}
				origValue = oldGerberLayerTypeDisplaySetting;
				break;

				case PropertyId.GerberLayerDisplaySetting_ZOrder:
				#region Logging

				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" +
										 _fieldZOrder + "] Orig Value = [" + origValue + "].", "Undo");

				#endregion

				var oldGerberLayerDisplaySetting_ZOrder = _fieldZOrder;
				_fieldZOrder = (int)origValue;
				origValue = oldGerberLayerDisplaySetting_ZOrder;
				break;

				default:
					// For property ids not handled above, the hook performs the change and returns
					// the value to store back into the operation.
					origValue = OnCustomUndo(propertyId, origValue);
					break;
			}
			// Writing the swapped value back into the operation's first property lets the same
			// operation serve for both undo and redo.
			up.Value = origValue;
		}

		#endregion

		#region Strongly Typed Internal Methods

		/// <summary>
		/// Internals the find object.
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns></returns>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// Only this object's own OID is compared before the hook; the referenced type
				// setting is searched only by InternalFindObjectDeep.
				if (OID == nOid)
				{
					return this;
				}

				IObject returnObject = null;
				returnObject = OnInternalFindObject(nOid);
				return returnObject;
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.InternalFindObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
		}

		/// <summary>
		/// Internals the find object deep.
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns></returns>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject returnRef = null;
				if (OID == nOid)
				{
					return this;
				}

				// The reference is resolved from the coupler if needed, so the deep search can
				// reach an object that has not been read through the getter yet.
				if (_fieldGerberLayerTypeDisplaySetting == null && _fieldGerberLayerTypeDisplaySettingId.IsLoaded)
				{
										_fieldGerberLayerTypeDisplaySetting = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GerberLayerTypeDisplaySetting>(SessionInstance, _fieldGerberLayerTypeDisplaySettingId);
				}
				if (_fieldGerberLayerTypeDisplaySetting != null)
				{
					// The referenced object's own hierarchy is searched first, then its OID is
					// compared directly, and only then is the custom hook asked.
					returnRef = ((InternalIObject)_fieldGerberLayerTypeDisplaySetting).InternalFindObjectDeep(nOid);
					if (returnRef != null)
					{
						return returnRef;
					}
					if (_fieldGerberLayerTypeDisplaySetting.OID == nOid)
					{
						return _fieldGerberLayerTypeDisplaySetting;
					}
				}

				returnRef = OnInternalFindObjectDeep(nOid);
				return returnRef;
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
		}

		/// <summary>
		/// Internals the find server object.
		/// </summary>
		/// <param name="nServerObjectId">The n server object id.</param>
		/// <returns></returns>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject returnObject = null;

				// A match is found by comparing the coupler's id, so the object does not need to
				// be resolved beforehand; it is resolved here only when the id matches.
				if (_fieldGerberLayerTypeDisplaySettingId.IsLoaded && _fieldGerberLayerTypeDisplaySettingId.OID == nServerObjectId)
				{
													if (_fieldGerberLayerTypeDisplaySetting == null)
						{
							_fieldGerberLayerTypeDisplaySetting = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GerberLayerTypeDisplaySetting>(SessionInstance, _fieldGerberLayerTypeDisplaySettingId);
						}

					#region Logging

					// The message logs the ObjectType of the object that is returned.
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldGerberLayerTypeDisplaySetting.ObjectType);

					#endregion

					return _fieldGerberLayerTypeDisplaySetting;
				}

				returnObject = OnInternalFindServerObject(nServerObjectId);
				return returnObject;
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.InternalFindServerObject(): Got exception!", Logger.LogLevel.EXCEPTION, e);
				#endregion

				throw;
			}
		}

		/// <summary>
		/// Internals the get child server objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Only include loaded objects.</param>
		/// <param name="nHierarchyLevel">The n hierarchy level.</param>
		/// <param name="dictServerObjects">The server objects.</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Objects found below this one are recorded one level deeper than the caller's
				// level; for a caller at level 2, the referenced object is stored with level 3.
				nHierarchyLevel++;

				// When bOnlyIncludeLoaded is true, the coupler is not resolved, so only an already
				// cached reference can be reported.
				if (!bOnlyIncludeLoaded)
				{
					if (_fieldGerberLayerTypeDisplaySetting == null && _fieldGerberLayerTypeDisplaySettingId.IsLoaded)
					{
												_fieldGerberLayerTypeDisplaySetting = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GerberLayerTypeDisplaySetting>(SessionInstance, _fieldGerberLayerTypeDisplaySettingId);
					}
				}
				if (_fieldGerberLayerTypeDisplaySetting != null)
				{
					// Only a referenced object that is a server object is added, and the walk
					// continues into its own children.
					if (_fieldGerberLayerTypeDisplaySetting.IsServerObject)
					{
						// The ContainsKey check avoids Dictionary.Add throwing on a duplicate key.
						// The first level recorded for an object is kept, but its children are
						// still walked.
						if (!dictServerObjects.ContainsKey(_fieldGerberLayerTypeDisplaySetting))
						{
							dictServerObjects.Add(_fieldGerberLayerTypeDisplaySetting, nHierarchyLevel);
						}
						((InternalIObject)_fieldGerberLayerTypeDisplaySetting).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
					}
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
		}

		/// <summary>
		/// Internals the get child sub objects.
		/// </summary>
		/// <param name="childObjects">The child objects.</param>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object adds itself to the list before the hook adds any further
				// sub-objects.
				childObjects.Add(this);

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
		}

		/// <summary>
		/// Internals the is referenced in hierarchy.
		/// </summary>
		/// <param name="nOid">The n oid.</param>
		/// <returns></returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

				// Only an already cached reference is checked. The coupler is not resolved, so an
				// unresolved reference is not searched here.
				if (_fieldGerberLayerTypeDisplaySetting != null)
				{
					if (((InternalIObject)_fieldGerberLayerTypeDisplaySetting).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldGerberLayerTypeDisplaySetting.OID == nOid)
					{
						return true;
					}
				}

				// When neither this object nor the cached reference matches, the result is left to
				// the custom hook.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				#region Logging

				Logger.DoLog("GerberLayerDisplaySetting.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.EXCEPTION, e);

				#endregion

				throw;
			}
		}
		#endregion
	}
}
