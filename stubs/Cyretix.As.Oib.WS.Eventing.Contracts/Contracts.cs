// Stand-in for the OIB WS-Eventing contracts (outside code, not served by any registry): the data, message and
// service types the OIB monitoring client calls, with only the members it uses.
using System;
using System.ServiceModel;

namespace Cyretix.As.Oib.WS.Eventing.Contracts.Data
{
    public enum DeliveryModeType { OIBEVENT_PUSH, WSE }

    public class Identifier { public Identifier() { } public Identifier(string value) { Value = value; } public string Value { get; set; } public override string ToString() => Value; }
    public class Expires { public Expires() { } public Expires(DateTime value) { Value = value; } public DateTime Value { get; set; } public static implicit operator Expires(DateTime value) => new Expires(value); }

    /// <summary>Serialisable endpoint address in the WS-Addressing August 2004 form (the .NET Framework type is not in the WCF client packages).</summary>
    public class EndpointAddressAugust2004
    {
        public Uri Uri { get; set; }
        public static EndpointAddressAugust2004 FromEndpointAddress(EndpointAddress address) => address == null ? null : new EndpointAddressAugust2004 { Uri = address.Uri };
        public EndpointAddress ToEndpointAddress() => new EndpointAddress(Uri);
        public override string ToString() => Uri?.ToString();
    }

    /// <summary>XPath filter on notification messages (the .NET Framework System.ServiceModel.Dispatcher type is not in the WCF client packages).</summary>
    public class XPathMessageFilter { public XPathMessageFilter() { } public XPathMessageFilter(string xpath) { XPath = xpath; } public string XPath { get; set; } }
    public class XPathFilterAdapter { public string DataValue { get; set; } public XPathMessageFilter CreateXPathMessageFilter() => new XPathMessageFilter(DataValue); }

    public class Delivery
    {
        public Delivery() { }
        public Delivery(DeliveryModeType mode, EndpointAddress endpoint) { DeliveryModeType = mode; EndpointSerialiazable = EndpointAddressAugust2004.FromEndpointAddress(endpoint); }
        public DeliveryModeType DeliveryModeType { get; set; }
        public EndpointAddressAugust2004 EndpointSerialiazable { get; set; }
    }

    public class SubscriptionManager
    {
        public SubscriptionManager() { }
        public SubscriptionManager(Uri endpoint, Identifier identifier) { Endpoint = new EndpointAddressAugust2004 { Uri = endpoint }; Identifier = identifier; }
        public EndpointAddressAugust2004 Endpoint { get; set; }
        public Identifier Identifier { get; set; }
    }

    public class Subscription
    {
        public SubscriptionManager Manager { get; set; }
        public Delivery Delivery { get; set; }
        public Expires Expires { get; set; }
        public XPathMessageFilter Filter { get; set; }
        public string Topic { get; set; }
        public bool Paused { get; set; }
        public bool IsDeadQueue { get; set; }
        public override string ToString() => Topic + " " + Manager?.Identifier + " -> " + Delivery?.EndpointSerialiazable;
    }

    /// <summary>Search criteria of GetSubscriptions: by id, or by delivery endpoint, within a topic ("*" = any).</summary>
    public class SubscriptionDescriptor
    {
        public SubscriptionDescriptor() { }
        public SubscriptionDescriptor(string topic) { Topic = topic; }
        public SubscriptionDescriptor(string id, string topic) { Id = id; Topic = topic; }
        public SubscriptionDescriptor(EndpointAddressAugust2004 endpoint, string topic) { Endpoint = endpoint; Topic = topic; }
        public string Id { get; set; }
        public string Topic { get; set; }
        public EndpointAddressAugust2004 Endpoint { get; set; }
    }

    public class Subscribe { public Delivery Delivery { get; set; } public Expires Expires { get; set; } public XPathMessageFilter Filter { get; set; } }
    public class Renew { public Renew() { } public Renew(Expires expires) { Expires = expires; } public Expires Expires { get; set; } }
    public class Resume { public Resume() { } public Resume(Identifier identifier, string topic) { Identifier = identifier; Topic = topic; } public Identifier Identifier { get; set; } public string Topic { get; set; } }
    public class Pause { public Pause() { } public Pause(Identifier identifier, string topic) { Identifier = identifier; Topic = topic; } public Identifier Identifier { get; set; } public string Topic { get; set; } }
    public class GetStatus { }
    public class Unsubscribe { }
}

