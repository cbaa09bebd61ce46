// Part of the stand-in for Cyretix.As.Oib.Common: binding and channel helpers of the OIB client parts, built on the
// .NET WCF client packages. net.tcp and http(s) endpoints go over the stand-ins' plain transport (PlainTcp.cs:
// TCP, one JSON line per call and reply), inproc:// ones over the in-process transport of InProcess.cs.
using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Cyretix.As.Oib.Common.ServiceModel;
using Cyretix.As.Oib.Common.ServiceModel.Behaviors;

namespace Cyretix.As.Oib.Common.Utilities
{
    public class EndpointHelper
    {
        public static bool TcpPortSharingEnabled { get; set; }
        public static int TcpPortBandWidth { get; set; } = 10;
        /// <summary>Interval of the check-alive timer in milliseconds.</summary>
        public static int CheckAliveFrequency { get; set; } = 60000;

        public static Binding CreateBindingFromEndpointString(string endpoint, bool callback, bool reliable) =>
            CreateBindingFromEndpointString(endpoint, "", TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(1), callback, reliable);

        public static Binding CreateBindingFromEndpointString(string endpoint, string bindingConfiguration, TimeSpan closeTimeout, TimeSpan openTimeout, TimeSpan receiveTimeout, TimeSpan sendTimeout, bool callback, bool reliable = false)
        {
            Binding binding;
            string scheme = new Uri(endpoint.Replace('\\', '/')).Scheme;
            if (scheme == InProcessServer.Scheme || InProcessServer.IsRegistered(endpoint)) binding = new InProcessBinding();
            else if (scheme == Uri.UriSchemeNetTcp || scheme == Uri.UriSchemeHttp || scheme == Uri.UriSchemeHttps) binding = new PlainTcpBinding();
            else throw new ArgumentException("Unsupported endpoint scheme: " + endpoint, nameof(endpoint));
            binding.CloseTimeout = closeTimeout; binding.OpenTimeout = openTimeout; binding.ReceiveTimeout = receiveTimeout; binding.SendTimeout = sendTimeout;
            return binding;
        }

        /// <summary>Factory for a contract from an endpoint string (or, when empty, the appSetting named strName).</summary>
        protected static ChannelFactory<T> GetChannelFactoryInternal<T>(string strName, string endpoint, bool callback) =>
            GetChannelFactoryInternal<T>(strName, endpoint, callback, TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(1), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(1));

        protected static ChannelFactory<T> GetChannelFactoryInternal<T>(string strName, string endpoint, bool callback, TimeSpan closeTimeout, TimeSpan openTimeout, TimeSpan receiveTimeout, TimeSpan sendTimeout)
        {
            if (string.IsNullOrEmpty(endpoint)) endpoint = GetAppSettingString(strName, null);
            if (string.IsNullOrEmpty(endpoint)) throw new ConfigurationErrorsException("No endpoint is configured for " + strName);
            endpoint = ReplaceLocalhost(endpoint);
            var factory = new ChannelFactory<T>(CreateBindingFromEndpointString(endpoint, "", closeTimeout, openTimeout, receiveTimeout, sendTimeout, callback), new EndpointAddress(endpoint));
            ApplyDefaultBehaviors(factory);
            return factory;
        }

        public static string ReplaceLocalhost(string endpoint) =>
            endpoint == null ? null : System.Text.RegularExpressions.Regex.Replace(endpoint, "//localhost([:/])", "//" + Environment.MachineName + "$1", System.Text.RegularExpressions.RegexOptions.IgnoreCase);

        public static void ApplyDefaultBehaviors(ChannelFactory factory) => InProcessBinding.Prepare(factory.Endpoint);
        public static void AddWellKnownApplicationBehavior(ServiceEndpoint endpoint) => endpoint.AddWellKnownApplicationBehavior(null);

        protected static string GetAppSettingString(string key, string defaultValue) => ConfigurationManager.AppSettings[key] ?? defaultValue;
        protected static bool GetAppSettingBool(string key, bool defaultValue) => bool.TryParse(ConfigurationManager.AppSettings[key], out bool b) ? b : defaultValue;
        protected static TimeSpan GetTS(string key, TimeSpan defaultValue) => TimeSpan.TryParse(ConfigurationManager.AppSettings[key], out TimeSpan t) ? t : defaultValue;
    }

    /// <summary>Channels cached per caller ident; a call that fails on communication drops the channel and is tried once more.</summary>
    public static class EndpointCache
    {
        private static readonly ConcurrentDictionary<string, ConcurrentDictionary<ChannelFactory, object>> s_channels = new ConcurrentDictionary<string, ConcurrentDictionary<ChannelFactory, object>>();

