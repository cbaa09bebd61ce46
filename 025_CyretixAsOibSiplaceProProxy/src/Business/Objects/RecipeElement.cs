/*
 * Represents one recipe entry of a variant as a client-side proxy whose state lives on a server,
 * reached through the IRecipeElement channel that GetChannel resolves for the object's session.
 * Every server call follows the same pattern. It makes up to MaxNumberOfRetryAttempts passes, runs
 * a liveness check through ReliableChannelHelper when the session is flagged dead, makes the
 * channel call, then sets IsServiceAlive to true; communication and socket errors go to
 * HandleCommunicationError, while any other exception is logged and rethrown. Creation and writes
 * run inside a TransactionScope committed after the loop, while reads, Reload and
 * OnUpdatedAssociation open none. Only the recipe link and Priority are held locally, filled by
 * LoadData and kept current by update notifications, rollback records and Undo; Quantity,
 * ConveyorLane and Setup go to the server on every access. The recursion methods walk from this
 * element into its linked Recipe to find objects and collect server objects.
 */
#pragma warning disable 1591
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Runtime.Serialization;

	using Cyretix.As.Oib.Common.Proxy.Logging;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	
	using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
	using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;
	using ProxyBizContracts = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business;
	using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
	using ProxyBizObjects = Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
	using ProxyTypes = Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
	

	/// <summary>
	/// This object represents a recipe element in a variant.
	/// </summary>	
	[Serializable]
	public sealed class RecipeElement : ProxyArch.BaseClasses.NonServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{
		#region Fields
		
		/// <summary>
		/// Coupler holding the OID of the linked Recipe; LoadData, the Recipe setter, Undo and
		/// update notifications write it, and whether it IsLoaded decides whether a Recipe instance
		/// can be resolved at all.
		/// </summary>
		private ProxyArch.Objects.Coupler _fieldRecipeId = new ProxyArch.Objects.Coupler();
				
			/// <summary>
			/// Resolved Recipe instance for _fieldRecipeId, filled lazily by the Recipe getter and
			/// the recursion methods; LoadData resets it to null so the next access resolves it
			/// again from the coupler.
			/// </summary>
			private Recipe _fieldRecipe = null;
				
		/// <summary>
		/// Local copy of Priority; the getter reads only this field, so it changes only through
		/// LoadData, the setter after a successful server call, update notifications and Undo.
		/// </summary>
		private Int32 _fieldPriority = 0;
		
		#endregion Fields

		#region Constructors

		/// <summary>
		/// This constructor creates a new RecipeElement object. Using this constructor 
        /// requires at least one SPI adapter to be running on the system.
        /// If more than one SPI adapter is running you have to use RecipeElement(Recipe objRecipe,Int32? nPriority, ProxyArch.Session session) instead.
		/// </summary>
		/// <param name="objRecipe">Recipe object associated with this instance.</param>
		/// <param name="nPriority">Priority object associated with this instance.</param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use RecipeElement(ProxyBiz.Recipe objRecipe,int? nPriority, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public RecipeElement(ProxyBizObjects.Recipe objRecipe,Nullable<Int32> nPriority) 
		{
			// Debug-level trace only; the message is a fixed string, so no recipe OID or priority
			// value is inserted into it.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RecipeElement(objRecipe==null?0:objRecipe.OID,nPriority)");
			}
	


			#region Execute on Server
			
			// The transaction spans the whole retry loop and is committed only after the loop
			// exits; an exception rethrown from inside the loop leaves the using block without
			// reaching Commit.
			using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				
				// Counter passed by ref to the ReliableChannelHelper methods so they can change
				// it; the loop stops once it reaches the session's MaxNumberOfRetryAttempts.
				int nRetryAttempts = 0;

				while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// When the session is flagged dead and is not initializing, this pass only
						// checks liveness and creates nothing; the create is tried on a later
						// pass.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
						}
						else
						{
							// Contract object sent to the server; any field not set below keeps
							// the contract's own default, so a null recipe or null priority leaves
							// that value out of the request.
							ProxyBizContracts.Objects.RecipeElement initialData = new ProxyBizContracts.Objects.RecipeElement();
							
							if (objRecipe != null)
							{
								// Only the recipe's OID is sent, not the proxy object itself.
								initialData.Recipe = objRecipe.OID;
							}
							
							// Example: nPriority null leaves Priority unset in initialData, while
							// nPriority 3 sends 3.
							if (nPriority.HasValue)
							{
								initialData.Priority = nPriority.Value;
							}
							
							// The server returns the created element's data, which LoadData copies
							// into this proxy, giving it its OID and registering it in the session
							// cache.
							LoadData(GetChannel().CreateWithInitialData(initialData));
							// Marking the service alive lets later calls skip the liveness check
							// branch above.
							this.SessionInstance.IsServiceAlive = true;

							// Leaving the loop on success; without this break the create would be
							// sent again on the next pass.
							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						// Communication failures are not rethrown here; the helper gets the
						// counter by ref and the loop tries again while attempts remain.
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(Exception ex)
					{
						// Any other exception is logged and rethrown unchanged, which ends the
						// loop and skips the Commit below.
						Logger.DoLog("RecipeElement(ProxyBiz.Recipe objRecipe,int? nPriority): Got exception!",Logger.LogLevel.ERROR, ex);
						throw;
					}
				}

				
				// Reached after a successful create, or when the retry loop runs out without
				// throwing.
				tranScope.Commit();
			
			}

			#endregion Execute on Server
			
		}
		
		/// <summary>
		/// This constructor creates a new RecipeElement object on the server.
		/// </summary>
		/// <param name="objRecipe">Recipe object associated with this instance.</param>
		/// <param name="nPriority">Priority object associated with this instance.</param>
		/// <param name="session">The SessionInstance to which this object will be associated.</param>
		public RecipeElement(ProxyBizObjects.Recipe objRecipe,Nullable<Int32> nPriority, ProxyArch.Objects.Session session) : base(session)
		{
			// Same debug trace as the session-less overload, again with no values inserted into
			// the text.
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RecipeElement(objRecipe==null?0:objRecipe.OID,nPriority)");
			}
	


			#region Execute on Server
			
			// Same create sequence as the session-less overload, but here the session handed to
			// the base drives the transaction, the retry limit, the liveness flag and the channel.
			using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				
				int nRetryAttempts = 0;

				while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
						}
						else
						{
							ProxyBizContracts.Objects.RecipeElement initialData = new ProxyBizContracts.Objects.RecipeElement();
							
							if (objRecipe != null)
							{
								initialData.Recipe = objRecipe.OID;
							}
							
							if (nPriority.HasValue)
							{
								initialData.Priority = nPriority.Value;
							}
							
							// The returned data replaces whatever the proxy held, including its
							// OID and the recipe coupler.
							LoadData(GetChannel().CreateWithInitialData(initialData));
							this.SessionInstance.IsServiceAlive = true;

							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("RecipeElement(ProxyBiz.Recipe objRecipe,int? nPriority, ProxyArch.Session session): Got exception!",Logger.LogLevel.ERROR, ex);
						throw;
					}
				}

				
				tranScope.Commit();
			
			}

			#endregion Execute on Server
		}

		/// <summary>
		/// Board elements of the associated recipe.
		/// </summary>
		public ListProxy<BoardElement> BoardElements
		{
			// Passes through to the linked recipe's list; reading Recipe may resolve the recipe
			// from its coupler first, and null is returned when no recipe is linked.
			get
			{	
				if(Recipe != null)
				{
					return Recipe.BoardElements;
				}
				
				return null;
			}
			
		}
    	
		/// <summary>
		/// Second board elements of the associated recipe.
		/// </summary>
		public ListProxy<BoardElement> Board2Elements
		{
			// Same pass-through for the second board list, null when no recipe is linked.
			get
			{	
				if(Recipe != null)
				{
					return Recipe.Board2Elements;
				}
				
				return null;
			}
			
		}
    
		#region IDeserializationCallback Members

		/// <summary>
		/// Implementing IDeserializationCallback interface.
		/// </summary>
		/// <param name="sender">Object sender.</param>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The deserialized object is attached to the session used for deserialization before
			// the cache registration and parent restoration that follow.
			SetSessionInstance(ProxyArch.Objects.Session.InitializingSessionForDeserialization);

			//If this is resource object, we add it to the session cache.
			//We cannot store this object itself in the cache because we would then have two 
			//instances floating around. So, we store a copy.
			if (_session != null && IsResourceObject)	
			{
				// Only resource objects are registered, keyed by OID, and only when a session was
				// attached.
				_session.ObjectCache.AddStaticNonServer(OID,this);
			}

			// Parent links are restored last, after the session and cache steps.
			base.SetParentsAfterDeserialization();
		}

		#endregion

		#region Constructors that involve server interaction

		/// <summary>
		/// This constructor returns a RecipeElement object. Using this constructor 
        /// requires at least one SPI adapter to be running on the system.
        /// If more than one SPI adapter is running you have to use RecipeElement (ProxyArch.Session session) instead.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use RecipeElement(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public RecipeElement()
		{
			

			#region Execute on Server
			
			// Creates an element on the server with no initial data and no recipe; the returned
			// data is loaded exactly as in the other constructors.
			using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				
				int nRetryAttempts = 0;

				while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
						}
						else
						{
							// Create() takes no arguments, so every initial value comes back from
							// the server in the loaded data.
							LoadData(GetChannel().Create());
							this.SessionInstance.IsServiceAlive = true;

							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("RecipeElement(): Got exception!", Logger.LogLevel.ERROR, ex);
						throw;
					}
				}

				
				tranScope.Commit();
			
			}

			#endregion Execute on Server
		}
			
		
		
		/// <summary>
		/// This constructor creates a new RecipeElement object on the server.
		/// </summary>
		/// <param name="initObj">>Recipe object that initializes the base data of this instance.</param>
		public RecipeElement(ProxyBizObjects.Recipe initObj)
		{
			#region Execute on Server
			
			// This overload reads initObj's session for the transaction, the retry limit and the
			// liveness state, so initObj must not be null; a null argument fails before any server
			// call is made.
			using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(initObj.SessionInstance))
			{
				
				int nRetryAttempts = 0;

				while(nRetryAttempts < initObj.SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!initObj.SessionInstance.IsServiceAlive && !initObj.SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(initObj.SessionInstance,ref nRetryAttempts);
						}
						else
						{
							// Only the recipe's OID goes to Create; the link held by this proxy
							// comes from whatever recipe OID the returned data carries.
							LoadData(GetChannel().Create(initObj.OID));
							// The liveness flag is set on initObj's session, the same one the loop
							// checks.
							initObj.SessionInstance.IsServiceAlive = true;
							
							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, initObj.SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, initObj.SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("RecipeElement(ProxyBiz.Recipe initObj): Got exception!",Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				
				tranScope.Commit();
			
			}

			#endregion Execute on Server
		}
			
		/// <summary>
		/// Creates a new element on the server with no initial data, bound to the given session
		/// through the base constructor.
		/// </summary>
		public RecipeElement(ProxyArch.Objects.Session session) : base(session)
		{
			#region Execute on Server
			
			using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				
				int nRetryAttempts = 0;

				while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
						}
						else
						{
							// The returned data gives this proxy its OID and cache entry.
							LoadData(GetChannel().Create());
							this.SessionInstance.IsServiceAlive = true;

							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("RecipeElement(ProxyArch.Session session): Got exception!",Logger.LogLevel.ERROR, ex);
						throw;
					}
				}

				
				tranScope.Commit();
			
			}

			#endregion Execute on Server
		}
			
		
		
		/// <summary>
		/// This constructor creates a new RecipeElement object on the server.
		/// </summary>
		/// <param name="initObj">>Recipe object that initializes the base data of this instance.</param>
		public RecipeElement(ProxyBizObjects.Recipe initObj, ProxyArch.Objects.Session session) : base(session)
		{
			#region Execute on Server
			
			// Unlike the single-argument Recipe overload, the transaction, retry limit and
			// liveness flag here all come from the session passed in, not from initObj.
			using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
			{
				
				int nRetryAttempts = 0;

				while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
						}
						else
						{
							// initObj is first dereferenced here, so a null initObj throws inside
							// the loop, where the general handler logs and rethrows it.
							LoadData(GetChannel().Create(initObj.OID));
							SessionInstance.IsServiceAlive = true;
							
							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("RecipeElement(OverloadedConstructorType% initObj, ProxyArch.Session session): Got exception!",Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
				
				tranScope.Commit();
			
			}

			#endregion Execute on Server
		}
			
		#endregion Constructors that involve server interaction

		#region Constructors NOT involving server interactions

		/// <summary>
		/// Builds a proxy from data the server already returned, with no server call; the parent is
		/// set first, then the data is loaded, then the object is registered under that parent in
		/// the sub-object cache.
		/// </summary>
		internal RecipeElement(ProxyBizContracts.Objects.RecipeElement data, ProxyArch.Interfaces.IObject parent, ProxyArch.Objects.Session session) : base(session)
		{
			this.SetParent(parent,false);
			
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);

		}

		/// <summary>
		/// Same as the data-and-parent constructor, but the association id is also stored, after
		/// LoadData and before cache registration.
		/// </summary>
		internal RecipeElement(ProxyBizContracts.Objects.RecipeElement data, IObject parent, AssociationId aid, ProxyArch.Objects.Session session) : base(session)
		{
			this.SetParent(parent,false);
			
			LoadData(data);
			this._aid = aid;
		    AddToServerObjectSubObjectCache(parent);
		}
			
		/// <summary>
		/// Builds a proxy from a create notification passed to the base; any update packets it
		/// carries are applied through ProcessUpdateNotification before the object is marked
		/// loaded.
		/// </summary>
		internal RecipeElement(IObject parent, Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, ProxyArch.Objects.Session session) : base(session, notificationCreate)
		{
			this.SetParent(parent,false);
			// The object type is set here because no LoadData runs on this path.
			UpdateObjectType(ObjectType.RecipeElement);

			if(notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);
			}

			// Marked loaded without fetching data, so the local fields hold only what the
			// notification supplied.
			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
			
		/// <summary>
		/// Builds an already-loaded proxy from only a parent and an association id, with no data
		/// and no server call; Priority stays 0 and no recipe is linked until a notification or
		/// Reload fills them.
		/// </summary>
		internal RecipeElement(IObject parent, AssociationId aid, ProxyArch.Objects.Session session) : base(session)
		{
			this.SetParent(parent,false);
			UpdateObjectType(ObjectType.RecipeElement);
			
			this._aid = aid;
			this.IsLoaded = true;
		    AddToServerObjectSubObjectCache(parent);
		}

		#endregion Constructors NOT involving server interactions
		#endregion Constructors

		#region Interface

		#region Overrides

		/// <summary>
		/// Overriding IObject.Reload().
		/// </summary>
		override public void Reload()
		{
			#region Execute on Server
			
			{
				
				// Fetches the current data by OID, parent id and server object id; no transaction
				// is opened since nothing is written.
				int nRetryAttempts = 0;

				while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
						}
						else
						{
							ProxyBizContracts.Objects.RecipeElement data = GetChannel().Reload(this.OID,this.ParentId,this.ServerObjectId);
							// LoadData returns early for an object that is both loaded and a
							// resource object, so Reload does not refresh such objects.
							LoadData(data);
							this.SessionInstance.IsServiceAlive = true;

							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("RecipeElement.Reload(): Got exception!",Logger.LogLevel.ERROR, ex);
						throw;
					}
				}
					
			}

			#endregion Execute on Server
		}
		
		/// <summary>
		/// Accepts base contract data and loads it only when it is a RecipeElement contract; any
		/// other type, or null, is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
            ProxyBizContracts.Objects.RecipeElement objectData = data as ProxyBizContracts.Objects.RecipeElement;
			if(objectData != null)
			{
				LoadData(objectData);
			}
		}
		
		internal void LoadData(ProxyBizContracts.Objects.RecipeElement data)
		{
			// Locking on LockObject keeps two loads of the same proxy from interleaving their
			// field updates.
			lock(this.LockObject)
			{
			
				// data must not be null, since its OID is read here before any other check.
				Logger.DoLog("Loading RecipeElement with OID: {0}", data.OID);
					
				//If already loaded or in the process of loading..
				if(IsLoaded && IsResourceObject)
				{
					return;
				}

				// Cleared so the object counts as not loaded while its fields are being replaced.
				IsLoaded = false;

			
				//Deal with OID change.
				if(data.OID < 0)//Mapping into the negative space
				{
					// Example: data.OID -7 with MapOids mapping -7 to 1042 rewrites data.OID to
					// 1042 on the passed contract object itself; a negative OID missing from the
					// map is kept as is.
					if(SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				this.SetOid(data.OID);
				this._fieldPriority = data.Priority; //We set this so that if there is a circular reference, this value would be available.
				// The cache entry is added before base.LoadData, with the OID and priority already
				// set, so a reference back to this object met during loading finds an entry
				// carrying those values.
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
					
				// Base loading runs only after the OID, priority and cache entry are in place.
				base.LoadData(data);

					
				// Only the recipe OID is stored here; no Recipe instance is resolved during
				// loading.
				_fieldRecipeId.SetOID(data.Recipe, SessionInstance);					
					
				_fieldRecipe = null; //we do this lazily.
				    
			    //If this is resource object, we add it to the session cache.
				//We cannot store this object itself in the cache because we would then have two 
				//instances floating around. So, we store a copy.
				if (IsResourceObject)
				{
					SessionInstance.ObjectCache.AddStaticNonServer(this.OID,this);
				}

				// The type is set before the completion hook runs.
				UpdateObjectType(ObjectType.RecipeElement);

				// The hook sees fully populated fields while IsLoaded is still false.
				OnLoadDataComplete(data);
					

				// Set last, so IsLoaded is true only once every step above has finished.
				this.IsLoaded = true;
			}
		}

		#endregion Overrides

		#region Properties

		/// <summary>
		/// Link to associated Recipe object.
		/// </summary>
		[Documentation(@"Link to associated Recipe object.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor","Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]		
		[Model(true)]
		[PropertyStereoType(PropertyType.Coupler)]
		public ProxyBizObjects.Recipe Recipe
		{
			// Resolves lazily: with no cached instance and a loaded coupler, the helper gets or
			// creates the Recipe for that OID and caches it; with an unloaded coupler null is
			// returned on each read.
			get
			{
				try
				{
				if(_fieldRecipe == null)
				{
					if(this._fieldRecipeId.IsLoaded)
					{
						_fieldRecipe = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBizObjects.Recipe>(SessionInstance,this._fieldRecipeId);
												
					}
				}
							
				return _fieldRecipe;
				}
				catch (Exception ex)
				{
					// Resolution failures are logged and rethrown.
					Logger.DoLog("RecipeElement:ProxyBiz.Recipe Recipe: Got exception!",Logger.LogLevel.ERROR, ex);
					throw;	
				}
			}
			set
			{	

				// Skips the server when the value equals the cached recipe, or when no link exists
				// and null is assigned. A cached null with a loaded coupler does not take this
				// shortcut, so assigning the already-linked but unresolved recipe still goes to
				// the server.
				if( (_fieldRecipe != null && _fieldRecipe.Equals(value)) ||
					(!(_fieldRecipeId.IsLoaded) && value == null) )
				{
					return;
				}

				// Runs before the transaction opens and before any server call.
				ValidateObjectSessionInstances(value);

				#region Execute on Server

				using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
				{
					
					int nRetryAttempts = 0;

					while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								//This will throw an exception if the service went offline or if the adapter was updated.
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
							}
							else
							{
								
								if(value != null)
								{
									// The server link changes first; local state is touched only
									// after this call returns.
									this.GetChannel().set_RecipeRef((int)this.OID,this.ParentId,this.ServerObjectId,value.OID);
									// Reading the getter here yields the old recipe, resolved from
									// the coupler if needed, because the coupler still holds the
									// old OID; moving this below SetOID would record the new
									// recipe instead.
									_fieldRecipe = Recipe;
									_fieldRecipeId.SetOID(value.OID, SessionInstance);									
									// The old recipe is recorded under RecipeElement_RecipeRef,
									// the id that Undo handles.
									base.RollbackManager.Set(_fieldRecipe, PropertyId.RecipeElement_RecipeRef, this);														
									// Only now is the cached instance replaced with the new
									// recipe.
									_fieldRecipe = value;									
								}
								else
								{
									// Clearing the link uses a different channel call, set_Recipe
									// with null, not set_RecipeRef.
									this.GetChannel().set_Recipe((int)this.OID,this.ParentId,this.ServerObjectId,null);
									_fieldRecipe = Recipe;
									// The coupler gets OID 0 on clearing, the same value Undo
									// writes when restoring a null recipe.
									_fieldRecipeId.SetOID(0, SessionInstance);									
									base.RollbackManager.Set(_fieldRecipe, PropertyId.RecipeElement_RecipeRef, this);														
									// The old recipe was recorded above before this reset to null.
									_fieldRecipe = null;									
								}
								
								
								this.SessionInstance.IsServiceAlive = true;

								break;
							}
						}
						catch(System.ServiceModel.CommunicationException Ex)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException Ex)
						{	
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(Exception ex)
						{
							Logger.DoLog("RecipeElement:ProxyBiz.Recipe Recipe: Got exception!",Logger.LogLevel.ERROR, ex);
							throw;
						}
					}

					
					tranScope.Commit();
				
				}

				#endregion Execute on Server
			}
		}

		/// <summary>
		/// Specifies the importance of a particular Recipe in a Job so that the optimization process produces an algorithm especially efficient for the production of the Recipe's board (as opposed to other boards in the Job if the Job contains multiple Recipes.).  In general, you assign higher priorities to Recipes with the largest lotsizes (or quantities) of boards in the Job.  Default: 0.Note: The FabMaster optimizer does not use the Priority property.
		/// </summary>
		[Documentation(@"Specifies the importance of a particular Recipe in a Job so that the optimization process produces an algorithm especially efficient for the production of the Recipe's board (as opposed to other boards in the Job if the Job contains multiple Recipes.).  In general, you assign higher priorities to Recipes with the largest lotsizes (or quantities) of boards in the Job.  Default: 0.Note: The FabMaster optimizer does not use the Priority property.")]
		[DefaultValue(0)]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public Int32 Priority
		{
			// Returns the local copy only; reading Priority never calls the server.
			get
			{
				return _fieldPriority;
			}
			set
			{
				
				// Equal values skip both the server call and the rollback record; for example
				// setting 2 while Priority is 2 does nothing.
				if(!(_fieldPriority.Equals(value)))
				{
				
					#region Execute on Server

					using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
					{
						
						int nRetryAttempts = 0;

						while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
						{
							try
							{
								
								if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
								{
									//This will throw an exception if the service went offline or if the adapter was updated.
									ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
								}
								else
								{
									
									// Server first; if it throws, the field and the rollback state
									// stay unchanged.
									this.GetChannel().set_Priority((int)this.OID,this.ParentId,this.ServerObjectId,value);
									// The old value is recorded before it is overwritten, under
									// the id Undo handles for priority.
									base.RollbackManager.Set(_fieldPriority, PropertyId.RecipeElement_Priority, this);														
									_fieldPriority = value;
									this.SessionInstance.IsServiceAlive = true;

									break;
								}
							}
							catch(System.ServiceModel.CommunicationException Ex)
							{
								ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
							}
							catch(System.Net.Sockets.SocketException Ex)
							{	
								ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
							}
							catch(Exception ex)
							{
								Logger.DoLog("RecipeElement:int Priority: Got exception!",Logger.LogLevel.ERROR, ex);
								throw;
							}
						}

						
						tranScope.Commit();
					
					}

					#endregion Execute on Server
				}
			}
		}
		
		/// <summary>
		/// Assign the number (Quantity) of PCBs to produce
		/// </summary>
		[Documentation(@"Assign the number (Quantity) of PCBs to produce")]
		[DefaultValue(1)]
		[Model(false)]
		public Int32 Quantity
		{
			// Nothing is cached: every read makes a server call, outside any transaction.
			get
			{
				// Stays 0 unless a server call in the loop succeeds.
				Int32 nValue = 0;
				

				#region Execute on Server
				
				{
					
					int nRetryAttempts = 0;

					while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								//This will throw an exception if the service went offline or if the adapter was updated.
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
							}
							else
							{
								nValue  = GetChannel().get_Quantity((int)this.OID,this.ParentId,this.ServerObjectId);
								this.SessionInstance.IsServiceAlive = true;

								break;
							}
						}
						catch(System.ServiceModel.CommunicationException Ex)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException Ex)
						{	
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(Exception ex)
						{
							Logger.DoLog("RecipeElement:int Quantity: Got exception!",Logger.LogLevel.ERROR, ex);
							throw;
						}
					}

					

				}

				#endregion Execute on Server
				
				return nValue;
			}
			set
			{
				

				#region Execute on Server

				// Every write goes to the server, even for an unchanged value; there is no local
				// field to update and no rollback record.
				using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
				{
					
					int nRetryAttempts = 0;

					while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								//This will throw an exception if the service went offline or if the adapter was updated.
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
							}
							else
							{
								
								this.GetChannel().set_Quantity((int)this.OID,this.ParentId,this.ServerObjectId,value);
								this.SessionInstance.IsServiceAlive = true;

								break;
							}
						}
						catch(System.ServiceModel.CommunicationException Ex)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException Ex)
						{	
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(Exception ex)
						{
							Logger.DoLog("RecipeElement:int Quantity: Got exception!",Logger.LogLevel.ERROR, ex);
							throw;
						}
					}

					
					tranScope.Commit();
				
				}

				#endregion Execute on Server
			}
		}
		
		/// <summary>
		/// Assign the type of the conveyor lane
		/// </summary>
		[Documentation(@"Assign the type of the conveyor lane")]
		[DefaultValue(ProxyBizTypes.ConveyorLaneType.RightLane)]
		[Model(false)]
		public ProxyBizTypes.ConveyorLaneType ConveyorLane
		{
			// Fetched from the server on every read; the lane travels as an int and is cast to the
			// enum, so an int without a matching member is returned as that raw value.
			get
			{
				// Stays Undefined unless a server call in the loop succeeds.
				ProxyBizTypes.ConveyorLaneType enValue = ProxyBizTypes.ConveyorLaneType.Undefined;
				

				#region Execute on Server

				{
					
					int nRetryAttempts = 0;

					while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								//This will throw an exception if the service went offline or if the adapter was updated.
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
							}
							else
							{
								enValue = (ProxyBizTypes.ConveyorLaneType) GetChannel().get_ConveyorLane_Int((int)this.OID,this.ParentId,this.ServerObjectId);
								this.SessionInstance.IsServiceAlive = true;

								break;
							}
						}
						catch(System.ServiceModel.CommunicationException Ex)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException Ex)
						{	
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(Exception ex)
						{
							Logger.DoLog("RecipeElement:ProxyBizTypes.ConveyorLaneType ConveyorLane: Got exception!",Logger.LogLevel.ERROR, ex);
							throw;
						}
					}

					

				}

				#endregion Execute on Server
				
				return enValue;
			}
			set
			{
				

				#region Execute on Server

				using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
				{
					
					int nRetryAttempts = 0;

					while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								//This will throw an exception if the service went offline or if the adapter was updated.
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
							}
							else
							{
								
								// The enum is sent as its int value, with no equality check, no
								// local cache and no rollback record.
								this.GetChannel().set_ConveyorLane_Int((int)this.OID,this.ParentId,this.ServerObjectId,(int)value);
								this.SessionInstance.IsServiceAlive = true;

								break;
							}
						}
						catch(System.ServiceModel.CommunicationException Ex)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException Ex)
						{	
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(Exception ex)
						{
							Logger.DoLog("RecipeElement:ProxyBizTypes.ConveyorLaneType ConveyorLane: Got exception!",Logger.LogLevel.ERROR, ex);
							throw;
						}
					}

					
					tranScope.Commit();
				
				}

				#endregion Execute on Server
			}
		}
				
		/// <summary>
		/// Specify which Setup this recipe is for
		/// </summary>
		[Documentation(@"Specify which Setup this recipe is for")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor","Siemens.SiplacePro.Framework")]
		[DefaultValue(null)]		
		[Model(false)]
		public ProxyBizObjects.Setup Setup
		{
			get
			{
				// Stays null when the server returns no setup or no call succeeds.
				ProxyBizObjects.Setup value = null;

				#region Execute on Server

				{
					
					int nRetryAttempts = 0;

					while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								//This will throw an exception if the service went offline or if the adapter was updated.
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
							}
							else
							{
								
								// Each read fetches the setup contract from the server again;
								// nothing is cached on this proxy.
								Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Setup objValue = GetChannel().get_SetupNi((int)this.OID,this.ParentId,this.ServerObjectId);
								if(objValue != null)
								{
									// Maps the contract to a proxy through ObjectInstanceHelper,
									// which gets or creates the Setup for it in this session.
									value = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServer<ProxyBizContracts.Objects.Setup,ProxyBizObjects.Setup>(SessionInstance,objValue);
							
								}
								this.SessionInstance.IsServiceAlive = true;

								break;
							}
						}
						catch(System.ServiceModel.CommunicationException Ex)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException Ex)
						{	
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(Exception ex)
						{
							Logger.DoLog("RecipeElement:ProxyBiz.Setup Setup: Got exception!",Logger.LogLevel.ERROR, ex);
							throw;
						}
					}

					

				}

				#endregion Execute on Server
				
				return value;
			}
			set
			{	
				// Reading Setup here costs a full server round trip just to compare with the new
				// value.
				ProxyBizObjects.Setup _fieldSetup = this.Setup;
				// Equal values, or null assigned when no setup is linked, return before any write.
				if( (_fieldSetup != null && _fieldSetup.Equals(value)) ||
					(_fieldSetup == null && value == null) )
				{
					return;
				}

				ValidateObjectSessionInstances(value);

				#region Execute on Server

				using (ProxyArch.Objects.TransactionScope tranScope = new ProxyArch.Objects.TransactionScope(this.SessionInstance))
				{
					
					int nRetryAttempts = 0;

					while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								//This will throw an exception if the service went offline or if the adapter was updated.
								ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
							}
							else
							{
								
								// The link is set by OID, or cleared by set_Setup with null;
								// unlike Recipe, nothing is cached and no rollback record is made.
								if(value != null)
								{
									this.GetChannel().set_SetupRef((int)this.OID,this.ParentId,this.ServerObjectId,value.OID);
								}
								else
								{
									this.GetChannel().set_Setup((int)this.OID,this.ParentId,this.ServerObjectId,null);
								}
								
								
								this.SessionInstance.IsServiceAlive = true;

								break;
							}
						}
						catch(System.ServiceModel.CommunicationException Ex)
						{
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(System.Net.Sockets.SocketException Ex)
						{	
							ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
						}
						catch(Exception ex)
						{
							Logger.DoLog("RecipeElement:ProxyBiz.Setup Setup: Got exception!",Logger.LogLevel.ERROR, ex);
							throw;
						}
					}

					
					tranScope.Commit();
				
				}

				#endregion Execute on Server
			}
		}

		/// <summary>
		/// Sends the association id currently in _aid, as an int together with OID, parent id and
		/// server object id, to the server; no transaction is opened.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{

			#region Execute on Server

            {
				
				int nRetryAttempts = 0;

				while(nRetryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							//This will throw an exception if the service went offline or if the adapter was updated.
							ProxyArch.Objects.ReliableChannelHelper.ForceCheckAlive(SessionInstance,ref nRetryAttempts);
						}
						else
						{
							
							this.GetChannel().AssociationChanged_Int(this.OID,this.ParentId,this.ServerObjectId,(int)this._aid);
							this.SessionInstance.IsServiceAlive = true;

							break;
						}
					}
					catch(System.ServiceModel.CommunicationException Ex)
					{
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(System.Net.Sockets.SocketException Ex)
					{	
						ProxyArch.Objects.ReliableChannelHelper.HandleCommunicationError(ref nRetryAttempts, Ex, SessionInstance);
					}
					catch(Exception ex)
					{
						Logger.DoLog("RecipeElement.OnUpdatedAssociation(): Got exception!",Logger.LogLevel.ERROR, ex);
						throw;
					}
				}

				
            	
            }

			#endregion Execute on Server
		}
		#endregion Properties

		#region Notification Methods

		/// <summary>
		/// Returns the object service instance.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IRecipeElement GetChannel()
		{
			// The channel is resolved by contract name for the current session on each call, so a
			// changed SessionInstance takes effect on the next server call.
			return ProxyArch.Objects.SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IRecipeElement>("IRecipeElement",SessionInstance);
		}
		
		#endregion

		#region IProxy Members
		
		object IProxy.GetProxy()
		{
			// Exposes the same channel every server call in this class uses.
			return GetChannel();
		}
		#endregion

		#region Process Notification
	
		
			/// <summary>
			/// Create notifications are passed straight to the custom hook.
			/// </summary>
			internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
			{				
				AssociationId aid = (AssociationId)notificationCreate.AID_Int;
				OnCustomProcessCreateNotification(notificationCreate);
			}
		
		
		internal override  bool ProcessDeleteSubObjectNotification(Int32 nDeleteSubObjectOid)
		{
			// The hook's result is returned unchanged.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order, each with its own version passed to the helper.
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket updateData in notificationUpdate.Packets)
			{
				int nVersion = updateData.Version;
				switch ((PropertyId)updateData.PropertyId_Int)
				{

					case PropertyId.RecipeElement_RecipeRef:
						// NewValue is the recipe OID and must be a boxed Int32, otherwise the cast
						// throws InvalidCastException; the helper gets the cached recipe by ref
						// together with the coupler.
						SetVersionAndUpdateReference(PropertyId.RecipeElement_RecipeRef,nVersion,ref _fieldRecipe,_fieldRecipeId,(Int32)updateData.NewValue);
						break;
						
					case PropertyId.RecipeElement_Priority:
						// Priority is updated from the packet with no server call and no rollback
						// record.
						SetVersionAndUpdate(PropertyId.RecipeElement_Priority,nVersion,ref _fieldPriority,(Int32)updateData.NewValue);
						break;
						
					default:
						// Any other property id goes to the custom hook.
						OnCustomProcessUpdateNotification(updateData);
						break;
				}
			}
		}
		
		#endregion Process Notification

		#region Undo Interface

		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is used. Values are swapped: the stored
			// value goes into the field and the field's previous value is written back into the
			// property, so applying the same operation again reverses it. Example: Priority 5 with
			// stored value 3 ends with Priority 3 and property.Value 5.
			UndoProperty property = operation[0];
			ProxyTypes.PropertyId propertyId = property.Id;
			object objectValue = property.Value;

			// Only local state changes here; no server call is made.
			switch (propertyId)
			{

				case PropertyId.RecipeElement_RecipeRef:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldRecipe + "] Orig Value = [" + objectValue + "].", "Undo");
					object temp = _fieldRecipe;
					// The stored value must be a Recipe or null, otherwise the cast throws.
					_fieldRecipe = (ProxyBizObjects.Recipe) objectValue;
					// The coupler is kept in step with the restored instance: its OID, or 0 for
					// null.
					if(_fieldRecipe != null)
					{
						_fieldRecipeId.SetOID(_fieldRecipe.OID, SessionInstance);
					}
					else
					{
						_fieldRecipeId.SetOID(0, SessionInstance);
					}
					objectValue = temp;
					break;
					
				case PropertyId.RecipeElement_Priority:
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPriority + "] Orig Value = [" + objectValue + "].", "Undo");
					object temp_1 = _fieldPriority;
					// The stored value must be a boxed Int32; unboxing anything else throws.
					_fieldPriority = (Int32) objectValue;
					objectValue = temp_1;
					break;
					
				default:
					// Other ids go to the custom undo, whose return value is written back as the
					// swapped value.
					objectValue = OnCustomUndo(propertyId, objectValue);
					break;
			}
			property.Value = objectValue;
		}
		#endregion Undo Interface
		#region Recursion Management Functions

		/// <summary>
		/// Wrapper: a debug-gated start log, then the internal lookup; the result log in finally
		/// runs even when the lookup throws, and exceptions are logged and rethrown.
		/// </summary>
		public override IObject FindObject(Int32 nOid)
		{
			IObject retval = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RecipeElement[{1}]:FindObject({0})", nOid, this.OID);
			}

			try
			{
				retval = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.FindObject(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if(retval != null)
				{
					Logger.DoLog("RecipeElement[{2}].FindObject({0}) found object type: {1}", nOid, retval.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("RecipeElement[{1}].FindObject({0}) did not find Object", nOid, this.OID);
				}
			}

			return retval;
		}

		/// <summary>
		/// Same wrapper around the deep search, which also descends into the linked recipe.
		/// </summary>
		public override IObject FindObjectDeep(Int32 nOid)
		{
			IObject retval = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RecipeElement[{1}]:FindObjectDeep({0})", nOid, this.OID);
			}

			try
			{
				retval = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.FindObjectDeep(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if(retval != null)
				{
					Logger.DoLog("RecipeElement[{2}].FindObjectDeep({0}) found object type: {1}", nOid, retval.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("RecipeElement[{1}].FindObjectDeep({0}) did not find Object", nOid, this.OID);
				}
			}

			return retval;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, Int32> dictServerObjects)
		{
			// A null dictionary is rejected before any logging or traversal.
			if(dictServerObjects == null)
			{
				throw new ArgumentNullException("dictServerObjects");
			}

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RecipeElement[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.OID);
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.GetChildServerObjects(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				// The count reflects everything in the dictionary, including entries the caller
				// added before this call.
				Logger.DoLog("RecipeElement[{2}]:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.OID, dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			// A null list is rejected before any traversal.
			if(childObjects == null)
			{
				throw new ArgumentNullException("childObjects");
			}

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.GetChildSubObjects(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;
			}
		}

		/// <summary>
		/// Same wrapper around the lookup by server object id.
		/// </summary>
		public override IObject FindServerObject(Int32 nServerObjectId)
		{
			IObject retval = null;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RecipeElement[{1}]:FindServerObject({0})", nServerObjectId, this.OID);
			}

			try
			{
				retval = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.FindServerObject(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				if(retval != null)
				{
					Logger.DoLog("RecipeElement[{2}].FindServerObject({0}) found object type: {1}", nServerObjectId, retval.GetType().Name, this.OID);
				}
				else
				{
					Logger.DoLog("RecipeElement[{1}].FindServerObject({0}) did not find Object", nServerObjectId, this.OID);
				}
			}

			return retval;
		}

		public override bool IsReferencedInHierarchy(Int32 nOid)
		{
			// The finally log reports false if the internal check threw.
			bool retval = false;

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting RecipeElement[{1}]:IsReferencedInHierarchy({0})", nOid, this.OID);
			}

			try
			{
				retval = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.IsReferencedInHierarchy(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("RecipeElement[{2}].IsReferencedInHierarchy({0}) returning: {1}", nOid, retval, this.OID);
			}

			return retval;
		}

		/// <summary>
		/// Matches only this element's own OID and then defers to the custom hook; the linked
		/// recipe is not searched.
		/// </summary>
		public override IObject InternalFindObject(Int32 nOid)
		{	
			try
			{
			IObject retval = null;

			if(this.OID == nOid)
			{
				return this;
			}

			
			
			retval = OnInternalFindObject(nOid);

			return retval;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.InternalFindObject(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;	
			}
		}

		public override IObject InternalFindObjectDeep(Int32 nOid)
		{
			try
			{
			IObject retval = null;

			if(this.OID == nOid)
			{
				return this;
			}

						
			// Unlike InternalFindObject, the recipe is resolved from the coupler when needed so
			// the search can descend into it.
			if(this._fieldRecipe == null)
			{
				if(this._fieldRecipeId.IsLoaded)
				{
					_fieldRecipe = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBizObjects.Recipe>(SessionInstance,this._fieldRecipeId);
				}
			}

			if(_fieldRecipe != null)
			{
				// Search order: the recipe's subtree first, then the recipe's own OID, then the
				// custom hook.
				retval = ((InternalIObject) _fieldRecipe).InternalFindObjectDeep(nOid);
				if(retval != null)
				{
					return retval;
				}

				if(((IObject) _fieldRecipe).OID == nOid)
				{
					return _fieldRecipe;
				}
			}
			
			retval = OnInternalFindObjectDeep(nOid);

			return retval;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.InternalFindObjectDeep(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;	
			}
		}
		
		public override IObject InternalFindServerObject(Int32 nServerObjectId)
		{
			try
			{
			IObject retval = null;
						
			// The server object id is compared with the coupler's recipe OID, so a match is found
			// even before the instance is resolved.
			if(_fieldRecipeId.IsLoaded && _fieldRecipeId.OID == nServerObjectId)
			{
				// Resolved here if needed, so the returned object is never the null cache.
				if(_fieldRecipe == null)
				{
					_fieldRecipe = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBizObjects.Recipe>(SessionInstance,this._fieldRecipeId);
				}

				Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldRecipe.ObjectType);
				return _fieldRecipe;
			}

			
			retval = OnInternalFindServerObject(nServerObjectId);

			return retval;
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.InternalFindServerObject(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;	
			}
		}
		
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, Int32 nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, Int32> dictServerObjects)
		{
			try
			{
			// The level is incremented on entry, so objects found here sit one level below the
			// caller's value; called with 0, the recipe is recorded at 1.
			nHierarchyLevel++;

			// With bOnlyIncludeLoaded set, an unresolved recipe stays unresolved and is skipped.
			if(!bOnlyIncludeLoaded)
			{
				if(this._fieldRecipe == null)
				{
					if(this._fieldRecipeId.IsLoaded)
					{
						_fieldRecipe = ProxyArch.Objects.ObjectInstanceHelper.GetOrCreateServerFromCoupler<ProxyBizObjects.Recipe>(SessionInstance,this._fieldRecipeId);
					}
				}
			}

			if(_fieldRecipe != null && _fieldRecipe.IsServerObject)
			{
				// The first level recorded wins; a recipe already present keeps its earlier level,
				// yet the walk still descends into it.
				if(!dictServerObjects.ContainsKey(_fieldRecipe))
				{
					dictServerObjects.Add(_fieldRecipe, nHierarchyLevel);
				}

				((InternalIObject) _fieldRecipe).InternalGetChildServerObjects(bOnlyIncludeLoaded,nHierarchyLevel,dictServerObjects);
			}

			
			OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.InternalGetChildServerObjects(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;	
			}
		}

		public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)		
		{
			try
			{
			
			// Adds only itself and lets the hook add more; the linked recipe is not visited.
			childObjects.Add(this);

				
			OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.InternalGetChildSubObjects(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;	
			}
		}

		public override bool InternalIsReferencedInHierarchy(Int32 nOid)
		{
			try
			{
			// A match on this element's own OID counts as referenced.
			if(this.OID == nOid)
			{
				return true;
			}

			

			// Only an already-resolved recipe is checked; an unresolved coupler is not resolved
			// here, unlike the find methods.
			if(_fieldRecipe != null)
			{
				if(((InternalIObject) _fieldRecipe).InternalIsReferencedInHierarchy(nOid))
				{
					return true;
				}
				
				if(((IObject) _fieldRecipe).OID == nOid)
				{
					return true;
				}
			}
			

			return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("RecipeElement.InternalIsReferencedInHierarchy(): Got exception!",Logger.LogLevel.ERROR, ex);
				throw;	
			}
		}


		#endregion Recursion Management Functions

		#endregion Interface
	}
}
#pragma warning restore 1591
