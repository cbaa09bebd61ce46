using Cyretix.As.Oib.SiplacePro.Types;
using NamedObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.NamedObjectBase;
using ObjectBase = Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses.ObjectBase;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Net.Sockets;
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
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects
{
    /// <summary>
    /// Classes to model process material
    /// </summary>
    [Serializable]
    [SPIEditor("Siemens.SiplacePro.Windows.UI.Controls.TreeControl.IdentityEditor", "Siemens.SiplacePro.Framework")]
    public sealed class ProcessMaterial : ServerObjectBase, IDeserializationCallback, IProxy, IUndo
    {
        private Color _fieldColor;
        private DictionaryProxy<int, string> _fieldComments;
        private ListProxy<ExternalLink> _fieldExternalLinks;

        /// <summary>
        /// Event handler, which is called, when object deserialization is completed.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(Object sender)
        {
            // The session must be set before the cache registration below, which reads _session.
            // Resource objects are registered as static so that later lookups by OID find this
            // deserialised instance.
            SetSessionInstance(Session.InitializingSessionForDeserialization);
            if (_session != null && IsResourceObject)
            {
                _session.ObjectCache.AddStaticObject(OID, this);
            }
            // Parent links are not serialised and are restored after the session is in place.
            SetParentsAfterDeserialization();
        }

        /// <summary>
        /// Constructor for a new empty server object of type ProcessMaterial
        /// </summary>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessMaterial(ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessMaterial()
        {
            // The scope is committed only after the loop ends. Any exception other than a
            // communication or socket error is logged and rethrown, which leaves the scope
            // uncommitted.
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                // Retry loop used throughout this class. The counter is advanced only by the
                // ReliableChannelHelper calls through ref, so a successful call breaks out on the
                // first try. The alive check skips the server call with continue and relies on
                // ForceCheckAlive to move the counter or throw.
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }
                        // Without a folder argument the new object is created in the session's
                        // temporary folder for process materials.
                        int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.ProcessMaterial).OID;
                        LoadData(GetChannel().CreateFromFolder(tempFolderOid));
                        // Marks the service alive only after a successful round trip, so the next
                        // call skips the forced check.
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        // Any other failure is not retried, because it is treated as a server-side
                        // or data error rather than a transport one.
                        Logger.DoLog("ProcessMaterial(): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="folder">Folder in which object shall be created</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessMaterialProxyBiz.Folder folder, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessMaterial(Folder folder)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(ProxyBiz.Folder folder): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="strName">Name of this object</param>
        /// <param name="strUserText">Identification of this object</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessMaterial(string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessMaterial(string strName, string strUserText)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }
                        int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.ProcessMaterial).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(tempFolderOid, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="folder">Folder in which object shall be created</param>
        /// <param name="strName">Name of this object</param>
        /// <param name="strUserText">Identification of this object</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessMaterial(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessMaterial(Folder folder, string strName, string strUserText)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(ProxyBiz.Folder folder,string strName,string strUserText): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="folder">Folder in which object shall be created</param>
        /// <param name="strName">Name of this object</param>
        [Obsolete("This constructor only works when connecting to one SPI adapter. Please use ProcessMaterial(ProxyBiz.Folder folder,string strName, ProxyArch.Session session) if you are connecting to more than one adapter.")]
        public ProcessMaterial(Folder folder, string strName)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(ProxyBiz.Folder folder,string strName): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new empty server object of type ProcessMaterial
        /// </summary>
        public ProcessMaterial(Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }
                        int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.ProcessMaterial).OID;
                        LoadData(GetChannel().CreateFromFolder(tempFolderOid));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="folder">Folder in which object shall be created</param>
        public ProcessMaterial(Folder folder, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolder(folder.OID));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(ProxyBiz.Folder folder, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="strName">Name of this object</param>
        /// <param name="strUserText">Identification of this object</param>
        public ProcessMaterial(string strName, string strUserText, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }
                        int tempFolderOid = SessionInstance.GetTempFolder(ObjectServerType.ProcessMaterial).OID;
                        LoadData(GetChannel().CreateFromFolderWithNameUserText(tempFolderOid, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="folder">Folder in which object shall be created</param>
        /// <param name="strName">Name of this object</param>
        /// <param name="strUserText">Identification of this object</param>
        public ProcessMaterial(Folder folder, string strName, string strUserText, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithNameUserText(folder.OID, strName, strUserText));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(ProxyBiz.Folder folder,string strName,string strUserText, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a new server object of type ProcessMaterial
        /// </summary>
        /// <param name="folder">Folder in which object shall be created</param>
        /// <param name="strName">Name of this object</param>
        public ProcessMaterial(Folder folder, string strName, Architecture.Objects.Session session)
            : base(session)
        {
            using (TransactionScope transaction = new(SessionInstance))
            {
                int nCommunicationTries = 0;
                while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }

                        LoadData(GetChannel().CreateFromFolderWithName(folder.OID, strName));
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial(ProxyBiz.Folder folder,string strName, ProxyArch.Session session): Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Constructor for a server object of type ProcessMaterial
        /// </summary>
        /// <param name="nOid">OID of the object</param>
        internal ProcessMaterial(int nOid, Architecture.Objects.Session session)
            : base(session)
        {
            // Loading by OID uses the same retry rules as creation but opens no transaction,
            // because nothing is written.
            Load(nOid);
        }

        /// <summary>
        /// Constructor for a server object of type ProcessMaterial
        /// </summary>
        /// <param name="strPath">Path of the object</param>
        internal ProcessMaterial(string strPath, Architecture.Objects.Session session)
            : base(session)
        {
            Load(strPath);
        }

        /// <summary>
        /// Constructor for a server object of type ProcessMaterial
        /// </summary>
        /// <param name="data">Data object with parameters to construct the object</param>
        internal ProcessMaterial(Contracts.Data.Business.Objects.ProcessMaterial data, Architecture.Objects.Session session)
            : base(session)
        {
            LoadData(data);
        }

        /// <summary>
        /// Constructor for a nonserver object of type ProcessMaterial
        /// </summary>
        /// <param name="data">Data object with parameters to construct the object</param>
        internal ProcessMaterial(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.NamedObjectBase data, Architecture.Objects.Session session)
            : base(session)
        {
            // The cast throws InvalidCastException if the data is not process material data;
            // LoadDataFromBase below checks the type first instead.
            LoadData((Contracts.Data.Business.Objects.ProcessMaterial)data);
        }

        /// <summary>
        /// Loads data of a ProcessMaterial.
        /// </summary>
        /// <param name="nOid">OID of the object.</param>
        private void Load(int nOid)
        {
            int nCommunicationTries = 0;

            while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // Check if service is alive. If not, force check with Ping or Refresh.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // this call might throw an exception to prevent further communication tries
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                        continue;
                    }
                    LoadData(GetChannel().LoadNi(nOid));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProcessMaterial.Load(int nOid): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Loads data of a ProcessMaterial.
        /// </summary>
        /// <param name="strPath">Path of the object.</param>
        private void Load(string strPath)
        {
            int nCommunicationTries = 0;

            while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // Check if service is alive. If not, force check with Ping or Refresh.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // this call might throw an exception to prevent further communication tries
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                        continue;
                    }
                    LoadData(GetChannel().LoadNi(strPath));
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProcessMaterial.Load(string strPath): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Private method to load the fields from a given data struct.
        /// </summary>
        /// <param name="data">Data with which the fields will be set.</param>
        internal override void LoadDataFromBase(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.BaseClasses.ObjectBase data)
        {
            // A non-matching type is ignored silently here, unlike the cast in the constructor
            // above.
            Contracts.Data.Business.Objects.ProcessMaterial dataProcessMaterial = data as Contracts.Data.Business.Objects.ProcessMaterial;

            if (dataProcessMaterial != null)
            {
                LoadData(dataProcessMaterial);
            }
        }

        /// <summary>
        /// Private method to load the fields from a given data struct.
        /// </summary>
        /// <param name="data">Data with which the fields will be set.</param>
        internal void LoadData(Contracts.Data.Business.Objects.ProcessMaterial data)
        {
            lock (LockObject)
            {
                Logger.DoLog("Loading ProcessMaterial with OID: {0}", data.OID);

                // Check if properties are already set and nothing has to be done.
                // If one property is NULL also everything has to be refreshed.
                if (IsLoaded && IsResourceObject) return;

                // IsLoaded stays false for the whole load and is set back to true only at the end,
                // so readers holding the lock see a half-synchronised object as not loaded. If an
                // exception escapes midway, it stays false.
                IsLoaded = false;

                // update temporary OID in lightweight client mode (they are not supported in this mode)
                if (data.OID < 0)
                {
                    if (SessionInstance.MapOids.ContainsKey(data.OID))
                    {
                        data.OID = SessionInstance.MapOids[data.OID];
                    }
                }
                SetOid(data.OID);

                // The object is registered in the cache before its collections are built, so child
                // proxies created below can resolve this parent by OID during their own load.
                SessionInstance.ObjectCache.AddNamedObject(OID, this);

                // Color is taken straight from the data here and bypasses the setter, so loading
                // never calls the server and never records an undo entry.
                _fieldColor = data.Color;
                base.LoadData(data);
                // The collections are created once, on first load. Later loads merge into the
                // existing instances, so references handed out through Comments and ExternalLinks
                // stay valid across reloads.
                if (_fieldComments == null)
                {
                    // One flag per key part of the dictionary; the single false entry means the
                    // int key is not read-only.
                    List<bool> readOnlyKeys = new();
                    readOnlyKeys.Add(false);
                    // For resource objects the dictionary gets no association id and no change
                    // handlers, so edits to it are never forwarded to the server.
                    if (IsResourceObject)
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, false, readOnlyKeys);
                    }
                    else
                    {
                        _fieldComments = new DictionaryProxy<int, string>(SessionInstance, this, AssociationId.ProcessMaterial_m_spComments, false, readOnlyKeys);
                        // These handlers push each local edit to the server. AddInternal,
                        // RemoveInternal and ClearInternal are used during loading so that server
                        // data is not echoed back.
                        _fieldComments.DictionaryAdding += OnCommentsAdding;
                        _fieldComments.DictionaryRemoving += OnCommentsRemoving;
                        _fieldComments.DictionaryClearing += OnCommentsClearing;
                    }
                    if (data.Comments_CR != null)
                    {
                        // Comments_CR maps the comment key to a pair of (collection record id,
                        // text); the record id is stored next to the value so later loads can tell
                        // whether an entry is unchanged.
                        foreach (KeyValuePair<int, KeyValuePair<int, string>> item in data.Comments_CR)
                        {
                            int key = item.Key;
                            int nKey = key;
                            string SZtemp = item.Value.Value;
                            int nValue = item.Value.Key;
                            string sZValue = SZtemp;
                            _fieldComments.AddInternal(nKey, sZValue, nValue);
                        }
                    }
                }
                else
                {
                    if (data.Comments_CR != null)
                    {
                        // The keys to drop are computed before any change is made, from the keys
                        // that are local but absent from the incoming data.
                        List<int> itemsToBeRemoved = CollectionHelper.GetItemsToBeRemovedSimple<string, int, string, int>(ref _fieldComments, data.Comments_CR);

                        foreach (KeyValuePair<int, KeyValuePair<int, string>> item in data.Comments_CR)
                        {
                            int key = item.Key;
                            int nKey = key;
                            string SZtemp = item.Value.Value;
                            int nValue = item.Value.Key;
                            string sZValue = SZtemp;
                            // A matching key and record id means the entry is unchanged and is
                            // left alone, which avoids needless remove and add churn.
                            if (_fieldComments.ContainsCollectionRecord(nKey, nValue))
                            {
                                // Do nothing
                            }
                            else
                            {
                                // Check if the key already exists in the dictionary
                                if (_fieldComments.ContainsKey(nKey))
                                {
                                    // Remove the key from the dictionary
                                    _fieldComments.RemoveInternal(nKey);
                                    // The key is taken off the removal list because it has just
                                    // been re-added; otherwise the final pass would delete the
                                    // fresh entry.
                                    itemsToBeRemoved.Remove(nKey);
                                }
                                _fieldComments.AddInternal(nKey, sZValue, nValue);
                            }
                        }
                        // This pass runs last so it only drops keys the server no longer has. Keys
                        // re-added above have already been excluded.
                        foreach (int nKeytoRemove in itemsToBeRemoved)
                        {
                            _fieldComments.RemoveInternal(nKeytoRemove);
                        }
                    }
                    else
                    {
                        // Null comment data from the server means an empty collection, not "leave
                        // as is".
                        _fieldComments.ClearInternal();
                    }
                }
                if (_fieldExternalLinks == null)
                {
                    if (IsResourceObject)
                    {
                        // Resource lists are built without association id or handlers, matching
                        // the comments dictionary above.
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, false, false);
                    }
                    else
                    {
                        _fieldExternalLinks = new ListProxy<ExternalLink>(SessionInstance, this, AssociationId.ProcessMaterial_m_spExternalLinks, false, false);
                        _fieldExternalLinks.ListAdding += OnExternalLinksAdding;
                        _fieldExternalLinks.ListRemoving += OnExternalLinksRemoving;
                        _fieldExternalLinks.ListClearing += OnExternalLinksClearing;
                        _fieldExternalLinks.ListSwapping += OnExternalLinksSwapping;
                        _fieldExternalLinks.ListMoving += OnExternalLinksMoving;
                    }
                    if (data.ExternalLinks != null)
                    {
                        foreach (Contracts.Data.Business.Objects.ExternalLink item in data.ExternalLinks)
                        {
                            // Existing proxies are reused by the helper where possible, so the
                            // same ExternalLink data yields the same proxy instance.
                            ExternalLink proxyExternalLink = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.ProcessMaterial_m_spExternalLinks);
                            _fieldExternalLinks.AddInternal(proxyExternalLink);
                        }
                    }
                }
                else
                {
                    if (data.ExternalLinks != null)
                    {
                        // Maps positions in the incoming list to proxies that already exist
                        // locally, so matching links are refreshed in place instead of being
                        // recreated.
                        Dictionary<int, ExternalLink> mapIndexToExternalLink = CollectionHelper.GetNewIndexesAndObjects(_fieldExternalLinks, data.ExternalLinks);

                        // The new list is built in server order, and SyncInternal then makes the
                        // local list match it in one step, including the order.
                        List<ExternalLink> listExternalLink = new(data.ExternalLinks.Count);
                        int i = 0;
                        foreach (Contracts.Data.Business.Objects.ExternalLink item in data.ExternalLinks)
                        {
                            ExternalLink proxyExternalLink = null;
                            if (mapIndexToExternalLink.ContainsKey(i))
                            {
                                proxyExternalLink = mapIndexToExternalLink[i];
                                // A reused proxy takes the incoming values, so edits made on the
                                // server reach proxies that callers already hold.
                                proxyExternalLink.LoadData(item);
                            }
                            else
                            {
                                proxyExternalLink = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.ExternalLink, ExternalLink>(SessionInstance, item, _fieldExternalLinks, AssociationId.ProcessMaterial_m_spExternalLinks);
                            }
                            listExternalLink.Add(proxyExternalLink);
                            // The index counts positions in the incoming list and must advance for
                            // every item, reused or new, to stay aligned with the map keys.
                            ++i;
                        }
                        _fieldExternalLinks.SyncInternal(listExternalLink);
                    }
                    else
                    {
                        // Null link data means an empty list, the same as for comments.
                        _fieldExternalLinks.ClearInternal();
                    }
                }
                // The object type is set only after both collections are in place, and
                // OnLoadDataComplete runs before IsLoaded becomes true, so completion hooks still
                // see the object as loading.
                UpdateObjectType(ObjectType.ProcessMaterial);
                OnLoadDataComplete(data);
                IsLoaded = true;
            }
        }

        /// <summary>
        /// Reload all properties to refresh data from adapter.
        /// </summary>
        public override void Reload()
        {
            int nCommunicationTries = 0;

            while (nCommunicationTries < SessionInstance.MaxNumberOfRetryAttempts)
            {
                try
                {
                    // Check if service is alive. If not, force check with Ping or Refresh.
                    if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                    {
                        // this call might throw an exception to prevent further communication tries
                        ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                        continue;
                    }

                    // Reload fetches by the current OID and merges through LoadData, but a loaded
                    // resource object returns early there and is not refreshed.
                    Contracts.Data.Business.Objects.ProcessMaterial data = GetChannel().LoadNi(OID);
                    LoadData(data);
                    SessionInstance.IsServiceAlive = true;
                    break;
                }
                catch (CommunicationException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                }
                catch (SocketException ex)
                {
                    ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                }
                catch (Exception ex)
                {
                    Logger.DoLog("ProcessMaterial.Reload(): Got exception!", Logger.LogLevel.Error, ex);

                    throw;
                }
            }
        }

        /// <summary>
        /// Checks whether collection CommentsCollection is going to be changed.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>HandleId of the new created object, -1 if everything is ok.</returns>
        private int OnCommentsAdding(object sender, DictionaryChangeArgs args)
        {
            int handle = -1;
            using (TransactionScope transaction = new(SessionInstance))
            {
                // Returns the server handle for the new comment, which the dictionary proxy uses
                // as the entry's record id.
                handle = GetChannel().CommentsAdd2(OID, (int)args.Key, (string)args.Value);
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Checks whether collection CommentsCollection is removing a value.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>Handle to delete, -1 if no removal is needed.</returns>
        private int OnCommentsRemoving(object sender, DictionaryChangeArgs args)
        {
            int handle = -1;
            using (TransactionScope transaction = new(SessionInstance))
            {
                // Comments are removed on the server by key; the -1 return tells the dictionary
                // that no handle is involved.
                GetChannel().CommentsRemove(OID, (int)args.Key);
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Checks whether collection CommentsCollection is clearing.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>Handle to delete, -1 if no removal is needed.</returns>

        private int OnCommentsClearing(object sender, DictionaryChangeArgs args)
        {
            int handle = -1;
            using (TransactionScope transaction = new(SessionInstance))
            {
                GetChannel().CommentsClear(OID);
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Checks whether collection ExternalLinksCollection is going to be changed.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>HandleId of the new created object, -1 if everything is ok.</returns>
        private int OnExternalLinksAdding(object sender, ListChangeArgs args)
        {
            int handle = -1;

            using (TransactionScope transaction = new(SessionInstance))
            {
                // The link must belong to this object's session; a proxy from another adapter
                // connection would carry an OID that is meaningless on this channel.
                ValidateObjectSessionInstances(args.Item);
                GetChannel().ExternalLinksAdd(OID, ((ExternalLink)args.Item).OID);
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Checks whether collection ExternalLinksCollection is removing a value.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>Handle to delete, -1 if no removal is needed.</returns>
        private int OnExternalLinksRemoving(object sender, ListChangeArgs args)
        {
            int handle = -1;
            using (TransactionScope transaction = new(SessionInstance))
            {
                // The server removes by position, so this relies on the item still being in the
                // local list when the event fires; once it is gone IndexOf would return -1.
                GetChannel().ExternalLinksRemove(OID, ExternalLinks.IndexOf((ExternalLink)args.Item));
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Checks whether collection ExternalLinksCollection is clearing.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>Handle to delete, -1 if no removal is needed.</returns>
        private int OnExternalLinksClearing(object sender, ListChangeArgs args)
        {
            int handle = -1;
            using (TransactionScope transaction = new(SessionInstance))
            {
                GetChannel().ExternalLinksClear(OID);
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Checks whether collection ExternalLinksCollection is swapping.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>Handle to delete, -1 if no removal is needed.</returns>
        private int OnExternalLinksSwapping(object sender, ListChangeArgs args)
        {
            int handle = -1;
            using (TransactionScope transaction = new(SessionInstance))
            {
                // Value1 and Value2 carry the two positions to swap and are passed to the server
                // unchanged.
                GetChannel().ExternalLinksSwap(OID, (int)args.Value1, (int)args.Value2);
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Checks whether collection ExternalLinksCollection is moving.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="args">Event data</param>
        /// <returns>Handle to delete, -1 if no removal is needed.</returns>
        private int OnExternalLinksMoving(object sender, ListChangeArgs args)
        {
            int handle = -1;
            using (TransactionScope transaction = new(SessionInstance))
            {
                // Value1 and Value2 carry the source and target positions, passed through
                // unchanged.
                GetChannel().ExternalLinksMove(OID, (int)args.Value1, (int)args.Value2);
                transaction.Commit();
            }
            return handle;
        }

        /// <summary>
        /// Color which is displayed in case the Process Material is shown.
        /// </summary>
        [Documentation("Color which is displayed in case the Process Material is shown.")]
        [DefaultValue((string)null)]
        [Model(true)]
        [PropertyStereoType(PropertyType.Primitive)]
        public Color Color
        {
            get
            {
                return _fieldColor;
            }

            set
            {
                // An equal value returns at once, so no server call is made and no undo entry is
                // recorded.
                if (_fieldColor.Equals(value)) return;

                using (TransactionScope transaction = new(SessionInstance))
                {
                    int nCommunicationTries = 0;
                    while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // Check if service is alive. If not, force check with Ping or Refresh.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // this call might throw an exception to prevent further communication tries
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                                continue;
                            }
                            // The server is updated first; the old value is recorded for rollback
                            // and the field changed only after the call succeeds, so a failed call
                            // leaves both local state and undo history untouched.
                            GetChannel().set_Color(this.OID, value);
                            // The previous color is recorded before the field is overwritten,
                            // because this is the value an undo restores.
                            RollbackManager.Set(_fieldColor, PropertyId.ProcessMaterial_Color, this);
                            _fieldColor = value;
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProcessMaterial:System.Drawing.Color Color: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }
                    transaction.Commit();
                }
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
        public DictionaryProxy<int, string> Comments => _fieldComments;

        /// <summary>
        /// Collection which contains references to external documents.
        /// </summary>
        [Documentation("Collection which contains references to external documents.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(true)]
        [CollectionType("ExternalLink", CollectionTypeAttribute.PartType.Value, 1, ObjectStereotype.Object)]
        [PropertyStereoType(PropertyType.Collection)]
        public ListProxy<ExternalLink> ExternalLinks => _fieldExternalLinks;

        /// <summary>
        /// Sub class of the process material
        /// </summary>
        [DefaultValue(ProcessMaterialSubclass.DipFlux)]
        [Documentation("Sub class of the process material")]
        [Model(false)]
        public ProcessMaterialSubclass SubClass
        {
            get
            {
                // Undefined is returned if the loop ends without a successful read. SubClass is
                // not cached and each get is a server round trip.
                ProcessMaterialSubclass nProp = ProcessMaterialSubclass.Undefined;

                int nCommunicationTries = 0;
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }
                        // The server sends the subclass as an int, and it is cast without a range
                        // check.
                        nProp = (ProcessMaterialSubclass)GetChannel().get_SubClass_Int(this.OID);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial:ProxyBizTypes.ProcessMaterialSubclass SubClass: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                return nProp;
            }

            set
            {
                using (TransactionScope transaction = new(SessionInstance))
                {
                    int nCommunicationTries = 0;
                    while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // Check if service is alive. If not, force check with Ping or Refresh.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // this call might throw an exception to prevent further communication tries
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                                continue;
                            }
                            GetChannel().set_SubClass_Int(this.OID, (int)value);
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProcessMaterial:ProxyBizTypes.ProcessMaterialSubclass SubClass: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Dip flux specific parameters if the SubClass is set to DipFlux. Can be null.
        /// </summary>
        [Documentation("Dip flux specific parameters if the SubClass is set to DipFlux. Can be null.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(false)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public DipFluxMaterialParameters DipFluxParameters
        {
            get
            {
                // Returns null when the server has no dip flux parameters or when no read
                // succeeded.
                DipFluxMaterialParameters nProp = default(DipFluxMaterialParameters);

                int nCommunicationTries = 0;
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }
                        Contracts.Data.Business.Objects.DipFluxMaterialParameters data = GetChannel().get_DipFluxParametersNi(this.OID);
                        // The parameters proxy is created with this object as its parent, and an
                        // existing proxy for the same data is reused by the helper.
                        if (data != null) nProp = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.DipFluxMaterialParameters, DipFluxMaterialParameters>(SessionInstance, data, this, true);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial:ProxyBiz.DipFluxMaterialParameters DipFluxParameters: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                return nProp;
            }

            set
            {
                // The comparison reads the current value from the server, so even a no-op
                // assignment costs one round trip.
                DipFluxMaterialParameters nPropOld = DipFluxParameters;
                if (((nPropOld != null) && nPropOld.Equals(value)) || ((nPropOld == null) && (value == null))) return;

                // Checked before the transaction opens, so a proxy from a foreign session throws
                // without starting any server work.
                ValidateObjectSessionInstances(value);
                using (TransactionScope transaction = new(SessionInstance))
                {
                    int nCommunicationTries = 0;
                    while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // Check if service is alive. If not, force check with Ping or Refresh.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // this call might throw an exception to prevent further communication tries
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                                continue;
                            }
                            // A non-null value is passed by reference through its OID; null goes
                            // through the plain setter to clear the aggregate.
                            if (value != null)
                            {
                                GetChannel().set_DipFluxParametersRef(this.OID, value.OID);
                            }
                            else
                            {
                                GetChannel().set_DipFluxParameters(this.OID, null);
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProcessMaterial:ProxyBiz.DipFluxMaterialParameters DipFluxParameters: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Glue specific parameters if the SubClass is set to Glue. Can be null.
        /// </summary>
        [Documentation("Glue specific parameters if the SubClass is set to Glue. Can be null.")]
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Model(false)]
        [PropertyStereoType(PropertyType.Aggregate)]
        public GlueMaterialParameters GlueParameters
        {
            get
            {
                // Returns null when the server has no glue parameters or when no read succeeded.
                GlueMaterialParameters nProp = default(GlueMaterialParameters);

                int nCommunicationTries = 0;
                while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                {
                    try
                    {
                        // Check if service is alive. If not, force check with Ping or Refresh.
                        if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                        {
                            // this call might throw an exception to prevent further communication tries
                            ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                            continue;
                        }
                        Contracts.Data.Business.Objects.GlueMaterialParameters data = GetChannel().get_GlueParametersNi(this.OID);
                        if (data != null) nProp = ObjectInstanceHelper.GetOrCreateNonserver<Contracts.Data.Business.Objects.GlueMaterialParameters, GlueMaterialParameters>(SessionInstance, data, this, true);
                        SessionInstance.IsServiceAlive = true;
                        break;
                    }
                    catch (CommunicationException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (SocketException ex)
                    {
                        ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                    }
                    catch (Exception ex)
                    {
                        Logger.DoLog("ProcessMaterial:ProxyBiz.GlueMaterialParameters GlueParameters: Got exception!", Logger.LogLevel.Error, ex);

                        throw;
                    }
                }
                return nProp;
            }

            set
            {
                // As for dip flux: the old value is fetched from the server, and equal or
                // both-null values skip the write.
                GlueMaterialParameters nPropOld = GlueParameters;
                if (((nPropOld != null) && nPropOld.Equals(value)) || ((nPropOld == null) && (value == null))) return;

                ValidateObjectSessionInstances(value);
                using (TransactionScope transaction = new(SessionInstance))
                {
                    int nCommunicationTries = 0;
                    while (nCommunicationTries < this.SessionInstance.MaxNumberOfRetryAttempts)
                    {
                        try
                        {
                            // Check if service is alive. If not, force check with Ping or Refresh.
                            if (!SessionInstance.IsServiceAlive && !SessionInstance.IsInitializing)
                            {
                                // this call might throw an exception to prevent further communication tries
                                ReliableChannelHelper.ForceCheckAlive(SessionInstance, ref nCommunicationTries);
                                continue;
                            }
                            if (value != null)
                            {
                                // A non-null value is passed by OID reference, and null clears the
                                // aggregate on the server.
                                GetChannel().set_GlueParametersRef(this.OID, value.OID);
                            }
                            else
                            {
                                GetChannel().set_GlueParameters(this.OID, null);
                            }
                            SessionInstance.IsServiceAlive = true;
                            break;
                        }
                        catch (CommunicationException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (SocketException ex)
                        {
                            ReliableChannelHelper.HandleCommunicationError(ref nCommunicationTries, ex, SessionInstance);
                        }
                        catch (Exception ex)
                        {
                            Logger.DoLog("ProcessMaterial:ProxyBiz.GlueMaterialParameters GlueParameters: Got exception!", Logger.LogLevel.Error, ex);

                            throw;
                        }
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Returns channel member
        /// </summary>
        private Contracts.Service.Business.Objects.IProcessMaterial GetChannel()
        {
            // The channel is looked up per call by contract name and session, so each session
            // talks to its own adapter.
            return SessionManager.GetChannel<Contracts.Service.Business.Objects.IProcessMaterial>("IProcessMaterial", SessionInstance);
        }

        /// <summary>
        /// Returns SPI proxy
        /// </summary>
        object IProxy.GetProxy()
        {
            return this.GetChannel();
        }

        /// <summary>
        /// Sets the object data corresponding to the information within the create notification.
        /// </summary>
        /// <param name="notificationCreate">The notification with the create information.</param>
        internal override void ProcessCreateNotification(NotificationCreateSubObject notificationCreate)
        {
            // Sub-object creations are routed by association id to the collection that owns them;
            // unknown ids go to the custom hook.
            switch ((AssociationId)notificationCreate.AID_Int)
            {
                case AssociationId.ProcessMaterial_m_spComments:
                    _fieldComments.ProcessCreateNotification(notificationCreate);
                    break;
                case AssociationId.ProcessMaterial_m_spExternalLinks:
                    _fieldExternalLinks.ProcessCreateNotification(notificationCreate);
                    break;
                default:
                    OnCustomProcessCreateNotification(notificationCreate);
                    break;
            }
        }

        /// <summary>
        /// Processes a delete sub object notification from the NotificationStack for the given oid.
        /// </summary>
        /// <param name="nDeleteSubObjectOid">Oid of the object to which the delete sub-object belongs.</param>
        /// <returns>True when an object was modified.</returns>
        internal override bool ProcessDeleteSubObjectNotification(int nDeleteSubObjectOid)
        {
           // The collections are asked in order and the first one that owns the deleted sub-object
           // stops the search.
           if (_fieldComments.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
           if (_fieldExternalLinks.ProcessDeleteSubObjectNotification(nDeleteSubObjectOid)) return true;
           return OnCustomProcessDeleteSubObjectNotification(nDeleteSubObjectOid);
        }

        /// <summary>
        /// Sets the object data corresponding to the information within the update notification.
        /// </summary>
        /// <param name="notificationUpdate">The notification with the update information.</param>
        internal override void ProcessUpdateNotification(NotificationUpdate notificationUpdate)
        {
            foreach (NotificationUpdatePacket packet in notificationUpdate.Packets)
            {
                int version = packet.Version;

                // Only Color is applied locally. It is written directly, with no server call and
                // no undo entry, because the change already came from the server. Other properties
                // go to the custom hook.
                PropertyId propertyId = (PropertyId)packet.PropertyId_Int;
                switch (propertyId)
                {
                    case PropertyId.ProcessMaterial_Color:
                        _fieldColor = packet.ColorValue;
                        break;
                    default:
                        OnCustomProcessUpdateNotification(packet);
                        break;
                }
            }
        }

        /// <summary>
        /// Finds a child object by its oid. The top-down search includes the object itself and all child objects.
        /// </summary>
        /// <param name="nOid">The oid of the object.</param>
        public override IObject FindObject(int nOid)
        {
            IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObject({0})", nOid, ToString());
            }

            try
            {
                obj = InternalFindObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.FindObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("{2}.FindObject({0}) found object type: {1}", nOid, obj.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObject({0}) did not find Object", nOid, ToString());
                }
            }
            return obj;
        }

        /// <summary>
        /// Finds a child object by its oid. The top-down search includes the object itself and all child objects.
        /// </summary>
        /// <param name="nOid">The oid of the object.</param>
        public override IObject FindObjectDeep(int nOid)
        {
            IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindObjectDeep({0})", nOid, ToString());
            }

            try
            {
                obj = InternalFindObjectDeep(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.FindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("{2}.FindObjectDeep({0}) found object type: {1}", nOid, obj.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindObjectDeep({0}) did not find Object", nOid, ToString());
                }
            }
            return obj;
        }

        /// <summary>
        /// Returns a dictionary of all child server objects including itself, which satisfies certain conditions.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only add server proxy classes which are really loaded and do not load the proxy on demand by accessing FileFullPath.</param>
        /// <param name="nHierarchyLevel">Hierarchy level. If 0 is submitted no sub-server objects are included.</param>
        /// <param name="dictServerObjects">Dictionary which includes the child ServerObjects.</param>
        public override void GetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            // Checked before logging because the finally block reads dictServerObjects.Count.
            if (dictServerObjects == null) throw new ArgumentNullException("dictServerObjects");

            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {2}:GetChildServerObjects({0},{1})", bOnlyIncludeLoaded, nHierarchyLevel, ToString());
            }

            try
            {
                InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.GetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {
                Logger.DoLog("{2}:GetChildServerObjects({0},{1}) returning {3} objects.", bOnlyIncludeLoaded, nHierarchyLevel, ToString(), dictServerObjects.Count);
            }
        }

        /// <summary>
        /// Returns a flat list of all current child objects (including sub-objects).
        /// </summary>
        /// <param name="childObjects">Flat list of all current child objects.</param>
        public override void GetChildSubObjects(List<IObject> childObjects)
        {
            // Null is rejected up front; the internal method adds into the list that is passed in.
            if (childObjects == null) throw new ArgumentNullException("childObjects");

            try
            {
                InternalGetChildSubObjects(childObjects);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.GetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Finds a child server object by its server object oid. The top-down search includes the server object itself and all child server objects.
        /// </summary>
        /// <param name="nServerObjectId">The oid of the server object.</param>
        public override IObject FindServerObject(int nServerObjectId)
        {
            IObject obj = null;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:FindServerObject({0})", nServerObjectId, ToString());
            }

            try
            {
                obj = InternalFindServerObject(nServerObjectId);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.FindServerObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {
                if (obj != null)
                {
                    Logger.DoLog("{2}.FindServerObject({0}) found object type: {1}", nServerObjectId, obj.GetType().Name, ToString());
                }
                else
                {
                    Logger.DoLog("{1}.FindServerObject({0}) did not find Object", nServerObjectId, ToString());
                }
            }
            return obj;
        }

        /// <summary>
        /// Returnes true if the object is references in the hierarchy.
        /// </summary>
        /// <param name="nOid">Oid of the object to find in the hierarchy.</param>
        public override bool IsReferencedInHierarchy(int nOid)
        {
            bool retVal = false;
            if (Logger.IsDebugEnabled)
            {
                Logger.DoLog("Starting {1}:IsReferencedInHierarchy({0})", nOid, ToString());
            }

            try
            {
                retVal = InternalIsReferencedInHierarchy(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.IsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
            finally
            {
                Logger.DoLog("{2}.IsReferencedInHierarchy({0}) returning: {1}", nOid, retVal, ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Undoes the given operation.
        /// </summary>
        /// <param name="operation">Operation to be undone.</param>
        void IUndo.Undo(UndoOperation operation)
        {
            // Only the first property of the operation is handled. The values are swapped, so the
            // stored value becomes the one that was current, and applying the same operation again
            // redoes it.
            UndoProperty undoProperty = operation[0];
            PropertyId prId = undoProperty.Id;
            object value = undoProperty.Value;

            switch (prId)
            {
                case PropertyId.ProcessMaterial_Color:
                    Logger.DoLog("Object [" + ObjectTypeName + "] OID [" + OID + "] PropertyId [" + prId + "] Value ] [" + _fieldColor + "] Orig Value = [" + value + "].", "Undo");
                    object tempPrimitive = _fieldColor;
                    // A value of any type other than Color throws InvalidCastException here.
                    _fieldColor = (Color)value;
                    value = tempPrimitive;
                    break;
                default:
                    value = OnCustomUndo(prId, value);
                    break;
            }
            // Writing the swapped value back into the operation is what makes the next Undo call
            // act as a redo.
            undoProperty.Value = value;
        }

        /// <summary>
        /// Internally searches for an object in the object and in the sub-objects and returns the corresponding proxy.
        /// The search itself is not recursive.
        /// </summary>
        /// <param name="nOid">OID of the object.</param>
        public override IObject InternalFindObject(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return (IObject)this;
                }
                // Only this object and its direct sub-objects are checked; InternalFindObjectDeep
                // descends further.
                return InternalFindSubObject(nOid);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.InternalFindObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Internally searches for an object in the object and in the sub- and child-objects and returns the corresponding proxy.
        /// The search itself is recursive so it will return the the first instance of the object, which was found.
        /// </summary>
        /// <param name="nOid">OID of the object.</param>
        public override IObject InternalFindObjectDeep(int nOid)
        {
            try
            {
                IObject obj = null;
                if (OID == nOid)
                {
                    return (IObject)this;
                }
                if (_fieldComments != null)
                {
                    // Entries inside the collection are searched before the collection's own OID
                    // is compared.
                    obj = _fieldComments.InternalFindObjectDeep(nOid);
                    if (obj != null)
                    {
                        return obj;
                    }
                    if (_fieldComments.OID == nOid)
                    {
                        return (IObject)_fieldComments;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    obj = _fieldExternalLinks.InternalFindObjectDeep(nOid);
                    if (obj != null)
                    {
                        return obj;
                    }
                    if (_fieldExternalLinks.OID == nOid)
                    {
                        return (IObject)_fieldExternalLinks;
                    }
                }

                obj = OnInternalFindObjectDeep(nOid);
                return obj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.InternalFindObjectDeep(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Internally searches for a server object in the object und sub- and child-objects and returns the corresponding proxy.
        /// The search itself is recursive so it will return the the first instance of the server object, which was found.
        /// </summary>
        /// <param name="nServerObjectId">OID of the object.</param>
        public override IObject InternalFindServerObject(int nServerObjectId)
        {
            try
            {
                IObject obj = null;
                if (OID == nServerObjectId)
                {
                    return (IObject)this;
                }
                if (_fieldComments != null)
                {
                    obj = _fieldComments.InternalFindServerObject(nServerObjectId);
                    if (obj != null)
                    {
                        return obj;
                    }
                }
                if (_fieldExternalLinks != null)
                {
                    obj = _fieldExternalLinks.InternalFindServerObject(nServerObjectId);
                    if (obj != null)
                    {
                        return obj;
                    }
                }

                obj = OnInternalFindServerObject(nServerObjectId);
                return obj;
            }
            catch (Exception ex)
            {
                Logger.DoLog("ProcessMaterial.InternalFindServerObject(): Got exception!", Logger.LogLevel.Error, ex);

                throw;
            }
        }

        /// <summary>
        /// Internally returns a dictionary of all child server objects including itself, which satisfies certain conditions.
        /// </summary>
        /// <param name="bOnlyIncludeLoaded">Only add server proxy classes which are really loaded and do not load the proxy on demand by accessing FileFullPath.</param>
        /// <param name="nHierarchyLevel">Hierarchy level. If 0 is submitted no sub-server objects are included.</param>
        /// <param name="dictServerObjects">Dictionary which includes the child ServerObjects.</param>
        public override void InternalGetChildServerObjects(bool bOnlyIncludeLoaded, int nHierarchyLevel, Dictionary<ServerObjectBase, int> dictServerObjects)
        {
            try
            {
                // The level is raised once for this object's children, before either collection is
                // visited, so both see the same depth.
                nHierarchyLevel++;

                // Resource collections are skipped because they are not owned by this object.
                if ((_fieldComments != null) && ! _fieldComments.IsResourceObject)
                {
                    _fieldComments.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }
                if ((_fieldExternalLinks != null) && ! _fieldExternalLinks.IsResourceObject)
                {
                    _fieldExternalLinks.InternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
                }

                OnInternalGetChildServerObjects(bOnlyIncludeLoaded, nHierarchyLevel, dictServerObjects);
            }
           catch (Exception ex)
           {
               Logger.DoLog("ProcessMaterial.InternalGetChildServerObjects(): Got exception!", Logger.LogLevel.Error, ex);

               throw;
           }
        }

        /// <summary>
        /// Returns a flat list of all current child objects (including sub-objects).
        /// </summary>
        /// <param name="childObjects">Flat list of all current child objects.</param>
        public override void InternalGetChildSubObjects(List<IObject> childObjects)
        {
            try
            {
                // Named or resource collections are excluded, since they are not sub-objects of
                // this material.
                if ((_fieldComments != null) && !_fieldComments.IsResourceObject && !_fieldComments.IsNamedObject)
                {
                    _fieldComments.InternalGetChildSubObjects(childObjects);
                }
                if ((_fieldExternalLinks != null) && !_fieldExternalLinks.IsResourceObject && !_fieldExternalLinks.IsNamedObject)
                {
                    _fieldExternalLinks.InternalGetChildSubObjects(childObjects);
                }

                OnInternalGetChildSubObjects(childObjects);
            }
           catch (Exception ex)
           {
               Logger.DoLog("ProcessMaterial.InternalGetChildSubObjects(): Got exception!", Logger.LogLevel.Error, ex);

               throw;
           }
        }

        /// <summary>
        /// Internal method to checks whether the object is referenced in the object hierarchy.
        /// </summary>
        /// <param name="nOid">OID of the object to find in the hierarchy.</param>
        public override bool InternalIsReferencedInHierarchy(int nOid)
        {
            try
            {
                if (OID == nOid)
                {
                    return true;
                }
                if (_fieldComments != null)
                {
                    if (_fieldComments.InternalIsReferencedInHierarchy(nOid))
                    {
                        return true;
                    }
                    // The collection's own OID counts as referenced, in addition to anything found
                    // inside it.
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
           catch (Exception ex)
           {
               Logger.DoLog("ProcessMaterial.InternalIsReferencedInHierarchy(): Got exception!", Logger.LogLevel.Error, ex);

               throw;
           }
        }
    }
}
