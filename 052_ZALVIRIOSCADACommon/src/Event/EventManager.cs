using System.Collections.Generic;
using ZALVIRIO.SCADA.EventBus;
using ZALVIRIO.SCADA.EventBus.Interface;

namespace ZALVIRIO.SCADA.Common.Event
{
    /// <summary>
    /// The project's event bus with its server (publisher) and client (subscriber) ends, both
    /// joined to the bus through one in-process session.
    /// </summary>
    public class EventManager
    {
        public IEventBus EventBus { get; }
        public IEventServer EventServer { get; }
        public IEventClient EventClient { get; }

        public EventManager()
        {
            EventBus = new EventBus.EventBus();
            var session = new LocalEventSession(EventBus);
            EventServer = new EventServer();
            EventServer.Connect(session);
            EventClient = new EventClient();
            EventClient.Connect(session);
        }

        public void Start()
        {
            EventBus.Start();
            EventServer.Start();
            EventClient.Start();
        }

        public void Stop()
        {
            EventServer.Stop();
            EventClient.Stop();
            EventBus.Stop();
        }
    }

    /// <summary>
    /// Joins an EventServer and an EventClient to a bus in the same process: registrations,
    /// binds and triggers go to the bus; what the bus sends back reaches the bound handlers.
    /// </summary>
    internal class LocalEventSession : IServerSession, IClientSession, ISession
    {
        private readonly IEventBus _bus;
        private readonly string _sessionId;
        private readonly Dictionary<string, List<IEventClientInfo>> _handlers = new Dictionary<string, List<IEventClientInfo>>();

        public LocalEventSession(IEventBus bus)
        {
            _bus = bus;
            _sessionId = bus.SessionManager.Connect(this);
        }

        public void Register(IEventInfo eventInfo) => _bus.Register(eventInfo);

        public void Trigger(IEventInfo eventInfo, IEventData eventData) => _bus.Trigger(_bus.Register(eventInfo), eventData);

        public void Binding(List<IEventClientInfo> clientInfos)
        {
            var guids = _bus.SessionManager.Binding(clientInfos, _sessionId);
            lock (_handlers)
            {
                for (int i = 0; i < guids.Count; i++)
                {
                    if (!_handlers.TryGetValue(guids[i], out var list))
                        _handlers[guids[i]] = list = new List<IEventClientInfo>();
                    list.Add(clientInfos[i]);
                }
            }
        }

        public void Unbinding(List<string> guids)
        {
            _bus.SessionManager.Unbinding(guids, _sessionId);
            lock (_handlers)
                guids?.ForEach(g => _handlers.Remove(g));
        }

        public void Trigger(string guid, IEventData eventData) => _bus.Trigger(guid, eventData);

        public void Send(string guid, IEventData eventData)
        {
            List<IEventClientInfo> list;
            lock (_handlers)
            {
                if (!_handlers.TryGetValue(guid, out list))
                    return;
                list = new List<IEventClientInfo>(list);
            }
            foreach (var info in list)
            {
                if (info.EventArgsFilter == null || info.EventArgsFilter.ArgsFilter(eventData))
                    info.EventHandle?.Handle(eventData);
            }
        }

        public void Stop()
        {
            lock (_handlers)
                _handlers.Clear();
        }
    }
}
