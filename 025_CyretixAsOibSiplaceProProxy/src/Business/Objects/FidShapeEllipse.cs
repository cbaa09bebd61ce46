/*
 * Keeps a client-side copy of an ellipse-shaped fiducial's twelve settings and mirrors every
 * change to a remote service reached through a typed channel. Public constructors ask the service
 * to create the object and then feed the returned data through LoadData. Internal constructors
 * build it from data or notifications a parent already holds. Each remote call runs the same retry
 * loop, which re-checks the service's liveness and passes communication errors to
 * ReliableChannelHelper. Setters record the old value with RollbackManager so IUndo.Undo can swap
 * it back, and server notifications write the same fields through SetVersionAndUpdate.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.ServiceModel;
	using System.Drawing;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Rollback = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Objdata = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Bdata = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using NonServerObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase;

	/// <summary>
	/// Marked serializable so the object can be stored and restored with its fields. After the
	/// runtime restores them, IDeserializationCallback.OnDeserialization attaches the object to a
	/// session, puts resource objects back in the cache and restores parent links.
	/// </summary>
	[Serializable]
	public sealed class FidShapeEllipse: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Has no start value, so it holds the default System.Drawing.Color (Color.Empty) until
		/// LoadData, a notification or the setter assigns it.
		/// </summary>
		private System.Drawing.Color _fieldColor;
		/// <summary>
		/// The start values below match the DefaultValue attributes on the properties, e.g. Width
		/// 0.3 and Length 1.6. They hold only until LoadData copies the service's values over them,
		/// or on the paths that never call LoadData.
		/// </summary>
		private bool _fieldFeatureIsBright = true;
		private double _fieldWidth = 0.3;
		private double _fieldLength = 1.6;
		private double _fieldSizeTolX = 0.2;
		private double _fieldSizeTolY = 0.05;
		private bool _fieldOpen = false;
		private double _fieldThickness = 0.1;
		private double _fieldThicknessTol = 0.01;
		private double _fieldOffsetX = 0;
		private double _fieldOffsetY = 0;
		private bool _fieldCheckFiducialInnerCircle = false;
		#region Constructors internal static 

		/// <summary>
		/// Creates the object on the service with caller-chosen starting values. It passes no
		/// session to the base, so SessionInstance is whatever the base class provides without one.
		/// A null argument keeps the value the new data object already has, so passing 2.0 for
		/// dWidth and null elsewhere sends a data object whose Width is 2.0 and whose other members
		/// keep their own start values.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeEllipse(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FidShapeEllipse(Nullable<bool> bFeatureIsBright, Nullable<double> dWidth, Nullable<double> dLength, Nullable<double> dSizeTolX, Nullable<double> dSizeTolY, Nullable<bool> bOpen, Nullable<double> dThickness, Nullable<double> dThicknessTol, Nullable<System.Drawing.Color> objColor, Nullable<double> dOffsetX, Nullable<double> dOffsetY, Nullable<bool> bCheckFiducialInnerCircle)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY,bCheckFiducialInnerCircle)");
			}
			// The create runs inside a session TransactionScope. Commit is reached only after the
			// loop, so an exception rethrown from inside the loop leaves the scope through Dispose
			// without Commit.
			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				// The loop has no increment: i advances only through the ref argument of
				// ForceCheckAlive and HandleCommunicationError, and a successful create leaves
				// with break. A new retry path added here must advance i the same way, or the loop
				// cannot end.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// While the session is initializing the call is tried even if the service
						// is marked dead. Otherwise the helper probes the service first and
						// continue restarts the attempt, so the create is skipped for that pass.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue; // try to get the query result again after server is now alive again.
						}

						// A fresh data object is built on every attempt, so a retry after a failed
						// send starts again from the same arguments.
						Bdata.FidShapeEllipse data = new Bdata.FidShapeEllipse();
						// Each Nullable argument is copied only when it has a value; the explicit
						// cast unwraps it.
						if (bFeatureIsBright != null)
						{
							data.FeatureIsBright = (bool)bFeatureIsBright;
						}
						if (dWidth != null)
						{
							data.Width = (double)dWidth;
						}
						if (dLength != null)
						{
							data.Length = (double)dLength;
						}
						if (dSizeTolX != null)
						{
							data.SizeTolX = (double)dSizeTolX;
						}
						if (dSizeTolY != null)
						{
							data.SizeTolY = (double)dSizeTolY;
						}
						if (bOpen != null)
						{
							data.Open = (bool)bOpen;
						}
						if (dThickness != null)
						{
							data.Thickness = (double)dThickness;
						}
						if (dThicknessTol != null)
						{
							data.ThicknessTol = (double)dThicknessTol;
						}
						if (objColor != null)
						{
							data.Color = (System.Drawing.Color)objColor;
						}
						if(dOffsetX != null)
						{
							data.OffsetX = (double)dOffsetX;
						}
						if (dOffsetY != null)
						{
							data.OffsetY = (double)dOffsetY;
						}
						if (bCheckFiducialInnerCircle != null)
						{
							data.CheckFiducialInnerCircle = (bool)bCheckFiducialInnerCircle;
						}

						// The service returns the created object's data, including its OID.
						// LoadData copies it into the fields and registers the object in the
						// session cache.
						LoadData(GetChannel().CreateWithInitialData(data));

						// Marks the service alive again so later calls skip the liveness probe.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException e)
					{
						// Communication and socket failures go to the helper, which updates i by
						// reference; the loop then tries the whole create again.
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						// Any other exception is logged and rethrown at once, with no retry and no
						// Commit.
						Logger.DoLog("FidShapeEllipse(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY,bool? bCheckFiducialInnerCircle): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}

				// Commit runs only once the loop has ended.
				ts.Commit();
			}
		}

		/// <summary>
		/// Same create-with-values flow as the constructor above, but the base is given the session
		/// passed in, so SessionInstance is that session.
		/// </summary>
		public FidShapeEllipse(Nullable<bool> bFeatureIsBright, Nullable<double> dWidth, Nullable<double> dLength, Nullable<double> dSizeTolX, Nullable<double> dSizeTolY, Nullable<bool> bOpen, Nullable<double> dThickness, Nullable<double> dThicknessTol, Nullable<System.Drawing.Color> objColor, Nullable<double> dOffsetX, Nullable<double> dOffsetY, Nullable<bool> bCheckFiducialInnerCircle, ProxyArch.Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse(bFeatureIsBright,dWidth,dLength,dSizeTolX,dSizeTolY,bOpen,dThickness,dThicknessTol,objColor,dOffsetX,dOffsetY,bCheckFiducialInnerCircle)");
			}
			using (TransactionScope ts = new TransactionScope(SessionInstance))
			{
				// Retries follow the same rule as above: i only moves inside the helper calls.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							continue; // try to get the query result again after server is now alive again.
						}

						// Built again on every attempt; null arguments leave the data object's own
						// values in place.
						Bdata.FidShapeEllipse data = new Bdata.FidShapeEllipse();
						if (bFeatureIsBright != null)
						{
							data.FeatureIsBright = (bool)bFeatureIsBright;
						}
						if (dWidth != null)
						{
							data.Width = (double)dWidth;
						}
						if (dLength != null)
						{
							data.Length = (double)dLength;
						}
						if (dSizeTolX != null)
						{
							data.SizeTolX = (double)dSizeTolX;
						}
						if (dSizeTolY != null)
						{
							data.SizeTolY = (double)dSizeTolY;
						}
						if (bOpen != null)
						{
							data.Open = (bool)bOpen;
						}
						if (dThickness != null)
						{
							data.Thickness = (double)dThickness;
						}
						if (dThicknessTol != null)
						{
							data.ThicknessTol = (double)dThicknessTol;
						}
						if (objColor != null)
						{
							data.Color = (System.Drawing.Color)objColor;
						}
						if(dOffsetX != null)
						{
							data.OffsetX = (double)dOffsetX;
						}
						if (dOffsetY != null)
						{
							data.OffsetY = (double)dOffsetY;
						}
						if (bCheckFiducialInnerCircle != null)
						{
							data.CheckFiducialInnerCircle = (bool)bCheckFiducialInnerCircle;
						}

						// Populates this proxy from the service's reply. If the service call
						// throws first, nothing in this object has changed yet.
						LoadData(GetChannel().CreateWithInitialData(data));

						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException e)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
					}
					catch (Exception e)
					{
						Logger.DoLog("FidShapeEllipse(bool? bFeatureIsBright,double? dWidth,double? dLength,double? dSizeTolX,double? dSizeTolY,bool? bOpen,double? dThickness,double? dThicknessTol,System.Drawing.Color? objColor,double? dOffsetX,double? dOffsetY,bool? bCheckFiducialInnerCircle, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
						throw;
					}
				}

				
				// Reached after a successful break; an exception rethrown above skips it.
				ts.Commit();
			}
		}

		/// <summary>
		/// Runs after the runtime has restored the fields. It attaches the object to the session
		/// used for deserialization, files resource objects in the session's static cache under
		/// their OID, and then lets the base restore parent links.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// The cache is touched only when a session is present, and only for resource objects;
			// other objects stay out of the static cache.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Runs last, after the session is set, so the parent restoration works with the
			// session in place.
			SetParentsAfterDeserialization();
		}

		#endregion

		#region Constructors internal

		/// <summary>
		/// Asks the service to create an object with its own default values. Unlike the value
		/// constructors it opens no TransactionScope, so this code does not group the create with
		/// other changes.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FidShapeEllipse(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FidShapeEllipse()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse()");
			}
			// Same retry loop shape: i moves only through the helpers, and return ends it on
			// success.
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue; // try to get the query result again after server is now alive again.
					}

					// Create takes no arguments; every starting value comes from the service's
					// reply, which LoadData copies in.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					// Success.
					return;
				}
				catch (CommunicationException e)
				{
					// A communication failure makes the loop try the create again after the helper
					// has updated i.
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception e)
				{
					// Other exceptions leave the constructor after logging, so the caller sees the
					// original exception.
					Logger.DoLog("FidShapeEllipse(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Same as the constructor above but bound to the given session; the start values again
		/// come from the service.
		/// </summary>
		public FidShapeEllipse(ProxyArch.Session session)
			: base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse()");
			}
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue; // try to get the query result again after server is now alive again.
					}

					// return ends the constructor on success; the catch blocks below either retry
					// or rethrow.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					// Success.
					return;
				}
				catch (CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception e)
				{
					Logger.DoLog("FidShapeEllipse(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps data the caller already has, so this constructor makes no remote call itself. It
		/// links the parent, loads the fields and then registers the object under its parent's
		/// server object.
		/// </summary>
		internal FidShapeEllipse(Bdata.FidShapeEllipse data, IObject parent, ProxyArch.Session session)
			: base(session)
		{
			// The only constructor here that passes true to SetParent; the association and
			// notification constructors pass false.
			SetParent(parent, true);
			LoadData(data);
			// Registration comes after LoadData, so the object already carries its OID when it is
			// added.
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the constructor above, but also records which association of the parent this object
		/// fills.
		/// </summary>
		internal FidShapeEllipse(Bdata.FidShapeEllipse data, IObject parent, AssociationId aid, ProxyArch.Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// _aid is stored after LoadData; OnUpdatedAssociation later sends this value to the
			// service as an int.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the object from a create notification. The base receives the notification, and
		/// any update bundled with it is applied right away.
		/// </summary>
		internal FidShapeEllipse(IObject parent, NotificationCreateSubObject notificationCreate, ProxyArch.Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			// Sets the object type directly because no LoadData call runs on this path.
			UpdateObjectType(ObjectType.FidShapeEllipse);

			// NotificationUpdate may be null; then the fields keep their start values, e.g. Width
			// 0.3.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// Marked loaded although nothing was fetched, so a later LoadData on a resource object
			// returns without copying.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an object with only parent, association id and type set. The fields keep their
		/// start values and the object is marked loaded without any data.
		/// </summary>
		internal FidShapeEllipse(IObject parent, AssociationId aid, ProxyArch.Session session)
			: base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ObjectType.FidShapeEllipse);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion

		#region LoadData
		/// <summary>
		/// Entry point for generic base data. Anything that is not a Bdata.FidShapeEllipse is
		/// ignored with no error.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// The as cast yields null for other data types, which the check below filters out.
			Bdata.FidShapeEllipse d = data as Bdata.FidShapeEllipse;
			if (d != null)
			{
				LoadData(d);
			}
		}

		/// <summary>
		/// Copies a data object into the fields under LockObject and files the object in the
		/// session's caches.
		/// </summary>
		internal void LoadData(Bdata.FidShapeEllipse data)
		{
			// The lock keeps two loads, such as a Reload and a constructor path, from interleaving
			// their field copies.
			lock (LockObject)
			{
				// A resource object is loaded once: after that LoadData, and so also Reload,
				// returns without copying anything.
				if (IsLoaded && IsResourceObject) return;

				Logger.DoLog("Loading FidShapeEllipse with OID: {0}", data.OID);

				// IsLoaded stays false while the copy is in progress and is set true only on the
				// last line, so an exception part way leaves the object marked not loaded.
				IsLoaded = false;

				// Remapping oids
				if (data.OID < 0)
				{
					// A negative OID is looked up in SessionInstance.MapOids. If found, the mapped
					// id replaces it, e.g. -5 mapped to 1234 becomes 1234. An id that is not in
					// the map stays negative. The incoming data object itself is changed.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// SetOid runs before the cache calls below, which file the object under OID.
				SetOid(data.OID);
				_fieldFeatureIsBright = data.FeatureIsBright;
				_fieldWidth = data.Width;
				_fieldLength = data.Length;
				_fieldSizeTolX = data.SizeTolX;
				_fieldSizeTolY = data.SizeTolY;
				_fieldOpen = data.Open;
				_fieldThickness = data.Thickness;
				_fieldThicknessTol = data.ThicknessTol;
				_fieldColor = data.Color;
				_fieldOffsetX = data.OffsetX;
				_fieldOffsetY = data.OffsetY;
				_fieldCheckFiducialInnerCircle = data.CheckFiducialInnerCircle;
				// Every load files the object among the newly created non-server entries, before
				// the base copies its own part of the data.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				// The base class loads the members it owns from the same data object.
				base.LoadData(data);

				// Resource objects are also kept in the static non-server cache, the same cache
				// OnDeserialization fills.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				// Type is set on every load, matching the notification constructors that set it
				// without data.
				UpdateObjectType(ObjectType.FidShapeEllipse);

				// Hook for work that needs the copied fields; it runs before IsLoaded becomes
				// true.
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}
		#endregion

		#region Reload
		/// <summary>
		/// Fetches current data from the service and loads it, using the same retry loop as the
		/// constructors. For a resource object that is already loaded, LoadData returns early, so
		/// the fields stay as they were.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse.Reload()");
			}
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					// Same liveness rule as elsewhere: probe first unless the session is
					// initializing.
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue; // try to get the query result again after server is now alive again.
					}

					// OID, ParentId and ServerObjectId together identify this sub-object in the
					// request.
					Bdata.FidShapeEllipse data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					// The reply goes through LoadData, so negative OIDs are remapped and caches
					// updated just as on creation.
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					// Success.
					return;
				}
				catch (CommunicationException e)
				{
					// A communication failure repeats the fetch after the helper updates i.
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception e)
				{
					// Other failures end Reload with the original exception after logging; the
					// fields are unchanged if the fetch itself failed.
					Logger.DoLog("FidShapeEllipse.Reload(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		#endregion

		#region Property Wrapper
		#region Business
		#region FeatureIsBright property
		/// <summary>
		/// Specifies if lead is brighter than background (contrast)
		/// </summary>
		[Documentation("Specifies if lead is brighter than background (contrast)")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool FeatureIsBright
		{
			get
			{
				return _fieldFeatureIsBright;
			}
			// Setter pattern used by every property below: skip if unchanged, then inside a
			// TransactionScope and retry loop send the value to the service, record the old value
			// for rollback, and only then update the field.
			set
			{
				// No remote call is made when the new value equals the current one, so setting
				// true twice sends one call.
				if (_fieldFeatureIsBright.Equals(value) == false)
				{
			
					// The scope groups the remote set and the rollback record; it commits only
					// after the loop.
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								// The service call comes first: if it throws, neither the rollback
								// record nor the field changes.
								GetChannel().set_FeatureIsBright(OID, ParentId, ServerObjectId, value);
								// RollbackManager receives the old value with this property's id;
								// IUndo.Undo gets it back later under the same id.
								RollbackManager.Set(_fieldFeatureIsBright, PropertyId.FidShapeEllipse_FeatureIsBright, this);
								// The field changes only after both the remote call and the
								// rollback record succeeded.
								_fieldFeatureIsBright = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:bool FeatureIsBright: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						// Commit is reached after the loop; a rethrown exception leaves the scope
						// without it.
						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region Width property
		/// <summary>
		/// Width
		/// </summary>
		[Documentation("Width")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0.3)]
		[RangeValue(0, 300)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Width
		{
			get
			{
				return _fieldWidth;
			}
			// The RangeValue attribute (0 to 300) is not checked by this setter; the value goes to
			// the service as given.
			set
			{
				// double.Equals treats NaN as equal to NaN and 0.0 as equal to -0.0, so those sets
				// send nothing.
				if (_fieldWidth.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_Width(OID, ParentId, ServerObjectId, (double)value);
								// The old value is recorded before the overwrite, e.g. 0.3 is
								// stored when Width goes to 0.5.
								RollbackManager.Set(_fieldWidth, PropertyId.FidShapeEllipse_Width, this);
								_fieldWidth = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double Width: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region Length property
		/// <summary>
		/// Length
		/// </summary>
		[Documentation("Length")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(1.6)]
		[RangeValue(0, 300)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Length
		{
			get
			{
				return _fieldLength;
			}
			// Same flow as Width; Length also has a declared range of 0 to 300 that the setter
			// does not check.
			set
			{
				if (_fieldLength.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_Length(OID, ParentId, ServerObjectId, (double)value);
								// The entry is tagged FidShapeEllipse_Length, so Undo restores
								// this field only.
								RollbackManager.Set(_fieldLength, PropertyId.FidShapeEllipse_Length, this);
								_fieldLength = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double Length: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region SizeTolX property
		/// <summary>
		/// SizeTolX
		/// </summary>
		[Documentation("SizeTolX")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0.2)]
		[RangeValue(0, 100)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeTolX
		{
			get
			{
				return _fieldSizeTolX;
			}
			// Same setter flow; the 0 to 100 range of SizeTolX is declared but not checked here.
			set
			{
				if (_fieldSizeTolX.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_SizeTolX(OID, ParentId, ServerObjectId, (double)value);
								// Old tolerance recorded before the field changes, e.g. 0.2 when
								// set to 0.3.
								RollbackManager.Set(_fieldSizeTolX, PropertyId.FidShapeEllipse_SizeTolX, this);
								_fieldSizeTolX = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double SizeTolX: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region SizeTolY property
		/// <summary>
		/// SizeTolY
		/// </summary>
		[Documentation("SizeTolY")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0.05)]
		[RangeValue(0, 100)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double SizeTolY
		{
			get
			{
				return _fieldSizeTolY;
			}
			// Same flow as SizeTolX for the Y tolerance, starting from 0.05.
			set
			{
				if (_fieldSizeTolY.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_SizeTolY(OID, ParentId, ServerObjectId, (double)value);
								RollbackManager.Set(_fieldSizeTolY, PropertyId.FidShapeEllipse_SizeTolY, this);
								_fieldSizeTolY = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double SizeTolY: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region Open property
		/// <summary>
		/// Open or closed
		/// </summary>
		[Documentation("Open or closed")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(false)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool Open
		{
			get
			{
				return _fieldOpen;
			}
			// Bool setter with the same flow; a change from false to true sends one call and
			// records false for undo.
			set
			{
				if (_fieldOpen.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_Open(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldOpen, PropertyId.FidShapeEllipse_Open, this);
								_fieldOpen = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:bool Open: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region Thickness property
		/// <summary>
		/// Thickness of the feature if open
		/// </summary>
		[Documentation("Thickness of the feature if open")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0.1)]
		[RangeValue(0, 100)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double Thickness
		{
			get
			{
				return _fieldThickness;
			}
			// Same setter flow; Thickness keeps its 0.1 start value until loaded or set, and its 0
			// to 100 range is not checked here.
			set
			{
				if (_fieldThickness.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_Thickness(OID, ParentId, ServerObjectId, (double)value);
								RollbackManager.Set(_fieldThickness, PropertyId.FidShapeEllipse_Thickness, this);
								_fieldThickness = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double Thickness: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region ThicknessTol property
		/// <summary>
		/// Thickness tolerance
		/// </summary>
		[Documentation("Thickness tolerance")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0.01)]
		[RangeValue(0, 100)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double ThicknessTol
		{
			get
			{
				return _fieldThicknessTol;
			}
			// Same setter flow for the thickness tolerance, starting from 0.01.
			set
			{
				if (_fieldThicknessTol.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_ThicknessTol(OID, ParentId, ServerObjectId, (double)value);
								RollbackManager.Set(_fieldThicknessTol, PropertyId.FidShapeEllipse_ThicknessTol, this);
								_fieldThicknessTol = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double ThicknessTol: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region Color property
		/// <summary>
		/// Changes an object's color
		/// </summary>
		[Documentation("Changes an object's color")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(null)]
		[PropertyStereoType(PropertyType.Primitive)]
		public System.Drawing.Color Color
		{
			get
			{
				return _fieldColor;
			}
			// Color setter; same flow, passing the struct as it is.
			set
			{
				// System.Drawing.Color.Equals compares name and kind as well as ARGB, so Color.Red
				// and Color.FromArgb(255, 0, 0) count as different and the set is sent.
				if (_fieldColor.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_Color(OID, ParentId, ServerObjectId, (System.Drawing.Color)value);
								RollbackManager.Set(_fieldColor, PropertyId.FidShapeEllipse_Color, this);
								_fieldColor = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region OffsetX property
		/// <summary>
		/// OffsetX
		/// </summary>
		[Documentation("OffsetX")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		[RangeValue(-100, 100)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetX
		{
			get
			{
				return _fieldOffsetX;
			}
			// OffsetX may be negative; the declared range is -100 to 100, not checked by this
			// setter.
			set
			{
				if (_fieldOffsetX.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, (double)value);
								RollbackManager.Set(_fieldOffsetX, PropertyId.FidShapeEllipse_OffsetX, this);
								_fieldOffsetX = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double OffsetX: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region OffsetY property
		/// <summary>
		/// OffsetY
		/// </summary>
		[Documentation("OffsetY")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(0)]
		[RangeValue(-100, 100)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double OffsetY
		{
			get
			{
				return _fieldOffsetY;
			}
			// Same flow as OffsetX, also starting from 0.
			set
			{
				if (_fieldOffsetY.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, (double)value);
								RollbackManager.Set(_fieldOffsetY, PropertyId.FidShapeEllipse_OffsetY, this);
								_fieldOffsetY = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:double OffsetY: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#region CheckFiducialInnerCircle property
		/// <summary>
		/// When set to true additional to the outline contour, the inner contour of a fiducial will also be measured. Supported only in conjuction with SIPLACE Vision 4.1
		/// </summary>
		[Documentation("When set to true additional to the outline contour, the inner contour of a fiducial will also be measured. Supported only in conjuction with SIPLACE Vision 4.1")]
		[Model(true)]
		[System.ComponentModel.DefaultValue(false)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool CheckFiducialInnerCircle
		{
			get
			{
				return _fieldCheckFiducialInnerCircle;
			}
			// Same setter flow for the inner-circle flag, starting from false.
			set
			{
				if (_fieldCheckFiducialInnerCircle.Equals(value) == false)
				{
			
					using (TransactionScope ts = new TransactionScope(SessionInstance))
					{
						for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
									continue; // try to get the query result again after server is now alive again.
								}

								GetChannel().set_CheckFiducialInnerCircle(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldCheckFiducialInnerCircle, PropertyId.FidShapeEllipse_CheckFiducialInnerCircle, this);
								_fieldCheckFiducialInnerCircle = value;
			
								SessionInstance.IsServiceAlive = true;
								// Set new value operation succeeded.
								break;
							}
							catch (CommunicationException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (System.Net.Sockets.SocketException e)
							{
								ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
							}
							catch (Exception e)
							{
								Logger.DoLog("FidShapeEllipse:bool CheckFiducialInnerCircle: Got exception!", Logger.LogLevel.Error, e);
								throw;
							}
						}


						ts.Commit();
					}
				}
			}
		}
		#endregion
		#endregion
		/// <summary>
		/// Tells the service that this object's association id changed, sending _aid as an int
		/// inside the usual retry loop. No TransactionScope is opened here.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse.OnUpdatedAssociation()");
			}
			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						continue; // try to get the query result again after server is now alive again.
					}

					// The cast sends the numeric value of the AssociationId, as set by the
					// association constructors.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;
					// Success.
					return;
				}
				catch (CommunicationException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException e)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance);
				}
				catch (Exception e)
				{
					// Non-communication failures are rethrown after logging, ending the
					// notification of the change.
					Logger.DoLog("FidShapeEllipse.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, e);
					throw;
				}
			}
		}
		/// <summary>
		/// Looks up a typed channel by contract name and session on every call; this class keeps no
		/// channel reference of its own.
		/// </summary>
		private Contracts.Service.Business.Objects.IFidShapeEllipse GetChannel()
		{
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.IFidShapeEllipse>("IFidShapeEllipse", SessionInstance);
		}
		#endregion

		/// <summary>
		/// Exposes the same channel that the property setters and constructors use.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		/// <summary>
		/// Handling of created sub-objects goes to the custom hook; this class holds no sub-object
		/// fields of its own.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			
			

			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// Deletes go to the custom hook, and its bool result is passed straight back.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		


		/// <summary>
		/// Applies a server update in which each packet names one property and carries a version
		/// and a new value. Packets are handled in list order, so a later packet for the same
		/// property is applied after an earlier one.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				// The version is passed to SetVersionAndUpdate together with each value.
				int version = packet.Version;
				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.FidShapeEllipse_FeatureIsBright:
						// The ref argument lets the helper write the field directly.
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_FeatureIsBright, version, ref _fieldFeatureIsBright, (bool)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_Width:
						// NewValue is an object and is unboxed by a cast that needs the exact
						// type: a boxed int for Width would throw InvalidCastException.
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_Width, version, ref _fieldWidth, (double)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_Length:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_Length, version, ref _fieldLength, (double)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_SizeTolX:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_SizeTolX, version, ref _fieldSizeTolX, (double)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_SizeTolY:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_SizeTolY, version, ref _fieldSizeTolY, (double)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_Open:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_Open, version, ref _fieldOpen, (bool)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_Thickness:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_Thickness, version, ref _fieldThickness, (double)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_ThicknessTol:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_ThicknessTol, version, ref _fieldThicknessTol, (double)packet.NewValue);
						break;
					// Color comes from ColorValue rather than NewValue and is assigned directly,
					// with no version passed.
					case PropertyId.FidShapeEllipse_Color:
						_fieldColor = packet.ColorValue;
						break;
					case PropertyId.FidShapeEllipse_OffsetX:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_OffsetX, version, ref _fieldOffsetX, (double)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_OffsetY:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_OffsetY, version, ref _fieldOffsetY, (double)packet.NewValue);
						break;
					case PropertyId.FidShapeEllipse_CheckFiducialInnerCircle:
						this.SetVersionAndUpdate(PropertyId.FidShapeEllipse_CheckFiducialInnerCircle, version, ref _fieldCheckFiducialInnerCircle, (bool)packet.NewValue);
						break;
					// Ids this switch does not know go to the custom hook instead of being
					// dropped.
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}
		/// <summary>
		/// Logs, delegates to InternalFindObject and logs whether anything was found.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject retVal = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{

				retVal = InternalFindObject(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.FindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The finally block also runs after an exception; retVal is still null then, so
				// the log reports not found before the exception propagates.
				if (retVal != null)
				{
					Logger.DoLog("FidShapeEllipse[{2}].FindObject({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("FidShapeEllipse[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Same as FindObject but through InternalFindObjectDeep.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject retVal = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{

				retVal = InternalFindObjectDeep(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (retVal != null)
				{
					Logger.DoLog("FidShapeEllipse[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retVal.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("FidShapeEllipse[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return retVal;
		}

		/// <summary>
		/// Collects server objects below this one into the caller's dictionary; in this class only
		/// the hook adds entries.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// Checked up front because the finally block reads dictServerObjects.Count, which
			// would fail on null.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{

				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				// The logged count is the whole dictionary's size, including entries the caller
				// passed in.
				Logger.DoLog("FidShapeEllipse[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		/// <summary>
		/// Same wrapper shape with no entry log; the null check guards the Add in
		/// InternalGetChildSubObjects.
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
				Logger.DoLog("FidShapeEllipse.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// Wraps InternalFindServerObject with the same logging as FindObject.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject retVal = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{

				retVal = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				if (retVal != null)
				{
					Logger.DoLog("FidShapeEllipse[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retVal.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("FidShapeEllipse[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return retVal;
		}
		/// <summary>
		/// Wraps InternalIsReferencedInHierarchy; the finally logs the result, which is false if an
		/// exception occurred.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool retVal = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting FidShapeEllipse[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{

				retVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
			finally
			{
				Logger.DoLog("FidShapeEllipse[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, OID);
			}

			return retVal;
		}
		/// <summary>
		/// Undoes one property change recorded by a setter, reading only the first entry of the
		/// operation. The field is swapped with the stored value and the field's previous value is
		/// written back into the entry, so running Undo again redoes the change. No call goes to
		/// the service here.
		/// </summary>
		void IUndo.Undo(Rollback.UndoOperation operation)
		{
			Rollback.UndoProperty undoProperty = operation[0];
			PropertyId propertyId = undoProperty.Id;
			object origValue = undoProperty.Value;

			// Each case logs, saves the current value, restores the stored one and keeps the saved
			// one for the entry.
			switch (propertyId)
			{
				
				case PropertyId.FidShapeEllipse_FeatureIsBright:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldFeatureIsBright + "] Orig Value = [" + origValue + "].", "Undo");
					object tempFeatureIsBright = _fieldFeatureIsBright;
					_fieldFeatureIsBright = (bool) origValue;
					origValue = tempFeatureIsBright;
					break;
				// Example: Width set from 0.3 to 0.5 stored 0.3; Undo makes Width 0.3 and leaves
				// 0.5 in the entry.
				case PropertyId.FidShapeEllipse_Width:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldWidth + "] Orig Value = [" + origValue + "].", "Undo");
					object tempWidth = _fieldWidth;
					_fieldWidth = (double) origValue;
					origValue = tempWidth;
					break;
				case PropertyId.FidShapeEllipse_Length:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldLength + "] Orig Value = [" + origValue + "].", "Undo");
					object tempLength = _fieldLength;
					_fieldLength = (double) origValue;
					origValue = tempLength;
					break;
				case PropertyId.FidShapeEllipse_SizeTolX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSizeTolX + "] Orig Value = [" + origValue + "].", "Undo");
					object tempSizeTolX = _fieldSizeTolX;
					_fieldSizeTolX = (double) origValue;
					origValue = tempSizeTolX;
					break;
				case PropertyId.FidShapeEllipse_SizeTolY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSizeTolY + "] Orig Value = [" + origValue + "].", "Undo");
					object tempSizeTolY = _fieldSizeTolY;
					_fieldSizeTolY = (double) origValue;
					origValue = tempSizeTolY;
					break;
				case PropertyId.FidShapeEllipse_Open:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOpen + "] Orig Value = [" + origValue + "].", "Undo");
					object tempOpen = _fieldOpen;
					_fieldOpen = (bool) origValue;
					origValue = tempOpen;
					break;
				case PropertyId.FidShapeEllipse_Thickness:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldThickness + "] Orig Value = [" + origValue + "].", "Undo");
					object tempThickness = _fieldThickness;
					_fieldThickness = (double) origValue;
					origValue = tempThickness;
					break;
				case PropertyId.FidShapeEllipse_ThicknessTol:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldThicknessTol + "] Orig Value = [" + origValue + "].", "Undo");
					object tempThicknessTol = _fieldThicknessTol;
					_fieldThicknessTol = (double) origValue;
					origValue = tempThicknessTol;
					break;
				// Color is swapped the same way as the numeric fields, with the stored object cast
				// back to the struct.
				case PropertyId.FidShapeEllipse_Color:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldColor + "] Orig Value = [" + origValue + "].", "Undo");
					object tempColor = _fieldColor;
					_fieldColor = (System.Drawing.Color) origValue;
					origValue = tempColor;
					break;
				case PropertyId.FidShapeEllipse_OffsetX:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetX + "] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetX = _fieldOffsetX;
					_fieldOffsetX = (double) origValue;
					origValue = tempOffsetX;
					break;
				case PropertyId.FidShapeEllipse_OffsetY:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldOffsetY + "] Orig Value = [" + origValue + "].", "Undo");
					object tempOffsetY = _fieldOffsetY;
					_fieldOffsetY = (double) origValue;
					origValue = tempOffsetY;
					break;
				case PropertyId.FidShapeEllipse_CheckFiducialInnerCircle:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldCheckFiducialInnerCircle + "] Orig Value = [" + origValue + "].", "Undo");
					object tempCheckFiducialInnerCircle = _fieldCheckFiducialInnerCircle;
					_fieldCheckFiducialInnerCircle = (bool) origValue;
					origValue = tempCheckFiducialInnerCircle;
					break;
				// Other ids go to the custom hook, whose return value becomes the entry's new
				// value.
				default:
					origValue = OnCustomUndo(propertyId, origValue);
					break;
			}
			// Writing the previous field value back is what makes the swap reversible.
			undoProperty.Value = origValue;
		}
		#region the Find / GetChildObjects - internal methods

		/// <summary>
		/// Returns this when the OID matches, else asks the hook; the catch only logs and rethrows.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return this;
				}

				IObject retVal = null;
				retVal = OnInternalFindObject(nOid);
				return retVal;
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}

		}

		/// <summary>
		/// Same self check as InternalFindObject, then the deep hook.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{

				IObject retVal = null;
				if (OID == nOid)
				{
					return this;
				}
				retVal = OnInternalFindObjectDeep(nOid);
				return retVal;
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}

		}

		/// <summary>
		/// No self check here: the search goes straight to the hook.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{

				IObject retVal = null;
				retVal = OnInternalFindServerObject(nServerObjectId);
				return retVal;
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}

		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// nHierarchyLevel is a value parameter, so the increment is seen only by the hook:
				// level 2 from the caller reaches the hook as 3.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{

				// This object enters the list ahead of any objects the hook adds.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}

		/// <summary>
		/// True when the OID is this object's own; otherwise the hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("FidShapeEllipse.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
				throw;
			}
		}
		#endregion the internal find and GetChildObjects methods
	}
}
#pragma warning restore 1591
