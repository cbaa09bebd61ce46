using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Threading;
using System.Timers;
using Cyretix.As.Oib.Common.Proxy;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.Monitoring.Proxy.Architecture.Base;
using Cyretix.As.Oib.WS.Eventing.Contracts.Data;
using Cyretix.As.Oib.WS.Eventing.Contracts.Messages;
using Cyretix.As.Oib.WS.Eventing.Contracts.Service;

namespace Cyretix.As.Oib.Monitoring.Proxy.Architecture.Objects {
   public class Subscriber : ProxyObjectBase<ISubscriptionManager> {
      private static volatile int s_lastInstanceId;
      /// <summary>
      /// Each instance gets its own number from the shared counter. It makes up SubscriberIdent,
      /// which keys the cached channels released on dispose.
      /// </summary>
      private readonly int _instanceId = ++s_lastInstanceId;
      /// <summary>
      /// This captures the context of the thread that creates the instance. It is null on threads
      /// without one, for example plain worker threads. In that case events are raised directly on
      /// the timer thread.
      /// </summary>
      private readonly SynchronizationContext _syncContext = SynchronizationContext.Current;
      private DateTime _lastRenewDateTime = DateTime.MinValue;

      private Subscription _subscription;
      private System.Timers.Timer _subscriptionTimer;
      private TimeSpan _subscriptionTimeout;
      /// <summary>
      /// When this is false, or when no context was captured, events are raised on the timer
      /// thread.
      /// </summary>
      public bool MarshalEventsToObjectCreatorThread = true;

      public Subscriber() {
         Logger.DoLog("Starting SiplaceMonitoringSubscriber() default constructor");
         // The "*" passed as the configuration name is handed to ProxyEndpointHelper as it stands.
         Factory = ProxyEndpointHelper.GetChannelFactory<ISubscriptionManager>("SubscriptionManager", "*");
      }

      public Subscriber(string endpointConfigurationName) {
         Factory = ProxyEndpointHelper.GetChannelFactory<ISubscriptionManager>("SubscriptionManager", endpointConfigurationName);
      }

      public Subscriber(EndpointAddress endpointAddress, Binding binding) {
         Factory = new ChannelFactory<ISubscriptionManager>(binding, endpointAddress);
         EndpointHelper.ApplyDefaultBehaviors(Factory);
         EndpointHelper.AddWellKnownApplicationBehavior(Factory.Endpoint);
      }

      /// <summary>
      /// A null endpoint address falls back to the configured "SubscriptionManager" endpoint, and
      /// binding is then ignored.
      /// </summary>
      internal Subscriber(EndpointAddress endpointAddress, Binding binding, bool unsubscribeOnDispose) {
         Logger.DoLog("Starting SiplaceMonitoringSubscriber({0}, {1}, {2}) constructor", endpointAddress, binding, unsubscribeOnDispose);
         UnsubscribeOnDispose = unsubscribeOnDispose;
         if (endpointAddress == null) {
            Factory = ProxyEndpointHelper.GetChannelFactory<ISubscriptionManager>("SubscriptionManager", "*");
         } else {
            Factory = new ChannelFactory<ISubscriptionManager>(binding, endpointAddress);
            EndpointHelper.ApplyDefaultBehaviors(Factory);
            EndpointHelper.AddWellKnownApplicationBehavior(Factory.Endpoint);
         }
      }

      internal bool UnsubscribeOnDispose { get; } = true;

