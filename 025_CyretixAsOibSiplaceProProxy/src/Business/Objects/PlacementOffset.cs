/*
 * Client-side proxy for a placement offset: three doubles (OffsetY, OffsetX, Angle) whose master
 * copy lives on a remote service reached through an IPlacementOffset channel. Objects come into
 * being in one of three ways: public constructors ask the service to create them and then load the
 * returned data, internal constructors are built from data or notifications a parent supplies, and
 * deserialization rebuilds them. Every remote call goes through the same retry loop, which
 * coordinates with the session's liveness flags and a shared helper. Setters push a value to the
 * server, log the old value with the rollback manager and then change the local field; IUndo later
 * swaps values back. The lookup and hierarchy methods log, then delegate to Internal* methods that
 * test this object's own OID before handing off to On* hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ObjectType = Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType;
using PropertyId = Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId;
using AssociationId = Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId;
using Session = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session;
using Cyretix.As.Oib.SiplacePro.Contracts.Service;
using PlacementOffset_Data = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.PlacementOffset;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Serializable so a whole object graph can be persisted; after deserialization
	/// IDeserializationCallback reattaches the object to a session and to its parents, because the
	/// fields tying it to a session are not usable as restored.
	/// </summary>
	[Serializable()]
	public sealed class PlacementOffset
		: NonServerObjectBase
		, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Local copies of the three server values, written by LoadData, the setters, update
		/// notifications and Undo; they stay 0 until one of those runs.
		/// </summary>
		private double _fieldOffsetY = 0d;
		private double _fieldOffsetX = 0d;
		private double _fieldAngle = 0d;

		#region Constructors
		/// <summary>
		/// Same flow as the session overload below, but with no session argument it relies on the
		/// SessionInstance the base class provides when built without one.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementOffset(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PlacementOffset(double? dOffsetY, double? dOffsetX, double? dAngle)
		{
			// Only the start message is gated on debug level; the error log in the catch is always
			// written.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset(dOffsetY,dOffsetX,dAngle)");
			}
			// The session-bound scope commits only after the loop finishes; an exception rethrown
			// from inside the loop leaves the using block without reaching Commit.
			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				// The loop header never increments i: the counter moves only inside the
				// ReliableChannelHelper calls that take it by ref, and a successful call leaves
				// through break.
				for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// If the session already knows the service is down and is not
						// initializing, no remote call is tried; an alive check is forced and the
						// loop tries again.
						if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							PlacementOffset_Data objectSOAP = new PlacementOffset_Data();
							// A null argument leaves that property of the new data object
							// unassigned, so the service receives whatever value the data type
							// starts with.
							if (dOffsetY != null) objectSOAP.OffsetY = (double)dOffsetY;
							if (dOffsetX != null) objectSOAP.OffsetX = (double)dOffsetX;
							if (dAngle != null) objectSOAP.Angle = (double)dAngle;
							// The service returns the created object's data, including its OID,
							// and LoadData copies it into this proxy and registers it in the
							// session cache.
							LoadData(GetChannel().CreateWithInitialData(objectSOAP));
							// Setting the flag after a success lets the next remote call skip the
							// alive check.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException comEx)
					{
						// Communication and socket failures go to the helper, which may advance i
						// and so count toward MaxNumberOfRetryAttempts.
						ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
					}
					catch(Exception e)
					{
						// Any other exception is logged and rethrown at once, with no retry.
						Logger.DoLog("PlacementOffset(double? dOffsetY,double? dOffsetX,double? dAngle): Got exception!", Logger.LogLevel.ERROR, e );
						throw;
					}
				}
				ts.Commit();
			}
		}

		/// <summary>
		/// Preferred creating constructor: it binds to the given session, then asks the service to
		/// create the object with initial values.
		/// </summary>
		public PlacementOffset(double? dOffsetY, double? dOffsetX, double? dAngle, Session session )
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset(dOffsetY,dOffsetX,dAngle)");
			}
			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							PlacementOffset_Data objectSOAP = new PlacementOffset_Data();
							if (dOffsetY != null) objectSOAP.OffsetY = (double)dOffsetY;
							if (dOffsetX != null) objectSOAP.OffsetX = (double)dOffsetX;
							if (dAngle != null) objectSOAP.Angle = (double)dAngle;
							LoadData(GetChannel().CreateWithInitialData(objectSOAP));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch(CommunicationException comEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
					}
					catch(Exception e)
					{
						Logger.DoLog("PlacementOffset(double? dOffsetY,double? dOffsetX,double? dAngle, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e );
						throw;
					}
				}
				ts.Commit();
			}
		}

		/// <summary>
		/// Deserialization first binds the object to the session reserved for it, so the cache
		/// registration and parent fixups below have a session to use.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects are put back in the static cache, the same rule LoadData
			// follows.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Creates the object on the service with its default values; unlike the value
		/// constructors, it is not wrapped in a TransactionScope.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PlacementOffset(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PlacementOffset()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset()");
			}
			for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch(CommunicationException comEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("PlacementOffset(): Got exception!", Logger.LogLevel.ERROR, e );
					throw;
				}
			}
		}

		/// <summary>
		/// Session-bound version of the parameterless constructor: the service creates the object
		/// and LoadData fills in what it returns.
		/// </summary>
		public PlacementOffset( Session session )
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset()");
			}
			for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch(CommunicationException comEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("PlacementOffset(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, e );
					throw;
				}
			}
		}

		/// <summary>
		/// Built from data a parent already holds, so no remote call is made; the object is also
		/// added to the parent's sub-object cache.
		/// </summary>
		internal PlacementOffset(PlacementOffset_Data data, IObject parent, Session session)
			: base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the previous constructor except for the false flag to SetParent and the
		/// association id, which OnUpdatedAssociation later sends to the service.
		/// </summary>
		internal PlacementOffset(PlacementOffset_Data data, IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Built from a server create notification; any update packets in it are applied through
		/// ProcessUpdateNotification before the object is marked loaded.
		/// </summary>
		internal PlacementOffset(IObject parent, NotificationCreateSubObject notificationCreate, Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.PlacementOffset);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates the object with only an association id; the offsets keep their 0 initial values
		/// until data or notifications arrive.
		/// </summary>
		internal PlacementOffset(IObject parent, AssociationId aid, Session session)
			: base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.PlacementOffset);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		#region LoadData
		/// <summary>
		/// Data of any other type is silently ignored, so a wrong type leaves the object unchanged
		/// rather than throwing.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			PlacementOffset_Data dataObject = data as PlacementOffset_Data;
			if (dataObject != null)
			{
				LoadData(dataObject);
			}
		}

		/// <summary>
		/// The lock serializes loads coming from constructors, Reload and base-class calls on the
		/// same object.
		/// </summary>
		internal void LoadData(PlacementOffset_Data data)
		{
			// An already loaded resource object is never loaded again, so Reload does not refresh
			// its local fields.
			lock(LockObject)
			{
				//If this is a resource object and we've already loaded it, don't load it again
				if (IsLoaded && IsResourceObject )
					return;

				Logger.DoLog("Loading PlacementOffset with OID: {0}", data.OID);
				
				// IsLoaded stays false for the whole load and turns true only at the end, once
				// every field and cache entry is set.
				IsLoaded = false;

				//Map OID (if necessary)
				if (data.OID < 0)
				{
					// Negative OIDs are mapped when the session has an entry: with MapOids holding
					// -3 -> 1200, data.OID -3 becomes 1200 before SetOid. The caller's data object
					// is changed in place.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				
				// The OID has to be set before the cache calls below, which key the object by OID.
				SetOid(data.OID);
				_fieldOffsetY = data.OffsetY;
				_fieldOffsetX = data.OffsetX;
				_fieldAngle = data.Angle;

				// Registered as a newly created non-server object on every load, whether or not it
				// is a resource object.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);
                
				//Add this to the object cache if it is a resource object
				if (IsResourceObject)
				{
					// IsResourceObject is checked here after base.LoadData has run; the static
					// cache keeps resource objects, the set that later loads skip.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				
				UpdateObjectType(ObjectType.PlacementOffset);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion

		#region Reload
		/// <summary>
		/// Fetches fresh data by OID, parent id and server object id, and loads it under the same
		/// retry rules as the constructors.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset.Reload()");
			}
			for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						PlacementOffset_Data data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);						
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch(CommunicationException comEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("PlacementOffset.Reload(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}
		#endregion

		/// <summary>
		/// The attribute states a range of -9999.999 to 9999.999 and a default of 0; the setter
		/// sends whatever value it gets to the service.
		/// </summary>
		[RangeValue(-9999.999,9999.999),DefaultValue(0),Documentation("Addional Y offset to the position of the component placement."),Model(true),
		PropertyStereoType(PropertyType.Primitive)]
		public double OffsetY
		{
			get
			{
				return _fieldOffsetY;
			}
			set
			{
				// double.Equals, unlike ==, treats NaN as equal to NaN, so setting NaN over NaN
				// also skips the remote call.
				if (_fieldOffsetY.Equals(value))
				{
					return;
				}
				
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// The service is updated first; if this call throws, neither the
								// rollback log nor the local field changes.
								GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
								// The old value is logged before it is overwritten, so a rollback
								// or IUndo can bring it back under PlacementOffset_OffsetY.
								RollbackManager.Set(_fieldOffsetY, PropertyId.PlacementOffset_OffsetY, this);
								_fieldOffsetY = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("PlacementOffset:double OffsetY: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					}
					// The scope commits after the loop, grouping the server change and its
					// rollback entry in one transaction.
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// Same server-first, rollback-then-field order as OffsetY, under the same declared range.
		/// </summary>
		[RangeValue(-9999.999,9999.999),DefaultValue(0),Documentation("Addional X offset to the position of the component placement."),Model(true),
		PropertyStereoType(PropertyType.Primitive)]
		public double OffsetX
		{
			get
			{
				return _fieldOffsetX;
			}
			set
			{
				if (_fieldOffsetX.Equals(value))
				{
					return;
				}
				
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldOffsetX, PropertyId.PlacementOffset_OffsetX, this);
								_fieldOffsetX = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("PlacementOffset:double OffsetX: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					}
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// Same pattern as the offsets, but the attribute declares a range of ±6.28318530717959.
		/// </summary>
		[RangeValue(-6.28318530717959,6.28318530717959),DefaultValue(0),Documentation("Addional angle offset to the position of the component placement."),Model(true),
		PropertyStereoType(PropertyType.Primitive)]
		public double Angle
		{
			get
			{
				return _fieldAngle;
			}
			set
			{
				if (_fieldAngle.Equals(value))
				{
					return;
				}
				
				using (TransactionScope ts = new TransactionScope(SessionInstance))
				{
					for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
								// Records the old angle under PlacementOffset_Angle before
								// replacing it, so Undo's Angle case can swap it back.
								RollbackManager.Set(_fieldAngle, PropertyId.PlacementOffset_Angle, this);
								_fieldAngle = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch(CommunicationException comEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
						}
						catch(Exception e)
						{
							Logger.DoLog("PlacementOffset:double Angle: Got exception!", Logger.LogLevel.ERROR, e);
							throw;
						}
					}
					ts.Commit();
				}
			}
		}

		/// <summary>
		/// Tells the service about the association id kept in _aid, with the usual liveness check
		/// and retry loop.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset.OnUpdatedAssociation()");
			}
			for (int i=0; i<SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// This object's OID is passed as the first argument, and the association
						// id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch(CommunicationException comEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch(System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, sockEx, SessionInstance);
				}
				catch(Exception e)
				{
					Logger.DoLog("PlacementOffset.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, e);
					throw;
				}
			}
		}

		/// <summary>
		/// A channel is fetched from SessionManager on every call, keyed by the interface name and
		/// this object's session, so objects in different sessions use different channels.
		/// </summary>
		private IPlacementOffset GetChannel()
		{
			return SessionManager.GetChannel<IPlacementOffset>("IPlacementOffset", SessionInstance);
		}

		/// <summary>
		/// Lets callers get the raw service channel bound to this object's session.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Beyond reading the association id, all create-notification handling is passed to the
		/// custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Each packet is routed by property id; the three known properties are applied with their
		/// version through SetVersionAndUpdate, and any other id goes to the custom hook.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
			{
				int nNewVersion = updatePacket.Version;
				switch ((PropertyId)updatePacket.PropertyId_Int)
				{
					case PropertyId.PlacementOffset_OffsetY:
						// NewValue is unboxed straight to double, so a packet for this property
						// carrying any other boxed type throws InvalidCastException.
						SetVersionAndUpdate(PropertyId.PlacementOffset_OffsetY, nNewVersion, ref _fieldOffsetY, (double)(updatePacket.NewValue));
						break;
					case PropertyId.PlacementOffset_OffsetX:
						SetVersionAndUpdate(PropertyId.PlacementOffset_OffsetX, nNewVersion, ref _fieldOffsetX, (double)(updatePacket.NewValue));
						break;
					case PropertyId.PlacementOffset_Angle:
						SetVersionAndUpdate(PropertyId.PlacementOffset_Angle, nNewVersion, ref _fieldAngle, (double)(updatePacket.NewValue));
						break;
					default:
						OnCustomProcessUpdateNotification(updatePacket);
						break;
				}
			}
		}

		#region FindObject
		/// <summary>
		/// Public wrapper that adds debug and result logging around InternalFindObject; the finally
		/// block logs a result even when the search throws.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset[{1}]:FindObject({0})",nOid,OID);
			}
			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.FindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("PlacementOffset[{2}].FindObject({0}) found object type: {1}",nOid,foundObject.GetType().Name,OID);
				}
				else
				{
					Logger.DoLog("PlacementOffset[{1}].FindObject({0}) did not find Object", nOid,OID);
				}
			}
			return foundObject;
		}
		#endregion
	
		#region FindObjectDeep
		/// <summary>
		/// Same logging wrapper as FindObject, around the deep search.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset[{1}]:FindObjectDeep({0})",nOid,OID);
			}
			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("PlacementOffset[{2}].FindObjectDeep({0}) found object type: {1}",nOid,foundObject.GetType().Name,OID);
				}
				else
				{
					Logger.DoLog("PlacementOffset[{1}].FindObjectDeep({0}) did not find Object", nOid,OID);
				}
			}
			return foundObject;
		}
		#endregion

		#region GetChildServerObjects(object)
		/// <summary>
		/// A null dictionary is rejected before anything is logged; the finally block reports how
		/// many entries the dictionary holds afterward.
		/// </summary>
		public override void GetChildServerObjects(Boolean bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel,OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
	        finally
			{
				Logger.DoLog("PlacementOffset[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel,OID,dictServerObjects.Count);
			}
		}
		#endregion

		#region GetChildSubObjects
		/// <summary>
		/// Rejects a null list, then collects this object and its sub-objects through
		/// InternalGetChildSubObjects.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new System.ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region FindServerObject
		/// <summary>
		/// Logging wrapper around InternalFindServerObject; a null result is logged as not found.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset[{1}]:FindServerObject({0})",nServerObjectId,OID);
			}
			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("PlacementOffset[{2}].FindServerObject({0}) found object type: {1}",nServerObjectId,foundObject.GetType().Name,OID);
				}
				else
				{
					Logger.DoLog("PlacementOffset[{1}].FindServerObject({0}) did not find Object", nServerObjectId,OID);
				}
			}
			return foundObject;
		}
		#endregion
	
		#region IsReferencedInHierarchy
		/// <summary>
		/// Logs the boolean result in finally; if the check throws, the false initial value is what
		/// gets logged.
		/// </summary>
		public override Boolean IsReferencedInHierarchy(int nOid)
		{
			Boolean bReferenced = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PlacementOffset[{1}]:IsReferencedInHierarchy({0})", nOid,OID);
			}
			try
			{
				bReferenced = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				Logger.DoLog("PlacementOffset[{2}].IsReferencedInHierarchy({0}) returning: {1}",nOid,bReferenced,OID);
			}
			return bReferenced;
		}
		#endregion

		#region Undo
		/// <summary>
		/// Only the first property of the operation is handled. Its value is swapped with the live
		/// field: with OffsetY at 5.0 and a logged 2.0, the field becomes 2.0 and the logged value
		/// becomes 5.0, so applying the same operation again restores 5.0. The service is not
		/// contacted.
		/// </summary>
		void IUndo.Undo( UndoOperation operation )
		{
			UndoProperty undoProperty = operation[0];
			PropertyId id = undoProperty.Id;
			object propertyValue = undoProperty.Value;
			switch (id)
			{
				case PropertyId.PlacementOffset_OffsetY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + propertyValue + "].", "Undo" );
					object temp1 = _fieldOffsetY;
					_fieldOffsetY = (double)(propertyValue);				
					propertyValue = temp1;
					break;
				case PropertyId.PlacementOffset_OffsetX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + propertyValue + "].", "Undo" );
					object temp2 = _fieldOffsetX;
					_fieldOffsetX = (double)(propertyValue);				
					propertyValue = temp2;
					break;
				case PropertyId.PlacementOffset_Angle:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldAngle + "] Orig Value = [" + propertyValue + "].", "Undo" );
					object temp3 = _fieldAngle;
					_fieldAngle = (double)(propertyValue);				
					propertyValue = temp3;
					break;
				default:
					// Ids other than the three offsets are handed to the custom hook, and what it
					// returns goes back into the operation.
					propertyValue = OnCustomUndo(id, propertyValue);
					break;
			}
			undoProperty.Value = propertyValue;
		}
		#endregion

		#region InternalFindObject
		/// <summary>
		/// A match on this object's own OID is returned without calling the hook; otherwise the
		/// hook's result, possibly null, is returned.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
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
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region InternalFindObjectDeep
		/// <summary>
		/// Same own-OID short cut as InternalFindObject, then the deep-search hook.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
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
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region InternalFindServerObject
		/// <summary>
		/// No own-id comparison is made here; the result comes entirely from the hook.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject objFound = null;
				objFound = OnInternalFindServerObject(nServerObjectId);
				return objFound;
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region GetChildServerObjects(object)
		public override void InternalGetChildServerObjects(Boolean bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects)
		{
			try
			{
				// The level is raised by one for children before the hook runs: a call at level 2
				// passes 3. The caller's variable is not changed because the int is passed by
				// value.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region GetChildSubObjects
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// This object is added ahead of whatever the hook adds, so the list runs from
				// parent to children.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region InternalIsReferencedInHierarchy
		public override Boolean InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// The object counts as referenced when its own OID matches; otherwise the hook
				// decides.
				if (OID == nOid)
				{
					return true;
				}
				
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PlacementOffset.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

	}
}