namespace Cyretix.As.Oib.WS.Eventing.Contracts.Messages
{
    using Cyretix.As.Oib.WS.Eventing.Contracts.Data;

    public class SubscribeRequest { public string SubscriptionTopic { get; set; } public Subscribe Subscribe { get; set; } }
    public class SubscribeResult
    {
        public SubscribeResult() { }
        public SubscribeResult(SubscriptionManager manager, Expires expires, bool renewed, Delivery delivery, Subscription subscription) { SubscriptionManager = manager; Expires = expires; Renewed = renewed; Delivery = delivery; Subscription = subscription; }
        public SubscriptionManager SubscriptionManager { get; set; }
        public Expires Expires { get; set; }
        public bool Renewed { get; set; }
        public Delivery Delivery { get; set; }
        public Subscription Subscription { get; set; }
    }
    public class SubscribeResponse { public SubscribeResponse() { } public SubscribeResponse(SubscribeResult body) { Body = body; } public SubscribeResult Body { get; set; } }

    public class RenewRequest
    {
        public RenewRequest() { }
        public RenewRequest(Identifier identifier, Renew body, string topic = null) { Identifier = identifier; Body = body; SubscriptionTopic = topic; }
        public Identifier Identifier { get; set; } public Renew Body { get; set; } public string SubscriptionTopic { get; set; }
    }
    public class RenewResult { public Expires Expires { get; set; } public Subscription Subscription { get; set; } }
    public class RenewResponse { public RenewResponse() { } public RenewResponse(RenewResult body) { Body = body; } public RenewResult Body { get; set; } }

    public class GetStatusRequest
    {
        public GetStatusRequest() { }
        public GetStatusRequest(Identifier identifier, GetStatus body = null) { Identifier = identifier; Body = body ?? new GetStatus(); }
        public Identifier Identifier { get; set; } public GetStatus Body { get; set; }
    }
    public class GetStatusResult { public Subscription Subscription { get; set; } }
    public class GetStatusResponse { public GetStatusResponse() { } public GetStatusResponse(GetStatusResult body) { Body = body; } public GetStatusResult Body { get; set; } }

    public class PauseRequest { public PauseRequest() { } public PauseRequest(Pause body) { Body = body; } public Pause Body { get; set; } }
    public class PauseResponse { }
    public class ResumeRequest { public ResumeRequest() { } public ResumeRequest(Resume body) { Body = body; } public Resume Body { get; set; } }
    public class ResumeResponse { }
    public class UnsubscribeRequest { public Identifier Identifier { get; set; } public string SubscriptionTopic { get; set; } public Unsubscribe Body { get; set; } public EndpointAddressAugust2004 Endpoint { get; set; } }
    public class UnsubscribeResponse { }
    public class UpdateSubscriptionRequest { public Identifier Identifier { get; set; } public string SubscriptionTopic { get; set; } public Subscription Subscription { get; set; } }
    public class UpdateSubscriptionResponse { public Subscription Subscription { get; set; } }
}

namespace Cyretix.As.Oib.WS.Eventing.Contracts.Service
{
    using Cyretix.As.Oib.WS.Eventing.Contracts.Data;
    using Cyretix.As.Oib.WS.Eventing.Contracts.Messages;

    [ServiceContract(Namespace = "http://www.siplace.com/OIB/2008/05/WS/Eventing/Contracts/Service")]
    public interface ISubscriptionManager
    {
        [OperationContract] SubscribeResponse Subscribe(SubscribeRequest request);
        [OperationContract] RenewResponse Renew(RenewRequest request);
        [OperationContract] GetStatusResponse GetStatus(GetStatusRequest request);
        [OperationContract] PauseResponse Pause(PauseRequest request);
        [OperationContract] ResumeResponse Resume(ResumeRequest request);
        [OperationContract] UnsubscribeResponse Unsubscribe(UnsubscribeRequest request);
        [OperationContract] UpdateSubscriptionResponse UpdateSubscription(UpdateSubscriptionRequest request);
        [OperationContract] Subscription[] GetSubscriptions(SubscriptionDescriptor searchCriteria);
        [OperationContract] void CreateSubscriptionTopic(string topic);
        [OperationContract] string[] GetAvailableSubscriptionTopics();
    }
}
