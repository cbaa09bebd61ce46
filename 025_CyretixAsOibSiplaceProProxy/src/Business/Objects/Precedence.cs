using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Custom Code



	#endregion CustomCode

	/// <Summary>
	/// The Precedence class is implementing the proxy side counterpart for the  server side Siplace.SiplacePro.DataHandler.Business.Objects.Precedence class.
	/// </Summary>
	[Serializable()]
	public sealed partial class Precedence : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
		#region Fields

		/// <summary>
		/// <para>Backing field for the <see cref="PredecessorComponentPlacement"/> property.</para>
		/// </summary>
		private ComponentPlacement _fieldPredecessorComponentPlacement;

		/// <summary>
		/// <para>Backing field for the <see cref="PredecessorComponentPlacement"/> property.</para>
		/// <para>Reference to the OID of the corresponding <see cref="ComponentPlacement"/> object.</para>
		/// </summary>
		private readonly global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldPredecessorComponentPlacementId = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();

		/// <summary>
		/// <para>Backing field for the <see cref="SuccessorComponentPlacement"/> property.</para>
		/// </summary>
		private ComponentPlacement _fieldSuccessorComponentPlacement;

		/// <summary>
		/// <para>Backing field for the <see cref="SuccessorComponentPlacement"/> property.</para>
		/// <para>Reference to the OID of the corresponding <see cref="ComponentPlacement"/> object.</para>
		/// </summary>
		private readonly global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldSuccessorComponentPlacementId = new global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();

		/// <summary>
		/// <para>Backing field for the <see cref="PrecedenceType"/> property.</para>
		/// </summary>
		private Int32 _fieldPrecedenceType = 0;
		#endregion Fields
		#region Constructors

		/// <Summary>
		/// <para>This constructor creates a new instance of  Precedence implementing all necessary technical details but initializing all business properties with the passed objects.</para>
		/// </Summary>
		/// <param name="objPredecessorComponentPlacement">Reference to component placement that has to placed first.</param>
		/// <param name="objSuccessorComponentPlacement">Reference to component placement that has to placed afterwards.</param>
		/// <param name="nPrecedenceType">Type of the precendece found by the  precedence finder tool. (For internal use only)</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Precedence(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
		public Precedence(ComponentPlacement objPredecessorComponentPlacement, ComponentPlacement objSuccessorComponentPlacement, Int32? nPrecedenceType)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence(objPredecessorComponentPlacement==null?0:objPredecessorComponentPlacement.OID,objSuccessorComponentPlacement==null?0:objSuccessorComponentPlacement.OID,nPrecedenceType)");
			}

			using (var sessionTransaction = new TransactionScope(SessionInstance))
			{
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// The liveness check only blocks while the session is not initializing, so
						// calls made during session start-up go straight to the service.
						// ForceCheckAlive takes the attempt counter by reference and may advance
						// it, which is what lets this loop end when the service never comes back.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						var data = new Contracts.Data.Business.Objects.Precedence();

						// A null placement or a null type is simply left out of the data contract,
						// so the server receives whatever default the contract carries for that
						// field.
						if ( objPredecessorComponentPlacement != null)
						{
							data.PredecessorComponentPlacement = objPredecessorComponentPlacement.OID;
							// The server OID of the placement's server parent travels with the
							// reference. A placement without a server parent is sent with 0 in
							// that field.
							data.PredecessorComponentPlacement_ServerOID = objPredecessorComponentPlacement.ServerParent != null ? objPredecessorComponentPlacement.ServerParent.OID : 0;
						}
						if ( objSuccessorComponentPlacement != null)
						{
							data.SuccessorComponentPlacement = objSuccessorComponentPlacement.OID;
							data.SuccessorComponentPlacement_ServerOID = objSuccessorComponentPlacement.ServerParent != null ? objSuccessorComponentPlacement.ServerParent.OID : 0;
						}
						if ( nPrecedenceType.HasValue)
						{
							data.PrecedenceType = nPrecedenceType.Value;
						}
						// LoadData is the only step that gives this proxy its OID. If every
						// attempt fails on communication errors, the constructor still returns,
						// but with an unloaded object.
						LoadData(GetChannel().CreateWithInitialData(data));
						// A call that completes proves the channel works, so the alive flag is set
						// again here. This lets later calls skip the ForceCheckAlive path.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						// Communication and socket failures are handed to the helper, which takes
						// the counter by reference, so the loop retries until
						// MaxNumberOfRetryAttempts is reached. Any other exception is logged and
						// rethrown at once, without a retry.
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence(ProxyBiz.ComponentPlacement objPredecessorComponentPlacement,ProxyBiz.ComponentPlacement objSuccessorComponentPlacement,int? nPrecedenceType): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// Commit is reached both after a successful create and after the retry loop runs
				// out of attempts without success, so a caller cannot tell from the transaction
				// alone whether the object exists on the server. Only a non-communication
				// exception leaves the scope uncommitted.
				sessionTransaction.Commit();
			}
		}

		/// <Summary>
		/// <para>This constructor creates a new instance of  Precedence implementing all necessary technical details but initializing all business properties with the passed objects.</para>
		/// </Summary>
		/// <param name="session">Parameter <paramref name="session"/> is specifying the related session that should be used by this proxy object.</param>
		/// <param name="objPredecessorComponentPlacement">Reference to component placement that has to placed first.</param>
		/// <param name="objSuccessorComponentPlacement">Reference to component placement that has to placed afterwards.</param>
		/// <param name="nPrecedenceType">Type of the precendece found by the  precedence finder tool. (For internal use only)</param> 
		public Precedence(ComponentPlacement objPredecessorComponentPlacement, ComponentPlacement objSuccessorComponentPlacement, Int32? nPrecedenceType, Session session):base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence(objPredecessorComponentPlacement==null?0:objPredecessorComponentPlacement.OID,objSuccessorComponentPlacement==null?0:objSuccessorComponentPlacement.OID,nPrecedenceType)");
			}

			using (var sessionTransaction = new TransactionScope(SessionInstance))
			{
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// This repeats the retry protocol of the session-less overload, but
						// against the session passed in, so several sessions can coexist.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						var data = new Contracts.Data.Business.Objects.Precedence();
						
						if ( objPredecessorComponentPlacement != null)
						{
							data.PredecessorComponentPlacement = objPredecessorComponentPlacement.OID;
							data.PredecessorComponentPlacement_ServerOID = objPredecessorComponentPlacement.ServerParent != null ? objPredecessorComponentPlacement.ServerParent.OID : 0;
						}
						if ( objSuccessorComponentPlacement != null)
						{
							data.SuccessorComponentPlacement = objSuccessorComponentPlacement.OID;
							data.SuccessorComponentPlacement_ServerOID = objSuccessorComponentPlacement.ServerParent != null ? objSuccessorComponentPlacement.ServerParent.OID : 0;
						}
						if ( nPrecedenceType.HasValue)
						{
							data.PrecedenceType = nPrecedenceType.Value;
						}
						LoadData(GetChannel().CreateWithInitialData(data));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence(ProxyBiz.ComponentPlacement objPredecessorComponentPlacement,ProxyBiz.ComponentPlacement objSuccessorComponentPlacement,int? nPrecedenceType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				sessionTransaction.Commit();
			}
		}

		/// <Summary>
		/// <para>
		/// This method is part of the .NET deserialization and is automatically called when an instance is deserialized.
		/// It reinitializes all references that got lost and links/registers the static proxies properly.
		/// </para>
		/// </Summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Deserialization never passes a session, so the object is first bound to the session
			// reserved for deserialization. Only after that can _session be tested and the object
			// cache be reached.
			this.SetSessionInstance(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects are registered in the static cache. Other objects come back
			// reachable only through their parent links, which SetParentsAfterDeserialization
			// rebuilds next.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}

		/// <Summary>
		/// <para>This constructor creates a new instance of  Precedence without any initialization of properties.</para>
		/// </Summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Precedence(ProxyArch.Session session) if you are connecting to more than one adapter.", false)]
		public Precedence()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence()");
			}

			Int32 nAttemptCount = 0;
			while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
						continue;
					}

					// There is no transaction scope here, unlike the initializing overloads, so
					// this parameterless create is not grouped with other changes in the session.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Precedence(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <Summary>
		/// <para>This constructor creates a new instance of  Precedence without any initialization of properties.</para>
		/// </Summary>
		/// <param name="session">Parameter <paramref name="session"/> is specifying the related session that should be used by this proxy object.</param>
		public Precedence(Session session):base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence()");
			}

			Int32 nAttemptCount = 0;
			while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
						continue;
					}

					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Precedence(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// <para>This constructor creates a new instance of the <see cref="Precedence"/> object and loads the passed data into this object.</para>
		/// <para>The parent instance passed is the direct parent in hierarchy and thus is the validation target (mandatory constraint etc. are validated against this parent).</para>
		/// </summary>
		/// <param name="data">The data contract containing the properties to set.</param>
		/// <param name="parent">The direct parent of this instance, also used as validation target.</param>
		/// <param name="session">Parameter <paramref name="session"/> is specifying the related session that should be used by this proxy object.</param>
		internal Precedence(Contracts.Data.Business.Objects.Precedence data, IObject parent, Session session) : base(session)
		{
			// The parent is set before LoadData because LoadData may register the object in caches
			// and validation runs against this parent. The second argument true differs from the
			// other internal constructors, which pass false.
			this.SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// <para>This constructor creates a new instance of the <see cref="Precedence"/> object and loads the passed data into this object.</para>
		/// <para>The parent instance passed is the direct parent in hierarchy and thus is the validation target (mandatory constraint etc. are validated against this parent).</para>
		/// </summary>
		/// <param name="data">The data contract containing the properties to set.</param>
		/// <param name="parent">The direct parent of this instance, also used as validation target.</param>
		/// <param name="aid">The association through which this instance is referenced by its parent.</param>
		/// <param name="session">Parameter <paramref name="session"/> is specifying the related session that should be used by this proxy object.</param>
		internal Precedence(Contracts.Data.Business.Objects.Precedence data, IObject parent, AssociationId aid, Session session) : base(session)
		{
			this.SetParent(parent, false);
			LoadData(data);
			// The association id is stored after loading and before cache registration, so
			// OnUpdatedAssociation later sends the association through which the parent holds this
			// object.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// <para>Instances of this proxy are created usually when the corresponding ServerObject is creating the object and raises the event.</para>
		/// <para>In that case not the normal constructor is used but this one to create the proxy side.</para>
		/// </summary>
		/// <param name="parent">This instance is the direct parent of this newly instantiated object.</param>
		/// <param name="session">Parameter <paramref name="session"/> is specifying the related session that should be used by this proxy object.</param>
		/// <param name="notificationCreate">By passing an instance the created notification, the object already sets all properties to the initial values.</param>
		internal Precedence(IObject parent, NotificationCreateSubObject notificationCreate, Session session):base(session, notificationCreate)
		{
			this.SetParent(parent, false);
			// Construction from a create notification does not go through LoadData, so the object
			// type is set here. Property values come only from any update notification carried by
			// the create notification.
			UpdateObjectType(ObjectType.Precedence);

			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// IsLoaded is set only after the update packets are applied, so readers never see a
			// half-initialised object as loaded.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <Summary>
		/// <para>Instances of this proxy are created usually when the corresponding ServerObject is creating the object and raises the event.</para>
		/// <para>In that case not the normal constructor is used but this one to create the proxy side.</para>
		/// </Summary>
		/// <param name="parent">This instance is the direct parent of this newly instantiated object.</param>
		/// <param name="aid">The association through which this instance is referenced by its parent.</param>
		/// <param name="session">Parameter <paramref name="session"/> is specifying the related session that should be used by this proxy object.</param>
		internal Precedence(IObject parent, AssociationId aid, Session session):base(session)
		{
			this.SetParent(parent, false);
			UpdateObjectType(ObjectType.Precedence);

			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion Constructors
		#region Internal Methods

		/// <summary>
		/// <para>This method is automatically called within the LoadData implementations and thus just a helper implementation.</para>
		/// <para>This helper automatically casts the passed <paramref name="data"/> onto the expected data contract type.</para>
		/// </summary>
		/// <param name="data">The data contract containing the properties that will be set.</param>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			var baseData = data as Contracts.Data.Business.Objects.Precedence;
			if (baseData != null)
			{
				LoadData(baseData);
			}
		}

		/// <Summary>
		/// <para>This method automatically assigns all properties of the passed <paramref name="data"/> to this instance.</para>
		/// </Summary>
		/// <param name="data">The data contract containing the properties that will be set.</param>
		internal void LoadData(Contracts.Data.Business.Objects.Precedence data)
		{
			// Save against concurrent loading.
			lock (LockObject)
			{
				// Resource objects are loaded once per session. A second LoadData on a loaded
				// resource object is ignored, so a Reload cannot refresh it.
				if (IsLoaded && IsResourceObject) return;

				Logger.DoLog("Loading Precedence with OID: {0}",
							 data.OID);

				// IsLoaded stays false for the whole load, inside the lock, and is set true again
				// only at the end.
				IsLoaded = false;
				
				// Negative OIDs are temporary ids for objects not yet confirmed. If the session
				// has already mapped such an id to a server OID, the mapped OID is written back
				// into the data contract before use, so the caches key on the final OID.
				if ( data.OID < 0)
				{
					if ( SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				SetOid(data.OID);
				_fieldPrecedenceType = data.PrecedenceType;
				// Registration happens before base.LoadData, so lookups made by the base load can
				// already find this instance by its OID.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);
				_fieldPredecessorComponentPlacementId.SetOID( data.PredecessorComponentPlacement, SessionInstance);
				// Only the referenced OIDs are kept from the contract. The cached placement
				// objects are dropped so the getters resolve them again against the new OIDs.
				_fieldPredecessorComponentPlacement = null;
				_fieldSuccessorComponentPlacementId.SetOID( data.SuccessorComponentPlacement, SessionInstance);
				_fieldSuccessorComponentPlacement = null;
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				
				
				UpdateObjectType(ObjectType.Precedence);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <Summary>
		/// <para>This method is specifically implemented to trigger a reload of this non root object.</para>
		/// <para>All other objects usually only had its root to reload because that one from itself already triggers its children.</para>
		/// <para>A non root object would lead to a complete hierarchical reload and would exceed the amount of data to be transfered, thus-</para>
		/// <para>is implemented only on request for non root objects.</para>
		/// </Summary>
		public override void Reload()
		{
			// Log the current operation.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence.Reload()");
			}

			// Implement a loop which will handle server alive transitions gracefully.
			Int32 nAttemptCount = 0;
			while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Check if the server is alive and wait for server to be alive if not.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
						continue;
					}

					// Ask the server to reload this object.
					Contracts.Data.Business.Objects.Precedence precedence = GetChannel().Reload(OID, ParentId, ServerObjectId);
					// Handle the reloaded object.
					LoadData(precedence);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Precedence.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		#endregion Internal Methods
		#region Properties

		/// <Summary>
		/// <para>Reference to component placement that has to placed first.</para>
		/// </Summary>
		[Documentation("Reference to component placement that has to placed first.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
		[PropertyStereoType(PropertyType.Reference)]
		public ComponentPlacement PredecessorComponentPlacement
		{
			get
			{
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Check if the server is alive and wait for server to be alive if not.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						// A cached reference returns at once without a server call, but only after
						// the liveness check above, so even a cached read can block while the
						// service is down.
						if ( _fieldPredecessorComponentPlacement != null)
						{
							break;
						}

						// If the information is not cached already get it from the cache and add the returned value stored in "_fieldPredecessorComponentPlacement" to the cache of this subobject.
						if (_fieldPredecessorComponentPlacementId.IsLoaded)
						{
							// The session cache is tried first. The false argument is passed
							// through as shown, and only a miss or an empty id falls through to
							// the server call.
							_fieldPredecessorComponentPlacement = SessionInstance.ObjectCache.GetSubObject<ComponentPlacement>(_fieldPredecessorComponentPlacementId.OID, false);
						}
						// Both an empty id and a cache miss lead to the server. When the server
						// returns null, the field stays null and the getter returns null without
						// retrying.
						if ( _fieldPredecessorComponentPlacementId.IsEmpty || _fieldPredecessorComponentPlacement == null)
						{
							Contracts.Data.Business.Objects.ComponentPlacement componentPlacementReturn = GetChannel().get_PredecessorComponentPlacementNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							if (componentPlacementReturn != null)
							{
								_fieldPredecessorComponentPlacementId.SetOID(componentPlacementReturn.OID, SessionInstance);
								// The placement is created or reused as a non-server reference,
								// with this precedence as parent under ServerParentNamed, so later
								// lookups through the cache find the same instance.
								_fieldPredecessorComponentPlacement = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.ComponentPlacement, ComponentPlacement>(SessionInstance, componentPlacementReturn, this, ServerParentNamed);
							}
						  
						}
	
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence:ProxyBiz.ComponentPlacement PredecessorComponentPlacement: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return _fieldPredecessorComponentPlacement;
			}
			set
			{
				// Assigning the same object, or null when no reference was ever loaded, is a no-op
				// and sends nothing to the server.
				if ((_fieldPredecessorComponentPlacement != null && _fieldPredecessorComponentPlacement.Equals(value)) || (!_fieldPredecessorComponentPlacementId.IsLoaded && value == null))
				{
					return;
				}

				//Check if the object is created from the same session as the current instance.
				ValidateObjectSessionInstances(value);

				using (var sessionTransaction = new TransactionScope(SessionInstance))
				{
					Int32 nAttemptCount = 0;
					while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// Check if the server is alive and wait for server to be alive if not.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
								continue;
							}

							// Resolves the old link for undo before the server changes it.
							_fieldPredecessorComponentPlacement = PredecessorComponentPlacement;
							if (value != null)
							{
								// The server is updated before the local state. If the call
								// throws, the id, the rollback record and the field all keep their
								// old values.
								GetChannel().set_PredecessorComponentPlacementRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldPredecessorComponentPlacementId.SetOID(value.OID, SessionInstance);
								// The previous object is recorded for rollback before the field is
								// overwritten. IUndo.Undo later swaps it back, and this order is
								// what makes that swap restore the old value.
								RollbackManager.Set(_fieldPredecessorComponentPlacement, PropertyId.Precedence_PredecessorComponentPlacement, this);
								_fieldPredecessorComponentPlacement = value;
							}
							else
							{
								// Clearing uses the plain setter with null, not the Ref variant.
								// The OID is set to 0 and the old placement is removed from the
								// named server parent's sub-objects, so it is no longer found
								// there.
								GetChannel().set_PredecessorComponentPlacement(OID, ParentId, ServerObjectId, null);
								_fieldPredecessorComponentPlacementId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldPredecessorComponentPlacement, PropertyId.Precedence_PredecessorComponentPlacement, this);
								if (ServerParentNamed != null)
								{
									ServerParentNamed.RemoveSubObject(_fieldPredecessorComponentPlacement);
								}
								_fieldPredecessorComponentPlacement = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Precedence:ProxyBiz.ComponentPlacement PredecessorComponentPlacement: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
	
					// Only an exception rethrown from the catch-all skips Commit. Running out of
					// communication retries still commits.
					sessionTransaction.Commit(); // this will be ignored if an exception was raised before
				}
			}
		}

		/// <Summary>
		/// <para>Reference to component placement that has to placed afterwards.</para>
		/// </Summary>
		[Documentation("Reference to component placement that has to placed afterwards.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
		[PropertyStereoType(PropertyType.Reference)]
		public ComponentPlacement SuccessorComponentPlacement
		{
			get
			{
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Check if the server is alive and wait for server to be alive if not.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						// Mirrors the predecessor getter: the cached field first, then the session
						// cache by OID, then the server.
						if ( _fieldSuccessorComponentPlacement != null)
						{
							break;
						}

						// If the information is not cached already get it from the cache and add the returned value stored in "_fieldSuccessorComponentPlacement" to the cache of this subobject.
						if (_fieldSuccessorComponentPlacementId.IsLoaded)
						{
							_fieldSuccessorComponentPlacement = SessionInstance.ObjectCache.GetSubObject<ComponentPlacement>(_fieldSuccessorComponentPlacementId.OID, false);
						}
						if ( _fieldSuccessorComponentPlacementId.IsEmpty || _fieldSuccessorComponentPlacement == null)
						{
							Contracts.Data.Business.Objects.ComponentPlacement componentPlacementReturn = GetChannel().get_SuccessorComponentPlacementNi(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							if (componentPlacementReturn != null)
							{
								_fieldSuccessorComponentPlacementId.SetOID(componentPlacementReturn.OID, SessionInstance);
								_fieldSuccessorComponentPlacement = global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ObjectInstanceHelper.GetOrCreateNonserverReference<Contracts.Data.Business.Objects.ComponentPlacement, ComponentPlacement>(SessionInstance, componentPlacementReturn, this, ServerParentNamed);
							}
						  
						}
	
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence:ProxyBiz.ComponentPlacement SuccessorComponentPlacement: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return _fieldSuccessorComponentPlacement;
			}
			set
			{
				// The same no-op rule as the predecessor setter: an equal object, or null with no
				// loaded id, sends nothing.
				if ((_fieldSuccessorComponentPlacement != null && _fieldSuccessorComponentPlacement.Equals(value)) || (!_fieldSuccessorComponentPlacementId.IsLoaded && value == null))
				{
					return;
				}

				//Check if the object is created from the same session as the current instance.
				ValidateObjectSessionInstances(value);

				using (var sessionTransaction = new TransactionScope(SessionInstance))
				{
					Int32 nAttemptCount = 0;
					while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// Check if the server is alive and wait for server to be alive if not.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
								continue;
							}

							// Resolves the old link for undo before the server changes it.
							_fieldSuccessorComponentPlacement = SuccessorComponentPlacement;
							// Mirrors the predecessor setter: the server first, then the id, the
							// rollback record and the field, in that order.
							if (value != null)
							{
								GetChannel().set_SuccessorComponentPlacementRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldSuccessorComponentPlacementId.SetOID(value.OID, SessionInstance);
								RollbackManager.Set(_fieldSuccessorComponentPlacement, PropertyId.Precedence_SuccessorComponentPlacement, this);
								_fieldSuccessorComponentPlacement = value;
							}
							else
							{
								GetChannel().set_SuccessorComponentPlacement(OID, ParentId, ServerObjectId, null);
								_fieldSuccessorComponentPlacementId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldSuccessorComponentPlacement, PropertyId.Precedence_SuccessorComponentPlacement, this);
								if (ServerParentNamed != null)
								{
									ServerParentNamed.RemoveSubObject(_fieldSuccessorComponentPlacement);
								}
								_fieldSuccessorComponentPlacement = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Precedence:ProxyBiz.ComponentPlacement SuccessorComponentPlacement: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
	
					sessionTransaction.Commit(); // this will be ignored if an exception was raised before
				}
			}
		}

		/// <Summary>
		/// <para>Type of the precendece found by the  precedence finder tool. (For internal use only)</para>
		/// </Summary>
		[DefaultValue(0)]
		[Documentation("Type of the precendece found by the  precedence finder tool. (For internal use only)")]
        [Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Int32 PrecedenceType
		{
			get
			{
				// This getter reads only the local field, which LoadData, update notifications and
				// Undo keep current. It makes no server call.
				return _fieldPrecedenceType;
			}
			set
			{
				// Setting the current value returns early, so no server call and no rollback entry
				// is produced.
				if (_fieldPrecedenceType.Equals(value))
				{
					return;
				}

				using (var sessionTransaction = new TransactionScope(SessionInstance))
				{
					Int32 nAttemptCount = 0;
					while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// Check if the server is alive and wait for server to be alive if not.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
								continue;
							}

							// The server is updated first. The rollback record and the local field
							// change only after that call succeeds.
							GetChannel().set_PrecedenceType(OID, ParentId, ServerObjectId, value);
							RollbackManager.Set(_fieldPrecedenceType, PropertyId.Precedence_PrecedenceType, this);
							_fieldPrecedenceType = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Precedence:int PrecedenceType: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
	
					sessionTransaction.Commit(); // this will be ignored if an exception was raised before
				}
			}
		}

		/// <Summary>
		/// <para>This property is automatically generated from .NET reflection in order to get the possible values used for display purposes to show all possible values for one predecessor placement line.</para>
		/// </Summary>
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
		[Lookup("PlacementPositionList")]
        [Model(false)]
		public string PredecessorPlacement
		{
			get
			{
				string value = null;
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Check if the server is alive and wait for server to be alive if not.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						// This value lives only on the server and is fetched again on every read,
						// with nothing cached. If all attempts fail, null is returned.
						value = GetChannel().get_PredecessorPlacement(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence:string PredecessorPlacement: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return value;
			}
			set
			{
				using (var sessionTransaction = new TransactionScope(SessionInstance))
				{
					Int32 nAttemptCount = 0;
					while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// Check if the server is alive and wait for server to be alive if not.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
								continue;
							}

							// There is no equality check and no rollback record for this property,
							// so every assignment goes to the server and cannot be undone through
							// IUndo.
							GetChannel().set_PredecessorPlacement(OID, ParentId, ServerObjectId, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Precedence:string PredecessorPlacement: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
	
					sessionTransaction.Commit(); // this will be ignored if an exception was raised before
				}
			}
		}

		/// <Summary>
		/// <para>This property is automatically generated from .NET reflection in order to get the possible values used for display purposes to show all possible values for one successor placement line.</para>
		/// </Summary>
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Editors.LookupEditor", "Siemens.SiplacePro.Framework")]
		[Lookup("PlacementPositionList")]
        [Model(false)]
		public string SuccessorPlacement
		{
			get
			{
				string value = null;
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Check if the server is alive and wait for server to be alive if not.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						// Fetched from the server on every read. If all attempts fail, null is
						// returned.
						value = GetChannel().get_SuccessorPlacement(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence:string SuccessorPlacement: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return value;
			}
			set
			{
				using (var sessionTransaction = new TransactionScope(SessionInstance))
				{
					Int32 nAttemptCount = 0;
					while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// Check if the server is alive and wait for server to be alive if not.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
								continue;
							}

							// As with PredecessorPlacement, there is no change check and no
							// rollback entry.
							GetChannel().set_SuccessorPlacement(OID, ParentId, ServerObjectId, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Precedence:string SuccessorPlacement: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
	
					sessionTransaction.Commit(); // this will be ignored if an exception was raised before
				}
			}
		}

		/// <Summary>
		/// <para>This property is automatically generated from .NET reflection in order to get the list of placement positions.</para> 
		/// </Summary>
		[Model(false)]
		public string[] PlacementPositionList
		{
			get
			{
				string[] listReturn = null;
				string[] objReturn = null;
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Check if the server is alive and wait for server to be alive if not.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						// If the server returns null, or every attempt fails, the property returns
						// null rather than an empty array.
						objReturn = GetChannel().get_PlacementPositionList(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence:string [] PlacementPositionList: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				if (objReturn != null)
				{
					//If not already set to the proper value, do so now.
					if (listReturn == null)
					{
						// The server array is copied element by element into a new array, so the
						// caller never holds the array the channel returned.
						var list = new List<string>();
						foreach (string objEnumerationValue in objReturn)
						{
							list.Add(objEnumerationValue);
						}
						listReturn = list.ToArray();
					}
				}
				return listReturn;
			}
		}

		/// <Summary>
		/// <para>Read only property to get the conflict number of this precedence.</para>
		/// </Summary>
		[Model(false)]
		public string ConflictNumber
		{
			get
			{
				string value = null;
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Check if the server is alive and wait for server to be alive if not.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						// A server-side read-only value, fetched again on every read.
						value = GetChannel().get_ConflictNumber(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence:string ConflictNumber: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return value;
			}
		}

		/// <Summary>
		/// <para>Property to get or set the row (in the components grid) of this precedence.</para>
		/// </Summary>
		[Model(false)]
		public Int32 ConflictRow
		{
			get
			{
				Int32 value = 0;
				Int32 nAttemptCount = 0;
				while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Check if the server is alive and wait for server to be alive if not.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
							continue;
						}

						// If every attempt fails, 0 is returned, which looks the same as a real
						// row 0.
						value = GetChannel().get_ConflictRow(OID, ParentId, ServerObjectId);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
					}
					catch (SocketException sex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Precedence:int ConflictRow: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				return value;
			}
			set
			{
				using (var sessionTransaction = new TransactionScope(SessionInstance))
				{
					Int32 nAttemptCount = 0;
					while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							// Check if the server is alive and wait for server to be alive if not.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
								continue;
							}

							// No local state or rollback entry is touched, so this change is
							// visible only through the server.
							GetChannel().set_ConflictRow(OID, ParentId, ServerObjectId, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
						}
						catch (SocketException sex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Precedence:int ConflictRow: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
	
					sessionTransaction.Commit(); // this will be ignored if an exception was raised before
				}
			}
		}
	
		#endregion Properties



		#region Public Methods

		/// <Summary>
		/// <para>This method implements the change notification when the parent of where this object presents is being changed.</para>
		/// <para>This typically happens when updating aggregations and this object is a value type within this aggregation.</para>
		/// </Summary>
		protected override void OnUpdatedAssociation()
		{
			// Log the current operation.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence.OnUpdatedAssociation()");
			}

			// Implement a loop which will handle server alive transitions gracefully.
			Int32 nAttemptCount = 0;
			while (nAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Check if the server is alive and wait for server to be alive if not.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttemptCount);
						continue;
					}

					// Inform the server about the changed association.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, cex, SessionInstance);
				}
				catch (SocketException sex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttemptCount, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Precedence.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}


		#endregion Public Methods

		#region Private Methods

		/// <summary>
		/// Helper method to establish/re-establish the channel for communication with the service.
		/// </summary>
		/// <returns></returns>
		private IPrecedence GetChannel()
		{
			// The channel is looked up by interface name on every call, so each operation gets the
			// session's current channel, including one re-established after a reconnect.
			return SessionManager.GetChannel<IPrecedence>("IPrecedence", SessionInstance);
		}

		#endregion Private Methods
		#region IProxy

		/// <summary>
		/// Implementation of interface IProxy.GetProxy()
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		#endregion IProxy

		#region Internal Methods

		/// <summary>
		/// <para>This methods creates the proper instance out of the notification whenever a sub object is created.</para>
		/// </summary>
		/// <param name="notificationCreate">The notification giving the create instructions for the object.</param>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			// The association id is cast but not used here. All create handling goes to the custom
			// hook.
			var association = (AssociationId) notificationCreate.AID_Int;
			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// <para>This methods handles to delete a sub object.</para>
		/// </summary>
		/// <param name="nDeleteSubObjectOid">The OID of the sub object to be deleted.</param>
		internal override bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Processes notification by updating the corresponding properties.
		/// </summary>
		/// <param name="notificationUpdate">The notifications to be processed.</param>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Packets are applied in the order received. Each known property goes through the
			// versioned setters, and any unknown property id falls to the custom hook.
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				Int32 nVersion = packet.Version;
				switch ((PropertyId) packet.PropertyId_Int)
				{
					case (PropertyId.Precedence_PredecessorComponentPlacement):
						// For references the packet carries the new OID as an Int32. Both the
						// cached object and its coupler are updated, subject to the packet
						// version.
						SetVersionAndUpdateReference<ComponentPlacement>(PropertyId.Precedence_PredecessorComponentPlacement, nVersion, ref _fieldPredecessorComponentPlacement, _fieldPredecessorComponentPlacementId, (System.Int32) packet.NewValue);
						break;
					case (PropertyId.Precedence_SuccessorComponentPlacement):
						SetVersionAndUpdateReference<ComponentPlacement>(PropertyId.Precedence_SuccessorComponentPlacement, nVersion, ref _fieldSuccessorComponentPlacement, _fieldSuccessorComponentPlacementId, (System.Int32) packet.NewValue);
						break;
					case (PropertyId.Precedence_PrecedenceType):
						SetVersionAndUpdate<System.Int32>(PropertyId.Precedence_PrecedenceType, nVersion, ref _fieldPrecedenceType, (System.Int32) packet.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		/// <Summary>
		/// <para>This methods gets the object with the given OID from the object tree that has been retrieved from the server.</para>
		/// </Summary>
		/// <param name="nOid">The OID of the object which is to be returned.</param>
		/// <returns>Returns the object if found and null otherwise.</returns>
		public override IObject FindObject(Int32 nOid)
		{
			IObject objectResult = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				objectResult = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The result is logged from finally, so a search that throws is also logged as
				// "did not find".
				if (objectResult != null)
				{
					Logger.DoLog("Precedence[{2}].FindObject({0}) found object type: {1}", nOid, objectResult.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("Precedence[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return objectResult;
		}

		/// <summary>
		/// Finds the object with the given oid in the hierarchy. The call is also propagated to the sub-objects.
		/// Returns null if is was not ared in the demanded hierarchy.
		/// This method must be overridden by each aggregating object.
		/// </summary>
		/// <param name="nOid"> The oid of the object we are looking for.</param>
		/// <returns> The found object.</returns>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			IObject objectResult = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				objectResult = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objectResult != null)
				{
					Logger.DoLog("Precedence[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objectResult.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("Precedence[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return objectResult;
		}

		/// <Summary>
		/// <para>This methods is used to collect all Siplace.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase instances which are called to receive change notifications.</para>
		/// </Summary>
		/// <param name="bOnlyIncludeLoaded">Flag to allow getting only the loaded aggregations or also those which have not yet been loaded.</param>
		/// <param name="nHierarchyLevel">The level up to which the search should be propagated.</param>
		/// <param name="dictServerObjects">This dictionary receives the server objects found.</param>
		public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{
			// The null check comes before any logging, because the finally block reads
			// dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("Precedence[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <Summary>
		/// <para>This method collects this object and its dependent sub objects.</para>
		/// </Summary>
		/// <param name="childObjects">This list receives the objects found.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <Summary>
		/// Finds the server object with the given SPI unique id in the hierarchy.
		/// The call is also propagated to the sub-objects.
		/// Returns null if it is not loaded and the demanded hierarchy wasn't,
		/// because the search didn't traveled further.
		/// </Summary>
		/// <param name="nServerObjectId">The server object ID to be searched for.</param>
		/// <returns> The found object.</returns>
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			IObject objectResult = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				objectResult = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objectResult != null)
				{
					Logger.DoLog("Precedence[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objectResult.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("Precedence[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return objectResult;
		}

		/// <Summary>
		/// Checks if the given object is referenced within the object model hierarchy by examining the OID.
		/// If true is returned this object should not be freed.
		/// The call is also propagated to the sub-objects. Thus freeing an object which is still
		/// referenced within the object model hierarchy cannot happen.
		/// </Summary>
		/// <param name="nOid">The OID to be searched for.</param>
		/// <returns>True if this object or a sub-object ia aware of an object with the given OID.</returns>
		public override Boolean IsReferencedInHierarchy(Int32 nOid)
		{
			Boolean blnFoundFlag = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting Precedence[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				blnFoundFlag = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("Precedence[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, blnFoundFlag, OID);
			}

			return blnFoundFlag;
		}

		/// <Summary>
		/// <para>This method handles the undo operation for one property by restoring its original value.</para>
		/// </Summary>
		/// <param name="operation">The undo operation holding the property and its original value.</param>
		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is handled. The swapped-out current value
			// is written into objOrgValue and stored back into the operation.
			UndoProperty undoProperty = operation[0];
			PropertyId Id = undoProperty.Id;
			object objOrgValue = undoProperty.Value;
			switch (Id)
			{
				case PropertyId.Precedence_PredecessorComponentPlacement:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + Id + "] Value ] [" + _fieldPredecessorComponentPlacement + "] Orig Value = [" + objOrgValue + "].", "Undo");
					// A placement being replaced by a different instance is detached from the
					// sub-object cache and loses its parent. If the restored value is the same
					// instance, it is left attached.
					if (_fieldPredecessorComponentPlacement != null && !ReferenceEquals(_fieldPredecessorComponentPlacement, (ComponentPlacement)(objOrgValue)))
					{
						_fieldPredecessorComponentPlacement.RemoveFromSubObjectCacheAndSetParentNull();
					}
					var currentValuePredecessorComponentPlacement = _fieldPredecessorComponentPlacement;
					_fieldPredecessorComponentPlacement = (ComponentPlacement)(objOrgValue);
					if (_fieldPredecessorComponentPlacement != null)
					{
						// The restored placement is re-parented to this object and registered
						// again, which reverses the detach done by the setter.
						_fieldPredecessorComponentPlacement.SetParent(this, false);
						_fieldPredecessorComponentPlacement.AddToServerObjectSubObjectCache(this);
					}
					objOrgValue = currentValuePredecessorComponentPlacement;
					break;
				case PropertyId.Precedence_SuccessorComponentPlacement:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + Id + "] Value ] [" + _fieldSuccessorComponentPlacement + "] Orig Value = [" + objOrgValue + "].", "Undo");
					if (_fieldSuccessorComponentPlacement != null && !ReferenceEquals(_fieldSuccessorComponentPlacement, (ComponentPlacement)(objOrgValue)))
					{
						_fieldSuccessorComponentPlacement.RemoveFromSubObjectCacheAndSetParentNull();
					}
					var currentValueSuccessorComponentPlacement = _fieldSuccessorComponentPlacement;
					_fieldSuccessorComponentPlacement = (ComponentPlacement)(objOrgValue);
					if (_fieldSuccessorComponentPlacement != null)
					{
						_fieldSuccessorComponentPlacement.SetParent(this, false);
						_fieldSuccessorComponentPlacement.AddToServerObjectSubObjectCache(this);
					}
					objOrgValue = currentValueSuccessorComponentPlacement;
					break;
				case PropertyId.Precedence_PrecedenceType:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + Id + "] Value ] [" + _fieldPrecedenceType + "] Orig Value = [" + objOrgValue + "].", "Undo");
					var currentValuePrecedenceType = _fieldPrecedenceType;
					// An unboxing cast, so the recorded value must be a boxed Int32. Any other
					// type throws InvalidCastException.
					_fieldPrecedenceType = (Int32)(objOrgValue);
					objOrgValue = currentValuePrecedenceType;
					break;
				default:
					objOrgValue = OnCustomUndo(Id, objOrgValue);
					break;
			}
			undoProperty.Value = objOrgValue;
		}

		#endregion Internal Methods
		#region Protected Methods

		/// <summary>
		/// <para>This method is the internal variation of the function FindObject which is allowed to call itself recursively.</para>
		/// <para>Never override FindObject and always make sure this function here is handling the search.</para>
		/// </summary>
		/// <param name="nOid">The OID to be searched for.</param>
		public override IObject InternalFindObject(Int32 nOid)
		{

			try
			{
				if (OID == nOid)
				{
					return this;
				}

				IObject objSearchResult = null;

				// Get reference to PredecessorComponentPlacement and call the InternalFindObject on it to look whether it is looked for.
				if (_fieldPredecessorComponentPlacement != null)
				{
					// The placement's own subtree is searched before its OID is compared. If the
					// recursive search already matches the placement itself, the explicit check
					// after it is never reached.
					objSearchResult = _fieldPredecessorComponentPlacement.InternalFindObject(nOid);
					if (objSearchResult != null)
					{
						return objSearchResult;
					}
					if (_fieldPredecessorComponentPlacement.OID == nOid)
					{
						return _fieldPredecessorComponentPlacement;
					}
				}
				// Get reference to SuccessorComponentPlacement and call the InternalFindObject on it to look whether it is looked for.
				if (_fieldSuccessorComponentPlacement != null)
				{
					objSearchResult = _fieldSuccessorComponentPlacement.InternalFindObject(nOid);
					if (objSearchResult != null)
					{
						return objSearchResult;
					}
					if (_fieldSuccessorComponentPlacement.OID == nOid)
					{
						return _fieldSuccessorComponentPlacement;
					}
				}
				// The custom hook is the last resort and its result is returned as is, null
				// included.
				objSearchResult = OnInternalFindObject(nOid);
				return objSearchResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// <para>This method is the internal variation of the function FindObjectDeep which is allowed to call itself recursively.</para>
		/// <para>Never override FindObjectDeep and always make sure this function here is handling the search.</para>
		/// </summary>
		/// <param name="nOid">The OID to be searched for.</param>
		public override IObject InternalFindObjectDeep(Int32 nOid)
		{

			try
			{
				IObject objSearchResult = null;
				if (OID == nOid)
				{
					return this;
				}
				if (_fieldPredecessorComponentPlacement != null)
				{
					objSearchResult = _fieldPredecessorComponentPlacement.InternalFindObjectDeep(nOid);
					if (objSearchResult != null)
					{
						return objSearchResult;
					}
					if (_fieldPredecessorComponentPlacement.OID == nOid)
					{
						return _fieldPredecessorComponentPlacement;
					}
				}
				if (_fieldSuccessorComponentPlacement != null)
				{
					objSearchResult = _fieldSuccessorComponentPlacement.InternalFindObjectDeep(nOid);
					if (objSearchResult != null)
					{
						return objSearchResult;
					}
					if (_fieldSuccessorComponentPlacement.OID == nOid)
					{
						return _fieldSuccessorComponentPlacement;
					}
				}
				objSearchResult = OnInternalFindObjectDeep(nOid);
				return objSearchResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// <para>This method is the internal variation of the function FindServerObject which is allowed to call itself recursively.</para>
		/// <para>Never override FindServerObject and always make sure this function here is handling the search.</para>
		/// </summary>
		/// <param name="nServerObjectId">The server object ID to be searched for.</param>
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{

			try
			{
				IObject objSearchResult = null;

				// Get reference to PredecessorComponentPlacement and call the InternalFindServerObject on it to look whether it is looked for.
				if (_fieldPredecessorComponentPlacement != null)
				{
					objSearchResult = _fieldPredecessorComponentPlacement.InternalFindServerObject(nServerObjectId);
					if (objSearchResult != null)
					{
						return objSearchResult;
					}
				}
				// Get reference to SuccessorComponentPlacement and call the InternalFindServerObject on it to look whether it is looked for.
				if (_fieldSuccessorComponentPlacement != null)
				{
					objSearchResult = _fieldSuccessorComponentPlacement.InternalFindServerObject(nServerObjectId);
					if (objSearchResult != null)
					{
						return objSearchResult;
					}
				}
				objSearchResult = OnInternalFindServerObject(nServerObjectId);
				return objSearchResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <Summary>
		/// <para>This method is the internal variation of the function GetChildServerObjects which is allowed to call itself recursively.</para>
		/// <para>Never override GetChildServerObjects and always make sure this function here is handling the search.</para>
		/// </Summary>
		/// <param name="bOnlyIncludeLoaded">Flag to allow getting only the loaded aggregations or also those which have not yet been loaded.</param>
		/// <param name="nHierarchyLevel">The level up to which the search should be propagated.</param>
		/// <param name="dictServerObjects">This dictionary contains the list of server objects retrieved so far or this search.</param>        
		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ServerObjectBase, Int32> dictServerObjects)
		{

			try
			{
				// The level is raised once here and the same raised value is passed to both
				// placements and the hook.
				nHierarchyLevel = nHierarchyLevel + 1;

				// check first value object references and call GetChildServerObjects on it.
				if (_fieldPredecessorComponentPlacement != null && !_fieldPredecessorComponentPlacement.IsResourceObject)
				{
					_fieldPredecessorComponentPlacement.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// check second value object references and call GetChildServerObjects on it.
				if (_fieldSuccessorComponentPlacement != null && !_fieldSuccessorComponentPlacement.IsResourceObject)
				{
					_fieldSuccessorComponentPlacement.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <Summary>
		/// <para>This method is the internal variation of the function GetChildSubObjects which is allowed to call itself recursively.</para>
		/// <para>Never override GetChildSubObjects and always make sure this function here is handling the search.</para>
		/// </Summary>
		/// <param name="childObjects">This list contains the list of objects retrieved so far or this search.</param>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added before its children, giving a parent-first order. There is
				// no duplicate check, so a caller that reaches the same object twice gets it
				// listed twice.
				childObjects.Add(this);

				// check first value object references and call GetChildDependentObjects on it.
				if (_fieldPredecessorComponentPlacement != null && !_fieldPredecessorComponentPlacement.IsResourceObject && !_fieldPredecessorComponentPlacement.IsNamedObject)
				{
					_fieldPredecessorComponentPlacement.InternalGetChildSubObjects(childObjects);
				}

				// check second value object references and call GetChildDependentObjects on it.
				if (_fieldSuccessorComponentPlacement != null && !_fieldSuccessorComponentPlacement.IsResourceObject && !_fieldSuccessorComponentPlacement.IsNamedObject)
				{
					_fieldSuccessorComponentPlacement.InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <Summary>
		/// <para>This method is the internal variation of the function IsReferencedInHierarchy which is allowed to call itself recursively.</para>
		/// <para>Never override IsReferencedInHierarchy and always make sure this function here is handling the search.</para>
		/// </Summary>
		/// <param name="nOid">The OID to be searched for.</param>
		public override bool InternalIsReferencedInHierarchy(Int32 nOid)
		{

			try
			{
				// Check if the OID is the same as in our own OID.
				if (OID == nOid)
				{
					return true;
				}
				// Get reference to PredecessorComponentPlacement and call this method to look whether the OID is searched for.
				if (_fieldPredecessorComponentPlacement != null)
				{
					if (_fieldPredecessorComponentPlacement.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldPredecessorComponentPlacement.OID == nOid)
					{
						return true;
					}
				}
				// Get reference to SuccessorComponentPlacement and call this method to look whether the OID is searched for.
				if (_fieldSuccessorComponentPlacement != null)
				{
					if (_fieldSuccessorComponentPlacement.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldSuccessorComponentPlacement.OID == nOid)
					{
						return true;
					}
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Precedence.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		#endregion Protected Methods
	}
}
