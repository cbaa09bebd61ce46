/*
 * Routes triggered events to the sessions that subscribed to them, all within one process.
 * Producers register event descriptions to get guids, and sessions bind client infos to those
 * guids through SessionManager. Trigger queues a message, and a background thread drains the queue
 * and hands the data to SessionManager.Send. EventMaps links each guid to its bound client infos,
 * and SessionMaps links each client info to its listening session ids. Binding, Unbinding and
 * Trigger do nothing before Start, and Stop drops bindings but keeps registered infos.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.EventBus.Log;

namespace ZALVIRIO.SCADA.EventBus
{
    public class EventBus : IEventBus, IDisposable
    {

        public bool IsStarted { get; private set; }
        public ISessionManager SessionManager { get; }

        /// <summary>
        /// Trigger adds to this queue and DealEvent replaces it, both under _lock.
        /// </summary>
        protected BlockingCollection<EventMsg> EventMsgs { get; private set; }
        /// <summary>
        /// Registered event infos, keyed by the guid string Register returns.
        /// </summary>
        protected ConcurrentDictionary<string, IEventInfo> EventInfoMaps { get; }
        protected ConcurrentDictionary<string, List<IEventClientInfo>> EventMaps { get; }
        /// <summary>
        /// Keyed by client info, so lookups go through EventInfo.Equals and GetHashCode. Client
        /// infos equal on module name, event name and source share one session list.
        /// </summary>
        protected ConcurrentDictionary<IEventClientInfo, List<string>> SessionMaps { get; }


        private object _lock = new object();
        
        public EventBus()
        {
            this.EventInfoMaps = new ConcurrentDictionary<string, IEventInfo>();
            this.SessionManager = new SessionManager(this);
            this.EventMaps = new ConcurrentDictionary<string, List<IEventClientInfo>>();
            this.SessionMaps = new ConcurrentDictionary<IEventClientInfo, List<string>>();
            this.EventMsgs = new BlockingCollection<EventMsg>();
        }
        public List<IEventInfo> GetEventInfos()
        {
            return this.EventInfoMaps.Values.ToList();
        }

        /// <summary>
        /// Does a linear scan and returns the existing guid when a stored info equals the argument.
        /// EventInfo.Equals only matches an argument that is an EventInfo, so an EventClientInfo
        /// finds the EventInfo it was built from. Otherwise a new guid is stored and returned.
        /// </summary>
        public string Register(IEventInfo eventInfo)
        {
            foreach (var keyValuePair in this.EventInfoMaps)
            {
                if (keyValuePair.Value.Equals(eventInfo))
                {
                    return keyValuePair.Key;
                }
            }

            var id = Guid.NewGuid().ToString();
            this.EventInfoMaps.TryAdd(id, eventInfo);
            return id;
        }

        /// <summary>
        /// Returns one guid per client info in input order, or an empty list when the input is null
        /// or the bus is stopped. Example: two sessions binding equal infos get the same guid, and
        /// the shared SessionMaps entry ends up holding both session ids.
        /// </summary>
        public List<string> Binding(List<IEventClientInfo> clientInfos, string sessionId)
        {
            List<string> guids = new List<string>();

            if (clientInfos == null || !this.IsStarted)
            {
                return guids;
            }

            foreach (var eventInfo in clientInfos)
            {
                string guid = this.Register(eventInfo);
                guids.Add(guid);

                if (!this.EventMaps.ContainsKey(guid))
                {
                    this.EventMaps.TryAdd(guid, new List<IEventClientInfo>());
                }
                var clientList = this.EventMaps[guid];
                // The lists inside the dictionaries are plain List objects, so every read and
                // write locks the list itself.
                lock (clientList)
                {
                    clientList.Add(eventInfo);
                }


                if (!this.SessionMaps.ContainsKey(eventInfo))
                {
                    this.SessionMaps.TryAdd(eventInfo, new List<string>());
                }
                var sessionList = this.SessionMaps[eventInfo];
                lock (sessionList)
                {
                    if (!sessionList.Contains(sessionId))
                    {
                        sessionList.Add(sessionId);
                    }
                }
            }

            return guids;
        }

        /// <summary>
        /// Client infos and guids stay in EventMaps, and DealEvent skips a client info whose
        /// session list has become empty.
        /// </summary>
        public void Unbinding(List<string> guids, string sessionId)
        {
            if (guids == null || !this.IsStarted)
            {
                return;
            }

            foreach (var guid in guids)
            {
                if (this.EventMaps.ContainsKey(guid))
                {
                    var eventInfos = this.EventMaps[guid];
                    List<IEventClientInfo> eventInfoList;
                    lock (eventInfos)
                    {
                        // Takes a snapshot so the session-list locks below are taken without
                        // holding this list's lock.
                        eventInfoList = eventInfos.ToList();
                    }
                    foreach (var eventInfo in eventInfoList)
                    {
                        if (this.SessionMaps.TryGetValue(eventInfo, out List<string> sessionList))
                        {
                            lock (sessionList)
                            {
                                sessionList.Remove(sessionId);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only queues the message, and delivery happens later on the DealEvent thread.
        /// </summary>
        public void Trigger(string guid, IEventData eventData)
        {
            if (!this.IsStarted)
            {
                return;
            }

            EventMsg msg = new EventMsg(guid, eventData);
            lock (this._lock)
            {
                if (this.EventMsgs == null)
                {
                    return;
                }
                this.EventMsgs.Add(msg);
            }
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The IsStarted check keeps a repeated call from starting a second dispatcher thread.
        /// </summary>
        public void Start()
        {
            if (this.IsStarted)
            {
                return;
            }

            this.IsStarted = true;
            new Thread(this.DealEvent).Start();
        }

        /// <summary>
        /// The dispatcher exits at its next loop check. Sessions must bind again after a restart,
        /// while guids from Register remain valid.
        /// </summary>
        public void Stop()
        {
            if (!this.IsStarted)
            {
                return;
            }
            
            this.IsStarted = false;

            this.EventMaps.Clear();
            this.SessionMaps.Clear();

            this.SessionManager.Stop();
        }

        /// <summary>
        /// Polls every 100 ms and swaps in an empty queue under _lock, so Trigger keeps adding
        /// while the old batch drains in order. For each message it snapshots the guid's client
        /// infos and keeps those with no filter or whose filter accepts the data. It then merges
        /// their session ids, so each session gets one Send per message. Example: info A (filter
        /// passes) with sessions s1 and s2, plus unfiltered info B with s2, sends to s1 once and s2
        /// once.
        /// </summary>
        private void DealEvent()
        {
            while (this.IsStarted)
            {
                try
                {
                    if (this.EventMsgs.Count > 0)
                    {
                        BlockingCollection<EventMsg> tempMsgs = this.EventMsgs;
                        lock (this._lock)
                        {
                            this.EventMsgs = new BlockingCollection<EventMsg>();
                        }
                        while (tempMsgs.TryTake(out EventMsg msg))
                        {
                            try
                            {
                                if (this.EventMaps.TryGetValue(msg.Guid, out List<IEventClientInfo> clientInfos))
                                {
                                    List<IEventClientInfo> clientInfoList;
                                    lock (clientInfos)
                                    {
                                        clientInfoList = clientInfos.ToList();
                                    }
                                    List<string> sessions = new List<string>();
                                    foreach (var clientInfo in clientInfoList)
                                    {
                                        if (clientInfo.EventArgsFilter == null ||
                                            clientInfo.EventArgsFilter.ArgsFilter(msg.EventData))
                                        {
                                            if (this.SessionMaps.TryGetValue(clientInfo, out List<string> sessionArr))
                                            {
                                                List<string> sessionList;
                                                lock (sessionArr)
                                                {
                                                    sessionList = sessionArr.ToList();
                                                }
                                                foreach (var s in sessionList)
                                                {
                                                    if (!sessions.Contains(s))
                                                    {
                                                        sessions.Add(s);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    sessions.ForEach(session => { this.SessionManager.Send(session, msg.Guid, msg.EventData); });
                                }
                            }
                            catch (Exception ex)
                            {
                                Logger.Exception(ex);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    Thread.Sleep(100);
                }
            }
        }
    }
}
