/*
 * Client-side proxy for a multi-line job held by a remote service. It creates, loads and reloads
 * the job over a session channel and mirrors the job's data into local fields: one embedded
 * stream, three keyed dictionaries and one ordered list of links. Every remote call runs inside a
 * retry loop that checks whether the service is alive and hands communication failures to a shared
 * helper. Creating constructors also wrap that loop in a transaction scope that commits
 * afterwards. All incoming server data, whether from constructors, Load, Reload or the
 * data-factory hook, passes through LoadData under a lock, which diffs collections in place
 * instead of rebuilding them. Local collection edits reach the server through change-event
 * handlers, server changes arrive as create, delete and update notifications, and the remaining
 * members walk the held members by OID.
 */
using MultiLineJobData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.MultiLineJob;
using Cyretix.As.Oib.SiplacePro.Types;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Net.Sockets;
    using System.Runtime.Serialization;
    using System.ServiceModel;

    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
    using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
    using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
    using Cyretix.As.Oib.Common.Proxy.Logging;

    
    using StreamWrapperData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StreamWrapper;
    using LinkData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ExternalLink;
    using FolderData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Folder;
    
    using IReferableNamedObject = Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces.IReferableNamedObject;
    using NamedObjectBaseData = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase;
    using ObjectBase = Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase;

    /// <summary>
    /// Business object Class MultiLineJob
    /// </summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class MultiLineJob : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Field declarations
        //--- Data Layer fields. ---
        private StreamWrapper _fieldOptimizerStream;
        /// <summary>
        /// Comment texts keyed by an integer id. Each entry also carries a collection-record id
        /// from the server, and LoadData compares that id to decide whether an entry changed. The
        /// field is null until the first LoadData and is never reassigned after that.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// References to other server objects, keyed by string. Values are not copied from the
        /// data; LoadData resolves each one to the session's proxy for its OID, choosing the proxy
        /// class from an integer type code.
        /// </summary>
        private DictionaryProxy<string, IReferableNamedObject> _fieldReferencedObjects;
        /// <summary>
        /// References to folders, keyed by string and resolved through the folder helper. After a
        /// sync, folders dropped from this dictionary get their parent and cache registration set
        /// again in LoadData.
        /// </summary>
        private DictionaryProxy<string, Folder> _fieldReferencedFolders;
        /// <summary>
        /// Links kept in the order the server sends them. On a later load, existing link proxies
        /// are reused by position where the helper reports a match, and fresh ones are obtained for
        /// the rest.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;
        #endregion Field declarations

        #region Private Methods
        /// <summary>
        /// Runs after the formatter has rebuilt the object graph. It binds this instance to the
        /// session reserved for deserialization. Only a resource object, and only when a session is
        /// present, is then registered in the static part of the object cache under its OID. Parent
        /// links of the members are restored last.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            SetParentsAfterDeserialization();
        }
        #endregion Private Methods

        #region Constructors
        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public MultiLineJob()
        {
            // Creates a new job in the session's temp folder for this object type. The transaction
            // scope spans the whole retry loop and is committed after it; if an exception
            // propagates, the using block disposes the scope without reaching Commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The retry counter goes by reference to both ForceCheckAlive and
                // HandleCommunicationError, so how fast the loop ends depends on how those helpers
                // advance it. The loop is left through break on success, a rethrow, or the counter
                // reaching MaxNumberOfRetryAttempts.
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // While the session is marked dead and is not initializing, no remote call
                        // is made. Instead the helper probes the service, and continue re-tests
                        // the loop bound before the next attempt.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        // The temp folder is looked up inside the loop, so every retry repeats the
                        // lookup as well as the create call.
                        int oid = SessionInstance.GetTempFolder(ObjectServerType.MultiLineJob).OID;
                        // The server creates the job and returns its data. LoadData merges that
                        // data into this instance, assigning the real OID, registering the
                        // instance in the cache and building every collection.
                        LoadData(GetChannel().CreateFromFolder(oid));
                        // A successful round trip marks the service alive again, so later calls in
                        // the session skip the liveness probe.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        // Communication and socket exceptions are treated as retryable. The helper
                        // receives the counter, the exception and the session, and the loop then
                        // goes round again.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        // Any other exception is logged with the constructor's signature as text
                        // and rethrown unchanged, which ends construction.
                        Logger.DoLog("MultiLineJob(): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                // Reached after a successful break or when the counter has reached the maximum; no
                // exception is raised by this method in the second case.
                scope.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use MultiLineJobProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="folder"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use MultiLineJobProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public MultiLineJob(Folder folder)
        {
            // Same flow as the parameterless constructor, but the job is created in the given
            // folder. folder.OID is read on every attempt, so a null folder raises
            // NullReferenceException, which falls into the general catch, is logged and is
            // rethrown.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        // Only the folder's OID is sent; the folder proxy itself is not changed
                        // here.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public MultiLineJob(string strName, string strUserText)
        {
            // Temp-folder creation as in the parameterless constructor, except that name and user
            // text travel in the same create call on the channel.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        int oid = SessionInstance.GetTempFolder(ObjectServerType.MultiLineJob).OID;
                        // Name and user text are passed exactly as given; no local check on null
                        // or empty values happens before the call.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(oid,strName,strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public MultiLineJob(Folder folder, string strName, string strUserText)
        {
            // Explicit folder combined with name and user text. Apart from which channel method
            // creates the job, the retry and transaction handling match the other constructors.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        // As in the other folder constructors, a null folder fails at folder.OID
                        // and is rethrown from the general catch.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID,strName,strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use MultiLineJob(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public MultiLineJob(Folder folder, string strName)
        {
            // Explicit folder plus name only, using the name-only create method of the channel; no
            // user text is sent.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID,strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Creates a new MultiLineJob on the specified adapter session. It will be created in the server temp folder.
        /// </summary>
        /// <param name="session"></param>
        public MultiLineJob(Session session) : base (session)
        {
            // Session-bound counterpart of the parameterless constructor. base(session) runs
            // before this body, so the temp folder and the channel come from whatever session the
            // base class sets up from the argument.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        // The temp folder is taken from this instance's session, not from a global
                        // default.
                        int oid = SessionInstance.GetTempFolder(ObjectServerType.MultiLineJob).OID;
                        LoadData(GetChannel().CreateFromFolder(oid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Creates a new MultiLineJob on the specified adapter session. It will be created in the specified folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="session"></param>
        public MultiLineJob(Folder folder, Session session) : base (session)
        {
            // Session-bound creation in a given folder. folder.OID is dereferenced on each
            // attempt, so a null folder ends construction through the general catch.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Creates a new MultiLineJob on the specified adapter session. It will be created in the server temp folder.
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        /// <param name="session"></param>
        public MultiLineJob(string strName, string strUserText, Session session) : base (session)
        {
            // Session-bound creation in the temp folder with name and user text sent in the same
            // create call.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        int oid = SessionInstance.GetTempFolder(ObjectServerType.MultiLineJob).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(oid,strName,strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Creates a new MultiLineJob on the specified adapter session. It will be created in the specified folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        /// <param name="session"></param>
        public MultiLineJob(Folder folder, string strName, string strUserText, Session session) : base (session)
        {
            // Session-bound creation in a given folder with name and user text; the same retry,
            // logging and commit order as the other constructors applies.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID,strName,strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Creates a new MultiLineJob on the specified adapter session. It will be created in the specified folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        /// <param name="session"></param>
        public MultiLineJob(Folder folder, string strName, Session session) : base (session)
        {
            // Session-bound creation in a given folder with a name and no user text.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                int retryAttemptCount = 0;
                while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                            continue;
                        }
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID,strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException exception)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                    }
                    catch (SocketException exception2)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                    }
                    catch (Exception exception3)
                    {
                        Logger.DoLog("MultiLineJob(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, exception3);
                        throw;
                    }
                }

                scope.Commit();
            }
        }

        /// <summary>
        /// Constructs a MultiLineJob from MultiLineJob oid. (Overloaded method of Load(MultiLineJob oid).)
        /// </summary>
        /// <param name="nOid">The oid of the MultiLineJob to load.</param>
        /// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions.ObjectNotFoundException">The specified object is not found in the database.</exception>
        internal MultiLineJob(int nOid, Session session) : base(session)
        {
            // Loads an existing job by OID. Load runs the retry loop without a transaction scope,
            // unlike the creating constructors.
            Load(nOid);
        }

        /// <summary>
        /// Constructs a MultiLineJob from MultiLineJob path name. (Overloaded method of Load(MultiLineJob strPath).)
        /// </summary>
        /// <param name="strPath">The path name of the MultiLineJob to load.</param>
        /// <exception cref="Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions.ObjectNotFoundException">The specified object is not found in the database.</exception>
        internal MultiLineJob(string strPath, Session session) : base(session)
        {
            // Loads an existing job by path name, with the same retry handling as loading by OID.
            Load(strPath);
        }

        /// <summary>
        /// Constructs a MultiLineJob from LoadData package.
        /// </summary>
        /// <param name="data">The object's properties.</param>
        internal MultiLineJob(MultiLineJobData data, Session session) : base(session)
        {
            // Builds the proxy from data fetched elsewhere, with no remote call. The base binds
            // the session first, which LoadData needs for the OID map and the object cache.
            LoadData(data);
        }

		/// <summary>
		/// Constructs a MultiLineJob from LoadData package.
		/// </summary>
		/// <param name="data">The object's properties.</param>
        internal MultiLineJob(NamedObjectBaseData data, Session session) : base(session)
        {
            // This is a direct cast, so data of another named-object type throws
            // InvalidCastException instead of being ignored as in LoadDataFromBase.
            LoadData((MultiLineJobData)data);
        }

        /// <summary>
        /// Loads a MultiLineJob from the database using the MultiLineJob oid.
        /// </summary>
        /// <param name="nOid">The oid of the MultiLineJob to load.</param>
        private void Load(int nOid)
        {
            // Fetches the job by OID through LoadNi and merges the result through LoadData. Errors
            // are handled by the same counter, liveness check and error split as the constructors.
            int retryAttemptCount = 0;
            while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                 try
                 {
                     if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                     {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                         continue;
                     }
                     // The fetched data goes straight to LoadData; any temporary-OID mapping
                     // happens there.
                     LoadData(GetChannel().LoadNi(nOid));
                     SessionInstance.IsServiceAlive = true;
                     break;
                 }
                 catch (CommunicationException exception)
                 {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                 }
                 catch (SocketException exception2)
                 {
                     ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                 }
                 catch (Exception exception3)
                 {
                     Logger.DoLog("MultiLineJob.Load(int nOid): Got exception!", Logger.LogLevel.Error, exception3);
                     throw;
                 }
            }
        }

        /// <summary>
        /// Loads a MultiLineJob from the database using the MultiLineJob path name.
        /// </summary>
        /// <param name="strPath">The path name of the MultiLineJob to load.</param>
        private void Load(string strPath)
        {
            // Path-based variant of Load. Only the LoadNi overload and the logged signature differ
            // from the OID variant.
            int retryAttemptCount = 0;
            while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                         ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                        continue;
                    }
                    // The path string is passed as is to LoadNi; a path that matches no job is
                    // reported by the channel, not checked here.
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                }
                catch (SocketException exception2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                }
                catch (Exception exception3)
                {
                    Logger.DoLog("MultiLineJob.Load(string strPath): Got exception!", Logger.LogLevel.Error, exception3);
                    throw;
                }
            }
        }

        /// <summary>
        /// This method is only called from the DataFactory helpers. DO NOT public.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // The as-cast yields null for data of any other type, and then nothing is loaded and
            // no error is raised.
            MultiLineJobData dataDerived = data as MultiLineJobData;
            if (dataDerived != null)
                LoadData(dataDerived);
        }

        /// <summary>
        /// This method is used internally to synchronize the proxy object MultiLineJob with the corresponding object in the domain layer.
        /// </summary>
        /// <param name="data">the data object, that contains the MultiLineJob to sync with.</param>
        internal void LoadData(MultiLineJobData data)
        {
            // All merging happens under LockObject, so two LoadData calls on the same instance run
            // one after the other instead of interleaving their collection updates.
            lock (LockObject)
            {
                // Logged on every call, including calls that return early on the next line.
                Logger.DoLog("Loading MultiLineJob with OID: {0}", data.OID);
                // A resource object is loaded once. After its first complete load, later calls,
                // Reload included, return here without touching any field.
                if (IsLoaded && IsResourceObject)
                    return;

                // IsLoaded stays false until the very end, so an exception anywhere below leaves
                // the instance marked as not loaded.
                IsLoaded = false;

                //Are we dealing with a temp oid??
                if(data.OID < 0)
                {
                    //Is it present in the map??
                    if(SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        //Replace the temp oid with the real oid.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // Temporary OIDs are negative. If the session's map knows one, the incoming data
                // object itself is rewritten to the real OID before use: with data.OID = -7 and
                // MapOids[-7] = 1234, both the proxy and the data object end up with 1234. An
                // unmapped negative OID is applied as it is.
                SetOid(data.OID);
                // The instance is put in the session's named-object cache under its final OID
                // before base data and members are loaded. The cache therefore already holds this
                // instance while its sub-objects are being created.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                // Base-class properties are loaded before any of this class's own members.
                base.LoadData(data);

                // The existing stream proxy is refreshed in place only when both its OID and its
                // type code match the incoming stream. Any mismatch replaces it with an instance
                // from the helper, attached to this job under the stream association.
                if (data.OptimizerStream != null)    //Embedded
                {
                    if (_fieldOptimizerStream != null && _fieldOptimizerStream.OID == data.OptimizerStream.OID && (int)_fieldOptimizerStream.ObjectType == data.OptimizerStream.ObjectType_Int)
                    {
                        _fieldOptimizerStream.LoadData(data.OptimizerStream);
                    }
                    else
                    {
                        _fieldOptimizerStream = ObjectInstanceHelper.GetOrCreateNonserver<StreamWrapperData, StreamWrapper>(SessionInstance, data.OptimizerStream, this, AssociationId.MultiLineJob_m_spOptimizerStream, false);
                    }
                }
                else
                {
                    // Data without a stream clears the field, so a stream removed on the server
                    // also disappears locally.
                    _fieldOptimizerStream = null;
                }

                //Check if the collection has been created yet.
                if (_fieldComments == null)
                {
                    //First time, simply create the list.
                    List<bool> collectionSortIndices = new List<bool>();
                    // A single false entry is passed as the dictionary's sort-index list.
                    collectionSortIndices.Add(false);

                    // Resource objects get a dictionary without an association id and with no
                    // change handlers. Local edits to their comments are therefore not forwarded
                    // to the server by this class.
                    if(IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, collectionSortIndices);
                    }
                    else
                    {
                        // Non-resource objects bind the association id and subscribe the handlers
                        // that send add, remove and clear operations to the server.
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.MultiLineJob_m_spComments, false, collectionSortIndices);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }

                    // First fill: each data entry pairs a comment id with a pair of record id and
                    // text. AddInternal stores the text together with that record id under the
                    // comment id.
                    if (data.Comments_CR != null)
                    {
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> kvpData in data.Comments_CR)
                        {
                            int key_InnerLoop_2 = kvpData.Key;
                            int keyId_InnerLoop_2 = key_InnerLoop_2;
                            string value_InnerLoop_2 = kvpData.Value.Value;
                            int keyCRID_InnerLoop2 = kvpData.Value.Key;
                            string valueCopy_InnerLoop_2 = value_InnerLoop_2;
                            _fieldComments.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, keyCRID_InnerLoop2);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // Update path: the helper supplies the keys to drop. Each data entry is
                        // then checked by both key and record id, so an entry that has not changed
                        // is left alone.
                        List<int> itemstoBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> kvpData in data.Comments_CR)
                        {
                            int key_InnerLoop_2 = kvpData.Key;
                            int keyId_InnerLoop_2 = key_InnerLoop_2;
                            string value_InnerLoop_2 = kvpData.Value.Value;
                            int keyCRID_InnerLoop2 = kvpData.Value.Key;
                            string valueCopy_InnerLoop_2 = value_InnerLoop_2;
                            // An entry counts as changed when this key/record-id pair is not
                            // present. Example: local {1:(10,"a"), 2:(11,"b")}, data {1:(10,"a"),
                            // 2:(12,"c")}. Key 1 matches and is skipped; key 2 has a new record
                            // id, so its old entry is removed and "c" is added with record id 12.
                            if (!_fieldComments.ContainsCollectionRecord(keyId_InnerLoop_2, keyCRID_InnerLoop2))
                            {
                                if (_fieldComments.ContainsKey(keyId_InnerLoop_2))
                                {
                                    _fieldComments.RemoveInternal(keyId_InnerLoop_2);
                                    // If the helper had listed this key, leaving it in the list
                                    // would make the final loop remove the entry that was just
                                    // re-added.
                                    itemstoBeRemoved.Remove(keyId_InnerLoop_2);
                                }
                                _fieldComments.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, keyCRID_InnerLoop2);
                            }
                        }
                        // Removals run only after all adds and replacements are done.
                        foreach (int itemToBeRemoved in itemstoBeRemoved)
                        {
                            _fieldComments.RemoveInternal(itemToBeRemoved);
                        }
                    }
                    else
                    {
                        // Comment data of null from the server empties the local dictionary.
                        _fieldComments.ClearInternal();
                    }
                }

                //Check if the collection has been created yet.
                if (_fieldReferencedObjects == null)
                {
                    //First time, simply create the list.
                    List<bool> collectionSortIndices = new List<bool>();
                    collectionSortIndices.Add(false);

                    if(IsResourceObject)
                    {
                        // Resource variant of the referenced-objects dictionary: no association id
                        // and no handlers.
                        _fieldReferencedObjects = new DictionaryProxy<string, IReferableNamedObject>(SessionInstance, this, false, collectionSortIndices);
                    }
                    else
                    {
                        _fieldReferencedObjects = new DictionaryProxy<string, IReferableNamedObject>(SessionInstance, this, AssociationId.MultiLineJob_m_spReferencedObjects, false, collectionSortIndices);
                        _fieldReferencedObjects.DictionaryAdding += OnReferencedObjectsAdding;
                        _fieldReferencedObjects.DictionaryRemoving += OnReferencedObjectsRemoving;
                        _fieldReferencedObjects.DictionaryClearing += OnReferencedObjectsClearing;
                    }

                    // First fill: each value is resolved to the session's proxy for its OID. All
                    // entries are added with record id -1, since this dictionary compares no
                    // record ids.
                    if (data.ReferencedObjects != null)
                    {
                        foreach (KeyValuePair<string, IReferableNamedObjectData> kvpData in data.ReferencedObjects)
                        {
                            string key_InnerLoop_2 = kvpData.Key;
                            string keyId_InnerLoop_2 = key_InnerLoop_2;
                            IReferableNamedObjectData value_InnerLoop_2 = kvpData.Value;
                            IReferableNamedObject valueCopy_InnerLoop_2 = null;
                            int valueOid_InnerLoop2 = value_InnerLoop_2.OID;
                            // Seven fixed type codes each select a proxy class. A code outside
                            // them, or a result that is not an IReferableNamedObject, leaves the
                            // value null.
                            if(value_InnerLoop_2.ObjectType_Int == 5)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Board)) as IReferableNamedObject;
                            else if(value_InnerLoop_2.ObjectType_Int == 16)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Recipe)) as IReferableNamedObject;
                            else if(value_InnerLoop_2.ObjectType_Int == 12)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Setup)) as IReferableNamedObject;
                            else if(value_InnerLoop_2.ObjectType_Int == 19)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Job)) as IReferableNamedObject;
                            else if(value_InnerLoop_2.ObjectType_Int == 10)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(ClusterJob)) as IReferableNamedObject;
                            else if(value_InnerLoop_2.ObjectType_Int == 17)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Inventory)) as IReferableNamedObject;
                            else if(value_InnerLoop_2.ObjectType_Int == 11)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(OptRestrictions)) as IReferableNamedObject;
                            _fieldReferencedObjects.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, -1);
                        }
                    }
                }
                else
                {
                    if (data.ReferencedObjects != null)
                    {
                        Dictionary<string,IReferableNamedObjectData> dataItemsToBeAdded;
                        // Returns the entries to drop and fills dataItemsToBeAdded. The loop below
                        // uses that second dictionary to decide whether an existing key gets its
                        // value replaced.
                        Dictionary<string, IReferableNamedObject> itemstoBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(_fieldReferencedObjects, data.ReferencedObjects, out dataItemsToBeAdded);

                        foreach (KeyValuePair<string, IReferableNamedObjectData> kvpData in data.ReferencedObjects)
                        {
                            string key_InnerLoop_2 = kvpData.Key;
                            string keyId_InnerLoop_2 = key_InnerLoop_2;
                            IReferableNamedObjectData value_InnerLoop_2 = kvpData.Value;
                            IReferableNamedObject valueCopy_InnerLoop_2 = null;
                            int valueOid_InnerLoop2 = value_InnerLoop_2.OID;
                            // Every data entry is resolved to a proxy here, including entries
                            // whose key already exists and will be kept unchanged.
                            if (value_InnerLoop_2.ObjectType_Int == 5)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Board)) as IReferableNamedObject;
                            else if (value_InnerLoop_2.ObjectType_Int == 16)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Recipe)) as IReferableNamedObject;
                            else if (value_InnerLoop_2.ObjectType_Int == 12)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Setup)) as IReferableNamedObject;
                            else if (value_InnerLoop_2.ObjectType_Int == 19)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Job)) as IReferableNamedObject;
                            else if (value_InnerLoop_2.ObjectType_Int == 10)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(ClusterJob)) as IReferableNamedObject;
                            else if (value_InnerLoop_2.ObjectType_Int == 17)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(Inventory)) as IReferableNamedObject;
                            else if (value_InnerLoop_2.ObjectType_Int == 11)
                                valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateServerFromOID(SessionInstance, valueOid_InnerLoop2, typeof(OptRestrictions)) as IReferableNamedObject;
                            // Missing keys are added. A present key is replaced only if the helper
                            // listed it in dataItemsToBeAdded; otherwise the local value stays as
                            // it is.
                            if (!_fieldReferencedObjects.ContainsKey(keyId_InnerLoop_2))
                            {
                                _fieldReferencedObjects.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, -1);
                            }
                            else if (dataItemsToBeAdded.ContainsKey(keyId_InnerLoop_2))
                            {
                                _fieldReferencedObjects.RemoveInternal(keyId_InnerLoop_2);
                                _fieldReferencedObjects.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, -1);
                            }
                        }
                        // Dropped keys are removed after the add-and-replace pass.
                        foreach (KeyValuePair<string, IReferableNamedObject> itemToBeRemoved in itemstoBeRemoved)
                        {
                            _fieldReferencedObjects.RemoveInternal(itemToBeRemoved.Key);
                        }
                    }
                    else
                    {
                        // Referenced-object data of null clears the local dictionary.
                        _fieldReferencedObjects.ClearInternal();
                    }
                }

                //Check if the collection has been created yet.
                if (_fieldReferencedFolders == null)
                {
                    //First time, simply create the list.
                    List<bool> collectionSortIndices = new List<bool>();
                    collectionSortIndices.Add(false);

                    if(IsResourceObject)
                    {
                        _fieldReferencedFolders = new DictionaryProxy<string, Folder>(SessionInstance, this, false, collectionSortIndices);
                    }
                    else
                    {
                        _fieldReferencedFolders = new DictionaryProxy<string, Folder>(SessionInstance, this, AssociationId.MultiLineJob_m_spReferencedFolders, false, collectionSortIndices);
                        _fieldReferencedFolders.DictionaryAdding += OnReferencedFoldersAdding;
                        _fieldReferencedFolders.DictionaryRemoving += OnReferencedFoldersRemoving;
                        _fieldReferencedFolders.DictionaryClearing += OnReferencedFoldersClearing;
                    }

                    if (data.ReferencedFolders != null)
                    {
                        foreach (KeyValuePair<string, FolderData> kvpData in data.ReferencedFolders)
                        {
                            string key_InnerLoop_2 = kvpData.Key;
                            string keyId_InnerLoop_2 = key_InnerLoop_2;
                            FolderData value_InnerLoop_2 = kvpData.Value;
							// Folders are resolved through the folder helper from the full folder
							// data, not from an OID and type code as referenced objects are.
							Folder valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateFolder(SessionInstance, value_InnerLoop_2);
                            _fieldReferencedFolders.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, -1);
                        }
                    }
                }
                else
                {
                    if (data.ReferencedFolders != null)
                    {
                        Dictionary<string,FolderData> dataItemsToBeAdded;
                        // The same helper as for referenced objects, here typed to folder proxies
                        // and folder data.
                        Dictionary<string, Folder> itemstoBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(_fieldReferencedFolders, data.ReferencedFolders, out dataItemsToBeAdded);

                        foreach (KeyValuePair<string, FolderData> kvpData in data.ReferencedFolders)
                        {
                            string key_InnerLoop_2 = kvpData.Key;
                            string keyId_InnerLoop_2 = key_InnerLoop_2;
                            FolderData value_InnerLoop_2 = kvpData.Value;
							Folder valueCopy_InnerLoop_2 = ObjectInstanceHelper.GetOrCreateFolder(SessionInstance, value_InnerLoop_2);
                            // The same add-or-replace rule as for referenced objects: an existing
                            // key changes only when dataItemsToBeAdded lists it.
                            if (!_fieldReferencedFolders.ContainsKey(keyId_InnerLoop_2))
                            {
                                _fieldReferencedFolders.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, -1);
                            }
                            else if (dataItemsToBeAdded.ContainsKey(keyId_InnerLoop_2))
                            {
                                _fieldReferencedFolders.RemoveInternal(keyId_InnerLoop_2);
                                _fieldReferencedFolders.AddInternal(keyId_InnerLoop_2, valueCopy_InnerLoop_2, -1);
                            }
                        }
                        foreach (KeyValuePair<string, Folder> itemToBeRemoved in itemstoBeRemoved)
                        {
                            _fieldReferencedFolders.RemoveInternal(itemToBeRemoved.Key);
                        }

                        // Runs only after RemoveInternal has been called for every dropped folder.
                        // Each non-null dropped folder is then given this dictionary as its parent
                        // again, with false as the second argument, and added to the dictionary's
                        // sub-object cache.
                        foreach (KeyValuePair<string, Folder> itemToBeRemoved in itemstoBeRemoved)
                        {
                            if(itemToBeRemoved.Value != null)
                            {
                                itemToBeRemoved.Value.SetParent(_fieldReferencedFolders, false);
                                itemToBeRemoved.Value.AddToServerObjectSubObjectCache(_fieldReferencedFolders);
                            }
                        }
                    }
                    else
                    {
                        // Folder data of null clears the local dictionary.
                        _fieldReferencedFolders.ClearInternal();
                    }
                }

                //Check if the collection has been created yet.
                if (_fieldExternalLinks == null)
                {
                    //First time, simply create the list.
                    if(IsResourceObject)
                    {
                        // Link lists of resource objects get no association id and no handlers.
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        // Non-resource lists also forward swap and move operations, which the
                        // dictionaries above do not have.
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.MultiLineJob_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }

                    if (data.ExternalLinks != null)
                    {
                        foreach (LinkData dataItem in data.ExternalLinks)
                        {
                            // Each link is created or fetched as a non-server object whose parent
                            // is the list itself. The stream, by contrast, is parented to the job.
                            ExternalLink newItem = ObjectInstanceHelper.GetOrCreateNonserver<LinkData, ExternalLink>(SessionInstance, dataItem, this._fieldExternalLinks, AssociationId.MultiLineJob_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(newItem, -1);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // Returns existing link proxies keyed by their position in the incoming
                        // data.
                        Dictionary<int, ExternalLink> newDataItems = CollectionHelper.GetNewIndexesAndObjects<LinkData, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        List<ExternalLink> targetList = new List<ExternalLink>(data.ExternalLinks.Count);
                        int index = 0;
                        foreach (LinkData dataItem in data.ExternalLinks)
                        {
                            ExternalLink newObject = null;
                            // Example: for incoming links L0, L1, L2 and a helper result of {0: A,
                            // 2: C}, A and C are refreshed from L0 and L2, a proxy is obtained for
                            // L1, and targetList becomes [A, new, C].
                            if (newDataItems.ContainsKey(index))
                            {
                                newObject = newDataItems[index];
                                newObject.LoadData(dataItem);
                            }
                            else
                            {
                                newObject = ObjectInstanceHelper.GetOrCreateNonserver<LinkData, ExternalLink>(SessionInstance, dataItem, this._fieldExternalLinks, AssociationId.MultiLineJob_m_spExternalLinks, false);
                            }
                            targetList.Add(newObject);
                            index++;
                        }
                        // SyncInternal makes the list match targetList in a single call, order
                        // included.
                        _fieldExternalLinks.SyncInternal(targetList);
                    }
                    else
                    {
                        // Link data of null clears the local list.
                        _fieldExternalLinks.ClearInternal();
                    }
                }

                // The object type is set after all members are loaded and before the completion
                // hook runs.
                UpdateObjectType(ObjectType.MultiLineJob);

                // The hook receives the raw data after all fields are set; IsLoaded becomes true
                // only after the hook returns.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reloads this instance's latest data from the database. MultiLineJob is Shared locked (reading) in this and all levels below this.
        /// </summary>
        public override void Reload()
        {
            // Fetches this job's current data by its own OID and merges it through LoadData, with
            // the same retry loop and no transaction scope. For a resource object that is already
            // loaded, LoadData returns early, so the fetch changes nothing.
            int retryAttemptCount = 0;
            while (retryAttemptCount < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttemptCount);
                        continue;
                    }
                    // Uses the OID already held, so it reloads the same object even if the data
                    // arrives with a different path or name.
                    MultiLineJobData returnValue = GetChannel().LoadNi(OID);
                    LoadData(returnValue);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException exception)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception, SessionInstance);
                }
                catch (SocketException exception2)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttemptCount, exception2, SessionInstance);
                }
                catch (Exception exception3)
                {
                    Logger.DoLog("MultiLineJob.Reload(): Got exception!", Logger.LogLevel.Error, exception3);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs when a comment is added to a non-resource job. Key and value are cast to int and
        /// string, so other types throw InvalidCastException. Unlike the other handlers, it returns
        /// the id that CommentsAdd2 hands back.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            // Each handler opens its own transaction scope and commits right after its single
            // channel call. An exception from the channel skips Commit and leaves the using block.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                crId = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                scope.Commit();
            }
            return crId;
        }

        /// <summary>
        /// Removing sends only the key, and the handler returns -1, as every handler other than the
        /// comment add does.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// Clearing sends only the job's OID; no per-entry calls are made.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// The value's session is validated against this job's session before the server call. Only
        /// the referenced object's OID is then sent together with the key.
        /// </summary>
        private int OnReferencedObjectsAdding(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                GetChannel().ReferencedObjectsAdd(OID, (string)args.Key, ((IReferableNamedObject)args.Value).OID);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// Removal of a reference is identified by its key alone.
        /// </summary>
        private int OnReferencedObjectsRemoving(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ReferencedObjectsRemove(OID, (string)args.Key);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// Clears all object references of this job on the server in one call.
        /// </summary>
        private int OnReferencedObjectsClearing(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ReferencedObjectsClear(OID);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// Same pattern as adding an object reference: the session check runs first, and the folder
        /// is sent by OID with its key.
        /// </summary>
        private int OnReferencedFoldersAdding(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Value);
                GetChannel().ReferencedFoldersAdd(OID, (string)args.Key, ((Folder)args.Value).OID);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// Folder references are removed by key only.
        /// </summary>
        private int OnReferencedFoldersRemoving(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ReferencedFoldersRemove(OID, (string)args.Key);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// Clears all folder references of this job on the server in one call.
        /// </summary>
        private int OnReferencedFoldersClearing(object sender, DictionaryChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ReferencedFoldersClear(OID);
                scope.Commit();

            }
            return crId;
        }

        /// <summary>
        /// The link is session-checked and then sent by its OID; no position is passed with the
        /// add.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
                scope.Commit();

            }
            return crId;
        }

        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The server identifies the link by position, and IndexOf is evaluated on the
                // current list when the handler runs. The item must still be in the list at that
                // moment; if it is not, -1 is sent.
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                scope.Commit();

            }
            return crId;
        }

        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Clears all links of this job on the server in one call.
                GetChannel().ExternalLinksClear(OID);
                scope.Commit();

            }
            return crId;
        }

        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 from the list's change arguments are passed through unchanged.
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                scope.Commit();

            }
            return crId;
        }

        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int crId = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Move passes Value1 and Value2 through unchanged, as swap does.
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                scope.Commit();

            }
            return crId;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Contains the data stream.
        /// </summary>
        [Documentation("Contains the data stream.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [PropertyStereoType(PropertyType.Composite)]
        public StreamWrapper OptimizerStream
        {
            get
            {
                    // Returns the embedded stream, or null when the last loaded data held none.
                    return _fieldOptimizerStream;
            }
        }

        /// <summary>
        /// Comments
        /// </summary>
        [Documentation("Comments")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, string> Comments
        {
            get
            {
                    // Returns the dictionary created by the first LoadData. Later loads update it
                    // in place instead of replacing it, so references held by callers stay
                    // current.
                    return _fieldComments;
            }
        }

        /// <summary>
        /// Collection of referenced Objects
        /// </summary>
        [Documentation("Collection of referenced Objects")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
        [CollectionType("ReferableNamedObject", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<string, IReferableNamedObject> ReferencedObjects
        {
            get
            {
                    // The same in-place instance rule applies: the dictionary is created once and
                    // then synchronized.
                    return _fieldReferencedObjects;
            }
        }

        /// <summary>
        /// Collection of references to folders.
        /// </summary>
        [Documentation("Collection of references to folders.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
        [CollectionType("Folder", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.ServerObject)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<string, Folder> ReferencedFolders
        {
            get
            {
                    // The folder dictionary is created once and then synchronized in place by each
                    // load.
                    return _fieldReferencedFolders;
            }
        }

        /// <summary>
        /// Collection which contains references to external documents.
        /// </summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks
        {
            get
            {
                    // The link list is created once and then synchronized in place, keeping the
                    // server's order.
                    return _fieldExternalLinks;
            }
        }
        #endregion Properties

        #region Communication
        private IMultiLineJob GetChannel()
        {
            // The channel is fetched from the session manager on each call, keyed by the contract
            // name and this instance's session. Every remote operation in this class goes through
            // it.
            return SessionManager.GetChannel<IMultiLineJob>("IMultiLineJob", SessionInstance);
        }
        #endregion Communication

        #region IProxy
        /// <summary>
        /// Gets the ServiceContract object.
        /// </summary>
        /// <returns>The ServiceContract object.</returns>
        object IProxy.GetProxy()
        {
            // Exposes the same channel that GetChannel returns, typed as object.
            return GetChannel();
        }
        #endregion IProxy

        #region Collection Management
        /// <summary>
        /// Processes a Create Notification about this Object from the DataLayer.
        /// Creates a new subobject and attaches it to this object based on the AttachmentID supplied
        /// in the parameter notificationCreate.
        /// </summary>
        /// <param name="notificationCreate"></param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // The association id on the notification selects which member receives it.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.MultiLineJob_m_spOptimizerStream:
                    // A stream is created from the notification only when none exists or the
                    // existing one has OID 0; otherwise the notification does not change the
                    // stream.
                    if (_fieldOptimizerStream == null || _fieldOptimizerStream.OID == 0)
                    {
                        _fieldOptimizerStream = ObjectInstanceHelper.GetOrCreateNonserverForCreateNotification<StreamWrapper>(SessionInstance, notificationCreate, this);
                    }
                    break;

                case AssociationId.MultiLineJob_m_spComments:
                        // Collection notifications are delegated without a null check. This relies
                        // on LoadData having created the collections first.
                        _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;

                case AssociationId.MultiLineJob_m_spReferencedObjects:
                        _fieldReferencedObjects.ProcessCreateNotification(notificationCreate);
                    break;

                case AssociationId.MultiLineJob_m_spReferencedFolders:
                        _fieldReferencedFolders.ProcessCreateNotification(notificationCreate);
                    break;

                case AssociationId.MultiLineJob_m_spExternalLinks:
                        _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;

                default:
                    // Association ids not handled above go to the custom hook.
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Called when the Data Layer detects an object being deleted.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">The OID of the SubObject to delete</param>
        /// <returns>A value indicating a successful delete operation (True means delete ok, false means delete failed)</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The stream is checked first, then each collection in a fixed order. The first member
            // that handles the OID ends the search with true; only if none does is the custom hook
            // asked.
            if (_fieldOptimizerStream != null)
            {
                if (_fieldOptimizerStream.OID == nDeleteSubObjectOid)
                {
                    // A matching stream is also removed from the named server parent, when there
                    // is one, before the field is cleared.
                    if (ServerParentNamed != null)
                        ServerParentNamed.RemoveSubObject(_fieldOptimizerStream);
                    _fieldOptimizerStream = null;
                    return true;
                }
            }
            
                if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
                {
                    return true;
                }
            if (_fieldReferencedObjects.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            if (_fieldReferencedFolders.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Processes an Update notification, that the data layer has sent because an object in the framework has been updated.
        /// </summary>
        /// <param name="notificationUpdate">The notification data about the changed properties.</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // Each packet is handled on its own, with its own version number.
            foreach (NotificationUpdatePacket notificationPacket in notificationUpdate.Packets)
            {
                int version = notificationPacket.Version;
                switch ((PropertyId)notificationPacket.PropertyId_Int)
                {
                    case PropertyId.MultiLineJob_OptimizerStream:
                        // The new value is cast directly to StreamWrapper, so a packet for this
                        // property carrying another type throws InvalidCastException. The field is
                        // passed by ref so the update can replace it.
                        SetVersionAndUpdate<StreamWrapper>(PropertyId.MultiLineJob_OptimizerStream, version, ref _fieldOptimizerStream, (StreamWrapper)notificationPacket.NewValue);
                        break;
            

                    default:
                        // Property ids not handled here go to the custom update hook.
                        OnCustomProcessUpdateNotification(notificationPacket);
                        break;
                }
            }
        }
        #endregion Collection Management

        #region Arch
        /// <summary>
        /// Finds an object in the ServerObject's collection hierarchy and returns it.
        /// </summary>
        /// <param name="nOid">The oid to search for</param>
        /// <returns>The requested object or null if the object was not found.</returns>
        public override IObject FindObject(int nOid)
        {
            // Public wrapper that logs the start only when debug logging is on, delegates to
            // InternalFindObject, and logs and rethrows errors. The finally block always logs the
            // outcome; after an exception returnObject is still null, so it logs a miss before the
            // rethrow continues.
            IObject returnObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            try
            {
                returnObject = InternalFindObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.FindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (returnObject != null)
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, returnObject.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
            }
            return returnObject;
        }

        /// <summary>
        /// Finds an object in the ServerObject's collection hierarchy done all the way down (including the same level) and returns it.
        /// </summary>
        /// <param name="nOid">The oid to search for</param>
        /// <returns>The requested object or null if the object was not found.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper pattern as FindObject around the deep search through every member.
            IObject returnObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            try
            {
                returnObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (returnObject != null)
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, returnObject.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
            }
            return returnObject;
        }

        /// <summary>
        /// Finds all ServerObject objects in the ServerObject's collection hierarchy done all the way down (including the same level)
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Set to true in order to only include loaded objects</param>
        /// <param name="nHierarchyLevel">Initial hierarchy level</param>
        /// <param name="dictServerObjects">The list of objects to include new objects in</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before any logging. The count logged in finally is the
            // dictionary's size after the walk, including entries the caller had already put in
            // it.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Finds all SubObject objects in the ServerObject's collection hierarchy done all the way down (including the same level)
        /// </summary>
        /// <param name="childObjects">List of all SubObjects</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // This wrapper logs only errors; there is no start or result log.
            if (childObjects == null) throw new ArgumentNullException("childObjects");
            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        /// <summary>
        /// Finds a ServerObject object in the ServerObject's collection hierarchy and returns it.
        /// </summary>
        /// <param name="nServerObjectId">The ServerObject oid to search for</param>
        /// <returns>The requested object or null if the object was not found.</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Same wrapper pattern as FindObject around the server-object search.
            IObject returnObject = null;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            try
            {
                returnObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.FindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                if (returnObject != null)
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, returnObject.GetType().Name, ToString());
                else
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
            }
            return returnObject;
        }

        /// <summary>
        /// Called in order to determine if an ObjectBase derived object is referenced in this ServerObjectBase hierarchy.
        /// </summary>
        /// <param name="nOid">The OID of the object to look for</param>
        /// <returns>True if the ServerObject contains references to it</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // The result is logged in finally on every call, not only when debug logging is on.
            bool returnValue = false;
            if (Logger.IsDebugEnabled)
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            try
            {
                returnValue = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, returnValue, ToString());
            }
            return returnValue;
        }

        #region IUndo
        /// <summary>
        /// Called during an Undo Operation to start the undo operation or to delegate it to children.
        /// </summary>
        /// <param name="operation">The operation to undo</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is read. With no specific cases in the
            // switch, every property id goes to OnCustomUndo, and whatever it returns is written
            // back into the same undo item.
            UndoProperty undoItem = operation[0];
            PropertyId id = undoItem.Id;
            object value = undoItem.Value;
            switch (id)
            {
                default:
                    value = OnCustomUndo(id, value);
                break;
            }
            undoItem.Value = value;
        }
        #endregion IUndo

        #region Arch Private
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                // A match on this job's own OID returns the job itself before any sub-object
                // search.
                if (OID == nOid)
                {
                    return this;
                }
                // Otherwise the search is left to the base's sub-object lookup.
                return InternalFindSubObject(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.InternalFindObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject returnObject = null;
                if (OID == nOid)
                {
                    return this;
                }
                // Members are searched in the order stream, comments, referenced objects,
                // referenced folders, links. For each member, the search inside it runs before its
                // own OID is compared, and the first hit is returned.
                if(_fieldOptimizerStream != null)
                {
                    returnObject = ((InternalIObject)_fieldOptimizerStream).InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldOptimizerStream.OID == nOid)
                    {
                        return _fieldOptimizerStream;
                    }
				}
                if(_fieldComments != null)
                {
                    returnObject = _fieldComments.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldComments.OID == nOid)
                    {
                        return _fieldComments;
                    }
				}
                if(_fieldReferencedObjects != null)
                {
                    returnObject = _fieldReferencedObjects.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldReferencedObjects.OID == nOid)
                    {
                        return _fieldReferencedObjects;
                    }
				}
                if(_fieldReferencedFolders != null)
                {
                    returnObject = _fieldReferencedFolders.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldReferencedFolders.OID == nOid)
                    {
                        return _fieldReferencedFolders;
                    }
				}
                if(_fieldExternalLinks != null)
                {
                    returnObject = _fieldExternalLinks.InternalFindObjectDeep(nOid);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                    if (_fieldExternalLinks.OID == nOid)
                    {
                        return _fieldExternalLinks;
                    }
				}
                // Only when no member matched is the custom hook asked; its result, possibly null,
                // is returned.
                returnObject = OnInternalFindObjectDeep(nOid);
                return returnObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject returnObject = null;
                if (OID == nServerObjectId)
                {
                    return this;
                }
                // Unlike the deep search, members' own OIDs are not compared here; each member's
                // own server-object search decides.
                if(_fieldOptimizerStream != null)
                {
                    returnObject = ((InternalIObject)_fieldOptimizerStream).InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                }

                if(_fieldComments != null)
                {
                    returnObject = _fieldComments.InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                }

                if(_fieldReferencedObjects != null)
                {
                    returnObject = _fieldReferencedObjects.InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                }

                if(_fieldReferencedFolders != null)
                {
                    returnObject = _fieldReferencedFolders.InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                }

                if(_fieldExternalLinks != null)
                {
                    returnObject = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
                    if (returnObject != null)
                    {
                        return returnObject;
                    }
                }

                returnObject = OnInternalFindServerObject(nServerObjectId);
                return returnObject;
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once before descending, so every member is walked at the
                // caller's level plus one: a call with 0 passes 1 to each member.
                nHierarchyLevel++;
                // Resource members are skipped, so their children are never collected.
                if(_fieldOptimizerStream != null && !_fieldOptimizerStream.IsResourceObject)
                {
                    ((InternalIObject)_fieldOptimizerStream).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                if(_fieldComments != null && !_fieldComments.IsResourceObject)
                {
                    _fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                if(_fieldReferencedObjects != null && !_fieldReferencedObjects.IsResourceObject)
                {
                    _fieldReferencedObjects.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                if(_fieldReferencedFolders != null && !_fieldReferencedFolders.IsResourceObject)
                {
                    _fieldReferencedFolders.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                if(_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject)
                {
                    _fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
				}
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Members that are resource objects or named objects are skipped, so only plain
                // sub-objects add to the list.
                if(_fieldOptimizerStream != null && !_fieldOptimizerStream.IsResourceObject && !_fieldOptimizerStream.IsNamedObject)
                {
                    ((InternalIObject)_fieldOptimizerStream).InternalGetChildSubObjects(childObjects);
				}
                if(_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
                {
                    _fieldComments.InternalGetChildSubObjects(childObjects);
				}
                if(_fieldReferencedObjects != null && !_fieldReferencedObjects.IsResourceObject && !_fieldReferencedObjects.IsNamedObject)
                {
                    _fieldReferencedObjects.InternalGetChildSubObjects(childObjects);
				}
                if(_fieldReferencedFolders != null && !_fieldReferencedFolders.IsResourceObject && !_fieldReferencedFolders.IsNamedObject)
                {
                    _fieldReferencedFolders.InternalGetChildSubObjects(childObjects);
				}
                if(_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
                {
                    _fieldExternalLinks.InternalGetChildSubObjects(childObjects);
				}
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Returns true as soon as this job's OID, a member's own OID or anything inside a
                // member matches. Members are checked in the same order as in the deep search, and
                // the custom hook decides only when none matched.
                if (OID == nOid)
                {
                    return true;
                }
                if(_fieldOptimizerStream != null)
                {
                    if (((InternalIObject)_fieldOptimizerStream).InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldOptimizerStream.OID == nOid)
                    {
                        return true;
                    }
				}
                if(_fieldComments != null)
                {
                    if (_fieldComments.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldComments.OID == nOid)
                    {
                        return true;
                    }
				}
                if(_fieldReferencedObjects != null)
                {
                    if (_fieldReferencedObjects.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldReferencedObjects.OID == nOid)
                    {
                        return true;
                    }
				}
                if(_fieldReferencedFolders != null)
                {
                    if (_fieldReferencedFolders.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldReferencedFolders.OID == nOid)
                    {
                        return true;
                    }
				}
                if(_fieldExternalLinks != null)
                {
                    if (_fieldExternalLinks.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldExternalLinks.OID == nOid)
                    {
                        return true;
                    }
				}
                return OnInternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception exception)
            {
                Logger.DoLog("MultiLineJob.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, exception);
                throw;
            }
        }
        #endregion Arch Private
        #endregion Arch
    }

}
