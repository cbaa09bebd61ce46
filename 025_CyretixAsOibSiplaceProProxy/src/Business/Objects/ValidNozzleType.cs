/*
 * Client-side proxy for one ValidNozzleType record that lives on a remote service and is reached
 * through a typed channel looked up per session. Public constructors create the record remotely,
 * optionally with an initial NozzleType reference; internal constructors wrap data or create
 * notifications already received from the server. Every remote call runs inside the same retry
 * loop, which checks the session's liveness first and hands communication and socket failures to
 * ReliableChannelHelper. The only business property is the NozzleType reference, stored as an OID
 * in a Coupler plus a lazily resolved object cache that LoadData, the setter, update notifications
 * and Undo keep in step. The Find, child-collection and hierarchy methods walk that one reference
 * and then defer to the base class hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Using Directives
	using System;
	using System.Resources;
	using System.Collections.Generic;
	using System.ServiceModel;

	using Cyretix.As.Oib.Common.Proxy;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

	using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
	using ContractData = Cyretix.As.Oib.SiplacePro.Contracts.Data;
	using ContractServices = Cyretix.As.Oib.SiplacePro.Contracts.Service;
	using ContractNotification = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

	using CategoryAttribute = System.ComponentModel.CategoryAttribute;	
	using DefaultValueAttribute = System.ComponentModel.DefaultValueAttribute;
	using TypeConverterAttribute = System.ComponentModel.TypeConverterAttribute;
	using ExpandableObjectConverter = System.ComponentModel.ExpandableObjectConverter;
	#endregion // Using Directives

	/// <summary>
	/// Instances can be serialized; after deserialization, the IDeserializationCallback
	/// implementation below reattaches the session, re-registers resource objects and restores
	/// parent links.
	/// </summary>
	[global::System.SerializableAttribute()]

	public sealed class ValidNozzleType : NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
	{
		#region Fields

		/// <summary>
		/// Resolved NozzleType object, or null while it has not been resolved yet; the getter and
		/// the Find methods fill it on demand from _fieldNozzleTypeId.
		/// </summary>
		private ProxyBiz.NozzleType _fieldNozzleType;
		/// <summary>
		/// Holds the OID of the referenced NozzleType; the setter and Undo write 0 into it when the
		/// reference is cleared. It is readonly, so it is updated only through SetOID and never
		/// replaced.
		/// </summary>
		private readonly Coupler _fieldNozzleTypeId = new Coupler();

		#endregion Fields

		#region Constructors

		#region public

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="objNozzleType">The related NozzleType, or null if there should be no relation.</param>
		[ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use " +
                            "ValidNozzleType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public ValidNozzleType( ProxyBiz.NozzleType objNozzleType)
		{
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType(objNozzleType==null?0:objNozzleType.OID)");
			}

            // Create and the initial reference are sent in one remote call inside a transaction
            // scope; Commit is reached only if the loop exits without an exception, because the
            // final catch rethrows.
            using (TransactionScope _Transaction = new TransactionScope(SessionInstance))
            {
                // Shared retry pattern: the counter is passed by ref to the helpers, so the loop
                // ends only when a call succeeds and breaks, a helper advances the counter to
                // MaxNumberOfRetryAttempts, or a non-communication exception is rethrown.
                int _nRetryAttempts = 0;
                while (_nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the session is known to be down and is not initializing, no remote
                        // call is attempted; the helper re-checks liveness, and continue goes back
                        // to the loop test.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref _nRetryAttempts);
                            continue;
                        }

                        ContractData.Business.Objects.ValidNozzleType _objectData = new ContractData.Business.Objects.ValidNozzleType();
                        // A null argument leaves NozzleType at its default in the data contract,
                        // so the record is created without a reference.
                        if( objNozzleType != null )
                        {
                            _objectData.NozzleType = objNozzleType.OID;
                        }

                        // The server returns the created object's data, which LoadData uses to
                        // assign the OID and register this proxy in the session cache.
                        LoadData(GetChannel().CreateWithInitialData(_objectData));
                        // A successful round trip marks the service alive again, so later calls
                        // skip the liveness check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication and socket failures are retried through the helper; any
                        // other exception is logged and rethrown at once.
                        ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ValidNozzleType(ProxyBiz.NozzleType objNozzleType): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                _Transaction.Commit();
            }
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="objNozzleType">The related NozzleType, or null if there should be no relation.</param>
		/// <param name="session">The session to execute the operation on.</param>
		public ValidNozzleType( ProxyBiz.NozzleType objNozzleType, Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType(objNozzleType==null?0:objNozzleType.OID)");
			}

            // Same flow as the obsolete constructor above, but on the session passed in through
            // the base constructor instead of the default one.
            using (TransactionScope _Transaction = new TransactionScope(SessionInstance))
            {
                int _nRetryAttempts = 0;
                while (_nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref _nRetryAttempts);
                            continue;
                        }

                        // Only the OID of the related NozzleType is sent; null leaves the
                        // reference unset.
                        ContractData.Business.Objects.ValidNozzleType _objectData = new ContractData.Business.Objects.ValidNozzleType();
                        if( objNozzleType != null )
                        {
                            _objectData.NozzleType = objNozzleType.OID;
                        }

                        LoadData(GetChannel().CreateWithInitialData(_objectData));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ValidNozzleType(ProxyBiz.NozzleType objNozzleType, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                        throw;
                    }
                }
                _Transaction.Commit();
            }
		}

        #endregion public

        #endregion Constructors

        #region Public Instance Methods

        #region IDeserializationCallback Implementation

		/// <summary>
		/// Runs after the whole object graph has been deserialized, so the parent and session
		/// objects it refers to already exist.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session must be set first, because the cache registration below and LoadData
			// rely on SessionInstance.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects go into the static non-server cache, the same rule LoadData
			// applies on load.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}

            SetParentsAfterDeserialization();
            
		}

        #endregion IDeserializationCallback Implementation

        #endregion Public Instance Methods

        #region Create Methods

        #region public
		/// <summary>
		/// Constructor
		/// </summary>
		[ObsoleteAttribute("This constructor only works when connecting to one SPI adapter. Please use " +
                                                "ValidNozzleType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public ValidNozzleType()
		{
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType()");
			}
            
            // Plain create without initial data; the retry loop is the same as in the other
            // constructors.
            int _nRetryAttempts = 0;
            while (_nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref _nRetryAttempts);
                        continue;
                    }

                    //No transaction neccessary, since this does only create the objects. The objects float around in session til someone uses them.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ValidNozzleType(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
		}
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="session">The session to execute the operation on.</param>
		public ValidNozzleType(Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType()");
			}

            // Same as the parameterless constructor, but bound to the given session.
            int _nRetryAttempts = 0;
            while (_nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref _nRetryAttempts);
                        continue;
                    }

                    //No transaction neccessary, since this does only create the objects. The objects float around in session til someone uses them.
                    LoadData(GetChannel().Create());
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ValidNozzleType(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
		}
        #endregion public

        #region internal

		/// <summary>
		/// Constructor of the object from the server side.
		/// </summary>
		internal ValidNozzleType(ContractData.Business.Objects.ValidNozzleType data, IObject parent, Session session) : base (session)
		{
			// Server-side data arrives with its parent; this overload passes true to SetParent,
			// whereas the overloads that take an association id or notification pass false.
			SetParent(parent, true);

			// LoadData runs before the cache registration so that the OID is already set when the
			// object is added under its parent.
			LoadData(data);
            AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Constructor of the object from the server side.
		/// </summary>
		internal ValidNozzleType(ContractData.Business.Objects.ValidNozzleType data, IObject parent, AssociationId aid, Session session) : base (session)
		{
			SetParent(parent, false);

			LoadData(data);
			// The association id is stored after loading and later sent back to the server by
			// OnUpdatedAssociation.
			_aid = aid;
            AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Constructor - From Notification Create
		/// </summary>
		/// <param name="session">The session.</param>
		/// <param name="notification">The notification.</param>
		internal ValidNozzleType(IObject parent, ContractNotification.NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);

			// No data contract is loaded on this path, so the object type is set explicitly
			// instead of through LoadData.
			UpdateObjectType(ObjectType.ValidNozzleType);
			
			// A create notification can carry an update; applying it here fills the NozzleType
			// reference from the packet values.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
		
			// IsLoaded is set only after the update is applied, so a caller that checks IsLoaded
			// sees a complete object.
			IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
		}

        /// <summary>
        /// This constructor is needed because otherwise all notification create creations are done by GetProxyContractClassInstance through reflection
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="aid"></param>
        /// <param name="session"></param>
        internal ValidNozzleType(IObject parent, AssociationId aid, Session session) : base(session)
        {
            // Builds an empty, loaded object with only its parent, type and association id set;
            // any property values have to come from later update notifications.
            SetParent(parent, false);

            UpdateObjectType(ObjectType.ValidNozzleType);

            _aid = aid;
            IsLoaded = true;
            AddToServerObjectSubObjectCache(parent);
        }
        #endregion internal
        #endregion Create Methods

		#region Overwritten Methods

		/// <summary>
		/// loads the data from stubs instead of real object data
		/// </summary>
		/// <param name="data">The data.</param>
		internal override void LoadDataFromBase(ContractData.Architecture.BaseClasses.ObjectBase data)
		{
			// Data of any other contract type is ignored without error.
			ContractData.Business.Objects.ValidNozzleType _data = data as ContractData.Business.Objects.ValidNozzleType;
			if(_data != null) LoadData(_data);
		}
		
		/// <summary>
		/// Loads server data into this proxy under LockObject, so concurrent loads and reloads do
		/// not interleave.
		/// </summary>
		internal void LoadData(ContractData.Business.Objects.ValidNozzleType data)
		{
		    lock (LockObject)
		    {
                // A resource object is loaded only once; later loads, including Reload, leave its
                // state unchanged.
                if (IsLoaded && IsResourceObject) return;

                Logger.DoLog("Loading ValidNozzleType with OID: {0}", data.OID);

                // IsLoaded stays false until the load finishes, so readers checking it do not see
                // half-loaded state.
                IsLoaded = false;

                #region Map OIDs
                // Negative OIDs are replaced through the session's MapOids table when an entry
                // exists; for example, with an entry -3 mapped to 1200, data.OID becomes 1200
                // before SetOid. Negative OIDs without an entry are kept.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                #endregion Map OIDs

                SetOid(data.OID);
                // The proxy is cached under its final OID, which is why the mapping above must run
                // first.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);


                base.LoadData(data);
                // Only the referenced OID is stored; clearing the cached object makes the next
                // getter call resolve it from the new OID instead of returning a stale instance.
                _fieldNozzleTypeId.SetOID(data.NozzleType, SessionInstance);
                _fieldNozzleType = null;
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.ValidNozzleType);

                // The hook receives the full contract data after the object fields are set but
                // while IsLoaded is still false.
                OnLoadDataComplete(data);
                IsLoaded = true;
		    }
		}

		/// <summary>
		/// Reloads the from server.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType.Reload()");
			}
		
            int _nRetryAttempts = 0;
            while (_nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref _nRetryAttempts);
                        continue;
                    }

                    // The server locates the object by OID, parent id and server object id, so all
                    // three must be valid for this object.
                    ContractData.Business.Objects.ValidNozzleType data = GetChannel().Reload(OID, ParentId, ServerObjectId);
                    // For a resource object that is already loaded, LoadData returns early and the
                    // fetched data is not applied.
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ValidNozzleType.Reload(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
		}

        #endregion Overwritten Methods

		#region Properties

		#region Public
        [Documentation("The nozzle type.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
        [Model(isModel: true)]
        [PropertyStereoType(PropertyType.Coupler)]
		public ProxyBiz.NozzleType NozzleType
		{
			get
			{
				try
				{
					// Lazy resolution: the object is built or fetched from the session only on
					// first access and then cached; if the coupler holds no OID, the getter
					// returns null.
					if (_fieldNozzleType == null)
					{
                        if (_fieldNozzleTypeId.IsLoaded)
                        {
						    _fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.NozzleType>(SessionInstance, _fieldNozzleTypeId);
                        }
					}
					return _fieldNozzleType;
				}
				catch(Exception ex)
				{
                    Logger.DoLog("ValidNozzleType:ProxyBiz.NozzleType NozzleType: Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
			set
			{
				// Nothing is sent when the same object is assigned again, or when null is assigned
				// and no reference is stored. If the cache is empty but the coupler holds an OID,
				// even an equal value goes to the server.
				if ((_fieldNozzleType != null && _fieldNozzleType.Equals(value))
                    || (!_fieldNozzleTypeId.IsLoaded && value == null))
				{
				    return;
                }

	            // Rejects a value that belongs to another session before any remote call is made.
	            ValidateObjectSessionInstances(value);

	            using (TransactionScope _Transaction = new TransactionScope(SessionInstance))
	            {
	                int _nRetryAttempts = 0;
	                while (_nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
	                {
	                    try
	                    {
	                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
	                        {
	                            ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref _nRetryAttempts);
	                            continue;
	                        }

	                        if (value != null)
	                        {
	                            // The server is updated first; the local state below changes only
	                            // if this call did not throw.
	                            GetChannel().set_NozzleTypeRef(OID, ParentId, ServerObjectId, value.OID);
                                // Reading the getter while the coupler still holds the old OID
                                // captures the previous object, which becomes the rollback value.
                                // Moving this after SetOID would record the new object instead.
                                _fieldNozzleType = NozzleType;
                                _fieldNozzleTypeId.SetOID(value.OID, SessionInstance);
	                            // Registers the old value with the rollback manager for this
	                            // property; IUndo.Undo restores it from the UndoProperty it
	                            // receives.
	                            RollbackManager.Set(_fieldNozzleType, PropertyId.ValidNozzleType_NozzleTypeRef, this);
								// If the object is loaded, the following line will speed up the loading of the property, since
								//  we are sure that the object exists on the server side.
	                            _fieldNozzleType = value;
							}
	                        else
	                        {
	                            // Clearing goes through a different channel method than assigning.
	                            GetChannel().set_NozzleType(OID, ParentId, ServerObjectId, null);
	                            _fieldNozzleType = NozzleType;
	                            // 0 marks the coupler as holding no reference, after the old
	                            // object has been captured for rollback.
	                            _fieldNozzleTypeId.SetOID(0, SessionInstance);
	                            RollbackManager.Set(_fieldNozzleType, PropertyId.ValidNozzleType_NozzleTypeRef, this);
	                            _fieldNozzleType = null;
	                        }
	                        SessionInstance.IsServiceAlive = true;
	                        break;
	                    }
	                    catch (CommunicationException ex)
	                    {
	                        ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
	                    }
	                    catch (System.Net.Sockets.SocketException ex)
	                    {
	                        ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
	                    }
	                    catch (Exception ex)
	                    {
                            Logger.DoLog("ValidNozzleType:ProxyBiz.NozzleType NozzleType: Got exception!", Logger.LogLevel.Error, ex);
	                        throw;
	                    }
	                }
	                // The transaction is committed only after the loop exits without an exception.
	                _Transaction.Commit();
	            }
			}
		}
		#endregion Public
		#endregion Properties

        #region Public Methods

        #region Updating


		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType.OnUpdatedAssociation()");
			}
		
            int _nRetryAttempts = 0;
            while (_nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref _nRetryAttempts);
                        continue;
                    }

                    // The association id is sent as its integer value together with the three ids
                    // that locate this object on the server.
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref _nRetryAttempts, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ValidNozzleType.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
                    throw;
                }
            }
		}
		#endregion Updating
        #endregion Public Methods
		#region private
		#region Channel/Proxy Methods
		/// <summary>
		/// The channel is fetched by interface name for this proxy's session on each call, so
		/// proxies on different sessions talk to their own adapters.
		/// </summary>
		private ContractServices.Business.Objects.IValidNozzleType GetChannel()
		{
			return SessionManager.GetChannel<ContractServices.Business.Objects.IValidNozzleType>("IValidNozzleType" ,SessionInstance);
		}

		/// <summary>
		/// Exposes the same typed channel through the untyped IProxy interface.
		/// </summary>
		Object IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion Channel/Proxy Methods
		#region Notifications

		/// <summary>
		/// Triggered when [Created] Notification is Received
		/// </summary>
		/// <param name="notificationCreate">The notification create.</param>
		internal override void ProcessCreateNotification(ContractNotification.NotificationCreateSubObject notificationCreate)
		{
			// The association id read from the notification is not used further; handling is left
			// entirely to the custom hook.
			AssociationId _aid = (AssociationId)notificationCreate.AID_Int;					
			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// Delete Subobject notification received.
		/// </summary>
		/// <param name="nDeleteSubObjectOid">Oid of the sub object to delete</param>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The result of the custom hook is passed through unchanged.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
		/// <summary>
		/// Triggered when [Updated] Notification is Received
		/// </summary>
		/// <param name="notificationUpdate">The notification update.</param>
		internal override void ProcessUpdateNotification(ContractNotification.NotificationUpdate notificationUpdate)
		{

			Int32 _packetVersion = 0;
			foreach (ContractNotification.NotificationUpdatePacket _updatePacket in notificationUpdate.Packets) 
			{
				// Each packet carries its own version; the variable keeps the version of the
				// packet being processed.
				_packetVersion = _updatePacket.Version;
				PropertyId _updatePropertyId = (PropertyId)_updatePacket.PropertyId_Int;
				switch (_updatePropertyId)
				{
					// For the NozzleType reference, NewValue is cast to Int32 and passed with the
					// cached field and coupler by reference; a packet with NewValue 42 hands 42 to
					// the helper as the new OID. Packets for any other property go to the custom
					// hook.
					case PropertyId.ValidNozzleType_NozzleTypeRef :
						SetVersionAndUpdateReference<ProxyBiz.NozzleType>(PropertyId.ValidNozzleType_NozzleTypeRef, _packetVersion, 
							ref _fieldNozzleType, _fieldNozzleTypeId, (Int32)_updatePacket.NewValue);
						break;
					default :
						OnCustomProcessUpdateNotification(_updatePacket);
						break;
				}
			}
		}
		#endregion Notificaions
		#region ObjectCache and Object Hierarchie
		#region FindObject
		#region public

		public override IObject FindObject(int nOid)
		{
			IObject _proxyMethodReturnValue = null;
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				// Public wrapper: logs, delegates to InternalFindObject and logs the outcome.
				_proxyMethodReturnValue = InternalFindObject(nOid);
			}
			catch(Exception ex)
			{
                Logger.DoLog("ValidNozzleType.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
			    // The finally block also runs when the search throws; the return value is still
			    // null then, so the "did not find" message is logged before the exception
			    // propagates.
			    if (_proxyMethodReturnValue != null)
			    {
			        Logger.DoLog("ValidNozzleType[{2}].FindObject({0}) found object type: {1}", nOid,
			                          _proxyMethodReturnValue.GetType().Name, OID);
			    }
			    else
			    {
                    Logger.DoLog("ValidNozzleType[{1}].FindObject({0}) did not find Object", nOid,
			                          OID);
			    }
			}
			return _proxyMethodReturnValue;
		}
		#endregion public

		#region internal
		#endregion internal

		#region external

		public override IObject FindObjectDeep(int nOid)
		{
			IObject _proxyMethodReturnValue = null;
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				// Unlike FindObject, the deep search also looks inside the referenced NozzleType.
				_proxyMethodReturnValue = InternalFindObjectDeep(nOid);
			}
			catch(Exception ex)
			{
                Logger.DoLog("ValidNozzleType.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
                if (_proxyMethodReturnValue != null)
                {
                    Logger.DoLog("ValidNozzleType[{2}].FindObjectDeep({0}) found object type: {1}", nOid,
                                      _proxyMethodReturnValue.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ValidNozzleType[{1}].FindObjectDeep({0}) did not find Object", nOid,
                                          OID);
                }
			}
			return _proxyMethodReturnValue;
		}

		#endregion external

		#endregion FindObject

		#region GetChildServerObjects

        public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected up front; otherwise the Count in the finally log would
            // throw and hide the real error.
            if (dictServerObjects == null) throw new ArgumentNullException(nameof(dictServerObjects));

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidNozzleType[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded,
                    nHierarchyLevel, OID);
            }
            try
            {
                // The caller's hierarchy level is passed unchanged; the internal method increments
                // it.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ValidNozzleType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                Logger.DoLog("ValidNozzleType[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
                    bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }

        #endregion GetChildServerObjects

        #region GetChildSubObjects


        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The null check is done here because the internal method adds to the list right away.
            if (childObjects == null) throw new ArgumentNullException(nameof(childObjects));

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch(Exception ex)
            {
                Logger.DoLog("ValidNozzleType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        #endregion GetChildSubObjects

        #region InitialiseChildObjects

        #endregion InitialiseChildObjects

        #region FindServerObject

        public override IObject FindServerObject(Int32 nServerObjectId)
        {
            IObject _proxyMethodReturnValue = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting ValidNozzleType[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                // Searches by server object id, which for this class means the referenced
                // NozzleType's OID.
                _proxyMethodReturnValue = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ValidNozzleType.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (_proxyMethodReturnValue != null)
                {
                    Logger.DoLog("ValidNozzleType[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId,
                                      _proxyMethodReturnValue.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("ValidNozzleType[{1}].FindServerObject({0}) did not find Object", nServerObjectId,
                                          OID);
                }
            }
            return _proxyMethodReturnValue;
        }

        #endregion FindServerObject

        #region IsReferencedInHierarchy
        #region public
        public override Boolean IsReferencedInHierarchy(int nOid)
		{
			Boolean _proxyMethodReturnValue = false;
			if (Logger.IsDebugEnabled)
			{
                Logger.DoLog("Starting ValidNozzleType[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				// The internal check does not resolve an unloaded reference, so the result covers
				// only the object and its resolved NozzleType plus whatever the base hook reports.
				_proxyMethodReturnValue = InternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception ex)
			{
                Logger.DoLog("ValidNozzleType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
                Logger.DoLog("ValidNozzleType[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, _proxyMethodReturnValue,
				                  OID);
			}
			return _proxyMethodReturnValue;
		}
		#endregion public
		#region private
		#endregion private
		#endregion IsReferencedInHierarchy

        #region IUndo Member

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first entry of the operation is read.
            UndoProperty _undoProperty = operation[0];//always one property per operation!
            PropertyId _propertyId = _undoProperty.Id;
            object _oldValue = _undoProperty.Value;

            switch (_propertyId)
            {
                #region Undo properties


                case PropertyId.ValidNozzleType_NozzleTypeRef:
	                Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + _propertyId + "] Value ] [" + _fieldNozzleType + "] Orig Value = [" + _oldValue + "].", "Undo");
						
					// The current value is swapped with the stored one: the field takes the old
					// value, and the replaced value goes back into the UndoProperty at the end, so
					// the entry then holds the value that was undone.
					object _nozzleType = _fieldNozzleType;					
					_fieldNozzleType = (ProxyBiz.NozzleType)_oldValue;
                    // The coupler is kept in step with the field; a null old value clears it to 0,
                    // the same convention the setter uses.
                    if (_fieldNozzleType != null)
                    {
                        _fieldNozzleTypeId.SetOID(_fieldNozzleType.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldNozzleTypeId.SetOID(0, SessionInstance);
                    }
					_oldValue = _nozzleType;
						
                    break;
                #endregion Undo properties
                default:
                    // Properties this class does not handle are passed to the custom hook, whose
                    // return value is written back the same way.
                    _oldValue = OnCustomUndo(_propertyId, _oldValue);
                    break;
            }
            _undoProperty.Value = _oldValue;
        }

        #endregion
		#endregion Object Hierarchie
		#region InternalFind Methods

		public override IObject InternalFindObject(int nOid)
		{
			try
			{

				// Only the object itself is checked; the referenced NozzleType is not searched
				// here.
				if (OID == nOid)
				{				
					return this;
				}


			    IObject _objResult = null;
			    _objResult = OnInternalFindObject(nOid);
			    return _objResult;
			}
			catch(Exception ex)
			{
                Logger.DoLog("ValidNozzleType.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}



		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
	            IObject _objResult = null;
	            if (OID == nOid)
	            {
	                return this;
	            }
				
	            
	            //If property is not loaded and there exists a not yet loaded related object and if
				//there exists not yet loaded related object then 
				if (_fieldNozzleType == null
                       && _fieldNozzleTypeId.IsLoaded)
				{
					_fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.NozzleType>(SessionInstance, _fieldNozzleTypeId);
				}
				// If related object is loaded, then check if desired object
				// is part of this object
				
				if (_fieldNozzleType != null)
				{
					// The search goes into the referenced object first, so a match inside its
					// hierarchy takes precedence over the object itself.
					_objResult = _fieldNozzleType.InternalFindObjectDeep(nOid);
					if (_objResult != null)
					{
						return _objResult;
					}
					
					// Checked after the recursive call; if that call found nothing, the referenced
					// object itself may still match.
					if (_fieldNozzleType.OID == nOid)					
					{
						return _fieldNozzleType;
					}
				}
	
				_objResult = OnInternalFindObjectDeep(nOid);
	            return _objResult;
			}
			catch(Exception ex)
			{
                Logger.DoLog("ValidNozzleType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
        }


        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject _objResult = null;
                //if required object is part of this object, then return it
                if (_fieldNozzleTypeId.IsLoaded
                    && _fieldNozzleTypeId.OID == nServerObjectId)
                {
                    if (_fieldNozzleType == null)
                    {
                        _fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.NozzleType>(SessionInstance, _fieldNozzleTypeId);
                    }

                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldNozzleType.ObjectType);
                    return _fieldNozzleType;
                }

                _objResult = OnInternalFindServerObject(nServerObjectId);
                return _objResult;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ValidNozzleType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }

        }

        #endregion InternalFind Methods

        #region Child GetInternal Methods

        public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised before recording, so a reference found from a call at level
                // 0 is stored at level 1 and its own children at deeper levels.
                nHierarchyLevel++;
                // With bOnlyIncludeLoaded false, an unresolved reference is resolved now, which
                // can create a proxy or contact the server.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldNozzleType == null
                       && _fieldNozzleTypeId.IsLoaded)
                    {
                        _fieldNozzleType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBiz.NozzleType>(SessionInstance, _fieldNozzleTypeId);
                    }
                }

                if (_fieldNozzleType != null
                    && _fieldNozzleType.IsServerObject)
                {
                    // The first level recorded for an object is kept; the recursion below runs
                    // even when the object was already present.
                    if (!dictServerObjects.ContainsKey(_fieldNozzleType))
                    {
                        dictServerObjects.Add(_fieldNozzleType, nHierarchyLevel);
                    }
                    _fieldNozzleType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ValidNozzleType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // The object adds itself before the hook adds any further sub objects.
                childObjects.Add(this);


                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ValidNozzleType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
        }
		public override Boolean InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }


                // Only an already resolved reference is checked; an OID held only in the coupler
                // is not resolved here, unlike in InternalFindObjectDeep.
                if (_fieldNozzleType != null)
                {
                    if (_fieldNozzleType.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
					
                    // Checked after the recursive call, so the referenced object itself also
                    // counts as a match.
                    if (_fieldNozzleType.OID == nOid)				
                    {
                        return true;
                    }
                }

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ValidNozzleType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
                throw;
            }
		}
		#endregion InternalChild Methods
#endregion private
	}
}
