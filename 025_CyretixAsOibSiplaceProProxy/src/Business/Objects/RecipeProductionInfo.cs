/*
 * Wraps one server-side recipe production info record as a local, serializable proxy that mirrors
 * six values: two double timestamps, three DateTime values and a download teach mode. The public
 * constructors and Reload fetch a data transfer object over a channel resolved per call from the
 * session, and LoadData copies it into private fields under a lock and registers the object in the
 * session's object cache. Property setters send a new value to the server inside a
 * TransactionScope, then record the old value with RollbackManager before changing the field, so
 * IUndo.Undo can swap it back. Server notifications update the fields directly, and the find and
 * child-collection methods check this object and then delegate to hook methods.
 */
using System;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// The class is serializable; IDeserializationCallback rebinds a deserialized copy to a
	/// session, IProxy exposes its service channel, and IUndo restores field values that the
	/// setters record with RollbackManager.
	/// </summary>
	[Serializable]
	public sealed class RecipeProductionInfo : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{

#region Fields
		/// <summary>
		/// Cached copies of the server values; the getters return these fields without any server
		/// call, and the DateTime fields stay at default(DateTime) until LoadData or a notification
		/// sets them.
		/// </summary>
		private DateTime _fieldLastOptimizedDateTime;
		private DateTime _fieldDownloadDateTime;
		private DateTime _fieldLastPrinterIntegrityCheckDateTime;
		/// <summary>
		/// Initial values match the DefaultValue attributes on the matching properties, so an
		/// object whose fields have not been filled reports 0.0 and TeachDuringProduction.
		/// </summary>
		private double _fieldLastOptimizedTimeStamp = 0.0;
		private RecipeDownloadTeachMode _fieldLastDownloadTeachMode = RecipeDownloadTeachMode.TeachDuringProduction;
		private double _fieldLastPrinterIntegrityCheckTimeStamp = 0.0;
#endregion Fields

#region Constructors, Destructors
		#region Constructor, RecipeProductionInfo
		/// <summary>
		/// Constructor that passes the initial data.
		/// This method has been marked obsolete because it only can connect to the 
		/// first adapter.  To connect to a specific adapter, please use the new RecipeProductionInfo
		/// constructor. 		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use RecipeProductionInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public RecipeProductionInfo(Double? dLastOptimizedTimeStamp, DateTime? objLastOptimizedDateTime, DateTime? objDownloadDateTime, RecipeDownloadTeachMode? objLastDownloadTeachMode)
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo(dLastOptimizedTimeStamp,objLastOptimizedDateTime,objDownloadDateTime,(DataContractBizTypes.RecipeDownloadTeachMode)(int)objLastDownloadTeachMode)"); }

			// Both initial-data constructors wrap the create call in a TransactionScope on the
			// session, unlike the parameterless ones.
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				// The for header never advances nRetries; the counter moves only through the ref
				// arguments of ForceCheckAlive and HandleCommunicationError, so the loop ends by
				// break after success, by a rethrown exception, or once the helpers have raised
				// nRetries to MaxNumberOfRetryAttempts.
				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					
					try
					{
						// When the session has marked the service as down and is not initializing,
						// no request is sent; ForceCheckAlive gets the retry counter and continue
						// starts the next pass. While the session is initializing, the request
						// goes out even if the service is marked down.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						// Only non-null arguments are copied into the DTO; a null leaves that DTO
						// member at its own default. For example, passing null, someDate, null,
						// mode sends just LastOptimizedDateTime and the teach mode as its Int32
						// value. The printer integrity members are never set here.
						Contracts.Data.Business.Objects.RecipeProductionInfo initData = new Contracts.Data.Business.Objects.RecipeProductionInfo();
						if (dLastOptimizedTimeStamp != null)
						{
							initData.LastOptimizedTimeStamp = dLastOptimizedTimeStamp.Value;
						}
						if (objLastOptimizedDateTime != null)
						{
							initData.LastOptimizedDateTime = objLastOptimizedDateTime.Value;
						}
						if (objDownloadDateTime != null)
						{
							initData.DownloadDateTime = objDownloadDateTime.Value;
						}
						if (objLastDownloadTeachMode != null)
						{
							initData.LastDownloadTeachMode_Int = (Int32)objLastDownloadTeachMode.Value;
						}

						// CreateWithInitialData returns the created object's state, which LoadData
						// copies into the fields and uses to register this object; marking the
						// service alive afterwards clears the condition tested at the top of the
						// loop for later calls on this session.
						LoadData(GetChannel().CreateWithInitialData(initData));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						// Communication and socket failures go to the helper, which receives the
						// counter by reference; any other exception is logged and rethrown at once
						// with no retry.
						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						// The rethrow leaves the using block, so the TransactionScope is disposed
						// without Commit.
						Logger.DoLog("RecipeProductionInfo(double? dLastOptimizedTimeStamp,System.DateTime? objLastOptimizedDateTime,System.DateTime? objDownloadDateTime,ProxyBizTypes.RecipeDownloadTeachMode? objLastDownloadTeachMode): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				// Commit runs whenever the loop exits without an exception.
				scope.Commit();

			}

		}

		/// <summary>
		/// Constructor that passes the initial data.
		/// </summary>
		/// <param name="session">Defines the particular SPI adapter to communicate with.</param>
		public RecipeProductionInfo(Double? dLastOptimizedTimeStamp, DateTime? objLastOptimizedDateTime, DateTime? objDownloadDateTime, RecipeDownloadTeachMode? objLastDownloadTeachMode, Architecture.Objects.Session session) : base(session) 
		{
			// The session is handed to the base constructor before this body runs, and GetChannel
			// resolves the channel from SessionInstance, so the create request goes through that
			// session.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo(dLastOptimizedTimeStamp,objLastOptimizedDateTime,objDownloadDateTime,(DataContractBizTypes.RecipeDownloadTeachMode)(int)objLastDownloadTeachMode)"); }

			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						Contracts.Data.Business.Objects.RecipeProductionInfo initData = new Contracts.Data.Business.Objects.RecipeProductionInfo();
						if (dLastOptimizedTimeStamp != null)
						{
							initData.LastOptimizedTimeStamp = dLastOptimizedTimeStamp.Value;
						}
						if (objLastOptimizedDateTime != null)
						{
							initData.LastOptimizedDateTime = objLastOptimizedDateTime.Value;
						}
						if (objDownloadDateTime != null)
						{
							initData.DownloadDateTime = objDownloadDateTime.Value;
						}
						if (objLastDownloadTeachMode != null)
						{
							initData.LastDownloadTeachMode_Int = (Int32)objLastDownloadTeachMode.Value;
						}

						LoadData(GetChannel().CreateWithInitialData(initData));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("RecipeProductionInfo(double? dLastOptimizedTimeStamp,System.DateTime? objLastOptimizedDateTime,System.DateTime? objDownloadDateTime,ProxyBizTypes.RecipeDownloadTeachMode? objLastDownloadTeachMode, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				scope.Commit();

			}
		}

		/// <summary>
		/// Implementation of IDeserializationCallback interface.
		/// Upon deserializing this object, we need to update our reference
		/// to the session instance.
		/// </summary>
		/// <param name="sender"></param>
		void IDeserializationCallback.OnDeserialization(object sender) {
			// The session is taken from Session.InitializingSessionForDeserialization rather than
			// from the serialized data; it is set first because the cache registration below reads
			// _session.
			SetSessionInstance(Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects go into the static non-server cache, the same rule LoadData
			// applies; a null _session skips registration.
			if (_session != null && IsResourceObject == true) {
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}

			#region Set Parents For Deserialization

			// Parent links are rebuilt last, after the session has been set.
			SetParentsAfterDeserialization();

			#endregion
		}

		/// <summary>
		/// Initializes a new instance of RecipeProductionInfo.
		/// This method has been marked obsolete because it only can connect to the 
		/// first adapter.  To connect to a specific adapter, please use the new RecipeProductionInfo
		/// constructor.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use RecipeProductionInfo(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public RecipeProductionInfo() 
		{

			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo()"); }
			
			// This create request runs without a TransactionScope; the retry loop otherwise
			// matches the initial-data constructors, with nRetries advanced only by the helpers.
			for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
			{

				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
						continue;
					}

					// Create takes no arguments, so every field comes from the state the server
					// returns.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
				}
				catch (SocketException sox)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RecipeProductionInfo(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}

			}

		}

		/// <summary>
		/// Initializes a new instance of RecipeProductionInfo to be associated with an SPI adapter via the session parameter.
		/// </summary>
		/// <param name="session">Defines the particular SPI adapter to communicate with.</param>
		public RecipeProductionInfo(Architecture.Objects.Session session) : base(session) 
		{
	
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo()"); }

			for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
			{

				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
						continue;
					}

					// The channel is resolved from the session given to this constructor, so the
					// new object is created through that session.
					LoadData(GetChannel().Create());
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
				}
				catch (SocketException sox)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RecipeProductionInfo(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}

			}

		}

		/// <summary>
		/// For internal use only.  Initializes an instance of a RecipeProductionInfo wrapper object to 
		/// be associated with a server object instance.
		/// </summary>
		/// <param name="data">Contains the server object's state data.</param>
		internal RecipeProductionInfo(Contracts.Data.Business.Objects.RecipeProductionInfo data, IObject parent, Architecture.Objects.Session session) : base(session) {
			// Wraps state the caller already holds, so no server call and no retry loop are made;
			// SetParent gets true here and false in the other wrapper constructors, and
			// AddToServerObjectSubObjectCache runs after LoadData has fixed the final OID.
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// For internal use only.  Initializes an instance of a RecipeProductionInfo wrapper object to 
		/// be associated with a server object instance, and keeps track of the association id and reference type
		/// if this is a reference association.
		/// </summary>
		/// <param name="data">Contains the server object's state data.</param>
		/// <param name="aid">The id of the association with it's parent object.</param>
		internal RecipeProductionInfo(Contracts.Data.Business.Objects.RecipeProductionInfo data, IObject parent, Proxy.Types.AssociationId aid, Architecture.Objects.Session session) : base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			// _aid is stored after LoadData; OnUpdatedAssociation later sends it to the server as
			// an Int32.
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Used internally for sub objects created as a result of a CreateSubObject notification. 
		/// Creates a new instance of a sub-object, and sets is parent (as well as setting it to be not deletable and not removeable).  Sets IsLoaded to true.
		/// </summary>
		/// <param name="parent">The parent to set.</param>
		/// <param name="notificationCreate">The CreateSubObject notification data.</param>
		internal RecipeProductionInfo(IObject parent, Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Architecture.Objects.Session session) : base(session, notificationCreate)
		{
			// The state comes from the notification rather than a DTO, so LoadData is not called;
			// the object type is set explicitly, and the embedded update, when present, is applied
			// through ProcessUpdateNotification with its version numbers.
			SetParent(parent, false);
			UpdateObjectType(Proxy.Types.ObjectType.RecipeProductionInfo);
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			// IsLoaded is set without any server call, which also makes a later LoadData skip this
			// object if it is a resource object.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		/// <summary>
		/// Used internally for reference sub objects created as a result of a CreateSubObject notification. 
		/// Creates a new instance of a sub-object, and sets is parent (as well as setting it to be not deletable and not removeable).  Sets IsLoaded to true.  This sub object is a reference.
		/// </summary>
		/// <param name="parent">The parent to set.</param>
		/// <param name="aid">The id of the association with it's parent object, in this case a reference association.</param>
		internal RecipeProductionInfo(IObject parent, Proxy.Types.AssociationId aid, Architecture.Objects.Session session) : base(session)
		{
			// Carries no field data at all: the fields keep their declared defaults until later
			// updates fill them, yet IsLoaded is already true.
			SetParent(parent, false);
			UpdateObjectType(Proxy.Types.ObjectType.RecipeProductionInfo);
			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion Constructor, RecipeProductionInfo
#endregion Constructors, Destructors

#region Methods

		/// <summary>
		/// Entry point from the base class: the as-cast turns a DTO of any other type, or null,
		/// into a silent no-op.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Contracts.Data.Business.Objects.RecipeProductionInfo objData = data as Contracts.Data.Business.Objects.RecipeProductionInfo;
			if (objData != null)
			{
				LoadData(objData);
			}
		}

		internal void LoadData(Contracts.Data.Business.Objects.RecipeProductionInfo data)
		{
			// The lock keeps the whole copy atomic against other callers that lock LockObject;
			// IsLoaded stays false during the copy and remains false if any step below throws.
			lock (LockObject)
			{
				// A resource object that is already loaded is never loaded again, so for it
				// LoadData, and therefore Reload, leaves the fields unchanged.
				if (IsLoaded == true && IsResourceObject == true) return;

				Logger.DoLog("Loading RecipeProductionInfo with OID: {0}", data.OID);
				IsLoaded = false;

				//if we're updating an object already in the cache
				//map the dto copy's oid to the id already in the cache
				if (data.OID < 0)
				{
					// Negative OIDs are looked up in the session's MapOids, and when mapped the
					// DTO itself is rewritten. For example, data.OID of -7 with MapOids[-7] = 1042
					// leads to SetOid(1042), and base.LoadData later sees 1042; an unmapped
					// negative OID is kept as it is.
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID =  SessionInstance.MapOids[data.OID];
					}
				}
				SetOid(data.OID);
				
				_fieldLastOptimizedTimeStamp = data.LastOptimizedTimeStamp;
				_fieldLastOptimizedDateTime = data.LastOptimizedDateTime;
				_fieldDownloadDateTime = data.DownloadDateTime;
				// The integer is cast to the enum without a range check, so an undefined number is
				// stored as a numeric enum value rather than rejected.
				_fieldLastDownloadTeachMode = (RecipeDownloadTeachMode)data.LastDownloadTeachMode_Int;
				_fieldLastPrinterIntegrityCheckTimeStamp = data.LastPrinterIntegrityCheckTimeStamp;
				_fieldLastPrinterIntegrityCheckDateTime = data.LastPrinterIntegrityCheckDateTime;

				// Call AddNonServerNewlyCreated in case an add sub object notification
				// arrives while we are still creating the object
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				// Allow the base class to load its data
				base.LoadData(data);

				// We need to add ourselves to the session's object cache now
				// because we have updated our OID
				if (IsResourceObject == true)
				{
					// This registration uses the OID set above, so it must follow SetOid; a
					// non-resource object is registered here only through
					// AddNonServerNewlyCreated.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				#region Set Parents After LoadData

				UpdateObjectType(Proxy.Types.ObjectType.RecipeProductionInfo);

				#endregion


				// OnLoadDataComplete receives the DTO after all fields and cache entries are set,
				// and IsLoaded turns true only after it returns.
				OnLoadDataComplete(data);

				IsLoaded = true;
			}
		}

		/// <summary>
		/// Reloads the Data from server side.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo.Reload()"); }

			// Reload uses the same retry scheme as the constructors, without a TransactionScope,
			// and asks the server for state by OID, ParentId and ServerObjectId.
			for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
			{

				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
						continue;
					}

					Contracts.Data.Business.Objects.RecipeProductionInfo dtoData = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(dtoData);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
				}
				catch (SocketException sox)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RecipeProductionInfo.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}

			}

		}
