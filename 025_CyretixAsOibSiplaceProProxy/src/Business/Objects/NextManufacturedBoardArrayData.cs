/*
 * A client-side proxy for one server-held record: a board display path and the board side
 * produced, plus a board type that is read from the server on every access. Public constructors
 * create the record on the server through a channel and copy the returned data into local fields.
 * Internal constructors build the proxy from data or a notification delivered to a parent object.
 * Setters write to the server first, then log the old value with RollbackManager for IUndo.Undo,
 * then update the field. Remote calls repeat inside a retry loop driven by the session's alive
 * flag and a shared retry counter.
 */
using BoardSideProducedType = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.BoardSide;
using System;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using AssociationId = Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId;

using ObjectServerTypeType = Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectServerType;
using System.Collections.Generic;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Serializable and IDeserializationCallback together let a deserialized instance re-bind
	/// itself to a session and cache in OnDeserialization.
	/// </summary>
	[Serializable]
	public sealed class NextManufacturedBoardArrayData : NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Local copy of BoardDisplayPath; starts empty to match the DefaultValue attribute and is
		/// replaced by LoadData, the setter, update notifications and Undo.
		/// </summary>
		string _fieldBoardDisplayPath = "";
		/// <summary>
		/// Local copy of the board side; it travels to and from the server as an int
		/// (BoardSideProduced_Int) and is cast back to the enum here.
		/// </summary>
		BoardSideProducedType _fieldBoardSideProduced = BoardSideProducedType.Top;
        
		/// <summary>
		/// Creates a new server-side record seeded with the given values; this overload passes no
		/// session to the base, so it relies on whatever SessionInstance the base supplies.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedBoardArrayData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedBoardArrayData(string strBoardDisplayPath, BoardSideProducedType? objBoardSideProduced)
        {            
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData(strBoardDisplayPath,(DataContractBizTypes.BoardSide)(int)objBoardSideProduced)");
			}
			// Commit is reached only when the retry loop ends without throwing; an exception
			// rethrown inside the loop leaves the using block through Dispose without Commit.
			using ( var transactionScope = new TransactionScope(SessionInstance) )
			{
				// The counter is passed by ref to ReliableChannelHelper, which can advance it; the
				// loop ends once it reaches MaxNumberOfRetryAttempts, so with a maximum of 0 the
				// body never runs and no server record is created.
				var nRetryIteration = 0;
				while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                {
					try
                    {
						// A service marked dead is probed before any call unless the session is
						// still initializing; continue re-tests the loop condition with the
						// counter the helper may have advanced.
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						// Transfer object sent to the server; any field not assigned below keeps
						// the transfer type's own default.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData objNextManufacturedBoardArrayData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData();	
											
						// A null path is not copied, so the transfer object's default is sent
						// instead of null.
						if( strBoardDisplayPath != null )
						{
							objNextManufacturedBoardArrayData.BoardDisplayPath = strBoardDisplayPath;		
						}
						// A null side is likewise left out; a given side is sent as its int value.
						if ( objBoardSideProduced.HasValue )
						{
							objNextManufacturedBoardArrayData.BoardSideProduced_Int = (int)objBoardSideProduced.Value;
						}
				
						// The server creates the record and returns its data, which LoadData
						// copies into this proxy, including the OID that later calls use.
						LoadData( GetChannel().CreateWithInitialData( objNextManufacturedBoardArrayData ) );				
	
						// Marking the service alive after a successful call lets later calls skip
						// the ForceCheckAlive probe.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						// Communication and socket failures go to the helper with the counter and
						// the loop tries again; every other exception type is logged and rethrown
						// at once.
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData(string strBoardDisplayPath,ProxyBizTypes.BoardSide? objBoardSideProduced): Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}

				// Commits the session transaction opened above once creation is finished.
				transactionScope.Commit();
			}
        }
        
        /// <summary>
        /// Same create-and-load sequence as the obsolete overload, but the caller's session is
        /// handed to the base constructor first.
        /// </summary>
        public NextManufacturedBoardArrayData(string strBoardDisplayPath, BoardSideProducedType? objBoardSideProduced, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base (session)
        {
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData(strBoardDisplayPath,(DataContractBizTypes.BoardSide)(int)objBoardSideProduced)");
			}
			using ( var transactionScope = new TransactionScope(SessionInstance) )
			{
				var nRetryIteration = 0;
				while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                {
					try
                    {
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData objNextManufacturedBoardArrayData = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData();	
											
						if( strBoardDisplayPath != null )
						{
							objNextManufacturedBoardArrayData.BoardDisplayPath = strBoardDisplayPath;		
						}
						if ( objBoardSideProduced.HasValue )
						{
							objNextManufacturedBoardArrayData.BoardSideProduced_Int = (int)objBoardSideProduced.Value;
						}
				
						LoadData( GetChannel().CreateWithInitialData( objNextManufacturedBoardArrayData ) );				
	
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData(string strBoardDisplayPath,ProxyBizTypes.BoardSide? objBoardSideProduced, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}

				transactionScope.Commit();
			}
        }
                
        /// <summary>
        /// Runs after binary deserialization, when no constructor has run, so the session must be
        /// attached before the cache can be used.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(System.Object sender)
        {
            SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Only resource objects go into the static non-server cache, and only when a session
			// was actually attached.
			if (_session != null && IsResourceObject)
			{
				// ReSharper disable once PossibleNullReferenceException
				_session.ObjectCache.AddStaticNonServer(OID, this); 
			}

			// Parent links are restored last, after the session and cache registration are in
			// place.
			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Creates a server record with server-side defaults; unlike the initial-data constructors,
		/// no TransactionScope wraps this call.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use NextManufacturedBoardArrayData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public NextManufacturedBoardArrayData()
        {            
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData()");
			}
			{
				var nRetryIteration = 0;
				while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                {
					try
                    {
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						// Create takes no initial values, so both fields come from what the server
						// returns.
						LoadData( GetChannel().Create() );	

						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData(): Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}

			}
        }
        
        /// <summary>
        /// Session-aware form of the default-value constructor; the session is handed to the base
        /// before the retry loop.
        /// </summary>
        public NextManufacturedBoardArrayData(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base (session)
        {
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData()");
			}
			{
				var nRetryIteration = 0;
				while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                {
					try
                    {
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						LoadData( GetChannel().Create() );	

						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}

			}
        }
        
		/// <summary>
		/// Wraps data a parent already fetched; order matters: the parent is set first, LoadData
		/// then fills the fields, and only then is the object registered in the parent's sub-object
		/// cache.
		/// </summary>
		internal NextManufacturedBoardArrayData( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData data, IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base (session)
        {
			SetParent(parent,true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
			
        }

		/// <summary>
		/// Like the previous constructor but also keeps an association id, which
		/// OnUpdatedAssociation later sends to the server.
		/// </summary>
		internal NextManufacturedBoardArrayData( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData data, IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base (session)
        {
			SetParent(parent);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);

        }

        /// <summary>
        /// Built from a create notification, which carries no transfer object; the type is set
        /// explicitly and the fields are filled only from an embedded update notification.
        /// </summary>
        internal NextManufacturedBoardArrayData( IObject parent, NotificationCreateSubObject notificationCreate, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base (session, notificationCreate)
        {
			SetParent(parent);
			UpdateObjectType(ObjectType.NextManufacturedBoardArrayData);
			// Without an embedded update the fields keep their initial values, yet the object is
			// still marked loaded below.
			if( notificationCreate.NotificationUpdate != null )
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);

        }

		/// <summary>
		/// Association-only construction with no data: fields stay at their initializer defaults
		/// ("" and Top) and the object counts as loaded.
		/// </summary>
		internal NextManufacturedBoardArrayData( IObject parent, AssociationId aid, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session session)
			: base (session)
        {
			SetParent(parent);
			UpdateObjectType(ObjectType.NextManufacturedBoardArrayData);
			_aid = aid;
			IsLoaded = true;			
			AddToServerObjectSubObjectCache(parent);

        }

		/// <summary>
		/// Entry point used through the base type; data of any other type fails the cast and is
		/// ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			var serverData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData;
			if( serverData != null )
			{
				LoadData( serverData );
			}
		}
        
		/// <summary>
		/// Copies server data into this proxy under LockObject, so concurrent loads and reloads run
		/// one at a time.
		/// </summary>
		internal void LoadData( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NextManufacturedBoardArrayData data)
        {
			lock (LockObject)
			{
				// A resource object that is already loaded is never overwritten, so Reload leaves
				// such objects unchanged.
				if (IsLoaded && IsResourceObject) return;
				Logger.DoLog("Loading NextManufacturedBoardArrayData with OID: {0}", data.OID);

				// IsLoaded stays false while loading; if a step below throws, the object remains
				// marked as not loaded.
				IsLoaded = false;
            	#region Remap oids
            	// Negative OIDs are looked up in the session's MapOids and replaced with the
            	// mapped id; e.g. -5 with a map entry -5→1200 becomes 1200, while a negative id
            	// missing from the map is kept as is. The passed data object itself is changed.
            	if (data.OID < 0)
            	{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
            		{
            			data.OID = SessionInstance.MapOids[data.OID];
            		}
				}
            	#endregion
            	SetOid(data.OID);

			// Field values are copied straight from the transfer object; the int side is cast to
			// the enum without a range check.
			_fieldBoardDisplayPath = data.BoardDisplayPath;
					_fieldBoardSideProduced = (BoardSideProducedType)data.BoardSideProduced_Int;

				// Registered under the final OID before the base load runs.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

				base.LoadData(data);

				// Resource objects are also kept in the static non-server cache, the same cache
				// OnDeserialization fills.
				if (IsResourceObject)
				{
					// ReSharper disable once PossibleNullReferenceException
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}

				// The type, the completion hook and then the loaded flag are set last, so hooks
				// see a fully copied object that is not yet marked loaded.
				UpdateObjectType(ObjectType.NextManufacturedBoardArrayData);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
        
				
		#region IObjectProxy

		/// <summary>
		/// Fetches current data by OID, ParentId and ServerObjectId and passes it through LoadData,
		/// so the early return there applies.
		/// </summary>
		public override void Reload()
		{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData.Reload()");
			}
			int nRetryIteration = 0;
			while(nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
						continue;
					}

					var data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					this.LoadData(data);

					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch( CommunicationException exception )
				{
					ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
				}
				catch(SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("NextManufacturedBoardArrayData.Reload(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}			
		}
		#endregion 
		
		#region Attributes
		
		/// <summary>
		/// Display path of the board in the board array on the first conveyor to be produced next.
		/// </summary>
		[Documentation("Display path of the board in the board array on the first conveyor to be produced next.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		
		
		[DefaultValue("")]
		[RangeValue(200)]
		public string BoardDisplayPath
		{
			
			// Returns the cached value without a server call.
			get
			{
				return _fieldBoardDisplayPath;
			}			
			set
			{
			
				// string.Equals is ordinal and null-safe; an unchanged value skips the server
				// round trip and adds no rollback entry.
				if( string.Equals(_fieldBoardDisplayPath, value) )
				{
					return;
				}
				
				using ( var transactionScope = new TransactionScope(SessionInstance) )
				{
					var nRetryIteration = 0;
					while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                    {
					try
                    {
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						// The server is written first; if this throws, the old value is not
						// recorded and the local field keeps its value.
						GetChannel().set_BoardDisplayPath(OID, ParentId, ServerObjectId, value);
						// The old value is handed to RollbackManager before it is overwritten;
						// IUndo.Undo receives it back later.
						RollbackManager.Set( _fieldBoardDisplayPath, PropertyId.NextManufacturedBoardArrayData_BoardDisplayPath, this );	
							
						_fieldBoardDisplayPath = value;
	
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData:string BoardDisplayPath: Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}

				// Commits the transaction only after the server write and local update succeeded.
				transactionScope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Boardside of the board in the board array on the first conveyor to be produced next.
		/// </summary>
		[Documentation("Boardside of the board in the board array on the first conveyor to be produced next.")]
		[Model(true)]
		
		[DefaultValue(BoardSideProducedType.Top)]
		public BoardSideProducedType BoardSideProduced
		{
			
			get
			{
				// Returns the cached side without a server call.
				return _fieldBoardSideProduced;
			}			
			set
			{
			
				// An unchanged side skips the server call and the rollback entry.
				if( _fieldBoardSideProduced.Equals(value) )
				{
					return;
				}
				
				using ( var transactionScope = new TransactionScope(SessionInstance) )
				{
					var nRetryIteration = 0;
					while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                    {
					try
                    {
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						// The enum goes over the wire as its int value, matching how LoadData
						// reads it back.
						GetChannel().set_BoardSideProduced_Int(OID, ParentId, ServerObjectId, (int)value);
						// Records the previous side for rollback before the field changes.
						RollbackManager.Set( _fieldBoardSideProduced, PropertyId.NextManufacturedBoardArrayData_BoardSideProduced, this );	
							
						_fieldBoardSideProduced = value;
	
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData:ProxyBizTypes.BoardSide BoardSideProduced: Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}

				transactionScope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Not cached locally and marked Model(false); each get and set goes to the server.
		/// </summary>
		[Model(false)]
		
		public ObjectServerTypeType TypeOfBoard
		{
			
			get
			{
				// If the loop ends without a successful call, the getter returns this default
				// instead of a server value.
				var returnValue = default(ObjectServerTypeType);
				var nRetryIteration = 0;
				while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                {
					try
                    {
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						// The server returns an int, which is cast to the enum here.
						returnValue = (ObjectServerTypeType)GetChannel().get_TypeOfBoard_Int(OID, ParentId, ServerObjectId);	
	
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData:Proxy.Types.ObjectServerType TypeOfBoard: Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}
				return returnValue;
			}			
			set
			{
			
				// Unlike the other setters, there is no equality check and no rollback entry, so
				// Undo cannot restore this value.
				using ( var transactionScope = new TransactionScope(SessionInstance) )
				{
					var nRetryIteration = 0;
					while( nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts )
                    {
					try
                    {
						if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
                        {
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
							continue;
						}
				
						GetChannel().set_TypeOfBoard_Int(OID, ParentId, ServerObjectId, (int)value);
	
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch( CommunicationException exception )
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch(SocketException exception)
					{
						ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
					}
					catch( Exception exception )
					{
						Logger.DoLog( "NextManufacturedBoardArrayData:Proxy.Types.ObjectServerType TypeOfBoard: Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}

				transactionScope.Commit();
				}
			}
		}
		#endregion Attributes
		
        #region Association Functions
        
        /// <summary>
        /// Sends the stored association id to the server as an int, inside the same retry loop as
        /// the other remote calls.
        /// </summary>
        protected override void OnUpdatedAssociation()
    	{
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData.OnUpdatedAssociation()");
			}
			int nRetryIteration = 0;
			while(nRetryIteration < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if( ! SessionInstance.IsServiceAlive && ! SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryIteration );
						continue;
					}
					
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch( CommunicationException exception )
				{
					ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
				}
				catch(SocketException exception)
				{
					ReliableChannelHelper.HandleCommunicationError( ref nRetryIteration, exception, SessionInstance);
				}
				catch(Exception exception)
				{
					Logger.DoLog("NextManufacturedBoardArrayData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
				}
			}
    	}
    	#endregion

        /// <summary>
        /// Looks up the channel by interface name for this session on each call rather than keeping
        /// one in a field.
        /// </summary>
        private INextManufacturedBoardArrayData GetChannel()
		{
			return SessionManager.GetChannel<INextManufacturedBoardArrayData>("INextManufacturedBoardArrayData", SessionInstance);
		}

		/// <summary>
		/// Exposes the same channel that this class's remote calls use.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Create notifications are handed to the custom hook unchanged.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			OnCustomProcessCreateNotification(notificationCreate);
		}

		/// <summary>
		/// Returns the custom hook's answer about whether the deleted sub-object was handled.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
		#region Update properties notifications
		/// <summary>
		/// Each packet is applied separately; its version goes to SetVersionAndUpdate with the
		/// matching field by ref, and unknown property ids go to the custom hook.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
            foreach (var packet in notificationUpdate.Packets)
			{
				var version = packet.Version;

				switch((PropertyId) packet.PropertyId_Int )
				{
					case PropertyId.NextManufacturedBoardArrayData_BoardDisplayPath:
                        SetVersionAndUpdate(PropertyId.NextManufacturedBoardArrayData_BoardDisplayPath, version, ref _fieldBoardDisplayPath, (string)packet.NewValue);
						break;
					case PropertyId.NextManufacturedBoardArrayData_BoardSideProduced:
                        // NewValue is cast straight to the enum, so the packet must hold a value
                        // that unboxes to BoardSideProducedType.
                        SetVersionAndUpdate(PropertyId.NextManufacturedBoardArrayData_BoardSideProduced, version, ref _fieldBoardSideProduced, (BoardSideProducedType)packet.NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(packet);
						break;				
				}
			}
		}
		#endregion
		
		#region IObject

		/// <summary>
		/// Adds logging around InternalFindObject; if that throws, returnvalue is still null, so
		/// the finally block logs "did not find" before the exception propagates.
		/// </summary>
		public override IObject FindObject(int nOid)
        {
			IObject returnvalue = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog ("Starting NextManufacturedBoardArrayData[{1}]:FindObject({0})", nOid, OID);
			}
			try {
				returnvalue = InternalFindObject (nOid);
			} catch (Exception exception) {
					Logger.DoLog("NextManufacturedBoardArrayData.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			} finally {
				if (returnvalue != null) {
					Logger.DoLog ("NextManufacturedBoardArrayData[{2}].FindObject({0}) found object type: {1}", nOid, returnvalue.GetType ().Name, OID);
				} else {
					Logger.DoLog ("NextManufacturedBoardArrayData[{1}].FindObject({0}) did not find Object", nOid, OID);
				}
			}

			return returnvalue;
		}

		/// <summary>
		/// Deep-search counterpart of FindObject with the same logging and rethrow pattern.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject returnvalue = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog ("Starting NextManufacturedBoardArrayData[{1}]:FindObjectDeep({0})", nOid, OID);
			}
			try {
				returnvalue = InternalFindObjectDeep (nOid);
			} catch (Exception exception) {
					Logger.DoLog("NextManufacturedBoardArrayData.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			} finally {
				if (returnvalue != null) {
					Logger.DoLog ("NextManufacturedBoardArrayData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnvalue.GetType ().Name, OID);
				} else {
					Logger.DoLog ("NextManufacturedBoardArrayData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
				}
			}

			return returnvalue;
		}

		/// <summary>
		/// A null dictionary is rejected before any logging; the finally log reports the
		/// dictionary's count, which includes entries already there before the call.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			}
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
			finally
			{
				Logger.DoLog("NextManufacturedBoardArrayData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
			
		}

		/// <summary>
		/// Null is rejected up front; the list is filled in place by InternalGetChildSubObjects.
		/// </summary>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
		}

		/// <summary>
		/// Searches by server object id rather than OID, with the same logging pattern as
		/// FindObject.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject returnvalue = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog ("Starting NextManufacturedBoardArrayData[{1}]:FindServerObject({0})", nServerObjectId, OID);
			}
			try {
				returnvalue = InternalFindServerObject (nServerObjectId);
			} catch (Exception exception) {
					Logger.DoLog("NextManufacturedBoardArrayData.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			} finally {
				if (returnvalue != null) {
					Logger.DoLog ("NextManufacturedBoardArrayData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnvalue.GetType ().Name, OID);
				} else {
					Logger.DoLog ("NextManufacturedBoardArrayData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
				}
			}

			return returnvalue;
		}

		/// <summary>
		/// The finally log runs even when the search throws, then reporting false.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			var returnvalue = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting NextManufacturedBoardArrayData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			}
			try
			{
				returnvalue = InternalIsReferencedInHierarchy(nOid);
			}
			catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
			finally
			{
				Logger.DoLog("NextManufacturedBoardArrayData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnvalue, OID);
			}

			return returnvalue;
		}

		#endregion IObject

		#region IUndo

        /// <summary>
        /// Only the first action in the operation is used; current and stored values are swapped,
        /// so a second Undo redoes the change.
        /// </summary>
        void IUndo.Undo(UndoOperation operation)
        {
        	var undoAction = operation[0];
        	var propertyId = undoAction.Id;
        	var obsoleteValue = undoAction.Value;

        	switch (propertyId)
        	{
				case PropertyId.NextManufacturedBoardArrayData_BoardDisplayPath:
				{
					// Example: a path changed from "A" to "B" stored "A"; Undo sets the field to
					// "A" and the action value to "B", and running it again sets "B" back. Only
					// the local field changes; no server call is made.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoardDisplayPath + "] Orig Value = [" + obsoleteValue + "].", "Undo");
					var tempValue = _fieldBoardDisplayPath;
					_fieldBoardDisplayPath = (string)obsoleteValue;
					obsoleteValue = tempValue;
					break;
				}
				case PropertyId.NextManufacturedBoardArrayData_BoardSideProduced:
				{
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldBoardSideProduced + "] Orig Value = [" + obsoleteValue + "].", "Undo");
					var tempValue = _fieldBoardSideProduced;
					_fieldBoardSideProduced = (BoardSideProducedType)obsoleteValue;
					obsoleteValue = tempValue;
					break;
				}
				// Other property ids go to the custom hook, whose return value becomes the
				// action's new stored value.
				default:
				{
					obsoleteValue = OnCustomUndo(propertyId, obsoleteValue);
					break;
				}
			}
        	// Writing back the swapped value is what allows the same action to reverse itself.
        	undoAction.Value = obsoleteValue;
		}

		#endregion

		/// <summary>
		/// Matches this object's own OID first and only then asks the hook, which returns null when
		/// nothing matches.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				if( OID == nOid)
				{
					return this;
				}
				IObject returnValue = null;
			
				returnValue = OnInternalFindObject(nOid);
		
				return returnValue;
			}
			catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
		}

		/// <summary>
		/// Same self-check as InternalFindObject, followed by the deep-search hook.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject returnValue = null;
				if( OID == nOid)
				{
					return this;
				}
				returnValue = OnInternalFindObjectDeep(nOid);

				return returnValue;
			}
			catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
		}

		/// <summary>
		/// This object is not matched by server object id itself; only the hook is asked.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject returnValue = null;
	
				returnValue = OnInternalFindServerObject(nServerObjectId);
		
				return returnValue;
			}
		catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
		
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised before the hook, so a call at level 2 hands level 3 to the
				// hook; the caller's own value is unchanged because the int is passed by value.
				nHierarchyLevel++;
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
		catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
		}

		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// Adds this object before any descendants the hook appends, so a parent comes
				// ahead of its sub-objects in the list.
				childObjects.Add(this);
				OnInternalGetChildSubObjects(childObjects);
			}
		catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
		}

		/// <summary>
		/// True at once when the OID matches this object; otherwise the hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				if(OID == nOid)
				{
					return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
		catch(Exception exception)
			{
					Logger.DoLog("NextManufacturedBoardArrayData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
					throw;
			}
		}

		
	}
}
