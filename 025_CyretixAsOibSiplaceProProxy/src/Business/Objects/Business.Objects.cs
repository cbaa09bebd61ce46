/*
 * Keeps a proxy object that holds up to two LastDownloadRecipeData children and one
 * LastDownloadSetupData child in step with a remote service, reached through a channel looked up
 * per session. The constructors ask the service to create the object, optionally seeded with the
 * OIDs of existing children, and pass the returned contract data to LoadData. LoadData sets the
 * OID, reuses or resolves the child proxies and registers the object in the session's object
 * cache. Each property setter sends its change to the service first, then records the old value
 * with RollbackManager so that IUndo.Undo can swap it back. Server notifications for created,
 * deleted and updated children are routed to the matching field, and the find and enumerate
 * methods walk the three children in a fixed order before handing over to the On* hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Net.Sockets;
    using System.Collections.Generic;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using contracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
/// <summary>
	/// DownloadData is used to save the last used recipe(s) and setup data.
 /// </summary>
	[Serializable()]
	sealed public class DownloadData : NonServerObjectBase, IDeserializationCallback, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IUndo
	{
		/// <summary>
		/// Child proxy for the first recipe slot. LoadData, the LastDownloadRecipeData1 setter,
		/// create, delete and update notifications, and Undo all write it. It is null when the
		/// server data has no such child.
		/// </summary>
		LastDownloadRecipeData _fieldLastDownloadRecipeData1;
		/// <summary>
		/// Child proxy for the second recipe slot, kept in the same way as the first; its
		/// association and property ids are the ...2 variants.
		/// </summary>
		LastDownloadRecipeData _fieldLastDownloadRecipeData2;
		/// <summary>
		/// Child proxy for the setup slot, kept in the same way as the two recipe slots but with
		/// the LastDownloadSetupData type and ids.
		/// </summary>
		LastDownloadSetupData _fieldLastDownloadSetupData;

    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadData"/> class.
    /// </summary>
    /// <remarks>This constructor only works when connecting to one SPI adapter.
    /// Please use DownloadData(ProxyArch.Session) if you are connecting to more than one adapter.</remarks>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use DownloadData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public DownloadData(Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadRecipeData objLastDownloadRecipeData1, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadRecipeData objLastDownloadRecipeData2, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadSetupData objLastDownloadSetupData)
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData("
					+ "objLastDownloadRecipeData1=="
					+ "null?0:objLastDownloadRecipeData1.OID,"
					+ "objLastDownloadRecipeData2=="
					+ "null?0:objLastDownloadRecipeData2.OID,"
					+ "objLastDownloadSetupData=="
					+ "null?0:objLastDownloadSetupData.OID)"
					);
			}

			// The transaction scope wraps the whole retry loop. Commit is reached after the loop
			// ends, whether by break or because the attempts ran out. A rethrown exception leaves
			// the using block through Dispose without reaching Commit.
			using(TransactionScope scope = new TransactionScope(this.SessionInstance))
			{
				// Shared retry pattern: each pass either checks that the service is alive or makes
				// the call. The loop is bounded by the session's MaxNumberOfRetryAttempts, and the
				// helpers receive the counter by reference, so they can change how many passes
				// remain.
				for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// When the session marks the service as down and is not initializing, this
						// pass makes no create call and only checks liveness. A later pass makes
						// the call once the service counts as alive.
						if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
						}
						else
						{
							// Only the OIDs of the supplied children are copied into fresh
							// contract objects. A null argument leaves that slot unset in the
							// request.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData objRetData_DAT = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData();
							if (objLastDownloadRecipeData1 != null)
							{
								objRetData_DAT.LastDownloadRecipeData1 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData
								{
									OID = objLastDownloadRecipeData1.OID
								};
							}
							if (objLastDownloadRecipeData2 != null)
							{
								objRetData_DAT.LastDownloadRecipeData2 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData
								{
									OID = objLastDownloadRecipeData2.OID
								};
							}
							if (objLastDownloadSetupData != null)
							{
								objRetData_DAT.LastDownloadSetupData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData
								{
									OID = objLastDownloadSetupData.OID
								};
							}
							// The service returns the created object's contract data. LoadData
							// then sets this proxy's OID, builds or reuses the child proxies and
							// adds the object to the caches.
							LoadData(this.GetChannel().CreateWithInitialData(objRetData_DAT));
							// A successful call marks the service alive for the whole session, so
							// later calls skip the liveness check. The break stops further
							// attempts.
							this.SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						// Communication faults are passed to the helper along with the counter,
						// which it can change. The loop then goes on to the next pass instead of
						// failing the constructor.
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
					}
					catch(Exception ex)
					{
						// Any other exception is logged with the constructor's signature and
						// rethrown, so the object is never built. Commit is skipped because the
						// exception leaves the using block.
						Logger.DoLog("DownloadData(ProxyBiz.LastDownloadRecipeData objLastDownloadRecipeData1,ProxyBiz.LastDownloadRecipeData objLastDownloadRecipeData2,ProxyBiz.LastDownloadSetupData objLastDownloadSetupData): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				scope.Commit();
			}
		}

/// <summary>
/// Initializes a new instance of the <see cref="DownloadData"/> class.
/// </summary>
public DownloadData(Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadRecipeData objLastDownloadRecipeData1, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadRecipeData objLastDownloadRecipeData2, Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadSetupData objLastDownloadSetupData, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
: base(session)
		{
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData("
					+ "objLastDownloadRecipeData1=="
					+ "null?0:objLastDownloadRecipeData1.OID,"
					+ "objLastDownloadRecipeData2=="
					+ "null?0:objLastDownloadRecipeData2.OID,"
					+ "objLastDownloadSetupData=="
					+ "null?0:objLastDownloadSetupData.OID)"
					);
			}

			// Same create flow as the constructor above. The difference is that the session comes
			// from the caller through base(session), so SessionInstance is that session, not an
			// implicit one.
			using(TransactionScope scope = new TransactionScope(this.SessionInstance))
			{
				// Retry loop identical to the one above, run against the caller's session.
				for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
						}
						else
						{
							// The request carries only the children's OIDs. The service resolves
							// them, and LoadData rebuilds the proxies from its answer.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData objRetData_DAT = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData();
							if (objLastDownloadRecipeData1 != null)
							{
								objRetData_DAT.LastDownloadRecipeData1 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData
								{
									OID = objLastDownloadRecipeData1.OID
								};
							}
							if (objLastDownloadRecipeData2 != null)
							{
								objRetData_DAT.LastDownloadRecipeData2 = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData
								{
									OID = objLastDownloadRecipeData2.OID
								};
							}
							if (objLastDownloadSetupData != null)
							{
								objRetData_DAT.LastDownloadSetupData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData
								{
									OID = objLastDownloadSetupData.OID
								};
							}
							// LoadData runs inside the scope, so the cache registrations it makes
							// happen before Commit.
							LoadData(this.GetChannel().CreateWithInitialData(objRetData_DAT));
							this.SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("DownloadData(ProxyBiz.LastDownloadRecipeData objLastDownloadRecipeData1,ProxyBiz.LastDownloadRecipeData objLastDownloadRecipeData2,ProxyBiz.LastDownloadSetupData objLastDownloadSetupData, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				scope.Commit();
			}
		}


		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Rebinds the deserialized object to Session.InitializingSessionForDeserialization.
			// This must come first because the cache step below reads _session.
			this.SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Only resource objects return to the static non-server cache, keyed by OID. Other
			// objects are not added back here.
			if (_session != null && this.IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(this.OID, this);
			}

			// Parent links are restored last, after the session and the cache entry are in place.
			this.SetParentsAfterDeserialization();
		}


    /// <summary>
    /// Initializes a new instance of the <see cref="DownloadData"/> class.
    /// </summary>
    /// <remarks>This constructor only works when connecting to one SPI adapter.
    /// Please use DownloadData(ProxyArch.Session) if you are connecting to more than one adapter.</remarks>
    [Obsolete("This constructor only works when connecting to one SPI adapter. Please use DownloadData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public DownloadData()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData()");
			}

			// Unlike the seeded constructors, this one opens no transaction scope. Create takes no
			// input, so every child slot comes only from what the service returns.
			for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
					}
					else
					{
						// The service creates an empty object; LoadData applies the returned data,
						// including any children the server attached.
						LoadData(this.GetChannel().Create());
						this.SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch(Exception ex)
				{
					Logger.DoLog("DownloadData(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

	/// <summary>
	/// Initializes a new instance of the <see cref="DownloadData"/> class.
	/// </summary>
	public DownloadData(Session session)
		: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData()");
			}

			// Same as the parameterless constructor, but bound to the caller's session through
			// base(session).
			for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
					}
					else
					{
						// LoadData fills OID and children from the server's reply. A null reply
						// would fail inside LoadData when it reads data.OID.
						LoadData(this.GetChannel().Create());
						this.SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch(Exception ex)
				{
					Logger.DoLog("DownloadData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		internal DownloadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Session session)
			: base(session)
		{
			// The parent is set before LoadData, and the sub-object cache entry is added after it,
			// once SetOid has given this object its OID. This constructor passes true to
			// SetParent, where the other internal constructors pass false.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		internal DownloadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData data, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// The association id is stored after loading. OnUpdatedAssociation sends it to the
			// service later.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		internal DownloadData(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			this.UpdateObjectType(ObjectType.DownloadData);

			// A create notification may carry an update with the initial property values. Those
			// values are applied through the same path as a later update notification.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// Marked loaded even though no full data was fetched. Later LoadData calls on a
			// resource object will then return early.
			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		internal DownloadData(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			// A placeholder child known only by its parent and association id. It gets no data and
			// no OID from here, yet it is marked loaded and cached under the parent.
			SetParent(parent, false);
			this.UpdateObjectType(ObjectType.DownloadData);

			_aid = aid;

			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Make sure the data is not null and the correct type.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData objData = data as Contracts.Data.Business.Objects.DownloadData;

			if (objData != null)
			{
				LoadData(objData);
			}
		}

		internal void LoadData(Contracts.Data.Business.Objects.DownloadData data)
		{
			// Loading runs under LockObject, so two loads of the same proxy, for example a Reload
			// and a notification-driven load, cannot interleave their field updates.
			lock (LockObject)
			{
				// A resource object is loaded only once. After IsLoaded is set, every further
				// LoadData call, including one from Reload, returns without touching its fields.
				if (this.IsLoaded && this.IsResourceObject)
				{
					return;
				}

				Logger.DoLog("Loading DownloadData with OID: {0}", data.OID);

				// IsLoaded stays false for the whole load and becomes true only at the end. An
				// exception partway through leaves it false.
				this.IsLoaded = false;

				// Negative OIDs are looked up in the session's MapOids and replaced when a mapping
				// exists. For example, -3 mapped to 1200 sets OID 1200, while an unmapped -3 stays
				// -3. The contract object's OID is changed in place.
				if (data.OID < 0)
				{
					if (this.SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = this.SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);
				// The object is registered as newly created under its final OID before
				// base.LoadData and the child handling, so lookups by that OID during loading can
				// find it.
				this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
				base.LoadData(data);
				if (data.LastDownloadRecipeData1 != null)
				{
					// An existing child instance is kept and reloaded only when both its OID and
					// its object type match the incoming data. For example, a current child with
					// OID 55 receiving data with OID 55 and the same type is refreshed in place.
					// Incoming OID 56 makes GetOrCreateNonserver resolve or build another proxy
					// under association DownloadData_m_spLastDownloadRecipeData1.
					if (_fieldLastDownloadRecipeData1 != null && _fieldLastDownloadRecipeData1.OID == data.LastDownloadRecipeData1.OID && (int)_fieldLastDownloadRecipeData1.ObjectType == data.LastDownloadRecipeData1.ObjectType_Int)
					{
						_fieldLastDownloadRecipeData1.LoadData(data.LastDownloadRecipeData1);
					}
					else
					{
						_fieldLastDownloadRecipeData1 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData, LastDownloadRecipeData>(this.SessionInstance, data.LastDownloadRecipeData1, this, AssociationId.DownloadData_m_spLastDownloadRecipeData1, false);
					}
				}
				else
				{
					// A missing child in the data clears the slot. The proxy that was held here is
					// only dropped from the field.
					_fieldLastDownloadRecipeData1 = null;
				}

				if (data.LastDownloadRecipeData2 != null)
				{
					// Same keep-or-resolve rule as the first slot, using the second slot's
					// association id.
					if (_fieldLastDownloadRecipeData2 != null && _fieldLastDownloadRecipeData2.OID == data.LastDownloadRecipeData2.OID && (int)_fieldLastDownloadRecipeData2.ObjectType == data.LastDownloadRecipeData2.ObjectType_Int)
					{
						_fieldLastDownloadRecipeData2.LoadData(data.LastDownloadRecipeData2);
					}
					else
					{
						_fieldLastDownloadRecipeData2 = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadRecipeData, LastDownloadRecipeData>(this.SessionInstance, data.LastDownloadRecipeData2, this, AssociationId.DownloadData_m_spLastDownloadRecipeData2, false);
					}
				}
				else
				{
					_fieldLastDownloadRecipeData2 = null;
				}

				if (data.LastDownloadSetupData != null)
				{
					// Same keep-or-resolve rule for the setup child, resolved as
					// LastDownloadSetupData.
					if (_fieldLastDownloadSetupData != null && _fieldLastDownloadSetupData.OID == data.LastDownloadSetupData.OID && (int)_fieldLastDownloadSetupData.ObjectType == data.LastDownloadSetupData.ObjectType_Int)
					{
						_fieldLastDownloadSetupData.LoadData(data.LastDownloadSetupData);
					}
					else
					{
						_fieldLastDownloadSetupData = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LastDownloadSetupData, LastDownloadSetupData>(this.SessionInstance, data.LastDownloadSetupData, this, AssociationId.DownloadData_m_spLastDownloadSetupData, false);
					}
				}
				else
				{
					_fieldLastDownloadSetupData = null;
				}

				// Resource objects are also added to the static non-server cache under their OID,
				// which is the same cache OnDeserialization fills.
				if (this.IsResourceObject)
				{
					this.SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				}

				// The object type is set after base.LoadData, so this type is the one the object
				// keeps whatever the base load did.
				this.UpdateObjectType(ObjectType.DownloadData);

				// The completion hook runs while IsLoaded is still false, and it sees the fully
				// updated child fields.
				OnLoadDataComplete(data);
				this.IsLoaded = true;

			}
		}


		/// <summary>
		/// Allows a client to reload their data objects from the server.
		///
		/// If any pending changes exist on the client, they will be discarded.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData.Reload()");
			}
			for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
					}
					else
					{
						// The reload is addressed by this object's OID together with ParentId and
						// ServerObjectId. The reply goes through LoadData, so for a resource
						// object that is already loaded the reply changes nothing.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DownloadData objRetData_DAT = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(objRetData_DAT);
						this.SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch(Exception ex)
				{
					Logger.DoLog("DownloadData.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}


		#region Properties

		#region LastDownloadRecipeData1

		/// <summary>
		/// Holds Recipe Data for conveyor 1
		/// </summary>
		[Documentation("Holds Recipe Data for conveyor 1")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[PropertyStereoType(PropertyType.Aggregate)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadRecipeData LastDownloadRecipeData1
		{
			get
			{
				return _fieldLastDownloadRecipeData1;
			}
			set
			{
				// The call returns early only when the current child equals the new value. If both
				// are null, the code goes on and sends null to the service again.
				if (_fieldLastDownloadRecipeData1 != null && _fieldLastDownloadRecipeData1.Equals(value))
				{
					return;
				}
				// The new value must belong to this object's session; this check runs before any
				// remote call.
				this.ValidateObjectSessionInstances(value);

				// The transaction scope covers the remote set and the rollback record, and Commit
				// runs once the loop ends.
				using(TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
					for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
							}
							else
							{
								// In each pass that reaches the service, a child being replaced by
								// a different instance is first detached from the sub-object cache
								// and its parent. Reassigning the same instance, as with an Equals
								// match that is not ReferenceEquals, skips the detach.
								if (_fieldLastDownloadRecipeData1 != null && !ReferenceEquals(value, _fieldLastDownloadRecipeData1))
								{
									// The current object has been replaced with a new object.
									// Remove old object from the cache.
									_fieldLastDownloadRecipeData1.RemoveFromSubObjectCacheAndSetParentNull();
								}

								if (value != null)
								{
										// The service is told the new child's OID first. Only when
										// that call returns are the old value recorded and the
										// field changed, so a call that throws leaves the field as
										// it was.
										GetChannel().set_LastDownloadRecipeData1(OID, ParentId, ServerObjectId, value.OID);

										// The old child, possibly null, is recorded against this
										// property id. IUndo.Undo later receives it as the value
										// to restore.
										RollbackManager.Set(_fieldLastDownloadRecipeData1, PropertyId.DownloadData_LastDownloadRecipeData1, this);
										_fieldLastDownloadRecipeData1 = value;

									// The new child is given this object as parent and added to
									// this object's sub-object cache, the reverse of the detach
									// done for the old child.
									_fieldLastDownloadRecipeData1.SetParent(this, false);

									// Add the new object to the cache.
									_fieldLastDownloadRecipeData1.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									// Clearing the slot sends a null OID to the service before the
									// rollback record and the field are updated.
									GetChannel().set_LastDownloadRecipeData1(OID, ParentId, ServerObjectId, null);

									RollbackManager.Set(_fieldLastDownloadRecipeData1, PropertyId.DownloadData_LastDownloadRecipeData1, this);
									_fieldLastDownloadRecipeData1 = null;
								}

								// Success marks the service alive and ends the retries, so the set
								// is sent once per successful pass.
								this.SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("DownloadData:ProxyBiz.LastDownloadRecipeData LastDownloadRecipeData1: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion



		#region LastDownloadRecipeData2

		/// <summary>
		/// Holds Recipe Data for conveyor 2
		/// </summary>
		[Documentation("Holds Recipe Data for conveyor 2")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[PropertyStereoType(PropertyType.Aggregate)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadRecipeData LastDownloadRecipeData2
		{
			get
			{
				return _fieldLastDownloadRecipeData2;
			}
			set
			{
				// Same setter flow as LastDownloadRecipeData1, using the second slot's channel
				// method and property id.
				if (_fieldLastDownloadRecipeData2 != null && _fieldLastDownloadRecipeData2.Equals(value))
				{
					return;
				}
				this.ValidateObjectSessionInstances(value);

				using(TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
					for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
							}
							else
							{
								// A different instance replacing the current one is detached from
								// the cache before the remote set.
								if (_fieldLastDownloadRecipeData2 != null && !ReferenceEquals(value, _fieldLastDownloadRecipeData2))
								{
									// The current object has been replaced with a new object.
									// Remove old object from the cache.
									_fieldLastDownloadRecipeData2.RemoveFromSubObjectCacheAndSetParentNull();
								}

								if (value != null)
								{
										// Remote set first, then the rollback record of the old
										// value, then the field assignment.
										GetChannel().set_LastDownloadRecipeData2(OID, ParentId, ServerObjectId, value.OID);

										RollbackManager.Set(_fieldLastDownloadRecipeData2, PropertyId.DownloadData_LastDownloadRecipeData2, this);
										_fieldLastDownloadRecipeData2 = value;

									_fieldLastDownloadRecipeData2.SetParent(this, false);

									// Add the new object to the cache.
									_fieldLastDownloadRecipeData2.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									// A null value clears the slot on the server and records the
									// old child for undo.
									GetChannel().set_LastDownloadRecipeData2(OID, ParentId, ServerObjectId, null);

									RollbackManager.Set(_fieldLastDownloadRecipeData2, PropertyId.DownloadData_LastDownloadRecipeData2, this);
									_fieldLastDownloadRecipeData2 = null;
								}

								this.SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("DownloadData:ProxyBiz.LastDownloadRecipeData LastDownloadRecipeData2: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion



		#region LastDownloadSetupData

		/// <summary>
		/// Holds Setup Data.
		/// </summary>
		[Documentation("Holds Setup Data.")]
		[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
		[PropertyStereoType(PropertyType.Aggregate)]
		[Model(true)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.LastDownloadSetupData LastDownloadSetupData
		{
			get
			{
				return _fieldLastDownloadSetupData;
			}
			set
			{
				// Same setter flow as the recipe slots, for the setup child.
				if (_fieldLastDownloadSetupData != null && _fieldLastDownloadSetupData.Equals(value))
				{
					return;
				}
				this.ValidateObjectSessionInstances(value);

				using(TransactionScope scope = new TransactionScope(this.SessionInstance))
				{
					for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
							}
							else
							{
								// Detach of a replaced setup child happens before the service
								// call, as in the other setters.
								if (_fieldLastDownloadSetupData != null && !ReferenceEquals(value, _fieldLastDownloadSetupData))
								{
									// The current object has been replaced with a new object.
									// Remove old object from the cache.
									_fieldLastDownloadSetupData.RemoveFromSubObjectCacheAndSetParentNull();
								}

								if (value != null)
								{
										// The order is the same as in the other setters: service
										// first, then RollbackManager.Set with the old value, then
										// the field.
										GetChannel().set_LastDownloadSetupData(OID, ParentId, ServerObjectId, value.OID);

										RollbackManager.Set(_fieldLastDownloadSetupData, PropertyId.DownloadData_LastDownloadSetupData, this);
										_fieldLastDownloadSetupData = value;

									_fieldLastDownloadSetupData.SetParent(this, false);

									// Add the new object to the cache.
									_fieldLastDownloadSetupData.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									// Setting null clears the setup slot remotely and records the
									// previous child.
									GetChannel().set_LastDownloadSetupData(OID, ParentId, ServerObjectId, null);

									RollbackManager.Set(_fieldLastDownloadSetupData, PropertyId.DownloadData_LastDownloadSetupData, this);
									_fieldLastDownloadSetupData = null;
								}

								this.SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("DownloadData:ProxyBiz.LastDownloadSetupData LastDownloadSetupData: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					scope.Commit();
				}
			}
		}

		#endregion


		#endregion


		/// <summary>
		/// Occurs when an Association object on the server has been updated.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData.OnUpdatedAssociation()");
			}
			// Tells the service that this object's association changed, sending the stored _aid.
			// The same retry pattern is used, with no transaction scope.
			for (int i = 0; i < this.SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!this.SessionInstance.IsServiceAlive && !this.SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(this.SessionInstance, ref i);
					}
					else
					{
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)this._aid);
						this.SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ex, this.SessionInstance);
				}
				catch(Exception ex)
				{
					Logger.DoLog("DownloadData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IDownloadData GetChannel()
		{
			// A channel is looked up on every call by the interface name and this object's
			// session, so the session decides which service instance the calls reach.
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IDownloadData>("IDownloadData", this.SessionInstance);
		}

		object IProxy.GetProxy()
		{
			// IProxy exposes the same session-specific service channel that this class uses
			// internally.
			return this.GetChannel();
		}


		#region Notification Methods

		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The notification's integer association id chooses the slot. Ids that do not match
			// any of the three slots go to the custom hook.
			switch ((AssociationId)notificationCreate.AID_Int)
			{
				case AssociationId.DownloadData_m_spLastDownloadRecipeData1:
					// A create notification fills a slot only when the slot is empty or holds a
					// child with OID 0. A slot that already holds a child with OID 40 is left as
					// it is.
					if (_fieldLastDownloadRecipeData1 == null || _fieldLastDownloadRecipeData1.OID == 0)
					{
						_fieldLastDownloadRecipeData1 = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LastDownloadRecipeData>(this.SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.DownloadData_m_spLastDownloadRecipeData2:
					if (_fieldLastDownloadRecipeData2 == null || _fieldLastDownloadRecipeData2.OID == 0)
					{
						_fieldLastDownloadRecipeData2 = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LastDownloadRecipeData>(this.SessionInstance, notificationCreate, this);
					}
					break;
				case AssociationId.DownloadData_m_spLastDownloadSetupData:
					if (_fieldLastDownloadSetupData == null || _fieldLastDownloadSetupData.OID == 0)
					{
						// The setup slot follows the same fill-only-if-empty rule, creating a
						// LastDownloadSetupData proxy.
						_fieldLastDownloadSetupData = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<LastDownloadSetupData>(this.SessionInstance, notificationCreate, this);
					}
					break;
				default:
					this.OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// The slots are checked in order: recipe 1, recipe 2, setup. The first child whose OID
		/// matches is removed from ServerParentNamed when that parent exists, its slot is cleared,
		/// and true is returned. For example, deleting OID 71 when only the setup child has OID 71
		/// clears that slot only. When nothing matches, the custom hook's result is returned.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldLastDownloadRecipeData1 != null)
			{
				if (_fieldLastDownloadRecipeData1.OID == nDeleteSubObjectOid)
				{
					if (this.ServerParentNamed != null)
					{
						this.ServerParentNamed.RemoveSubObject(_fieldLastDownloadRecipeData1);
					}
					_fieldLastDownloadRecipeData1 = null;
					return true;
				}
			}

			if (_fieldLastDownloadRecipeData2 != null)
			{
				if (_fieldLastDownloadRecipeData2.OID == nDeleteSubObjectOid)
				{
					if (this.ServerParentNamed != null)
					{
						this.ServerParentNamed.RemoveSubObject(_fieldLastDownloadRecipeData2);
					}
					_fieldLastDownloadRecipeData2 = null;
					return true;
				}
			}

			if (_fieldLastDownloadSetupData != null)
			{
				if (_fieldLastDownloadSetupData.OID == nDeleteSubObjectOid)
				{
					if (this.ServerParentNamed != null)
					{
						this.ServerParentNamed.RemoveSubObject(_fieldLastDownloadSetupData);
					}
					_fieldLastDownloadSetupData = null;
					return true;
				}
			}

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are applied in the order they arrive, and each one names one property
			// together with a version.
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
			{
				int version = notificationUpdatePacket.Version;

				PropertyId id = (PropertyId)notificationUpdatePacket.PropertyId_Int;

				switch(id)
				{
					case PropertyId.DownloadData_LastDownloadRecipeData1:
						// NewValue is cast through object to the child type. SetVersionAndUpdate
						// receives the field by reference, so it can replace the child directly
						// according to the packet's version.
						this.SetVersionAndUpdate<LastDownloadRecipeData>(PropertyId.DownloadData_LastDownloadRecipeData1, version, ref _fieldLastDownloadRecipeData1, (LastDownloadRecipeData)(object)notificationUpdatePacket.NewValue);
						break;
					case PropertyId.DownloadData_LastDownloadRecipeData2:
						this.SetVersionAndUpdate<LastDownloadRecipeData>(PropertyId.DownloadData_LastDownloadRecipeData2, version, ref _fieldLastDownloadRecipeData2, (LastDownloadRecipeData)(object)notificationUpdatePacket.NewValue);
						break;
					case PropertyId.DownloadData_LastDownloadSetupData:
						this.SetVersionAndUpdate<LastDownloadSetupData>(PropertyId.DownloadData_LastDownloadSetupData, version, ref _fieldLastDownloadSetupData, (LastDownloadSetupData)(object)notificationUpdatePacket.NewValue);
						break;
					default:
						// Property ids that do not belong to the three child slots go to the
						// custom update hook.
						OnCustomProcessUpdateNotification(notificationUpdatePacket);
						break;
				}
			}
		}

		#endregion


		/// <summary>
		/// Wraps InternalFindObject with logging. The start message is written only when debug
		/// logging is on, but the found or not-found result is always logged from finally.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject objRet = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData[{1}]:FindObject({0})", nOid, this.OID);
			}
			try
			{
				objRet = InternalFindObject(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objRet != null)
				{
					Logger.DoLog("DownloadData[{2}].FindObject({0}) found object type: {1}", nOid, objRet.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("DownloadData[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}

			return objRet;
		}

		/// <summary>
		/// Same wrapper as FindObject, but around the deep search.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject objRet = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData[{1}]:FindObjectDeep({0})", nOid, this.OID);
			}
			try
			{
				objRet = InternalFindObjectDeep(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objRet != null)
				{
					Logger.DoLog("DownloadData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objRet.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("DownloadData[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}

			return objRet;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The null check runs before any logging, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The logged count is the total number of entries in the dictionary, including
				// entries the caller had already put there.
				Logger.DoLog("DownloadData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Collects this object and its eligible children into the caller's list through
		/// InternalGetChildSubObjects; a null list is rejected first.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Wraps InternalFindServerObject with logging. Unlike FindObject, the search does not
		/// compare this object's own id.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject objRet = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			}
			try
			{
				objRet = InternalFindServerObject(nServerObjectId);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objRet != null)
				{
					Logger.DoLog("DownloadData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objRet.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("DownloadData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}

			return objRet;
		}

		/// <summary>
		/// Wraps InternalIsReferencedInHierarchy and always logs the returned flag.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bRet = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting DownloadData[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}
			try
			{
				bRet = InternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("DownloadData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, this.OID);
			}

			return bRet;
		}


		#region IUndo

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first UndoProperty in the operation is read. Its Value holds the property
			// value to restore, and it is overwritten with the value being replaced.
			UndoProperty up = operation[0];
			PropertyId pId = up.Id;
			object origValue = up.Value;
			// Undo works as a swap. If the field holds A and the stored value is B, the field
			// becomes B and A is written back into the operation, so applying the same operation
			// again restores A.
			switch (pId)
			{
				case PropertyId.DownloadData_LastDownloadRecipeData1:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + pId + "]" + " Value ] [" + this._fieldLastDownloadRecipeData1 + "] Orig Value = [" + origValue + "].", "Undo");
					// A current child that is a different instance from the restored one is
					// detached from the cache and its parent, as the setter does.
					if (_fieldLastDownloadRecipeData1 != null && !ReferenceEquals(_fieldLastDownloadRecipeData1, (LastDownloadRecipeData)origValue))
					{
						// The current object has been replaced with a new object.
						// Remove old object from the cache.
						_fieldLastDownloadRecipeData1.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object objLastDownloadRecipeData1 = _fieldLastDownloadRecipeData1;
					_fieldLastDownloadRecipeData1 = (LastDownloadRecipeData)origValue;

					if (_fieldLastDownloadRecipeData1 != null)
					{
						// The restored child, when not null, is parented to this object and cached
						// again. Unlike the setter, no service call is made here.
						_fieldLastDownloadRecipeData1.SetParent(this, false);

						// Add the new object to the cache.
						_fieldLastDownloadRecipeData1.AddToServerObjectSubObjectCache(this);
					}
					// origValue now holds the replaced value; it is stored back into the operation.
					origValue = objLastDownloadRecipeData1;
					break;
				case PropertyId.DownloadData_LastDownloadRecipeData2:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + pId + "]" + " Value ] [" + this._fieldLastDownloadRecipeData2 + "] Orig Value = [" + origValue + "].", "Undo");
					// Same swap for the second recipe slot.
					if (_fieldLastDownloadRecipeData2 != null && !ReferenceEquals(_fieldLastDownloadRecipeData2, (LastDownloadRecipeData)origValue))
					{
						// The current object has been replaced with a new object.
						// Remove old object from the cache.
						_fieldLastDownloadRecipeData2.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object objLastDownloadRecipeData2 = _fieldLastDownloadRecipeData2;
					_fieldLastDownloadRecipeData2 = (LastDownloadRecipeData)origValue;

					if (_fieldLastDownloadRecipeData2 != null)
					{
						_fieldLastDownloadRecipeData2.SetParent(this, false);

						// Add the new object to the cache.
						_fieldLastDownloadRecipeData2.AddToServerObjectSubObjectCache(this);
					}
					// The replaced second-slot child goes back into the operation for a possible
					// later swap.
					origValue = objLastDownloadRecipeData2;
					break;
				case PropertyId.DownloadData_LastDownloadSetupData:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + pId + "]" + " Value ] [" + this._fieldLastDownloadSetupData + "] Orig Value = [" + origValue + "].", "Undo");
					// Same swap for the setup slot.
					if (_fieldLastDownloadSetupData != null && !ReferenceEquals(_fieldLastDownloadSetupData, (LastDownloadSetupData)origValue))
					{
						// The current object has been replaced with a new object.
						// Remove old object from the cache.
						_fieldLastDownloadSetupData.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object objLastDownloadSetupData = _fieldLastDownloadSetupData;
					_fieldLastDownloadSetupData = (LastDownloadSetupData)origValue;

					if (_fieldLastDownloadSetupData != null)
					{
						_fieldLastDownloadSetupData.SetParent(this, false);

						// Add the new object to the cache.
						_fieldLastDownloadSetupData.AddToServerObjectSubObjectCache(this);
					}
					// The replaced setup child goes back into the operation.
					origValue = objLastDownloadSetupData;
					break;
					default:
					// Property ids that do not belong to the three slots are undone by the custom
					// hook, which returns the value to store back.
					origValue = this.OnCustomUndo(pId, origValue);
					break;
			}
			up.Value = origValue;
		}

		#endregion


		#region Internal Find Methods

		/// <summary>
		/// Search order is fixed: this object's own OID first, then each child in turn, the child's
		/// own search before its OID, and finally the custom hook. The first match wins.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// If we are looking for ourselves - return this.
				if (this.OID == nOid)
				{
					return this;
				}

				IObject objRet = null;

				if (_fieldLastDownloadRecipeData1 != null)
				{
					// The child's own search runs before its OID is compared, so a child that does
					// not report itself is still found by the OID check that follows.
					objRet = _fieldLastDownloadRecipeData1.InternalFindObject(nOid);
					if (objRet != null)
					{
						return objRet;
					}
					else if (_fieldLastDownloadRecipeData1.OID == nOid)
					{
						return _fieldLastDownloadRecipeData1;
					}
				}

				if (_fieldLastDownloadRecipeData2 != null)
				{
					objRet = _fieldLastDownloadRecipeData2.InternalFindObject(nOid);
					if (objRet != null)
					{
						return objRet;
					}
					else if (_fieldLastDownloadRecipeData2.OID == nOid)
					{
						return _fieldLastDownloadRecipeData2;
					}
				}

				if (_fieldLastDownloadSetupData != null)
				{
					objRet = _fieldLastDownloadSetupData.InternalFindObject(nOid);
					if (objRet != null)
					{
						return objRet;
					}
					else if (_fieldLastDownloadSetupData.OID == nOid)
					{
						return _fieldLastDownloadSetupData;
					}
				}

				// When no child matches, the custom hook decides the result, which may be null.
				objRet = OnInternalFindObject(nOid);
				return objRet;
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but each child runs its deep search.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject objRet = null;

				// If we are looking for ourselves - return this.
				if (this.OID == nOid)
				{
					return this;
				}

				if (_fieldLastDownloadRecipeData1 != null)
				{
					objRet = _fieldLastDownloadRecipeData1.InternalFindObjectDeep(nOid);
					if (objRet != null)
					{
						return objRet;
					}
					else if (_fieldLastDownloadRecipeData1.OID == nOid)
					{
						return _fieldLastDownloadRecipeData1;
					}
				}

				if (_fieldLastDownloadRecipeData2 != null)
				{
					objRet = _fieldLastDownloadRecipeData2.InternalFindObjectDeep(nOid);
					if (objRet != null)
					{
						return objRet;
					}
					else if (_fieldLastDownloadRecipeData2.OID == nOid)
					{
						return _fieldLastDownloadRecipeData2;
					}
				}

				if (_fieldLastDownloadSetupData != null)
				{
					objRet = _fieldLastDownloadSetupData.InternalFindObjectDeep(nOid);
					if (objRet != null)
					{
						return objRet;
					}
					else if (_fieldLastDownloadSetupData.OID == nOid)
					{
						return _fieldLastDownloadSetupData;
					}
				}

				// The deep-search hook is consulted only after all three children fail.
				objRet = OnInternalFindObjectDeep(nOid);
				return objRet;
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Only the children's server-object searches are asked, in slot order, then the hook.
		/// Neither this object nor the child OIDs are compared with the id.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject objRet = null;

				if (_fieldLastDownloadRecipeData1 != null)
				{
					objRet = _fieldLastDownloadRecipeData1.InternalFindServerObject(nServerObjectId);
					if (objRet != null)
					{
						return objRet;
					}
				}

				if (_fieldLastDownloadRecipeData2 != null)
				{
					objRet = _fieldLastDownloadRecipeData2.InternalFindServerObject(nServerObjectId);
					if (objRet != null)
					{
						return objRet;
					}
				}

				if (_fieldLastDownloadSetupData != null)
				{
					objRet = _fieldLastDownloadSetupData.InternalFindServerObject(nServerObjectId);
					if (objRet != null)
					{
						return objRet;
					}
				}

				objRet = OnInternalFindServerObject(nServerObjectId);
				return objRet;
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised once, and the same value goes to all three children. For
				// example, a call at level 2 passes level 3 to each child.
				nHierarchyLevel++;

				// Children that are resource objects are skipped, so their server objects are not
				// collected through this object.
				if (_fieldLastDownloadRecipeData1 != null && !_fieldLastDownloadRecipeData1.IsResourceObject)
				{
					_fieldLastDownloadRecipeData1.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldLastDownloadRecipeData2 != null && !_fieldLastDownloadRecipeData2.IsResourceObject)
				{
					_fieldLastDownloadRecipeData2.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldLastDownloadSetupData != null && !_fieldLastDownloadSetupData.IsResourceObject)
				{
					_fieldLastDownloadSetupData.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// The hook receives the same raised level as the children.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so the list is in pre-order.
				childObjects.Add(this);
				// Resource children and named children are not walked into; only plain owned
				// sub-objects are added.
				if (_fieldLastDownloadRecipeData1 != null && !_fieldLastDownloadRecipeData1.IsResourceObject && !_fieldLastDownloadRecipeData1.IsNamedObject)
				{
					_fieldLastDownloadRecipeData1.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldLastDownloadRecipeData2 != null && !_fieldLastDownloadRecipeData2.IsResourceObject && !_fieldLastDownloadRecipeData2.IsNamedObject)
				{
					_fieldLastDownloadRecipeData2.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldLastDownloadSetupData != null && !_fieldLastDownloadSetupData.IsResourceObject && !_fieldLastDownloadSetupData.IsNamedObject)
				{
					_fieldLastDownloadSetupData.InternalGetChildSubObjects(childObjects);
				}
				// The custom hook runs after the three slots and can add further objects to the
				// list.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns true when nOid is this object, appears in a child's hierarchy, or is a child's
		/// own OID. Children are checked in slot order before the hook is asked.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// If we are looking for ourselves - return true.
				if (this.OID == nOid)
				{
					return true;
				}

				if (_fieldLastDownloadRecipeData1 != null)
				{
					if (_fieldLastDownloadRecipeData1.InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldLastDownloadRecipeData1.OID == nOid) return true;
				}

				if (_fieldLastDownloadRecipeData2 != null)
				{
					if (_fieldLastDownloadRecipeData2.InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldLastDownloadRecipeData2.OID == nOid) return true;
				}

				if (_fieldLastDownloadSetupData != null)
				{
					if (_fieldLastDownloadSetupData.InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldLastDownloadSetupData.OID == nOid) return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("DownloadData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		#endregion


	}

}
