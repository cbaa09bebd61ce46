using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{ 
	/// <summary>
	/// A static segment configuration.
	/// </summary>
	[Serializable]
	public sealed class StaticSegment : NonServerObjectBase, IDisposable, IDeserializationCallback, IProxy, IUndo
	{
		#region Fields
		private Point3d _fieldOffset;
		private bool _fieldMatrixArranged = false;
		private SegmentInfo _fieldStaticSegmentInfo = SegmentInfo.Undefined;
		private int _fieldSegmentId = 0;
		#endregion Fields

		#region Constructors and Destructors
		/// <summary>
		/// Primary constructor of StaticSegment, used to create new object instances.
		/// </summary>
		/// <param name="bMatrixArranged">(Optional) Primitive property value.  If null, the default value for the property will be used.</param>
		/// <param name="objStaticSegmentInfo">(Optional) Primitive property value.  If null, the default value for the property will be used.</param>
		/// <param name="nSegmentId">(Optional) Primitive property value.  If null, the default value for the property will be used.</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StaticSegment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public StaticSegment(bool? bMatrixArranged, SegmentInfo? objStaticSegmentInfo, int? nSegmentId)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment(bMatrixArranged,(DataContractBizTypes.SegmentInfo)(int)objStaticSegmentInfo,nSegmentId)");
			}

			using (TransactionScope tscope = new TransactionScope(SessionInstance))
			{
				int nRetryAttempts = 0;
				// Each pass either checks the service or makes the call. ForceCheckAlive and
				// HandleCommunicationError advance nRetryAttempts by reference, so the loop ends
				// once MaxNumberOfRetryAttempts is reached. If every attempt fails, the
				// constructor returns without loading any data and the scope is still committed.
				while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// While the service is marked dead and the session is not initializing, no
						// call is sent; the pass is spent on a liveness check instead. Calls
						// during initialization go through even if the service is marked dead.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
						}
						else
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment();
							if (bMatrixArranged != null)
							{
								initialData.MatrixArranged = bMatrixArranged.Value;
							}
							if (objStaticSegmentInfo != null)
							{
								initialData.StaticSegmentInfo_Int = (int)objStaticSegmentInfo.Value;
							}
							if (nSegmentId != null)
							{
								initialData.SegmentId = nSegmentId.Value;
							}
							// Fields not supplied stay unset on the contract object, so the server
							// applies its own defaults for them rather than the client's.
							LoadData(GetChannel().CreateWithInitialData(initialData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("StaticSegment(bool? bMatrixArranged,ProxyBizTypes.SegmentInfo? objStaticSegmentInfo,int? nSegmentId): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				// Commit is reached after the loop ends, whether it ended by success or by running
				// out of attempts.
				tscope.Commit();
			}
		}

		/// <summary>
		/// Constructor of StaticSegment, used to create new object instances that are connected to a different session than the default.
		/// </summary>
		/// <param name="bMatrixArranged">(Optional) Primitive property value.  If null, the default value for the property will be used.</param>
		/// <param name="objStaticSegmentInfo">(Optional) Primitive property value.  If null, the default value for the property will be used.</param>
		/// <param name="nSegmentId">(Optional) Primitive property value.  If null, the default value for the property will be used.</param>
		/// <param name="session">The session in which the new object should connect to.</param>
		public StaticSegment(bool? bMatrixArranged, SegmentInfo? objStaticSegmentInfo, int? nSegmentId, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment(bMatrixArranged,(DataContractBizTypes.SegmentInfo)(int)objStaticSegmentInfo,nSegmentId)");
			}

			using (TransactionScope tscope = new TransactionScope(SessionInstance))
			{
				int nRetryAttempts = 0;
				while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
						}
						else
						{
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment initialData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment();
							if (bMatrixArranged != null)
							{
								initialData.MatrixArranged = bMatrixArranged.Value;
							}
							if (objStaticSegmentInfo != null)
							{
								initialData.StaticSegmentInfo_Int = (int)objStaticSegmentInfo.Value;
							}
							if (nSegmentId != null)
							{
								initialData.SegmentId = nSegmentId.Value;
							}
							LoadData(GetChannel().CreateWithInitialData(initialData));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("StaticSegment(bool? bMatrixArranged,ProxyBizTypes.SegmentInfo? objStaticSegmentInfo,int? nSegmentId, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
				tscope.Commit();
			}
		}

		/// <summary>
		/// Callback implementation of IDeserializationCallback.OnDeserialization()
		/// </summary>
		/// <param name="sender"></param>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// This is always called when IDeserializationCallback is implemented (derived explicitly or implicitly).
			// We can do after de-serialization initialization stuff in here, rather than having to specify a [OnDeserialized]
			// attribute method to be called.  Doing it this way, we ensure correct order of initialization, that is base
			// class will be called before this class.
			SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);

			// The session is set just above, but it is checked here anyway; only resource objects
			// are put back into the static cache after deserialization.
			if (_session != null)
			{
				if (IsResourceObject)
				{
					_session.ObjectCache.AddStaticNonServer(OID, this);
				}
			}

			// Parent links are restored last, after the session and cache are set up.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Default constructor of StaticSegment, used to create new object instances.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use StaticSegment(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public StaticSegment()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment()");
			}

			int nRetryAttempts = 0;
			while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("StaticSegment(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Constructor of StaticSegment, used to create new object instances that are connected to a different session than the default.
		/// </summary>
		/// <param name="session">The session in which the new object should connect to.</param>
		public StaticSegment(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment()");
			}

			int nRetryAttempts = 0;
			while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
					}
					else
					{
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("StaticSegment(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Internal constructor used to create object instance from initial load data.
		/// </summary>
		/// <param name="data">Initial load server object data.</param>
		/// <param name="parent">Parent object.  If null, uses session object.</param>
		/// <param name="session">The session to use.</param>
		internal StaticSegment(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			// This constructor calls SetParent with true and stores no association id; the one
			// below passes false and keeps the aid given by the caller.
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Internal constructor used to create object instance from initial load data.
		/// </summary>
		/// <param name="data">Initial load server object data.</param>
		/// <param name="parent">Parent object.  If null, uses session object.</param>
		/// <param name="aid">Association with parent</param>
		/// <param name="session">The session to use.</param>
		internal StaticSegment(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment data, IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);

			// _aid is assigned after LoadData, so it cannot be changed by anything LoadData does.
			// OnUpdatedAssociation sends this value to the server.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Internal constructor used to create object instance from create notification data.
		/// </summary>
		/// <param name="parent">Parent object.  If null, uses session object.</param>
		/// <param name="notificationCreate">Create notification data.</param>
		/// <param name="session">The session to use.</param>
		internal StaticSegment(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session) : base(session, notificationCreate)
		{
			SetParent(parent, false);
			// The object type is set explicitly because this path never calls LoadData, which is
			// where it is set otherwise.
			this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.StaticSegment);
			// A create notification may or may not carry property values; when it does, they are
			// applied at once. The object is marked loaded in either case, so absent properties
			// keep their field defaults.
			if (notificationCreate.NotificationUpdate != null)
			{
				this.ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Internal constructor used to create object instance when deserializing from a client UI cache.
		/// </summary>
		/// <param name="parent">Parent object.  If null, uses session object.</param>
		/// <param name="aid">Association with parent</param>
		/// <param name="session">The session to use.</param>
		internal StaticSegment(IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session) : base(session)
		{
			SetParent(parent, false);
			this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.StaticSegment);

			_aid = aid;
			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		#endregion Constructors and Destructors

		#region Methods

		/// <summary>
		/// Internal method that calls LoadData starting at the InternalTransportObject base class level.  Used to help
		/// load object instances with incremental load data.
		/// </summary>
		/// <param name="data">Initial load server object data.</param>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Data of any other contract type is ignored without error.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment objData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment;
			if (objData != null)
			{
				LoadData(objData);
			}
		}

		/// <summary>
		/// Internal method that loads data into the business object instance.
		/// </summary>
		/// <param name="data">Server object data.</param>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment data)
		{
			// Since this method only deals with instance methods, we should lock on the instance.
			// This allows us to continue to access the other methods of _other_ instances when we are busy processing LoadData of this instance (as when
			// server notified of an object with embedded sub-objects, to prevent deadlock).
			lock (LockObject)
			{
				// Resource objects are loaded once and shared, so a second load of a loaded
				// resource object is ignored and its fields stay as first loaded.
				if (this.IsLoaded && this.IsResourceObject)
				{
					return;
				}
				Logger.DoLog("Loading StaticSegment with OID: {0}", data.OID);
				
				// IsLoaded stays false for the whole load and is set true only at the end, so code
				// that checks it during sub-object loading does not treat a half-filled object as
				// loaded.
				this.IsLoaded = false;
				// A negative OID is a client-side id for an object created before the server
				// assigned one; when the session has mapped it, the server id replaces it so the
				// cache and later calls use the real OID. An unmapped negative OID is kept as it
				// is.
				if (data.OID < 0 && SessionInstance.MapOids.ContainsKey(data.OID))
				{
					data.OID = SessionInstance.MapOids[data.OID];
				}
				SetOid(data.OID);
				_fieldMatrixArranged = data.MatrixArranged;
				_fieldStaticSegmentInfo = (SegmentInfo)data.StaticSegmentInfo_Int;
				_fieldSegmentId = data.SegmentId;
				//  ** cache main object before LoadData of sub objects **
				this.SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);

				if (data.Offset != null)
				{
					// This accounts for the Lazy instantiation of the PropertyTagsList
                    // and the member's current OID.  i.e. no guarantee of thread safety.
					if (_fieldOffset != null
						&& _fieldOffset.OID == data.Offset.OID
						&& (int)_fieldOffset.ObjectType == data.Offset.ObjectType_Int)
					{
						_fieldOffset.LoadData(data.Offset);
					}
					else
					{
						// Make sure OID is set before calling LoadData, because it is assumed to be valid
						// if IsLoaded is true, and call to LoadData registers object in cache.  (LoadData can be called within constructor).
						_fieldOffset = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.Point3d, Point3d>(SessionInstance, data.Offset, this, AssociationId.StaticSegment_m_spOffset, false);
					}
				}
				else
				{
					// Data with no offset clears the field, so after a load Offset always mirrors
					// the server state, including its absence.
					_fieldOffset = null;
				}
				//  ** cache main object after LoadData of sub objects **
				if (this.IsResourceObject)
				{
					this.SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				this.UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.StaticSegment);
				// OnLoadDataComplete runs before IsLoaded becomes true, so anything it triggers
				// still sees the object as loading.
				this.OnLoadDataComplete(data);
				this.IsLoaded = true;
			}
		}

		/// <summary>
		/// This method will trigger a reload from the server.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment.Reload()");
			}

			int nRetryAttempts = 0;
			while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
					}
					else
					{
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticSegment reloadedData = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(reloadedData);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("StaticSegment.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		#endregion Methods
		#region Properties
		/// <summary>
		/// Offset of the segment from the heads origin, when segment is in the position for picking or placing components. E.g. used to describe the offset of the second segment of the Twin head.
		/// </summary>
		[Documentation("Offset of the segment from the heads origin, when segment is in the position for picking or placing components. E.g. used to describe the offset of the second segment of the Twin head.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Composite)]
		public Point3d Offset
		{
			get
			{
				return _fieldOffset;
			}
		}
		/// <summary>
		/// Specifies whether the segment is able to pick and place components simultaneously, with other segments (e.g. the two segments of a twin head)
		/// </summary>
		[Documentation("Specifies whether the segment is able to pick and place components simultaneously, with other segments (e.g. the two segments of a twin head)")]
		[DefaultValue(false)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool MatrixArranged
		{
			get
			{
				return _fieldMatrixArranged;
			}
			set
			{
				// Setting the current value again sends no server call and records no undo entry.
				if (_fieldMatrixArranged.Equals(value))
				{
					return;
				}

				using (TransactionScope tscope = new TransactionScope(SessionInstance))
				{
					int nRetryAttempts = 0;
					while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
							}
							else
							{
								// The order matters: the server is changed first, and only after
								// it succeeds is the old value recorded for rollback and the field
								// updated. A failed call therefore leaves both the field and the
								// undo log as they were.
								GetChannel().set_MatrixArranged(OID, ParentId, ServerObjectId, value);
								// The value recorded is the one before the change, so an undo
								// restores what the field held before this setter ran.
								RollbackManager.Set(_fieldMatrixArranged, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.StaticSegment_MatrixArranged, this);
								_fieldMatrixArranged = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StaticSegment:bool MatrixArranged: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tscope.Commit();
				}
			}
		}

		/// <summary>
		/// Specifies the static value of an segment configuration, used as default for the SegmentInfo in SegmentConfiguration
		/// </summary>
		[Documentation("Specifies the static value of an segment configuration, used as default for the SegmentInfo in SegmentConfiguration")]
		[DefaultValue(SegmentInfo.Undefined)]
		[Model(true)]
		public SegmentInfo StaticSegmentInfo
		{
			get
			{
				return _fieldStaticSegmentInfo;
			}
			set
			{
				if (_fieldStaticSegmentInfo.Equals(value))
				{
					return;
				}

				using (TransactionScope tscope = new TransactionScope(SessionInstance))
				{
					int nRetryAttempts = 0;
					while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
							}
							else
							{
								// The enum travels as its int value; LoadData converts it back the
								// same way.
								GetChannel().set_StaticSegmentInfo_Int(OID, ParentId, ServerObjectId, (int)value);
								RollbackManager.Set(_fieldStaticSegmentInfo, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.StaticSegment_StaticSegmentInfo, this);
								_fieldStaticSegmentInfo = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StaticSegment:ProxyBizTypes.SegmentInfo StaticSegmentInfo: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tscope.Commit();
				}
			}
		}
		/// <summary>
		/// The segment Id.  Default: 0
		/// </summary>
		[Documentation("The segment Id.  Default: 0")]
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public int SegmentId
		{
			get
			{
				return _fieldSegmentId;
			}
			set
			{
				if (_fieldSegmentId.Equals(value))
				{
					return;
				}

				using (TransactionScope tscope = new TransactionScope(SessionInstance))
				{
					int nRetryAttempts = 0;
					while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
							}
							else
							{
								GetChannel().set_SegmentId(OID, ParentId, ServerObjectId, value);
								RollbackManager.Set(_fieldSegmentId, Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId.StaticSegment_SegmentId, this);
								_fieldSegmentId = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("StaticSegment:int SegmentId: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					tscope.Commit();
				}
			}
		}
		#endregion Properties

		#region Override Methods
		/// <summary>
		/// Called when the parent association has been updated.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment.OnUpdatedAssociation()");
			}

			int nRetryAttempts = 0;
			while (nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryAttempts);
					}
					else
					{
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("StaticSegment.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}
		#endregion Override Methods
		#region Methods from IForward

		#region IProxy Implementation

		/// <summary>
		/// This will retrieve the service channel for the object
		/// </summary>
		/// <returns></returns>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticSegment GetChannel()
		{
			// The channel is looked up by contract name for this object's session, so objects in
			// different sessions talk to different adapters.
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IStaticSegment>("IStaticSegment", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			return this.GetChannel();
		}

		#endregion
		#endregion
		#region Methods doing actual work for Notifications etc.



		#region Methods called from base class asynchronously.
		/// <summary>
		/// This method will be called by the base class when notified of a new sub-object.
		/// </summary>
		/// <param name="notificationCreate">Create notification data.</param>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			switch (aid)
			{
				case AssociationId.StaticSegment_m_spOffset:
					// An existing Offset is replaced only when it is missing or still has OID 0.
					// An offset that already has a real OID is kept, so a repeated create
					// notification does not swap the instance.
					if (_fieldOffset == null
						|| _fieldOffset.OID == 0)
					{
						_fieldOffset = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Point3d>(SessionInstance, notificationCreate, this);
					}
					break;
				default:
					// Didn't belong to any of our children.
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// This method will be called by the base class and the object's parent to process a delete-sub-object notification.
		/// </summary>
		/// <param name="nDeleteSubObjectOid">Delete notification data</param>
		/// <returns></returns>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldOffset != null)
			{
				// Only the Offset is checked here; other OIDs go to the custom hook. It returns
				// true only when this object handled the delete.
				if (_fieldOffset.OID == nDeleteSubObjectOid)
				{
					// This accounts for the Lazy instantiation of the children
					// and the parent's current OID.  i.e. no guarantee of thread safety.
					if(ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldOffset);
					}
					_fieldOffset = null;
					return true;
				}
			}
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// This method will be called by the base class when notified of a property change.
		/// </summary>
		/// <param name="notificationUpdate">Update notification data.</param>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
			{
				// The packet version is passed with every value, so SetVersionAndUpdate can keep
				// track of how current each property is.
				int nVersion = notificationPacket.Version;
				PropertyId pid = (PropertyId)notificationPacket.PropertyId_Int;
				switch (pid)
				{
					case PropertyId.StaticSegment_Offset:
						// This type is used as a composite value member, which means it can't process its own
						// update notifications and instead expects its owner to handle it.
						// Therefore we just need to update the instance variable and its version.
						SetVersionAndUpdate(PropertyId.StaticSegment_Offset, nVersion, ref _fieldOffset, (Point3d)notificationPacket.NewValue);
						break;
					case PropertyId.StaticSegment_MatrixArranged:
						SetVersionAndUpdate(PropertyId.StaticSegment_MatrixArranged, nVersion, ref _fieldMatrixArranged, (bool)notificationPacket.NewValue);
						break;
					case PropertyId.StaticSegment_StaticSegmentInfo:
						SetVersionAndUpdate(PropertyId.StaticSegment_StaticSegmentInfo, nVersion, ref _fieldStaticSegmentInfo, (SegmentInfo)notificationPacket.NewValue);
						break;
					case PropertyId.StaticSegment_SegmentId:
						SetVersionAndUpdate(PropertyId.StaticSegment_SegmentId, nVersion, ref _fieldSegmentId, (int)notificationPacket.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(notificationPacket);
						break;
				}
			}
		}
		#endregion Methods called from base class asynchronously.
		#endregion

		#region Client Object Tree
		/// <summary>
		/// Depending on nOid, this will return either this StaticSegment object or a
		/// StaticSegment sub-object matching nOid.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objFoundObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment[{1}]:FindObject({0})", nOid, OID);
			}

			try
			{
				objFoundObject = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The result is logged from finally, so a search that throws is also logged as not
				// found.
				if (objFoundObject != null)
				{
					Logger.DoLog("StaticSegment[{2}].FindObject({0}) found object type: {1}", nOid, objFoundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticSegment[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
			
			return objFoundObject;
		}

		/// <summary>
		/// Depending on nOid, this will return either this StaticSegment object or a
		/// StaticSegment sub-object matching nOid.  The search; however, is dynamic, meaning that we start at the parent
		/// and conduct the search on its children and their children and so on.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objFoundObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment[{1}]:FindObjectDeep({0})", nOid, OID);
			}

			try
			{
				objFoundObject = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objFoundObject != null)
				{
					Logger.DoLog("StaticSegment[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFoundObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticSegment[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return objFoundObject;
		}

		/// <summary>
		/// This method will return all child server object within the sub-tree as a flat list.
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">Flag instructing the method to not include unloaded child objects.</param>
		/// <param name="nHierarchyLevel">0 means a return of 1 level from the caller, non-zero will return n levels down the hierarchy from the caller.</param>
		/// <param name="dictServerObjects">Dictionary that will be updated with the found ServerObjects and their hierarchy levels.</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary is rejected before any logging happens.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The count is logged from finally, so it is written even when the walk throws,
				// and then reflects a partial result.
				Logger.DoLog("StaticSegment[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		/// <summary>
		/// This method will return a list of child objects of type IObject.
		/// </summary>
		/// <param name="childObjects">List that will be updated with found child objects.</param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// A null list is rejected before the walk starts, since the walk adds to the list
			// directly.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This method finds a server object within the client's cached object tree by matching its OID to nServerObjectId.
		/// </summary>
		/// <param name="nServerObjectId">The server object's OID.</param>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject objServerObject = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}

			try
			{
				objServerObject = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (objServerObject != null)
				{
					Logger.DoLog("StaticSegment[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objServerObject.GetType().Name, OID);
				}
				else
				{
					Logger.DoLog("StaticSegment[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
			
			return objServerObject;
		}

		/// <summary>
		/// This method determines whether an object is contained within the caller's client object tree.
		/// </summary>
		/// <param name="nOid">The object's OID.</param>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool bRet = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting StaticSegment[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}

			try
			{
				bRet = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// bRet is still false when logged after an exception.
				Logger.DoLog("StaticSegment[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bRet, OID);
			}

			return bRet;
		}

		#endregion

		#region Undo methods

		/// <summary>
		/// This method is part of the IUndo interface and is called by the RollbackManager in the base class.
		/// </summary>
		/// <param name="operation">Undo information.</param>
		void IUndo.Undo(UndoOperation operation)
		{
			 // Get Property Id and Value from undo Operation
            UndoProperty undoProperty = operation[0];
            PropertyId nPropertyId = undoProperty.Id;
            object oValue = undoProperty.Value;

			switch (nPropertyId)
			{
				case PropertyId.StaticSegment_MatrixArranged:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId + "] Value ] [" + _fieldMatrixArranged.ToString(System.Globalization.CultureInfo.InvariantCulture) + "] Orig Value = [" + oValue + "].", "Undo");

					object oMatrixArranged = _fieldMatrixArranged;
					_fieldMatrixArranged = (bool)oValue;
					// After the swap, oValue holds the value that was current before the undo; it
					// is not used again within this method.
					oValue = oMatrixArranged;

					break;
				case PropertyId.StaticSegment_StaticSegmentInfo:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId + "] Value ] [" + _fieldStaticSegmentInfo + "] Orig Value = [" + oValue + "].", "Undo");

					object oStaticSegmentInfo = _fieldStaticSegmentInfo;
					_fieldStaticSegmentInfo = (SegmentInfo)oValue;
					oValue = oStaticSegmentInfo;

					break;
				case PropertyId.StaticSegment_SegmentId:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + nPropertyId + "] Value ] [" + _fieldSegmentId + "] Orig Value = [" + oValue + "].", "Undo");

					object oSegmentId = _fieldSegmentId;
					_fieldSegmentId = (int)oValue;
					oValue = oSegmentId;

					break;
				default:
					// Properties this class does not handle are passed to the custom undo hook.
					oValue = OnCustomUndo(nPropertyId, oValue);
					break;
			}
            undoProperty.Value = oValue;
		}
		#endregion
		#region Referencing and Containment Relationship Methods and Overrides

		/// <summary>
		/// This is part of a chain of InternalXX methods that implement most of the features in the public interface.
		/// These inherited methods are capable of calling down base classes to level the object hierarchy.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{
			try
			{
				// This object is matched first, then the Offset subtree, and then the custom hook;
				// the first match wins.
				if (OID == nOid)
				{
					return this;
				}

				IObject objFoundInterface = null;
				// Check "single value" properties
				// This accounts for the Lazy instantiation of the children
				// and the parent's current OID.  i.e. no guarantee of thread safety.
				if (_fieldOffset != null)
				{
					objFoundInterface = ((InternalIObject)_fieldOffset).InternalFindObject(nOid);
					if (objFoundInterface != null)
					{
						return objFoundInterface;
					}
					// If the Offset subtree finds nothing, the Offset's own OID is still compared,
					// in case its own search does not match itself.
					if (_fieldOffset.OID == nOid)
					{
						return _fieldOffset;
					}
				}
				objFoundInterface = OnInternalFindObject(nOid);
				return objFoundInterface;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This is part of a chain of InternalXX methods that implement most of the features in the public interface.
		/// These inherited methods are capable of calling down base classes to level the object hierarchy.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject objFoundInterface = null;

				// This accounts for the Lazy instantiation of the children
				// and the parent's current OID.  i.e. no guarantee of thread safety.
				if (OID == nOid)
				{
					return this;
				}

				// Check "single value" properties
				if (_fieldOffset != null)
				{
					objFoundInterface = ((InternalIObject)_fieldOffset).InternalFindObjectDeep(nOid);
					if (objFoundInterface != null)
					{
						return objFoundInterface;
					}
					if (_fieldOffset.OID == nOid)
					{
						return _fieldOffset;
					}
				}
				objFoundInterface = OnInternalFindObjectDeep(nOid);
				return objFoundInterface;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This is part of a chain of InternalXX methods that implement most of the features in the public interface.
		/// These inherited methods are capable of calling down base classes to level the object hierarchy.
		/// </summary>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				// Unlike the other searches, this one never returns this object; it only looks
				// through the Offset and the custom hook.
				IObject objFoundInterface = null;

				// Check "single value" properties
				if (_fieldOffset != null)
				{
					objFoundInterface = ((InternalIObject)_fieldOffset).InternalFindServerObject(nServerObjectId);
					if (objFoundInterface != null)
					{
						return objFoundInterface;
					}
				}

				objFoundInterface = OnInternalFindServerObject(nServerObjectId);
				return objFoundInterface;
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This is part of a chain of InternalXX methods that implement most of the features in the public interface.
		/// These inherited methods are capable of calling down base classes to level the object hierarchy.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised once before descending, so children found under this object
				// are recorded one level deeper than the level the caller passed in. For example,
				// a call with 0 passes 1 to the Offset.
				nHierarchyLevel++;
				// Handle ComplexType members

				// Handle "single value" properties
				// This accounts for the Lazy instantiation of the children
				// and the parent's current OID.  i.e. no guarantee of thread safety.
				if (_fieldOffset != null && !_fieldOffset.IsResourceObject)
				{
					((InternalIObject)_fieldOffset).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This is part of a chain of InternalXX methods that implement most of the features in the public interface.
		/// These inherited methods are capable of calling down base classes to level the object hierarchy.
		/// </summary>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// Handle this object
				childObjects.Add(this);
				// Handle ComplexType members

				// Handle "single value" properties
				// This accounts for the Lazy instantiation of the children
				// and the parent's current OID.  i.e. no guarantee of thread safety.
				if (_fieldOffset != null && !_fieldOffset.IsResourceObject && !_fieldOffset.IsNamedObject)
				{
					((InternalIObject)_fieldOffset).InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// This is part of a chain of InternalXX methods that implement most of the features in the public interface.
		/// These inherited methods are capable of calling down base classes to level the object hierarchy.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// This accounts for the Lazy instantiation of the children
				// and the parent's current OID.  i.e. no guarantee of thread safety.
				if (OID == nOid)
				{
					return true;
				}

				// Check "single value" properties
				if (_fieldOffset != null)
				{
					if (((InternalIObject)_fieldOffset).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					if (_fieldOffset.OID == nOid)
					{
						return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("StaticSegment.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		#endregion
	}
}