      /// <summary>
      ///    Set the expire time span of the subscription. The minimum is 1 hour.
      ///    If not set, the default subscription timeout is used.
      ///    Prior to exceeding the expires value, the subscriber must call the Renew() method on its subscription manager to
      ///    extend the subscription.
      /// </summary>
      internal TimeSpan SubscriptionTimeout {
         // A zero TimeSpan marks the value as never set, and the default from ProxyEndpointHelper
         // is used then.
         get { return _subscriptionTimeout == default(TimeSpan) ? DefaultSubscriptionTimeout : _subscriptionTimeout; }
         set {
            // Values below one hour are rejected. This keeps the timer interval at no less than 2
            // minutes and the renew spacing at no less than 20 minutes.
            if (value < TimeSpan.FromHours(1))
               throw new ArgumentOutOfRangeException("value", value, "SubscriptionTimeout must be greater or equal to one hour!");
            _subscriptionTimeout = value;
         }
      }

      internal static TimeSpan DefaultSubscriptionTimeout => ProxyEndpointHelper.SubscriptionTimeout;

      public Subscription SingleSubscription => _subscription;

      public string DefaultTopic => "Siemens_Siplace_OIB_Monitoring_New";

      private string SubscriberIdent => "MonitoringSubscriber_" + _instanceId;

      public void Dispose() {
         ((IDisposable)this).Dispose();
      }