#endregion Methods
        
#region Properties, RecipeProductionInfo
		/// <summary>
		/// Timestamp of last successful optimization run.
				/// </summary>
		[Documentation("Timestamp of last successful optimization run.")]
		[DefaultValue(0.0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double LastOptimizedTimeStamp
		{
			set {
			// double.Equals treats NaN as equal to NaN, so assigning NaN twice sends nothing the
			// second time; any equal value returns before a transaction or server call is made.
			if (_fieldLastOptimizedTimeStamp.Equals(value))
			{
				return;
			}
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				// In the setters the for header also increments nRetries, on top of any change the
				// helpers make through ref, so each pass counts at least once.
				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; nRetries++)
				{

					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						// The server is updated first; only if that call returns does
						// RollbackManager record the old value and the field change, so a failed
						// call leaves both the local field and the rollback log untouched.
						GetChannel().set_LastOptimizedTimeStamp(OID, ParentId, ServerObjectId, (Double)value);
						// The value recorded is the field before assignment, which IUndo.Undo
						// later restores under this property id.
						RollbackManager.Set(_fieldLastOptimizedTimeStamp, PropertyId.RecipeProductionInfo_LastOptimizedTimeStamp, this);
						_fieldLastOptimizedTimeStamp = value;
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("RecipeProductionInfo:double LastOptimizedTimeStamp: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				scope.Commit();

			}

			}

			get {
				return _fieldLastOptimizedTimeStamp;
			}
		}

		/// <summary>
		/// Last date when the recipe was  successfully optimized.
				/// </summary>
		[Documentation("Last date when the recipe was  successfully optimized.")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public DateTime LastOptimizedDateTime
		{
			set {
			// DateTime.Equals compares only Ticks, so a value that differs from the field only in
			// Kind counts as unchanged and is not sent.
			if (_fieldLastOptimizedDateTime.Equals(value))
			{
				return;
			}
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; nRetries++)
				{

					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						// The DateTime goes to the server as is, with no conversion of Kind or
						// time zone.
						GetChannel().set_LastOptimizedDateTime(OID, ParentId, ServerObjectId, value);
						RollbackManager.Set(_fieldLastOptimizedDateTime, PropertyId.RecipeProductionInfo_LastOptimizedDateTime, this);
						_fieldLastOptimizedDateTime = value;
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("RecipeProductionInfo:System.DateTime LastOptimizedDateTime: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				scope.Commit();

			}

			}

			get {
				return _fieldLastOptimizedDateTime;
			}
		}

		/// <summary>
		/// Time Stamp from current  time when last download occurred.
				/// </summary>
		[Documentation("Time Stamp from current  time when last download occurred.")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public DateTime DownloadDateTime
		{
			set {
			// Same order as the other setters: the server call first, then the rollback entry
			// under the DownloadDateTime id, which Undo maps back to this field, and only then the
			// field itself.
			if (_fieldDownloadDateTime.Equals(value))
			{
				return;
			}
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; nRetries++)
				{

					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						GetChannel().set_DownloadDateTime(OID, ParentId, ServerObjectId, value);
						RollbackManager.Set(_fieldDownloadDateTime, PropertyId.RecipeProductionInfo_DownloadDateTime, this);
						_fieldDownloadDateTime = value;
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("RecipeProductionInfo:System.DateTime DownloadDateTime: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				scope.Commit();

			}

			}

			get {
				return _fieldDownloadDateTime;
			}
		}

		/// <summary>
		/// Teach mode of the last download
				/// </summary>
		[Documentation("Teach mode of the last download")]
		[DefaultValue(RecipeDownloadTeachMode.TeachDuringProduction)]
		[Model(true)]
		public RecipeDownloadTeachMode LastDownloadTeachMode
		{
			set {
			// Enum equality is by underlying value, so assigning the current mode returns without
			// a transaction.
			if (_fieldLastDownloadTeachMode.Equals(value))
			{
				return;
			}
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; nRetries++)
				{

					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						// The channel takes the mode as its Int32 value, matching how LoadData
						// reads LastDownloadTeachMode_Int back; the rollback entry keeps the enum
						// value, which Undo casts back.
						GetChannel().set_LastDownloadTeachMode_Int(OID, ParentId, ServerObjectId, (Int32)value);
						RollbackManager.Set(_fieldLastDownloadTeachMode, PropertyId.RecipeProductionInfo_LastDownloadTeachMode, this);
						_fieldLastDownloadTeachMode = value;
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("RecipeProductionInfo:ProxyBizTypes.RecipeDownloadTeachMode LastDownloadTeachMode: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				scope.Commit();

			}

			}

			get {
				return _fieldLastDownloadTeachMode;
			}
		}

		/// <summary>
		/// Time stamp of the last successful run of the printer integrity check. 0.0 means not successful.
				/// </summary>
		[Documentation("Time stamp of the last successful run of the printer integrity check. 0.0 means not successful.")]
		[DefaultValue(0.0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public double LastPrinterIntegrityCheckTimeStamp
		{
			set {
			// Moving between 0.0 and any other value is an ordinary change here: it is sent to the
			// server and logged for rollback like any other double.
			if (_fieldLastPrinterIntegrityCheckTimeStamp.Equals(value))
			{
				return;
			}
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; nRetries++)
				{

					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						GetChannel().set_LastPrinterIntegrityCheckTimeStamp(OID, ParentId, ServerObjectId, (Double)value);
						RollbackManager.Set(_fieldLastPrinterIntegrityCheckTimeStamp, PropertyId.RecipeProductionInfo_LastPrinterIntegrityCheckTimeStamp, this);
						_fieldLastPrinterIntegrityCheckTimeStamp = value;
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("RecipeProductionInfo:double LastPrinterIntegrityCheckTimeStamp: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				scope.Commit();

			}

			}

			get {
				return _fieldLastPrinterIntegrityCheckTimeStamp;
			}
		}

		/// <summary>
		/// Date time of the last successful run of the printer integrity check.
				/// </summary>
		[Documentation("Date time of the last successful run of the printer integrity check.")]
		[DefaultValue(null)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public DateTime LastPrinterIntegrityCheckDateTime
		{
			set {
			if (_fieldLastPrinterIntegrityCheckDateTime.Equals(value))
			{
				return;
			}
			using (TransactionScope scope = new TransactionScope(SessionInstance))
			{

				for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; nRetries++)
				{

					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
							continue;
						}

						// The rollback entry holds the previous DateTime boxed as object; Undo
						// casts it back with a DateTime cast when reversing this property.
						GetChannel().set_LastPrinterIntegrityCheckDateTime(OID, ParentId, ServerObjectId, value);
						RollbackManager.Set(_fieldLastPrinterIntegrityCheckDateTime, PropertyId.RecipeProductionInfo_LastPrinterIntegrityCheckDateTime, this);
						_fieldLastPrinterIntegrityCheckDateTime = value;
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException cex)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
					}
					catch (SocketException sox)
					{

						ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("RecipeProductionInfo:System.DateTime LastPrinterIntegrityCheckDateTime: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}

				}

				scope.Commit();

			}

			}

			get {
				return _fieldLastPrinterIntegrityCheckDateTime;
			}
		}

#endregion Properties
        
#region Association Methods
		/// <summary>
		/// Overriden, called after an association is established between 
		/// this object and its parent.  Notifies the server of the association.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo.OnUpdatedAssociation()"); }

			// Sends the current _aid after an association change, using the same retry scheme as
			// the constructors; no TransactionScope is opened and no local field changes.
			for (int nRetries = 0; nRetries < SessionInstance.MaxNumberOfRetryAttempts; )
			{

				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetries);
						continue;
					}

					// The object's OID is passed first and ServerObjectId third. The association
					// id travels as Int32.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (Int32)_aid);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException cex)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, cex, SessionInstance);
				}
				catch (SocketException sox)
				{

					ReliableChannelHelper.HandleCommunicationError(ref nRetries, sox, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("RecipeProductionInfo.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}

			}

		}
#endregion Association Methods
        
		private Contracts.Service.Business.Objects.IRecipeProductionInfo GetChannel()
		{
			// The channel is looked up on every call by contract name and SessionInstance, so once
			// deserialization rebinds the session, later calls go through the new session.
			return Architecture.Objects.SessionManager.GetChannel<Contracts.Service.Business.Objects.IRecipeProductionInfo>("IRecipeProductionInfo", SessionInstance);
		}

		object IProxy.GetProxy()
		{
			// Returns whatever GetChannel resolves for the current session.
			return GetChannel();
		}
		
#region Notifications
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate) {
			// The association id is cast from the notification, and all handling is left to
			// OnCustomProcessCreateNotification.
			Proxy.Types.AssociationId aid = (Proxy.Types.AssociationId)notificationCreate.AID_Int;
			OnCustomProcessCreateNotification(notificationCreate);

		}

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid) {
			// Deletion handling is passed to the custom hook, and its result is returned
			// unchanged.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{

			// Each packet names one property by PropertyId_Int, and packets are applied in list
			// order.
			foreach(Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets) 
			{
				int nVersion = notificationUpdatePacket.Version;
				Proxy.Types.PropertyId propId = (Proxy.Types.PropertyId)notificationUpdatePacket.PropertyId_Int;
				switch (propId) {
					case Proxy.Types.PropertyId.RecipeProductionInfo_LastOptimizedTimeStamp:
						// Double and enum properties go through SetVersionAndUpdate with the
						// packet version; NewValue is unboxed, so it must hold a boxed double here
						// (or the enum or its underlying type for the teach mode), or the cast
						// throws InvalidCastException.
						SetVersionAndUpdate(Proxy.Types.PropertyId.RecipeProductionInfo_LastOptimizedTimeStamp, nVersion, ref _fieldLastOptimizedTimeStamp, (Double)notificationUpdatePacket.NewValue);
						break;

					case Proxy.Types.PropertyId.RecipeProductionInfo_LastOptimizedDateTime:
						// DateTime properties are read from DateTimeValue and assigned directly,
						// without the version passed to SetVersionAndUpdate, so the last packet
						// for one of them always wins.
						_fieldLastOptimizedDateTime = notificationUpdatePacket.DateTimeValue;
						break;

					case Proxy.Types.PropertyId.RecipeProductionInfo_DownloadDateTime:
						_fieldDownloadDateTime = notificationUpdatePacket.DateTimeValue;
						break;

					case Proxy.Types.PropertyId.RecipeProductionInfo_LastDownloadTeachMode:
						SetVersionAndUpdate(Proxy.Types.PropertyId.RecipeProductionInfo_LastDownloadTeachMode, nVersion, ref _fieldLastDownloadTeachMode, (RecipeDownloadTeachMode)notificationUpdatePacket.NewValue);
						break;

					case Proxy.Types.PropertyId.RecipeProductionInfo_LastPrinterIntegrityCheckTimeStamp:
						SetVersionAndUpdate(Proxy.Types.PropertyId.RecipeProductionInfo_LastPrinterIntegrityCheckTimeStamp, nVersion, ref _fieldLastPrinterIntegrityCheckTimeStamp, (Double)notificationUpdatePacket.NewValue);
						break;

					case Proxy.Types.PropertyId.RecipeProductionInfo_LastPrinterIntegrityCheckDateTime:
						_fieldLastPrinterIntegrityCheckDateTime = notificationUpdatePacket.DateTimeValue;
						break;

					default:
						// Property ids that this class does not handle go to the custom hook, one
						// packet at a time.
						OnCustomProcessUpdateNotification(notificationUpdatePacket);
						break;
				}
			}

		}
#endregion Notifications
        
		public override IObject FindObject(int nOid) {
			IObject objFound = null;
			// Wraps InternalFindObject with logging; the finally block logs found or not found
			// even when an exception is rethrown.
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo[{1}]:FindObject({0})", nOid, OID); }
			try {
				objFound = InternalFindObject(nOid);
				return objFound;
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (objFound != null){
					Logger.DoLog("RecipeProductionInfo[{2}].FindObject({0}) found object type: {1}", nOid, objFound.GetType().Name, OID);
				}
				else {
					Logger.DoLog("RecipeProductionInfo[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}
		}

		public override IObject FindObjectDeep(int nOid) {
			IObject objFound = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo[{1}]:FindObjectDeep({0})", nOid, OID); }
			try {
				objFound = InternalFindObjectDeep(nOid);
				return objFound;
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (objFound != null){
					Logger.DoLog("RecipeProductionInfo[{2}].FindObjectDeep({0}) found object type: {1}", nOid, objFound.GetType().Name, OID);
				}
				else {
					Logger.DoLog("RecipeProductionInfo[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects) {
            // The null check must come first, because the finally block below reads
            // dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID); }
			try {
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				Logger.DoLog("RecipeProductionInfo[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.",
								 bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects (System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects) {
			// childObjects is checked for null before InternalGetChildSubObjects adds to it.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			try {
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override IObject FindServerObject(int nServerObjectId) {
			IObject objFound = null;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo[{1}]:FindServerObject({0})", nServerObjectId, OID); }
			try {
				objFound = InternalFindServerObject(nServerObjectId);
				return objFound;
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				if (objFound != null){
					Logger.DoLog("RecipeProductionInfo[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, objFound.GetType().Name, OID);
				}
				else {
					Logger.DoLog("RecipeProductionInfo[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}
		}

		public override bool IsReferencedInHierarchy(int nOid) {
			bool bReferenced = false;
			if (Logger.IsDebugEnabled) { Logger.DoLog("Starting RecipeProductionInfo[{1}]:IsReferencedInHierarchy({0})", nOid, OID); }
			try {
				// The finally block logs bReferenced, which is still false if the call threw.
				bReferenced = InternalIsReferencedInHierarchy(nOid);
				return bReferenced;
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally {
				Logger.DoLog("RecipeProductionInfo[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bReferenced, OID);

			}
		}
		void IUndo.Undo(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback.UndoOperation operation)
		{
			// Only the first entry of the operation is used. The field takes the stored value and
			// the stored value takes the field's previous one, so the entry flips between two
			// states: field 5.0 and stored 2.0 become field 2.0 and stored 5.0, and a second Undo
			// with the same entry returns to 5.0.
			UndoProperty property = operation[0];
			PropertyId propId = property.Id;
			// Undo changes only the local field; no channel call is made here.
			object obj = property.Value;
			switch (propId)
			{
				case PropertyId.RecipeProductionInfo_LastOptimizedTimeStamp:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLastOptimizedTimeStamp + "] Orig Value = [" + obj + "].", "Undo");
					var nflastOptimizedTimeStamp = _fieldLastOptimizedTimeStamp;	
					_fieldLastOptimizedTimeStamp = (Double)obj;
					obj = nflastOptimizedTimeStamp;
					break;

				case PropertyId.RecipeProductionInfo_LastOptimizedDateTime:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLastOptimizedDateTime + "] Orig Value = [" + obj + "].", "Undo");
					var nflastOptimizedDateTime = _fieldLastOptimizedDateTime;	
					_fieldLastOptimizedDateTime = (DateTime)obj;
					obj = nflastOptimizedDateTime;
					break;

				case PropertyId.RecipeProductionInfo_DownloadDateTime:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldDownloadDateTime + "] Orig Value = [" + obj + "].", "Undo");
					var nfdownloadDateTime = _fieldDownloadDateTime;	
					_fieldDownloadDateTime = (DateTime)obj;
					obj = nfdownloadDateTime;
					break;

				case PropertyId.RecipeProductionInfo_LastDownloadTeachMode:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLastDownloadTeachMode + "] Orig Value = [" + obj + "].", "Undo");
					var nflastDownloadTeachMode = _fieldLastDownloadTeachMode;	
					_fieldLastDownloadTeachMode = (RecipeDownloadTeachMode)obj;
					obj = nflastDownloadTeachMode;
					break;

				case PropertyId.RecipeProductionInfo_LastPrinterIntegrityCheckTimeStamp:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLastPrinterIntegrityCheckTimeStamp + "] Orig Value = [" + obj + "].", "Undo");
					var nflastPrinterIntegrityCheckTimeStamp = _fieldLastPrinterIntegrityCheckTimeStamp;	
					_fieldLastPrinterIntegrityCheckTimeStamp = (Double)obj;
					obj = nflastPrinterIntegrityCheckTimeStamp;
					break;

				case PropertyId.RecipeProductionInfo_LastPrinterIntegrityCheckDateTime:
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldLastPrinterIntegrityCheckDateTime + "] Orig Value = [" + obj + "].", "Undo");
					var nflastPrinterIntegrityCheckDateTime = _fieldLastPrinterIntegrityCheckDateTime;	
					_fieldLastPrinterIntegrityCheckDateTime = (DateTime)obj;
					obj = nflastPrinterIntegrityCheckDateTime;
					break;

				default:
					// Property ids not handled above go to OnCustomUndo, whose return value is
					// written back to the entry below.
					obj = OnCustomUndo(propId, obj);
					break;
			}
			// Writing the previous value back is what makes the swap work; without it the entry
			// would keep the value that was just restored.
			property.Value = obj;
		}
		public override IObject InternalFindObject(int nOid) {
			try {
				// A match on this object's own OID ends the search; otherwise OnInternalFindObject
				// is asked, and its result, null included, is returned.
				if (OID == nOid) {
					return this;
				}
				IObject objFound = null;
				objFound = OnInternalFindObject(nOid);
				return objFound;
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override IObject InternalFindObjectDeep(int nOid) {
			try {
				IObject objFound = null;
				// The deep search checks this OID the same way before handing off to
				// OnInternalFindObjectDeep.
				if (OID == nOid) {
					return this;
				}
				objFound = OnInternalFindObjectDeep(nOid);
				return objFound;
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override IObject InternalFindServerObject(int nServerObjectId) {
			try {
				IObject objFound = null;
				// There is no check against this object: the server object id search is left
				// wholly to the hook.
				objFound = OnInternalFindServerObject(nServerObjectId);
				return objFound;
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<Architecture.BaseClasses.ServerObjectBase, int> dictServerObjects) {
			try {
				// The level is raised before the hook, so children see one more than the caller
				// passed: called with 2, the hook receives 3.
				nHierarchyLevel ++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildSubObjects(System.Collections.Generic.List<Architecture.Interfaces.IObject> childObjects) {
			try {
				// This object is added before the hook runs, so it appears in the list ahead of
				// anything the hook adds.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override bool InternalIsReferencedInHierarchy(int nOid) {
			try {
				// An OID equal to this object's own counts as referenced without asking the hook.
				if (OID == nOid) {
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex) {
				Logger.DoLog("RecipeProductionInfo.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
	}
}
