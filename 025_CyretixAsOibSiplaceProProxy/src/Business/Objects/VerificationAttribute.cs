/*
 * Client-side proxy for a single string value held by a remote service, reached through an
 * IVerificationAttribute channel obtained from the session. Constructors and Reload fetch the
 * remote state and pass it to LoadData, which fixes the OID, fills the local field and registers
 * the object in the session's object cache. The Value setter sends the change first and then
 * records the old text with the RollbackManager, so IUndo.Undo can swap it back. Every remote call
 * runs in the same retry loop, whose counter is changed only by the ReliableChannelHelper calls.
 * Notifications and the find and hierarchy methods update or search this object and pass anything
 * else to the OnCustom and OnInternal hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Serializable so the proxy can pass through .NET serialization; IDeserializationCallback then
	/// reattaches it to a session after deserialization.
	/// </summary>
	[Serializable]
	public sealed class VerificationAttribute : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Local copy of the remote Value. It starts empty to match the DefaultValue attribute and
		/// is rewritten by LoadData, the setter, update notifications and Undo.
		/// </summary>
		private string _fieldValue = "";

		#region Constructors

		/// <summary>
		/// Asks the service to create a new object with strValue as its initial text, inside a
		/// transaction scope that is committed after the loop. A null strValue is not copied, so
		/// the data object keeps whatever Value its own constructor gives it.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VerificationAttribute(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VerificationAttribute(string strValue)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute(strValue)");
			}

			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				// The loop header never increments nRetryCount; only ForceCheckAlive and
				// HandleCommunicationError change it through ref. Attempts therefore stop on
				// success through break, or once the count they maintain reaches
				// MaxNumberOfRetryAttempts. If the count runs out, the loop ends without an
				// exception and the scope is still committed.
				for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// While the service is marked dead and the session is not initializing, no
						// call is made. The helper probes the service and uses up a retry instead.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							// handle the Shared client situation of the service going away.
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							Contracts.Data.Business.Objects.VerificationAttribute initialData = new Contracts.Data.Business.Objects.VerificationAttribute();
							if (strValue != null)
							{
								initialData.Value = strValue;
							}
							// The server's returned data, not initialData, becomes this object's
							// state, and LoadData assigns the OID and caches the object. Marking
							// the service alive afterwards lets later calls skip the probe branch.
							LoadData(GetChannel().CreateWithInitialData(initialData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exCommunication)
					{
						// Communication and socket failures go to the helper, which updates the
						// retry count. Any other exception is logged and rethrown at once, with no
						// retry.
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exCommunication, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("VerificationAttribute(string strValue): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Same sequence as the obsolete constructor, but bound to the given session through the
		/// base constructor. SessionInstance, the channel and the object cache all belong to that
		/// session.
		/// </summary>
		public VerificationAttribute(string strValue, Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute(strValue)");
			}

			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{
				for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							// handle the Shared client situation of the service going away.
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							Contracts.Data.Business.Objects.VerificationAttribute initialData = new Contracts.Data.Business.Objects.VerificationAttribute();
							if (strValue != null)
							{
								initialData.Value = strValue;
							}
							LoadData(GetChannel().CreateWithInitialData(initialData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException exCommunication)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exCommunication, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException exSocket)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exSocket, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("VerificationAttribute(string strValue, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				scope.Commit();
			}
		}

		/// <summary>
		/// Reattaches a deserialized instance to the deserialization session. Resource objects are
		/// registered again in that session's static cache under their OID, and parent links are
		/// restored last.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			this.SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && this.IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(this.OID, this);
			}
			SetParentsAfterDeserialization();
		}

	#endregion
	
		#region Constructors

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VerificationAttribute(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VerificationAttribute()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute()");
			}

			// Creates an empty object on the service with no transaction scope. The loop leaves
			// through return, so nothing runs after a successful call.
			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// handle the Shared client situation of the service going away.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (System.ServiceModel.CommunicationException exCommunication)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exCommunication, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exSocket, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("VerificationAttribute(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Session-bound form of the empty create; the retry rules match the other constructors.
		/// </summary>
		public VerificationAttribute(Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute()");
			}

			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// handle the Shared client situation of the service going away.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (System.ServiceModel.CommunicationException exCommunication)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exCommunication, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exSocket, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("VerificationAttribute(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps data already received as a child of parent. No service call is made: the data goes
		/// straight to LoadData, and the object joins the server object's sub-object cache.
		/// </summary>
		internal VerificationAttribute(Contracts.Data.Business.Objects.VerificationAttribute data, IObject parent, Session session)
			: base(session)
		{
			this.SetParent(parent, true);
			LoadData(data);

			// Add object to server object sub object cache
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the previous constructor, but it also keeps the association id that
		/// OnUpdatedAssociation later sends to the service. The parent is set with false here
		/// instead of true.
		/// </summary>
		internal VerificationAttribute(Contracts.Data.Business.Objects.VerificationAttribute data, IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			this.SetParent(parent, false);
			LoadData(data);
			_aid = aid;

			// Add object to server object sub object cache
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the object from a create notification. An embedded update, when present, is
		/// applied through ProcessUpdateNotification before the object is marked loaded.
		/// </summary>
		internal VerificationAttribute(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
			:base(session, notificationCreate)
		{
			this.SetParent(parent, false);
			this.UpdateObjectType(ObjectType.VerificationAttribute);

			if (notificationCreate.NotificationUpdate != null)
			{
				this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// Set directly here because LoadData is never called on this path.
			this.IsLoaded = true;

			// Add object to server object sub object cache
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds an object with no data at all: Value stays the empty string and IsLoaded is set
		/// true.
		/// </summary>
		internal VerificationAttribute(IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			this.SetParent(parent, false);
			this.UpdateObjectType(ObjectType.VerificationAttribute);
			_aid = aid;
			this.IsLoaded = true;

			// Add object to server object sub object cache
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		#region Internal Methods

		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Data of any other type is ignored silently rather than rejected.
			Contracts.Data.Business.Objects.VerificationAttribute dataFromBase = data as Contracts.Data.Business.Objects.VerificationAttribute;
			if (dataFromBase != null)
			{
				this.LoadData(dataFromBase);
			}
		}

		/// <summary>
		/// Applies server data under LockObject, so concurrent loads of one instance don't
		/// interleave. IsLoaded is false while the fields change, and an exception leaves it false.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.VerificationAttribute data)
		{
			lock (LockObject)
			{
				// A resource object that is already loaded keeps its state, so Reload and later
				// loads do not change it.
				if (IsLoaded && IsResourceObject)
					return;

				Logger.DoLog("Loading VerificationAttribute with OID: {0}", data.OID);
				IsLoaded = false;
				// for new empty instances with __InstanceID = -1 remap __InstanceID (OID).
				if (data.OID < 0)
				{
					// A new object can arrive with a negative temporary OID. If the session has
					// mapped it, the data is rewritten to the mapped id: -1 with MapOids[-1] = 812
					// becomes 812. An unmapped negative OID is kept as it is.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				this.SetOid(data.OID);

				this._fieldValue = data.Value;

				// Registered under the final OID before base.LoadData runs; resource objects also
				// go into the static cache afterwards.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				UpdateObjectType(ObjectType.VerificationAttribute);
				// The completion hook runs while IsLoaded is still false and the lock is still
				// held.
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}

		#endregion


		#region Public Methods

		/// <summary>
		/// Retrieves defined data from the server and refreshes all properties of this item
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute.Reload()");
			}

			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// handle the Shared client situation of the service going away.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						// The service locates the object by its OID, parent id and server object
						// id together.
						Contracts.Data.Business.Objects.VerificationAttribute data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (System.ServiceModel.CommunicationException exCommunication)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exCommunication, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exSocket, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("VerificationAttribute.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		#endregion

		#region Properties
		/// <summary>
		/// Contains the string that has to be verified by the setup verifaction system 
		/// </summary>
		[RangeValue(50)]
		[DefaultValue("")]
		[Documentation("Contains the string that has to be verified by the setup verifaction system")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public string Value
		{
			get
			{
				return _fieldValue;
			}
			set
			{
				// Setting the same text again returns here without a server call or rollback
				// entry.
				if (string.Equals(_fieldValue, value))
				{
					return;
				}

				// The change runs in a transaction scope that is committed after the loop.
				using (TransactionScope scope = new TransactionScope(SessionInstance))
				{
					for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								// handle the Shared client situation of the service going away.
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								// The server call comes first: if it throws, no rollback entry is
								// written and the field keeps its old text. The rollback entry
								// stores the old text under VerificationAttribute_Value, which
								// IUndo.Undo later swaps back in.
								GetChannel().set_Value(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldValue, PropertyId.VerificationAttribute_Value, this);
								_fieldValue = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException exCommunication)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exCommunication, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException exSocket)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exSocket, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("VerificationAttribute:string Value: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					scope.Commit();
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Method is called when association on object is changed 
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute.OnUpdatedAssociation()");
			}

			// Tells the service that this object's association changed, using the same retry loop
			// as the other remote calls.
			for (int nRetryCount = 0; nRetryCount < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						// handle the Shared client situation of the service going away.
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (System.ServiceModel.CommunicationException exCommunication)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exCommunication, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException exSocket)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, exSocket, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("VerificationAttribute.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The channel is looked up from the session by interface name on every call, so each retry
		/// uses whatever channel the session manager returns at that moment.
		/// </summary>
		private IVerificationAttribute GetChannel()
		{
			return SessionManager.GetChannel<IVerificationAttribute>("IVerificationAttribute", SessionInstance);
		}

		/// <summary>
		/// Exposes the raw service channel, not this object.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			// Only the custom hook acts on the notification.
			AssociationId aidChildAssociation = (AssociationId)notificationCreate.AID_Int;
			this.OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return this.OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Each packet is handled on its own. A Value packet goes to SetVersionAndUpdate with
			// its version, and continue skips the custom hook. Packets for any other property go
			// to OnCustomProcessUpdateNotification.
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				Int32 nVersion = packet.Version;
				PropertyId propertyId = (PropertyId)packet.PropertyId_Int;
				switch (propertyId)
				{
					case PropertyId.VerificationAttribute_Value:
						// NewValue is cast to string, so a non-string value throws
						// InvalidCastException and stops the processing of later packets.
						SetVersionAndUpdate(PropertyId.VerificationAttribute_Value, nVersion, ref _fieldValue, (string)packet.NewValue);
						continue;
				}
				this.OnCustomProcessUpdateNotification(packet);
			}
		}
		/// <summary>
		/// Public search wrapper. The finally block logs the outcome even when the search throws;
		/// obj is then still null, so the log says nothing was found.
		/// </summary>
		public override IObject FindObject(Int32 nOid)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				obj = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("VerificationAttribute[{2}].FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("VerificationAttribute[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return obj;
		}

		/// <summary>
		/// Same logging wrapper, around the deep search.
		/// </summary>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				obj = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("VerificationAttribute[{2}].FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("VerificationAttribute[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return obj;
		}

		/// <summary>
		/// Returns the server objects that are children of this object
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">should only loaded obj be returned.</param>
		/// <param name="nHierarchyLevel">the level this object is in the hierarchy - used to avoid infinite recursion</param>
		/// <param name="dictServerObjects">the dictionary that the loaded server objects should be put into, must not be null.  Also, maps ServerId->HierarchyLevel.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// The dictionary is required because results are added into it rather than returned.
			// The finally log reports its size, which includes entries that were there before the
			// call.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("VerificationAttribute[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Returns any child objects in the hierarchy (ie. Value, ValueList children etc.)
		/// </summary>
		/// <param name="childObjects"></param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Null is rejected before the internal method runs; that method adds this object to
			// the list first.
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		/// Returns this object or one of the child objects with the ServerObjectId
		/// </summary>
		/// <param name="nServerObjectId"></param>
		/// <returns>this object or one of the child objects with the ServerObjectId</returns>
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			// Same logging wrapper, around the server-object search, which never returns this
			// object itself.
			IObject obj = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				obj = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (obj != null)
				{
					Logger.DoLog("VerificationAttribute[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("VerificationAttribute[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return obj;
		}

		/// <summary>
		/// Returns true if this instance is referenced by the given oid.
		/// NOTE: this does not imply if the instance IS the given OID.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns>true if this instance is referenced by the given oid</returns>
		public override bool IsReferencedInHierarchy(Int32 nOid)
		{
			// Wraps InternalIsReferencedInHierarchy, which counts a matching own OID as
			// referenced.
			bool bRet = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting VerificationAttribute[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				bRet = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("VerificationAttribute[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, OID);
			}

			return bRet;
		}


		/// <summary>
		/// Handles only the first property of the operation. For Value it swaps the current text
		/// with the stored one, so after undo the operation holds the text that was replaced, and
		/// running it again redoes the change. For example, with field "B" and stored "A", the
		/// field becomes "A" and the stored value "B". The swap changes only the local field and
		/// makes no service call.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty property = operation[0];
			PropertyId eProperty = property.Id;
			object value = property.Value;
			switch (eProperty)
			{
				case PropertyId.VerificationAttribute_Value:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + OID + "] PropertyId [" + eProperty + "] Value ] [" + _fieldValue + "] Orig Value = [" + value + "].", "Undo");
					{
						object tempValue = _fieldValue;
						_fieldValue = (string)value;
						value = tempValue;
					}
					break;
				default:
					// Other property ids go to the custom hook, and its return value is written
					// back into the operation.
					value = OnCustomUndo(eProperty, value);
					break;
			}
			property.Value = value;
		}

		/// <summary>
		/// Checks this object's own OID first, then asks the hook to search the children.
		/// </summary>
		public override IObject InternalFindObject(Int32 nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}
				IObject objFound = null;
				objFound = OnInternalFindObject(nOid);
				return objFound;
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		public override IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
				IObject objFound = null;
				if (OID == nOid)
				{
					return this;
				}
				objFound = OnInternalFindObjectDeep(nOid);
				return objFound;
				}
				catch (Exception ex)
				{
					Logger.DoLog("VerificationAttribute.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
		}

		/// <summary>
		/// Never matches this object itself; only the hook can find a server object.
		/// </summary>
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
				IObject objFound = null;
				objFound = OnInternalFindServerObject(nServerObjectId);
				return objFound;
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised once before the hook, so a call at level 2 hands level 3 to
				// the children. The caller's variable is not changed.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so it comes ahead of them in the list.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		public override bool InternalIsReferencedInHierarchy(Int32 nOid)
		{
			bool bRet = false;

			try
			{
				// A matching own OID counts as referenced, before the hook is asked.
				if (OID == nOid)
				{
					return true;
				}
				bRet = OnInternalIsReferencedInHierarchy(nOid);
				return bRet;
			}
			catch (Exception ex)
			{
				Logger.DoLog("VerificationAttribute.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		#endregion Internal/Other Overrides

	}
}
