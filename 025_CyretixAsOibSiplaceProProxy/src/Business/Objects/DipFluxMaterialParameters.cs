/*
 * Client-side proxy for a dip flux material parameter object held by a remote service. It keeps
 * two millisecond timing values locally and mirrors them from the service. Constructors either
 * create the object on the server and load the returned data, or wrap data or notifications
 * already received for a parent. Setters for the cached values call the server first, then record
 * the old value with RollbackManager, and only then change the field; IUndo.Undo swaps a recorded
 * value back in. Every remote call runs in the same retry loop around GetChannel(), driven by
 * SessionInstance's alive flag and attempt counter.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Diagnostics;
	using System.Collections.Generic;
	using System.Runtime.Serialization;
	using System.ServiceModel;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using System.ComponentModel;
	using System.Net.Sockets;
	using syscoll = System.Collections;
	using sysnotify = System.Collections.Specialized;
	using sysserm = System.Runtime.Serialization;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
	using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
	using DipFluxMaterialParametersData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.DipFluxMaterialParameters;
	using ContractObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;

	[Serializable]
	
	public sealed partial class DipFluxMaterialParameters : NonServerObjectBase, IProxy, IUndo, IDeserializationCallback
	{
		#region Private Members
			/// <summary>
			/// Starts at the DefaultValue(900000) given on CicatrizationTime; LoadData, update
			/// notifications and Undo overwrite it.
			/// </summary>
			private int _fieldCicatrizationTime = 900000;
			/// <summary>
			/// Starts at the DefaultValue(120000) given on CuringTime; it changes through the same
			/// paths as the field above.
			/// </summary>
			private int _fieldCuringTime = 120000;
		#endregion

		#region Constructors/Destructors

		/// <summary>
		/// Creates the object on the server with optional initial values, using the session the
		/// base class picks when none is passed. The creation runs inside a TransactionScope on
		/// that session, and Commit is reached only if the retry loop ends without an exception
		/// escaping.
		/// </summary>
		[Obsolete( "This constructor only works when connecting to one SPI adapter. Please use DipFluxMaterialParameters(ProxyArch.Session session) if you are connecting to more than one adapter." )]		
		public DipFluxMaterialParameters( int? nCicatrizationTime,
																int? nCuringTime ) 
		{
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters(nCicatrizationTime,nCuringTime)" );

			using ( TransactionScope tran = new TransactionScope(SessionInstance) )
			{
				// The loop header has no increment. nAttempt changes only through the ref argument
				// of the ReliableChannelHelper calls, so those helpers decide how many passes are
				// made, and a successful call leaves by break.
				for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						// If the service is marked not alive, the channel is not called;
						// ForceCheckAlive probes it and continue re-tests the flag. While the
						// session is initializing, the call is attempted even when the flag is
						// false.
						if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
							continue;
						}

						DipFluxMaterialParametersData data = new DipFluxMaterialParametersData();

						// A null argument leaves that field as the new data object has it. For
						// example, (null, 5000) sends only CuringTime = 5000.
						if (nCicatrizationTime != null)
						{
							data.CicatrizationTime = nCicatrizationTime.Value;
						}
						if (nCuringTime != null)
						{
							data.CuringTime = nCuringTime.Value;
						}
							
						// The object returned by the server, not the arguments, is loaded, so the
						// OID and any value the server changed end up in the local fields.
						LoadData(GetChannel().CreateWithInitialData( data ));

						// A successful call sets the shared alive flag, so later loops on this
						// session skip the ForceCheckAlive branch.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch ( CommunicationException ex )
					{
						// Communication and socket failures are handed to the helper with nAttempt
						// by ref, and the loop then tries again under whatever count the helper
						// leaves.
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( SocketException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( Exception ex )
					{
						// Any other exception is logged and rethrown, which leaves the using block
						// without reaching tran.Commit().
						Logger.DoLog( "DipFluxMaterialParameters(int? nCicatrizationTime,int? nCuringTime): Got exception!", Logger.LogLevel.Error, ex  );
						throw;
					}
				}
				// Reached whenever the loop finishes without throwing.
				tran.Commit ();	
			}
		}

		/// <summary>
		/// Same creation flow as the obsolete overload, but base(session) binds SessionInstance to
		/// the passed session. All channel calls, caches and the transaction therefore use that
		/// session.
		/// </summary>
		public DipFluxMaterialParameters( int? nCicatrizationTime,
																int? nCuringTime, 
																Session session ) : base(session)
		{
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters(nCicatrizationTime,nCuringTime)" );

			using ( TransactionScope tran = new TransactionScope(SessionInstance) )
			{
				for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
							continue;
						}

						DipFluxMaterialParametersData data = new DipFluxMaterialParametersData();

						if (nCicatrizationTime != null)
						{
							data.CicatrizationTime = nCicatrizationTime.Value;
						}
						if (nCuringTime != null)
						{
							data.CuringTime = nCuringTime.Value;
						}
							
						LoadData(GetChannel().CreateWithInitialData( data ));

						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch ( CommunicationException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( SocketException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( Exception ex )
					{
						Logger.DoLog( "DipFluxMaterialParameters(int? nCicatrizationTime,int? nCuringTime, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex  );
						throw;
					}
				}
				tran.Commit ();	
			}
		}

		/// <summary>
		/// After binary deserialization, the object binds to
		/// Session.InitializingSessionForDeserialization. Only resource objects are put in that
		/// session's static non-server cache, and only when a session was set. Parent links are
		/// restored last.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(Session.InitializingSessionForDeserialization);

			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer( OID, this );
			}

			SetParentsAfterDeserialization();
		}

		/// <summary>
		/// Creates the object on the server with its own defaults through Create(). Unlike the
		/// overloads taking values, no TransactionScope wraps this call.
		/// </summary>
		[Obsolete( "This constructor only works when connecting to one SPI adapter. Please use DipFluxMaterialParameters(ProxyArch.Session session) if you are connecting to more than one adapter." )]		
		public DipFluxMaterialParameters() 
		{
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters()" );

			for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
						continue;
					}

					// Create data object on server through a Service Interface Method
					LoadData( GetChannel().  Create() );

					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch ( CommunicationException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( SocketException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "DipFluxMaterialParameters(): Got exception!", Logger.LogLevel.Error, ex  );
					throw;
				}
			}
		}

		/// <summary>
		/// Session-bound form of the default-value creation above; it uses the same retry loop with
		/// no TransactionScope.
		/// </summary>
		public DipFluxMaterialParameters( Session session ) : base(session) 
		{
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters()" );

			for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
						continue;
					}

					// Create data object on server through a Service Interface Method
					LoadData( GetChannel().  Create() );

					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch ( CommunicationException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( SocketException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "DipFluxMaterialParameters(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex  );
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps data already received from the server as a child of parent, with no remote call.
		/// It passes true to SetParent, whereas the overloads taking an AssociationId or a
		/// notification pass false.
		/// </summary>
		internal DipFluxMaterialParameters( DipFluxMaterialParametersData data, 
																		IObject parent,
																		Session session ) : base(session) 
		{
			SetParent( parent, true );
			LoadData( data );
			AddToServerObjectSubObjectCache( parent );
		}

		/// <summary>
		/// Like the overload above, but it stores the association id after loading;
		/// OnUpdatedAssociation later sends this id to the server.
		/// </summary>
		internal DipFluxMaterialParameters( DipFluxMaterialParametersData data, 
																		IObject parent,
																		AssociationId aid,
																		Session session ) : base(session)
		{
			SetParent( parent, false );
			LoadData( data );
			_aid = aid;
			AddToServerObjectSubObjectCache( parent );
		}


		/// <summary>
		/// Builds the object from a server create notification. The base class receives the
		/// notification, and any attached update packets are applied through
		/// ProcessUpdateNotification before IsLoaded is set.
		/// </summary>
		internal DipFluxMaterialParameters( IObject parent,
																		NotificationCreateSubObject notificationCreate,
																		Session session ) : base(session, notificationCreate) 
		{
			SetParent(  parent, false );
			UpdateObjectType(ObjectType.DipFluxMaterialParameters);

			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification( notificationCreate.NotificationUpdate);
			}
			IsLoaded = true;

			AddToServerObjectSubObjectCache( parent );
		}


		/// <summary>
		/// Builds an object with no data, so both fields keep their defaults. IsLoaded is true, yet
		/// a later LoadData still applies unless IsResourceObject is set, because of its first
		/// check.
		/// </summary>
		internal DipFluxMaterialParameters( IObject parent,
																		AssociationId aid,
																		Session session ) : base(session) 
		{
			SetParent( parent, false );
			UpdateObjectType(ObjectType.DipFluxMaterialParameters);
			_aid = aid;

			IsLoaded = true;

			AddToServerObjectSubObjectCache( parent );
		}

		#endregion

		#region OnDataLoad Methods

		/// <summary>
		/// Data of another contract type makes the as-cast yield null, and it is ignored without
		/// error.
		/// </summary>
		internal override void LoadDataFromBase( ContractObjectBase data )
		{
			DipFluxMaterialParametersData newData = data as DipFluxMaterialParametersData;
			if (newData != null)
			{
				LoadData( newData );
			}
		}

		/// <summary>
		/// Copies server data into this object under LockObject, so loads from constructors, Reload
		/// and LoadDataFromBase do not interleave on one instance.
		/// </summary>
		internal void LoadData( DipFluxMaterialParametersData data )
		{
			lock( LockObject )
			{
				// A resource object is loaded once; later loads, including those from Reload,
				// return here and leave its fields unchanged.
				if (IsLoaded && IsResourceObject ) return;

				Logger.DoLog( "Loading DipFluxMaterialParameters with OID: {0}", data.OID);

				// IsLoaded stays false for the whole load and becomes true only at the end. If any
				// step throws, the object is left marked as not loaded.
				IsLoaded = false;

				// A negative OID that appears in MapOids is replaced by its mapped id, and this
				// also modifies the data object itself. For example, OID -5 with MapOids[-5] =
				// 1234 becomes 1234. A negative OID that is not in the map is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				// The OID is set before the cache calls below, because those calls register this
				// object under OID.
				SetOid( data.OID );

				_fieldCicatrizationTime = data.CicatrizationTime;
				_fieldCuringTime = data.CuringTime;
				SessionInstance.ObjectCache.AddNonServerNewlyCreated( OID, this );

				base.LoadData( data );
				
				// Resource objects are also registered in the static non-server cache, the same
				// cache OnDeserialization fills.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer( OID, this );
				}
				UpdateObjectType(ObjectType.DipFluxMaterialParameters);
				OnLoadDataComplete( data );
				IsLoaded = true;
			}
		}

		#endregion

		#region Model Methods

		/// <summary>
		/// Fetches the current data by OID, ParentId and ServerObjectId and loads it through
		/// LoadData. For a resource object that is already loaded, LoadData returns early, so the
		/// fetched values are not applied.
		/// </summary>
		public override void Reload() 
		{
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters.Reload()" );

			for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
						continue;
					}

					DipFluxMaterialParametersData data = GetChannel().  Reload( OID, ParentId, ServerObjectId );
					LoadData( data );

					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch ( CommunicationException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( SocketException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "DipFluxMaterialParameters.Reload(): Got exception!", Logger.LogLevel.Error, ex  );
					throw;
				}
			}

		}

		#endregion

		#region Model Properties

		/// <summary>
			/// Time,in [milliseconds], which specifies when the dip flux surface needs to be processed (refreshed) by the dipping device. 
			/// </summary>
		[RangeValue( 1, 86400000 )]
		[Documentation( "Time,in [milliseconds], which specifies when the dip flux surface needs to be processed (refreshed) by the dipping device." )]
		[DefaultValue(900000)]
		[Model( true )]
		[PropertyStereoType( PropertyType.Primitive )]
		public int CicatrizationTime
		{
			get
			{		
				return _fieldCicatrizationTime;
			}
			// Setting the value it already holds returns at once, with no server call and no
			// rollback record.
			set
			{
				if (_fieldCicatrizationTime.Equals(value))
					return;

				using ( TransactionScope tran = new TransactionScope(SessionInstance) )
				{
					for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
								continue;
							}

							// The server is updated first. If this call throws, neither the
							// rollback record nor the local field changes.
							GetChannel().  set_CicatrizationTime( OID, ParentId, ServerObjectId, value );
							// The old value is recorded before it is overwritten; IUndo.Undo
							// receives it later under this PropertyId.
							RollbackManager.Set( _fieldCicatrizationTime, PropertyId.DipFluxMaterialParameters_CicatrizationTime, this );
							_fieldCicatrizationTime = value;

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch ( CommunicationException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( SocketException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( Exception ex )
						{
							Logger.DoLog( "DipFluxMaterialParameters:int CicatrizationTime: Got exception!", Logger.LogLevel.Error, ex  );
							throw;
						}
					}
					tran.Commit ();	
				}
			}
		}

		/// <summary>
			/// The curing time defines the period of time in [milliseconds], in which a component has to be placed on the board, starting with the moment when a component is dipped in the flux. 
			/// </summary>
		[RangeValue( 1, 86400000 )]
		[Documentation( "The curing time defines the period of time in [milliseconds], in which a component has to be placed on the board, starting with the moment when a component is dipped in the flux." )]
		[DefaultValue(120000)]
		[Model( true )]
		[PropertyStereoType( PropertyType.Primitive )]
		public int CuringTime
		{
			get
			{		
				return _fieldCuringTime;
			}
			// Same order as the CicatrizationTime setter: equal values return at once, otherwise
			// the server call comes first, then the rollback record, then the field.
			set
			{
				if (_fieldCuringTime.Equals(value))
					return;

				using ( TransactionScope tran = new TransactionScope(SessionInstance) )
				{
					for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
								continue;
							}

							GetChannel().  set_CuringTime( OID, ParentId, ServerObjectId, value );
							RollbackManager.Set( _fieldCuringTime, PropertyId.DipFluxMaterialParameters_CuringTime, this );
							_fieldCuringTime = value;

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch ( CommunicationException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( SocketException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( Exception ex )
						{
							Logger.DoLog( "DipFluxMaterialParameters:int CuringTime: Got exception!", Logger.LogLevel.Error, ex  );
							throw;
						}
					}
					tran.Commit ();	
				}
			}
		}

		/// <summary>
			/// Time,in [seconds], which specifies when the dip flux surface needs to be processed (refreshed) by the dipping device. 
			/// </summary>
		[RangeValue( 1, 86400 )]
		[Documentation( "Time,in [seconds], which specifies when the dip flux surface needs to be processed (refreshed) by the dipping device." )]
		[DefaultValue(900)]
		[Model( false )]
		[PropertyStereoType( PropertyType.Primitive )]
		  public int CicatrizationTimeSeconds 
		{
			// The value is not cached: each read is a remote call. If the loop ends without a
			// successful call and without an exception, the result is default(int), which is 0.
			get
			{
				int CicatrizationTimeSeconds = default(int); 
				for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
							continue;
						}

						CicatrizationTimeSeconds = GetChannel().get_CicatrizationTimeSeconds( OID, ParentId, ServerObjectId );

						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch ( CommunicationException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( SocketException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( Exception ex )
					{
						Logger.DoLog( "DipFluxMaterialParameters:int CicatrizationTimeSeconds: Got exception!", Logger.LogLevel.Error, ex  );
						throw;
					}
				}
				return CicatrizationTimeSeconds;
			}
			// Every assignment goes to the server. There is no equality check and no rollback
			// record, and the local millisecond field is not touched here; it changes only through
			// a later update notification or load.
			set
			{
				using ( TransactionScope tran = new TransactionScope(SessionInstance) )
				{
					for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
								continue;
							}

							GetChannel().  set_CicatrizationTimeSeconds( OID, ParentId, ServerObjectId, value );

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch ( CommunicationException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( SocketException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( Exception ex )
						{
							Logger.DoLog( "DipFluxMaterialParameters:int CicatrizationTimeSeconds: Got exception!", Logger.LogLevel.Error, ex  );
							throw;
						}
					}
					tran.Commit ();	
				}
			}
		}

		/// <summary>
			/// The curing time defines the period of time in [seconds], in which a component has to be placed on the board, starting with the moment when a component is dipped in the flux. 
			/// </summary>
		[RangeValue( 1, 86400 )]
		[Documentation( "The curing time defines the period of time in [seconds], in which a component has to be placed on the board, starting with the moment when a component is dipped in the flux." )]
		[DefaultValue(120)]
		[Model( false )]
		[PropertyStereoType( PropertyType.Primitive )]
		  public int CuringTimeSeconds 
		{
			// Read remotely on each access in the same way as CicatrizationTimeSeconds, and 0 if
			// no call succeeds.
			get
			{
				int CuringTimeSeconds = default(int); 
				for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
							continue;
						}

						CuringTimeSeconds = GetChannel().get_CuringTimeSeconds( OID, ParentId, ServerObjectId );

						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch ( CommunicationException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( SocketException ex )
					{
						ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
					}
					catch ( Exception ex )
					{
						Logger.DoLog( "DipFluxMaterialParameters:int CuringTimeSeconds: Got exception!", Logger.LogLevel.Error, ex  );
						throw;
					}
				}
				return CuringTimeSeconds;
			}
			// Sent straight to the server with no equality check or rollback record;
			// _fieldCuringTime is left unchanged here.
			set
			{
				using ( TransactionScope tran = new TransactionScope(SessionInstance) )
				{
					for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
								continue;
							}

							GetChannel().  set_CuringTimeSeconds( OID, ParentId, ServerObjectId, value );

							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch ( CommunicationException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( SocketException ex )
						{
							ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
						}
						catch ( Exception ex )
						{
							Logger.DoLog( "DipFluxMaterialParameters:int CuringTimeSeconds: Got exception!", Logger.LogLevel.Error, ex  );
							throw;
						}
					}
					tran.Commit ();	
				}
			}
		}

		#endregion

		#region ReferenceObject Management
	
		/// <summary>
		/// Called when the association changes, and reports _aid to the server through the usual
		/// retry loop.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters.OnUpdatedAssociation()" );
			for ( int nAttempt = 0; nAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !  SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref  nAttempt);
						continue;
					}

					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().  AssociationChanged_Int( OID, this.ParentId, this.ServerObjectId, (int)_aid);

					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch ( CommunicationException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( SocketException ex )
				{
					ReliableChannelHelper.HandleCommunicationError(ref nAttempt, ex, SessionInstance);
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "DipFluxMaterialParameters.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, ex  );
					throw;
				}
			}

		}

		#endregion

		#region Proxy Members

		/// <summary>
		/// The channel is looked up from SessionManager by interface name and session on each call
		/// rather than stored, so every retry pass asks for it again.
		/// </summary>
		private IDipFluxMaterialParameters GetChannel()
		{
			return SessionManager.GetChannel<IDipFluxMaterialParameters>( "IDipFluxMaterialParameters" ,SessionInstance);
		}

		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion

		#region Process Notification
		/// <summary>
		/// All handling of a create notification goes to the custom hook; this class keeps no
		/// sub-object lists of its own to update.
		/// </summary>
		internal override void ProcessCreateNotification( NotificationCreateSubObject notificationCreate )
		{
			AssociationId aid = (AssociationId) notificationCreate.AID_Int;
	
			this.OnCustomProcessCreateNotification( notificationCreate );

		}


		#region Process Delete Notifications


        /// <summary>
        /// This class owns no sub-objects, so the result is whatever the custom hook reports.
        /// </summary>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			/////////////////////////////////////////////////////////////////
			//First, Check if the Delete
			//can be attributed to any Object in this class
			/////////////////////////////////////////////////////////////////

			bool bRet = OnCustomProcessDeleteSubObjectNotification( nDeleteSubObjectOid );

			return bRet;
		}
		
		#endregion
			
		#region Process Update Notifications
		/// <summary>
		/// Each packet is routed by its property id. The two cached properties are updated through
		/// SetVersionAndUpdate on their fields by ref, together with the packet version, and any
		/// other id goes to the custom hook. The (int) unboxing throws InvalidCastException if
		/// NewValue is boxed as any other type.
		/// </summary>
		internal override void ProcessUpdateNotification( NotificationUpdate notificationUpdate )
		{
			foreach (NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
			{							
			int nVersion = updatePacket.Version;
			switch ( (PropertyId) updatePacket.PropertyId_Int  )
			{
				case PropertyId.DipFluxMaterialParameters_CicatrizationTime:
					SetVersionAndUpdate<int>( PropertyId.DipFluxMaterialParameters_CicatrizationTime, nVersion, ref _fieldCicatrizationTime, (int)updatePacket.  NewValue );
					break;
				case PropertyId.DipFluxMaterialParameters_CuringTime:
					SetVersionAndUpdate<int>( PropertyId.DipFluxMaterialParameters_CuringTime, nVersion, ref _fieldCuringTime, (int)updatePacket.  NewValue );
					break;
				default:
					OnCustomProcessUpdateNotification( updatePacket );
					break;
			}
		}
		}
		#endregion
			
		#endregion

		#region FindObject Methods

		/// <summary>
		/// Wraps InternalFindObject with logging. The finally block also runs when an exception is
		/// rethrown, and in that case it logs "did not find", because foundObject is still null.
		/// </summary>
		public override IObject FindObject( int nOid )
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters[{1}]:FindObject({0})", nOid, OID);

			try
			{
				foundObject = InternalFindObject( nOid );
			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.FindObject(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
			finally
			{
				if ( foundObject != null )
					Logger.DoLog( "DipFluxMaterialParameters[{2}].FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID );
				else
					Logger.DoLog( "DipFluxMaterialParameters[{1}].FindObject({0}) did not find Object", nOid, OID );
			}
		
			return foundObject;
		}

		/// <summary>
		/// Same logging wrapper as FindObject, around InternalFindObjectDeep.
		/// </summary>
		public override IObject FindObjectDeep( int nOid )
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters[{1}]:FindObjectDeep({0})", nOid, OID);

			try
			{
				foundObject = InternalFindObjectDeep( nOid );
			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
			finally
			{
				if ( foundObject != null )
					Logger.DoLog( "DipFluxMaterialParameters[{2}].FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, OID );
				else
					Logger.DoLog( "DipFluxMaterialParameters[{1}].FindObjectDeep({0}) did not find Object", nOid, OID );
			}
		
			return foundObject;
		}
		#endregion

		#region GetChildServerObjects Methods

		/// <summary>
		/// A null dictionary throws before anything is logged. The finally block logs how many
		/// entries the dictionary holds afterwards, including any the caller had already put in it.
		/// </summary>
		public override void GetChildServerObjects( bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects )
		{
			if (dictServerObjects == null) throw new ArgumentNullException( "dictServerObjects"  );

			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID );

			try
			{
				InternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );
			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
			finally
			{
				Logger.DoLog( "DipFluxMaterialParameters[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count );
			}
		}
		#endregion

		#region GetChildSubObjects Methods
		/// <summary>
		/// Null is rejected before any work is done; everything else is delegated to
		/// InternalGetChildSubObjects.
		/// </summary>
		public override void GetChildSubObjects( List<IObject> childObjects )
		{
			if (childObjects == null) throw new ArgumentNullException( "childObjects" );
	
			try
			{
				InternalGetChildSubObjects( childObjects );
			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
		}
		#endregion

		#region FindServerObject Methods

		/// <summary>
		/// Logging wrapper around InternalFindServerObject, with the same finally behaviour as
		/// FindObject.
		/// </summary>
		public override IObject FindServerObject( int nServerObjectId )
		{
			IObject foundObject = null;
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters[{1}]:FindServerObject({0})", nServerObjectId, OID);

			try
			{
				foundObject = InternalFindServerObject( nServerObjectId );
			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
			finally
			{
				if ( foundObject != null )
					Logger.DoLog( "DipFluxMaterialParameters[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, OID );
				else
					Logger.DoLog( "DipFluxMaterialParameters[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID );
			}
		
			return foundObject;
		}
		#endregion

		#region IsReferencedInHierarchy Methods

		/// <summary>
		/// Logging wrapper around InternalIsReferencedInHierarchy; the logged result is false if
		/// the call throws.
		/// </summary>
		public override bool IsReferencedInHierarchy( int nOid )
		{
			bool bIsReferencedInHierarchy = false;
			if (Logger.IsDebugEnabled) Logger.DoLog( "Starting DipFluxMaterialParameters[{1}]:IsReferencedInHierarchy({0})", nOid, OID);

			try
			{
				bIsReferencedInHierarchy = InternalIsReferencedInHierarchy( nOid );
			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
			finally
			{
				Logger.DoLog( "DipFluxMaterialParameters[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferencedInHierarchy, OID);
			}
		
			return bIsReferencedInHierarchy;
		}

		#endregion

		#region IUndo Implementation

		/// <summary>
		/// Only the first property in the operation is used. The stored value and the field are
		/// swapped, so applying the same operation again reverses it. For example, with field 5000
		/// and stored 900000, the field becomes 900000 and the stored value becomes 5000. No server
		/// call is made.
		/// </summary>
		void IUndo.Undo( UndoOperation operation )
		{
			UndoProperty undoProperty = operation[0];
			PropertyId propId = undoProperty.Id;
			object oValue = undoProperty.Value;

			switch( propId )
			{
				case PropertyId.DipFluxMaterialParameters_CicatrizationTime:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldCicatrizationTime + "] Orig Value = [" + oValue + "].", "Undo" );
					object CicatrizationTimeTemp  = _fieldCicatrizationTime;
					_fieldCicatrizationTime = (int) oValue;
					oValue = CicatrizationTimeTemp;
					break;
				case PropertyId.DipFluxMaterialParameters_CuringTime:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propId + "] Value ] [" + _fieldCuringTime + "] Orig Value = [" + oValue + "].", "Undo" );
					object CuringTimeTemp  = _fieldCuringTime;
					_fieldCuringTime = (int) oValue;
					oValue = CuringTimeTemp;
					break;
				default:
					// For other property ids, the value returned by the custom hook is written
					// back to undoProperty.Value.
					oValue = OnCustomUndo( propId, oValue );
					break;
			}
			undoProperty.Value = oValue;
		}
		#endregion
		
	
		#region InternalFindObject Methods

		/// <summary>
		/// A match on this object's own OID wins; otherwise the custom hook searches and may return
		/// null.
		/// </summary>
		public override IObject InternalFindObject( int nOid )
		{
			try
			{
				//First search "this"
				if (OID == nOid)
				{
					return this;
				}

				IObject foundObject = null;
	
									
				//Call the CustomCode searching for Child Objects
				foundObject = OnInternalFindObject( nOid );

				return foundObject;

			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
		}
		#endregion

		#region InternalFindObjectDeep Methods

		/// <summary>
		/// Same as InternalFindObject, but it calls the deep custom hook.
		/// </summary>
		public override IObject InternalFindObjectDeep( int nOid )
		{
			try
			{
				IObject foundObject = null;

				//First search "this"
				if (OID == nOid)
				{
					return this;
				}

				//Call the CustomCode searching for Child Objects
				foundObject = OnInternalFindObjectDeep( nOid );
	
				return foundObject;

			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
		}
		#endregion

		#region InternalFindServerObject Methods

		/// <summary>
		/// Only the custom hook is searched, because this class has no subordinate server objects.
		/// </summary>
		public override IObject InternalFindServerObject( int nServerObjectId )
		{
			try
			{
				IObject foundObject = null;

				// No Subordinates...

			
				// Call the CustomCode searching for ServerObjects
				foundObject = OnInternalFindServerObject( nServerObjectId );

				return foundObject;

			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
		}

		#endregion

		#region InternalGetChildServerObjects Methods

		/// <summary>
		/// The increment affects only the local copy. For example, called with 0, the hook sees 1
		/// and the caller's value is unchanged.
		/// </summary>
		public override void InternalGetChildServerObjects( bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase,int> dictServerObjects )
		{
			try
			{
				nHierarchyLevel++;

				// Call the CustomCode searching for ServerObjects
				OnInternalGetChildServerObjects( bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects );

			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}
		}

		#endregion
		
		#region InternalGetChildSubObjects Methods

		/// <summary>
		/// This object is always added before the hook runs, so the list contains it even if the
		/// hook adds nothing.
		/// </summary>
		public override void InternalGetChildSubObjects( List<IObject> childObjects )
		{
			try
			{
	childObjects.Add(this);
			
				OnInternalGetChildSubObjects( childObjects );

			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}

		}
		#endregion
		
		#region InternalIsReferencedInHierarchy Methods

		
		/// <summary>
		/// Returns true on this object's own OID; otherwise the custom hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy( int nOid )
		{
			try
			{
				//First search "this"
				if (OID == nOid)
				{
					return true;
				}
				
				// Call the CustomCode processing reference objects
				return OnInternalIsReferencedInHierarchy( nOid );

				
			}
			catch ( Exception ex )
			{
				Logger.DoLog( "DipFluxMaterialParameters.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex  );
				throw;
			}

		}
		#endregion
		
	}
}
