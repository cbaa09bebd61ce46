/*
 * Wraps one remote printer resource as a local proxy that holds its primitive properties, a
 * comment dictionary, an external-link list and a coupler to its printer type. Constructors, Load
 * and Reload fetch a data contract through GetChannel and pass it to LoadData, which fills or
 * resynchronizes all fields under LockObject and caches the object in the session. Setters send
 * each change to the server inside a TransactionScope, log the old value with RollbackManager,
 * then update the field; IUndo.Undo swaps it back. Notifications and the Find/GetChild methods
 * walk the same fields.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using System.ComponentModel;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.Common.Proxy.Logging;
using System.Runtime.Serialization;
using System.Net.Sockets;
using System.ServiceModel;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	/// <summary>
	/// The Printer resource type. This is used internally by the system and should not be needed by the end user.
	/// </summary>
	[Serializable, SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
	public sealed class Printer : ProxyArch.BaseClasses.ServerObjectBase, IDownloadableDevice, IDeserializationCallback, IProxy, IUndo
	{
		#region Private fields

		/// <summary>
		/// Host name mirrored from the server; LoadData, the IPName setter, update notifications
		/// and Undo all write it directly.
		/// </summary>
		private string _fieldIPName = "";
		/// <summary>
		/// Numeric form of the address; the string form is never cached here and is always fetched
		/// from or sent to the server through IPAddressString or the Get/Put methods.
		/// </summary>
		private int _fieldIPAddress = 0;
		/// <summary>
		/// Int-keyed comment text. Stays null until the first LoadData, which builds the proxy once
		/// and only resynchronizes it on later loads, so the change handlers are attached a single
		/// time.
		/// </summary>
		private DictionaryProxy<int, string> _fieldComments;
		/// <summary>
		/// Ordered external links, built on first LoadData like _fieldComments; on later loads its
		/// contents are synced in place rather than replaced.
		/// </summary>
		private ListProxy<ExternalLink> _fieldExternalLinks;
		/// <summary>
		/// Defaults to true until LoadData copies the server value; changed through its setter,
		/// notifications or Undo.
		/// </summary>
		private bool _fieldPrinterRecipeDownload = true;
		/// <summary>
		/// Read-only to callers because no setter exists; it changes only through LoadData and
		/// update notifications.
		/// </summary>
		private bool _fieldRecipeDownload = true;
		private string _fieldSoftwareVersion = "";
		/// <summary>
		/// Resolved PrinterType instance cached from _fieldTypeId; null means not yet resolved or
		/// no type set, and the Type getter fills it lazily.
		/// </summary>
		private PrinterType _fieldType;
		// This type reference has to be readonly otherwise lock doesnt work.
		private readonly Coupler _fieldTypeId = new Coupler();
		
		#endregion

		#region Construction, Deconstruction, Initialization

		/// <summary>
		/// Constructs a Printer in the temporary Folder for resource.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Printer(ProxyBizTypes.ResourceIDs resourceId, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Printer(ProxyBizTypes.ResourceIDs resourceId)
		{
			// These overloads pass no session to the base constructor, so they rely on the
			// SessionInstance the base provides without one. The new printer is created in the
			// session's temporary printer folder from the resource id, and the whole creation runs
			// in one transaction that commits only if the loop ends without an unhandled
			// exception.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					// The loop header never increments iRetryAttempt; it advances only because the
					// helper calls below receive it by ref, so a successful attempt ends the loop
					// through break and not by counting.
					try
					{
						// When the service is marked dead and the session is not initializing, no
						// server call is attempted; the helper probes liveness and may consume an
						// attempt before the loop re-checks.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						// Each attempt asks for the temp folder again, so a retry after a dropped
						// connection uses a freshly fetched folder OID.
						int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Printer).OID;
						LoadData(this.GetChannel().CreateFromFolder_Int((int)resourceId, tempFolderOid));
						// A successful round trip marks the service alive, which lets later calls
						// skip the liveness probe.
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						// Communication and socket failures are handed to the helper, which
						// receives the counter by ref and decides whether the loop goes on; they
						// are not rethrown here.
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						// Any other exception is logged and rethrown, so control leaves the using
						// block before Commit is reached.
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				// Commit is reached after the loop ends either by success or by the helpers using
				// up the attempts.
				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Constructs a Printer in the given Folder for resource.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use PrinterProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Printer(ProxyBizTypes.ResourceIDs resourceId, Folder folder)
		{
			// Same as the temp-folder overload, but the printer is created inside the caller's
			// folder, so folder must be non-null or folder.OID throws a NullReferenceException
			// before any server call.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						// folder.OID is read on every attempt, so the same folder is targeted on
						// each retry.
						LoadData(this.GetChannel().CreateFromFolder_Int((int)resourceId, folder.OID));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Constructs a Printer in the temporary Folder for resource.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Printer(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Printer(ProxyBizTypes.ResourceIDs resourceId, string strName, string strUserText)
		{
			// Creates in the temporary folder and passes the name and user text to the server in
			// the same call, so the object arrives already named rather than being renamed after
			// creation.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}
						
						int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Printer).OID;
						// The name and user text go to the server unchanged; any validation of
						// them happens on the server side of the channel.
						LoadData(this.GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, tempFolderOid, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}
		
		/// <summary>
		/// Constructs a Printer in the given Folder for resource.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Printer(ProxyBizTypes.ResourceIDs resourceId, Folder folder, string strName, string strUserText)
		{
			// Combines the explicit folder with the name and user text; like the other obsolete
			// overloads it depends on the base-supplied session.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						// A null folder fails here with a NullReferenceException, which falls into
						// the general catch below, is logged and rethrown.
						LoadData(this.GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, folder.OID, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Constructs a Printer in the given Folder for resource.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public Printer(ProxyBizTypes.ResourceIDs resourceId, Folder folder, string strName)
		{
			// Creates in the given folder with a name but no user text, using the name-only server
			// call.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						// Only strName is sent; no user text argument exists on this path.
						LoadData(this.GetChannel().CreateFromFolderWithName_Int((int)resourceId, folder.OID, strName));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Constructs a Printer in the temporary Folder for resource.
		/// </summary>
		public Printer(ProxyBizTypes.ResourceIDs resourceId, Session session)
			: base(session)
		{
			// Session-aware form of the temp-folder constructor: base(session) binds
			// SessionInstance first, so the temp folder, channel and retry limits all come from
			// the caller's session.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						// GetTempFolder is asked for the printer object kind, so each server type
						// has its own temporary folder in the session.
						int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Printer).OID;
						LoadData(this.GetChannel().CreateFromFolder_Int((int)resourceId, tempFolderOid));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Constructs a Printer in the given Folder for resource.
		/// </summary>
		public Printer(ProxyBizTypes.ResourceIDs resourceId, Folder folder, Session session)
			: base(session)
		{
			// Session-aware creation in an explicit folder; the folder and session are expected to
			// belong to the same adapter connection, since only folder.OID is sent.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						LoadData(this.GetChannel().CreateFromFolder_Int((int)resourceId, folder.OID));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Constructs a Printer in the temporary Folder for resource.
		/// </summary>
		public Printer(ProxyBizTypes.ResourceIDs resourceId, string strName, string strUserText, Session session)
			: base(session)
		{
			// Session-aware creation in the temporary folder with name and user text in a single
			// server call.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}
						
						int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Printer).OID;
						LoadData(this.GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, tempFolderOid, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}
		
		/// <summary>
		/// Constructs a Printer in the given Folder for resource.
		/// </summary>
		public Printer(ProxyBizTypes.ResourceIDs resourceId, Folder folder, string strName, string strUserText, Session session)
			: base(session)
		{
			// Session-aware creation in an explicit folder with name and user text; the loaded
			// contract replaces every field through LoadData.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						LoadData(this.GetChannel().CreateFromFolderWithNameUserText_Int((int)resourceId, folder.OID, strName, strUserText));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Constructs a Printer in the given Folder for resource.
		/// </summary>
		public Printer(ProxyBizTypes.ResourceIDs resourceId, Folder folder, string strName, Session session)
			: base(session)
		{
			// Session-aware creation in an explicit folder with a name only.
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Load Data with retry capability.
				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						LoadData(this.GetChannel().CreateFromFolderWithName_Int((int)resourceId, folder.OID, strName));
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer(ProxyBizTypes.ResourceIDs resourceId,ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				transactionScope.Commit();
			}
		}

		/// <summary>
		/// Initializes an instance of the Printer class.
		/// </summary>
		internal Printer(int nOid, Session session)
			: base(session)
		{
			// Loads an existing printer by OID; unlike the create constructors this runs with no
			// TransactionScope because nothing is changed on the server.
			Load(nOid);
		}

		/// <summary>
		/// Initializes an instance of the Printer class from an arespath.
		/// </summary>
		internal Printer(string strPath, Session session)
			: base(session)
		{
			// Loads an existing printer by its path string through the path overload of LoadNi.
			Load(strPath);
		}

		/// <summary>
		/// Initializes an instance of the Printer class with the specified data contract.
		/// </summary>
		/// 
		/// <param name="data">The data to load.</param>
		internal Printer(Contracts.Data.Business.Objects.Printer data, Session session)
			: base(session)
		{
			// Builds the proxy from a contract already received, so no server call happens here.
			LoadData(data);
		}

		/// <summary>
		/// Initializes an instance of the Printer class with the specified data contract.
		/// </summary>
		/// 
		/// <param name="data">The data to load.</param>
		internal Printer(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
			: base(session)
		{
			// The cast throws InvalidCastException if data is not a printer contract; unlike
			// LoadDataFromBase, which silently ignores mismatches.
			LoadData((Contracts.Data.Business.Objects.Printer)data);
		}

		/// <summary>
		/// Restores the session and the parent references after deserialization.
		/// </summary>
		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// Deserialized objects have no live session, so the session currently being used for
			// deserialization is attached first; later steps read _session and need it set.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			// Only resource objects go back into the cache as static entries; other printers are
			// not re-registered here.
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticObject(OID, this);
			}
			// Parent links are restored last, after the session and cache entry exist.
			SetParentsAfterDeserialization();
		}
		
		/// <summary>
		/// Loads this object using the specified Oid.
		/// </summary>
		private void Load(int nOid)
		{
			// Load Data with retry capability
			for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				// Retry pattern as in the constructors; no transaction is opened because a load
				// only reads.
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						continue;
					}

					// LoadData may return early for an already-loaded resource object, so repeated
					// loads of such objects leave the fields untouched.
					LoadData(this.GetChannel().LoadNi(nOid));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Printer.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Loads this object using the specified path.
		/// </summary>
		private void Load(string strPath)
		{
			// Load Data with retry capability
			for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						continue;
					}

					// Path-based load; the server resolves the path to the object, and LoadData
					// then takes the OID from the returned contract.
					LoadData(this.GetChannel().LoadNi(strPath));
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Printer.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// Internal load that accepts the ObjectBase contract.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			// Mismatched contract types are ignored without error, so a call with a non-printer
			// contract leaves the object unchanged.
			Contracts.Data.Business.Objects.Printer printerData = data as Contracts.Data.Business.Objects.Printer;
			if (printerData != null)
				LoadData(printerData);
		}
		
		/// <summary>
		/// Loads this object with the data at the specified Oid.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.Printer data)
		{
			// The whole load runs under LockObject so concurrent loads or notifications never see
			// half-updated collections.
			lock (LockObject)
			{
				// Logged before the early return, so a skipped reload of a resource object still
				// appears in the log.
				Logger.DoLog("Loading Printer with OID: {0}", data.OID);

				//---------------------------------------------------
				// A server object that is part of the resource tree 
				// should not be reloaded generally, unless the 
				// object loaded by a query other than the RTS.
				//---------------------------------------------------
				if(IsLoaded && IsResourceObject)
					return;

				// IsLoaded is cleared for the duration; if anything below throws, it stays false,
				// and a later load is not skipped by the guard above.
				IsLoaded = false;
				// Negative OIDs found in MapOids are replaced by their mapped value; e.g. data.OID
				// -5 with MapOids[-5] = 1234 makes the object take OID 1234. Negative OIDs without
				// an entry are kept as they are.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
						data.OID = SessionInstance.MapOids[data.OID];
				}

				// Set the appropriate OID.
				SetOid(data.OID);

				// Add self to cache.
				SessionInstance.ObjectCache.AddNamedObject(OID, this);
				
				//
				// Load properties.
				//
				_fieldIPName = data.IPName;
				// Primitive fields are copied directly without RollbackManager entries, since a
				// load reflects server state rather than a user change.
				_fieldIPAddress = data.IPAddress;
				_fieldPrinterRecipeDownload = data.PrinterRecipeDownload;
				_fieldRecipeDownload = data.RecipeDownload;
				_fieldSoftwareVersion = data.SoftwareVersion;
				// Base-class fields are loaded after the printer fields and before the
				// collections.
				base.LoadData(data);

				//
				// Load relations.
				//
				if (_fieldComments == null)
				{
					// One entry per key part; false marks the single int key as a plain value, not
					// an object reference.
					List<bool> keyIsReference = new List<bool>();
					keyIsReference.Add(false);

					// Resource objects get a proxy with no association id and no change handlers,
					// so editing their comments here never calls the server.
					if (IsResourceObject)
						_fieldComments = new DictionaryProxy<int, System.String>(SessionInstance, this, false, keyIsReference);
					else
					{
						// Non-resource printers bind the dictionary to the comments association,
						// and each add, remove or clear is forwarded to the server through the
						// handlers below.
						_fieldComments = new DictionaryProxy<int, System.String>(SessionInstance, this, AssociationId.Printer_m_spComments, false, keyIsReference);
						_fieldComments.DictionaryAdding += OnCommentsAdding;
						_fieldComments.DictionaryRemoving += OnCommentsRemoving;
						_fieldComments.DictionaryClearing += OnCommentsClearing;
					}
					// Comments_CR maps each key to a pair of (record index, text); the record
					// index is kept so later loads can tell an unchanged entry from a replaced
					// one.
					if (data.Comments_CR != null)
					{
						foreach (KeyValuePair<System.Int32, KeyValuePair<System.Int32, System.String>> kvp in data.Comments_CR)
						{
							System.Int32 key = kvp.Key;
							System.Int32 k = key;
							System.String val = kvp.Value.Value;
							System.Int32 raIndexKey = kvp.Value.Key;
							System.String v = val;
							// AddInternal is used so the initial fill does not raise the add
							// handler and send entries back to the server.
							_fieldComments.AddInternal(k, v, raIndexKey);
						}
					}
				}
				else
				{
					if (data.Comments_CR != null)
					{
						// Collects the existing keys the helper reports for removal when compared
						// with the incoming set; these are removed after the merge loop.
						List<int> keysToRemove = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
						foreach (KeyValuePair<System.Int32, KeyValuePair<System.Int32, System.String>> kvp in data.Comments_CR)
						{
							System.Int32 key = kvp.Key;
							System.Int32 k = key;
							System.String val = kvp.Value.Value;
							System.Int32 raIndexKey = kvp.Value.Key;
							System.String v = val;
							// An entry with the same key and record index is left alone. A
							// differing one is replaced, and its key is taken off the removal
							// list, otherwise the final pass would delete the entry just added.
							// E.g. local {1:(10,"a")}, incoming {1:(12,"b")}: key 1 is removed,
							// re-added with index 12, and kept.
							if (!_fieldComments.ContainsCollectionRecord(k, raIndexKey))
							{
								if (_fieldComments.ContainsKey(k))
								{
									_fieldComments.RemoveInternal(k);
									keysToRemove.Remove(k);
								}
								_fieldComments.AddInternal(k, v, raIndexKey);
							}
						}
						foreach (int keyToRemove in keysToRemove)
						{
							_fieldComments.RemoveInternal(keyToRemove);
						}
					}
					else
					{
						// A null Comments_CR on reload means an empty dictionary, so all local
						// entries are dropped.
						_fieldComments.ClearInternal();
					}
				}

				if (_fieldExternalLinks == null)
				{
					// As with comments, resource objects get an unbound list whose edits are not
					// forwarded to the server.
					if (IsResourceObject)
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
					else
					{
						// Swap and move handlers are attached as well, so reordering the list is
						// reflected on the server.
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.Printer_m_spExternalLinks, false, false);
						_fieldExternalLinks.ListAdding += OnExternalLinksAdding;
						_fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
						_fieldExternalLinks.ListClearing += OnExternalLinksClearing;
						_fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
						_fieldExternalLinks.ListMoving += OnExternalLinksMoving;
					}
					if (data.ExternalLinks != null)
					{
						foreach (Contracts.Data.Business.Objects.ExternalLink externalLink in data.ExternalLinks)
						{
							// Each contract is turned into a proxy through the helper, which may
							// reuse an existing instance; -1 appends it at the end.
							ExternalLink item = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, externalLink, _fieldExternalLinks, AssociationId.Printer_m_spExternalLinks, false);
							_fieldExternalLinks.AddInternal(item, -1);
						}
					}
				}
				else
				{
					if (data.ExternalLinks != null)
					{
						// Maps positions in the incoming list to existing link proxies that can be
						// reused; positions without an entry get a new proxy.
						Dictionary<int, ExternalLink> existingLinks = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
						List<ExternalLink> items = new List<ExternalLink>(data.ExternalLinks.Count);
						int index = 0;
						foreach (Contracts.Data.Business.Objects.ExternalLink externalLink in data.ExternalLinks)
						{
							ExternalLink item = null;
							if (existingLinks.ContainsKey(index))
							{
								item = existingLinks[index];
								// Reused links are reloaded in place so references held by callers
								// stay valid.
								item.LoadData(externalLink);
							}
							else
							{
								item = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, externalLink, _fieldExternalLinks, AssociationId.Printer_m_spExternalLinks, false);
							}
							items.Add(item);
							index++;
						}
						// SyncInternal makes the list match items in order, without raising the
						// list change handlers.
						_fieldExternalLinks.SyncInternal(items);
					}
					else
					{
						_fieldExternalLinks.ClearInternal();
					}
				}
				// Only the type's OID is stored; the old cached instance is dropped so the Type
				// getter resolves it again from the coupler on next access.
				_fieldTypeId.SetOID(data.Type, SessionInstance);
				_fieldType = null;
				// The object type is set after all fields are loaded, and OnLoadDataComplete runs
				// before IsLoaded turns true, so any hook there still sees the object as loading.
				UpdateObjectType(Cyretix.As.Oib.SiplacePro.Proxy.Types.ObjectType.Printer);
				OnLoadDataComplete(data);
				
				IsLoaded = true;
			}
		}

		/// <summary>
		/// Re-reads this object's own OID from the server. For a loaded resource object LoadData
		/// returns early, so the reload has no effect on its fields.
		/// </summary>
		public override void Reload()
		{
			// Load Data with retry capability
			for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						continue;
					}

					Contracts.Data.Business.Objects.Printer data = this.GetChannel().LoadNi(OID);
					LoadData(data);
					SessionInstance.IsServiceAlive = true;
					break;
				}
				catch (CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
				}
				catch (SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
				}
				catch (Exception ex)
				{
					Logger.DoLog("Printer.Reload(): Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
		}

		#endregion

		#region Collection change handlers

		/// <summary>
		/// Forwards a dictionary add to the server and returns the value the server call gives
		/// back, which the dictionary proxy receives as the handler's result.
		/// </summary>
		private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
		{
			// The other handlers keep returning -1; only the add handler takes its result from the
			// server.
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				ret = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
				transactionScope.Commit();
			}
			return ret;
		}

		/// <summary>
		/// The server is told only the key, so the removal is by key, not by record index.
		/// </summary>
		private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsRemove(OID, (int)args.Key);
				transactionScope.Commit();
			}
			return ret;
		}

		private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().CommentsClear(OID);
				transactionScope.Commit();
			}
			return ret;
		}

		private int OnExternalLinksAdding(object sender, ListChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The link must belong to this printer's session before its OID is sent; this
				// check runs inside the transaction.
				ValidateObjectSessionInstances(args.Item);
				GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
				transactionScope.Commit();
			}
			return ret;
		}

		private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// The server takes a position, so the index is looked up in the local list while
				// the item is still present.
				GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
				transactionScope.Commit();
			}
			return ret;
		}

		private int OnExternalLinksClearing(object sender, ListChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				GetChannel().ExternalLinksClear(OID);
				transactionScope.Commit();
			}
			return ret;
		}

		private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// Value1 and Value2 are the two positions the list proxy passes for a swap; they
				// go to the server unchanged.
				GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return ret;
		}

		private int OnExternalLinksMoving(object sender, ListChangeArgs args)
		{
			int ret = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
			{
				// For a move, Value1 and Value2 carry the positions from the list proxy, sent in
				// the same order.
				GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return ret;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Get or Set the name of the printer computer.
		/// </summary>
		[RangeValue(50), DefaultValue(""), Documentation("Printer computer or 'Host' name."), Model(true), PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public string IPName
		{ 
			get
			{ 
				return _fieldIPName; 
			}
			set
			{ 
				// An equal value causes no server call, no rollback entry and no transaction;
				// string.Equals also treats two nulls as equal.
				if (string.Equals(_fieldIPName, value))
				{
					// Rollback semantics can create the need to compare equality at this level.
				}
				else
				{
					using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
					{
						// Call the system with retry capability. 
						for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
									continue;
								}

								// Order matters: the server is updated first, then the old value
								// is logged for rollback, then the field changes. If the server
								// call throws, neither the rollback entry nor the field change
								// happens.
								GetChannel().set_IPName(OID, value); 
								RollbackManager.Set(_fieldIPName, PropertyId.Printer_IPName, this);
								_fieldIPName = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (SocketException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (Exception ex)
							{
								Logger.DoLog("Printer:string IPName: Got exception!", Logger.LogLevel.Error, ex);
								throw;
							}
						}
						transactionScope.Commit();
					}
				}
			}
		}
		/// <summary>
		/// For internal use only (VB Developers).  Refer to PutIPAddressString and GetIPAddressString to work with a printer computer's IP address.
		/// </summary>
		[DefaultValue(0), Documentation("For internal use only (VB Developers).  Refer to PutIPAddressString and GetIPAddressString to work with a printer computer's IP address."), Model(true), PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public int IPAddress
		{ 
			get
			{ 
				return _fieldIPAddress; 
			}
			set
			{ 
				// Same no-op rule as IPName; setting the current number does nothing.
				if (_fieldIPAddress.Equals(value))
				{
					// Rollback semantics can create the need to compare equality at this level.
				}
				else
				{
					using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
					{
						// Call the system with retry capability. 
						for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
									continue;
								}

								// Only the numeric field is updated; the address string is not
								// cached, so the next IPAddressString read asks the server again.
								GetChannel().set_IPAddress(OID, value); 
								RollbackManager.Set(_fieldIPAddress, PropertyId.Printer_IPAddress, this);
								_fieldIPAddress = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (SocketException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (Exception ex)
							{
								Logger.DoLog("Printer:int IPAddress: Got exception!", Logger.LogLevel.Error, ex);
								throw;
							}
						}
						transactionScope.Commit();
					}
				}
			}
		}
		/// <summary>
		/// Comments
		/// </summary>
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int), CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
		[Documentation("Comments"), Model(true), PropertyStereoType(ProxyArch.Types.PropertyType.Collection), TypeConverter(typeof(ExpandableObjectConverter))]
		public DictionaryProxy<int, string> Comments
		{ 
			get
			{
				return _fieldComments;
			}
		}
		/// <summary>
		/// Collection which contains references to external documents.
		/// </summary>
		[CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[Documentation("Collection which contains references to external documents."), Model(true), PropertyStereoType(ProxyArch.Types.PropertyType.Collection), TypeConverter(typeof(ExpandableObjectConverter))]
		public ListProxy<ExternalLink> ExternalLinks
		{ 
			get
			{
				return _fieldExternalLinks;
			}
		}
		/// <summary>
		/// True in case a recipe is downloaded to the printer. False in case the user handles the programming of the printer directly at the device.
		/// </summary>
		[DefaultValue(true), Documentation("True in case a recipe is downloaded to the printer. False in case the user handles the programming of the printer directly at the device."), Model(true), PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public bool PrinterRecipeDownload
		{
			get
			{
				return _fieldPrinterRecipeDownload; 
			}
			set
			{ 
				// Unlike RecipeDownload, this flag has a setter and a rollback entry; both flags
				// are loaded and notified separately.
				if (_fieldPrinterRecipeDownload.Equals(value))
				{
					// Rollback semantics can create the need to compare equality at this level.
				}
				else
				{
					using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
					{
						// Call the system with retry capability. 
						for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
									continue;
								}

								// Same ordering as the other setters: server, then rollback record
								// of the old value, then local field.
								GetChannel().set_PrinterRecipeDownload(OID, value); 
								RollbackManager.Set(_fieldPrinterRecipeDownload, PropertyId.Printer_PrinterRecipeDownload, this);
								_fieldPrinterRecipeDownload = value; 
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (SocketException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (Exception ex)
							{
								Logger.DoLog("Printer:bool PrinterRecipeDownload: Got exception!", Logger.LogLevel.Error, ex);
								throw;
							}
						}
						transactionScope.Commit();
					}
				}
			}
		}
		/// <summary>
		/// True in case a recipe is downloaded to the printer. False in case the user handles the programming of the printer directly at the device.
		/// </summary>
		[DefaultValue(true), Documentation("True in case a recipe is downloaded to the printer. False in case the user handles the programming of the printer directly at the device."), Model(true), PropertyStereoType(ProxyArch.Types.PropertyType.Primitive)]
		public bool RecipeDownload
		{ 
			// With no setter, the only ways this value changes are LoadData and a
			// Printer_RecipeDownload update notification.
			get
			{ 
				return _fieldRecipeDownload; 
			}
		}
		/// <summary>
		/// Specify the IP Address string
		/// </summary>
		[DefaultValue("255.255.255.255"), Documentation("Specify the IP Address string"), Model(false), RangeValue(15)]
		public string IPAddressString
		{
			get
			{
				// Stays null unless a server call succeeds, so the getter can return null when the
				// retry loop ends without one.
				string returnVal = null;

				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						// Every read is a server round trip with no local cache and no
						// transaction.
						returnVal = this.GetChannel().get_IPAddressString(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer:string IPAddressString: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				return returnVal;
			}
			// The value goes straight to the server; no local field changes and no rollback entry
			// is recorded, so Undo cannot restore it. A changed address shows up locally only
			// after a reload or an IPAddress notification.
			set
			{ 
				// Call to system to validate value.  
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					// Call the system with retry capability.
					for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
								continue;
							}

							GetChannel().set_IPAddressString(OID, value);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Printer:string IPAddressString: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}

					transactionScope.Commit();
				}
			}
		}
		/// <summary>
		/// Returns a string Array of the available Software Versions for this Printer (Type)
		/// </summary>
		[Documentation("Returns a string Array of the available Software Versions for this Printer (Type)"), Model(false)]
		public System.Collections.ArrayList SoftwareVersions
		{
			get
			{
				// Null when no attempt succeeds, the same as IPAddressString.
				System.Collections.ArrayList returnVal = null;

				for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							continue;
						}

						// The list comes from the server on every read and is not stored, so
						// callers should keep the result if they use it more than once.
						returnVal = this.GetChannel().get_SoftwareVersions(OID);
						SessionInstance.IsServiceAlive = true;
						break;
					}
					catch (CommunicationException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (SocketException ex)
					{
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
					}
					catch (Exception ex)
					{
						Logger.DoLog("Printer:System.Collections.ArrayList SoftwareVersions: Got exception!", Logger.LogLevel.Error, ex);
						throw;
					}
				}

				return returnVal;
			}
		}
		/// <summary>
		/// Software version which is installed on the printer.
		/// </summary>
		[RangeValue(50), DefaultValue(""), Documentation("Software version which is installed on the printer."), Model(true)]
		public string SoftwareVersion
		{ 
			get
			{ 
				return _fieldSoftwareVersion; 
			}
			set
			{ 
				// Same no-op rule as the other string setters.
				if (string.Equals(_fieldSoftwareVersion, value))
				{
					// Rollback semantics can create the need to compare equality at this level.
				}
				else
				{
					using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
					{
						// Call the system with retry capability. 
						for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
						{
							try
							{
								if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
									continue;
								}

								// Server first, then rollback record, then field, as in IPName.
								GetChannel().set_SoftwareVersion(OID, value); 
								RollbackManager.Set(_fieldSoftwareVersion, PropertyId.Printer_SoftwareVersion, this);
								_fieldSoftwareVersion = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
							catch (CommunicationException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (SocketException ex)
							{
								ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
							}
							catch (Exception ex)
							{
								Logger.DoLog("Printer:string SoftwareVersion: Got exception!", Logger.LogLevel.Error, ex);
								throw;
							}
						}
						transactionScope.Commit();
					}
				}
			}
		}
		/// <summary>
		/// Coupler containing the current (live) PrinterType object
		/// </summary>
		[DefaultValue((string)null), Documentation("Coupler containing the current (live) PrinterType object"), Model(true), PropertyStereoType(ProxyArch.Types.PropertyType.Coupler), SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework"), TypeConverter(typeof(ExpandableObjectConverter))]
		public PrinterType Type
		{ 
			get
			{
				try
				{
					// Resolution happens lazily on first read and is cached; when the coupler
					// holds no loaded OID the getter returns null without a server call.
					if (_fieldType == null)
					{
						if (_fieldTypeId.IsLoaded)
						{
							_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PrinterType>(SessionInstance, _fieldTypeId);
						}
					}
					return _fieldType;
				}
				catch (Exception ex)
				{
					Logger.DoLog("Printer:ProxyBiz.PrinterType Type: Got exception!", Logger.LogLevel.Error, ex);
					throw;
				}
			}
			// Returns early when the value equals the cached type, or when no type is set and null
			// is requested. Otherwise the value must be in this session, and a printer whose type
			// already resolves to non-null throws, so the type can be set only once.
			set
			{ 
				// Validate that they are both loaded, or both unloaded.
				if ((_fieldType != null && _fieldType.Equals(value)) ||
					(!_fieldTypeId.IsLoaded && value == null))
					return;
				
				// Validate the SessionInstance.
				ValidateObjectSessionInstances(value);

				// This object must be in a loaded state to support the Set operator.
				if (this.Type != null)
					throw new ArgumentException("Attempting to re-initialize object type [Printer] error. This type of object can only be initialized once.");
				
				// Call the system with retry capability.
				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
								continue;
							}

							// The coupler and cache are updated only after the server call
							// succeeds; the old cached type is what RollbackManager records.
							if (value != null)
							{
								GetChannel().set_TypeRef(OID, value.OID);
								_fieldTypeId.SetOID(value.OID, SessionInstance);
								RollbackManager.Set(_fieldType, PropertyId.Printer_TypeRef, this);
								_fieldType = value;
							}
							else
							{    
								// The null branch sends a null type and sets the coupler to 0, the
								// same form that Undo uses for no type.
								GetChannel().set_Type(OID, null);
								_fieldTypeId.SetOID(0, SessionInstance);
								RollbackManager.Set(_fieldType, PropertyId.Printer_TypeRef, this);
								_fieldType = null;
							}
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
						catch (Exception ex)
						{
							Logger.DoLog("Printer:ProxyBiz.PrinterType Type: Got exception!", Logger.LogLevel.Error, ex);
							throw;
						}
					}
					transactionScope.Commit();
				}
			}
		}
		
		#endregion

		#region Methods.
		
		/// <summary>
		/// Returns the IP address of the printer computer as a string.
		/// </summary>
		public string GetIPAddressString()
		{
			try
			{
				// The result passes through dummy and is returned after the transaction commits.
				string dummy = null;
				string ret = null;

				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					// Call the system with retry capability.
					for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						// Only communication and socket errors are retried here; any other
						// exception escapes to the outer catch, which logs and rethrows.
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
								continue;
							}

							// Unlike the IPAddressString getter this read runs inside a
							// TransactionScope.
							ret = this.GetChannel().GetIPAddressString(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
					}

					dummy = ret;
					transactionScope.Commit();
				}
				return dummy;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.GetIPAddressString(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		/// <summary>
		/// Sets the IP address of the printer computer from a string.
		/// </summary>
		public void PutIPAddressString(string newVal)
		{
			try
			{
				// Like the IPAddressString setter, the local IP fields and rollback log are not
				// touched here.
				string dummy = newVal; 

				using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
				{
					// Call the system with retry capability.
					for (int iRetryAttempt = 0; iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts; )
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
								continue;
							}

							// Other exceptions escape the loop and transaction to the outer catch,
							// which logs and rethrows; Commit is then skipped.
							this.GetChannel().PutIPAddressString(OID, dummy);
							SessionInstance.IsServiceAlive = true;
							break;
						}
						catch (CommunicationException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
						catch (SocketException ex)
						{
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, ex, SessionInstance);
						}
					}

					transactionScope.Commit();
				}

				// Make call to Business Rule Logic post the method implementation.
				OnPutIPAddressStringBusinessRuleCheck(newVal);
				// The business-rule hook is reached only after Commit, so it sees a value the
				// server already holds.
				return;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.PutIPAddressString(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Business rule check performed after PutIPAddressString.
		/// </summary>
		private void OnPutIPAddressStringBusinessRuleCheck(string newVal)
		{
		}

		/// <summary>
		/// Returns the data service implementation used by this type.
		/// </summary>
		private Contracts.Service.Business.Objects.IPrinter GetChannel()
		{
			// The channel is looked up on every call by contract name and session rather than
			// stored, so each server operation uses the session's current channel.
			return SessionManager.GetChannel<Contracts.Service.Business.Objects.IPrinter>("IPrinter", SessionInstance);
		}

		#endregion

		#region Interface IProxy
		/// <summary>
		/// Returns the proxy for this object.
		/// </summary>
		object IProxy.GetProxy()
		{
			// Returns the printer service channel, not this object.
			return GetChannel();
		}
		#endregion

		#region Interface IUndo

		/// <summary>
		/// Performs an undo by setting a specific object property.
		/// </summary>
		void IUndo.Undo(UndoOperation operation)
		{
			// This operation pertains to a single object.  Hence, one UndoProperty in an UndoOperation.
			UndoProperty op = operation[0];
			// Only the first UndoProperty is read, since each operation carries one property.
			PropertyId propertyId = op.Id;
			// In order for rollback to work properly.  It needs access to make changes to the object properties 
			// directly, without raising its normal interface functionality.  For example, in person 
			// calls to Init() should raise Business Rule validation messages, however, in rollback or undo 
			// scenarios, the store calls for Init() are being undone, and we don't care about validation
			// anymore after the fact.  We just require that it be undone to its original state as best as
			// possible.  So contrary to what we would expect from once piece of our code to another in this specific
			// instance it is okay to make property changes in this section of undo code when it would normally be an
			// not be allowable otherwise.
			object origVal = op.Value;

			// Fields are written directly, with no server call and no new rollback entry. Each
			// case swaps the current value into op.Value, so running the same operation again
			// restores what was undone; e.g. IPName "B" with op.Value "A" becomes "A" and op.Value
			// becomes "B".
			switch (propertyId)
			{
				// IPName
				case PropertyId.Printer_IPName:
				{
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldIPName + "] Orig Value = [" + origVal + "].","Undo");
					object temp = _fieldIPName;
					// The cast fails with InvalidCastException if op.Value is not a string; the
					// numeric and boolean cases unbox the same way.
					_fieldIPName = (string) origVal;
					origVal = temp;
					break;
				}
				// IPAddress
				case PropertyId.Printer_IPAddress:
				{
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldIPAddress + "] Orig Value = [" + origVal + "].","Undo");
					object temp = _fieldIPAddress;
					_fieldIPAddress = (int) origVal;
					origVal = temp;
					break;
				}
				// PrinterRecipeDownload
				case PropertyId.Printer_PrinterRecipeDownload:
				{
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldPrinterRecipeDownload + "] Orig Value = [" + origVal + "].","Undo");
					object temp = _fieldPrinterRecipeDownload;
					_fieldPrinterRecipeDownload = (bool) origVal;
					origVal = temp;
					break;
				}
				// SoftwareVersion
				case PropertyId.Printer_SoftwareVersion:
				{
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldSoftwareVersion + "] Orig Value = [" + origVal + "].","Undo");
					object temp = _fieldSoftwareVersion;
					_fieldSoftwareVersion = (string) origVal;
					origVal = temp;
					break;
				}
				// Type
				case PropertyId.Printer_TypeRef:
				{
					// The type case also keeps the coupler OID in step with the restored instance,
					// using 0 for no type as the setter does.
					Logger.DoLog("Object [" + this.ObjectTypeName + "] OID [" + this.OID + "] PropertyId [" + propertyId + "] Value ] [" + _fieldType + "] Orig Value = [" + origVal + "].","Undo");
					object temp = _fieldType;
					_fieldType = (PrinterType) origVal;
					if (_fieldType != null)
					{
						_fieldTypeId.SetOID(_fieldType.OID, SessionInstance);
					}
					else
					{
						_fieldTypeId.SetOID(0, SessionInstance);
					}
					origVal = temp;
					break;
				}
				default:
				{
					// Unhandled property ids go to OnCustomUndo, whose return value becomes the
					// stored value for the next swap.
					origVal = OnCustomUndo(propertyId, origVal);
					break;
				}
			}
			// Writing back to op.Value is what makes undo reversible by a second call.
			op.Value = origVal;
		}

		#endregion
		
		#region FindObjects.
		
		/// <summary>
		/// Locates an object.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObject(int nOid)
		{
			// Thin logging wrapper around InternalFindObject; the search itself is there.
			ProxyArch.Interfaces.IObject ret = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObject({0})",nOid, this.ToString());
			}
			try
			{
				ret = InternalFindObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.FindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				// The finally block also runs when the search throws, so a failed search is logged
				// as not found before the exception propagates.
				if (ret != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}",nOid,ret.GetType().Name,this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object",nOid, this.ToString());
				}
			}
			return ret;
		}
		/// <summary>
		/// Locates an object and loads it.
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindObjectDeep(int nOid)
		{
			ProxyArch.Interfaces.IObject ret = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})",nOid, this.ToString());
			}
			try
			{
				// Delegates to InternalFindObjectDeep, which may resolve the type from its coupler
				// as a side effect.
				ret = InternalFindObjectDeep(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (ret != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}",nOid,ret.GetType().Name,this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object",nOid, this.ToString());
				}
			}
			return ret;
		}

		///<summary>
		/// Enumerates the ServerObjects in this ServerObject.
		///</summary>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			// Throws before any logging so a null dictionary never reaches the finally block,
			// which reads its Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})",bOnlyIncludeLoaded,nHierarchyLevel,this.ToString());
			}
			try
			{
				// Delegates to the internal walk; the finally then logs how many entries the
				// dictionary holds, including any added before this call.
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.",bOnlyIncludeLoaded,nHierarchyLevel,this.ToString(),dictServerObjects.Count);
			}
		}

		///<summary>
		/// Enumerates the sub objects in this ServerObject.
		///</summary>
		public override void GetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			// Null is rejected before the walk; items are appended to the caller's list.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}

		/// <summary>
		/// Locates an object that is a server object.
		/// <param name="nServerObjectId">
		///     The oid of the ServerObject to search for.
		/// </param>
		/// <returns>
		///		Null if the object could not be found. Otherwise the ServerObject instance.
		/// </returns>
		/// </summary>
		public override ProxyArch.Interfaces.IObject FindServerObject(int nServerObjectId)
		{
			ProxyArch.Interfaces.IObject ret = null;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})",nServerObjectId, this.ToString());
			}
			try
			{
				// Delegates to InternalFindServerObject; logging mirrors FindObject, including the
				// not-found message on exceptions.
				ret = InternalFindServerObject(nServerObjectId);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				if (ret != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}",nServerObjectId,ret.GetType().Name,this.ToString());
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object",nServerObjectId, this.ToString());
				}
			}
			return ret;
		}

		/// <summary>
		/// Determines if an object is referenced within this ServerObject.
		/// </summary>
		/// <param name="nOid">The object to search for.</param>
		/// <returns>True if the object is referenced, otherwise false.</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool ret = false;
			if (Logger.IsDebugEnabled)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})",nOid, this.ToString());
			}
			try
			{
				// The finally logs the result; on an exception ret is still false when logged.
				ret = InternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}",nOid,ret,this.ToString());
			}
			return ret;
		}

		#endregion

		
		#region InternalFindObject.
		
		/// <summary>
		/// Locates an object.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObject(int nOid)
		{
			// Checks only this object and then the sub-object search; unlike the deep variant it
			// does not look into the type reference here.
			try
			{
				// Is this my object?
				if (this.OID == nOid)
					return (ProxyArch.Interfaces.IObject) this;

				// Check my Children.
				return InternalFindSubObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region InternalFindObjectDeep.
		
		/// <summary>
		/// Locates an object.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				// Search order: this object, the comments, the external links, the type, then the
				// subtype hook; the first match wins.
				ProxyArch.Interfaces.IObject o = null;

				// Check if this is my Oid.
				if (this.OID == nOid)
					return (ProxyArch.Interfaces.IObject) this;

				// Check Comments
				if (_fieldComments != null)
				{
					// Each collection is searched through its contents first and then compared as
					// an object by its own OID.
					o = ((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
					if (o != null)
					{
						return o;
					}
					if (((ProxyArch.Interfaces.IObject)_fieldComments).OID == nOid)
						return _fieldComments;
				}

				// Check ExternalLinks
				if (_fieldExternalLinks != null)
				{
					o = ((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
					if (o != null)
					{
						return o;
					}
					if (((ProxyArch.Interfaces.IObject)_fieldExternalLinks).OID == nOid)
						return _fieldExternalLinks;
				}

				// Check Type
				if (_fieldType == null && _fieldTypeId.IsLoaded)
				{
					// Resolving the type here caches it in _fieldType, so a deep search can load
					// the type object even if Type was never read.
					_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PrinterType>(SessionInstance, _fieldTypeId);
				}
				if (_fieldType != null)
				{
					o = ((ProxyArch.Interfaces.InternalIObject)_fieldType).InternalFindObjectDeep(nOid);
					if (o != null)
					{
						return o;
					}
					if (((ProxyArch.Interfaces.IObject)_fieldType).OID == nOid)
						return _fieldType;
				}

				// If not fond, check if a subtype of this object has the object.
				o = OnInternalFindObjectDeep(nOid);
				return o;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region InternalFindServerObject.

		/// <summary>
		/// Locates an object that is a server object.
		/// </summary>
		public override ProxyArch.Interfaces.IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				// Checks this object, then each collection's server objects, then the type by
				// coupler OID; the first match is returned.
				ProxyArch.Interfaces.IObject o = null;

				// Is this object the required objectServer.
				if (this.OID == nServerObjectId)
					return (ProxyArch.Interfaces.IObject) this;

				// Check the comments.
				if (_fieldComments != null)
				{
					o = ((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
					if (o != null)
					{
						return o;
					}
				}
				// Check the externalLinks.
				if (_fieldExternalLinks != null)
				{
					o = ((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
					if (o != null)
					{
						return o;
					}
				}

				// Check the Type.
				if (_fieldTypeId.IsLoaded && _fieldTypeId.OID == nServerObjectId)
				{
					if (_fieldType == null)
					{
						_fieldType = ObjectInstanceHelper.GetOrCreateServerFromCoupler<PrinterType>(SessionInstance, _fieldTypeId);
					}
					// When the coupler matches, _fieldType is dereferenced here and must have been
					// resolved; a null result from the helper would throw inside the try.
					Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldType.ObjectType);
					return _fieldType;
				}

				// If not found in this server object, then check the sub types.
				o = OnInternalFindServerObject(nServerObjectId);
				return o;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		
		#endregion

		#region InternalGetChildServerObjects.
		/// <summary>
		/// Enumerates the ServerObjects in this ServerObject.  Adds it to the dictionary.
		/// </summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ProxyArch.BaseClasses.ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// The level is raised before being passed on, so children are one deeper; e.g. a
				// call with 0 hands 1 to the collections. The change is local to this call.
				nHierarchyLevel++;

				// Resource objects and named objects are treated differently.  They
				// should not be processed here.  A relation to another server object
				// with a value of containment should not be included here either.  so, we will
				// check for resource objects and other compositions.  This means that we omit:
				//  - top level,
				//  - out of containers, and
				//  - non owned objects.
				
				// Iterate through each collection.
				if (_fieldComments != null && _fieldComments.IsResourceObject == false)
				{
					((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// Collections that are themselves resource objects are skipped; the type reference
				// is never included in this walk.
				if (_fieldExternalLinks != null && _fieldExternalLinks.IsResourceObject == false)
				{
					((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}

				// Check for future placbd.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region InternalGetChildSubObjects.
		/// <summary>
		/// Enumerates the Subobjects in this ServerObject.  Adds it to the list.
		/// </summary>
		public override void InternalGetChildSubObjects(List<ProxyArch.Interfaces.IObject> childObjects)
		{
			try
			{
				// Resource objects and named objects are treated differently.  They
				// should not be processed here.  So, we will
				// check for resource objects and named objects.  This means that we omit:
				//  - resource objects and
				//  - named objects.
				
				// Iterate through each collection.
				if (_fieldComments != null && _fieldComments.IsResourceObject == false && _fieldComments.IsNamedObject == false)
				{
					((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
				}
				// Both resource and named collections are left out, so only owned plain
				// sub-objects are reported.
				if (_fieldExternalLinks != null && _fieldExternalLinks.IsResourceObject == false && _fieldExternalLinks.IsNamedObject == false)
				{
					((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
				}

				// Check for future placbd.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion

		#region InternalIsReferencedInHierarchy.
		/// <summary>
		/// Determines if an Oid is referenced within the hierarchy.
		/// </summary>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Check if this is my Oid.
				if (this.OID == nOid)
					return true;

				// Check Comments
				if (_fieldComments != null)
				{
					// Each collection is checked by content first and then by its own OID.
					if (((ProxyArch.Interfaces.InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid))
						return true;

					// If not found, then check the collection object itself.  It may be a resource container (which is unlikely).
					if (((ProxyArch.Interfaces.IObject)_fieldComments).OID == nOid)
						return true;
				}

				// Check ExternalLinks
				if (_fieldExternalLinks != null)
				{
					if (((ProxyArch.Interfaces.InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
						return true;

					// If not found, then check the collection object itself.  It may be a resource container (which is unlikely).
					if (((ProxyArch.Interfaces.IObject)_fieldExternalLinks).OID == nOid)
						return true;
				}

				// Check Type
				if (_fieldType != null)
				{
					// Only an already-resolved type is searched; unlike InternalFindObjectDeep,
					// this check never loads the type from its coupler.
					if (((ProxyArch.Interfaces.InternalIObject)_fieldType).InternalIsReferencedInHierarchy(nOid))
						return true;

					// If not Found, check the object reference itself.
					if (((ProxyArch.Interfaces.IObject)_fieldType).OID == nOid)
						return true;
				}

				// Check for future placbd.
				if (OnInternalIsReferencedInHierarchy(nOid))
					return true;
				
				// False only after every field and the subtype hook report no match.
				return false;
			}
			catch (Exception ex)
			{
				Logger.DoLog("Printer.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);
				throw;
			}
		}
		#endregion


		#region Process Notifications

		/// <summary>
		/// Processes Create notification messages.
		/// </summary>
		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// The association id picks the collection that owns the new sub-object; unknown ids go
			// to the custom hook.
			switch ((AssociationId)notificationCreate.AID_Int)
			{
				case AssociationId.Printer_m_spComments:
				{
					// Assumes LoadData has built the collection; before the first load the field
					// is null.
					_fieldComments.ProcessCreateNotification(notificationCreate);
					break;
				}
				case AssociationId.Printer_m_spExternalLinks:
				{
					_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
					break;
				}
				default:
				{					
					OnCustomProcessCreateNotification(notificationCreate);
					break;
				}
			}
		}

		/// <summary>
		/// Processes Delete notification messages.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// Tries comments, then links, then the custom hook, stopping at the first that reports
			// it handled the deletion; also requires both collections to exist.
			if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
			if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		
		/// <summary>
		/// Processes Update notification messages.
		/// </summary>
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Packets are applied in order, each with its own version number, so one notification
			// can change several properties.
			foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				// Incoming version number.
				int iVersion = packet.Version;

				switch ((PropertyId)packet.PropertyId_Int)
				{
					case PropertyId.Printer_IPName:
					{
						// SetVersionAndUpdate receives the incoming version and a ref to the
						// field, so the field is written in place without going through the
						// setter, its server call or its rollback entry.
						this.SetVersionAndUpdate<System.String>(PropertyId.Printer_IPName, iVersion, ref _fieldIPName, (System.String)packet.NewValue);
						break;
					}
					case PropertyId.Printer_IPAddress:
					{
						this.SetVersionAndUpdate<System.Int32>(PropertyId.Printer_IPAddress, iVersion, ref _fieldIPAddress, (System.Int32)packet.NewValue);
						break;
					}
					case PropertyId.Printer_PrinterRecipeDownload:
					{
						this.SetVersionAndUpdate<System.Boolean>(PropertyId.Printer_PrinterRecipeDownload, iVersion, ref _fieldPrinterRecipeDownload, (System.Boolean)packet.NewValue);
						break;
					}
					case PropertyId.Printer_RecipeDownload:
					{
						// This is the only runtime path, besides LoadData, that changes
						// RecipeDownload.
						this.SetVersionAndUpdate<System.Boolean>(PropertyId.Printer_RecipeDownload, iVersion, ref _fieldRecipeDownload, (System.Boolean)packet.NewValue);
						break;
					}
					case PropertyId.Printer_SoftwareVersion:
					{
						this.SetVersionAndUpdate<System.String>(PropertyId.Printer_SoftwareVersion, iVersion, ref _fieldSoftwareVersion, (System.String)packet.NewValue);
						break;
					}
					case PropertyId.Printer_TypeRef:
					{
						// The type update carries an OID as an int; the reference variant receives
						// both the cached instance and the coupler so it can keep them in step.
						this.SetVersionAndUpdateReference<Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.PrinterType>(PropertyId.Printer_TypeRef, iVersion, ref _fieldType, _fieldTypeId, (System.Int32)packet.NewValue);
						break;
					}
					default:
					{
						// Property ids not handled here, including ones for the collections, go to
						// the custom hook.
						OnCustomProcessUpdateNotification(packet);
						break;
					}
				} // switch
			} // foreach
		} // ProcessUpdateNotification


		#endregion
	}
}
