using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using Cyretix.As.Oib.Common.ServiceModel.Behaviors;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Proxy.Utilities;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Caches;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SubscriptionService;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SystemMonitor;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.CommonQueries;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Rollback;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceModel;
using System.Collections.Concurrent;
using System.Threading;
using System.Timers;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.ServiceModel.Channels;
using ISession = Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects.ISession;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using System.Security.Cryptography;
using System.Diagnostics;
using System.ComponentModel;
using System.Globalization;
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
  [Serializable]
  public sealed partial class Session : IProxy, IDisposable
  {
    #region Public Properties

    /// <summary>
    /// Subscriber can get notified about service unreachable events for this proxy object
    /// </summary>
    public event ServiceUnreachableEvent ServiceUnreachable;

    /// <summary>
    /// Subscriber can get notified about service reconnect events for this proxy object
    /// </summary>
    public event ServiceReconnectEvent ServiceReconnect;

    /// <summary>
    /// Subscriber can subscribe to get notified about service unreachable events for this proxy object
    /// </summary>
    public event ServiceUnreachableExtendedEvent ServiceUnreachableExtended;

    /// <summary>
    /// Subscriber can subscribe to get notified about service reconnect events for this proxy object
    /// </summary>
    public event ServiceReconnectExtendedEvent ServiceReconnectExtended;

    #endregion //Public Properties

    #region private Members

    /// <summary>
    /// Used to count alive sessions.
    /// </summary>
    private static int s_numberAliveSessions;

    // A counter to count the symbolic ids given to non-server objects
    private static int s_proxySymbolicId = -1073741824;

    private static bool? s_logCheckAliveAsInfo;

    private static int s_currentInstanceId;

    public static bool MarshalEventsToSessionCreatorThreadGlobal = true;

    /// <summary>
    /// NonSerialized field initializers do not run when a Session is deserialized. Those fields,
    /// including the locks, the timer and the mutex, come back null or default until something
    /// reassigns them.
    /// </summary>
    [NonSerialized]
    private readonly object _lockObjectInitializing = new Object();

    [NonSerialized]
    private readonly object _reinitializedLockObject = new Object();

    [NonSerialized]
    private TimeZoneInfo _adapterTimeZone;

    [NonSerialized]
    private EndpointAddress _address = null;

    [NonSerialized]
    private bool _bAutoGarbageCollection = true;

    [NonSerialized]
    private bool _bDisposed;

    /// <summary>
    /// This starts true, so Reinitialize does nothing until initialization clears it.
    /// </summary>
    [NonSerialized]
    private bool _bInitializing = true;

    /// <summary>
    /// Copied from the static default at construction. Later changes to
    /// MarshalEventsToSessionCreatorThreadGlobal do not affect existing sessions.
    /// </summary>
    private bool _bMarshalEventsToSessionCreatorThread = MarshalEventsToSessionCreatorThreadGlobal;

    [NonSerialized]
    private bool _bReinitializedProxy;

    [NonSerialized]
    private bool _bServiceAlive = true;

    //Flag for caching of the resource objects
    private bool _cachingResourceObjects;

    /// <summary>
    /// The creating thread's context is captured at construction. On threads without one, this is
    /// null and events are raised on the background thread that fires them.
    /// </summary>
    private readonly SynchronizationContext _sync = SynchronizationContext.Current;

    [NonSerialized]
    private ClientUpdateService _clientUpdateService;

    [NonSerialized]
    private CommentManager _commentManager;

    [NonSerialized]
    private CommonQueries.CommonQueries _commonQueries;

    [NonSerialized]
    private Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Session _dataSession;

    [NonSerialized]
    private ChannelFactory<ISession> _factory;

    private int _instanceId;

    [NonSerialized]
    private Dictionary<int, Folder> _listDeleteFoldersWaitingforUpdate = new Dictionary<int, Folder>();

    [NonSerialized]
    private Dictionary<int, Identity> _listDeleteServerObjectsWaitingforUpdate = new Dictionary<int, Identity>();

    /// <summary>
    /// Reinitialize replaces this dictionary and Dispose sets it to null, so do not keep a
    /// reference across those calls.
    /// </summary>
    [NonSerialized]
    private Dictionary<int, int> _mapOids = new Dictionary<int, int>();

    /// <summary>
    /// Copied from the global default at construction. Later changes apply only to this session.
    /// </summary>
    private UInt32 _maxNumberOfRetryAttempts = (UInt32) Cyretix.As.Oib.Common.Proxy.Utilities.ReliableChannelHelper.MaxNumberOfRetryAttempts;

    [NonSerialized]
    private int _nAutoGarbageCollectionTimeout;

    [NonSerialized]
    private int _nTransactionCount;

    private PerformanceFacade _performanceFacade;

    /// <summary>
    /// -1 means no worker PID is known yet. ForceCheckAlive uses that to skip reconnect events on
    /// its first answer.
    /// </summary>
    [NonSerialized]
    private int _workerProcessId = -1; //Process Id of the adapter workder process

    private UInt32 _retryFrequency = (UInt32) Cyretix.As.Oib.Common.Proxy.Utilities.ReliableChannelHelper.RetryFrequency;

    [NonSerialized]
    private List<ObjectBase> _rollbackReloads = new List<ObjectBase>();

    [NonSerialized]
    private PrivateHelpers _privateHelpersToBeRemovedAgain;

    [NonSerialized]
    private ProductionDataManager _productionDataManager;

    [NonSerialized]
    private RollbackManager _rollbackManager;

    [NonSerialized]
    private SecurityManager _securityManager;

    [NonSerialized]
    private string _strCallbackEndpointBase;
    //Store the database id obtained from adapter

    [NonSerialized]
    private string _strDatabaseId = "";

    [NonSerialized]
    private SubscriptionService _subscriptionService;

    private ISynchronizeInvoke _syncInvoke;

    [NonSerialized]
    private SystemMonitor _systemMonitor;

    [NonSerialized]
    private TimeStampManager _timeStampManager;

    [NonSerialized]
    private TransactionNotificationService _transactionNotificationService;

    [NonSerialized]
    private UInt32 _transactionNumber;

    /// <summary>
    /// Guards transactions per thread through ownership counts. It is unnamed, so it is local to
    /// this process.
    /// </summary>
    [NonSerialized]
    private readonly Mutex _transactionMutex = new Mutex();

    [NonSerialized]
    private VisionDataManager _visionDataManager;

    [NonSerialized]
    private readonly System.Timers.Timer _timerCheckAlive = new System.Timers.Timer();

    private Session.SPIVersionInformation _spiVersionInfo;

    [NonSerialized]
    internal readonly object LockObject = new Object();

    // Use a static lock to ensure thread safety during the load procedure
    internal static object LockForDeserializationOfStaticObjects = new object();

    internal Cyretix.As.Oib.Common.ServiceModel.Behaviors.ClientIdMessageInspector ClientIdMessageInspector;
    #endregion private Members
    public struct DumpProxyCacheResult
    {
      public bool Succeeded;
      public string FilePath;
      public Exception Exception;
      public override string ToString()
      {
        // Exception is read only when Succeeded is false. A result marked failed must always carry
        // an exception.
        string ret = string.Format("Succeeded={0}, FilePath={1}{2}", Succeeded, FilePath, Succeeded ? "" : Exception.ToString());
        return ret;
      }
    }

    internal class SPIVersionInformation
    {
      internal int BuildVersion;
      internal int MajorVersion;
      internal int MinorVersion;
      internal int ServicePackVersion;
    }

    #region Public Methods

    /// <summary>
    /// Overloaded constructor
    /// </summary>
    internal Session(EndpointAddress address)
    {
      var watch = DateTime.Now;
      try
      {
        // The caches are created before Initialize and take this session, so they exist for
        // everything Initialize calls.
        ObjectCache = new ObjectCache(this);
        FolderCache = new FolderCache(this);
        IdentityCache = new IdentityCache(this);
        IdentityList = new IdentityList(this);

        Initialize(address);
      }
      finally
      {
        // Timing is logged in finally, so a failed construction is timed too.
        Cyretix.As.Oib.Common.Proxy.Logging.Logger.DoLog("*** Session({0}) construction took {1} ms", address, (DateTime.Now - watch).TotalMilliseconds);
      }
    }

    ~Session()
    {
      try
      {

        Logger.DoLog("~Session() finalizer called");
        // Dispose is idempotent because of _bDisposed, so a finalizer run after an explicit
        // Dispose does nothing except log.
        Dispose();
      }
      catch (Exception ex)
      {
        Logger.DoLog("~Session() finalizer", ex);
      }

    }

    internal bool ResourceObjectsCached { get; private set; }

    public bool MarshalEventsToSessionCreatorThread
    {
      get { return _bMarshalEventsToSessionCreatorThread; }
      set
      {
        if (value != _bMarshalEventsToSessionCreatorThread)
        {
          _bMarshalEventsToSessionCreatorThread = value;
          // The notification timer's synchronizing object is derived from this flag, so it must be
          // rebuilt whenever the flag changes.
          TransactionNotificationService?.ResetTimerSynchronitzingObject();
          Logger.DoLog(Logger.LogLevel.High, "Session.MarshalEventsToSessionCreatorThread was set to " + value.ToString());
        }
      }
    }

    #region Static members
    internal static Session InitializingSessionForDeserialization { get; private set; }
    #endregion

    internal bool IsInitializing => _bInitializing;

    internal int RetryFrequencyInt => (int)_retryFrequency;

    internal ObjectCache ObjectCache { get; }

    /// <summary>
    /// This returns the current value and then decrements it. Ids handed out are negative and
    /// strictly decreasing, process-wide for all sessions.
    /// </summary>
    internal static int ProxySymbolicId => s_proxySymbolicId--;

    internal FolderCache FolderCache { get; }

    internal IdentityCache IdentityCache { get; }

    internal string CallbackEndpointBase => _strCallbackEndpointBase;

    internal RollbackManager RollbackManager => _rollbackManager;

    //This property checks whether we are in a UI thread and if yes then whether we are invoked from a non UI thread so we need to switch to the UI thread.
    internal bool NeedSendOrPostCallback
    {
      get
      {
        // Marshalling happens only when the flag is set, a context was captured, and the caller is
        // on a different thread.
        if (MarshalEventsToSessionCreatorThread)
        {
          return SynchronizeInvokeObject != null && SynchronizeInvokeObject.InvokeRequired;
        }
        return false;
      }
    }

    internal ISynchronizeInvoke SynchronizeInvokeObject
    {
      get
      {
        if (MarshalEventsToSessionCreatorThread)
        {
          // The bridge is created lazily on first use and then kept. Without a captured context,
          // this stays null and no marshalling occurs.
          if (_sync != null)
          {
            if (_syncInvoke == null)
              _syncInvoke = new SynchronizeInvokeBridge(_sync);
          }
          return _syncInvoke;
        }
        return null;
      }
    }

        internal SecurityManager SecurityManagerNoLoad => _securityManager;

        public CommonQueries.CommonQueries CommonQueries => _commonQueries ?? (_commonQueries = new CommonQueries.CommonQueries(this));

        public uint NestedTransactionCount => (uint)_nTransactionCount;

        public uint TransactionNumber => _transactionNumber;
        /// <summary>
        /// The maximum number of retry attempts to communicate with the SiplacePro service.
        /// </summary>
        public UInt32 MaxNumberOfRetryAttempts
    {
      get { return _maxNumberOfRetryAttempts; }
      set { _maxNumberOfRetryAttempts = value;  }
    }

    /// <summary>
    /// The amount of milliseconds that will pass between two retry attempts to communicate with the SiplacePro service.
    /// </summary>
    public UInt32 RetryFrequency
    {
      get { return _retryFrequency; }
      set { _retryFrequency = value; }
    }

    public bool Disposed => _bDisposed;

    /// <summary>
    /// The port sharing enabled or disabled property
    /// </summary>
    public static bool TcpPortSharingEnabled
    {
      // This is process-wide: setting it on any session changes it for every endpoint built
      // afterwards.
      get { return EndpointHelper.TcpPortSharingEnabled; }
      set { EndpointHelper.TcpPortSharingEnabled = value; }
    }

    /// <summary>
    /// The port sharing bandwith property
    /// </summary>
    public static int TcpPortBandWidth
    {
      get { return EndpointHelper.TcpPortBandWidth; }
      set { EndpointHelper.TcpPortBandWidth = value; }
    }

    public SubscriptionService SubscriptionService => _subscriptionService;

    public SystemMonitor SystemMonitor => _systemMonitor;

    public ClientUpdateService ClientUpdateService => _clientUpdateService;

    public TransactionNotificationService TransactionNotificationService => _transactionNotificationService;

    public IdentityList IdentityList { get; private set; }

    public Units Units { get; private set; }

        public string ServerName => _dataSession.ServerName;

        public string ProductVersion => _dataSession.ProductVersion;

        public string ModelVersion => _dataSession.ModelVersion;

        public Version ProductVersion2 => new Version(_dataSession.ProductVersion);

        public Version ModelVersion2 => new Version(_dataSession.ModelVersion);

        public string DatabaseId
    {
      get
      {
        try
        {
          // The value is cached once the adapter returns a non-empty id. Until then, every access
          // calls the adapter again.
          if (_strDatabaseId == string.Empty)
          {
            _strDatabaseId = GetChannel().DatabaseId;
          }
          return _strDatabaseId;
        }
        catch (Exception ex)
        {
          Logger.DoLog("Session:DatabaseId: Got exception!", Logger.LogLevel.Error, ex);
          throw;
        }
      }
    }

        public string XmlVersion => _dataSession.XmlVersion;

        public string SPIVersion => _dataSession.SPIVersion;

        public Version XmlVersion2 => new Version(_dataSession.XmlVersion);

        public Version SPIVersion2 => new Version(_dataSession.SPIVersion);
        /// <summary>
        /// Used to determine whether the adapter service is reachable or not.
        /// </summary>
        public bool IsServiceAlive
    {
      get { return _bServiceAlive; }
      // Only ForceCheckAlive, Reinitialize and StartCheckAliveTimer change this. It drives whether
      // Unreachable is raised on the next failure.
      internal set { _bServiceAlive = value;  }
    }

    public string OibSiplaceProAdapterVersion
    {
      get
      {
        string strVersion = _dataSession.OibVersion;
        // Every occurrence of the prefix is removed. For example, "OIB_V1.2" becomes "1.2".
        strVersion = strVersion.Replace("OIB_V", "");
        return strVersion;
      }
    }

    public string OibSiplaceProProxyVersion
    {
      get
      {
        string strVersion = string.Empty;
        try
        {
          Assembly cyretix = Assembly.GetExecutingAssembly();
          strVersion = cyretix.GetName().Version.ToString();
        }
        catch (Exception ex)
        {
          Logger.DoLog("Session:OibSiplaceProProxyVersion: Got exception!", Logger.LogLevel.Error, ex);
        }
        return strVersion;
      }
    }

        public string SessionId => _dataSession != null ? _dataSession.SessionId : String.Empty;

        public EndpointAddress EndpointAddress => _address;

        public string AdapterHostName
    {
      get
      {
        // Empty after Dispose, because the address is cleared there.
        if (_address != null)
        {
          return _address.Uri.Host;
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// The ObjectCache synchronize timer enabled or disabled property.
    /// </summary>
    /// <seealso cref="ObjectCacheSynchronizeFrequency"/>
    public static bool ObjectCacheSynchronizeTimerEnabled
    {
      // This is static and shared by all sessions in the process.
      get { return ObjectCache.SynchronizeCachedObjects; }
      set { ObjectCache.SynchronizeCachedObjects = value; }
    }

    /// <summary>
    /// The ObjectCache synchronize timer frequency in milliseconds.
    /// The proxy object will locally cache the objects to avoid accessing the SiplacePro adapter service.
    /// The cache will store these objects in synchronization with the values on the client and the service.
    /// Set this property to about 30 seconds before loading large amounts of cached objects to avoid adapter service access.
    /// This will in turn also increase the performance of the proxy object. 
    /// </summary>
    public static TimeSpan ObjectCacheSynchronizeFrequency
    {
      get { return ObjectCache.SynchronizeFrequency; }
      set { ObjectCache.SynchronizeFrequency = value; }
    }

    public int WorkerProcessId => _workerProcessId;

    private string ResourceFileName
    {
      get
      {
        string strResult = string.Empty;
        try
        {
          Assembly cyretix = Assembly.GetExecutingAssembly();
          strResult = cyretix.GetName().Version.ToString();
          strResult = "OibSpiProxy_V" + strResult.Replace(".", "_") + "_";
        }
        catch (Exception ex)
        {
          Logger.DoLog("Session.ResourceFileName  got exception: " + ex, Logger.LogLevel.Error);
        }
        strResult = "StaticResourceData_" + strResult + _dataSession.OibVersion.Replace(".", "_") + "_SPI_V" + ProductVersion.Replace(".", "_") + ".bin";
        return strResult;
      }
    }

    private string ResourceFilePath
    {
      get
      {
        string strLocalAppData = ExtensionMethods.CommonApplicationData;
        string strSiplaceOibProxyDataFolder = strLocalAppData + "\\Siplace\\OIB\\SpiProxy";

        // The directory is ensured on every access of this property, so a missing data folder is
        // recreated before each read or write.
        SidTranslator.CreateDirectory(strSiplaceOibProxyDataFolder);
        return strSiplaceOibProxyDataFolder + "\\" + ResourceFileName;
      }
    }

    internal SPIVersionInformation SPIVersionInfo
    {
      get
      {
        // The parts are computed once per session and not refreshed when Reinitialize loads a
        // different SPIVersion.
        if (_spiVersionInfo == null)
        {
          var splitOfSPIVersion = SPIVersion.Split('.');
          var integerOfSPIVersion = new List<int>(splitOfSPIVersion.Length);

          foreach (var split in splitOfSPIVersion)
          {
            int parsed;
            // A part that does not parse counts as 0. For example, "1.2.x.4" gives 1, 2, 0, 4.
            int.TryParse(split, out parsed);

            integerOfSPIVersion.Add(parsed);
          }

          _spiVersionInfo = new SPIVersionInformation();
          // With fewer than four parts, all four fields stay 0.
          if (integerOfSPIVersion.Count >= 4)
          {
            _spiVersionInfo.MajorVersion = integerOfSPIVersion[0];
            _spiVersionInfo.MinorVersion = integerOfSPIVersion[1];
            _spiVersionInfo.ServicePackVersion = integerOfSPIVersion[2];
            _spiVersionInfo.BuildVersion = integerOfSPIVersion[3];
          }
        }

        return _spiVersionInfo;
      }
    }

    private static bool LogCheckAliveAsInfo
    {
      get
      {
        // The registry is read once per process, and any failure is cached as false too. A nonzero
        // integer value raises check-alive logging to High; a missing key or a non-integer value
        // keeps it Low.
        if (s_logCheckAliveAsInfo == null)
        {
          var logWithInfo = false;
          try
          {
            var subkeySoftware = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\SIPLACE\SIPLACE OIB");
            var nameValue = subkeySoftware?.GetValue("LogCheckAliveAsInfo");
            if (nameValue is int)
            {
              var trace = (int)nameValue;
              logWithInfo = trace != 0;
            }
          }
          catch (Exception ex)
          {
            Trace.WriteLine("ERROR: LogCheckAliveAsInfo: Can not get registry value; " + ex);
          }
          s_logCheckAliveAsInfo = logWithInfo;
        }

        return s_logCheckAliveAsInfo.Value;
      }
    }

    internal Dictionary<int, int> MapOids => _mapOids;

    private PrivateHelpers PrivateHelpers => _privateHelpersToBeRemovedAgain ?? (_privateHelpersToBeRemovedAgain = new PrivateHelpers(this));

    public static Session CurrentSession => SessionManager.CurrentSession;

    /// <summary>
    /// Property to allow automatic garbage collection by the proxy object.
    /// </summary>
    public bool AutoGarbageCollection
    {
      get { return _bAutoGarbageCollection; }
      set { _bAutoGarbageCollection = value; }
    }

    /// <summary>
    /// Property to set the timeout in milliseconds for the automatic garbage collection thread.
    /// If this property is set, the garbage collection is performed asynchronously from a separate thread.
    /// If the garbage collection does not complete within the given timeout, the thread is aborted forcefully. 
    /// </summary>
    public int AutoGarbageCollectionTimeout
    {
      get { return _nAutoGarbageCollectionTimeout; }
      set { _nAutoGarbageCollectionTimeout = value; }
    }

    /// <summary>
    /// Called to check whether the adapter service is alive.
    /// </summary>
    /// <returns></returns>
    public bool CheckIsServiceAlive()
    {
      try
      {
        // Failures are swallowed, so this only returns the flag. If another thread is already
        // checking, the flag is returned without a new check.
        ForceCheckAlive(false, true);
      }
      catch (Exception exception)
      {
        Logger.DoLog(Logger.LogLevel.Warning, "ForceCheckAlive got exception: " + exception);
      }
      return IsServiceAlive;
    }

    /// <summary>
    /// Called to discover whether a certain object exists. It works for all FolderTypes and all ObjectServerTypes.
    /// </summary>
    /// <param name="strPath">Path of the object</param>
    /// <param name="objectType"></param>
    /// <returns></returns>
    public bool CheckObjectExists(string strPath, ObjectServerType objectType)
    {
      try
      {
        CheckDisposed();
        if (strPath == null)
          throw new ArgumentNullException("strPath");
        return IdentityCache.GetIdentity(strPath, objectType, false) != null;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:CheckObjectExists({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strPath, objectType);
        throw;
      }
    }

    /// <summary>
    /// Called to discover whether a certain object exists.
    /// </summary>
    /// <param name="strName">Name of the object</param>
    /// <param name="folder">The folder for lookup</param>
    /// <returns></returns>
    public bool CheckObjectExists(string strName, Folder folder)
    {
      try
      {
        CheckDisposed();
        if (strName == null)
          throw new ArgumentNullException("strName");
        if (folder == null)
          throw new ArgumentNullException("folder");

        return IdentityCache.GetIdentity(strName, folder, false) != null;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:CheckObjectExists({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strName, folder);
        throw;
      }
    }

    public void ClearProxyObjectCache()
    {
      ObjectCache.Clear();
    }

    /// <summary>
    /// Overloaded method to create a new object with a default user text. 
    /// </summary>
    /// <param name="objectType"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(ObjectServerType objectType)
    {
      Folder folder = GetTempFolder(objectType);
      return CreateObject(folder);
    }

    /// <summary>
    /// Overloaded method to create a new object with a user text. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="folder"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(Folder folder)
    {
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromFolder(this, Globals.ToObjectServerType(folder.TypeOfFolder), folder);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to return an identity
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="identity"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(Folder folder, out Identity identity)
    {
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromFolder(this, Globals.ToObjectServerType(folder.TypeOfFolder), folder);
      if (nobj != null)
        identity = nobj.Identity;
      else
        identity = null;
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object with a default user text. This method is useful for ObjectServerTypes.
    /// </summary>
    /// <param name="objectType"></param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(ObjectServerType objectType, string strName)
    {
      Folder folder = GetTempFolder(objectType);
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromFolderNameUserText(this, objectType, folder, strName, string.Empty);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object. This method is useful for ObjectServerTypes.
    /// </summary>
    /// <param name="objectType"></param>
    /// <param name="strName"></param>
    /// <param name="strUserText"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(ObjectServerType objectType, string strName, string strUserText)
    {
      Folder folder = GetTempFolder(objectType);
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromFolderNameUserText(this, objectType, folder, strName, strUserText);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object with a default user text. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="strName"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(Folder folder, string strName)
    {
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromFolderNameUserText(this, Globals.ToObjectServerType(folder.TypeOfFolder), folder, strName, string.Empty);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object with a user text. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="strName"></param>
    /// <param name="strUserText"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(Folder folder, string strName, string strUserText)
    {
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromFolderNameUserText(this, Globals.ToObjectServerType(folder.TypeOfFolder), folder, strName, strUserText);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object for ObjectServerTypes.
    /// </summary>
    /// <param name="objectType"></param>
    /// <param name="resourceId"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(ObjectServerType objectType, ResourceIDs resourceId)
    {
      Folder folder = GetTempFolder(objectType);
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromResourceId(this, objectType, resourceId, folder);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="resourceId"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(Folder folder, ResourceIDs resourceId)
    {
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromResourceId(this, Globals.ToObjectServerType(folder.TypeOfFolder), resourceId, folder);
      return nobj;
    }
    /// <summary>
    /// Overloaded method to create a new object with a default user text. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="objectType"></param>
    /// <param name="strName"></param>
    /// <param name="resourceId"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(ObjectServerType objectType, string strName, ResourceIDs resourceId)
    {
      Folder folder = GetTempFolder(objectType);
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromTypeFolderNameUserText(this, resourceId, objectType, folder, strName, string.Empty);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="objectType"></param>
    /// <param name="strName"></param>
    /// <param name="strUserText"></param>
    /// <param name="resourceId"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(ObjectServerType objectType, string strName, string strUserText, ResourceIDs resourceId)
    {
      Folder folder = GetTempFolder(objectType);
      NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromTypeFolderNameUserText(this, resourceId, objectType, folder, strName, strUserText);
      return nobj;
    }

    /// <summary>
    /// Overloaded method to create a new object with a default user text. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="strName"></param>
    /// <param name="resourceId"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(Folder folder, string strName, ResourceIDs resourceId)
    {
      NamedObjectBase obj = ObjectInstanceHelper.CreateNewServerObjectFromTypeFolderNameUserText(this, resourceId, Globals.ToObjectServerType(folder.TypeOfFolder), folder, strName, string.Empty);
      return obj;
    }

    /// <summary>
    /// Overloaded method to create a new object. This method is useful for all FolderTypes and ObjectServerTypes.
    /// </summary>
    /// <param name="folder"></param>
    /// <param name="strName"></param>
    /// <param name="strUserText"></param>
    /// <param name="resourceId"></param>
    /// <returns></returns>
    public NamedObjectBase CreateObject(Folder folder, string strName, string strUserText, ResourceIDs resourceId)
    {
      NamedObjectBase obj = ObjectInstanceHelper.CreateNewServerObjectFromTypeFolderNameUserText(this, resourceId, Globals.ToObjectServerType(folder.TypeOfFolder), folder, strName, strUserText);
      return obj;
    }

    public NamedObjectBase CreateObjectWithPath(ObjectServerType objectType, string strPath)
    {
      try
      {
        CheckDisposed();
        if (strPath == null)
          throw new ArgumentNullException("strPath");

        // The type name and path are joined as "Type:Path" for the parser. The object is created
        // in the folder built from the parsed folder path.
        IdentityPathParser identityPathParser = new IdentityPathParser(objectType + ":" + strPath);
        identityPathParser.Parse(false);

        Folder folderRoot = CreateFolder(Globals.ToFolderType(objectType), identityPathParser.FolderPath);

        NamedObjectBase nobj = ObjectInstanceHelper.CreateNewServerObjectFromFolderNameUserText(this, objectType, folderRoot, identityPathParser.ObjectName, string.Empty);
        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog(Logger.LogLevel.Error, "Session:CreateObjectWithPath({0}, {1}): Got exception: {2}", objectType, strPath, ex);
        throw;
      }
    }


    /// <summary>
    /// Overloaded method to create a new object with a default user text. 
    /// </summary>
    /// <param name="strParams"></param>
    /// <returns></returns>
    public UserGroup CreateUserGroup(string strParams)
    {
      try
      {
        CheckDisposed();
        if (strParams == null)
          throw new ArgumentNullException("strParams");
        // First find out if the same named UserGroup already exists. If yes return this object else create a new UserGroup.
        foreach (UserGroup ug in SecurityManager.UserGroups)
        {
          // Names are matched with ordinal, case-sensitive comparison, so names differing only in
          // case create separate groups.
          if (ug.Name == strParams)
            return ug;
        }
        return SecurityManager.CreateUserGroup(strParams);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:CreateUserGroup({0}): Got exception!", Logger.LogLevel.Error, ex, strParams);
        throw;
      }
    }


    /// <summary>
    /// Provide a valid serverobject to remove it from the SPI service
    /// </summary>
    /// <param name="serverObj"></param>
    public void DeleteObject(NamedObjectBase serverObj)
    {
      try
      {
        CheckDisposed();
        if (serverObj == null)
          throw new ArgumentNullException("serverObj");

        DeleteObject(serverObj.OID);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:DeleteObject({0}): Got exception!", Logger.LogLevel.Error, ex, serverObj);
        throw;
      }
    }

    public void DeleteObject(Identity serverIdentity)
    {
      try
      {
        CheckDisposed();
        if (serverIdentity == null)
          throw new ArgumentNullException("serverIdentity");

        DeleteObject(serverIdentity.OID);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:DeleteObject({0}): Got exception!", Logger.LogLevel.Error, ex, serverIdentity);
        throw;
      }
    }

    public void Dispose()
    {
      EndpointAddress storedEndpointAddress = _address;
      try
      {
        try
        {
          // The logging before the lock also runs on a repeated Dispose call. The early return
          // below still goes through the outer finally, which logs the caller's stack.
          Logger.DoLog("Session.Dispose() starting. Instance Id: '{0}', already Disposed: '{1}', Endpoint: {2}", _instanceId, _bDisposed, EndpointAddress);
          // Check for reentry.
          lock (_lockObjectInitializing)
          {
            if (_bDisposed)
              return;
            // The flag is set inside the lock that ForceCheckAlive tries to enter. A running check
            // finishes before disposal continues, and later checks see _bDisposed and return
            // false.
            _bDisposed = true;

            // Release the timers
            s_numberAliveSessions--;

            // The handler is unhooked before the timer is stopped. An Elapsed already queued on
            // the thread pool can still arrive, which is why the handler checks _bDisposed.
            _timerCheckAlive.Elapsed -= timerCheckAlive_OnElapsed;
            _timerCheckAlive.Enabled = false;
            _timerCheckAlive.Dispose();

            // Release the ObjectCache cleanup timer.
            ObjectCache.StopCleanupTimer();

            // Dispose the notification services first, in a defined order.
            if (this._subscriptionService != null)
            {
              this._subscriptionService.Dispose();
              this._subscriptionService = null;
            }

            if (this._systemMonitor != null)
            {
              this._systemMonitor.Dispose();
              this._systemMonitor = null;
            }


            if (this._clientUpdateService != null)
            {
              this._clientUpdateService.Dispose();
              this._clientUpdateService = null;
            }


            if (this._transactionNotificationService != null)
            {
              this._transactionNotificationService.Dispose();
              this._transactionNotificationService = null;
            }

            // When no address was ever stored, the factory's endpoint is used, so that
            // SessionManager can still find the entry to remove.
            if (storedEndpointAddress == null)
            {
              storedEndpointAddress = _factory?.Endpoint?.Address;
            }

            // The session is removed from SessionManager before the factory closes, so no other
            // caller is handed this session's channel while it is being torn down.
            SessionManager.RemoveSession(storedEndpointAddress, _dataSession?.SessionId, this, null);

            if (_factory != null)
            {
              _factory.Close();
              _factory = null;
            }

            ObjectCache?.Dispose();

            FolderCache?.Dispose();

            IdentityCache?.Dispose();

            // MapOids returns null after Dispose, because the field itself is set to null here.
            _mapOids?.Clear();
            _mapOids = null;

            _rollbackReloads?.Clear();

            if (_rollbackManager != null)
            {
              _rollbackManager.Dispose();
              _rollbackManager = null;
            }

            IdentityList = null;
            Units = null;
            _performanceFacade = null;
            _dataSession = null;

            ((IDisposable)_timeStampManager)?.Dispose();
            _timeStampManager = null;

            ((IDisposable)_productionDataManager)?.Dispose();
            _productionDataManager = null;

            ((IDisposable)_securityManager)?.Dispose();
            _securityManager = null;

            ((IDisposable)_commentManager)?.Dispose();
            _commentManager = null;

            ((IDisposable)_visionDataManager)?.Dispose();
            _visionDataManager = null;

            _listDeleteServerObjectsWaitingforUpdate?.Clear();

            _listDeleteFoldersWaitingforUpdate?.Clear();

            if (ClientIdMessageInspector != null)
            {
              ClientIdMessageInspector.CloseClientStatusCallback();
              ClientIdMessageInspector = null;
            }
            //Remove and SPI Message inspector for Client Id and Proxy if the session is disposed
            //and this can be removed from dictionary if no Proxy's are using the same endpoint address
            if (_address != null)
            {
              // The message inspector is keyed by the address string, so this must run before
              // _address is cleared on the next line.
              ClientIdManager.RemoveSPIMessageInspector(_address.ToString());
              _address = null;
            }

            //finializer will not be called.
            GC.SuppressFinalize(this);
          }
        }
        catch (Exception ex)
        {
          Logger.DoLog("Session.Dispose()", Logger.LogLevel.Error, ex);
          // An exception here skips GC.SuppressFinalize and reaches the caller. When the caller is
          // the finalizer, it is caught there.
          throw;
        }
      }
      finally
      {
        // The call site is always logged, including on repeated and failed disposals, to trace who
        // disposed the session.
        string strBacktrace = "Unknown";
        try
        {
          var stackTrace = new StackTrace(true);
          strBacktrace = stackTrace.ToString();
        }
        catch (Exception exStackTrace)
        {
          Logger.DoLog(Logger.LogLevel.Warning, "Session.Dispose() Instance Id: '{0}', Address: {3}, called from: {1}.  Exception: {2}", _instanceId, strBacktrace, exStackTrace, storedEndpointAddress);
        }
        Logger.DoLog(Logger.LogLevel.High, "Session.Dispose() Instance Id: '{0}', Address: {2} , called from: {1}", _instanceId, strBacktrace, storedEndpointAddress);
      }
    }

    public DumpProxyCacheResult DumpProxyCache(String filePath)
    {
      Logger.DoLog("DumpProxyCache({0}) starting...", filePath);
      DumpProxyCacheResult result = DumpProxyCacheInternal(filePath, false, false);
      Logger.DoLog("DumpProxyCache({0}) returning: {1}", filePath, result);
      return result;
    }

    public DumpProxyCacheResult DumpProxyCache(String filePath, bool appendTimeAndSessionId)
    {
      Logger.DoLog("DumpProxyCache({0}, {1}) starting...", filePath, appendTimeAndSessionId);
      DumpProxyCacheResult result = DumpProxyCacheInternal(filePath, appendTimeAndSessionId, false);
      Logger.DoLog("DumpProxyCache({0}, {1}) returning: {2}", filePath, appendTimeAndSessionId, result);
      return result;
    }


    /// <summary>
    /// Compare the Session with Session Id
    /// </summary>
    /// <param name="obj">Session object</param>
    /// <returns></returns>
    public override bool Equals(object obj)
    {

      Session session = obj as Session;
      if (session != null)
      {
        // Equality depends only on SessionId. All disposed sessions have an empty SessionId and
        // therefore compare equal.
        if (session.SessionId == this.SessionId)
          return true;

      }
      return false;
    }

    /// <summary>
    /// Forces garbage collection and runs the finalizers for all cached objects made unavailable. The garbage collection blocks until it is complete.
    /// </summary>
    public void ForceGarbageCollection()
    {
      GC.Collect();
    }

    /// <summary>
    /// Forces garbage collection and runs the finalizers for all cached objects which have been made unavailable. 
    /// Waits the given timeout for garbage collection to complete. Aborts the garbage collect thread if it has not completed within the given timeout.
    /// </summary>
    /// <param name="millisecondsTimeout">The timeout in milliseconds</param>
    public void ForceGarbageCollectionWait(int millisecondsTimeout)
    {
      Thread thread = new Thread(ForceGarbageCollectionWorker) {Name = "ForceGarbageCollectionWorker", IsBackground = true};
      thread.Start();
      while (thread.ThreadState == System.Threading.ThreadState.Unstarted)
        Thread.Sleep(100);
      // Join waits at most the given time. On timeout, the worker is aborted and then joined
      // without a limit.
      var result = thread.Join(millisecondsTimeout);
      // force collection on timeout
      if (!result)
      {
        thread.Abort();
        thread.Join();
      }
    }

    /// <summary>
    /// Called to get all the child folders of a given folder.
    /// </summary>
    /// <param name="folder"></param>
    /// <returns></returns>
    public List<Folder> GetChildFolders(Folder folder)
    {
      try
      {
        CheckDisposed();
        if (folder == null)
          throw new ArgumentNullException("folder");

        List<Folder> listFolders = FolderCache.GetFolders(folder);
        return listFolders;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetChildFolders({0}): Got exception!", Logger.LogLevel.Error, ex, folder);
        throw;
      }
    }

    /// <summary>
    /// Called to get all the child folders and identities of a given folder.
    /// </summary>
    /// <param name="folder">Parent folder </param>
    /// <returns>Returns the child identities list</returns>
    public List<Identity> GetChildIdentities(Folder folder)
    {
      try
      {
        CheckDisposed();
        if (folder == null)
          throw new ArgumentNullException("folder");

        List<Identity> listIdentities = IdentityCache.GetIdentities(folder);
        return listIdentities;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetChildIdentities({0}): Got exception!", Logger.LogLevel.Error, ex, folder);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the folder. Use this method only while instantiating a new object. It returns the parameters of the objects in the folder.
    /// </summary>
    /// <param name="strParams"></param>
    /// <returns></returns>
    public Folder GetFolder(string strParams)
    {
      Folder folder = null;
      Logger.DoLog("GetFolder({0}) called.", strParams);
      try
      {
        CheckDisposed();
        if (strParams == null)
          throw new ArgumentNullException("strParams");

        folder = FolderCache.GetFolder(strParams, false);
        return folder;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}): Got exception!", Logger.LogLevel.Error, ex, strParams);
        throw;
      }
      finally
      {
        Logger.DoLog("GetFolder({0}) called, returning {1}", strParams, folder);
      }
    }

    /// <summary>
    /// Overloaded method to get folder from a given path. Use this method only while instantiating a new object. It returns the parameters of the objects in the folder.
    /// </summary>
    /// <param name="strParams">TypeOfFolder:Path</param>
    /// <param name="bCheckUpdates">Check for updates on the client</param>
    /// <returns></returns>
    public Folder GetFolder(string strParams, bool bCheckUpdates)
    {
      Folder folder = null;
      try
      {
        Logger.DoLog("GetFolder({0}, {1}) called.", strParams, bCheckUpdates);
        CheckDisposed();
        if (strParams == null)
          throw new ArgumentNullException("strParams");

        folder = FolderCache.GetFolder(strParams, bCheckUpdates);
        return folder;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}, {1}, {2}): Got exception!", Logger.LogLevel.Error, ex, strParams, bCheckUpdates);
        throw;
      }
      finally
      {
        Logger.DoLog("GetFolder({0}, {1}) called, returning {2}", strParams, bCheckUpdates, folder);
      }
    }

    /// <summary>
    /// Overloaded method to get the folder
    /// </summary>
    /// <param name="nFolderId">Folder Id</param>
    /// <returns>The Folder</returns>
    public Folder GetFolder(int nFolderId)
    {

      Folder folder = null;
      Logger.DoLog("GetFolder({0}) called.", nFolderId);
      try
      {
        CheckDisposed();
        // Negative ids are always looked up without checking for updates; ids of zero and above
        // always check. The early return leaves the local variable null, so the finally log shows
        // null for negative ids.
        if (nFolderId < 0)
          return FolderCache.GetFolder(nFolderId, false);

        folder = FolderCache.GetFolder(nFolderId, true);
        return folder;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}): Got exception!", Logger.LogLevel.Error, ex, nFolderId);
        throw;
      }
      finally
      {
        Logger.DoLog("GetFolder({0}) called, returning {1}", nFolderId, folder);
      }
    }

    /// <summary>
    /// Overloaded method to get the folder
    /// </summary>
    /// <param name="nFolderId"></param>
    /// <param name="bCheckUpdates"></param>
    /// <returns></returns>
    public Folder GetFolder(int nFolderId, bool bCheckUpdates)
    {
      Logger.DoLog("GetFolder({0}, {1}) called.", nFolderId, bCheckUpdates);
      Folder folder = null;
      try
      {
        CheckDisposed();
        folder = FolderCache.GetFolder(nFolderId, bCheckUpdates);
        return folder;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, nFolderId, bCheckUpdates);
        throw;
      }
      finally
      {
        Logger.DoLog("GetFolder({0}, {1}) called, returning {2}", nFolderId, bCheckUpdates, folder);
      }
    }

    /// <summary>
    /// Overloaded method to get folder
    /// </summary>
    /// <param name="strName"></param>
    /// <param name="parentFolder"></param>
    /// <returns></returns>
    public Folder GetFolder(string strName, Folder parentFolder)
    {
      try
      {
        CheckDisposed();
        if (strName == null)
          throw new ArgumentNullException("strName");
        if (parentFolder == null)
          throw new ArgumentNullException("parentFolder");

        return FolderCache.GetFolder(strName, parentFolder, false);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strName, parentFolder);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get folder
    /// </summary>
    /// <param name="strName">Name of folder</param>
    /// <param name="parentFolder">parent Folder Object</param>
    /// <param name="bCheckUpdates">True to take updates, false otherwise</param>
    /// <returns>Returns Folder object</returns>
    public Folder GetFolder(string strName, Folder parentFolder, bool bCheckUpdates)
    {
      try
      {
        CheckDisposed();
        if (strName == null)
          throw new ArgumentNullException("strName");
        if (parentFolder == null)
          throw new ArgumentNullException("parentFolder");

        return FolderCache.GetFolder(strName, parentFolder, bCheckUpdates);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}, {1}, {2}): Got exception!", Logger.LogLevel.Error, ex, strName, parentFolder, bCheckUpdates);
        throw;
      }
    }

    public override int GetHashCode()
    {
      // The hash changes whenever Reinitialize loads a new SessionId, and after Dispose. A session
      // stored in a hashed collection across those points can no longer be found.
      return SessionId.GetHashCode();
    }

    /// <summary>
    /// Called to get the identities; only from the cache.
    /// </summary>
    /// <param name="strParams"></param>
    /// <returns></returns>
    public List<Identity> GetIdentitiesFromCache(string strParams)
    {
      try
      {
        CheckDisposed();
        if (strParams == null)
          throw new ArgumentNullException("strParams");

        IdentityPathParser identityPathParser = new IdentityPathParser(strParams);
        identityPathParser.Parse(false);
        return IdentityCache.GetIdentities(strParams);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentitiesFromCache({0}): Got exception!", Logger.LogLevel.Error, ex, strParams);
        throw;
      }
    }

    /// <summary>
    /// Called to get the identity of the server object.
    /// </summary>
    public Identity GetIdentity(int nOid)
    {
      try
      {
        CheckDisposed();
        Identity identity = IdentityCache.GetIdentity(nOid);
        return identity;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentity({0}): Got exception!", Logger.LogLevel.Error, ex, nOid);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the identity from the cache.
    /// </summary>
    /// <param name="strPath"></param>
    /// <param name="objectType"></param>
    /// <returns></returns>
    public Identity GetIdentity(string strPath, ObjectServerType objectType)
    {
      try
      {
        CheckDisposed();
        if (strPath == null)
          throw new ArgumentNullException("strPath");
        return IdentityCache.GetIdentity(strPath, objectType, false);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentity({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strPath, objectType);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the identity from the cache or the contents of the service.
    /// </summary>
    /// <param name="strPath"></param>
    /// <param name="objectType"></param>
    /// <param name="bCheckUpdates">Use process new updates</param>
    /// <returns></returns>
    public Identity GetIdentity(string strPath, ObjectServerType objectType, bool bCheckUpdates)
    {
      try
      {
        CheckDisposed();
        if (strPath == null)
          throw new ArgumentNullException("strPath");
        return IdentityCache.GetIdentity(strPath, objectType, bCheckUpdates);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentity({0}, {1}, {2}): Got exception!", Logger.LogLevel.Error, ex, strPath, objectType, bCheckUpdates);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the Identity
    /// </summary>
    /// <param name="strName">Name of the folder</param>
    /// <param name="folder">folder</param>
    /// <returns>Returns Identity object</returns>
    public Identity GetIdentity(string strName, Folder folder)
    {
      try
      {
        CheckDisposed();
        if (strName == null)
          throw new ArgumentNullException("strName");
        if (folder == null)
          throw new ArgumentNullException("folder");
        Identity identity = IdentityCache.GetIdentity(strName, folder, false);
        return identity;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentity({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strName, folder);
        throw;
      }
    }

    /// <summary>
    /// get ientity 
    /// </summary>
    /// <param name="strName">name of the object</param>
    /// <param name="folder">folder</param>
    /// <param name="bCheckUpdates">Use process new updates</param>
    /// <returns>reutrns identity</returns>
    public Identity GetIdentity(string strName, Folder folder, bool bCheckUpdates)
    {
      try
      {
        CheckDisposed();
        if (strName == null)
          throw new ArgumentNullException("strName");
        if (folder == null)
          throw new ArgumentNullException("folder");
        Identity identity = IdentityCache.GetIdentity(strName, folder, bCheckUpdates);
        return identity;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentity({0}, {1}, {2}): Got exception!", Logger.LogLevel.Error, ex, strName, folder, bCheckUpdates);
        throw;
      }
    }

    /// <summary>
    /// Gets the identity from the cache without retry. The identity is local the proxy and may contain an older state than from the adapter.
    /// </summary>
    /// <param name="nOid">The oid of the object.</param>
    /// <returns></returns>
    public Identity GetIdentityNoRetry(int nOid)
    {
      return GetIdentityNoRetry(nOid, false);
    }

    /// <summary>
    /// Gets the identity of an object in the cache without retry. The identity is local the proxy and may contain an older state than from the adapter.
    /// </summary>
    /// <param name="nOid"></param>
    /// <param name="includeFolderIdentities">Includes the folder identities of the folder object. </param>
    /// <returns></returns>
    public Identity GetIdentityNoRetry(int nOid, bool includeFolderIdentities)
    {
      try
      {
        CheckDisposed();
        Identity identity = IdentityCache.GetIdentity(nOid, false);
        if (identity != null)
          return identity;

        if (includeFolderIdentities)
        {
          //Identity is null, try getting identity from folder.
          Folder folder = FolderCache.GetFolder(nOid, false);
          if (folder != null)
          {
            return folder.Identity;
          }
        }
        return null;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentityNoRetry({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, nOid, includeFolderIdentities);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the complete identity tree. This method is not used as such, but is only used by internal classes.
    /// </summary>
    /// <param name="ft"></param>
    /// <param name="bSortAlphNumericSort"></param>
    /// <param name="enumLevels"></param>
    /// <param name="enumAliases"></param>
    /// <param name="enumObjects"></param>
    public void GetIdentityTree(FolderType ft, bool bSortAlphNumericSort, out IEnumerator enumLevels, out IEnumerator enumAliases, out IEnumerator enumObjects)
    {
      try
      {
        CheckDisposed();
        _performanceFacade.GetIdentityTree(ft, bSortAlphNumericSort, out enumLevels, out enumAliases, out enumObjects);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentityTree({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, ft, bSortAlphNumericSort);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the complete identity tree. This method is currently not used. But could be used by performance critical requirements.
    /// </summary>
    /// <param name="ft"></param>
    /// <param name="bSortAlphNumericSort"></param>
    /// <returns></returns>
    public FolderNode GetIdentityTree(FolderType ft, bool bSortAlphNumericSort)
    {
      try
      {
        CheckDisposed();
        return _performanceFacade.GetIdentityTree(ft, bSortAlphNumericSort);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetIdentityTree({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, ft, bSortAlphNumericSort);
        throw;
      }
    }

    /// <summary>
    /// Called to read parameters of a particular object. The OID is part of the Identity. It reads the parameters only if it is not read already. 
    /// It has to be read from the service again only if a check of updates ProcessNewUpdates fails.
    /// </summary>
    /// <param name="nOid"></param>
    /// <returns></returns>
    public NamedObjectBase GetObject(int nOid)
    {
      try
      {
        CheckDisposed();
        NamedObjectBase nobj = ObjectInstanceHelper.GetOrCreateServerFromOID(this, nOid, null);
        // Folders resolved through an OID are hidden from this API, and null is returned even
        // though the OID exists.
        if (nobj is Folder)
          return null;

        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}): Got exception!", Logger.LogLevel.Error, ex, nOid);
        throw;
      }
    }

    /// <summary>
    /// Called to read parameters of a particular object. The OID is part of the Identity. It reads the parameters only if it is not read already. 
    /// It has to be read from the service again only if a check of updates ProcessNewUpdates fails.
    /// </summary>
    /// <param name="identity"></param>
    /// <returns></returns>
    public NamedObjectBase GetObject(Identity identity)
    {
      try
      {
        CheckDisposed();

        if (identity == null)
          throw new ArgumentNullException("identity");

        int nOid = identity.OID;
        NamedObjectBase nobj = ObjectInstanceHelper.GetOrCreateServerFromOID(this, nOid, null);
        if (nobj is Folder)
          return null;

        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}): Got exception!", Logger.LogLevel.Error, ex, identity);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the Object
    /// </summary>
    /// <param name="strName">Name of the object</param>
    /// <param name="folder">Folder</param>
    /// <returns>Returns the Object</returns>
    public NamedObjectBase GetObject(string strName, Folder folder)
    {
      NamedObjectBase nobj = null;
      try
      {
        CheckDisposed();
        if (strName == null)
          throw new ArgumentNullException("strName");
        if (folder == null)
          throw new ArgumentNullException("folder");

        // The path is built from the folder's full path and the name joined with a backslash, and
        // looked up without checking for updates.
        Identity identity = GetIdentity(folder.FullPath + "\\" + strName, folder.ObjectServerType);
        if (identity != null)
        {
          nobj = GetObject(identity);
        }
        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strName, folder);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the Object
    /// </summary>
    /// <param name="strName">Name of the object</param>
    /// <param name="folder">Folder</param>
    /// <param name="bCheckUpdates">Use process new updates</param>
    /// <returns>Returs the Object</returns>
    public NamedObjectBase GetObject(string strName, Folder folder, bool bCheckUpdates)
    {
      try
      {
        CheckDisposed();
        if (strName == null)
          throw new ArgumentNullException("strName");
        if (folder == null)
          throw new ArgumentNullException("folder");

        NamedObjectBase nobj = null;
        Identity identity = GetIdentity(folder.FullPath + "\\" + strName, folder.ObjectServerType, bCheckUpdates);
        if (identity != null)
        {
          nobj = GetObject(identity);
        }
        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}, {1}, {2}): Got exception!", Logger.LogLevel.Error, ex, strName, folder, bCheckUpdates);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the Object.
    /// </summary>
    /// <param name="strParms">Object path</param>
    /// <returns></returns>
    public NamedObjectBase GetObject(string strParms)
    {
      try
      {
        CheckDisposed();
        if (strParms == null)
          throw new ArgumentNullException("strParms");

        NamedObjectBase nobj = null;
        Identity identity = IdentityCache.GetIdentity(strParms, false);
        if (identity != null)
        {
          nobj = GetObject(identity);
        }
        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}): Got exception!", Logger.LogLevel.Error, ex, strParms);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the Object
    /// </summary>
    /// <param name="strParms">Object path</param>
    /// <param name="bCheckUpdates">Use process new updates</param>
    /// <returns>Returns the Object</returns>
    public NamedObjectBase GetObject(string strParms, bool bCheckUpdates)
    {
      try
      {
        CheckDisposed();
        if (strParms == null)
          throw new ArgumentNullException("strParms");

        NamedObjectBase nobj = null;
        Identity identity = IdentityCache.GetIdentity(strParms, bCheckUpdates);
        if (identity != null)
        {
          nobj = GetObject(identity);
        }
        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strParms, bCheckUpdates);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the Object.
    /// </summary>
    /// <param name="strPath">Object path</param>
    /// <param name="objectType">Object type</param>
    /// <param name="bCheckUpdates">Use process new updates</param>
    /// <returns></returns>
    public NamedObjectBase GetObject(string strPath, ObjectServerType objectType, bool bCheckUpdates)
    {
      try
      {
        CheckDisposed();
        if (strPath == null)
          throw new ArgumentNullException("strPath");

        NamedObjectBase nobj = null;
        Identity identity = GetIdentity(strPath, objectType, bCheckUpdates);
        if (identity != null)
        {
          nobj = GetObject(identity);
        }
        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}, {1}, {2}): Got exception!", Logger.LogLevel.Error, ex, strPath, objectType, bCheckUpdates);
        throw;
      }
    }

    /// <summary>
    /// Overloaded method to get the Object
    /// </summary>
    /// <param name="strPath">Object path</param>
    /// <param name="objectType">Object type</param>
    /// <returns></returns>
    public NamedObjectBase GetObject(string strPath, ObjectServerType objectType)
    {
      try
      {
        CheckDisposed();
        if (strPath == null)
          throw new ArgumentNullException("strPath");

        NamedObjectBase nobj = null;
        Identity identity = GetIdentity(strPath, objectType);
        if (identity != null)
        {
          nobj = GetObject(identity);
        }
        return nobj;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObject({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, strPath, objectType);
        throw;
      }
    }

    /// <summary>
    /// Called to determine whether an object is being used by someone else. This method is supposed to be called only by internal methods.
    /// </summary>
    /// <param name="identity"></param>
    /// <returns></returns>
    public List<Identity> GetObjectsInUse(Identity identity)
    {
      try
      {
        CheckDisposed();
        if (identity == null)
          throw new ArgumentNullException("identity");

        return GetObjectsInUse(identity, false);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetObjectsInUse({0}): Got exception!", Logger.LogLevel.Error, ex, identity);
        throw;
      }
    }

    public NamedObjectBase GetResourceObject(ObjectServerType objectType, ResourceIDs resourceId)
    {
      try
      {
        CheckDisposed();
        // The type is found by joining the business-object namespace with the enum name. An enum
        // value without a matching class gives a null type.
        Type type = Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + objectType);
        return ObjectInstanceHelper.GetOrCreateStaticFromOID(this, (int)resourceId, type, false);
      }
      catch (TargetInvocationException ex)
      {
        // Reflection-based creation wraps constructor errors, so the inner exception is rethrown
        // to give callers the real failure.
        if (ex.InnerException != null)
        {
          Logger.DoLog("Session:GetResourceObject({0}, {1}): Got exception!", Logger.LogLevel.Error, ex.InnerException, objectType, resourceId);
          throw ex.InnerException;
        }
        Logger.DoLog("Session:GetResourceObject({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, objectType, resourceId);
        throw;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetResourceObject({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, objectType, resourceId);
        throw;
      }
    }

    /// <summary>
    /// Called to get the root folder of the given type.
    /// </summary>
    /// <param name="folderType"></param>
    /// <returns></returns>
    public Folder GetRootFolder(FolderType folderType)
    {
      try
      {
        CheckDisposed();
        return FolderCache.GetRootFolder(folderType);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetRootFolder({0}): Got exception!", Logger.LogLevel.Error, ex, folderType);
        throw;
      }
    }

    /// <summary>
    /// Called to get the temp folder of the given type. Use this method only for folders that are local to the client ( these are the ones with the Temp keyword in the folder).
    /// </summary>
    /// <param name="folderType"></param>
    /// <returns></returns>
    public Folder GetTempFolder(FolderType folderType)
    {
      try
      {
        CheckDisposed();
        return FolderCache.GetTempFolder(folderType);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetTempFolder({0}): Got exception!", Logger.LogLevel.Error, ex, folderType);
        throw;
      }
    }

    /// <summary>
    /// Called to ge the temporary folder for a particular object server type.
    /// </summary>
    /// <param name="ost"></param>
    /// <returns></returns>
    public Folder GetTempFolder(ObjectServerType ost)
    {
      return GetTempFolder(Globals.ToFolderType(ost));
    }

    /// <summary>
    /// Called to get a unique object name given a foldertype.
    /// </summary>
    /// <param name="ft"></param>
    /// <returns></returns>
    public string GetUniqueObjectName(FolderType ft)
    {
      return GetUniqueObjectName(Globals.ToObjectServerType(ft));
    }

    /// <summary>
    /// Called to obtain a unique object name given a ObjectServer type for a new object.
    /// </summary>
    /// <param name="ost"></param>
    /// <returns></returns>
    public string GetUniqueObjectName(ObjectServerType ost)
    {
      try
      {
        CheckDisposed();
        // The invariant culture keeps the number free of group separators, whatever the thread
        // culture is.
        return ost + NextUniqueNumber.ToString(CultureInfo.InvariantCulture);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetUniqueObjectName({0}): Got exception!", Logger.LogLevel.Error, ex, ost);
        throw;
      }
    }

    /// <summary>
    /// Called to obtain a unique object name for an object in the specified folder.
    /// </summary>
    public string GetUniqueObjectName(Folder folder, bool bFolderName)
    {
      try
      {
        CheckDisposed();
        if (folder == null)
          throw new ArgumentNullException("folder");

        string strName = Globals.ToObjectTypeName(folder.TypeOfFolder);
        if (strName != null)
        {
          // The search starts at the folder's seed, and the seed is stored one past the name
          // found. For example, seed 3 with names 3 and 4 taken returns name 5 and stores 6.
          int nSeed = folder.ObjectNameSeed;
          for (;;)
          {
            string strDefaultName = strName + nSeed.ToString(CultureInfo.InvariantCulture);
            if (bFolderName)
            {
              if (folder.CanAddFolder(strDefaultName))
              {
                folder.ObjectNameSeed = ++nSeed;
                return strDefaultName;
              }

              // At Int32.MaxValue the search stops instead of wrapping around, and an empty string
              // is returned.
              if (nSeed < Int32.MaxValue)
                nSeed++;
              else
                break;
            }
            else
            {
              if (folder.CanAddIdentity(strDefaultName))
              {
                folder.ObjectNameSeed = ++nSeed;
                return strDefaultName;
              }

              if (nSeed < Int32.MaxValue)
                nSeed++;
              else
                break;
            }
          }
        }
        return string.Empty;
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetUniqueObjectName({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, folder, bFolderName);
        throw;
      }
    }

    public bool HasAdapterLicense()
    {
      try
      {
        CheckDisposed();
        return GetChannel().HasAdapterLicense();
      }
      catch
      {
        // Any failure, including a disposed session or an unreachable adapter, is reported as "no
        // license".
        return false;
      }
    }

    /// <summary>
    /// signals the adapter if the component library has valid licenses
    /// </summary>
    /// <param name="licenseModule"></param>
    /// <param name="expireDate"></param>
    /// <param name="bLicenseDoesNotExist"></param>
    /// <returns></returns>
    public bool IsLicensed(string licenseModule, out DateTime expireDate, out bool bLicenseDoesNotExist)
    {
      bool bLicensed = false;
      expireDate = DateTime.Now;
      bLicenseDoesNotExist = false;
      try
      {
        CheckDisposed();
        if (licenseModule == null)
          throw new ArgumentNullException("licenseModule");

        int nRetryCount = 0;
        // nRetryCount is changed only inside HandleCommunicationError. Any other exception is
        // rethrown at once without a retry. With MaxNumberOfRetryAttempts at 0, no call is made
        // and false is returned with expireDate set to now.
        while (nRetryCount < MaxNumberOfRetryAttempts)
        {
          try
          {
            bLicensed = GetChannel().IsLicensed(licenseModule, out expireDate, out bLicenseDoesNotExist);
            break;
          }
          catch (CommunicationException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, this);
          }
          catch (System.Net.Sockets.SocketException e)
          {
            ReliableChannelHelper.HandleCommunicationError(ref nRetryCount, e, this);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Session:IsLicensed(): Got exception!", Logger.LogLevel.Error, ex);
            throw;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:IsLicensed({0}): Got exception!", Logger.LogLevel.Error, ex, licenseModule);
        throw;
      }
      return bLicensed;
    }

    /// <summary>
    /// Called to get a rollback on the proxy object and the service.
    /// </summary>
    public void Rollback()
    {
      CheckDisposed();
      InternalRollback(true);
    }

    /// <summary>
    /// This will synchronise all the currently loaded server objects with the adapter service.
    /// In a first step the client objects are synchronised then with the service entities. This will read all the parameters of the server object again.
    /// Use this method only if you want to get the latest updates from the service.
    /// </summary>
    public void SynchronizeLoadedServerObjectsWithAdapter()
    {
      try
      {
        CheckDisposed();
        InternalSynchronizeLoadedServerObjects(ObjectCache.GetCachedServerIds());
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:SynchronizeLoadedServerObjectsWithAdapter(): Got exception!", Logger.LogLevel.Error, ex);
        throw;
      }
    }

    /// <summary>
    /// Called to convert an adapter time to a corresponding local time
    /// </summary>
    /// <param name="serverTime"></param>
    /// <returns></returns>
    public DateTime ToLocalProxyTime(DateTime serverTime)
    {
      DateTime localTime;
      try
      {
        // The adapter zone is fetched once and then reused for every conversion in this session,
        // even across Reinitialize.
        if (_adapterTimeZone == null)
        {
          _adapterTimeZone = TimeZoneInfo.FromSerializedString(GetChannel().GetAdapterTimeZone());
        }
        // The Kind is reset because ConvertTime throws when a Local or Utc Kind conflicts with the
        // source zone. The ticks are kept as a wall-clock time in the adapter's zone.
        DateTime notAware = new DateTime(serverTime.Ticks, DateTimeKind.Unspecified);

        // For example, with an adapter at UTC+2 and a proxy at UTC+0, a server time of 12:00
        // becomes 10:00.
        localTime = TimeZoneInfo.ConvertTime(notAware, _adapterTimeZone, TimeZoneInfo.Local);
        Logger.DoLog("Session:ToLocalProxyTime() returning " + localTime);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:ToLocalProxyTime({0}): Got exception!", Logger.LogLevel.Error, ex, serverTime);
        throw;
      }
      return localTime;
    }

    public override string ToString()
    {
      var sb = new StringBuilder();
      // Fields are appended until the first one throws, and the rest are silently skipped. After
      // Dispose, the output stops at the callback endpoint.
      try
      {
        sb.AppendFormatSafe("InstanceId: '{0}', ", _instanceId);
        sb.AppendFormatSafe(" SessionId: '{0}', ", SessionId);
        sb.AppendFormatSafe(" AdapterHostName: '{0}', ", AdapterHostName);
        sb.AppendFormatSafe(" CallbackEndpoint: '{0}', ", TransactionNotificationService.CallBackEndpoint);
        sb.AppendFormatSafe(" WorkerProcessId: '{0}', ", WorkerProcessId);
        sb.AppendFormatSafe(" ProductVersion: '{0}', ", ProductVersion);
        sb.AppendFormatSafe(" OibSiplaceProAdapterVersion: '{0}', ", OibSiplaceProAdapterVersion);
        sb.AppendFormatSafe(" OibSiplaceProProxyVersion: '{0}', ", OibSiplaceProProxyVersion);
        sb.AppendFormatSafe(" SPIVersion: '{0}', ", SPIVersion);
        sb.AppendFormatSafe(" DatabaseId: '{0}', ", _strDatabaseId);
        sb.AppendFormatSafe(" SqlServerName: '{0}', ", ServerName);
        sb.AppendFormatSafe(" ModelVersion: '{0}', ", ModelVersion);
        sb.AppendFormatSafe(" XmlVersion: '{0}', ", XmlVersion);
        sb.AppendFormatSafe(" IsServiceAlive: '{0}', ", IsServiceAlive);
        sb.AppendFormatSafe(" MarshalEventsToSessionCreatorThread: '{0}', ", MarshalEventsToSessionCreatorThread);
        sb.AppendFormatSafe(" MaxNumberOfRetryAttempts: '{0}', ", MaxNumberOfRetryAttempts);
        sb.AppendFormatSafe(" RetryFrequency: '{0}', ", RetryFrequency);
        sb.AppendFormatSafe(" TcpPortSharingEnabled: '{0}', ", TcpPortSharingEnabled);
        sb.AppendFormatSafe(" TcpPortBandWidth: '{0}', ", TcpPortBandWidth);
      }
      catch
      {
      }

      return sb.ToString();
    }
    
    /// <summary>
    /// Called to convert an adapter time to a corresponding UTC time
    /// </summary>
    /// <param name="serverTime"></param>
    /// <returns></returns>
    public DateTime ToUtcTime(DateTime serverTime)
    {
      DateTime utcTime;
      try
      {
        if (_adapterTimeZone == null)
        {
          _adapterTimeZone = TimeZoneInfo.FromSerializedString(GetChannel().GetAdapterTimeZone());
        }
        DateTime notAware = new DateTime(serverTime.Ticks, DateTimeKind.Unspecified);

        DateTime localTime = TimeZoneInfo.ConvertTime(notAware, _adapterTimeZone, TimeZoneInfo.Local);

        // The conversion goes through local time first. An adapter time that falls into a local
        // daylight-saving gap or overlap is resolved by the local zone's rules.
        utcTime = TimeZoneInfo.ConvertTimeToUtc(localTime);
        Logger.DoLog("Session:ToUtcTime() returning " + utcTime);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:ToUtcTime({0}): Got exception!", Logger.LogLevel.Error, ex, serverTime);
        throw;
      }
      return utcTime;
    }
    #endregion Public Methods

    #region Internal Methods

    /// <summary>
    /// Checks whether the object has been disposed. Throws exception if the object has been disposed.
    /// </summary>
    internal void CheckDisposed()
    {
      if (_bDisposed) throw new ObjectDisposedException("Session");
    }

    /// <summary>
    /// The main dump gets the identity, folder and object caches. With dumpStaticObjectsAsWell, two
    /// sibling files get the static object cache and the static non-server objects. Failures are
    /// returned in the result, never thrown.
    /// </summary>
    internal DumpProxyCacheResult DumpProxyCacheInternal(String filePath, bool appendTimeAndSessionId, bool dumpStaticObjectsAsWell)
    {
      DumpProxyCacheResult result = new DumpProxyCacheResult();
      result.Succeeded = true;
      result.FilePath = filePath;

      Stream stream = null;
      Stream streamStatic = null;
      Stream streamStaticNS = null;

      string filePathS = null;
      string filePathNS = null;

      Logger.DoLog("DumpProxyCacheInternal({0}, {1}) starting...", filePath, appendTimeAndSessionId);
      var name = Path.GetFileNameWithoutExtension(filePath);
      var ext = Path.GetExtension(filePath);
      var dirName = Path.GetDirectoryName(filePath);
      try
      {
        if (appendTimeAndSessionId)
        {
          DateTime dateTime = DateTime.Now;
          if (dirName != null)
          {
            var processName = Process.GetCurrentProcess().ProcessName;
            string name2 = $"{name}_{processName}_{dateTime.Year}_{dateTime.Month}_{dateTime.Day}_{dateTime.Hour}_{dateTime.Minute}_{dateTime.Second}_{SessionId}{ext}";
            // Names of 260 characters or more are shortened step by step. If dropping the process
            // name is enough, only that is dropped. Otherwise the SessionId is cut, and if even
            // that is not enough, the base name is dropped.
            if (name2.Length >= 260)
            {
              int excess = name2.Length - 260;
              if ((name2.Length - processName.Length) <= 260)
                name2 = $"{name}_{dateTime.Year}_{dateTime.Month}_{dateTime.Day}_{dateTime.Hour}_{dateTime.Minute}_{dateTime.Second}_{SessionId}{ext}";
              else
              {
                // For example, with a 10-character process name and a 300-character name, excess
                // is 40. Dropping the process name leaves 290, which is still too long, so shave
                // is 30. A 36-character SessionId is then cut to its first 6 characters.
                int shaveExcessFromProcessName = excess - processName.Length;
                if (shaveExcessFromProcessName <= 36)
                  name2 = $"{name}_{dateTime.Year}_{dateTime.Month}_{dateTime.Day}_{dateTime.Hour}_{dateTime.Minute}_{dateTime.Second}_{SessionId.Substring(0, 36 - shaveExcessFromProcessName)}{ext}";
                else
                  name2 = $"{dateTime.Year}_{dateTime.Month}_{dateTime.Day}_{dateTime.Hour}_{dateTime.Minute}_{dateTime.Second}_{SessionId}{ext}";
              }
            }
            filePath = Path.Combine(dirName, name2);
          }
          Logger.DoLog("DumpProxyCacheInternal() file is now: {0}", filePath);
        }
        // GetDirectoryName returns null for a null or root path. Nothing is written then, yet the
        // result still reports success with the original path.
        if (dirName != null)
        {
          result.FilePath = filePath;
          name = Path.GetFileNameWithoutExtension(filePath);
          // For example, "cache.xml" gives the siblings "cache_S.xml" and "cache_NS.xml", next to
          // the main file.
          filePathS = Path.Combine(dirName, name + "_S" + ext);
          filePathNS = Path.Combine(dirName, name + "_NS" + ext);

          stream = new FileStream(filePath, FileMode.Create);
          // The writer is flushed but never disposed, because disposing a StreamWriter also closes
          // the stream the caches still write into.
          TextWriter tw = new StreamWriter(stream);
          tw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
          tw.WriteLine("<OIB_SPI_Proxy_Dump AdapterHostName=\"{0}\" ProductVersion=\"{1}\" DatabaseId=\"{2}\" IsServiceAlive=\"{3}\" MarshalEventsToSessionCreatorThread=\"{4}\" MaxNumberOfRetryAttempts=\"{5}\" ModelVersion=\"{6}\" OibSiplaceProAdapterVersion=\"{7}\" OibSiplaceProProxyVersion=\"{8}\" RetryFrequency=\"{9}\" ServerName=\"{10}\" SessionId=\"{11}\" SPIVersion=\"{12}\" TcpPortBandWidth=\"{13}\" TcpPortSharingEnabled=\"{14}\" XmlVersion=\"{15}\" ProcessInfo=\"{16}\" DateTime=\"{17}\">", AdapterHostName, ProductVersion, DatabaseId, IsServiceAlive, MarshalEventsToSessionCreatorThread, MaxNumberOfRetryAttempts, ModelVersion, OibSiplaceProAdapterVersion, OibSiplaceProProxyVersion, RetryFrequency, ServerName, SessionId, SPIVersion, TcpPortBandWidth, TcpPortSharingEnabled, XmlVersion, Logger.CurrentProcessAndThreadInfo, DateTime.Now);
          // The header has to be flushed before the caches write directly to the stream. Otherwise
          // buffered text would end up after their output.
          tw.Flush();

          Logger.DoLog("DumpProxyCacheInternal({0}, {1}) getting IdentityCache contents...", filePath, appendTimeAndSessionId);
          IdentityCache.DumpCache(stream);

          Logger.DoLog("DumpProxyCacheInternal({0}, {1}) getting FolderCache contents...", filePath, appendTimeAndSessionId);
          FolderCache.DumpCache(stream);

          Logger.DoLog("DumpProxyCacheInternal({0}, {1}) getting ObjectCache contents...", filePath, appendTimeAndSessionId);
          ObjectCache.DumpServerObjectsCache(stream);

          // A fresh writer adds the closing tag after the cache output, for the same buffering
          // reason.
          tw = new StreamWriter(stream);
          tw.WriteLine("</OIB_SPI_Proxy_Dump>");
          tw.Flush();
          Logger.DoLog("DumpProxyCacheInternal({0}, {1}) writing file...", filePath, appendTimeAndSessionId);
          if (dumpStaticObjectsAsWell)
          {
            streamStatic = new FileStream(filePathS, FileMode.Create);
            TextWriter tw2 = new StreamWriter(streamStatic);
            tw2.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            tw2.WriteLine("<OIB_SPI_Proxy_Dump AdapterHostName=\"{0}\" ProductVersion=\"{1}\" DatabaseId=\"{2}\" IsServiceAlive=\"{3}\" MarshalEventsToSessionCreatorThread=\"{4}\" MaxNumberOfRetryAttempts=\"{5}\" ModelVersion=\"{6}\" OibSiplaceProAdapterVersion=\"{7}\" OibSiplaceProProxyVersion=\"{8}\" RetryFrequency=\"{9}\" ServerName=\"{10}\" SessionId=\"{11}\" SPIVersion=\"{12}\" TcpPortBandWidth=\"{13}\" TcpPortSharingEnabled=\"{14}\" XmlVersion=\"{15}\" ProcessInfo=\"{16}\" DateTime=\"{17}\">", AdapterHostName, ProductVersion, DatabaseId, IsServiceAlive, MarshalEventsToSessionCreatorThread, MaxNumberOfRetryAttempts, ModelVersion, OibSiplaceProAdapterVersion, OibSiplaceProProxyVersion, RetryFrequency, ServerName, SessionId, SPIVersion, TcpPortBandWidth, TcpPortSharingEnabled, XmlVersion, Logger.CurrentProcessAndThreadInfo, DateTime.Now);
            tw2.Flush();

            Logger.DoLog("DumpProxyCacheInternal({0}, {1}) getting StaticObjectCache contents...", filePathS, appendTimeAndSessionId);
            ObjectCache.DumpStaticObjectCache(streamStatic);

            tw2 = new StreamWriter(streamStatic);
            tw2.WriteLine("</OIB_SPI_Proxy_Dump>");
            tw2.Flush();
            Logger.DoLog("DumpProxyCacheInternal({0}, {1}) writing file...", filePathS, appendTimeAndSessionId);
          }
          if (dumpStaticObjectsAsWell)
          {
            streamStaticNS = new FileStream(filePathNS, FileMode.Create);
            TextWriter tw3 = new StreamWriter(streamStaticNS);
            tw3.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            tw3.WriteLine("<OIB_SPI_Proxy_Dump AdapterHostName=\"{0}\" ProductVersion=\"{1}\" DatabaseId=\"{2}\" IsServiceAlive=\"{3}\" MarshalEventsToSessionCreatorThread=\"{4}\" MaxNumberOfRetryAttempts=\"{5}\" ModelVersion=\"{6}\" OibSiplaceProAdapterVersion=\"{7}\" OibSiplaceProProxyVersion=\"{8}\" RetryFrequency=\"{9}\" ServerName=\"{10}\" SessionId=\"{11}\" SPIVersion=\"{12}\" TcpPortBandWidth=\"{13}\" TcpPortSharingEnabled=\"{14}\" XmlVersion=\"{15}\" ProcessInfo=\"{16}\" DateTime=\"{17}\">", AdapterHostName, ProductVersion, DatabaseId, IsServiceAlive, MarshalEventsToSessionCreatorThread, MaxNumberOfRetryAttempts, ModelVersion, OibSiplaceProAdapterVersion, OibSiplaceProProxyVersion, RetryFrequency, ServerName, SessionId, SPIVersion, TcpPortBandWidth, TcpPortSharingEnabled, XmlVersion, Logger.CurrentProcessAndThreadInfo, DateTime.Now);
            tw3.Flush();

            Logger.DoLog("DumpProxyCacheInternal({0}, {1}) getting StaticNonServers contents...", filePathNS, appendTimeAndSessionId);
            ObjectCache.DumpStaticNonServers(streamStaticNS);

            tw3 = new StreamWriter(streamStaticNS);
            tw3.WriteLine("</OIB_SPI_Proxy_Dump>");
            tw3.Flush();
            Logger.DoLog("DumpProxyCacheInternal({0}, {1}) writing file...", filePathNS, appendTimeAndSessionId);
          }

          Logger.DoLog(Logger.LogLevel.High, "DumpProxyCacheInternal() successfully dumped to file {0}''.", filePath);
        }
      }
      catch (Exception ex)
      {
        // DumpProxyCacheResult.ToString reads Exception whenever Succeeded is false, and this is
        // the only place that clears Succeeded, always together with setting Exception.
        result.Succeeded = false;
        result.Exception = ex;
        Logger.DoLog(Logger.LogLevel.Warning, "DumpProxyCacheInternal({0}, {1}) got exception: {2}", filePath, appendTimeAndSessionId, ex);
      }
      finally
      {
        if (stream != null)
        {
          try
          {
            stream.Close();
          }
          catch (Exception ex)
          {
            Logger.DoLog("DumpProxyCacheInternal: Got exception while closing stream!", Logger.LogLevel.Error, ex);
          }
        }
        if (streamStatic != null)
        {
          try
          {
            streamStatic.Close();
          }
          catch (Exception ex)
          {
            Logger.DoLog("DumpProxyCacheInternal: Got exception while closing streamStatic stream!", Logger.LogLevel.Error, ex);
          }
        }
        if (streamStaticNS != null)
        {
          try
          {
            streamStaticNS.Close();
          }
          catch (Exception ex)
          {
            Logger.DoLog("DumpProxyCacheInternal: Got exception while closing streamStaticNS stream!", Logger.LogLevel.Error, ex);
          }
        }
        // Access rights are applied to all three paths, even when the sibling files were not
        // written.
        SidTranslator.SetDefaultAccesRightsForFile(filePath);
        SidTranslator.SetDefaultAccesRightsForFile(filePathS);
        SidTranslator.SetDefaultAccesRightsForFile(filePathNS);
      }
      Logger.DoLog("DumpProxyCacheInternal({0}, {1}) returning: {2}", filePath, appendTimeAndSessionId, result);
      return result;
    }
    /// <summary>
    /// Used to get called when the server is reachable again. This causes the event ServiceReconnect to be raised.
    /// </summary>
    internal void FireServiceReconnectEvent(string strComment)
    {
      try
      {
        Logger.DoLog(Logger.LogLevel.High, "FireServiceReconnectEvent: " + strComment);
        var ts = new ParameterizedThreadStart(FireServiceReconnect);
        // Each event gets its own background thread, so ForceCheckAlive does not wait for handlers
        // while holding its lock, and handlers do not keep the process alive. Separately raised
        // events can reach handlers out of order.
        var thread = new Thread(ts) { IsBackground = true };
        thread.Start(strComment);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FireServiceReconnectEvent callback got exception: " + ex, Logger.LogLevel.Error);
      }
    }

    /// <summary>
    /// Used to get called when the server is unreachable. This causes the event ServiceUnreachable to be raised.
    /// </summary>
    internal void FireServiceUnreachableEvent(string strComment)
    {
      try
      {
        Logger.DoLog(Logger.LogLevel.High, "FireServiceUnreachableEvent: " + strComment);
        var ts = new ParameterizedThreadStart(FireServiceUnreachable);
        var thread = new Thread(ts) { IsBackground = true };
        thread.Start(strComment);
      }
      catch (Exception ex)
      {
        Logger.DoLog("FireServiceUnreachableEvent callback got exception: " + ex, Logger.LogLevel.Error);
      }
    }

    /// <summary>
    /// Called before each service call. This will check whether adapter service is reachable via its check to prevent transactions from being lost.
    /// </summary>
    internal bool ForceCheckAlive(bool byCheckAliveThread, bool throwException)
    {
      // A disposed session reports false without touching the channel. Callers cannot tell this
      // apart from "another check is already running".
      if (_bDisposed)
        return false;

        Exception theFoundException = null;
        // TryEnter does not block. If another thread is already inside a check, or Dispose holds
        // the same lock, this call skips the check and returns false. The same thread can enter
        // again, because Monitor locks are reentrant.
        if (Monitor.TryEnter(_lockObjectInitializing))
      {
        var logLevel = LogCheckAliveAsInfo ? Logger.LogLevel.High :  Logger.LogLevel.Low;
        try
        {
          Logger.DoLog(logLevel, $"Entering ForceCheckAlive({AdapterHostName}) called by "+(byCheckAliveThread?"CheckAlive timer thread.": " SPI call triggered"));

          // A dedicated check-alive channel is used here rather than GetChannel, so the check does
          // not go through the ISession factory setup.
          var answer = GetChannelForCheckAlive().CheckAliveEnhanced(new CheckAliveRequest());

          var adapterSessionWorkerProcessId = answer.ProcessId;
          Logger.DoLog("ForceCheckAlive: Got WorkerProcessId: " + adapterSessionWorkerProcessId);
          // A faulted callback channel means the adapter is reachable but may have dropped
          // notifications for this proxy. The session is rebuilt and Reconnect is raised without a
          // preceding Unreachable event.
          if (answer.IsCallbackChannelFaulted)
          {
            // we are connected to the SPI Adapter service, but the callback channel is faulted, the service might have forgotten us,
            // we have to Reinitialize the session
            Reinitialize();
            FireServiceReconnectEvent("The service told us to resynchronize since not all updates could be sent to this proxy.");

          }
          else
          {
            // The flag is false only after an earlier failure was recorded. The first successful
            // answer after that rebuilds the session before Reconnect is raised.
            if (!IsServiceAlive)
            {
              //got reconnect after attempted reconnect
              Reinitialize();
              FireServiceReconnectEvent("");
            }
            else if (adapterSessionWorkerProcessId != _workerProcessId && _workerProcessId != -1)
            {
              //This means that the process id was changed. Let all client programs know with the events.
              int oldWorkerProcessId = _workerProcessId;
              Logger.DoLog("ForceCheckAlive: A new worker process has started for this client, old PID: {0}, new PID: {1}", oldWorkerProcessId, adapterSessionWorkerProcessId);
              if (IsServiceAlive)
              {
                FireServiceUnreachableEvent("A new worker process has started for this client which was not detected before");
              }
              //fire event before reinitialize.
              Reinitialize();
              FireServiceReconnectEvent("A new worker process has started for this client, old PID: " + oldWorkerProcessId + ", new PID: " + adapterSessionWorkerProcessId);
            }
            // The PID is stored after any Reinitialize above. Reinitialize also sets
            // _workerProcessId from LoadData, and this line then overwrites it with the
            // check-alive answer.
            _workerProcessId = adapterSessionWorkerProcessId;
          }
        }
        catch (TimeoutException te)
        {
          // A timeout leaves IsServiceAlive unchanged, raises no event and is never rethrown, even
          // when throwException is set. The return inside try still runs the finally block, which
          // releases the monitor.
          Logger.DoLog(Logger.LogLevel.Warning, "ForceCheckAlive({0}): CheckAlive2() got TimeoutException,  most probably due to the service being busy currently: {1}", AdapterHostName, te);
          //most of all we just got a timeout, probably due to long running requests or busy service, it is not a reason to renew the connection
          return true;
        }
        catch (Exception ex)
        {
          // Only a socket-level failure wrapped in a CommunicationException is treated as a
          // possible adapter restart worth reconnecting for. Every other exception goes to the
          // else branch and only marks the service dead.
          if (ex is CommunicationException && ex.InnerException is System.Net.Sockets.SocketException)
          {
            // This flag stops Unreachable from being raised twice when both the first call and the
            // reconnect attempt fail in the same pass.
            bool serviceUnreachableEventFired = false;
            try
            {
              if (IsServiceAlive)
              {
                FireServiceUnreachableEvent(ex.ToString());
                serviceUnreachableEventFired = true;
              }
              Reinitialize();
              // After rebuilding, the adapter is asked again so that the worker PID reflects the
              // process the session is now bound to.
              CheckAliveResponse answer = GetChannelForCheckAlive().CheckAliveEnhanced(new CheckAliveRequest());
              _workerProcessId = answer.ProcessId;
              FireServiceReconnectEvent("The SPI Adapter service might have restarted and we are connected again now. New PID: " + _workerProcessId);
              Logger.DoLog("CheckAlive2({0}): The SPI Adapter service might have restarted and we are connected again now. New PID: {1}", AdapterHostName, _workerProcessId);
            }
            catch (Exception exource)
            {
              theFoundException = exource;
              Logger.DoLog(Logger.LogLevel.Error, "ForceCheckAlive({0}): Got exception while reinitializing: {1}", AdapterHostName, exource);
              if (IsServiceAlive && (!serviceUnreachableEventFired))
              {
                FireServiceUnreachableEvent(exource.ToString());
              }
              // The dead flag is set only after the event check above. This way, the transition
              // from alive to dead raises Unreachable exactly once.
              IsServiceAlive = false;

              // Cached channels for this endpoint are dropped, so the next call builds fresh ones
              // instead of reusing faulted ones.
              SessionManager.RemoveEndpointChannels(this._address, null);
            }
          }
          else
          {
            theFoundException = ex;
            Logger.DoLog(Logger.LogLevel.Error, "ForceCheckAlive: CheckAlive2() got exception: ", AdapterHostName, ex);
            // Unreachable is raised only on the alive-to-dead transition. Repeated failures while
            // already dead stay silent apart from the log.
            if (IsServiceAlive)
            {
              FireServiceUnreachableEvent(ex.ToString());
              IsServiceAlive = false;
            }
            SessionManager.RemoveEndpointChannels(this._address, null);
          }
        }
        finally
        {
          Logger.DoLog(logLevel, $"Leaving ForceCheckAlive({AdapterHostName}) called by " + (byCheckAliveThread ? "CheckAlive timer thread." : " SPI call triggered"));
          // The monitor must be released on every path, including the timeout return. A leaked
          // lock would make every later check and Dispose block or skip.
          Monitor.Exit(_lockObjectInitializing);
        }
        // The failure is rethrown only after the lock is released, so a caller's handler can start
        // a new check.
        if (throwException && theFoundException != null)
        {
          throw theFoundException;
        }
        return true;
      }
        else
        {
          // The skipped path logs at the default level, whatever the registry setting is.
          Logger.DoLog($"Leaving ForceCheckAlive({AdapterHostName}) called by " + (byCheckAliveThread ? "CheckAlive timer thread." : " SPI call triggered.. Nothing executed since we are already in this call!"));
        }
      return false;
    }

    /// <summary>
    /// Called to forcefully perform garbage collection on the proxy object. This will perform the GC when AutoGarbageCollection is set.
    /// </summary>
    internal void ForceGarbageCollectionInternal()
    {
      if (_bAutoGarbageCollection)
      {
        // A timeout of 0 collects synchronously on the calling thread. Any other value runs the
        // collection on a worker thread with that limit.
        if (_nAutoGarbageCollectionTimeout == 0)
        {
          ForceGarbageCollection();
        }
        else
        {
          ForceGarbageCollectionWait(_nAutoGarbageCollectionTimeout);
        }
      }
    }

    /// <summary>
    /// Given a resource id, get a corresponding object of that type. This method is used by internal methods and is not necessary to be used anywhere else
    /// </summary>
    /// <param name="resourceId"></param>
    /// <returns></returns>
    internal NamedObjectBase GetCachedResourceObject(int resourceId)
    {
      try
      {
        CheckDisposed();

        // A resource load is started only once. While one is already running, the lookup goes
        // straight to the cache without starting another.
        if (!ResourceObjectsCached && (!_cachingResourceObjects))
        {
          CacheResourceObjectsLocal();
        }

        return ObjectCache.GetStaticObject(resourceId);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetCachedResourceObject({0}): Got exception!", Logger.LogLevel.Error, ex, resourceId);
        throw;
      }
    }

    /// <summary>
    /// Called to get the channel
    /// </summary>
    /// <returns></returns>
    internal ISession GetChannel()
    {
      // The factory is created once and registered with SessionManager under the "ISession" key
      // and this address. Without an explicit address, the manager's current endpoint is adopted.
      if (this._factory == null)
      {
        this._factory = ProxyEndpointHelper.GetChannelFactory<ISession>("ISession", this);
        if (this._address == null)
        {
          this._address = SessionManager.CurrentSessionEndpoint;
        }

        SessionManager.AddFactory<ISession>("ISession", this._address, this._factory);
      }

      bool resetCache;
      var channel = SessionManager.GetChannel<ISession>("ISession", this, out resetCache);
      // When SessionManager reports that the cache must be reset, cached objects are dropped
      // before the channel is handed out.
      if (resetCache)
      {
        ObjectCache.Clear();
      }
      if (channel != null && this._address != null)
        return channel;

      // A null channel or a missing address means there is no usable configuration, and this is
      // reported as a configuration error.
      throw new ConfigurationErrorsException("Cannot create SPI proxy. Please configure the proxy either by editing the application configuration file or programmatically by setting the SessionManager properties!");
    }

    internal ICheckAliveEnhanced GetChannelForCheckAlive()
    {
      return SessionManager.GetChannel<ICheckAliveEnhanced>("ICheckAliveEnhanced", this);
    }

    internal Folder GetDeletedFolderIdentityForNotification(int folderId, bool remove)
    {
      Folder identityOld = null;
      // With remove false, this only peeks. Unknown ids return null.
      if (_listDeleteFoldersWaitingforUpdate.ContainsKey(folderId))
      {
        identityOld = _listDeleteFoldersWaitingforUpdate[folderId];
        if (remove)
          _listDeleteFoldersWaitingforUpdate.Remove(folderId);
      }

      return identityOld;
    }

    internal Identity GetDeletedIdentityForNotification(int serverId, bool remove)
    {
      Identity identityOld = null;
      if (_listDeleteServerObjectsWaitingforUpdate.ContainsKey(serverId))
      {
        identityOld = _listDeleteServerObjectsWaitingforUpdate[serverId];
        if (remove)
          _listDeleteServerObjectsWaitingforUpdate.Remove(serverId);
      }

      return identityOld;
    }

    internal Folder GetFolder(Coupler folderId)
    {
      Folder folder;
      try
      {
        CheckDisposed();
        folder = FolderCache.GetFolder(folderId.OID);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}): Got exception!", Logger.LogLevel.Error, ex, folderId);
        throw;
      }
      return folder;
    }

    internal Folder GetFolder(Coupler folderId, bool bCheckUpdates)
    {
      Folder folder;
      try
      {
        CheckDisposed();
        folder = FolderCache.GetFolder(folderId.OID, bCheckUpdates);
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:GetFolder({0}, {1}): Got exception!", Logger.LogLevel.Error, ex, folderId, bCheckUpdates);
        throw;
      }
      return folder;
    }

    internal NamedObjectBase GetObject(Coupler coupler)
    {
      return GetObject(coupler.OID);
    }

    internal T GetObject<T>(Coupler coupler) where T : NamedObjectBase
    {
      return GetObject(coupler.OID) as T;
    }
    
    internal void InternalSynchronizeLoadedServerObjects(List<int> cachedServerOids)
    {
      try
      {
        GetChannel().SynchronizeLoadedServerObjects(cachedServerOids);
      }
      catch (Exception ex)
      {
        // Adapter errors are logged and not rethrown, so SynchronizeLoadedServerObjectsWithAdapter
        // does not fail on them.
        Logger.DoLog(string.Format("Session:InternalSynchronizeLoadedServerObjects({0}): Got exception!", 0), Logger.LogLevel.Error, ex, cachedServerOids.Log());
      }
    }

    /// <summary>
    /// Compares the current system folder type (by enum) with the current SPI version (transl. to version-numbers)
    /// </summary>
    /// <param name="folderType">The system folder type (by enum) </param>
    /// <returns>True if compatible</returns>
    internal bool IsSiplaceProVersionCompatible(FolderType folderType)
    {
      Version spiServerVersion = SPIVersion2;

      switch (folderType)
      {
        // Not supported.
        case FolderType.Null:
        case FolderType.All:
        case FolderType.DEKDataManager:
        case FolderType.Stencil:
        case FolderType.Squeegee:
        case FolderType.PrinterMaterial:
        case FolderType.PrinterCleaningProfile:
        case FolderType.StingerDotProfile:
          return false;

        // Always supported.
        case FolderType.CadWizardFormat:
        case FolderType.Line:
        case FolderType.NozzleType:
        case FolderType.Board:
        case FolderType.VisionDataManager:
        case FolderType.ComponentShape:
        case FolderType.User:
        case FolderType.Folder:
        case FolderType.ClusterJob:
        case FolderType.OptRestrictions:
        case FolderType.Setup:
        case FolderType.PlacementList:
        case FolderType.FiducialType:
        case FolderType.Station:
        case FolderType.Recipe:
        case FolderType.Inventory:
        case FolderType.SecurityManager:
        case FolderType.Job:
        case FolderType.Blob:
        case FolderType.Table:
        case FolderType.TrayReserveType:
        case FolderType.ComponentPackage:
        case FolderType.ProductionSchedule:
        case FolderType.Component:
        case FolderType.VisionSystemType:
        case FolderType.AttachableHeadType:
        case FolderType.MatrixTrayFeederType:
        case FolderType.TableType:
        case FolderType.ScannerType:
        case FolderType.NozzleChangerType:
        case FolderType.LinearReserveType:
        case FolderType.TrayFeederType:
        case FolderType.StationType:
        case FolderType.TapeFixedReserveType:
        case FolderType.TapeFeederType:
        case FolderType.NozzleMagazineType:
        case FolderType.CameraType:
        case FolderType.LinearFeederType:
        case FolderType.ResourceExclusionManager:
        case FolderType.SettingsManager:
        case FolderType.SetupVerificationManager:
        case FolderType.CommentManager:
        case FolderType.ProductionDataManager:
        case FolderType.PresentationDataManager:
        case FolderType.ConveyorSystemType:
        case FolderType.GerberLayerTypeDisplaySetting:
          return true;

        // SPI >= 10.0
        case FolderType.SupportPinType:
        case FolderType.SupportPinList:
          // The later cases require at least the listed version. For example, a 13.0.x adapter
          // supports Printer but not BillOfMaterialsFormat, which needs 13.1.
          return (spiServerVersion >= new Version(10, 0));

        // SPI >= 11.1
        case FolderType.ProcessingFeederType:
        case FolderType.ProcessMaterial:
        case FolderType.GridBoard:
        case FolderType.MultiLineJob:
          return (spiServerVersion >= new Version(11, 1));

        // SPI >= 11.2
        case FolderType.CadImportMappingRule:
          return (spiServerVersion >= new Version(11, 2));

        // SPI >= 13.0
        case FolderType.Printer:
        case FolderType.PrinterType:
        case FolderType.GenericLineDevice:
          return (spiServerVersion >= new Version(13, 0));

        // SPI >= 13.1
        case FolderType.BillOfMaterialsFormat:
          return (spiServerVersion >= new Version(13, 1));

        // SPI >= 14.1
        case FolderType.PrinterSetup:
        case FolderType.VacuumToolType:
          return (spiServerVersion >= new Version(14, 1));

        // Default new Types should be gracefully processed as well until an adapter has implemented them
        default:
          // Unknown folder types count as compatible, so enum values added before an adapter
          // supports them are not rejected here.
          return true;
      }
    }

    /// <summary>
    /// placeholder for rollback reaload handling
    /// </summary>
    /// <param name="obj"></param>
    internal void RequiresReloadOnRollback(ObjectBase obj)
    {
      if (_nTransactionCount > 0)
      {
        // For entities loaded within a transaction, we need to reload them after a rollback
        if (!_rollbackReloads.Contains(obj))
        {
          // Only objects with a positive OID are queued for reload, and only while a transaction
          // is open. Each object is queued at most once.
          if (obj.OID > 0)
          {
            _rollbackReloads.Add(obj);
          }
        }
      }
    }

    internal void SendCallback(SendOrPostCallback method)
    {
      // Send blocks until the captured context runs the callback. Callers reach it only when
      // NeedSendOrPostCallback is true, which requires a captured context.
      _sync.Send(method, null);
    }

    internal static void SetProxySymbolicId(int symbolicId)
    {
      // The counter only ever moves downward. A value above the current counter is ignored.
      if (symbolicId < s_proxySymbolicId)
      {
        s_proxySymbolicId = symbolicId;
      }
    }
    #endregion

    #region Private Methods

    private void CheckAlive(bool throwException)
    {
      try
      {
        // The timer is stopped during the check so slow checks do not pile up on the thread pool.
        // It is restarted in finally, even after an exception.
        _timerCheckAlive.Enabled = false;

        ForceCheckAlive(true, throwException);
      }
      finally
      {
        _timerCheckAlive.Enabled = true;
      }
    }

    private static void CloseMutex(Mutex mutex)
    {
      try
      {
        if (mutex == null)
          return;
        mutex.Close();
      }
      catch (Exception ex)
      {
        Logger.DoLog("CloseMutex(): Can not close mutex on Exception.", Logger.LogLevel.Error, ex);
      }
    }

    /// <summary>
    /// This reports whether a transaction is still open. The mutex is taken and handed back
    /// straight away, so the call waits while another thread owns it and leaves this thread's
    /// ownership count unchanged.
    /// </summary>
    private bool EnterClosingTransactionMethod(String methodName, bool useMutex = true)
    {
      Logger.DoLog("Starting EnterClosingTransactionMethod({0}, {3})[{1}] Transaction Count: {2}", methodName, Logger.CurrentThreadId, _nTransactionCount, useMutex);
      if (useMutex)
      {
        bool gotMutex = false;
        try
        {
          // When the current thread already owns the mutex, this returns at once and the matching
          // release below removes just that extra count.
          _transactionMutex.WaitOne();
        }
        catch (AbandonedMutexException)
        {
          gotMutex = true;
        }
        if (gotMutex)
        {
          if (_nTransactionCount > 0)
          {
            Logger.DoLog(Logger.LogLevel.Error, "### EnterClosingTransactionMethod({0}, {2})[{1}] *** We got a mutex that was not released by its previous thread and a transaction is open, now calling InternalRollback()!", methodName, Logger.CurrentThreadId, true);
            InternalRollback(false);
          }
          else
          {
            Logger.DoLog(Logger.LogLevel.Warning, "### EnterClosingTransactionMethod({0}, {2})[{1}] *** We got a lock that was not released by its previous thread.", methodName, Logger.CurrentThreadId, true);
          }
        }
        try
        {
          // A release failure is only logged. The return value still reflects _nTransactionCount.
          _transactionMutex.ReleaseMutex();
        }
        catch (Exception ex)
        {
          Logger.DoLog(Logger.LogLevel.Warning, "### EnterClosingTransactionMethod({0})[{1}]: Got exception: " + ex, methodName, Logger.CurrentThreadId);
        }
      }
      return _nTransactionCount > 0;
    }

    /// <summary>
    /// The mutex is reentrant for its owning thread. Each call adds one ownership count and one to
    /// _nTransactionCount, so each call needs exactly one ReleaseTransactionLock. It returns true
    /// only for the outermost level.
    /// </summary>
    private bool EnterTransactionLock(string methodName, bool bLogEnter = true)
    {
      bool firstLock = false;
      bool gotMutex = false;
      // This blocks while another thread owns the mutex. The transaction count is therefore only
      // changed by the owning thread.
      try
      {
        _transactionMutex.WaitOne();
      }
      catch (AbandonedMutexException)
      {
        gotMutex = true;
      }
      // An AbandonedMutexException still hands ownership to this thread. A transaction the dead
      // thread left open is rolled back before this one starts.
      if (gotMutex)
      {
        if (_nTransactionCount > 0)
        {
          Logger.DoLog(Logger.LogLevel.Error, string.Format("### EnterTransactionLock({0})[{1}] *** We got a mutex that was not released by its previous thread and a transaction is open, now calling InternalRollback()!", methodName, Logger.CurrentThreadId));
          InternalRollback(false);
        }
        else
        {
          Logger.DoLog(Logger.LogLevel.Warning, "### EnterTransactionLock({0})[{1}] *** We got a lock that was not released by its previous thread.", methodName, Logger.CurrentThreadId);
        }
      }

      // The transaction number advances only on the outermost enter. For example, enter, enter,
      // release, release gives counts 1, 2, 1, 0 and increases the number once.
      if (_nTransactionCount == 0)
      {
        firstLock = true;
        _transactionNumber++;
      }

      _nTransactionCount++;
      if (bLogEnter)
        Logger.DoLog("### [{3}] EnterTransactionLock({0})[{1}] ****GotIt**** TransactionCount: {2}", methodName, Logger.CurrentThreadId, _nTransactionCount, _transactionNumber);
      return firstLock;
    }

    /// <summary>
    /// The internal implementation of ServiceReconnected(s) events for firing.
    /// </summary>
    /// <param name="param"></param>
    private void FireServiceReconnect(object param)
    {
      try
      {
        string strComment = (string)param;
        string strEndpoint = "Unknown";
        // The factory's endpoint is preferred over the stored address. "Unknown" is passed when
        // neither exists, for example after Dispose.
        if (_factory?.Endpoint?.Address != null)
        {
          strEndpoint = _factory.Endpoint.Address.ToString();
        }
        else if (_address != null)
        {
          strEndpoint = _address.ToString();
        }

        if (ServiceReconnect != null)
        {
          // Both the plain and the extended events are marshalled separately, so each one blocks
          // the firing thread until the target thread has run it.
          if (NeedSendOrPostCallback)
          {
            var method = new SendOrPostCallback(b =>
              {
                ServiceReconnect(strEndpoint, strComment);
              }
              );
            SendCallback(method);
          }
          else
          {
            ServiceReconnect(strEndpoint, strComment);
          }
        }

        if (ServiceReconnectExtended != null)
        {
          if (NeedSendOrPostCallback)
          {
            var method = new SendOrPostCallback(b =>
              {
                ServiceReconnectExtended(this, strComment);
              }
              );
            SendCallback(method);
          }
          else
          {
            ServiceReconnectExtended(this, strComment);
          }
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog("FireServiceReconnect callback got exception: " + ex, Logger.LogLevel.Error);
      }
    }

    /// <summary>
    /// The internal implementation of ServiceUnreachable(s) events for firing.
    /// </summary>
    /// <param name="param"></param>
    private void FireServiceUnreachable(object param)
    {
      try
      {
        string strComment = (string)param;
        string strEndpoint = "Unknown";
        if (_factory?.Endpoint?.Address != null)
        {
          strEndpoint = _factory.Endpoint.Address.ToString();
        }
        else if (_address != null)
        {
          strEndpoint = _address.ToString();
        }

        if (ServiceUnreachable != null)
        {
          if (NeedSendOrPostCallback)
          {
            var method = new SendOrPostCallback(b =>
              {
                ServiceUnreachable(strEndpoint, strComment);
              }
              );
            SendCallback(method);
          }
          else
          {
            ServiceUnreachable(strEndpoint, strComment);
          }
        }

        if (ServiceUnreachableExtended != null)
        {
          if (NeedSendOrPostCallback)
          {
            var method = new SendOrPostCallback(b =>
              {
                ServiceUnreachableExtended(this, strComment);
              }
              );
            SendCallback(method);
          }
          else
          {
            ServiceUnreachableExtended(this, strComment);
          }
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog("FireServiceUnreachable callback got exception: " + ex, Logger.LogLevel.Error);
      }
    }

    private void ForceGarbageCollectionWorker()
    {
      try
      {
        Thread.Sleep(100);
        GC.Collect();
      }
      catch (ThreadAbortException ex)
      {
        // ResetAbort cancels the abort, so the exception is not rethrown when this method ends.
        Logger.DoLog("ForceGarbageCollectionWorker Time out called with exception "+ex.Message);
        //Resets thread to normal thread ,so the thread will not abort now
        Thread.ResetAbort();
      }
    }

    /// <summary>
    /// Every non-null result is owned by the calling thread, either as the new owner or after
    /// waiting. The caller must ReleaseMutex and then Close it. Null means it could not be created,
    /// secured or acquired.
    /// </summary>
    private static Mutex GetMutex(string strMutexName)
    {
      Mutex mutex = null;
      try
      {
        bool createdNew;
        // initiallyOwned only takes effect when this call creates the named mutex. For an existing
        // one, the wait in the else branch acquires it.
        mutex = new Mutex(true, strMutexName, out createdNew);
        if (createdNew)
        {
          try
          {
            // The world SID is granted full control on a newly created mutex, so processes running
            // under other accounts can open and wait on the same name.
            var everyoneSid = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
            var rule = new MutexAccessRule(everyoneSid, MutexRights.FullControl, AccessControlType.Allow);
            var sec = mutex.GetAccessControl();
            sec.AddAccessRule(rule);
            mutex.SetAccessControl(sec);
          }
          catch (UnauthorizedAccessException unauthorizedAccessException)
          {
            Logger.DoLog("Getting mutex Unauthorized exception on set security: " + unauthorizedAccessException, Logger.LogLevel.Error);
            CloseMutex(mutex);
            return null;
          }
          catch (Exception ex)
          {
            Logger.DoLog("Can not set security on new mutex;  returning null." + ex, Logger.LogLevel.Error);
            CloseMutex(mutex);
            return null;
          }
        }
        else
        {
          try
          {
            mutex.WaitOne();
          }
          catch (AbandonedMutexException ex)
          {
            // An abandoned mutex still counts as acquired, so the mutex is returned normally.
            Logger.DoLog("GetMutex() got an abandoned mutex exception.  This is normal and operations will continue.", ex);
          }
          catch (Exception ex)
          {
            Logger.DoLog("GetMutex(): WaitOne() got an exception;  returning null.", Logger.LogLevel.Error, ex);
            CloseMutex(mutex);
            return null;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog("Can not create mutex;  returning null.", Logger.LogLevel.Error, ex);
        CloseMutex(mutex);
        return null;
      }
      return mutex;
    }
    object IProxy.GetProxy()
    {
      return GetChannel();
    }

    private void InternalReloadManagers(bool bReloadVDM, bool bReloadComments, bool bReloadProduction)
    {
      try
      {
        if (bReloadVDM)
          _visionDataManager?.Reload();
        if (bReloadComments)
          _commentManager?.Reload();
        if (bReloadProduction)
          _productionDataManager?.Reload();

        // The security manager is always reloaded. The other managers reload only when asked, and
        // managers that were never created are skipped.
        _securityManager?.Reload();
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:InternalReloadManagers({0}, {1}, {2}): Got exception!", Logger.LogLevel.Error, ex, bReloadVDM, bReloadComments, bReloadProduction);
        throw;
      }
    }

    /// <summary>
    /// Called to reinitialize the Session after a service restart. While an initialization is running or the session is disposed, the method returns without operation.
    /// </summary>
    /// <returns></returns>
    private void Reinitialize()
    {
      Logger.DoLog("Session:Reinitialize called.");
      // _bInitializing starts as true, so this method does nothing until something clears the
      // flag. A second Reinitialize started from inside the first one also returns here.
      if (_bInitializing || _bDisposed)
      {
        Logger.DoLog("Session:Reinitialize({2}) returning without operation since _bInitializing = {0}, _bDisposed= {1}.", _bInitializing, _bDisposed, AdapterHostName);
        return;
      }

      try
      {
        // The flag is set before any work, so that nested calls coming from ForceCheckAlive or
        // callbacks return immediately.
        _bInitializing = true;
        // The reinitialized marker is written under its own lock. Readers of that marker should
        // take the same lock.
        lock (_reinitializedLockObject)
        {
          _bReinitializedProxy = true;
        }

        // The tracking collections are replaced, not cleared. Anyone still holding the old MapOids
        // dictionary keeps the stale instance.
        _mapOids = new Dictionary<int, int>();
        _rollbackReloads = new List<ObjectBase>();
        _listDeleteServerObjectsWaitingforUpdate = new Dictionary<int, Identity>();
        _listDeleteFoldersWaitingforUpdate = new Dictionary<int, Folder>();

        // Pending rollback stacks refer to the old adapter session and are dropped before the new
        // one is loaded.
        _rollbackManager.ClearStacks();

        var session = GetChannel();

        // Reload the main session data;  We have to do that first since others depend on this to determine whether we are licensed etc.

        var oldSessionId = SessionId;
        var oldPId = _workerProcessId;
        // LoadData goes through ExecuteReinitialize with this session's retry settings.
        // _dataSession, and with it SessionId and every version property, change from this point
        // on.
        _dataSession = ReliableChannelHelper.ExecuteReinitialize(this, session.LoadData);
        _workerProcessId = _dataSession.WorkerProcessId;
        Logger.DoLog("Session:Reinitialize(): LoadData was called successfully.", AdapterHostName);

        // A changed SessionId with the same worker PID means the adapter recreated the session
        // inside a still-running worker process.
        if (oldSessionId != SessionId)
        {
          Logger.DoLog(Logger.LogLevel.High, (_workerProcessId != oldPId) 
            ? "Session.Reinitialize({2}) got changed SessionId (this means a new worker process has started)! Previous SessionId: {0}, new SessionId: {1}, Previous WorkerProcessId: {3}, new WorkerProcessId: {4}" 
            : "Session.Reinitialize({2}) got changed SessionId but same worker process Id, the SPI Session must have been disposed and newly created! Previous SessionId: {0}, new SessionId: {1}", 
            oldSessionId, SessionId, this, oldPId, _workerProcessId);
        }

        // SessionManager is updated only after the new SessionId is known, so lookups by id find
        // this instance under its new id.
        SessionManager.RemoveAndAddSession(this._address, SessionId, this, session);
        Logger.DoLog("Session:Reinitialize({0}): SessionManager.RemoveAndAddSession finished.");

        // Orphans are removed before the caches reinitialize, so that reinitializing does not try
        // to refresh entries the new session no longer knows.
        ObjectCache.RemoveOrpanedObjectsFromCache();
        IdentityCache.RemoveOrpanedObjectsFromCache();
        FolderCache.RemoveOrpanedObjectsFromCache();

        Logger.DoLog("Session:Reinitialize({0}): Removed Orphans from caches.");

        // The order is folders, then identities, then objects: each cache is rebuilt after the one
        // it is looked up through.
        FolderCache.Reinitialize();
        IdentityCache.Reinitialize();
        ObjectCache.Reinitialize();
        Logger.DoLog("Session:Reinitialize({0}): Reinitialized caches.");

        // These services are created only if missing. Dispose nulls them, but a disposed session
        // never gets this far.
        if (this._clientUpdateService == null)
        {
          this._clientUpdateService = new ClientUpdateService(this);
          Logger.DoLog("Session:Reinitialize({0}): Created new ClientUpdateService.", AdapterHostName);
        }

        if (this._subscriptionService == null)
        {
          this._subscriptionService = new SubscriptionService(this);
          Logger.DoLog("Session:Reinitialize({0}): Created new SubscriptionService.", AdapterHostName);
        }

        if (this._systemMonitor == null)
        {
          this._systemMonitor = new SystemMonitor(this);
          Logger.DoLog("Session:Reinitialize({0}): Created new SystemMonitor.", AdapterHostName);
        }

        // An existing notification service is reinitialized instead of replaced, so its
        // subscribers stay attached.
        if (_transactionNotificationService == null)
        {
          _transactionNotificationService = new TransactionNotificationService(this);
          _transactionNotificationService.InitializeCallbackService();
          Logger.DoLog("Session:Reinitialize({0}): Created new TransactionNotificationService.", AdapterHostName);
        }
        else
        {
          TransactionNotificationService.Reinitialize();
          Logger.DoLog("Session:Reinitialize({0}): Reinitialized TransactionNotificationService.", AdapterHostName);
        }

        ClientIdMessageInspector.Restart(true);
        // The alive flag becomes true only after the channel, caches and services are rebuilt. It
        // happens before the manager reload, so a failing reload still leaves the session marked
        // alive.
        IsServiceAlive = true;

        InternalReloadManagers(true, true, true);
      }
      catch (Exception ex)
      {
        Logger.DoLog(Logger.LogLevel.Error, "Session.Reinitialize({0})  got exception: {1}", AdapterHostName, ex);
        throw;
      }
      finally
      {
        // The flag is cleared even when the rebuild throws. Otherwise every later Reinitialize
        // would return without doing anything.
        _bInitializing = false;
      }
    }

    private static void ReleaseMutex(Mutex mutex)
    {
      try
      {
        mutex?.ReleaseMutex();
      }
      catch (Exception ex)
      {
        Logger.DoLog("ReleaseMutex(): Can not release mutex on Exception.", Logger.LogLevel.Error, ex);
      }
    }

    /// <summary>
    /// With rollback, every nesting level is unwound and the mutex is released once per level.
    /// Without rollback, exactly one level is removed.
    /// </summary>
    private void ReleaseTransactionLock(bool rollback = false, bool releaseMutex = true)
    {
      try
      {
        if (rollback)
        {
          while (_nTransactionCount > 0)
          {
            _nTransactionCount--;
            if (releaseMutex)
            {
              try
              {
                // ReleaseMutex throws ApplicationException when the calling thread does not own
                // the mutex. The count has already been decremented by then, so the levels still
                // reach zero.
                _transactionMutex.ReleaseMutex();
              }
              catch (ApplicationException ex)
              {
                Logger.DoLog(Logger.LogLevel.Error, "### [{2}] ReleaseTransactionLock(rollback, releaseMutex = {3}) [{1}] TransactionCount: {0}, got exception since this thread does not own Mutex any more: " + ex, _nTransactionCount, Logger.CurrentThreadId, _transactionNumber, true);
              }
            }
          }
          Logger.DoLog("### [{2}] ReleaseTransactionLock(rollback, releaseMutex = {3}) [{1}] TransactionCount: {0}", _nTransactionCount, Logger.CurrentThreadId, _transactionNumber, releaseMutex);
        }
        else
        {
          // The count is decremented before the release, so it drops even if the mutex belongs to
          // another thread.
          _nTransactionCount--;
          if (releaseMutex)
          {
            try
            {
              _transactionMutex.ReleaseMutex();
            }
            catch (ApplicationException ex)
            {
              Logger.DoLog(Logger.LogLevel.Error, "### [{2}] ReleaseTransactionLock(rollback, releaseMutex = {3}) [{1}] TransactionCount: {0}, got exception since this thread does not own Mutex any more: " + ex, _nTransactionCount, Logger.CurrentThreadId, _transactionNumber, true);
            }
          }
          Logger.DoLog("### [{2}] ReleaseTransactionLock(releaseMutex = {3}) [{1}] , TransactionCount: {0}", _nTransactionCount, Logger.CurrentThreadId,_transactionNumber, releaseMutex);
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog(Logger.LogLevel.Warning, "### ReleaseTransactionLock({0}, releaseMutex = {3}) [{2}]: Got exception: " + ex, rollback, Logger.CurrentThreadId, _transactionNumber, releaseMutex);
      }
    }

    //Resource object methods
    //Deserialize the resource objects
    private bool DeserializeResourceObjects()
    {
      // The counter is captured before loading so the log shows how far deserialization moved the
      // symbolic ids.
      int nSymbolicId = s_proxySymbolicId;
      bool bResult = false;
      String filePath = ResourceFilePath;
      FileStream stream = null;
      try
      {
        if (File.Exists(filePath))
        {
          stream = new FileStream(filePath, FileMode.Open);
          IFormatter formatter = new BinaryFormatter();
          ObjectCache.DeserializeResourceObjects(stream, formatter);
          bResult = true;
          stream.Close();
          stream = null;
        }
      }
      catch (Exception ex)
      {
        Logger.DoLog("Session:DeserializeResourceObjects(): Got exception!", Logger.LogLevel.Warning, ex);
        bResult = false;
      }
      finally
      {
        if (stream != null)
          stream.Close();
        // A file that failed to load is deleted, so the next run rebuilds it instead of failing
        // again. File.Delete does not throw for a missing file.
        if (bResult == false)
        {
          try
          {
            File.Delete(filePath);
          }
          catch (Exception ex)
          {
            Logger.DoLog("Session:DeserializeResourceObjects(): Got exception!", Logger.LogLevel.Warning, ex);
          }
        }
      }
      var objectsCount = ObjectCache.StaticObjectsCount;
      Logger.DoLog("DeserializeResourceObjects() deserialized {0} server objects {1} nonserver objects and {2} collections. Next Symbolic id is now {3}, before it was {4}", objectsCount[0], objectsCount[1], objectsCount[2], s_proxySymbolicId, nSymbolicId);
      return bResult;
    }

    //Serialize the resource objects
    private void SerializeResourceObjects()
    {
      FileStream stream = null;
      try
      {
        stream = new FileStream(ResourceFilePath, FileMode.Create);
        IFormatter formatter = new BinaryFormatter();
        ObjectCache.SerializeResourceObjects(stream, formatter);
        stream.Close();
        stream = null;
      }
      catch (Exception ex)
      {
        // Serialization errors are only logged. Losing the cache file costs a rebuild later but
        // does not fail the session.
        Logger.DoLog("SerializeResourceObjects(): Got exception!", Logger.LogLevel.Error, ex);
      }
      finally
      {
        if (stream != null)
        {
          try
          {
            stream.Close();
          }
          catch (Exception ex)
          {
            Logger.DoLog("Session:SerializeResourceObjects(): Got exception!", Logger.LogLevel.Error, ex);
          }
        }
        // Rights are applied even after a failed write. ResourceFilePath is evaluated again here,
        // which re-ensures the directory.
        SidTranslator.SetDefaultAccesRightsForFile(ResourceFilePath);
        var objectsCount = ObjectCache.StaticObjectsCount;
        Logger.DoLog("SerializeResourceObjects() serialized {0} server objects {1} nonserver objects and {2} collections. Next Symbolic id is now {3}.", objectsCount[0], objectsCount[1], objectsCount[2], s_proxySymbolicId);
      }
    }

    /// <summary>
    ///   Initialize CheckAlive Timer
    /// </summary>
    private void StartCheckAliveTimer()
    {
      // Start timer for check alive 
      IsServiceAlive = true;
      // System.Timers intervals are in milliseconds, and so is CheckAliveFrequency.
      _timerCheckAlive.Interval = EndpointHelper.CheckAliveFrequency;
      _timerCheckAlive.Elapsed += timerCheckAlive_OnElapsed;
      _timerCheckAlive.Enabled = true;
    }

    /// <summary>
    /// Called internally after a certain time elapses to ensure that we can always connect to the service. CheckAlive is called.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void timerCheckAlive_OnElapsed(object sender, ElapsedEventArgs e)
    {
      // Elapsed can still arrive after Dispose has unhooked and stopped the timer, so the flag is
      // checked first.
      if (!_bDisposed)
      {
        CheckAlive(false);
      }
    }
    #endregion Private Methods
  }
}
