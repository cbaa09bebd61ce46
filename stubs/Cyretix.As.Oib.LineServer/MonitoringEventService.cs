// Plain stand-in for the SIPLACE OIB monitoring event service of the line server (a server that commands placement
// machines, not rebuilt): an in-memory WS-Eventing subscription manager that records the subscribe/renew/unsubscribe
// calls, and Publish, which sends a monitoring notification to every live subscription of the topic, at its delivery
// endpoint, over the stand-ins' plain transport (Cyretix.As.Oib.Common PlainTcp.cs: TCP, one JSON line per call and
// reply). LineServer serves it on port 1405.
using System;
using System.Collections.Concurrent;
using System.Linq;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.Monitoring.Proxy.Business;
using Cyretix.As.Oib.WS.Eventing.Contracts.Data;
using Cyretix.As.Oib.WS.Eventing.Contracts.Messages;
using Cyretix.As.Oib.WS.Eventing.Contracts.Service;

namespace Cyretix.As.Oib.Monitoring.Proxy.StandIn
{
    public class MonitoringEventService : ISubscriptionManager
    {
        private readonly Uri _address;
        private readonly ConcurrentDictionary<string, Subscription> _subscriptions = new ConcurrentDictionary<string, Subscription>();
        private readonly ConcurrentDictionary<string, bool> _topics = new ConcurrentDictionary<string, bool>();

        public MonitoringEventService(string address) { _address = new Uri(address); }

        /// <summary>Every call as "Operation id", in order.</summary>
        public ConcurrentQueue<string> Calls { get; } = new ConcurrentQueue<string>();
        public Subscription[] Subscriptions => _subscriptions.Values.ToArray();

        public SubscribeResponse Subscribe(SubscribeRequest request)
        {
            var id = new Identifier("uuid:" + Guid.NewGuid());
            var subscription = new Subscription
            {
                Manager = new SubscriptionManager(_address, id),
                Delivery = request.Subscribe.Delivery,
                Expires = request.Subscribe.Expires,
                Filter = request.Subscribe.Filter,
                Topic = request.SubscriptionTopic
            };
            _subscriptions[id.Value] = subscription;
            Calls.Enqueue("Subscribe " + id.Value);
            return new SubscribeResponse(new SubscribeResult(subscription.Manager, subscription.Expires, false, subscription.Delivery, subscription));
        }

        public RenewResponse Renew(RenewRequest request)
        {
            var subscription = Find(request.Identifier);
            subscription.Expires = request.Body.Expires;
            Calls.Enqueue("Renew " + request.Identifier.Value);
            return new RenewResponse(new RenewResult { Expires = subscription.Expires, Subscription = subscription });
        }

        public GetStatusResponse GetStatus(GetStatusRequest request) => new GetStatusResponse(new GetStatusResult { Subscription = Find(request.Identifier) });

        public PauseResponse Pause(PauseRequest request) { Find(request.Body.Identifier).Paused = true; Calls.Enqueue("Pause " + request.Body.Identifier.Value); return new PauseResponse(); }
        public ResumeResponse Resume(ResumeRequest request) { Find(request.Body.Identifier).Paused = false; Calls.Enqueue("Resume " + request.Body.Identifier.Value); return new ResumeResponse(); }

        public UnsubscribeResponse Unsubscribe(UnsubscribeRequest request)
        {
            if (!_subscriptions.TryRemove(request.Identifier.Value, out _))
                throw new System.ServiceModel.FaultException("Unknown subscription " + request.Identifier.Value);
            Calls.Enqueue("Unsubscribe " + request.Identifier.Value);
            return new UnsubscribeResponse();
        }

        public UpdateSubscriptionResponse UpdateSubscription(UpdateSubscriptionRequest request)
        {
            Find(request.Identifier);
            _subscriptions[request.Identifier.Value] = request.Subscription;
            return new UpdateSubscriptionResponse { Subscription = request.Subscription };
        }

        /// <summary>By id, or by delivery endpoint, within the topic (null or "*" = any topic).</summary>
        public Subscription[] GetSubscriptions(SubscriptionDescriptor searchCriteria) =>
            _subscriptions.Values.Where(s =>
                (searchCriteria.Id == null || s.Manager.Identifier.Value == searchCriteria.Id) &&
                (searchCriteria.Topic == null || searchCriteria.Topic == "*" || searchCriteria.Topic == s.Topic) &&
                (searchCriteria.Endpoint == null || Uri.Compare(searchCriteria.Endpoint.Uri, s.Delivery.EndpointSerialiazable.Uri, UriComponents.AbsoluteUri, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0))
            .ToArray();

        public void CreateSubscriptionTopic(string topic) => _topics[topic] = true;
        public string[] GetAvailableSubscriptionTopics() => _topics.Keys.ToArray();

        /// <summary>Sends the notification (BoardProcessedData or StationEventComposite) to the live, unpaused subscriptions of the topic; returns how many took it.</summary>
        public int Publish(string topic, object notification) =>
            _subscriptions.Values.Where(s => s.Topic == topic && !s.Paused && (s.Expires == null || s.Expires.Value > DateTime.UtcNow))
                .Count(s => Deliver(s.Delivery.EndpointSerialiazable.Uri, notification));

        private static bool Deliver(Uri endpoint, object notification)
        {
            try { return (bool)PlainTcp.Call(endpoint, notification is BoardProcessedData ? "BoardProcessed" : "StationEvent", new[] { notification }, typeof(bool)); }
            catch (System.ServiceModel.CommunicationException) { return false; }
        }

        private Subscription Find(Identifier id)
        {
            if (id == null || !_subscriptions.TryGetValue(id.Value, out var subscription))
                throw new System.ServiceModel.FaultException("Unknown subscription " + id);
            return subscription;
        }
    }
}
