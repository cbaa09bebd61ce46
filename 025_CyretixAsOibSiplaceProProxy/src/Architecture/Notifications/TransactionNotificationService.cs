/*
 * Turns the server's transaction notification packets into cache changes and client events for one
 * session. EnquePacket puts packets into a locked incoming queue. A one-second timer, raised
 * through the session's synchronizing object, calls ProcessUpdates, which moves the packets to a
 * local queue and runs ProcessPacket on each while it holds the session lock. ProcessPacket opens
 * a subscription transaction and runs the Send* steps in a fixed order. The steps share the
 * packet, a by-ref data flag, a list of subscription event args and a list of folders whose
 * security changed, and a finally block then fires the batch event and the commit. Remote packets
 * also apply each change to cached objects, sub-objects, identities and folders, remodeled
 * variants included, while local packets mostly only raise events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.ServiceModel;
using System.Timers;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Utilities;

using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.Remodeled;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications;

using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.BaseClasses;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Collections;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

using Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications
{
    public partial class TransactionNotificationService : IDisposable, IProxy
    {
        string _strUri;

        internal string CallBackEndpoint
        {
            get { return _strUri; }
        }


        /// <summary>
        /// Gate for Reinitialize: the callback is restarted only while this is set.
        /// </summary>
        bool _bStarted;
        /// <summary>
        /// Id of the callback run by ThreadedCallbackHost, where -1 means none is running. Both
        /// Dispose and Reinitialize set it back to -1 after stopping it, so Dispose does not stop
        /// the same callback twice.
        /// </summary>
        [NonSerialized]
        int _callbackThreadId = -1;
        /// <summary>
        /// Filled by EnquePacket, possibly from a thread other than the one that processes packets,
        /// so every access locks the queue itself. ProcessUpdates empties it in one go.
        /// </summary>
        readonly Queue<NotificationUserPacket> _queuePacketsIncoming = new Queue<NotificationUserPacket>();
        /// <summary>
        /// Holds packets taken out of the incoming queue. It is read only while ProcessUpdates
        /// holds the session lock, so the incoming lock is not held during the slow per-packet work
        /// and new packets can still be queued meanwhile.
        /// </summary>
        readonly Queue<NotificationUserPacket> _queuePacketsLocal = new Queue<NotificationUserPacket>();
        /// <summary>
        /// Every cache, service, lock and disposed flag used by the processing steps comes from
        /// this session.
        /// </summary>
        readonly Session _session;
        /// <summary>
        /// Ticks every 1000 ms. A System.Timers.Timer is created disabled, so creating it here does
        /// not start processing. Dispose sets the field to null, which is why the tick handler
        /// checks for null.
        /// </summary>
        Timer _timerProcessPackets = new Timer(1000);

        /// <summary>
        /// Routes each tick through the session's synchronizing object so that ProcessUpdates runs
        /// there rather than on a thread-pool thread. The timer is not enabled here.
        /// </summary>
        internal TransactionNotificationService(Session session)
        {
            _session = session;
            _timerProcessPackets.SynchronizingObject = _session.SynchronizeInvokeObject;
            _timerProcessPackets.Elapsed += TimerProcessPacketsOnElapsed;
        }

        /// <summary>
        /// Turns the timer off while one batch is processed, so the next tick cannot overlap a long
        /// ProcessUpdates run. The finally block turns it back on even when processing throws. The
        /// null checks cover Dispose having run between the tick and these steps.
        /// </summary>
        void TimerProcessPacketsOnElapsed(object sender, ElapsedEventArgs args)
        {
            try
            {
                if (_timerProcessPackets != null)
                {
                    _timerProcessPackets.Enabled = false;
                }
                ProcessUpdates();
            }
            finally
            {
                if (_timerProcessPackets != null)
                {
                    _timerProcessPackets.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Acts only when the service has been started: it stops the current callback, marks it as
        /// gone and runs InitializeCallbackService again. When the service is not started, it does
        /// nothing.
        /// </summary>
        internal void Reinitialize()
        {
            if (_bStarted)
            {
                ThreadedCallbackHost.StopCallback(_callbackThreadId);
                _callbackThreadId = -1;
                InitializeCallbackService();
            }
        }

        /// <summary>
        /// Takes the synchronizing object from the session again. A running timer is stopped for
        /// the swap and then restarted, so it keeps running, and a stopped timer stays stopped with
        /// the new object set.
        /// </summary>
        internal void ResetTimerSynchronitzingObject()
        {
            if (_timerProcessPackets.Enabled)
            {
                _timerProcessPackets.Enabled = false;
                _timerProcessPackets.SynchronizingObject = _session.SynchronizeInvokeObject;
                _timerProcessPackets.Enabled = true;
            }
            else
            {
                _timerProcessPackets.SynchronizingObject = _session.SynchronizeInvokeObject;
            }
        }

        public void Disable()
        {
            InternalDisable(true);
        }

        /// <summary>
        /// Reports the timer state. It reads false while a tick is being handled, because the
        /// handler disables the timer for that time.
        /// </summary>
        public bool IsEnabled
        {
            get { return _timerProcessPackets.Enabled; }
        }


        /// <summary>
        /// Only queues the packet; nothing is processed until the next ProcessUpdates. The count in
        /// the log already includes this packet.
        /// </summary>
        internal void EnquePacket(NotificationUserPacket packet)
        {
            lock (_queuePacketsIncoming)
            {
                _queuePacketsIncoming.Enqueue(packet);
                Logger.DoLog("EnquePacket({0}), current count _queuePacketsIncoming: {1}", packet.PacketNumer, _queuePacketsIncoming.Count);
            }
        }

        /// <summary>
        /// Returns at once if the session is disposed. Under the session lock it first moves all
        /// incoming packets to the local queue, holding the incoming lock only briefly. It then
        /// processes them in arrival order. Ticks are marshalled through the session's
        /// synchronizing object, so this runs there.
        /// </summary>
        internal void ProcessUpdates()
        {
            if (_session.Disposed) return;
            lock (_session.LockObject)
            {
                lock (_queuePacketsIncoming)
                {
                    while (_queuePacketsIncoming.Count > 0)
                    {
                        var packet = _queuePacketsIncoming.Dequeue();
                        _queuePacketsLocal.Enqueue(packet);
                    }
                }
                if (_queuePacketsLocal.Count > 0)
                {
                    Logger.DoLog("TransactionNotificationService.ProcessUpdates(): processing {0} packets", _queuePacketsLocal.Count);
                    while (_queuePacketsLocal.Count > 0)
                    {
                        // Checked before each packet because one packet can take long and the
                        // session may be disposed meanwhile. An early return leaves the remaining
                        // packets in the local queue.
                        if (_session.Disposed)   return;
                             
                        NotificationUserPacket packet = _queuePacketsLocal.Dequeue();
                        ProcessPacket(packet);
                    }
                }
            }
        }

        /// <summary>
        /// Runs only the version-number part of a packet, through UpdateVersionNumbers. It does
        /// nothing if any of the three session services is missing. Any exception is logged and
        /// swallowed. The elapsed time is logged even on the early return, because that return
        /// happens inside the try.
        /// </summary>
        internal void ProcessVersionNumbersFromPacket(NotificationUserPacket packet)
        {
            Logger.DoLog("Starting TransactionNotificationService.ProcessVersionNumbersFromPacket({0})",
                         packet.PacketNumer);

            var listOfArgs = new List<UpdateEventArgs>();

            var stopWatch = new PerformanceTrace(true);
            try
            {
                if (_session.ClientUpdateService == null || _session.SubscriptionService == null ||
                    _session.SystemMonitor == null)
                {
                    return;
                }

                UpdateVersionNumbers(packet, listOfArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ITransactionNotificationService:ProcessVersionNumbersFromPacket(): Got exception!",
                           Logger.LogLevel.Exception, ex);
            }
            finally
            {
                stopWatch.Stop();
                Logger.DoLog("Leaving TransactionNotificationService:ProcessVersionNumbersFromPacket took {0} ms",
                           stopWatch.ElapsedMiliseconds);
            }
        }

        /// <summary>
        /// Each step is guarded: the callback id goes back to -1 and the timer reference to null,
        /// so a second call skips both. The handler is detached before the timer is dropped.
        /// Clearing the incoming queue discards packets that ProcessUpdates has not yet moved to
        /// the local queue.
        /// </summary>
        public void Dispose()
        {
            Logger.DoLog("TransactionNotificationService:Dispose() called.");

            if (_callbackThreadId != -1)
            {
                ThreadedCallbackHost.StopCallback(_callbackThreadId);
                _callbackThreadId = -1;
            }
            if (_timerProcessPackets != null)
            {
                _timerProcessPackets.Enabled = false;
                _timerProcessPackets.Elapsed -= TimerProcessPacketsOnElapsed;
                _timerProcessPackets = null;
            }
            _queuePacketsIncoming?.Clear();
        }

        /// <summary>
        /// Asks SessionManager for a channel of the notification service contract, keyed by the
        /// contract name and this session.
        /// </summary>
        private ITransactionNotificationService GetProxy()
        {
            return
                SessionManager.GetChannel<ITransactionNotificationService>(
                    "ITransactionNotificationService", _session);
        }


        /// <summary>
        /// Applies one packet. Missing services end it before the transaction starts, so no commit
        /// is fired in that case. Otherwise FireTransactionStart is paired with
        /// FireTransactionCommit inside SendBatchUpdates, which runs in the inner finally, so the
        /// commit is attempted even when a step throws. Exceptions are logged, at warning level if
        /// the session was disposed meanwhile, and never rethrown, so one failing packet does not
        /// stop the rest of the queue.
        /// </summary>
        void ProcessPacket(NotificationUserPacket packet)
        {
            Logger.DoLog("Starting TransactionNotificationService.ProcessPacket(), PacketNumber: " + packet.PacketNumer);

            // Subscription event args collected by the sub-object and update steps and handed to
            // FireTransactionCommit at the end.
            List<UpdateEventArgs> listOfArgs = new List<UpdateEventArgs>();
			//If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
			if (_session.Disposed) return;

            PerformanceTrace stopWatch = new PerformanceTrace(true);
            try
            {

                // Set by any step that finds something to apply. It only decides whether a batch
                // event is fired; the commit is fired either way.
                bool bPacketHasData = false;
                if (_session.ClientUpdateService == null || _session.SubscriptionService == null || _session.SystemMonitor == null)
                {
                    return;
                }
                // These stay empty and 0 when the sender is not found directly, even if the
                // fallback below picks an identity. The remote batch event then carries OID 0.
                string strUserIdentityName = String.Empty;
                int nUserIdentityOid = 0;
                // A UserOid of -1 is overwritten with 90000 on the packet itself, so every later
                // reader of this packet sees the replaced value.
                if (packet.UserOid == -1)
                {
                    packet.UserOid = 90000;
                }
                // The sender identity is looked up once and reused as the event sender in every
                // step below.
                Identity userIdentity = _session.GetIdentityNoRetry(packet.UserOid);
                if (userIdentity != null)
                {
                    strUserIdentityName = userIdentity.Name;
                    nUserIdentityOid = userIdentity.OID;
                }
                else {
                    // Fallback: the first identity matching the pattern becomes the event sender.
                    // With no match, userIdentity stays null and the events receive null.
                    List<Identity> identities = _session.GetIdentities("User:*");
                    if (identities.Count > 0) {
                        userIdentity = identities[0];
                    }
                }

                try
                {
					//If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
					if (_session.Disposed) return;

                    // Step order matters. SendNewSubObjects appends embedded updates to
                    // ListUpdateObjects, and SendUpdateObjectReferences marks entries there as
                    // processed; both happen before SendUpdateObjects reads that list. The
                    // sub-object delete and create steps fill listFolderSecurityUpdated, which
                    // SendUpdateFolders uses up. The deletes in ListDeleteObjectsFirst run before
                    // any creation.
                    _session.SubscriptionService.FireTransactionStart(packet.IsLocalUpdate);
                    // Folders whose security association had a sub-object created or deleted. Each
                    // folder is added once and gets one security event at the end of
                    // SendUpdateFolders.
                    List<Folder> listFolderSecurityUpdated = new List<Folder>();

                    SendFirstDeletedObjects(packet, userIdentity,  strUserIdentityName, ref bPacketHasData);

                    SendNewFolders(packet, userIdentity, strUserIdentityName, ref bPacketHasData);

                    SendNewObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData);

                    SendDeletedObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData);

                    SendDeletedSubObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData, listOfArgs, listFolderSecurityUpdated);

                    SendUpdateObjectReferences(packet, userIdentity, strUserIdentityName, ref bPacketHasData, listOfArgs);

                    SendNewSubObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData, listOfArgs, listFolderSecurityUpdated);

                    SendSwappedSubObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData, listOfArgs);

                    SendMovedSubObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData, listOfArgs);

                    SendUpdateObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData, listOfArgs);

                    SendIdentityObjects(packet, userIdentity, strUserIdentityName, ref bPacketHasData);

                    SendUpdateFolders(packet, userIdentity, strUserIdentityName, ref bPacketHasData, listFolderSecurityUpdated);

                    SendInvalidSecurity(packet, userIdentity);

                    SendAliasRemovesFromXMLImort(packet, userIdentity, ref bPacketHasData);

                    SendXmlOverwrites(packet, userIdentity, ref bPacketHasData);

                    SendObjectsRequireReloadFromServer(packet, userIdentity, ref bPacketHasData);
        
                }
                finally
                {
                    // Runs even after a step throws or returns early. It fires the batch event
                    // only if data was seen, and it fires the commit unless the session is
                    // disposed.
                    SendBatchUpdates(packet, bPacketHasData, nUserIdentityOid, listOfArgs);
                }
            }
            catch (Exception ex)
            {
                // if the session is already disposed, the exception is most probably caused by that, so log it with a lower level:
                if (_session.Disposed)
                {
                    Logger.DoLog(
                        "ITransactionNotificationService:ProcessPacket(): Got exception most probably because session is already disposed while processing this update!",
                        Logger.LogLevel.Warning, ex);
                }
                else
                {
                    Logger.DoLog(
                    "ITransactionNotificationService:ProcessPacket(): Got exception!",
                    Logger.LogLevel.Exception, ex);
                }
            }
            finally
            {
                stopWatch.Stop();
                Logger.DoLog("Leaving TransactionNotificationService:ProcessPacket took {0} ms",
                            stopWatch.ElapsedMiliseconds);

            }
        }

        /// <summary>
        /// A null list means there is nothing to do. Every entry marks the packet as having data,
        /// even when its identity is not cached. Cached identities get fresh timestamps and are
        /// gathered for one combined reload event at the end. For remote packets, each entry whose
        /// server object is loaded also gets its own reload event.
        /// </summary>
        private void SendObjectsRequireReloadFromServer(NotificationUserPacket packet, Identity userIdentity, ref bool bPacketHasData)
        {
            if (_session.Disposed) return;
            if (packet.ListObjectsRequireReloadFromServer == null) return;

            List<Identity> IdentitiesToContentsChanged = new List<Identity>();

            foreach (NotificationUpdateIdentity identity in packet.ListObjectsRequireReloadFromServer)
            {
				//If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
				if (_session.Disposed) return;

                bPacketHasData = true;
                Identity objectIdentity = _session.IdentityCache.GetIdentity(identity.OID);

                if (objectIdentity != null)
                {
                    objectIdentity.UpdateTimeStamps(identity.LastUpdated, identity.ObjectCreated, identity.ServerVersion);
                    IdentitiesToContentsChanged.Add (objectIdentity);
                }

                if (packet.IsLocalUpdate == false)
                {
                // force the client to refresh:
                    NamedObjectBase server = _session.ObjectCache.GetServerObject(identity.OID);
                    if (server != null)
                    {
                        _session.ClientUpdateService.FireObjectRequiresReload(
                            new ObjectRequiresReloadArgs(packet.SessionId, objectIdentity, userIdentity));
                    }
                }
            }
            // Only identities found in the cache go into the combined event. An entry with no
            // cached identity gets at most the per-object event, and only on a remote packet with
            // its server object loaded.
            if (IdentitiesToContentsChanged.Count > 0)
            {
                _session.ClientUpdateService.FireObjectsRequireReload(new ObjectsRequireReloadArgs(packet.SessionId, userIdentity, IdentitiesToContentsChanged));
            }       
        }

        /// <summary>
        /// Every entry counts as data. Remote packets take the folder from the folder cache or add
        /// it there from the notification, raise a remote folder-created event and record the
        /// creation with the folder's identity. Local packets look the folder up without adding it.
        /// If it is not found, a new Folder is built from the notification just for the event, and
        /// the system monitor receives a null identity.
        /// </summary>
        private void SendNewFolders(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData)
        {
            if (_session.Disposed) return;

            foreach (NotificationCreateObject notificationCreateObject in packet.ListNewFolders.Values)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Folder folder;
                // first check the cache when it's a remote update
                if (!packet.IsLocalUpdate)
                {
                    folder = _session.FolderCache.AddOrGetFolder(notificationCreateObject);
                    Logger.DoLog("TransactionComplete(): New Folder {0}, ID:{1} ", folder.FullPath, folder.OID);
                    // Notify Observers
                    if (_session.Disposed) return;
            
                    _session.ClientUpdateService.FireRemoteNewFolder(new RemoteFolderCreatedArgs(packet.SessionId, userIdentity, folder, folder.Identity));
                    
                    _session.SystemMonitor.ProcessCreateObject(packet.SessionId, folder.Identity,
                        notificationCreateObject.OID,
                        strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
                }
                else
                {
                    // in this case, it must be in the cache (it will be added in the proxy base class, so we need to ask there:
                    folder = _session.FolderCache.GetFolder(notificationCreateObject.OID, false);

                    // If we still did not find it in the FolderCache, create new folder:
                    if (folder == null)
                    {
                        folder = new Folder(_session, notificationCreateObject, true);
                        Logger.DoLog(Logger.LogLevel.Debug,
                                   "Did not find folder for local create in cache, created new instance without adding to the cache now:" +
                                   folder);
                    }
					//If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
					if (_session.Disposed) return;
                    _session.ClientUpdateService.FireFolderCreated(new FolderCreatedArgs(packet.SessionId, folder, folder.Identity));
                    _session.SystemMonitor.ProcessCreateObject(packet.SessionId, null, notificationCreateObject.OID, 
                        strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
                }
                bPacketHasData = true;
            }
        }

        /// <summary>
        /// Builds a new Identity from each notification instead of looking one up, and marks the
        /// packet as having data. It raises either the local or the remote created event. Both
        /// kinds are reported to the system monitor with that new identity.
        /// </summary>
        private void SendNewObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData)
        {
            foreach (NotificationCreateObject notificationCreateObjec in packet.ListNewObjects.Values)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Identity objectIdentity = new Identity(_session, notificationCreateObjec, packet.IsLocalUpdate);
                Logger.DoLog("SendNewObjects(): New Object {0}", objectIdentity);
                bPacketHasData = true;
                if (packet.IsLocalUpdate)
                {
                    _session.ClientUpdateService.FireObjectCreated(new ObjectCreatedArgs(packet.SessionId, objectIdentity));
                }
                else
                {
                    _session.ClientUpdateService.FireRemoteNewObject(new RemoteObjectCreated(packet.SessionId, userIdentity, objectIdentity));
                }

                _session.SystemMonitor.ProcessCreateObject(packet.SessionId, objectIdentity, notificationCreateObjec.OID,
                    strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
            }
        }

        /// <summary>
        /// Resolves each deleted OID to an identity. Local packets use the session's
        /// deleted-identity lookup; remote packets use the live identity and then the folder cache.
        /// An OID that resolves to nothing is logged and skipped without marking data. A cached
        /// object is flagged as deleted in both cases, but only remote packets remove the OID from
        /// the folder, object and identity caches.
        /// </summary>
        void SendDeletedObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData)
        {
            foreach (int nDeleteObject in packet.ListDeleteObjects)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Folder responseFolder = null;
                Identity responseIdentity;

                // responseFolder is set only on the remote path, so local deletions here always
                // raise the object-deleted event and never the folder one.
                if (packet.IsLocalUpdate)
                {
                    responseIdentity = _session.GetDeletedIdentityForNotification(nDeleteObject, true);
                }
                else
                {
                    responseIdentity =_session.GetIdentityNoRetry(nDeleteObject);
                    if (responseIdentity == null)
                    {
                        responseFolder = _session.FolderCache.GetFolder(nDeleteObject, false);
                        if (responseFolder != null)
                        {
                            responseIdentity = responseFolder.Identity;
                        }
                    }
                }
                if (responseIdentity == null)
                {
                    Logger.DoLog("SendDeletedObjects(): Deleted Object " + nDeleteObject + " was NOT found!");
                    continue;
                }
                Logger.DoLog("SendDeletedObjects(): Deleted Object " + responseIdentity);
                bPacketHasData = true;

                // the ObjectCache must be informed about the deleted object.
                ObjectBase obj = _session.ObjectCache.GetObject(nDeleteObject, true);
                if (obj != null)
                {
                    obj.SetDeleted();
                }
                // this will remove both the Name and the OID from the cache:
                if (!packet.IsLocalUpdate)
                {
                    _session.FolderCache.Remove(nDeleteObject);
                    _session.ObjectCache.RemoveServerObject(nDeleteObject);
                    _session.IdentityCache.Remove(nDeleteObject);
                }

                if (!packet.IsLocalUpdate)
                {
                    // For remote packets the event depends on whether the OID was found as a
                    // folder: a folder gets the folder-deleted event together with its identity.
                    if (responseFolder == null)
                    {
                        _session.ClientUpdateService.FireRemoteObjectDeleted(new RemoteObjectDeletedArgs(packet.SessionId, userIdentity, responseIdentity));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireRemoteDeleteFolder(new RemoteFolderDeletedArgs(packet.SessionId, userIdentity, responseFolder, responseFolder.Identity));
                    }
                }
                else
                {
                    if (responseFolder == null)
                    {
                        _session.ClientUpdateService.FireObjectDeleted(new ObjectDeletedArgs(responseIdentity, packet.SessionId));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireFolderDeleted(new FolderDeletedArgs(responseFolder, packet.SessionId, responseFolder.Identity));
                    }
                }

                // Called for every resolved deletion, local or remote.
                _session.SystemMonitor.ProcessDeleteObject(packet.SessionId, responseIdentity, strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);

            }
        }

        /// <summary>
        /// Same deletion handling as SendDeletedObjects, run first in ProcessPacket over
        /// ListDeleteObjectsFirst, but the lookups differ. Local packets try the deleted identity
        /// and then the deleted folder. Remote packets use only GetIdentityNoRetry with true, so
        /// responseFolder stays null there and remote entries always raise the remote
        /// object-deleted event.
        /// </summary>
        void SendFirstDeletedObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData)
        {
            foreach (int nDeleteObject in packet.ListDeleteObjectsFirst)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Folder responseFolder = null;
                Identity responseIdentity;

                if (packet.IsLocalUpdate)
                {
                    // first check if we have an identity for this OID in our cache.
                    responseIdentity = _session.GetDeletedIdentityForNotification(nDeleteObject, true);

                    // if we don't have one, check if we have a folder for this OID in our cache:
                    if (responseIdentity == null)
                    {
                        responseFolder = _session.GetDeletedFolderIdentityForNotification(nDeleteObject, true);
                        if (responseFolder != null)
                        {
                            responseIdentity = responseFolder.Identity;
                        }
                    }
                }
                else
                {
                    // we might still have a chance that this is a transaction from another client and it was already
                    // processed at this client, in this case it would already be removed from cache. fallback method:
                    responseIdentity = _session.GetIdentityNoRetry(nDeleteObject, true);
                }

                // An unresolved OID is only logged here: no data flag is set and no event is
                // raised.
                if (responseIdentity == null)
                {
                    Logger.DoLog("SendFirstDeletedObjects(): Deleted Object " + nDeleteObject + " was NOT found!");
                }
                else
                {
                    Logger.DoLog("SendFirstDeletedObjects(): Deleted Object " + responseIdentity);
                    bPacketHasData = true;

                    // the ObjectCache must be informed about the deleted object.
                    ObjectBase obj = _session.ObjectCache.GetObject(nDeleteObject, true);
                    if (obj != null)
                    {
                        obj.SetDeleted();
                    }
                    // this will remove both the Name and the OID from the cache:
                    if (!packet.IsLocalUpdate)
                    {
                        _session.FolderCache.Remove(nDeleteObject);
                        _session.ObjectCache.RemoveServerObject(nDeleteObject);
                        _session.IdentityCache.Remove(nDeleteObject);
                    }
                    if (!packet.IsLocalUpdate)
                    {
                        if (responseFolder != null)
                        {
                            _session.ClientUpdateService.FireRemoteDeleteFolder(new RemoteFolderDeletedArgs(packet.SessionId, userIdentity, responseFolder, responseFolder.Identity));
                        }
                        else 
                        {
                            _session.ClientUpdateService.FireRemoteObjectDeleted(new RemoteObjectDeletedArgs(packet.SessionId, userIdentity, responseIdentity));
                        }
                    }
                    else
                    {
                        if (responseFolder != null)
                        {
                            _session.ClientUpdateService.FireFolderDeleted(new FolderDeletedArgs(responseFolder, packet.SessionId, responseFolder.Identity));
                        }
                        else 
                        {
                            _session.ClientUpdateService.FireObjectDeleted(new ObjectDeletedArgs(responseIdentity, packet.SessionId));
                        }
                    }

                    _session.SystemMonitor.ProcessDeleteObject(packet.SessionId, responseIdentity, strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
                }
            }
        }

        /// <summary>
        /// Handles the deleted sub-objects in ListDeleteSubObjectsNew. The owning server object is
        /// looked up in the object cache and then in the folder cache, which marks it as a folder.
        /// For remote packets the sub-object is flagged as deleted and its parent is told; local
        /// packets leave the in-memory objects alone. Both kinds then apply remodeled deletes and
        /// raise an updated event for the owner. Subscriptions and the monitor run for every entry
        /// that is not skipped, even when the owner is not loaded.
        /// </summary>
        void SendDeletedSubObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData, List<UpdateEventArgs> listOfArgs, List<Folder> listFolderSecurityUpdated)
        {
            foreach (KeyValuePair<int, NotificationDeleteSubObject> kvp in packet.ListDeleteSubObjectsNew)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                int nServerId = kvp.Value.ServerId;
                AssociationId aid = (AssociationId)kvp.Value.AID_Int;
                int oid = kvp.Value.OID;
                ObjectType ot = (ObjectType)kvp.Value.ObjectType_Int;
                bool bIsFolder = false;

                // update the Identity for the object which might be an identity:
                var objIdentity = _session.IdentityCache.GetIdentity(nServerId, false);
                if (objIdentity != null)
                    objIdentity.UpdateTimeStamps(kvp.Value.LastUpdated, kvp.Value.ObjectCreated, kvp.Value.Version);

                NamedObjectBase cacheObject = _session.ObjectCache.GetServerObject(nServerId);
                if (cacheObject == null)
                {
                    cacheObject = _session.FolderCache.GetFolder(nServerId, false);
                    if (cacheObject != null) bIsFolder = true;
                }
                IObject deletedSubObject = null;
                if (cacheObject != null)
                {
                    bPacketHasData = true;
                    // The sub-object is searched only for supported association ids. For
                    // unsupported ones deletedSubObject stays null, and on a remote packet that
                    // makes the entry skip everything below.
                    if (SupportedIds.IsSupported(aid) == true)
                    {
                        // Tries the remodeled lookup by OID and association first, then a plain
                        // search by OID.
                        deletedSubObject = cacheObject.InternalFindSubObjectIncludingRemodeled(oid,aid) ?? cacheObject.InternalFindSubObject((int)oid);
                        if(deletedSubObject == null)
                        {
                            Logger.DoLog("SendDeletedSubObjects(): Object not found!!!");
                        }
                        else
                        {
                            // A notification without an object type takes the type of the found
                            // sub-object, so subscriptions and the monitor receive a real type.
                            if (ot == ObjectType.Null)
                                ot = deletedSubObject.ObjectType;
                        }
                    }
                }

                Logger.DoLog(
                    "SendDeletedSubObjects(): Delete Sub object ID {0}, AID: {1}, Server ID: {2}, ObjectType: {3}", oid,
                    aid, nServerId, ot);
                if (cacheObject != null)
                {
                    IObject deleteSubObjectParent = null;
                    if (!packet.IsLocalUpdate)
                    {
                        // On a remote packet, an unknown sub-object skips the remodeled deletes,
                        // events, subscriptions and monitor for this entry. A local packet carries
                        // on with a null parent.
                        if (deletedSubObject == null)
                        {
                            Logger.DoLog(
                                "*** Could not find deleted sub-object with OID {0} and AID {2} in server object {1} . This might be ok if the server object was just reloaded before and is already up-to-date",
                                oid, cacheObject.ParameterizedPath, aid);
                            continue;
                        }
                        // A sub-object that is not an ObjectBase is not flagged, but its parent is
                        // still told below.
                        ObjectBase deletedSubObjectBase = deletedSubObject as ObjectBase;
                        deletedSubObjectBase?.SetDeleted();

                        // When the parent is a dictionary or list, the delete goes to that
                        // collection's owner, because only ObjectBase instances process it.
                        deleteSubObjectParent = deletedSubObject.Parent;
                        if (deleteSubObjectParent != null)
                        {
                            ObjectBase deleteSubObjectBase = deleteSubObjectParent as ObjectBase;
                            if (deleteSubObjectBase != null)
                            {
                                deleteSubObjectBase.ProcessDeleteSubObjectNotification(oid);
                            }
                            else if (deleteSubObjectParent is IDictionary || deleteSubObjectParent is IList)
                            {
                                ((ObjectBase)deleteSubObjectParent.Parent).ProcessDeleteSubObjectNotification(oid);
                            }
                        }
                        else
                        {
                            Logger.DoLog(Logger.LogLevel.Debug,
                                    "*** Could not find parent object of deleted sub-object with OID {0}", deletedSubObject.OID);
                        }
                    }
                    // OK this may sound a bit queer but not all DELETED sub objects are also REMODELED.
                    // and we only want to notify other clients with the NEW remodled object that there was a remodel,
                    // if we actually find the deleted object, we process it!
                    ProcessPossibleRemodeledDeleteSubObjects(cacheObject,deleteSubObjectParent, kvp.Value);

                    if (!packet.IsLocalUpdate)
                    {
                        _session.ClientUpdateService.FireRemoteUpdateObject(
                            new RemoteObjectUpdatedArgs(packet.SessionId, userIdentity, cacheObject.Identity, false));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireObjectUpdated(new ObjectUpdatedArgs(cacheObject.Identity, packet.SessionId));
                        _session.ClientUpdateService.FireObjectUpdatedFast(new ObjectUpdatedFastArgs(packet.SessionId, cacheObject.Identity));
                    }
                }

                // bIsFolder is true only when the owner came from the folder cache, so the cast to
                // Folder holds. Contains keeps each folder in the list once.
                if(bIsFolder && aid == AssociationId.Folder_m_spSecurityInfo)
                {
                    if(listFolderSecurityUpdated.Contains((Folder) cacheObject) == false)
                        listFolderSecurityUpdated.Add((Folder)cacheObject);
                }

                // Runs even when the owner is not loaded. It passes the object type, which may
                // have been taken from the found sub-object, and the remodeled entries.
                _session.SubscriptionService.ProcessDeleteSubscriptions(nServerId, oid, aid, ot, packet.IsLocalUpdate,
                                                                       listOfArgs, kvp.Value.RemodeledNotificationDeleteSubObjects);

                _session.SystemMonitor.ProcessDeleteSubObject(packet.SessionId, nServerId, oid, strUserIdentityName, packet.ComputerName, packet.UserName, aid, packet.IsLocalUpdate, ot, kvp.Value.RemodeledNotificationDeleteSubObjects);
            }
        }

        /// <summary>
        /// Handles created sub-objects. An update embedded in a creation is appended to
        /// ListUpdateObjects, so SendUpdateObjects, which runs later, applies it. Remote packets
        /// with a supported type and association pass the creation to the parent object. Both kinds
        /// then apply remodeled creations, raise an updated event for the owner and record folder
        /// security changes. Subscriptions and the monitor run even when the owner is not loaded.
        /// </summary>
        void SendNewSubObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData, List<UpdateEventArgs> listOfArgs, List<Folder> listFolderSecurityUpdated)
        {
            foreach(KeyValuePair<int, NotificationCreateSubObject> kvp in packet.ListNewSubObjects)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                if (kvp.Value.NotificationUpdate != null)
                {
                    // The packet is changed in place. The loop runs over ListNewSubObjects, so
                    // adding to ListUpdateObjects does not disturb it.
                    packet.ListUpdateObjects.Add(kvp.Value.NotificationUpdate);
                }

                NotificationCreateSubObject notifyCreateSubObj = kvp.Value;
                bool bIsFolder = false;

                AssociationId aid = (AssociationId)kvp.Value.AID_Int;
                Logger.DoLog("SendNewSubObjects(): New Sub-object {0}, AID:{1}", notifyCreateSubObj, aid);
                NamedObjectBase server = _session.ObjectCache.GetServerObject(notifyCreateSubObj.ServerId);
                var identity = _session.IdentityCache.GetIdentity(notifyCreateSubObj.ServerId, false);

                if (identity != null)
                {
                    identity.UpdateTimeStamps(notifyCreateSubObj.LastUpdated, notifyCreateSubObj.ObjectCreated, notifyCreateSubObj.Version);
                    // The identity cache holds no folders, so a cached identity is never a folder
                    // and the folder cache is checked only when the identity is not cached.
                    bIsFolder = identity.ObjectServerType == ObjectServerType.Folder;
                }
                else if (server == null)
                {
                    // Reached only when no identity is cached and the object cache has no entry
                    // either.
                    server = _session.FolderCache.GetFolder(notifyCreateSubObj.ServerId, false);
                    if (server != null) bIsFolder = true;
                }
                if (server != null)
                {
                    IObject subObject = null;
                    if (server.OID == notifyCreateSubObj.ParentId) // in some cases, a list object can be newly created as a sub-object:
                    {
                        subObject = server;
                    }
                    // Any loaded owner marks data, whether or not the creation is applied to an
                    // object below.
                    bPacketHasData = true;
                    if (!packet.IsLocalUpdate)
                    {
                        // Both the object type and the association id must be supported; otherwise
                        // the creation is not applied to any object here.
                        if (SupportedIds.IsSupported((ObjectType)notifyCreateSubObj.ObjectType_Int)
                            && SupportedIds.IsSupported((AssociationId)notifyCreateSubObj.AID_Int))
                        {
                            if (subObject == null)
                            {
                                // Remodeled creations search for the parent among remodeled
                                // sub-objects, other creations among plain sub-objects, both by
                                // ParentId.
                                subObject = notifyCreateSubObj.Remodeled
                                                ? server.InternalFindRemodeledSubObject(notifyCreateSubObj.ParentId)
                                                : server.InternalFindSubObject(notifyCreateSubObj.ParentId);

                                if (subObject == null)
                                {
                                    Logger.DoLog("SendNewSubObjects(): Object not found!!!");
                                }
                            }
                            // The found parent must be an ObjectBase, because it is cast directly.
                            if (subObject != null){
                                ((ObjectBase)subObject).ProcessCreateNotification(notifyCreateSubObj);
                            } else {
                                Logger.DoLog(Logger.LogLevel.Debug,
                                    "*** Could not find parent object with OID {1} of newly created sub-object {2} with OID {0} in server object {3}",
                                    notifyCreateSubObj.OID, notifyCreateSubObj.ParentId,(ObjectType)notifyCreateSubObj.ObjectType_Int, server.ParameterizedPath);
                            }
                        }
                    }

                    // Receives subObject as the parent hint. On a local packet the hint is set
                    // only when the parent is the owner itself; otherwise the helper finds parents
                    // by id.
                    ProcessPossibleRemodeledCreateSubObjects(kvp.Value, server, subObject);

                    if (!packet.IsLocalUpdate)
                    {
                        // OK for some object types, the refresh in the client must be done entirely since we never know which sub-object was changed/deleted:
                        _session.ClientUpdateService.FireRemoteUpdateObject(
                            new RemoteObjectUpdatedArgs(packet.SessionId, userIdentity, server.Identity, false));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireObjectUpdated(new ObjectUpdatedArgs(server.Identity, packet.SessionId));
                        _session.ClientUpdateService.FireObjectUpdatedFast(new ObjectUpdatedFastArgs(packet.SessionId, server.Identity));
                    }
                    if (bIsFolder && aid == AssociationId.Folder_m_spSecurityInfo)
                    {
                        if (listFolderSecurityUpdated.Contains((Folder) server) == false)
                            listFolderSecurityUpdated.Add((Folder) server);
                    }
                }
                _session.SubscriptionService.ProcessCreateSubObjectSubscriptions(kvp.Value, packet.IsLocalUpdate, listOfArgs);
                _session.SystemMonitor.ProcessCreateSubObject(packet.SessionId, notifyCreateSubObj, strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
            }
        }

        /// <summary>
        /// Handles swaps of two sub-objects, OID and OID2. With the owner loaded, the first
        /// sub-object is searched. For remote packets, its list parent swaps the entries through
        /// its non-public ProcessSwapNotification, found by reflection. Remodeled swaps and the
        /// owner's updated event follow for both kinds. Subscriptions and the monitor run for every
        /// entry, with the association and type possibly taken from the found object.
        /// </summary>
        void SendSwappedSubObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData, List<UpdateEventArgs> listOfArgs)
        {
            foreach (NotificationSwapSubObject notificationSwapSubObject in packet.ListSwappedSubObjects)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Logger.DoLog("SendSwappedSubObjects(): Swapping Sub-object with OID {0} with other one with OId {1} and AID {2}", notificationSwapSubObject.OID, notificationSwapSubObject.OID2, (AssociationId)notificationSwapSubObject.AID_Int);
                AssociationId AID = (AssociationId)notificationSwapSubObject.AID_Int;
                ObjectType objectType = (ObjectType)notificationSwapSubObject.ObjectType_Int;
                NamedObjectBase server = _session.ObjectCache.GetServerObject(notificationSwapSubObject.ServerId);
                IObject object2Swap = null;

                var identity = _session.IdentityCache.GetIdentity(notificationSwapSubObject.ServerId, false);
                if (identity != null)
                    identity.UpdateTimeStamps(notificationSwapSubObject.LastUpdated, notificationSwapSubObject.ObjectCreated, notificationSwapSubObject.Version);

                if (server != null)
                {
                    object2Swap = server.InternalFindSubObject(notificationSwapSubObject.OID);
                    
                    if (object2Swap == null)
                    {
                        Logger.DoLog("SendSwappedSubObjects(): Object not found!!!");
                    }

                    // The packet counts as data only for supported object types. The association
                    // and type replacement below is limited to those types too.
                    if (SupportedIds.IsSupported((ObjectType)notificationSwapSubObject.ObjectType_Int))
                    {
                        bPacketHasData = true;
                        // stupid thing to fix really bad programming by triggers in the server for SyringeBarrelFolders :(
                        if (((int)AID == 0) && (object2Swap != null))
                            {
                            objectType = object2Swap.ObjectType;
                            AID = object2Swap.AssociationId;
                        }
                    }
                }

                if (server != null)
                {
                    if (!packet.IsLocalUpdate)
                    {
                        if (object2Swap != null)
                        {
                            IObject parent = object2Swap.Parent;
                            if (parent is IList)
                            {
                                // GetMethod returns null when the list type has no such non-public
                                // instance method; nothing is swapped then. Parents that are not
                                // lists are not called at all.
                                MethodInfo methodInfo = object2Swap.Parent.GetType().GetMethod("ProcessSwapNotification", BindingFlags.NonPublic | BindingFlags.Instance);
                                if (methodInfo != null)
                                    methodInfo.Invoke(object2Swap.Parent, new object[] {notificationSwapSubObject});
                            }
                        }
                        else
                        {
                            Logger.DoLog(Logger.LogLevel.Debug,
                                "*** Could not find swapped object {1} with OID {0}", notificationSwapSubObject.OID, (ObjectType)notificationSwapSubObject.ObjectType_Int);
                        }
                    }

                    // Runs for local and remote packets alike. It does nothing when object2Swap is
                    // null.
                    ProcessPossibleRemodeledSwaps(notificationSwapSubObject, object2Swap);

                    // The owner gets an updated event for every swap while it is loaded, even if
                    // the swapped object was not found.
                    if (!packet.IsLocalUpdate)
                    {
                        _session.ClientUpdateService.FireRemoteUpdateObject(new RemoteObjectUpdatedArgs(packet.SessionId, userIdentity, server.Identity, false));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireObjectUpdated(new ObjectUpdatedArgs(server.Identity, packet.SessionId));
                        _session.ClientUpdateService.FireObjectUpdatedFast(new ObjectUpdatedFastArgs(packet.SessionId, server.Identity));
                    }
                }

                _session.SubscriptionService.ProcessSwapSubscriptions(notificationSwapSubObject, AID, objectType,
                                                                     packet.IsLocalUpdate, listOfArgs, notificationSwapSubObject.RemodeledNotificationSwapSubObjects);

                _session.SystemMonitor.ProcessSwapObject(packet.SessionId, notificationSwapSubObject.ServerId, notificationSwapSubObject.OID, notificationSwapSubObject.OID2, objectType, strUserIdentityName, packet.ComputerName, packet.UserName, AID, packet.IsLocalUpdate, notificationSwapSubObject.RemodeledNotificationSwapSubObjects);
            }
        }

        /// <summary>
        /// Handles moves of a sub-object to a new index, KeyTo, in the same way as
        /// SendSwappedSubObjects. For remote packets, the list parent's non-public
        /// ProcessMoveNotification is invoked, and its return value overwrites KeyTo on the
        /// notification. The monitor later records that returned index instead of the one that was
        /// sent.
        /// </summary>
        void SendMovedSubObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData, List<UpdateEventArgs> listOfArgs)
        {
            foreach (NotificationMoveSubObject notificationMoveSubObject in packet.ListMovedSubObjects)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Logger.DoLog("SendMovedSubObjects(): Moving Sub-object with OID {0} , AID {2} to index {1}", notificationMoveSubObject.OID, notificationMoveSubObject.KeyTo, (AssociationId)notificationMoveSubObject.AID_Int);
                NamedObjectBase server = _session.ObjectCache.GetServerObject(notificationMoveSubObject.ServerId);
                AssociationId AID = (AssociationId)notificationMoveSubObject.AID_Int;
                ObjectType objectType = (ObjectType)notificationMoveSubObject.ObjectType_Int;
                IObject object2Move = null;
                // Read once so that the same remodeled entries reach both the subscriptions and
                // the monitor.
                List<RemodeledNotificationMoveSubObject> listRemodeledMovedSubObjects =
                    notificationMoveSubObject.RemodeledNotificationMoveSubObjects;

                var identity = _session.IdentityCache.GetIdentity(notificationMoveSubObject.ServerId, false);
                if (identity != null)
                    identity.UpdateTimeStamps(notificationMoveSubObject.LastUpdated, notificationMoveSubObject.ObjectCreated, notificationMoveSubObject.Version);

                if (server != null)
                {
                    object2Move = server.InternalFindSubObject(notificationMoveSubObject.OID);
                    if (object2Move == null)
                    {
                        Logger.DoLog("SendMovedSubObjects(): Object not found!!!");
                    }

                    if (SupportedIds.IsSupported((ObjectType)notificationMoveSubObject.ObjectType_Int))
                    {
                        bPacketHasData = true;
                        // stupid thing to fix really bad programming by triggers in the server for SyringeBarrelFolders :(
                        if (((int)AID == 0) && (object2Move != null))
                        {
                            objectType = object2Move.ObjectType;
                            AID = object2Move.AssociationId;
                        }
                    }
                }

                if (server != null)
                {
                    if (!packet.IsLocalUpdate)
                    {
                        if (object2Move != null)
                        {
                            IObject parent = object2Move.Parent;
                            if (parent is IList)
                            {
                                MethodInfo methodInfo = object2Move.Parent.GetType().GetMethod("ProcessMoveNotification", BindingFlags.NonPublic | BindingFlags.Instance);
                                // The result is cast to int, so the method has to return an int.
                                // The overwrite happens only for remote packets whose moved object
                                // has a list parent.
                                if (methodInfo != null)
                                    notificationMoveSubObject.KeyTo =
                                        (int)methodInfo.Invoke(object2Move.Parent,
                                                               new object[] {notificationMoveSubObject});
                            }
                        }
                        else
                        {
                            Logger.DoLog(Logger.LogLevel.Debug,
                                            "*** Could not find moved object {1} with OID {0}",
                                            notificationMoveSubObject.OID, notificationMoveSubObject.ObjectType_Int);
                        }
                    }

                    // Passes the moved object; the helper then looks up its parent, so remodeled
                    // moves apply when the moved object sits in a list.
                    ProcessPossibleRemodeledMoves(notificationMoveSubObject, object2Move);

                    if (!packet.IsLocalUpdate)
                    {
                        _session.ClientUpdateService.FireRemoteUpdateObject(new RemoteObjectUpdatedArgs(packet.SessionId, userIdentity, server.Identity, false));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireObjectUpdated(new ObjectUpdatedArgs(server.Identity, packet.SessionId));
                        _session.ClientUpdateService.FireObjectUpdatedFast(new ObjectUpdatedFastArgs(packet.SessionId, server.Identity));
                    }
                }

                _session.SubscriptionService.ProcessMoveSubscriptions(notificationMoveSubObject, AID, objectType,
                                                                     packet.IsLocalUpdate, listOfArgs, listRemodeledMovedSubObjects);
                _session.SystemMonitor.ProcessMoveObject(packet.SessionId, notificationMoveSubObject.ServerId, notificationMoveSubObject.OID, notificationMoveSubObject.KeyTo, objectType, strUserIdentityName, packet.ComputerName, packet.UserName, AID, packet.IsLocalUpdate, listRemodeledMovedSubObjects);
            }
        }

        /// <summary>
        /// Applies the updates in ListUpdateObjectReferences before SendUpdateObjects runs. An
        /// update is applied only when the packet is remote, the update is not linked and its types
        /// pass both support checks. Its target is the owner itself or a sub-object found by OID,
        /// and the target must match the notified type exactly. An exception while applying is
        /// logged and marks the update as failed instead of ending the packet.
        /// </summary>
        void SendUpdateObjectReferences(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData, List<UpdateEventArgs> listOfArgs)
        {
            foreach (NotificationUpdate notificationUpdateObject in packet.ListUpdateObjectReferences)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Logger.DoLog("SendUpdateObjectReferences(): Update Object {0}", notificationUpdateObject);
                // Stays true unless applying throws, so an update that is skipped, or whose owner
                // is not loaded, is still marked as processed.
                bool bSuccess = true;
                NamedObjectBase server = _session.ObjectCache.GetServerObject(notificationUpdateObject.ServerId);

                var identity = _session.IdentityCache.GetIdentity(notificationUpdateObject.ServerId, false);
                identity?.UpdateTimeStamps(notificationUpdateObject.LastUpdated, notificationUpdateObject.ObjectCreated, notificationUpdateObject.ServerVersion);
                
                if (server != null)
                {
                    if (!packet.IsLocalUpdate && !notificationUpdateObject.Linked)
                    {
                            if (SupportedIds.IsSupported((ObjectType) notificationUpdateObject.ObjectType_Int) &&
                                IsSupported(server.ObjectType, (ObjectType) notificationUpdateObject.ObjectType_Int))
                        {
                            bPacketHasData = true;
                            object obj;
                            // An update that names the owner's own OID applies to the owner
                            // itself.
                            if (server.OID == notificationUpdateObject.OID)
                            {
                                obj = server;
                            }
                            else
                            {
                                obj = server.InternalFindSubObject(notificationUpdateObject.OID);
                                if (obj == null)
                                    Logger.DoLog("SendUpdateObjectReferences(): Object not found !!!");
                            }

                            if (obj != null)
                            {
                                try
                                {
                                    ObjectBase objBase = (ObjectBase) obj;
                                    // Only an exact type match is applied; a mismatch is logged at
                                    // debug level and skipped.
                                    if (objBase.ObjectType == (ObjectType) notificationUpdateObject.ObjectType_Int)
                                    {
                                        objBase.ProcessUpdateNotification(notificationUpdateObject);
                                    }
                                    else
                                    {
                                        Logger.DoLog(Logger.LogLevel.Debug,
                                            "SendUpdateObjectReferences(): Skipping unknown object type!");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    Logger.DoLog(Logger.LogLevel.Exception,
                                        "SendUpdateObjectReferences() got exception: " + ex);

                                    bSuccess = false;
                                }
                            }
                            else
                            {
                                Logger.DoLog(Logger.LogLevel.Debug,
                                    "*** Could not find updated sub-object {2} with OID {0} in server object {1}",
                                    notificationUpdateObject.OID, server.ParameterizedPath,
                                    notificationUpdateObject.ObjectType_Int);
                            }
                        }
                        else
                        {
                            Logger.DoLog("SendUpdateObjects(): Skipping unsupported object!");
                        }
                    }
                    else
                    {
                        
                        Logger.DoLog(
                            notificationUpdateObject.Linked ? "SendUpdateObjects(): Skipping linked object!" : "SendUpdateObjects(): Skipping local update!");
                    
                    }

                    // Remote packets always raise the remote event. Local packets raise the local
                    // events only when bSuccess holds.
                    if (!packet.IsLocalUpdate)
                    {
                        _session.ClientUpdateService.FireRemoteUpdateObject(
                            new RemoteObjectUpdatedArgs(packet.SessionId, userIdentity, server.Identity, false));
                    }
                    else if (bSuccess)
                    {
                        _session.ClientUpdateService.FireObjectUpdated(new ObjectUpdatedArgs(server.Identity, packet.SessionId));
                        _session.ClientUpdateService.FireObjectUpdatedFast(new ObjectUpdatedFastArgs(packet.SessionId, server.Identity));
                    }
                    
                }
                else {
                    Logger.DoLog("SendUpdateObjects(): Server with OID: '{0}' not loaded, skipping update!",
                                 notificationUpdateObject.ServerId);
                }

                // Subscriptions and the monitor see every entry, whatever happened above.
                _session.SubscriptionService.ProcessUpdateSubscriptions(notificationUpdateObject, packet.IsLocalUpdate,
                                                                      listOfArgs);

                _session.SystemMonitor.ProcessUpdateObject(packet.SessionId, notificationUpdateObject, strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
                // Example: a reference update that equals the entry at index 3 of
                // ListUpdateObjects also sets that entry's Processed flag when it is a different
                // instance. When both are the same instance, this assignment already covers it.
                // IndexOf matches by the type's equality, and -1 means no match. SendUpdateObjects
                // then skips the marked entry.
                notificationUpdateObject.Processed = bSuccess;
                int nIndex = packet.ListUpdateObjects.IndexOf(notificationUpdateObject);
                if (nIndex != -1)
                {
                    NotificationUpdate realUpate = packet.ListUpdateObjects[nIndex];
                    if (realUpate != notificationUpdateObject)
                        realUpate.Processed = notificationUpdateObject.Processed;
                }
            }
        }

        /// <summary>
        /// Applies the remaining updates in ListUpdateObjects, including those appended by
        /// SendNewSubObjects. Remote, non-linked, supported updates change the cached owner or
        /// sub-object. Local and linked updates apply only their remodeled parts. Every update
        /// whose owner is loaded then raises an updated event, and subscriptions and the monitor
        /// see every update that was not skipped.
        /// </summary>
        void SendUpdateObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData, List<UpdateEventArgs> listOfArgs)
        {
            foreach (NotificationUpdate notificationUpdateObject in packet.ListUpdateObjects)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Logger.DoLog("SendUpdateObjects(): Update Object {0}", notificationUpdateObject);
                // Entries already handled by SendUpdateObjectReferences are skipped completely,
                // including subscriptions and the monitor.
                if (notificationUpdateObject.Processed)
                {
                    Logger.DoLog("SendUpdateObjects(): SKIPPING Update Object {0} since it was already processed",
                                 notificationUpdateObject);
                    continue;
                }
                var identity = _session.IdentityCache.GetIdentity(notificationUpdateObject.ServerId, false);
                identity?.UpdateTimeStamps(notificationUpdateObject.LastUpdated, notificationUpdateObject.ObjectCreated, notificationUpdateObject.ServerVersion);

                NamedObjectBase server = _session.ObjectCache.GetServerObject(notificationUpdateObject.ServerId);
                if (server != null)
                {
                    if (!packet.IsLocalUpdate && !notificationUpdateObject.Linked)
                    {
                        if (SupportedIds.IsSupported((ObjectType)notificationUpdateObject.ObjectType_Int) && IsSupported(server.ObjectType, (ObjectType)notificationUpdateObject.ObjectType_Int))
                        {
                            bPacketHasData = true;
                            IObject updateObject;
                            ObjectBase objectBase;

                            // Values of these four property ids arrive as Base64 text and are
                            // replaced in place by a MemoryStream before the update is applied. An
                            // empty value becomes null.
                            foreach (NotificationUpdatePacket updatePacket in notificationUpdateObject.Packets)
                            {
                                if (updatePacket.PropertyId_Int == 843
                                    ||
                                    updatePacket.PropertyId_Int == 17
                                    ||
                                    updatePacket.PropertyId_Int == 122
                                    ||
                                    updatePacket.PropertyId_Int == 945)
                                {
                                    updatePacket.NewValue = ConvertStringToStream((string) updatePacket.NewValue);    
                                }
                            }

                            // GetUpdateObject returns the owner, a sub-object of exactly the
                            // notified type, or null.
                            updateObject = GetUpdateObject(notificationUpdateObject.OID, notificationUpdateObject.ObjectType_Int, server);
                            objectBase = updateObject as ObjectBase;
                            if (objectBase != null)
                            {
                                ObjectBase dynUpdateObject = objectBase;
                                if (dynUpdateObject.ObjectType == (ObjectType) notificationUpdateObject.ObjectType_Int)
                                {
                                    dynUpdateObject.ProcessUpdateNotification(notificationUpdateObject);
                                }
                                else
                                { 
                                    if (dynUpdateObject.Parent is IDictionary)
                                    {
                                        // A target with a different type and a dictionary or list
                                        // parent is handed to that collection's non-public
                                        // ProcessUpdateNotification through reflection. If the
                                        // collection has no such method, nothing is called.
                                        MethodInfo methodInfo =
                                            dynUpdateObject.Parent.GetType().GetMethod(
                                                "ProcessUpdateNotification", BindingFlags.NonPublic | BindingFlags.Instance);
                                        methodInfo?.Invoke(dynUpdateObject.Parent, new object[] { notificationUpdateObject });
                                    }
                                    else if (dynUpdateObject.Parent is IList)
                                    {
                                        MethodInfo methodInfo =
                                            dynUpdateObject.Parent.GetType().GetMethod(
                                                "ProcessUpdateNotification", BindingFlags.NonPublic | BindingFlags.Instance);
                                        methodInfo?.Invoke(dynUpdateObject.Parent, new object[] { notificationUpdateObject });
                                    }
                                    else
                                    {
                                        Logger.DoLog(Logger.LogLevel.Debug,
                                            "SendUpdateObjects(): Skipping unknown object type!");
                                    }
                                }
                            }
                            else
                            {
                                Logger.DoLog(Logger.LogLevel.Debug,
                                            "*** Could not find updated sub-object {2} with OID {0} in server object {1}",
                                            notificationUpdateObject.OID, server.ParameterizedPath, (ObjectType)notificationUpdateObject.ObjectType_Int);
                            
                            }
                        }
                        else
                        {
                            Logger.DoLog("SendUpdateObjects(): Skipping unsupported object!");
                        }
                    }
                    else
                    {
                        Logger.DoLog(notificationUpdateObject.Linked ? "SendUpdateObjects(): Skipping linked object but checking for remodeled packets!" : "SendUpdateObjects(): Skipping local update but checking for remodeled packets!");
                        // This helper also converts the Base64 values of the same property ids
                        // before applying the remodeled parts.
                        ProcessPossibleRemodeledUpdates(notificationUpdateObject,server);
                    }

                    // Both kinds raise events for every entry whose owner is loaded, whichever
                    // branch ran above.
                    if (!packet.IsLocalUpdate)
                    {
                        _session.ClientUpdateService.FireRemoteUpdateObject(new RemoteObjectUpdatedArgs(packet.SessionId, userIdentity, server.Identity, false));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireObjectUpdated(new ObjectUpdatedArgs(server.Identity, packet.SessionId));
                        _session.ClientUpdateService.FireObjectUpdatedFast(new ObjectUpdatedFastArgs(packet.SessionId, server.Identity));
                    }
                }
                else {
                    Logger.DoLog("SendUpdateObjects(): Server with OID: '{0}' not loaded, skipping update!", notificationUpdateObject.ServerId);
                }

                _session.SubscriptionService.ProcessUpdateSubscriptions(notificationUpdateObject, packet.IsLocalUpdate,
                                                                      listOfArgs);
                _session.SystemMonitor.ProcessUpdateObject(packet.SessionId, notificationUpdateObject, strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
            }

            Logger.DoLog("Finished SendUpdateObjects()");
        }

        /// <summary>
        /// Passes every entry in ListUpdateObjects to the subscription service for version numbers,
        /// including entries marked as processed. There is no disposed check here.
        /// </summary>
        void UpdateVersionNumbers(NotificationUserPacket packet, List<UpdateEventArgs> listOfArgs)
        {
            foreach (NotificationUpdate notificationUpdateObject in packet.ListUpdateObjects)
            {
                Logger.DoLog("UpdateVersionNumbers(): Update Object {0}", notificationUpdateObject);
                _session.SubscriptionService.ProcessVersionNumberUpdates(notificationUpdateObject, packet.IsLocalUpdate, listOfArgs);
            }
        }

        /// <summary>
        /// Returns the owner when both OID and type match. Otherwise, when remodeled is set, a
        /// remodeled sub-object with that OID is taken without a type check. Failing that, a plain
        /// sub-object is taken only if its type matches. Example: OID 12 names a sub-object of
        /// another type, so the search result is dropped, logged and null is returned.
        /// </summary>
        static IObject GetUpdateObject(int nOid, int objectType, NamedObjectBase server, bool remodeled = false)
        {
            IObject updateObject = null;
            if (server.OID == nOid && (int)server.ObjectType == objectType)
            {
                updateObject = server;
            }
            else
            {
                if (remodeled)
                {
                    updateObject = server.InternalFindRemodeledSubObject(nOid);
                }
                if (updateObject == null)
                {
                    updateObject = server.InternalFindSubObject(nOid);
                    if (updateObject != null && (int)updateObject.ObjectType != objectType)
                        updateObject = null;
                }
                if (updateObject == null)
                    Logger.DoLog("SendUpdateObjects({0}, {1}): Object with type {2} not found: !!!", nOid, server.FullTypePath, (ObjectType)objectType);
            }
            return updateObject;
        }

        /// <summary>
        /// Handles identity changes. The identity is found live or among deleted identities, and
        /// unknown ones are ignored entirely. Remote packets apply the notification, raise a remote
        /// updated event, and then raise one more event chosen by OperationType_Int. Local packets
        /// leave the identity alone and raise the local counterparts. Values other than 1, 2, 3 and
        /// 9 raise no extra event.
        /// </summary>
        void SendIdentityObjects(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData)
        {
            foreach (NotificationUpdateIdentity notificationUpdateIdentity in packet.ListUpdateIdentities)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Logger.DoLog("SendIdentityObjects(): Update: {0}", notificationUpdateIdentity);
                Identity identity = _session.GetIdentityNoRetry(notificationUpdateIdentity.OID);
			
                if (identity == null)
                {
                    identity = _session.GetDeletedIdentityForNotification(notificationUpdateIdentity.OID, false);
                    if (identity != null)
                        Logger.DoLog("SendIdentityObjects(): Found deleted Identity: {0}", identity);
                }
                if (identity != null)
                {
                    bPacketHasData = true;

                    // The old name is taken before any change so that the rename events and the
                    // monitor can report it.
                    string sOldName = identity.Name;
                    string sOldPath = identity.Folder.FullPath;  // get it beforehand as it might change with a move operation
                    if (!packet.IsLocalUpdate)
                    {
                        identity.ProcessUpdateNotification(notificationUpdateIdentity);
                    }

                    if (!packet.IsLocalUpdate)
                    {
                        // when we receive events from a remote PC,the object is already updated, so no need to look for it in the datatree and update it ..
                        _session.ClientUpdateService.FireRemoteUpdateObject(new RemoteObjectUpdatedArgs(packet.SessionId, userIdentity, identity, true));

                        // 1 raises alias deleted, 2 a name change or alias rename, 3 alias moved
                        // and 9 user text changed.
                        switch (notificationUpdateIdentity.OperationType_Int)
                        {
                            case 1:
                                _session.ClientUpdateService.FireRemoteAliasDeleted(
                                    new RemoteAliasDeletedArgs(packet.SessionId, userIdentity,
                                                               notificationUpdateIdentity.AliasID, identity.FolderType, identity));
                                break;
                            case 2:
                                // A rename counts as a name change when the default entry was
                                // renamed or the identity has no aliases. Otherwise the alias with
                                // AliasID is looked up for the alias-renamed event.
                                if (notificationUpdateIdentity.IsDefault || identity.AliasCount == 0)
                                {
                                    _session.ClientUpdateService.FireRemoteNameChange(new RemoteNameChangedArgs(packet.SessionId, userIdentity, identity, sOldName, sOldPath));
                                }
                                else
                                {
                                    _session.ClientUpdateService.FireRemoteAliasRenamed(new RemoteAliasRenamedArgs(packet.SessionId, userIdentity, identity.GetAlias(notificationUpdateIdentity.AliasID),
                                                                                               identity.FolderType, identity));
                                }
                                break;
                            case 3:
                                _session.ClientUpdateService.FireRemoteAliasMoved(new RemoteAliasMovedArgs(packet.SessionId, userIdentity, identity.GetAlias(notificationUpdateIdentity.AliasID), identity.FolderType,
                                                                                          identity));
                                break;
                            case 9:
                                _session.ClientUpdateService.FireRemoteUserTextChanged(new RemoteUserTextChangedArgs(packet.SessionId, userIdentity, 
                                                                                              identity));
                                break;
                        }
                    }
                    else
                    {
                        _session.ClientUpdateService.FireIdentityUpdated(new IdentityUpdatedArgs(packet.SessionId, identity));

                        switch (notificationUpdateIdentity.OperationType_Int)
                        {
                            case 1:
                                _session.ClientUpdateService.FireAliasDeleted(
                                    new AliasDeletedArgs(packet.SessionId, notificationUpdateIdentity.AliasID, identity.FolderType, identity));
                                break;
                            case 2:
                                if (notificationUpdateIdentity.IsDefault || identity.AliasCount == 0)
                                {
                                    _session.ClientUpdateService.FireNameChange(
                                        new NameChangedArgs(packet.SessionId, identity, sOldName, sOldPath, userIdentity));
                                }
                                else
                                {
                                    _session.ClientUpdateService.FireAliasRenamed(new AliasRenamedArgs(packet.SessionId, identity.GetAlias(notificationUpdateIdentity.AliasID),
                                                                                               identity.FolderType, identity));
                                }
                                break;
                            case 3:
                                _session.ClientUpdateService.FireAliasMoved(new AliasMovedArgs(packet.SessionId, identity.GetAlias(notificationUpdateIdentity.AliasID),
                                                                                          identity.FolderType, identity));
                                break;
                            case 9:
                                _session.ClientUpdateService.FireUserTextChanged(new UserTextChangedArgs(packet.SessionId,
                                                                                              identity));
                                break;
                        }
                    }

                    // The monitor receives the name captured before the update.
                    _session.SystemMonitor.ProcessUpdateAlias(packet.SessionId, notificationUpdateIdentity, sOldName, identity.DefaultDisplayNameIndex, 
                        strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
                }
            }
        }

        /// <summary>
        /// Entries are keyed by folder OID. A folder found live or among deleted folders gets fresh
        /// timestamps and marks data. Remote packets apply the notification to it before the remote
        /// event; local packets only raise the local event. The monitor is called for every entry,
        /// found or not. After the loop, each folder collected by the two sub-object steps gets one
        /// security event.
        /// </summary>
        void SendUpdateFolders(NotificationUserPacket packet, Identity userIdentity, string strUserIdentityName, ref bool bPacketHasData, List<Folder> listFolderSecurityUpdated)
        {
            foreach (KeyValuePair<int, NotificationUpdate> kvp in packet.ListUpdateFolders)
            {
                //If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
                if (_session.Disposed) return;

                Logger.DoLog("SendUpdateFolders(): Update Folder Type {0}, ID 1 {1}", (ObjectType)kvp.Value.ObjectType_Int, kvp.Value.OID);
                // We have to have at least once the folder in our cache at this point, so we can refresh it and send events for it .. but only if
                // it's not a local update:
                    
                Folder folder = _session.FolderCache.GetFolder(kvp.Key, false);

                if (folder == null)
                {
                    // Falls back to the session's lookup of deleted folders, so a folder removed
                    // earlier can still be reported.
                    folder = _session.GetDeletedFolderIdentityForNotification(kvp.Key, false);
                    if (folder != null)
                        Logger.DoLog("SendIdentityObjects(): Found deleted Folder: {0}", folder);
                }

                if (folder != null)
                {
                    // A folder without an identity keeps its timestamps as they are.
                    folder.Identity?.UpdateTimeStamps(kvp.Value.LastUpdated, kvp.Value.ObjectCreated, kvp.Value.ServerVersion);
                    bPacketHasData = true;
                    if (!packet.IsLocalUpdate)
                    {
                        folder.ProcessUpdateNotification(kvp.Value);
                    }

                    if (packet.IsLocalUpdate)
                    {
                        _session.ClientUpdateService.FireUpdateFolder(new FolderUpdatedArgs(packet.SessionId, folder, folder.Identity));
                    }
                    else
                    {
                        _session.ClientUpdateService.FireRemoteUpdateFolder(new RemoteFolderUpdatedArgs(packet.SessionId, userIdentity, folder, folder.Identity));
                    }
                }
                _session.SystemMonitor.ProcessUpdateObject(packet.SessionId, kvp.Value, strUserIdentityName, packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
            }
            // listFolderSecurityUpdated is used up here, so both sub-object steps must run before
            // this method.
            foreach (Folder folder in listFolderSecurityUpdated)
            {
                _session.ClientUpdateService.FireUpdateFolderSecurity(new FolderSecurityUpdatedArgs(folder));
            }
        }

        /// <summary>
        /// Raises a security-invalid event when the packet says so. The remote event gets
        /// userIdentity as both arguments. It never marks the packet as having data, so on its own
        /// it does not cause a batch event.
        /// </summary>
        void SendInvalidSecurity(NotificationUserPacket packet, Identity userIdentity)
        {
            if (_session.Disposed) return;
            if (packet.IsSecurityInvalid)
            {
                if (!packet.IsLocalUpdate)
                {
                    _session.ClientUpdateService.FireRemoteInvalidSecurity(new RemoteInvalidSecurityArgs(packet.SessionId,
                                                                                                      userIdentity,
                                                                                                      userIdentity));
                }
                else
                {
                    _session.ClientUpdateService.FireInvalidSecurity(new InvalidSecurityArgs(packet.SessionId, userIdentity));
                }
            }
        }

        /// <summary>
        /// A non-empty overwrite list marks data even if none of its objects is loaded. The object
        /// cache picks the loaded server objects that the list touches. Each one is reloaded in
        /// place and its identity collected. The monitor is told in every case, the client only
        /// when at least one object was reloaded.
        /// </summary>
        void SendXmlOverwrites(NotificationUserPacket packet, Identity userIdentity, ref bool bPacketHasData)
        {
            if (packet.ListOverwriteData2.Count > 0)
            {
				//If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
				if (_session.Disposed) return;
                bPacketHasData = true;
                List<Identity> listReloadedObjects = new List<Identity>();
                List<NamedObjectBase> listObjectBaseToReload = _session.ObjectCache.GetServerObjectsForReload(packet.ListOverwriteData2);
                foreach(NamedObjectBase namedObjectBase in listObjectBaseToReload)
                {
                    // Each reload runs one after another inside this packet's processing; when
                    // called from ProcessUpdates, that happens while the session lock is held.
                    namedObjectBase.Reload();
                    listReloadedObjects.Add(namedObjectBase.Identity);
                    Logger.DoLog("Notifying Client that Server Object has been Reloaded: [{0}]", namedObjectBase.Identity);
                }
                _session.SystemMonitor.ProcessXMLOverwriteObject(packet.SessionId, listReloadedObjects, userIdentity.Name, packet.ComputerName,
                                                                packet.UserName, packet.IsLocalUpdate);
                if (listReloadedObjects.Count > 0)
                {
                    _session.ClientUpdateService.FireObjectsReloaded(new ObjectsReloadedArgs(packet.SessionId, userIdentity, listReloadedObjects));
                }

            }
        }

        /// <summary>
        /// For each removed alias whose identity is cached, the notification is applied to that
        /// identity for both local and remote packets. The change is reported only to the system
        /// monitor; no client event is raised here.
        /// </summary>
        void SendAliasRemovesFromXMLImort(NotificationUserPacket packet, Identity userIdentity, ref bool bPacketHasData)
        {
            foreach (NotificationUpdateIdentity notificationUpdateIdentity in packet.ListDeletedAliases)
            {
				//If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
				if (_session.Disposed) return;
                Identity identity = _session.IdentityCache.GetIdentity(notificationUpdateIdentity.OID, false);

                if (identity != null)
                {
                    bPacketHasData = true;
                    identity.ProcessUpdateNotification(notificationUpdateIdentity);
                    string oldName = identity.Name;
                    _session.SystemMonitor.ProcessUpdateAlias(packet.SessionId, notificationUpdateIdentity, oldName, identity.DefaultDisplayNameIndex, userIdentity.Name, 
                        packet.ComputerName, packet.UserName, packet.IsLocalUpdate);
                }
            }
        }

        /// <summary>
        /// Last step for every packet that reached the transaction start. The local or remote batch
        /// event fires only when some step marked data. The remote event carries the sender OID,
        /// which is 0 when the sender was not found directly. The commit fires in both cases with
        /// all collected subscription args, unless the session is disposed.
        /// </summary>
        void SendBatchUpdates(NotificationUserPacket packet, bool bPacketHasData, int nUserIdentityOid, List<UpdateEventArgs> listOfArgs)
        {
			//If we're Disposed, this object's finalizer could be called quite early, since we're in another thread.
			if (_session.Disposed) return;
            if (bPacketHasData)
            {
                if (packet.IsLocalUpdate)
                {
                    _session.ClientUpdateService.FireBatchObjectUpdate(new ObjectBatchUpdatedArgs(packet.SessionId));
                }
                else
                {
                    _session.ClientUpdateService.FireRemoteBatchObjectUpdate(new RemoteObjectBatchUpdatedArgs(nUserIdentityOid, packet.SessionId));
                }
            }
            _session.SubscriptionService.FireTransactionCommit(packet.IsLocalUpdate, listOfArgs);
        }

        /// <summary>
        /// Null or empty text gives null. Otherwise the text is decoded as Base64, which throws
        /// FormatException for invalid input, and wrapped in a stream positioned at 0, ready to
        /// read.
        /// </summary>
        private static MemoryStream ConvertStringToStream(string strStream)
        {
            if (string.IsNullOrEmpty(strStream))
            {
                return null;
            }
            byte[] bytes = Convert.FromBase64String(strStream);

            MemoryStream memoryStream = new MemoryStream(bytes) {Position = 0};

            return memoryStream;
            }

        /// <summary>
        /// Rejects only StreamWrapper objects inside a Recipe. Example: (Recipe, StreamWrapper)
        /// gives false, while (Recipe, any other type) and any owner type other than Recipe give
        /// true.
        /// </summary>
        static bool IsSupported(ObjectType serverObjectType, ObjectType objectType)
        {
            switch (serverObjectType)
            {
                case ObjectType.Recipe:
                    switch (objectType)
                    {
                        case ObjectType.StreamWrapper:
                            return false;
                    }
                    break;
            }
            return true;
        }

        #region IProxy Members

        /// <summary>
        /// Explicit IProxy member that returns the channel from the private GetProxy.
        /// </summary>
        object IProxy.GetProxy()
        {
            return GetProxy();
        }

        #endregion

        /// <summary>
        /// Used for local and linked updates. Each packet's Base64 values for the four property ids
        /// are turned into streams, and then its remodeled sub-packets are applied through
        /// ProcessRemodeledUpdates. A null owner skips all of this.
        /// </summary>
        static void ProcessPossibleRemodeledUpdates(NotificationUpdate update, NamedObjectBase server)
        {
            if (server != null)
            {
                foreach (NotificationUpdatePacket updatePacket in update.Packets)
                {
                    if (updatePacket.PropertyId_Int == 843
                        ||
                        updatePacket.PropertyId_Int == 17
                        ||
                        updatePacket.PropertyId_Int == 122
                        ||
                        updatePacket.PropertyId_Int == 945)
                    {
                        updatePacket.NewValue = ConvertStringToStream((string)updatePacket.NewValue);
                    }
                    ProcessRemodeledUpdates(updatePacket, update, server);
                }
            }
        }

        /// <summary>
        /// Each remodeled packet targets a remodeled or plain sub-object of the owner. An
        /// ObjectBase target gets a new single-property update that copies the outer update's flags
        /// and timestamps plus the remodeled property and values. The new packet keeps the outer
        /// packet's OID and reference flag. A collection record whose parent is a
        /// DictionaryProxyBase has its value set directly; any other target is ignored.
        /// </summary>
        static void ProcessRemodeledUpdates(NotificationUpdatePacket notificationUpdatePacket, NotificationUpdate update, NamedObjectBase server)
        {
            // Also send events for remodeled updates:
            foreach (RemodeledNotificationUpdatePacket remodeledPacket in notificationUpdatePacket.RemodeledNotificationUpdatePackets)
            {
                // Passing true makes the remodeled lookup come first, and its hit is not
                // type-checked.
                IObject updateObject =  GetUpdateObject(remodeledPacket.OID, remodeledPacket.ObjectType_Int, server, true);
                ObjectBase objectBase = updateObject as ObjectBase;
                if(objectBase != null)
                {
                    NotificationUpdate notificationUpdate = new NotificationUpdate
                                                                {
                                                                    OID = remodeledPacket.OID,
                                                                    ObjectType_Int =  remodeledPacket.ObjectType_Int,
                                                                    ServerId = server.OID,
                                                                    Linked = update.Linked,
                                                                    Processed = update.Processed,
                                                                    LastUpdated = update.LastUpdated,
                                                                    ObjectCreated = update.ObjectCreated,
                                                                    ServerVersion = update.ServerVersion,                                                             
                                                                    PropertyCount = 1,
                                                                    Packets = new List<NotificationUpdatePacket>()
                                                                };
                    NotificationUpdatePacket updatePacket = new NotificationUpdatePacket
                                                                {
                                                                    OID = notificationUpdatePacket.OID,
                                                                    IsReferenceToServer = notificationUpdatePacket.IsReferenceToServer,
                                                                    RecordId =  remodeledPacket.RecordId,
                                                                    PropertyId_Int = remodeledPacket.PropertyId_Int,
                                                                    NewValue = remodeledPacket.NewValue,
                                                                    OldValue = remodeledPacket.OldValue
                                                                };
                    notificationUpdate.Packets.Add(updatePacket);
                    Logger.DoLog("ProcessRemodeledUpdates() now calling {0}.ProcessUpdateNotification({1})", objectBase, notificationUpdate);
                    objectBase.ProcessUpdateNotification(notificationUpdate);
                    Logger.DoLog("ProcessRemodeledUpdates() DONE calling {0}.ProcessUpdateNotification({1})", objectBase, notificationUpdate);
                }
                else if(updateObject is ICollectionRecord)
                {
                    ICollectionRecord collectionRecord = updateObject as ICollectionRecord;
                    DictionaryProxyBase dictionaryProxyBase = updateObject.Parent as DictionaryProxyBase;
                    if (dictionaryProxyBase != null)
                    {
                        Logger.DoLog("ProcessRemodeledUpdates() now calling {0}.UpdateValue({1}, {2})", dictionaryProxyBase, collectionRecord, remodeledPacket.NewValue);
                        dictionaryProxyBase.UpdateValue(collectionRecord, remodeledPacket.NewValue);
                        Logger.DoLog("ProcessRemodeledUpdates() DONE calling {0}.UpdateValue({1}, {2})", dictionaryProxyBase, collectionRecord, remodeledPacket.NewValue);
                    }
                }
            }
        }

        /// <summary>
        /// Applies remodeled deletes to their parents. A collection used as the parent hint is
        /// replaced by its owner first. Each supported entry uses the hint if its ParentId and type
        /// match, and a ParentId of -1 takes the hint's OID and type. Otherwise the parent is
        /// searched for in the owner, and the result replaces the hint for the entries that follow.
        /// Entries whose parent is not an ObjectBase are skipped.
        /// </summary>
        static void ProcessPossibleRemodeledDeleteSubObjects(NamedObjectBase server, IObject parent, NotificationDeleteSubObject deleteSubObject)
        {
            List<RemodeledNotificationDeleteSubObject> listRemodeledDeleteSubObjects = deleteSubObject.RemodeledNotificationDeleteSubObjects;
            if(parent is IDictionary || parent is IList)
            {
                parent = parent.Parent;
            }
            if (listRemodeledDeleteSubObjects != null && server != null)
            {
                foreach (RemodeledNotificationDeleteSubObject deleteSubObject2 in listRemodeledDeleteSubObjects)
                {
                    AssociationId aid = (AssociationId) deleteSubObject2.AID_Int;
                    if (SupportedIds.IsSupported(aid))
                    {
                        ObjectType objectType = (ObjectType) deleteSubObject2.ParentObjectType;
                        int nParentId = deleteSubObject2.ParentId;
                        // bFoundParent is computed before the -1 substitution. Example: with hint
                        // OID 40 and ParentId -1, bFoundParent is false and nParentId becomes 40,
                        // so the owner is searched for 40 again. With ParentId -1 and no hint,
                        // nothing is searched and the entry is skipped.
                        bool bFoundParent = parent != null && nParentId == parent.OID && objectType == parent.ObjectType;
                        if (nParentId == -1 && parent != null)
                        {
                            nParentId = parent.OID;
                            objectType = parent.ObjectType;
                        }
                        if (!bFoundParent && nParentId != -1)
                            parent = server.InternalFindSubObjectIncludingRemodeled(nParentId, objectType);
                        if (!(parent is ObjectBase p))
                            continue;
                        p.ProcessDeleteSubObjectNotification(deleteSubObject2.OID);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves parents the same way as the remodeled delete helper. Support is checked on the
        /// parent type after substitution and on the association. A collection found as parent is
        /// replaced by its owner. Each entry becomes a new NotificationCreateSubObject with
        /// Remodeled set and the outer ServerId, passed to the parent's ProcessCreateNotification.
        /// </summary>
        static void ProcessPossibleRemodeledCreateSubObjects(NotificationCreateSubObject update, NamedObjectBase server, IObject parent)
        {
            if (server != null)
            {
                if(parent is IDictionary || parent is IList)
                {
                    parent = parent.Parent;
                }
                List<RemodeledNotificationCreateSubObject> listRemodeledCreateSubObjects = update.RemodeledNotificationCreateSubObjects;
                if (listRemodeledCreateSubObjects != null)
                {
                    foreach (RemodeledNotificationCreateSubObject remodeledCreateSubObject in listRemodeledCreateSubObjects)
                    {
                        AssociationId aid = (AssociationId)remodeledCreateSubObject.AID_Int;
                        ObjectType objectType = (ObjectType)remodeledCreateSubObject.ParentObjectType;
                        int nParentId = remodeledCreateSubObject.ParentId;
                        // Example: with hint OID 7 of the entry's parent type and ParentId 7,
                        // bFoundParent is true and the hint is used without a search.
                        bool bFoundParent = parent != null && nParentId == parent.OID && objectType == parent.ObjectType;
                        if (nParentId == -1 && parent != null)
                        {
                            nParentId = parent.OID;
                            objectType = parent.ObjectType;
                        }
                        if (SupportedIds.IsSupported(objectType) && SupportedIds.IsSupported(aid))
                        {
                            
                            if (!bFoundParent && nParentId != -1)
                                parent = server.InternalFindSubObjectIncludingRemodeled(nParentId, objectType);
                            if (parent != null)
                            {
                                ObjectBase pbase = parent as ObjectBase;
                                if (pbase == null)
                                {
                                    if (parent is IDictionary || parent is IList)
                                    {
                                        pbase = (ObjectBase) parent.Parent;
                                    }
                                }
                                if (pbase != null)
                                {
                                    // ParentId is copied as sent, so a -1 reaches
                                    // ProcessCreateNotification unchanged, while the embedded
                                    // update and the timestamps come from the remodeled entry.
                                    NotificationCreateSubObject notify = new NotificationCreateSubObject
                                                                             {
                                                                                 OID = remodeledCreateSubObject.OID,
                                                                                 ObjectType_Int = remodeledCreateSubObject.ObjectType_Int,
                                                                                 ServerId = update.ServerId,
                                                                                 ParentId = remodeledCreateSubObject.ParentId,
                                                                                 AID_Int = remodeledCreateSubObject.AID_Int,
                                                                                 SymbolicId = remodeledCreateSubObject.SymbolicId,
                                                                                 NotificationUpdate = remodeledCreateSubObject.NotificationUpdate,
                                                                                 Remodeled = true,
                                                                                 ServerVersion = remodeledCreateSubObject.ServerVersion,
                                                                                 LastUpdated = remodeledCreateSubObject.LastUpdated,
                                                                                 ObjectCreated = remodeledCreateSubObject.ObjectCreated,                                                                             
                                                                             };
                                    pbase.ProcessCreateNotification(notify);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing unless the swapped object is known, remodeled entries exist, and its parent
        /// is a list with a non-public ProcessSwapNotification. That method is then passed to
        /// ProcessRemodeledSwaps.
        /// </summary>
        static void ProcessPossibleRemodeledSwaps(NotificationSwapSubObject update, IObject swapObj)
        {
            if (swapObj != null)
            {
                // Also send events for remodeled swaps:
                List<RemodeledNotificationSwapSubObject> listRemodeledSwapSubObjects = update.RemodeledNotificationSwapSubObjects;
                if (listRemodeledSwapSubObjects != null && listRemodeledSwapSubObjects.Count > 0)
                {
                    IObject parent = swapObj.Parent;
                    if (parent is IList)
                    {
                        MethodInfo methodInfo = swapObj.Parent.GetType().GetMethod("ProcessSwapNotification", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (methodInfo != null)
                        {
                            ProcessRemodeledSwaps(parent, update, listRemodeledSwapSubObjects, methodInfo);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one swap notification per remodeled entry, with the entry's OIDs, type and
        /// association plus the outer Version and ServerId. Each one is passed to the list's
        /// method, in list order.
        /// </summary>
        static void ProcessRemodeledSwaps(IObject parentObject, NotificationSwapSubObject notificationUpdate, List<RemodeledNotificationSwapSubObject> remodeledPackets, MethodInfo methodinfo)
        {
            if (parentObject != null)
            {
                foreach (RemodeledNotificationSwapSubObject remodeledPacket in remodeledPackets)
                {
                    NotificationSwapSubObject notificationSwapSubObject = new NotificationSwapSubObject
                    {
                        OID = remodeledPacket.OID,
                        ObjectType_Int = remodeledPacket.ObjectType_Int,
                        OID2 = remodeledPacket.OID2,
                        Version = notificationUpdate.Version,
                        ServerId = notificationUpdate.ServerId,
                        AID_Int = remodeledPacket.AID_Int
                    }
                        ;
                    methodinfo.Invoke(parentObject, new object[] { notificationSwapSubObject });
                }
            }
        }

        /// <summary>
        /// Uses the same conditions as the remodeled swap helper, with ProcessMoveNotification
        /// instead.
        /// </summary>
        static void ProcessPossibleRemodeledMoves(NotificationMoveSubObject update, IObject moveObj)
        {
            if (moveObj != null)
            {
                // Also send events for remodeled moves:
                List<RemodeledNotificationMoveSubObject> listRemodeledMoveSubObjects = update.RemodeledNotificationMoveSubObjects;
                if (listRemodeledMoveSubObjects != null && listRemodeledMoveSubObjects.Count > 0)
                {
                    IObject parent = moveObj.Parent;
                    if (parent is IList)
                    {
                        MethodInfo methodInfo = moveObj.Parent.GetType().GetMethod("ProcessMoveNotification", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (methodInfo != null)
                        {
                            ProcessRemodeledMoves(parent, update, listRemodeledMoveSubObjects, methodInfo);                        
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one move notification per remodeled entry, with the entry's own KeyTo and the
        /// outer ServerId. The index that the method returns is not used here.
        /// </summary>
        static void ProcessRemodeledMoves(IObject parentObject, NotificationMoveSubObject notificationUpdate, List<RemodeledNotificationMoveSubObject> remodeledPackets, MethodInfo methodinfo)
        {
            if (parentObject != null)
            {
                foreach (RemodeledNotificationMoveSubObject remodeledPacket in remodeledPackets)
                {
                    NotificationMoveSubObject notificationMoveSubObject = new NotificationMoveSubObject
                                                                              {
                                                                                  OID = remodeledPacket.OID,
                                                                                  ObjectType_Int = remodeledPacket.ObjectType_Int,
                                                                                  KeyTo = remodeledPacket.KeyTo,
                                                                                  ServerId = notificationUpdate.ServerId,
                                                                                  AID_Int = remodeledPacket.AID_Int
                                                                              }
                        ;
                    methodinfo.Invoke(parentObject, new object[] {notificationMoveSubObject});
                }
            }
        }
    }
}
