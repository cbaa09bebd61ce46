/*
 * Keeps a local proxy for one privilege record held by a remote service and reaches that service
 * through a System.ServiceModel channel of contract IPrivilege, looked up for each call from the
 * object's session. The public constructors ask the service to create the record and pass the
 * returned data to LoadData. The internal constructors build the proxy from data or a create
 * notification that is already in hand. LoadData fills the type-name and type fields, resolves
 * each user-group entry into the Security dictionary, and reconciles that dictionary on later
 * loads. Setters and the Security event handlers send changes to the service inside a
 * TransactionScope and log the old value with RollbackManager, which Undo later swaps back. Most
 * service calls share one retry loop that ends on success, on a rethrown non-communication
 * exception, or when ReliableChannelHelper raises the by-ref retry count to the session maximum.
 */
using Cyretix.As.Oib.Common.Proxy.Logging;
//============================================================================
// This is a generated file. Do not modify
//============================================================================

#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using ProxyArch=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using DataContractArch=Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;

using DataContractBizObjs=Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;

using DataContractNotifications=Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

using ProxyArchInterfaces=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using ProxyArchCollections=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using ProxyArchTypes=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ProxyArchBasicClasses=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using ProxyArchRollback=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using ProxyArchAttributes=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using ProxyArchExceptions=Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions;
using ProxyTypes=Cyretix.As.Oib.SiplacePro.Proxy.Types;
using ProxyBizTypes=Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using ProxyBizInterfaces=Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;

