/*
 * Client-side proxy for a remote rotation-symmetric interpolation point with two double
 * properties, Length and Radius. Every remote call runs in the same retry loop, bounded by
 * SessionInstance.MaxNumberOfRetryAttempts. Inside it, ReliableChannelHelper either forces a
 * liveness check or handles communication and socket errors, while any other exception is logged
 * and rethrown. Construction creates the object on the server and loads the returned data through
 * LoadData, which assigns the OID and registers the proxy in the session's object cache. Search,
 * notification and undo calls check this object's own OID, then hand off to the custom partial
 * hooks.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Net.Sockets;
	using System.ServiceModel;
	using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
	using ServiceArch = Cyretix.As.Oib.SiplacePro.Contracts;
	using SiplacePro = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using INTF = Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using CYRETIXProxy = Cyretix.As.Oib.SiplacePro.Proxy;
	using SPDDData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy;

	#region Service
	/// <summary>
	/// Proxy summary for RotationSymetricInterpolationPoint
	/// </summary>
	[System.SerializableAttribute()]
	public sealed
	partial class RotationSymetricInterpolationPoint : ProxyArch.BaseClasses.NonServerObjectBase
	{
		#region Properties

		/// <summary>
		/// Gets or sets the length.<br />
		/// Documentation: The length value<br />
		/// </summary>
		[CYRETIXProxy.Architecture.Attributes.Model(false)]
		[CYRETIXProxy.Architecture.Attributes.Documentation("The length value")]
		[DefaultValue(0)]
		
		public double Length
		{
			// Reads Length from the service. retVal keeps its initial 0 unless a channel call
			// succeeds, so a loop that ends by hitting the retry limit returns 0.
			get
			{
				double retVal = 0;

				int i = 0;
				// i is changed only by the ReliableChannelHelper calls, which take it by ref. The
				// loop therefore ends either through the break after a successful call or once
				// those helpers have raised i to the retry limit.
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// While the session is marked dead, and is not in the middle of
						// initializing, each pass only asks the helper to re-check liveness
						// instead of calling the service. The call is retried on a later pass.
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							// OID, ParentId and ServerObjectId together identify this object to
							// the service. A fresh channel is fetched on every attempt.
							retVal = GetChannel().get_Length(OID, ParentId, ServerObjectId);
							// A successful round trip marks the session alive again, so later
							// calls on any proxy sharing this session skip the forced liveness
							// check.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						// Communication and socket failures do not escape. The helper receives the
						// counter by ref and decides how far the retry loop advances.
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
					}
					catch (Exception Ex)
					{
						// Any other exception is logged and rethrown unchanged, which ends the
						// loop on the first such failure with no retry.
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint:double Length: Got exception!",
							Logger.LogLevel.Error, Ex);
						throw;
					}
				}
				// This value is the service result only when the else branch ran. Otherwise it is
				// still 0.
				return retVal;
			}
			set
			{
				// The write runs inside a TransactionScope bound to this session, so the change is
				// committed through that scope rather than on its own.
				using (var txScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// Uses the same retry pattern as the getter. Only the channel call
								// differs, sending value along with the three identifiers.
								GetChannel().set_Length(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException comEx)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
						}
						catch (SocketException socketException)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
						}
						catch (Exception Ex)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint:double Length: Got exception!",
							Logger.LogLevel.Error, Ex);
							throw;
						}
					}

					// Commit is reached whenever the loop ends, by break or by the counter
					// reaching the limit. An exception rethrown from the generic catch leaves the
					// using block before this line.
					txScope.Commit();
				}
			}
		}

		/// <summary>
		/// Gets or sets the radius.<br />
		/// Documentation: The radius value<br />
		/// </summary>
		[CYRETIXProxy.Architecture.Attributes.Model(false)]
		[CYRETIXProxy.Architecture.Attributes.Documentation("The radius value")]
		[DefaultValue(0)]
		
		public double Radius
		{
			// Same retry-and-liveness pattern as the Length getter, reading Radius instead. A call
			// that never succeeds returns 0.
			get
			{
				double retVal = 0;

				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							retVal = GetChannel().get_Radius(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException comEx)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
					}
					catch (SocketException socketException)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
					}
					catch (Exception Ex)
					{
						Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint:double Radius: Got exception!",
							Logger.LogLevel.Error, Ex);
						throw;
					}
				}
				return retVal;
			}
			set
			{
				// Same transactional, retried write as the Length setter, targeting set_Radius.
				using (var txScope = new ProxyArch.Objects.TransactionScope(SessionInstance))
				{
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().set_Radius(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException comEx)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
						}
						catch (SocketException socketException)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
						}
						catch (Exception Ex)
						{
							Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint:double Radius: Got exception!",
							Logger.LogLevel.Error, Ex);
							throw;
						}
					}

					txScope.Commit();
				}
			}
		}

		#endregion Properties

		/// <summary>
		/// Method called after the association has been updated.
		/// </summary>
		protected
		override
		void OnUpdatedAssociation()
		{
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint.OnUpdatedAssociation()");
			}
            
			int i = 0;
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Reports the current association id, cast to int, to the service so the
						// server side learns of the changed association. It uses the shared retry
						// loop.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException comEx)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
				}
				catch (Exception Ex)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.OnUpdatedAssociation(): Got exception!",
							Logger.LogLevel.Error, Ex);
					throw;
				}
			}
		}

	}	// RotationSymetricInterpolationPoint


	#endregion Service

	#region Local

	/// <summary>
	/// Proxy summary for RotationSymetricInterpolationPoint
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
	public sealed
	partial class RotationSymetricInterpolationPoint : System.Runtime.Serialization.IDeserializationCallback, ProxyArch.Interfaces.IProxy, ProxyArch.Interfaces.IUndo
	{
		/// <summary>
		/// Restores runtime state that serialization does not carry. The session is attached first,
		/// because the cache steps below go through _session.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects go back into the static cache. Non-resource objects are left
			// out of it after deserialization.
			if (null != _session && IsResourceObject)
			{
				// We need to add this static object again in the static cache
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}

			// Parent links are rebuilt last, after the session and cache entry exist.
			SetParentsAfterDeserialization();
		}

		#region Constructors

		/// <summary>
		/// Constructor of the RotationSymetricInterpolationPoint using the default session.
		/// Use this constructor only when connecting to one exact SPI Connector.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use RotationSymetricInterpolationPoint(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public
		RotationSymetricInterpolationPoint()

		{
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint()");
			}
            
#pragma warning disable 612,618
			
			// The obsolete-member warnings (CS0612/CS0618) are suppressed around this body. The
			// body asks the service to create a new object and loads the returned data inside the
			// usual retry loop.
			int i = 0;
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Create and LoadData run in one attempt. If Create fails with a
						// communication error, nothing is loaded and the next pass calls Create
						// again.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException comEx)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
				}
				catch (Exception Ex)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint(): Got exception!",
							Logger.LogLevel.Error, Ex);
					throw;
				}
			}

#pragma warning restore
		}

		/// <summary>
		/// Constructor of the RotationSymetricInterpolationPoint with a <see cref="ProxyArch.Objects.Session">session</see>
		/// wich indicates the connection to one exact SPI Connector. Use this constructor when
		/// you inherit from the class RotationSymetricInterpolationPoint.
		/// </summary>
		///
		/// <param name="session"> the <see cref="ProxyArch.Objects.Session">session</see></param>
		public
		RotationSymetricInterpolationPoint(ProxyArch.Objects.Session session)

			: base(session)
		{
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint(ProxyArch.Session session)");
			}
            
			int i = 0;
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Same creation sequence as the parameterless constructor, but on the
						// session given to base(session).
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException comEx)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
				}
				catch (Exception Ex)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint(ProxyArch.Session session): Got exception!",
							Logger.LogLevel.Error, Ex);
					throw;
				}
			}
		}

		#region Internal Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="RotationSymetricInterpolationPoint"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="session">The session.</param>
		internal
		RotationSymetricInterpolationPoint(SiplacePro.RotationSymetricInterpolationPoint data,
			ProxyArch.Interfaces.IObject parent,
			ProxyArch.Objects.Session session)
			: base(session)
		{
			// The parent is set before LoadData, so parent-dependent values are in place while the
			// data loads. AddToServerObjectSubObjectCache runs only after the OID has been
			// assigned.
			SetParent(parent, false);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RotationSymetricInterpolationPoint"/> class.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="parent">The parent.</param>
		/// <param name="aid">The aid.</param>
		/// <param name="session">The session.</param>
		internal
		RotationSymetricInterpolationPoint(SiplacePro.RotationSymetricInterpolationPoint data,
			ProxyArch.Interfaces.IObject parent, CYRETIXProxy.Types.AssociationId aid,
			ProxyArch.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// _aid is stored after loading. OnUpdatedAssociation later sends this id to the
			// service.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Constructor invoked by partial proxies for Sub Object initiated notification.
		/// </summary>
		internal
		RotationSymetricInterpolationPoint(ProxyArch.Interfaces.IObject parent,
			ServiceArch.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate,
			ProxyArch.Objects.Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			// Builds the proxy from a server notification without calling LoadData. The object
			// type is set here directly.
			UpdateObjectType(CYRETIXProxy.Types.ObjectType.RotationSymetricInterpolationPoint);

			// Property values arrive only if the create notification carries an update. Otherwise
			// the object is marked loaded without any property packets applied.
			if (null != notificationCreate.NotificationUpdate)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// IsLoaded is set before the cache registration, so the object counts as loaded when
			// it is added under its parent.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RotationSymetricInterpolationPoint"/> class.
		/// </summary>
		/// <param name="parent">The parent.</param>
		/// <param name="aid">The aid.</param>
		/// <param name="session">The session.</param>
		internal
		RotationSymetricInterpolationPoint(ProxyArch.Interfaces.IObject parent,
			CYRETIXProxy.Types.AssociationId aid,
			ProxyArch.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(CYRETIXProxy.Types.ObjectType.RotationSymetricInterpolationPoint);
			// This variant has no data object. Only parent, type and association are set before
			// the object is marked loaded.
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion Internal Constructors
		#endregion Constructors

		#region Update methods

		/// <summary>
		/// Loads data from the specified object.
		/// </summary>
		/// <param name="data">The object to load data from.</param>
		internal
		override
		void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// A data object of any other type, or null, makes the as-cast yield null, and the call
			// then does nothing.
			SiplacePro.RotationSymetricInterpolationPoint lData = data as SiplacePro.RotationSymetricInterpolationPoint;
			if (null != lData)
			{
				LoadData(lData);
			}
		}

		/// <summary>
		/// Loads the data from the dataobject.
		/// </summary>
		/// <param name="data">The data.</param>
		///
		/// <remarks>
		/// Data is only loaded once for resource objects.
		/// </remarks>
		internal
		void LoadData(SiplacePro.RotationSymetricInterpolationPoint data)
		{
			// LockObject serializes concurrent loads of the same proxy, so the OID, cache entries
			// and IsLoaded flag change as one step.
			lock (LockObject)
			{
				// data is dereferenced here before any other check, so a null data object throws
				// at this point.
				Logger.DoLog("Loading RotationSymetricInterpolationPoint with OID: {0}", data.OID);

				// A resource object that is already loaded ignores later loads entirely, including
				// the one done by Reload.
				if (IsLoaded && IsResourceObject) return;
				IsLoaded = false;

				// A negative OID is replaced only when the session's MapOids has an entry for it.
				// For example, -5 mapped to 1200 makes the proxy and the passed data object both
				// use 1200. An unmapped -5 stays -5.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				// The OID must be set before the cache registration below, because the cache entry
				// is keyed by OID.
				SetOid(data.OID);

				// We need to add this already now to the cache to be able to
				// find circular object references
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				// Now load the base class
				base.LoadData(data);

				// Resource objects are also kept in the static cache. OnDeserialization re-adds
				// them there after deserialization.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				UpdateObjectType(CYRETIXProxy.Types.ObjectType.RotationSymetricInterpolationPoint);
				// OnLoadDataComplete runs once the base data and object type are in place, while
				// IsLoaded is still false.
				OnLoadDataComplete(data);

				// IsLoaded stays false if any step above throws, so a failed load does not count
				// as loaded.
				IsLoaded = true;
			}
		}
		#endregion Update methods

		#region Update methods

		/// <summary>
		/// Reloads this object.
		/// </summary>
		public
		override
		void Reload()
		{
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint.Reload()");
			}
            
			int i = 0;
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if(!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						// Fetches the current server state and pushes it through LoadData. For an
						// already loaded resource object, LoadData returns early and the fetched
						// data is discarded.
						SiplacePro.RotationSymetricInterpolationPoint data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException comEx)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, comEx, SessionInstance);
				}
				catch (SocketException socketException)
				{
					ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref i, socketException, SessionInstance);
				}
				catch (Exception Ex)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.Reload(): Got exception!",
							Logger.LogLevel.Error, Ex);
					throw;
				}
			}

			
		}
		#endregion Update methods

		#region Virtual method implementations

		public
		override
		void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			
			// A null list is rejected up front. The internal method would otherwise throw when it
			// adds this object.
			if (null == childObjects) throw new ArgumentNullException("childObjects");
	
			try
			{
				// The list is filled in place. This object comes first, followed by whatever the
				// partial hook adds.
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.GetChildSubObjects(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
		}

		public
		override
		ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			
			ProxyArch.Interfaces.IObject retVal = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				retVal = InternalFindObject(nOid);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.FindObject(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
			finally
			{
				// The finally block logs the outcome without checking IsDebugEnabled. It also runs
				// when the search threw, and then it logs "did not find".
				if (retVal != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{2}].FindObject({0}) found object type: {1}",
						nOid, retVal.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{1}].FindObject({0}) did not find Object",
						nOid, OID);

				}
			}

			return retVal;
		}

		public
		override
		ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			
			ProxyArch.Interfaces.IObject retVal = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				retVal = InternalFindObjectDeep(nOid);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.FindObjectDeep(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
			finally
			{
				if (retVal != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{2}].FindObjectDeep({0}) found object type: {1}",
						nOid, retVal.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{1}].FindObjectDeep({0}) did not find Object",
						nOid, OID);

				}
			}

			return retVal;
		}

		public
		override
		void GetChildServerObjects(bool bOnlyIncludeLoaded,
			int nHierarchyLevel,
			Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			
			// The null check also protects the finally block, which reads dictServerObjects.Count.
			if (null == dictServerObjects) throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint[{2}]:GetChildServerObjects({0},{1})",
					bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.GetChildServerObjects(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
			finally
			{
				// The count logged is the dictionary's total size, including entries the caller
				// put in before this call.
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
					bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public
		override
		ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			
			ProxyArch.Interfaces.IObject retVal = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint[{1}]:FindServerObject({0})",
					nServerObjectId, OID);
			}

			try
			{
				retVal = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.FindServerObject(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
			finally
			{
				if (retVal != null)
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{2}].FindServerObject({0}) found object type: {1}",
						nServerObjectId, retVal.GetType().Name, OID);
				}
				else
				{
					Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{1}].FindServerObject({0}) did not find Object",
						nServerObjectId, OID);

				}
			}

			return retVal;
		}

		public
		override
		bool IsReferencedInHierarchy(int nOid)
		{
			bool retVal = false;
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RotationSymetricInterpolationPoint[{1}]:IsReferencedInHierarchy({0})",
					nOid, OID);
			}

			try
			{
				retVal = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.IsReferencedInHierarchy(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
			finally
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint[{2}].IsReferencedInHierarchy({0}) returning: {1}",
					nOid, retVal, OID);
			}
			return retVal;
		}
		#endregion Virtual method implementations

		#region Update processing

		internal
		override
		void ProcessCreateNotification(ServiceArch.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			CYRETIXProxy.Types.AssociationId aid = (CYRETIXProxy.Types.AssociationId)(notificationCreate.AID_Int);
	
			// Creation handling comes entirely from the custom hook. This class adds no
			// sub-objects of its own.
			OnCustomProcessCreateNotification(notificationCreate);
		}

		internal
		override
		bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// Whether a deletion was handled is decided entirely by the custom hook.
			var retVal = OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
			return retVal;
		}

		internal
		override
		void ProcessUpdateNotification(ServiceArch.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are processed in order. The switch has only a default branch, so every
			// property id, including Length and Radius, is handed to
			// OnCustomProcessUpdateNotification.
			foreach (ServiceArch.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int n = packet.Version;
				CYRETIXProxy.Types.PropertyId property = (CYRETIXProxy.Types.PropertyId)(packet.PropertyId_Int);

				switch (property)
				{
	
					default:
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		#endregion Update processing

		#region Internal member search

		
		#endregion Internal member search

		#region Helper methods

		private INTF.IRotationSymetricInterpolationPoint GetChannel()
		{
			// The channel is looked up by contract name and session on each call, so every retry
			// attempt asks the SessionManager afresh.
			return ProxyArch.Objects.SessionManager.GetChannel<INTF.IRotationSymetricInterpolationPoint>("IRotationSymetricInterpolationPoint", SessionInstance);
		}
		#endregion Helper methods

				#region IProxy Members

		object ProxyArch.Interfaces.IProxy.GetProxy()
		{
			// Exposes the service channel itself as this object's proxy.
			return GetChannel();
		}

		#endregion

		#region IUndo Members

		void Architecture.Interfaces.IUndo.Undo(Architecture.Rollback.UndoOperation operation)
		{
			// Only the first entry of the undo operation is read. Any further entries in operation
			// are not touched here.
			Architecture.Rollback.UndoProperty op = operation[0];
			var propertyId = op.Id;
			object oldValue = op.Value;
			// No property id has a case of its own. The value the hook returns is written back
			// into the undo entry at the end.
			switch (propertyId)
			{
				default:
					oldValue = OnCustomUndo(propertyId, oldValue);
					break;
			}
			op.Value = oldValue;
		}

		#endregion

		#region Internal search

		public
		override
		ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// Did oid match mine?
				if (OID == nOid)
				{
					return this;
				}

				// Check any custom objects
				ProxyArch.Interfaces.IObject retVal = null;
				// When the OID is not this object's own, the answer comes entirely from
				// OnInternalFindObject, which may return null.
				retVal = OnInternalFindObject(nOid);
				return retVal;
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.InternalFindObject(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
		}

		public
		override
		ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				ProxyArch.Interfaces.IObject retVal = null;
				if (OID == nOid)
				{
					return this;
				}

				// The deep search has the same shape as the flat one: first a match on its own
				// OID, then OnInternalFindObjectDeep.
				retVal = OnInternalFindObjectDeep(nOid);
				return retVal;
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.InternalFindObjectDeep(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
		}

		public
		override
		ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				// This object's own id is never compared here. Any server-object match comes only
				// from the hook.
				ProxyArch.Interfaces.IObject retVal = null;
				// Search any custom objects
				retVal = OnInternalFindServerObject(nServerObjectId);
				return retVal;
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.InternalFindServerObject(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
		}

		public
		override
		void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel,
			Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// nHierarchyLevel is a by-value copy, so the increment reaches the hook without
				// changing the caller's value. A call with level 0 passes 1 to
				// OnInternalGetChildServerObjects.
				nHierarchyLevel++;

				// Get any child server objects defined in the partial
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.InternalGetChildServerObjects(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
		}

		public
		override
		void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			try
			{
				// This object is always added first, before the hook adds anything. A caller's
				// list therefore gains at least this entry.
				childObjects.Add(this);
				// Get any child objects defined in the partial.

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.InternalGetChildSubObjects(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
		}

		public
		override
		bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Did oid match mine?
				if (OID == nOid)
				{
					// A match on this object's own OID counts as referenced, and the hook is not
					// consulted in that case.
					return true;
				}
				// Now get things referenced in the hierarchy defined in the partial.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception Ex)
			{
				Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("RotationSymetricInterpolationPoint.InternalIsReferencedInHierarchy(): Got exception!",
							Logger.LogLevel.Error, Ex);
				throw;
			}
		}
		#endregion Internal search

	}	// RotationSymetricInterpolationPoint

	#endregion Local
}
