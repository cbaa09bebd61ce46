/*
 * Builds Component proxies in three ways: by asking the server, through the session's channel, to
 * create a component in a folder; by loading an existing one by OID or path; or by wrapping
 * contract data already in hand. Each server call here runs in a retry loop bounded by the
 * session's MaxNumberOfRetryAttempts, and a dead, non-initializing service triggers
 * ReliableChannelHelper.ForceCheckAlive before any call. Communication and socket failures go to
 * HandleCommunicationError, and any other exception is logged and rethrown. On success the session
 * is marked alive and the returned data passes to LoadData. The creating constructors wrap that
 * loop in a TransactionScope that is committed after the loop.
 */
#pragma warning disable 1591

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
    using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
    using Cyretix.As.Oib.SiplacePro.Proxy.Types;
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.Net.Sockets;
    using ContractData = Cyretix.As.Oib.SiplacePro.Contracts.Data;
    using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
    using ProxyBiz = Cyretix.As.Oib.SiplacePro.Proxy.Business;

    /// <summary>Wrapper proxy class for non-electrical part.</summary>
    public sealed partial class Component : ServerObjectBase, IRestrictionObjectBase, IDeserializationCallback
    {
        #region Constructors

        /// <summary>
        /// Creates a Component instance
        /// </summary>
        /// <param name="folder">Sets Component Folder</param>
        /// <param name="session">Sets Component session</param>
        public Component(Folder folder, Session session)
            : base(session)
        {
            // The scope is tied to the session and disposed by the using block either way; a
            // rethrow from the general catch leaves it without Commit.
            using (var transaction = new TransactionScope(SessionInstance))
            {
                // rep is only changed by the helpers that receive it by reference, so the loop
                // ends only by break, by rethrow, or by those helpers raising rep to
                // MaxNumberOfRetryAttempts. With a limit of 0 the body never runs, and the
                // component is committed without any data loaded.
                int rep = 0;
                while (rep < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // The IsInitializing test lets calls through while the session is still
                        // starting, even though IsServiceAlive is false then.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rep);
                            // continue skips the server call and re-tests the loop condition with
                            // whatever rep the alive check left behind.
                            continue;
                        }
                        // The server creates the component in the given folder and returns its
                        // contract data, which LoadData copies into this proxy. folder.OID is read
                        // inside the try, so a null folder ends up in the general catch and is
                        // logged and rethrown.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        // A successful round trip marks the shared session alive again, so later
                        // calls on this session skip the alive check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex_comm_server)
                    {
                        // CommunicationException and SocketException are handled as retryable: the
                        // helper gets the counter and the session, and the loop tries again.
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_comm_server, SessionInstance);
                    }
                    catch (SocketException ex_socket)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_socket, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is logged with the constructor signature and rethrown
                        // unchanged, so Commit is skipped.
                        Logger.DoLog("Component(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                // Reached both after a successful break and after the counter runs out, so leaving
                // the loop by exhaustion does not throw here.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates a Component instance
        /// </summary>
        /// <param name="strName">Name of component</param>
        /// <param name="strUserText">UserText of component</param>
        /// <param name="session">Sets Component session</param>
        public Component(string strName, string strUserText, Session session)
            : base(session)
        {
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int rep = 0;
                while (rep < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rep);
                            continue;
                        }
                        // Without a folder argument, the session supplies a temporary folder for
                        // Component objects and its OID becomes the creation target. The lookup
                        // sits inside the try, so its communication failures are retried along
                        // with the create call.
                        int nFolderOid = SessionInstance.GetTempFolder(ObjectServerType.Component).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nFolderOid, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex_comm_server)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_comm_server, SessionInstance);
                    }
                    catch (SocketException ex_socket)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_socket, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Component(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates a Component instance
        /// </summary>
        /// <param name="folder">Component folder</param>
        /// <param name="strName">Name of component</param>
        /// <param name="strUserText">UserText of component</param>
        /// <param name="session">Sets Component session</param>
        public Component(Folder folder, string strName, string strUserText, Session session)
            : base(session)
        {
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int rep = 0;
                while (rep < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rep);
                            continue;
                        }
                        // Same flow as the folder-only constructor, but the server also receives
                        // the name and user text to set on the new component.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex_comm_server)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_comm_server, SessionInstance);
                    }
                    catch (SocketException ex_socket)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_socket, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Component(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Creates a Component instance
        /// </summary>
        /// <param name="folder">Component folder</param>
        /// <param name="strName">Name of component</param>
        /// <param name="session">Sets Component session</param>
        public Component(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder, string strName, Session session)
            : base(session)
        {
            using (var transaction = new TransactionScope(SessionInstance))
            {
                int rep = 0;
                while (rep < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rep);
                            continue;
                        }
                        // Creates in the given folder with only a name; no user text is sent.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex_comm_server)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_comm_server, SessionInstance);
                    }
                    catch (SocketException ex_socket)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref rep, ex_socket, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("Component(global::Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Loads an existing component by OID through Load, with retries but without a transaction
        /// scope.
        /// </summary>
        internal Component(int nOid, Session session)
            : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Loads an existing component by path through Load, with retries but without a transaction
        /// scope.
        /// </summary>
        internal Component(string strPath, Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Wraps data already fetched elsewhere; no server call, retry loop or transaction is
        /// involved.
        /// </summary>
        internal Component(ContractData.Business.Objects.Component data, Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// The explicit cast throws InvalidCastException if data is not a Component contract
        /// object; a null reference passes through the cast as null.
        /// </summary>
        internal Component(ContractData.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            LoadData((ContractData.Business.Objects.Component)data);
        }

        #endregion Constructors

        #region Methods - Load
        /// <summary>
        /// Loads a component with the specified component OID
        /// </summary>
        /// <param name="nOid">A Number which specify the component OID</param>
        private void Load(int nOid)
        {
            // Same retry scheme as the constructors, but success returns directly. Exhausting the
            // attempts returns without throwing and without having loaded anything.
            int rep = 0;
            while (rep < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rep);
                        continue;
                    }
                    // LoadNi with an OID fetches the component's contract data from the server.
                    LoadData(GetChannel().LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException ex_comm_server)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref rep, ex_comm_server, SessionInstance);
                }
                catch (SocketException ex_socket)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref rep, ex_socket, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("Component.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Loads a component with the specified component path
        /// </summary>
        /// <param name="strPath">A String which specify the component path</param>
        private void Load(string strPath)
        {
            int rep = 0;
            while (rep < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref rep);
                        continue;
                    }
                    // The path overload of LoadNi resolves the component by its path on the server
                    // instead of by OID.
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    return;
                }
                catch (CommunicationException ex_comm_server)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref rep, ex_comm_server, SessionInstance);
                }
                catch (SocketException ex_socket)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref rep, ex_socket, SessionInstance);
                }
                catch (Exception ex)
                {
                    // As in the OID overload, non-communication errors are logged and rethrown
                    // rather than retried.
                    Logger.DoLog("Component.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        #endregion Methods - Load

        #region Base Methods

        /// <summary>
        /// Entry point for callers holding only base-typed contract data.
        /// </summary>
        internal override void LoadDataFromBase(ContractData.Architecture.BaseClasses.ObjectBase data)
        {
            // Only Component contract data is loaded. Any other type, and null, fails the as-test
            // and is ignored without error, leaving this proxy's state unchanged.
            if ((data as ContractData.Business.Objects.Component) != null)
            {
                LoadData((ContractData.Business.Objects.Component)data);
            }
        }
        #endregion Base Methods
    }
}
