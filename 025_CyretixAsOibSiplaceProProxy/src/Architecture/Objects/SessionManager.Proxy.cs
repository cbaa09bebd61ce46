/*
 * Keeps a process-wide registry of proxy sessions keyed by adapter endpoint, plus caches of WCF
 * channel factories and channels, all held in static fields that every caller shares.
 * GetOrCreateSession hands out a live session or a new one and makes its endpoint the current one.
 * AddSession, RemoveSession and RemoveSessionsForEndpoint maintain the registry, and
 * RemoveEndpointChannels drops the cached channels and factories for an endpoint. GetChannel asks
 * GetFactory for a factory keyed by endpoint and service name, then reuses or rebuilds a channel
 * keyed by endpoint and that factory. A background thread started from GetOrCreateSession waits on
 * a machine-wide named event and, when it is signaled, dumps every session's proxy cache to a
 * folder read from a settings file. One lock guards the session data and another guards the
 * channel caches; where this class nests them, the session lock is taken first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Security.AccessControl;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ServiceModel.Description;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Proxy.Utilities;
using Cyretix.As.Oib.Common.ServiceModel.Behaviors;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects;
using ThreadState = System.Threading.ThreadState;
using ISession = Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects.ISession;


namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// SPI Proxy Session Manager. Creates and maintains a list of SessionCacheInfo
    /// objects for managing WCF channel settings.
    /// </summary>
    [Serializable]
    public class SessionManager
    {
        /// <summary>
        /// Registry of known sessions, guarded by _lockObjectSessionManager. Entries are added only
        /// through AddSession, and lookups use Contains and IndexOf, so they depend on
        /// SessionCacheInfo equality.
        /// </summary>
        private static readonly List<SessionCacheInfo> Sessions = new List<SessionCacheInfo>();

        /// <summary>
        /// Guards DictChannels and DictChannelFactories. Monitor locks are reentrant, so GetChannel
        /// can call GetFactory while it already holds this lock.
        /// </summary>
        private static readonly object LockObjectChannels = new object();
        /// <summary>
        /// Guards Sessions and the current endpoint fields. Where both locks are needed, as in
        /// ReleaseAllSessions and RemoveAndAddSession, this one is taken before LockObjectChannels,
        /// and that order has to be kept to avoid a lock-order deadlock.
        /// </summary>
        private static readonly object _lockObjectSessionManager = new object();
        /// <summary>
        /// Endpoint that CurrentSession resolves. Every GetOrCreateSession call overwrites it, so
        /// it follows the most recently returned session.
        /// </summary>
        private static EndpointAddress s_currentEndpoint;
        /// <summary>
        /// Callback base address. It starts from ProxyEndpointHelper's value and is replaced by the
        /// one from each session that GetOrCreateSession returns.
        /// </summary>
        private static string s_currentCallbackEndpointBase = ProxyEndpointHelper.CallbackEndpointBase;
        /// <summary>
        /// Dump watcher thread. It is null until the first GetOrCreateSession call and is set back
        /// to null by ShutDownDumpBackroundThread, so the next call starts a fresh thread.
        /// </summary>
        private static Thread s_dumpBackroundThread;

        /// <summary>
        /// Cached channels keyed by endpoint plus the factory instance that made them. When a
        /// factory is replaced, the key changes, so a new channel is built for it.
        /// </summary>
        private static readonly Dictionary<KeyValuePair<EndpointAddress, IChannelFactory>, IClientChannel> DictChannels = new 
            Dictionary<KeyValuePair<EndpointAddress, IChannelFactory>, IClientChannel>();
        /// <summary>
        /// Cached factories keyed by endpoint plus the service name passed to GetFactory or
        /// AddFactory.
        /// </summary>
        private static readonly Dictionary<KeyValuePair<EndpointAddress, string>, IChannelFactory> DictChannelFactories = new
            Dictionary<KeyValuePair<EndpointAddress, string>, IChannelFactory>();
        private static string s_spiProxyCacheDumpOutputFile;

        #region Properties

        /// <summary>
        /// Forwards to ReliableChannelHelper's static setting, so a change affects every session in
        /// the process rather than one instance.
        /// </summary>
        public static uint MaxNumberOfRetryAttempts
        {
            get { return (uint)Cyretix.As.Oib.Common.Proxy.Utilities.ReliableChannelHelper.MaxNumberOfRetryAttempts; }
            set { Cyretix.As.Oib.Common.Proxy.Utilities.ReliableChannelHelper.MaxNumberOfRetryAttempts = (int)value; }
        }

        /// <summary>
        /// Although this is an instance property, it reads and writes the same static
        /// ReliableChannelHelper setting for every SessionManager instance.
        /// </summary>
        public uint RetryFrequency
        {
            get { return (uint)Cyretix.As.Oib.Common.Proxy.Utilities.ReliableChannelHelper.RetryFrequency; }
            set { Cyretix.As.Oib.Common.Proxy.Utilities.ReliableChannelHelper.RetryFrequency = (int)value; }
        }

        /// <summary>
        /// Returns the session being rebuilt during deserialization if there is one. Otherwise it
        /// resolves the session for s_currentEndpoint through GetOrCreateSession, which may create
        /// one, and logs a warning when a new session was created while others already existed.
        /// </summary>
        [Obsolete("Only use this property in case you are connecting to one adapter. " +
           "Otherwise please use GetOrCreateSession(EndpointAddress adapterEndpoint) instead")]
        public static Session CurrentSession
        {
            get
            {
                lock (_lockObjectSessionManager)
                {
                    //used when Session object gets serialized.
                    if (Session.InitializingSessionForDeserialization != null)
                    {
                        return Session.InitializingSessionForDeserialization;
                    }
                    bool bCreatedNew;
                    // The count is taken before the lookup, which may itself remove a disposed
                    // entry.
                    int nSessionsNow = Sessions.Count;
                    // A null s_currentEndpoint never matches an entry, so in that case each call
                    // builds a new Session.
                    Session session = GetOrCreateSession(s_currentEndpoint, out bCreatedNew);
                    if(nSessionsNow > 0 && bCreatedNew)
                    {
                        Logger.DoLog(Logger.LogLevel.Warning, 
                            "Created new session when client accessed CurrentSession property although {0} Sessions are already there", 
                            nSessionsNow);
                    }
                    return session;
                }

            }
        }

        /// <summary>
        /// These properties and the timeouts below only forward, without locking, to process-wide
        /// values held in EndpointHelper and ProxyEndpointHelper.
        /// </summary>
        public static bool TcpPortSharingEnabled
        {
            get { return EndpointHelper.TcpPortSharingEnabled; }
            set { EndpointHelper.TcpPortSharingEnabled = value; }
        }
        public static int TcpPortBandWidth
        {
            get { return EndpointHelper.TcpPortBandWidth; }
            set { EndpointHelper.TcpPortBandWidth = value; }
        }
        public static TimeSpan ReceiveTimeout
        {
            get { return ProxyEndpointHelper.ReceiveTimeout;}
            set { ProxyEndpointHelper.ReceiveTimeout = value;}
        }

        public static TimeSpan OpenTimeout
        {
            get { return ProxyEndpointHelper.OpenTimeout; }
            set { ProxyEndpointHelper.OpenTimeout = value; }
        }

        public static TimeSpan CloseTimeout
        {
            get { return ProxyEndpointHelper.CloseTimeout; }
            set { ProxyEndpointHelper.CloseTimeout = value; }
        }

        public static TimeSpan SendTimeout
        {
            get { return ProxyEndpointHelper.SendTimeout; }
            set { ProxyEndpointHelper.SendTimeout = value; }
        }

        /// <summary>
        /// Gets or sets the CurrentSessionEndpoint.
        /// </summary>
        public static EndpointAddress CurrentSessionEndpoint
        {
            get { return s_currentEndpoint; }
            // Writes take the session lock, but the getter reads the field without it.
            set
            {
                lock (_lockObjectSessionManager)
                {
                    s_currentEndpoint = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the CurrentSessionEndpointString. External proxy use only.
        /// </summary>
        public static string CurrentSessionEndpointString
        {
            // Reports an empty string, not null, when no endpoint is set.
            get { return s_currentEndpoint != null ? s_currentEndpoint.ToString() : string.Empty; }
            set
            {
                lock (_lockObjectSessionManager)
                {
                    // The EndpointAddress constructor parses the text as a URI, so a null or
                    // malformed value throws here and s_currentEndpoint keeps its old value.
                    s_currentEndpoint = new EndpointAddress(value);
                }
            }
        }

        public static string CurrentCallbackEndpointBase
        {
            get { return s_currentCallbackEndpointBase; }
            set
            {
                lock (_lockObjectSessionManager)
                {
                    s_currentCallbackEndpointBase = value;
                }
            }
        }

        public static string AdditionalClientInfo
        {
            get { return ClientIdMessageInspector.AdditionalClientInfo; }
            set { ClientIdMessageInspector.AdditionalClientInfo = value; }
        }
        public static uint CheckAliveFrequency
        {
            get { return (uint)EndpointHelper.CheckAliveFrequency; }
            set { EndpointHelper.CheckAliveFrequency = (int)value; }
        }

        public static bool LoadResourceObjectsOnDemand { get; set; }

        private static string SpiProxyCacheDumpOutputFile
        {
            get
            {
                // The ?? assignment builds the path under CommonApplicationData once and caches
                // it. Two threads reading it first at the same time would both compute the same
                // string.
                return s_spiProxyCacheDumpOutputFile ?? (s_spiProxyCacheDumpOutputFile = Path.Combine(
                    ExtensionMethods.CommonApplicationData, @"Siplace\OIB\SpiProxy\SpiProxyCacheDumpOutputFolder.txt"));
            }
        }

        #endregion

        #region Dump

        /// <summary>
        /// Dumps each registered session while holding the session lock, so sessions cannot be
        /// added or removed during the dump. Every session is given the same file path, folderPath
        /// combined with OIBSPIProxyCache.xml. The result has one entry per registered session and
        /// is empty when there are none.
        /// </summary>
        public static List<Session.DumpProxyCacheResult> DumpProxyCachesOfAllSessions(string folderPath, bool dumpStaticObjectsAsWell)
        {
            List<Session.DumpProxyCacheResult> results = new List<Session.DumpProxyCacheResult>();
            lock (_lockObjectSessionManager)
            {
                results.AddRange(Sessions.Select(
                    info => info.Session.DumpProxyCacheInternal(
                        Path.Combine(folderPath, "OIBSPIProxyCache.xml"), true, dumpStaticObjectsAsWell)));
            }
            return results;
        }
        /// <summary>
        /// Overload that leaves static objects out of the dump.
        /// </summary>
        public static List<Session.DumpProxyCacheResult> DumpProxyCachesOfAllSessions(string folderPath)
        {
            return DumpProxyCachesOfAllSessions(folderPath, false);
        }

        #endregion


        /// <summary>
        /// Gets an existing or creates a new Session for the given adapter endpoint.
        /// </summary>
        public static Session GetOrCreateSession(EndpointAddress adapterEndpoint)
        {
            bool bCreatedNew;
            return GetOrCreateSession(adapterEndpoint, out bCreatedNew);
        }
        /// <summary>
        /// Returns a live registered session for the endpoint. If the matching entry's Session is
        /// disposed, the entry is removed and a new Session is built, and a null endpoint always
        /// gets a new Session. Whatever is returned becomes the current endpoint and callback base,
        /// and the dump thread is started if it is not running. This method does not insert the new
        /// Session into Sessions; only AddSession does that.
        /// </summary>
        public static Session GetOrCreateSession(EndpointAddress adapterEndpoint, out bool newlyCreated)
        {
            Session sessionToReturn = null;
            newlyCreated = false;
            lock (_lockObjectSessionManager)
            {
                // Probe entry built from the endpoint alone. Contains and IndexOf match it against
                // the stored entries through SessionCacheInfo equality.
                SessionCacheInfo sessionInfo = new SessionCacheInfo(adapterEndpoint);

                if(adapterEndpoint != null && Sessions.Contains(sessionInfo))
                {
                    int idx = Sessions.IndexOf(sessionInfo);
                    Session session = Sessions[idx].Session;
                    if (!session.Disposed)
                    {
                        sessionToReturn = session;
                    }
                    else
                    {
                        // speedup a bit
                        Sessions.RemoveAt(idx);
                    }
                }

                // If no usable session exists for the endpoint, create a new one
                if(sessionToReturn == null)
                {
                    newlyCreated = true;
                    sessionToReturn = new Session(adapterEndpoint);
                }
                // This runs on every call, including one that reused a session, and is what
                // CurrentSession later resolves.
                s_currentEndpoint = sessionToReturn.EndpointAddress;
                s_currentCallbackEndpointBase = sessionToReturn.CallbackEndpointBase;
                SetupDumpBackroundThread();
            }
            return sessionToReturn;
        }

        /// <summary>
        /// Runs under the session lock from GetOrCreateSession, so two callers cannot both start a
        /// thread.
        /// </summary>
        private static void SetupDumpBackroundThread()
        {
            // IsAlive is false once the loop has ended after an interrupt, so a new thread is started
            // instead of reusing a dead one.
            if (s_dumpBackroundThread == null || !s_dumpBackroundThread.IsAlive)
            {
                // A background thread does not keep the process alive at exit. The
                // object-parameter Thread constructor is used, and Start with no argument passes
                // null as the state.
                s_dumpBackroundThread = new Thread(EndlessLoopWaitForSpiProxyCacheDumpEvent)
                {
                    IsBackground = true,
                    Name = "WaitForSpiProxyCacheDumpEvent"
                };
                s_dumpBackroundThread.Start();
            }

        }

        /// <summary>
        /// Called from ReleaseAllSessions, and from RemoveSession when the last session leaves and
        /// no channel was passed.
        /// </summary>
        private static void ShutDownDumpBackroundThread()
        {
            if (s_dumpBackroundThread != null)
            {
                // The interrupt surfaces as ThreadInterruptedException inside the loop (at once in
                // the wait or sleep), which ends it. Thread.Abort is not supported on .NET.
                s_dumpBackroundThread.Interrupt();
                s_dumpBackroundThread = null;
            }
        }

        /// <summary>
        /// Returns a handle to the machine-wide named dump trigger, or null when one cannot be
        /// obtained. There are three paths. It opens the event directly. If the event does not
        /// exist, it creates it with an ACL that grants the Everyone group Modify and Synchronize.
        /// If access was refused, it opens the event with rights to read and change its ACL,
        /// replaces the current user's deny entry with an Everyone allow entry, and opens it again.
        /// Exceptions other than the ones caught here reach the caller.
        /// </summary>
        private static EventWaitHandle GetTriggerEvent()
        {
            EventWaitHandle namedTriggerEvent = null;
            bool namedEventDoesntExist = false;
            bool failedToSetPermission = false;
            try
            {
                // The Global prefix puts the name in the machine-wide namespace, so processes in
                // other logon sessions see the same event.
                namedTriggerEvent = EventWaitHandle.OpenExisting(@"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F");
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                Logger.DoLog("Named event '{0}' does not exist.", @"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F");
                namedEventDoesntExist = true;
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.DoLog("Unauthorized access for named event '{1}': {0}", ex.Message, @"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F");
                failedToSetPermission = true;
            }
            if(namedEventDoesntExist)
            {
                    // Create an EventWaitHandleSecurity object with the necessary rights and rules to grant 
                    string everyoneEntity = SidTranslator.EveryoneGroupName;
                    EventWaitHandleSecurity ewSecurity = new EventWaitHandleSecurity();
                    // Add an access rule that lets everyone wait on and signal the event.
                    EventWaitHandleAccessRule rule = new EventWaitHandleAccessRule(everyoneEntity, 
                        EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Allow);
                    ewSecurity.AddAccessRule(rule);

                    // Create an event. 
                    bool eventCreated;
                    // The event is manual-reset and starts unsignaled. If another process creates
                    // the name between OpenExisting and this call, eventCreated is false and null
                    // is returned, and the caller's loop tries again after its sleep.
                    namedTriggerEvent = EventWaitHandleAcl.Create(false, EventResetMode.ManualReset,
                        @"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F", out eventCreated, ewSecurity);

                    if (eventCreated)
                    {
                        Logger.DoLog("Created the named event '{0}'.", @"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F");
                    }
                    else
                    {
                        Logger.DoLog("Unable to create the named event '{0}'.", @"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F");
                        return null;
                    }            
            }
            else if(failedToSetPermission)
            {
                try
                {
                    // Open an existing named event that we don't have enough permissions for. Open a new handle with ReadPermissions 
                    // and ChangePermissions rights.
                    namedTriggerEvent = EventWaitHandleAcl.OpenExisting(@"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F", 
                        EventWaitHandleRights.ReadPermissions | EventWaitHandleRights.ChangePermissions);
                    // Use the handle to get the current access rules. 
                    EventWaitHandleSecurity ewSecurity = namedTriggerEvent.GetAccessControl();
                    // First remove the deny ACE set by default. Same user as process runs as.
                    string currentUserName = Environment.UserDomainName + @"\" + Environment.UserName;
                    // This deny rule names the identity, rights and type to take out.
                    // RemoveAccessRule's result is ignored, and if no matching deny entry exists
                    // the ACL is left unchanged.
                    EventWaitHandleAccessRule denyAce = new EventWaitHandleAccessRule(currentUserName, 
                        EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize, AccessControlType.Deny);
                    ewSecurity.RemoveAccessRule(denyAce);
                    // Create an allow ACE.
                    EventWaitHandleAccessRule allowAce = new EventWaitHandleAccessRule(
                        SidTranslator.EveryoneGroupName,
                        EventWaitHandleRights.Modify | EventWaitHandleRights.Synchronize,
                        AccessControlType.Allow);
                    ewSecurity.AddAccessRule(allowAce);
                    // Update the event with the new access control.
                    namedTriggerEvent.SetAccessControl(ewSecurity);
                    // After the ACL update, the event is opened again with the default rights,
                    // Synchronize and Modify. The handle used to edit the ACL has neither right,
                    // so it could not be waited on or signaled.
                    Logger.DoLog("Updated event security.");
                    // NOW try to open the event named.
                    namedTriggerEvent = EventWaitHandle.OpenExisting(@"Global\OibSpiProxyCacheDumpEvent_6FFF27AA-A684-4321-BE5D-4683A079434F");
                }
                catch(UnauthorizedAccessException e)
                {
                    // Only UnauthorizedAccessException is handled here. Returning null sends the
                    // caller into its retry sleep.
                    Logger.DoLog(Logger.LogLevel.Error, "Unable to change permissions: {0}", e);
                    return null;
                }
            }
            return namedTriggerEvent;
        }

        /// <summary>
        /// Reads the dump settings file. The first line is a target folder, used only if that
        /// folder exists, with a trailing backslash added. Any non-empty second line turns on
        /// dumping static objects. The defaults are the machine-level TEMP variable and false, and
        /// they also apply when the file is missing or reading fails. Example: lines D:\Dumps and 1
        /// give D:\Dumps\ and true. A first line naming a missing folder keeps TEMP, but the second
        /// line still counts.
        /// </summary>
        static string GetDumpDirectory(out bool dumpStaticObjectsAsWell)
        {
            dumpStaticObjectsAsWell = false;
            TextReader reader = null;
            // Reads TEMP from the machine scope, not the process environment. The value is
            // returned unchanged when the settings file supplies no usable folder.
            string tempDumpDirectory = Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Machine);
            try
            {
                if (File.Exists(SpiProxyCacheDumpOutputFile))
                {
                    reader = new StreamReader(SpiProxyCacheDumpOutputFile);
                    string dumpDirFromFile = reader.ReadLine();
                    if (!string.IsNullOrEmpty(dumpDirFromFile) && Directory.Exists(dumpDirFromFile))
                    {
                        tempDumpDirectory = dumpDirFromFile;
                        if (!tempDumpDirectory.EndsWith(@"\"))
                        {
                            tempDumpDirectory = tempDumpDirectory + @"\";
                        }
                    }

                    string dumpStaticsFromFile = reader.ReadLine();
                    if (!string.IsNullOrEmpty(dumpStaticsFromFile))
                    {
                        dumpStaticObjectsAsWell = true;
                    }
                }
            }
            catch(Exception ex)
            {
                Logger.DoLog(Logger.LogLevel.Error, "GetDumpDirectory() got exception: {0}", ex);
            }
            finally
            {
                // The reader is closed in finally, so an exception from ReadLine does not leave
                // the file open.
                if (reader != null)
                    reader.Close();
            }
            return tempDumpDirectory;
        }
        /// <summary>
        /// Body of the dump watcher thread. It waits for the trigger, reads the settings, dumps all
        /// sessions, and repeats until interrupted. When no handle is available it sleeps ten
        /// minutes before trying again. Exceptions from one pass are logged and the loop continues;
        /// only ThreadInterruptedException ends it. The first GetTriggerEvent call is outside the
        /// inner try, so an exception there reaches the outer catch and ends the thread without
        /// logging.
        /// </summary>
        private static void EndlessLoopWaitForSpiProxyCacheDumpEvent(object state)
        {
            try
            {
                EventWaitHandle waitForEvent = GetTriggerEvent();
                bool dumpEvents = true;
                while (dumpEvents)
                {
                    try
                    {
                        if (waitForEvent == null)
                        {
                            // Event might not exist.
                            // Sleep for a while and try to open again.
                            Thread.Sleep(TimeSpan.FromMinutes(10));
                            // If this still returns null, the next pass sleeps again, so retries
                            // happen every ten minutes.
                            waitForEvent = GetTriggerEvent();
                        }

                        if (waitForEvent != null)
                        {
                            // Blocks until any process signals the named event. An Interrupt while
                            // it waits raises ThreadInterruptedException here.
                            waitForEvent.WaitOne();
                            Logger.DoLog(Logger.LogLevel.Error, "Processing request to create an OIB SPI Proxy Cache Dump.");
                            bool dumpStaticObjectsAsWell;
                            string folderPath = GetDumpDirectory(out dumpStaticObjectsAsWell);
                            // Takes the session lock, so the dump waits for session changes in
                            // progress and holds off new ones until it finishes.
                            DumpProxyCachesOfAllSessions(folderPath, dumpStaticObjectsAsWell);
                        }
                    }
                    catch (ThreadInterruptedException)
                    {
                        Logger.DoLog("EndlessLoopWaitForSpiProxyCacheDumpEvent() got ThreadInterruptedException, now stopping thread.");
                        // The loop exits through the dumpEvents flag and the thread returns normally.
                        dumpEvents = false;
                    }
                    catch (Exception ex)
                    {
                        // Any other failure, such as an exception from the dump itself, is logged
                        // and the loop goes back to waiting.
                        Logger.DoLog(Logger.LogLevel.Error, "EndlessLoopWaitForSpiProxyCacheDumpEvent() got exception: {0}", ex);
                    }
                }
            }
            catch 
            { 
                
            }
        }

        /// <summary>
        /// Gets all proxy sessions that belong to the current thread.
        /// </summary>
        public static List<Session> GetSessionsByCurrentThread()
        {
            // serialize access
            lock (_lockObjectSessionManager)
            {
                // Matches on the thread id stored in each SessionCacheInfo. The result is a new
                // list, so callers can keep it after the lock is released.
                int threadId = Thread.CurrentThread.ManagedThreadId;
                return Sessions.Where(sessionInfo => sessionInfo.ThreadId == threadId).Where(sessionInfo => sessionInfo.Session != null)
                    .Select(sessionInfo => sessionInfo.Session).ToList();
            }
        }

        /// <summary>
        /// Returns the first entry with this id whose Session is non-null, or null when none
        /// matches. The string comparison is ordinal.
        /// </summary>
        public static Session GetSessionById(string sessionId)
        {
            // serialize access
            lock (_lockObjectSessionManager)
            {
                foreach (SessionCacheInfo sessionInfo in Sessions)
                {
                    if (sessionInfo.SessionId == sessionId)
                    {
                        if (sessionInfo.Session != null)
                        {
                            return sessionInfo.Session;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Matches on the endpoint's string form, so the argument must equal the EndpointAddress
        /// ToString text exactly, including host spelling and any trailing slash. An empty string
        /// returns an empty list without taking the lock, and a null argument matches nothing.
        /// </summary>
        public static List<Session> GetSessionsByEndpoint(string sessionEndpoint)
        {
            List<Session> sessions = new List<Session>();
            if(sessionEndpoint != string.Empty)
            {
                lock(_lockObjectSessionManager)
                {
                    sessions.AddRange(Sessions.Where(sessionInfo => sessionInfo.EndpointAddress.ToString() == sessionEndpoint)
                        .Where(sessionInfo => sessionInfo.Session != null).Select(sessionInfo => sessionInfo.Session));
                }
            }
            return sessions;
        }

        /// <summary>
        /// Release all Sessions
        /// </summary>
        public static void ReleaseAllSessions()
        {
            // Disposes every registered session, empties the registry, aborts every cached channel
            // and clears both caches, with the channel lock nested inside the session lock. An
            // exception is logged and rethrown, and the state may then be only partly released.
            try
            {
                // serialize access
                lock (_lockObjectSessionManager)
                {
                    // dispose all remaining sessions
                    List<SessionCacheInfo> sessionInfos = new List<SessionCacheInfo>(Sessions);
                    // Iterates over a copy because Sessions is modified inside the loop, and
                    // changing a List while enumerating it throws.
                    foreach (SessionCacheInfo sessionInfo in sessionInfos)
                    {
                        if (sessionInfo.Session != null)
                        {
                            sessionInfo.Session.Dispose();
                            if (Sessions.Contains(sessionInfo))
                            {
                                Sessions.Remove(sessionInfo);
                            }
                            // Called for each session with a non-null Session but only acts once,
                            // since the reference is cleared after the first interrupt.
                            ShutDownDumpBackroundThread();
                        }
                    }

                    // dispose cached information
                    Sessions.Clear();
                    // Abort is used instead of Close because it does not throw on faulted channels
                    // and does not wait for the remote side.
                    lock (LockObjectChannels)
                    {
                        foreach (var channel in DictChannels)
                        {
                            channel.Value?.Abort();
                        }

                        DictChannels.Clear();
                        DictChannelFactories.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:ReleaseAllSessions(): Got exception!", 
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }
 
        /// <summary>
        /// Sets the CurrentSessionEndpoint if it is not set already.
        /// This is for internal use only. 
        /// </summary>
        /// <param name="currentEndpoint">The current endpoint.</param>
        internal static void SetCurrentSessionEndpointIfNotSet(EndpointAddress currentEndpoint)
        {
            // Runs without the session lock.
            if (s_currentEndpoint == null)
            {
                s_currentEndpoint = currentEndpoint;
            }
        }

        /// <summary>
        /// The entry carries the session, the endpoint and the session's client id. An entry equal
        /// to an existing one is not added a second time. A null session throws when
        /// ClientIdMessageInspector is read, and the exception is logged and rethrown.
        /// </summary>
        internal static void AddSession(EndpointAddress address, Session session)
        {
            try
            {
                // serialize access
                lock (_lockObjectSessionManager)
                {
                    SessionCacheInfo sessionInfo = new SessionCacheInfo(session, address, session.ClientIdMessageInspector.ClientId);
                    if (!Sessions.Contains(sessionInfo))
                    {
                        Sessions.Add(sessionInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:AddSession(): Got exception!", 
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }

        /// <summary>
        /// Removes the session from current list.
        /// </summary>
        /// <param name="session">The session.</param>
        internal static void RemoveSession(EndpointAddress address, string sessionId, Session session, ISession channel = null)
        {
            // Removes at most one entry, the first whose Session is this instance or whose id
            // equals sessionId. When no sessions remain and no channel was passed, the dump thread
            // is stopped. Cached channels for the address are cleared afterwards, outside this
            // method's own lock scope, and a null address skips that step.
            try
            {
                // serialize access
                lock (_lockObjectSessionManager)
                {
                    int removeItemAt = -1;
                    foreach (SessionCacheInfo sessionInfo in Sessions)
                    {
                        if (session == sessionInfo.Session || sessionInfo.SessionId == sessionId)
                        {
                            removeItemAt = Sessions.IndexOf(sessionInfo);
                            break;
                        }
                    }

                    // The removal happens after the loop because changing a List during foreach
                    // throws InvalidOperationException.
                    if (removeItemAt > -1)
                    {
                        Sessions.RemoveAt(removeItemAt);
                    }
                    // When a channel is passed, as RemoveAndAddSession does, the watcher keeps
                    // running even if the list is briefly empty before the session is added back.
                    if(Sessions.Count == 0 && channel == null)
                    {
                        ShutDownDumpBackroundThread();
                    }
                }

                if (address != null)
                {
                    RemoveEndpointChannels(address, channel);
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:RemoveSession(): Got exception!", 
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }
 
        /// <summary>
        /// Removes the sessions for the given (SPI) endpoint address.
        /// Can be used in case a SPI Station was stopped temporarily but will soon be up again with same Endpoint. The cached sessions should then be removed.
        /// </summary>
        /// <param name="address">The address.</param>
        internal static void RemoveSessionsForEndpoint(EndpointAddress address)
        {
            // Drops every registry entry for the address without disposing those sessions. It then
            // removes all channels and factories for the address, because no channel is passed to
            // RemoveEndpointChannels.
            try
            {
                // serialize access
                lock (_lockObjectSessionManager)
                {
                    // remove all sessions for given address
                    List<SessionCacheInfo> sessions = Sessions.Where(sessionInfo => sessionInfo.EndpointAddress == address).ToList();

                    foreach (SessionCacheInfo sessionInfo in sessions)
                    {
                        Sessions.Remove(sessionInfo);
                    }
                }

                RemoveEndpointChannels(address);
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:RemoveSessionsForEndpoint(): Got exception!", 
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }

        /// <summary>
        /// Gets a valid WCF channel.
        /// </summary>
        /// <typeparam name="T">WCF Service Interface</typeparam>
        /// <param name="strName">Name of the WCF service Interface</param>
        /// <param name="session">SPI Proxy session</param>
        /// <returns></returns>
        internal static T GetChannel<T>(string strName, Session session)
        {
            // Checks for a disposed session before any lock is taken. GetFactory repeats the same
            // check under the channel lock for the three-argument overload.
            EndpointAddress epa = session.EndpointAddress;
            if (epa == null)
            {
                // session is already disposed
                throw new Exception("Can't get a Channel for communicating to the SPI Adapter Service because local Session has been disposed.");
            }
            bool bCreatePointless;
            return GetChannel<T>(strName, session, out bCreatePointless);
        }
        /// <summary>
        /// Resolves the factory first, then the channel cached under the endpoint and that factory.
        /// A cached channel that is closing, closed or faulted is aborted and replaced, and the out
        /// flag reports this. A missing key simply creates a channel and leaves the flag false.
        /// Example: a faulted cached channel is aborted, a new one is built from the same factory
        /// and stored under the same key, and the flag is true.
        /// </summary>
        internal static T GetChannel<T>(string strName, Session session, out bool bCreatedNewSinceOldWasInvalid)
        {
            bCreatedNewSinceOldWasInvalid = false;
 
            try
            {
                // serialize access
                lock (LockObjectChannels)
                {
                    // get ChannelFactory
                    ChannelFactory<T> factory = GetFactory<T>(strName, session);

                    // and from it a channel
                    IClientChannel channel;
                    KeyValuePair<EndpointAddress, IChannelFactory> kvt = new KeyValuePair<EndpointAddress, IChannelFactory>(session.EndpointAddress, factory);

                    // search the corresponding channel in the dictionary
                    if (DictChannels.ContainsKey(kvt))
                    {
                        channel = DictChannels[kvt];

                        // ... check the state
                        CommunicationState state = channel.State;
                        // The state is read before Abort so the log shows the state that caused
                        // the rebuild, not Closed.
                        if (!IsInUsableState(channel))
                        {
                            // if channel has encountered some issues, abort it and create a new one
                            channel.Abort();
                            // With no endpoint, CreateChannel() uses the address configured on the
                            // factory itself.
                            if (session.EndpointAddress != null)
                            {
                                channel = (IClientChannel)factory.CreateChannel(session.EndpointAddress);
                            }
                            else
                            {
                                channel = (IClientChannel)factory.CreateChannel();
                            }

                            // replace cached channel by the newly created one
                            DictChannels.Remove(kvt);
                            // Remove followed by Add replaces the entry under the unchanged key,
                            // because the factory is the same.
                            DictChannels.Add(kvt, channel);
                            bCreatedNewSinceOldWasInvalid = true;
                            Logger.DoLog("SessionManager.GetChannel(): Recreating channel '{0}' since it was {1}.", typeof (T).Name, state);
                        }
                    }
                    else
                    {
                        // create new channel
                        if (session.EndpointAddress != null)
                        {
                            channel = (IClientChannel)factory.CreateChannel(session.EndpointAddress);
                        }
                        else
                        {
                            channel = (IClientChannel)factory.CreateChannel();
                        }
                        DictChannels.Add(kvt, channel);
                        Logger.DoLog("SessionManager.GetChannel(): Creating new channel '{0}'", typeof(T).Name);
                    }

                    // A channel created by ChannelFactory<T> implements both T and IClientChannel,
                    // so both casts hold.
                    return (T)channel;
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:GetChannel(): Got exception!", 
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }
 
        /// <summary>
        /// Gets a valid WCF chanel factory. 
        /// </summary>
        /// <typeparam name="T">WCF Service interface</typeparam>
        /// <param name="strName">Name of the WCF service Interface</param>
        /// <param name="session">SPI Proxy session</param>
        /// <returns></returns>
        internal static ChannelFactory<T> GetFactory<T>(string strName, Session session)
        {
            // Returns the cached factory for the endpoint and name while it is Created, Opening or
            // Opened. Otherwise the stale entry is dropped and a new factory from
            // ProxyEndpointHelper is cached. If the same name was cached for a different T, the
            // cast throws InvalidCastException, which is logged and rethrown.
            try
            {
                // serialize access
                lock (LockObjectChannels)
                {
                    EndpointAddress epa = session.EndpointAddress;
                    if (epa == null)
                    {
                        // session is already disposed
                        throw new Exception("Can't get a Channel for communicating to the SPI Adapter Service because local Session has been disposed.");
                    }

                    KeyValuePair<EndpointAddress, string> kvt = new KeyValuePair<EndpointAddress, string>(epa, strName);
                    if (DictChannelFactories.ContainsKey(kvt))
                    {
                        CommunicationState cs = DictChannelFactories[kvt].State;
                        // These three states are the same ones IsInUsableState accepts.
                        if (cs == CommunicationState.Created || cs == CommunicationState.Opening || 
                            cs == CommunicationState.Opened)
                        {
                            return (ChannelFactory<T>)DictChannelFactories[kvt];
                        }

                        DictChannelFactories.Remove(kvt);
                    }

                    // no factory created for service yet, do it
                    ChannelFactory<T> factory = ProxyEndpointHelper.GetChannelFactory<T>(strName, session);
                    DictChannelFactories.Add(kvt, factory);

                    Logger.DoLog("SessionManager.GetFactory(): Creating new ChannelFactory for " + strName + 
                        " with Endpoint Address: " + epa);
                    return factory;
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:GetFactory(): Got exception!", 
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }
 
        /// <summary>
        /// Null and the Closing, Closed and Faulted states count as unusable. Created, Opening and
        /// Opened fall to the default branch and count as usable.
        /// </summary>
        internal static bool IsInUsableState(ICommunicationObject communicationObject)
        {
            if (communicationObject == null)
                return false;
            switch (communicationObject.State)
            {
                case CommunicationState.Closing:
                case CommunicationState.Closed:
                case CommunicationState.Faulted:
                    {
                        return false;
                    }
                default:
                    {
                        return true;
                    }
            }
        }

        /// <summary>
        /// Caches a factory built by the caller unless a usable one is already stored under the
        /// endpoint and name. In that case the passed factory is not stored and stays with the
        /// caller.
        /// </summary>
        internal static void AddFactory<T>(string strName, EndpointAddress epa, ChannelFactory<T> factory)
        {
            try
            {
                // serialize access
                lock (LockObjectChannels)
                {
                    KeyValuePair<EndpointAddress, string> kvt = new
                        KeyValuePair<EndpointAddress, string>(epa, strName);
                    // search the corresponding factory in the dictionary
                    if (DictChannelFactories.ContainsKey(kvt))
                    {
                        CommunicationState cs = DictChannelFactories[kvt].State;
                        if (cs == CommunicationState.Created || cs == CommunicationState.Opening || 
                            cs == CommunicationState.Opened)
                        {
                            // existing factory is still usable
                            return;
                        }
                        DictChannelFactories.Remove(kvt);
                    }

                    DictChannelFactories.Add(kvt, factory);
                    Logger.DoLog("SessionManager.AddFactory(): Adding ChannelFactory for " + strName + " with Endpoint Address: " + epa);
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:AddFactory(): Got exception!",
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }

        /// <summary>
        /// Holding the session lock across both calls means no other thread sees the session
        /// missing between removal and re-adding, and both calls re-enter the same lock. Passing
        /// the channel keeps it cached when it and its factory are still usable, and keeps the
        /// watcher thread running.
        /// </summary>
        internal static void RemoveAndAddSession(EndpointAddress address, string sessionId, Session session, ISession channel)
        {
            Logger.DoLog("SessionManager.RemoveAndAddSession({0}) called", session.AdapterHostName);
            // serialize access
            lock (_lockObjectSessionManager)
            {
                RemoveSession(address, sessionId, session, channel);
                AddSession(address, session);
            }
            Logger.DoLog("SessionManager.RemoveAndAddSession({0}) finished", session.AdapterHostName);
        }
 
        /// <summary>
        /// Aborts and drops every cached channel for the address, except the given channel when
        /// both it and its factory are usable. Factory entries for the address are aborted and
        /// dropped only when no channel is given, so a refresh keeps the factory behind the kept
        /// channel. Keys are collected first and removed after each loop, because a Dictionary
        /// cannot change while it is being enumerated.
        /// </summary>
        internal static void RemoveEndpointChannels(EndpointAddress address, ISession channel = null)
        {
            try
            {
                // serialize access
                lock (LockObjectChannels)
                {
                    List<KeyValuePair<EndpointAddress, IChannelFactory>> kvtsToBeRemoved = new List<KeyValuePair<EndpointAddress, IChannelFactory>>();

                    // test all channels in DictChannels
                    IClientChannel sessionChannel = channel as IClientChannel;
                    // If channel is an ISession that is not an IClientChannel, the as-cast gives
                    // null and every channel for the address is removed.
                    foreach (var item in DictChannels)
                    {
                        // search all with respective endpoint address
                        if (item.Key.Key == address)
                        {
                            if (sessionChannel != null && sessionChannel == item.Value)
                            {
                                IChannelFactory factory = item.Key.Value;
                                if (IsInUsableState(sessionChannel) && IsInUsableState(factory))
                                {
                                    continue;
                                }
                            }
                            kvtsToBeRemoved.Add(item.Key);
                            item.Value?.Abort();
                        }
                    }

                    // remove them one by one
                    foreach (KeyValuePair<EndpointAddress, IChannelFactory> kvt in kvtsToBeRemoved)
                    {
                        if (DictChannels.ContainsKey(kvt))
                        {
                            DictChannels.Remove(kvt);
                        }
                    }

                    // test all factories in DictChannelFactories
                    if (channel == null)
                    {
                        List<KeyValuePair<EndpointAddress, string>> kvs2TobeRemoved = new List<KeyValuePair<EndpointAddress, string>>();
                        foreach (var item in DictChannelFactories)
                        {
                            // search all with respective endpoint address
                            if (item.Key.Key.Equals(address))
                            {
                                kvs2TobeRemoved.Add(item.Key);
                                item.Value?.Abort();
                            }
                        }

                        // remove them one by one
                        foreach (KeyValuePair<EndpointAddress, string> kvs in kvs2TobeRemoved)
                        {
                            if (DictChannelFactories.ContainsKey(kvs))
                            {
                                DictChannelFactories.Remove(kvs);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.DoLog("SessionManager:RemoveEndpointChannels(): Got exception!", 
                    Logger.LogLevel.Warning, ex);
                throw;
            }
        }
    }
}
