/*
 * Maps session ids to ISession objects and is the bus's entry point for sessions. Binding and
 * Unbinding pass straight to the owning IEventBus, and Send delivers to one session by id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.EventBus
{
    public class SessionManager : ISessionManager
    {
        private readonly IEventBus _eventbus;

        protected ConcurrentDictionary<string, ISession> Sessions { get; }

        public SessionManager(IEventBus eventBus)
        {
            this._eventbus = eventBus;
            this.Sessions = new ConcurrentDictionary<string, ISession>();
        }

        /// <summary>
        /// Each call makes a new guid, so one session connected twice gets two ids and counts as
        /// two listeners.
        /// </summary>
        public string Connect(ISession session)
        {
            string sessionId = Guid.NewGuid().ToString();
            this.Sessions.TryAdd(sessionId, session);
            return sessionId;
        }

        /// <summary>
        /// Removes only the session object. Its id can stay in the bus's session lists, where Send
        /// then finds nothing and skips it.
        /// </summary>
        public void DisConnect(string sessionId)
        {
            this.Sessions.TryRemove(sessionId, out ISession session);
        }

        public List<string> Binding(List<IEventClientInfo> clientInfos, string sessionId)
        {
            return this._eventbus.Binding(clientInfos, sessionId);
        }

        public void Unbinding(List<string> guids, string sessionId)
        {
            this._eventbus.Unbinding(guids, sessionId);
        }

        /// <summary>
        /// An unknown or disconnected id is ignored without error.
        /// </summary>
        public void Send(string sessionId, string guid, IEventData eventData)
        {
            if (this.Sessions.TryGetValue(sessionId, out ISession session))
            {
                session.Send(guid, eventData);
            }
        }

        public void Stop()
        {

        }
    }
}
