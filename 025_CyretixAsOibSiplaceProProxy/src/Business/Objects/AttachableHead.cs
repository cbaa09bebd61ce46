/*
 * Keeps a client-side proxy for an attachable placement head: it holds the head's segment list,
 * its link to a static head definition, a position index and an omit flag, and forwards every
 * change and query to a remote IAttachableHead service channel. Data comes in through LoadData,
 * which fills the fields from a service data contract, either when this proxy is built or when
 * Reload asks the server again. Local writes go to the server first; only after that call succeeds
 * is the old value handed to RollbackManager and the field changed. IUndo.Undo later swaps the
 * recorded values back. Server pushes arrive through the Process*Notification methods, and the
 * Find/GetChild methods walk the segments and the static head to search the object tree. Almost
 * every server call sits in the same retry loop, bounded by the session's
 * MaxNumberOfRetryAttempts, that works with the shared SessionInstance.IsServiceAlive flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

#pragma warning disable 649

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// Serializable so the proxy can be written out; after deserialization,
	/// IDeserializationCallback rebinds it to a session and cache. IUndo lets the rollback
	/// machinery hand recorded property values back to it.
	/// </summary>
	[Serializable()]
	public  sealed  class AttachableHead
	: NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		/// <summary>
		/// Segment list proxy. It is created by LoadData or by the internal constructors that skip
		/// LoadData, and it is null until then. For non-resource objects its change events are
		/// routed to the OnSegments* handlers, which send each change to the server.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Segment> _fieldSegments;

		/// <summary>
		/// Cached StaticAttachableHead proxy. It can be null even when _fieldStaticAttachableHeadId
		/// holds an OID, because LoadData clears it and the property getter resolves it again on
		/// demand.
		/// </summary>
		private StaticAttachableHead _fieldStaticAttachableHead;
		/// <summary>
		/// Holds the OID of the linked static head separately from the cached object, so the link
		/// survives while the object itself is not yet resolved; readonly, so only its contents
		/// change through SetOID.
		/// </summary>
		private readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler _fieldStaticAttachableHeadId = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Coupler();
		/// <summary>
		/// Starts at 0 to match the DefaultValue attribute on HeadPositionIndex; LoadData and
		/// update notifications overwrite it.
		/// </summary>
		private int _fieldHeadPositionIndex = 0;
		/// <summary>
		/// Starts at false to match the DefaultValue attribute on OmitHead.
		/// </summary>
		private bool _fieldOmitHead = false;

		// constructors 
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use AttachableHead(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public AttachableHead( ProxyBiz.StaticAttachableHead objStaticAttachableHead , int? nHeadPositionIndex , bool? bOmitHead )
			{
				// The debug check keeps the log call from running when debug logging is off.
				if ( Logger.IsDebugEnabled )
				{
					// The text is a fixed string, so the OID expression inside it is logged
					// literally and is not evaluated.
					Logger.DoLog( "Starting AttachableHead(objStaticAttachableHead==null?0:objStaticAttachableHead.OID,nHeadPositionIndex,bOmitHead)" );
				}

				// The creation runs inside a session TransactionScope; if an exception leaves the
				// block before Commit, the scope is disposed without being committed.
				using ( var trans = new TransactionScope( SessionInstance ) )
				{
					// Retry loop. When the service is marked down and the session is not
					// initializing, an attempt only runs ForceCheckAlive, which takes the counter
					// by ref and so can change how many attempts remain. Otherwise the real call
					// is made, the service is marked alive and the loop ends. Communication and
					// socket errors go to HandleCommunicationError, which also gets the counter by
					// ref; any other exception is logged and rethrown.
					for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
							}
							else
							{
								// Only the arguments that were supplied are copied into the new
								// data contract; a null argument leaves that contract field at
								// whatever the contract type initialises it to.
								Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead objDataContract = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead();
 
								if ( objStaticAttachableHead != null  )
								{
									// The server is sent only the static head's OID, not the
									// object, so the link is by identifier.
									objDataContract.StaticAttachableHead = objStaticAttachableHead.OID;
								}
								 
								if ( nHeadPositionIndex != null )
								{
									objDataContract.HeadPositionIndex = nHeadPositionIndex.Value;//otherwise default is not set
								}
								
								if( bOmitHead != null  )
								{
									objDataContract.OmitHead = bOmitHead.Value;//otherwise default is not set
								}
								
								
								 
								// The server creates the object from the initial data and returns
								// its full data contract, which LoadData then copies into this
								// proxy, giving it its OID, fields and segment list.
								LoadData( GetChannel().CreateWithInitialData( objDataContract ) );
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog( "AttachableHead(ProxyBiz.StaticAttachableHead objStaticAttachableHead,int? nHeadPositionIndex,bool? bOmitHead): Got exception!", Logger.LogLevel.Error, ex );
							throw;
						}
					}
					// Commit is reached after the loop ends, whether it ended by break or by using
					// up its attempts without an exception.
					trans.Commit();
				}
			}
		
		/// <summary>
		/// Same creation path as the constructor above, but bound to the given session through the
		/// base constructor instead of the default session instance, so it works when several
		/// sessions exist.
		/// </summary>
		public AttachableHead( ProxyBiz.StaticAttachableHead objStaticAttachableHead , int? nHeadPositionIndex , bool? bOmitHead , Session session )
			: base( session )
			{
				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead(objStaticAttachableHead==null?0:objStaticAttachableHead.OID,nHeadPositionIndex,bOmitHead)" );
				}

				using ( var trans = new TransactionScope( SessionInstance ) )
				{
					for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
							}
							else
							{
								Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead objDataContract = new Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead();
 
								if ( objStaticAttachableHead != null  )
								{
									objDataContract.StaticAttachableHead = objStaticAttachableHead.OID;
								}
								 
								if ( nHeadPositionIndex != null )
								{
									objDataContract.HeadPositionIndex = nHeadPositionIndex.Value;//otherwise default is not set
								}
								
								if( bOmitHead != null  )
								{
									objDataContract.OmitHead = bOmitHead.Value;//otherwise default is not set
								}
								
								
								 
								// A success here also sets the session-wide IsServiceAlive flag,
								// which changes how later retry loops in any proxy of this session
								// begin.
								LoadData( GetChannel().CreateWithInitialData( objDataContract ) );
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog( "AttachableHead(ProxyBiz.StaticAttachableHead objStaticAttachableHead,int? nHeadPositionIndex,bool? bOmitHead, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex );
							throw;
						}
					}
					trans.Commit();
				}
			}

		/// <summary>
		/// Called after InitSegments has committed, so the business rules are reloaded only once
		/// the server has rebuilt the segments.
		/// </summary>
		private void OnInitSegmentsBusinessRuleCheck()
		{
			BusinessRuleReload();
		}

		// IDeserializationCallback methods 
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Binds the deserialized object to the session marked for deserialization before
			// anything else, because the cache registration below reads _session.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if ((_session != null) && (IsResourceObject))
			{
				// Only resource objects go into the static non-server cache, matching what
				// LoadData does for them.
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, once the session binding exists.
			SetParentsAfterDeserialization();

		}
		
		/// <summary>
		/// Asks the server for a default AttachableHead through Create() with no initial data.
		/// Unlike the initialising constructors, this call does not run inside a TransactionScope.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use AttachableHead(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public AttachableHead( ) 
			{
				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead()" );
				}

				for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
						}
						else
						{
							// The result of Create() goes straight into LoadData, so the proxy's
							// OID and fields come entirely from the server.
							LoadData( GetChannel().Create( ) );
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 					}
 					catch (System.Net.Sockets.SocketException se)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 					}
					catch (Exception ex)
					{
						Logger.DoLog( "AttachableHead(): Got exception!", Logger.LogLevel.Error, ex );
						throw;
					}
				}
			}
		
	
		/// <summary>
		/// Session-bound version of the default constructor: no initial data, no transaction scope,
		/// and the same retry handling.
		/// </summary>
		public AttachableHead( Session session ) 
			: base( session )
			{
				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead()" );
				}

				for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
						}
						else
						{
							LoadData( GetChannel().Create( ) );
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 					}
 					catch (System.Net.Sockets.SocketException se)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 					}
					catch (Exception ex)
					{
						// Errors other than communication or socket errors are logged with this
						// constructor's signature and rethrown, so construction fails instead of
						// being retried.
						Logger.DoLog( "AttachableHead(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex );
						throw;
					}
				}
			}

		/// <summary>
		/// Wraps a data contract that has already been received as a sub-object of parent, without
		/// any server call. The object is added to the parent's sub-object cache only after it is
		/// loaded, so the cache entry has a valid OID.
		/// </summary>
		internal  AttachableHead( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead data , IObject parent , Session session ) 
			: base( session )
			{
				// Parent should be set before being loaded!

				SetParent( parent, true );
				LoadData( data );
				AddToServerObjectSubObjectCache( parent );
			}
		
		
		/// <summary>
		/// Same as the previous constructor but also records the association id under which the
		/// parent holds this object. _aid is set after LoadData, and OnUpdatedAssociation later
		/// sends it to the server.
		/// </summary>
		internal AttachableHead(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead data, IObject parent, AssociationId aid, Session session) 
			: base( session )
			{
				// Passes false as the second SetParent argument, while the constructor above
				// passes true.
				SetParent(parent, false );
				LoadData(data);
				_aid=aid;
				AddToServerObjectSubObjectCache(parent);
			}
		
		// This constructor should only be used with Notifications or for Undo
		internal  AttachableHead( IObject parent , Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate , Session session )
			: base( session , notificationCreate )
			{
				// The base constructor gets the notification; this body then sets the parent and
				// type and applies any property updates carried with it.
				SetParent( parent , false );
				UpdateObjectType( ObjectType.AttachableHead );
				
				// A create notification may come without an embedded update; in that case the
				// fields keep their initial values.
				if ( notificationCreate.NotificationUpdate != null )
				{
					ProcessUpdateNotification( notificationCreate.NotificationUpdate );
				}
				
				// No LoadData runs on this path, so the segment list is built here directly, with
				// the same association id and server-forwarding handlers that LoadData uses for
				// non-resource objects.
				_fieldSegments = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Segment>(SessionInstance, this, AssociationId.AttachableHead_m_spSegments, false, false);
               _fieldSegments.ListAdding += new ListChangeEvent(OnSegmentsAdding);
               _fieldSegments.ListRemoving += new ListChangeEvent(OnSegmentsRemoving);
               _fieldSegments.ListClearing += new ListChangeEvent(OnSegmentsClearing);
               _fieldSegments.ListSwapping += new ListChangeEvent(OnSegmentsSwapping);
               _fieldSegments.ListMoving += new ListChangeEvent(OnSegmentsMoving);
               
				// Marked loaded by hand because LoadData is not called on this path.
				IsLoaded = true;
				AddToServerObjectSubObjectCache( parent );
			}


		/// <summary>
		/// Creates an empty, already-loaded proxy for the given parent and association without
		/// calling the server. The OID stays at whatever the base class assigns, and the segment
		/// list is built directly as in the notification constructor.
		/// </summary>
		internal AttachableHead( IObject parent , AssociationId aid , Session session ) 
			: base( session )
			{
				SetParent( parent , false );
				UpdateObjectType( ObjectType.AttachableHead);
				
				_fieldSegments = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Segment>(SessionInstance, this, AssociationId.AttachableHead_m_spSegments, false, false);
               _fieldSegments.ListAdding += new ListChangeEvent(OnSegmentsAdding);
               _fieldSegments.ListRemoving += new ListChangeEvent(OnSegmentsRemoving);
               _fieldSegments.ListClearing += new ListChangeEvent(OnSegmentsClearing);
               _fieldSegments.ListSwapping += new ListChangeEvent(OnSegmentsSwapping);
               _fieldSegments.ListMoving += new ListChangeEvent(OnSegmentsMoving);
               
				_aid = aid;
 				IsLoaded = true;
				AddToServerObjectSubObjectCache( parent );
			}
			
		/// <summary>
		/// Entry point used by the base class for generic data contracts: only an AttachableHead
		/// contract is loaded, and any other type is ignored without error.
		/// </summary>
		internal override  void LoadDataFromBase( Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data )
			{
				Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead objDataContract = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead;
				if ( objDataContract != null )
				{
					LoadData( objDataContract );
				}
			}
		
		/// <summary>
		/// Copies a data contract into this proxy under LockObject. It maps temporary OIDs, sets
		/// the fields, registers the object in the cache, creates or syncs the segment list and
		/// resets the static head link. IsLoaded is false while this runs and true once it
		/// finishes.
		/// </summary>
		internal void LoadData( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead data )
			{
				lock ( LockObject )
				{
					// A resource object that is already loaded is never overwritten; non-resource
					// objects are reloaded every time.
					if ( IsLoaded && IsResourceObject) return;

					Logger.DoLog( "Loading AttachableHead with OID: {0}" , data.OID );
					IsLoaded = false;
					// A negative OID is a temporary id. If the session has mapped it, the data
					// contract is rewritten in place, so for example -3 mapped to 1205 makes
					// SetOid(1205); a negative id with no mapping is kept as is.
					if ( data.OID < 0 )
					{
						if ( SessionInstance.MapOids.ContainsKey(data.OID ) )
						{
							data.OID=SessionInstance.MapOids[data.OID];
						}
					}
					

					SetOid( data.OID );
					

					_fieldHeadPositionIndex = data.HeadPositionIndex;


					_fieldOmitHead = data.OmitHead;


					// The object is registered under its final OID here, before the base data and
					// segments load, so lookups made while they load can already find it.
					SessionInstance.ObjectCache.AddNonServerNewlyCreated( OID , this );

					//load the data of the base class
					base.LoadData( data );

					// The first load creates the list. Resource objects get a list with no
					// association id and no change handlers, so edits to it are not sent to the
					// server by this class. Other objects get the forwarding handlers.
					if (_fieldSegments == null )
					{
						if (IsResourceObject)
						{
							_fieldSegments = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Segment>(SessionInstance, this, false, false);
						}
						else
						{
							_fieldSegments = new Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListProxy<Segment>(SessionInstance, this, AssociationId.AttachableHead_m_spSegments, false, false);
			               _fieldSegments.ListAdding += new ListChangeEvent(OnSegmentsAdding);
			               _fieldSegments.ListRemoving += new ListChangeEvent(OnSegmentsRemoving);
			               _fieldSegments.ListClearing += new ListChangeEvent(OnSegmentsClearing);
			               _fieldSegments.ListSwapping += new ListChangeEvent(OnSegmentsSwapping);
			               _fieldSegments.ListMoving += new ListChangeEvent(OnSegmentsMoving);
			            }

				         if( data.Segments != null )
				         {
							foreach ( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment _oDataSegments in data.Segments )
							{
								  // GetOrCreateNonserver returns a Segment proxy for each data
								  // element, and AddInternal with -1 appends it. Neither call goes
								  // through the ListAdding handler shown here, so no server add is
								  // sent while loading.
								  ProxyBiz.Segment _oProxySegments = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment, ProxyBiz.Segment>( SessionInstance , _oDataSegments , _fieldSegments , AssociationId.AttachableHead_m_spSegments , false );
								  _fieldSegments.AddInternal( _oProxySegments , -1 );
							}
						}
		         }
		         else
		         {
		           //we have an existing list so we need to fill it
		           if ( data.Segments != null )
		           {
		           // The dictionary maps positions in data.Segments to proxies the list already
		           // holds. A position in it reuses that proxy; any other position gets a proxy
		           // from GetOrCreateNonserver.
		           Dictionary<int, ProxyBiz.Segment> dictNewIndexesAndObjects = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment, ProxyBiz.Segment>( _fieldSegments, data.Segments );
						   List<ProxyBiz.Segment> listNewElements = new List<ProxyBiz.Segment>( data.Segments.Count );

						   int nIndex = 0;
                     // The new list is built in server order. For example, with data [B', C'] and
                     // the dictionary {0: B}, B is reloaded with B' and C' gets a proxy, so
                     // SyncInternal receives [B, C].
                     foreach ( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment _oDataSegments in data.Segments )
                     {
                     	ProxyBiz.Segment _oNewObject = null;
							if ( dictNewIndexesAndObjects.ContainsKey( nIndex ) )
							{
								//we already have this element in the list so we need to refresh its data contract
								_oNewObject = dictNewIndexesAndObjects[nIndex];
								_oNewObject.LoadData( _oDataSegments );
							}
							else
							{
	   							 // object not in the listproxy, load it with full data
							   _oNewObject = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Segment, ProxyBiz.Segment>( SessionInstance , _oDataSegments , _fieldSegments , AssociationId.AttachableHead_m_spSegments , false );
							}

							listNewElements.Add( _oNewObject );

							//proceed to next item
							nIndex++;
                     }
                     
                     // SyncInternal replaces the list contents with the rebuilt order in one step
                     // instead of editing item by item.
                     _fieldSegments.SyncInternal( listNewElements );

		           }
		           else
		           {
		              // A null segment collection in the data empties an existing list; on first
		              // load the list is simply left empty.
		              _fieldSegments.ClearInternal();
		           }
		         }
		         

					// Only the OID of the static head is stored; the cached object is dropped so
					// the StaticAttachableHead getter fetches it again, and a stale object is
					// never kept after a reload.
					_fieldStaticAttachableHeadId.SetOID(data.StaticAttachableHead, SessionInstance); 
					_fieldStaticAttachableHead = null;

					if ( IsResourceObject )
					{
						SessionInstance.ObjectCache.AddStaticNonServer( OID, this );
					}
					UpdateObjectType( ObjectType.AttachableHead );
					// Gives the base class a chance to react to the loaded contract before the
					// object is marked loaded again.
					OnLoadDataComplete( data );
					IsLoaded = true;
				}
			}
	
		/// <summary>
		/// Fetches this object's current data from the server, identified by OID, parent and server
		/// object, and reloads it through LoadData. A resource object that is already loaded
		/// therefore keeps its current values.
		/// </summary>
		public override void Reload()
		{
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog( "Starting AttachableHead.Reload()" );
			}

			for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
					}
					else
					{
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.AttachableHead data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData( data );
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog( "AttachableHead.Reload(): Got exception!", Logger.LogLevel.Error, ex );
					throw;
				}
			}
		}

		/// <summary>
		/// Forwards a segment add to the server by the segment's OID, after checking that the item
		/// belongs to this session. It always returns -1; no index is computed here.
		/// </summary>
		private int OnSegmentsAdding( object sender , ListChangeArgs args )
		{
			int nIndex = -1;

			using ( var trans = new TransactionScope( SessionInstance ) )
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().SegmentsAdd(OID, ParentId, ServerObjectId, ((ProxyBiz.Segment)args.Item).OID);
				trans.Commit();
			}
			return nIndex;
		}

		private int OnSegmentsRemoving( object sender , ListChangeArgs args )
		{
			int nIndex = -1;

			using ( var trans = new TransactionScope( SessionInstance ) )
			{
				// The server is told the item's position, found by IndexOf in the current list,
				// not its OID; the position has to match the server's list for the right segment
				// to be removed.
				GetChannel().SegmentsRemove(OID, ParentId, ServerObjectId, Segments.IndexOf((ProxyBiz.Segment)args.Item) );
				trans.Commit();
			}
			return nIndex;
		}

		private int OnSegmentsClearing( object sender , ListChangeArgs args )
		{
			int nIndex = -1;

			using ( var trans = new TransactionScope( SessionInstance ) )
			{
				// Clears the server's segment list in a single call.
				GetChannel().SegmentsClear(OID, ParentId, ServerObjectId);
				trans.Commit();
			}
			return nIndex;
		}


		private int OnSegmentsSwapping( object sender , ListChangeArgs args )
		{
			int nIndex = -1;

			using ( var trans = new TransactionScope( SessionInstance ) )
			{
				// Value1 and Value2 from the event args are the two positions, passed to the
				// server unchanged.
				GetChannel().SegmentsSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				trans.Commit();
			}
			return nIndex;
		}

		private int OnSegmentsMoving( object sender , ListChangeArgs args )
		{
			int nIndex = -1;

			using ( var trans = new TransactionScope( SessionInstance ) )
			{
				// Sends a move from position Value1 to Value2; like the other handlers it commits
				// its own small transaction and returns -1.
				GetChannel().SegmentsMove( OID , ParentId , ServerObjectId , args.Value1 , args.Value2 );
				trans.Commit();
			}

			return nIndex;
		}


		[Documentation("A segment is a detachable part of a head that contains a nozzle, which picks up and places a component at a specific point and at a specific angle.  This object property links to the Segment Collection.")]
		[System.ComponentModel.TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
		[Model( true )]
		[CollectionType( "Segment" , Architecture.Attributes.CollectionTypeAttribute.PartType.Value , 1 , global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Object )]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType(Architecture.Types.PropertyType.Collection)]
		public Architecture.Collections.ListProxy<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Segment> Segments 
		{
			// Returns the list held in the field, which can be null if the object has not been
			// loaded.
			get
			{
				return _fieldSegments;
			}
		}

		
		[Documentation("Links to StaticAttachableHead, containing the operating range of a particular head type.")]
		[System.ComponentModel.TypeConverter( typeof( System.ComponentModel.ExpandableObjectConverter ) )]
		[Model( true )]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType( Architecture.Types.PropertyType.Reference )]
		public StaticAttachableHead StaticAttachableHead 
		{
			// Resolves the static head lazily. If the OID is known, the session cache is tried
			// first. If the OID is empty or the cache has no match, the server is asked. If the
			// server returns null, the getter returns null and the id stays unchanged.
			get
			{
				for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
						}
						else
						{
							// Once an object is cached, later reads make no server call, and the
							// loop stops at the break below.
							if (_fieldStaticAttachableHead == null)
							{
								if (_fieldStaticAttachableHeadId.IsLoaded)
								{
									_fieldStaticAttachableHead = SessionInstance.ObjectCache.GetSubObject<ProxyBiz.StaticAttachableHead>(_fieldStaticAttachableHeadId.OID, false);
								}
								if ((_fieldStaticAttachableHeadId.IsEmpty) || (_fieldStaticAttachableHead == null))
								{
									//not loaded, load from server
									Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead ofields = GetChannel().get_StaticAttachableHeadNi(OID, ParentId, ServerObjectId);
									SessionInstance.IsServiceAlive = true;
									if ( ofields != null )
									{
										_fieldStaticAttachableHeadId.SetOID(ofields.OID, SessionInstance);
										// The fetched head is created or reused as a reference
										// object of this head under ServerParentNamed, and then
										// cached in the field.
										_fieldStaticAttachableHead = ObjectInstanceHelper.GetOrCreateNonserverReference<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StaticAttachableHead,ProxyBiz.StaticAttachableHead>(SessionInstance, ofields , this, ServerParentNamed);
									}
								}
							}
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 					}
 					catch (System.Net.Sockets.SocketException se)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 					}
					catch (Exception ex)
					{
						Logger.DoLog( "AttachableHead:ProxyBiz.StaticAttachableHead StaticAttachableHead: Got exception!", Logger.LogLevel.Error, ex );
						throw;
					}
				}
				return _fieldStaticAttachableHead;
			}
			set
			{
				// A write is sent only when the new value differs from the cached one and a link
				// exists or is being set. For example, setting null while nothing is cached and no
				// id is loaded does nothing.
				if (((_fieldStaticAttachableHead == null) || !_fieldStaticAttachableHead.Equals(value)) &&
				    ((_fieldStaticAttachableHeadId.IsLoaded) || (value != null)))
				{

					// Rejects a value from another session before any server call is made.
					ValidateObjectSessionInstances(value);
					using ( var trans = new TransactionScope( SessionInstance ) )
					{
						for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
								}
								else
								{
									// Resolves the old link for undo before the server changes it.
									_fieldStaticAttachableHead = StaticAttachableHead;
									if (value != null)
									{
										// A non-null value is linked on the server by OID only,
										// through the Ref call; the local id follows after the
										// server accepts it.
										GetChannel().set_StaticAttachableHeadRef(OID, ParentId, ServerObjectId, value.OID );
										_fieldStaticAttachableHeadId.SetOID( value.OID, SessionInstance );
										
										// The old head, resolved just above, is recorded for
										// rollback before the field is replaced, so undo can
										// restore the exact previous object.
										RollbackManager.Set( _fieldStaticAttachableHead, PropertyId.AttachableHead_StaticAttachableHead, this );
										_fieldStaticAttachableHead = value;
									}
									else
									{
										// Clearing uses a different server call, then sets the
										// local id to 0.
										GetChannel().set_StaticAttachableHead(OID, ParentId, ServerObjectId, null );
										_fieldStaticAttachableHeadId.SetOID( 0, SessionInstance );
										
										RollbackManager.Set( _fieldStaticAttachableHead, PropertyId.AttachableHead_StaticAttachableHead, this );
										if (ServerParentNamed != null)
										{
                                           // When the link is cleared, the old head is also
                                           // removed from the named server parent's sub-objects,
                                           // since this head no longer references it.
                                           ServerParentNamed.RemoveSubObject(_fieldStaticAttachableHead);
										}
										_fieldStaticAttachableHead = null;
									}
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 							}
 							catch (System.Net.Sockets.SocketException se)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 							}
							catch (Exception ex)
							{
								Logger.DoLog( "AttachableHead:ProxyBiz.StaticAttachableHead StaticAttachableHead: Got exception!", Logger.LogLevel.Error, ex );
								throw;
							}
						}
						trans.Commit();
					}
				}
			}
		}
		
		[System.ComponentModel.DefaultValue( 0 )]
		[Documentation("Index pointing to an HeadPositionObject in the currently configured static attachable head.This selects e.g. the configured head height.")]
		[Model( true )]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType( Architecture.Types.PropertyType.Primitive )]
		public int HeadPositionIndex
		{
			// Returns the local value only; the server is not asked.
			get
			{
				return _fieldHeadPositionIndex;
			}
			set
			{
				// Setting the same value does nothing, so there is no server call and no rollback
				// entry.
				if ( _fieldHeadPositionIndex.Equals( value ) ) return;
				using ( var trans = new TransactionScope( SessionInstance ) )
				{
					for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
							}
							else
							{
								// The server is updated first. If it throws, the field keeps its
								// old value and nothing is recorded for rollback.
								GetChannel().set_HeadPositionIndex(OID, ParentId, ServerObjectId, value );
								
								// The old value is recorded before the field changes, so
								// IUndo.Undo gets back exactly the previous index.
								RollbackManager.Set( _fieldHeadPositionIndex, PropertyId.AttachableHead_HeadPositionIndex, this );
								_fieldHeadPositionIndex = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
 						{
 							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 						}
 						catch (System.Net.Sockets.SocketException se)
 						{
 							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 						}
						catch (Exception ex)
						{
							Logger.DoLog( "AttachableHead:int HeadPositionIndex: Got exception!", Logger.LogLevel.Error, ex );
							throw;
						}
					}
					trans.Commit();
				}
			}
		}
		
		[System.ComponentModel.DefaultValue( false )]
		[Documentation("Omits a placement head. The optmizer won't assign any placement position to the head and won't assign any fiducial measurement to the PCB Camera mounted on the heads gantry. This can be used to deactivate a head on the station in case of e.g.. enduring maintainance operations.")]
		[Model( true )]
		[Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes.PropertyStereoType( Architecture.Types.PropertyType.Primitive )]
		public bool OmitHead
		{
			get
			{
				return _fieldOmitHead;
			}
			set
			{
				// Setting the same flag again does nothing, so there is no server call and no
				// rollback entry.
				if ( _fieldOmitHead.Equals( value ) ) return;
				using ( var trans = new TransactionScope( SessionInstance ) )
				{
					for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
							}
							else
							{
								// Same order as HeadPositionIndex: server call first, then the
								// rollback record, then the local field.
								GetChannel().set_OmitHead(OID, ParentId, ServerObjectId, value );
								
								RollbackManager.Set( _fieldOmitHead, PropertyId.AttachableHead_OmitHead, this );
								_fieldOmitHead = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (System.ServiceModel.CommunicationException ce)
 						{
 							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 						}
 						catch (System.Net.Sockets.SocketException se)
 						{
 							ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 						}
						catch (Exception ex)
						{
							Logger.DoLog( "AttachableHead:bool OmitHead: Got exception!", Logger.LogLevel.Error, ex );
							throw;
						}
					}
					trans.Commit();
				}
			}
		}
		
		
		[Model( false )]
		public bool SupportsOmit
		{
			// Asked from the server on every read and never cached; it returns false if the loop
			// ends without a successful call.
			get
			{
				bool bReturn = false;
				for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
						}
						else
						{
							bReturn = GetChannel().get_SupportsOmit(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 					}
 					catch (System.Net.Sockets.SocketException se)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 					}
					catch (Exception ex)
					{
						Logger.DoLog( "AttachableHead:bool SupportsOmit: Got exception!", Logger.LogLevel.Error, ex );
						throw;
					}
				}
				return bReturn;
			}
		}
		
		
		[Model( false )]
		public bool IsAnySegmentFixed
		{
			get
			{
				// Asked from the server on every read; a change to a segment is seen on the next
				// read without any reload.
				bool bReturn = false;
				for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
						}
						else
						{
							bReturn = GetChannel().get_IsAnySegmentFixed(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (System.ServiceModel.CommunicationException ce)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 					}
 					catch (System.Net.Sockets.SocketException se)
 					{
 						ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 					}
					catch (Exception ex)
					{
						Logger.DoLog( "AttachableHead:bool IsAnySegmentFixed: Got exception!", Logger.LogLevel.Error, ex );
						throw;
					}
				}
				return bReturn;
			}
		}
		
		// object methods 
		
		public  SpatialCube GetTravelRangeCube(  )
			{
				// Returns null when the server returns no cube. A returned cube is wrapped as a
				// non-server proxy owned by this head.
				try
				{

					SpatialCube pReturnValue = null;
					
					Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube repnReturnValue = null;
					using ( var trans = new TransactionScope( SessionInstance ) )
					{
						for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
								}
								else
								{
									// The retry loop here has no general catch; other exceptions
									// go to the outer catch, which logs them and rethrows.
									repnReturnValue =  GetChannel().GetTravelRangeCube(OID, ParentId, ServerObjectId );
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 							}
 							catch (System.Net.Sockets.SocketException se)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 							}
						}
						if ( repnReturnValue != null )
						{
							pReturnValue = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.SpatialCube, ProxyBiz.SpatialCube>( SessionInstance, repnReturnValue, this, true );
						}
						
						trans.Commit();
					}
					
					return pReturnValue;
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.GetTravelRangeCube(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}


		public  void GetTravelRangeSelectors( out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector pnStaticSupportPinPickerTypeTravelRangeSelector , out Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticTableTravelRangeSelector pnStaticTableTravelRangeSelector )
			{
				// The server returns the two selectors as integers through out parameters, and
				// they are cast to the proxy enum types by numeric value.
				try
				{
					int nstaticSupportPinPickerTypeTravelRangeSelector=0;
int nstaticTableTravelRangeSelector=0;

					// Both out parameters are given Undefined first, so they are set even if an
					// exception leaves the method early.
					pnStaticSupportPinPickerTypeTravelRangeSelector = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector.Undefined;
pnStaticTableTravelRangeSelector = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticTableTravelRangeSelector.Undefined;

					using ( var trans = new TransactionScope( SessionInstance ) )
					{
						for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
								}
								else
								{
									 // The _Int variant of the call carries enum values as plain
									 // integers.
									 GetChannel().GetTravelRangeSelectors_Int(OID, ParentId, ServerObjectId, out nstaticSupportPinPickerTypeTravelRangeSelector, out nstaticTableTravelRangeSelector  );
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 							}
 							catch (System.Net.Sockets.SocketException se)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 							}
						}
						pnStaticSupportPinPickerTypeTravelRangeSelector = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticSupportPinPickerTypeTravelRangeSelector)nstaticSupportPinPickerTypeTravelRangeSelector;
pnStaticTableTravelRangeSelector = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.StaticTableTravelRangeSelector)nstaticTableTravelRangeSelector;

						trans.Commit();
					}
				}
				catch ( Exception ex )
				{
					// The log text names GetTravelRangeSelectors_Int, the channel call, not this
					// method's name.
					Logger.DoLog( "AttachableHead.GetTravelRangeSelectors_Int(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}


		/// <summary>
		/// Asks the server to rebuild this head's segments, commits, and only then reloads the
		/// business rules, outside the transaction.
		/// </summary>
		public  void InitSegments(  )
			{
				try
				{
					using ( var trans = new TransactionScope( SessionInstance ) )
					{
						for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
						{
							try
							{
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
								}
								else
								{
									GetChannel().InitSegments(OID, ParentId, ServerObjectId );
									SessionInstance.IsServiceAlive = true;
									break;
								}
							}
							catch (System.ServiceModel.CommunicationException ce)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
 							}
 							catch (System.Net.Sockets.SocketException se)
 							{
 								ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
 							}
						}
						
						trans.Commit();
					}
					// Not reached if the transaction block throws, because the outer catch
					// rethrows first.
					OnInitSegmentsBusinessRuleCheck();
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.InitSegments(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}
		
		
		/// <summary>
		/// Tells the server that the association holding this object changed, sending _aid, which
		/// the association constructor set; the retry loop is the same as elsewhere.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if ( Logger.IsDebugEnabled )
			{
				Logger.DoLog( "Starting AttachableHead.OnUpdatedAssociation()" );
			}

			for (int nRetryCounter = 0; nRetryCounter < SessionInstance.MaxNumberOfRetryAttempts; nRetryCounter++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive( SessionInstance, ref nRetryCounter);
					}
					else
					{
						// OID is passed in the first position, as in the other calls; the association id is sent as its integer value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid );
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, ce, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref nRetryCounter, se, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog( "AttachableHead.OnUpdatedAssociation(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}
		}
		
		//proxy methods 
		
		
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IAttachableHead GetChannel()
			{
				// The channel is looked up from SessionManager on each call by the contract name
				// and this proxy's session; this class does not cache it.
				return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IAttachableHead>("IAttachableHead", SessionInstance);
			}

		/// <summary>
		/// Lets generic code reach the raw service channel through IProxy without knowing the
		/// concrete contract type.
		/// </summary>
		object IProxy.GetProxy()
			{
				return GetChannel();
			}
		
		
		/// <summary>
		/// Routes a server create notification by its association id: creations under the segments
		/// association go to the list proxy, and all others go to the custom hook.
		/// </summary>
		internal override  void ProcessCreateNotification( Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate )
			{
				AssociationId eAssociationId = (AssociationId)notificationCreate.AID_Int;
				switch ( eAssociationId )
				{
					case AssociationId.AttachableHead_m_spSegments:
						_fieldSegments.ProcessCreateNotification(notificationCreate);
						break;
					default:
						{
							OnCustomProcessCreateNotification( notificationCreate );
							break;
						}
				}
			}

			/// <summary>
			/// The segment list gets the delete first; only if it reports that it did not handle
			/// the OID is the custom hook asked.
			/// </summary>
			internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
			{
				if (_fieldSegments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				{
					return true;
				}
				return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
			}

		/// <summary>
		/// Applies each packet of a server update to the matching field through the base helpers,
		/// which also take the packet version. The static head packet carries an OID as an int,
		/// while the other two carry the new primitive value.
		/// </summary>
		internal override  void ProcessUpdateNotification( Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate )
			{
				foreach ( Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets )
				{
					int nPacketVersion = packet.Version;
					switch ( (PropertyId)packet.PropertyId_Int )
					{
						case PropertyId.AttachableHead_StaticAttachableHead:
							// The reference helper receives both the cached object and its id
							// coupler, so it can update the OID and the cached proxy together.
							SetVersionAndUpdateReference<ProxyBiz.StaticAttachableHead>( PropertyId.AttachableHead_StaticAttachableHead , nPacketVersion , ref _fieldStaticAttachableHead , _fieldStaticAttachableHeadId , (int)packet.NewValue );
							break;
						case PropertyId.AttachableHead_HeadPositionIndex:
							SetVersionAndUpdate<int>( PropertyId.AttachableHead_HeadPositionIndex , nPacketVersion , ref _fieldHeadPositionIndex , (int)packet.NewValue );
							break;
						case PropertyId.AttachableHead_OmitHead:
							SetVersionAndUpdate<bool>( PropertyId.AttachableHead_OmitHead , nPacketVersion , ref _fieldOmitHead , (bool)packet.NewValue );
							break;
						default:
						{
							// not one of this object's properties, pass it on
							OnCustomProcessUpdateNotification( packet );
							break;
						}
					}
				}
			}

	
		/// <summary>
		/// Public wrapper that logs and delegates to InternalFindObject. The finally block logs the
		/// outcome even when the search throws.
		/// </summary>
		public override  IObject  FindObject(
			int nOid)
			{
				IObject oFoundObject = null;
				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead[{1}]:FindObject({0})" , nOid , OID );
				}

				try
				{

					oFoundObject = InternalFindObject( nOid );
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.FindObject(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
				finally
				{
					if ( oFoundObject != null )
					{
						Logger.DoLog( "AttachableHead[{2}].FindObject({0}) found object type: {1}" , nOid , oFoundObject.GetType().Name , OID );
					}
					else
					{
						Logger.DoLog( "AttachableHead[{1}].FindObject({0}) did not find Object" , nOid , OID );
					}
				}


				return oFoundObject;
			}

		/// <summary>
		/// Same wrapper pattern around InternalFindObjectDeep, with the result logged whether or
		/// not an object was found.
		/// </summary>
		public override  IObject  FindObjectDeep(
			int nOid)
			{
				IObject oFoundObject = null;
				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead[{1}]:FindObjectDeep({0})" , nOid , OID );
				}

				try
				{

					oFoundObject = InternalFindObjectDeep( nOid );
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.FindObjectDeep(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
				finally
				{
					if ( oFoundObject != null )
					{
						Logger.DoLog( "AttachableHead[{2}].FindObjectDeep({0}) found object type: {1}" , nOid , oFoundObject.GetType().Name , OID );
					}
					else
					{
						Logger.DoLog( "AttachableHead[{1}].FindObjectDeep({0}) did not find Object" , nOid , OID );
					}
				}


				return oFoundObject;
			}

		/// <summary>
		/// Throws on a null dictionary before logging, because the finally block reads
		/// dictServerObjects.Count.
		/// </summary>
		public override  void  GetChildServerObjects(
			bool bOnlyIncludeLoaded,
			int nHierarchyLevel,
			Dictionary<ServerObjectBase,int> dictServerObjects)
			{
				if ( dictServerObjects == null ) throw new ArgumentNullException( "dictServerObjects" );

				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead[{2}]:GetChildServerObjects({0},{1})" , bOnlyIncludeLoaded , nHierarchyLevel , OID );
				}

				try
				{

					InternalGetChildServerObjects( bOnlyIncludeLoaded , nHierarchyLevel , dictServerObjects );
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.GetChildServerObjects(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
				finally
				{
					Logger.DoLog( "AttachableHead[{2}]:GetChildServerObjects({0},{1}) returning {3} objects." , bOnlyIncludeLoaded , nHierarchyLevel , OID , dictServerObjects.Count );
				}


				return;
			}

		/// <summary>
		/// Null is rejected up front because the internal walk adds to the list without checking.
		/// </summary>
		public override  void  GetChildSubObjects(
			List<IObject> childObjects)
			{
				if ( childObjects == null ) throw new ArgumentNullException( "childObjects" );


				try
				{

					InternalGetChildSubObjects( childObjects );
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.GetChildSubObjects(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}


				return;
			}

		/// <summary>
		/// Logs and delegates to InternalFindServerObject; the lookup is by server object id, not
		/// by OID.
		/// </summary>
		public override  IObject  FindServerObject(
			int nServerObjectId)
			{
				IObject oFoundObject = null;
				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead[{1}]:FindServerObject({0})" , nServerObjectId , OID );
				}

				try
				{

					oFoundObject = InternalFindServerObject( nServerObjectId );
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.FindServerObject(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
				finally
				{
					if ( oFoundObject != null )
					{
						Logger.DoLog( "AttachableHead[{2}].FindServerObject({0}) found object type: {1}" , nServerObjectId , oFoundObject.GetType().Name , OID );
					}
					else
					{
						Logger.DoLog( "AttachableHead[{1}].FindServerObject({0}) did not find Object" , nServerObjectId , OID );
					}
				}


				return oFoundObject;
			}

		/// <summary>
		/// Logs the boolean result in finally and returns it; exceptions are logged and rethrown.
		/// </summary>
		public override  bool  IsReferencedInHierarchy(
			int nOid)
			{
				bool bResult = false;
				if ( Logger.IsDebugEnabled )
				{
					Logger.DoLog( "Starting AttachableHead[{1}]:IsReferencedInHierarchy({0})" , nOid , OID );
				}

				try
				{

					bResult = InternalIsReferencedInHierarchy( nOid );
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.IsReferencedInHierarchy(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
				finally
				{
					Logger.DoLog( "AttachableHead[{2}].IsReferencedInHierarchy({0}) returning: {1}" , nOid , bResult , OID );
				}


				return bResult;
			}

		/// <summary>
		/// Only the first UndoProperty of the operation is applied. Each case swaps the current and
		/// recorded values, so running the same undo again restores the later state. For example,
		/// an index of 2 with a recorded 0 becomes 0, and 2 is stored back.
		/// </summary>
		void IUndo.Undo( UndoOperation operation)
		{
			UndoProperty oUndoProperty = operation[0];
			PropertyId ePropertyId = oUndoProperty.Id;
			object objOriginalValue = oUndoProperty.Value;
			switch ( ePropertyId )
			{
				case PropertyId.AttachableHead_StaticAttachableHead:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldStaticAttachableHead + "] Orig Value = [" + objOriginalValue + "]." , "Undo");
					// A current head that is being replaced by a different object is detached from
					// its sub-object cache and parent.
					if ((_fieldStaticAttachableHead != null) && ((object)_fieldStaticAttachableHead != (object)(StaticAttachableHead)objOriginalValue))
					{
						_fieldStaticAttachableHead.RemoveFromSubObjectCacheAndSetParentNull();
					}
					object objTempAttachableHead = _fieldStaticAttachableHead;
					_fieldStaticAttachableHead = (StaticAttachableHead)objOriginalValue;
					if (_fieldStaticAttachableHead != null)
					{
						// The restored head is attached to this head again and registered as its
						// sub-object.
						_fieldStaticAttachableHead.SetParent(this, false);
						_fieldStaticAttachableHead.AddToServerObjectSubObjectCache(this);
					}
					// The replaced head is stored back into the undo entry, so redo can put it
					// back.
					objOriginalValue = objTempAttachableHead;
					break;
				case PropertyId.AttachableHead_HeadPositionIndex:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldHeadPositionIndex + "] Orig Value = [" + objOriginalValue + "]."	, "Undo");
					object objHeadPositionIndex = _fieldHeadPositionIndex;
					// The recorded value is unboxed straight to int; the server is not called,
					// only the local field changes.
					_fieldHeadPositionIndex = (int)objOriginalValue;
					objOriginalValue = objHeadPositionIndex;
					break;
				case PropertyId.AttachableHead_OmitHead:
					Logger.DoLog( "Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + ePropertyId + "] Value ] [" + _fieldOmitHead + "] Orig Value = [" + objOriginalValue + "]."	, "Undo");
					object objOmitHead = _fieldOmitHead;
					_fieldOmitHead = (bool)objOriginalValue;
					objOriginalValue = objOmitHead;
					break;
				default:
				{
					//may be custom enhanced 
					objOriginalValue = OnCustomUndo(ePropertyId, objOriginalValue);
					break;
				}
			}
			// Writing back into the undo entry makes the operation reversible in place.
			oUndoProperty.Value = objOriginalValue;
		}

		// Internal find methods 
		
		public override  IObject  InternalFindObject(
			int nOid)
			{
				try
				{
					// Search order: this object, the segments' contents, the list itself, the
					// static head's subtree, then the custom hook. The first match wins.
					if ( OID == nOid )
					{
						return this;
					}
					
					IObject oFoundObject = null;
					if ( _fieldSegments != null )
					{
						oFoundObject = _fieldSegments.InternalFindObject(nOid);
						
						if ( oFoundObject != null )
						{
							return oFoundObject;
						}
						// The list proxy has its own OID and can itself be the target, checked
						// after its contents.
						if ( _fieldSegments.OID == nOid )
						{
							return _fieldSegments;
						}
					}
					// Only a static head that is already cached is searched; this never triggers
					// the lazy server fetch of the property getter.
					if ( _fieldStaticAttachableHead != null )
					{
						oFoundObject = _fieldStaticAttachableHead.InternalFindObject(nOid);
						
						if ( oFoundObject != null )
						{
							return oFoundObject;
						}
						if ( _fieldStaticAttachableHead.OID == nOid )
						{
							return _fieldStaticAttachableHead;
						}
					}
					
					oFoundObject = OnInternalFindObject(nOid);
					
					return oFoundObject;
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.InternalFindObject(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}

		/// <summary>
		/// Same order as InternalFindObject, but it calls the Deep variants on the children.
		/// </summary>
		public override  IObject  InternalFindObjectDeep(
			int nOid)
			{
				try
				{
					IObject oFoundObject = null;
					if ( OID == nOid )
					{
						return this;
					}
					
					if ( _fieldSegments != null )
					{
						oFoundObject = _fieldSegments.InternalFindObjectDeep(nOid);
						
						if ( oFoundObject != null )
						{
							return oFoundObject;
						}
						if ( _fieldSegments.OID == nOid )
						{
							return _fieldSegments;
						}
					}
					if ( _fieldStaticAttachableHead != null )
					{
						oFoundObject = _fieldStaticAttachableHead.InternalFindObjectDeep(nOid);
						
						if ( oFoundObject != null )
						{
							return oFoundObject;
						}
						if ( _fieldStaticAttachableHead.OID == nOid )
						{
							return _fieldStaticAttachableHead;
						}
					}
					
					oFoundObject = OnInternalFindObjectDeep(nOid);
					
					return oFoundObject;
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.InternalFindObjectDeep(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}

		/// <summary>
		/// Unlike the OID searches, this object is not compared itself; only the children and the
		/// custom hook are searched by server object id.
		/// </summary>
		public override  IObject  InternalFindServerObject(
			int nServerObjectId)
			{
				try
				{
					IObject oFoundObject = null;
					if ( _fieldSegments != null )
					{
						oFoundObject = _fieldSegments.InternalFindServerObject(nServerObjectId);
						
						if ( oFoundObject != null )
						{
							return oFoundObject;
						}
					}
					if ( _fieldStaticAttachableHead != null )
					{
						oFoundObject = _fieldStaticAttachableHead.InternalFindServerObject(nServerObjectId);
						
						if ( oFoundObject != null )
						{
							return oFoundObject;
						}
					}
					
					oFoundObject = OnInternalFindServerObject(nServerObjectId);
					
					return oFoundObject;
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.InternalFindServerObject(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}

		public override  void  InternalGetChildServerObjects(
			bool bOnlyIncludeLoaded,
			int nHierarchyLevel,
			Dictionary<ServerObjectBase,int> dictServerObjects)
			{
				try
				{
					// The level is raised once before the children are visited, so if this head is
					// called at level 2 its segments and static head receive 3.
					nHierarchyLevel++;
					if ( _fieldSegments != null )
					{
					// Resource children are not walked for server objects.
					if(!_fieldSegments.IsResourceObject)
						{
						_fieldSegments.InternalGetChildServerObjects( bOnlyIncludeLoaded , nHierarchyLevel , dictServerObjects );
						}
					}
					if ( _fieldStaticAttachableHead != null )
					{
					if(!_fieldStaticAttachableHead.IsResourceObject)
						{
						_fieldStaticAttachableHead.InternalGetChildServerObjects( bOnlyIncludeLoaded , nHierarchyLevel , dictServerObjects );
						}
					}
					
					// The custom hook receives the same increased level as the children.
					OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.InternalGetChildServerObjects(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}

		public override  void  InternalGetChildSubObjects(
			List<IObject> childObjects)
			{
				try
				{
					// This object is added before its children, so the list comes out parent
					// first.
					childObjects.Add(this);
					
					if ( _fieldSegments != null )
					{
					// Resource or named children are not added, since this head does not own them
					// as sub-objects.
					if(!_fieldSegments.IsResourceObject && !_fieldSegments.IsNamedObject)
						{
						_fieldSegments.InternalGetChildSubObjects( childObjects );
						}
					}
					if ( _fieldStaticAttachableHead != null )
					{
					if(!_fieldStaticAttachableHead.IsResourceObject && !_fieldStaticAttachableHead.IsNamedObject)
						{
						_fieldStaticAttachableHead.InternalGetChildSubObjects( childObjects );
						}
					}
					
					// The hook runs after the built-in children, so any extra sub-objects come
					// last in the list.
					OnInternalGetChildSubObjects(childObjects);
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.InternalGetChildSubObjects(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}

		public override  bool  InternalIsReferencedInHierarchy(
			int nOid)
			{
				try
				{
					// True if the OID is this object, anywhere in the segments, the segment list
					// itself, or the cached static head's subtree, in that order; otherwise the
					// custom hook decides.
					if ( OID == nOid )
					{
						return true;
					}
					
					// nested components
					if ( _fieldSegments != null )
					{
						if ( _fieldSegments.InternalIsReferencedInHierarchy(nOid) )
						{
							return true;
						}
						
						if ( _fieldSegments.OID == nOid )
						{
							return true;
						}
					}
					// An unresolved static head, where only the id is held, is not checked; only a
					// cached object takes part.
					if ( _fieldStaticAttachableHead != null )
					{
						if ( _fieldStaticAttachableHead.InternalIsReferencedInHierarchy(nOid) )
						{
							return true;
						}
						
						if ( _fieldStaticAttachableHead.OID == nOid )
						{
							return true;
						}
					}
					
					return OnInternalIsReferencedInHierarchy(nOid);
				}
				catch ( Exception ex )
				{
					Logger.DoLog( "AttachableHead.InternalIsReferencedInHierarchy(): Got exception!" , Logger.LogLevel.Error , ex );
					throw;
				}
			}

	}

}
#pragma warning restore 649
