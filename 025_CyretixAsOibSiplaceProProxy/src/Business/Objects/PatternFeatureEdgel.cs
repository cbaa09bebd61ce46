/*
 * Client-side proxy for a pattern feature edgel whose master copy lives behind a remote service
 * channel, keeping six property values in local fields. Constructors either ask the server to
 * create the object, with or without initial values, or wrap data and notifications already
 * received; every path ends in LoadData or a notification handler filling the same fields. Each
 * property setter sends the new value to the server inside a retry loop and a transaction scope,
 * records the old value with the rollback manager and only then changes the field. Server update
 * notifications and IUndo write to the fields directly without a server call. The find and
 * hierarchy methods check this object's own OID and hand everything else to the On-prefixed hooks
 * of the base class.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Linq;
	using System.Runtime.Serialization;
	using System.ComponentModel;
	using System.ServiceModel;
	using System.Net.Sockets;


	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.Common.Proxy.Logging;

	using SD = Cyretix.As.Oib.SiplacePro.Contracts.Data;
	using SS = Cyretix.As.Oib.SiplacePro.Contracts.Service;



	/// <summary>
	/// Marked serializable so the proxy can travel with its field values; after deserialization the
	/// IDeserializationCallback implementation reattaches it to a session and restores parent
	/// links.
	/// </summary>
	[Serializable]
	public sealed class PatternFeatureEdgel : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Private data members

		/// <summary>
		/// These initial values (0, 0, 0, empty string, 0.1 and 0.5) match the DefaultValue
		/// attributes on the properties and only last until LoadData, a notification or a setter
		/// overwrites them.
		/// </summary>
		private double _fieldOffsetX = 0;
		private double _fieldOffsetY = 0;
		private double _fieldAngle = 0;
		private string _fieldVisionInternalProperties = "";
		private double _fieldDrawLineWidth = 0.1;
		private double _fieldDrawLineLength = 0.5;

		#endregion

		#region Constructors

		/// <summary>
		/// Builds a data object carrying only the arguments that are not null and asks the server
		/// to create the edgel from it, using whatever session the parameterless base constructor
		/// supplies.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PatternFeatureEdgel(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PatternFeatureEdgel(double? dOffsetX, double? dOffsetY, double? dAngle, string strVisionInternalProperties, double? dDrawLineWidth, double? dDrawLineLength)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel(dOffsetX,dOffsetY,dAngle,strVisionInternalProperties,dDrawLineWidth,dDrawLineLength)");
			}

			// The scope encloses the whole retry loop, so one Commit follows however many attempts
			// were made; an exception that escapes the loop leaves the using block before Commit
			// is reached.
			using (var transactionScope = new TransactionScope(SessionInstance))
			{
				// The counter is passed by reference to the helper methods, so they can change how
				// many attempts remain.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// When the service is not known to be alive and no initialization is under
						// way, a liveness check is forced and this attempt is skipped before any
						// data is built.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						// A fresh data object is built on every attempt, so a retry never reuses a
						// half-filled one.
						var data = new SD.Business.Objects.PatternFeatureEdgel();

						// A null argument leaves the matching member as the data object set it;
						// for example, with dOffsetX null and dAngle 1.57 only Angle is assigned
						// here.
						if (dOffsetX.HasValue)
						{
							data.OffsetX = dOffsetX.Value;
						}
						if (dOffsetY.HasValue)
						{
							data.OffsetY = dOffsetY.Value;
						}
						if (dAngle.HasValue)
						{
							data.Angle = dAngle.Value;
						}
						// Only null is skipped; an empty string is a value and is assigned.
						if (strVisionInternalProperties != null)
						{
							data.VisionInternalProperties = strVisionInternalProperties;
						}
						if (dDrawLineWidth.HasValue)
						{
							data.DrawLineWidth = dDrawLineWidth.Value;
						}
						if (dDrawLineLength.HasValue)
						{
							data.DrawLineLength = dDrawLineLength.Value;
						}

						// The server returns the created object's data, and LoadData copies its
						// OID and all six values into this proxy, so the fields show what the
						// server stored, not the raw arguments.
						LoadData(GetChannel().CreateWithInitialData(data));

						// A completed round trip marks the service alive and leaves the loop.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						// Communication and socket failures are handed to the helper with the
						// attempt counter, and the loop then moves on to the next attempt.
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception e)
					{
						// Any other exception is logged and rethrown at once, without further
						// attempts.
						Logger.DoLog("PatternFeatureEdgel(double? dOffsetX,double? dOffsetY,double? dAngle,string strVisionInternalProperties,double? dDrawLineWidth,double? dDrawLineLength): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				// Reached after the loop ends, whether through break or by running out of
				// attempts.
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Standard constructor for this type to be used for client side object creation.
		/// </summary>
		/// <param name="dOffsetX">Parameter Initializer for property value of OffsetX</param>
		/// <param name="dOffsetY">Parameter Initializer for property value of OffsetY</param>
		/// <param name="dAngle">Parameter Initializer for property value of Angle</param>
		/// <param name="strVisionInternalProperties">Parameter Initializer for property value of VisionInternalProperties</param>
		/// <param name="dDrawLineWidth">Parameter Initializer for property value of DrawLineWidth</param>
		/// <param name="dDrawLineLength">Parameter Initializer for property value of DrawLineLength</param>
		/// <param name="session">the session to operate in</param>
		public PatternFeatureEdgel(double? dOffsetX, double? dOffsetY, double? dAngle, string strVisionInternalProperties, double? dDrawLineWidth, double? dDrawLineLength, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel(dOffsetX,dOffsetY,dAngle,strVisionInternalProperties,dDrawLineWidth,dDrawLineLength)");
			}

			// Same flow as the session-less overload, but SessionInstance here is the session
			// passed on to the base constructor.
			using (var transactionScope = new TransactionScope(SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// Skips the attempt until the session reports the service alive or is
						// itself initializing.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue;
						}

						var data = new SD.Business.Objects.PatternFeatureEdgel();

						if (dOffsetX.HasValue)
						{
							data.OffsetX = dOffsetX.Value;
						}
						if (dOffsetY.HasValue)
						{
							data.OffsetY = dOffsetY.Value;
						}
						if (dAngle.HasValue)
						{
							data.Angle = dAngle.Value;
						}
						if (strVisionInternalProperties != null)
						{
							data.VisionInternalProperties = strVisionInternalProperties;
						}
						if (dDrawLineWidth.HasValue)
						{
							data.DrawLineWidth = dDrawLineWidth.Value;
						}
						if (dDrawLineLength.HasValue)
						{
							data.DrawLineLength = dDrawLineLength.Value;
						}

						// The returned data fills this proxy's OID and fields through LoadData.
						LoadData(GetChannel().CreateWithInitialData(data));

						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("PatternFeatureEdgel(double? dOffsetX,double? dOffsetY,double? dAngle,string strVisionInternalProperties,double? dDrawLineWidth,double? dDrawLineLength, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}
				transactionScope.Commit();
			}
		}

		#endregion

		#region IDeserializationCallback members

		/// <summary>
		/// The session must be set first, because the resource registration below reads _session;
		/// parent links are restored last.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// Set the session on deserialization
			SetSessionInstance(Session.InitializingSessionForDeserialization);

			// Set resource objects as needed. 
			if (_session != null && IsResourceObject)
			{
				// Resource objects are registered under their OID in the session's static
				// non-server cache so they can be found again after deserialization.
				_session.ObjectCache.AddStaticNonServer(OID, this);
			};

			// will be called in deserialization not in constructor call
			SetParentsAfterDeserialization();
		}

		#endregion

		#region Standard Constructors

		/// <summary>
		/// The default constructor for the client side or for creating a new instance of this type on the server.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PatternFeatureEdgel(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public PatternFeatureEdgel()
		{
			// Unlike the initial-data constructors, this one has no transaction scope; the server
			// creates the object with its own values through Create.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel()");
			}

			for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// Create takes no arguments, so the six fields end up holding whatever the
					// server returns for a new edgel.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("PatternFeatureEdgel(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Standard constructor for this type to be used for client side object creation.
		/// </summary>
		/// <param name="session">the session state object</param>
		public PatternFeatureEdgel(global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel()");
			}

			// Same retry pattern as the parameterless constructor, against the session given to
			// the base.
			for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					// If the underling service is not intialized and we are not the ones initializing it
					// then force the service to initialize.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) 
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue;
					}
					// The server's data replaces the initial field values through LoadData.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("PatternFeatureEdgel(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Standard constructor for this type to be used for client side object creation.
		/// This constructor is internal, so only objects within this library can create new hierarchies around this type.
		/// </summary>
		/// <param name="data">Data object containing the initial state.</param>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="session">the session to operate in</param>
		internal PatternFeatureEdgel(SD.Business.Objects.PatternFeatureEdgel data, IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			// Wraps data the caller already holds, so no server call is made; SetParent gets true
			// here where the aid overload passes false.
			SetParent(parent, true);
			LoadData(data);
			// Runs after LoadData, so OID has already been taken from the data when the object is
			// added to the parent's cache.
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Standard constructor for this type to be used for client side object creation.
		/// This constructor is internal, so only objects within this library can create new hierarchies around this type.
		/// </summary>
		/// <param name="data">Data object containing the initial state.</param>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="aid">Association Id to set the object in the parents data model correctly.</param>
		/// <param name="session">the session to operate in</param>
		internal PatternFeatureEdgel(SD.Business.Objects.PatternFeatureEdgel data, IObject parent, AssociationId aid, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			// Stores the association id, which OnUpdatedAssociation later sends to the server as
			// an int.
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion

		#region Notification Constructors

		/// <summary>
		/// Notification Constructor for this type to be used for client side object creation.
		/// This constructor is internal, so only objects within this library can create new hierarchies around this type.
		/// </summary>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="session">the session to operate in</param>
		/// <param name="notificationCreate">Create notification packet.</param>
		internal PatternFeatureEdgel(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session, notificationCreate)
		{
			// The base constructor takes the create notification; the type is fixed here and any
			// update packets inside are applied to the fields before the object is marked loaded.
			SetParent(parent, false);
			UpdateObjectType(ObjectType.PatternFeatureEdgel);
			if (notificationCreate.NotificationUpdate != null)
			{
				// Without an update part the fields keep their initial values.
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// Set directly rather than through LoadData, so none of LoadData's cache registration
			// happens on this path.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Standard constructor for this type to be used for client side object creation.
		/// This constructor is internal, so only objects within this library can create new hierarchies around this type.
		/// </summary>
		/// <param name="parent">The parent of this object.</param>
		/// <param name="aid">Association Id to set the object in the parents data model correctly.</param>
		/// <param name="session">the session to operate in</param>
		internal PatternFeatureEdgel(IObject parent, AssociationId aid, global::Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)  : base(session)
		{
			// Creates an empty shell carrying only a parent and an association id; the fields keep
			// their initial values until an update notification or a setter arrives.
			SetParent(parent, false);
			UpdateObjectType(ObjectType.PatternFeatureEdgel);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion

		#region Data Conversion methods

		/// <summary>
		/// Accepts any base data object but loads only edgel data; an object of another type, or
		/// null, is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(SD.Architecture.BaseClasses.ObjectBase data)
		{
			var realData = data as SD.Business.Objects.PatternFeatureEdgel;
			if (realData != null)
			{
				LoadData(realData);
			}
		}

		/// <summary>
		/// Runs under LockObject so concurrent loads of the same proxy cannot interleave their
		/// field writes.
		/// </summary>
		internal void LoadData(SD.Business.Objects.PatternFeatureEdgel data)
		{
			lock (LockObject)
			{
				// A resource object is loaded only once; later calls, including those from Reload,
				// return without touching the fields.
				if (IsLoaded && IsResourceObject)
				{
					// Already fully loaded! Therefore return with no further action!
					return;
				}

				Logger.DoLog("Loading PatternFeatureEdgel with OID: {0}", data.OID);
				// IsLoaded stays false while fields are being replaced and is set true again only
				// at the end.
				IsLoaded = false;

				// A negative OID is swapped for its mapped value when the session's map has it;
				// for example -3 with the entry -3 to 1200 becomes 1200, while a negative OID not
				// in the map is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				// The OID, possibly remapped above, is written back into the data object too, so
				// base.LoadData sees the same value.
				SetOid(data.OID);
			
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				_fieldAngle = data.Angle;
				_fieldVisionInternalProperties = data.VisionInternalProperties;
				_fieldDrawLineWidth = data.DrawLineWidth;
				_fieldDrawLineLength = data.DrawLineLength;
				// The proxy enters the newly created cache before base.LoadData runs, under the
				// OID just set.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(this.OID, this);
				base.LoadData(data);

				// Resource objects are additionally kept in the static cache, as in
				// OnDeserialization.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				};
				UpdateObjectType(ObjectType.PatternFeatureEdgel);
				// The hook receives the same data object after all fields have been copied.
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches the current state by OID, parent id and server object id and loads it; for an
		/// already loaded resource object LoadData's early return means the fetched data is not
		/// applied.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel.Reload()");
			}

			for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

					// The reply is typed as edgel data and goes straight into LoadData.
					SD.Business.Objects.PatternFeatureEdgel data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data);

					// Marks the service alive only after the data has been loaded.
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("PatternFeatureEdgel.Reload(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		#endregion

		/// <summary>
		/// X coordinate of edge point
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("X coordinate of edge point")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		
		public double OffsetX
		{
			// Returns the local field; no server call is made on read.
			get
			{
				return _fieldOffsetX;
			}
			set
			{
				// double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so assigning
				// either pair again skips the server call.
				if (_fieldOffsetX.Equals(value))
				{
					return;
				}
					using (var transactionScope = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

								// The server is updated first; if it throws, neither the rollback
								// entry nor the field change happens.
								GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, value);
								// The rollback manager gets the value still in the field, before
								// it is overwritten, together with the property id and this
								// object.
								RollbackManager.Set(_fieldOffsetX, PropertyId.PatternFeatureEdgel_OffsetX, this);
								_fieldOffsetX = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ce)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
							}
							catch (SocketException se)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("PatternFeatureEdgel:double OffsetX: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
						// Commits the scope once, after the loop.
						transactionScope.Commit();
					}
			}
		}

		/// <summary>
		/// Y coordinate of edge point.
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Y coordinate of edge point.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		
		public double OffsetY
		{
			// Plain read of the cached field.
			get
			{
				return _fieldOffsetY;
			}
			set
			{
				// Same equality shortcut as OffsetX; an unchanged value causes no server call and
				// no rollback entry.
				if (_fieldOffsetY.Equals(value))
				{
					return;
				}
					using (var transactionScope = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

								// Sent first, then the old value is recorded and the field
								// changed, in the same order as OffsetX.
								GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldOffsetY, PropertyId.PatternFeatureEdgel_OffsetY, this);
								_fieldOffsetY = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ce)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
							}
							catch (SocketException se)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("PatternFeatureEdgel:double OffsetY: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
						transactionScope.Commit();
					}
			}
		}

		/// <summary>
		/// Angle of edge in [rad].
		/// </summary>
		[System.ComponentModel.DefaultValue(0)]
		[Documentation("Angle of edge in [rad].")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		
		public double Angle
		{
			// Plain read of the cached field, with no server call.
			get
			{
				return _fieldAngle;
			}
			set
			{
				// An equal value returns before any transaction scope is opened.
				if (_fieldAngle.Equals(value))
				{
					return;
				}
					using (var transactionScope = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

								// The value is sent as given; this setter does not reduce it to a
								// range, so 7.0 goes to the server as 7.0.
								GetChannel().set_Angle(OID, ParentId, ServerObjectId, value);
								// The previous angle is recorded before the field is overwritten.
								RollbackManager.Set(_fieldAngle, PropertyId.PatternFeatureEdgel_Angle, this);
								_fieldAngle = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ce)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
							}
							catch (SocketException se)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("PatternFeatureEdgel:double Angle: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
						transactionScope.Commit();
					}
			}
		}

		/// <summary>
		/// Vision internal data. no public usage! Edgel Property String. Currently, the following (sub-)strings are defined: ?Type:COARSE?:  edgel is used in coarse search algorithm, ?Type:FINE?: edgel is used in fine search algorithm
		/// </summary>
		[System.ComponentModel.DefaultValue("")]
		[RangeValueAttribute( 200 )]
		[Documentation("Vision internal data. no public usage! Edgel Property String. Currently, the following (sub-)strings are defined: ?Type:COARSE?:  edgel is used in coarse search algorithm, ?Type:FINE?: edgel is used in fine search algorithm")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		
		public string VisionInternalProperties
		{
			// Returns the cached string, which can be null if a notification or undo set it so.
			get
			{
				return _fieldVisionInternalProperties;
			}
			set
			{
				// Comparing two equal strings skips the server call, just as the numeric setters
				// do.
				if (string.Equals(_fieldVisionInternalProperties, value))
				{
					return;
				}
					// null and an empty string are not equal, so switching between them does call
					// the server.
					using (var transactionScope = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

								// The setter does not check the length against the range
								// attribute; the string reaches the server as passed.
								GetChannel().set_VisionInternalProperties(OID, ParentId, ServerObjectId, value);
								// The old string is recorded before the field changes, so an undo
								// can restore it.
								RollbackManager.Set(_fieldVisionInternalProperties, PropertyId.PatternFeatureEdgel_VisionInternalProperties, this);
								_fieldVisionInternalProperties = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ce)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
							}
							catch (SocketException se)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("PatternFeatureEdgel:string VisionInternalProperties: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
						transactionScope.Commit();
					}
			}
		}

		/// <summary>
		/// Bar width of the line to be drawn in the graphics representing this edgel [mm]
		/// </summary>
		[System.ComponentModel.DefaultValue(0.1)]
		[RangeValueAttribute( 0, 1000 )]
		[Documentation("Bar width of the line to be drawn in the graphics representing this edgel [mm]")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		
		public double DrawLineWidth
		{
			// Plain read of the cached field.
			get
			{
				return _fieldDrawLineWidth;
			}
			set
			{
				// An equal width returns before any transaction scope is opened.
				if (_fieldDrawLineWidth.Equals(value))
				{
					return;
				}
					using (var transactionScope = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

								// The range attribute of 0 to 1000 is not checked in this setter;
								// for example 1500 is sent to the server unchanged.
								GetChannel().set_DrawLineWidth(OID, ParentId, ServerObjectId, value);
								// The old width is recorded before the field is overwritten.
								RollbackManager.Set(_fieldDrawLineWidth, PropertyId.PatternFeatureEdgel_DrawLineWidth, this);
								_fieldDrawLineWidth = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ce)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
							}
							catch (SocketException se)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("PatternFeatureEdgel:double DrawLineWidth: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
						transactionScope.Commit();
					}
			}
		}

		/// <summary>
		/// Bar length of the line to be drawn in the graphics representing this edgel [mm]
		/// </summary>
		[System.ComponentModel.DefaultValue(0.5)]
		[RangeValueAttribute( 0, 1000 )]
		[Documentation("Bar length of the line to be drawn in the graphics representing this edgel [mm]")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		
		public double DrawLineLength
		{
			// Plain read of the cached field.
			get
			{
				return _fieldDrawLineLength;
			}
			set
			{
				// Same equality shortcut as the other numeric setters.
				if (_fieldDrawLineLength.Equals(value))
				{
					return;
				}
					using (var transactionScope = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

								// Like DrawLineWidth, the value is not checked against the range
								// attribute before it is sent.
								GetChannel().set_DrawLineLength(OID, ParentId, ServerObjectId, value);
								// The old length is recorded before the field is overwritten.
								RollbackManager.Set(_fieldDrawLineLength, PropertyId.PatternFeatureEdgel_DrawLineLength, this);
								_fieldDrawLineLength = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ce)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
							}
							catch (SocketException se)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("PatternFeatureEdgel:double DrawLineLength: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}
						transactionScope.Commit();
					}
			}
		}

		/// <summary>
		/// This method is called to send the updated association to the server.
		/// For example, Machine.OutputConveyor = output = data model, server model = Board[] FiducialA
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel.OnUpdatedAssociation()");
			}

			// Same retry pattern as the constructors, but without a transaction scope and without
			// touching any field or rollback entry.
			for (var i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing) { ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i); continue; }

					// This object's OID is passed as the first argument and its ServerObjectId as
					// the third. The association id goes across as an int.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					// Reached only when the server call returned normally.
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("PatternFeatureEdgel.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Looks the channel up from the session manager on each call by interface name and
		/// session; nothing is cached in this class.
		/// </summary>
		private SS.Business.Objects.IPatternFeatureEdgel GetChannel()
		{
			return SessionManager.GetChannel<SS.Business.Objects.IPatternFeatureEdgel>("IPatternFeatureEdgel", SessionInstance);
		}

		/// <summary>
		/// Exposes the same channel object that the setters and Reload use.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		#region Notification Processing

		internal override void ProcessCreateNotification(SD.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The association id is read from the notification, and the notification is then
			// handed to the custom hook unchanged.
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The result of the custom hook is returned as it is.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(SD.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are applied in the order they arrive, each through SetVersionAndUpdate with
			// its own version.
			foreach (var packet in notificationUpdate.Packets)
			{
				var version = packet.Version;
				// Unboxing NewValue needs the exact type, so a packet carrying, for example, a
				// boxed int for OffsetX would throw InvalidCastException.
				switch ((PropertyId)packet.PropertyId_Int)
				{

					case PropertyId.PatternFeatureEdgel_OffsetX:
					SetVersionAndUpdate(PropertyId.PatternFeatureEdgel_OffsetX, version, ref _fieldOffsetX, (double)packet.NewValue);
					break;
		
					case PropertyId.PatternFeatureEdgel_OffsetY:
					SetVersionAndUpdate(PropertyId.PatternFeatureEdgel_OffsetY, version, ref _fieldOffsetY, (double)packet.NewValue);
					break;
		
					case PropertyId.PatternFeatureEdgel_Angle:
					SetVersionAndUpdate(PropertyId.PatternFeatureEdgel_Angle, version, ref _fieldAngle, (double)packet.NewValue);
					break;
		
					case PropertyId.PatternFeatureEdgel_VisionInternalProperties:
					SetVersionAndUpdate(PropertyId.PatternFeatureEdgel_VisionInternalProperties, version, ref _fieldVisionInternalProperties, (string)packet.NewValue);
					break;
		
					case PropertyId.PatternFeatureEdgel_DrawLineWidth:
					SetVersionAndUpdate(PropertyId.PatternFeatureEdgel_DrawLineWidth, version, ref _fieldDrawLineWidth, (double)packet.NewValue);
					break;
		
					case PropertyId.PatternFeatureEdgel_DrawLineLength:
					SetVersionAndUpdate(PropertyId.PatternFeatureEdgel_DrawLineLength, version, ref _fieldDrawLineLength, (double)packet.NewValue);
					break;
		
						default:
							// Property ids not handled here go to the custom hook.
							OnCustomProcessUpdateNotification(packet);
							break;
				}
			}
		}

		#endregion


		#region FindObject and FindObjectDeep methods

		/// <summary>
		/// Wraps InternalFindObject with logging; the finally block logs the outcome even when an
		/// exception is rethrown, reporting it as not found.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("PatternFeatureEdgel[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PatternFeatureEdgel[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return foundObject;
		}

		/// <summary>
		/// Same wrapper pattern as FindObject, around InternalFindObjectDeep.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("PatternFeatureEdgel[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PatternFeatureEdgel[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return foundObject;
		}

		/// <summary>
		/// The null check comes before any logging, so a null dictionary throws before anything is
		/// written to the log.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// Logs the dictionary size after the call, whether it returned or threw.
				Logger.DoLog("PatternFeatureEdgel[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// Rejects a null list, then collects without debug logging.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Same wrapper pattern as FindObject, keyed by server object id.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{

			IObject foundObject = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("PatternFeatureEdgel[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("PatternFeatureEdgel[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return foundObject;
		}

		/// <summary>
		/// result stays false if the internal call throws, and that is what the finally block logs.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			var result = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting PatternFeatureEdgel[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				result = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog("PatternFeatureEdgel[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
			}
			return result;
		}

		#endregion

		#region Rollback methods

		/// <summary>
		/// Reads only the first property of the operation and swaps it with the current field, so
		/// undoProperty ends up holding the value from before the undo and applying it again redoes
		/// the change; for example OffsetX 2.0 with stored 1.5 becomes 1.5, with 2.0 stored.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty undoProperty = operation[0];
			PropertyId propertyId = undoProperty.Id;
			object oldValue = undoProperty.Value;
			switch (propertyId)
			{

					case PropertyId.PatternFeatureEdgel_OffsetX:  
					{
						// Logs the current value and the value about to be restored under the
						// category Undo.
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + oldValue + "].", "Undo");
					object val = _fieldOffsetX;
					// Restored locally only; no server call is made during undo.
					_fieldOffsetX = (double)oldValue;
					oldValue = val;
					break;
					}
		
					case PropertyId.PatternFeatureEdgel_OffsetY:  
					{
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + oldValue + "].", "Undo");
					object val = _fieldOffsetY;
					_fieldOffsetY = (double)oldValue;
					oldValue = val;
					break;
					}
		
					case PropertyId.PatternFeatureEdgel_Angle:  
					{
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldAngle + "] Orig Value = [" + oldValue + "].", "Undo");
					object val = _fieldAngle;
					_fieldAngle = (double)oldValue;
					oldValue = val;
					break;
					}
		
					case PropertyId.PatternFeatureEdgel_VisionInternalProperties:  
					{
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldVisionInternalProperties + "] Orig Value = [" + oldValue + "].", "Undo");
					object val = _fieldVisionInternalProperties;
					// The cast accepts null, so an undo can restore a null string.
					_fieldVisionInternalProperties = (string)oldValue;
					oldValue = val;
					break;
					}
		
					case PropertyId.PatternFeatureEdgel_DrawLineWidth:  
					{
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDrawLineWidth + "] Orig Value = [" + oldValue + "].", "Undo");
					object val = _fieldDrawLineWidth;
					_fieldDrawLineWidth = (double)oldValue;
					oldValue = val;
					break;
					}
		
					case PropertyId.PatternFeatureEdgel_DrawLineLength:  
					{
						Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldDrawLineLength + "] Orig Value = [" + oldValue + "].", "Undo");
					object val = _fieldDrawLineLength;
					_fieldDrawLineLength = (double)oldValue;
					oldValue = val;
					break;
					}
		

				default:
						// Unknown property ids are passed to the custom hook, whose return value
						// is stored back as the undo value.
						oldValue = OnCustomUndo(propertyId, oldValue);
						break;
			}
			// Writes the swapped-out value back so the same operation can reverse the undo.
			undoProperty.Value = oldValue;
		}

		#endregion

		#region Internal FindObject and FindObjectDeeps

		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// A match on this object's own OID returns at once without consulting the hook.
				if (OID == nOid)
				{
					return this;
				}
				IObject foundObject = null;
			foundObject = OnInternalFindObject(nOid);
				return foundObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject foundObject = null;
				// Checks its own OID first, like InternalFindObject, before the deep hook.
				if (OID == nOid)
				{
					return this;
				}
				foundObject = OnInternalFindObjectDeep(nOid);
				return foundObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject foundObject = null;
			// No check against this object; the lookup by server object id goes straight to the
			// hook.
			foundObject = OnInternalFindServerObject(nServerObjectId);
				return foundObject;
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised by one before the hook; a call with level 2 reaches the hook
				// with 3.
				nHierarchyLevel++;
			OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// The proxy adds itself before the hook adds anything, so the list always includes
				// this object.
				childObjects.Add(this);
			OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// A match on its own OID counts as referenced; otherwise the hook decides.
				if (OID == nOid)
				{
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("PatternFeatureEdgel.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		#endregion

	}
}
