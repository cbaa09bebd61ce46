using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
#pragma warning disable 1591

// ReSharper disable RedundantNameQualifier
// ReSharper disable InconsistentNaming
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;

	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	using Types = Cyretix.As.Oib.SiplacePro.Proxy.Types; // this should always be available for enums, etc.

	using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;

	using AC = Cyretix.As.Oib.Common.Proxy;
    using Notifications = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;	// important for Undo functionality

	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;

// ReSharper restore RedundantNameQualifier


	/// <summary>
	///Nozzle..
	///
	/// This is a fully implemented CSBO class.
	///</summary>
	[Serializable()]
    public sealed class Nozzle : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		private NozzleType _fieldType;

		private readonly Coupler _fieldTypeId = new Coupler();

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Nozzle(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Nozzle(NozzleType objType)
		{
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle(objType==null?0:objType.OID)"); }

			using (TransactionScope ts = new TransactionScope (SessionInstance))
            {
                int try_count = 0;
				// Retry loop: each pass either succeeds and breaks, or lets ReliableChannelHelper
				// advance try_count; after MaxNumberOfRetryAttempts the loop ends without an
				// exception and the transaction is still committed.
				while (try_count < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{	if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							// While the service is known to be down, the liveness check runs
							// instead of the call; it takes try_count by ref so these checks also
							// use up the retry budget.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref try_count);
							continue;
						}

						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle();

						// With a null objType the nozzle is created with no type set in the
						// initial data.
						if (objType != null) { data.Type = objType.OID; }

						LoadData(GetChannel().CreateWithInitialData(data));

						// Marking the service alive only after a successful call lets later calls
						// skip the liveness check.
						SessionInstance.IsServiceAlive = true;
						break;	// call succeeded and connection was not lost, so break out of while-try loop
					}
					catch (global::System.ServiceModel.CommunicationException try_except)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException try_except)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
					}
					catch (Exception exception)
					{
						AC.Logging.Logger.DoLog("Nozzle(ProxyBiz.NozzleType objType): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
						// Any non-communication failure is logged and rethrown at once without
						// retrying.
						throw;
					}
				}
				// Commit happens after the loop even when every retry failed, because a failing
				// loop exits without throwing.
				ts.Commit ();
            }

		}

		public Nozzle(NozzleType objType, ProxyArch.Objects.Session session) : base(session)
		{
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle(objType==null?0:objType.OID)"); }

            using (TransactionScope ts = new TransactionScope (SessionInstance))
            {
                int try_count = 0;
				while (try_count < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{	if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref try_count);
							continue;
						}

						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle data = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle();

						if (objType != null) { data.Type = objType.OID; }

						LoadData(GetChannel().CreateWithInitialData(data));

						SessionInstance.IsServiceAlive = true;
						break;	// call succeeded and connection was not lost, so break out of while-try loop
					}
					catch (global::System.ServiceModel.CommunicationException try_except)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
					}
					catch (global::System.Net.Sockets.SocketException try_except)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
					}
					catch (Exception exception)
					{
						AC.Logging.Logger.DoLog("Nozzle(ProxyBiz.NozzleType objType, ProxyArch.Session session): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
						throw;
					}
				}
				ts.Commit ();
            }

		}

        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // A deserialized object is bound to the session that is currently deserializing,
            // before any cache registration needs SessionInstance.
            SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);

            // Only resource objects are registered in the static cache under their OID after
            // deserialization.
            if ((_session != null) && (this.IsResourceObject)) _session.ObjectCache.AddStaticNonServer(this.OID, this);

            SetParentsAfterDeserialization();
        }

		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Nozzle(ProxyArch.Session session) if you are connecting to more than one adapter.")]

		public Nozzle()
		{
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle()"); }

            // This creation path uses no TransactionScope, unlike the constructors that take an
            // initial type.
            int try_count = 0;
			while (try_count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{	if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref try_count);
						continue;
					}

                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

					break;	// call succeeded and connection was not lost, so break out of while-try loop
				}
				catch (global::System.ServiceModel.CommunicationException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (global::System.Net.Sockets.SocketException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (Exception exception)
				{
					AC.Logging.Logger.DoLog("Nozzle(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}

		public Nozzle(ProxyArch.Objects.Session session) : base(session)
		{
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle()"); }

            int try_count = 0;
			while (try_count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{	if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref try_count);
						continue;
					}

                    LoadData(GetChannel().Create());

                    SessionInstance.IsServiceAlive = true;

					break;	// call succeeded and connection was not lost, so break out of while-try loop
				}
				catch (global::System.ServiceModel.CommunicationException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (global::System.Net.Sockets.SocketException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (Exception exception)
				{
					AC.Logging.Logger.DoLog("Nozzle(ProxyArch.Session session): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}

		/// <summary>
		/// Normal constructor.
		/// </summary>
		/// <param name="data">Data from the server that is used to build the object</param>
		/// <param name="session">Session that this Object belongs to</param>
		internal Nozzle (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session) : base (session)
        {
			// we need to call this up here, because we want to add ourselves to the parent's collection (if any), BEFORE we call LoadData().  This is so
			// notifications (aka ProcessUpdate) can get routed to you.

			SetParent(parent, true);

			LoadData (data);

			AddToServerObjectSubObjectCache(parent);
        }

		/// <summary>
		/// Normal constructor.
		/// </summary>
		/// <param name="data">Data from the server that is used to build the object</param>
		/// <param name="session">Session that this Object belongs to</param>
		internal Nozzle (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle data, ProxyArch.Interfaces.IObject parent, Types.AssociationId aid, ProxyArch.Objects.Session session) : base (session)
        {
			// we need to call this up here, because we want to add ourselves to the parent's collection (if any), BEFORE we call LoadData().  This is so
			// notifications (aka ProcessUpdate) can get routed to you.

			SetParent (parent, false);

			// The association id is assigned after LoadData, so it takes precedence over whatever
			// the load set.
			LoadData (data);

			_aid = aid;

			AddToServerObjectSubObjectCache(parent);
        }
		/// <summary>
		/// Constructor used when made from a create notification.
		/// </summary>
		/// <param name="notificationCreate">Notification that contains the new object's data</param>
		/// <param name="session">Session that this Object belongs to</param>
		internal Nozzle (ProxyArch.Interfaces.IObject parent, Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session) : base (session, notificationCreate)
        {
			// we need to call this up here, because we want to add ourselves to the parent's collection (if any), BEFORE we check on the chidren creates/deletes (below).
			// This is so notifications (aka ProcessUpdate) can get routed to you.

			SetParent(parent, false);

			// A nozzle built from a create notification gets its object type set explicitly,
			// because it is not loaded through LoadData.
			UpdateObjectType (Types.ObjectType.Nozzle);

			// The notification may carry no update; in that case the nozzle keeps its default
			// field values but is still marked loaded.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification (notificationCreate.NotificationUpdate);
			}

            IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
        }

		internal Nozzle (ProxyArch.Interfaces.IObject parent, Types.AssociationId aid, ProxyArch.Objects.Session session) : base (session)
        {
			SetParent (parent, false);

			UpdateObjectType (Types.ObjectType.Nozzle);

			_aid = aid;

			// Marked loaded without any server data; fields stay at their defaults until an update
			// or reload arrives.
			IsLoaded = true;

			AddToServerObjectSubObjectCache(parent);
        }

        /// <summary>
        /// Load all data in our object from data 
        /// which was received from our base server
        /// </summary>
        /// <param name="data">Our object's data</param>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.Nozzle dataNozzle =
                data as Contracts.Data.Business.Objects.Nozzle;

            // Data of any other contract type is ignored without an error.
            if (dataNozzle != null)
            {
                LoadData(dataNozzle);
            }
        }

		/// <summary>
		/// Loads all data which was received from the server.
		/// </summary>
		/// <param name="data">Contains the server's data for this object.</param>
		/// <returns>void</returns>
		internal void LoadData (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Nozzle data)
		{
			object lockObject = LockObject;
			System.Threading.Monitor.Enter (lockObject);
			try
			{
				// Resource objects that are already loaded are never overwritten by later server
				// data; they return before the lock-protected reload starts.
				if (IsLoaded && IsResourceObject) return;

                AC.Logging.Logger.DoLog("Loading Nozzle with OID: {0}", data.OID);

				// IsLoaded stays false while fields are being replaced and becomes true only after
				// OnLoadDataComplete, so a reader that checks IsLoaded does not see a half-loaded
				// nozzle.
				IsLoaded = false;
				//There may be a case that an object is deleted and recreated after GenerateEvents was called. Then
				//the deleted object and the new object can have the same OID. This can cause confusion in the UI, because
				//the new object is synchronized on the old deleted object and then we lose contact to the new object.
				//This fix expects that the new created object has a negative OID. Then the UI searches if an object
				//with this negative OID is already available.
				if (data.OID < 0)
				{
					// A negative OID is replaced only when the session already has a mapping for
					// it; an unmapped negative OID is kept and used as the object's OID as is.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				SetOid (data.OID);

				// The object is put into the session cache under its final OID before
				// base.LoadData runs, so lookups made during the load can already find it.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated (OID, this);

                base.LoadData (data);

				_fieldTypeId.SetOID (data.Type, SessionInstance);
				// The cached NozzleType reference is cleared whenever the coupler OID is reloaded,
				// so the Type getter resolves it again from the coupler on next access instead of
				// returning an instance for a previous OID.
				_fieldType = null; // make sure this gets set to null, because it may point to the wrong instance now, the next time we access _fieldTypeId it will create a new object reference correctly.

				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				UpdateObjectType (Types.ObjectType.Nozzle);

				OnLoadDataComplete (data);

				IsLoaded = true;
			}
			finally
			{
				System.Threading.Monitor.Exit (lockObject);
			}
		}

		/// <summary>
		/// Forces a reload of the object from the server.
		/// </summary>
		public override void Reload ()
		{
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle.Reload()"); }

			int try_count = 0;
			while (try_count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref try_count);
						continue;
					}

                    // The reload request identifies the nozzle by its own OID together with its
                    // parent and server object ids.
                    var data = GetChannel().Reload(OID, ParentId, ServerObjectId);

                    LoadData(data);

                    SessionInstance.IsServiceAlive = true;

					break;	// call succeeded and connection was not lost, so break out of while-try loop
				}
				catch (global::System.ServiceModel.CommunicationException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (global::System.Net.Sockets.SocketException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (Exception exception)
				{
					AC.Logging.Logger.DoLog("Nozzle.Reload(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}
		/// <summary>
		/// Use TypeRef object property to maintain a connection to a live 'type' object (e.g., INozzleType for Station).
		/// </summary>
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.Documentation("Use TypeRef object property to maintain a connection to a live 'type' object (e.g., INozzleType for Station).")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Model(true)]
        [PropertyStereoType(PropertyType.Coupler)]
		public NozzleType Type
		{
			get
			{
				try
				{
                    if (_fieldType == null)
                    {
                        if (_fieldTypeId.IsLoaded)
                        {
                            // The type object is resolved lazily from the coupler and only when
                            // the coupler holds an OID; otherwise the getter returns null.
                            _fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(SessionInstance, _fieldTypeId);
                        }
                    }
					return _fieldType;
				}
                catch (Exception exception)
                {
                    AC.Logging.Logger.DoLog("Nozzle:ProxyBiz.NozzleType Type: Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                    throw;
                }
			}
			set
			{
                // Setting the same type again, or setting null when no type is linked, returns at
                // once with no server call and no undo entry.
                if ((_fieldType != null && _fieldType.Equals(value)) || (!_fieldTypeId.IsLoaded && value == null)) return;
				ValidateObjectSessionInstances (value);

				using (TransactionScope ts = new TransactionScope (SessionInstance))
				{
                    int try_count = 0;
					while (try_count < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{	if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref try_count);
								continue;
							}

							if (value != null)
                            {
                                // The server is updated first and the local coupler, undo record
                                // and cached field are changed only after that call returns; if it
                                // throws, local state keeps the old type.
                                GetChannel().set_TypeRef(OID, ParentId, ServerObjectId, value.OID);
								_fieldType = Type;
								_fieldTypeId.SetOID(value.OID, SessionInstance);
								// The previous _fieldType is recorded for undo before it is
								// overwritten; IUndo.Undo later restores exactly this value.
								RollbackManager.Set(_fieldType, PropertyId.Nozzle_TypeRef, this);
								_fieldType = value;
							}
							else
							{
								// Clearing uses set_Type with null instead of set_TypeRef, and the
								// coupler is set to OID 0 to mean that no type is linked.
								GetChannel().set_Type(OID, ParentId, ServerObjectId, null);
								_fieldType = Type;
								_fieldTypeId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldType, PropertyId.Nozzle_TypeRef, this);
								_fieldType = null;
							}

							SessionInstance.IsServiceAlive = true;
							break;	// call succeeded and connection was not lost, so break out of while-try loop
						}
						catch (global::System.ServiceModel.CommunicationException try_except)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
						}
						catch (global::System.Net.Sockets.SocketException try_except)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
						}
						catch (Exception exception)
						{
							AC.Logging.Logger.DoLog("Nozzle:ProxyBiz.NozzleType Type: Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
							throw;
						}
					}
					ts.Commit ();
				}
			}
		}
		/// <summary>
		/// Notifies the server that the association of this object has changed.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle.OnUpdatedAssociation()"); }

			int try_count = 0;
			while (try_count < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{	if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref try_count);
						continue;
					}

                    // this is non-server, so we always set parent to our parent AND our new associationID
                    GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

                    SessionInstance.IsServiceAlive = true;

					break;	// call succeeded and connection was not lost, so break out of while-try loop
				}
				catch (global::System.ServiceModel.CommunicationException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (global::System.Net.Sockets.SocketException try_except)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref try_count, try_except, SessionInstance);
				}
				catch (Exception exception)
				{
					AC.Logging.Logger.DoLog("Nozzle.OnUpdatedAssociation(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
					throw;
				}
			}
		}

		private SiplacePro.Contracts.Service.Business.Objects.INozzle GetChannel()
		{
			return SessionManager.GetChannel<SiplacePro.Contracts.Service.Business.Objects.INozzle>("INozzle", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Processes a Create notifications.
		/// </summary>
		/// <param name="notificationCreate">Notification that contains the Create's data.</param>
		internal override void ProcessCreateNotification (Notifications.NotificationCreateSubObject notificationCreate)
        {
			// The association id is read from the notification but no further use is made of it
			// here; all handling goes through the custom hook.
			Types.AssociationId aid = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;

            // so InterfaceProxy can interject some custom code
            OnCustomProcessCreateNotification(notificationCreate);
        }

		/// <summary>
		/// Processes a Delete of a child object notification.
		/// </summary>
		/// <param name="nDeleteSubObjectOid">OID of the child object that is deleted.</param>
		/// <returns>if we found this SubObject in our list, we'll return TRUE, otherwise return FALSE if not found</returns>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
            // so InterfaceProxy can interject some custom code
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);;
        }

		/// <summary>
		/// Processes an Update notification.
		/// </summary>
		/// <param name="notificationUpdate">Notification that contains the Update's data.</param>
		internal override void ProcessUpdateNotification(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
			{
				int version = notificationPacket.Version;
				Types.PropertyId propertyId = (Types.PropertyId)notificationPacket.PropertyId_Int;

				switch (propertyId)
				{
					case Types.PropertyId.Nozzle_TypeRef:
						// The new value is taken as the OID of the new NozzleType; the helper
						// updates the coupler and the cached reference for that version.
						this.SetVersionAndUpdateReference<NozzleType>(Types.PropertyId.Nozzle_TypeRef, version, ref _fieldType, _fieldTypeId, (int)notificationPacket.NewValue);
						break;
                    // Properties not handled here are passed to the custom hook, so an unknown
                    // property id is not dropped silently.
                    default:
                		// so InterfaceProxy can interject some custom code
                        OnCustomProcessUpdateNotification(notificationPacket);
                		break;
				}
			}
		}

		/// <summary>
		/// Finds an Object given their OID.
		/// </summary>
		/// <param name="nOid">Object's OID</param>
		/// <returns>Object instance that matches OID to parameter</returns>
		public override ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			ProxyArch.Interfaces.IObject foundObject = null;
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle[{1}]:FindObject({0})", nOid, this.OID); }
			try
			{
				foundObject = InternalFindObject(nOid);
			}
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.FindObject(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
			finally
			{
				if (foundObject != null)
				{
                    AC.Logging.Logger.DoLog("Nozzle[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, this.OID);
				}
				else
				{
                    AC.Logging.Logger.DoLog("Nozzle[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}

			return foundObject;
		}

		/// <summary>
		/// Finds an Object given their OID.  This deep search method recursively calls nested
		/// objects, so it can be more expensive than FindObject().
		/// </summary>
		/// <param name="nOid">Object's OID</param>
		/// <returns>Object instance that matches OID to parameter</returns>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyArch.Interfaces.IObject foundObject = null;
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle[{1}]:FindObjectDeep({0})", nOid, this.OID); }
			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.FindObjectDeep(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
			finally
			{
				if (foundObject != null)
				{
                    AC.Logging.Logger.DoLog("Nozzle[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, this.OID);
				}
				else
				{
                    AC.Logging.Logger.DoLog("Nozzle[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}

			return foundObject;
		}

		/// <summary>
		/// recursively finds all objects that are servy objects starting at objServer.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Only include loaded object when this is true</param>
		/// <param name="nHierarchyLevel">Increments by one after each child layer</param>
		/// <param name="dictServerObjects">Dictionary which must not be null</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID); }
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.GetChildServerObjects(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
			finally
			{
                // The count is logged in the finally block, so it also reports a partly filled
                // dictionary when an exception escaped.
                AC.Logging.Logger.DoLog("Nozzle[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// recursively returns all child sub objects including this object.
		/// </summary>
		/// <param name="childObjects">This must not be null</param>
		public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.GetChildSubObjects(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
		}

		/// <summary>
		/// Finds an ServerObject given their Id.
		/// </summary>
		/// <param name="nServerObjectId">ServerObject's Id</param>
		/// <returns>Object instance that matches Id to parameter</returns>
		public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyArch.Interfaces.IObject foundObject = null;
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle[{1}]:FindServerObject({0})", nServerObjectId, this.OID); }
			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.FindServerObject(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
			finally
			{
				if (foundObject != null)
				{
                    AC.Logging.Logger.DoLog("Nozzle[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, this.OID);
				}
				else
				{
                    AC.Logging.Logger.DoLog("Nozzle[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}

			return foundObject;
		}

		/// <summary>
		/// Determines if this object (or child object) holds the OID passed in.
		/// </summary>
		/// <param name="nOid">OID</param>
		/// <returns>true or false</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
            bool bReferencedInHierarchy = false;
            if (AC.Logging.Logger.IsDebugEnabled) { AC.Logging.Logger.DoLog("Starting Nozzle[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID); }
			try
			{
				bReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
			}
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.IsReferencedInHierarchy(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
			finally
			{
                AC.Logging.Logger.DoLog("Nozzle[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferencedInHierarchy, this.OID);
			}

			return bReferencedInHierarchy;
		}

		#region Undo
		void IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
		{
			ProxyArch.Rollback.UndoProperty undoProperty;    
			Types.PropertyId id;
    		object origValue;
			// Only the first property of the undo operation is applied; each Nozzle undo entry is
			// expected to carry a single property.
			undoProperty = operation[0];
			id = undoProperty.Id;
			origValue = undoProperty.Value;

			switch (id)
			{
                case Types.PropertyId.Nozzle_TypeRef:
                    AC.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldType + "] Orig Value = [" + origValue + "].", "Undo");
                    // The current value is swapped with the stored one so the coupler OID follows
                    // the restored type, or becomes 0 when the restored type is null.
                    object myvalue = _fieldType;
                    _fieldType = (NozzleType)origValue;
                    if (_fieldType != null)
                    {
                        _fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
				}
				else
				{
						_fieldTypeId.SetOID(0, SessionInstance);
				}
                    origValue = myvalue;
					break;
					default:
                    origValue = OnCustomUndo(id, origValue);
						break;
			}
			undoProperty.Value = origValue;
		}
		#endregion

		#region Object navigation
		/// <summary>
		/// Internally finds an Object given their OID.
		/// </summary>
		/// <param name="nOid">Object's OID</param>
		/// <returns>Object instance that matches OID to parameter</returns>
		public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return this;
				}
                ProxyArch.Interfaces.IObject foundObj = null;

                foundObj = OnInternalFindObject(nOid);

                return foundObj;
            }
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.InternalFindObject(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
		}
		/// <summary>
		/// Internally Finds an Object given their OID.  This deep search method recursively calls nested
		/// objects, so it can be more expensive than InternalFindObject()
		/// </summary>
		/// <param name="nOid">Object's OID</param>
		/// <returns>Object instance that matches OID to parameter</returns>
		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
                ProxyArch.Interfaces.IObject foundObj = null;

                if (this.OID == nOid)
				{
					return this;
				}
				// The linked type is resolved here if needed, so a deep search can reach it even
				// if the Type getter was never read.
				if (_fieldType == null && _fieldTypeId.IsLoaded) 
                	{ 
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(SessionInstance, _fieldTypeId); 
                	}
				if (_fieldType != null)
				{
					foundObj = _fieldType.InternalFindObjectDeep(nOid);
					if (foundObj != null) return foundObj;
					// The type itself is matched after its subtree has been searched, so a hit
					// inside the type wins over a hit on the type.
					if (_fieldType.OID == nOid) { return _fieldType; }
				}
                foundObj = OnInternalFindObjectDeep(nOid);
                return foundObj;
            }
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.InternalFindObjectDeep(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
		}

		/// <summary>
		/// finds object starting at objServer.
		/// </summary>
		/// <param name="nServerObjectId">must be a server object</param>
		/// <returns>null if not found</returns>
		public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				ProxyArch.Interfaces.IObject foundObj = null;
                // A match is decided on the coupler OID alone, so the type is found even before
                // its object has been created.
                if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
                {
                    if (_fieldType == null) 
				{ 
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(SessionInstance, _fieldTypeId); 
                    }
                    AC.Logging.Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
                    return _fieldType;
                }
                foundObj = OnInternalFindServerObject(nServerObjectId);
                return foundObj;
            }
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.InternalFindServerObject(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
		}

		/// <summary>
		/// recursively finds all objects that are servy objects starting at objServer.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Only include loaded object when this is true</param>
		/// <param name="nHierarchyLevel">Increments by one after each child layer</param>
		/// <param name="dictServerObjects">Dictionary which must not be null</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Objects reached through this nozzle are recorded one level deeper than the level
				// passed in; for example a call at level 2 records the type at level 3.
				nHierarchyLevel++;
				// When only loaded objects are wanted, an unresolved type is not created and is
				// therefore skipped.
				if (!bOnlyIncludeLoaded) 
				{ 
					if (_fieldType == null && _fieldTypeId.IsLoaded) 
				{ 
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<NozzleType>(SessionInstance, _fieldTypeId); 
				} 
				}
				if (_fieldType != null && _fieldType.IsServerObject)
				{
					// An object already in the dictionary keeps its first recorded level; the
					// recursion into it still runs.
					if (!dictServerObjects.ContainsKey(_fieldType)) { dictServerObjects.Add(_fieldType, nHierarchyLevel); }
					_fieldType.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.InternalGetChildServerObjects(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
		}

		/// <summary>
		/// recursively returns all child sub objects objServer.
		/// </summary>
		public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			try
			{
                // The nozzle adds itself first, then the custom hook appends any further sub
                // objects.
                childObjects.Add(this);

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.InternalGetChildSubObjects(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
		}

		/// <summary>
		/// Determines if this object (or child object) holds the OID passed in.
		/// </summary>
		/// <param name="nOid">OID</param>
		/// <returns>true or false</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
                if (this.OID == nOid)
				{ 
					return true;
				}
				// Only an already resolved type is checked; a type known only by its coupler OID
				// is not searched here.
				if (_fieldType != null) 
				{ 
					if(_fieldType.InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldType.OID == nOid) 
					{
						return true;
					}
				} 
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                AC.Logging.Logger.DoLog("Nozzle.InternalIsReferencedInHierarchy(): Got exception!", AC.Logging.Logger.LogLevel.Error, exception);
                throw;
            }
		}
		#endregion
	}
}

#pragma warning restore 1591