      public GetStatusResult GetStatus(Identifier id) {
         try {
            var res = new GetStatusRequest(id, new GetStatus());
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.GetStatus, res, Factory).Body;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "GetStatus({0}) got exception: {1}", id, e);
            throw;
         }
      }

      public GetStatusResult GetStatus(Identifier id, GetStatus status) {
         try {
            var res = new GetStatusRequest(id, status);
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.GetStatus, res, Factory).Body;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "GetStatus({0}, {1}) got exception: {2}", id, status, e);
            throw;
         }
      }

      public GetStatusResponse GetStatus(GetStatusRequest request) {
         try {
            var proxy = GetProxy();
            var res = EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.GetStatus, request, Factory);
            return res;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "GetStatus({0}) got exception: {1}", request, e);
            throw;
         }
      }

      public Subscription[] GetSubscriptions() {
         try {
            var subscriptionDescriptor = new SubscriptionDescriptor("*");
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.GetSubscriptions, subscriptionDescriptor, Factory).ToArray();
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "GetSubscriptions got exception: {0}", e);
            throw;
         }
      }

      public Subscription[] GetSubscriptions(string strTopic) {
         try {
            var subscriptionDescriptor = new SubscriptionDescriptor(strTopic);
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.GetSubscriptions, subscriptionDescriptor, Factory).ToArray();
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "GetSubscriptions({0}) got exception: {1}", strTopic, e);
            throw;
         }
      }

      public Subscription[] GetSubscriptions(SubscriptionDescriptor searchCriteria) {
         try {
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.GetSubscriptions, searchCriteria, Factory).ToArray();
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "GetSubscriptions({0}) got exception: {1}", searchCriteria, e);
            throw;
         }
      }

      public PauseResponse Pause(PauseRequest request) {
         try {
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Pause, request, Factory);
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Pause({0}) got exception: {1}", request, e);
            throw;
         }
      }

      public RenewResponse Renew(RenewRequest request) {
         try {
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Renew, request, Factory);
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Renew({0}) got exception: {1}", request, e);
            throw;
         }
      }

      public ResumeResponse Resume(ResumeRequest request) {
         try {
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Resume, request, Factory);
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Resume({0}) got exception: {1}", request, e);
            throw;
         }
      }

      public SubscribeResponse Subscribe(SubscribeRequest request) {
         try {
            var proxy = GetProxy();
            var res = EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Subscribe, request, Factory);
            // This overload records the time as the last renewal, which delays the next timed
            // renew. The other public Subscribe overloads do not do this.
            _lastRenewDateTime = DateTime.Now;
            return res;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Subscribe({0}) got exception: {1}", request, e);
            throw;
         }
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="subscribe"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, Subscribe subscribe) {
         try {
            var request = new SubscribeRequest {
               SubscriptionTopic = strTopic,
               Subscribe = subscribe
            };

            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Subscribe, request, Factory).Body;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Subscribe({0}, {1}) got exception: {2}", strTopic, subscribe, e);
            throw;
         }
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="strEndpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, string strEndpointAddress) {
         return Subscribe(strTopic, new Uri(strEndpointAddress));
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, Uri uriEndpointAddress) {
         return Subscribe(strTopic, new EndpointAddress(uriEndpointAddress));
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="endpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, EndpointAddress endpointAddress) {
         // DateTime.MaxValue requests an expiry with no practical end.
         return Subscribe(strTopic, endpointAddress, DateTime.MaxValue.ToUniversalTime());
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, EndpointAddress endpointAddress, DateTime dtExpires) {
         return Subscribe(strTopic, endpointAddress, dtExpires, DeliveryModeType.OIBEVENT_PUSH);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="strEndpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, string strEndpointAddress, DateTime dtExpires, DeliveryModeType modeType) {
         return Subscribe(strTopic, new Uri(strEndpointAddress), dtExpires, modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strEndpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strEndpointAddress, DateTime dtExpires, DeliveryModeType modeType) {
         return Subscribe(DefaultTopic, new Uri(strEndpointAddress), dtExpires, modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, Uri uriEndpointAddress, DateTime dtExpires, DeliveryModeType modeType) {
         return Subscribe(strTopic, new EndpointAddress(uriEndpointAddress), dtExpires, modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="strEndpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, string strEndpointAddress, DeliveryModeType modeType) {
         return Subscribe(strTopic, new Uri(strEndpointAddress), DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, Uri uriEndpointAddress, DeliveryModeType modeType) {
         return Subscribe(strTopic, new EndpointAddress(uriEndpointAddress),
            DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, EndpointAddress endpointAddress, DeliveryModeType modeType) {
         return Subscribe(strTopic, endpointAddress, DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, EndpointAddress endpointAddress, DateTime dtExpires,
         DeliveryModeType modeType) {
         return SubscribeInternal(strTopic, endpointAddress, dtExpires, modeType, null, null);
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="strEndpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, string strEndpointAddress) {
         // All XPathFilterAdapter overloads subscribe under DefaultTopic.
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(),
            new Uri(strEndpointAddress));
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, Uri uriEndpointAddress) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(),
            new EndpointAddress(uriEndpointAddress));
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="endpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, EndpointAddress endpointAddress) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(),
            endpointAddress, DateTime.MaxValue.ToUniversalTime());
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, EndpointAddress endpointAddress,
         DateTime dtExpires) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(), endpointAddress, dtExpires,
            DeliveryModeType.OIBEVENT_PUSH);
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="strEndpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, string strEndpointAddress,
         DateTime dtExpires, DeliveryModeType modeType) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(), new Uri(strEndpointAddress), dtExpires, modeType);
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, Uri uriEndpointAddress,
         DateTime dtExpires, DeliveryModeType modeType) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(),
            new EndpointAddress(uriEndpointAddress), dtExpires, modeType);
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="strEndpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, string strEndpointAddress,
         DeliveryModeType modeType) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(), new Uri(strEndpointAddress),
            DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, Uri uriEndpointAddress,
         DeliveryModeType modeType) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(),
            new EndpointAddress(uriEndpointAddress), DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, EndpointAddress endpointAddress,
         DeliveryModeType modeType) {
         return Subscribe(DefaultTopic, xPathFilterAdapter.CreateXPathMessageFilter(), endpointAddress,
            DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic Siemens_Siplace_OIB_Monitoring_New to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="xPathFilterAdapter"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(XPathFilterAdapter xPathFilterAdapter, EndpointAddress endpointAddress,
         DateTime dtExpires, DeliveryModeType modeType) {
         try {
            // The topic is always DefaultTopic here, whatever the filter is.
            var subscribe = new Subscribe {
               Delivery = new Delivery(modeType, endpointAddress),
               Expires = new Expires(dtExpires),
               Filter = xPathFilterAdapter.CreateXPathMessageFilter()
            };

            var request = new SubscribeRequest {
               SubscriptionTopic = DefaultTopic,
               Subscribe = subscribe
            };

            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Subscribe, request, Factory).Body;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Subscribe({0}, {1}, {2}, {3}) got exception: {4}",
               xPathFilterAdapter.DataValue, endpointAddress, dtExpires, modeType, e);
            throw;
         }
      }


      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="strEndpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         string strEndpointAddress) {
         return Subscribe(strTopic, xPathMessageFilter, new Uri(strEndpointAddress));
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         Uri uriEndpointAddress) {
         return Subscribe(strTopic, xPathMessageFilter, new EndpointAddress(uriEndpointAddress));
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="endpointAddress"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         EndpointAddress endpointAddress) {
         return Subscribe(strTopic, xPathMessageFilter, endpointAddress, DateTime.MaxValue.ToUniversalTime());
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter, EndpointAddress endpointAddress,
         DateTime dtExpires) {
         return Subscribe(strTopic, xPathMessageFilter, endpointAddress,
            dtExpires, DeliveryModeType.OIBEVENT_PUSH);
      }


      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="strEndpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         string strEndpointAddress, DateTime dtExpires, DeliveryModeType modeType) {
         return Subscribe(strTopic, xPathMessageFilter, new Uri(strEndpointAddress), dtExpires, modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         Uri uriEndpointAddress, DateTime dtExpires, DeliveryModeType modeType) {
         return Subscribe(strTopic, xPathMessageFilter, new EndpointAddress(uriEndpointAddress), dtExpires,
            modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="strEndpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         string strEndpointAddress, DeliveryModeType modeType) {
         return Subscribe(strTopic, xPathMessageFilter, new Uri(strEndpointAddress),
            DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="uriEndpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         Uri uriEndpointAddress, DeliveryModeType modeType) {
         return Subscribe(strTopic, xPathMessageFilter, new EndpointAddress(uriEndpointAddress),
            DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         EndpointAddress endpointAddress, DeliveryModeType modeType) {
         return Subscribe(strTopic, xPathMessageFilter, endpointAddress,
            DateTime.MaxValue.ToUniversalTime(), modeType);
      }

      /// <summary>
      ///    Subscribe for event topic strTopic to provide monitoring
      ///    on events issued by the Siemens_SBR_OIB_EventBridge
      /// </summary>
      /// <param name="strTopic"></param>
      /// <param name="xPathMessageFilter"></param>
      /// <param name="endpointAddress"></param>
      /// <param name="dtExpires"></param>
      /// <param name="modeType"></param>
      /// <returns></returns>
      public SubscribeResult Subscribe(string strTopic, XPathMessageFilter xPathMessageFilter,
         EndpointAddress endpointAddress, DateTime dtExpires, DeliveryModeType modeType) {
         try {
            var subscribe = new Subscribe {
               Delivery = new Delivery(modeType, endpointAddress),
               Expires = new Expires(dtExpires),
               Filter = xPathMessageFilter
            };

            var request = new SubscribeRequest {
               SubscriptionTopic = strTopic,
               Subscribe = subscribe
            };

            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Subscribe, request, Factory).Body;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Subscribe({0}, {1}, {2}, {3}, {4}) got exception: {5}", strTopic,
               xPathMessageFilter.XPath, endpointAddress, dtExpires, modeType, e);
            throw;
         }
      }

      public event SubscriptionStateInvalidEvent SubscriptionStateInvalid;

      public UnsubscribeResponse Unsubscribe(UnsubscribeRequest request) {
         try {
            var proxy = GetProxy();
            return EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Unsubscribe, request, Factory);
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Unsubscribe({0}) got exception: {1}", request, e);
            throw;
         }
      }

      /// <summary>
      ///    Unsubscribe from event topic strTopic.
      /// </summary>
      /// <param name="identifier"></param>
      /// <param name="strSubscriptionTopic"></param>
      public void Unsubscribe(Identifier identifier, string strSubscriptionTopic) {
         try {
            var request = new UnsubscribeRequest {
               Identifier = identifier,
               SubscriptionTopic = strSubscriptionTopic,
               Body = new Unsubscribe()
            };

            var proxy = GetProxy();
            EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Unsubscribe, request, Factory);
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Unsubscribe({0}, {1}) got exception: {2}", identifier, strSubscriptionTopic, e);
            throw;
         }
      }

      /// <summary>
      ///    Unsubscribe from event topic strTopic.
      /// </summary>
      /// <param name="identifier"></param>
      /// <param name="strSubscriptionTopic"></param>
      /// <param name="endpoint"></param>
      public void Unsubscribe(Identifier identifier, string strSubscriptionTopic, EndpointAddressAugust2004 endpoint) {
         try {
            var request = new UnsubscribeRequest {
               Endpoint = endpoint,
               Identifier = identifier,
               SubscriptionTopic = strSubscriptionTopic,
               Body = new Unsubscribe()
            };

            var proxy = GetProxy();
            EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Unsubscribe, request, Factory);
         } catch (Exception e) {
            // The endpoint is converted for the log, so a null endpoint would throw inside this
            // catch block.
            Logger.DoLog(Logger.LogLevel.Error, "Unsubscribe({0}, {1}, {2}) got exception: {3}", identifier, strSubscriptionTopic, endpoint.ToEndpointAddress(), e);
            throw;
         }
      }

      /// <summary>
      ///    Updates an existing subscription.
      /// </summary>
      /// <param name="request">The request to process.</param>
      public UpdateSubscriptionResponse UpdateSubscription(UpdateSubscriptionRequest request) {
         var proxy = GetProxy();
         // Channels for this call are cached under the key "Monitoring" rather than
         // SubscriberIdent. So ReleaseAllChannels in OnDispose does not cover them.
         return EndpointCache.DoReliableCallFactory("Monitoring", proxy.UpdateSubscription, request, Factory);
      }

      internal void CreateSubscriptionTopic(string strTopic) {
         var proxy = GetProxy();
         EndpointCache.DoReliableCallVoidFactory(SubscriberIdent, proxy.CreateSubscriptionTopic, strTopic, Factory);
      }

      internal void FireSubscriptionStateInvalidEvent(Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs.SubscriptionStateInvalidDetailsEventArgs args) {
         try {
            if (SubscriptionStateInvalid != null) {
               Logger.DoLog("FireSubscriptionStateInvalidEvent({0}) calling callback.", args);
               // Send blocks the timer thread until the handler has finished on the creator's
               // context. So the renewal loop resumes only after the callers have reacted.
               if (_syncContext != null && MarshalEventsToObjectCreatorThread) {
                  SendOrPostCallback doInvokeCb = delegate { SubscriptionStateInvalid(args); };
                  _syncContext.Send(doInvokeCb, null);
               } else {
                  SubscriptionStateInvalid(args);
               }
            }
         } catch (Exception ex) {
            // Exceptions from handlers are logged and not rethrown. A failing subscriber callback
            // therefore never aborts the renewal loop.
            Logger.DoLog("FireSubscriptionStateInvalidEvent callback got exception: " + ex, Logger.LogLevel.Error);
         }
      }

      /// <summary>
      ///    Returns a list of monitoring topics currently provided by this proxy
      /// </summary>
      /// <returns></returns>
      internal string[] GetAvailableMontioringTopics() {
         return new[] { DefaultTopic };
      }

      /// <summary>
      ///    Returns a list of subscription topics currently provided to monitor from this proxy
      /// </summary>
      /// <returns></returns>
      internal string[] GetAvailableSubscriptionTopics() {
         var proxy = GetProxy();
         // This call goes straight to the proxy, not through EndpointCache, and does not log on
         // failure.
         return proxy.GetAvailableSubscriptionTopics().ToArray();
      }

      internal SubscribeResult SubscribeInternal(string strTopic, EndpointAddress endpointAddress, DateTime dtExpires, DeliveryModeType modeType, Identifier subscriptionId, XPathMessageFilter xPathMessageFilter, bool saveSubscription = false) {
         SubscribeResult subscribeResult = null;
         bool renewed = false;

         // An existing subscription is looked up by identifier when one is given, otherwise by
         // delivery endpoint. The lookup is always made under DefaultTopic, while a newly created
         // subscription uses strTopic.
         SubscriptionDescriptor searchCriteria = subscriptionId != null ?
            new SubscriptionDescriptor(subscriptionId.Value, DefaultTopic) :
            new SubscriptionDescriptor(EndpointAddressAugust2004.FromEndpointAddress(endpointAddress), DefaultTopic);

         var proxy = GetProxy();
         var subscriptions = GetSubscriptions(searchCriteria).ToList();
         // Exactly one match is renewed, and resumed if paused. More than one match throws. No
         // match falls through to creating a new subscription.
         if (subscriptions.Count == 1) {
            var subscription = subscriptions[0];
            //check if we already have a subscription for this combination if yes - renew i

            Logger.DoLog(Logger.LogLevel.Normal, "Subscriber.SubscribeInternal() found existing subscription, now renewing it: {0}", subscription);
            //update the subscription
            RenewResponse renewResult = this.Renew(
               new RenewRequest(
                  subscription.Manager.Identifier, 
                  new Renew(new Expires(dtExpires)),
                  DefaultTopic)
               );

            subscription = renewResult.Body.Subscription;
            renewed = true;
            _lastRenewDateTime = DateTime.Now;
            
            //if subscription is paused, resume it
            if (subscription.Paused) {
               Logger.DoLog(Logger.LogLevel.Normal, "Subscriber.SubscribeInternal() found paused subscription, now resuming it: {0}", subscription);
               this.Resume(new ResumeRequest(new Resume(subscription.Manager.Identifier, DefaultTopic)));
               // After the resume call, the returned subscription object is marked unpaused here.
               // This keeps the result in line with the state after Resume without another status
               // query.
               renewResult.Body.Subscription.Paused = false;
            }
            // The result reports the expiry that was requested, not an expiry read back from the
            // renew response.
            subscribeResult = new SubscribeResult(new SubscriptionManager(subscription.Manager.Endpoint.Uri, subscription.Manager.Identifier), new Expires(dtExpires), true, subscription.Delivery, subscription);
         } else if (subscriptions.Count > 1) {
            throw new ArgumentException("A duplicate exception with endpoint: " + endpointAddress + " exists!");
         } 

         if (!renewed) {
            //we have no subscription yet, create a new one
            var subscribe = new Subscribe {
               Delivery = new Delivery(modeType, endpointAddress),
               Filter = xPathMessageFilter,
               Expires = new Expires(dtExpires),
            };
            var request = new SubscribeRequest {
               SubscriptionTopic = strTopic,
               Subscribe = subscribe
            };

            subscribeResult = EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Subscribe, request, Factory).Body;
            _lastRenewDateTime = DateTime.Now;
         }

         // Only calls that ask to keep the subscription store it and start the renewal timer. All
         // public Subscribe overloads pass false, so those subscriptions are never renewed
         // automatically. If subscribeResult is null, _subscription becomes null while the timer
         // still starts.
         if (saveSubscription) {
            _subscription = subscribeResult?.Subscription;
            StartSubscriptionTimer();
         }

         return subscribeResult;
      }

      internal UnsubscribeResponse Unsubscribe() {
         try {
            var request = new UnsubscribeRequest {
               Identifier = _subscription.Manager.Identifier,
               SubscriptionTopic = DefaultTopic,
               Body = new Unsubscribe()
            };

            var proxy = GetProxy();
            UnsubscribeResponse response = EndpointCache.DoReliableCallFactory(SubscriberIdent, proxy.Unsubscribe, request, Factory);
            // The timer is stopped and the stored subscription cleared only after the server call
            // succeeds. If it throws, both stay as they were.
            StopSubscriptionTimer();
            _subscription = null;

            return response;
         } catch (Exception e) {
            Logger.DoLog(Logger.LogLevel.Error, "Unsubscribe got exception: {0}", e);
            throw;
         }
      }

      #region internal methods

      private void StartSubscriptionTimer() {
         // The timer ticks at one thirtieth of SubscriptionTimeout. For the one-hour minimum that
         // is 3,600,000 / 30 = 120,000 ms, so every 2 minutes. This frequent tick only checks
         // status; actual renewals are throttled further down.
         _subscriptionTimer = new System.Timers.Timer(SubscriptionTimeout.TotalMilliseconds / 30);
         _subscriptionTimer.Elapsed += SubscriptionTimerElapsed;
         _subscriptionTimer.Enabled = true;
      }

      private void StopSubscriptionTimer() {
         if (_subscriptionTimer == null) {
            return;
         }
         _subscriptionTimer.Enabled = false;
         _subscriptionTimer.Elapsed -= SubscriptionTimerElapsed;
         _subscriptionTimer.Dispose();
         _subscriptionTimer = null;
      }

      private void SubscriptionTimerElapsed(object sender, ElapsedEventArgs e) {
         try {
            if (_subscriptionTimer != null) {
               // The timer is disabled while the handler runs. Failed renewals sleep for a minute
               // between attempts, and without this the next tick could enter the handler again.
               // The finally block turns the timer back on. If the subscription was stopped
               // meanwhile, the field is null and the timer stays off.
               _subscriptionTimer.Enabled = false;
            }

            Logger.DoLog("SubscriptionTimerElapsed started, renewing subscription.", Logger.LogLevel.Debug);
            // The counter is decremented before each attempt, so the attempts run with retry at 4,
            // 3, 2, 1 and 0. That is five attempts at most, with up to four one-minute sleeps
            // between them. The sixth pass breaks out with success still false.
            var retry = 5;
            bool success = false;
            do {
               retry--;
               if (retry < 0) {
                  break;
               }

               // Each attempt asks for expiry at the current time plus the timeout, in UTC. For
               // example, 10:00 local time with a one-hour timeout requests 11:00 local, converted
               // to UTC.
               Renew renew = new Renew { Expires = new Expires { Value = DateTime.Now.Add(SubscriptionTimeout).ToUniversalTime() } };
               // The renew uses the topic stored with the subscription, not DefaultTopic.
               RenewRequest renewRequest = new RenewRequest(_subscription.Manager.Identifier, renew, _subscription.Topic);

               var forceUpdate = false;
               try {
                  // A null status is taken to mean the server no longer knows this subscription,
                  // and it is recreated. Any exception from the status call counts as a failed
                  // attempt and is retried like a failed renew.
                  var status = GetStatus(new GetStatusRequest(_subscription.Manager.Identifier));
                  if (status != null) {
                     // Both an inactive and a paused subscription notify callers through
                     // SubscriptionStateInvalid. Only the inactive case forces an immediate renew.
                     // A paused one is not resumed here and is renewed on the normal schedule.
                     if (status.Body.Subscription.IsDeadQueue) {
                        Logger.DoLog(Logger.LogLevel.Warn, "Subscription found and in inactive state for id: {0} with Expires: {1}", _subscription.Manager.Identifier.Value, renew.Expires.Value);
                        FireSubscriptionStateInvalidEvent(new Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs.SubscriptionStateInvalidDetailsEventArgs(status.Body.Subscription));
                        forceUpdate = true;
                     } else if (status.Body.Subscription.Paused) {
                        Logger.DoLog(Logger.LogLevel.Normal, "Subscription found and in paused state for id: {0} with Expires: {1}", _subscription.Manager.Identifier.Value, renew.Expires.Value);
                        FireSubscriptionStateInvalidEvent(new Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs.SubscriptionStateInvalidDetailsEventArgs(status.Body.Subscription));
                     } else {
                        Logger.DoLog("Subscription found for id: {0} with Expires: {1}", _subscription.Manager.Identifier.Value, renew.Expires.Value);
                     }
                  } else {
                     // recreate subscription
                     Logger.DoLog("No subscription found, now recreating the subscription");


                     // Topic and delivery endpoint are read from the stored subscription, so it
                     // must still hold its delivery data for the recreation.
                     var topic = _subscription.Topic;
                     var endpointAddress = _subscription.Delivery.EndpointSerialiazable.ToEndpointAddress();
                     // Recreation goes through SubscribeInternal with saveSubscription set. So
                     // _subscription is replaced by the result and a timer is started again. The
                     // old identifier is passed so an existing server entry is found and renewed
                     // rather than duplicated. The loop is left afterwards with no separate renew.
                     this.SubscribeInternal(topic, endpointAddress, DateTime.Now.Add(SubscriptionTimeout).ToUniversalTime(), _subscription.Delivery.DeliveryModeType, _subscription.Manager?.Identifier, _subscription.Filter, true);
                     break;
                  }

                  //do not send renew events more often than 1/3 of timeout
                  if ((DateTime.Now - _lastRenewDateTime).TotalMilliseconds < SubscriptionTimeout.TotalMilliseconds / 3 && !forceUpdate) {
                     break;
                  }

                  // Renew logs and rethrows. The exception lands in the catch below and uses up
                  // one attempt.
                  Renew(renewRequest);
                  _lastRenewDateTime = DateTime.Now;
                  Logger.DoLog("SubscriptionTimerElapsed renewed subscription for id: {0} with Expires: {1}", _subscription.Manager.Identifier.Value, renew.Expires.Value);
                  success = true;
               } catch (Exception ex) {
                  if (retry > 0) {
                     Logger.DoLog("SubscriptionTimerElapsed threw Exception during renew. Retrying in one minute...", Logger.LogLevel.Warn, ex);
                     Thread.Sleep(60000);
                  } else {
                     Logger.DoLog("SubscriptionTimerElapsed threw Exception during renew. Giving up retrying.", Logger.LogLevel.Error, ex);
                  }
               }
            } while (!success);


         } catch (Exception ex) {
            Logger.DoLog("SubscriptionTimerElapsed threw Exception.", Logger.LogLevel.Error,
               ex);
         } finally {
            if (_subscriptionTimer != null) {
               _subscriptionTimer.Enabled = true;
            }
            Logger.DoLog("SubscriptionTimerElapsed finished.", Logger.LogLevel.Debug);
         }
      }

      protected override void OnDispose() {
         // The timer is stopped first, so no renewal runs while the subscription is being removed
         // or paused. The channels are released last, because the unsubscribe or pause call still
         // needs them.
         StopSubscriptionTimer();
         if (_subscription?.Manager?.Identifier != null) {
            // UnsubscribeOnDispose decides whether the server-side subscription is removed or only
            // paused. A paused subscription can be found again by endpoint and resumed by
            // SubscribeInternal.
            if (UnsubscribeOnDispose) {
               Unsubscribe();
            } else {
               Pause(new PauseRequest(new Pause(_subscription?.Manager?.Identifier, DefaultTopic)));
            }
            _subscription = null;
         }
         EndpointCache.ReleaseAllChannels(SubscriberIdent);
      }

      /// <summary>
      /// The finalizer runs the same cleanup, including server calls. Any exception is swallowed so
      /// that the finalizer thread is not brought down.
      /// </summary>
      ~Subscriber() {
         try {
            OnDispose();
         } catch {
         }
      }
      #endregion
   }
}
