/*
 * Client-side proxy for a user group held by a remote service. It keeps local copies of a comment,
 * a name and a list of member users, and sends local edits to the service through a channel taken
 * from the session. Constructors either ask the service to create the object, retrying on
 * communication errors, or build it from data or notifications already received. Those paths meet
 * in LoadData, which maps negative OIDs, registers the object in the session caches and reconciles
 * the Users list. Property setters send the new value, record the old one for undo and then update
 * the field; notifications and IUndo.Undo change the fields locally, and the Find/GetChild methods
 * search this object, then its Users collection, then custom hooks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ServiceModel;
using System.Linq;
using System.Runtime.Serialization;

using COMMON = Cyretix.As.Oib.Common;
using CONTRACT = Cyretix.As.Oib.SiplacePro.Contracts;
using PROXY_ARCH = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using PROXY_COLLECTIONS = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using PROXY_LOGGING = Cyretix.As.Oib.Common.Proxy.Logging.Logger;
using PROXY_TYPES = Cyretix.As.Oib.SiplacePro.Proxy.Types;
using PROXY_NOTIFICATIONS = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using PROXY_HELPERS = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using PROXY_INTERFACES = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	[Serializable]	
	public sealed class UserGroup : PROXY_ARCH.BaseClasses.NonServerObjectBase, IDeserializationCallback, PROXY_INTERFACES.IProxy, PROXY_INTERFACES.IUndo
	{
		private PROXY_COLLECTIONS.ListProxy<Proxy.Business.Objects.User> _fieldUsers;
		/// <summary>
		/// Starts from "" rather than null.
		/// </summary>
		private System.String _fieldComment = "";
		private System.String _fieldName = "";

		/// <summary>
		/// Creates the group on the service with initial values and loads the returned data.
		/// Without a session argument it relies on whatever SessionInstance the base class
		/// supplies.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use UserGroup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public UserGroup(System.String strComment, System.String strName)
		{
			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting UserGroup(strComment,strName)"); }

			// The create call runs inside a TransactionScope. An exception rethrown from the loop
			// leaves the using block before Commit is reached.
			using (var scope = new PROXY_HELPERS.TransactionScope(this.SessionInstance))
			{
				// The counter is passed by ref to ForceCheckAlive and HandleCommunicationError, so
				// those helpers can change how many attempts remain.
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						// While the session is initializing, calls go through even if the service
						// is not marked alive; otherwise a liveness check takes the place of the
						// call for this pass.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							CONTRACT.Data.Business.Objects.UserGroup data = new CONTRACT.Data.Business.Objects.UserGroup();
							
							// A null argument leaves the contract object's own default for that
							// field in place instead of sending null.
							if (strComment != null){ data.Comment = strComment; }
							if (strName != null){ data.Name = strName; }
					// Reaching this point proves the channel works, so the session is marked
					// alive. Break leaves the loop so that Commit below runs.
					LoadData(GetChannel().CreateWithInitialData(data)); SessionInstance.IsServiceAlive = true; break;
						}
					}
					catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
					catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
					catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup(string strComment,string strName): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
				}

				scope.Commit();
			}
		}
		/// <summary>
		/// Same create-and-load sequence as the obsolete constructor, but bound to the given
		/// session. This keeps several adapters apart.
		/// </summary>
		public UserGroup(System.String strComment, System.String strName,  PROXY_ARCH.Objects.Session session) : base(session)
		{
			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting UserGroup(strComment,strName)"); }

			using (var scope = new PROXY_HELPERS.TransactionScope(this.SessionInstance))
			{
				for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							CONTRACT.Data.Business.Objects.UserGroup data = new CONTRACT.Data.Business.Objects.UserGroup();
							
							if (strComment != null){ data.Comment = strComment; }
							if (strName != null){ data.Name = strName; }
					LoadData(GetChannel().CreateWithInitialData(data)); SessionInstance.IsServiceAlive = true; break;
						}
					}
					catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
					catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
					catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup(string strComment,string strName, ProxyArch.Session session): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
				}

				scope.Commit();
			}
		}

		/// <summary>
		/// The session must be set before the cache step below, because that step reads _session.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(Object sender)
		{
			// When we are deserializing objects, we need to set thier SessionInstance so they know which WCF service
			//		to connect to.  So once we deserialize an object, we call this method where we can finally set its SessionInstance
			//		(with the static Session.InitializingSessionForDeserialization instance)
			this.SetSessionInstance(PROXY_ARCH.Objects.Session.InitializingSessionForDeserialization);

			// Add us to the cache
			if (_session != null && this.IsResourceObject){  _session.ObjectCache.AddStaticNonServer(this.OID, this); }
			
			// Sets child collection parents
			this.SetParentsAfterDeserialization();
		}
		
		/// <summary>
		/// Creates an empty group on the service and loads it. Unlike the overloads that take
		/// initial values, there is no TransactionScope here, and success returns straight from the
		/// constructor.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use UserGroup(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public UserGroup()
		{
			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting UserGroup()"); }

			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
					LoadData(GetChannel().Create()); SessionInstance.IsServiceAlive = true; return;
					}
				}
				catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
			}
		}
		/// <summary>
		/// Session-bound form of the empty create: it retries the Create call and loads the result
		/// the same way.
		/// </summary>
		public UserGroup( PROXY_ARCH.Objects.Session session) : base(session)
		{
			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting UserGroup()"); }

			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
					LoadData(GetChannel().Create()); SessionInstance.IsServiceAlive = true; return;
					}
				}
				catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup(ProxyArch.Session session): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
			}
		}

		/// <summary>
		/// Builds the proxy from data already received, so no service call is made. LoadData runs
		/// before AddToServerObjectSubObjectCache because LoadData is what assigns the OID the
		/// cache entry needs.
		/// </summary>
		internal UserGroup(CONTRACT.Data.Business.Objects.UserGroup data, PROXY_INTERFACES.IObject parent, PROXY_ARCH.Objects.Session session) : base(session)
		{
			SetParent(parent, true);
			this.LoadData(data);
			
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Same as the constructor above, but it also stores the association id that
		/// OnUpdatedAssociation later sends to the service.
		/// </summary>
		internal UserGroup(CONTRACT.Data.Business.Objects.UserGroup data, PROXY_INTERFACES.IObject parent, PROXY_TYPES.AssociationId aid, PROXY_ARCH.Objects.Session session) : base(session)
		{
			SetParent(parent, false);
			this.LoadData(data);

			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification pushed by the service. The base constructor
		/// gets the notification; the type is set here because LoadData, which normally sets it, is
		/// not called.
		/// </summary>
		internal UserGroup(PROXY_INTERFACES.IObject parent, CONTRACT.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate, PROXY_ARCH.Objects.Session session)
			: base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(PROXY_TYPES.ObjectType.UserGroup);
			// Embedded update packets are applied before the Users collection exists. This works
			// because the update switch only writes Comment and Name, and it passes any other
			// property to the custom hook.
			if (notificationCreate.NotificationUpdate != null)
			{
				ProcessUpdateNotification(notificationCreate.NotificationUpdate); 
			}

			// A fresh, empty collection tied to the UserGroup_m_spUsers association. Because it is
			// now non-null, any later LoadData on this object takes the reconcile branch instead
			// of rebuilding.
			this._fieldUsers = new PROXY_COLLECTIONS.ListProxy<Proxy.Business.Objects.User>(SessionInstance, this, PROXY_TYPES.AssociationId.UserGroup_m_spUsers, false, true);
			// Attach event handlers to control collection adding/removing/clearing
			_fieldUsers.ListAdding += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersAdding);
			_fieldUsers.ListRemoving += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersRemoving);
			_fieldUsers.ListClearing += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersClearing);

			// Marked loaded without ever calling LoadData, so the object counts as loaded with
			// only the notification's values.
			this.IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty sub-object under a parent for the given association, with no data and
		/// no service call. It only sets up the Users collection with its handlers and the
		/// association id.
		/// </summary>
		internal UserGroup(PROXY_INTERFACES.IObject parent, PROXY_TYPES.AssociationId aid, PROXY_ARCH.Objects.Session session)
			: base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(PROXY_TYPES.ObjectType.UserGroup);
			
			this._fieldUsers = new PROXY_COLLECTIONS.ListProxy<Proxy.Business.Objects.User>(SessionInstance, this, PROXY_TYPES.AssociationId.UserGroup_m_spUsers, false, true);
			// Attach event handlers to control collection adding/removing/clearing
			_fieldUsers.ListAdding += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersAdding);
			_fieldUsers.ListRemoving += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersRemoving);
			_fieldUsers.ListClearing += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersClearing);
			_aid = aid;
			this.IsLoaded = true;
			
			AddToServerObjectSubObjectCache(parent);
		}
		
		/// <summary>
		/// Entry point used by the base class. Data of any other contract type is ignored silently,
		/// leaving the object unchanged.
		/// </summary>
		internal override void LoadDataFromBase(CONTRACT.Data.Architecture.BaseClasses.ObjectBase data)
		{
			CONTRACT.Data.Business.Objects.UserGroup cast = data as CONTRACT.Data.Business.Objects.UserGroup;
			if(cast != null)
			{
				LoadData(cast);
			}
		}

		// 'Raw' data type loader
		internal void LoadData(CONTRACT.Data.Business.Objects.UserGroup data)
		{
			// Holding LockObject makes concurrent loads of the same proxy run one after the other.
			lock (this.LockObject)
			{
				// We shouldn't load data twice on a resource object (it shouldn't get back to
				//	the client anyway) so we will return immediately if we detect this condition.
				// This isn't really much of an optimization, because we are in a lock, so our
				//	thread is the only one that could change IsLoaded flag.
				if (this.IsLoaded && this.IsResourceObject)
				{
					return;
				}

				COMMON.Proxy.Logging.Logger.DoLog("Loading UserGroup with OID: {0}", data.OID);

				// IsLoaded stays false while fields are half updated and is restored at the end.
				// An exception part way through leaves it false.
				this.IsLoaded = false;

				// If our OID is negative
				if (data.OID < 0)
				{
					// If it is defined in the table
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						// Replace it with the mapped oid
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				// The OID is set after the mapping, so both caches below key the object by the
				// mapped value. For example, incoming OID -5 with MapOids[-5] = 1200 registers the
				// object under 1200.
				SetOid(data.OID);

    			this._fieldComment = data.Comment;
    			this._fieldName = data.Name;
				// Both registrations happen before base.LoadData and before the member users are
				// resolved, under the final OID.
				SessionInstance.ObjectCache.AddNonServerReference(OID, this);
				SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
				base.LoadData(data);

				// Process ListModelPropertyStereotypes collection properties
    			// If this is a new object, the collection will be null
 				if (_fieldUsers == null)
				{
					// This means this is a new object, so go ahead and make our collection

					this._fieldUsers = new PROXY_COLLECTIONS.ListProxy<Proxy.Business.Objects.User>(SessionInstance, this, PROXY_TYPES.AssociationId.UserGroup_m_spUsers, false, true);
					// Attach event handlers to control collection adding/removing/clearing
					_fieldUsers.ListAdding += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersAdding);
					_fieldUsers.ListRemoving += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersRemoving);
					_fieldUsers.ListClearing += new PROXY_COLLECTIONS.ListChangeEvent(OnUsersClearing);

 				  // Users_CR pairs each member with an integer collection context. Each member is
 				  // resolved to a proxy and stored together with that context.
 				  if(data.Users_CR != null)
						{
							foreach (KeyValuePair<System.Int32, CONTRACT.Data.Business.Objects.User> pair in data.Users_CR)
							{
								CONTRACT.Data.Business.Objects.User subData = pair.Value;
								System.Int32 collectionContext = pair.Key;
								Proxy.Business.Objects.User value = PROXY_ARCH.Objects.ObjectInstanceHelper.GetOrCreateServer<CONTRACT.Data.Business.Objects.User, Proxy.Business.Objects.User>(SessionInstance, subData); 
									_fieldUsers.AddInternal(value, collectionContext);
								}
						}
				}
				else
				{
					// Otherwise this is a loaded object, so we search collections for
					//	records that aren't in our client cache and add them.  We also search for
					//	records that don't exist on this server that we have in our client cache
					//	and remove them.
					if (data.Users_CR != null)
					{
						// removeList starts as the items GetListItemsToBeRemoved picks by
						// comparing the local list with data.Users. Entries that are only moved to
						// a new context are taken out of it below so they are not removed a second
						// time.
						List<Proxy.Business.Objects.User> removeList = PROXY_COLLECTIONS.CollectionHelper.GetListItemsToBeRemoved<CONTRACT.Data.Business.Objects.User,Proxy.Business.Objects.User>(ref this._fieldUsers, data.Users);
						foreach (KeyValuePair<System.Int32, CONTRACT.Data.Business.Objects.User> pair in data.Users_CR)
						{
							CONTRACT.Data.Business.Objects.User subData = pair.Value;
							System.Int32 collectionContext = pair.Key;
 							Proxy.Business.Objects.User instance = PROXY_ARCH.Objects.ObjectInstanceHelper.GetOrCreateServer<CONTRACT.Data.Business.Objects.User, Proxy.Business.Objects.User>(SessionInstance, subData); 
							// A user already present under a different context is removed and
							// added again with the new one. For example, local A under context 3
							// and incoming A under context 7 ends as A under 7 only, and A is
							// dropped from removeList.
							if (!_fieldUsers.ContainsCollectionRecord(instance, collectionContext))
							{
								if (_fieldUsers.Contains(instance))
								{
									this._fieldUsers.RemoveInternal(instance);
									removeList.Remove(instance);
								}
								_fieldUsers.AddInternal(instance, collectionContext);
							}
						}
						// Whatever remains in removeList is removed after all incoming pairs are
						// handled, so entries re-added above are not affected.
						foreach (Proxy.Business.Objects.User instance in removeList)
						{
							this._fieldUsers.RemoveInternal(instance);
						}
					}
					else
					{
						// A loaded object whose incoming data has no Users_CR loses all its local
						// members.
						_fieldUsers.ClearInternal();
					}

				}
				
				// Check to see if this is a resource object
				if (IsResourceObject)
				{
					// Resource objects are also kept in the static non-server cache. The IsLoaded
					// && IsResourceObject check at the top then makes later loads of them return
					// early.
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				}
				
				UpdateObjectType(PROXY_TYPES.ObjectType.UserGroup);
				
				// The hook runs while IsLoaded is still false, after all fields and members have
				// been set.
				OnLoadDataComplete(data);
				
				this.IsLoaded = true;
			}
		}
		
		/// <summary>
		/// Fetches current data by OID, ParentId and ServerObjectId, with the same retry scheme as
		/// the constructors. Because LoadData returns early for loaded resource objects, a reload
		/// changes nothing on them.
		/// </summary>
		public override void Reload()
		{
			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting UserGroup.Reload()"); }

			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
					CONTRACT.Data.Business.Objects.UserGroup data = GetChannel().Reload(OID, ParentId, ServerObjectId);
					LoadData(data); SessionInstance.IsServiceAlive = true; return;
					}
				}
				catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup.Reload(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
			}
		}
		
		/// <summary>
		/// Called by the Users collection before an add. The service call runs in its own
		/// TransactionScope. The item must be a User, or the cast throws, and it must pass the
		/// session check. The int the service returns is handed back to the collection.
		/// </summary>
		private int OnUsersAdding(object sender, PROXY_COLLECTIONS.ListChangeArgs args)
		{
			int oid = -1;

			using (var scope = new PROXY_HELPERS.TransactionScope(this.SessionInstance))
			{
				// Call synchronous add
				ValidateObjectSessionInstances(args.Item);
				oid = GetChannel().UsersAdd2(OID, ParentId, ServerObjectId, ((User)args.Item).OID);
				scope.Commit();
			}

			return oid;
		}

		/// <summary>
		/// Removes the user on the service in its own transaction. It always returns -1 to the
		/// collection.
		/// </summary>
		private int OnUsersRemoving(object sender, PROXY_COLLECTIONS.ListChangeArgs args)
		{
			int oid = -1;
			using (var scope = new PROXY_HELPERS.TransactionScope(this.SessionInstance))
			{
				GetChannel().UsersRemove(OID, ParentId, ServerObjectId, ((User)args.Item).OID);
				scope.Commit();
			}

			return oid;
		}

		/// <summary>
		/// Clears all members on the service in one call. It always returns -1.
		/// </summary>
		private int OnUsersClearing(object sender, PROXY_COLLECTIONS.ListChangeArgs args)
		{
			int oid = -1;
			using (var scope = new PROXY_HELPERS.TransactionScope(this.SessionInstance))
			{
				GetChannel().UsersClear(OID, ParentId, ServerObjectId);
				scope.Commit();
			}

			return oid;
		}

		[PROXY_ARCH.Attributes.RangeValue(150)]
		[DefaultValue("")]
		[PROXY_ARCH.Attributes.Documentation("Description of the usergroup.")]
		[PROXY_ARCH.Attributes.Model(true)]		
		[PROXY_ARCH.Attributes.PropertyStereoType(PROXY_ARCH.Types.PropertyType.Primitive)]
		public System.String Comment
		{
			get
			{
				return _fieldComment;
			}
			set
			{
				// Setting the current value again makes no server call and records no undo entry.
				// A null value is sent unless the field is null as well.
				if (string.Equals(_fieldComment, value))
				{
					// Nothing to do
					return;
				}

				using (var scope = new PROXY_HELPERS.TransactionScope(this.SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// The order matters: the service is called first, then the old
								// value is recorded for undo, then the field is updated. If the
								// call throws, neither the field nor the undo record changes.
								GetChannel().set_Comment( OID, ParentId, ServerObjectId, value ); RollbackManager.Set(_fieldComment, PROXY_TYPES.PropertyId.UserGroup_Comment, this); _fieldComment = value; SessionInstance.IsServiceAlive = true; break;
							}
						}
						catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
						catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
						catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup:" + "string" + " " + "Comment" + ": Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
					}

					scope.Commit();
				}
			}
		}

		/// <summary>
		/// There is no setter. Membership changes go through the collection, whose Adding, Removing
		/// and Clearing events call the service.
		/// </summary>
		[PROXY_ARCH.Attributes.Documentation("The set of users that are members of this group")] 
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[PROXY_ARCH.Attributes.Model(true)]		
		[PROXY_ARCH.Attributes.CollectionType("User", PROXY_ARCH.Attributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.ServerObject) ]
		[PROXY_ARCH.Attributes.PropertyStereoType(PROXY_ARCH.Types.PropertyType.Collection)]
		public PROXY_COLLECTIONS.ListProxy<Proxy.Business.Objects.User> Users
		{
			get { return _fieldUsers; }
		}

		[PROXY_ARCH.Attributes.RangeValue(150)]
		[DefaultValue("")]
		[PROXY_ARCH.Attributes.Documentation("Name of the usergroup.")]
		[PROXY_ARCH.Attributes.Model(true)]		
		[PROXY_ARCH.Attributes.PropertyStereoType(PROXY_ARCH.Types.PropertyType.Primitive)]
		public System.String Name
		{
			get
			{
				return _fieldName;
			}
			set
			{
				// string.Equals treats two nulls as equal, so setting null onto a null field is
				// skipped. Otherwise null is sent like any other value.
				if (string.Equals(_fieldName, value))
				{
					// Nothing to do
					return;
				}

				using (var scope = new PROXY_HELPERS.TransactionScope(this.SessionInstance))
				{
					for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// As with Comment: the service is updated first, then the undo
								// entry is recorded, then the local field is written.
								GetChannel().set_Name( OID, ParentId, ServerObjectId, value ); RollbackManager.Set(_fieldName, PROXY_TYPES.PropertyId.UserGroup_Name, this); _fieldName = value; SessionInstance.IsServiceAlive = true; break;
							}
						}
						catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
						catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
						catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup:" + "string" + " " + "Name" + ": Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
					}

					scope.Commit();
				}
			}
		}
		
		/// <summary>
		/// Tells the service that this object's association changed, sending the stored _aid as an
		/// int. It retries like the other calls but has no TransactionScope.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting UserGroup.OnUpdatedAssociation()"); }

			for (int i = 0; i < SessionInstance.MaxNumberOfRetryAttempts; i++)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						PROXY_HELPERS.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
					GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid); SessionInstance.IsServiceAlive = true; return;
					}
				}
				catch (CommunicationException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (System.Net.Sockets.SocketException e) { PROXY_HELPERS.ReliableChannelHelper.HandleCommunicationError(ref i, e, SessionInstance); }
				catch (Exception e) { COMMON.Proxy.Logging.Logger.DoLog("UserGroup.OnUpdatedAssociation(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e); throw;  }
			}
		}
		
		/// <summary>
		/// Asks SessionManager for an IUserGroup channel bound to this object's session on every
		/// call. Each service call above goes through it.
		/// </summary>
		private CONTRACT.Service.Business.Objects.IUserGroup GetChannel()
		{
			return PROXY_HELPERS.SessionManager.GetChannel<CONTRACT.Service.Business.Objects.IUserGroup>("IUserGroup", this.SessionInstance);
		}
		object PROXY_INTERFACES.IProxy.GetProxy() { return GetChannel(); }
		/// <summary>
		/// The association id picks the target. Only Users creations are handled here; any other
		/// association goes to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(PROXY_NOTIFICATIONS.NotificationCreateSubObject notificationCreate)
		{
			PROXY_TYPES.AssociationId aid = (PROXY_TYPES.AssociationId)notificationCreate.AID_Int;
		if (aid == PROXY_TYPES.AssociationId.UserGroup_m_spUsers)
			{
		   _fieldUsers.ProcessCreateNotification(notificationCreate); return;
			}
			OnCustomProcessCreateNotification(notificationCreate);
		}
		
			internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
		// The Users collection gets the first chance to handle the deleted OID. The custom hook is
		// asked only if the collection reports it did not.
		if (_fieldUsers.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
			internal override void ProcessUpdateNotification(PROXY_NOTIFICATIONS.NotificationUpdate notificationUpdate)
		{
		// Each packet names one property. Comment and Name are passed by ref to
		// SetVersionAndUpdate together with the packet version. A NewValue that is not a string
		// makes the cast throw, and that stops any packets after it.
		foreach(PROXY_NOTIFICATIONS.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int packetVersion = packet.Version;
				switch((PROXY_TYPES.PropertyId)packet.PropertyId_Int)
				{
		case PROXY_TYPES.PropertyId.UserGroup_Comment: this.SetVersionAndUpdate<System.String>(PROXY_TYPES.PropertyId.UserGroup_Comment, packetVersion, ref _fieldComment, (System.String) packet.NewValue); break;
		case PROXY_TYPES.PropertyId.UserGroup_Name: this.SetVersionAndUpdate<System.String>(PROXY_TYPES.PropertyId.UserGroup_Name, packetVersion, ref _fieldName, (System.String) packet.NewValue); break;
			default:
				OnCustomProcessUpdateNotification(packet);
				break;
				}
			}
		}
		
		
		/// <summary>
		/// Logging wrapper around InternalFindObject. Because the result log is in finally, an
		/// exception is still logged as "did not find" before it is rethrown.
		/// </summary>
		public override PROXY_INTERFACES.IObject FindObject(int nOid)
		{
			PROXY_INTERFACES.IObject findObject = null;

			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting {2}[{0}]:FindObject({1})", OID, nOid, "UserGroup"); }

			try
			{
				findObject = this.InternalFindObject(nOid);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.FindObject(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (findObject != null)
				{
					COMMON.Proxy.Logging.Logger.DoLog("{3}[{0}].FindObject({1}) found object type: {2}", OID, nOid, findObject.GetType().Name, "UserGroup");
				}
				else
				{
					COMMON.Proxy.Logging.Logger.DoLog("{2}[{0}].FindObject({1}) did not find Object", OID, nOid, "UserGroup");
				}
			}

			return findObject;
		}
		
		/// <summary>
		/// Same wrapper shape as FindObject, around InternalFindObjectDeep.
		/// </summary>
		public override PROXY_INTERFACES.IObject FindObjectDeep(int nOid)
		{
			PROXY_INTERFACES.IObject findObject = null;

			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting {2}[{0}]:FindObjectDeep({1})", OID, nOid, "UserGroup"); }

			try
			{
				findObject = this.InternalFindObjectDeep(nOid);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.FindObjectDeep(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (findObject != null)
				{
					COMMON.Proxy.Logging.Logger.DoLog("{3}[{0}].FindObjectDeep({1}) found object type: {2}", OID, nOid, findObject.GetType().Name, "UserGroup");
				}
				else
				{
					COMMON.Proxy.Logging.Logger.DoLog("{2}[{0}].FindObjectDeep({1}) did not find Object", OID, nOid, "UserGroup");
				}
			}

			return findObject;
		}

		
		/// <summary>
		/// A null dictionary throws before any logging. The finally block reports how many entries
		/// the dictionary holds, including any entries it had before the call.
		/// </summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<PROXY_ARCH.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting {3}[{2}]:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, OID, "UserGroup"); }

			try
			{
				this.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.GetChildServerObjects(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				COMMON.Proxy.Logging.Logger.DoLog("{3}[{2}]:GetChildServerObjects({0},{1}) returning {4} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, "UserGroup", dictServerObjects.Count);
			}
		}

		
		/// <summary>
		/// Rejects a null list, then logs and rethrows any failure from the internal walk.
		/// </summary>
		public override void GetChildSubObjects(List<PROXY_INTERFACES.IObject> childObjects)
		{
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				this.InternalGetChildSubObjects(childObjects);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.GetChildSubObjects(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		
		/// <summary>
		/// Logging wrapper for a search by server object id instead of by OID.
		/// </summary>
		public override PROXY_INTERFACES.IObject FindServerObject(int nServerObjectId)
		{
			PROXY_INTERFACES.IObject findObject = null;

			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting {2}[{0}]:FindServerObject({1})", OID, nServerObjectId, "UserGroup"); }

			try
			{
				findObject = this.InternalFindServerObject(nServerObjectId);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.FindServerObject(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				if (findObject != null)
				{
					COMMON.Proxy.Logging.Logger.DoLog("{3}[{0}].FindServerObject({1}) found object type: {2}", OID, nServerObjectId, findObject.GetType().Name, "UserGroup");
				}
				else
				{
					COMMON.Proxy.Logging.Logger.DoLog("{2}[{0}].FindServerObject({1}) did not find Object", OID, nServerObjectId, "UserGroup");
				}
			}

			return findObject;
		}
		
		/// <summary>
		/// Logging wrapper that records the boolean result even when the inner call throws.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool fFoundNonChildObject = false;

			if (COMMON.Proxy.Logging.Logger.IsDebugEnabled){ COMMON.Proxy.Logging.Logger.DoLog("Starting {2}[{0}]:IsReferencedInHierarchy({1})", OID, nOid, "UserGroup"); }

			try
			{
				fFoundNonChildObject = this.InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.IsReferencedInHierarchy(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
			finally
			{
				COMMON.Proxy.Logging.Logger.DoLog("{2}[{0}].IsReferencedInHierarchy({1}) returning: {3}", OID, nOid, "UserGroup", fFoundNonChildObject);
			}

			return fFoundNonChildObject;
		}
		
		void PROXY_INTERFACES.IUndo.Undo(PROXY_ARCH.Rollback.UndoOperation operation)
		{
			// Only the first property of the operation is used. The current value is swapped with
			// the stored one: if Comment is "B" and the stored value is "A", the field becomes "A"
			// and the operation now holds "B", so undoing again restores "B". No service call is
			// made.
			PROXY_ARCH.Rollback.UndoProperty property = operation[0];
			PROXY_TYPES.PropertyId id = property.Id;
			object objValue = property.Value;
			switch (id)
			{
				case PROXY_TYPES.PropertyId.UserGroup_Comment: 
					COMMON.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldComment + "] Orig Value = [" + objValue + "].", "Undo");
					object local_Comment = _fieldComment;
					_fieldComment = (System.String) objValue;
					objValue = local_Comment;
					break;
				case PROXY_TYPES.PropertyId.UserGroup_Name: 
					COMMON.Proxy.Logging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldName + "] Orig Value = [" + objValue + "].", "Undo");
					object local_Name = _fieldName;
					_fieldName = (System.String) objValue;
					objValue = local_Name;
					break;
			default:
				// Properties this class does not know are passed to OnCustomUndo, whose return
				// value is stored back into the operation.
				objValue = OnCustomUndo(id, objValue);
				break;
			}
			property.Value = objValue;
		}
		
		/// <summary>
		/// Search order: this object, then items inside Users, then the collection's own OID, then
		/// the custom hook. The first match wins.
		/// </summary>
		public override PROXY_INTERFACES.IObject InternalFindObject(int nOid)
		{
			try
			{
				if (this.OID == nOid)
				{
					return this;
				}

				PROXY_INTERFACES.IObject findObject = null;
				if ( _fieldUsers != null )
				{
					findObject = ((PROXY_INTERFACES.InternalIObject)_fieldUsers).InternalFindObject(nOid);
					if (findObject != null)
					{
						return findObject;
					}
				if (((PROXY_INTERFACES.IObject)_fieldUsers).OID == nOid) return _fieldUsers;
				}

				findObject = OnInternalFindObject(nOid);

				return findObject;
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.InternalFindObject(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		
		/// <summary>
		/// Same order as InternalFindObject, but it uses the collection's deep search.
		/// </summary>
		public override PROXY_INTERFACES.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				PROXY_INTERFACES.IObject findObject = null;
				if (this.OID == nOid)
				{
					return this;
				}

				if ( _fieldUsers != null )
				{
					findObject = ((PROXY_INTERFACES.InternalIObject)_fieldUsers).InternalFindObjectDeep(nOid);
					if (findObject != null)
					{
						return findObject;
					}
				if (((PROXY_INTERFACES.IObject)_fieldUsers).OID == nOid) return _fieldUsers;
				}

				findObject = OnInternalFindObjectDeep(nOid);
				

				return findObject;
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.InternalFindObjectDeep(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		
		/// <summary>
		/// Unlike the OID searches, this object's own id is not compared. Only the Users collection
		/// and then the hook are searched.
		/// </summary>
		public override PROXY_INTERFACES.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				PROXY_INTERFACES.IObject findObject = null;

				if ( _fieldUsers != null )
				{
					findObject = ((PROXY_INTERFACES.InternalIObject)_fieldUsers).InternalFindServerObject(nServerObjectId);
					if (findObject != null)
					{
						return findObject;
					}
				}
				
				findObject = OnInternalFindServerObject(nServerObjectId);
				
				return findObject;
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.InternalFindServerObject(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<PROXY_ARCH.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
		    	// The level is raised before descending, so the collection and the hook both
		    	// receive one more than the caller passed. A resource collection is not walked.
		    	nHierarchyLevel+=1;
				if ( _fieldUsers != null && !((PROXY_INTERFACES.IObject)_fieldUsers).IsResourceObject )
				{
						((PROXY_INTERFACES.InternalIObject)_fieldUsers).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
							
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.InternalGetChildServerObjects(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}

		}
		
		public override void InternalGetChildSubObjects(List<PROXY_INTERFACES.IObject> childObjects)
		{
			try
			{
				// This object is always added first. The collection is walked only when it is
				// neither a resource object nor a named object.
				childObjects.Add(this);
				if ( _fieldUsers != null && !((PROXY_INTERFACES.IObject)_fieldUsers).IsResourceObject && !((PROXY_INTERFACES.IObject)_fieldUsers).IsNamedObject)
				{
						((PROXY_INTERFACES.InternalIObject)_fieldUsers).InternalGetChildSubObjects(childObjects);
				}

				OnInternalGetChildSubObjects(childObjects);
		    }
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.InternalGetChildSubObjects(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
		}
		
		/// <summary>
		/// Returns true for this object's OID, for any match inside Users or for the collection's
		/// own OID. Otherwise the custom hook decides.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				bool fFoundNonChildObject = false;

				if (this.OID == nOid)
				{
					return true;
				}

				if ( _fieldUsers != null )
				{
					fFoundNonChildObject = ((PROXY_INTERFACES.InternalIObject)_fieldUsers).InternalIsReferencedInHierarchy(nOid);
					if (fFoundNonChildObject)
					{
						return true;
					}
				if (((PROXY_INTERFACES.IObject)_fieldUsers).OID == nOid) return true;
				}

				
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception e) 
			{
				COMMON.Proxy.Logging.Logger.DoLog("UserGroup.InternalIsReferencedInHierarchy(): Got exception!", COMMON.Proxy.Logging.Logger.LogLevel.ERROR, e);
				throw;
			}
		}

	}
}
