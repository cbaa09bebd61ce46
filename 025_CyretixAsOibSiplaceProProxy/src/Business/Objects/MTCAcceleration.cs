/*
 * Keeps a client-side copy of two acceleration limits, a Y and a Z value, for a server-side
 * MTCAcceleration object, and sends each property change to the server through a typed service
 * channel. The public constructors that create on the server, Reload, both property setters and
 * OnUpdatedAssociation share one retry loop. While the session reports the service as neither
 * alive nor initializing, a liveness check is forced; otherwise the channel call runs, the session
 * is marked alive and the loop exits. Communication and socket errors go to the retry helper, and
 * any other exception is logged and rethrown. Server data enters through LoadData, which sets the
 * OID, fills both fields and registers the object in the session's object cache, while
 * notifications and undo write the same backing fields without any server call.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Using Directives

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Contrib = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ContribArch = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using ContribBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using ContribNotify = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using ContribServ = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Logger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;
	#endregion

	[Serializable()] 
	public sealed partial class MTCAcceleration:NonServerObjectBase, IProxy, IUndo, IDeserializationCallback
	{
		#region Fields

		/// <summary>
		/// Backing field for property: MaxCarrierYAccel.
		/// Original Value prior to any change is stored in the rollback manager if
		/// enlisted in a transaction.
		/// </summary>
		private double _fieldMaxCarrierYAccel = 1.5;

		/// <summary>
		/// Backing field for property: MaxCarrierZAccel.
		/// Original Value prior to any change is stored in the rollback manager if
		/// enlisted in a transaction.
		/// </summary>
		private double _fieldMaxCarrierZAccel = 0.8;

		#endregion

		#region Constructors / Destructors

		/// <summary>
		/// This method creates a new instance of this object on the server.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use MTCAcceleration(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public MTCAcceleration(Nullable<double> dMaxCarrierYAccel, Nullable<double> dMaxCarrierZAccel)
		{
			// Without a session argument, this constructor works against whatever SessionInstance
			// the parameterless base construction provides, which the Obsolete message ties to a
			// single adapter connection.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration(dMaxCarrierYAccel,dMaxCarrierZAccel)");
			}
			// Commit is reached after the loop whether it ended with a successful create or with
			// the counter reaching MaxNumberOfRetryAttempts. An exception other than a
			// communication or socket error leaves the using block without Commit.
			using (var ts = new TransactionScope(SessionInstance))
			{
				int nNumberOfRetries = 0;
				// Nothing in this method increments the counter; it is passed by reference to both
				// helpers. The loop therefore ends only through the break after a successful call,
				// a rethrown exception, or the helpers advancing the counter.
				while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// A live service or a session that is still initializing goes straight to
						// the call. For example, IsServiceAlive false with IsInitializing true
						// still attempts the create.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
						}
						else
						{
							var data = new Contrib.MTCAcceleration();
							// Only supplied values are copied. new MTCAcceleration(null, 1.0) sets
							// only Z to 1.0 and leaves Y at whatever the contract type
							// initializes.
							if (dMaxCarrierYAccel.HasValue)
							{
								data.MaxCarrierYAccel = dMaxCarrierYAccel.Value;
							}
							if (dMaxCarrierZAccel.HasValue)
							{
								data.MaxCarrierZAccel = dMaxCarrierZAccel.Value;
							}
							// The data the server returns, not the local arguments, becomes this
							// object's state through LoadData, including the OID the server
							// assigns.
							LoadData(GetChannel().CreateWithInitialData(data));
							// Marking the service alive after success lets the next call skip the
							// forced liveness check.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException e)
					{
						// After the helper handles the error and the counter, the loop repeats
						// from the liveness check.
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
					}
					catch (Exception e)
					{
						// The exception is rethrown unchanged after logging, so the caller sees
						// the original error and the transaction is not committed.
						Logger.DoLog("MTCAcceleration(double? dMaxCarrierYAccel,double? dMaxCarrierZAccel): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				ts.Commit();
			}
		}

		/// <summary>
		/// This method creates a new instance of this object on the server.
		/// </summary>
		public MTCAcceleration(Nullable<double> dMaxCarrierYAccel, Nullable<double> dMaxCarrierZAccel, Session session)
			:base(session)
		{
			// Same flow as the obsolete initial-data constructor, but run against the session
			// passed to the base class.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration(dMaxCarrierYAccel,dMaxCarrierZAccel)");
			}
			using (var ts = new TransactionScope(SessionInstance))
			{
				int nNumberOfRetries = 0;
				while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
						}
						else
						{
							var data = new Contrib.MTCAcceleration();
							if (dMaxCarrierYAccel.HasValue)
							{
								data.MaxCarrierYAccel = dMaxCarrierYAccel.Value;
							}
							if (dMaxCarrierZAccel.HasValue)
							{
								data.MaxCarrierZAccel = dMaxCarrierZAccel.Value;
							}
							LoadData(GetChannel().CreateWithInitialData(data));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("MTCAcceleration(double? dMaxCarrierYAccel,double? dMaxCarrierZAccel, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				ts.Commit();
			}
		}

		/// <summary>
		/// Fields come back from the serialized stream, so only the session link, the static cache
		/// entry for resource objects and the parent links are rebuilt here. The session must be
		/// set first because the cache registration goes through _session; a null session skips
		/// registration.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if ((_session != null) && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// The Create() constructors differ from the initial-data ones in having no transaction
		/// scope around the server call.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use MTCAcceleration(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public MTCAcceleration()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration()");
			}
			int nNumberOfRetries = 0;
			while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
					}
					else
					{
						// The server chooses every initial value, and LoadData then overwrites the
						// field initializers 1.5 and 0.8 with them.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("MTCAcceleration(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// This method creates a new instance of this object on the server.
		/// </summary>
		public MTCAcceleration(Session session)
			:base(session)
		{
			// Session-based counterpart of the obsolete parameterless constructor, using the same
			// loop and no transaction.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration()");
			}
			int nNumberOfRetries = 0;
			while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("MTCAcceleration(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// This method is invoked by the Factory when a singleton is found on the server.
		/// This object will be initialized with the provided data.
		/// </summary>
		internal MTCAcceleration(Contrib.MTCAcceleration data, IObject parent, Session session)
			:base(session)
		{
			// Singleton variant: it passes true to SetParent and stores no association id. The
			// data already comes from the server, so no channel call is made.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This method is invoked by the Factory when an object is found on the server.
		/// This object will be initialized with the provided data.
		/// </summary>
		internal MTCAcceleration(Contrib.MTCAcceleration data, IObject parent, AssociationId aid, Session session)
			:base(session)
		{
			// Non-singleton variant: it passes false to SetParent and stores the association id,
			// which OnUpdatedAssociation later sends as an int.
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This method is invoked by the Factory when a subobject create event is received.
		/// </summary>
		internal MTCAcceleration(IObject parent, ContribNotify.NotificationCreateSubObject notificationCreate, Session session)
			:base(session, notificationCreate)
		{
			// The base receives the notification, any embedded update is applied through the same
			// path as live updates, and IsLoaded is set only afterwards.
			SetParent(parent, false);
			UpdateObjectType(ObjectType.MTCAcceleration);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds a placeholder with no data and no server call, yet marks it loaded, so the fields
		/// keep their initializers 1.5 and 0.8 until an update notification or Reload replaces
		/// them.
		/// </summary>
		internal MTCAcceleration(IObject parent, AssociationId aid, Session session)
			:base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.MTCAcceleration);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion

		#region Interface Implementation

		/// <summary>
		/// Dispatch from the base class by type: a null argument or data of another contract type
		/// makes the as-cast yield null and is ignored.
		/// </summary>
		internal override void LoadDataFromBase(ContribBase.ObjectBase data)
		{
			var dataLocal = data as Contrib.MTCAcceleration;
			if (dataLocal != null)
			{
				LoadData(dataLocal);
			}
		}

		internal void LoadData(Contrib.MTCAcceleration data)
		{
			// The whole load runs under LockObject, so two loads of the same object do not
			// interleave.
			lock (LockObject)
			{
				// An already loaded resource object is not loaded again; Reload still calls the
				// server for it, but returns here before any field changes.
				if (IsLoaded && IsResourceObject) return;
				Logger.DoLog("Loading MTCAcceleration with OID: {0}", data.OID);
				// IsLoaded stays false while the fields are replaced; an exception partway through
				// leaves it false.
				IsLoaded = false;
				// A negative OID is swapped for its mapping in MapOids when one exists; for
				// example, -3 mapped to 42 gives OID 42. data.OID itself is rewritten, so
				// base.LoadData sees the mapped value, and a negative OID without a mapping is
				// kept.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				_fieldMaxCarrierYAccel = data.MaxCarrierYAccel;
				_fieldMaxCarrierZAccel = data.MaxCarrierZAccel;
				// The cache entry is keyed by the OID just set, so this must come after SetOid.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);
				// Resource objects are also placed in the static non-server cache, the same cache
				// OnDeserialization refills.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(ObjectType.MTCAcceleration);
				// The completion hook runs before IsLoaded becomes true again.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration.Reload()");
			}
			int nNumberOfRetries = 0;
			while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
					}
					else
					{
						// Reload identifies the object by OID, parent id and server object id
						// together, and it runs the same loop as the constructors without a
						// transaction.
						var dataSparse = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(dataSparse);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("MTCAcceleration.Reload(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		#endregion

		#region IMTCAcceleration interface implementation

		/// <summary>
		/// Describes the rate at which levels in a matrix tray changer move horizontally to facilitate component pick up.
		/// </summary>
		[DefaultValue(1.5)]
		[RangeValue(0.1, 1.5)]
		[Documentation("Describes the rate at which levels in a matrix tray changer move horizontally to facilitate component pick up.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double MaxCarrierYAccel
		{
			// Reads the local copy only, with no server call and no lock.
			get
			{
				return _fieldMaxCarrierYAccel;
			}
			set
			{
				// An unchanged value returns before any transaction or server call. The comparison
				// is exact, so 1.5 versus 1.5000001 counts as a change, and NaN never equals
				// itself. The RangeValue bounds are not checked in this setter.
				if ((double)_fieldMaxCarrierYAccel == (double)value) return;

				using (var ts = new TransactionScope(SessionInstance))
				{
					int nNumberOfRetries = 0;
					while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
							}
							else
							{
								// The server is updated first, then the old value is recorded for
								// rollback, then the field changes. For example, going from 1.5 to
								// 1.0 sends 1.0, records 1.5 and stores 1.0. If the server call
								// throws, neither the rollback manager nor the field has changed.
								GetChannel().set_MaxCarrierYAccel(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldMaxCarrierYAccel, PropertyId.MTCAcceleration_MaxCarrierYAccel, this);
								_fieldMaxCarrierYAccel = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
						}
						catch (SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("MTCAcceleration:double MaxCarrierYAccel: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					// As in the constructors, Commit runs after the loop whether or not a call
					// succeeded.
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// Describes the rate at which levels in a matrix tray changer move vertically to facilitate component pick up.
		/// </summary>
		[DefaultValue(0.8)]
		[RangeValue(0.1, 0.8)]
		[Documentation("Describes the rate at which levels in a matrix tray changer move vertically to facilitate component pick up.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double MaxCarrierZAccel
		{
			// Z follows the same pattern as Y; its attributes allow 0.1 to 0.8, and its default of
			// 0.8 matches the field initializer.
			get
			{
				return _fieldMaxCarrierZAccel;
			}
			set
			{
				if ((double)_fieldMaxCarrierZAccel == (double)value) return;

				using (var ts = new TransactionScope(SessionInstance))
				{
					int nNumberOfRetries = 0;
					while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
							}
							else
							{
								// Same order as the Y setter: server, then rollback record, then
								// field.
								GetChannel().set_MaxCarrierZAccel(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldMaxCarrierZAccel, PropertyId.MTCAcceleration_MaxCarrierZAccel, this);
								_fieldMaxCarrierZAccel = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
						}
						catch (SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("MTCAcceleration:double MaxCarrierZAccel: Got exception!", Logger.LogLevel.Error, e);
							throw;
						}
					}
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// Only the server is told of the association change; apart from the alive flag, no local
		/// state changes, and no transaction is opened.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration.OnUpdatedAssociation()");
			}
			int nNumberOfRetries = 0;
			while (nNumberOfRetries < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nNumberOfRetries);
					}
					else
					{
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nNumberOfRetries, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("MTCAcceleration.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		#endregion

		#region IProxy interface implementation

		private ContribServ.IMTCAcceleration GetChannel()
		{
			// The channel is looked up on every call, by contract name and session, instead of
			// being kept in a field, so each retry attempt asks SessionManager again.
			return SessionManager.GetChannel<ContribServ.IMTCAcceleration>("IMTCAcceleration", SessionInstance);
		}

		Object IProxy.GetProxy()
		{
			// IProxy callers receive the same channel the proxy methods use.
			return GetChannel();
		}
		#endregion

		#region Process Notifications

		internal override void ProcessCreateNotification(ContribNotify.NotificationCreateSubObject notificationCreate)
		{
			// All handling is left to the custom hook, which receives the whole notification.
			var eAID = (AssociationId)notificationCreate.AID_Int;
			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// This type holds no sub-object references of its own, so the hook's answer is
			// returned unchanged.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(ContribNotify.NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order, without a server call or rollback record. The (double)
			// cast unboxes NewValue, so it must hold a boxed double; a boxed int or float throws
			// InvalidCastException.
			foreach (ContribNotify.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int nVersion = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.MTCAcceleration_MaxCarrierYAccel:
						// SetVersionAndUpdate receives the field by reference together with the
						// packet version, so the field is written through that helper rather than
						// assigned here.
						SetVersionAndUpdate(PropertyId.MTCAcceleration_MaxCarrierYAccel, nVersion, ref _fieldMaxCarrierYAccel, (double)packet.NewValue);
						break;
					case PropertyId.MTCAcceleration_MaxCarrierZAccel:
						SetVersionAndUpdate(PropertyId.MTCAcceleration_MaxCarrierZAccel, nVersion, ref _fieldMaxCarrierZAccel, (double)packet.NewValue);
						break;
					default:
						// Property ids this type does not know are passed to the custom hook, one
						// packet at a time.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		#endregion

		#region Find Children in Hierarchy

		/// <summary>
		/// Find the object with the specified OID in the local cache.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject objectFound = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration[{1}]:FindObject({0})", nOid, OID);
			}
			// The finally block runs on both success and failure; on failure objectFound is still
			// null, so "did not find" is logged before the exception propagates.
			try
			{
				objectFound = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}

			finally
			{
				if (objectFound != null)
					Logger.DoLog("MTCAcceleration[{2}].FindObject({0}) found object type: {1}", nOid, objectFound.GetType().Name, OID);
				else
					Logger.DoLog("MTCAcceleration[{1}].FindObject({0}) did not find Object", nOid, OID);
			}
			return objectFound;
		}

		public override IObject FindObjectDeep(int nOid)
		{
			IObject objectFound = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				// Same shape as FindObject, but over the deep lookup.
				objectFound = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (objectFound != null)
					Logger.DoLog("MTCAcceleration[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectFound.GetType().Name, OID);
				else
					Logger.DoLog("MTCAcceleration[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
			}
			return objectFound;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check must come before the try, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The logged count is the total size of the dictionary, including entries it held
				// before this call.
				Logger.DoLog("MTCAcceleration[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");
			// Unlike the other wrappers, this one logs nothing on success.
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject objectFound = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				// A server object lookup never matches this object itself; the internal version
				// goes straight to the hook.
				objectFound = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (objectFound != null)
					Logger.DoLog("MTCAcceleration[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objectFound.GetType().Name, OID);
				else
					Logger.DoLog("MTCAcceleration[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
			}
			return objectFound;
		}

		public override Boolean IsReferencedInHierarchy(int nOid)
		{
			Boolean bIsReferenced = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting MTCAcceleration[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				// If the internal check throws, the finally block logs false before the exception
				// is rethrown.
				bIsReferenced = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog("MTCAcceleration[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferenced, OID);
			}
			return bIsReferenced;
		}		

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first entry of the operation is read. Undo changes only the local field and
			// makes no server call.
			var prop = operation[0];
			var ePropertyType = prop.Id;
			var origValue = prop.Value;
			switch (ePropertyType)
			{
				case PropertyId.MTCAcceleration_MaxCarrierYAccel:
					// The current and original values are written into a single log message tagged
					// "Undo".
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] " + "PropertyId [" + ePropertyType + "] " + "Value ] [" + _fieldMaxCarrierYAccel  + "] Orig Value = [" + origValue + "].", "Undo");
					// The current value is kept before the restore and written back into
					// origValue, so the local holds the value being undone.
					var currentValueMaxCarrierYAccel = _fieldMaxCarrierYAccel;
					_fieldMaxCarrierYAccel = (double)origValue;
					origValue = currentValueMaxCarrierYAccel;
					break;
				case PropertyId.MTCAcceleration_MaxCarrierZAccel:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + this.OID + "] " + "PropertyId [" + ePropertyType + "] " + "Value ] [" + _fieldMaxCarrierZAccel + "] Orig Value = [" + origValue + "].", "Undo");
					// Same swap as for Y, so after this case prop.Value holds the Z value being
					// undone.
					var currentValueMaxCarrierZAccel = _fieldMaxCarrierZAccel;
					_fieldMaxCarrierZAccel = (double)origValue;
					origValue = currentValueMaxCarrierZAccel;
					break;
				default:
					// OnCustomUndo's return value takes the place of origValue, so other
					// properties are swapped in the same way.
					origValue = OnCustomUndo(ePropertyType, origValue);
					break;
			}
			// Writing the swapped value back makes a second run of the same operation reverse the
			// first. For example, field 1.0 with stored 1.5 becomes field 1.5 with stored 1.0.
			prop.Value = origValue;
		}

		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// A matching OID returns this object, so only non-matching OIDs reach the hook.
				if (OID == nOid)
				{
					return this;
				}
				IObject objectFound = null;
				objectFound = OnInternalFindObject(nOid);
				return objectFound;
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject objectFound = null;
				// The deep search also checks this object's own OID before the hook.
				if (OID == nOid)
				{
					return this;
				}
				objectFound = OnInternalFindObjectDeep(nOid);
				return objectFound;
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject objectFound = null;
				// No own-id check here; the whole search is left to the hook.
				objectFound = OnInternalFindServerObject(nServerObjectId);
				return objectFound;
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level rises by one before the hook, so children are recorded one level below
				// the caller; a call with 0 passes 1. The caller's variable is unchanged because
				// the int is passed by value.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added before the hook runs, so it precedes anything the hook
				// adds; duplicates are not checked.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override Boolean InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// A match on this object's own OID returns true without calling the hook.
				if (OID == nOid)
					return true;
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("MTCAcceleration.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		#endregion
 	}
}
