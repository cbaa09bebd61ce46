/*
 * Publishes events to every attached IServerSession. Register reaches each session right away on
 * the caller's thread. Trigger queues a ServerMsg, and the Send thread started by Start forwards
 * each one to every session in order. Connect(IServerSession) stores sessions under fresh guid
 * keys.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using ZALVIRIO.SCADA.EventBus.Interface;
using ZALVIRIO.SCADA.EventBus.Log;

namespace ZALVIRIO.SCADA.EventBus
{
    public class EventServer : IEventServer
    {
        public bool IsStarted { get; private set; }

        public IEventServerConfig Config { get; }
        protected ConcurrentDictionary<string, IServerSession> Sessions { get; }
        /// <summary>
        /// Send replaces this queue with an empty one under _lock, the same lock Trigger takes
        /// before adding.
        /// </summary>
        protected BlockingCollection<ServerMsg> Msgs { get; private set; }

        private object _lock = new object();
        public EventServer()
        {
            this.Sessions = new ConcurrentDictionary<string, IServerSession>();
            this.Msgs = new BlockingCollection<ServerMsg>();
        }

        public void Connect(string ip, int port)
        {

        }

        public void Connect(IServerSession session)
        {
            string sessionId = Guid.NewGuid().ToString();
            this.Sessions.TryAdd(sessionId, session);
        }

        public void DisConnect()
        {

        }


        /// <summary>
        /// Calls every session in turn with no exception handling, so a failure from one session
        /// reaches the caller and skips the rest.
        /// </summary>
        public void Register(IEventInfo eventInfo)
        {
            foreach (var session in this.Sessions.Values)
            {
                session.Register(eventInfo);
            }
        }

        /// <summary>
        /// Accepted even when the server is not started; the message waits until the Send thread
        /// runs.
        /// </summary>
        public void Trigger(IEventInfo eventInfo, IEventData eventData)
        {
            lock (this._lock)
            {
                if (this.Msgs == null)
                {
                    return;
                }
                this.Msgs.Add(new ServerMsg(eventInfo, eventData));
            }
        }

        public void Start()
        {
            if (this.IsStarted)
            {
                return;
            }

            this.IsStarted = true;
            new Thread(this.Send).Start();
        }

        /// <summary>
        /// Same swap-and-drain loop as EventBus.DealEvent; a failing session is logged and skipped
        /// for that message, and the rest of the batch is still forwarded.
        /// </summary>
        private void Send()
        {
            while (this.IsStarted)
            {
                try
                {
                    if (this.Msgs.Count > 0)
                    {
                        BlockingCollection<ServerMsg> tempMsgs = this.Msgs;
                        lock (this._lock)
                        {
                            this.Msgs = new BlockingCollection<ServerMsg>();
                        }

                        while (tempMsgs.TryTake(out ServerMsg msg))
                        {
                            foreach (var session in Sessions.Values)
                            {
                                try
                                {
                                    session.Trigger(msg.EventInfo, msg.EventData);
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
        /// Only clears the flag, so the Send thread ends at its next loop check. Sessions are not
        /// told, and queued messages stay for a later Start.
        /// </summary>
        public void Stop()
        {
            this.IsStarted = false;
        }
    }
}
