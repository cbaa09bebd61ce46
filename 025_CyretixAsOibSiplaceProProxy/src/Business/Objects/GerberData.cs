/*
 * Acts as the client-side proxy of a Gerber data object held by a remote service. Apart from the
 * GerberFiles list, each property get or set and each operation is a call over the IGerberData
 * channel that SessionManager supplies for the object's session, and each call identifies the
 * object by OID, ParentId and ServerObjectId. Remote calls run inside a retry loop that first
 * checks the session's liveness flag and hands communication and socket errors to
 * ReliableChannelHelper; setters and operations also run inside a TransactionScope that is
 * committed after the loop. LoadData is where local state is filled from a contract object: it
 * maps negative OIDs through the session, registers the object in the session cache, and builds or
 * resynchronises the GerberFiles ListProxy, whose add, remove, clear, swap and move events are
 * forwarded to the server. Server notifications, undo and hierarchy lookups are tried first
 * against the file list and then passed to the custom hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Using Directives
	
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.ServiceModel;
	using System.Drawing;
	using System.ComponentModel;
	using System.Resources;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy;
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	
	using Proxy = Cyretix.As.Oib.SiplacePro.Proxy;
	
	#endregion
	
	#region Design Decisions / Useful Info
	#endregion
	
	///<summary>
	///
	///.Documentation Gerber object class
	///.End
	///
	///</summary>
	[Serializable()]
	public sealed class GerberData : Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, IProxy, IUndo
	{		///<summary>
		///Contains the array of Gerber files
		///</summary>
		private ListProxy<GerberFile> _fieldGerberFiles;
		/// <summary>
		/// Reinit the parser if errors are detected with the .rep file.
		/// </summary>
		private void OnReInitParserBusinessRuleCheck()
		{
		}

		/// <summary>
		/// Called only from AddGerberFile, after its transaction scope has committed and only if no
		/// exception escaped. AddGerberFile never touches _fieldGerberFiles itself, so any local
		/// refresh after an add depends on this call.
		/// </summary>
		private void OnAddGerberFileBusinessRuleCheck()
		{
			// We must make the server reload the gerber data from the file.
			BusinessRuleReload();
		}

		/// <summary>
		/// Post-processing step for GetLayerName. It receives the string the server returned
		/// together with the caller's original layer setting, and returns the server string
		/// unchanged, so a null left by a retry loop that made no successful call is passed
		/// straight back to the caller.
		/// </summary>
		private string OnGetLayerNameBusinessRuleCheck(string proxyReturn, GerberLayerDisplaySetting layerSetting)
		{
			return proxyReturn;
		}

		/// <summary>
		/// Called only from CleanUp, after the transaction has committed. It runs the same reload
		/// as the add-file hook, because CleanUp changes the layer settings on the server and does
		/// not touch the local list.
		/// </summary>
		private void OnCleanUpBusinessRuleCheck()
		{
			// We must make the server reload the gerber data from the file.
			BusinessRuleReload();
		}

		/// <summary>
		/// Add Gerber File
		/// </summary>
		/// <param name="stream">stream of Gerber file data</param>
		/// <param name="strFilename">Gerber Filename</param>
		public void AddGerberFile(System.IO.Stream stream, System.String strFilename)
		{
			// The outer try makes sure that any exception is logged under this method's name and
			// then rethrown unchanged. This includes a stream conversion failure or a
			// non-communication error from the channel, which the inner catches do not handle.
			try
			{
                // The stream is read completely into one string before any transaction is opened
                // or the server is contacted. If reading fails, nothing has been sent. The file
                // contents travel to the server as a single string argument, not as a stream.
                System.String strStream = Helper.ConvertStreamToString(stream);
				// Commit is reached only if the retry loop ends without an exception escaping it.
				// An error that propagates from inside the loop leaves the scope through Dispose
				// without Commit.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					// Standard retry loop used by every remote call in this class. Each pass
					// either triggers a liveness check or makes the call. Suppose
					// MaxNumberOfRetryAttempts is 3 and the service is marked dead: pass 0 runs
					// ForceCheckAlive, pass 1 makes the call and breaks. ForceCheckAlive and
					// HandleCommunicationError receive retry by ref, so they can also move the
					// counter. If MaxNumberOfRetryAttempts is 0, the loop body never runs.
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							// Calls are skipped only when the service is flagged dead and the
							// session is not initialising. During initialisation the call is
							// attempted even if the flag is false.
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								
								// The server finds the target object from OID, ParentId and
								// ServerObjectId, then receives the file contents and filename.
								GetChannel().AddGerberFile(OID, ParentId, ServerObjectId, strStream, strFilename);
								// After a success the session is flagged alive again, so later
								// calls made by any proxy on this session skip the liveness check.
								SessionInstance.IsServiceAlive = true;
								// Leaving the loop here matters: without the break, the same file
								// would be sent again on every remaining pass.
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							// Communication failures are not rethrown here.
							// HandleCommunicationError decides, through the ref counter, whether
							// more passes remain.
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							// Socket errors are handled the same way as WCF communication errors.
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
					}
					// Commit also runs when every pass was spent on liveness checks or handled
					// errors. The transaction is therefore committed even if the file was never
					// sent.
					transactionScope.Commit();
				}
				
				
				// The reload hook runs outside the transaction, after Commit.
				OnAddGerberFileBusinessRuleCheck();
			}
			catch (Exception ex)
			{
				// throw; rethrows with the original stack trace, so callers see the underlying
				// failure and the log keeps a record of it.
				Logger.DoLog("GerberData:AddGerberFile(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
			
		}

		/// <summary>
		/// Runs after the whole serialized graph has been rebuilt. The object must be reattached to
		/// a live session before it can make any channel call.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
    	{
			// The session comes from Session.InitializingSessionForDeserialization, not from the
			// serialized fields. That session must therefore be set before deserialization
			// completes, or the object stays unattached.
			SetSessionInstance(Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Session.InitializingSessionForDeserialization);
			// Resource objects are put back into the static part of the object cache, which
			// matches the registration LoadData performs for them.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticNonServer(OID, this);
			}
			// Parent links are restored last, once the session is in place.
			SetParentsAfterDeserialization();
		}
		
		#region Constructors, Destructors and Finalize
		/// <summary>
		/// Constructor to be used by client applications
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use GerberData(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public GerberData()
        {
            // The start message is only built when debug logging is on, which keeps the
            // constructor cheap otherwise.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData()");
            }

			// Creates a brand-new object on the server using the default session of the base
			// constructor. The contract that Create returns is then loaded, which gives this proxy
			// its OID and file list.
			for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					}
					else
					{
						// If the loop ends without reaching this line, LoadData never runs. The
						// instance is then left unloaded, with no OID set and a null GerberFiles
						// list.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException commEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
				}
				catch (Exception ex)
				{
					// Any other exception is logged and rethrown, so construction fails and the
					// caller gets no instance.
					Logger.DoLog("GerberData(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
        }

		/// <summary>
		/// Constructor to be used by client applications
		/// </summary>
		/// <param name='session'>The session instance (fixed session id)</param>
		public GerberData(Session session)
			: base(session)
        {
            // Same creation sequence as the parameterless constructor, but bound to the given
            // session, so several sessions can each create their own objects.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData(ProxyArch.Session session)");
            }
            
			// The retry loop uses the limits and liveness flag of the session passed in, not a
			// default one.
			for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					}
					else
					{
						// Create is called on the channel of this session, and the returned
						// contract sets OID and GerberFiles.
						LoadData(GetChannel().Create());
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException commEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
				}
				catch (Exception ex)
				{
					// Non-communication failures end construction after being logged.
					Logger.DoLog("GerberData(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
        }
		
		/// <summary>
		/// Constructor to be used when retrieving child objects and a parent is known
		/// </summary>
		/// <param name="data">The contract part</param>
		/// <param name="parent">The parent object</param>
		/// <param name="session">The session this object belongs to</param>
		internal GerberData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData data, IObject parent, Session session) 
			: base(session)
		{
			// The parent link is set first. LoadData then sets the OID, and only then is the
			// object added to the parent's sub-object cache. Caching before LoadData would
			// register an object without its OID.
			SetParent(parent, false);
			
			LoadData(data);
			
			// Registers this child with its parent so that later lookups through the parent can
			// find it.
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Constructor to be used when retrieving child objects and a parent is known
		/// </summary>
		/// <param name="data">The contract part</param>
		/// <param name="parent">The parent object</param>
		/// <param name='session'>The session this object belongs to</param>
		internal GerberData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData data, IObject parent, AssociationId aid, Session session) 
			: base(session)
		{
			// Same as the constructor above, with the association id also stored.
			SetParent(parent, false);
			
			LoadData(data);
			
			// _aid is only assigned by the constructors that take an AssociationId.
			// OnUpdatedAssociation sends it to the server.
			_aid = aid;
			
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Constructor to be used when a object has been pushed from server to client and a parent is known
		/// </summary>
		/// <param name="parent">The parent object</param>
		/// <param name="notificationCreate">The create notification</param>
		/// <remarks> 
		/// We can only have update notifications for subobjects of resourceobjects.
		/// </remarks>
		internal GerberData(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, Session session): base(session, notificationCreate)
		{
			// Builds a proxy from a server push instead of a contract object. LoadData is not
			// called, so the object type and the file list are set up here by hand.
			SetParent(parent, false);
			// LoadData normally sets the object type; this constructor skips LoadData, so it sets
			// it here.
			UpdateObjectType(ObjectType.GerberData);
			
			// The update notification is optional. When present it is applied before the list
			// exists, which works because ProcessUpdateNotification in this class only passes
			// packets to the custom hook.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}
			
			// Starts with an empty list bound to the GerberFiles association. The handlers
			// attached below forward later client-side changes to the server.
			_fieldGerberFiles = new ListProxy<GerberFile>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberData_m_spGerberFiles, false, false);
			_fieldGerberFiles.ListAdding += OnGerberFilesAdding;
			_fieldGerberFiles.ListRemoving += OnGerberFilesRemoving;
			_fieldGerberFiles.ListClearing += OnGerberFilesClearing;
			_fieldGerberFiles.ListSwapping += OnGerberFilesSwapping;
			_fieldGerberFiles.ListMoving += OnGerberFilesMoving;
			
			// Marked loaded without a server fetch. For a resource object, a later LoadData will
			// then return early and keep this pushed state.
			IsLoaded = true;
			
			// Registered with the parent only after the list and the loaded flag are in place.
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Constructor to be used when a object has been pushed from server to client and a parent is known
		/// </summary>
		/// <param name="parent">The parent object</param>
		/// <param name='session'>The session this object belongs to</param>
		/// <remarks> 
		/// We can only have update notifications for subobjects of resourceobjects.
		/// </remarks>
		internal GerberData(IObject parent, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId aid, Session session): base(session)
		{
			// Builds an empty, loaded proxy under a known parent and association, without a
			// contract or a notification.
			SetParent(parent, false);
			
			UpdateObjectType(ObjectType.GerberData);
			
			// Same list setup as the notification constructor. Because of it, the list is never
			// null after this constructor.
			_fieldGerberFiles = new ListProxy<GerberFile>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberData_m_spGerberFiles, false, false);
			_fieldGerberFiles.ListAdding += OnGerberFilesAdding;
			_fieldGerberFiles.ListRemoving += OnGerberFilesRemoving;
			_fieldGerberFiles.ListClearing += OnGerberFilesClearing;
			_fieldGerberFiles.ListSwapping += OnGerberFilesSwapping;
			_fieldGerberFiles.ListMoving += OnGerberFilesMoving;
			
			_aid = aid;
				            
            // Flagged loaded so that a later LoadData on a resource object does not overwrite this
            // state.
            IsLoaded = true;
			
			AddToServerObjectSubObjectCache(parent);
		}
        #endregion Constructors, Destructors and Finalize
		
		#region IObject Members
		/// <summary>
		/// LoadData Method. Optionally used when loading by associations. The need to use this method is dependant on whether the server population methods include the mode FillModes.FindObjectByOid
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Entry point for generic loading. The as-cast means a null input or a contract of
			// another type is ignored silently and leaves the object as it was.
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData dataGerberData = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData;
			
			if (dataGerberData != null)
			{
				LoadData(dataGerberData);
			}
		}
		
		///<summary>
		///LoadData Method. Optionally used by the FillTransferObject method to fill a object with all its contained data. The need to use this method is dependant on whether the server population methods include the mode FillModes.FindObjectByOid
		///</summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData data)
		{
			// The lock serialises concurrent loads of the same object, for example a Reload racing
			// with a load through an association.
			lock(LockObject)
			{
				// data must be non-null, because its OID is read here. The OID is logged before
				// mapping, so a negative value may appear in the log.
				Logger.DoLog("Loading GerberData with OID: {0}", data.OID);
				
				// A resource object is filled only once. Any later contract, including one from
				// Reload, is dropped, and IsLoaded stays true.
				if (IsLoaded && IsResourceObject)
				{
					// only load once if it is a resource object
					return;
				}
					
				// IsLoaded stays false until the very end. If an exception escapes part-way
				// through, the object reads as not loaded.
				IsLoaded = false;
				
				// Map OIDs if negative.
				if (data.OID < 0)
				{
					// Negative OIDs are looked up in the session's MapOids table. For example, -5
					// with an entry mapping -5 to 1234 becomes 1234, while a -5 with no entry
					// stays -5. The contract object itself is modified.
					Session session = SessionInstance;
					
					if (session.MapOids.ContainsKey(data.OID))
					{
						data.OID = session.MapOids[data.OID];
					}
				}
	
	
				// The OID is set before caching, because the cache is keyed by it.
				SetOid(data.OID);
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				
				// The base class loads its own fields from the same contract before the
				// Gerber-specific list is handled.
				base.LoadData(data);
				
				// The first load builds the list; later loads keep the same ListProxy instance and
				// only change its contents, so references callers already hold stay valid.
				if (_fieldGerberFiles == null)
				{
					if (IsResourceObject)
					{
						// For a resource object the list has no association id and no change
						// handlers. Edits to it are therefore not forwarded to the server by this
						// class.
						_fieldGerberFiles = new ListProxy<GerberFile>(SessionInstance, this, false, false);
					}
					else
					{
						// For other objects the list is bound to the GerberFiles association, and
						// each structural change is sent to the server through the handlers below.
						_fieldGerberFiles = new ListProxy<GerberFile>(SessionInstance, this, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberData_m_spGerberFiles, false, false);
						_fieldGerberFiles.ListAdding += OnGerberFilesAdding;
						_fieldGerberFiles.ListRemoving += OnGerberFilesRemoving;
						_fieldGerberFiles.ListClearing += OnGerberFilesClearing;
						_fieldGerberFiles.ListSwapping += OnGerberFilesSwapping;
						_fieldGerberFiles.ListMoving += OnGerberFilesMoving;
					}
					
					// On a first load, a null GerberFiles in the contract simply leaves the new
					// list empty.
					if (data.GerberFiles != null)
					{
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile item in data.GerberFiles)
						{
							// ObjectInstanceHelper supplies the GerberFile proxy for each contract
							// item, tied to this list and association.
							GerberFile itemProxy = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile, GerberFile>(SessionInstance, item, _fieldGerberFiles, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberData_m_spGerberFiles, false);
							// AddInternal is called once per contract item, in the order the
							// contract lists them.
							_fieldGerberFiles.AddInternal(itemProxy, -1);
						}
					}
				}
				else
				{
					if (data.GerberFiles != null)
					{
						// The helper compares the current list with the incoming contract items
						// and returns, keyed by incoming position, the proxies that can be reused.
						Dictionary<int, GerberFile> mapNewIndexesAndObjects = CollectionHelper.GetNewIndexesAndObjects(_fieldGerberFiles, data.GerberFiles);
						// The new list is built in contract order, so it is sized to the contract
						// count.
						List<GerberFile> syncedList = new List<GerberFile>(data.GerberFiles.Count);
						int index = 0;
						
						foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile item in data.GerberFiles)
						{
			            	GerberFile itemProxy = null;				
							// A position found in the map reuses the existing proxy and refreshes
							// its fields from the contract item, so the proxy keeps its identity.
							if (mapNewIndexesAndObjects.ContainsKey(index))
							{
								itemProxy = mapNewIndexesAndObjects[index];
								itemProxy.LoadData(item);
							}
							else
							{
								// A position not in the map gets its proxy from
								// ObjectInstanceHelper, the same way as on the first load.
								itemProxy = ObjectInstanceHelper.GetOrCreateNonserver<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberFile, GerberFile>(SessionInstance, item, _fieldGerberFiles, Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberData_m_spGerberFiles, false);
							}
							// Example: contract items [A, B, C] with a map {0: pA, 2: pC} give pA
							// reloaded, a proxy obtained for B, and pC reloaded, so syncedList
							// becomes [pA, pB, pC].
							syncedList.Add(itemProxy);
							++index;
						}
						
						// The list contents are replaced by syncedList through the internal path.
						_fieldGerberFiles.SyncInternal(syncedList);
					}
					else
					{
						// Unlike a first load, a null GerberFiles on a reload empties an existing
						// list.
						_fieldGerberFiles.ClearInternal();
					}
				}
				
				if (IsResourceObject)
				{				
					// Resource objects are also kept in the static part of the cache, alongside
					// the newly-created registration above.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				
				UpdateObjectType(ObjectType.GerberData);
				
				// The hook receives the same contract, after the OID, base fields and list have
				// all been filled.
				OnLoadDataComplete(data);
				
				// Set last, so IsLoaded is only true once every step above has finished.
				IsLoaded = true;
			}
		}
		
		/// <summary>
		/// Reload Method.
		/// </summary>
		public override void Reload()
		{
            // Fetches a fresh contract for this OID from the server and feeds it to LoadData. For
            // a resource object that is already loaded, LoadData returns early, so the fetched
            // data is not applied.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData.Reload()");
            }

			// Same retry loop as the constructors. If no pass succeeds, the object keeps its
			// current state.
			for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					}
					else
					{
						// The server is asked by OID, ParentId and ServerObjectId; the contract it
						// returns is loaded immediately below.
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.GerberData tmp = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(tmp);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException commEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
				}
				catch (Exception ex)
				{
					// Errors that are not communication errors are logged and rethrown to the
					// caller.
					Logger.DoLog("GerberData.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		#endregion
		
		#region List change handlers
		/// <summary>
		/// Called when a Gerber file is added to the list
		/// </summary>
		private int OnGerberFilesAdding(object sender, ListChangeArgs args)
		{
			// Every list handler returns -1, whatever happens on the server.
			int returnValue = -1;
			// List changes use a transaction but no retry loop. A communication error here goes
			// straight back to the code that changed the list, and Commit is skipped.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The added item goes through ValidateObjectSessionInstances before anything is
				// sent. If that throws, the server is not called.
				ValidateObjectSessionInstances(args.Item);
				// Only the file's OID is sent. The item must be a GerberFile, or the cast throws.
				GetChannel().GerberFilesAdd(OID, ParentId, ServerObjectId, ((GerberFile)args.Item).OID);
				transactionScope.Commit();
			}
			return returnValue;
		}

		/// <summary>
		/// Called when a Gerber file is removed from the list
		/// </summary>
		private int OnGerberFilesRemoving(object sender, ListChangeArgs args)
		{
			int returnValue = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The server is told a position, not an OID. The position comes from IndexOf on
				// the current list when the event fires, so the item must still be in the list at
				// that moment for the index to match.
				GetChannel().GerberFilesRemove(OID, ParentId, ServerObjectId, GerberFiles.IndexOf((GerberFile)args.Item));
				transactionScope.Commit();
			}
			return returnValue;
		}

		/// <summary>
		/// Called when the list of Gerber files is cleared
		/// </summary>
		private int OnGerberFilesClearing(object sender, ListChangeArgs args)
		{
			int returnValue = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// One call clears the whole association on the server.
				GetChannel().GerberFilesClear(OID, ParentId, ServerObjectId);
				transactionScope.Commit();
			}
			return returnValue;
		}

		/// <summary>
		/// Called when two Gerber files are swapped in the list
		/// </summary>
		private int OnGerberFilesSwapping(object sender, ListChangeArgs args)
		{
			int returnValue = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The two values from the event arguments are passed through as they are; this
				// class does not check them.
				GetChannel().GerberFilesSwap(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return returnValue;
		}

		/// <summary>
		/// Called when a Gerber file is moved within the list
		/// </summary>
		private int OnGerberFilesMoving(object sender, ListChangeArgs args)
		{
			int returnValue = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Same pass-through of the two event values for a move within the list.
				GetChannel().GerberFilesMove(OID, ParentId, ServerObjectId, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return returnValue;
		}
		#endregion
		
		#region Attributes

		///<summary>
		///Gerber files
		///</summary>
		[Documentation("Gerber files")]
		[TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("GerberFile", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<GerberFile> GerberFiles
		{
			// Returns the field directly, with no server call. It is null if the object was never
			// loaded, for example when a creating constructor's loop never reached LoadData.
			get
			{
				return _fieldGerberFiles;
			}
		}

		///<summary>
		///The Offset value in the X direction.
		///</summary>
		[RangeValue( -2000, 2000)]
		[Documentation("The Offset value in the X direction.")]
		[Model(false)]
		public System.Double OffsetX
		{
			get
			{
				// Not cached: every read is a remote call. If no pass succeeds, the getter returns
				// 0.0.
				System.Double returnValue = default(System.Double);
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// The server value is cast to double.
							returnValue = (System.Double)GetChannel().get_OffsetX(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						// Non-communication errors in the getter are logged and rethrown.
						Logger.DoLog("GerberData:double OffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				// The RangeValue bounds of -2000 to 2000 are metadata on the property. This setter
				// sends value to the server without comparing it to them.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								// value is sent as it is, together with the three ids that locate
								// the object.
								GetChannel().set_OffsetX(OID, ParentId, ServerObjectId, (System.Double)value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberData:double OffsetX: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					// Commit follows the loop whether the value was sent or the passes ran out.
					transactionScope.Commit();
				}
			}
		}

		///<summary>
		///The Image Offset value in the Y direction.
		///</summary>
		[RangeValue( -2000, 2000)]
		[Documentation("The Image Offset value in the Y direction.")]
		[Model(false)]
		public System.Double OffsetY
		{
			get
			{
				// Same uncached remote read as OffsetX; the result is 0.0 when no pass succeeds.
				System.Double returnValue = default(System.Double);
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// The server's Y offset, cast to double.
							returnValue = (System.Double)GetChannel().get_OffsetY(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberData:double OffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				// Each write opens its own transaction, so setting OffsetX and OffsetY are two
				// separate commits.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								// Like OffsetX, the -2000 to 2000 range is not checked before
								// sending.
								GetChannel().set_OffsetY(OID, ParentId, ServerObjectId, (System.Double)value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberData:double OffsetY: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		///<summary>
		///The Scale value in percent. This will present the Gerber image with this scaling factor (shrink or enlarge the image) in the drawing engine (or equivalent).
		///</summary>
		[RangeValue( 1, 1000)]
		[Documentation("The Scale value in percent. This will present the Gerber image with this scaling factor (shrink or enlarge the image) in the drawing engine (or equivalent).")]
		[Model(false)]
		public System.Double Scale
		{
			get
			{
				// The scale is a percentage: 100 leaves the image size as it is, 200 doubles it
				// and 50 halves it. The result is 0.0 when no pass succeeds, which is below the
				// declared minimum of 1.
				System.Double returnValue = default(System.Double);
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// Read from the server each time; no conversion between percent and
							// factor happens here.
							returnValue = (System.Double)GetChannel().get_Scale(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberData:double Scale: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								// The value is sent as a percentage, as it is. The 1 to 1000 range
								// is declared but not checked in this setter.
								GetChannel().set_Scale(OID, ParentId, ServerObjectId, (System.Double)value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberData:double Scale: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		///<summary>
		///Contains the angle of rotation relative to the board side. (degrees)
		///</summary>
		[Documentation("Contains the angle of rotation relative to the board side. (degrees)")]
		[Model(false)]
		public System.Double AngleDegrees
		{
			get
			{
				// Read remotely each time. No conversion from Angle is done locally; both
				// properties come from separate server calls.
				System.Double returnValue = default(System.Double);
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// The server's value in degrees, cast to double.
							returnValue = (System.Double)GetChannel().get_AngleDegrees(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberData:double AngleDegrees: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								// Writes the angle in degrees as given; no normalisation, such as
								// 370 to 10, is done here.
								GetChannel().set_AngleDegrees(OID, ParentId, ServerObjectId, (System.Double)value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberData:double AngleDegrees: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		///<summary>
		///Contains the angle of rotation relative to the board side.
		///</summary>
		[Documentation("Contains the angle of rotation relative to the board side.")]
		[Model(false)]
		public System.Double Angle
		{
			get
			{
				// A second angle property, with its own get and set calls on the server. The
				// result is 0.0 when no pass succeeds.
				System.Double returnValue = default(System.Double);
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// Fetched independently of AngleDegrees, so the two reads are two
							// round trips.
							returnValue = (System.Double)GetChannel().get_Angle(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberData:double Angle: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								// Sent as it is; this class does not keep Angle and AngleDegrees
								// in step.
								GetChannel().set_Angle(OID, ParentId, ServerObjectId, (System.Double)value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberData:double Angle: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		///<summary>
		///Coordinate system, distinguishes an object's particular type of coordinate system (e.g., how the gerber data is mirrored).
		///</summary>
		[Documentation("Coordinate system, distinguishes an object's particular type of coordinate system (e.g., how the gerber data is mirrored).")]
		[Model(false)]
		public Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys CoordSys
		{
			get
			{
				// Starts as Undefined, so Undefined is what the caller sees when no pass succeeds.
				Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys returnValue = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys.Undefined;
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// The server returns an int that is cast to CoordSys without a check,
							// so an int with no named member still comes through as a CoordSys
							// value.
							returnValue = (Cyretix.As.Oib.SiplacePro.Proxy.Business.Types.CoordSys)GetChannel().get_CoordSys_Int(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberData:ProxyBizTypes.CoordSys CoordSys: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								// The enum goes over the wire as its underlying int.
								GetChannel().set_CoordSys_Int(OID, ParentId, ServerObjectId, (int)value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberData:ProxyBizTypes.CoordSys CoordSys: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		///<summary>
		///Specify whether the visualization of the Gerber data should consider the coordinate system of he board side to which it belongs.
		///</summary>
		[Documentation("Specify whether the visualization of the Gerber data should consider the coordinate system of he board side to which it belongs.")]
		[Model(false)]
		public System.Boolean ConsiderBoardSideCoordSysUponRendering
		{
			get
			{
				// Defaults to false when no pass reaches the server.
				System.Boolean returnValue = false;
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// The server's flag is cast to bool and returned.
							returnValue = (System.Boolean)GetChannel().get_ConsiderBoardSideCoordSysUponRendering(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberData:bool ConsiderBoardSideCoordSysUponRendering: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
			set
			{
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								// The bool is passed to the server as it is.
								GetChannel().set_ConsiderBoardSideCoordSysUponRendering(OID, ParentId, ServerObjectId, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("GerberData:bool ConsiderBoardSideCoordSysUponRendering: Got exception!", Logger.LogLevel.ERROR, ex);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}

		/// <value>
		/// Defining coordinates of the bounding rectangle from an object.
		/// </value>
		[Model(false)]
		public System.Drawing.RectangleF RealWorldExtent
		{
			// Read-only: there is no setter, and the rectangle is computed on the server.
			get
			{
				// Stays default(RectangleF), with every field zero, when no pass succeeds.
				System.Drawing.RectangleF returnValue = default(System.Drawing.RectangleF);
				for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
						}
						else
						{
							// The server's value is cast to RectangleF.
							returnValue = (System.Drawing.RectangleF)GetChannel().get_RealWorldExtent(OID, ParentId, ServerObjectId);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException commEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException sockEx)
					{
						ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("GerberData:System.Drawing.RectangleF RealWorldExtent: Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				return returnValue;
			}
		}
		#endregion
		
		#region Operations
		/// <summary>
		/// Reinit the parser if errors are detected with the .rep file.
		/// This method is used for calling the operation.
		/// </summary>
		public void ReInitParser()
		{
			// Same structure as AddGerberFile: one transaction around the retry loop, then the
			// post-call hook, with any failure logged and rethrown.
			try
			{						
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								
														// The call only needs the three ids; it carries no
														// other input.
														GetChannel().ReInitParser(OID, ParentId, ServerObjectId);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
					}
					// Committed after the loop, including when no pass reached the server.
					transactionScope.Commit();
				}
				// The hook for this operation has an empty body, so nothing further happens
				// locally after the parser is reinitialised.
				OnReInitParserBusinessRuleCheck();
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.ReInitParser(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Operation that is used to retrieve the Gerber layer name based on the corresponding settings.
		/// This method is used for calling the operation.
		/// </summary>
		public System.String GetLayerName(Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.GerberLayerDisplaySetting layerSetting)
		{
			try
			{
				// Only the setting's OID crosses the wire. A null setting is sent as a null int?,
				// so the server is asked without any setting.
				System.Nullable<int> gendefErm2aCleanupLayerSetting = layerSetting == null ? (System.Nullable<int>)null : layerSetting.OID;
				
				string gendefErm2aReturnValue = null;
				
				// The channel result is kept apart from the return value and copied over only once
				// the loop has ended.
				string gendefErm2aCommunicationValue = null;
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								
								// The server works out the layer name from its own data and the
								// given setting OID.
								gendefErm2aCommunicationValue = GetChannel().GetLayerName(OID, ParentId, ServerObjectId, gendefErm2aCleanupLayerSetting);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
					}
					// Copied after the loop, so it is null when no pass reached the server.
					gendefErm2aReturnValue = gendefErm2aCommunicationValue;
					transactionScope.Commit();
				}
				// The hook can change the result; here it passes the string through unchanged.
				gendefErm2aReturnValue = OnGetLayerNameBusinessRuleCheck(gendefErm2aReturnValue, layerSetting);
				return gendefErm2aReturnValue;
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.GetLayerName(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		/// <summary>
		/// Cleans the Gerber file layer settings and automatically selects a top-copper, bottom-copper, and soldermask layer (if possible).
		/// This method is used for calling the operation.
		/// </summary>
		public void CleanUp()
		{
			// Same transaction-and-retry pattern as ReInitParser. Afterwards the local state is
			// refreshed through the reload hook.
			try
			{						
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
							}
							else
							{
								
														// The server does the clean-up and the automatic
														// layer selection; the client sends only the ids.
														GetChannel().CleanUp(OID, ParentId, ServerObjectId);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException commEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException sockEx)
						{
							ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
						}
					}
					transactionScope.Commit();
				}
				// Runs after Commit, so the reload happens outside the transaction.
				OnCleanUpBusinessRuleCheck();
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.CleanUp(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}
		#endregion
		
		#region Associations
		/// <summary>
		/// Called when an association has been updated
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
            // Tells the server which association of this object changed, using the _aid stored at
            // construction. Objects built without an AssociationId send whatever _aid holds by
            // default.
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData.OnUpdatedAssociation()");
            }
			
			for(int retry = 0; retry < SessionInstance.MaxNumberOfRetryAttempts; ++retry)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retry);
					}
					else
					{
						// The AssociationId enum is sent as its int value.
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException commEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, commEx, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException sockEx)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retry, sockEx, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("GerberData.OnUpdatedAssociation(): Got exception!", Logger.LogLevel.ERROR, ex);
					throw;
				}
			}
		}
		#endregion

		#region IProxy Members
        /// <summary>
        /// Gets the WCF proxy channel
        /// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGerberData GetChannel() 
        {
            // A channel for the IGerberData contract is requested from SessionManager on each
            // call, so every retry pass asks for the channel again instead of reusing one.
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IGerberData>("IGerberData", SessionInstance);
        }
        object IProxy.GetProxy()
        {
            // Exposes the same channel through IProxy, for code that works with proxies in
            // general.
            return GetChannel();
        }
		#endregion
		///<summary> 
		///Processes a create notfication for this object
		///</summary> 
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The association id arrives as an int and is cast to AssociationId before the switch.
			Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId eAid = (Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int;			switch (eAid)
			{
				// Only children created in the GerberFiles association are handled here; the list
				// adds them itself. This needs _fieldGerberFiles to be set.
				case Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId.GerberData_m_spGerberFiles:
				{
					_fieldGerberFiles.ProcessCreateNotification(notificationCreate);
					break;
				}
				default:
				{
					// Any other association goes to the custom hook.
					OnCustomProcessCreateNotification(notificationCreate);
					break;
				}
			}
		}
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The list is asked first. A true result means it owned the deleted child, and the
			// hook is skipped.
			if (_fieldGerberFiles.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
			{
				return true;
			}
			// Otherwise the custom hook decides, and its result says whether the delete was
			// handled.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		///<summary>
		///Processes an update notfication for this object
		///</summary>
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Each packet in the notification is handled on its own, in order.
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket notificationUpdatePacket in notificationUpdate.Packets)
			{
				int nVersion = notificationUpdatePacket.Version;
				// The changed property id arrives as an int and is cast to PropertyId.
				Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId nChangedAttrib = (Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)notificationUpdatePacket.PropertyId_Int;
				
				switch (nChangedAttrib)
				{
					default:
					{
						// The switch has only a default branch, so every packet goes to the custom
						// hook.
						OnCustomProcessUpdateNotification(notificationUpdatePacket);
						break;
					}
				}
			}
		}

		#region IObject Members

        /// <summary>
        /// Locate a child object
        /// </summary>
        /// <param name="nOid">Oid to find</param>
        /// <returns>The IObject, if found</returns>
        public override Proxy.Architecture.Interfaces.IObject FindObject(int nOid)
        {
            // Public wrapper around InternalFindObject that adds logging. The start message
            // depends on debug logging, but the result is logged unconditionally in finally.
            Proxy.Architecture.Interfaces.IObject returnValue = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData[{1}]:FindObject({0})", nOid, OID);
            }
            try
            {
                // All the search work is done by InternalFindObject.
                returnValue = InternalFindObject(nOid);
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
            finally
            {
                // finally also runs when an exception is thrown. returnValue is then still null,
                // so a "did not find" line is logged next to the error.
                if (returnValue != null)
                {
                    Logger.DoLog("GerberData[{2}].FindObject({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GerberData[{1}].FindObject({0}) did not find Object", nOid, OID);
                }
            }
            
            return returnValue;
        }

        /// <summary>
        /// Locate a child or subchild object
        /// </summary>
        /// <param name="nOid">Oid to find</param>
        /// <returns>The IObject, if found</returns>
        public override Proxy.Architecture.Interfaces.IObject FindObjectDeep(int nOid)
        {
            // Same logging wrapper as FindObject, around the deep search.
            Proxy.Architecture.Interfaces.IObject returnValue = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData[{1}]:FindObjectDeep({0})", nOid, OID);
            }
            try
            {
                // Delegates to InternalFindObjectDeep, which also searches within the file list.
                returnValue = InternalFindObjectDeep(nOid);
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
            finally
            {
                if (returnValue != null)
                {
                    Logger.DoLog("GerberData[{2}].FindObjectDeep({0}) found object type: {1}", nOid, returnValue.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GerberData[{1}].FindObjectDeep({0}) did not find Object", nOid, OID);
                }
            }
            
            return returnValue;
        }

        /// <summary>
        /// Get server objects
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Set to true to only process child object caches</param>
        /// <param name="nHierarchyLevel">The hierarchy level indicator, used for cleanup</param>
        /// <param name="dictServerObjects">The collection being populated with child objects</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {            
            // The argument is checked before any logging or work, so a null dictionary fails at
            // once with its parameter name.
            if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
            }            
            try
            {
                // Fills dictServerObjects in place; nothing is returned.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);                
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}   
            finally
            {                
                // Logs the dictionary count in finally. That count includes entries the caller
                // added before this call, not only the ones added here.
                Logger.DoLog("GerberData[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
            }
        }
        
        /// <summary>
        /// Get child subobjects
        /// </summary>
        /// <param name="childObjects">List to place objects in</param>
        public override void GetChildSubObjects(List<Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            // Checked first, because InternalGetChildSubObjects adds to this list directly.
            if (childObjects == null) throw new System.ArgumentNullException("childObjects");
            
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
        }

        /// <summary>
        /// Locate a server object
        /// </summary>
        /// <param name="nServerObjectId">Server object id to find</param>
        /// <returns>The IObject, if found</returns>
        public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject FindServerObject(int nServerObjectId)
        {
            // Logging wrapper around InternalFindServerObject, which searches by server object id
            // rather than by OID.
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData[{1}]:FindServerObject({0})", nServerObjectId, OID);
            }
            try
            {
                // The work is done in InternalFindServerObject.
                returnValue = InternalFindServerObject(nServerObjectId);
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
            finally
            {
                if (returnValue != null)
                {
                    Logger.DoLog("GerberData[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, returnValue.GetType().Name, OID);
                }
                else
                {
                    Logger.DoLog("GerberData[{1}].FindServerObject({0}) did not find Object", nServerObjectId, OID);
                }
            }
            
            return returnValue;
        }
        
        /// <summary>
        /// Determines whether an oid is referenced in the hierarchy for this IObject
        /// </summary>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Returns false unless the internal check finds the OID.
            bool returnValue = false;
            
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting GerberData[{1}]:IsReferencedInHierarchy({0})", nOid, OID);
            }
            try
            {
                // Checks this object, the file list and the custom hook, in that order.
                returnValue = InternalIsReferencedInHierarchy(nOid);
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
            finally
            {                
                // Logged in finally, so the result is recorded on every path, including false
                // after an exception.
                Logger.DoLog("GerberData[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, OID);
            }
            
            return returnValue;
        }

		#endregion

		#region IUndo Members

		/// <summary>
		/// Only the first UndoProperty of the operation is read. Its value passes through
		/// OnCustomUndo and is written back into the same entry, so the caller sees the adjusted
		/// value.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty undoProp = operation[0];

			PropertyId id = undoProp.Id;
			object val = undoProp.Value;
			
			// There is no case for any property here; every id goes to the custom hook.
			switch (id)
			{
				default:
				{
					val = OnCustomUndo(id, val);
					break;
				}
			}
			undoProp.Value = val;
		}

		#endregion
		
		
		#region Internal supporting methods
		/// <summary>
		/// Locate a child object
		/// </summary>
		/// <param name="nOid">Oid to find</param>
		/// <returns>The IObject, if found</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObject(int nOid)
		{			
			try
			{
				// Search order: this object, then the children of the file list, then the list
				// itself, then the custom hook. The first match wins.
				if (OID == nOid)
				{
					return this;
				}
			
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
				if (_fieldGerberFiles != null)
				{
					// The list's children are searched before the list's own OID is compared.
					returnValue = ((InternalIObject)_fieldGerberFiles).InternalFindObject(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					// The list has its own OID, so a lookup can return the ListProxy itself.
					if (((IObject)_fieldGerberFiles).OID == nOid)
					{
						return _fieldGerberFiles;
					}
				}
				// Reached only when neither this object nor the list matched; a null result means
				// the OID was not found.
				returnValue = OnInternalFindObject(nOid);
				return returnValue;
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		/// Locate a child or child subobject
		/// </summary>
		/// <param name="nOid">Oid to find</param>
		/// <returns>The IObject, if found</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{			
			try
			{
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
				// Same order as InternalFindObject, but the list is searched with its deep
				// variant, so deeper descendants can also be found.
				if (OID == nOid)
				{
					return this;
				}
				if (_fieldGerberFiles != null)
				{
					// The deep search goes down through the files, not just over their direct
					// OIDs.
					returnValue = ((InternalIObject)_fieldGerberFiles).InternalFindObjectDeep(nOid);
					if (returnValue != null)
					{
						return returnValue;
					}
					if (((IObject)_fieldGerberFiles).OID == nOid)
					{
						return _fieldGerberFiles;
					}
				}
				// Fallback when nothing in this object or its list matched.
				returnValue = OnInternalFindObjectDeep(nOid);
				return returnValue;
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		/// Locate a server object
		/// </summary>
		/// <param name="nServerObjectId">Server object id to find</param>
		/// <returns>The IObject, if found</returns>
		public override Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{			
			try
			{
				// Unlike the OID searches, this object and the list's own id are not compared;
				// only the list's contents and the custom hook are searched.
				Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces.IObject returnValue = null;
				if (_fieldGerberFiles != null)
				{
					returnValue = ((InternalIObject)_fieldGerberFiles).InternalFindServerObject(nServerObjectId);
					if (returnValue != null)
					{
						return returnValue;
					}
				}
				// A null result means no server object with that id lies below this object.
				returnValue = OnInternalFindServerObject(nServerObjectId);
				return returnValue;
			}
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

        /// <summary>
        /// Get all child server objects
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Set to true to only process child object caches</param>
        /// <param name="nHierarchyLevel">The hierarchy level indicator, used for cleanup</param>
        /// <param name="dictServerObjects">The collection being populated with child objects</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {                       
            try
            {                
                // The level goes up by one before descending. For example, a call with 2 gives
                // both the list and the custom hook 3, so children are recorded one level below
                // this object.
                ++nHierarchyLevel;
                // A list that is itself a resource object is not walked; its children are left out
                // of the dictionary.
                if (_fieldGerberFiles != null && !((IObject)_fieldGerberFiles).IsResourceObject)
                {
                    ((InternalIObject)_fieldGerberFiles).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // The hook runs on every call, whether or not the list was walked.
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            } 
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}            
        }   
        
        /// <summary>
        /// Get all child subobjects
        /// </summary>
        /// <param name="childObjects">List to place objects in</param>
        public override void InternalGetChildSubObjects(List<Proxy.Architecture.Interfaces.IObject> childObjects)
        {
            try
            {
                // This object is added first, so the result always includes the object the search
                // started from.
                childObjects.Add(this);
                // The list is walked only if it is neither a resource object nor a named object.
                if (_fieldGerberFiles != null && !((IObject)_fieldGerberFiles).IsResourceObject && !((IObject)_fieldGerberFiles).IsNamedObject)
                {
                    ((InternalIObject)_fieldGerberFiles).InternalGetChildSubObjects(childObjects);
                }
                // Extra sub-objects from the custom hook are added after the list's.
                OnInternalGetChildSubObjects(childObjects);
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
        }
        /// <summary>
        /// Determines whether an oid is referenced in the hierarchy for this IObject
        /// </summary>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Checks this object's OID, then the hierarchy below the list, then the list's own
                // OID, and finally the custom hook.
                if (OID == nOid)
                {
                    return true;
                }
                
                if (_fieldGerberFiles != null)
                {
                    // Descendants are checked before the list's own OID, the same order as
                    // InternalFindObject.
                    if (((InternalIObject)_fieldGerberFiles).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (((IObject)_fieldGerberFiles).OID == nOid)
                    {
                        return true;
                    }
                }
                // Reached only when nothing above matched.
                return OnInternalIsReferencedInHierarchy(nOid);
            }
			catch (Exception ex)
			{
				Logger.DoLog("GerberData.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				throw;
			}
        }
		
		#endregion
    }
}
