/*
 * Client-side proxy for a rotation-symmetric outline that lives in a remote service. Constructors
 * either ask the service to create the object or wrap data and notifications that are already
 * there, and LoadData copies a data contract into this object and its InterpolationPoints list.
 * Edits made to that list raise events, and the handlers forward each edit to the service inside a
 * TransactionScope. Service calls made through GetChannel share one retry pattern: check that the
 * session is alive, let ReliableChannelHelper handle communication and socket errors, and log then
 * rethrow anything else. Server notifications are routed to the list or to custom hooks, and the
 * Find/GetChild methods walk this object, then the list, then an overridable hook.
 */
#pragma warning disable 1591, 1587, 1570, 0219, 0169

using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ServiceModel;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;

using Cyretix.As.Oib.Common.Proxy.Logging;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Sealed and serializable, so a deserialized instance has to reattach itself to a session
	/// through IDeserializationCallback.OnDeserialization.
	/// </summary>
	[Serializable]
	public sealed class RotationSymetricOutline : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
	{
		#region C# specific code

		#region OnDeserialization
		/// <summary>
		/// Runs after the object graph is deserialized and rebinds the object to the session
		/// prepared for deserialization. Resource objects are then registered in the static cache
		/// under their OID, and parent links are restored last.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The session must be set first because the cache registration below reads _session.
			// If no initializing session is available, _session stays null and registration is
			// skipped.
			SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);

			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}

			SetParentsAfterDeserialization();
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Instantiates a RotationSymetricOutline object.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use RotationSymetricOutline(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public RotationSymetricOutline()
		{
			// This constructor relies on the base default constructor for SessionInstance, so it
			// works only with whatever session that default provides.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline()");
			}

			// nAttempt is passed by ref to ForceCheckAlive and HandleCommunicationError, which
			// decide how the count moves. The loop ends on a successful Create (break) or once
			// nAttempt reaches MaxNumberOfRetryAttempts. Any exception other than a communication
			// or socket error is logged and rethrown, so the constructor fails.
			int nAttempt = 0;

			while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// While the session is initializing, the call goes through even if the service
					// is not marked alive. Otherwise a dead service triggers a liveness check, and
					// continue retries without calling Create.
					if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}
					// Create returns the data contract of a new server-side object. LoadData then
					// gives this proxy its OID and builds the InterpolationPoints list with its
					// change handlers.
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline data = GetChannel().Create();
					LoadData(data);
					// A successful call marks the service alive again, so later calls skip the
					// liveness check.
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RotationSymetricOutline(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;

				}
			}
		}

		/// <summary>
		/// Instantiates a RotationSymetricOutline object.
		/// </summary>
		public RotationSymetricOutline(ProxyArch.Objects.Session session)
			: base(session)
		{
			// Same create-and-retry sequence as the parameterless constructor, but every call and
			// check uses the session passed to base(session).
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline(ProxyArch.Session session)");
			}

			int nAttempt = 0;

			while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline data = GetChannel().Create();
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RotationSymetricOutline(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;

				}
			}
		}

		/// <summary>
		/// Wraps data already fetched for a parent. The parent is set before LoadData runs, and the
		/// object is added to its parent's sub-object cache only after loading, so the cache entry
		/// already carries the loaded OID.
		/// </summary>
		internal RotationSymetricOutline(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session): base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the constructor above, but it also keeps the association id.
		/// OnUpdatedAssociation later sends that id to the service.
		/// </summary>
		internal RotationSymetricOutline(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline data, ProxyArch.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Objects.Session session): base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification without a round trip to the service. The
		/// object type is set, and any embedded update is applied first; in this class that only
		/// reaches OnCustomProcessUpdateNotification. Only after that are the empty list and its
		/// handlers built, and the object is marked loaded.
		/// </summary>
		internal RotationSymetricOutline(ProxyArch.Interfaces.IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session): base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.RotationSymetricOutline);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// The list is bound to the interpolation-points association. Each of its five change
			// events (add, remove, clear, swap, move) forwards the edit to the service through the
			// handlers below.
			_fieldInterpolationPoints = new ProxyArch.Collections.ListProxy<RotationSymetricInterpolationPoint>(SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.RotationSymetricOutline_m_spInterpolationPoints, false, false);
			_fieldInterpolationPoints.ListAdding += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsAdding);
			_fieldInterpolationPoints.ListRemoving += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsRemoving);
			_fieldInterpolationPoints.ListClearing += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsClearing);
			_fieldInterpolationPoints.ListSwapping += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsSwapping);
			_fieldInterpolationPoints.ListMoving += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsMoving);
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty, loaded sub-object under a parent for the given association, with no
		/// data contract and no service call; only the list, its handlers and _aid are set up.
		/// </summary>
		internal RotationSymetricOutline(ProxyArch.Interfaces.IObject parent, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, ProxyArch.Objects.Session session): base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.RotationSymetricOutline);
			_fieldInterpolationPoints = new ProxyArch.Collections.ListProxy<RotationSymetricInterpolationPoint>(SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.RotationSymetricOutline_m_spInterpolationPoints, false, false);
			_fieldInterpolationPoints.ListAdding += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsAdding);
			_fieldInterpolationPoints.ListRemoving += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsRemoving);
			_fieldInterpolationPoints.ListClearing += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsClearing);
			_fieldInterpolationPoints.ListSwapping += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsSwapping);
			_fieldInterpolationPoints.ListMoving += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsMoving);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Entry point used with the base data type. Data of any other contract type, or null,
		/// fails the as-cast and is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline realData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline;
			if (realData != null)
			{
				LoadData(realData);
			}
		}

		/// <summary>
		/// Copies a data contract into this proxy under LockObject. It can run more than once: the
		/// first call builds InterpolationPoints, and later calls synchronize the existing list
		/// with the incoming points.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline data)
		{
			lock (LockObject)
			{
				Logger.DoLog("Loading RotationSymetricOutline with OID: {0}", data.OID);

				// A resource object that is already loaded is never reloaded, so Reload and
				// repeated loads leave it unchanged.
				if (IsLoaded && IsResourceObject)
					return;
				// IsLoaded stays false for the whole load and is set back to true only at the end.
				// If anything in between throws, the object remains marked as not loaded.
				IsLoaded = false;

				// A negative OID is looked up in the session's MapOids and replaced when an entry
				// exists. For example, data.OID of -5 with MapOids[-5] = 1200 becomes 1200. The
				// new value is written into the caller's data object as well, and a negative OID
				// without a mapping is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
						data.OID = SessionInstance.MapOids[data.OID];
				}

				SetOid(data.OID);
				// The object is registered under its final OID before base.LoadData and before the
				// child points are resolved.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);
				// First load: the list does not exist yet. Resource objects get a list with no
				// association id and no handlers, so edits to their list are not sent to the
				// service.
				if (_fieldInterpolationPoints == null)
				{
					if (IsResourceObject)
					{
						_fieldInterpolationPoints = new ProxyArch.Collections.ListProxy<RotationSymetricInterpolationPoint>(SessionInstance, this, false, false);
					} else
					{
						_fieldInterpolationPoints = new ProxyArch.Collections.ListProxy<RotationSymetricInterpolationPoint>(SessionInstance, this, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.RotationSymetricOutline_m_spInterpolationPoints, false, false);
						_fieldInterpolationPoints.ListAdding += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsAdding);
						_fieldInterpolationPoints.ListRemoving += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsRemoving);
						_fieldInterpolationPoints.ListClearing += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsClearing);
						_fieldInterpolationPoints.ListSwapping += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsSwapping);
						_fieldInterpolationPoints.ListMoving += new ProxyArch.Collections.ListChangeEvent(OnInterpolationPointsMoving);
					}
					// A null InterpolationPoints in the contract leaves the new list empty.
					if (data.InterpolationPoints != null)
					{
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricInterpolationPoint collitem in data.InterpolationPoints)
						{
							// Make sure that object not already exists in cache
							RotationSymetricInterpolationPoint exitem = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricInterpolationPoint, RotationSymetricInterpolationPoint>(SessionInstance, collitem, _fieldInterpolationPoints, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.RotationSymetricOutline_m_spInterpolationPoints, false);
							// Use AddInternal, so that the BLL isn't triggered
							_fieldInterpolationPoints.AddInternal(exitem, -1);
						}
					}
				} else // Data should be assigned to existing client side Collection
				{
					// Later loads keep the same list instance. If the contract has no points, the
					// list is emptied with ClearInternal.
					if (data.InterpolationPoints != null)
					{
						// The helper returns a map from a position in the incoming list to an
						// existing proxy. Those proxies are refreshed in place, and every other
						// position is resolved through the object cache. For example, a map of {1:
						// P} for two incoming points gives [cached-or-new, P], with P reloaded
						// from item 1.
						Dictionary<int, RotationSymetricInterpolationPoint> newIndexAndObjects = ProxyArch.Collections.CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricInterpolationPoint, RotationSymetricInterpolationPoint>(_fieldInterpolationPoints, data.InterpolationPoints);
						// Built in incoming order with capacity preset to the incoming count.
						// SyncInternal then applies the whole list at once.
						List<Business.Objects.RotationSymetricInterpolationPoint> syncList = new List<RotationSymetricInterpolationPoint>(data.InterpolationPoints.Count);
						int idx = 0;
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricInterpolationPoint item in data.InterpolationPoints)
						{
							RotationSymetricInterpolationPoint exitem = null;
							if (newIndexAndObjects.ContainsKey(idx))
							{
								exitem = newIndexAndObjects[idx];
								exitem.LoadData(item);
							} else
							{
								exitem = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricInterpolationPoint, RotationSymetricInterpolationPoint>(SessionInstance, item, _fieldInterpolationPoints, global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.RotationSymetricOutline_m_spInterpolationPoints, false);
							}
							syncList.Add(exitem);
							idx++;
						}
						// Uses the Internal list operation, as AddInternal does above, rather than
						// the public editing path that raises the change events.
						_fieldInterpolationPoints.SyncInternal(syncList);
					} else
					{
						_fieldInterpolationPoints.ClearInternal();
					}
				}
				// Resource objects also go into the static non-server cache after every load,
				// matching the registration done in OnDeserialization.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

					// The object type and the OnLoadDataComplete hook are applied before IsLoaded
					// is set back to true.
					UpdateObjectType(global::Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.RotationSymetricOutline);
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}

		#endregion // Constructors

		#region Finalizers
		#endregion // Finalizers

		#region Methods

		#endregion /Methods

		#region Accessors

		/// <summary>
		/// Stays null until a constructor or the first LoadData creates it; every traversal method
		/// checks it for null.
		/// </summary>
		private ProxyArch.Collections.ListProxy<RotationSymetricInterpolationPoint> _fieldInterpolationPoints;

		/// <summary>
		/// Collection containing the interpolation points.
		/// </summary>
		[ProxyArch.Attributes.Documentation("Collection containing the interpolation points.Here is the assumption that these vaues are ordered ascending by length.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[ProxyArch.Attributes.Model(true)]
		[ProxyArch.Attributes.CollectionType("RotationSymetricInterpolationPoint", ProxyArch.Attributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object)]
		[ProxyArch.Attributes.PropertyStereoType(ProxyArch.Types.PropertyType.Collection)]
		public ProxyArch.Collections.ListProxy<RotationSymetricInterpolationPoint> InterpolationPoints
		{
			// Returns the field as it is, with no lazy loading, so it is null on an instance that
			// has not been loaded.
			get { return _fieldInterpolationPoints; }
		}

		#endregion // Accessors

		#region Public methods

		/// <summary>
		/// Reloads the data from current object from the server.
		/// </summary>
		public override void Reload()
		{
			// Fetches fresh data for this OID, ParentId and ServerObjectId, using the same retry
			// pattern as the constructors.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline.Reload()");
			}

			int nAttempt = 0;

			while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.RotationSymetricOutline data = GetChannel().Reload(OID, ParentId ,ServerObjectId);
					// Because the list already exists, LoadData takes the synchronization path.
					// For a loaded resource object it returns early, so nothing changes.
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RotationSymetricOutline.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;

				}
			}
		}

		#region Property methods

		#region InterpolationPoints
		/// <summary>
		/// Raised when a point is added to the list. It checks the item against this object's
		/// session, then sends the item's OID to the service. Commit runs only if the call returns;
		/// if it throws, the scope is disposed uncommitted and the exception propagates. There is
		/// no retry loop here, and the return value is always -1.
		/// </summary>
		private int OnInterpolationPointsAdding(Object sender, ProxyArch.Collections.ListChangeArgs args)
		{
			int nIndex = -1;
			using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				// Make RPC
				GetChannel().InterpolationPointsAdd(OID, ParentId ,ServerObjectId, ((RotationSymetricInterpolationPoint)args.Item).OID);
				// Commit the transaction
				ts.Commit();

			}
			return nIndex;
		}
		/// <summary>
		/// Sends the position of the item as read from InterpolationPoints at call time, so the
		/// item has to still be in the list. If it is not, IndexOf yields -1 and that value is
		/// sent.
		/// </summary>
		private int OnInterpolationPointsRemoving(Object sender, ProxyArch.Collections.ListChangeArgs args)
		{
			int nIndex = -1;
			using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				// Make RPC
				GetChannel().InterpolationPointsRemove(OID, ParentId ,ServerObjectId, InterpolationPoints.IndexOf((RotationSymetricInterpolationPoint)args.Item));
				// Commit the transaction
				ts.Commit();

			}
			return nIndex;
		}
		/// <summary>
		/// Forwards a clear of the whole list as one service call inside its own transaction; the
		/// return value is always -1.
		/// </summary>
		private int OnInterpolationPointsClearing(Object sender, ProxyArch.Collections.ListChangeArgs args)
		{
			int nIndex = -1;
			using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				// Make RPC
				GetChannel().InterpolationPointsClear(OID, ParentId ,ServerObjectId);
				// Commit the transaction
				ts.Commit();

			}
			return nIndex;
		}
		/// <summary>
		/// Value1 and Value2 are passed through unchanged as the two positions to swap; the list
		/// supplies them in ListChangeArgs.
		/// </summary>
		private int OnInterpolationPointsSwapping(Object sender, ProxyArch.Collections.ListChangeArgs args)
		{
			int nIndex = -1;
			using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				// Make RPC
				GetChannel().InterpolationPointsSwap(OID, ParentId ,ServerObjectId, args.Value1, args.Value2);
				// Commit the transaction
				ts.Commit();

			}
			return nIndex;
		}
		/// <summary>
		/// Value1 and Value2 are forwarded unchanged as the move's source and target as the list
		/// supplies them; the return value is always -1.
		/// </summary>
		private int OnInterpolationPointsMoving(Object sender, ProxyArch.Collections.ListChangeArgs args)
		{
			int nIndex = -1;
			using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
			{
				// Make RPC
				GetChannel().InterpolationPointsMove(OID, ParentId ,ServerObjectId, args.Value1, args.Value2);
				// Commit the transaction
				ts.Commit();

			}
			return nIndex;
		}
		#endregion
		#endregion // Property methods

		#region BLL methods

		#region GetMinLength
		/// <summary>
		/// Gets the minimum length of the outline from the server.
		/// </summary>
		public double GetMinLength()
		{
			// The whole retry loop runs inside one TransactionScope. The loop catches only
			// communication and socket errors; any other exception skips Commit, leaves the scope
			// uncommitted, and is logged and rethrown by the outer catch.
			try
			{
				// Starts at 0 and is replaced only by a value the service returns.
				double dResult = 0d;
				using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nAttempt = 0;

					while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
							{
								Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
								continue;
							}
							// Make RPC
							dResult = GetChannel().GetMinLength(OID, ParentId ,ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
						}
					}
					// Commit the transaction
					ts.Commit();
				}
				return dResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.GetMinLength(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#region GetMaxLength
		/// <summary>
		/// Gets the maximum length of the outline from the server.
		/// </summary>
		public double GetMaxLength()
		{
			// Same transaction and retry structure as GetMinLength, calling the service's
			// GetMaxLength for this object's ids.
			try
			{
				double dResult = 0d;
				using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nAttempt = 0;

					while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
							{
								Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
								continue;
							}
							// Make RPC
							dResult = GetChannel().GetMaxLength(OID, ParentId ,ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
						}
					}
					// Commit the transaction
					ts.Commit();
				}
				return dResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.GetMaxLength(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#region GetRadius
		/// <summary>
		/// Gets the radius at the given length from the server.
		/// </summary>
		public double GetRadius(double dLength)
		{
			// dLength is passed to the service unchanged; the radius is computed on the service
			// side, not in this proxy.
			try
			{
				double dResult = 0d;
				using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nAttempt = 0;

					while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
							{
								Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
								continue;
							}
							// Make RPC
							dResult = GetChannel().GetRadius(OID, ParentId ,ServerObjectId, dLength);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
						}
					}
					// Commit the transaction
					ts.Commit();
				}
				return dResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.GetRadius(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#region GetOutlineRadius
		/// <summary>
		/// Gets the outline radius at the given length and angle from the server.
		/// </summary>
		public double GetOutlineRadius(double dLength, double dAngle)
		{
			// dLength and dAngle are forwarded unchanged, with no local range or unit checks.
			try
			{
				double dResult = 0d;
				using (var ts = new Architecture.Objects.TransactionScope(SessionInstance))
				{
					int nAttempt = 0;

					while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
							{
								Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
								continue;
							}
							// Make RPC
							dResult = GetChannel().GetOutlineRadius(OID, ParentId ,ServerObjectId, dLength, dAngle);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException cex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sex)
						{
							Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
						}
					}
					// Commit the transaction
					ts.Commit();
				}
				return dResult;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.GetOutlineRadius(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#endregion // BLL methods

		#region Result methods

		#endregion // Result methods

		#region DTO methods

		#endregion // DTO methods

		#region Action Catalog methods

		#endregion // Action Catalog


		#endregion // Public methods

		#region Protected methods

		#region OnUpdatedAssociation
		/// <summary>
		/// Is called whenever an associated OIB on the server was changed.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			// Tells the service that an association changed, sending _aid as an integer. _aid is
			// assigned only by the constructors that take an association id.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline.OnUpdatedAssociation()");
			}

			int nAttempt = 0;

			while (nAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing)
					{
						Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nAttempt);
						continue;
					}
					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId ,ServerObjectId, (int) _aid);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, cex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sex)
				{
					Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.ReliableChannelHelper.HandleCommunicationError(ref nAttempt, sex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RotationSymetricOutline.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;

				}
			}
		}
		#endregion
		#endregion // Protected methods

		#region Internal methods

		#region ProxyArch.Interfaces.IProxy members

		#region GetChannel
		/// <summary>
		/// Looks up the channel from SessionManager by contract name and session on every call;
		/// this class keeps no channel reference of its own.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IRotationSymetricOutline GetChannel()
		{
			return Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IRotationSymetricOutline>( "IRotationSymetricOutline" ,SessionInstance);
		}
		/// <summary>
		/// IProxy access returns the same channel that this class uses internally.
		/// </summary>
		object Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion

		#endregion

		#region CreateProxyForObject

		#endregion // CreateProxyForObject

		#region Process Notifications
		/// <summary>
		/// AID_Int is cast to AssociationId. Only the interpolation-points association goes to the
		/// list, and every other id goes to OnCustomProcessCreateNotification. This path relies on
		/// _fieldInterpolationPoints having been created already.
		/// </summary>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			int nNotificationAID = (int)(notificationCreate.AID_Int);
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid = ((global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId) (nNotificationAID));

			switch (aid)
			{
				case global::Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.RotationSymetricOutline_m_spInterpolationPoints: // InterpolationPoints
				{
					_fieldInterpolationPoints.ProcessCreateNotification(notificationCreate);
				}
				break;

				default:
				{
					OnCustomProcessCreateNotification(notificationCreate);
				}
				break;
			}
		}
		/// <summary>
		/// The list gets the first chance to handle the deletion. If it reports true, the custom
		/// hook is not called.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldInterpolationPoints.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}

			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		/// <summary>
		/// No property ids are handled directly, so each packet goes to
		/// OnCustomProcessUpdateNotification in packet order.
		/// </summary>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
			{
				int nVersion = notificationUpdatePacket.Version;
				global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId id = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)(notificationUpdatePacket.PropertyId_Int);
				switch (id)
				{
					default:
						OnCustomProcessUpdateNotification(notificationUpdatePacket);
						break;
				}
			}
		}
		#endregion //Process Notifications

		#region IObject implementation

		#region FindObject
		/// <summary>
		/// Logging wrapper around InternalFindObject. The finally block logs the outcome even when
		/// an exception is rethrown, in which case it reports that nothing was found.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			ProxyArch.Interfaces.IObject foundObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline[{1}]:FindObject({0})", nOid, OID);
			}
			try
			{
				foundObject = InternalFindObject(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("RotationSymetricOutline[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				} else
				{
					Logger.DoLog("RotationSymetricOutline[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			return foundObject;
		}
		#endregion

		#region FindObjectDeep
		/// <summary>
		/// Logging wrapper around InternalFindObjectDeep, with the same finally-block logging of
		/// the result as FindObject.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyArch.Interfaces.IObject foundObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try
			{
				foundObject = InternalFindObjectDeep(nOid);
			}
			catch(Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("RotationSymetricOutline[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID);
				} else
				{
					Logger.DoLog("RotationSymetricOutline[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
			return foundObject;
		}
		#endregion

		#region GetChildServerObjects
		/// <summary>
		/// A null dictionary is rejected before any logging or traversal. The finally block logs
		/// the dictionary's count, including entries that were in it before the call.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("RotationSymetricOutline.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				Logger.DoLog("RotationSymetricOutline[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}
		#endregion

		#region GetChildSubObjects
		/// <summary>
		/// A null list is rejected; otherwise InternalGetChildSubObjects appends to it, and
		/// exceptions are logged and rethrown.
		/// </summary>
		public override void GetChildSubObjects(List< ProxyArch.Interfaces.IObject> childObjects)
		{
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("RotationSymetricOutline.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region FindServerObject
		/// <summary>
		/// Logging wrapper around InternalFindServerObject; the finally block logs the found type
		/// or a not-found message.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyArch.Interfaces.IObject foundObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try
			{
				foundObject = InternalFindServerObject(nServerObjectId);
			}
			catch(Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if (foundObject != null)
				{
					Logger.DoLog("RotationSymetricOutline[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID);
				} else
				{
					Logger.DoLog("RotationSymetricOutline[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			return foundObject;
		}
		#endregion

		#region IsReferencedInHierarchy
		/// <summary>
		/// Logging wrapper; the finally block logs the result, which is false if
		/// InternalIsReferencedInHierarchy threw.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bRetVal = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricOutline[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				bRetVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e)
			{
				Logger.DoLog("RotationSymetricOutline.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				Logger.DoLog("RotationSymetricOutline[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRetVal, OID);
			}
			return bRetVal;
		}
		#endregion

		#region IUndo implementation
		/// <summary>
		/// Reads only the first property of the operation. Since no property ids are handled
		/// directly, its value goes through OnCustomUndo, and whatever that returns is written back
		/// into the same UndoProperty.
		/// </summary>
		void ProxyArch.Interfaces.IUndo.Undo(ProxyArch.Rollback.UndoOperation operation)
		{
			ProxyArch.Rollback.UndoProperty undoProperty = operation[0];
			global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId id = (global::Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId) undoProperty.Id;
			Object obj = undoProperty.Value;
			switch (id)
			{
				default:
					obj = OnCustomUndo (id, obj);
					break;
			}
			undoProperty.Value = obj;
		}
		#endregion
		#endregion //IObject implementation

		#endregion // Internal methods

		#region Private methods

		#region FindObject

		/// <summary>
		/// Search order is this object, then objects inside the list, then the list itself by its
		/// own OID, and finally the OnInternalFindObject hook. A match inside the list is returned
		/// before the list's own OID is compared.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			// 1) Handle this object
			// 2) Handle Immediate Leafs
			// 3) Handle Containers
			// 4) Handle Immediate Named Objects
			// 5) Handle Named Object Containers

			try
			{
				if (OID == nOid)
				{
					return this;
				}

				ProxyArch.Interfaces.IObject foundObject = null;
				if (_fieldInterpolationPoints != null)
				{
					foundObject = ((ProxyArch.Interfaces.InternalIObject) _fieldInterpolationPoints).InternalFindObject(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}

					if (_fieldInterpolationPoints.OID == nOid)
					{
						return _fieldInterpolationPoints;
					}
				}
				foundObject = OnInternalFindObject(nOid);
				return foundObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#region FindObjectDeep
		/// <summary>
		/// Same search order as InternalFindObject, but it calls the deep variant on the list and
		/// OnInternalFindObjectDeep at the end.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			// 1) Handle this object
			// 2) Handle Immediate Leafs
			// 3) Handle Containers
			// 4) Handle Immediate Named Objects
			// 5) Handle Named Object Containers

			try
			{
				ProxyArch.Interfaces.IObject foundObject = null;

				if (OID == nOid)
				{
					return this;
				}

				if (_fieldInterpolationPoints != null)
				{
					foundObject = ((ProxyArch.Interfaces.InternalIObject) _fieldInterpolationPoints).InternalFindObjectDeep(nOid);
					if (foundObject != null)
					{
						return foundObject;
					}

					if (_fieldInterpolationPoints.OID == nOid)
					{
						return _fieldInterpolationPoints;
					}
				}
				foundObject = OnInternalFindObjectDeep(nOid);
				return foundObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#region FindServerObject
		/// <summary>
		/// Unlike the OID searches, it does not compare this object; it asks the list and then the
		/// hook for the server object id.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				ProxyArch.Interfaces.IObject foundObject = null;

				if (_fieldInterpolationPoints != null)
				{
					foundObject = ((ProxyArch.Interfaces.InternalIObject) _fieldInterpolationPoints).InternalFindServerObject(nServerObjectId);
					if (foundObject != null)
					{
						return foundObject;
					}
				}
				foundObject = OnInternalFindServerObject(nServerObjectId);
				return foundObject;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#region GetChildServerObjects
		/// <summary>
		/// The level is raised once before descending, so a call with level 0 passes 1 to both the
		/// list and the hook. A list that is a resource object is skipped.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel ,Dictionary<Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Goto next level in hierarchy
				nHierarchyLevel ++;

				if (_fieldInterpolationPoints != null && ! _fieldInterpolationPoints.IsResourceObject)
				{
					((ProxyArch.Interfaces.InternalIObject) _fieldInterpolationPoints).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("RotationSymetricOutline.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region GetChildSubObjects
		/// <summary>
		/// Appends this object first, then the list's sub-objects unless the list is a resource or
		/// named object, and then the hook's additions. A call on an empty list therefore yields
		/// [this, points..., hook items].
		/// </summary>
		public override void InternalGetChildSubObjects(List< ProxyArch.Interfaces.IObject> childObjects)
		{
			try
			{
				childObjects.Add(this);

				if (_fieldInterpolationPoints != null && ! _fieldInterpolationPoints.IsResourceObject && ! _fieldInterpolationPoints.IsNamedObject)
				{
					((ProxyArch.Interfaces.InternalIObject) _fieldInterpolationPoints).InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception e)
			{
				Logger.DoLog("RotationSymetricOutline.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		#endregion

		#region IsReferencedInHierarchy
		/// <summary>
		/// Returns true if the OID is this object, anything inside the list, the list itself, or
		/// whatever OnInternalIsReferencedInHierarchy reports, checked in that order.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if (OID == nOid)
				{
					return true;
				}

				if (_fieldInterpolationPoints != null)
				{
					if (((ProxyArch.Interfaces.InternalIObject) _fieldInterpolationPoints).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}

					if (_fieldInterpolationPoints.OID == nOid)
					{
						return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RotationSymetricOutline.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion

		#endregion // Private methods

		#endregion //C# specific code
	} // RotationSymetricOutline
} // Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
#pragma warning restore 1591,1587,1570,0219,0169
