/*
 * Represents a cluster job held by a remote service and keeps a local copy of its data. Each
 * public constructor asks the service, over the channel from GetChannel, to create a new object
 * either in the session's temporary ClusterJob folder or in a given folder, optionally with a name
 * and user text, and passes the returned data contract to LoadData. The internal constructors
 * instead load an existing object by OID or path, or take a contract that was already fetched.
 * Every remote call sits in the same retry loop, which shares the session's IsServiceAlive flag
 * and uses an attempt counter that changes only through the ReliableChannelHelper calls.
 * Constructors without a session argument work on SessionInstance as the base class leaves it,
 * while the others hand their session to the base constructor first.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

using Cyretix.As.Oib.Common.Proxy.Logging;

using Cyretix.As.Oib.SiplacePro.Contracts;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Summary description for ClusterJob.
    /// </summary>
    [Serializable()]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor",
        "Siemens.SiplacePro.Framework")]
    public sealed partial class ClusterJob : ServerObjectBase, IReferableNamedObject, IDeserializationCallback
    {
        /// <summary>
        /// Gives callers this same instance typed as NamedObjectBase. Returning this compiles, so
        /// the class derives from NamedObjectBase through ServerObjectBase, and no conversion or
        /// copy takes place.
        /// </summary>
        [Model(false)]
        public NamedObjectBase AsNamedObjectBase
        {
            get
            {
                return this;
            }
        }


        #region Deserialization

        /// <summary>
        /// Runs after the serialized object graph has been rebuilt. The session instance is
        /// switched to Session.InitializingSessionForDeserialization first, because the cache step
        /// below reads _session. A resource object is then registered in that session's object
        /// cache under its OID. Parent links are restored only after that.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // Initialize session static object for deserialization
            // of complex objects
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // the following lines are necessary:
            if ((_session != null) && (IsResourceObject))
                _session.ObjectCache.AddStaticObject(OID, this);

            // Parent links are restored last, once the session and the cache entry are in place.
            // When _session is null or IsResourceObject is false, the cache step is skipped and
            // only this call runs.
            SetParentsAfterDeserialization();
        }

        #endregion // Deserialization

        #region Constructors

        /// <summary>
        /// Creates a new instance of this class in a temporary folder,<br></br>
        /// to be used only by CreateFromFolder in ClusterJobServer;<br></br>
        /// this is not meant to be a public constructor.
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterJob(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterJob()
        {
            // No session reaches the base constructor here, so SessionInstance is whatever the
            // base class supplies. The scope covers the whole create-and-load step: Commit runs
            // only if the loop ends without an exception escaping, and a rethrown error disposes
            // the scope without committing.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // The body never increments this counter itself; only the helpers that receive it
                // by ref can change it. The loop therefore ends either at the break after a
                // successful load or once those helpers have pushed the counter up to
                // MaxNumberOfRetryAttempts.
                int reliableChannelAttempts = 0;

                // If MaxNumberOfRetryAttempts is zero or less, the body never runs, no data is
                // loaded, and control goes straight to Commit.
                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // The remote call is tried only while the service is marked alive or the
                        // session is still initializing. Otherwise this pass goes to
                        // ForceCheckAlive instead, which gets the counter by ref, and the
                        // condition is tested again on the next pass.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // With no folder given, the new object goes into the session's
                            // temporary folder for ClusterJob objects. That folder is looked up
                            // again on each pass that reaches this branch.
                            int nTempFolderOID =
                                SessionInstance.GetTempFolder(ObjectServerType.ClusterJob).OID;

                            // The service creates the object and returns its data contract, which
                            // LoadData copies into this instance. The alive flag is set only after
                            // both calls return.
                            LoadData(GetChannel().CreateFromFolder(nTempFolderOID));
                            // Reaching this line shows the channel worked, so the shared flag is
                            // set for later calls on the same session. The break then leaves the
                            // loop without touching the counter.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        // Communication faults and socket faults are handled the same way. The
                        // helper records the failure through the ref counter, and the loop tries
                        // again while attempts remain.
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other exception is logged at Critical level with the constructor's
                        // signature and then rethrown unchanged. It ends the retry loop at once,
                        // and the using block disposes the scope without Commit.
                        Logger.DoLog("ClusterJob(): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                // Reached only when the loop exits normally, either after the break that follows a
                // successful load or after the counter hits the limit.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance of this class,<br></br>
        /// to be used only by CreateFromFolder in ClusterJobServer;<br></br>
        /// this is not meant to be a public constructor.<br></br>
        /// Parameters:<br></br>
        ///     folder = Name of the folder which is to<br></br>
        ///              contain the new instance.
        /// </summary>
        /// <param name="folder"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterJobProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterJob(Folder folder)
        {
            // Uses the same retry pattern and scope handling as the parameterless constructor;
            // only the target folder differs.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // The object is created in the caller's folder instead of the
                            // temporary one. folder.OID is read inside the try, so a null folder
                            // raises a NullReferenceException that lands in the general catch, is
                            // logged and is rethrown.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance of this class in a temporary folder,<br></br>
        /// to be used only by CreateFromFolder and CreateFromFolderWithName in ClusterJobServer;<br></br>
        /// this is not meant to be a public constructor.<br></br>
        /// Parameters:<br></br>
        ///     strName   = Name to be given to the new instance.
        ///                 If strName = null or strName = "", then no name is given to the new instance.<br></br>
        ///     strUserText = User text to be given to the new instance.<br></br>
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterJob(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterJob(string strName, string strUserText)
        {
            // Works like the parameterless constructor, but the create call also carries a name
            // and user text.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            int nTempFolderOID =
                                SessionInstance.GetTempFolder(ObjectServerType.ClusterJob).OID;

                            // This class does not check strName or strUserText. Both go to the
                            // service exactly as given, together with the temporary folder's OID.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(
                                        nTempFolderOID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // The log text names this overload, which tells apart failures from
                        // constructors that otherwise share identical loops.
                        Logger.DoLog("ClusterJob(string strName,string strUserText): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance of this class,<br></br>
        /// to be used only by CreateFromFolder and CreateFromFolderWithName in ClusterJobServer;<br></br>
        /// this is not meant to be a public constructor.<br></br>
        /// Parameters:<br></br>
        ///     folder    = Name of the folder which is to contain the new instance.<br></br>
        ///     strName   = Name to be given to the new instance.<br></br>
        ///                 If strName = null or strName = "", then no name is given to the new instance.<br></br>
        ///     strUserText = User text to be given to the new instance.<br></br>
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterJob(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterJob(Folder folder, string strName, string strUserText)
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // Combines an explicit folder with a name and user text. The folder
                            // must be non-null, for the same reason as in the folder-only
                            // constructor.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(
                                    folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance of this class,<br></br>
        /// to be used only by CreateFromFolder and CreateFromFolderWithName in ClusterJobServer;<br></br>
        /// this is not meant to be a public constructor.<br></br>
        /// Parameters:<br></br>
        ///     folder    = Name of the folder which is to contain the new instance.<br></br>
        ///     strName   = Name to be given to the new instance.<br></br>
        ///                 If strName = null or strName = "", then no name is given to the new instance.<br></br>
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ClusterJob(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ClusterJob(Folder folder, string strName)
        {
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // Uses CreateFromFolderWithName, so only the name is sent and no user
                            // text accompanies it.
                            LoadData(GetChannel().CreateFromFolderWithName(
                                    folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new (temporary) instance of this class using the specified session.
        /// </summary>
        /// <param name="session"></param>
        public ClusterJob(Session session) : base(session)
        {
            // base(session) runs before this body, so SessionInstance here is the given session.
            // Its retry limit, alive flag, temporary folder and channel are the ones used below.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // The temporary folder is looked up on the given session, not on a
                            // shared default.
                            int nTempFolderOID =
                                SessionInstance.GetTempFolder(ObjectServerType.ClusterJob).OID;

                            // The flow is the same as in the parameterless constructor: create,
                            // load the returned contract, mark the given session alive, then
                            // break.
                            LoadData(GetChannel().CreateFromFolder(nTempFolderOID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance in the specified folder using the specified session.
        /// </summary>
        /// <param name="folder"></param>
        public ClusterJob(Folder folder, Session session) : base(session)
        {
            // The folder is supplied by the caller, while the retries, the alive flag and the
            // commit all belong to the given session.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // The folder's OID is read on every attempt, so a null folder fails
                            // inside the try and is logged and rethrown.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }

                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance in a temporary folder with the specified name and user text using the specified session.
        /// </summary>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        public ClusterJob(string strName, string strUserText, Session session) : base(session)
        {
            // The temporary folder comes from the given session, and the name and user text go to
            // the service unchanged.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            int nTempFolderOID =
                                SessionInstance.GetTempFolder(ObjectServerType.ClusterJob).OID;

                            // The name and user text are sent on each retry; nothing is cached
                            // between attempts.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(
                                        nTempFolderOID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance in the specified folder with the specified name and user text using the specified session.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        /// <param name="strUserText"></param>
        public ClusterJob(Folder folder, string strName, string strUserText, Session session) : base(session)
        {
            // This is the most specific public form: an explicit folder, a name, user text and a
            // session.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // The create call is repeated in full on each retry that reaches this
                            // branch.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(
                                    folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Creates a new instance in the specified folder with the specified name using the specified session.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="strName"></param>
        public ClusterJob(Folder folder, string strName, Session session) : base(session)
        {
            // Same as the constructor with folder, name and user text, but without the user text.
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                int reliableChannelAttempts = 0;

                while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                        }
                        else
                        {
                            // CreateFromFolderWithName is called on the channel of the given
                            // session.
                            LoadData(GetChannel().CreateFromFolderWithName(
                                    folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    catch (CommunicationException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (System.Net.Sockets.SocketException e)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ClusterJob(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Critical, ex);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="nOid"></param>
        /// <param name="session"></param>
        internal ClusterJob(int nOid, Session session) : base(session)
        {
            // Loads an existing object by OID instead of creating one. Unlike the public
            // constructors, this path opens no transaction scope.
            Load(nOid);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="strPath"></param>
        /// <param name="session"></param>
        internal ClusterJob(string strPath, Session session) : base(session)
        {
            // Loads an existing object by path, again with no transaction scope.
            Load(strPath);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="data"></param>
        internal ClusterJob(Contracts.Data.Business.Objects.ClusterJob data, Session session) : base(session)
        {
            // Copies a contract that was already fetched, so no channel call and no retry loop are
            // involved.
            LoadData(data);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        /// <param name="data"></param>
        internal ClusterJob(Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session) : base(session)
        {
            // The explicit cast throws InvalidCastException when data is a NamedObjectBase
            // contract of another type. LoadDataFromBase, by contrast, ignores input of the wrong
            // type.
            LoadData((Contracts.Data.Business.Objects.ClusterJob)data);
        }

        #endregion // Constructors
        
        #region Methods

        /// <summary>
        /// Fetches an existing object by OID through LoadNi and loads its data, using the same
        /// retry loop as the constructors. If the counter reaches the limit first, the method
        /// simply returns and the fields keep their initial values.
        /// </summary>
        private void Load(int nOid)
        {
            // The counter is local, so every Load call starts with a fresh allowance of attempts.
            int reliableChannelAttempts = 0;

            while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                    }
                    else
                    {
                        // LoadNi receives the OID unchecked. The returned contract is handed
                        // straight to LoadData.
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                }
                catch (Exception ex)
                {
                    // Any error other than a communication or socket fault is logged with this
                    // overload's signature and then propagates to the internal constructor that
                    // called it.
                    Logger.DoLog("ClusterJob.Load(int nOid): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        /// <summary>
        /// Works like Load(int), except that the service looks up the object by path.
        /// </summary>
        private void Load(string strPath)
        {
            int reliableChannelAttempts = 0;

            while (reliableChannelAttempts < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref reliableChannelAttempts);
                    }
                    else
                    {
                        // The path is passed to LoadNi as given; this method does not validate it.
                        LoadData(GetChannel().LoadNi(strPath));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                catch (CommunicationException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                }
                catch (System.Net.Sockets.SocketException e)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref reliableChannelAttempts, e, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ClusterJob.Load(string strPath): Got exception!", Logger.LogLevel.Critical, ex);
                    throw;
                }
            }
        }

        #endregion // Methods

        #region LoadFramework

        /// <summary>
        /// Called with a general ObjectBase contract. The as-cast yields null for null input or for
        /// any other contract type, and in that case nothing is loaded and no error is raised.
        /// </summary>
        internal override void LoadDataFromBase(Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Contracts.Data.Business.Objects.ClusterJob clusterJob = data as Contracts.Data.Business.Objects.ClusterJob;
            if (clusterJob != null)
                LoadData(clusterJob);
        }

        #endregion // LoadFramework

        #region Fields

        /// <summary>
        /// Paired with _fieldSetupRef below. Being readonly, this Coupler instance is never
        /// replaced after construction.
        /// </summary>
        private readonly Coupler _fieldSetupRefId = new Coupler();

        /// <summary>
        /// Stays null until something assigns it.
        /// </summary>
        private Setup _fieldSetupRef = null;

        /// <summary>
        /// Starts as an empty string rather than null.
        /// </summary>
        private string _fieldOptimizerId = "";

        // these are references

        private readonly Coupler _fieldJobFolderId = new Coupler();
        /// <summary>
        /// Each folder Coupler is paired with one of the Folder fields further down, which start as
        /// null.
        /// </summary>
        private readonly Coupler _fieldRecipeFolderId = new Coupler();
        private readonly Coupler _fieldSetupFolderId = new Coupler();
        private readonly Coupler _fieldTableFolderId = new Coupler();

        /// <summary>
        /// These are paired with _fieldInventory and _fieldRestriction below.
        /// </summary>
        private readonly Coupler _fieldInventoryId = new Coupler();
        private readonly Coupler _fieldRestrictionId = new Coupler();

        /// <summary>
        /// The collection fields start as null, so code that reads them must handle null until they
        /// are assigned.
        /// </summary>
        private ListProxy<Job> _fieldJobs = null;
        /// <summary>
        /// Keyed by Component, so each component maps to at most one ComponentMaxSetupCount.
        /// </summary>
        private DictionaryProxy<Component, ComponentMaxSetupCount> _fieldCompMaxSetupCounts = null;
        /// <summary>
        /// String keys map to StreamWrapper values; _fieldXMLClusterKeyData below holds a single
        /// StreamWrapper.
        /// </summary>
        private DictionaryProxy<string, StreamWrapper> _fieldXMLClusterParams = null;
        private StreamWrapper _fieldXMLClusterKeyData = null;

        /// <summary>
        /// Keyed by string, so each key holds at most one ClusterRecipe.
        /// </summary>
        private DictionaryProxy<string, ClusterRecipe> _fieldClusterRecipes = null;

        /// <summary>
        /// A plain list, so the same ClusterRecipe could appear more than once.
        /// </summary>
        private ListProxy<ClusterRecipe> _fieldRecipesInAllClusters = null;
        /// <summary>
        /// Keyed by string; the inclusive and exclusive maps share the same key and value types.
        /// </summary>
        private DictionaryProxy<string, ClusterRecipeList> _fieldRecipesInclusive = null;
        private DictionaryProxy<string, ClusterRecipeList> _fieldRecipesExclusive = null;

        /// <summary>
        /// Defaults to IgnoreSplitLevel until it is loaded or set.
        /// </summary>
        private SplitTableMode _fieldSplitTableModeSetting = SplitTableMode.IgnoreSplitLevel;

        /// <summary>
        /// These object references are not readonly and start as null, unlike the Coupler fields
        /// above.
        /// </summary>
        private Folder _fieldJobFolder;
        private Folder _fieldRecipeFolder;
        private Folder _fieldSetupFolder;
        private Folder _fieldTableFolder;
        private Inventory _fieldInventory;
        private OptRestrictions _fieldRestriction;
        /// <summary>
        /// Keyed by int, so each key holds at most one comment string.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments = null;
        /// <summary>
        /// Starts as null like the other collections.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks = null;

        #endregion
    }
}
