/*
 * Client-side proxy for a vision-system object that lives on a remote service. Each constructor,
 * reload, property access and association change calls a service channel requested from
 * SessionManager. These calls sit in a retry loop that first checks session liveness and sends
 * communication and socket errors to ReliableChannelHelper. Server data flows through LoadData,
 * which maps temporary negative OIDs, registers the object in the session's ObjectCache and stores
 * only the OID of the linked StaticVisionSystem; the StaticVisionSystem getter then resolves the
 * instance lazily from cache or server. Writes run inside a TransactionScope and record old values
 * with RollbackManager, and IUndo.Undo later swaps those values back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects {
	/// <summary>
	/// Serializable; OnDeserialization below binds the object to a session, cache and parents once
	/// the object graph has been rebuilt.
	/// </summary>
	[Serializable]
	public sealed class VisionSystem : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo {
		/// <summary>
		/// Cached instance of the linked StaticVisionSystem; null means it has not been resolved or
		/// no link exists, and LoadData resets it to null so the getter resolves it again.
		/// </summary>
		private StaticVisionSystem _fieldStaticVisionSystem;
		/// <summary>
		/// Holds only the OID of the linked StaticVisionSystem; the getter uses its IsLoaded and
		/// IsEmpty flags to choose between a cache lookup and a server call, and the setter writes
		/// 0 into it when the link is cleared.
		/// </summary>
		private readonly Coupler _fieldStaticVisionSystemId = new Coupler();

		/// <summary>
		/// Creates a new server-side object with its StaticVisionSystem link preset; the session
		/// comes from the parameterless base constructor, and the link is sent only as an OID, left
		/// unset when objStaticVisionSystem is null.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VisionSystem(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VisionSystem(StaticVisionSystem objStaticVisionSystem) : base() {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem(objStaticVisionSystem==null?0:objStaticVisionSystem.OID)");
			}

			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
				// The loop has no increment clause: nRetryCount advances only through the ref
				// argument given to ForceCheckAlive and HandleCommunicationError. If it reaches
				// MaxNumberOfRetryAttempts, the loop ends without LoadData and execution still
				// reaches Commit.
				for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
					try {
						// While the service is marked dead and the session is not initializing, no
						// call is made; ForceCheckAlive is asked to probe instead, and the loop
						// then re-evaluates.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							continue;
						}

						Contracts.Data.Business.Objects.VisionSystem _data = new Contracts.Data.Business.Objects.VisionSystem();

						if (objStaticVisionSystem != null) {
							_data.StaticVisionSystem = objStaticVisionSystem.OID;
						}

						// CreateWithInitialData returns the server's copy, whose OID LoadData maps
						// and registers; IsServiceAlive is set only after both succeed.
						LoadData(GetChannel().CreateWithInitialData(_data));
						SessionInstance.IsServiceAlive = true;
						break;
					} catch (System.ServiceModel.CommunicationException e) {
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
					} catch (System.Net.Sockets.SocketException e) {
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
					} catch (Exception e) {
						Logger.DoLog("VisionSystem(ProxyBiz.StaticVisionSystem objStaticVisionSystem): Got exception!", Logger.LogLevel.ERROR, e);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Same as the obsolete overload but bound to an explicit session, which every later
		/// SessionInstance access uses.
		/// </summary>
		public VisionSystem(StaticVisionSystem objStaticVisionSystem, Session session) : base(session) {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem(objStaticVisionSystem==null?0:objStaticVisionSystem.OID)");
			}

			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
				for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
					try {
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							continue;
						}

						Contracts.Data.Business.Objects.VisionSystem _data = new Contracts.Data.Business.Objects.VisionSystem();

						if (objStaticVisionSystem != null) {
							_data.StaticVisionSystem = objStaticVisionSystem.OID;
						}

						LoadData(GetChannel().CreateWithInitialData(_data));
						SessionInstance.IsServiceAlive = true;
						break;
					} catch (System.ServiceModel.CommunicationException e) {
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
					} catch (System.Net.Sockets.SocketException e) {
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
					} catch (Exception e) {
						Logger.DoLog("VisionSystem(ProxyBiz.StaticVisionSystem objStaticVisionSystem, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Binds the object to the initializing session, re-registers resource objects in the
		/// static cache under their OID and restores parent links. The _session check covers the
		/// case where no initializing session is set.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender) {
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if(_session != null && IsResourceObject) _session.ObjectCache.AddStaticNonServer(OID, this);
			SetParentsAfterDeserialization();

		}

		/// <summary>
		/// Creates an empty server-side object without a TransactionScope; on success, return
		/// leaves both the loop and the constructor.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VisionSystem(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VisionSystem() : base() {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem()");
			}

			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
				try {
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return;
				} catch (System.ServiceModel.CommunicationException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (System.Net.Sockets.SocketException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (Exception e) {
					Logger.DoLog("VisionSystem(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Session-bound form of the empty creation; like the parameterless one it opens no
		/// transaction.
		/// </summary>
		public VisionSystem(Session session) : base(session) {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem()");
			}

			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
				try {
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					return;
				} catch (System.ServiceModel.CommunicationException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (System.Net.Sockets.SocketException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (Exception e) {
					Logger.DoLog("VisionSystem(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps server data that already exists under parent and registers it in the parent's
		/// sub-object cache; no server call is made.
		/// </summary>
		internal VisionSystem(Contracts.Data.Business.Objects.VisionSystem data, IObject parent, Session session) : base(session) {
			SetParent(parent, true);

			LoadData(data);

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as above but with an association id, which is stored after LoadData and later sent
		/// by OnUpdatedAssociation.
		/// </summary>
		internal VisionSystem(Contracts.Data.Business.Objects.VisionSystem data, IObject parent, AssociationId aid, Session session) : base(session) {
			SetParent(parent, false);

			LoadData(data);
			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Built from a create notification: no contract is loaded, only the embedded update
		/// packets are applied, and the object is then marked loaded.
		/// </summary>
		internal VisionSystem(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate) {
			SetParent(parent, false);
			UpdateObjectType(ObjectType.VisionSystem);

			if (notificationCreate.NotificationUpdate != null) {
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an object with only its type and association id; IsLoaded is set true without
		/// any data from the server.
		/// </summary>
		internal VisionSystem(IObject parent, AssociationId aid, Session session) : base(session) {
			SetParent(parent, false);
			UpdateObjectType(ObjectType.VisionSystem);
			_aid = aid;

			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Accepts a base-typed contract; anything that is not a VisionSystem contract is ignored
		/// without error.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data) {
			Contracts.Data.Business.Objects.VisionSystem _data = data as Contracts.Data.Business.Objects.VisionSystem;

			if (_data != null) {
				LoadData(_data);
			}
		}

		/// <summary>
		/// Copies a server contract into this proxy under LockObject. A resource object that is
		/// already loaded is never overwritten. IsLoaded stays false until the end, so the object
		/// is marked incomplete while its fields change.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.VisionSystem data) {
			lock (LockObject) {
				if (IsLoaded && IsResourceObject) return;

				Logger.DoLog("Loading VisionSystem with OID: {0}", data.OID);
				IsLoaded = false;

				// Negative OIDs are temporary; if the session has mapped one to a server OID, that
				// value replaces it, e.g. -5 becomes whatever MapOids[-5] holds, while an unmapped
				// -5 is kept.
				if (data.OID < 0) {
					if (SessionInstance.MapOids.ContainsKey(data.OID)) {
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);

				// Registered before base.LoadData and before the link is set, so the object is
				// already in the cache for the rest of the load.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);

				// Only the link's OID is stored; clearing the cached instance makes the next
				// StaticVisionSystem read resolve it against the new OID.
				_fieldStaticVisionSystemId.SetOID(data.StaticVisionSystem, SessionInstance);

				_fieldStaticVisionSystem = null;

				// Resource objects are also kept in the static cache, the same registration
				// OnDeserialization repeats.
				if(IsResourceObject) {
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				UpdateObjectType(ObjectType.VisionSystem);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches the current server state by OID, parent id and server object id and passes it
		/// through LoadData. For a loaded resource object LoadData returns early, so the reload
		/// changes nothing locally.
		/// </summary>
		public override void Reload() {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem.Reload()");
			}

			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
				try {
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						continue;
					}

					Contracts.Data.Business.Objects.VisionSystem data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					return;
				} catch (System.ServiceModel.CommunicationException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (System.Net.Sockets.SocketException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (Exception e) {
					Logger.DoLog("VisionSystem.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Link to the StaticVisionSystem, resolved on first read and replaced through the server
		/// on write.
		/// </summary>
		[Model(true)]
		public StaticVisionSystem StaticVisionSystem {
			// Resolution order: the cached instance, then the ObjectCache entry for the stored
			// OID, then a server fetch when the OID is empty or the cache has no entry. A null
			// from the server leaves the property null.
			get {
				for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
					try {
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							continue;
						}
						
						// break inside try leaves the retry loop, so a cached value is returned
						// without contacting the service.
						if(_fieldStaticVisionSystem != null) break;

						if (_fieldStaticVisionSystemId.IsLoaded) {
							_fieldStaticVisionSystem = SessionInstance.ObjectCache.GetSubObject<StaticVisionSystem>(_fieldStaticVisionSystemId.OID, false);
						}

						// The server is asked whenever no instance was found, even if an OID is
						// stored, e.g. an OID of 12 that is no longer in the cache.
						if (_fieldStaticVisionSystemId.IsEmpty || _fieldStaticVisionSystem == null) {
							Contracts.Data.Business.Objects.StaticVisionSystem data = GetChannel().get_StaticVisionSystemNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							if (data != null) {
								_fieldStaticVisionSystemId.SetOID(data.OID, SessionInstance);

								_fieldStaticVisionSystem = ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.StaticVisionSystem, StaticVisionSystem>(SessionInstance, data, this, ServerParentNamed);
							}
						}
						break;
					} catch (System.ServiceModel.CommunicationException e) {
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
					} catch (System.Net.Sockets.SocketException e) {
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
					} catch (Exception e) {
						Logger.DoLog("VisionSystem:ProxyBiz.StaticVisionSystem StaticVisionSystem: Got exception!", Logger.LogLevel.ERROR, e);
						throw;
					}
				}
				
				return _fieldStaticVisionSystem;
			}
			set {
				// No-op when the same instance is assigned again, or when null is assigned and no
				// OID has been loaded. Equals is called on the current instance, so the comparison
				// follows StaticVisionSystem's equality.
				if ((_fieldStaticVisionSystem != null && _fieldStaticVisionSystem.Equals(value)) || (!_fieldStaticVisionSystemId.IsLoaded && value == null)) {
					return;				}

				// Called before the transaction opens and before any server call.
				ValidateObjectSessionInstances(value);
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) {
					for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
						try {
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
								continue;
							}

							// Resolves the old link for undo before the server changes it.
							_fieldStaticVisionSystem = StaticVisionSystem;
							if (value != null) {
								// The server is updated first; the local OID, the rollback entry
								// for the old instance and the cached field change only if that
								// call does not throw.
								GetChannel().set_StaticVisionSystemRef(OID, ParentId, ServerObjectId, value.OID);

								_fieldStaticVisionSystemId.SetOID(value.OID, SessionInstance);

								RollbackManager.Set(_fieldStaticVisionSystem, PropertyId.VisionSystem_StaticVisionSystem, this);

								_fieldStaticVisionSystem = value;
							} else {
								// Clearing the link: the server value is set to null and the
								// stored OID becomes 0. The old instance is recorded for rollback
								// before it is removed from the named server parent.
								GetChannel().set_StaticVisionSystem(OID, ParentId, ServerObjectId, null);

								_fieldStaticVisionSystemId.SetOID(0, SessionInstance);

								RollbackManager.Set(_fieldStaticVisionSystem, PropertyId.VisionSystem_StaticVisionSystem, this);

								if (ServerParentNamed != null) {
									ServerParentNamed.RemoveSubObject(_fieldStaticVisionSystem);
								}

								_fieldStaticVisionSystem = null;

							}
							SessionInstance.IsServiceAlive = true;
							break;
						} catch (System.ServiceModel.CommunicationException e) {
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
						} catch (System.Net.Sockets.SocketException e) {
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
						} catch (Exception e) {
							Logger.DoLog("VisionSystem:ProxyBiz.StaticVisionSystem StaticVisionSystem: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					}
					// Commit is also reached when the retry limit runs out without a successful
					// call.
					transactionScope.Commit();
				}
				
			}
		}

		/// <summary>
		/// Tells the server that _aid changed for this object, using the same retry pattern as the
		/// other calls.
		/// </summary>
		protected override void OnUpdatedAssociation() {
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem.OnUpdatedAssociation()");
			}

			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; ) {
				try {
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) {
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						continue;
					}

					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int) _aid);
					SessionInstance.IsServiceAlive = true;
					return;
				} catch (System.ServiceModel.CommunicationException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (System.Net.Sockets.SocketException e) {
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, SessionInstance);
				} catch (Exception e) {
					Logger.DoLog("VisionSystem.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// The channel is requested from SessionManager under the key IVisionSystem for this
		/// session on every call; this object keeps no reference to it.
		/// </summary>
		private Contracts.Service.Business.Objects.IVisionSystem GetChannel() {
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.IVisionSystem>("IVisionSystem",SessionInstance);
		}

		/// <summary>
		/// Exposes the same service channel that this object's own calls use.
		/// </summary>
		object IProxy.GetProxy() {
			return GetChannel();
		}

		/// <summary>
		/// Create notifications for children are handled entirely by
		/// OnCustomProcessCreateNotification.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate) {
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;


			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Applies each packet in order. Only the StaticVisionSystem property is handled here, with
		/// NewValue taken as the new OID; every other property id goes to
		/// OnCustomProcessUpdateNotification.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate) {
			foreach (var packet in notificationUpdate.Packets) {
				int nVersion = packet.Version;
				PropertyId pid = (PropertyId) packet.PropertyId_Int;


				switch (pid) {
					// SetVersionAndUpdateReference receives the cached field by ref, the coupler
					// that holds the OID, and the packet's version.
					case PropertyId.VisionSystem_StaticVisionSystem:									this.SetVersionAndUpdateReference<StaticVisionSystem>(PropertyId.VisionSystem_StaticVisionSystem, nVersion, ref _fieldStaticVisionSystem, _fieldStaticVisionSystemId, (int) packet.NewValue );
					break;
					default:              OnCustomProcessUpdateNotification(packet);
					break;
				}
			}
		}

		/// <summary>
		/// Logs the result in finally, so a hit, a miss and an exception each leave a log entry;
		/// exceptions are rethrown after their own error log.
		/// </summary>
		public override IObject FindObject(int nOid) {
			IObject ret = null;

			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem[{1}]:FindObject({0})", nOid, OID);
			}

			try {
				ret = InternalFindObject(nOid);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			} finally {
				if (ret != null) {
					Logger.DoLog("VisionSystem[{2}].FindObject({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
				} else {
					Logger.DoLog("VisionSystem[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return ret;
		}

		/// <summary>
		/// Same logging wrapper as FindObject, around the deep search.
		/// </summary>
		public override IObject FindObjectDeep(int nOid) {
			IObject ret = null;

			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try {
				ret = InternalFindObjectDeep(nOid);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			} finally {
				if (ret != null) {
					Logger.DoLog("VisionSystem[{2}].FindObjectDeep({0}) found object type: {1}", nOid, ret.GetType().Name, OID);
				} else {
					Logger.DoLog("VisionSystem[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return ret;
		}

		/// <summary>
		/// The null check comes before the try because the finally block reads
		/// dictServerObjects.Count.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			} finally {
				Logger.DoLog("VisionSystem[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Collects this object and its sub-objects into childObjects; unlike the find wrappers, it
		/// logs no result.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects) {
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try {
				InternalGetChildSubObjects(childObjects);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Same logging wrapper, searching by server object id instead of OID.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId) {
			IObject ret = null;

			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try {
				ret = InternalFindServerObject(nServerObjectId);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			} finally {
				if (ret != null) {
					Logger.DoLog("VisionSystem[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, ret.GetType().Name, OID);
				} else {
					Logger.DoLog("VisionSystem[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return ret;
		}

		/// <summary>
		/// Returns false unless the internal check finds nOid; false is also what the finally block
		/// logs if that check throws.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid) {
			bool ret = false;

			if (Logger.IsDebugEnabled) {
				Logger.DoLog("Starting VisionSystem[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try {
				ret = InternalIsReferencedInHierarchy(nOid);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			} finally {
				Logger.DoLog("VisionSystem[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, ret, OID);
			}

			return ret;
		}

		/// <summary>
		/// Reverts only the first property of the operation and swaps values: the current link is
		/// written back into property.Value, so applying the same operation again restores it.
		/// </summary>
		void IUndo.Undo(UndoOperation operation) {
			UndoProperty property = operation[0];
			PropertyId id = property.Id;
			Object origValue = property.Value;


			switch (id) {
				case PropertyId.VisionSystem_StaticVisionSystem:				Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldStaticVisionSystem + "] Orig Value = [" + origValue + "]." , "Undo");

				// The current instance is detached from cache and parent only when it is a
				// different object from the one being restored, e.g. undoing a change from A to B
				// detaches B, while an instance equal by reference to the original stays attached.
				if (_fieldStaticVisionSystem != null) {
					if (!ReferenceEquals(_fieldStaticVisionSystem, (StaticVisionSystem) origValue)) {
						_fieldStaticVisionSystem.RemoveFromSubObjectCacheAndSetParentNull();
					}
				}

				object _helperStaticVisionSystem = _fieldStaticVisionSystem;
				_fieldStaticVisionSystem = (StaticVisionSystem) origValue;

				// The restored instance is reattached with this object as parent and added to the
				// sub-object cache; a null original leaves the link empty.
				if (_fieldStaticVisionSystem != null) {
					_fieldStaticVisionSystem.SetParent(this, false);
					_fieldStaticVisionSystem.AddToServerObjectSubObjectCache(this);
				}
				origValue = _helperStaticVisionSystem;
				break;
				// Other property ids go to OnCustomUndo, whose return value is stored back as the
				// swap value.
				default:         origValue = OnCustomUndo(id, origValue);
				break;
			}
			property.Value = origValue;
		}

		/// <summary>
		/// Searches this object, then inside the linked StaticVisionSystem, then the link's own
		/// OID, then the custom hook. Only the cached field is searched, so an unresolved link is
		/// skipped and no server call is made.
		/// </summary>
		public override IObject InternalFindObject(int nOid) {
			try {
				if (OID == nOid) return this;
				IObject retObj = null;


				if (_fieldStaticVisionSystem != null) {
					retObj = ((InternalIObject)_fieldStaticVisionSystem).InternalFindObject(nOid);
					if (retObj != null) return retObj;
					if (_fieldStaticVisionSystem.OID == nOid) return _fieldStaticVisionSystem;
				}
				retObj = OnInternalFindObject(nOid);
				return retObj;
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but descends with the deep search into the link.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid) {
			try {
				IObject retObj = null;
			if (OID == nOid) return this;

				if (_fieldStaticVisionSystem != null) {
					retObj = ((InternalIObject)_fieldStaticVisionSystem).InternalFindObjectDeep(nOid);
					if (retObj != null) return retObj;
					if (_fieldStaticVisionSystem.OID == nOid) return _fieldStaticVisionSystem;
				}
				retObj = OnInternalFindObjectDeep(nOid);
				return retObj;
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Unlike the other searches, this one does not compare this object's own ids; it asks only
		/// the link and then the hook.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId) {
			try {
				IObject retObj = null;

				if (_fieldStaticVisionSystem != null) {
					retObj = ((InternalIObject)_fieldStaticVisionSystem).InternalFindServerObject(nServerObjectId);
					if (retObj != null) return retObj;
				}
				retObj = OnInternalFindServerObject(nServerObjectId);
				return retObj;
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// The level is raised once before descending, so children see nHierarchyLevel + 1, e.g. a
		/// call with 2 passes 3 to both the link and the hook. Resource objects are not descended
		/// into.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects) {
			try {
				nHierarchyLevel++;


				if (_fieldStaticVisionSystem != null && !((IObject)_fieldStaticVisionSystem).IsResourceObject) ((InternalIObject)_fieldStaticVisionSystem).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Adds this object first, then descends into the link unless it is a resource or named
		/// object, then lets the hook add more.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects) {
			try {
				childObjects.Add(this);


				if (_fieldStaticVisionSystem != null && !((IObject)_fieldStaticVisionSystem).IsResourceObject && !((IObject)_fieldStaticVisionSystem).IsNamedObject) ((InternalIObject)_fieldStaticVisionSystem).InternalGetChildSubObjects(childObjects);
				OnInternalGetChildSubObjects(childObjects);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// True when nOid is this object, occurs under the link, is the link itself, or is reported
		/// by the custom hook; checks run in that order and stop at the first hit.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid) {
			try {
			if (OID == nOid) return true;


				if (_fieldStaticVisionSystem != null && ((InternalIObject)_fieldStaticVisionSystem).InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldStaticVisionSystem != null && _fieldStaticVisionSystem.OID == nOid) return true;
				return OnInternalIsReferencedInHierarchy(nOid);
			} catch (Exception e) {
				Logger.DoLog("VisionSystem.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

	}
}
