/*
 * Fans client calls out to every attached IClientSession. Sessions are attached with Connect under
 * a fresh guid key. Binding, Unbinding and Stop reach each session directly on the caller's
 * thread. Trigger only queues a message, which the Receive thread started by Start later forwards
 * to every session.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.EventBus.Log;
using System.Threading;

namespace ZALVIRIO.SCADA.EventBus
{
    public class EventClient : IEventClient, IDisposable
    {
        public bool IsStarted { get; private set; }

        /// <summary>
        /// Each session is keyed by a guid made at Connect, so connecting the same object twice
        /// makes it receive every call twice.
        /// </summary>
        protected ConcurrentDictionary<string, IClientSession> Sessions { get; }
        protected BlockingCollection<EventMsg> Msgs { get; private set; }

        public IEventClientConfig Config { get; }

        private object _lock = new object();
        public EventClient()
        {
            this.Sessions = new ConcurrentDictionary<string, IClientSession>();
            this.Msgs = new BlockingCollection<EventMsg>();
        }

        public void Connect(string ip, int port)
        {

        }
        public void Connect(IClientSession session)
        {
            string sessionId = Guid.NewGuid().ToString();
            this.Sessions.TryAdd(sessionId, session);
        }

        public void DisConnect()
        {

        }

        /// <summary>
        /// Has no IsStarted check and returns no guids; an exception from one session reaches the
        /// caller and skips the rest.
        /// </summary>
        public void Binding(List<IEventClientInfo> clientInfos)
        {
            foreach (var session in this.Sessions.Values)
            {
                session.Binding(clientInfos);
            }
        }

        /// <summary>
        /// Works even before Start, since the message simply waits in Msgs until the Receive thread
        /// drains it.
        /// </summary>
        public void Trigger(string guid, IEventData eventData)
        {
            lock (this._lock)
            {
                if (this.Msgs == null)
                {
                    return;
                }
                this.Msgs.Add(new EventMsg(guid, eventData));
            }
        }

        public void Unbinding(List<string> guids)
        {
            foreach (var session in this.Sessions.Values)
            {
                session.Unbinding(guids);
            }
        }

        public void Dispose()
        {

        }

        /// <summary>
        /// The IsStarted check keeps a repeated call from starting a second Receive thread.
        /// </summary>
        public void Start()
        {
            if (this.IsStarted)
            {
                return;
            }

            this.IsStarted = true;

            new Thread(this.Receive).Start();
        }

        /// <summary>
        /// Same swap-and-drain polling as EventBus.DealEvent, every 100 ms; a session's trigger error
        /// is logged and the rest of the batch is still sent.
        /// </summary>
        private void Receive()
        {
            while (this.IsStarted)
            {
                try
                {
                    if (this.Msgs.Count > 0)
                    {
                        BlockingCollection<EventMsg> tempMsgs = this.Msgs;
                        lock (this._lock)
                        {
                            this.Msgs = new BlockingCollection<EventMsg>();
                        }
                        while (tempMsgs.TryTake(out EventMsg msg))
                        {
                            foreach (var session in Sessions.Values)
                            {
                                try
                                {
                                    session.Trigger(msg.Guid, msg.EventData);
                                }
                                catch (Exception ex)
                                {
                                    Logger.Exception(ex);
                                }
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

        /// <summary>
        /// Stops every session as well. Msgs is not cleared, so anything still queued is forwarded
        /// after a later Start.
        /// </summary>
        public void Stop()
        {
            if (!this.IsStarted)
            {
                return;
            }

            this.IsStarted = false;
            foreach (var session in Sessions.Values)
            {
                session.Stop();
            }
        }
    }
}
