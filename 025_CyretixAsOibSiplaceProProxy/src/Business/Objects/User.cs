/*
 * Keeps a client-side proxy of one user account held by a remote service. Each instance caches the
 * password, first name and last name, and sends reads and writes to an IUser channel that
 * SessionManager resolves for the object's session. Every remote call runs in the same retry loop:
 * the loop either forces a check that the service is alive or makes the call, and it passes
 * communication and socket errors to ReliableChannelHelper along with the attempt counter by
 * reference. Constructors create or load server data and pass it to LoadData, which registers the
 * object in the session cache. Setters write through to the server and record the old value with
 * RollbackManager, and IUndo.Undo swaps that value back; server notifications update the cached
 * fields directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary> The user object contains user account information such as user name, password, first and last name.
	/// </summary>
	[Serializable]
	[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
				"Siemens.SiplacePro.Framework")]
	public sealed class User :
		ServerObjectBase, 
		IDeserializationCallback,
		IProxy,
		IUndo
	{
		#region Member Variables
		/// <summary>
		/// Local copies of the three model properties. LoadData, the setters, update notifications
		/// and Undo all fill them. Because they start as empty strings, the getters return ""
		/// rather than null before any data has loaded.
		/// </summary>
		private string _fieldPassword = "";
		private string _fieldFirstName = "";
		private string _fieldLastName = "";
		#endregion

		#region Constructors

		/// <summary>
		/// Obsolete parameterless form. With no session argument, the implicit base constructor
		/// runs and the object uses whatever SessionInstance that leaves in place. The new user is
		/// created in the session's temporary folder for user objects.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use User(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public User()
		{
			// All attempts run inside one TransactionScope on the session. The scope is committed
			// only after the loop ends; if an exception is rethrown from the loop, the using block
			// disposes the scope without Commit.
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				// Attempt counter. This loop never increments it itself: it advances only through
				// the helpers that take it by ref, and otherwise the loop ends by break or by a
				// rethrown exception.
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// While the service is flagged dead and the session is not initializing,
						// the attempt is spent on a forced aliveness check instead of the call.
						// During initialization the call is made even if the alive flag is false.
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							// The temporary folder is looked up again on each attempt, so a retry
							// asks the session for it anew.
							int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.User).OID;
							// The server creates the object and returns its contract data.
							// LoadData copies that data into the fields and registers the object
							// in the session cache.
							LoadData(GetChannel().CreateFromFolder(nTempFolderOID));
							// A successful call sets the session-wide alive flag, so later calls
							// through this session skip the forced aliveness check.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						// Communication and socket failures are not rethrown here. The helper
						// receives the counter by ref and decides whether another attempt follows.
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						// Any other exception ends the retries at once: it is logged and rethrown
						// with its original stack.
						Logger.DoLog("User(): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			// Reached after the successful break, or once the counter reaches
			// MaxNumberOfRetryAttempts.
			transaction.Commit();
			}
		}

		/// <summary>
		/// Obsolete form that creates the new user inside the given folder instead of the temporary
		/// one. The session again comes from the implicit base constructor.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use UserProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public User(Folder  folder)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							// folder is dereferenced inside the try. A null folder therefore
							// surfaces as a NullReferenceException through the generic catch,
							// where it is logged and rethrown.
							LoadData(GetChannel().CreateFromFolder(folder.OID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Obsolete form that creates the user in the temporary folder, with a name and user text
		/// passed to the creating call.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use User(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public User(string strName, string strUserText)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.User).OID;
							// The name and text travel in the same call that creates the object,
							// so no separate setter round trip or rollback entry is made for them.
							LoadData(GetChannel().CreateFromFolderWithNameUserText(nTempFolderOID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Obsolete form that combines an explicit folder with a name and user text.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use User(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public User(Folder folder, string strName, string strUserText)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Obsolete form taking a folder and a name but no user text. It uses
		/// CreateFromFolderWithName.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use User(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public User(Folder folder, string strName)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Session-aware counterpart of the parameterless constructor. base(session) binds the
		/// object to the given session before the transaction and the retry loop read
		/// SessionInstance.
		/// </summary>
		public User(ProxyArch.Session session)
			: base(session)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.User).OID;
							LoadData(GetChannel().CreateFromFolder(nTempFolderOID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Creates the user in the given folder for the given session.
		/// </summary>
		public User(Folder folder,ProxyArch.Session session)
			: base(session)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolder(folder.OID));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Creates a named user with user text in the temporary folder of the given session.
		/// </summary>
		public User(string strName,string strUserText, ProxyArch.Session session)
			: base(session)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							int nTempFolderOID = SessionInstance.GetTempFolder(ObjectServerType.User).OID;
							LoadData(GetChannel().CreateFromFolderWithNameUserText(nTempFolderOID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Creates a named user with user text in the given folder for the given session.
		/// </summary>
		public User(Folder folder,string strName,string strUserText, ProxyArch.Session session)
			: base(session)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		/// <summary>
		/// Creates a named user without user text in the given folder for the given session.
		/// </summary>
		public User(Folder folder,string strName, ProxyArch.Session session)
			: base(session)
		{
			using (TransactionScope transaction = new TransactionScope(SessionInstance))
			{
				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}
			transaction.Commit();
			}
		}

		// Used for creating a instance for a subobject
		internal User(
			int nOid,
			ProxyArch.Session session)
			: base(session)
		{
			// Loads an existing object by OID. Unlike the creating constructors, this path opens
			// no TransactionScope.
			Load(nOid);
		}

		//used for creating a instance for subobject
		internal User(
			string strPath,
			ProxyArch.Session session)
			: base(session)
		{
			// Loads an existing object by path, through the string overload of LoadNi.
			Load(strPath);
		}

		// Used for creating a instance from a contract object
		internal User(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.User data,
		ProxyArch.Session session)
			: base(session)
		{
			// Wraps contract data the caller already holds, so no server call is made.
			LoadData(data);
		}

		// Used for creating a instance from a contract object
		internal User(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data,
			ProxyArch.Session session)
			: base(session)
		{
			// The direct cast throws InvalidCastException when the named object is not a user
			// contract. LoadDataFromBase instead ignores a mismatching type.
			LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.User)data);
		}

		/// <summary>
		/// Retry loop for loading by OID. It returns on success, so if the loop runs out of
		/// attempts the method ends without having called LoadData.
		/// </summary>
		private void Load(int nOid)
		{
			int i = 0;
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						LoadData(GetChannel().LoadNi(nOid));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("User.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Same retry scheme as Load(int), keyed by a path string.
		/// </summary>
		private void Load(string strPath)
		{
			int i = 0;
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						LoadData(GetChannel().LoadNi(strPath));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("User.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		#endregion

		#region Serialization Handler

		/// <summary>
		/// Runs after deserialization. The object is first rebound to the session the framework
		/// marks for deserialization, then cached, and its parent links are restored last.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
			// Only resource objects are added as static cache entries, keyed by the OID that came
			// out of deserialization.
			if (_session != null)
			{
				if (IsResourceObject)
				{
					_session.ObjectCache.AddStaticObject(OID, this);
				}

			}
			SetParentsAfterDeserialization();
		}

		#endregion Serialization Handler

		#region Member Functions
		
		/// <summary>
		/// Entry point for base-class code that holds untyped contract data. Data of any other
		/// type, or null, fails the is check and is ignored without error.
		/// </summary>
		internal override void LoadDataFromBase(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			if (data is Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.User)
			{
				LoadData(data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.User);
			}
		}

		internal void LoadData( Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.User data)
		{
			// Serializes loads of the same object, since the constructors, Reload and
			// LoadDataFromBase all lead here.
			lock(LockObject)
			{
				// data is dereferenced here, so null data throws before any state changes.
				Logger.DoLog("Loading User with OID: {0}", data.OID);
				// Once a resource object has loaded, every later call returns here, including the
				// one from Reload.
				if (IsLoaded && IsResourceObject)
					return;
				// IsLoaded stays false while the fields are being replaced and becomes true only
				// after OnLoadDataComplete returns.
				IsLoaded = false;

				// A negative OID is looked up in the session's MapOids table and replaced by the
				// mapped value, which is also written back into data. Example: data.OID -7 with
				// MapOids[-7] = 1520 leads to SetOid(1520). A negative OID that is not in the map
				// is kept as it is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}

				// The OID must be final before the cache call below, which keys on it.
				SetOid(data.OID);

				SessionInstance.ObjectCache.AddNamedObject(OID, this);
				_fieldPassword = data.Password;
				_fieldFirstName = data.FirstName;
				_fieldLastName = data.LastName;

				// The user-specific fields are copied first. The base class then loads the shared
				// data, and the type is set to ObjectType.User before the completion hook runs.
				base.LoadData(data);
				UpdateObjectType(ObjectType.User);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Fetches fresh data for the current OID and routes it through LoadData, so a resource
		/// object that has already loaded keeps its cached values. Unlike the setters, no
		/// transaction is opened.
		/// </summary>
		public override void Reload()
		{
			int i = 0;
			while (i < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
					}
					else
					{
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.User data = GetChannel().LoadNi(OID);
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException ce)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
				}
				catch (SocketException se)
				{
					ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("User.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Alias for the identity's UserText. This property makes no server call and records no
		/// rollback entry of its own.
		/// </summary>
		public string Comment
		{
			get
			{
				return Identity.UserText;
			}
			set
			{
				Identity.UserText = value;
			}
		}

		/// <summary>
		/// UserID is not cached: every read and every write is a round trip to the server for this
		/// OID.
		/// </summary>
		[Model(false)]
		public string UserID
		{
			get 
			{
				// Stays null unless a call succeeds before the loop ends.
				string tmpReturn = default(string);

				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							tmpReturn = GetChannel().get_UserID(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User:string UserID: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				return tmpReturn;
			}
			set 
			{
				// The write has its own transaction. Nothing is stored locally or handed to
				// RollbackManager for this property.
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().set_UserID(OID, value);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("User:string UserID: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					transaction.Commit();
				 }
			}	
		}//END : UserID

		[RangeValue(150)]
		[DefaultValue("")]
		[Documentation("Specify the name of")]
		[Model(true)]
		public string Password
		{
			// Returns the cached value without a server call. A value changed on the server
			// reaches this field only through LoadData or an update notification.
			get 
			{
				return _fieldPassword; 
			}
			set 
			{				
				// An equal value returns before any server call or undo entry is made.
				if (string.Equals(_fieldPassword, value))
				{
					return;
				}
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// The server write comes first. If it throws, neither the rollback
								// entry nor the local field is changed.
								GetChannel().set_Password(OID, value);
								// The old value is recorded under User_Password so that IUndo.Undo
								// can put it back.
								RollbackManager.Set( _fieldPassword, PropertyId.User_Password, this);
								// The field is updated only after the server accepted the value
								// and the old value was recorded.
								_fieldPassword = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("User:string Password: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					transaction.Commit();
				 }
			}
		}

		/// <summary>
		/// FirstName uses the same write-through pattern as Password, with its own PropertyId for
		/// undo and notifications.
		/// </summary>
		[RangeValue(150)]
		[DefaultValue("")]
		[Documentation("The first name of the person who this user account represents.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public string FirstName
		{
			get 
			{
				return _fieldFirstName; 
			}
			set 
			{				
				// string.Equals compares ordinally and treats two nulls as equal. Assigning the
				// current value therefore makes no server call and adds no undo entry.
				if (string.Equals(_fieldFirstName, value))
				{
					return;
				}
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().set_FirstName(OID, value);
								// Example: FirstName "Ann" set to "Bea" calls set_FirstName(OID,
								// "Bea"), records "Ann" under User_FirstName, and then caches
								// "Bea".
								RollbackManager.Set( _fieldFirstName, PropertyId.User_FirstName, this);
								_fieldFirstName = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("User:string FirstName: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					transaction.Commit();
				 }
			}
		}

		/// <summary>
		/// LastName follows the same pattern as FirstName and is keyed by User_LastName.
		/// </summary>
		[RangeValue(150)]
		[DefaultValue("")]
		[Documentation("The last name of the person who this user account represents.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public string LastName
		{
			get 
			{
				return _fieldLastName; 
			}
			set 
			{				
				// Equal values, including null against null, return before any transaction is
				// opened.
				if (string.Equals(_fieldLastName, value))
				{
					return;
				}
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					
					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								GetChannel().set_LastName(OID, value);
								// The previous last name is recorded only after the server write
								// has succeeded.
								RollbackManager.Set( _fieldLastName, PropertyId.User_LastName, this);
								_fieldLastName = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("User:string LastName: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					transaction.Commit();
				 }
			}
		}

		/// <summary>
		/// Read-only and not cached. Each read asks the server, and the result is false unless a
		/// call succeeds.
		/// </summary>
		[Model(false)]
		public bool CanChangePassword
		{
			get 
			{
				bool tmpReturn = default(bool);

				int i = 0;
				while (i < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
						}
						else
						{
							tmpReturn = GetChannel().get_CanChangePassword(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException ce)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
					}
					catch (SocketException se)
					{
						ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("User:bool CanChangePassword: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				return tmpReturn;
			}
		}//END : CanChangePassword

		/// <summary> Save user settings for specified application in XML-format
		/// </summary>
		public bool SaveSettings(string strApp, string strXML)
		{
			// The outer try only logs and rethrows. Inside the loop, only communication and socket
			// errors are handled, so any other exception leaves through here and the transaction
			// is disposed without Commit.
			try
			{

				// Local copies of the arguments, passed to the live call on every attempt.
				string liveCallstrApp = strApp;
				string liveCallstrXML = strXML;

				bool tmpReturn = default(bool);
				bool retVal = default(bool);
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					// Live call is encapsulated in a while loop so we can continually
					// retry this call if there were any communication problems.

					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// The server's boolean result is kept in retVal, which stays false
								// unless a call succeeds.
								retVal = GetChannel().SaveSettings(OID, liveCallstrApp, liveCallstrXML);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
					}

					tmpReturn = retVal;
					transaction.Commit();
				 }
				// The committed result passes through the business-rule hook, which returns it
				// unchanged.
				tmpReturn = OnSaveSettingsBusinessRuleCheck(tmpReturn, strApp, strXML);

				return tmpReturn;
			}// END try
			catch (Exception ex)
			{
				Logger.DoLog("User.SaveSettings(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}//END : SaveSettings

		/// <summary> Read user settings for specified application in XML-format
		/// </summary>
		public string ReadSettings(string strApp)
		{
			// Same outer log-and-rethrow shape as SaveSettings.
			try
			{

				string liveCallstrApp = strApp;

				string tmpReturn = default(string);
				string retVal = default(string);
				using (TransactionScope transaction = new TransactionScope(SessionInstance))
				{
					// Live call is encapsulated in a while loop so we can continually
					// retry this call if there were any communication problems.

					int i = 0;
					while (i < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if ((!SessionInstance.IsServiceAlive) && (!SessionInstance.IsInitializing))
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref i);
							}
							else
							{
								// retVal stays null unless a call succeeds. No business-rule hook
								// is applied to the read.
								retVal = GetChannel().ReadSettings(OID, liveCallstrApp);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException ce)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, ce, SessionInstance);
						}
						catch (SocketException se)
						{
							ReliableChannelHelper.HandleCommunicationError(ref i, se, SessionInstance);
						}
					}

					tmpReturn = retVal;
					// The read is also wrapped in a session transaction and committed after the
					// loop.
					transaction.Commit();
				 }
				return tmpReturn;
			}// END try
			catch (Exception ex)
			{
				Logger.DoLog("User.ReadSettings(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}//END : ReadSettings

		/// <summary>
		/// Resolves the IUser channel for this object's session by name. It is called inside each
		/// attempt, so every retry asks SessionManager again.
		/// </summary>
		private IUser GetChannel()
		{
			return SessionManager.GetChannel<IUser>("IUser",SessionInstance);
		}

		/// <summary>
		/// Exposes the same channel through IProxy for callers that work with the service interface
		/// directly.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}

		/// <summary>
		/// Hook between the server result and the caller of SaveSettings. Here it returns
		/// proxyReturn unchanged.
		/// </summary>
		private bool OnSaveSettingsBusinessRuleCheck(bool proxyReturn, string strApp, string strXML)
		{
			return proxyReturn;
		}

		/// <summary>
		/// The switch has no specific cases, so every association id goes to the custom hook.
		/// </summary>
		internal override void ProcessCreateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The enum cast accepts any integer, because casting to an enum does not check that
			// the value is defined.
			AssociationId aid = (AssociationId)notificationCreate.AID_Int;
			switch (aid)
			{
				default:
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// Deletion handling is left entirely to the custom hook, whose result is returned to the
		/// caller.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		internal override void ProcessUpdateNotification(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are applied one by one. These updates change cached fields without a server
			// call or rollback entry, so they do not enter the undo history.
			foreach (Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int nVersion = packet.Version;

				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.User_Password:
						// SetVersionAndUpdate receives the field by ref together with the packet
						// version. The string cast throws InvalidCastException for a non-string
						// value and yields null for a null value.
						SetVersionAndUpdate(PropertyId.User_Password, nVersion, ref _fieldPassword, (string)packet.NewValue);
						break;

					case PropertyId.User_FirstName:
						SetVersionAndUpdate(PropertyId.User_FirstName, nVersion, ref _fieldFirstName, (string)packet.NewValue);
						break;

					case PropertyId.User_LastName:
						SetVersionAndUpdate(PropertyId.User_LastName, nVersion, ref _fieldLastName, (string)packet.NewValue);
						break;
						
					default:
						// Property ids without their own field are passed whole to the custom
						// hook.
						OnCustomProcessUpdateNotification(packet);
						break;
				}
			}
		}

		#endregion

		#region Object Tree Management

		/// <summary>
		/// Public wrapper around InternalFindObject that adds logging. The finally block runs even
		/// when the search throws; tmpReturn is then still null, so the log reports that nothing
		/// was found before the exception propagates.
		/// </summary>
		public override IObject FindObject(int nOid)
		{
			IObject tmpReturn = null;

			// The start message is logged only when debug logging is on. The result messages in
			// finally are logged regardless of that setting.
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})",
					nOid, this.ToString());
			}

			try
			{
				tmpReturn = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (tmpReturn!= null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}",
						nOid,
						tmpReturn.GetType().Name,
						this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object",
						nOid,
						this.ToString());
				}
			}

			return tmpReturn;
		}

		/// <summary>
		/// Same wrapper shape for the deep search, which delegates to InternalFindObjectDeep.
		/// </summary>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject tmpReturn = null;

			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})",
					nOid, this.ToString());
			}

			try
			{
				tmpReturn = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (tmpReturn!= null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}",
						nOid,
						tmpReturn.GetType().Name,
						this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object",
						nOid,
						this.ToString());
				}
			}

			return tmpReturn;
		}

		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// Null is rejected up front because the finally block reads dictServerObjects.Count.
			if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
		
			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})",
					bOnlyIncludeLoaded,
					nHierarchyLevel,
					this.ToString());
			}

			try
			{
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The count covers everything in the dictionary, including entries the caller
				// added before this call.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.",
					bOnlyIncludeLoaded,
					nHierarchyLevel,
					this.ToString(),
					dictServerObjects.Count);
			}
		}

		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// A null list is rejected before the hook could try to add to it.
			if (childObjects == null) throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Wrapper that logs whether the id matched this user or was found by the server-object
		/// hook.
		/// </summary>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject tmpReturn = null;

			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})",
					nServerObjectId, this.ToString());
			}

			try
			{
				tmpReturn = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (tmpReturn!= null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}",
						nServerObjectId,
						tmpReturn.GetType().Name,
						this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object",
						nServerObjectId,
						this.ToString());
				}
			}

			return tmpReturn;
		}

		/// <summary>
		/// Wrapper that logs the boolean result. If the check throws, the finally block logs false
		/// before the exception propagates.
		/// </summary>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool tmpReturn = false;

			if(Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})",
					nOid, this.ToString());
			}

			try
			{
				tmpReturn = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}",
					nOid,
					tmpReturn,
					this.ToString());
			}

			return tmpReturn;
		}

		#endregion

		#region Rollback

		/// <summary>
		/// Reads the first property of the operation and switches on its id to pick the field to
		/// restore.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			UndoProperty property = operation[0];

			PropertyId propertyId = property.Id;
			object tmpPropValue = property.Value;

			switch( propertyId )
			{
				case PropertyId.User_Password:
					// Both values are written as *** in this log line, unlike the name cases
					// below, which log the plain text.
					Logger.DoLog("Object [" + ObjectTypeName +
						"] OID ["+ this.OID +
						"] PropertyId ["+ propertyId +
						"] Value ] [" + "***" + 
						"] " + "Orig Value = [" +
						"***" + "]." ,"Undo");

					object tmpUndoPassword =  _fieldPassword;
					// The stored value becomes the current password, and the displaced password is
					// kept in tmpPropValue.
					_fieldPassword = (string)tmpPropValue;
					tmpPropValue = tmpUndoPassword;
					break;
				case PropertyId.User_FirstName:
					Logger.DoLog("Object [" + ObjectTypeName +
						"] OID ["+ this.OID +
						"] PropertyId ["+ propertyId +
						"] Value ] [" + _fieldFirstName + 
						"] " + "Orig Value = [" +
						tmpPropValue + "]." ,"Undo");

					object tmpUndoFirstName =  _fieldFirstName;
					// Example: after FirstName went from "Ann" to "Bea", the stored value is
					// "Ann". Undo sets the field to "Ann" and leaves "Bea" in tmpPropValue.
					_fieldFirstName = (string)tmpPropValue;
					tmpPropValue = tmpUndoFirstName;
					break;
				case PropertyId.User_LastName:
					Logger.DoLog("Object [" + ObjectTypeName +
						"] OID ["+ this.OID +
						"] PropertyId ["+ propertyId +
						"] Value ] [" + _fieldLastName + 
						"] " + "Orig Value = [" +
						tmpPropValue + "]." ,"Undo");

					object tmpUndoLastName =  _fieldLastName;
					_fieldLastName = (string)tmpPropValue;
					tmpPropValue = tmpUndoLastName;
					break;

				default:
					// Other property ids are swapped by the custom hook, whose return value
					// becomes the new stored value.
					tmpPropValue = OnCustomUndo(propertyId, tmpPropValue);
					break;
			}

			// Writing the displaced value back into the operation means applying the same
			// operation again reverses the swap.
			property.Value = tmpPropValue;
		}

		#endregion

		#region Implementation of BaseClasses.IObject

		/// <summary>
		/// Checks this object's OID first, then hands the search to InternalFindSubObject.
		/// </summary>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// Process the Object itself
				if (this.OID == nOid)
				{
					return this;
				}

				// Let the sub objects process it
				return InternalFindSubObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Deep search: the same self check, then OnInternalFindObjectDeep decides, and a null
		/// result means not found.
		/// </summary>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject tmpReturn = null;

				// Process the Object itself
				if (this.OID == nOid)
				{
					return this;
				}

				tmpReturn = OnInternalFindObjectDeep(nOid);

				return tmpReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Matches the id against this object's OID, then defers to OnInternalFindServerObject.
		/// </summary>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject tmpReturn = null;

				// Process the Object itself
				if (this.OID == nServerObjectId)
				{
					return this;
				}

				tmpReturn = OnInternalFindServerObject(nServerObjectId);
				return tmpReturn;
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Children are reported one level below this object. nHierarchyLevel is a value
				// parameter, so the caller's count is unchanged. Example: called with 0, the hook
				// receives 1.
				nHierarchyLevel++;

				// Call the custom function to get the children.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Collecting sub-objects is entirely the hook's job; this layer only logs and rethrows.
		/// </summary>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				// Call the custom function to get the children.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Recursively check if the OID is referenced in this object's hierarchy of child objects.
		/// </summary>
		/// <param name="nOid">OID to check for.</param>
		/// <returns>True if OID is found, false if not found.</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			// An OID equal to this object's own counts as referenced before any child is checked.
			try
			{
				// Process the Object itself
				if (this.OID == nOid)
				{
					return true;
				}

				// Check our children,
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("User.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion Implementation of BaseClasses.IObject
	}
}
