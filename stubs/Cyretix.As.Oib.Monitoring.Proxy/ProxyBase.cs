// Stand-in for the base layer of the OIB Monitoring proxy (outside code, not served by any registry): the channel
// owning base class, the endpoint helper and the subscription event types that the monitoring subscriber uses.
using System;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Utilities;
using Cyretix.As.Oib.WS.Eventing.Contracts.Data;

namespace Cyretix.As.Oib.Monitoring.Proxy
{
    /// <summary>Endpoint settings of the monitoring proxy (appSettings "Cyretix.As.Oib.Monitoring.Proxy.*").</summary>
    public class ProxyEndpointHelper : EndpointHelper
    {
        public static TimeSpan SubscriptionTimeout => GetTS("Cyretix.As.Oib.Monitoring.Proxy.SubscriptionTimeout", TimeSpan.FromHours(1));

        /// <summary>Factory for the named endpoint; the address comes from appSetting "Cyretix.As.Oib.Monitoring.Proxy.&lt;name&gt;" ("*" = default configuration).</summary>
        public static ChannelFactory<T> GetChannelFactory<T>(string name, string endpointConfigurationName) =>
            GetChannelFactoryInternal<T>("Cyretix.As.Oib.Monitoring.Proxy." + name, null, false);
    }
}

namespace Cyretix.As.Oib.Monitoring.Proxy.Architecture.Base
{
    /// <summary>Owns a channel factory and one channel of the contract T; the channel is recreated when it faulted.</summary>
    public abstract class ProxyObjectBase<T> : IDisposable where T : class
    {
        private T _proxy;
        private bool _disposed;
        public ChannelFactory<T> Factory { get; protected set; }

        public T GetProxy()
        {
            var channel = _proxy as ICommunicationObject;
            if (_proxy == null || channel.State == CommunicationState.Faulted || channel.State == CommunicationState.Closed)
            {
                channel?.Abort();
                _proxy = Factory.CreateChannel();
            }
            return _proxy;
        }

        protected virtual void OnDispose() { }

        void IDisposable.Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            try { OnDispose(); }
            finally
            {
                (_proxy as ICommunicationObject)?.Abort();
                if (Factory != null && Factory.State == CommunicationState.Opened) Factory.Close(); else Factory?.Abort();
                GC.SuppressFinalize(this);
            }
        }
    }

    public delegate void SubscriptionStateInvalidEvent(Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs.SubscriptionStateInvalidDetailsEventArgs args);
}

namespace Cyretix.As.Oib.Monitoring.Proxy.Business.EventArgs
{
    public class SubscriptionStateInvalidDetailsEventArgs : System.EventArgs
    {
        public SubscriptionStateInvalidDetailsEventArgs(Subscription subscription) { Subscription = subscription; }
        public Subscription Subscription { get; }
    }
}
