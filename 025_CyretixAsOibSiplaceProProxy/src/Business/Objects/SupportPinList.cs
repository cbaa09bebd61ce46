/*
 * Keeps a client-side proxy for a server-held support pin list in step with the server through a
 * session channel, and exposes three collections: integer-keyed comment strings, string-keyed
 * SupportPinPosition objects and an ordered list of ExternalLink objects. Constructors either
 * create the object on the server in a folder, or load it by OID, path or a data object already
 * received, and every path ends in LoadData. LoadData maps temporary OIDs, registers the proxy in
 * the session's object cache, and builds or resynchronises the collections. For non-resource
 * objects the collections fire callbacks that send each local edit to the server inside a
 * TransactionScope, while server notifications are routed back into the matching collection. The
 * search and enumeration overrides walk this object and its three collections in a fixed order
 * before calling custom hooks.
 */
using Cyretix.As.Oib.SiplacePro.Types;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.ServiceModel;
using CommonLogger = Cyretix.As.Oib.Common.Proxy.Logging.Logger;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>This class is the proxy object for server objects of type SupportPinList. SupportPinList objects are used to update support pin lists.</summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class SupportPinList : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        /// <summary>Implementation of IDeserializationCallback</summary>
        ///<returns>void</returns>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            // The session has to be set first, because the cache registration below goes through
            // _session; the null check covers a deserialized object that is left without a
            // session.
            SetSessionInstance(Session.InitializingSessionForDeserialization);

            // Only resource objects are put into the static part of the session's object cache,
            // keyed by their deserialized OID; other objects are not registered at this point.
            if ((_session != null) && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }

            // Parent links are restored last, once the session and any cache entry are in place.
            SetParentsAfterDeserialization();
        }

        /// <summary>SupportPinList constructor (WITHOUT PARAMETERS) only works when connecting to one SPI adapter.
        /// Please use SupportPinList(ProxyArch.Session session) if you are connecting to more than one adapter.
        /// You can also use the alternative SupportPinList constructor f.e. SupportPinList(Folder,string) too.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinList(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinList()
        {
            // The whole create-and-load runs inside one TransactionScope, committed only after the
            // retry loop has ended. The loop header never increments retryCounter: it changes only
            // through the ref calls to ReliableChannelHelper. The loop therefore ends on success
            // by break, by an exception leaving it, or when a helper has moved the counter up to
            // MaxNumberOfRetryAttempts. An exception that leaves the loop also leaves the scope
            // without reaching Commit.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        // When the session has the service marked as down and is not in its
                        // initializing phase, a liveness check is forced first. The continue goes
                        // back to the loop header, which re-tests the counter and then this
                        // condition before the server call is tried.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // With no folder given, the object is created in the folder that
                        // GetTempFolder returns for ObjectServerType.SupportPinList; the server
                        // call takes that folder's OID.
                        int nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinList).OID;
                        // The server creates the object and returns its data, which LoadData turns
                        // into this proxy's OID, cache entry and collections.
                        LoadData(GetChannel().CreateFromFolder(nOid));

                        // A successful round trip sets the alive flag again, so later calls on
                        // this session skip the forced liveness check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        // Communication and socket failures go to the same handler, which receives
                        // the counter by reference; together with ForceCheckAlive it is the only
                        // thing that moves the counter, so these two calls govern how many
                        // attempts are made.
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is logged with its exception and rethrown unchanged,
                        // so it is not retried and it leaves the scope before Commit.
                        CommonLogger.DoLog("SupportPinList(): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                // Commit is reached only when the loop ended without an exception escaping it.
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (WITH PARAMETERS) only works when connecting to one SPI adapter. 
        /// Please use SupportPinList(ProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// You can also use the alternative SupportPinList constructor f.e. SupportPinList(ProxyBiz.Folder folder,string strName,string strUserText) too.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinListProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinList(Folder folder)
        {
            // Same retry-and-commit pattern as the parameterless constructor, but the object is
            // created in the folder passed in instead of the folder for the type.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // The folder's OID is read on every attempt. A null folder therefore
                        // raises an exception inside the try, which the general catch logs and
                        // rethrows.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(ProxyBiz.Folder folder): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (WITH PARAMETERS) only works when connecting to one SPI adapter. 
        /// Please use SupportPinList(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// You can also use the alternative SupportPinList constructor f.e. SupportPinList() too.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinList(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinList(string strName, string strUserText)
        {
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // The name and user text go to the server together with the OID of the
                        // folder for the type, so the object is created already named.
                        int nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinList).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nOid, strName, strUserText));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(string strName,string strUserText): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (WITH PARAMETERS) only works when connecting to one SPI adapter. 
        /// Please use SupportPinList(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// You can also use the alternative SupportPinList constructor f.e. SupportPinList(ProxyBiz.Folder folder,string strName) too.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinList(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinList(Folder folder, string strName, string strUserText)
        {
            // The folder, name and user text all go to the server in one creation call, inside the
            // usual retry loop and scope.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // Creates in the given folder, and the server also receives the name and
                        // user text.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (WITH PARAMETERS) only works when connecting to one SPI adapter. 
        /// Please use SupportPinList(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.
        /// You can also use the alternative SupportPinList constructor f.e. SupportPinList(ProxyBiz.Folder folder,string strName,string strUserText) too.</summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use SupportPinList(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public SupportPinList(Folder folder, string strName)
        {
            // Folder-and-name variant of the same retry-and-commit pattern.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // Only a name is sent here; this server call takes no user text.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(ProxyBiz.Folder folder,string strName): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (without parameters), creates a temporary SupportPinList (=not contained in DataManager). Use FolderContainer.Add() to actually create it in the DataManager.</summary>
        public SupportPinList(Session session) : base(session)
        {
            // The session passed in goes to the base constructor before this body runs. The body
            // then follows the same retry-and-commit pattern as the parameterless constructor.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // Without a folder argument, the object is placed in the folder that
                        // GetTempFolder returns for this server type.
                        int nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinList).OID;
                        LoadData(GetChannel().CreateFromFolder(nOid));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(ProxyArch.Session session): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (without name)</summary>
        public SupportPinList(Folder folder, Session session) : base(session)
        {
            // Creates the object in the given folder, on the session handed to the base
            // constructor.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // The folder's OID is read on every attempt, so the folder must not be
                        // null.
                        LoadData(GetChannel().CreateFromFolder(folder.OID));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (with name)</summary>
        public SupportPinList(string strName, string strUserText, Session session) : base(session)
        {
            // Named creation in the folder for the type, on the session handed to the base
            // constructor.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        int nOid = SessionInstance.GetTempFolder(ObjectServerType.SupportPinList).OID;
                        // The name and user text travel with the folder OID, so the object arrives
                        // already named.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(nOid, strName, strUserText));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(string strName,string strUserText, ProxyArch.Session session): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (with name)</summary>
        public SupportPinList(Folder folder, string strName, string strUserText, Session session) : base(session)
        {
            // Named creation in an explicit folder with user text, on the given session.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // One server call creates the object in the folder with both the name and
                        // the user text.
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>CONSTRUCTOR (with name)</summary>
        public SupportPinList(Folder folder, string strName, Session session) : base(session)
        {
            // Named creation in an explicit folder, without user text, on the given session.
            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
                {
                    try
                    {
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                            continue; // if this does not lead to a CommunicationExcpetion, leave here!
                        }

                        // This variant sends only the name, through the server call that takes no
                        // user text.
                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));

                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        CommonLogger.DoLog("SupportPinList(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", CommonLogger.LogLevel.Error, ex);
                        throw;
                    }
                }
                scope.Commit();
            }
        }

        /// <summary>
        /// CONSTRUCTOR (with oid)
        /// </summary>
        /// <param name="session"></param>
        internal SupportPinList(int nOid, Session session) : base(session)
        {
            // Reads an existing object by OID. Unlike the creating constructors, this path opens
            // no TransactionScope around the load.
            this.Load(nOid);
        }

        /// <summary>
        /// CONSTRUCTOR (with full path)
        /// </summary>
        /// <param name="session"></param>
        internal SupportPinList(string strPath, Session session) : base(session)
        {
            // Same as the OID constructor, except that the server resolves the object from a full
            // path string.
            this.Load(strPath);
        }

        /// <summary>CONSTRUCTOR loads proxy with data from DTO.</summary>
        /// <param name="data"></param>
        internal SupportPinList(Contracts.Data.Business.Objects.SupportPinList data, Session session)
            : base(session)
        {
            // Uses data that has already been received, so no server call and no retry loop are
            // involved.
            LoadData(data);
        }

        /// <summary>CONSTRUCTOR loads proxy with data from DTO NamedObjectBase class.</summary>
        /// <param name="data"></param>
        internal SupportPinList(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Session session)
            : base(session)
        {
            // The explicit cast throws InvalidCastException when the data is of another type;
            // LoadDataFromBase is the variant that ignores such input.
            LoadData((Contracts.Data.Business.Objects.SupportPinList)data);
        }

        private void Load(int nOid)
        {
            // Same retry pattern as the constructors, except that success leaves by return instead
            // of break, and no TransactionScope surrounds it.
            for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                        continue; // if this does not lead to a CommunicationExcpetion, leave here!
                    }

                    // LoadNi fetches the object's data by OID, and LoadData then maps and applies
                    // it to this proxy.
                    LoadData(GetChannel().LoadNi(nOid));

                    SessionInstance.IsServiceAlive = true;

                    return;

                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    CommonLogger.DoLog("SupportPinList.Load(int nOid): Got exception!", CommonLogger.LogLevel.Error, ex);
                    throw;
                }

            }
        }

        /// <summary>
        /// Path counterpart of Load(int nOid), with the identical retry and error handling.
        /// </summary>
        private void Load(string strPath)
        {
            for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                        continue; // if this does not lead to a CommunicationExcpetion, leave here!
                    }

                    // This overload of LoadNi takes the path and lets the server resolve which
                    // object it names.
                    LoadData(GetChannel().LoadNi(strPath));

                    SessionInstance.IsServiceAlive = true;

                    return;

                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    CommonLogger.DoLog("SupportPinList.Load(string strPath): Got exception!", CommonLogger.LogLevel.Error, ex);
                    throw;
                }

            }
        }

        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // The as-cast yields null for data of any other type, or for null, and such input is
            // then ignored without error.
            Contracts.Data.Business.Objects.SupportPinList dataSpecializedType = data as Contracts.Data.Business.Objects.SupportPinList;
            if (dataSpecializedType != null)
            {
                this.LoadData(dataSpecializedType);
            }
        }

        internal void LoadData(Contracts.Data.Business.Objects.SupportPinList data)
        {
            // Loading runs under LockObject, so that two loads into the same proxy cannot
            // interleave their OID, cache and collection updates.
            lock (LockObject) // loaded data from server
            {
                // data must not be null: its OID is read here, before any other check.
                CommonLogger.DoLog("Loading SupportPinList with OID: {0}", data.OID);
                // An already loaded resource object is never reloaded, because the method returns
                // before touching any state. A non-resource object always goes on to load again.
                if (IsLoaded)
                {
                    if (IsResourceObject) return;
                }
                // IsLoaded stays false for the whole load and becomes true only at the very end,
                // so an exception partway through leaves the object marked as not loaded.
                IsLoaded = false;

                #region Mapping

                // A negative OID found in the session's MapOids table is replaced with the mapped
                // value before use. For example, data with OID -7 and an entry -7 → 4711 is stored
                // and cached under 4711. A negative OID without an entry, and any non-negative
                // OID, passes through unchanged.
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        // The incoming data object itself is changed, so base.LoadData below also
                        // sees the mapped OID.
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                #endregion

                // The proxy is registered in the session's named-object cache under its final OID
                // before the base data and the collections are loaded.
                SetOid(data.OID);
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                base.LoadData(data);

                // The first load creates the collection. Later loads take the else branch and sync
                // the existing instance in place, so references that callers hold to Comments stay
                // valid.
                if (_fieldComments == null)
                {
                    List<bool> options = new List<bool>();
                    options.Add(false);
                    // A resource object gets a collection with no association id and no callbacks,
                    // so edits to it are not sent to the server. Other objects get the association
                    // id and the add, remove and clear handlers.
                    if (this.IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, options);
                    }
                    else
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.SupportPinList_m_spComments, false, options);
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }

                    // Each entry of Comments_CR maps a comment key to a pair of collection record
                    // id and text. Both parts are stored, so a later sync can compare record ids.
                    // A null Comments_CR leaves the new collection empty.
                    if (data.Comments_CR != null)
                    {
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> item in data.Comments_CR)
                        {
                            int itemKey = item.Key;
                            int key = itemKey;
                            string itemValue = item.Value.Value;
                            int collectionRecordId = item.Value.Key;

                            string value = itemValue;
                            _fieldComments.AddInternal(key, value, collectionRecordId);
                        }
                    }
                }
                else  //dictionary sync after updatenotification
                {
                    if (data.Comments_CR != null)
                    {
                        // keysToBeRemoved comes from comparing the current collection with the
                        // incoming data. Any key still left in it after the loop below is removed.
                        List<int> keysToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple(ref _fieldComments, data.Comments_CR);

                        foreach (KeyValuePair<int, KeyValuePair<int, string>> item in data.Comments_CR)
                        {
                            int itemKey = item.Key;
                            int key = itemKey;
                            string itemValue = item.Value.Value;
                            int collectionRecordId = item.Value.Key;

                            string value = itemValue;
                            // An entry is left alone when the collection already holds that key
                            // with that record id. Otherwise any entry under the key is removed
                            // and dropped from keysToBeRemoved, so it is not removed again after
                            // being re-added, and the incoming record is then added. Example:
                            // local key 3 with record 10, incoming key 3 with record 11 → key 3 is
                            // removed and re-added with record 11 and the new text.
                            if (!_fieldComments.ContainsCollectionRecord(key, collectionRecordId))
                            {
                                if (_fieldComments.ContainsKey(key))
                                {
                                    _fieldComments.RemoveInternal(key);
                                    keysToBeRemoved.Remove(key);
                                }

                                _fieldComments.AddInternal(key, value, collectionRecordId);
                            }
                        }

                        // The left-over keys are removed only after all incoming entries have been
                        // processed.
                        foreach (int key in keysToBeRemoved)
                        {
                            _fieldComments.RemoveInternal(key);
                        }
                    }
                    else
                    {
                        // A sync that brings no comment data empties the existing collection.
                        _fieldComments.ClearInternal();
                    }
                }

                // Created on the first load like Comments, with the same resource-object rule for
                // the association id and the callbacks.
                if (_fieldSupportPinPositions == null)
                {
                    List<bool> options = new List<bool>();
                    options.Add(false);
                    if (this.IsResourceObject)
                    {
                        _fieldSupportPinPositions = new DictionaryProxy<string, SupportPinPosition>(SessionInstance, this, false, options);
                    }
                    else
                    {
                        _fieldSupportPinPositions = new DictionaryProxy<string, SupportPinPosition>(SessionInstance, this, AssociationId.SupportPinList_m_spSupportPinPositions, false, options);
                        _fieldSupportPinPositions.DictionaryAdding += OnSupportPinPositionsAdding;
                        _fieldSupportPinPositions.DictionaryRemoving += OnSupportPinPositionsRemoving;
                        _fieldSupportPinPositions.DictionaryClearing += OnSupportPinPositionsClearing;
                    }

                    if (data.SupportPinPositions != null)
                    {
                        foreach (KeyValuePair<string, Contracts.Data.Business.Objects.SupportPinPosition> item in data.SupportPinPositions)
                        {
                            string itemKey = item.Key;
                            string key = itemKey;
                            Contracts.Data.Business.Objects.SupportPinPosition itemValue = item.Value;
                            // Each incoming position becomes a SupportPinPosition proxy through
                            // GetOrCreateNonserver, which gets the collection and the association
                            // id as context, and is then added under its string key.
                            SupportPinPosition value = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.SupportPinPosition, SupportPinPosition>(SessionInstance, itemValue, _fieldSupportPinPositions, AssociationId.SupportPinList_m_spSupportPinPositions);
                            _fieldSupportPinPositions.AddInternal(key, value);
                        }
                    }
                }
                else  //dictionary sync after updatenotification
                {
                    if (data.SupportPinPositions != null)
                    {
                        Dictionary<string, Contracts.Data.Business.Objects.SupportPinPosition> newValues;
                        // The helper returns the proxies to drop and, through the out parameter,
                        // the incoming entries it classes as new values. Both results drive the
                        // loop and the removals below.
                        Dictionary<string, SupportPinPosition> valuesToBeRemoved = CollectionHelper.GetItemsToBeRemovedPrimiveKeyValueType(_fieldSupportPinPositions, data.SupportPinPositions, out newValues);

                        foreach (KeyValuePair<string, Contracts.Data.Business.Objects.SupportPinPosition> item in data.SupportPinPositions)
                        {
                            string itemKey = item.Key;
                            string key = itemKey;
                            Contracts.Data.Business.Objects.SupportPinPosition itemValue = item.Value;
                            // GetOrCreateNonserver runs before the key check, for every incoming
                            // entry, whether its key is new or already present.
                            SupportPinPosition value = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.SupportPinPosition, SupportPinPosition>(SessionInstance, itemValue, _fieldSupportPinPositions, AssociationId.SupportPinList_m_spSupportPinPositions);
                            // An unknown key is added. A known key is replaced only when the
                            // helper listed it in newValues; otherwise the existing entry stays as
                            // it is.
                            if (!_fieldSupportPinPositions.ContainsKey(key))
                            {
                                _fieldSupportPinPositions.AddInternal(key, value);
                            }
                            else
                            {
                                if (newValues.ContainsKey(key))
                                {
                                    _fieldSupportPinPositions.RemoveInternal(key);
                                    _fieldSupportPinPositions.AddInternal(key, value);
                                }
                                else if (_fieldSupportPinPositions.ContainsKey(key))    //update case -> old and new have the same value
                                {
                                    //nothing to do, because value has already been changed due to the getorcreate operation (the properties of the object have been synced)!
                                }
                            }
                        }

                        // All dropped keys are removed first.
                        foreach (var itemToBeRemoved in valuesToBeRemoved)
                        {
                            _fieldSupportPinPositions.RemoveInternal(itemToBeRemoved.Key);
                        }

                        // Only after every removal are the dropped, non-null proxies given the
                        // collection as parent again with the false flag and added to the server
                        // object's sub-object cache.
                        foreach (var itemToBeRemoved in valuesToBeRemoved)
                        {
                            if (itemToBeRemoved.Value != null)
                            {
                                itemToBeRemoved.Value.SetParent(_fieldSupportPinPositions, false);
                                itemToBeRemoved.Value.AddToServerObjectSubObjectCache(_fieldSupportPinPositions);
                            }
                        }
                    }
                    else
                    {
                        // A sync that brings no position data empties the collection.
                        _fieldSupportPinPositions.ClearInternal();
                    }
                }

                // The list is created on the first load. For non-resource objects it also hooks
                // swap and move handlers, which the dictionary collections do not have.
                if (_fieldExternalLinks == null)
                {
                    if (this.IsResourceObject)
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.SupportPinList_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }

                    // Incoming links are added in the order received, each one resolved through
                    // GetOrCreateNonserver.
                    if (data.ExternalLinks != null)
                    {
                        foreach (Contracts.Data.Business.Objects.ExternalLink item in data.ExternalLinks)
                        {
                            ExternalLink value = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.SupportPinList_m_spExternalLinks);
                            _fieldExternalLinks.AddInternal(value);
                        }
                    }
                }
                else  //list sync after updatenotification
                {
                    if (data.ExternalLinks != null)
                    {
                        // The helper maps positions in the incoming list to existing ExternalLink
                        // proxies that can be reused for those positions.
                        Dictionary<  //index marking position in List for new Value
                            int,

                            //New or Changed Value
                            ExternalLink> newIndexesAndValues = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);

                        List<ExternalLink> newValues = new List<ExternalLink>(data.ExternalLinks.Count);  //capacity ensures size for exactly one instance for each index in old and new list
                        // itemKey counts the position within data.ExternalLinks and is the key
                        // looked up in that map.
                        int itemKey = 0;
                        foreach (Contracts.Data.Business.Objects.ExternalLink item in data.ExternalLinks)
                        {
                            ExternalLink value = null;
                            // A position found in the map reuses the existing proxy and reloads it
                            // from the incoming item; any other position gets a proxy from
                            // GetOrCreateNonserver. Example: three incoming links and a map with
                            // keys 0 and 2 → positions 0 and 2 reuse proxies, position 1 is
                            // resolved anew, and newValues holds all three in incoming order.
                            if (newIndexesAndValues.ContainsKey(itemKey))
                            {
                                value = newIndexesAndValues[itemKey];
                                //Value changed one-to-one -> make sure we are list-content-independant and have the same references like bevor
                                value.LoadData(item);
                            }
                            else //Value inserted new or its "parent" was inserted new
                            {
                                value = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.SupportPinList_m_spExternalLinks);
                            }
                            newValues.Add(value);
                            itemKey ++;
                        }

                        // The whole new sequence goes to SyncInternal at once instead of being
                        // applied one item at a time.
                        _fieldExternalLinks.SyncInternal(newValues);
                    }
                    else
                    {
                        // A sync that brings no link data clears the list.
                        _fieldExternalLinks.ClearInternal();
                    }
                }

                // The object type is set only after all three collections are in place, and the
                // completion hook then receives the same data.
                UpdateObjectType(ObjectType.SupportPinList);

                OnLoadDataComplete(data);

                // Reached only when every earlier step succeeded.
                IsLoaded = true;
            }
        }

        /// <summary>Reload</summary>
        public override void Reload()
        {
            // Re-reads this object's data by its current OID, with the same retry pattern as Load.
            // For an already loaded resource object, LoadData returns early, so the data fetched
            // here is not applied.
            for (int retryCounter = 0; retryCounter < SessionInstance.MaxNumberOfRetryAttempts; )
            {
                try
                {
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref retryCounter);
                        continue; // if this does not lead to a CommunicationExcpetion, leave here!
                    }

                    Contracts.Data.Business.Objects.SupportPinList data = GetChannel().LoadNi(OID);
                    LoadData(data);

                    SessionInstance.IsServiceAlive = true;

                    return;

                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref retryCounter, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    CommonLogger.DoLog("SupportPinList.Reload(): Got exception!", CommonLogger.LogLevel.Error, ex);
                    throw;
                }

            }
        }

        #region Collections Callbacks

        /// <summary>
        /// For non-resource objects, collection edits arrive at these callbacks. Each one makes a
        /// single channel call inside its own TransactionScope and commits it.
        /// </summary>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The int that CommentsAdd2 returns is what this callback hands back to the
                // collection. Key and value are cast from the event arguments, so they must be an
                // int and a string.
                oid = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);

                scope.Commit();
            }

            return oid;
        }

        /// <summary>
        /// Removal is by comment key. This callback, like the others apart from the comment add,
        /// hands back -1.
        /// </summary>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsRemove(OID, (int)args.Key);

                scope.Commit();
            }

            return oid;
        }

        /// <summary>
        /// One call clears every comment of this object on the server.
        /// </summary>
        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().CommentsClear(OID);

                scope.Commit();
            }

            return oid;
        }

        /// <summary>
        /// Adding a position sends only its key and the position's OID, so the server receives a
        /// reference rather than the position's data.
        /// </summary>
        private int OnSupportPinPositionsAdding(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // ValidateObjectSessionInstances receives the value before its OID is read and
                // sent, inside the same scope.
                ValidateObjectSessionInstances(args.Value);
                GetChannel().SupportPinPositionsAdd(OID, (string)args.Key, ((SupportPinPosition)args.Value).OID);

                scope.Commit();
            }

            return oid;
        }

        private int OnSupportPinPositionsRemoving(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // A position is removed on the server by its string key alone.
                GetChannel().SupportPinPositionsRemove(OID, (string)args.Key);

                scope.Commit();
            }

            return oid;
        }

        private int OnSupportPinPositionsClearing(object sender, DictionaryChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // One call clears all positions of this object on the server.
                GetChannel().SupportPinPositionsClear(OID);

                scope.Commit();
            }

            return oid;
        }

        /// <summary>
        /// As with positions, only the link's OID is sent. No index is passed, so the position the
        /// link takes in the server list is left to ExternalLinksAdd.
        /// </summary>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);

                scope.Commit();
            }

            return oid;
        }

        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // The server removes by position, so the item's index in ExternalLinks is looked
                // up at the moment the callback runs.
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));

                scope.Commit();
            }

            return oid;
        }

        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);

                scope.Commit();
            }

            return oid;
        }

        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed on unchanged as the two swap arguments.
                GetChannel().ExternalLinksSwap(OID, args.Value1, args.Value2);

                scope.Commit();
            }

            return oid;
        }

        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int oid = -1;

            using (TransactionScope scope = new TransactionScope(SessionInstance))
            {
                // Value1 and Value2 are passed on unchanged as the move arguments.
                GetChannel().ExternalLinksMove(OID, args.Value1, args.Value2);

                scope.Commit();
            }

            return oid;
        }

        #endregion

        #region Properties

        /// PRIVATE FIELDS
        private DictionaryProxy<int, string> _fieldComments;
        /// <summary>
        /// These collection fields stay null until the first LoadData creates them, which is why
        /// the internal search methods check each one for null.
        /// </summary>
        private DictionaryProxy<string, SupportPinPosition> _fieldSupportPinPositions;
        private ListProxy<ExternalLink> _fieldExternalLinks;
        /// PUBLIC PROPERTIES

        /// <summary>The collection of comments made to this support pin list</summary>
        [Documentation("Comments")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(isCollection: true)]
        [CollectionType("int", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.Int)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.String)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<int, string> Comments
        {
            // Returns the field itself, so it is null before the first load and the same instance
            // after every later sync.
            get
            {
                return _fieldComments;
            }
        }



        /// <summary>Collection that lists existing SupportPinPositions</summary>
        [Documentation("Collection that lists existing SupportPinPositions")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(isCollection: true)]
        [CollectionType("string", CollectionTypeAttribute.PartType.Key, 1, ObjectStereotype.String)]
        [CollectionType("SupportPinPosition", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public DictionaryProxy<string, SupportPinPosition> SupportPinPositions
        {
            get
            {
                return _fieldSupportPinPositions;
            }
        }



        /// <summary>Collection which contains references to external documents.</summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(isCollection: true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks
        {
            get
            {
                return _fieldExternalLinks;
            }
        }




        #endregion Properties

        /// <summary>
        /// A channel is requested from SessionManager on every call, keyed by the ISupportPinList
        /// contract name and this proxy's session; it is not stored in a field.
        /// </summary>
        private ISupportPinList GetChannel()
        {
            return SessionManager.GetChannel<ISupportPinList>("ISupportPinList", SessionInstance);
        }

        /// <summary>
        /// Gives callers that hold the object only as IProxy the same channel.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetChannel();
        }

        #region NOTIFICATIONS

        /// <summary>Starts the processing of a <see cref="NotificationCreateSubObject"/> including all child objects.</summary>
        /// <param name="notificationCreate">The notification.</param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Create notifications are routed by their association id to the collection they
            // belong to; ids of any other association go to the custom hook.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.SupportPinList_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;

                case AssociationId.SupportPinList_m_spSupportPinPositions:
                    _fieldSupportPinPositions.ProcessCreateNotification(notificationCreate);
                    break;

                case AssociationId.SupportPinList_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;

                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }

        }

        /// <summary>Processes the delete subobject notification.</summary>
        /// <param name="nDeleteSubObjectOid">The delete sub object oid.</param>
        /// <returns>True if notification has been found.</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
            // The collections are asked in turn: comments, then positions, then links. The first
            // one that recognises the OID ends the search with true, and the custom hook is asked
            // only if none of them does.
            if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            else if (_fieldSupportPinPositions.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            else if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid))
            {
                return true;
            }
            else
            return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>Process NotificationUpdate.</summary>
        /// <param name="notificationUpdate">The notification.</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            // No property of this type has its own case, so every packet in the notification goes
            // to the custom hook.
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {  
                var version = packet.Version;
                var PropertyId_Int = (PropertyId)packet.PropertyId_Int;
                switch (PropertyId_Int)
                {
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        #endregion NOTIFICATIONS

        #region FindObject

        /// <summary>Non-recursive search for subobject or self with matching Oid.</summary>
        /// <param name="nOid">OID of object to find.</param>
        /// <returns>Null or Object with a matching OID.</returns>
        public override IObject FindObject(int nOid)
        {
            IObject result = null;
            // FindObject only wraps InternalFindObject with logging. The start message depends on
            // debug logging, while the result message in finally is written on every call.
            if (CommonLogger.IsDebugEnabled)
            {
                CommonLogger.DoLog("Starting {1}:FindObject({0})", nOid, this.ToString());
            }
            try
            {
                result = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.FindObject(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // Because this runs in finally, a search that throws also logs a 'did not find'
                // message before the exception leaves, since result is still null at that point.
                if (result != null)
                {
                    CommonLogger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, result.GetType().Name, this.ToString());
                }
                else
                {
                    CommonLogger.DoLog("{1}.FindObject({0}) did not find Object", nOid, this.ToString());
                }
            }

            return result;
        }

        /// <summary>Search this and all subobjects for object with matching Oid.</summary>
        /// <param name="nOid">Oid of object to find.</param>
        /// <returns>Null or Object with a matching OID.</returns>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject result = null;
            if (CommonLogger.IsDebugEnabled)
            {
                CommonLogger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, this.ToString());
            }
            try
            {
                result = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.FindObjectDeep(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    CommonLogger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, result.GetType().Name, this.ToString());
                }
                else
                {
                    CommonLogger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, this.ToString());
                }
            }
            return result;
        }
        #endregion FindObject

        #region GetChildServerObjects
        /// <summary>Returns all child ServerObjects that are below this level in hierarchy.</summary>
        /// <param name="bOnlyIncludeLoaded">Determines whether sub-objects etc. that are not loaded shouldn't be included.</param>
        /// <param name="nHierarchyLevel">Determines how far down the hierarchy should be searched.</param>
        /// <param name="dictServerObjects">Determines the result/list of found server objects. The hierarchyLevel points-out how deep the search was done.</param>

        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // A null dictionary is rejected before any logging or search happens.
            if (dictServerObjects == null)
                throw new ArgumentNullException(nameof(dictServerObjects));

            if (CommonLogger.IsDebugEnabled)
            {
                CommonLogger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString());
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.GetChildServerObjects(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The logged count is the dictionary's total size, which includes any entries the
                // caller put in before this call.
                CommonLogger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, this.ToString(), dictServerObjects.Count);
            }
        }
        #endregion GetChildServerObjects

        #region GetChildSubObjects

        /// <summary>Returns all non-server child objects</summary>
        /// <param name="childObjects">List of all child Objects (including subobjects)</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            if (childObjects == null)
                throw new ArgumentNullException(nameof(childObjects));

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.GetChildSubObjects(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion GetChildSubObjects

        #region FindServerObject
        /// <summary>
        /// Non-recursive search for server object or self with matching Oid.
        /// </summary>
        /// <param name="nServerObjectId">Oid of object to find.</param>
        /// <returns>Null or Object with a matching OID.</returns>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject result = null;
            if (CommonLogger.IsDebugEnabled)
            {
                CommonLogger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, this.ToString());
            }
            try
            {
                result = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.FindServerObject(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                if (result != null)
                {
                    CommonLogger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, result.GetType().Name, this.ToString());
                }
                else
                {
                    CommonLogger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, this.ToString());
                }
            }
            return result;
        }

        #endregion FindServerObject

        #region IsReferencedInParents
        /// <summary>Determines if the passed objets Oid is in the current parent hierarchy.</summary>
        /// <param name="nOid">Oid of parent that should be searched for.</param>
        /// <returns>True if current object is part of parents hierarchy.</returns>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool result = false;
            if (CommonLogger.IsDebugEnabled)
            {
                CommonLogger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, this.ToString());
            }
            try
            {
                result = InternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.IsReferencedInHierarchy(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
            finally
            {
                // The result is logged even when the search threw; in that case it is still the
                // initial false.
                CommonLogger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, result, this.ToString());
            }
            return result;
        }
        #endregion IsReferencedInParents

        #region Undo
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is read. Since no property has its own
            // case, the custom hook decides the value, which is written back into that same
            // property.
            UndoProperty property = operation[0];
            PropertyId id = property.Id;
            object value = property.Value;

            switch (id)
            {
                default:
                    value = OnCustomUndo(id, value);
                    break;
            }
            property.Value = value;
        }

        #endregion Undo

        #region Internal methods

        /// <see cref="ObjectBase.InternalFindObject(int)"/>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {

                // The non-recursive search compares this object's OID and otherwise hands the OID
                // to InternalFindSubObject.
                if (OID == nOid)
                {
                    return this;
                }
                return InternalFindSubObject(nOid);

            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.InternalFindObject(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }

        }

        /// <summary>Internal utility method, that actually performs the search.</summary>
        /// <param name="nOid">Oid of object to find.</param>
        /// <returns>Object with matching Oid or nullreference.</returns>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {

                IObject result = null;
                // The order is: this object first, then for each collection its contents before
                // the collection's own OID, in the order comments, positions, links, and finally
                // the custom hook. A collection that is still null is skipped.
                if (OID == nOid)
                {
                    return this;
                }
                //Field-Itemobject(s)...
                if (_fieldComments != null)
                {
                    result = ((InternalIObject)_fieldComments).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    //collection itself..?
                    if (((IObject)_fieldComments).OID == nOid)
                    {
                        return _fieldComments;
                    }
                }
                if (_fieldSupportPinPositions != null)
                {
                    result = ((InternalIObject)_fieldSupportPinPositions).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    //collection itself..?
                    if (((IObject)_fieldSupportPinPositions).OID == nOid)
                    {
                        return _fieldSupportPinPositions;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    result = ((InternalIObject)_fieldExternalLinks).InternalFindObjectDeep(nOid);
                    if (result != null)
                    {
                        return result;
                    }
                    //collection itself..?
                    if (((IObject)_fieldExternalLinks).OID == nOid)
                    {
                        return _fieldExternalLinks;
                    }
                }
                result = OnInternalFindObjectDeep(nOid);

                return result;
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.InternalFindObjectDeep(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>Internal utility method, that actually performs the search.</summary>
        /// <param name="nServerObjectId">Oid of object to find.</param>
        /// <returns>Object with matching Oid or nullreference.</returns>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {

                IObject result = null;
                // Unlike InternalFindObjectDeep, the collections' own OIDs are not compared here;
                // only this object and whatever each collection reports can match.
                if (OID == nServerObjectId)
                {
                    return this;
                }

                //Field-Itemobject(s)...
                if (_fieldComments != null)
                {
                    result = ((InternalIObject)_fieldComments).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        return result;
                    }
                }
                if (_fieldSupportPinPositions != null)
                {
                    result = ((InternalIObject)_fieldSupportPinPositions).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        return result;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    result = ((InternalIObject)_fieldExternalLinks).InternalFindServerObject(nServerObjectId);
                    if (result != null)
                    {
                        return result;
                    }
                }
                result = OnInternalFindServerObject(nServerObjectId);

                return result;
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.InternalFindServerObject(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>Internal utility-method, that actually performs the search.</summary>
        /// <param name="bOnlyIncludeLoaded">True if only loaded sub-objects should be included.</param>
        /// <param name="nHierarchyLevel">grow the hiearchyLevel for every recursive step.</param>
        /// <param name="dictServerObjects">the ServerObjects, that will be returned from the outside BEWARE as soon as this hierarchyLevel is instantiated, you have to update params that you creator of the parameters variable HIS param!!!!.</param>
        /// <returns>List of ServerObjects which are below this hierarchy-level- and beyound.</returns>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {

                // The level is raised once before descending, so all three collections and the
                // hook receive the same level. For example, a call with 0 passes 1 to each of
                // them.
                nHierarchyLevel++;

                // Collections that are themselves resource objects are not searched for server
                // objects.
                if ((_fieldComments != null) && (!((IObject)_fieldComments).IsResourceObject))
                {
                    ((InternalIObject)_fieldComments).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldSupportPinPositions != null) && (!((IObject)_fieldSupportPinPositions).IsResourceObject))
                {
                    ((InternalIObject)_fieldSupportPinPositions).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldExternalLinks != null) && (!((IObject)_fieldExternalLinks).IsResourceObject))
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);

            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.InternalGetChildServerObjects(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
        }

        /// <summary>Internal utility-method, that actually performs the search.</summary>
        /// <param name="childObjects">the subobjects, that will be returned from the outside.</param>
        /// <returns>List of subobjects which are below this hierarchy-level- and beyound.</returns>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {

                // A collection is searched only when it is neither a resource object nor a named
                // object; the custom hook runs after all three checks.
                if ((_fieldComments != null) && (!((IObject)_fieldComments).IsResourceObject) && (!((IObject)_fieldComments).IsNamedObject))
                {
                    ((InternalIObject)_fieldComments).InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldSupportPinPositions != null) && (!((IObject)_fieldSupportPinPositions).IsResourceObject) && (!((IObject)_fieldSupportPinPositions).IsNamedObject))
                {
                    ((InternalIObject)_fieldSupportPinPositions).InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldExternalLinks != null) && (!((IObject)_fieldExternalLinks).IsResourceObject) && (!((IObject)_fieldExternalLinks).IsNamedObject))
                {
                    ((InternalIObject)_fieldExternalLinks).InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.InternalGetChildSubObjects(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
        }

        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {

                // Same order as InternalFindObjectDeep, but it returns true instead of the object,
                // and the custom hook decides when nothing here matched.
                if (OID == nOid)
                {
                    return true;
                }

                if (_fieldComments != null)
                {
                    if (((InternalIObject)_fieldComments).InternalIsReferencedInHierarchy((nOid)))
                    {
                        return true;
                    }
                    if (((IObject)_fieldComments).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldSupportPinPositions != null)
                {
                    if (((InternalIObject)_fieldSupportPinPositions).InternalIsReferencedInHierarchy((nOid)))
                    {
                        return true;
                    }
                    if (((IObject)_fieldSupportPinPositions).OID == nOid)
                    {
                        return true;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    if (((InternalIObject)_fieldExternalLinks).InternalIsReferencedInHierarchy((nOid)))
                    {
                        return true;
                    }
                    if (((IObject)_fieldExternalLinks).OID == nOid)
                    {
                        return true;
                    }
                }
                return OnInternalIsReferencedInHierarchy(nOid);

            }
            catch (Exception ex)
            {
                CommonLogger.DoLog("SupportPinList.InternalIsReferencedInHierarchy(): Got exception!", CommonLogger.LogLevel.Error, ex);
                throw;
            }
        }
        #endregion

    }
}
