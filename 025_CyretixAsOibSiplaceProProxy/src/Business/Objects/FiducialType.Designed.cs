/*
 * Keeps a client-side copy of one server fiducial-type object and sends each change to the server
 * through a channel fetched from SessionManager. Constructors either create a server object in a
 * given or temporary folder, or load one by OID, path or received data, and all of them end in
 * LoadData, which fills the fields and collection proxies and caches the object in the session.
 * Setters, collection events and blob methods call the server inside a TransactionScope and a
 * retry loop, then update the local field and hand the old value to RollbackManager, which
 * IUndo.Undo later swaps back.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Net.Sockets;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using ProxyBizTypes = Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	#region Class FiducialType

	/// <summary>
	/// This class represents the public interface of the proxy object FiducialType.
	/// </summary>
	[Serializable]
	[SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
	public sealed class FiducialType : ServerObjectBase, IDeserializationCallback, Architecture.Interfaces.IProxy, Architecture.Interfaces.IUndo
	{
		#region Fields
		/// <summary>
		/// Starts as Undefined. LoadData fills it by casting the server's integer, and the setter,
		/// update notifications and Undo also write it.
		/// </summary>
		private Business.Types.ResourceIDs _fieldBaseTypeID = ProxyBizTypes.ResourceIDs.Undefined;
		/// <summary>
		/// Aggregated child proxy. When incoming data has the same OID and object type, LoadData
		/// reloads this instance in place, so callers that hold it still see current values.
		/// Otherwise it is replaced.
		/// </summary>
		private FiducialDIPF _fieldFiducialDIPF;
		/// <summary>
		/// Created once, in the first LoadData, and kept through later loads, so the change
		/// handlers wired there stay attached. The create and delete notification handlers
		/// dereference it without a null check, so LoadData must run before any notification
		/// arrives.
		/// </summary>
		private DictionaryProxy<int, string> _fieldComments;
		/// <summary>
		/// Holds false until LoadData copies the server value. After that, only the setter, update
		/// notifications and Undo change it.
		/// </summary>
		private bool _fieldSuppressLimitCheck = false;
		/// <summary>
		/// Like the comments dictionary, this is built in the first LoadData and only synchronised
		/// afterwards. Keeping the instance preserves its five change-event subscriptions and any
		/// references held by callers.
		/// </summary>
		private ListProxy<ExternalLink> _fieldExternalLinks;
		/// <summary>
		/// Local copy of the server's MCNumber. The setter writes it only after the server call has
		/// succeeded.
		/// </summary>
		private int _fieldMCNumber = 0;
		/// <summary>
		/// Starts as Undefined. LoadData, notifications and Undo store the enum by casting the
		/// server's integer value.
		/// </summary>
		private ProxyBizTypes.FIDDIPFType _fieldFIDDIPFType = ProxyBizTypes.FIDDIPFType.Undefined;
		#endregion Fields
		#region Constructor

		/// <summary>
		/// Constructor.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FiducialType()
		{
			// The whole create, including any retries, runs in one TransactionScope that is
			// committed only after the loop. An exception that escapes the loop leaves the using
			// block without Commit.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				// The loop exits on success through break or on a rethrown exception. Only
				// ForceCheckAlive and HandleCommunicationError get this counter by ref, so only
				// they can advance it. For example, with MaxNumberOfRetryAttempts = 3, the loop
				// makes at most three passes unless those helpers reset the counter.
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// The server is called only if the service is believed alive or the
						// session is still initialising. Otherwise this pass just lets
						// ForceCheckAlive probe the connection and adjust the attempt count, and
						// the next pass tries again.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{

							// No folder is supplied, so the session's temporary folder for
							// FiducialType objects provides the parent OID that the server needs.
							int nNewFolderOid = SessionInstance.GetTempFolder(ObjectServerType.FiducialType).OID;

							// The server creates the object and returns its data. LoadData copies
							// that data into this proxy and registers the proxy in the session
							// cache under the new OID.
							LoadData(GetChannel().CreateFromFolder(nNewFolderOid));	
							// A successful call marks the service alive, so the next call on this
							// session skips the liveness probe.
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
					{
						// try to create a new channel
						// if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
					}
					catch (SocketException sEx)
					{
						// Socket failures are handled exactly like communication failures. They
						// count as a retryable attempt instead of ending the constructor.
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
					}
					catch (Exception ex)
					{
						// Any other exception, such as a server fault or a null argument
						// dereference, is logged and rethrown at once. It is not retried.
						Logger.DoLog("FiducialType(): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Reached after a successful break. The transaction is committed only here, after
				// LoadData has filled the object.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Folder as input parameter
		/// </summary>
		/// <param name="folder"></param>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialTypeProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FiducialType(Folder folder)
		{
			// Same retry and transaction pattern as the parameterless overload, but the object is
			// created in the caller's folder.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				// Each pass either probes liveness or makes one create call. A break after success
				// is the only normal way out before the counter reaches the limit.
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// The liveness check is repeated on every pass, so a probe that succeeds
						// lets the next pass make the real call.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// folder.OID is read inside the try. A null folder therefore raises
							// NullReferenceException, which reaches the general catch, is logged
							// and rethrown, and is not retried.
							LoadData(GetChannel().CreateFromFolder(folder.OID));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
					{
						// try to create a new channel
						// if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
					}
					catch (SocketException sEx)
					{
						// Socket errors share the retry path of communication errors.
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
					}
					catch (Exception ex)
					{
						// Non-communication failures end the constructor after logging. Nothing is
						// committed.
						Logger.DoLog("FiducialType(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit runs after the loop has left through break on success.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Name and UserText as  Input Parameters.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialType(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FiducialType(string strName , string strUserText)
		{
			// Creates the object in the temporary folder with an initial name and user text,
			// inside one transaction.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Skips the server call while the service is marked dead outside
						// initialisation, and lets the helper decide how the attempt count
						// changes.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// The temporary folder is looked up again on every successful pass
							// rather than cached across attempts.
							int nNewFolderOid = SessionInstance.GetTempFolder(ObjectServerType.FiducialType).OID;

							// The name and user text are passed through unchanged. Any check on
							// them happens on the server, and a rejection comes back as an
							// exception that the general catch rethrows.
							LoadData(GetChannel().CreateFromFolderWithNameUserText(nNewFolderOid , strName , strUserText));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Treated like a communication error, so the loop may try again.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Logged with the overload's signature so failures can be told apart from
						// the other constructors.
						Logger.DoLog("FiducialType(string strName,string strUserText): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit after the loop; it is skipped when an exception is rethrown.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Name and UserText as  Input Parameters.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FiducialType(Folder folder , string strName , string strUserText)
		{
			// Combines an explicit folder with an initial name and user text, using the same
			// create-retry-commit sequence.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Uses the same liveness gate as every other server call in this class.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// A null folder fails here with NullReferenceException, which goes to
							// the general catch and is not retried.
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID , strName , strUserText));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Retryable, like CommunicationException.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Logs and rethrows; the using block then ends without Commit.
						Logger.DoLog("FiducialType(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Committed once, after the created data has been loaded.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Name as  Input Parameters.
		/// </summary>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use FiducialType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public FiducialType(Folder folder , string strName)
		{
			// Creates a named object in the given folder. No user text is sent.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Probes liveness instead of calling the server while the session
						// considers the service down.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// The server returns the created data, and LoadData turns it into this
							// proxy's state.
							LoadData(GetChannel().CreateFromFolderWithName(folder.OID , strName));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Handled by the shared communication-error path.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Any other exception ends construction after logging.
						Logger.DoLog("FiducialType(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit after a successful pass.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with session
		/// </summary>
		/// <param name="session">session object which contains all information about the adapter connection</param>
		public FiducialType(Session session)
			: base(session)
		{			
			// Unlike the obsolete overloads, this one hands the session to the base constructor
			// before SessionInstance is used. This is how it supports more than one adapter
			// connection.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// The same liveness gate, applied to the session passed in rather than a
						// default one.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// With no folder given, the new object goes into this session's
							// temporary folder for FiducialType.
							int nNewFolderOid = SessionInstance.GetTempFolder(ObjectServerType.FiducialType).OID;

							// Creates the object on the server and loads the returned data into
							// this proxy.
							LoadData(GetChannel().CreateFromFolder(nNewFolderOid));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Counted as a retryable failure.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Logged and rethrown; the object is left unloaded.
						Logger.DoLog("FiducialType(ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit only after the loop.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Folder and Session as Input Parameter
		/// </summary>
		/// <param name="folder">Folder object containing folder information.</param>
		/// <param name="session">session object containing session details.</param>
		public FiducialType(Folder folder, Session session)
			: base (session)
		{
			
			// Session-aware create in the caller's folder. Retries and transaction handling are
			// identical to the other constructors.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Liveness is checked before each attempt.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// folder must be non-null. Its OID becomes the parent of the new
							// server object.
							LoadData(GetChannel().CreateFromFolder(folder.OID));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Retry path for socket errors.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Non-communication errors are logged and rethrown.
						Logger.DoLog("FiducialType(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit after success.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Name, UserText and Session
		/// </summary>
		/// <param name="strName">Name of the FiducialType.</param>
		/// <param name="strUserText">UserText of the FiducialType.</param>
		/// <param name="session">Session of the Proxy.</param>
		public FiducialType(string strName , string strUserText, Session session)
			: base (session)
		{			
			// Session-aware create in the temporary folder, with an initial name and user text.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Probe the connection rather than call the server while it is marked
						// dead.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// The temporary folder is resolved through the session given to this
							// constructor.
							int nNewFolderOid = SessionInstance.GetTempFolder(ObjectServerType.FiducialType).OID;

							// The create and the alive flag are both on this line. The flag is set
							// only if LoadData returns without throwing.
							LoadData(GetChannel().CreateFromFolderWithNameUserText(nNewFolderOid , strName , strUserText));															SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Socket errors are retried like communication errors.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Any other failure stops construction after logging.
						Logger.DoLog("FiducialType(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit after the loop.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Folder, Name, UserText and Session as Input Parameters..
		/// </summary>
		/// <param name="folder">Folder object containg folder related information.</param>
		/// <param name="strName">Name of the FiducialType.</param>
		/// <param name="strUserText">UserText of the FiducialType.</param>
		/// <param name="session">Session object containg session related information.</param>
		public FiducialType(Folder folder , string strName , string strUserText, Session session)
			: base (session)
		{			
			// Session-aware create in an explicit folder, with a name and user text.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Same liveness gate as the other overloads.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// A null folder throws inside the try and is rethrown by the general
							// catch.
							LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID , strName , strUserText));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Retryable.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Logged with this overload's signature, then rethrown.
						Logger.DoLog("FiducialType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit only after a successful pass.
				proxyTrans.Commit();
			}
		}
		/// <summary>
		/// Constructor with Folder, Name and Session as Input Parameters.
		/// </summary>
		/// <param name="folder">Folder object which contains folder information.</param>
		/// <param name="strName">Name of the FiducialType.</param>
		/// <param name="session">Session of the Adapter.</param>
		public FiducialType(Folder folder , string strName, Session session)
			: base (session)
		{			
			// Session-aware create in an explicit folder with a name only.
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						// Liveness gate before each attempt.
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// Server create by folder OID and name, then load of the returned
							// data.
							LoadData(GetChannel().CreateFromFolderWithName(folder.OID , strName));	
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Handled by the shared retry helper.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Logged and rethrown.
						Logger.DoLog("FiducialType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}
				// Commit after the loop.
				proxyTrans.Commit();
			}
		}
		#endregion Constructor
		#region Internal Constructor

        /// <summary>
        /// Loads an existing object by OID. No TransactionScope is used, because nothing is changed
        /// on the server.
        /// </summary>
        internal FiducialType(int nOid, Session session)
			: base (session)
		{
			// Load carries its own retry loop and returns as soon as LoadData succeeds.
			Load(nOid);
		}
		/// <summary>
		/// Loads an existing object by path, with the same retry logic as loading by OID.
		/// </summary>
		internal FiducialType(string strPath, Session session)
			: base (session)
		{
			Load(strPath);
		}
		#region Constructor to be used by OM

		/// <summary>
		/// Wraps data already received from the server, so no server call is made here.
		/// </summary>
		internal FiducialType(Contracts.Data.Business.Objects.FiducialType data, Session session)
			: base (session)
		{
			LoadData(data);
		}
		/// <summary>
		/// The cast throws InvalidCastException if data is not actually a FiducialType, so callers
		/// must pass only matching data.
		/// </summary>
		internal FiducialType(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
			: base (session)
		{
			LoadData((Contracts.Data.Business.Objects.FiducialType)data);
		}
		#endregion
		#endregion Internal Constructor
		#region Load

		/// <summary>
		/// Retry-wrapped read by OID. It uses return instead of break because there is no
		/// transaction to commit after the loop.
		/// </summary>
		private void Load(int nOid)
		{
			int iRetryAttempt = 0;
			while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// While the service is marked down, each pass only probes it.
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
					}
					else
					{
						// LoadNi fetches the object's data and LoadData applies it, including
						// reuse of existing child proxies.
						LoadData(GetChannel().LoadNi(nOid));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException cEx)
                {
                    // try to create a new channel
                    // if it fails again we come here again but decide what to do
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                }
                catch (SocketException sEx)
                {
                    // Socket errors are retried.
                    ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                }
				catch (Exception ex)
				{
					// Other exceptions end the load after logging.
					Logger.DoLog("FiducialType.Load(int nOid): Got exception!", Logger.LogLevel.ERROR, ex);
					
					throw;
				}
			}
		}
		/// <summary>
		/// Same as Load(int) but looks the object up by path.
		/// </summary>
		private void Load(string strPath)
		{
			int iRetryAttempt = 0;
			while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					// Liveness gate before the fetch.
					if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
					}
					else
					{
						// The path is sent unchanged. The OID of the returned data is what this
						// proxy adopts.
						LoadData(GetChannel().LoadNi(strPath));
						SessionInstance.IsServiceAlive = true;
						return;
					}
				}
				catch (CommunicationException cEx)
                {
                    // try to create a new channel
                    // if it fails again we come here again but decide what to do
					ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                }
                catch (SocketException sEx)
                {
                    // Retryable socket error.
                    ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                }
				catch (Exception ex)
				{
					// Logged and rethrown.
					Logger.DoLog("FiducialType.Load(string strPath): Got exception!", Logger.LogLevel.ERROR, ex);
					
					throw;
				}
			}
		}
		#endregion Load
		#region LoadData

		/// <summary>
		/// Generic entry point used through the base type. Data of another type is ignored without
		/// an error, because the as-cast yields null.
		/// </summary>
		internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Contracts.Data.Business.Objects.FiducialType lData = data as Contracts.Data.Business.Objects.FiducialType;
			if (lData != null)
			{
				LoadData(lData);
			}
		}
		/// <summary>
		/// Central copy from server data into this proxy. Every constructor, Reload and
		/// LoadDataFromBase reach it. It runs under LockObject, so two concurrent loads cannot
		/// interleave their field writes.
		/// </summary>
		internal void LoadData(Contracts.Data.Business.Objects.FiducialType data)
		{
			lock (LockObject)
			{
				// data must be non-null; the OID read here would otherwise throw before the lock's
				// work starts.
				Logger.DoLog("Loading FiducialType with OID: {0}", data.OID);
				// A resource object that is already loaded is never reloaded. Reload and
				// LoadDataFromBase therefore leave such objects unchanged.
				if (IsLoaded == true)
					if (IsResourceObject == true)
						return;

				// Cleared for the duration of the load and set again at the end. If the load
				// throws part-way, the object stays marked as not loaded.
				IsLoaded = false;

				// Negative OIDs are replaced by their mapped OID when the session has a mapping.
				// For example, data.OID = -3 with MapOids[-3] = 1042 becomes 1042 before it is
				// used. An unmapped negative OID is kept as is.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				
				// The final OID is set before caching, so the object cache is keyed by the mapped
				// value rather than the temporary one.
				SetOid(data.OID); 
				SessionInstance.ObjectCache.AddNamedObject(OID, this);
				// The server sends enums as integers. The cast keeps any value, even one the enum
				// does not name.
				_fieldBaseTypeID = (ProxyBizTypes.ResourceIDs)data.BaseTypeID_Int;

				_fieldSuppressLimitCheck = data.SuppressLimitCheck;
				_fieldMCNumber = data.MCNumber;
				_fieldFIDDIPFType = (ProxyBizTypes.FIDDIPFType)data.FIDDIPFType_Int;
				// The base class loads its own part of the data after the scalar fields of this
				// class are set.
				base.LoadData(data);

				// A non-null DIPF from the server either refreshes the current child, when OID and
				// object type both match, or replaces it with a proxy from ObjectInstanceHelper,
				// which is parented to this object under the FiducialDIPF association.
				if (data.FiducialDIPF != null)
				{
					if (_fieldFiducialDIPF != null && _fieldFiducialDIPF.OID == data.FiducialDIPF.OID && (int)_fieldFiducialDIPF.ObjectType == data.FiducialDIPF.ObjectType_Int)
					{
						_fieldFiducialDIPF.LoadData(data.FiducialDIPF);
					}
					else
					{
						_fieldFiducialDIPF = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.FiducialDIPF,FiducialDIPF>(SessionInstance, data.FiducialDIPF, this, AssociationId.FiducialType_m_spFiducialDIPF, false);
			             	}
				}
				else
				{
					// The server reports no DIPF, so the local reference is dropped.
					_fieldFiducialDIPF = null;
				}

				// First load: build the dictionary proxy. Later loads take the else branch and
				// synchronise the existing one.
				if (_fieldComments == null)
				{
				   // A one-entry list holding false is handed to the dictionary proxy as its
				   // key-comparison setting.
				   List<bool> lstUseKeyComparision = new List<bool>();
				   lstUseKeyComparision.Add(false);
				   // Resource objects get a proxy with no association id and no change handlers,
				   // so editing their comments sends nothing to the server.
				   if (IsResourceObject)
				   {
					_fieldComments = new DictionaryProxy<int , string>(SessionInstance , this , false , lstUseKeyComparision);
				   }
				   else
				   {
					// For ordinary objects, the association id ties the dictionary to the comments
					// association. The three handlers below forward adds, removes and clears to
					// the server.
					_fieldComments = new DictionaryProxy<int , string>(SessionInstance , this , AssociationId.FiducialType_m_spComments , false , lstUseKeyComparision);
		    			_fieldComments.DictionaryAdding += new DictionaryChangeEvent(OnCommentsAdding);
		    			_fieldComments.DictionaryRemoving += new DictionaryChangeEvent(OnCommentsRemoving);
		    			_fieldComments.DictionaryClearing += new DictionaryChangeEvent(OnCommentsClearing);
				   
				   }
					// Comments_CR maps each comment key to a pair of record OID and text. For
					// example, 5 → (901, "text") adds key 5 with value "text", tracked under
					// record OID 901.
					if (data.Comments_CR != null)
					{
						foreach (KeyValuePair<int , KeyValuePair<int , string>> item in data.Comments_CR)
						{
							int key = item.Key;
							int keyOid = key;
							string newValue = item.Value.Value;
							int valueOid = item.Value.Key;
							string value = newValue;
							_fieldComments.AddInternal(keyOid, value, valueOid);
						}
					}
				}
				else
				{
					if (data.Comments_CR != null)
					{
						// The keys returned here are deleted after the loop. A key that is
						// re-added in the loop is first taken out of this list, so the final pass
						// does not remove its new entry.
						List<int> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string , int , string , int>(ref _fieldComments, data.Comments_CR);

						
						foreach (KeyValuePair<int , KeyValuePair<int , string>> kvp in data.Comments_CR)
						{
							int key = kvp.Key;
							int keyOid = key;
							string newValue = kvp.Value.Value;
							int valueOid = kvp.Value.Key;
							string value = newValue;
							// An entry whose key and record OID both match is left untouched.
							// Otherwise any entry with the same key is replaced. For example,
							// local 5 → 900 and incoming 5 → 901 removes the local entry and adds
							// key 5 with OID 901.
							if (!_fieldComments.ContainsCollectionRecord(keyOid, valueOid))
							{
								if (_fieldComments.ContainsKey(keyOid))
								{
									_fieldComments.RemoveInternal(keyOid);
									keysToBeRemoved.Remove(keyOid);
								}
								_fieldComments.AddInternal(keyOid, value, valueOid);
							}
						}
						// Keys that are still listed, meaning local entries that are absent from
						// the server data, are removed without raising server events.
						foreach (int key in keysToBeRemoved)
						{
							_fieldComments.RemoveInternal(key);
						}
					}
					else
					{
						// A null comment set from the server empties the local dictionary through
						// the internal path, so no server call is made.
						_fieldComments.ClearInternal();
					}
				}
				// First load of the link list. Resource objects get a list without an association
				// id or change handlers.
				if (_fieldExternalLinks == null)
				{
				   if (IsResourceObject)
				   {
					_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance , this , false , false);
				   }
				   else
				   {
					// Ordinary objects subscribe to all five list events so that add, remove,
					// clear, swap and move are mirrored on the server.
					_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance , this , AssociationId.FiducialType_m_spExternalLinks , false , false);
						_fieldExternalLinks.ListAdding += new ListChangeEvent(OnExternalLinksAdding);
						_fieldExternalLinks.ListRemoving += new ListChangeEvent(OnExternalLinksRemoving);
						_fieldExternalLinks.ListClearing += new ListChangeEvent(OnExternalLinksClearing);
						_fieldExternalLinks.ListSwapping += new ListChangeEvent(OnExternalLinksSwapping);
						_fieldExternalLinks.ListMoving += new ListChangeEvent(OnExternalLinksMoving);
				   
				   }
					if (data.ExternalLinks != null)
					{
						// Each link is obtained through ObjectInstanceHelper, parented to the
						// list, and appended. The -1 passed with each item matches the call
						// pattern of the later sync.
						foreach (Contracts.Data.Business.Objects.ExternalLink newData in data.ExternalLinks)
						{
							ExternalLink obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink,ExternalLink>(SessionInstance, newData, _fieldExternalLinks, AssociationId.FiducialType_m_spExternalLinks, false);
							_fieldExternalLinks.AddInternal(obj, -1);
						}
					}
				}
				else
				{
					if (data.ExternalLinks != null)
					{
						// Maps source positions to existing proxies that can be reused. Those
						// proxies are reloaded in place, and every other position gets a proxy
						// from ObjectInstanceHelper.
						Dictionary<int,ExternalLink> indexsToBeUpdated = CollectionHelper.GetNewIndexesAndObjects<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
						// Built in server order, so SyncInternal receives the list exactly as the
						// server holds it.
						List<ExternalLink> lstOfObjectsInSource = new List<ExternalLink>(data.ExternalLinks.Count);
						int nIndexCounter = 0;
						foreach (Contracts.Data.Business.Objects.ExternalLink newData in data.ExternalLinks)
						{
							ExternalLink obj = null;
							if (indexsToBeUpdated.ContainsKey (nIndexCounter))
							{
								obj = indexsToBeUpdated[nIndexCounter];
								obj.LoadData(newData);
							}
							else
							{
								obj = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink,ExternalLink>(SessionInstance, newData, _fieldExternalLinks, AssociationId.FiducialType_m_spExternalLinks, false);
							}
							lstOfObjectsInSource.Add(obj);
							nIndexCounter++;
						}
						// Brings the local list into line with the rebuilt list, using the
						// internal path that raises no server events.
						_fieldExternalLinks.SyncInternal(lstOfObjectsInSource);
					}
					else
					{
						// A null link list from the server clears the local list without server
						// calls.
						_fieldExternalLinks.ClearInternal();
					}
				}
				// Sets the object type, runs the completion hook with the raw data, and only then
				// marks the object loaded.
				UpdateObjectType(ObjectType.FiducialType);
				OnLoadDataComplete(data);
				IsLoaded = true;
			}
		}
		#endregion LoadData

        #region Reload
        /// <summary>
        /// Refetches this object by its current OID and reapplies the data. Resource objects that
        /// are already loaded stay unchanged, because LoadData returns early for them.
        /// </summary>
        public override void Reload()
        {
            int iRetryAttempt = 0;
            while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // The retry logic is the same as Load, but without a transaction, since the
                    // read changes nothing on the server.
                    if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
                    }
                    else
                    {
                        // The fetch uses the OID already held by this proxy. Any OID mapping
                        // applied during an earlier load is therefore what gets sent.
                        Contracts.Data.Business.Objects.FiducialType lData = GetChannel().LoadNi(OID);
                        LoadData(lData);
                        SessionInstance.IsServiceAlive = true;
                        return;
                    }
                }
                catch (CommunicationException cEx)
                {
                    // try to create a new channel
                    // if it fails again we come here again but decide what to do
                    ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                }
                catch (SocketException sEx)
                {
                    // Socket errors are retried.
                    ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Other failures are logged and rethrown, and the existing state is kept as it
                    // was.
                    Logger.DoLog("FiducialType.Reload(): Got exception!", Logger.LogLevel.ERROR, ex);

                    throw;
                }
            }
        }
        #endregion Reload
        #region Collection Change Event Delegates

        /// <summary>
        /// Called by the comments dictionary when an entry is added. The key and value are cast
        /// from the event arguments, and the server's return value goes back to the dictionary.
        /// This handler has no retry loop, so communication errors propagate to the caller.
        /// </summary>
        int OnCommentsAdding
		(
			object sender,
			Architecture.Collections.DictionaryChangeArgs args
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				nRetVal = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
				
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		/// <summary>
		/// Forwards a removal by key to the server in its own transaction. It returns -1 whatever
		/// the server does.
		/// </summary>
		int OnCommentsRemoving
		(
			object sender,
			Architecture.Collections.DictionaryChangeArgs args 
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				
				GetChannel().CommentsRemove(OID,(int)args.Key);
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		/// <summary>
		/// Clears all comments of this object on the server. It returns -1.
		/// </summary>
		int OnCommentsClearing
		(
			object sender,
			Architecture.Collections.DictionaryChangeArgs args 
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				
				GetChannel().CommentsClear(OID);
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		/// <summary>
		/// Checks that the added link belongs to this session before sending its OID to the server.
		/// args.Item must be an ExternalLink, or the cast throws.
		/// </summary>
		int OnExternalLinksAdding
		(
			object sender,
			Architecture.Collections.ListChangeArgs args
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				ValidateObjectSessionInstances(args.Item);
				GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		/// <summary>
		/// The server is told the item's position, taken from ExternalLinks.IndexOf at the time of
		/// the event, rather than its OID. An item that is not in the list produces -1.
		/// </summary>
		int OnExternalLinksRemoving
		(
			object sender,
			Architecture.Collections.ListChangeArgs args
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				
				GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		/// <summary>
		/// Clears the server-side link list for this object in one transaction.
		/// </summary>
		int OnExternalLinksClearing
		(
			object sender,
			Architecture.Collections.ListChangeArgs args
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				
				GetChannel().ExternalLinksClear(OID);
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		/// <summary>
		/// Value1 and Value2 from the event are sent to the server unchanged as the two positions
		/// to swap.
		/// </summary>
		int OnExternalLinksSwapping
		(
			object sender,
			Architecture.Collections.ListChangeArgs args
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				
				GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		/// <summary>
		/// Value1 and Value2 from the event are passed unchanged to the server's move call.
		/// </summary>
		int OnExternalLinksMoving
		(
			object sender,
			Architecture.Collections.ListChangeArgs args
		)
		{
			int nRetVal = -1;
			using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
			{
				
				GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
				proxyTrans.Commit();
			}
			return nRetVal;
		}
		#endregion Collection Change Event Delegates
		#region Properties

		/// <summary>
		/// Gets or sets the comment, stored as the user text of the identity.
		/// </summary>
		public string Comment
		{
			get
			{
				// There is no separate field. The value comes from Identity.UserText, so it
				// changes whenever Identity is reloaded, for example after MCNumber is set.
				return Identity.UserText;
			}
			set
			{
				Identity.UserText = value;
			}
		}
		/// <summary>
		/// Access property BaseTypeID.
		/// </summary>
		[DefaultValue(ProxyBizTypes.ResourceIDs.Undefined)]
		[Architecture.Attributes.Documentation("BaseTypeID")]
		[Model(true)]
		public Business.Types.ResourceIDs BaseTypeID
		{
			get
			{
				return _fieldBaseTypeID;
			}
			set
			{
				// Resource objects accept no changes: the set is logged as a warning and ignored,
				// and no exception is thrown.
				if (IsResourceObject == true)
				{
					Logger.DoLog("FiducialType.BaseTypeID: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARN);
                    return;
				}
				
				// Setting the current value makes no server call and records no rollback entry.
				if (_fieldBaseTypeID == value)
				{
					return;
				}
				// The server call and the rollback record share this transaction, which is
				// committed after the loop.
				using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
				{
					int iRetryAttempt = 0;
					while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							}
							else
							{
								// The server is updated first. Only if that succeeds is the old
								// value handed to RollbackManager and the field overwritten, so a
								// failed call leaves both unchanged. Recording must happen before
								// the assignment, or the old value would be lost.
								GetChannel().set_BaseTypeID_Int(OID, (int)value);
								RollbackManager.Set(_fieldBaseTypeID, PropertyId.FiducialType_BaseTypeID, this);
								_fieldBaseTypeID = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cEx)
						{
							// try to create a new channel
							// if it fails again we come here again but decide what to do
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
						}
						catch (SocketException sEx)
						{
							// Retry path for socket failures during the set.
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
						}
						catch (Exception ex)
						{
							// Logged and rethrown, with the field still holding its old value.
							Logger.DoLog("FiducialType:ProxyBizTypes.ResourceIDs BaseTypeID: Got exception!", Logger.LogLevel.ERROR, ex);
							
							throw;
						}
					}
					// Commit after a successful pass.
					proxyTrans.Commit();
				}
			}
		}
		/// <summary>
		/// Access property FiducialDIPF.
		/// </summary>
		[Architecture.Attributes.Documentation("Geometrical definition of the fiducial.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[PropertyStereoType(PropertyType.Aggregate)]
		public FiducialDIPF FiducialDIPF
		{
			get
			{
				return _fieldFiducialDIPF;
			}
			set
			{
				// Same resource-object guard as the other setters.
				if (IsResourceObject == true)
				{
					Logger.DoLog("FiducialType.FiducialDIPF: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARN);
                    return;
				}
				
				// Skips the server when the value is unchanged according to Equals, or when both
				// the old and new values are null.
				if ((_fieldFiducialDIPF != null && _fieldFiducialDIPF.Equals(value)) || (_fieldFiducialDIPF == null && value == null))
				{
 					return;
				}
				// The new child must belong to this session. This runs before any server call.
				ValidateObjectSessionInstances(value);
				using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
				{
					int iRetryAttempt = 0;
					while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							}
							else
							{
								// Assigning a child sends its OID, records the old child for
								// rollback, and then makes this object the child's parent and adds
								// the child to the sub-object cache.
								if (value != null)
								{
									GetChannel().set_FiducialDIPF(OID, value.OID);
									RollbackManager.Set(_fieldFiducialDIPF, PropertyId.FiducialType_FiducialDIPF, this);
									_fieldFiducialDIPF = value;
									_fieldFiducialDIPF.SetParent(this, false);
									_fieldFiducialDIPF.AddToServerObjectSubObjectCache(this);
								}
								else
								{
									// Clearing sends null, records the old child, and detaches it
									// from the named server parent, if there is one, before
									// dropping the reference.
									GetChannel().set_FiducialDIPF(OID, null);
									RollbackManager.Set(_fieldFiducialDIPF, PropertyId.FiducialType_FiducialDIPF, this);
									if (ServerParentNamed != null)
									{
										ServerParentNamed.RemoveSubObject(_fieldFiducialDIPF);
									}
									_fieldFiducialDIPF = null;
								}
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cEx)
						{
							// try to create a new channel
							// if it fails again we come here again but decide what to do
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
						}
						catch (SocketException sEx)
						{
							// Socket errors are retried like communication errors.
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
						}
						catch (Exception ex)
						{
							// Logged and rethrown; the child reference has not changed.
							Logger.DoLog("FiducialType:ProxyBiz.FiducialDIPF FiducialDIPF: Got exception!", Logger.LogLevel.ERROR, ex);
							
							throw;
						}
					}
					// Commit after success.
					proxyTrans.Commit();
				}
			}
		}
		/// <summary>
		/// Access property Comments.
		/// </summary>
		[Architecture.Attributes.Documentation("Collection of comments for the FiducialType.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
		[CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
		[PropertyStereoType(PropertyType.Collection)]
		public DictionaryProxy<int , string> Comments
		{
			get
			{
				// Null until the first LoadData. There is no setter, so contents are changed
				// through the dictionary, whose events reach the server.
				return _fieldComments;
			}
		}
		/// <summary>
		/// Access property SuppressLimitCheck.
		/// </summary>
		[DefaultValue(false)]
		[Architecture.Attributes.Documentation("If activated, 603 stations and greater will suppress limit checks on the fiducial.")]
		[Model(true)]
		[PropertyStereoType(PropertyType.Primitive)]
		public bool SuppressLimitCheck
		{
			get
			{
				return _fieldSuppressLimitCheck;
			}
			set
			{
				// Resource objects ignore the set, with a warning.
				if (IsResourceObject == true)
				{
					Logger.DoLog("FiducialType.SuppressLimitCheck: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARN);
                    return;
				}
				
				// An unchanged value makes no server call.
				if (_fieldSuppressLimitCheck == value)
				{
					return;
				}
				using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
				{
					int iRetryAttempt = 0;
					while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							}
							else
							{
								// Server first, then rollback record, then the field. The same
								// order as BaseTypeID, so a failure leaves the local value
								// unchanged.
								GetChannel().set_SuppressLimitCheck(OID, value);
								RollbackManager.Set(_fieldSuppressLimitCheck, PropertyId.FiducialType_SuppressLimitCheck, this);
								_fieldSuppressLimitCheck = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cEx)
						{
							// try to create a new channel
							// if it fails again we come here again but decide what to do
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
						}
						catch (SocketException sEx)
						{
							// Retryable socket error.
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
						}
						catch (Exception ex)
						{
							// Logged and rethrown.
							Logger.DoLog("FiducialType:bool SuppressLimitCheck: Got exception!", Logger.LogLevel.ERROR, ex);
							
							throw;
						}
					}
					// Commit after the loop.
					proxyTrans.Commit();
				}
			}
		}
		/// <summary>
		/// Access property ExternalLinks.
		/// </summary>
		[Architecture.Attributes.Documentation("Collection which contains references to external documents.")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Model(true)]
		[CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		[PropertyStereoType(PropertyType.Collection)]
		public ListProxy<ExternalLink> ExternalLinks
		{
			get
			{
				// Null until the first LoadData. Edits go through the list, whose events forward
				// them to the server.
				return _fieldExternalLinks;
			}
		}
		/// <summary>
		/// Access property IsCustomObject.
		/// </summary>
		[Model (false)]
		public bool IsCustomObject
		{
			get
			{
				// Not cached: every read asks the server. There is no transaction, because nothing
				// is changed.
				bool bRetVal = false;
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// A successful read is what marks the service alive again.
							bRetVal = GetChannel().get_IsCustomObject(OID);
							
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
					{
						// try to create a new channel
						// if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
					}
					catch (SocketException sEx)
					{
						// Socket errors during the read are retried.
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
					}
					catch (Exception ex)
					{
						// Other failures are logged and rethrown to the reader of the property.
						Logger.DoLog("FiducialType:bool IsCustomObject: Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}		
				return bRetVal;
			}
		}
		/// <summary>
		/// Access property BaseResourceObjectId.
		/// </summary>
		[Model (false)]
		public Business.Types.ResourceIDs BaseResourceObjectId
		{
			get
			{
				// Like IsCustomObject, this is read from the server on each access, and the
				// integer returned is cast to ResourceIDs.
				Business.Types.ResourceIDs proxyBizEnum = Business.Types.ResourceIDs.Undefined;
				int iRetryAttempt = 0;
				while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
				{
					try
					{
						if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
						{
							ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
						}
						else
						{
							// The value is stored only when the call succeeds. Until then the
							// local variable holds Undefined.
							proxyBizEnum = (ProxyBizTypes.ResourceIDs)GetChannel().get_BaseResourceObjectId_Int(OID);
							SessionInstance.IsServiceAlive = true;
							break;
						}
					}
					catch (CommunicationException cEx)
                    {
                        // try to create a new channel
                        // if it fails again we come here again but decide what to do
						ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
                    }
                    catch (SocketException sEx)
                    {
                        // Retryable socket error.
                        ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
                    }
					catch (Exception ex)
					{
						// Logged and rethrown.
						Logger.DoLog("FiducialType:ProxyBizTypes.ResourceIDs BaseResourceObjectId: Got exception!", Logger.LogLevel.ERROR, ex);
						
						throw;
					}
				}		
				return proxyBizEnum;
			}
		}
		/// <summary>
		/// Access property MCNumber.
		/// </summary>
		[RangeValue(0,255)]
		[DefaultValue(0)]
		[Architecture.Attributes.Documentation("Assign the fiducial number/name (for MC-compatibility). Extended property which automatically creates the Alias as well.")]
		[Model(true)]
		public int MCNumber
		{
			get
			{
				return _fieldMCNumber;
			}
			set
			{
				// Resource objects ignore the set, with a warning.
				if (IsResourceObject == true)
				{
					Logger.DoLog("FiducialType.MCNumber: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARN);
                    return;
				}
				
				// An unchanged value makes no server call and does not reload Identity.
				if (_fieldMCNumber == value)
				{
					return;
				}
				using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
				{
					int iRetryAttempt = 0;
					while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							}
							else
							{
								// The value goes to the server unchanged. The 0 to 255 range in
								// the attribute is not checked by the setter itself.
								GetChannel().set_MCNumber(OID, value);
								RollbackManager.Set(_fieldMCNumber, PropertyId.FiducialType_MCNumber, this);
								_fieldMCNumber = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cEx)
						{
							// try to create a new channel
							// if it fails again we come here again but decide what to do
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
						}
						catch (SocketException sEx)
						{
							// Socket errors are retried.
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
						}
						catch (Exception ex)
						{
							// Logged and rethrown.
							Logger.DoLog("FiducialType:int MCNumber: Got exception!", Logger.LogLevel.ERROR, ex);
							
							throw;
						}
					}
					proxyTrans.Commit();
				}
				// Runs after the commit. It reloads Identity so that local identity data, such as
				// the name and user text, reflects whatever the server derived from the new
				// number.
				OnBusinessRuleCheckSetMCNumber();
			}
		}
		/// <summary>
		/// Access property FIDDIPFType.
		/// </summary>
		[DefaultValue(ProxyBizTypes.FIDDIPFType.Undefined)]
		[Architecture.Attributes.Documentation("Enumeration that defines a DIPFType used by the SIPLACE Vision System.")]
		[Model(true)]
		public ProxyBizTypes.FIDDIPFType FIDDIPFType
		{
			get
			{
				return _fieldFIDDIPFType;
			}
			set
			{
				// Resource objects ignore the set, with a warning.
				if (IsResourceObject == true)
				{
					Logger.DoLog("FiducialType.FIDDIPFType: Calling setter on a Resource object will just return. Please adjust the client code to check if IsResourceObject before making calls.", Logger.LogLevel.WARN);
                    return;
				}
				
				// An unchanged value makes no server call.
				if (_fieldFIDDIPFType == value)
				{
					return;
				}
				using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
				{
					int iRetryAttempt = 0;
					while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							}
							else
							{
								// The enum is sent as an integer. The server call comes first,
								// then the rollback record and the field update.
								GetChannel().set_FIDDIPFType_Int(OID, (int)value);
								RollbackManager.Set(_fieldFIDDIPFType, PropertyId.FiducialType_FIDDIPFType, this);
								_fieldFIDDIPFType = value;
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cEx)
						{
							// try to create a new channel
							// if it fails again we come here again but decide what to do
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
						}
						catch (SocketException sEx)
						{
							// Retryable socket error.
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
						}
						catch (Exception ex)
						{
							// Logged and rethrown.
							Logger.DoLog("FiducialType:ProxyBizTypes.FIDDIPFType FIDDIPFType: Got exception!", Logger.LogLevel.ERROR, ex);
							
							throw;
						}
					}
					// Commit after the loop.
					proxyTrans.Commit();
				}
			}
		}
		#endregion Properties
		#region Methods

		/// <summary>
		/// Method GetCameraTypesAndBlobs.
		/// </summary>
		public  Dictionary<KeyValuePair<CameraType,Business.Types.BlobVisionType>, CameraBlob> GetCameraTypesAndBlobs()
		{
			// Converts the server's map into proxy objects. Camera types come from the
			// static-object helper, the integer becomes BlobVisionType, and blobs become
			// non-server children of this object. There is no retry loop, so connection errors
			// reach the caller.
			Dictionary<KeyValuePair<CameraType,Business.Types.BlobVisionType>, CameraBlob> lRetVal = new Dictionary<KeyValuePair<CameraType,Business.Types.BlobVisionType>, CameraBlob>();
			Dictionary<KeyValuePair<Contracts.Data.Business.Objects.CameraType, int>, Contracts.Data.Business.Objects.CameraBlob> lData = GetChannel().GetCameraTypesAndBlobs_Int(OID);
			foreach (KeyValuePair<KeyValuePair<Contracts.Data.Business.Objects.CameraType, int>, Contracts.Data.Business.Objects.CameraBlob> item in lData)
			{
				CameraType lObjCameraType = ObjectInstanceHelper.GetOrCreateStatic<Contracts.Data.Business.Objects.CameraType, CameraType>(SessionInstance, item.Key.Key);
				
				Business.Types.BlobVisionType lObjType = (Business.Types.BlobVisionType)item.Key.Value;
				CameraBlob lObjCameraBlob = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.CameraBlob, CameraBlob>(SessionInstance, item.Value, this, false);
				// Pairs whose camera type or blob could not be resolved are skipped. Two entries
				// that produce the same camera type and vision type would make Add throw
				// ArgumentException.
				if (lObjCameraType != null && lObjCameraBlob != null)
				        lRetVal.Add(new KeyValuePair<CameraType, Business.Types.BlobVisionType>(lObjCameraType, lObjType), lObjCameraBlob);
			}
			return lRetVal;
		}
		/// <summary>
		/// Method PutCameraBlob.
		/// </summary>
		public  void PutCameraBlob(CameraBlob pCameraBlob, CameraType pCameraType, Business.Types.BlobVisionType nType)
		{
			try
			{
				// Null arguments become null OIDs instead of throwing, so the server decides what
				// a missing blob or camera type means.
				int? lCameraBlobOid = (pCameraBlob != null) ? pCameraBlob.OID : (int?)null;
				int? lCameraTypeOid = (pCameraType != null) ? pCameraType.OID : (int?)null;
				// The vision type is sent as its integer value.
				int bytenType = (int)nType;
				using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
				{
					int iRetryAttempt = 0;
					while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						// Only communication and socket errors are caught inside the loop.
						// Anything else leaves the loop and is logged by the outer catch, which
						// ends the using block without Commit.
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							}
							else
							{
								// One server call per successful pass. No local state changes
								// here, and no rollback record is written.
								GetChannel().PutCameraBlob_Int(OID, lCameraBlobOid, lCameraTypeOid, bytenType);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cEx)
						{
							// try to create a new channel
							// if it fails again we come here again but decide what to do
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
						}
						catch (SocketException sEx)
						{
							// Retryable socket error.
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
						}
					}
					// Commit, then the post-call hook, which currently does nothing.
					proxyTrans.Commit();
				}
				OnPutCameraBlob_IntBusinessRuleCheck(pCameraBlob, pCameraType, nType);
			}
			catch (Exception ex)
			{
				// One log and rethrow covers both argument preparation and the server call.
				Logger.DoLog("FiducialType.PutCameraBlob_Int(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		/// <summary>
		/// Method RemoveCameraBlob.
		/// </summary>
		public  void RemoveCameraBlob(CameraType pCameraType, Business.Types.BlobVisionType nType)
		{
			try
			{
				// A null camera type is sent as a null OID.
				int? lCameraTypeOid = (pCameraType != null) ? pCameraType.OID : (int?)null;
				int bytenType = (int)nType;
				using (TransactionScope proxyTrans = new TransactionScope(SessionInstance))
				{
					int iRetryAttempt = 0;
					while (iRetryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
					{
						try
						{
							if (SessionInstance.IsServiceAlive == false && SessionInstance.IsInitializing == false)
							{
								ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref iRetryAttempt);
							}
							else
							{
								// Removes the blob for this camera type and vision type on the
								// server. No local cache is touched.
								GetChannel().RemoveCameraBlob_Int(OID, lCameraTypeOid, bytenType);
								SessionInstance.IsServiceAlive = true;
								break;
							}
						}
						catch (CommunicationException cEx)
						{
							// try to create a new channel
							// if it fails again we come here again but decide what to do
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, cEx, SessionInstance);
						}
						catch (SocketException sEx)
						{
							// Retryable socket error.
							ReliableChannelHelper.HandleCommunicationError(ref iRetryAttempt, sEx, SessionInstance);
						}
					}
					proxyTrans.Commit();
				}
				// Post-call hook, called only after the commit.
				OnRemoveCameraBlob_IntBusinessRuleCheck(pCameraType, nType);
			}
			catch (Exception ex)
			{
				// Logged and rethrown.
				Logger.DoLog("FiducialType.RemoveCameraBlob_Int(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		#endregion Methods
		#region Business Rules

		/// <summary>
		/// Empty hook, called after PutCameraBlob commits.
		/// </summary>
		private void OnPutCameraBlob_IntBusinessRuleCheck(CameraBlob pCameraBlob, CameraType pCameraType, Business.Types.BlobVisionType nType)
		{
		}
		/// <summary>
		/// Empty hook, called after RemoveCameraBlob commits.
		/// </summary>
		private void OnRemoveCameraBlob_IntBusinessRuleCheck(CameraType pCameraType, Business.Types.BlobVisionType nType)
		{
		}
		private void OnBusinessRuleCheckSetMCNumber()
		{
			// Refreshes the identity from the server, so that identity data changed by the server
			// as a side effect of MCNumber becomes visible.
			Identity.Reload();
		}
		#endregion Business Rules
		#region IDeserializationCallback

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// After deserialisation, the object attaches to the session set up for
			// deserialisation. Resource objects are then added back to that session's static cache
			// under their OID.
			SetSessionInstance(Session.InitializingSessionForDeserialization);
			if (_session != null && IsResourceObject)
			{
				_session.ObjectCache.AddStaticObject(OID, this);
			}
			// Parent links of children are restored last, once the session is in place.
			SetParentsAfterDeserialization();
		}
		#endregion IDeserializationCallback
		#region Implementation

		private Contracts.Service.Business.Objects.IFiducialType GetChannel()
		{
		    // The channel is requested from SessionManager on every call, under the name
		    // IFiducialType and for this object's session.
		    return SessionManager.GetChannel<Contracts.Service.Business.Objects.IFiducialType>("IFiducialType", SessionInstance);
		}
		object IProxy.GetProxy()
		{
			// Returns the raw service channel for callers that go through IProxy.
			return GetChannel();
		}
		#region Notifications

		internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
		{
			// Routes a child-created notification by association id. Nothing is sent to the
			// server.
			switch (notificationCreate.AID_Int)
			{
				case (int)AssociationId.FiducialType_m_spFiducialDIPF:
					#region AssociationId.FiducialType_m_spFiducialDIPF
					
					// Creates the DIPF proxy only when none exists or the current one has OID 0.
					// An already loaded child is kept.
					if (_fieldFiducialDIPF == null || _fieldFiducialDIPF.OID == 0)
					{
						 _fieldFiducialDIPF = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<FiducialDIPF>(SessionInstance, notificationCreate, this);
					}
					break;
					#endregion
				case (int)AssociationId.FiducialType_m_spComments:
					#region AssociationId.FiducialType_m_spComments
					
					// Comments and links handle their own notifications, so the collection proxies
					// must already exist.
					_fieldComments.ProcessCreateNotification(notificationCreate);
					break;
					#endregion
				case (int)AssociationId.FiducialType_m_spExternalLinks:
					#region AssociationId.FiducialType_m_spExternalLinks
					
					_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
					break;
					#endregion
				default:
					#region Default
					// Association ids not handled here go to the custom hook.
					OnCustomProcessCreateNotification(notificationCreate);
					#endregion
					break;
			}
		}
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			// The DIPF child is checked first. If it matches, it is detached from the named server
			// parent and cleared, and true tells the caller the deletion was handled.
			if (_fieldFiducialDIPF != null)
				if (_fieldFiducialDIPF.OID == nDeleteSubObjectOid)
				{
					if (ServerParentNamed != null)
					{
						ServerParentNamed.RemoveSubObject(_fieldFiducialDIPF);
					}
					_fieldFiducialDIPF = null;
					return true;
				}
			// Then comments, then links. The first collection that claims the OID stops the
			// search.
			if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			// When nothing here matches, the custom hook decides the result.
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}
		internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
		{
			// Applies each packet in order. SetVersionAndUpdate receives the packet's version
			// together with the new value for the matching field, so no server call is made.
			foreach (Contracts.Data.Architecture.Notifications.NotificationUpdatePacket packet in notificationUpdate.Packets)
			{
				int version = packet.Version;
				switch (packet.PropertyId_Int)
				{
					case (int)PropertyId.FiducialType_BaseTypeID:
						#region PropertyId.FiducialType_BaseTypeID
						
						SetVersionAndUpdate<ProxyBizTypes.ResourceIDs>(PropertyId.FiducialType_BaseTypeID, version, ref _fieldBaseTypeID, (ProxyBizTypes.ResourceIDs)packet.NewValue);
						break;
						#endregion
					case (int)PropertyId.FiducialType_FiducialDIPF:
						#region PropertyId.FiducialType_FiducialDIPF
						
						// The packet's new value is cast straight to FiducialDIPF, so it must
						// already be a proxy object.
						SetVersionAndUpdate<FiducialDIPF>(PropertyId.FiducialType_FiducialDIPF, version, ref _fieldFiducialDIPF, (FiducialDIPF)packet.NewValue);
						break;
						#endregion
					case (int)PropertyId.FiducialType_SuppressLimitCheck:
						#region PropertyId.FiducialType_SuppressLimitCheck
						
						SetVersionAndUpdate<bool>(PropertyId.FiducialType_SuppressLimitCheck, version, ref _fieldSuppressLimitCheck, (bool)packet.NewValue);
						break;
						#endregion
					case (int)PropertyId.FiducialType_MCNumber:
						#region PropertyId.FiducialType_MCNumber
						
						SetVersionAndUpdate<int>(PropertyId.FiducialType_MCNumber, version, ref _fieldMCNumber, (int)packet.NewValue);
						break;
						#endregion
					case (int)PropertyId.FiducialType_FIDDIPFType:
						#region PropertyId.FiducialType_FIDDIPFType
						
						SetVersionAndUpdate<ProxyBizTypes.FIDDIPFType>(PropertyId.FiducialType_FIDDIPFType, version, ref _fieldFIDDIPFType, (ProxyBizTypes.FIDDIPFType)packet.NewValue);
						break;
						#endregion
					default:
						#region Default
						// Property ids not handled here go to the custom hook.
						OnCustomProcessUpdateNotification(packet);
						#endregion
						break;
				}
			}
		}
		#endregion Notifications
		#region ServerObject methods
		/// <summary>
		/// <para>Searches for the Object with the specified ObjectId in the Client Object Cache and if not already cached
		/// it will create and initialize it.</para>
		/// <para>It will search for the object by first looking down in the tree and then up.</para>
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override IObject FindObject(int nOid)
		{
			IObject lRetVal = null;
			// The start is logged only at debug level, but the outcome is logged in finally on
			// every call, whether or not the search succeeded.
			if (Logger.IsDebugEnabled == true)
			{
				Logger.DoLog("Starting {1}:FindObject({0})", nOid, this);
			}
			try
			{
				// Delegates to InternalFindObject, which checks this OID and then the sub-objects.
				lRetVal = InternalFindObject(nOid);   
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.FindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
			finally
			{
				// When the search throws, lRetVal is still null here, so the log reports that
				// nothing was found before the exception propagates.
				if (lRetVal != null)
				{
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, lRetVal.GetType().Name, this);
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this);
				}
			}
			
			return lRetVal;
		}
		/// <summary>
		/// <para>Searches for the Object with the specified ObjectId in the Client Object Cache and if not already cached
		/// it will create and initialize it.</para>
		/// <para>It will search for the object by first looping down the hierarchy looking for the
		/// object starting with the leaf objects i.e. starting at the object which is the deepest
		/// object in the hierarchy below this object.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override IObject FindObjectDeep(int nOid)
		{
			IObject lRetVal = null;
			if (Logger.IsDebugEnabled == true)
			{
				Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this);
			}
			try
			{
				// Depth-first search: InternalFindObjectDeep checks each child's subtree before
				// comparing the child itself.
				lRetVal = InternalFindObjectDeep(nOid);   
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.FindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
			finally
			{
				if (lRetVal != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, lRetVal.GetType().Name, this);
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this);
				}
			}

			return lRetVal;
		}
		/// <summary>
		/// Gets information of child objects.
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="bOnlyIncludeLoaded">Whether to include only loaded objects</param>
		/// <param name="nHierarchyLevel">The sub-tree hierarchy level of the current object</param>
		/// <param name="dictServerObjects">The dictionary containing the information</param>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// A null dictionary is rejected before anything else, because the final log line reads
			// its Count.
			if (dictServerObjects == null)
				throw new ArgumentNullException("dictServerObjects");
			if (Logger.IsDebugEnabled == true)
			{
				Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this);
			}
			try
			{
				// Fills dictServerObjects with the server objects below this one. nHierarchyLevel
				// is passed on and increased for the children.
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.GetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
			finally
			{
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this, dictServerObjects.Count);					
			}
		}
		/// <summary>
		/// Gets a list of all child subobjects
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="childObjects"></param>
		public override void GetChildSubObjects(List<IObject> childObjects)
		{
			// Null is rejected up front, so InternalGetChildSubObjects can add to the list without
			// checking.
			if (childObjects == null)
				throw new ArgumentNullException("childObjects");
			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.GetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		/// <summary>
		/// Searches for the ServerObjectBase with the specified ObjectId in the Server Object Cache
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="nServerObjectId"></param>
		/// <returns></returns>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject lRetVal = null;
			if (Logger.IsDebugEnabled == true)
			{
				Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this);
			}
			try
			{
				// The server-object search checks this object, then each child's server-object
				// search, and then the custom hook.
				lRetVal = InternalFindServerObject(nServerObjectId);   
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.FindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
			finally
			{
				if (lRetVal != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, lRetVal.GetType().Name, this);
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this);
				}
			}
			
			return lRetVal;
		}
		/// <summary>
		/// Checks whether the object is referenced in the hierarchy of this object.
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="nOid">The OID of the object</param>
		/// <returns>True if the object is referenced, false otherwise</returns>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			bool blnRetVal = false;
			if (Logger.IsDebugEnabled == true)
			{
				Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this);
			}
			try
			{
				// True when this object or anything under its three children carries the OID, or
				// when the custom hook reports it.
				blnRetVal = InternalIsReferencedInHierarchy(nOid);   
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, blnRetVal, this);
			}
			return blnRetVal;
		}
		#endregion
		#region IUndo

		void IUndo.Undo(UndoOperation operation)
		{
			// Works on the first property entry of the operation. It writes the current value back
			// into that entry, so running Undo again on the same operation redoes the change.
			UndoProperty item = operation[0];
			PropertyId pid = item.Id;
			object origValue = item.Value;
			
			switch (pid)
			{
				case PropertyId.FiducialType_BaseTypeID:
					#region PropertyId.FiducialType_BaseTypeID
					// Swap pattern: remember the current value, restore the original, and store
					// the remembered value in item. For example, current 7 and original 3 leave
					// the field at 3 and item.Value at 7.
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldBaseTypeID + "] Orig Value = [" + origValue + "].", "Undo");
					Object newValueBaseTypeID = _fieldBaseTypeID;
					_fieldBaseTypeID = (ProxyBizTypes.ResourceIDs)origValue;
					origValue = newValueBaseTypeID;
					break;
					#endregion
				case PropertyId.FiducialType_FiducialDIPF:
					#region PropertyId.FiducialType_FiducialDIPF
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldFiducialDIPF + "] Orig Value = [" + origValue + "].", "Undo");
					// A child that is being replaced leaves the sub-object cache and loses its
					// parent. The restored child is then parented and cached again, keeping the
					// cache consistent with the field.
					if (_fieldFiducialDIPF != null && _fieldFiducialDIPF != (FiducialDIPF)origValue)
					{
						_fieldFiducialDIPF.RemoveFromSubObjectCacheAndSetParentNull();
					}
					Object newValueFiducialDIPF = _fieldFiducialDIPF;
					_fieldFiducialDIPF = (FiducialDIPF)origValue;
					if (_fieldFiducialDIPF != null)
					{
						_fieldFiducialDIPF.SetParent(this, false);
						_fieldFiducialDIPF.AddToServerObjectSubObjectCache(this);
					}
					origValue = newValueFiducialDIPF;
					break;
					#endregion
				case PropertyId.FiducialType_SuppressLimitCheck:
					#region PropertyId.FiducialType_SuppressLimitCheck
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldSuppressLimitCheck + "] Orig Value = [" + origValue + "].", "Undo");
					// A boolean swap, with the same write-back as the other cases.
					Object newValueSuppressLimitCheck = _fieldSuppressLimitCheck;
					_fieldSuppressLimitCheck = (bool)origValue;
					origValue = newValueSuppressLimitCheck;
					break;
					#endregion
				case PropertyId.FiducialType_MCNumber:
					#region PropertyId.FiducialType_MCNumber
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldMCNumber + "] Orig Value = [" + origValue + "].", "Undo");
					// The int is restored without a server call and without reloading Identity,
					// unlike the setter.
					Object newValueMCNumber = _fieldMCNumber;
					_fieldMCNumber = (int)origValue;
					origValue = newValueMCNumber;
					break;
					#endregion
				case PropertyId.FiducialType_FIDDIPFType:
					#region PropertyId.FiducialType_FIDDIPFType
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + pid + "] Value ] [" + _fieldFIDDIPFType + "] Orig Value = [" + origValue + "].", "Undo");
					// The enum is swapped with its boxed original value.
					Object newValueFIDDIPFType = _fieldFIDDIPFType;
					_fieldFIDDIPFType = (ProxyBizTypes.FIDDIPFType)origValue;
					origValue = newValueFIDDIPFType;
					break;
					#endregion
				default:
					#region Default
					// Properties not handled here are undone by the custom hook, whose return
					// value becomes the new stored value.
					origValue = OnCustomUndo(pid, origValue);
					break;
					#endregion
			}
			
			// Storing the swapped value here is what makes the undo reversible.
			item.Value = origValue;
		}

		#endregion
		#region Internal Find Methods

		/// <summary>
		/// <para>This internal method is used to get the object with the specified OID.</para>
		/// <para>This is done by checking if the specified OID is equal to OID of this object.
		/// If not then Internal Find call will be made on all the objects in the client cache
		/// which is of type IObject.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override IObject InternalFindObject(int nOid)
		{
			IObject lRetObj = null;
			try
			{
				// This object's own OID matches first. Otherwise the sub-object search decides.
				if (OID == nOid)
				{
					return this;
				}
				lRetObj = InternalFindSubObject(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.InternalFindObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
			return lRetObj;
		}
		/// <summary>
		/// <para>This internal method is used to get the object with the specified OID.</para>
		/// <para>This first loops down the hierarchy looking for the object
		/// starting with the leaf objects i.e. starting at the object which is the deepest
		/// object in the hierarchy below this object.
		/// </para>
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="nOid"></param>
		/// <returns></returns>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject lretObj = null;
				// Checks this object, then each child in the order DIPF, comments, links. For each
				// child, its subtree is searched before the child's own OID, so the deepest match
				// is returned first.
				if (OID == nOid)
				{
					return this;
				}
				if (_fieldFiducialDIPF != null)
				{
					lretObj = _fieldFiducialDIPF.InternalFindObjectDeep(nOid);
					if (lretObj != null)
					{
						return lretObj;
					}
					if (_fieldFiducialDIPF.OID == nOid)
					{
						return _fieldFiducialDIPF;
					}
				}
				if (_fieldComments != null)
				{
					lretObj = _fieldComments.InternalFindObjectDeep(nOid);
					if (lretObj != null)
					{
						return lretObj;
					}
					if (_fieldComments.OID == nOid)
					{
						return _fieldComments;
					}
				}
				if (_fieldExternalLinks != null)
				{
					lretObj = _fieldExternalLinks.InternalFindObjectDeep(nOid);
					if (lretObj != null)
					{
						return lretObj;
					}
					if (_fieldExternalLinks.OID == nOid)
					{
						return _fieldExternalLinks;
					}
				}
				// If no child matches, the custom hook gives the result, which may be null.
				lretObj = OnInternalFindObjectDeep(nOid);
				return lretObj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		/// <summary>
		/// Returns object with the specified ObjectId
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="nServerObjectId"></param>
		/// <returns></returns>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject lretObj = null;
				// Same order as the deep search, but each child is asked only through its own
				// server-object search, with no extra OID comparison here.
				if (OID == nServerObjectId)
				{
					return this;
				}
				if (_fieldFiducialDIPF != null)
				{
					lretObj = _fieldFiducialDIPF.InternalFindServerObject(nServerObjectId);
					if (lretObj != null)
					{
						return lretObj;
					}
				}
				if (_fieldComments != null)
				{
					lretObj = _fieldComments.InternalFindServerObject(nServerObjectId);
					if (lretObj != null)
					{
						return lretObj;
					}
				}
				if (_fieldExternalLinks != null)
				{
					lretObj = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
					if (lretObj != null)
					{
						return lretObj;
					}
				}
				// The custom hook is called only after all three children have been tried.
				lretObj = OnInternalFindServerObject(nServerObjectId);
				return lretObj;
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.InternalFindServerObject(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		/// <summary>
		/// Fills the passed in dictionary with the objects found in the hierarchy.
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		/// <param name="bOnlyIncludeLoaded"></param>
		/// <param name="nHierarchyLevel"></param>
		/// <param name="dictServerObjects"></param>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// Increased once before descending, so every direct child gets the same level. For
				// example, a call with level 2 passes level 3 to the DIPF, the comments and the
				// links.
				nHierarchyLevel++;
				if (_fieldFiducialDIPF != null)
				{
					// Resource children are skipped, so shared resource objects do not appear
					// among this object's server children.
					if (_fieldFiducialDIPF.IsResourceObject == false)
						_fieldFiducialDIPF.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldComments != null)
				{
					if (_fieldComments.IsResourceObject == false)
						_fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				if (_fieldExternalLinks != null)
				{
					if (_fieldExternalLinks.IsResourceObject == false)
						_fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
				// The custom hook receives the level that has already been increased.
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		/// <summary>
		/// Returns a list of all child objects
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		public override void InternalGetChildSubObjects(List<IObject> childObjects)
		{
			try
			{
				if (_fieldFiducialDIPF != null)
				{
					// Only children that are neither resource objects nor named objects add their
					// sub-objects. A named child is treated as a separate object.
					if (_fieldFiducialDIPF.IsResourceObject == false && _fieldFiducialDIPF.IsNamedObject == false)
						_fieldFiducialDIPF.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldComments != null)
				{
					if (_fieldComments.IsResourceObject == false && _fieldComments.IsNamedObject == false)
						_fieldComments.InternalGetChildSubObjects(childObjects);
				}
				if (_fieldExternalLinks != null)
				{
					if (_fieldExternalLinks.IsResourceObject == false && _fieldExternalLinks.IsNamedObject == false)
						_fieldExternalLinks.InternalGetChildSubObjects(childObjects);
				}
				// Runs after the built-in children, so any additions from the custom hook come
				// after theirs in childObjects.
				OnInternalGetChildSubObjects (childObjects);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		/// <summary>
		/// Check whether an object with given OID is referenced in the object tree.
		/// </summary>
		/// <remarks>
		/// Copied to nonserver
		/// </remarks>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Same traversal order as the deep find. The first match returns true without
				// checking the remaining children.
				if (OID == nOid)
				{
					return true;
				}
				if (_fieldFiducialDIPF != null)
				{
					if (_fieldFiducialDIPF.InternalIsReferencedInHierarchy(nOid) == true)
					{
						return true;
					}
					if (_fieldFiducialDIPF.OID == nOid)
					{
						return true;
					}
				}
				if (_fieldComments != null)
				{
					if (_fieldComments.InternalIsReferencedInHierarchy(nOid) == true)
					{
						return true;
					}
					if (_fieldComments.OID == nOid)
					{
						return true;
					}
				}
				if (_fieldExternalLinks != null)
				{
					if (_fieldExternalLinks.InternalIsReferencedInHierarchy(nOid) == true)
					{
						return true;
					}
					if (_fieldExternalLinks.OID == nOid)
					{
						return true;
					}
				}
				// If none of the built-in children match, the custom hook gives the answer.
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (Exception ex)
			{
				Logger.DoLog("FiducialType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.ERROR, ex);
				
				throw;
			}
		}
		#endregion Internal Find Methods
		#endregion Implementation
	}
	#endregion FiducialType
}
