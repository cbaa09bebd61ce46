/*
 * Client-side proxy for a production schedule object kept by a remote service. The constructors
 * create or load the server object through a service channel. LoadData copies the returned data
 * into local fields and into three collection proxies: schedule elements, int-keyed comments and
 * external links. Property setters and collection change handlers send each change over the
 * channel inside a TransactionScope, retrying on communication and socket errors, and record the
 * previous value with RollbackManager so IUndo.Undo can swap it back. Server notifications update
 * the fields or go to the collection that owns the association. The Find and GetChild methods walk
 * the line reference and the three collections.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Data = Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects;
using Service = Cyretix.As.Oib.SiplacePro.Contracts.Service;
using ProxyArch = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;





namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Production schedule for a line.
    /// </summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class ProductionSchedule : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        #region Private fields

        /// <summary>
        /// Holds only the OID of the referenced line. LoadData sets it from data.Line, and the Line
        /// setter, Undo and update notifications change it. A loaded coupler with a null _fieldLine
        /// means the Line object has not yet been resolved.
        /// </summary>
        private Coupler _fieldLineId = new Coupler();
        /// <summary>
        /// Cache of the Line object, resolved lazily from _fieldLineId by the getter and by the
        /// deep search methods. LoadData resets it to null so the next read resolves it again
        /// against the freshly loaded OID.
        /// </summary>
        private Line _fieldLine;
        /// <summary>
        /// Created by the first LoadData and only synchronized by later loads, so the handlers
        /// subscribed to it stay attached across reloads. It is null until LoadData has run.
        /// </summary>
        private ListProxy<ProductionScheduleElement> _fieldProductionScheduleElements;
        /// <summary>
        /// Starts at 0, the DefaultValue of the LineControlDownloadSettings property, until
        /// LoadData copies the server value.
        /// </summary>
        private int _fieldLineControlDownloadSettings = 0;
        /// <summary>
        /// Kept as the enum locally but exchanged with the server as an int, through
        /// RandomFeederSetupMode_Int in LoadData and set_RandomFeederSetupMode_Int in the setter.
        /// </summary>
        private RandomFeederSetupMode _fieldRandomFeederSetupMode = RandomFeederSetupMode.Disabled;
        /// <summary>
        /// Comment texts by int key. Each entry also carries an internal key from the server
        /// record, which LoadData uses to tell changed entries from unchanged ones on reload.
        /// </summary>
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// Same lifecycle as _fieldProductionScheduleElements: created once in LoadData, then
        /// synchronized on each reload.
        /// </summary>
        private ListProxy<ExternalLink> _fieldExternalLinks;

        #endregion

        /// <summary>
        /// Returns the production schedule element with the given ID, or null if there is none.
        /// </summary>
        public ProductionScheduleElement GetProductionScheduleElementByGuid(string strGuid)
        {
            // Scans the elements in list order and returns the first whose ID equals strGuid, so
            // with duplicate IDs later elements are never returned. The list field exists only
            // after LoadData has run.
            foreach (ProductionScheduleElement element in _fieldProductionScheduleElements)
            {
                // String equality here is ordinal and case-sensitive. A null strGuid matches an
                // element whose ID is null.
                if (element.ID == strGuid)
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// The serialization runtime calls this once the object graph has been deserialized. The
        /// session is attached first because the cache registration below reads _session.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            SetSessionInstance(ProxyArch.Session.InitializingSessionForDeserialization);
            // Only resource objects are registered here, as static cache entries under their OID.
            // The null check covers the case where SetSessionInstance leaves no session.
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Runs last, after the object has been bound to a session.
            SetParentsAfterDeserialization();
        }

        #region Constructors

        #region Obsolete


        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use ProductionSchedule(ProxyArch.Session session) if you are connecting to more than one adapter.")
        ]
        public ProductionSchedule()
        {
            // Create object in temp folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Retry loop used around every server call in this class. The counter is passed by
                // reference to ForceCheckAlive and HandleCommunicationError, and only they change
                // it. The loop therefore ends either at the break after a successful call or once
                // those helpers have raised the counter to MaxNumberOfRetryAttempts. Any other
                // exception is logged and rethrown at once.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // The server is called when the service is marked alive, or while the
                        // session is still initializing even if it is not yet marked alive.
                        // Otherwise the alive check runs and the loop comes round again.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            // With no folder given, the new schedule is created in the session's
                            // temp folder for production schedules. The folder OID is looked up
                            // again on each attempt.
                            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.ProductionSchedule).OID;
                            // CreateFromFolder returns the new object's data. LoadData copies it
                            // into this proxy, which gives it its OID and builds its collections.
                            LoadData(GetChannel().CreateFromFolder(oidTempFolder));
                            // A successful call marks the service alive, so later calls on this
                            // session skip the alive check.
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        // Communication and socket errors are both handed to the same helper with
                        // the shared counter; the loop then tries again unless the counter has
                        // reached the limit.
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(): Got exception!", Logger.LogLevel.Error, e);
                        // Rethrowing leaves the TransactionScope uncommitted; the using block
                        // still disposes it on the way out.
                        throw;
                    }
                }
                // Reached once the loop ends, either through the break or through the retry
                // counter reaching its limit.
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use ProductionScheduleProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter."
        )]
        public ProductionSchedule(Folder folder)
        {
            // Create object in specified folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Same retry loop as the parameterless constructor, but the object is created in
                // the given folder. A null folder fails on folder.OID inside the try, and that
                // exception is logged and rethrown by the general catch.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            // The folder's OID is the only thing the server receives about the
                            // folder.
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use ProductionSchedule(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter."
        )]
        public ProductionSchedule(string strName, string strUserText)
        {
            // Create object in temp folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Creates the object in the temp folder and passes the name and user text in the
                // create call itself rather than setting them afterwards.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.ProductionSchedule).OID;
                            // Both strings go to the server as given; this class does no checks on
                            // them.
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(oidTempFolder, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use ProductionSchedule(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter."
        )]
        public ProductionSchedule(Folder folder, string strName, string strUserText)
        {
            // Create object in specified folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Folder, name and user text all go into one CreateFromFolderWithNameUserText
                // call, under the same retry loop and transaction as the other constructors.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [Obsolete(
            "This constructor only works when connecting to one SPI adapter. Please use ProductionSchedule(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter."
        )]
        public ProductionSchedule(Folder folder, string strName)
        {
            // Create object in specified folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Creates the object in the given folder with a name only, through
                // CreateFromFolderWithName.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductionSchedule(ProxyArch.Session session)
            : base(session)
        {
            // Create object in temp folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // The session-taking constructors hand the session to the base constructor before
                // the body runs; after that, the body matches the parameterless constructor.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            // The temp folder is looked up through the session passed in, so each
                            // session creates into its own temp folder.
                            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.ProductionSchedule).OID;
                            LoadData(GetChannel().CreateFromFolder(oidTempFolder));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductionSchedule(Folder folder, ProxyArch.Session session)
            : base(session)
        {
            // Create object in specified folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Counterpart of the obsolete folder constructor, but it runs against the session
                // given here.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolder(folder.OID));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductionSchedule(string strName, string strUserText, ProxyArch.Session session)
            : base(session)
        {
            // Create object in temp folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Counterpart of the obsolete name and user text constructor, creating in the temp
                // folder of the given session.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            int oidTempFolder = SessionInstance.GetTempFolder(ObjectServerType.ProductionSchedule).OID;
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(oidTempFolder, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductionSchedule(Folder folder, string strName, string strUserText, ProxyArch.Session session)
            : base(session)
        {
            // Create object in specified folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Creates in the given folder with name and user text, using the passed session
                // for the channel, the retry counter limit and the transaction.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ProductionSchedule(Folder folder, string strName, ProxyArch.Session session)
            : base(session)
        {
            // Create object in specified folder
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Creates in the given folder with a name only, against the passed session.
                int retryAttempt = 0;
                while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                        }
                        else
                        {
                            LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                    }
                    // handle communication exception, retry connection
                    catch (CommunicationException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    // handle socket exception, retry connection
                    catch (System.Net.Sockets.SocketException exc)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                    }
                    catch (Exception e)
                    {
                        Logger.DoLog("ProductionSchedule(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, e);
                        throw;
                    }
                }
                transactionScope.Commit();
            }
        }

        /// <summary>
        /// Loads an existing server object by OID. Unlike the public constructors, loading runs
        /// without a TransactionScope.
        /// </summary>
        internal ProductionSchedule(int nOid, ProxyArch.Session session)
            : base(session)
        {
            Load(nOid);
        }

        /// <summary>
        /// Loads an existing server object by path through the LoadNi overload that takes a string.
        /// </summary>
        internal ProductionSchedule(string strPath, ProxyArch.Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Wraps data that has already been fetched, so no server call is made.
        /// </summary>
        internal ProductionSchedule(Data.ProductionSchedule data, ProxyArch.Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// The cast throws InvalidCastException when data is not a Data.ProductionSchedule.
        /// LoadDataFromBase, by contrast, ignores data of other types.
        /// </summary>
        internal ProductionSchedule(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, ProxyArch.Session session)
            : base(session)
        {
            LoadData((Data.ProductionSchedule)data);
        }

        #endregion

        #region Private Load methods

        /// <summary>
        /// Same retry loop as the constructors but without a TransactionScope. If the counter
        /// reaches its limit without a successful call, the method returns and LoadData has not
        /// run.
        /// </summary>
        private void Load(int nOid)
        {
            int retryAttempt = 0;
            while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                    }
                    else
                    {
                        // LoadNi returns the object's full data, including its collections, and
                        // LoadData applies it.
                        LoadData(GetChannel().LoadNi(nOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }

                // handle communication exception, retry connection
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                }
                // handle socket exception, retry connection
                catch (System.Net.Sockets.SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ProductionSchedule.Load(int nOid): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        /// <summary>
        /// Path-based twin of Load(int). The string is passed to the server unchanged.
        /// </summary>
        private void Load(string strPath)
        {
            int retryAttempt = 0;
            while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                    }
                    else
                    {
                        LoadData(GetChannel().LoadNi(strPath));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }

                // handle communication exception, retry connection
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                }
                // handle socket exception, retry connection
                catch (System.Net.Sockets.SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ProductionSchedule.Load(string strPath): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        #endregion

        /// <summary>
        /// Override that receives data typed as the base class. Null, or any object that is not a
        /// Data.ProductionSchedule, is skipped without a message.
        /// </summary>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            Data.ProductionSchedule dataProductionSchedule = data as Data.ProductionSchedule;
            if (dataProductionSchedule != null)
            {
                LoadData(dataProductionSchedule);
            }
        }

        /// <summary>
        /// Applies one server snapshot to this proxy under LockObject. For each of the three
        /// collections, the first call creates and fills it and later calls merge into the existing
        /// one. data must not be null.
        /// </summary>
        internal void LoadData(Data.ProductionSchedule data)
        {
            lock (LockObject)
            {
                // data.OID is read here, before any null check on data.
                Logger.DoLog("Loading ProductionSchedule with OID: {0}", data.OID);

                // A resource object that is already loaded is never refreshed. Any other object is
                // reloaded in full on every call.
                if (IsLoaded && IsResourceObject)
                    return;
                // IsLoaded stays false while fields are partly updated and only becomes true at
                // the end. If a step throws, it is left false.
                IsLoaded = false;

                // A negative OID is replaced by its mapped OID when the session has a mapping for
                // it. Example: data.OID -5 with MapOids[-5] = 1203 loads as 1203, and data itself
                // is changed. Without a mapping, the negative OID is kept.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                // The OID must be set before caching, because the cache is keyed by OID.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);
                _fieldLineControlDownloadSettings = data.LineControlDownloadSettings;
                // The contract's int is cast to the enum with no range check, so a number outside
                // the enum's members is stored as it is.
                _fieldRandomFeederSetupMode = (RandomFeederSetupMode)data.RandomFeederSetupMode_Int;
                base.LoadData(data);
                // The coupler takes the new line OID, and the cleared cache on the next line
                // forces the getter to resolve the line again. A reload that changes the line
                // reference therefore never returns the old Line.
                _fieldLineId.SetOID(data.Line, SessionInstance);
                _fieldLine = null;
                // First load: the collection does not exist yet. A resource object gets a proxy
                // with no association id and no handlers, so this class sends none of its list
                // changes to the server.
                if (_fieldProductionScheduleElements == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldProductionScheduleElements = new ListProxy<ProductionScheduleElement>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        // Non-resource objects subscribe the five change handlers here, and only
                        // here. Later loads reuse the proxy, so the handlers are never subscribed
                        // twice.
                        _fieldProductionScheduleElements = new ListProxy<ProductionScheduleElement>(SessionInstance, this, AssociationId.ProductionSchedule_m_spProductionScheduleElements, false, false);
                        _fieldProductionScheduleElements.ListAdding += OnProductionScheduleElementsAdding;
                        _fieldProductionScheduleElements.ListRemoving += OnProductionScheduleElementsRemoving;
                        _fieldProductionScheduleElements.ListClearing += OnProductionScheduleElementsClearing;
                        _fieldProductionScheduleElements.ListSwapping += OnProductionScheduleElementsSwapping;
                        _fieldProductionScheduleElements.ListMoving += OnProductionScheduleElementsMoving;
                    }
                    // With no elements in the data, the new list stays empty.
                    if (data.ProductionScheduleElements != null)
                    {
                        foreach (Contracts.Data.Business.Objects.ProductionScheduleElement iter in data.ProductionScheduleElements)
                        {
                            // GetOrCreateNonserver yields the element proxy for this data item.
                            // Elements are appended with AddInternal in the order the server sent
                            // them.
                            ProductionScheduleElement productionScheduleElement = ObjectInstanceHelper.GetOrCreateNonserver<Data.ProductionScheduleElement, ProductionScheduleElement>(SessionInstance, iter, _fieldProductionScheduleElements, AssociationId.ProductionSchedule_m_spProductionScheduleElements, false);
                            _fieldProductionScheduleElements.AddInternal(productionScheduleElement);
                        }
                    }
                }
                else
                {
                    // Reload path: the existing list is merged with the new data instead of being
                    // recreated.
                    if (data.ProductionScheduleElements != null)
                    {
                        // Maps positions in the new data to existing proxies that are reused and
                        // reloaded in place; other positions get a proxy from
                        // GetOrCreateNonserver. Example: data with 3 elements and a dictionary
                        // holding indexes 0 and 2 reloads those two proxies and obtains one for
                        // index 1.
                        Dictionary<int, ProductionScheduleElement> dictProductionScheduleElementsToBeModified = CollectionHelper.GetNewIndexesAndObjects<Data.ProductionScheduleElement, ProductionScheduleElement>(_fieldProductionScheduleElements, data.ProductionScheduleElements);
                        List<ProductionScheduleElement> newContent = new List<ProductionScheduleElement>(data.ProductionScheduleElements.Count);
                        // nIndex is the position in data.ProductionScheduleElements, which is what
                        // the dictionary keys refer to.
                        int nIndex = 0;
                        foreach (Data.ProductionScheduleElement iter in data.ProductionScheduleElements)
                        {
                            ProductionScheduleElement productionScheduleElement = null;
                            if (dictProductionScheduleElementsToBeModified.ContainsKey(nIndex))
                            {
                                productionScheduleElement = dictProductionScheduleElementsToBeModified[nIndex];
                                productionScheduleElement.LoadData(iter);
                            }
                            else
                            {
                                productionScheduleElement = ObjectInstanceHelper.GetOrCreateNonserver<Data.ProductionScheduleElement, ProductionScheduleElement>(SessionInstance, iter, _fieldProductionScheduleElements, AssociationId.ProductionSchedule_m_spProductionScheduleElements, false);
                            }
                            newContent.Add(productionScheduleElement);
                            nIndex++;
                        }
                        // SyncInternal receives the complete new content, in server order.
                        _fieldProductionScheduleElements.SyncInternal(newContent);
                    }
                    else
                    {
                        // Null elements in the data on reload empty the local list.
                        _fieldProductionScheduleElements.ClearInternal();
                    }
                }
                // Comments follow the same create-or-merge pattern as the element list.
                if (_fieldComments == null)
                {
                    // DictionaryProxy takes a one-entry list of flags; its meaning is defined in
                    // DictionaryProxy.
                    List<bool> simpleTypeList = new List<bool>();
                    simpleTypeList.Add(false);
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, simpleTypeList);
                    }
                    else
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.ProductionSchedule_m_spComments, false, simpleTypeList);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                    if (data.Comments_CR != null)
                    {
                        // Comments_CR maps each comment key to a pair of internal record key and
                        // text. Example: entry 3 → (41, "text") adds key 3 with value "text" under
                        // internal key 41.
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> iter in data.Comments_CR)
                        {
                            int itemKey = iter.Key;
                            int key = itemKey;
                            string itemValue = iter.Value.Value;
                            int internalKey = iter.Value.Key;
                            string value = itemValue;
                            _fieldComments.AddInternal(key, value, internalKey);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // Starts from the keys the helper marks for removal. Keys re-added below
                        // are taken off this list so that the final loop does not remove them
                        // again.
                        List<int> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> iter in data.Comments_CR)
                        {
                            int itemKey = iter.Key;
                            int key = itemKey;
                            string itemValue = iter.Value.Value;
                            int internalKey = iter.Value.Key;
                            string value = itemValue;
                            // A record whose key and internal key both already exist is left
                            // untouched. The text is not compared, so such a record keeps its
                            // local text.
                            if (!_fieldComments.ContainsCollectionRecord(key, internalKey))
                            {
                                // A key present under a different internal key is replaced.
                                // Example: local 3 → 41 and incoming 3 → 57 removes key 3, drops
                                // it from keysToBeRemoved and adds it again with internal key 57.
                                if (_fieldComments.ContainsKey(key))
                                {
                                    _fieldComments.RemoveInternal(key);
                                    keysToBeRemoved.Remove(key);
                                }
                                _fieldComments.AddInternal(key, value, internalKey);
                            }
                        }
                        // Removes what is left on the list: keys the helper selected and the loop
                        // above did not re-add.
                        foreach (int key in keysToBeRemoved)
                        {
                            _fieldComments.RemoveInternal(key);
                        }
                    }
                    else
                    {
                        // A null Comments_CR on reload clears all local comments.
                        _fieldComments.ClearInternal();
                    }
                }
                // External links use the same create-or-merge pattern as the element list, with
                // their own association id and handlers.
                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.ProductionSchedule_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }
                    if (data.ExternalLinks != null)
                    {
                        foreach (Contracts.Data.Business.Objects.ExternalLink iter in data.ExternalLinks)
                        {
                            // Links are appended in the order the server sent them.
                            ExternalLink externalLink = ObjectInstanceHelper.GetOrCreateNonserver<Data.ExternalLink, ExternalLink>(SessionInstance, iter, _fieldExternalLinks, AssociationId.ProductionSchedule_m_spExternalLinks, false);
                            _fieldExternalLinks.AddInternal(externalLink);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // Same index-based reuse as for the elements. Existing link proxies at
                        // matching positions are reloaded in place, so other holders of those
                        // proxies see the new data.
                        Dictionary<int, ExternalLink> dictExternalLinksToBeModified = CollectionHelper.GetNewIndexesAndObjects<Data.ExternalLink, ExternalLink>(_fieldExternalLinks, data.ExternalLinks);
                        List<ExternalLink> newContent = new List<ExternalLink>(data.ExternalLinks.Count);
                        int nIndex = 0;
                        foreach (Data.ExternalLink iter in data.ExternalLinks)
                        {
                            ExternalLink externalLink = null;
                            if (dictExternalLinksToBeModified.ContainsKey(nIndex))
                            {
                                externalLink = dictExternalLinksToBeModified[nIndex];
                                externalLink.LoadData(iter);
                            }
                            else
                            {
                                externalLink = ObjectInstanceHelper.GetOrCreateNonserver<Data.ExternalLink, ExternalLink>(SessionInstance, iter, _fieldExternalLinks, AssociationId.ProductionSchedule_m_spExternalLinks, false);
                            }
                            newContent.Add(externalLink);
                            nIndex++;
                        }
                        // The synchronized list ends up holding exactly the links in
                        // data.ExternalLinks, in that order.
                        _fieldExternalLinks.SyncInternal(newContent);
                    }
                    else
                    {
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                // The object type is set before the completion hook runs, so the hook already sees
                // it.
                UpdateObjectType(ObjectType.ProductionSchedule);
                // OnLoadDataComplete runs while the lock is still held and before IsLoaded becomes
                // true.
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reloads the object and all its containing objects
        /// </summary>
        public override void Reload()
        {
            // Fetches fresh data by the current OID and applies it through LoadData. For a
            // resource object that is already loaded, LoadData's early return discards the fetched
            // data.
            int retryAttempt = 0;
            while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                    }
                    else
                    {
                        // The fetch and the apply sit in the same try, so a communication error
                        // while applying is retried as well.
                        Data.ProductionSchedule data = GetChannel().LoadNi(OID);
                        LoadData(data);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                }
                // handle communication exception, retry connection
                catch (CommunicationException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                }
                // handle socket exception, retry connection
                catch (System.Net.Sockets.SocketException exc)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                }
                catch (Exception e)
                {
                    Logger.DoLog("ProductionSchedule.Reload(): Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
        }

        #region Collection events

        /// <summary>
        /// Called when an element is added to the list. The item is validated against the session,
        /// then the server is told the element's OID. No retry loop is used here, so any exception
        /// propagates and the transaction is not committed. The handler returns -1.
        /// </summary>
        private int OnProductionScheduleElementsAdding(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);

                // The element must already have an OID, since the server call refers to it by OID.
                GetChannel().ProductionScheduleElementsAdd(OID, ((ProductionScheduleElement)args.Item).OID);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// The server removes by position; the position is taken from ProductionScheduleElements at
        /// the moment this handler runs.
        /// </summary>
        private int OnProductionScheduleElementsRemoving(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ProductionScheduleElementsRemove(OID, ProductionScheduleElements.IndexOf((ProductionScheduleElement)args.Item));
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Clears the server-side list in one call, without removing elements one by one.
        /// </summary>
        private int OnProductionScheduleElementsClearing(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ProductionScheduleElementsClear(OID);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Value1 and Value2 from the change arguments are passed to the server unchanged, as the
        /// two positions to swap.
        /// </summary>
        private int OnProductionScheduleElementsSwapping(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ProductionScheduleElementsSwap(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Passes Value1 and Value2 unchanged to the server move call.
        /// </summary>
        private int OnProductionScheduleElementsMoving(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ProductionScheduleElementsMove(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Only the comment add handler returns a server value: the int from CommentsAdd2 goes back
        /// to the DictionaryProxy, while the other handlers return -1.
        /// </summary>
        private int OnCommentsAdding(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                // Key and value come boxed in the change arguments and are unboxed to int and
                // string; a wrong type throws InvalidCastException.
                nCreateOid = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Comments are removed on the server by key, not by position.
        /// </summary>
        private int OnCommentsRemoving(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Clears every comment of this schedule on the server in one call.
        /// </summary>
        private int OnCommentsClearing(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.DictionaryChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        #endregion

        #region Collection events

        /// <summary>
        /// Same as the element add handler: the item is validated, then the server receives the
        /// link's OID.
        /// </summary>
        private int OnExternalLinksAdding(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);

                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// The server removes the link at the position it has in ExternalLinks when this handler
        /// runs.
        /// </summary>
        private int OnExternalLinksRemoving(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Clears every external link of this schedule on the server in one call.
        /// </summary>
        private int OnExternalLinksClearing(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Positions are forwarded unchanged from the change arguments.
        /// </summary>
        private int OnExternalLinksSwapping(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        /// <summary>
        /// Move positions are forwarded unchanged from the change arguments.
        /// </summary>
        private int OnExternalLinksMoving(object sender, Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections.ListChangeArgs args)
        {
            int nCreateOid = -1;
            using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);
                transactionScope.Commit();
            }
            return nCreateOid;
        }

        #endregion


        #region Properties
        #region Line

        /// <summary>
        /// Line, for which this Production Schedule has been set up
        /// </summary>
        [Documentation("Line, for which this Production Schedule has been set up")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
        [DefaultValue(null)]
        [Model(true)]   
        [PropertyStereoType(PropertyType.Coupler)]
        public Line Line
        {
            // Resolves the Line from the coupler on first read and caches it. The getter returns
            // null when the coupler holds no loaded OID.
            get
            {
                try
                {
                    if (_fieldLine == null && _fieldLineId.IsLoaded)
                    {
                        _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                    }
                    return _fieldLine;
                }
                catch (Exception e)
                {
                    Logger.DoLog("ProductionSchedule:ProxyBiz.Line Line: Got exception!", Logger.LogLevel.Error, e);
                    throw;
                }
            }
            set
            {
                // Skips the server call when value equals the cached line, or when no line is set
                // and null is requested. When the line is set but not yet resolved, _fieldLine is
                // null, so even the same line goes to the server.
                if ((_fieldLine != null && _fieldLine.Equals(value)) || (!_fieldLineId.IsLoaded && value == null))
                {
                    return;
                }
                // Validation runs before the transaction opens, so an invalid value never reaches
                // the server.
                ValidateObjectSessionInstances(value);
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int retryAttempt = 0;
                    while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                            }
                            else
                            {
                                if (value != null)
                                {
                                    // The server is updated first; local state changes only after
                                    // that call succeeds, so a failed attempt leaves the coupler
                                    // and the cache as they were.
                                    GetChannel().set_LineRef(OID, value.OID);
                                    // Reads the getter while the coupler still holds the old OID,
                                    // so _fieldLine becomes the previous line, resolved if needed.
                                    // That old value is what RollbackManager records on the line
                                    // after next.
                                    _fieldLine = Line;
                                    _fieldLineId.SetOID(value.OID, SessionInstance);
                                    // Records the previous line so an undo can restore it; the
                                    // order matters, because the cache is overwritten with value
                                    // only afterwards.
                                    RollbackManager.Set(_fieldLine, PropertyId.ProductionSchedule_LineRef, this);
                                    _fieldLine = value;
                                }
                                else
                                {
                                    // Clearing uses set_Line with null rather than set_LineRef.
                                    // The coupler is then set to 0, which the early-return check
                                    // treats as not loaded.
                                    GetChannel().set_Line(OID, null);
                                    _fieldLine = Line;
                                    _fieldLineId.SetOID(0, SessionInstance);
                                    // The previous line, possibly null, is recorded before the
                                    // cache is cleared.
                                    RollbackManager.Set(_fieldLine, PropertyId.ProductionSchedule_LineRef, this);
                                    _fieldLine = null;
                                }
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        // handle communication exception, retry connection
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                        }
                        // handle socket exception, retry connection
                        catch (System.Net.Sockets.SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ProductionSchedule:ProxyBiz.Line Line: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        #endregion

        #region ProductionScheduleElements

        /// <summary>
        /// Collection of Production Schedule Elements
        /// </summary>
        [Documentation("Collection of Production Schedule Elements")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ProductionScheduleElement", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ProductionScheduleElement> ProductionScheduleElements
        {
            // Null before LoadData has run. Later reloads keep returning the same proxy instance.
            get { return _fieldProductionScheduleElements; }
        }
        #endregion

        #region Comments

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
            // Null before LoadData has run. Callers that change it through DictionaryProxy trigger
            // the comment handlers for non-resource objects.
            get { return _fieldComments; }
        }
        #endregion

        #region LineControlDownloadSettings

        /// <summary>
        /// Bit wise coded download settings (DownloadSetting) which is used in line control.
        /// </summary>
        [Documentation("Bit wise coded download settings (DownloadSetting) which is used in line control.")]
        [DefaultValue(0)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public int LineControlDownloadSettings
        {
            get
            {
                return _fieldLineControlDownloadSettings;
            }
            set
            {
                // An equal value returns without a server call or a rollback entry.
                if (_fieldLineControlDownloadSettings.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int retryAttempt = 0;
                    while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                            }
                            else
                            {
                                // Server first, then the old value goes to RollbackManager, then
                                // the field. If the server call keeps failing, the field keeps its
                                // old value.
                                GetChannel().set_LineControlDownloadSettings(OID, value);
                                RollbackManager.Set(_fieldLineControlDownloadSettings, PropertyId.ProductionSchedule_LineControlDownloadSettings, this);
                                _fieldLineControlDownloadSettings = value ;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        // handle communication exception, retry connection
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                        }
                        // handle socket exception, retry connection
                        catch (System.Net.Sockets.SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ProductionSchedule:int LineControlDownloadSettings: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        #endregion

        #region RandomFeederSetupMode

        /// <summary>
        /// Determine the mode of the random setup functionality
        /// </summary>
        [Documentation("Determine the mode of the random setup functionality")]
        [DefaultValue(RandomFeederSetupMode.Disabled)]
        [Model(true)]
        public RandomFeederSetupMode RandomFeederSetupMode
        {
            get
            {
                return _fieldRandomFeederSetupMode;
            }
            set
            {
                // An equal value returns without a server call or a rollback entry.
                if (_fieldRandomFeederSetupMode.Equals(value))
                {
                    return;
                }
                using (TransactionScope transactionScope = new TransactionScope(SessionInstance))
                {
                    int retryAttempt = 0;
                    while (retryAttempt < SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryAttempt);
                            }
                            else
                            {
                                // The enum is sent as its int value; LoadData casts it back.
                                GetChannel().set_RandomFeederSetupMode_Int(OID, (int)value);
                                // The old mode is recorded before the field is overwritten, so
                                // Undo can swap it back.
                                RollbackManager.Set(_fieldRandomFeederSetupMode, PropertyId.ProductionSchedule_RandomFeederSetupMode, this);
                                _fieldRandomFeederSetupMode = value ;
                                SessionInstance.IsServiceAlive = true;
                                break;
                            }
                        }
                        // handle communication exception, retry connection
                        catch (CommunicationException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                        }
                        // handle socket exception, retry connection
                        catch (System.Net.Sockets.SocketException exc)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref retryAttempt, exc, SessionInstance);
                        }
                        catch (Exception e)
                        {
                            Logger.DoLog("ProductionSchedule:ProxyBizTypes.RandomFeederSetupMode RandomFeederSetupMode: Got exception!", Logger.LogLevel.Error, e);
                            throw;
                        }
                    }
                    transactionScope.Commit();
                }
            }
        }
        #endregion

        #region ExternalLinks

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
            // Null before LoadData has run. The instance stays the same across reloads.
            get { return _fieldExternalLinks; }
        }
        #endregion

        #endregion

        /// <summary>
        /// Looks the channel up from SessionManager on each call, by the contract name
        /// "IProductionSchedule" and this object's session; nothing is cached here.
        /// </summary>
        private Service.Business.Objects.IProductionSchedule GetChannel()
        {
            return SessionManager.GetChannel<Service.Business.Objects.IProductionSchedule>("IProductionSchedule", SessionInstance);
        }

        /// <summary>
        /// IProxy hands out the service channel, not this object.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #region Notification-Handling

        internal override void ProcessCreateNotification(Contracts.Data.Architecture.Notifications.NotificationCreateSubObject notificationCreate)
        {
            // Routes a created sub-object to the collection that owns its association id; other
            // ids go to the custom hook. The three collections must exist, so LoadData must have
            // run.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.ProductionSchedule_m_spProductionScheduleElements:
                    _fieldProductionScheduleElements.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.ProductionSchedule_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.ProductionSchedule_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // Asks each collection in turn, in the order elements, comments, links, then the
            // custom hook. The first one that reports handling the OID ends the search.
            if (_fieldProductionScheduleElements.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        internal override void ProcessUpdateNotification(Contracts.Data.Architecture.Notifications.NotificationUpdate notificationUpdate)
        {
            // Each packet is applied on its own, with its own version. Unknown property ids go to
            // the custom hook.
            foreach (NotificationUpdatePacket iter in notificationUpdate.Packets)
            {
                int nVersion = iter.Version;
                switch ((PropertyId)iter.PropertyId_Int)
                {
                    case PropertyId.ProductionSchedule_LineRef:
                        // Line updates go through both the cached line and the coupler, so that
                        // both follow the new OID.
                        this.SetVersionAndUpdateReference<Line>(PropertyId.ProductionSchedule_LineRef, nVersion, ref _fieldLine, _fieldLineId, (int)iter.NewValue);
                        break;
                    case PropertyId.ProductionSchedule_LineControlDownloadSettings:
                        // NewValue is unboxed to int, so the packet must carry a boxed int.
                        this.SetVersionAndUpdate<int>(PropertyId.ProductionSchedule_LineControlDownloadSettings, nVersion, ref _fieldLineControlDownloadSettings, (int)iter.NewValue);
                        break;
		            case PropertyId.ProductionSchedule_RandomFeederSetupMode:
                        this.SetVersionAndUpdate<RandomFeederSetupMode>(PropertyId.ProductionSchedule_RandomFeederSetupMode, nVersion, ref _fieldRandomFeederSetupMode, (RandomFeederSetupMode)iter.NewValue);
			            break;
                    default:
                        OnCustomProcessUpdateNotification(iter);
                        break;
                }
            }
        }
        #endregion

        #region Find method

        /// <summary>
        /// Finds an object in the sub tree under this object (including the object itself) for a given OID.
        /// Is not as deep as the InternalFindObjectDeep.
        /// </summary>
        public override IObject FindObject(int nOid)
        {
            // Shallow search: this object's own OID, then InternalFindSubObject. Logging wraps the
            // call.
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }

            try
            {
                foundObject = InternalFindObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.FindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The finally block also runs when the search throws. foundObject is still null
                // then, so "did not find" is logged after the error.
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }
            }
            return foundObject;
        }

        /// <summary>
        /// Finds an object in the sub tree under this object (including this object).
        /// Is as deep as the FindObjects method.
        /// </summary>
        public override IObject FindObjectDeep(int nOid)
        {
            // Same wrapper as FindObject, but it delegates to InternalFindObjectDeep, which also
            // resolves and searches the Line.
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }

            try
            {
                foundObject = InternalFindObjectDeep(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, foundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }

            return foundObject;
        }
        #endregion

        #region Get child server objects methods

        /// <summary>
        /// Finds all ServerObjects in the sub tree under this object (including this object).
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Indicates that only objects that have been loaded should be returned.</param>
        /// <param name="nHierarchyLevel">Denotes the hierarchy level of this object.</param>
        /// <param name="dictServerObjects">
        /// The list of ServerObjects that others will add themself to with a possible hierarchy level
        /// so that the caller will know how deep the given server object was in the hierarchy (This is not used at this moment).
        /// </param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // dictServerObjects is filled in place, so it must be supplied by the caller.
            if (dictServerObjects == null)
                throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }

            try
            {
                // Entries are added to the caller's dictionary directly. Objects found before an
                // exception remain in it.
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                // The count is logged in the finally block, so it also appears after an exception.
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Returns all child subojects of an object.
        /// </summary>
        /// <param name="childObjects">The Out-Parameter for all subobjects of the current Object</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // The list is filled in place, so a null list is rejected before the search.
            if (childObjects == null)
                throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region Find method for Server Objects

        /// <summary>
        /// Finds a ServerObject in the sub tree under this object (including this object) for a given OID.
        /// </summary>
        public override IObject FindServerObject(int nServerObjectId)
        {
            // Wraps InternalFindServerObject with debug and result logging, like FindObject.
            IObject foundObject = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }
            try
            {
                foundObject = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.FindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                if (foundObject != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, foundObject.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
                }
            }
            return foundObject;
        }
        #endregion

        #region Method to check if object is referenced by server objects below this object

        /// <summary>
        /// Checks recursively if there is a referenced object inside the hierarchy
        /// </summary>
        /// <param name="nOid">OID of the referenced object</param>
        /// <returns>true if it is referenced by a serverobject point in hierarchy, false otherwise</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            // Wraps InternalIsReferencedInHierarchy with logging. The result is logged in the
            // finally block even when the check throws.
            bool bIsReferencedInHierarchy = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }
            try
            {
                bIsReferencedInHierarchy = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, bIsReferencedInHierarchy, ToString());
            }
            return bIsReferencedInHierarchy;
        }

        #endregion

        #region Undo implementation

        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is used.
            UndoProperty prop = operation[0];
            PropertyId id = prop.Id;
            object val = prop.Value;

            // Each case swaps values: the field takes the stored value, and the stored value
            // becomes the field's previous content. Example: settings currently 5 and operation
            // holding 3 leave the field at 3 and the operation at 5, so a second call restores 5.
            switch (id)
            {
                // Undoing the line restores the cache and the coupler together. Only local state
                // changes; no server call is made here.
                case PropertyId.ProductionSchedule_LineRef:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLine + "] Orig Value = [" + val + "].", "Undo");
                    object valTemp = _fieldLine;
                    _fieldLine = (Line)val;
                    // A null line sets the coupler to 0, as the setter does when clearing.
                    if (_fieldLine != null)
                    {
                        _fieldLineId.SetOID(_fieldLine.OID, SessionInstance);
                    }
                    else
                    {
                        _fieldLineId.SetOID(0, SessionInstance);
                    }
                    val = valTemp;
                    break;
                }
	            case PropertyId.ProductionSchedule_LineControlDownloadSettings:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldLineControlDownloadSettings + "] Orig Value = [" + val + "].", "Undo");
                    object valTemp = _fieldLineControlDownloadSettings;
                    // The stored value is unboxed to int, so it must have been recorded as an int,
                    // as the setter does.
                    _fieldLineControlDownloadSettings = (int)val;
                    val = valTemp;
                    break;
                }
	            case PropertyId.ProductionSchedule_RandomFeederSetupMode:
                {
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + id + "] Value ] [" + _fieldRandomFeederSetupMode + "] Orig Value = [" + val + "].", "Undo");
                    object valTemp = _fieldRandomFeederSetupMode;
                    // The stored value must be a boxed RandomFeederSetupMode, which the setter
                    // records.
                    _fieldRandomFeederSetupMode = (RandomFeederSetupMode)val;
                    val = valTemp;
                    break;
                }
                default:
                    // Properties not handled here go to the custom hook, and its return value is
                    // stored back into the operation.
                    val = OnCustomUndo(id, val);
                    break;
            } //end switch

            // UndoProperty is written back, so the operation now holds the value that was current
            // before this call.
            prop.Value = val;
        }
        #endregion

        #region InternalFindObject method

        /// <summary>
        /// Finds an object in the sub tree under this object (including the object itself) for a given OID.
        /// </summary>
        /// <param name="nOid">The object id of the object that shall be found.</param>
        /// <returns>Returns the object if found, otherwise null.</returns>
        public override IObject InternalFindObject(int nOid)
        {
            // Matches this object's own OID first, then searches sub-objects through
            // InternalFindSubObject.
            try
            {
                if (OID == nOid)
                {
                    return this;
                }

                return InternalFindSubObject(nOid);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.InternalFindObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region InternalFindObjectDeep method

        /// <summary>
        /// Finds an object in the sub tree under this object (including the object itself) for a given OID.
        /// </summary>
        /// <param name="nOid">The object id of the object that shall be found.</param>
        /// <returns>Returns the object if found, otherwise null.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                // Search order: this object, the line, elements, comments, links, then the custom
                // hook. The first match wins.
                IObject foundObject = null;
                if (OID == nOid)
                {
                    return this;
                }

                // As a side effect, the search resolves and caches the Line.
                if (_fieldLine == null && _fieldLineId.IsLoaded)
                {
                    _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                }
                if (_fieldLine != null)
                {
                    // The line's subtree is searched before the line's own OID is compared.
                    foundObject = _fieldLine.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldLine.OID == nOid)
                    {
                        return _fieldLine;
                    }
                }
                if (_fieldProductionScheduleElements != null)
                {
                    foundObject = _fieldProductionScheduleElements.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    // The collection proxies have OIDs of their own and can themselves be returned
                    // as the match.
                    if (_fieldProductionScheduleElements.OID == nOid)
                    {
                        return _fieldProductionScheduleElements;
                    }
                }
                if (_fieldComments != null)
                {
                    foundObject = _fieldComments.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldComments.OID == nOid)
                    {
                        return _fieldComments;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = _fieldExternalLinks.InternalFindObjectDeep(nOid);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                    if (_fieldExternalLinks.OID == nOid)
                    {
                        return _fieldExternalLinks;
                    }
                }
                foundObject = OnInternalFindObjectDeep(nOid);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region InternalFindServerObject method

        /// <summary>
        /// Finds an object in the sub tree under this object (including the object itself) for a given list of server objects.
        /// </summary>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                // The line matches by the OID in its coupler. It is resolved only when it matches,
                // and its subtree is not searched.
                IObject foundObject = null;
                if (OID == nServerObjectId)
                {
                    return this;
                }
                if (_fieldLineId.IsLoaded && _fieldLineId.OID == nServerObjectId)
                {
                    if (_fieldLine == null)
                    {
                        _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                    }
                    Logger.DoLog("FindServerObject({0}) found {1}.", nServerObjectId, _fieldLine.ObjectType);
                    return (ServerObjectBase)_fieldLine;
                }
                if (_fieldProductionScheduleElements != null)
                {
                    // Each collection searches its own server objects; the first non-null result
                    // is returned.
                    foundObject = _fieldProductionScheduleElements.InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                if (_fieldComments != null)
                {
                    foundObject = _fieldComments.InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    foundObject = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
                    if (foundObject != null)
                    {
                        return foundObject;
                    }
                }
                foundObject = OnInternalFindServerObject(nServerObjectId);
                return foundObject;
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region InternalGetChildServerObjects method

        /// <summary>
        /// Finds all ServerObjects in the sub tree under this object (including the object itself).
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Indicates that only objects that have been loaded should be returned.</param>
        /// <param name="nHierarchyLevel">Denotes the hierarchy level of this object.</param>
        /// <param name="dictServerObjects">
        /// The list of ServerObjects that others will add themself to with a possible hierarchy level
        /// so that the caller will know how deep the given server object was in the hierarchy (This is not used at this moment).
        /// </param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // Children are recorded one level below the level passed in. Example: a call with
                // level 0 adds the Line at level 1 and passes 1 into the collections.
                nHierarchyLevel++;

                // When only loaded objects are wanted, an unresolved Line is not resolved and so
                // is skipped.
                if (!bOnlyIncludeLoaded)
                {
                    if (_fieldLine == null && _fieldLineId.IsLoaded)
                    {
                        _fieldLine = ObjectInstanceHelper.GetOrCreateServerFromCoupler<Line>(SessionInstance, _fieldLineId);
                    }
                }
                if (_fieldLine != null && _fieldLine.IsServerObject)
                {
                    // An object already in the dictionary keeps the level it was first added with,
                    // but its subtree is still walked.
                    if (!dictServerObjects.ContainsKey(_fieldLine))
                    {
                        dictServerObjects.Add(_fieldLine, nHierarchyLevel);
                    }
                    _fieldLine.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                // Resource collections are skipped in this walk.
                if (_fieldProductionScheduleElements != null && !_fieldProductionScheduleElements.IsResourceObject)
                {
                    _fieldProductionScheduleElements.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldComments != null && !_fieldComments.IsResourceObject)
                {
                    _fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject)
                {
                    _fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region InternalGetChildSubObjects method

        /// <summary>
        /// Returns all child subojects of an object.
        /// </summary>
        /// <param name="childObjects">The Out-Parameter for all subobjects of the current Object</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Resource collections and named-object collections are skipped; only the rest add
                // their sub-objects to the list.
                if (_fieldProductionScheduleElements != null && !_fieldProductionScheduleElements.IsResourceObject && !_fieldProductionScheduleElements.IsNamedObject)
                {
                    _fieldProductionScheduleElements.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldComments != null && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
                {
                    _fieldComments.InternalGetChildSubObjects(childObjects);
                }

                if (_fieldExternalLinks != null && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
                {
                    _fieldExternalLinks.InternalGetChildSubObjects(childObjects);
                }

                // The custom hook runs last and adds to the same list.
                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion

        #region InternalIsReferencedInHierarchy method

        /// <summary>
        /// Checks recursively if there is a referenced object inside the hierarchy
        /// </summary>
        /// <param name="nOid">OID of the referenced object</param>
        /// <returns>true if it is referenced by a serverobject point in hierarchy, false otherwise</returns>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                // Uses the Line only if it is already cached. Unlike InternalFindObjectDeep, it
                // does not resolve it from the coupler.
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldLine != null)
                {
                    // The line's hierarchy is checked first, then the line's own OID; for each
                    // collection, the same order follows.
                    if (_fieldLine.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldLine.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldProductionScheduleElements != null)
                {
                    if (_fieldProductionScheduleElements.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    if (_fieldProductionScheduleElements.OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldComments != null)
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
                if (_fieldExternalLinks != null)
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
            catch (Exception e)
            {
                Logger.DoLog("ProductionSchedule.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, e);
                throw;
            }
        }
        #endregion
    }
}