using ServiceContracts=Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using CYRETIXLogging=Cyretix.As.Oib.Common.Proxy.Logging;
using System.Linq.Expressions;
using System.ServiceModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Documentation
	// Instances can be serialized; after deserialization, OnDeserialization binds the object to a
	// session again and restores its parent links.
	[System.SerializableAttribute()]
	#endregion
	public sealed partial class Privilege: ProxyArchBasicClasses.NonServerObjectBase, System.Runtime.Serialization.IDeserializationCallback, ProxyArchInterfaces.IProxy, ProxyArchInterfaces.IUndo
	{
		#region Fields

		#region Fields: Properties
		#endregion

		#region Fields: Collections
		/// <summary>
		/// Maps each user group to an integer access value. It stays null until LoadData or one of
		/// the notification or association constructors creates it. Its Adding, Removing and
		/// Clearing events are hooked to the handlers below, so caller edits reach the service,
		/// except when LoadData builds it for a resource object.
		/// </summary>
		private ProxyArchCollections.DictionaryProxy<UserGroup, int> _fieldSecurity = null;
		#endregion

		#region Fields: Reference pointers
		#endregion

		#region Fields: Media
		#endregion

		#region Fields: Rollbacks
		/// <summary>
		/// Local copy of TypeName. LoadData, the setter after a successful service call, update
		/// notifications and Undo write it, and the getter reads it without calling the service.
		/// </summary>
		private string _fieldTypeName = "";
		/// <summary>
		/// Local copy of Type; it stays Undefined until data or a notification supplies a value.
		/// </summary>
		private ProxyBizTypes.PrivilegeType _fieldType = ProxyBizTypes.PrivilegeType.Undefined;
		#endregion

		#endregion

		#region Constructors

		#region Empty Constructor
		#region Documentation
		/// <summary>
		/// Asks the service to create a record with initial values on the instance's own
		/// SessionInstance. A null strTypeName or objType leaves that contract property unset, so
		/// the service's default applies; objType is sent as its integer value.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Privilege(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		#endregion
		public Privilege(System.String strTypeName, ProxyBizTypes.PrivilegeType? objType)
		{
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog("Starting Privilege(strTypeName,(DataContractBizTypes.PrivilegeType)(int)objType)");
			#endregion

			// The scope covers the whole retry loop. Commit is reached only when the loop ends
			// without an exception. A rethrown exception leaves the using block through Dispose
			// without Commit. If the retry count runs out, the loop ends without LoadData, and
			// Commit still runs.
			using (var transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				int nRetryCount = 0;
				// The count is changed only inside ForceCheckAlive and HandleCommunicationError,
				// which receive it by reference. Without them the loop would end only through
				// break or an exception.
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// While the session reports the service as down and is not initializing,
						// this pass only runs a liveness check, and the create call is tried on a
						// later pass.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							// Initialize the properties
							DataContractBizObjs.Privilege props = new DataContractBizObjs.Privilege();

							if (strTypeName != null)
								props.TypeName = strTypeName;

							if (objType != null)
								props.Type_Int = (int)objType;

							// The data returned by the service goes through LoadData, which sets
							// the OID, both fields and the Security dictionary of this new proxy.
							LoadData(GetChannel().CreateWithInitialData(props));

							// Everything worked so lets break out of the retry loop
							SessionInstance.IsServiceAlive = true;
							// The service is marked alive again only after a call has succeeded,
							// so later operations skip the liveness check.
							break;
						}
					}
					catch (CommunicationException ex)
					{
						// Faults at the channel level are handed to the helper, which decides from
						// the shared count whether another pass follows.
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
					}
					catch (System.Exception e)
					{
						#region Exception handling
						// Any other exception is logged and rethrown unchanged, which ends the
						// retries on the first failure of this kind.
						CYRETIXLogging.Logger.DoLog("Privilege(string strTypeName,ProxyBizTypes.PrivilegeType? objType): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
						throw;
						#endregion
					}
					}

				transactionScope.Commit();
			}
		}
		#endregion

		#region Empty Constructor: Advanced/Internal
		#region Documentation
		/// <summary>
		/// Follows the same create flow, but base(session) binds the proxy to the given session, so
		/// SessionInstance and GetChannel use that adapter rather than the single default one.
		/// </summary>
		public Privilege(System.String strTypeName, ProxyBizTypes.PrivilegeType? objType, ProxyArch.Session session) :
			base(session)
		{
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog("Starting Privilege(strTypeName,(DataContractBizTypes.PrivilegeType)(int)objType)");
			#endregion

			using (var transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							// Initialize the properties
							DataContractBizObjs.Privilege props = new DataContractBizObjs.Privilege();

							if (strTypeName != null)
								props.TypeName = strTypeName;

							if (objType != null)
								props.Type_Int = (int)objType;

							LoadData(GetChannel().CreateWithInitialData(props));

							// Everything worked so lets break out of the retry loop
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
					}
					catch (System.Exception e)
					{
						#region Exception handling
						CYRETIXLogging.Logger.DoLog("Privilege(string strTypeName,ProxyBizTypes.PrivilegeType? objType, ProxyArch.Session session): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
						throw;
						#endregion
					}
					}

				transactionScope.Commit();
			}
		}
		#endregion
		#endregion

		#region Default Constructor
		#region Documentation
		/// <summary>
		/// Asks the service to create a record with no initial data. Unlike the initial-data
		/// constructors, this call is not wrapped in a TransactionScope.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Privilege(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		#endregion
		public Privilege()
		{
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog("Starting Privilege()");
			#endregion

			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						LoadData(GetChannel().Create());

						// Everything worked so lets break out of the retry loop
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Exception e)
				{
					#region Exception handling
					CYRETIXLogging.Logger.DoLog("Privilege(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
					throw;
					#endregion
				}
			}
		}

		/// <summary>
		/// Same plain create as the parameterless constructor, but the proxy is bound through
		/// base(session) to the session passed in.
		/// </summary>
		public Privilege(ProxyArch.Session session) :
			base(session)
		{
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog("Starting Privilege()");
			#endregion

			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						LoadData(GetChannel().Create());

						// Everything worked so lets break out of the retry loop
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Exception e)
				{
					#region Exception handling
					CYRETIXLogging.Logger.DoLog("Privilege(ProxyArch.Session session): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
					throw;
					#endregion
				}
			}
		}
		#endregion

		#region Internal Constructors
		/// <summary>
		/// Builds the proxy from contract data already fetched, with no service call. Registration
		/// in the parent's sub-object cache comes after LoadData, so the OID set there is in place
		/// when the object is added.
		/// </summary>
		internal Privilege(DataContractBizObjs.Privilege data, ProxyArchInterfaces.IObject parent, ProxyArch.Session session) :
			base(session)
		{
			SetParent(parent, true);
			LoadData(data);
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Like the previous constructor, but it also keeps the association id in _aid, which
		/// OnUpdatedAssociation later sends to the service.
		/// </summary>
		internal Privilege(DataContractBizObjs.Privilege data, ProxyArchInterfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session) :
			base(session)
		{
			SetParent(parent, false);
			LoadData(data);
			_aid = aid;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Builds the proxy from a create notification without calling LoadData. Any update packets
		/// carried with the notification are applied first, then an empty Security dictionary is
		/// created and hooked to the service handlers, and the object is marked loaded.
		/// </summary>
		internal Privilege(ProxyArchInterfaces.IObject parent, DataContractNotifications.NotificationCreateSubObject notificationCreate, ProxyArch.Session session) :
			base(session, notificationCreate)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes.ObjectType.Privilege);

			if (notificationCreate.NotificationUpdate != null)
				ProcessUpdateNotification(notificationCreate.NotificationUpdate);

			// The one-element flag list is passed to the DictionaryProxy constructor in the same
			// form LoadData uses.
			List<bool> indices = new List<bool>();
			indices.Add(true);

			_fieldSecurity = new ProxyArchCollections.DictionaryProxy<UserGroup, int>(
				SessionInstance, this, ProxyTypes.AssociationId.Privilege_m_spSecurity, false, indices);

			// Once these handlers are attached, adding, removing or clearing Security entries
			// through the public dictionary triggers the matching service call.
			_fieldSecurity.DictionaryAdding += OnSecurityAdding;
			_fieldSecurity.DictionaryRemoving += OnSecurityRemoving;
			_fieldSecurity.DictionaryClearing += OnSecurityClearing;

			// Marking the object loaded here means that, for a resource object, a later LoadData
			// returns at once instead of replacing these values.
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}

		/// <summary>
		/// Creates an empty sub-object for an association: both fields keep their defaults,
		/// Security starts empty with handlers attached, and _aid records which association owns
		/// it.
		/// </summary>
		internal Privilege(ProxyArchInterfaces.IObject parent, ProxyTypes.AssociationId aid, ProxyArch.Session session) :
			base(session)
		{
			SetParent(parent, false);
			UpdateObjectType(ProxyTypes.ObjectType.Privilege);

			List<bool> indices = new List<bool>();
			indices.Add(true);

			_fieldSecurity = new ProxyArchCollections.DictionaryProxy<UserGroup, int>(
				SessionInstance, this, ProxyTypes.AssociationId.Privilege_m_spSecurity, false, indices);

			_fieldSecurity.DictionaryAdding += OnSecurityAdding;
			_fieldSecurity.DictionaryRemoving += OnSecurityRemoving;
			_fieldSecurity.DictionaryClearing += OnSecurityClearing;

			_aid = aid;
			IsLoaded = true;
			AddToServerObjectSubObjectCache(parent);
		}
		#endregion
		#endregion

		#region Collections
		#region Security
		#region Documentation
		/// <summary>
		/// Gives a read-only view of the access rights.
		/// </summary>
		[ProxyArchAttributes.Documentation("Required to grant access to SIPLACE Pro resources (e.g., Recipe, Board, and Component objects, Optimization, import/export wizards, folders, etc.) based on SIPLACEPro user groups (no access is available to individual users of a group).")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[ProxyArchAttributes.Model(true)]
		#endregion
		/// <summary>Required to grant access to SIPLACE Pro resources (e.g., Recipe, Board, and Component objects, Optimization, import/export wizards, folders, etc.) based on SIPLACEPro user groups (no access is available to individual users of a group).</summary>
		public System.Collections.Generic.IDictionary<UserGroup, SecurityAccesRightHelper> SecurityAccessRightsReadOnly
		{
			// A new dictionary is built on every read, with each integer value wrapped in a
			// SecurityAccesRightHelper. Edits to the returned dictionary therefore do not change
			// Security or the service. While Security is still null, the foreach throws
			// NullReferenceException.
			get
			{
				Dictionary<UserGroup, SecurityAccesRightHelper> returnValue =
				            new Dictionary<UserGroup, SecurityAccesRightHelper>();

				foreach (KeyValuePair<UserGroup, int> kvp in Security)
				{
					returnValue.Add(kvp.Key, new SecurityAccesRightHelper(kvp.Value));
				}

				return returnValue;
			}
		}
#endregion
		#endregion

		#region Deserialization
		/// <summary>
		/// Binds the object to the session used for deserialization before anything else, because
		/// the cache registration and the parent restoration below work through that session.
		/// </summary>
		void System.Runtime.Serialization.IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);

			// Only resource objects are put into the static non-server cache under their OID;
			// other objects are reached through their parents.
			if (_session != null && IsResourceObject)
				_session.ObjectCache.AddStaticNonServer(OID, this);

			SetParentsAfterDeserialization();
		}
		#endregion

		#region Iterators
		#endregion

		#region Collection Handling
		#region Validation
		#endregion

		#region OnLoadDataComplete
		#endregion
		#endregion

		#region Reference
		#endregion

		#region Media
		#endregion

		#region Custom Undo

		#endregion

		#region Load Data from Base
		/// <summary>
		/// Accepts the base contract type and loads it only if it really is privilege data; data of
		/// any other type is ignored without an error.
		/// </summary>
		internal override void LoadDataFromBase(DataContractArch.ObjectBase data)
		{
			DataContractBizObjs.Privilege privilegeData = data as DataContractBizObjs.Privilege;
			if (privilegeData != null)
				LoadData(privilegeData);
		}
		#endregion

		#region Load Data
		/// <summary>
		/// The lock keeps concurrent loads, such as a Reload racing a notification-driven load,
		/// from interleaving field and dictionary updates.
		/// </summary>
		internal void LoadData(DataContractBizObjs.Privilege data)
		{
			lock (LockObject)
			{
				// Check to see if we have already loaded this singleton/resource object
				if ((IsLoaded) && (IsResourceObject))
					return;

				#region Logging
				// data.OID is read here before any null check, so null data throws
				// NullReferenceException inside the lock.
				CYRETIXLogging.Logger.DoLog("Loading Privilege with OID: {0}", data.OID);
				#endregion
			// IsLoaded stays false while loading. If an exception occurs partway through, the
			// object remains marked as not loaded.
			IsLoaded = false;
			// A negative OID is looked up in the session's map and replaced when found. For
			// example, data.OID -5 with MapOids[-5] = 1200 becomes 1200, both here and in data, so
			// base.LoadData sees the same id. An unmapped negative id is kept as it is.
			if (data.OID < 0) 
			{ 
				if (SessionInstance.MapOids.ContainsKey(data.OID)) 
				{
					data.OID = SessionInstance.MapOids[data.OID]; 
				} 
			}
			SetOid(data.OID);
			_fieldTypeName = data.TypeName;
			// The integer is cast to the enum without a range check, so an unknown value is kept
			// rather than rejected.
			_fieldType = (ProxyBizTypes.PrivilegeType)data.Type_Int;
			// The object is cached under the OID after any remapping above, so lookups by the
			// mapped id find this instance.
			SessionInstance.ObjectCache.AddNonServerNewlyCreated(OID, this);
			base.LoadData(data);

				// On the first load the dictionary is created and filled. On later loads the
				// existing dictionary is reconciled against the incoming data, so the instance
				// callers already hold stays the same.
				if (_fieldSecurity == null)
				{
					List<bool> indices = new List<bool>();
					indices.Add(true);

					// A resource object gets a dictionary with no association id and no event
					// handlers, so editing it triggers none of the service handlers in this class.
					if (IsResourceObject)
						_fieldSecurity = new ProxyArchCollections.DictionaryProxy<UserGroup, int>(
						SessionInstance, this, false, indices);
					else
					{
						_fieldSecurity = new ProxyArchCollections.DictionaryProxy<UserGroup, int>(
						SessionInstance, this, ProxyTypes.AssociationId.Privilege_m_spSecurity, false, indices);

						_fieldSecurity.DictionaryAdding += OnSecurityAdding;
						_fieldSecurity.DictionaryRemoving += OnSecurityRemoving;
						_fieldSecurity.DictionaryClearing += OnSecurityClearing;
					}
					if (data.Security_CR != null)
					{
						// The entry's value pair is split: its Value becomes the access integer
						// and its Key goes in as the third argument. For example, an entry
						// (groupA, (7, 3)) leads to AddInternal(groupA proxy, 3, 7).
						foreach (KeyValuePair<DataContractBizObjs.UserGroup, KeyValuePair<int, int>> kvp in data.Security_CR)
						{
							DataContractBizObjs.UserGroup dataT = kvp.Key;
							// Resolves the contract user group to its proxy in this session, with
							// _fieldSecurity passed as the owner for the reference.
							UserGroup obj = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverReference<DataContractBizObjs.UserGroup, UserGroup>(SessionInstance, dataT, _fieldSecurity, SessionInstance.SecurityManagerNoLoad);
							int data1 = kvp.Value.Value;
							int data2 = kvp.Value.Key;

							// The access value passes through unchanged; mappedData1 always equals
							// data1.
							int mappedData1 = data1;

							_fieldSecurity.AddInternal(obj, mappedData1, data2);
						}
					}
				}
				else
				{
					if (data.Security_CR != null)
					{
						// The candidates for removal are computed against the incoming data before
						// any change is made, so the loop below cannot affect which keys were
						// selected.
						List<UserGroup> removeList = ProxyArchCollections.CollectionHelper.GetItemsToBeRemovedSimple<int, UserGroup, int, DataContractBizObjs.UserGroup>(ref _fieldSecurity, data.Security_CR);

						foreach (KeyValuePair<DataContractBizObjs.UserGroup, KeyValuePair<int, int>> kvp in data.Security_CR)
						{
							DataContractBizObjs.UserGroup dataT = kvp.Key;
							UserGroup obj = ProxyArch.ObjectInstanceHelper.GetOrCreateNonserverReference<DataContractBizObjs.UserGroup, UserGroup>(SessionInstance, dataT, _fieldSecurity, SessionInstance.SecurityManagerNoLoad);
							int data1 = kvp.Value.Value;
							int data2 = kvp.Value.Key;

							int mappedData1 = data1;
							
							// An entry whose key and third value already match is left untouched.
							// If the key exists with a different record, it is removed and also
							// taken off removeList. That keeps the final removal pass from
							// deleting the entry that was just added again.
							if (!_fieldSecurity.ContainsCollectionRecord(obj, data2))
							{
								if (_fieldSecurity.ContainsKey(obj))
								{
									_fieldSecurity.RemoveInternal(obj);
									removeList.Remove(obj);
								}

								_fieldSecurity.AddInternal(obj, mappedData1, data2);
							}
						}

						// Removes the remaining keys in the current dictionary that the helper
						// flagged against the incoming data, after any key re-added above has been
						// taken off the list.
						foreach (UserGroup obj in removeList)
						{
							_fieldSecurity.RemoveInternal(obj);
						}
					}
					else
					{
						// On a later load, null incoming security data empties the dictionary. On
						// the first load, null data leaves the new dictionary empty.
						_fieldSecurity.ClearInternal();
					}
				}
				// Resource objects are also registered in the static cache, which is what makes
				// the early return at the top of LoadData possible on later calls.
				if (IsResourceObject)
					SessionInstance.ObjectCache.AddStaticNonServer(OID, this);
				UpdateObjectType(ProxyTypes.ObjectType.Privilege);
				// The hook runs before IsLoaded becomes true, so code inside it still sees the
				// object as loading.
				this.OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion

		#region Reload
		#region Documentation
		
		#endregion
		/// <summary>
		/// Fetches fresh data by OID, ParentId and ServerObjectId and passes it to LoadData. For a
		/// resource object that is already loaded, LoadData returns at once, so a reload leaves its
		/// values unchanged.
		/// </summary>
		public override void Reload()
		{
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog("Starting Privilege.Reload()");
			#endregion
			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						DataContractBizObjs.Privilege data = GetChannel().Reload(OID, ParentId, ServerObjectId);
						LoadData(data);
						// Everything worked so lets break out of the retry loop
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Exception e)
				{
					#region Exception handling
					CYRETIXLogging.Logger.DoLog("Privilege.Reload(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
					throw;
					#endregion
				}
			}
		}

		#endregion

		#region SetProperty
		#endregion

		#region GetProperty(s)
		#endregion

		#region OnUpdateProperty

		#region Security
		/// <summary>
		/// Raised by the dictionary when an entry is added. It checks that the key belongs to this
		/// session, sends the group's OID and the access value, and returns the service's result. A
		/// key that is not a UserGroup, or a value that is not an int, fails the cast with
		/// InvalidCastException.
		/// </summary>
		private int OnSecurityAdding(object sender, ProxyArchCollections.DictionaryChangeArgs args)
		{
			int dialogResult = -1;
		
			using (var transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Key);
				dialogResult = GetChannel().SecurityAdd2(OID, ParentId, ServerObjectId, ((UserGroup)args.Key).OID, (int)args.Value);
			
				transactionScope.Commit();
			}
		
			return dialogResult;
		}
		
		/// <summary>
		/// Sends only the group's OID and always returns -1. There is no retry loop here, so
		/// communication exceptions reach the code that changed the dictionary.
		/// </summary>
		private int OnSecurityRemoving(object sender, ProxyArchCollections.DictionaryChangeArgs args)
		{
			int dialogResult = -1;
			using (var transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				GetChannel().SecurityRemove(OID, ParentId, ServerObjectId, ((UserGroup)args.Key).OID);
			
				transactionScope.Commit();
			}
			return dialogResult;
		}
		
		/// <summary>
		/// Clears every entry on the service in one call and always returns -1. As with removal,
		/// communication errors are not retried here.
		/// </summary>
		private int OnSecurityClearing(object sender, ProxyArchCollections.DictionaryChangeArgs args)
		{
			int dialogResult = -1;
		
			using (var transactionScope = new ProxyArch.TransactionScope(SessionInstance))
			{
				GetChannel().SecurityClear(OID, ParentId, ServerObjectId);
			
				transactionScope.Commit();
			
			}
		
			return dialogResult;
		}
		#endregion
		#region TypeName
		#region Documentation
		[ProxyArchAttributes.RangeValue(50)]
		[System.ComponentModel.DefaultValue("")]
		[ProxyArchAttributes.Documentation("Name of Privilege (as listed in SIPLACE Pro database).")]
		[ProxyArchAttributes.Model(true)]
		[ProxyArchAttributes.PropertyStereoType(ProxyArchTypes.PropertyType.Primitive)]
		#endregion
		public System.String TypeName
		{
			get
			{
				// Returns the local copy without calling the service, so it reflects the last
				// load, set, notification or undo.
				return _fieldTypeName;
			}
			set
			{
				// An unchanged value makes no server call and creates no rollback entry. A null
				// value is sent to the server unless the field is null as well.
				if (string.Equals(_fieldTypeName, value))
					return;
				using (var transactionScope = new ProxyArch.TransactionScope(SessionInstance))
				{
					int nRetryCount = 0;
					while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								// The service call comes first. The rollback entry and the local
								// field change only after the call returns, so a failed call
								// leaves both untouched. RollbackManager.Set must run before the
								// assignment below, because it records the old value.
								GetChannel().set_TypeName(OID, ParentId, ServerObjectId, value); 
								// Update our rollback manager
								RollbackManager.Set(_fieldTypeName, ProxyTypes.PropertyId.Privilege_TypeName, this);
	
								// Even though we have not confiremed with SIPLACE Pro that we have updated properly
								// we must do this because of the following. Suppose we have a Meeting
								// object and we perform the following lines of code:
								//    MyMeeting.Name = "Hello";
								//    MyMeeting.Set2DPositionOnBoard(new PointF(0.5F, 0.5F));
								// assuming the Meeting object exists in a Board object and Set2DPositionOnBoard
								// triggers changes of the board which causes us
								// to refresh our data from SIPLACE Pro, we will actually loose the value for name
								// thus this is the reason we must implement this property as we did.
								_fieldTypeName = value;
								// Everything worked so lets break out of the retry loop
								SessionInstance.IsServiceAlive = true;
								// Leaves the retry loop only after the value has been sent and
								// stored locally.
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
						}
						catch (System.Exception e)
						{
							#region Exception handling
							CYRETIXLogging.Logger.DoLog("Privilege:string TypeName: Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
							throw;
							#endregion
						}
					}
					transactionScope.Commit();
				}
			}
		}
		#endregion
		#region Type
		#region Documentation
		[System.ComponentModel.DefaultValue(ProxyBizTypes.PrivilegeType.Undefined)]
		[ProxyArchAttributes.Documentation("Lists objects/actions available upon which privileges can be applied.")]
		[ProxyArchAttributes.Model(true)]
		#endregion
		public ProxyBizTypes.PrivilegeType Type
		{
			get
			{
				return _fieldType;
			}
			set
			{
				// The comparison boxes value and compares it with the current field, so setting
				// the value already held makes no service call and creates no rollback entry.
				if (_fieldType.Equals((object)value))
					return;
				using (var transactionScope = new ProxyArch.TransactionScope(SessionInstance))
				{
					int nRetryCount = 0;
					while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
							{
								ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
							}
							else
							{
								// The enum goes over the wire as its integer value, matching the
								// Type_Int field used by LoadData and the constructors.
								GetChannel().set_Type_Int(OID, ParentId, ServerObjectId, (int)value); 
							// Update our rollback manager
								RollbackManager.Set(_fieldType, ProxyTypes.PropertyId.Privilege_Type, this);
	
								// Even though we have not confiremed with SIPLACE Pro that we have updated properly
								// we must do this because of the following. Suppose we have a Meeting
								// object and we perform the following lines of code:
								//    MyMeeting.Name = "Hello";
								//    MyMeeting.Set2DPositionOnBoard(new PointF(0.5F, 0.5F));
								// assuming the Meeting object exists in a Board object and Set2DPositionOnBoard
								// triggers changes of the board which causes us
								// to refresh our data from SIPLACE Pro, we will actually loose the value for name
								// thus this is the reason we must implement this property as we did.
								_fieldType = value;
								// Everything worked so lets break out of the retry loop
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ex)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
						}
						catch (System.Net.Sockets.SocketException ex)
						{
							ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
						}
						catch (System.Exception e)
						{
							#region Exception handling
							CYRETIXLogging.Logger.DoLog("Privilege:ProxyBizTypes.PrivilegeType Type: Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
							throw;
							#endregion
						}
					}
					transactionScope.Commit();
				}
			}
		}
		#endregion
		#region Security
		#region Documentation
		[ProxyArchAttributes.Documentation("Required to grant access to SIPLACE Pro resources (e.g., Recipe, Board, and Component objects, Optimization, import/export wizards, folders, etc.) based on SIPLACEPro user groups (no access is available to individual users of a group).")]
		[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
		[ProxyArchAttributes.Model(true)]
		[ProxyArchAttributes.CollectionType("UserGroup", ProxyArchAttributes.CollectionTypeAttribute.PartType.Key, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.ReferenceNonServerObject)]
		[ProxyArchAttributes.CollectionType("int", ProxyArchAttributes.CollectionTypeAttribute.PartType.Value, 1, global::Cyretix.As.Oib.SiplacePro.Types.ObjectStereotype.Int)]
		[ProxyArchAttributes.PropertyStereoType(ProxyArchTypes.PropertyType.Collection)]
		#endregion
		public ProxyArchCollections.DictionaryProxy<UserGroup, int> Security
		{
			// Returns the live dictionary rather than a copy. Changes made through it fire the
			// Adding, Removing and Clearing handlers when they are attached. It is null until the
			// dictionary has been created.
			get
			{
				return _fieldSecurity;
			}
		}
		#region Documentation
		[ProxyArchAttributes.Model(false)]
		#endregion
		public bool IsObjectTypePrivilege
		{
			// Asks the service on every read and caches nothing. If the retry count runs out
			// before a call succeeds, the getter returns false.
			get
			{
				bool returnValue = false;
				int nRetryCount = 0;
				while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
						}
						else
						{
							returnValue = GetChannel().get_IsObjectTypePrivilege(OID, ParentId, ServerObjectId);
							// Everything worked so lets break out of the retry loop
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ex)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
					}
					catch (System.Net.Sockets.SocketException ex)
					{
						ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
					}
					catch (System.Exception e)
					{
						#region Exception handling
						CYRETIXLogging.Logger.DoLog("Privilege:bool IsObjectTypePrivilege: Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
						throw;
						#endregion
					}
				}
				return returnValue;
			}
		}
		#endregion
		#endregion

		#region OnUpdatedAssociation
		/// <summary>
		/// Tells the service that this object's association changed, sending _aid as an integer.
		/// Only the association constructors in this class set _aid.
		/// </summary>
		protected override void OnUpdatedAssociation()
		{
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog("Starting Privilege.OnUpdatedAssociation()");
			#endregion
			int nRetryCount = 0;
			while (nRetryCount < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ProxyArch.ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nRetryCount);
					}
					else
					{
						GetChannel().AssociationChanged_Int(OID, ParentId, ServerObjectId, (int)_aid);
						// Everything worked so lets break out of the retry loop
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (CommunicationException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ProxyArch.ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, ex, SessionInstance);
				}
				catch (System.Exception e)
				{
					#region Exception handling
					CYRETIXLogging.Logger.DoLog("Privilege.OnUpdatedAssociation(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
					throw;
					#endregion
				}
			}
		}
		#endregion

		#region CreateMethod
		#endregion

		#region DeleteMethod
		#endregion

		#region Notify Field Changed
		#endregion

		#region Obsolete
		#endregion

		#region GetChannel
		/// <summary>
		/// A channel is looked up for each call by contract name and session, so every service call
		/// from this object goes to the adapter of its own session.
		/// </summary>
		private ServiceContracts.IPrivilege GetChannel()
		{
				return ProxyArch.SessionManager.GetChannel<ServiceContracts.IPrivilege>("IPrivilege", SessionInstance);
		}
		#endregion

		#region IProxy Members
		/// <summary>
		/// Exposes the raw service channel through the IProxy interface; each call returns whatever
		/// GetChannel yields at that moment.
		/// </summary>
		object ProxyArchInterfaces.IProxy.GetProxy()
		{
				return GetChannel();
		}

		#endregion
		#region ProcessCreateNotification

		/// <summary>
		/// Notifications for the Security association are passed to the dictionary, which must
		/// already exist. Any other association id goes to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(DataContractNotifications.NotificationCreateSubObject notificationCreate)
		{
			ProxyTypes.AssociationId aid = (ProxyTypes.AssociationId)notificationCreate.AID_Int;
			switch (aid)
			{
				case ProxyTypes.AssociationId.Privilege_m_spSecurity:
					_fieldSecurity.ProcessCreateNotification(notificationCreate);
					break;
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		#endregion

		#region ProcessDeleteSubObjectNotification
		/// <summary>
		/// Security gets the first chance to handle the deletion; the custom hook is consulted only
		/// when Security reports that it did not.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldSecurity.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		#endregion

		#region ProcessUpdateNotification
		/// <summary>
		/// Each packet is applied by property id, with its version passed to SetVersionAndUpdate.
		/// Unknown property ids go to the custom hook, and the packets are processed in their list
		/// order.
		/// </summary>
		internal override void ProcessUpdateNotification(DataContractNotifications.NotificationUpdate notificationUpdate)
		{
			foreach (DataContractNotifications.NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
			{
				int updateVersion = updatePacket.Version;
				switch ((ProxyTypes.PropertyId)updatePacket.PropertyId_Int)
				{
					case ProxyTypes.PropertyId.Privilege_TypeName:
						SetVersionAndUpdate<System.String>(ProxyTypes.PropertyId.Privilege_TypeName, updateVersion, ref _fieldTypeName, (System.String)updatePacket.NewValue);
														break;
					case ProxyTypes.PropertyId.Privilege_Type:
						SetVersionAndUpdate<ProxyBizTypes.PrivilegeType>(ProxyTypes.PropertyId.Privilege_Type, updateVersion, ref _fieldType, (ProxyBizTypes.PrivilegeType)updatePacket.NewValue);
														break;
					default:
						OnCustomProcessUpdateNotification(updatePacket);
						break;
				}
			}
		}
		#endregion
		#region FindObject
		#region Documentation
		/// <summary>
		/// This function serves to locate an non-serverside contained object inside of this object
		/// or itself.
		///
		/// The easiest way to use this function is to handle all objects not serverside as
		/// either Resource or Subobjects, since that is usually the level of depth one is looking for.
		///
		/// If mediability is present, on Resource Objects MediaData is searched as well.
		/// </summary>		
		/// <param name="nOid"></param>
		/// <returns>Returns null if object was not found</returns>
		#endregion
		public override ProxyArchInterfaces.IObject FindObject(int nOid)
		{
			// Public wrapper that logs and delegates to InternalFindObject; it returns null when
			// nothing matches.
			ProxyArchInterfaces.IObject returnObject = null;
			#region Check Logging Level
			if(CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog($"Starting {nameof(Privilege)}[{{1}}]:FindObject({{0}})", nOid, OID);
			#endregion
			try
			{
				returnObject = InternalFindObject(nOid);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(FindObject)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}
			finally
			{
				// This result log is not guarded by IsDebugEnabled, so every call writes one found
				// or not-found entry, even when an exception was thrown.
				if(returnObject != null)
					CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{2}}].FindObject({{0}}) found object type: {{1}}", nOid, returnObject.GetType().Name, OID);
				else
					CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{1}}].FindObject({{0}}) did not find Object", nOid, OID);
			}

			return returnObject;
		}
		#endregion

		#region FindObjectDeep
		#region Documentation
		/// <summary>
		/// This function serves to locate a nonserverside contained object inside of this object
		/// or itself.
		/// 
		/// It can search deep within Resource Objects as well, and not just their MediaData.
		/// </summary>
		/// <param name="nOid"></param>
		/// <returns>Returns null if object was not found</returns>
		#endregion
		public override ProxyArchInterfaces.IObject FindObjectDeep(int nOid)
		{
			// Same wrapper pattern as FindObject, delegating to the deep search.
			ProxyArchInterfaces.IObject returnObject = null;
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog($"Starting {nameof(Privilege)}[{{1}}]:FindObjectDeep({{0}})", nOid, OID);
			#endregion
			try
			{
				returnObject = InternalFindObjectDeep(nOid);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(FindObjectDeep)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}
			finally
			{
				if (returnObject != null)
					CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{2}}].FindObjectDeep({{0}}) found object type: {{1}}", nOid, returnObject.GetType().Name, OID);
				else
					CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{1}}].FindObjectDeep({{0}}) did not find Object", nOid, OID);
			}

			return returnObject;
		}
		#endregion

		#region GetChildServerObjects
		#region Documentation
		/// <summary>
		/// 
		/// </summary>
		/// <param name="bOnlyIncludeLoaded">
		/// An indicator to not include children not yet loaded
		/// </param>
		/// <param name="nHierarchyLevel">
		/// Starting at 0, each sibling with the same parent will have the same hierarchy level.
		/// Each time you go down one level, the hierarchy level will increment.  
		/// 
		/// One can use this to determine the depth of which a nonserver object is away from its
		/// server object.
		/// </param>
		/// <param name="dictServerObjects">
		/// Serverobjects are added here, and the value is what hierarchy level they are
		/// currently at.
		/// </param>
		#endregion
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ProxyArchBasicClasses.ServerObjectBase, int> dictServerObjects)
		{
			// The null check comes before the try block, so the finally log, which reads
			// dictServerObjects.Count, never runs on a null dictionary.
			if (dictServerObjects == null) throw new ArgumentNullException(nameof(dictServerObjects));
			
			#region Check Logging Level
			if (CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog($"Starting {nameof(Privilege)}[{{2}}]:GetChildServerObjects({{0}},{{1}})", bOnlyIncludeLoaded, nHierarchyLevel, OID);
			#endregion
			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(GetChildServerObjects)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}
			finally
			{
				// The count logged is the dictionary's full size, including entries that were
				// already present before this call.
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{2}}]:GetChildServerObjects({{0}},{{1}}) returning {{3}} objects.", bOnlyIncludeLoaded, nHierarchyLevel, OID, dictServerObjects.Count);
			}
		}

		#endregion

		#region GetChildSubObjects
		#region Documentation
		/// <summary>
		/// This function in particular requires that all resource objects must already been loaded
		/// by the preceding call to GetChildServerObjects with bOnlyIncludeLoaded set to true!
		/// </summary>
		/// <param name="childObjects"></param>
		#endregion
		public override void GetChildSubObjects(System.Collections.Generic.List<ProxyArchInterfaces.IObject> childObjects)
		{
			// Validated before delegating, because the internal method adds to the list at once.
			if (childObjects == null) throw new ArgumentNullException(nameof(childObjects));
			
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(GetChildSubObjects)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}
		}
		#endregion

		#region FindServerObject
		#region Documentation
		/// <summary>
		/// This function serves to locate an serverside object contained inside of this object
		/// or itself.
		/// 
		/// The same effect can usually be achieved by simply getting them manually by their appropriate
		/// channels, but this method is sometimes preferred.  Note that this method can search
		/// server objects that might be embedded within non-server objects.
		/// </summary>		
		/// <param name="nServerObjectId"></param>
		/// <returns>Returns null if object was not found</returns>
		#endregion
		public override ProxyArchInterfaces.IObject FindServerObject(int nServerObjectId)
		{
			// Wrapper that logs and delegates to InternalFindServerObject; it returns null when
			// nothing matches.
			ProxyArchInterfaces.IObject returnObject = null;
			#region Check Logging Level
			if(CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog($"Starting {nameof(Privilege)}[{{1}}]:FindServerObject({{0}})", nServerObjectId, OID);
			#endregion
			try
			{
				returnObject = InternalFindServerObject(nServerObjectId);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(FindServerObject)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}
			finally
			{
				if(returnObject != null)
					CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{2}}].FindServerObject({{0}}) found object type: {{1}}", nServerObjectId, returnObject.GetType().Name, OID);
				else
					CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{1}}].FindServerObject({{0}}) did not find Object", nServerObjectId, OID);
			}

			return returnObject;
		}
		#endregion

		#region IsReferencedInHierarchy
		#region Documentation
		/// <summary>
		/// This function serves to determine if a non-serverside object is referenced
		/// within the objects hierarchy.
		/// </summary>		
		/// <param name="nOid"></param>
		/// <returns>Returns true if the object is referenced</returns>
		#endregion
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool returnObject = false; ;
			#region Check Logging Level
			if(CYRETIXLogging.Logger.IsDebugEnabled)
				CYRETIXLogging.Logger.DoLog($"Starting {nameof(Privilege)}[{{1}}]:IsReferencedInHierarchy({{0}})", nOid, OID);
			#endregion
			try
			{
				// Delegates to the internal check, which tests this object, then Security, then
				// the custom hook.
				returnObject = InternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(IsReferencedInHierarchy)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}
			finally
			{
					// Logged in finally on every call, whatever the debug level.
					CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}[{{2}}].{nameof(IsReferencedInHierarchy)}({{0}}) returning: {{1}}", nOid, returnObject, OID);
			}

			return returnObject;
		}
		#endregion

		#region IUndo Members
		/// <summary>
		/// Only the first property in the operation is handled. The current value is swapped with
		/// the stored one, so running the same operation again restores the later value. For
		/// example, with TypeName "B" and a stored "A", the field becomes "A" and the stored value
		/// becomes "B". Only the local field changes; the service is not called here.
		/// </summary>
		void ProxyArchInterfaces.IUndo.Undo(ProxyArchRollback.UndoOperation operation)
		{
			// maintain object
			ProxyArchRollback.UndoProperty undoProperty = operation[0];
			ProxyTypes.PropertyId propertyId = undoProperty.Id;
			object origValue = undoProperty.Value;
			switch (propertyId)
			{
				case ProxyTypes.PropertyId.Privilege_TypeName:
					CYRETIXLogging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldTypeName + "] Orig Value = [" + origValue + "].", "Undo");
					System.Object TypeName = _fieldTypeName;
					_fieldTypeName = (System.String)origValue;
					origValue = TypeName;
					break;
				case ProxyTypes.PropertyId.Privilege_Type:
					CYRETIXLogging.Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldType + "] Orig Value = [" + origValue + "].", "Undo");
					System.Object Type = _fieldType;
					_fieldType = (ProxyBizTypes.PrivilegeType)origValue;
					origValue = Type;
					break;
				default:
					// Property ids this class does not handle are passed to the custom undo hook,
					// and its return value is stored back into the operation.
					origValue = OnCustomUndo(propertyId, origValue);
					break;
			}
			undoProperty.Value = origValue;
		}
		#endregion

		#region InternalFindObject
		/// <summary>
		/// Search order is this object, then the contents of Security, then the dictionary object
		/// itself, then the custom hook; the first match wins.
		/// </summary>
		public override ProxyArchInterfaces.IObject InternalFindObject(int nOid)
		{
			try
			{

				if (OID == nOid)
				{
					return (Privilege)this;
				}

				ProxyArchInterfaces.IObject child = null;

				if (_fieldSecurity != null)
				{
					child = ((ProxyArchInterfaces.InternalIObject)_fieldSecurity).InternalFindObject(nOid);
					if (child != null)
					{
						return child;
					}
					else
					{
						// The dictionary has an OID of its own, so a search can return the
						// collection itself when nothing inside it matches.
						if (((ProxyArchInterfaces.IObject)_fieldSecurity).OID == nOid)
							return _fieldSecurity;
					}
				}

				child = OnInternalFindObject(nOid);
				return child;

			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(InternalFindObject)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}

		}
		#endregion

		#region InternalFindObjectDeep
		/// <summary>
		/// Same order as InternalFindObject, but the search inside Security uses its deep variant.
		/// </summary>
		public override ProxyArchInterfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				ProxyArchInterfaces.IObject child = null;

				if (OID == nOid)
				{
					return (Privilege)this;
				}

				if (_fieldSecurity != null)
				{
					child = ((ProxyArchInterfaces.InternalIObject)_fieldSecurity).InternalFindObjectDeep(nOid);
					if (child != null)
					{
						return child;
					}
					else
					{
						if (((ProxyArchInterfaces.IObject)_fieldSecurity).OID == nOid)
							return _fieldSecurity;
					}
				}

				child = OnInternalFindObjectDeep(nOid);
				return child;

			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(InternalFindObjectDeep)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}

		}
		#endregion

		#region InternalFindServerObject
		/// <summary>
		/// This object's own OID is not compared here: only Security and then the custom hook are
		/// searched for a server object with that id.
		/// </summary>
		public override ProxyArchInterfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{

				ProxyArchInterfaces.IObject child = null;

				if (_fieldSecurity != null)
				{
					child = ((ProxyArchInterfaces.InternalIObject)_fieldSecurity).InternalFindServerObject(nServerObjectId);
					if (child != null)
					{
						return child;
					}
				}

				child = OnInternalFindServerObject(nServerObjectId);

				return child;

			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(InternalFindServerObject)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}

		}
		#endregion

		#region InternalGetChildServerObjects
		#region Documentation
		#endregion
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ProxyArchBasicClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level goes up once for this object's children. For example, a call with
				// level 0 examines Security at level 1, and the hook also receives 1.
				nHierarchyLevel++;

				// Security is not descended into when it is marked as a resource object.
				if (_fieldSecurity != null && ((ProxyArchInterfaces.IObject)_fieldSecurity).IsResourceObject == false)
					((ProxyArchInterfaces.InternalIObject)_fieldSecurity).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(InternalGetChildServerObjects)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}

		}

		#endregion

		#region InternalGetChildSubObjects
		#region Documentation
		/// <summary>
		/// This function in particular requires that all resource objects must already been loaded
		/// by the preceding call to GetChildServerObjects with bOnlyIncludeLoaded set to true!
		/// </summary>
		/// <param name="childObjects"></param>
		#endregion
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<ProxyArchInterfaces.IObject> childObjects)
		{
			try
			{
				// This object is added before its children, so a caller's list holds parents ahead
				// of their sub-objects.
				childObjects.Add(this);

				// Security is descended into only when it is neither a resource object nor a named
				// object.
				if (_fieldSecurity != null && ((ProxyArchInterfaces.IObject)_fieldSecurity).IsResourceObject == false && ((ProxyArchInterfaces.IObject)_fieldSecurity).IsNamedObject == false) ((ProxyArchInterfaces.InternalIObject)_fieldSecurity).InternalGetChildSubObjects(childObjects);

				OnInternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(InternalGetChildSubObjects)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}

		}
		#endregion

		#region InternalIsReferencedInHierarchy
		/// <summary>
		/// Returns true as soon as the id matches this object, something inside Security, or the
		/// Security dictionary itself; otherwise the custom hook gives the answer.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{

				if (OID == nOid)
				{
					return true;
				}

				if (_fieldSecurity != null)
				{
					if (((ProxyArchInterfaces.InternalIObject)_fieldSecurity).InternalIsReferencedInHierarchy(nOid))
					{
						return true;
					}
					else
					{
						if (((ProxyArchInterfaces.IObject)_fieldSecurity).OID == nOid)
							return true;
					}
				}

				return OnInternalIsReferencedInHierarchy(nOid);

			}
			catch (System.Exception e)
			{
				#region Exception handling
				CYRETIXLogging.Logger.DoLog($"{nameof(Privilege)}.{nameof(InternalIsReferencedInHierarchy)}(): Got exception!", CYRETIXLogging.Logger.LogLevel.Error, e);
				throw;
				#endregion
			}

		}
		#endregion
	}
}

#pragma warning restore 1591