        public static TResponse DoReliableCallFactory<T, TRequest, TResponse>(string ident, Func<TRequest, TResponse> call, TRequest request, ChannelFactory<T> factory)
        {
            try { return call(request); }
            catch (CommunicationException) when (!(call.Target is ICommunicationObject co) || co.State == CommunicationState.Faulted)
            {
                ReleaseChannel(ident, factory);
                var retry = (Func<TRequest, TResponse>)Delegate.CreateDelegate(typeof(Func<TRequest, TResponse>), GetChannel(ident, factory), call.Method);
                return retry(request);
            }
        }

        public static void DoReliableCallVoidFactory<T, TRequest>(string ident, Action<TRequest> call, TRequest request, ChannelFactory<T> factory) =>
            DoReliableCallFactory<T, TRequest, bool>(ident, r => { call(r); return true; }, request, factory);

        public static T GetChannel<T>(string ident, ChannelFactory<T> factory) =>
            (T)s_channels.GetOrAdd(ident, _ => new ConcurrentDictionary<ChannelFactory, object>()).GetOrAdd(factory, f => ((ChannelFactory<T>)f).CreateChannel());

        private static void ReleaseChannel(string ident, ChannelFactory factory)
        {
            if (s_channels.TryGetValue(ident, out var channels) && channels.TryRemove(factory, out object channel)) ((ICommunicationObject)channel).Abort();
        }

        public static void ReleaseAllChannels(string ident)
        {
            if (!s_channels.TryRemove(ident, out var channels)) return;
            foreach (var channel in channels.Values)
            {
                var co = (ICommunicationObject)channel;
                try { if (co.State == CommunicationState.Opened) co.Close(); else co.Abort(); } catch (Exception) { co.Abort(); }
            }
        }
    }
}

namespace Cyretix.As.Oib.Common.ServiceModel.Behaviors
{
    public static class EndpointBehaviorExtensions
    {
        /// <summary>Stamps each request with this client's id and application version (see ClientIdMessageInspector).</summary>
        public static ClientIdMessageInspector AddClientIdBehavior(this ServiceEndpoint endpoint)
        {
            InProcessBinding.Prepare(endpoint);
            var inspector = endpoint.EndpointBehaviors.Contains(typeof(ClientIdMessageInspector)) ? (ClientIdMessageInspector)endpoint.EndpointBehaviors[typeof(ClientIdMessageInspector)] : null;
            if (inspector == null) endpoint.EndpointBehaviors.Add(inspector = new ClientIdMessageInspector());
            return inspector;
        }

        public static void AddWellKnownApplicationBehavior(this ServiceEndpoint endpoint, string contractsVersion)
        {
            InProcessBinding.Prepare(endpoint);
            endpoint.AddClientIdBehavior().ContractsVersion = contractsVersion;
        }
    }

    /// <summary>Adds a client-id header (and the contracts version) to every outgoing request.</summary>
    public class ClientIdMessageInspector : IEndpointBehavior
    {
        public static string AdditionalClientInfo { get; set; }
        public string ClientId { get; private set; } = Guid.NewGuid().ToString();
        public string ContractsVersion { get; set; }
        public void Restart(bool newClientId) { if (newClientId) ClientId = Guid.NewGuid().ToString(); }
        public void CloseClientStatusCallback() { }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime) => clientRuntime.ClientMessageInspectors.Add(new Inspector(this));
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher) { }
        public void Validate(ServiceEndpoint endpoint) { }

        private sealed class Inspector : System.ServiceModel.Dispatcher.IClientMessageInspector
        {
            private readonly ClientIdMessageInspector _owner;
            internal Inspector(ClientIdMessageInspector owner) { _owner = owner; }
            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                request.Headers.Add(MessageHeader.CreateHeader("ClientId", "http://www.siplace.com/OIB", _owner.ClientId + (AdditionalClientInfo == null ? "" : ";" + AdditionalClientInfo)));
                if (_owner.ContractsVersion != null) request.Headers.Add(MessageHeader.CreateHeader("ContractsVersion", "http://www.siplace.com/OIB", _owner.ContractsVersion));
                return null;
            }
            public void AfterReceiveReply(ref Message reply, object correlationState) { }
        }
    }

    public static class ClientIdManager
    {
        /// <summary>Drops the client-id inspector kept for an address (the stand-in keeps one per endpoint behaviour, so nothing is held).</summary>
        public static void RemoveSPIMessageInspector(string address) { }
    }
}
