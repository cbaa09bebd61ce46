/*
 * Client-side proxy for a stop-edge object that lives on a remote service. The public
 * constructors, Reload and the property setters all reach the server through a channel looked up
 * per call, inside a retry loop. That loop checks the session's service-alive flag and passes
 * communication and socket errors to ReliableChannelHelper. LoadData is the single path by which
 * server data reaches local state: under the object's lock it sets the OID, SubID and the
 * StopperInfos list and registers the proxy in the session's object cache. Edits to StopperInfos
 * are forwarded to the server by handlers hooked onto the list, while server notifications flow
 * back in through the Process*Notification methods. SubID is cached and recorded for rollback so
 * IUndo can swap it back, whereas DefaultPositionX is read from and written to the server on every
 * access.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Timers;
using System.Xml.Serialization;

using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using ProxyInterfaces = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;

using PObjects = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using CDataBus = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using DataBus = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using DBaseClasses = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;


using DNotifications = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;


using DTypes2 = Cyretix.As.Oib.SiplacePro.Contracts.Data;

using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Every channel call identifies this object by the triple OID, ParentId and ServerObjectId
	/// rather than by OID alone. The class is serializable, and after binary deserialization
	/// OnDeserialization reattaches it to a session and its parents.
	/// </summary>
	[Serializable]
	public sealed class StopEdge : NonServerObjectBase, IDeserializationCallback

        #region "Interfaces"
        , ProxyInterfaces.IProxy
        , ProxyInterfaces.IUndo
        #endregion
	{		
		#region "Fields"
		/// <summary>
		/// Ordered StopperInfo sub-objects, null until LoadData or one of the internal constructors
		/// creates the list. For a non-resource object its five list-change events are wired to the
		/// OnStopperInfos* handlers, which forward each edit to the server. For a resource object
		/// the list has no association id and no handlers.
		/// </summary>
		private ListProxy<StopperInfo> _fieldStopperInfos;
		/// <summary>
		/// Local copy of SubID, written by LoadData, by the SubID setter after a successful server
		/// call, by update notifications and by Undo.
		/// </summary>
		private int _fieldSubID = 0;



		#endregion

		#region "Constructors"
        
        /// <summary>
        /// Runs against the session supplied by the base class default constructor, not an explicit
        /// one. The whole create is wrapped in a transaction on that session.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StopEdge(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public StopEdge( Nullable<int> nSubID )
		{
			if ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting StopEdge(nSubID)" );

			using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
			{
				// retryCounter is passed by reference to both helper methods, so they can change
				// how many passes remain in this loop.
				for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
				{
					try
					{			
						// While the service is marked dead and the session is not initializing, no
						// server call is attempted: ForceCheckAlive probes the service and
						// continue moves to the next pass.
						if ( !SessionInstance.IsServiceAlive &&
						      !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
							continue;
						}
				
						// Only a non-null nSubID is copied into the request; with null, SubID
						// keeps whatever value a new data object carries.
						DataBus.StopEdge staticObject = new DataBus.StopEdge();
						if ( nSubID != null )
						{
							staticObject.SubID = (int)( nSubID );
						}
						// The server returns the created object's data, which LoadData copies into
						// this proxy, including its OID and StopperInfos.
						LoadData( GetChannel().CreateWithInitialData( staticObject ) );
						// A successful round trip marks the service alive, so later calls skip the
						// probe.
						SessionInstance.IsServiceAlive = true;
                        break;
					}
                    catch ( CommunicationException exception )
                    {
                        // Communication and socket errors go to the same handler, which uses the
                        // counter to decide whether another pass follows.
                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
                    }
                    catch ( System.Net.Sockets.SocketException exception )
                    {
                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
                    }
					catch ( Exception exception )
					{
						// Any other exception is logged and rethrown at once, so only
						// communication and socket failures use up attempts.
						Logger.DoLog( "StopEdge(int? nSubID): Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}
				
				// Commit runs once the loop ends, whether it ended by break after success or by
				// using up the attempts.
				transaction.Commit();
			}
		}
		
		/// <summary>
		/// Same create sequence as the overload above, but bound to the given session, so the
		/// channel, cache and transaction all belong to that session.
		/// </summary>
		public StopEdge( Nullable<int> nSubID, PObjects.Session session ) : base( session )
		{
			if ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting StopEdge(nSubID)" );

			using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
			{
				for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
				{
					try
					{			
						if ( !SessionInstance.IsServiceAlive &&
						      !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
							continue;
						}
				
						DataBus.StopEdge staticObject = new DataBus.StopEdge();
						if ( nSubID != null )
						{
							staticObject.SubID = (int)( nSubID );
						}
						LoadData( GetChannel().CreateWithInitialData( staticObject ) );
						SessionInstance.IsServiceAlive = true;
                        break;
					}
                    catch ( CommunicationException exception )
                    {
                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
                    }
                    catch ( System.Net.Sockets.SocketException exception )
                    {
                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
                    }
					catch ( Exception exception )
					{
						// The log text names this overload so its failures can be told apart from
						// those of the session-less one.
						Logger.DoLog( "StopEdge(int? nSubID, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}
				
				transaction.Commit();
			}
		}
        #region ResourceItems deserialization
        #region "Object/SubObject lifecycle dependent deserialization"
        /// <summary>
        /// Runs after the whole object graph has been deserialized. The object takes whichever
        /// session Session.InitializingSessionForDeserialization holds at that moment, and if that
        /// leaves _session null the cache step is skipped. Resource objects go back into the
        /// session's static cache under their OID, and parent links are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if ((_session != null) && (IsResourceObject))
            {
                _session.ObjectCache.AddStaticNonServer(OID, this);
            }
            SetParentsAfterDeserialization();
        }
        #endregion
        #endregion      
        /// <summary>
        /// Asks the server for a new object with default data through Create(). Unlike the SubID
        /// overloads, no transaction scope surrounds this call.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use StopEdge(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public StopEdge()
		{	
			if ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting StopEdge()" );

			for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
			{
				try
				{			
					if ( !SessionInstance.IsServiceAlive &&
					      !SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
						continue;
					}
							
					// Create takes no initial data, so SubID and StopperInfos come entirely from
					// the server's reply.
					LoadData( GetChannel().Create() );
					SessionInstance.IsServiceAlive = true;
					break;
				}
                catch ( CommunicationException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
                }
                catch ( System.Net.Sockets.SocketException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
                }
				catch ( Exception exception )
				{
					Logger.DoLog( "StopEdge(): Got exception!", Logger.LogLevel.Error, exception );
					throw;
				}
			}
		}
		
		/// <summary>
		/// Session-bound counterpart of the parameterless constructor, with the same retry loop and
		/// no transaction.
		/// </summary>
		public StopEdge( PObjects.Session session ) : base( session )
		{
			if ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting StopEdge()" );

			for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
			{
				try
				{			
					if ( !SessionInstance.IsServiceAlive &&
					      !SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
						continue;
					}
							
					LoadData( GetChannel().Create() );
					SessionInstance.IsServiceAlive = true;
					break;
				}
                catch ( CommunicationException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
                }
                catch ( System.Net.Sockets.SocketException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
                }
				catch ( Exception exception )
				{
					Logger.DoLog( "StopEdge(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception );
					throw;
				}
			}
		}

		/// <summary>
		/// Wraps data already received from the server for a sub-object of parent, so no channel
		/// call is made. After loading, the object is added to the sub-object cache of parent.
		/// </summary>
		internal StopEdge( DataBus.StopEdge data, ProxyInterfaces.IObject parent, PObjects.Session session ) : base( session )
		{
			SetParent( parent, true );
			LoadData( data );
            AddToServerObjectSubObjectCache( parent );
		}
		
		/// <summary>
		/// Same as the constructor above, but keeps the association id under which parent holds
		/// this object. OnUpdatedAssociation later sends that id to the server.
		/// </summary>
		internal StopEdge( DataBus.StopEdge data, ProxyInterfaces.IObject parent, AssociationId aid, PObjects.Session session ) : base( session )
		{
			SetParent( parent, false );
			LoadData( data );
			_aid = aid;
            AddToServerObjectSubObjectCache( parent );
		}
        
		/// <summary>
		/// Builds the object from a create notification pushed by the server, with no LoadData. An
		/// embedded update notification is applied before the StopperInfos list exists. The list is
		/// then created empty with its handlers hooked, and IsLoaded is set directly.
		/// </summary>
		internal StopEdge( ProxyInterfaces.IObject parent, DNotifications.NotificationCreateSubObject notificationCreate, PObjects.Session session )
		    : base( session, notificationCreate )
		{		
			SetParent( parent, false );
                        
            UpdateObjectType( ObjectType.StopEdge );
			
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
            }

            // Because the list exists from here on, a later LoadData takes its sync branch instead
            // of building a fresh list.
            _fieldStopperInfos = new ListProxy<StopperInfo>( SessionInstance, this, AssociationId.StopEdge_m_spStopperInfos, false, false );
            _fieldStopperInfos.ListAdding += OnStopperInfosAdding;
            _fieldStopperInfos.ListRemoving += OnStopperInfosRemoving;
            _fieldStopperInfos.ListClearing += OnStopperInfosClearing;
            _fieldStopperInfos.ListSwapping += OnStopperInfosSwapping;
            _fieldStopperInfos.ListMoving += OnStopperInfosMoving;


            IsLoaded = true;

            AddToServerObjectSubObjectCache( parent );
		}

		/// <summary>
		/// Creates an empty, loaded sub-object for parent under association aid, with no server
		/// call and no data to load.
		/// </summary>
		internal StopEdge( ProxyInterfaces.IObject parent, AssociationId aid, PObjects.Session session ) : base( session )
		{
			SetParent( parent, false );
            
            UpdateObjectType( ObjectType.StopEdge );

            _fieldStopperInfos = new ListProxy<StopperInfo>( SessionInstance, this, AssociationId.StopEdge_m_spStopperInfos, false, false );
            _fieldStopperInfos.ListAdding += OnStopperInfosAdding;
            _fieldStopperInfos.ListRemoving += OnStopperInfosRemoving;
            _fieldStopperInfos.ListClearing += OnStopperInfosClearing;
            _fieldStopperInfos.ListSwapping += OnStopperInfosSwapping;
            _fieldStopperInfos.ListMoving += OnStopperInfosMoving;
			_aid = aid;
			
			IsLoaded = true;

            AddToServerObjectSubObjectCache( parent );
		}
		#endregion

        /// <summary>
        /// Data of any other type, or null, fails the cast and is ignored without error.
        /// </summary>
        internal override void LoadDataFromBase(DBaseClasses.ObjectBase data)
        {
            DataBus.StopEdge orderedData = data as DataBus.StopEdge;
            if (orderedData != null)
            {
                LoadData(orderedData);
            }
        }


        #region "Load DataObject"



        /// <summary>
        /// Holds LockObject for the whole load through Monitor.Enter and Exit in try/finally.
        /// Concurrent loads of the same proxy therefore run one after another, and the lock is
        /// released even if loading throws; in that case IsLoaded stays false.
        /// </summary>
        internal void LoadData( DataBus.StopEdge data )
        {
            object lockObject = LockObject;
            Monitor.Enter(lockObject);

            try
            {
                // A resource object that is already loaded is never reloaded: later calls return
                // here without changing any state.
                if (IsLoaded && IsResourceObject) return;

                Logger.DoLog("Loading StopEdge with OID: {0}", data.OID);
                // IsLoaded is false while fields are being replaced and becomes true again only at
                // the very end.
                IsLoaded = false;

                // A negative OID is looked up in the session's MapOids, and a mapped id replaces
                // it in data itself before use. Example: data.OID -3 with MapOids[-3] = 812 gives
                // OID 812, while -3 with no entry stays -3.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }

                SetOid(data.OID);

                _fieldSubID = data.SubID; 

                // The proxy is registered under the OID just set, before the base data and the
                // sub-objects are loaded.
                SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);

                base.LoadData( data );



                // First load, so the list is created now. A resource object's list gets neither an
                // association id nor change handlers, so edits to it are not forwarded by this
                // class.
                if (_fieldStopperInfos == null)
                {
                    if( IsResourceObject )
                    {
                        _fieldStopperInfos = new ListProxy<StopperInfo>( SessionInstance, this, false, false );
                    }
                    else
                    {
                        _fieldStopperInfos = new ListProxy<StopperInfo>( SessionInstance, this, AssociationId.StopEdge_m_spStopperInfos, false, false );
                        _fieldStopperInfos.ListAdding += OnStopperInfosAdding;
                        _fieldStopperInfos.ListRemoving += OnStopperInfosRemoving;
                        _fieldStopperInfos.ListClearing += OnStopperInfosClearing;
                        _fieldStopperInfos.ListSwapping += OnStopperInfosSwapping;
                        _fieldStopperInfos.ListMoving += OnStopperInfosMoving;
                    }
                   
                    if (data.StopperInfos != null)
                    {
                        foreach (DataBus.StopperInfo subObject in data.StopperInfos)
                        {
                            // GetOrCreateNonserver matches each data item to an existing proxy or
                            // a new one, and AddInternal appends it in the server's order.
                            StopperInfo subObjectToAdd = ObjectInstanceHelper.GetOrCreateNonserver<DataBus.StopperInfo, StopperInfo>(SessionInstance, subObject, _fieldStopperInfos, AssociationId.StopEdge_m_spStopperInfos, false);
                            _fieldStopperInfos.AddInternal( subObjectToAdd );
                        }
                    }
                }
                else
                {
                    // On later loads, existing proxies are kept where possible.
                    // GetNewIndexesAndObjects maps positions in the new data to proxies already in
                    // the list; those are reloaded in place, the rest come from
                    // GetOrCreateNonserver, and SyncInternal sets the list to the resulting order.
                    // Example: three incoming items with the map {0: A, 2: C} reload A and C,
                    // obtain one proxy for position 1, and sync the list to A, that proxy, C.
                    if (data.StopperInfos != null)
                    {
                        Dictionary<int, StopperInfo> mapIndexesToSubOjects = CollectionHelper.GetNewIndexesAndObjects<DataBus.StopperInfo, StopperInfo>(_fieldStopperInfos, data.StopperInfos);
                        List<StopperInfo> subObjectsForSync = new List<StopperInfo>(data.StopperInfos.Count);

                        int index = 0;
                        foreach (DataBus.StopperInfo subObject in data.StopperInfos)
                        {
                            StopperInfo subObjectToAdd = null;
                            if (mapIndexesToSubOjects.ContainsKey(index))
                            {
                                subObjectToAdd = mapIndexesToSubOjects[index];
                                subObjectToAdd.LoadData(subObject);
                            }
                            else
                            {
                                subObjectToAdd = ObjectInstanceHelper.GetOrCreateNonserver<DataBus.StopperInfo, StopperInfo>(SessionInstance, subObject, _fieldStopperInfos, AssociationId.StopEdge_m_spStopperInfos, false);
                            }

                            subObjectsForSync.Add(subObjectToAdd);
                            index++;
                        }

                        _fieldStopperInfos.SyncInternal(subObjectsForSync);
                    }
                    else
                    {
                        // A null StopperInfos in the data empties the list, while an empty
                        // non-null collection goes through the sync branch with no items.
                        _fieldStopperInfos.ClearInternal();
                    }
                }

                // Resource objects are also kept in the static cache, the same cache
                // OnDeserialization refills.
                if (IsResourceObject)
                {
                    SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
                }

                UpdateObjectType(ObjectType.StopEdge);

                // OnLoadDataComplete runs while IsLoaded is still false.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
            finally
            {
                Monitor.Exit(lockObject);
            }
        }

        

        
        #endregion

		#region "Overridden Methods"


		
        /// <summary>
        /// Fetches fresh data for this OID, parent and server object and passes it through
        /// LoadData, with no transaction around it. For a resource object that is already loaded,
        /// LoadData returns at once, so the fetched data is not applied.
        /// </summary>
        public override void Reload()
        {
			if ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting StopEdge.Reload()" );

			for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
			{
				try
				{			
					if ( !SessionInstance.IsServiceAlive &&
					      !SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
						continue;
					}
					
					DataBus.StopEdge dataBus = GetChannel().Reload( OID, this.ParentId, this.ServerObjectId );

                    LoadData( dataBus );
					SessionInstance.IsServiceAlive = true;
                    break;								
				}
                catch ( CommunicationException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
                }
                catch ( System.Net.Sockets.SocketException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
                }
				catch ( Exception exception )
				{
					Logger.DoLog( "StopEdge.Reload(): Got exception!", Logger.LogLevel.Error, exception );
					throw;
				}
			}
		}

        /// <summary>
        /// Runs when the list raises its adding event. It checks that the item belongs to the same
        /// session as this object, then sends the item's OID to the server inside a transaction.
        /// There is no retry loop here, so an exception goes straight back to the caller of the
        /// list operation; the handler returns -1.
        /// </summary>
        int OnStopperInfosAdding(object sender, ListChangeArgs args)
		{		
			int nNewIndex = -1;
			
			using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
			{
                ValidateObjectSessionInstances(args.Item);

                GetChannel().StopperInfosAdd(OID, this.ParentId, ServerObjectId, ((StopperInfo)(args.Item)).OID);
                
                transaction.Commit();
            }
			return nNewIndex;	
		}
		
		/// <summary>
		/// The server is sent the item's position, not its OID. IndexOf is read from the current
		/// list, so the position is the item's place at the moment the event fires.
		/// </summary>
		int OnStopperInfosRemoving(object sender, ListChangeArgs args)
		{
			int nNewIndex = -1;
			
			using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
			{
				GetChannel().StopperInfosRemove(OID, this.ParentId, ServerObjectId, this.StopperInfos.IndexOf((StopperInfo)(args.Item)));
					
				transaction.Commit();
			}
			
			return nNewIndex;	
		}
		
		/// <summary>
		/// Clears the whole server-side collection in one call.
		/// </summary>
		int OnStopperInfosClearing(object sender, ListChangeArgs args)
		{
			int nNewIndex = -1;
			
			using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
			{
				GetChannel().StopperInfosClear(OID, this.ParentId, ServerObjectId );
					
				transaction.Commit();
			}
			
			return nNewIndex;	
		}
		
		/// <summary>
		/// Value1 and Value2 from the event arguments are passed unchanged as the two arguments of
		/// StopperInfosSwap.
		/// </summary>
		int OnStopperInfosSwapping(object sender, ListChangeArgs args)
		{
			int nNewIndex = -1;
			
			using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
			{
				GetChannel().StopperInfosSwap(OID, this.ParentId, ServerObjectId, args.Value1, args.Value2);
					
				transaction.Commit();
			}
			
			return nNewIndex;	
		}
		
		/// <summary>
		/// Value1 and Value2 are passed unchanged as the two arguments of StopperInfosMove.
		/// </summary>
		int OnStopperInfosMoving(object sender, ListChangeArgs args)
		{
			int nNewIndex = -1;
			
			using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
			{
				GetChannel().StopperInfosMove(OID, this.ParentId, ServerObjectId, args.Value1, args.Value2);
					
				transaction.Commit();
			}
			
			return nNewIndex;	
		}
		

		#endregion
		
		#region "Properties"
		
		/// <summary>
		/// For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only.
		/// </summary>
        [DefaultValue(0)]
        [Documentation( "For internal use.  Use when working with restrictions, which store information about interoperability relationships between equipment (e.g., which TableTypes are allowed for each StationType). Read only." )]
		[Model( true )]
		[PropertyStereoType( ProxyTypes.PropertyType.Primitive )]
		public int SubID
        {
            get
            {
                return _fieldSubID;               
            }
            set
            {
                // Writing the current value returns at once, with no server call and no rollback
                // entry.
                if (_fieldSubID.Equals(value)) return;

				using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
				{
					for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
					{
						try
						{			
							if ( !SessionInstance.IsServiceAlive &&
							      !SessionInstance.IsInitializing )
							{
								ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
								continue;
							}
	                        // The server is updated first. Only after that succeeds is the old
	                        // value recorded with RollbackManager and the field changed, so a
	                        // failed call leaves both untouched.
	                        GetChannel().set_SubID( OID, this.ParentId, ServerObjectId, value );


                            // The value recorded is the one before the change, which IUndo.Undo
                            // later puts back.
                            RollbackManager.Set(_fieldSubID, PropertyId.StopEdge_SubID, this);
                            _fieldSubID = value;
							SessionInstance.IsServiceAlive = true;
							break;
						}
	                    catch ( CommunicationException exception )
	                    {
	                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
	                    }
	                    catch ( System.Net.Sockets.SocketException exception )
	                    {
	                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
	                    }
						catch ( Exception exception )
						{
							Logger.DoLog( "StopEdge:int SubID: Got exception!", Logger.LogLevel.Error, exception );
							throw;
						}
					}
					
					transaction.Commit();
				}
            }
        }
		
		/// <summary>
		/// Contains the positions of all stop edges in the placing areaNote: At least one stopper at position 0.0 must always be in the collection.
		/// </summary>        
		[TypeConverter( typeof( ExpandableObjectConverter ) )]
		[Documentation( "Contains the positions of all stop edges in the placing areaNote: At least one stopper at position 0.0 must always be in the collection." )]
		[Model( true )]
		[PropertyStereoType( ProxyTypes.PropertyType.Collection )]        
		[CollectionType( "StopperInfo", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object )]
		public ListProxy<StopperInfo> StopperInfos        
        {
			get
			{
				// Returns the live list, or null before any load or internal constructor has
				// created it.
				return _fieldStopperInfos;
			}
        }

		[Model( false )]
		public double DefaultPositionX
		{
			// Not cached, so each read is a server call. If the loop uses up its attempts without
			// a successful call, the initial 0 is returned.
			get
			{				
                double result = 0;

				for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
				{
					try
					{			
						if ( !SessionInstance.IsServiceAlive &&
						      !SessionInstance.IsInitializing )
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
							continue;
						}
		                result = GetChannel().get_DefaultPositionX( OID, this.ParentId, ServerObjectId );
						
						SessionInstance.IsServiceAlive = true;
						break;
					}
                    catch ( CommunicationException exception )
                    {
                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
                    }
                    catch ( System.Net.Sockets.SocketException exception )
                    {
                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
                    }
					catch ( Exception exception )
					{
						Logger.DoLog( "StopEdge:double DefaultPositionX: Got exception!", Logger.LogLevel.Error, exception );
						throw;
					}
				}
				return result;
			}		
			set
			{					
				// The value goes straight to the server inside a transaction: there is no local
				// field, no equality check and no RollbackManager entry.
				using ( TransactionScope transaction = new TransactionScope( SessionInstance ) )
				{
					for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
					{
						try
						{			
							if ( !SessionInstance.IsServiceAlive &&
							      !SessionInstance.IsInitializing )
							{
								ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
								continue;
							}
							GetChannel().set_DefaultPositionX( OID, this.ParentId, ServerObjectId, (double)value );

							SessionInstance.IsServiceAlive = true;
							break;
						}
	                    catch ( CommunicationException exception )
	                    {
	                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
	                    }
	                    catch ( System.Net.Sockets.SocketException exception )
	                    {
	                        ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
	                    }
						catch ( Exception exception )
						{
							Logger.DoLog( "StopEdge:double DefaultPositionX: Got exception!", Logger.LogLevel.Error, exception );
							throw;
						}
					}
					
					transaction.Commit();
				}
			}
		}
		
        /// <summary>
        /// Tells the server that the association holding this object has changed, using the _aid
        /// stored by the constructors that take one.
        /// </summary>
        protected override void OnUpdatedAssociation()
        {			
			if ( Logger.IsDebugEnabled )
                Logger.DoLog( "Starting StopEdge.OnUpdatedAssociation()" );

			for ( int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; retryCounter++ )
			{
				try
				{			
					if ( !SessionInstance.IsServiceAlive &&
					      !SessionInstance.IsInitializing )
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref retryCounter );						
						continue;
					}
					
					// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);

					SessionInstance.IsServiceAlive = true;
					break;				
				}
                catch ( CommunicationException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance ); 
                }
                catch ( System.Net.Sockets.SocketException exception )
                {
                    ReliableChannelHelper.HandleCommunicationError( ref retryCounter, exception, SessionInstance );
                }
				catch ( Exception exception )
				{
					Logger.DoLog( "StopEdge.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.Error, exception );
					throw;
				}
			}
        }

        private IStopEdge GetChannel()
        {
			// The channel is looked up by interface name and session on every call, so each call
			// uses whatever channel SessionManager holds for this session at that moment.
			return SessionManager.GetChannel<IStopEdge>( "IStopEdge", SessionInstance );
		}

        object ProxyInterfaces.IProxy.GetProxy()
        {
            // Exposes the same channel to code that knows this object only through IProxy.
            return GetChannel();
        }

		internal override void ProcessCreateNotification(DNotifications.NotificationCreateSubObject notificationCreate)
        {
            // AID_Int is cast to AssociationId. Creates under StopEdge_m_spStopperInfos go to the
            // list, and any other association goes to OnCustomProcessCreateNotification.
            AssociationId aidTemp = (AssociationId)notificationCreate.AID_Int;
			switch(aidTemp)
            {					
				case (AssociationId.StopEdge_m_spStopperInfos):
                _fieldStopperInfos.ProcessCreateNotification(notificationCreate);
					break;

				default:
                    OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
        }

		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
		    // The list gets the first chance to handle the deletion; the custom hook runs only if
		    // the list reports that it did not.
		    if (_fieldStopperInfos.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;

            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

        internal override void ProcessUpdateNotification(DNotifications.NotificationUpdate notificationUpdate)
        {
			// Packets are applied in order. SubID goes through SetVersionAndUpdate with the
			// packet's version, which receives the field by reference; NewValue is cast straight
			// to int. Every other property id is passed to OnCustomProcessUpdateNotification.
			for (int i = 0 ; i < notificationUpdate.Packets.Count; i++)
			{
                int nVersion = notificationUpdate.Packets[i].Version;
                PropertyId propertyId = (PropertyId)notificationUpdate.Packets[i].PropertyId_Int;
				switch(propertyId)
				{						
					case (PropertyId.StopEdge_SubID):										
                    SetVersionAndUpdate(PropertyId.StopEdge_SubID, nVersion, ref _fieldSubID, (int)notificationUpdate.Packets[i].NewValue);
						break;
					default:
						OnCustomProcessUpdateNotification(notificationUpdate.Packets[i]);
						break;
				}
			}          
        }

		/// <summary>
		/// The result is logged in finally, so a lookup that throws is still followed by a "did not
		/// find" line before the exception propagates. Only the start message is guarded by
		/// IsDebugEnabled.
		/// </summary>
		public override ProxyInterfaces.IObject FindObject(int nOid)
		{
			ProxyInterfaces.IObject result = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StopEdge[{1}]:FindObject({0})", nOid, OID);
			
			try
			{   
				result = InternalFindObject(nOid);
			}
			catch ( Exception exception )
			{
				Logger.DoLog( "StopEdge.FindObject(): Got exception!", Logger.LogLevel.Error, exception );
				throw;
			}
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("StopEdge[{2}].FindObject({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StopEdge[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
			
            return result;			
		}
		
		/// <summary>
		/// Same logging wrapper as FindObject, around InternalFindObjectDeep.
		/// </summary>
		public override ProxyInterfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyInterfaces.IObject result = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StopEdge[{1}]:FindObjectDeep({0})", nOid, OID);
			
			try
			{   
				result = InternalFindObjectDeep(nOid);
			}
			catch ( Exception exception )
			{
				Logger.DoLog( "StopEdge.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception );
				throw;
			}
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("StopEdge[{2}].FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StopEdge[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
			
            return result;			
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary throws before anything is logged. The finally block reports the
			// dictionary count even after an exception.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
			
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StopEdge[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			
			try
			{			
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch ( Exception exception )
			{
				Logger.DoLog( "StopEdge.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception );
				throw;
			}
			finally
			{
                Logger.DoLog("StopEdge[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<ProxyInterfaces.IObject> childObjects)
		{		
			// A null list throws ArgumentNullException before any traversal starts.
			if (childObjects == null) throw new ArgumentNullException("childObjects");
			
			try
			{			
				InternalGetChildSubObjects(childObjects);
			}
			catch ( Exception exception )
			{
				Logger.DoLog( "StopEdge.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception );
				throw;
			}
		}
		

		/// <summary>
		/// Same logging wrapper as FindObject, around InternalFindServerObject.
		/// </summary>
		public override ProxyInterfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyInterfaces.IObject result = null;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StopEdge[{1}]:FindServerObject({0})", nServerObjectId, OID);
			
			try
			{   
				result = InternalFindServerObject(nServerObjectId);
			}
			catch ( Exception exception )
			{
				Logger.DoLog( "StopEdge.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception );
				throw;
			}
            finally
            {
                if (result != null)
                {
                    Logger.DoLog("StopEdge[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("StopEdge[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
			
            return result;			
		}
		
		/// <summary>
		/// The boolean result is logged in finally, so false is logged even when the search throws.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool result = false;

            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting StopEdge[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
			
			try
			{   
				result = InternalIsReferencedInHierarchy(nOid);
			}
			catch ( Exception exception )
			{
				Logger.DoLog( "StopEdge.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception );
				throw;
			}
            finally
            {
                    Logger.DoLog("StopEdge[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, result, OID);
            }
			
            return result;			
		}
		#endregion
		#region "Interface Implementations"
		#region "IUndo"

        /// <summary>
        /// Only the first UndoProperty in the operation is handled. The current and stored values
        /// are swapped, so applying the same operation again reverses the undo. Example: with SubID
        /// 7 and a stored value of 3, the field becomes 3 and the record now holds 7. Only the
        /// local field changes; no server call is made here.
        /// </summary>
        void ProxyInterfaces.IUndo.Undo(UndoOperation operation)
        {
            UndoProperty undoData = operation[0];
            PropertyId propertyId = undoData.Id;
            object value = undoData.Value;

            switch (propertyId)
            {            
                case (PropertyId.StopEdge_SubID):
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSubID + "] Orig Value = [" + value + "].", "Undo");

                    object current = _fieldSubID;
                    _fieldSubID = (int)(value);
                    value = current;
                    
                break;
					
              
                // Other property ids go to OnCustomUndo, and its return value is stored back into
                // the record.
                default:
                    value = OnCustomUndo(propertyId, value);
                   break;
            }
            undoData.Value = value;
        }
		#endregion
		#endregion

		#region "Internal Methods"
		
		/// <summary>
		/// Search order is this object, then anything inside the StopperInfos list, then the list
		/// object itself by its own OID, then OnInternalFindObject. The first match wins, so an id
		/// found inside the list is returned before the list itself is compared.
		/// </summary>
		public override ProxyInterfaces.IObject InternalFindObject(int nOid)
		{
            try
            {
                if (OID == nOid)
                {
                    return this;
                }
				
                ProxyInterfaces.IObject result = null;

                if( _fieldStopperInfos != null )
                {
                    result = ((ProxyInterfaces.InternalIObject)_fieldStopperInfos).InternalFindObject(nOid);
                    if (result != null)
                        return result;
                        
                    if (((ProxyInterfaces.IObject)_fieldStopperInfos).OID == nOid)
                    {
                        return _fieldStopperInfos;
                    }
				}

                result = OnInternalFindObject(nOid);
                return result;
            }
            catch (Exception exception)
            {
                Logger.DoLog("StopEdge.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
		}

		/// <summary>
		/// Same order as InternalFindObject, but the list is searched with its deep variant.
		/// </summary>
		public override ProxyInterfaces.IObject InternalFindObjectDeep(int nOid)
		{
            try
            {
                ProxyInterfaces.IObject result = null;

                if (OID == nOid)
                {
						return this;
				}

                if( _fieldStopperInfos != null )
                {
                    result = ((ProxyInterfaces.InternalIObject)_fieldStopperInfos).InternalFindObjectDeep(nOid);
                    if (result != null)
                        return result;

                    if (((ProxyInterfaces.IObject)_fieldStopperInfos).OID == nOid)
                    {
                        return _fieldStopperInfos;
                    }
				}

                result = OnInternalFindObjectDeep(nOid);
                return result;
            }
            catch (Exception exception)
            {
                Logger.DoLog("StopEdge.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
		}

		/// <summary>
		/// This object's own OID is not compared here: only the list and then
		/// OnInternalFindServerObject are searched.
		/// </summary>
		public override ProxyInterfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
            try
            {
                ProxyInterfaces.IObject result = null;

                if( _fieldStopperInfos != null )
                {
                    result = ((ProxyInterfaces.InternalIObject)_fieldStopperInfos).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                        return result;
				}

                result = OnInternalFindServerObject(nServerObjectId);
                return result;
            }
            catch (Exception exception)
            {
                Logger.DoLog("StopEdge.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
		}
		
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
            try
            {				
				// The level is raised by one before being passed down, so a call with
				// nHierarchyLevel 2 hands 3 to both the list and the hook. A resource list is not
				// walked.
				nHierarchyLevel = nHierarchyLevel + 1;
				
                if( _fieldStopperInfos != null && !((ProxyInterfaces.IObject)_fieldStopperInfos).IsResourceObject)
                {
                    ((ProxyInterfaces.InternalIObject)_fieldStopperInfos).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("StopEdge.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

		public override void InternalGetChildSubObjects(List<ProxyInterfaces.IObject> childObjects)
		{
            try
            {
                // This object is added first, then the list's children unless the list is a
                // resource or named object, then whatever the hook adds.
                childObjects.Add(this);
				
				if( _fieldStopperInfos != null && !((ProxyInterfaces.IObject)_fieldStopperInfos).IsResourceObject && !((ProxyInterfaces.IObject)_fieldStopperInfos).IsNamedObject)
				{
					((ProxyInterfaces.InternalIObject)_fieldStopperInfos).InternalGetChildSubObjects(childObjects);
				}

	            OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("StopEdge.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
		}
		
		/// <summary>
		/// Same order as InternalFindObject, returning true at the first match instead of the
		/// object.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
				
				if( _fieldStopperInfos != null )
				{
                    if (((ProxyInterfaces.InternalIObject)_fieldStopperInfos).InternalIsReferencedInHierarchy(nOid))
                        return true;

                    if (((ProxyInterfaces.IObject)_fieldStopperInfos).OID == nOid)
                    {
                        return true;
                    }
				}

                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("StopEdge.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
		}
		
		#endregion
	}	
}
