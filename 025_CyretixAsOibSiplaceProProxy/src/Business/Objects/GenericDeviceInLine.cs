using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// This class represents the GenericDeviceInLine business object.
	/// </summary>
	[Serializable]
	public sealed class GenericDeviceInLine : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Property Field Declarations
		/// <summary>
		/// Cached instance for the Device coupler; null means "not yet resolved", not "no device".
		/// The getter rebuilds it from _fieldDeviceId on demand, so every place that changes the id
		/// also resets this to null or to the new value.
		/// </summary>
		private GenericLineDevice _fieldDevice  = null;
		/// <summary>
		/// Holds only the OID of the referenced GenericLineDevice; IsLoaded tells whether a device
		/// is assigned at all. An OID of 0 is written here when the device is cleared.
		/// </summary>
		private readonly Coupler _fieldDeviceId = new Coupler();
		private bool _fieldInvertedOrientationInLine  = false;
		/// <summary>
		/// Starts at 1 so a fresh object reports a single lane before any server data arrives;
		/// LoadData overwrites it with the server value.
		/// </summary>
		private int _fieldConveyorLaneCount  = 1;
		#endregion Property Field Declarations

		#region Constructors

		#region GenericDeviceInLine

		#region One Adapter Constructors

		/// <summary>
		/// This constructor is used to instantiate objects of this class to represent the real object on the service, overriding the InvertedOrientationInLine, and ConveyorLaneCount as part of the construction.
		/// </summary>
		/// <param name="objDevice">The Device as part of the construction.</param>
		/// <param name="bInvertedOrientationInLine">The InvertedOrientationInLine as part of the construction.</param>
		/// <param name="nConveyorLaneCount">The ConveyorLaneCount as part of the construction.</param>
		[Obsolete(
			"This constructor only works when connecting to one SPI adapter. Please use " +
			nameof(GenericDeviceInLine) +
			"(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GenericDeviceInLine(GenericLineDevice objDevice, bool? bInvertedOrientationInLine, int? nConveyorLaneCount)
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine(objDevice==null?0:objDevice.OID,bInvertedOrientationInLine,nConveyorLaneCount)", new object[0]);
			using (var txScope = new TransactionScope(SessionInstance))
			{
				// Retry loop shared by every remote call in this class. ForceCheckAlive and
				// HandleCommunicationError take nRetry by ref and may advance it, so the loop can
				// end without a successful call; in that case the constructor returns with no data
				// loaded and the scope is still committed.
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						// While the session is marked dead and not initializing, no remote call is
						// attempted; the pass is spent probing the service instead.
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
							var objGenericDeviceInLineParentData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine();
							// Null arguments are left unset on the data contract, so the service
							// keeps its own defaults for those fields.
							if (objDevice != null) objGenericDeviceInLineParentData.Device = objDevice.OID;
							if (bInvertedOrientationInLine != null) objGenericDeviceInLineParentData.InvertedOrientationInLine = (bool)bInvertedOrientationInLine;
							if (nConveyorLaneCount != null) objGenericDeviceInLineParentData.ConveyorLaneCount = (int)nConveyorLaneCount;
							// LoadData assigns the OID and registers this instance in the session
							// caches, so it runs before the service is marked alive again.
							LoadData(GetChannel().CreateWithInitialData(objGenericDeviceInLineParentData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						// Any failure other than a communication or socket error is logged and
						// rethrown at once, with no retry.
						Logger.DoLog("GenericDeviceInLine(ProxyBiz.GenericLineDevice objDevice,bool? bInvertedOrientationInLine,int? nConveyorLaneCount): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				// Commit is reached whenever the loop ends, whether or not a call succeeded.
				txScope.Commit();
			}
		}

		/// <summary>
		/// Runs after binary deserialization. A deserialized object has no live session, so the
		/// initializing deserialization session is attached first; the cache registration and
		/// parent fix-up below depend on that session.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender) 
		{
			this.SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects go into the static cache, matching the same rule in LoadData.
			if (_session != null && IsResourceObject)
			    _session.ObjectCache.AddStaticNonServer(this.OID, this);
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// This constructor is used to instantiate objects of this class to represent a new object on the server.
		/// </summary>
		[Obsolete(
			"This constructor only works when connecting to one SPI adapter. Please use " +
			nameof(GenericDeviceInLine) +
			"(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GenericDeviceInLine()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine()", new object[0]);
			// Unlike the constructor with initial data, this create is not wrapped in a
			// TransactionScope.
			for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (Exception ex)
				{
					Logger.DoLog("GenericDeviceInLine(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		#endregion One Adapter Constructors

		/// <summary>
		/// This constructor is used to instantiate objects of this class to represent the real object on the service, overriding the InvertedOrientationInLine, and ConveyorLaneCount as part of the construction.
		/// </summary>
		/// <param name="objDevice">The Device as part of the construction.</param>
		/// <param name="bInvertedOrientationInLine">The InvertedOrientationInLine as part of the construction.</param>
		/// <param name="nConveyorLaneCount">The ConveyorLaneCount as part of the construction.</param>
		/// <param name="session">The session this object belongs to.</param>
		public GenericDeviceInLine(GenericLineDevice objDevice, bool? bInvertedOrientationInLine, int? nConveyorLaneCount, Session session) : base(session)
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine(objDevice==null?0:objDevice.OID,bInvertedOrientationInLine,nConveyorLaneCount)", new object[0]);
			using (var txScope = new TransactionScope(SessionInstance))
			{
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
							var objGenericDeviceInLineParentData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine();
							if (objDevice != null) objGenericDeviceInLineParentData.Device = objDevice.OID;
							if (bInvertedOrientationInLine != null) objGenericDeviceInLineParentData.InvertedOrientationInLine = (bool)bInvertedOrientationInLine;
							if (nConveyorLaneCount != null) objGenericDeviceInLineParentData.ConveyorLaneCount = (int)nConveyorLaneCount;
							LoadData(GetChannel().CreateWithInitialData(objGenericDeviceInLineParentData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine(ProxyBiz.GenericLineDevice objDevice,bool? bInvertedOrientationInLine,int? nConveyorLaneCount, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				txScope.Commit();
			}
		}

		/// <summary>
		/// This constructor is used to instantiate objects of this class to represent a new object on the server.
		/// </summary>
		/// <param name="session">The session this object belongs to.</param>
		public GenericDeviceInLine(Session session) : base(session)
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine()", new object[0]);
			for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (Exception ex)
				{
					Logger.DoLog("GenericDeviceInLine(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		#endregion GenericDeviceInLine

		#region Internal Constructors

		/// <summary>
		/// This constructor is used to instantiate objects of this class to represent data gotten from the server.
		/// </summary>
		/// <param name="data">The server data that needs to be loaded.</param>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="session">The session this object belongs to.</param>
		internal GenericDeviceInLine(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine data, IObject parent, Session session) : base(session)
		{
			// The second argument differs from the aid-based constructor; this form is used when
			// no association id is given.
			SetParent(parent, true);
			LoadData(data);
			// Called after LoadData so the cache entry is made with the final OID.
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This constructor is used to instantiate objects of this class to represent data gotten from the server.
		/// </summary>
		/// <param name="data">The server data that needs to be loaded.</param>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="aid">The association this object represents to the parent.</param>
		/// <param name="session">The session this object belongs to.</param>
		internal GenericDeviceInLine(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine data, IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This constructor is used to instantiate objects of this class that have been created on the server.
		/// </summary>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="notificationCreate">The create notification with initial data.</param>
		/// <param name="session">The session this object belongs to.</param>
		internal GenericDeviceInLine(IObject parent, NotificationCreateSubObject notificationCreate, Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);
			// A create notification carries no full data contract, so the type is set explicitly
			// instead of through LoadData.
			UpdateObjectType(ObjectType.GenericDeviceInLine);
			// Initial property values, when the notification carries them, are applied through the
			// normal update path so their versions are recorded too.
			if (notificationCreate.NotificationUpdate != null)
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			// Marked loaded without a server round trip; the notification data is taken as the
			// current state.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// This constructor is used to instantiate objects of this class that have been created on the server.
		/// </summary>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="aid">The association this object represents to the parent.</param>
		/// <param name="session">The session this object belongs to.</param>
		internal GenericDeviceInLine(IObject parent, AssociationId aid, Session session) : base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.GenericDeviceInLine);
			this._aid = aid;
			// Created empty from an association only; fields keep their defaults (not inverted, 1
			// lane, no device) until updates arrive.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion Internal Constructors
		#endregion Constructors

		#region ObjectBase Overloads

		/// <summary>
		/// Ignores data of any other contract type instead of throwing.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine dataCasted = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine;
			if (dataCasted != null) LoadData(dataCasted);
		}

		/// <summary>
		/// This method is used to load an object of this class with data gotten from the server.
		/// </summary>
		/// <param name="data">The server data that needs to be loaded.</param>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine data)
		{
			lock (LockObject)
			{
				// Resource objects are loaded only once; later loads, including Reload, leave
				// their state unchanged.
				if (IsLoaded && IsResourceObject) return;
				Logger.DoLog("Loading GenericDeviceInLine with OID: {0}", new object[] { data.OID });
				// Cleared for the duration of the load so other code does not read a half-filled
				// object.
				IsLoaded = false;
				// A negative OID is a client-side temporary id. If the session has mapped it to a
				// server id, the mapped id replaces it, on the data contract itself as well. An
				// unmapped negative OID is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);

				this._fieldInvertedOrientationInLine = data.InvertedOrientationInLine;
				this._fieldConveyorLaneCount = data.ConveyorLaneCount;
				// Cache registration must follow SetOid, since both entries are keyed by OID.
				SessionInstance.ObjectCache.AddNonServerReference(OID, this);
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				// The base load runs before the device coupler is set; the coupler state is
				// written afterwards so the base step cannot leave it stale.
				base.LoadData(data);
				_fieldDeviceId.SetOID(data.Device, SessionInstance);
				// Drops any resolved device so the Device getter resolves it again from the id
				// that was just loaded.
				_fieldDevice = null;
				if (IsResourceObject) SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				UpdateObjectType(ObjectType.GenericDeviceInLine);
				OnLoadDataComplete(data);
				// Set last, after OnLoadDataComplete, so the object counts as loaded only once
				// every step has finished.
				IsLoaded = true;
			}
		}

		/// <summary>
		/// This method is used to reload all data of this object from the server.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine.Reload()", new object[0]);
			for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
					}
					else
					{
					    // Identified by OID, parent and server object id together; a bare OID is
					    // not enough for the service to locate this object.
					    Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GenericDeviceInLine data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (Exception ex)
				{
					Logger.DoLog("GenericDeviceInLine.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		#endregion ObjectBase Overloads

		#region Property Declarations

		/// <summary>
		/// Coupler to a GenericLineDevice
		/// </summary>
		[Documentation("Coupler to a GenericLineDevice")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		public GenericLineDevice Device
		{
			get
			{
				try 
				{
					// Lazy resolution: the device object is only looked up the first time it is
					// read after the id changes.
					if (_fieldDevice == null)
					{
						if (_fieldDeviceId.IsLoaded)
						{
							_fieldDevice = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GenericLineDevice>(SessionInstance, _fieldDeviceId);
						}
					}
					// Returns null when no device id is loaded.
					return _fieldDevice; 
				}
				catch (Exception ex)
				{
					Logger.DoLog("GenericDeviceInLine:ProxyBiz.GenericLineDevice Device: Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
			set
			{
				// Skips the call when the value is unchanged or when clearing an already empty
				// reference. A cached null with a loaded id is not treated as equal, so the call
				// still goes to the service.
				if ((_fieldDevice != null && _fieldDevice.Equals(value)) || (_fieldDeviceId.IsLoaded == false && value == null)) return;
				// Rejects a device that belongs to a different session before anything is sent.
				ValidateObjectSessionInstances(value);

				using (var txScope = new TransactionScope(SessionInstance))
				{
					for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								if (value != null) {
									// The service is updated first; the local id, the undo record
									// and the cache change only after that call returns. A failed
									// call therefore leaves local state as it was.
									GetChannel().set_DeviceRef(OID, ParentId, ServerObjectId, value.OID);
									_fieldDevice = Device;
									_fieldDeviceId.SetOID(value.OID, SessionInstance);
									// Records the previous instance, not its id, so undo can
									// restore the object. It is resolved from its id before the id
									// changes.
									RollbackManager.Set(_fieldDevice, PropertyId.GenericDeviceInLine_DeviceRef, this);
									_fieldDevice = value;
								}
								else {
									// Clearing uses a different service operation than assigning,
									// and sets the coupler id to 0.
									GetChannel().set_Device(OID, ParentId, ServerObjectId, null);
									_fieldDevice = Device;
									_fieldDeviceId.SetOID(0, SessionInstance);
									RollbackManager.Set(_fieldDevice, PropertyId.GenericDeviceInLine_DeviceRef, this);
									_fieldDevice = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}	
						catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (Exception ex)
						{
							Logger.DoLog("GenericDeviceInLine:ProxyBiz.GenericLineDevice Device: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					txScope.Commit();
				}
			}
		}
		
		/// <summary>
		/// In case the type supports the inverted line orientation, this can be switched on here
		/// </summary>
		[Documentation("In case the type supports the inverted line orientation, this can be switched on here")]
		[DefaultValue(false)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool InvertedOrientationInLine
		{
			get
			{
				return(_fieldInvertedOrientationInLine);
			}
			
			set
			{
				// Writing an unchanged value makes no server call and adds no undo entry.
				if (_fieldInvertedOrientationInLine.Equals(value)) return;

				using (var txScope = new TransactionScope(SessionInstance))
				{
					for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								// Server first, then undo record, then the local field; the order
								// keeps the field equal to what the service accepted.
								GetChannel().set_InvertedOrientationInLine(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldInvertedOrientationInLine, PropertyId.GenericDeviceInLine_InvertedOrientationInLine, this);
								_fieldInvertedOrientationInLine = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}	
						catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (Exception ex)
						{
							Logger.DoLog("GenericDeviceInLine:bool InvertedOrientationInLine: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					txScope.Commit();
				}
			}
		}
		
		/// <summary>
		/// The device in line specioes is used, to distinguish between normal placement machines
		/// and devices that are connected for example via conveyors or
		/// </summary>
		[Model(false)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceInLineSpecies DeviceInLineSpecies
		{
			get
			{
				// Returned as Undefined when every retry fails without an exception being thrown.
				Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceInLineSpecies objDeviceInLineSpecies = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceInLineSpecies.Undefined;
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
					        // The service returns a plain int, which is cast to the enum without a
					        // range check.
					        objDeviceInLineSpecies = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.DeviceInLineSpecies) GetChannel().get_DeviceInLineSpecies_Int(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}	
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine:ProxyBizTypes.DeviceInLineSpecies DeviceInLineSpecies: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return(objDeviceInLineSpecies);
			}
			
		}
		
		/// <summary>
		/// Input shuttle
		/// </summary>
		[Model(false)]
		public ConveyorShuttleOption InputShuttle
		{
			get
			{
				// Not cached: each read asks the service. Null means either no shuttle or that all
				// retries ran out.
				ConveyorShuttleOption obj = null;
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
					        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption d = GetChannel().get_InputShuttleNi(OID, ParentId, ServerObjectId);
							if (d != null)
							{
								// Wraps the returned data in a proxy object, reusing an instance
								// when one exists, with this object as parent.
								obj = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption,ConveyorShuttleOption>(SessionInstance, d, this, true);
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}	
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine:ProxyBiz.ConveyorShuttleOption InputShuttle: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return(obj);
			}
			
			set
			{
				// Reads the current shuttle from the service to compare against, so even a no-op
				// set costs one remote call.
				ConveyorShuttleOption objInput = InputShuttle;
				
				if ((objInput != null && objInput.Equals(value)) || (objInput == null && value == null)) return;
				ValidateObjectSessionInstances(value);
				
				using (var txScope = new TransactionScope(SessionInstance))
				{
					for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								// No local field or undo record is kept for the shuttle; the
								// service alone holds its state.
								if (value != null) GetChannel().set_InputShuttleRef(OID, ParentId, ServerObjectId, value.OID);
								else GetChannel().set_InputShuttle(OID, ParentId, ServerObjectId, null);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}	
						catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (Exception ex)
						{
							Logger.DoLog("GenericDeviceInLine:ProxyBiz.ConveyorShuttleOption InputShuttle: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					txScope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Output shuttle
		/// </summary>
		[Model(false)]
		public ConveyorShuttleOption OutputShuttle
		{
			get
			{
				ConveyorShuttleOption obj = null;
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
					        Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption d = GetChannel().get_OutputShuttleNi(OID, ParentId, ServerObjectId);
							if (d != null)
							{
								obj = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ConveyorShuttleOption,ConveyorShuttleOption>(SessionInstance, d, this, true);
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}	
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine:ProxyBiz.ConveyorShuttleOption OutputShuttle: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return(obj);
			}
			
			set
			{
				// Same pattern as InputShuttle, this time for the output side.
				ConveyorShuttleOption objInput = OutputShuttle;
				
				if ((objInput != null && objInput.Equals(value)) || (objInput == null && value == null)) return;
				ValidateObjectSessionInstances(value);
				
				using (var txScope = new TransactionScope(SessionInstance))
				{
					for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								if (value != null) GetChannel().set_OutputShuttleRef(OID, ParentId, ServerObjectId, value.OID);
								else GetChannel().set_OutputShuttle(OID, ParentId, ServerObjectId, null);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}	
						catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (Exception ex)
						{
							Logger.DoLog("GenericDeviceInLine:ProxyBiz.ConveyorShuttleOption OutputShuttle: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					txScope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Software version of this Device.
		/// </summary>
		[Model(false)]
		public string DeviceSoftwareVersion
		{
			get
			{
				// Null is returned when retries run out; it is not an empty string.
				string strString = null;
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
					        strString = GetChannel().get_DeviceSoftwareVersion(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}	
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine:string DeviceSoftwareVersion: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return(strString);
			}
			
		}
		
		/// <summary>
		/// Name of device type.
		/// </summary>
		[Model(false)]
		public string DeviceTypeName
		{
			get
			{
				string strString = null;
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
					        strString = GetChannel().get_DeviceTypeName(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}	
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine:string DeviceTypeName: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return(strString);
			}
			
		}
		
		/// <summary>
		/// Name of device host.
		/// </summary>
		[Model(false)]
		public string DeviceHostName
		{
			get
			{
				string strString = null;
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
					        strString = GetChannel().get_DeviceHostName(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}	
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine:string DeviceHostName: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return(strString);
			}
			
		}
		
		/// <summary>
		/// Name of device IP address.
		/// </summary>
		[Model(false)]
		public string DeviceIPAddress
		{
			get
			{
				string strString = null;
				for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
						}
						else
						{
					        strString = GetChannel().get_DeviceIPAddress(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}	
					catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
					catch (Exception ex)
					{
						Logger.DoLog("GenericDeviceInLine:string DeviceIPAddress: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return(strString);
			}
			
		}
		
		/// <summary>
		/// Defines the count of independent conveyor lanes. e.g. 1 for single and 2 for dual lane or more for future use.
		/// </summary>
		[RangeValue(1,2)]
		[DefaultValue(1)]
		[Documentation("Defines the count of independent conveyor lanes. e.g. 1 for single and 2 for dual lane or more for future use.")]
		[Model(true)]
		public int ConveyorLaneCount
		{
			get
			{
				return(_fieldConveyorLaneCount);
			}
			
			set
			{
				// An unchanged value is ignored, with no server call and no undo entry.
				if (_fieldConveyorLaneCount.Equals(value)) return;

				using (var txScope = new TransactionScope(SessionInstance))
				{
					for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
							}
							else
							{
								// Server first, then undo record, then the local field, as in the
								// other setters.
								GetChannel().set_ConveyorLaneCount(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldConveyorLaneCount, PropertyId.GenericDeviceInLine_ConveyorLaneCount, this);
								_fieldConveyorLaneCount = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}	
						catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
						catch (Exception ex)
						{
							Logger.DoLog("GenericDeviceInLine:int ConveyorLaneCount: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					txScope.Commit();
				}
			}
		}
		#endregion Property Declarations

		#region Association Functions
		/// <summary>
		/// This method is called over the server to update the association status between objects.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine.OnUpdatedAssociation()", new object[0]);
			for (int nRetry = 0; nRetry < SessionInstance.MaxNumberOfRetryAttempts; nRetry++)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetry);
					}
					else
					{
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (SocketException ex) { ReliableChannelHelper.HandleCommunicationError(ref nRetry, ex, SessionInstance); }
				catch (Exception ex)
				{
					Logger.DoLog("GenericDeviceInLine.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		#endregion Association Functions
	
		#region Proxy Functions

		private IGenericDeviceInLine GetChannel() 
		{
			// Resolves the channel again on every call so it follows reconnects handled by the
			// session.
			return SessionManager.GetChannel<IGenericDeviceInLine>("IGenericDeviceInLine", SessionInstance);
		}

		object IProxy.GetProxy() 
		{ 
			return GetChannel();
		}

		#endregion Proxy Functions

		#region Notifications

		/// <summary>
		/// This method is called for processing create notifications.
		/// </summary>
		/// <param name="notificationCreate">The create notification to process.</param>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{

			// No association is handled here directly; every create goes through the custom hook.
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			
			switch (aid)
			{
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// This method is called for processing delete sub object notifications.
		/// </summary>
		/// <param name="nDeleteSubObjectOid">The oid of the object that is deleted.</param>
		/// <returns>True if we found a child that should be removed.</returns>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			switch (nDeleteSubObjectOid)
			{
				default:
					return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
			}
		}		
		
		/// <summary>
		/// This method is called for processing update notifications.
		/// </summary>
		/// <param name="notificationUpdate">The update notification to process.</param>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order. Each one carries its own version, which
			// SetVersionAndUpdate uses, so a later packet for the same property wins.
			foreach (NotificationUpdatePacket nup in notificationUpdate.Packets)
			{
				int nNewVersion = nup.Version;

				switch ((PropertyId)nup.PropertyId_Int)
				{
					case PropertyId.GenericDeviceInLine_DeviceRef:
					    // Updates both the cached device and the coupler id together, so the two
					    // cannot drift apart.
					    SetVersionAndUpdateReference(PropertyId.GenericDeviceInLine_DeviceRef, nNewVersion, ref _fieldDevice, _fieldDeviceId, (int) nup.NewValue);
						break;
								
					case PropertyId.GenericDeviceInLine_InvertedOrientationInLine:
					    SetVersionAndUpdate(PropertyId.GenericDeviceInLine_InvertedOrientationInLine, nNewVersion, ref _fieldInvertedOrientationInLine, (bool) nup.NewValue);
						break;
								
					case PropertyId.GenericDeviceInLine_ConveyorLaneCount:
					    SetVersionAndUpdate(PropertyId.GenericDeviceInLine_ConveyorLaneCount, nNewVersion, ref _fieldConveyorLaneCount, (int) nup.NewValue);
						break;
								
					default:
						OnCustomProcessUpdateNotification(nup);
						break;
				}
			}
		}	
		#endregion Notifications		

		#region Find Object and SubObjects

		/// <summary>
		/// This method is used to find an object instance anywhere in this object's hierarchy by its OID.
		/// </summary>
		/// <param name="nOid">The oid of the object to find in our hierarchy.</param>
		/// <returns>The object with the oid.</returns>
		public override IObject FindObject(int nOid)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine[{1}]:FindObject({0})", new object[] { nOid, OID });
			try
			{
				obj = InternalFindObject(nOid); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				// Logged whether or not the search threw.
				if (obj != null) Logger.DoLog("GenericDeviceInLine[{2}].FindObject({0}) found object type: {1}", new object[] { nOid, obj.GetType().Name, OID });
				else             Logger.DoLog("GenericDeviceInLine[{1}].FindObject({0}) did not find Object", new object[] { nOid, OID });
			}
			return obj;
		}

		/// <summary>
		/// This method is used to find an object instance anywhere down this object's containment hierarchy by its OID. If this object's OID matches nOid, it will return its oid... so it isn't looking for its parent or association parent.
		/// </summary>
		/// <param name="nOid">The oid of the object to find in our hierarchy.</param>
		/// <returns>The object with the oid that was found.</returns>
		public override IObject  FindObjectDeep(int nOid)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine[{1}]:FindObjectDeep({0})", new object[] { nOid, OID });
			try
			{
				obj = InternalFindObjectDeep(nOid); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (obj != null) Logger.DoLog("GenericDeviceInLine[{2}].FindObjectDeep({0}) found object type: {1}", new object[] { nOid, obj.GetType().Name, OID });
				else             Logger.DoLog("GenericDeviceInLine[{1}].FindObjectDeep({0}) did not find Object", new object[] { nOid, OID });
			}
			return obj;
		}

		/// <summary>
		/// This method is used to populate a dictionary with fetched child objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Whether to only fetch objects that are already loaded on the proxy.</param>
		/// <param name="nHierarchyLevel">The hierarchy level of the dictionary data being fetched.</param>
		/// <param name="dictServerObjects">Dictionary holding children to get.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new ArgumentNullException(nameof(dictServerObjects));
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine[{2}]:GetChildServerObjects({0},{1})", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID });
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				// Reports the dictionary size, which includes entries added by callers before this
				// call.
				Logger.DoLog("GenericDeviceInLine[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", new object[] { bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count });
			}
		}

		/// <summary>
		/// This method is used to populate a list with child sub objects.
		/// </summary>
		/// <param name="childObjects">List holding children to get.</param>
		public override void GetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException(nameof(childObjects));
			try
			{
				InternalGetChildSubObjects(childObjects); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		/// This method is used to find a server object instance anywhere down this object's containment hierarchy by its OID.
		/// </summary>
		/// <param name="nServerObjectId">The oid of the server object to find in our hierarchy.</param>
		/// <returns>The object with the oid that was found.</returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject obj = null;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine[{1}]:FindServerObject({0})", new object[] { nServerObjectId, OID });
			try
			{
				obj = InternalFindServerObject(nServerObjectId); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (obj != null) Logger.DoLog("GenericDeviceInLine[{2}].FindServerObject({0}) found object type: {1}", new object[] { nServerObjectId, obj.GetType().Name, OID });
				else             Logger.DoLog("GenericDeviceInLine[{1}].FindServerObject({0}) did not find Object", new object[] { nServerObjectId, OID });
			}
			return obj;
		}

		/// <summary>
		/// This method is used to query whether an oid is referenced somewhere in this object's hierarchy. This call doesn't query the parent hierarchy.
		/// </summary>
		/// <param name="nOid">The oid of the object to be searched for in our hierarchy.</param>
		/// <returns>True if the object is referenced downwards in our hierarchy. False if it isn't.</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bReferenced = false;
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting GenericDeviceInLine[{1}]:IsReferencedInHierarchy({0})", new object[] { nOid, OID });
			try
			{
				bReferenced = InternalIsReferencedInHierarchy(nOid); 
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("GenericDeviceInLine[{2}].IsReferencedInHierarchy({0}) returning: {1}", new object[] { nOid, bReferenced, OID });
			}
			return bReferenced;
		}
		#endregion Find Object and SubObjects

		#region Undo
		
		void IUndo.Undo(UndoOperation operation)
		{	
			// Only the first property of the operation is handled; other entries in the operation
			// are ignored here.
			UndoProperty up = operation[0];
			PropertyId pId = up.Id;
			// Undo swaps rather than simply restores: the current value is saved into
			// objectOrigValue after the old one is written back. Nothing is sent to the service
			// here.
			object objectOrigValue = up.Value;
			
			switch (pId)
			{
					case PropertyId.GenericDeviceInLine_DeviceRef:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pId + "] Value ] [" + _fieldDevice + "] Orig Value = [" + objectOrigValue + "].", new[] {"Undo"});
					object temp_GenericDeviceInLine_DeviceRef = _fieldDevice;
					// The coupler id is kept in step with the restored instance; a null instance
					// sets the id to 0, the same as clearing through the setter.
					_fieldDevice = (GenericLineDevice)objectOrigValue;
					if (_fieldDevice != null)
					{
						_fieldDeviceId.SetOID(_fieldDevice.OID, SessionInstance);
					}
					else
					{
						_fieldDeviceId.SetOID(0, SessionInstance);
					}
					objectOrigValue = temp_GenericDeviceInLine_DeviceRef;
					break;
				
						
					case PropertyId.GenericDeviceInLine_InvertedOrientationInLine:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pId + "] Value ] [" + _fieldInvertedOrientationInLine + "] Orig Value = [" + objectOrigValue + "].", new[] {"Undo"});
					object temp_GenericDeviceInLine_InvertedOrientationInLine = _fieldInvertedOrientationInLine;
					// The unboxing cast requires the recorded value to be exactly a bool.
					_fieldInvertedOrientationInLine = (bool)objectOrigValue;
					objectOrigValue = temp_GenericDeviceInLine_InvertedOrientationInLine;
					break;
				
						
					case PropertyId.GenericDeviceInLine_ConveyorLaneCount:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pId + "] Value ] [" + _fieldConveyorLaneCount + "] Orig Value = [" + objectOrigValue + "].", new[] {"Undo"});
					object temp_GenericDeviceInLine_ConveyorLaneCount = _fieldConveyorLaneCount;
					_fieldConveyorLaneCount = (int)objectOrigValue;
					objectOrigValue = temp_GenericDeviceInLine_ConveyorLaneCount;
					break;
				
				default:
					// Property ids not declared on this class go to the custom undo hook.
					objectOrigValue = OnCustomUndo(pId, objectOrigValue);
					break;
			}
			up.Value = objectOrigValue;
		}
		#endregion Undo

		#region Internal Support Functions

		/// <summary>
		/// This method is used to find an object instance anywhere in this object's hierarchy by its OID.
		/// </summary>
		/// <param name="nOid">The oid of the object to be found.</param>
		/// <returns>The object that was found.</returns>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// The object finds itself by its own OID before the hook is asked.
				if (OID == nOid) {
					return this;
				}
				IObject obj = null;
				obj = OnInternalFindObject(nOid);
				return(obj);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}			
		}

		/// <summary>
		/// This method is used to find an object instance anywhere in this object's hierarchy by its OID. It does not search our parent associations.
		/// </summary>
		/// <param name="nOid">The oid of the object being searched for.</param>
		/// <returns>The object that was found.</returns>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject obj = null;
				if (OID == nOid) {
					return this;
				}
				// Resolving the device here is a side effect of the search: it fills the cache
				// even when no match is found.
				if (_fieldDevice == null && _fieldDeviceId.IsLoaded)
				{
					_fieldDevice = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GenericLineDevice>(SessionInstance, _fieldDeviceId);
				}
				if (_fieldDevice != null)
				{
					// Searches inside the device first, then checks the device itself.
					obj = _fieldDevice.InternalFindObjectDeep(nOid);
					if (obj != null) return obj;
					if (_fieldDevice.OID == nOid) return _fieldDevice;
				}
				obj = OnInternalFindObjectDeep(nOid);
				return(obj);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}			
		}

		/// <summary>
		/// This method is used to find a server object instance anywhere down this object's containment hierarchy by its Server Object Id.
		/// </summary>
		/// <param name="nServerObjectId">The oid of the server object to find in our hierarchy.</param>
		/// <returns>The object with the oid that was found.</returns>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject obj = null;
				// Matches on the stored id, so no device instance has to exist beforehand; it is
				// built only when the id matches.
				if (_fieldDeviceId.IsLoaded && _fieldDeviceId.OID == nServerObjectId)
				{
					if (_fieldDevice == null)
					{
						_fieldDevice = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GenericLineDevice>(SessionInstance, _fieldDeviceId);
					}
					Logger.DoLog("FindServerObject({0}) found {1}.", new object[] { nServerObjectId, _fieldDevice.ObjectType });
					return _fieldDevice;
				}
				obj = OnInternalFindServerObject(nServerObjectId);
				return(obj);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}			
		}

		/// <summary>
		/// This method is used to populate a dictionary with fetched child objects.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Whether to only fetch objects that are already loaded on the proxy.</param>
		/// <param name="nHierarchyLevel">The hierarchy level of the dictionary data being fetched.</param>
		/// <param name="dictServerObjects">Dictionary holding children to get.</param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Children are recorded one level below the level the caller passed.
				nHierarchyLevel++;
				// When only already loaded objects are wanted, the device is not resolved and is
				// skipped while it is still uncached.
				if (!bOnlyIncludeLoaded)
				{
					if (_fieldDevice == null && _fieldDeviceId.IsLoaded)
					{
						_fieldDevice = ObjectInstanceHelper.GetOrCreateServerFromCoupler<GenericLineDevice>(SessionInstance, _fieldDeviceId);
					}
				}
				if (_fieldDevice != null && _fieldDevice.IsServerObject)
				{
					// When the device is already present from another path, its first recorded
					// level is kept.
					if (!dictServerObjects.ContainsKey(_fieldDevice))
					{
						dictServerObjects.Add(_fieldDevice, nHierarchyLevel);
					}
					// Recurses even when the device was already in the dictionary.
					_fieldDevice.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}	
		/// <summary>
		/// This method is used to populate a list with child sub objects.
		/// </summary>
		/// <param name="childObjects">List of objects.</param>
		public override void InternalGetChildSubObjects(List<Architecture.Interfaces.IObject> childObjects)
		{
			try
			{
				// Adds itself first; sub-objects from the hook follow after it.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		
		/// <summary>
		/// This method is used to query whether an oid is referenced somewhere in this object's hierarchy. This call doesn't query the parent hierarchy.
		/// </summary>
		/// <param name="nOid">The object to be searched for in our hierarchy.</param>
		/// <returns>True if the object is referenced downwards in our hierarchy. False if it isn't.</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid) {
					return true;
				}
				// Only a device that is already resolved is checked; an unresolved id does not
				// count as a reference here.
				if (_fieldDevice != null)
				{
					if (_fieldDevice.InternalIsReferencedInHierarchy(nOid)) return true;
					if (_fieldDevice.OID == nOid) return true;
				}
				return(OnInternalIsReferencedInHierarchy(nOid));
			}
			catch (Exception ex)
			{
				Logger.DoLog("GenericDeviceInLine.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}			
		}
		#endregion Internal Support Functions
	}
}
