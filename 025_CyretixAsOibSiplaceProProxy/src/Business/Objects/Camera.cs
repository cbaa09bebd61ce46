/*
 * Keeps a client-side Camera in step with its server record by calling a per-session ICamera
 * channel, and holds a single link to a StaticCamera. The public constructors create the record on
 * the server, while the internal ones build the proxy from data, a parent or a create notification
 * that is already at hand. All of them pass through LoadData, which maps temporary OIDs, registers
 * the proxy in the session ObjectCache and stores the link's OID in a Coupler. The StaticCamera
 * getter resolves that OID lazily, first from the cache and then from the channel, and the setter
 * writes the change to the server and records it for rollback and undo. Server calls share one
 * retry loop driven by the session's liveness flag, and the hierarchy searches visit the linked
 * StaticCamera before deferring to the On… hooks.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.ServiceModel;
using System.Net.Sockets;
using ArchContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture;
using Act = Cyretix.As.Oib.SiplacePro.Contracts;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;



namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Class Camera - ProxyBiz
	/// <summary>
	/// Serializable so it can be copied by serialization, and IDeserializationCallback so it can
	/// re-attach to a session, the cache and its children once deserialized.
	/// </summary>
	[Serializable]
	public sealed class Camera : NonServerObjectBase, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy, IUndo, System.Runtime.Serialization.IDeserializationCallback
	{
		#region Constructors (Proxy)
		
		/// <summary>
		/// New method Camera
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Camera(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Camera( ProxyBiz.StaticCamera objStaticCamera)
		{
			if ( Logger.IsDebugEnabled )
				Logger.DoLog("Starting Camera(objStaticCamera==null?0:objStaticCamera.OID)");
			// The create call runs inside a session TransactionScope. Commit is reached only when
			// the loop exits without an exception; a rethrown exception leaves the using block
			// without committing.
			using( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				// The loop header has no increment. The counter moves only when ForceCheckAlive or
				// HandleCommunicationError change it through ref, and a successful call leaves by
				// break. If the counter reaches MaxNumberOfRetryAttempts, the loop ends with no
				// data loaded and execution still reaches Commit.
				for(int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{

						// A session flagged as not alive, and not still initializing, gets a
						// liveness check before any service call; continue then re-tests the flag
						// without calling the server.
						if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
							continue;
						}

						// Initial data carries only the link, as the StaticCamera's OID. With a
						// null argument the field keeps the contract's default value.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera objCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera();
						if( objStaticCamera != null )
							objCamera.StaticCamera = objStaticCamera.OID;

						// The server creates the record and returns it filled in. LoadData then
						// copies it into this proxy, assigns the OID and registers the proxy in
						// the cache.
						LoadData(GetChannel().CreateWithInitialData(objCamera));
						// Marking the session alive after a success lets later calls skip the
						// liveness check.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						// Communication and socket failures count as retryable; the handler
						// receives the counter by ref and decides how far it moves.
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
					}
					catch (Exception e)
					{
						// Any other exception is logged and rethrown unchanged, which ends the
						// retry loop at once.
						Logger.DoLog("Camera(ProxyBiz.StaticCamera objStaticCamera): Got exception!", Logger.LogLevel.ERROR, e);
						throw;
					}
				}

				objTransactionScope.Commit();
			}
		}

		/// <summary>
		/// New method Camera
		/// </summary>
		public Camera( ProxyBiz.StaticCamera objStaticCamera, ProxyArch.Objects.Session session)
			: base (session)
		{
			// Follows the same steps as the session-less overload, but the base receives the given
			// session, so SessionInstance, the channel and the cache all come from it.
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting Camera(objStaticCamera==null?0:objStaticCamera.OID)");
			using( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
			{
				for(int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{

						if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
							continue;
						}

						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera objCamera = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera();
						if( objStaticCamera != null )
							objCamera.StaticCamera = objStaticCamera.OID;

						LoadData(GetChannel().CreateWithInitialData(objCamera));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Camera(ProxyBiz.StaticCamera objStaticCamera, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
						throw;
					}
				}

				objTransactionScope.Commit();
			}
		}

		#region IDeserializationCallback

		/// <summary>
		/// The session is replaced first, so that nothing later in this method runs against a
		/// session carried over by serialization.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			//We were just deserialized, set our Session instance property to an invalid Session instance, for safety.
			SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);

			//We were just deserialized, but we are part of the ObjectCache and must be re-added to it.
			if (this._session != null && IsResourceObject)
			{
				// Uses the same AddStaticNonServer call that LoadData uses for resource objects,
				// so a deserialized resource is keyed by OID exactly as a freshly loaded one.
				this._session.ObjectCache.AddStaticNonServer(this.OID, this);
			}

			//restore the parent pointer for all our child objects...
			this.SetParentsAfterDeserialization();
		}

        #endregion

        /// <summary>
		/// New method Camera
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Camera(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Camera()
		{
			if ( Logger.IsDebugEnabled )
				Logger.DoLog("Starting Camera()" );
			for(int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					
					if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
						continue;
					}

					// Unlike the overloads that take a StaticCamera, this path sends no initial
					// data and opens no TransactionScope.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("Camera(): Got exception!",Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// New method Camera
		/// </summary>
		public Camera( ProxyArch.Objects.Session session)
			: base (session)
		{
			// Same flow as the parameterless constructor, bound to the given session through the
			// base constructor.
			if ( Logger.IsDebugEnabled )
				Logger.DoLog("Starting Camera()" );
			for(int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					
					if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("Camera(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}

		}

		#endregion

		#region Constructors (Bll)


		/// <summary>
		/// Builds the proxy from data that has already been fetched, so no server call is made. The
		/// parent is set first, and registration in the parent's sub-object cache comes last, after
		/// LoadData has assigned the OID.
		/// </summary>
		internal Camera(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera data, IObject parent, ProxyArch.Objects.Session session)
			: base (session)
		{
			SetParent(parent, true);

			LoadData(data);

			AddToServerObjectSubObjectCache(parent);

		}
		/// <summary>
		/// Same as the previous constructor, except the parent is set with false and the
		/// AssociationId is kept in _aid, which OnUpdatedAssociation later sends to the server as
		/// an int.
		/// </summary>
		internal Camera(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera data, IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
			: base (session)
		{
			SetParent(parent, false);


			LoadData(data);
			_aid = aid;

			AddToServerObjectSubObjectCache(parent);

		}

		// This constructor is for when the Notification contains the data, and is being created from the Notification creation message.
		internal Camera(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session)
			: base (session, notificationCreate)
		{
			//this is called when somebody else makes the OID and we must create an instance with the OID
			SetParent(parent, false);

			// No LoadData runs on this path, so the object type is set directly. Any update
			// packets bundled in the create notification are then applied through the same path as
			// ordinary updates.
			UpdateObjectType(ObjectType.Camera);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// Marked as loaded even though only the notification's data has been applied.
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);

		}

		/// <summary>
		/// Builds an empty proxy that has only a parent, a type and an association, and marks it
		/// loaded without contacting the server.
		/// </summary>
		internal Camera(IObject parent, AssociationId aid, ProxyArch.Objects.Session session)
			: base (session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.Camera);
			_aid = aid;
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);

		}
		#endregion
		#region Methods (Bll)

		#region LoadData

		internal override void LoadDataFromBase(ArchContracts.BaseClasses.ObjectBase data)
		{
			// Data of any other contract type fails the as-cast and is ignored without an error.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera dataSub = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera;

			if(dataSub != null)
			{
				LoadData(dataSub);
			}
		}

		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera data)
		{
			// LockObject serialises loads on this instance. A resource object that is already
			// loaded returns immediately, so neither Reload nor a later load changes it.
			lock (LockObject)
			{
				if (IsLoaded && IsResourceObject) //Never resync a resource
					return;

				Logger.DoLog("Loading Camera with OID: {0}", data.OID);

				// IsLoaded stays false while the fields are being replaced and becomes true again
				// only at the end; an exception in between leaves it false.
				IsLoaded = false;

				// A negative OID is looked up in the session's MapOids and replaced when found,
				// and the replacement is written back into data. For example, OID -5 mapped to
				// 1234 registers the proxy under 1234. A negative OID with no mapping is kept as
				// it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				// Registered as newly created before base.LoadData runs, using the OID that was
				// just set.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);

				base.LoadData(data);

				// The Coupler keeps only the link's OID. The resolved object is cleared, so the
				// next getter call resolves it again against the new OID instead of returning a
				// stale StaticCamera.
				_fieldStaticCameraId.SetOID(data.StaticCamera, SessionInstance); _fieldStaticCamera = null;
				if (IsResourceObject)
				{
					// Resource objects are also added to the static part of the cache, which
					// OnDeserialization restores.
					SessionInstance.ObjectCache.AddStaticNonServer(this.OID, this);
				}
				UpdateObjectType(ObjectType.Camera);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		#endregion
		#region Reload
		public override void Reload()
		{
			if ( Logger.IsDebugEnabled )
				Logger.DoLog("Starting Camera.Reload()" );

			for(int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					
					if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
						continue;
					}

					// The server locates the record by OID, ParentId and ServerObjectId. LoadData
					// then replaces the local state, subject to its early return for resources
					// that are already loaded.
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Camera data =  GetChannel().Reload(OID, ParentId, ServerObjectId);
					this.LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("Camera.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		#endregion

		#region Properties (Proxy)

		#region StaticCamera

		/// <summary>
		/// The resolved StaticCamera is cached here. Null means not yet resolved, or no link.
		/// </summary>
		private ProxyBiz.StaticCamera _fieldStaticCamera;
		/// <summary>
		/// Holds the link's OID independently of the cached object, so the link survives while the
		/// object itself is still unresolved.
		/// </summary>
		private readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldStaticCameraId = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();
		[Documentation(@"A link to read-only information about the position of a camera.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types.PropertyType.Reference)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticCamera StaticCamera
		{
			get
			{
				for (int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						
						if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
							continue;
						}

						// The getter tries three sources in order: the object cached in the field,
						// then the session cache looked up by the stored OID, then a server call.
						if (_fieldStaticCamera != null)
							return (Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.StaticCamera)_fieldStaticCamera;

						if (_fieldStaticCameraId.IsLoaded)
						{
							//have the oid... attempt to find in the cache
							_fieldStaticCamera = SessionInstance.ObjectCache.GetSubObject<StaticCamera>(_fieldStaticCameraId.OID,false);

						}
						// The server is asked either when no OID is known or when the cache had no
						// object for it. Each successful fetch updates both the Coupler and the
						// field.
						if (_fieldStaticCameraId.IsEmpty || _fieldStaticCamera == null)
						{
							//if we don't have the object pointed to  by the id, we gotta go get it.
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticCamera _fieldStaticCameraData = GetChannel().get_StaticCameraNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							// A null reply means there is no linked static camera. The Coupler is
							// left unchanged and the getter returns null.
							if (((ArchContracts.BaseClasses.ObjectBase)_fieldStaticCameraData) != null)
							{
								_fieldStaticCameraId.SetOID(_fieldStaticCameraData.OID, SessionInstance);

								// Returns an existing proxy for the fetched data or creates one,
								// with this Camera as parent and ServerParentNamed as its named
								// server parent.
								_fieldStaticCamera = ObjectInstanceHelper.GetOrCreateNonserverReference<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticCamera,StaticCamera>
									(SessionInstance, _fieldStaticCameraData, this, this.ServerParentNamed);
							}
						}
						return (StaticCamera)_fieldStaticCamera;
					}
					catch (System.ServiceModel.CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
					}
					catch (SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("Camera:ProxyBiz.StaticCamera StaticCamera: Got exception!", Logger.LogLevel.ERROR, e);
						throw;
					}
				}

				// Reached only when the retry budget runs out; returns whatever the field holds at
				// that moment, which may be null.
				return (StaticCamera)_fieldStaticCamera;
			}
			set
			{
				// Nothing happens when the value Equals the cached object, or when no OID is
				// stored and null is being assigned. A value whose OID is stored but not yet
				// resolved still goes to the server.
				if((_fieldStaticCamera != null && _fieldStaticCamera.Equals(value))
					|| (_fieldStaticCameraId.IsLoaded == false && value == null))
					return;

				// The new value's session is checked before any server call or change to local
				// state.
				ValidateObjectSessionInstances(value);

				using( TransactionScope objTransactionScope = new TransactionScope(SessionInstance) )
				{
					for(int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							
							if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
								continue;
							}

							// Resolves the old link for undo before the server changes it.
							_fieldStaticCamera = StaticCamera;
							// A non-null value is sent to the server by OID. Only after that
							// succeeds are the Coupler and the field updated.
							if (value != null)
							{
								GetChannel().set_StaticCameraRef(OID, ParentId, ServerObjectId, value.OID);

								_fieldStaticCameraId.SetOID(value.OID, SessionInstance);
								// RollbackManager records the previous object, which the line that
								// reads StaticCamera resolved just above, before the field is
								// overwritten. IUndo.Undo later restores from this record.
								RollbackManager.Set(_fieldStaticCamera, PropertyId.Camera_StaticCamera, this);
								_fieldStaticCamera = value;
							}
							else
							{
								// Clearing the link uses set_StaticCamera with null. The Coupler
								// then gets OID 0 so that IsLoaded turns false, and the old object
								// is removed from the named server parent's sub-objects when that
								// parent exists.
								GetChannel().set_StaticCamera(OID, ParentId, ServerObjectId, null);

								//set all to null
								_fieldStaticCameraId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldStaticCamera, PropertyId.Camera_StaticCamera, this);
								if (this.ServerParentNamed != null   )
								{
									this.ServerParentNamed.RemoveSubObject(_fieldStaticCamera);
								}
								_fieldStaticCamera = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (System.ServiceModel.CommunicationException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
						}
						catch (SocketException e)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
						}
						catch (Exception e)
						{
							Logger.DoLog("Camera:ProxyBiz.StaticCamera StaticCamera: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					}

					objTransactionScope.Commit();
				}
			}
		}

		#endregion
		#endregion
		#region Public Functions (Proxy)


		/// <summary>
		/// Pushes the association id stored in _aid to the server, as an int, using the shared
		/// retry pattern.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if ( Logger.IsDebugEnabled )
				Logger.DoLog("Starting Camera.OnUpdatedAssociation()" );

			for(int nRetryAttempt = 0; nRetryAttempt < (long)SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					
					if( !SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing ) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempt);
						continue;
					}

					GetChannel().AssociationChanged_Int( OID, ParentId, ServerObjectId, (int)_aid  );
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (System.ServiceModel.CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempt, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("Camera.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		#endregion
		#region Private Functions (Proxy)

		/// <summary>
		/// Exposes the raw service channel through IProxy.
		/// </summary>
		object ProxyArch.Interfaces.IProxy.GetProxy() { return GetChannel(); }

		/// <summary>
		/// Asks SessionManager for the channel on every call, keyed by the "ICamera" name and this
		/// session, so each call uses whatever channel the session currently has.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ICamera GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.ICamera>("ICamera", SessionInstance);
		}

		#endregion
		#region Notifications

		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			AssociationId aid = (AssociationId) notificationCreate.AID_Int;

			// Create notifications for children are handled entirely by the custom hook.
			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The result is whatever the custom hook returns.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

        internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Packets are applied in the order received, and each one carries its own version.
            foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;
                Proxy.Types.PropertyId propertyId = (PropertyId)packet.PropertyId_Int;
				switch (propertyId)
				{
					case PropertyId.Camera_StaticCamera:
						// A StaticCamera packet's NewValue is taken as the new link OID. The field
						// is passed by ref, so the helper can replace or clear the cached object
						// along with the Coupler.
						SetVersionAndUpdateReference(PropertyId.Camera_StaticCamera, version, ref _fieldStaticCamera, _fieldStaticCameraId, (int)packet.NewValue);
						break;
					default:
                        // Property ids that this class does not map are passed to the custom hook.
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

		#endregion
		#region FindObject

		/// <summary>
		/// Search for an Proxy Object withhin the Proxy Model.
		/// </summary>
		/// <param name="nOid">Object ID of the Object to look for</param>
		/// <returns>Proxy Object found, or null if not found</returns>
		public override ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			// Public wrapper: searches through InternalFindObject and logs the result. When an
			// exception occurs, objReturn is still null, so the finally block logs "did not find"
			// before the exception propagates.
			ProxyArch.Interfaces.IObject objReturn = null;

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting Camera[{1}]:FindObject({0})",nOid,this.OID);
			try
			{
				objReturn = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (objReturn != null)
					Logger.DoLog("Camera[{2}].FindObject({0}) found object type: {1}", nOid, objReturn.GetType().Name,this.OID);
				else
					Logger.DoLog("Camera[{1}].FindObject({0}) did not find Object", nOid,this.OID);
			}
			
			return objReturn;
		}

		/// <summary>
		/// Same wrapper shape, delegating to InternalFindObjectDeep.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyArch.Interfaces.IObject objReturn = null;

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting Camera[{1}]:FindObjectDeep({0})",nOid,this.OID);
			try
			{
				objReturn = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (objReturn != null)
					Logger.DoLog("Camera[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objReturn.GetType().Name,this.OID);
				else
					Logger.DoLog("Camera[{1}].FindObjectDeep({0}) did not find Object", nOid,this.OID);
			}
			
			return objReturn;
		}


		#endregion
		#region GetChildObjects

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary throws before logging, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting Camera[{2}]:GetChildServerObjects({0},{1})",bOnlyIncludeLoaded,nHierarchyLevel,this.OID);
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel,dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally 
			{
				// The logged count is the dictionary's total size, which includes any entries
				// already in it before this call.
				Logger.DoLog("Camera[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel,this.OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			// Rejects a null list up front, before the recursive collection starts.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion
		#region Find Server Object
		/// <summary>
		/// Wrapper that searches by server object id and logs whether an object was found.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyArch.Interfaces.IObject objReturn = null;

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting Camera[{1}]:FindServerObject({0})",nServerObjectId,this.OID);
			try
			{
				objReturn = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (objReturn != null)
					Logger.DoLog("Camera[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objReturn.GetType().Name,this.OID);
				else
					Logger.DoLog("Camera[{1}].FindServerObject({0}) did not find Object", nServerObjectId,this.OID);
			}
			
			return objReturn;
		}
		#endregion
		#region Is Referenced In Hierarchy
		/// <summary>
		/// Wrapper that reports whether nOid occurs in this hierarchy, logging the answer in
		/// finally.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bExist = false;

			if (Logger.IsDebugEnabled)
				Logger.DoLog("Starting Camera[{1}]:IsReferencedInHierarchy({0})",nOid,this.OID);
			try
			{
				bExist = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally 
			{
				Logger.DoLog("Camera[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid,bExist,this.OID);
			}
			
			return bExist;
		}

		#endregion
		#region Undo/Redo

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first UndoProperty in the operation is applied.
			UndoProperty undoProp = operation[0];

			PropertyId id = undoProp.Id;
			object origVal = undoProp.Value;

            switch (id)
            {
				case PropertyId.Camera_StaticCamera:
					// Undo swaps values rather than only restoring one. The current value is
					// written back into undoProp, so applying the same operation again reverses
					// it. For example, field A with stored B gives field B and stored A.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldStaticCamera + "] Orig Value = [" + origVal + "].", "Undo");
					// The outgoing object is detached from the sub-object cache and its parent
					// cleared, but only when it differs from the restored object.
					if (_fieldStaticCamera != null && _fieldStaticCamera != (StaticCamera)origVal)
						_fieldStaticCamera.RemoveFromSubObjectCacheAndSetParentNull();
					object currentVal = _fieldStaticCamera;
					_fieldStaticCamera = (StaticCamera)origVal;
					// The restored object is re-parented to this Camera, using false, and added
					// back to the sub-object cache.
					if (_fieldStaticCamera != null)
					{
						_fieldStaticCamera.SetParent(this, false);
						_fieldStaticCamera.AddToServerObjectSubObjectCache(this);
					}
					origVal = currentVal;
					break;
				default:
                    // Other property ids are handled by the custom hook, whose return value
                    // becomes the value stored for the next swap.
                    origVal = OnCustomUndo(id, origVal);
                    break;
			}
			undoProp.Value = origVal;

		}

		#endregion

		#endregion
		#region Class Camera - BLL
    

		#region Overrides of ProxyArch.BaseClasses.ServerObjectBase

		#region InternalFind

		/// <summary>
		/// The search checks this Camera's OID, then recurses into the resolved StaticCamera, then
		/// checks that object's own OID, and finally asks the hook. Only the cached field is
		/// searched, so an unresolved link never triggers a server fetch here.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return this;
				}
				else
				{
					ProxyArch.Interfaces.IObject objReturned = null;
					if (_fieldStaticCamera != null)
					{
						objReturned = _fieldStaticCamera.InternalFindObject(nOid);
						if (objReturned != null)
							return objReturned;
						if (((StaticCamera)(_fieldStaticCamera)).OID == nOid)
						{
							return (StaticCamera)_fieldStaticCamera;
						}
					}

					objReturned = OnInternalFindObject(nOid);

					return objReturned;
				}
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// Same order as InternalFindObject, but descends through the Deep variants.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				ProxyArch.Interfaces.IObject objReturned = null;
				if (this.OID == nOid)
				{
					return this;
				}

				if (_fieldStaticCamera != null)
				{
					objReturned = _fieldStaticCamera.InternalFindObjectDeep(nOid);
					if (objReturned != null)
						return objReturned;
					if (((StaticCamera)(_fieldStaticCamera)).OID == nOid)
					{
						return (StaticCamera)_fieldStaticCamera;
					}
				}
				objReturned = OnInternalFindObjectDeep(nOid);

				return objReturned;
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		/// <summary>
		/// This Camera's own OID is not compared here; only the linked StaticCamera and the hook
		/// are searched.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				ProxyArch.Interfaces.IObject objReturned = null;
				if (_fieldStaticCamera!=null)
				{
					objReturned = _fieldStaticCamera.InternalFindServerObject(nServerObjectId);
					if (objReturned != null)
						return objReturned;
				}

				objReturned = OnInternalFindServerObject(nServerObjectId);

				return objReturned;
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}

		}
		#endregion

		#region InternalGetChild...

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded,int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised once, before descending, so the StaticCamera and the hook
				// both see it. A call with level 0 passes 1 to both.
				nHierarchyLevel++;
				// Resource static cameras are not descended into.
				if ((_fieldStaticCamera!=null) && (!_fieldStaticCamera.IsResourceObject))
					((StaticCamera)_fieldStaticCamera).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel,dictServerObjects);

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{			
			try
			{
				// This object is added before its children, so the list comes out in pre-order.
				childObjects.Add(this);		
				// Resource and named static cameras are excluded from the sub-object walk.
				if ((_fieldStaticCamera!=null) && (!_fieldStaticCamera.IsResourceObject) && (!_fieldStaticCamera.IsNamedObject))
					_fieldStaticCamera.InternalGetChildSubObjects(childObjects);

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion
		#region InternalIs Referenced In Hierarchy
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Follows the same order as InternalFindObject, but returns true instead of the
				// object found.
				if (this.OID == nOid)
				{
					return true;
				}
				else
				{
					bool bExist = false;
					if (_fieldStaticCamera != null)
					{
						bExist = _fieldStaticCamera.InternalIsReferencedInHierarchy(nOid);
						if (bExist)
							return true;

						if (((StaticCamera)(_fieldStaticCamera)).OID == nOid)
						{
							return true;
						}
					}

					return OnInternalIsReferencedInHierarchy(nOid);
				}
			}
			catch (Exception e)
			{
				Logger.DoLog("Camera.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		#endregion
		#endregion

		#endregion
	}
	#endregion
}
