/*
 * Client-side proxy for one vacuum tool type record held by a remote service. It creates or loads
 * the record through a channel that SessionManager hands out on each call, copies the returned
 * data contract into local size fields, a barcode sub-object and two collection proxies, and sends
 * later edits back to the service. Most server calls run inside a retry loop: it checks
 * SessionInstance.IsServiceAlive, passes communication and socket failures to
 * ReliableChannelHelper, and logs and rethrows anything else. LoadData is the one path for
 * incoming data; it holds LockObject, registers the instance in the session cache and sets
 * IsLoaded only at the end. Server notifications, IUndo and the Find and GetChild methods then
 * work on the same three child members.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using System;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
	using Cyretix.As.Oib.SiplacePro.Proxy.Types;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
	using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
	using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
	using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using System.Runtime.Serialization;    
    using System.Collections.Generic;
    using System.ComponentModel;
	using Cyretix.As.Oib.Common.Proxy.Logging;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;


	[Serializable,SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
	public sealed partial class VacuumToolType : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
	{

		// Fields that are read/write from/to database
		private Barcode _fieldVerificationBarcode;
        /// <summary>
        /// Keyed comment texts. The dictionary is built on the first LoadData and only synchronised
        /// on later loads, so it is null until a load has run; ProcessCreateNotification and
        /// ProcessDeleteSubObjectNotification use it without a null check.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// Ordered external link sub-objects. The list is created on the first LoadData; later
        /// loads keep the same ListProxy and synchronise it through SyncInternal rather than
        /// replacing it.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;

        #region Deserialization helper
        /// <summary>
        /// Runs after the formatter has rebuilt the object graph. The session must be attached
        /// first, because the cache check below reads _session. Resource objects are then
        /// registered under their OID as static cache entries, and parent links are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // A null session or a non-resource object skips registration; only resource objects go
            // into the static part of the cache.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Parent links are set after the cache registration, so an object registered here is
            // already in the cache while its parents are being restored.
            SetParentsAfterDeserialization();
        } 
        #endregion

		/// <summary>
		/// These defaults match the DefaultValue(50) attribute on SizeX and SizeY, so a fresh
		/// instance reports 50 until LoadData copies in the server values.
		/// </summary>
		private double _fieldSizeX = 50.0;
		private double _fieldSizeY = 50.0;


		#region Constructors
		#region Obsolete constructors

		/// <summary>Obsolete constructor. Only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyBiz.Session session) if you are connecting to more than one adapter.</summary>
		/// <exception cref="System.Exception">Errors.</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VacuumToolType() 
		{

            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // The attempt counter starts at zero and is passed by ref to
                // ReliableChannelHelper, so only those helpers move it toward
                // MaxNumberOfRetryAttempts. The loop ends in one of three ways: the create call
                // succeeds and breaks; an exception that is not a communication error is rethrown;
                // or the counter reaches the limit.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // When the session already marks the service as down, the service is
                        // probed instead of called. While the session is initializing, the call is
                        // attempted directly even if IsServiceAlive is false.
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            // The probe may change retryAttempts through the ref argument. The
                            // next iteration checks IsServiceAlive again before it tries the
                            // create.
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // No folder is given, so the record is created in the session's
                            // temporary folder for this object type. The data contract the server
                            // returns is loaded straight into this instance.
                            int nTempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.VacuumToolType).OID;
                            LoadData(GetChannel().CreateFromFolder(nTempFolderOid));
                            // The service is marked reachable only after both the create and the
                            // load have completed without throwing.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        // Communication and socket errors are the only retryable cases. The helper
                        // receives the exception, the session and the counter, and the loop then
                        // starts another attempt unless the counter has reached the limit.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        // Any other exception ends construction. It is logged at fatal level and
                        // rethrown, and the using block disposes the transaction scope without
                        // Commit.
                        Logger.DoLog("VacuumToolType(): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                // Reached whenever the loop exits by break or because the counter has reached its
                // limit.
                transactionScope.Commit();
            }
        }    

        /// <summary>Obsolete constructor. Only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyArch.Session session) if you are connecting to more than one adapter.</summary>
		/// <exception cref="System.Exception">Errors.</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VacuumToolTypeProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VacuumToolType(Folder folder) 
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Same retry sequence as the parameterless constructor, but the record is created
                // in the folder the caller passes.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // folder.OID is read inside the try block. A null folder therefore
                            // raises NullReferenceException, which lands in the general catch, is
                            // logged and is rethrown.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>Obsolete constructor. Only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyArch.Session session) if you are connecting to more than one adapter.</summary>
		/// <exception cref="System.Exception">Errors.</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VacuumToolType(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VacuumToolType(string strName, string strUserText) 
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Creates in the temporary folder, as the parameterless constructor does, but
                // sends a name and user text with the create call.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            int nTempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.VacuumToolType).OID;
                            // Name and user text go to the server in the same call that creates
                            // the record, so there is no separate property update afterwards.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nTempFolderOid, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(string strName,string strUserText): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }        

        /// <summary>Obsolete constructor. Only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyArch.Session session) if you are connecting to more than one adapter.</summary>
		/// <exception cref="System.Exception">Errors.</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VacuumToolType(Folder folder, string strName, string strUserText) 
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Combines a caller-chosen folder with name and user text in a single create call;
                // the retry handling is unchanged.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }        

        /// <summary>Obsolete constructor. Only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyArch.Session session) if you are connecting to more than one adapter.</summary>
		/// <exception cref="System.Exception">Errors.</exception>
		[Obsolete("This constructor only works when connecting to one SPI adapter. Please use VacuumToolType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
		public VacuumToolType(Folder folder, string strName) 
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Creates in the given folder with a name only; no user text is sent.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Uses CreateFromFolderWithName, so the user text is whatever the
                            // server assigns by default.
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }
		#endregion


		// Constructors that has a session attached

		/// <summary>Constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		public VacuumToolType(Session session) : base(session)
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Unlike the obsolete constructors, this one hands the session to the base class
                // first, and only then does the retry loop read SessionInstance.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            // Temporary folder for this object type, looked up in the session that
                            // was passed in.
                            int nTempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.VacuumToolType).OID;
                            LoadData(GetChannel().CreateFromFolder(nTempFolderOid));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }   

		/// <summary>Constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		public VacuumToolType(Folder folder,Session session) : base(session)
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Session-bound version of the folder constructor; the retry and logging behaviour
                // is the same.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }    

        /// <summary>Constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		public VacuumToolType(string strName, string strUserText, Session session) : base(session)
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Session-bound version of the name and user text constructor that creates in the
                // temporary folder.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            int nTempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.VacuumToolType).OID;
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(nTempFolderOid, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }  

		/// <summary>Constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		public VacuumToolType(Folder folder, string strName, string strUserText,Session session) : base(session)
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Session-bound version of the folder, name and user text constructor.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }   

		/// <summary>Constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		public VacuumToolType(Folder folder, string strName,Session session) : base(session)
		{
            // Transaction scope is not needed at this point, but this is to mimic retry features
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Session-bound version of the folder and name constructor.
                int retryAttempts = 0;

                // Retry this logic until success or max retry count
                while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (System.ServiceModel.CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                    }
                    catch (System.Exception ex)
                    {
                        Logger.DoLog("VacuumToolType(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Fatal, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        } 

        #region Internal constructors
        /// <summary>Internal constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		internal VacuumToolType(int nOid, Session session) : base(session)
		{
			// The constructor has no transaction scope or retry loop of its own; Load(int)
			// supplies the retry loop.
			Load(nOid);
		}
		/// <summary>Internal constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		internal VacuumToolType(string strPath, Session session) : base(session)
		{
			// Loads by path string instead of by OID, through the same kind of retry loop.
			Load(strPath);
		}
		/// <summary>Internal constructor.</summary>
		/// <param name="session">Session to use when accessing server.</param>
		/// <exception cref="System.Exception">Errors.</exception>
		internal VacuumToolType(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType data, Session session) : base(session)
		{
			// Uses data the caller has already fetched, so no server call is made and no retry
			// applies.
			LoadData(data);
		}
		
		internal VacuumToolType(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
		{
			// This is a direct cast, so data of any other concrete type throws
			// InvalidCastException; LoadDataFromBase would skip such data silently instead.
			LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType)data);
		}
        #endregion
		#endregion

    

		
		/// <summary>
		/// Fetches the record by OID through LoadNi and loads it. Unlike the public constructors,
		/// no transaction scope wraps the call.
		/// </summary>
		private void Load(int nOid)
		{
			int retryAttempts = 0;

			// Retry this logic until success or max retry count
			while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
					}
					else
					{
						// IsServiceAlive is set only after LoadData has returned, so a failure
						// while loading leaves the flag unchanged.
						LoadData(GetChannel().LoadNi(nOid));
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Exception ex)
				{
					Logger.DoLog("VacuumToolType.Load(int nOid): Got exception!", Logger.LogLevel.Fatal, ex);
					throw;
				}
			}
		}
		/// <summary>
		/// Same as Load(int), but the server looks the record up by path.
		/// </summary>
		private void Load(string strPath)
		{
			int retryAttempts = 0;

			// Retry this logic until success or max retry count
			while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
					}
					else
					{
						LoadData(GetChannel().LoadNi(strPath));
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Exception ex)
				{
					Logger.DoLog("VacuumToolType.Load(string strPath): Got exception!", Logger.LogLevel.Fatal, ex);
					throw;
				}
			}
		}

		/// <summary>
		/// The as-cast filters out data of other types and ignores them without error; only a
		/// matching contract reaches LoadData.
		/// </summary>
		internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
		{
			Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType dataActual = data as Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType; 
			if (dataActual != null)
			{
				LoadData((Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType)data);
			}
		}
		/// <summary>
		/// Every load path ends here: constructors, Load, Reload and LoadDataFromBase. The method
		/// rebuilds the size fields, the barcode and both collections from one data contract.
		/// </summary>
		internal void LoadData(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType data)
		{
			// LockObject serialises concurrent LoadData calls on this instance, because the fields
			// and collections are rebuilt over several steps.
			lock (LockObject)
			{
				// data.OID is read here, so a null data argument throws before any state changes.
				Logger.DoLog("Loading VacuumToolType with OID: {0}", new object[]{data.OID});

				#region Check this is data for a already loaded object
				// A resource object that has finished loading once ignores all later data. Reload
				// and LoadDataFromBase therefore cannot refresh it.
				if (IsLoaded && IsResourceObject)
					return;
				#endregion

				// The flag is cleared for the whole load and set again only at the end. An
				// exception part-way through leaves the object marked as not loaded.
				IsLoaded = false;

				#region check and see if we need to do mapping between Oids for anonymous objects.
				// A negative OID is replaced through the session map when the map has an entry for
				// it. For example, data.OID -4 with MapOids[-4] = 812 becomes 812 before SetOid.
				// An unmapped negative OID is kept unchanged, and the data contract itself is
				// modified.
				if (data.OID < 0)
				{
					if (SessionInstance.MapOids.ContainsKey(data.OID))
					{
						data.OID = SessionInstance.MapOids[data.OID];
					}
				}
				#endregion

				#region Set OID and ObjectServerType and update pointer in Session cache
				// The OID is set and the cache entry added before base.LoadData and the sub-object
				// loads. This instance is therefore already cached under its final OID while the
				// remaining steps run.
				SetOid(data.OID);
				SessionInstance.ObjectCache.AddNamedObject(OID, this);
				#endregion

				#region Fields
				// Sizes are copied straight from the data without going through the setters, so no
				// server call and no rollback entry is made.
				_fieldSizeX = data.SizeX;
				_fieldSizeY = data.SizeY;
				#endregion               

				// The base class loads its own fields after this class's sizes and before the
				// barcode and collections.
				base.LoadData(data);



				#region Load composite fields
				// A null barcode in the data drops the current barcode reference.
				if (data.VerificationBarcode != null) 
				{
					// The existing barcode is reloaded in place only when both its OID and its
					// object type match the incoming data. Otherwise a barcode instance is fetched
					// or created for this association and replaces the reference.
					if (_fieldVerificationBarcode != null && _fieldVerificationBarcode.OID == data.VerificationBarcode.OID && (int)_fieldVerificationBarcode.ObjectType == data.VerificationBarcode.ObjectType_Int) 
					{
						_fieldVerificationBarcode.LoadData(data.VerificationBarcode);
					} 
					else 
					{
						_fieldVerificationBarcode = ObjectInstanceHelper.GetOrCreateNonserver<
							Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Barcode,
							Barcode
							>(SessionInstance, data.VerificationBarcode, this, AssociationId.VacuumToolType_m_spVerificationBarcode, false);
					}
				} 
				else 
				{
					_fieldVerificationBarcode = null;
				}
				#endregion

				#region Load data for collection field 'Comments'

                // This branch runs only on the first load, while the dictionary does not exist
                // yet.
                if (_fieldComments == null)
                {
                      

                    var primitiveTypesList = new List<Boolean>();

                    primitiveTypesList.Add(false);

                    // Resource objects get a proxy with no association id and no change handlers,
                    // so this class never forwards edits to their comments. Other objects route
                    // Add, Remove and Clear through the OnComments handlers.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, primitiveTypesList);
                    }
                    else 
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.VacuumToolType_m_spComments, false, primitiveTypesList);

                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    } 


                    // Each Comments_CR entry maps a key to a pair of version and text. For
                    // example, key 7 with the pair (3, "check nozzle") is added as key 7, text
                    // "check nozzle", version 3.
                    if (data.Comments_CR != null)
                    {
                        foreach(var item in data.Comments_CR)
                        {
                            int key = item.Key;
                            int oid = key;
                            string value = item.Value.Value;
                            int version = item.Value.Key;
                            int newVersion = version;
                            _fieldComments.AddInternal(oid, value, newVersion);
                        }
                    }


                }
                else
                {
                    // On later loads the existing dictionary is brought in line with the server
                    // data instead of being rebuilt.
                    if (data.Comments_CR != null) 
					{

                        // The keys returned here are removed after the update loop. The helper
                        // receives the field by ref.
                        var currentRemoteOids = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments,  data.Comments_CR);

                        
                        foreach (var item in data.Comments_CR)
                        {

                            int key = item.Key;
                            int oid = key;
                            string value = item.Value.Value;
                            int version = item.Value.Key;
                            int newVersion = version;
                            // An entry whose key and version are already recorded is left as it
                            // is. Otherwise an existing key is removed and added again with the
                            // new text and version. The key is also taken out of currentRemoteOids
                            // so that the final loop does not delete the entry just re-added.
                            if (!_fieldComments.ContainsCollectionRecord(oid, newVersion)) 
                            {
                                if (_fieldComments.ContainsKey(oid))
                                {                                
                                    _fieldComments.RemoveInternal(oid);
                                    currentRemoteOids.Remove(oid);
                                }
                                _fieldComments.AddInternal(oid, value, newVersion);
                            }

                        }
                        // Removes the keys that are still collected once the update loop has
                        // finished.
                        foreach (int oid in currentRemoteOids)
                        {
                            _fieldComments.RemoveInternal(oid);
						}
                    }
					else  
					{
                          // A null Comments_CR on a later load empties the dictionary; on the
                          // first load it just leaves the new dictionary empty.
                          _fieldComments.ClearInternal();
                    }
				}
				#endregion

				#region Load data for collection field 'ExternalLinks'

				// First load: as with Comments, resource objects get no association id and no
				// handlers. Other objects forward Add, Remove, Clear, Swap and Move to the server
				// through the OnExternalLinks handlers.
				if (_fieldExternalLinks == null) {                    
					if (IsResourceObject) 
					{
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
					} 
					else 
					{
						_fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.VacuumToolType_m_spExternalLinks, false, false);
						_fieldExternalLinks.ListAdding += OnExternalLinksAdding;
						_fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
						_fieldExternalLinks.ListClearing += OnExternalLinksClearing;
						_fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
						_fieldExternalLinks.ListMoving += OnExternalLinksMoving;

					}
					if (data.ExternalLinks != null) 
					{
						foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink dataItem in data.ExternalLinks) 
						{
							// Each link is fetched or created as a sub-object whose parent is the
							// list proxy, not this object, and is then appended in server order.
							ExternalLink item = ObjectInstanceHelper.GetOrCreateNonserver<
								Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink,
								ExternalLink
								>(SessionInstance, dataItem, _fieldExternalLinks, AssociationId.VacuumToolType_m_spExternalLinks, false);
							_fieldExternalLinks.AddInternal(item);
						}
					}
				} 
				else 
				{
					if (data.ExternalLinks != null) 
					{
						// Maps positions in the incoming list to existing proxy items that can be
						// reused. Position i in data.ExternalLinks is looked up by the same i
						// below.
						Dictionary<int, ExternalLink> existingItems = CollectionHelper.GetNewIndexesAndObjects<Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
						// The new list is built in server order, reusing matched items after
						// reloading them and creating the rest, and is then applied in one
						// SyncInternal call. For example, existingItems {0: A, 2: C} with three
						// incoming links gives [A reloaded, new B, C reloaded].
						List<ExternalLink> newList = new List<ExternalLink>(data.ExternalLinks.Count);
						int i = 0;
						foreach(Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink dataItem in data.ExternalLinks) 
						{
							ExternalLink item = null;
							if (existingItems.ContainsKey(i)) 
							{
								// found in existing list
								item = existingItems[i];
								// A reused item is refreshed from its incoming data, so the
								// caller's reference to it remains the list's element.
								item.LoadData(dataItem);
							} 
							else 
							{
								item = ObjectInstanceHelper.GetOrCreateNonserver<
									Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink,
									ExternalLink
									>(SessionInstance, dataItem, _fieldExternalLinks, AssociationId.VacuumToolType_m_spExternalLinks, false);
							}
							newList.Add(item);
							i++;
						}
						_fieldExternalLinks.SyncInternal(newList);
					} 
					else 
					{
						// A null ExternalLinks on a later load empties the list.
						_fieldExternalLinks.ClearInternal();
					}
				}
				#endregion

				#region default load data methods
				// The type is set and the custom hook runs before IsLoaded is raised, so the hook
				// still sees IsLoaded as false.
				UpdateObjectType(ObjectType.VacuumToolType);
				OnLoadDataComplete(data);  // Custom logic
							   
				IsLoaded = true;
				#endregion
      
			}
		}

		/// <exception cref="System.Exception">Errors.</exception>
		public override void Reload()
		{			
			// Fetches the record again by its current OID. For a resource object that is already
			// loaded, LoadData returns at its early exit and the fetched data is discarded. No
			// transaction scope wraps this call, unlike the constructors and setters.
			int retryAttempts = 0;

			// Retry this logic until success or max retry count
			while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
			{
				try
				{
					if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
					{
						ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
					}
					else
					{
						Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.VacuumToolType data = GetChannel().LoadNi(OID);
						// Fetching and loading happen in the same try block, so an exception
						// inside LoadData is logged and rethrown like a server failure.
						LoadData(data);
						SessionInstance.IsServiceAlive = true;
						break;
					}
				}
				catch (System.ServiceModel.CommunicationException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Net.Sockets.SocketException ex)
				{
					ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
				}
				catch (System.Exception ex)
				{
					Logger.DoLog("VacuumToolType.Reload(): Got exception!", Logger.LogLevel.Fatal, ex);
					throw;
				}
			}
		}

		#region Collection Event methods


		// Event method called by collection event when element is add to collection Comments

		private int OnCommentsAdding(object sender, DictionaryChangeArgs args) 
		{
			// The server returns a version for the added entry, which goes back to the dictionary
			// proxy; the other handlers return -1. These handlers have no retry loop, so a
			// communication failure propagates out of the collection operation and Commit is
			// skipped.
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// args.Key and args.Value are cast to int and string; values of any other type
				// throw InvalidCastException.
				newVersion = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
				
				transactionScope.Commit();
			}
			return newVersion;
		}


		// Event method called by collection event when element is removed from collection Comments
		private int OnCommentsRemoving(object sender, DictionaryChangeArgs args) 
		{
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// Removes by key on the server; the returned value stays -1.
				GetChannel().CommentsRemove(OID, (int)args.Key);
				
				transactionScope.Commit();
			}
			return newVersion;
		}

		// Event method called by collection event when all elements are removed from collection Comments
		private int OnCommentsClearing(object sender, DictionaryChangeArgs args) 
		{
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// Clears the whole collection on the server in one call.
				GetChannel().CommentsClear(OID);
			
				transactionScope.Commit();
			}
			return newVersion;
		}

		// Event method called by collection event when element is add to collection ExternalLinks
		private int OnExternalLinksAdding(object sender, ListChangeArgs args) 
		{
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// The item's session is checked against this object's session before the item's
				// OID is sent.
				ValidateObjectSessionInstances(args.Item);
				// Only the item's OID goes to the server, so the item must already have an
				// identity there.
				GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
				
				transactionScope.Commit();
			}
			return newVersion;
		}


		// Event method called by collection event when element is removed from collection ExternalLinks
		private int OnExternalLinksRemoving(object sender, ListChangeArgs args) 
		{
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// The server removes by position, so the item is located in the current list;
				// IndexOf gives -1 when the item is not in it.
				GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));	
				transactionScope.Commit();
			}
			return newVersion;
		}

		// Event method called by collection event when all elements are removed from collection ExternalLinks
		private int OnExternalLinksClearing(object sender, ListChangeArgs args) 
		{
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// Clears all links on the server in one call.
				GetChannel().ExternalLinksClear(OID);
				transactionScope.Commit();
			}
			return newVersion;
		}

		// Event method called by collection event when elements are swapped in collection ExternalLinks
		private int OnExternalLinksSwapping(object sender, ListChangeArgs args) 
		{
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// Value1 and Value2 are passed to the server unchanged.
				GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return newVersion;
		}

		// Event method called by collection event when elements are moved in collection ExternalLinks
		private int OnExternalLinksMoving(object sender, ListChangeArgs args) 
		{
			int newVersion = -1;
			using (TransactionScope transactionScope = new TransactionScope(SessionInstance)) 
			{
				// As for swap, the two values from the event arguments are passed to the server
				// unchanged.
				GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
				transactionScope.Commit();
			}
			return newVersion;
		}

		#endregion

		#region Property methods

		/// <summary>Size in X.</summary>
		[Documentation("Size in X"), RangeValue(0, 9999), DefaultValue(50), Model(true), PropertyStereoType(PropertyType.Primitive)]
		public double SizeX 
		{
			
			get 
			{
				return _fieldSizeX;
            }
            set 
			{
				// double.Equals, unlike ==, treats NaN as equal to NaN, so assigning NaN to a
				// field that is already NaN also makes no server call. An equal value sends
				// nothing and records no rollback entry.
				if (_fieldSizeX.Equals(value))
                {
                    /* Don't set if it's got same value. */
                }
                else 
				{
                    // Transaction scope is not needed at this point, but this is to mimic retry features
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {                        
                        // Same retry pattern as the constructors, but it wraps a single property
                        // write.
                        int retryAttempts = 0;

                        // Retry this logic until success or max retry count
                        while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
								}
								else
								{
									// The order is server first, then rollback, then the field.
									// RollbackManager.Set needs the old value, so it runs before
									// the assignment, and a failing server call leaves both the
									// field and the rollback log unchanged. The setter does not
									// enforce the RangeValue attribute; values outside 0 to 9999
									// go to the server as given.
									GetChannel().set_SizeX(OID, value);
									RollbackManager.Set(_fieldSizeX, PropertyId.VacuumToolType_SizeX, this);
									_fieldSizeX = value;
									SessionInstance.IsServiceAlive = true;
									break;
								}
                            }
                            catch (System.ServiceModel.CommunicationException ex)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException ex)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                            }
                            catch (System.Exception ex)
                            {
                                Logger.DoLog("VacuumToolType:double SizeX: Got exception!", Logger.LogLevel.Fatal, ex);
                                throw;
                            }
                        }
                        // Commit runs once the loop exits; a rethrown exception skips it.
                        transactionScope.Commit();
                    }
                }
            }
        }   

		/// <summary>Size in Y.</summary>
		[Documentation("Size in Y"), RangeValue(0, 9999), DefaultValue(50), Model(true), PropertyStereoType(PropertyType.Primitive)]
		public double SizeY 
		{
			
			get 
			{
				return _fieldSizeY;
            }
            set 
			{
				// Same sequence as SizeX, using the SizeY property id for both the server call and
				// the rollback entry.
				if (_fieldSizeY.Equals(value))
                {
                    /* Don't set if it's got same value. */
                }
                else 
				{
                    // Transaction scope is not needed at this point, but this is to mimic retry features
                    using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                    {                        
                        int retryAttempts = 0;

                        // Retry this logic until success or max retry count
                        while (retryAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                        {
                            try
                            {
								if (SessionInstance.IsServiceAlive == false && !SessionInstance.IsInitializing)
								{
									ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempts);
								}
								else
								{
									GetChannel().set_SizeY(OID, value);
									// Records the old SizeY before it is overwritten on the next
									// line.
									RollbackManager.Set(_fieldSizeY, PropertyId.VacuumToolType_SizeY, this);
									_fieldSizeY = value;
									SessionInstance.IsServiceAlive = true;
									break;
								}
                            }
                            catch (System.ServiceModel.CommunicationException ex)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                            }
                            catch (System.Net.Sockets.SocketException ex)
                            {
                                ReliableChannelHelper.HandleCommunicationError(ref retryAttempts, ex, SessionInstance);
                            }
                            catch (System.Exception ex)
                            {
                                Logger.DoLog("VacuumToolType:double SizeY: Got exception!", Logger.LogLevel.Fatal, ex);
                                throw;
                            }
                        }
                        transactionScope.Commit();
                    }
                }
            }
        }   

		/// <summary>Barcode that is used for verification of the vacuum tool</summary>
		[Documentation("Barcode which is used for verification of the vacuum tool"), TypeConverter(typeof(ExpandableObjectConverter)), Model(true), PropertyStereoType(PropertyType.Composite)]
		public Barcode VerificationBarcode { get { return _fieldVerificationBarcode; } }
		
		/// <summary>Comments</summary>
		[Documentation("Comments"), TypeConverter(typeof(ExpandableObjectConverter)), Model(true), PropertyStereoType(PropertyType.Collection), CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int), CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
		public DictionaryProxy<int, string> Comments { get { return _fieldComments; } }
		
		/// <summary>Collection which contains references to external documents.</summary>
		[Documentation("Collection which contains references to external documents."), TypeConverter(typeof(ExpandableObjectConverter)), Model(true), PropertyStereoType(PropertyType.Collection), CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
		public ListProxy<ExternalLink> ExternalLinks { get { return _fieldExternalLinks; } }

    
		#endregion
	

		#region Private methods

	


		/// <summary>
		/// A channel is requested from SessionManager on every call, keyed by the service contract
		/// name and this object's session; nothing is kept in this class.
		/// </summary>
		private Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IVacuumToolType GetChannel()
		{
			return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects.IVacuumToolType>("IVacuumToolType",SessionInstance);
		}
		/// <summary>
		/// Exposes the same channel that the class uses internally.
		/// </summary>
		object IProxy.GetProxy()
		{
			return GetChannel();
		}
		#endregion

		#region Server to proxy notification handling methods

		/// <summary>
		/// Routes a create notification by its association id.
		/// </summary>
		internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
		{
			switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.AssociationId)notificationCreate.AID_Int)
			{
					
				case AssociationId.VacuumToolType_m_spVerificationBarcode:
					// The barcode is assigned only when none is present or its OID is 0, so a
					// create notification for a barcode that is already loaded is ignored.
					if (_fieldVerificationBarcode == null || _fieldVerificationBarcode.OID == 0) 
						_fieldVerificationBarcode = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<Barcode>(SessionInstance, notificationCreate, this);
					break;					
			
				case AssociationId.VacuumToolType_m_spComments:

                     // Called without a null check, so the collection must already have been built
                     // by LoadData.
                     _fieldComments.ProcessCreateNotification(notificationCreate);

					break;	
				
				case AssociationId.VacuumToolType_m_spExternalLinks:
					_fieldExternalLinks.ProcessCreateNotification(notificationCreate);
					break;	
				
				default:
					// Association ids not listed here go to the custom hook.
					OnCustomProcessCreateNotification(notificationCreate);
					break;
			}
		}

		/// <summary>
		/// The barcode is checked first, then Comments, then ExternalLinks, then the custom hook,
		/// and the search stops at the first one that claims the OID.
		/// </summary>
		internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
		{
			if (_fieldVerificationBarcode != null) 
			{
				if (_fieldVerificationBarcode.OID == nDeleteSubObjectOid) 
				{
					if (ServerParentNamed != null) 
					{
						// The barcode is detached from the named server parent, when there is one,
						// before the reference is cleared.
						ServerParentNamed.RemoveSubObject(_fieldVerificationBarcode);
					}
					_fieldVerificationBarcode = null;
					return true;
				}

			}
            
			// Called without a null check, as in ProcessCreateNotification.
			if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
				return true;
			return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
		}

		/// <summary>
		/// Packets are applied in order. Each packet's version travels with its new value into
		/// SetVersionAndUpdate, which writes through the ref field.
		/// </summary>
		internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
		{
			foreach (NotificationUpdatePacket updatePacket in notificationUpdate.Packets)
			{
				int newVersion = updatePacket.Version;
				switch ((Cyretix.As.Oib.SiplacePro.Proxy.Types.PropertyId)updatePacket.PropertyId_Int)
				{
					case PropertyId.VacuumToolType_SizeX:							
						// (Double) is an unboxing cast, so a packet whose value is boxed as any
						// other numeric type throws InvalidCastException.
						this.SetVersionAndUpdate<Double>(PropertyId.VacuumToolType_SizeX, newVersion, ref _fieldSizeX, (Double)updatePacket.NewValue);						
						break;
					case PropertyId.VacuumToolType_SizeY:							
						this.SetVersionAndUpdate<Double>(PropertyId.VacuumToolType_SizeY, newVersion, ref _fieldSizeY, (Double)updatePacket.NewValue);						
						break;
					case PropertyId.VacuumToolType_VerificationBarcode:							
						// A reference cast: a null value passes through, and any other type throws
						// InvalidCastException.
						this.SetVersionAndUpdate<Barcode>(PropertyId.VacuumToolType_VerificationBarcode, newVersion, ref _fieldVerificationBarcode, (Barcode)updatePacket.NewValue);						
						break;					
					default:
						// Packets for property ids not listed here go to
						// OnCustomProcessUpdateNotification.
						OnCustomProcessUpdateNotification(updatePacket);
						break;
				}
			}
		}
		#endregion


		#region FindObject methods

		/// <summary>Search child objects for an objectId.</summary>
		/// <param name="nOid">Id to find.</param>
		/// <returns>Object that has id else null</returns>
		/// <exception cref="System.Exception">Errors.</exception>
		public override IObject FindObject(int nOid)
		{
			// A thin wrapper over InternalFindObject that adds logging.
			IObject objectReturn = null;

			// Only the start message depends on debug logging; the result message in finally is
			// always written.
			if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:FindObject({0})", new object[]{nOid,ToString()});
			try
			{
				objectReturn = InternalFindObject(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.FindObject(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
			finally
			{
				if (objectReturn != null)
				{
					// After an exception, objectReturn is still null, so the finally block logs
					// "did not find" after the fatal entry.
					Logger.DoLog("{2}.FindObject({0}) found object type: {1}", new object[]{nOid, objectReturn.GetType().Name,ToString()});
				}
				else
				{
					Logger.DoLog("{1}.FindObject({0}) did not find Object", new object[]{nOid, ToString()});
				}
			}
			return objectReturn;
		}

		#endregion FindObject methods

		#region FindObjectDeep methods

		/// <summary>Search for an objectId in every child (including regions) object (deep search).</summary>
		/// <param name="nOid">Id to find.</param>
		/// <returns>Object that has id else null</returns>
		/// <exception cref="System.Exception">Errors.</exception>
		public override IObject FindObjectDeep(int nOid)
		{
			// Same wrapper pattern as FindObject, around the deep search.
			IObject objectReturn = null;

			if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:FindObjectDeep({0})", new object[]{nOid,ToString()});
			try
			{
				objectReturn = InternalFindObjectDeep(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.FindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
			finally
			{
				if (objectReturn != null)
				{
					Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", new object[]{nOid, objectReturn.GetType().Name,ToString()});
				}
				else
				{
					Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", new object[]{nOid, ToString()});
				}
			}
			return objectReturn;
		}
		#endregion FindObjectDeep methods

		#region GetChildServerObjects methods

		/// <summary>Gets all child objects that is a 'Server Object'</summary>
		/// <exception cref="System.Exception">Errors.</exception>
		public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			// Checked before logging because the finally block reads dictServerObjects.Count.
			if (dictServerObjects == null) throw new System.ArgumentNullException("dictServerObjects");

			if (Logger.IsDebugEnabled) Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", new object[]{bOnlyIncludeLoaded,nHierarchyLevel,ToString()});
			try
			{
				// The hierarchy level is passed on unchanged; InternalGetChildServerObjects does
				// the increment.
				InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.GetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
			finally
			{
				// Count is the dictionary's total size, including any entries the caller added
				// before this call.
				Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.",
					new object[]{bOnlyIncludeLoaded, 
									nHierarchyLevel,ToString(),
									dictServerObjects.Count});
			}
		}
		#endregion GetChildServerObjects methods

		#region GetChildSubObjects methods

		/// <summary>Gets all sub-objects that is a anonymous objects
		/// Note: Objects are not recursed</summary>
		/// <exception cref="System.Exception">Errors.</exception>
		public override void GetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
		{
			// Null is rejected up front, before the children are asked to add to the list.
			if (childObjects == null) throw new System.ArgumentNullException("childObjects");

			try
			{
				InternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.GetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
		}
		#endregion GetChildSubObjects methods

		#region FindServerObject methods



		/// <summary>Search child objects for a Server Object</summary>
		/// <param name="nServerObjectId">Id to find.</param>
		/// <returns>Object that has id else null</returns>
		/// <exception cref="System.Exception">Errors.</exception>
		public override IObject FindServerObject(int nServerObjectId)
		{
			IObject objectReturn = null;

			if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:FindServerObject({0})", new object[]{nServerObjectId,ToString()});
			try
			{
				// Same wrapper pattern as FindObject, around the server object search.
				objectReturn = InternalFindServerObject(nServerObjectId);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.FindServerObject(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
			finally
			{
				if (objectReturn != null)
				{
					Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", new object[]{nServerObjectId, objectReturn.GetType().Name,ToString()});
				}
				else
				{
					Logger.DoLog("{1}.FindServerObject({0}) did not find Object", new object[]{nServerObjectId, ToString()});
				}
			}
			return objectReturn;
		}
		#endregion FindServerObject methods

		#region IsReferencedInHierarchy methods



		/// <summary>Search hierarchy for Id.</summary>
		/// <param name="nOid">Id to find.</param>
		/// <returns>True if object is referenced in hierarchy.</returns>
		/// <exception cref="System.Exception">Errors.</exception>
		public override bool IsReferencedInHierarchy(int nOid)
		{
			// The result is logged in finally; after an exception that log shows false, just
			// before the rethrow.
			bool bReturn = false;

			if (Logger.IsDebugEnabled) Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", new object[]{nOid,ToString()});
			try
			{
				bReturn = InternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
			finally
			{
				Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", new object[]{nOid, bReturn,ToString()});
			}
			return bReturn;
		}
		#endregion IsReferencedInHierarchy methods

		#region IUndo Members
		/// <exception cref="System.Exception">Errors.</exception>
		void IUndo.Undo(UndoOperation operation)
		{
			// Only the first property of the operation is handled. The current value and the
			// recorded one are swapped: with SizeX at 60 and 50 recorded, the field becomes 50 and
			// undoProperty.Value becomes 60. The field changes locally only; no server call is
			// made here.
			UndoProperty undoProperty = operation[0];
			PropertyId id = undoProperty.Id;
			object orgValue = undoProperty.Value;
			switch (id)
			{
				case PropertyId.VacuumToolType_SizeX:							
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeX + "] Orig Value = [" + orgValue + "].", new object[]{"Undo"});
					object objSizeX = _fieldSizeX;
					// An unboxing cast, so the recorded value must be a boxed double.
					_fieldSizeX = (Double)orgValue;
					orgValue = objSizeX;
					break;
				case PropertyId.VacuumToolType_SizeY:							
					Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldSizeY + "] Orig Value = [" + orgValue + "].", new object[]{"Undo"});
					object objSizeY = _fieldSizeY;
					_fieldSizeY = (Double)orgValue;
					orgValue = objSizeY;
					break;
				default:
					// Other ids go to OnCustomUndo, and its return value is written back the same
					// way.
					orgValue = OnCustomUndo(id, orgValue);
					break;
			}
			undoProperty.Value = orgValue;
		}
		#endregion

		#region Internal hierarchy methods

		/// <summary>Searches this object and its sub-objects for an objectId.</summary>
		/// <param name="nOid">Id to find.</param>
		/// <returns>Object that has id else null</returns>
		public override IObject InternalFindObject(int nOid)
		{
			try
			{
				// Checks this object's own OID first and only then hands over to
				// InternalFindSubObject.
				if (OID == nOid)
					return this;
				return InternalFindSubObject(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.InternalFindObject(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
		}

		/// <summary>Searches this object and all child objects for an objectId.</summary>
		/// <param name="nOid">Id to find.</param>
		/// <returns>Object that has id else null</returns>
		public override IObject InternalFindObjectDeep(int nOid)
		{
			try
			{
				IObject objectFound = null;
				// The search order is this object, the barcode, Comments, ExternalLinks, then the
				// custom hook. For each child, the deep search runs before the child's own OID is
				// compared, and the first hit is returned.
				if (OID == nOid)
					return this;

				if (_fieldVerificationBarcode != null)
				{
					objectFound = ((InternalIObject)_fieldVerificationBarcode).InternalFindObjectDeep(nOid);
					if (objectFound != null)
						return objectFound;
					if (((IObject)_fieldVerificationBarcode).OID == nOid)
						return _fieldVerificationBarcode;
				}
				if (_fieldComments != null)
				{
					objectFound = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
					if (objectFound != null)
						return objectFound;
					if (((IObject)_fieldComments).OID == nOid)
						return _fieldComments;
				}
				if (_fieldExternalLinks != null)
				{
					objectFound = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
					if (objectFound != null)
						return objectFound;
					if (((IObject)_fieldExternalLinks).OID == nOid)
						return _fieldExternalLinks;
				}
				// Reached only when no child matched; its result, null included, is returned as
				// is.
				objectFound = OnInternalFindObjectDeep(nOid);
				return objectFound;
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
		}

		/// <summary>Searches this object and all child objects for a Server Object.</summary>
		/// <param name="nServerObjectId">Id to find.</param>
		/// <returns>Object that has id else null</returns>
		public override IObject InternalFindServerObject(int nServerObjectId)
		{
			try
			{
				IObject objectFound = null;
				// Unlike the deep search, this method never compares the children's own OIDs; each
				// child's own InternalFindServerObject gives the answer.
				if (OID == nServerObjectId)
					return this;

				if (_fieldVerificationBarcode != null)
				{
					objectFound = ((InternalIObject)_fieldVerificationBarcode).InternalFindServerObject(nServerObjectId);
					if (objectFound != null)
						return objectFound;
				}
				if (_fieldComments != null)
				{
					objectFound = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
					if (objectFound != null)
						return objectFound;
				}
				if (_fieldExternalLinks != null)
				{
					objectFound = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
					if (objectFound != null)
						return objectFound;
				}
				objectFound = OnInternalFindServerObject(nServerObjectId);
				return objectFound;
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.InternalFindServerObject(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
		}

		/// <summary>Collects the child 'Server Objects' of all sub-objects.</summary>
		public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, System.Collections.Generic.Dictionary<ServerObjectBase, int> dictServerObjects)
		{
			try
			{
				// nHierarchyLevel is an int passed by value, so the increment only changes what
				// the children and the hook receive. A call with level 2 passes 3 to each of them,
				// and the caller's variable stays unchanged.
				nHierarchyLevel++;
				// Resource children are skipped entirely.
				if (_fieldVerificationBarcode != null && !((IObject)_fieldVerificationBarcode).IsResourceObject)
					((InternalIObject)_fieldVerificationBarcode).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject)
					((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject)
					((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
		}

		/// <summary>Collects the anonymous sub-objects.</summary>
		public override void InternalGetChildSubObjects(System.Collections.Generic.List<IObject> childObjects)
		{
			try
			{
				// Only children that are neither resource nor named objects are asked for their
				// sub-objects.
				if (_fieldVerificationBarcode != null && !((IObject)_fieldVerificationBarcode).IsResourceObject && !((IObject)_fieldVerificationBarcode).IsNamedObject)
					((InternalIObject)_fieldVerificationBarcode).InternalGetChildSubObjects(childObjects);
				if (_fieldComments != null && !((IObject)_fieldComments).IsResourceObject && !((IObject)_fieldComments).IsNamedObject)
					((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
				if (_fieldExternalLinks != null && !((IObject)_fieldExternalLinks).IsResourceObject && !((IObject)_fieldExternalLinks).IsNamedObject)
					((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
				// The hook runs after the three fields, so anything it adds comes after their
				// entries in the list.
				OnInternalGetChildSubObjects(childObjects);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
		}

		/// <summary>Searches this object and all child objects for a reference to an Id.</summary>
		/// <param name="nOid">Id to find.</param>
		/// <returns>True if object is referenced in hierarchy.</returns>
		public override bool InternalIsReferencedInHierarchy(int nOid)
		{
			try
			{
				// Same order as InternalFindObjectDeep. The method returns true on the first match
				// and otherwise gives the custom hook's answer.
				if (OID == nOid)
					return true;

				if (_fieldVerificationBarcode != null)
				{
					if (((InternalIObject)_fieldVerificationBarcode).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (((IObject)_fieldVerificationBarcode).OID == nOid)
						return true;
				}
				if (_fieldComments != null)
				{
					if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (((IObject)_fieldComments).OID == nOid)
						return true;
				}
				if (_fieldExternalLinks != null)
				{
					if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy(nOid))
						return true;
					if (((IObject)_fieldExternalLinks).OID == nOid)
						return true;
				}
				return OnInternalIsReferencedInHierarchy(nOid);
			}
			catch (System.Exception ex)
			{
				Logger.DoLog("VacuumToolType.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Fatal, ex);
				throw;
			}
		}
		#endregion
	}
}
