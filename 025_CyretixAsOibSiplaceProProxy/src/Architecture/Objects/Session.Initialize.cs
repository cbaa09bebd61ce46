using System.Collections.Generic;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.ServiceModel.Behaviors;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SystemMonitor;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// First connection of a session to the line server (the counterpart of Reinitialize), and the session-wide
    /// managers, which are read from the server the first time they are asked for.
    /// </summary>
    public sealed partial class Session
    {
        private void Initialize(EndpointAddress address)
        {
            _bInitializing = true;
            try
            {
                _address = address;
                ClientIdMessageInspector = new ClientIdMessageInspector();
                _rollbackManager = new RollbackManager();

                _dataSession = GetChannel().LoadData();
                _workerProcessId = _dataSession.WorkerProcessId;
                SessionManager.AddSession(address, this);

                FolderCache.Initialize();
                IdentityCache.Initialize();

                _clientUpdateService = new ClientUpdateService(this);
                _subscriptionService = new SubscriptionService(this);
                _systemMonitor = new SystemMonitor(this);
                _transactionNotificationService = new TransactionNotificationService(this);

                StartCheckAliveTimer();
                Logger.DoLog("Session.Initialize({0}): connected, SessionId {1}.", address, SessionId);
            }
            finally
            {
                _bInitializing = false;
            }
        }

        /// <summary>The identities matching a "Type:Folder\Name" pattern ("*" as name or folder matches all).</summary>
        public List<Identity> GetIdentities(string strParams)
        {
            CheckDisposed();
            return IdentityCache.GetIdentities(strParams);
        }

        public SecurityManager SecurityManager
        {
            get { return _securityManager ?? (_securityManager = new SecurityManager(GetChannel().GetSecurityManager(), this)); }
        }

        public CommentManager CommentManager
        {
            get { return _commentManager ?? (_commentManager = new CommentManager(GetChannel().GetCommentManager(), this)); }
        }

        public VisionDataManager VisionDataManager
        {
            get { return _visionDataManager ?? (_visionDataManager = new VisionDataManager(GetChannel().GetVisionDataManager(), this)); }
        }

        public ProductionDataManager ProductionDataManager
        {
            get { return _productionDataManager ?? (_productionDataManager = new ProductionDataManager(GetChannel().GetProductionDataManager(), this)); }
        }
    }
}

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    public sealed partial class Session
    {
        /// <summary>
        /// Fills the object cache with the library (resource) objects saved locally by an earlier session, once per
        /// session; objects not found there are read from the server on first use.
        /// </summary>
        internal void CacheResourceObjectsLocal()
        {
            if (ResourceObjectsCached || _cachingResourceObjects)
                return;
            _cachingResourceObjects = true;
            try
            {
                if (!DeserializeResourceObjects())
                    Logger.DoLog("Session.CacheResourceObjectsLocal(): no local copy of the resource objects; they are read on first use.");
                ResourceObjectsCached = true;
            }
            finally
            {
                _cachingResourceObjects = false;
            }
        }
    }
}
