// Part of the stand-in for Cyretix.As.Oib.Common: an "inproc://" WCF transport, so that the OIB client parts can
// talk to a plain in-process stand-in of a server (no ServiceHost exists in the .NET WCF client packages).
// A client endpoint whose address starts with inproc:// gets InProcessBinding from EndpointHelper; its calls go,
// unserialized, to the object registered for that address with InProcessServer.Register.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Cyretix.As.Oib.Common.ServiceModel
{
    /// <summary>Registry of in-process servers by address; a server object implements the service contracts it serves.</summary>
    public static class InProcessServer
    {
        private static readonly ConcurrentDictionary<string, object> s_servers = new ConcurrentDictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public const string Scheme = "inproc";

        public static void Register(string address, object server) => s_servers[Key(address)] = server;
        public static void Unregister(string address) => s_servers.TryRemove(Key(address), out _);
        /// <summary>True when an in-process server is registered at the address (of any scheme).</summary>
        public static bool IsRegistered(string address) => address != null && s_servers.ContainsKey(Key(address));
        public static bool IsInProcess(string address) => address != null && address.StartsWith(Scheme + "://", StringComparison.OrdinalIgnoreCase);
        private static string Key(string address) => new Uri(address.Replace('\\', '/')).GetLeftPart(UriPartial.Path).TrimEnd('/');

        internal static Message Dispatch(Uri address, Message request)
        {
            var call = (InProcessCall)request.Properties[InProcessCall.PropertyName];
            var reply = Message.CreateMessage(request.Version, call.Action + "Response");
            if (!s_servers.TryGetValue(Key(address.ToString()), out object server))
                throw new EndpointNotFoundException("No in-process server is registered at " + address);
            if (!call.Method.DeclaringType.IsInstanceOfType(server))
                throw new ActionNotSupportedException(server.GetType().Name + " does not serve " + call.Method.DeclaringType.Name);
            try { call.Result = call.Method.Invoke(server, call.Arguments); }
            catch (TargetInvocationException e) { call.Error = e.InnerException; }
            reply.Properties[InProcessCall.PropertyName] = call;
            return reply;
        }
    }

    internal sealed class InProcessCall
    {
        internal const string PropertyName = "Cyretix.InProcessCall";
        internal string Action; internal MethodInfo Method; internal object[] Arguments; internal object Result; internal Exception Error;
    }

    /// <summary>Binding of the inproc:// scheme.</summary>
    public class InProcessBinding : Binding
    {
        public override string Scheme => InProcessServer.Scheme;
        public override BindingElementCollection CreateBindingElements() =>
            new BindingElementCollection { new TextMessageEncodingBindingElement(), new InProcessTransportBindingElement(Dispatcher) };

        /// <summary>Takes a request to an address and returns its reply (here: the in-process server's).</summary>
        protected virtual Func<Uri, Message, Message> Dispatcher => InProcessServer.Dispatch;

        /// <summary>Passes call arguments to the server without serialising them (the endpoint must use this binding).</summary>
        internal static void Prepare(ServiceEndpoint endpoint)
        {
            if (!(endpoint.Binding is InProcessBinding)) return;
            foreach (OperationDescription op in endpoint.Contract.Operations)
            {
                op.Behaviors.Remove<DataContractSerializerOperationBehavior>();
                op.Behaviors.Remove<XmlSerializerOperationBehavior>();
                if (op.Behaviors.Find<InProcessOperationBehavior>() == null) op.Behaviors.Add(new InProcessOperationBehavior());
            }
        }
    }

    internal sealed class InProcessOperationBehavior : IOperationBehavior
    {
        public void AddBindingParameters(OperationDescription operationDescription, BindingParameterCollection bindingParameters) { }
        public void ApplyClientBehavior(OperationDescription operationDescription, ClientOperation clientOperation)
        {
            clientOperation.Formatter = new InProcessFormatter(operationDescription);
            clientOperation.SerializeRequest = true;
            clientOperation.DeserializeReply = !operationDescription.IsOneWay;
        }
        public void ApplyDispatchBehavior(OperationDescription operationDescription, DispatchOperation dispatchOperation) { }
        public void Validate(OperationDescription operationDescription) { }
    }

    internal sealed class InProcessFormatter : IClientMessageFormatter
    {
        private readonly OperationDescription _op;
        internal InProcessFormatter(OperationDescription op) { _op = op; }

        public Message SerializeRequest(MessageVersion messageVersion, object[] parameters)
        {
            var call = new InProcessCall { Action = _op.Messages[0].Action, Method = _op.SyncMethod ?? _op.TaskMethod, Arguments = (object[])parameters.Clone() };
            var message = Message.CreateMessage(messageVersion, call.Action);
            message.Properties[InProcessCall.PropertyName] = call;
            return message;
        }

        public object DeserializeReply(Message message, object[] parameters)
        {
            var call = (InProcessCall)message.Properties[InProcessCall.PropertyName];
            if (call.Error != null) ExceptionDispatchInfo.Capture(call.Error).Throw();
            // out/ref arguments come back in declaration order
            var byRef = call.Method.GetParameters().Where(p => p.ParameterType.IsByRef).Select(p => call.Arguments[p.Position]).ToArray();
            Array.Copy(byRef, parameters, Math.Min(byRef.Length, parameters.Length));
            return call.Result;
        }
    }

    internal sealed class InProcessTransportBindingElement : TransportBindingElement
    {
        private readonly Func<Uri, Message, Message> _dispatch;
        internal InProcessTransportBindingElement(Func<Uri, Message, Message> dispatch) { _dispatch = dispatch; }
        public override string Scheme => InProcessServer.Scheme;
        public override BindingElement Clone() => new InProcessTransportBindingElement(_dispatch);
        public override bool CanBuildChannelFactory<TChannel>(BindingContext context) => typeof(TChannel) == typeof(IRequestChannel);
        public override IChannelFactory<TChannel> BuildChannelFactory<TChannel>(BindingContext context) => (IChannelFactory<TChannel>)(object)new InProcessChannelFactory(context.Binding, _dispatch);
    }

    internal sealed class InProcessChannelFactory : ChannelFactoryBase<IRequestChannel>
    {
        private readonly Func<Uri, Message, Message> _dispatch;
        internal InProcessChannelFactory(IDefaultCommunicationTimeouts timeouts, Func<Uri, Message, Message> dispatch) : base(timeouts) { _dispatch = dispatch; }
        protected override IRequestChannel OnCreateChannel(EndpointAddress address, Uri via) => new InProcessRequestChannel(this, address, via, _dispatch);
        protected override void OnOpen(TimeSpan timeout) { }
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => new CompletedAsyncResult(callback, state, null);
        protected override void OnEndOpen(IAsyncResult result) { }
    }

    internal sealed class InProcessRequestChannel : ChannelBase, IRequestChannel
    {
        private readonly Func<Uri, Message, Message> _dispatch;
        internal InProcessRequestChannel(ChannelManagerBase manager, EndpointAddress address, Uri via, Func<Uri, Message, Message> dispatch) : base(manager) { RemoteAddress = address; Via = via ?? address.Uri; _dispatch = dispatch; }
        public EndpointAddress RemoteAddress { get; }
        public Uri Via { get; }
        public Message Request(Message message) => _dispatch(RemoteAddress.Uri, message);
        public Message Request(Message message, TimeSpan timeout) => Request(message);
        public IAsyncResult BeginRequest(Message message, AsyncCallback callback, object state) => BeginRequest(message, DefaultSendTimeout, callback, state);
        public IAsyncResult BeginRequest(Message message, TimeSpan timeout, AsyncCallback callback, object state)
        {
            try { return new CompletedAsyncResult(callback, state, Request(message)); }
            catch (Exception e) { return new CompletedAsyncResult(callback, state, null, e); }
        }
        public Message EndRequest(IAsyncResult result) => (Message)((CompletedAsyncResult)result).End();
        protected override void OnAbort() { }
        protected override void OnClose(TimeSpan timeout) { }
        protected override void OnOpen(TimeSpan timeout) { }
        protected override IAsyncResult OnBeginClose(TimeSpan timeout, AsyncCallback callback, object state) => new CompletedAsyncResult(callback, state, null);
        protected override IAsyncResult OnBeginOpen(TimeSpan timeout, AsyncCallback callback, object state) => new CompletedAsyncResult(callback, state, null);
        protected override void OnEndClose(IAsyncResult result) { }
        protected override void OnEndOpen(IAsyncResult result) { }
    }

    internal sealed class CompletedAsyncResult : IAsyncResult
    {
        private readonly object _value; private readonly Exception _error;
        internal CompletedAsyncResult(AsyncCallback callback, object state, object value, Exception error = null)
        { AsyncState = state; _value = value; _error = error; callback?.Invoke(this); }
        public object AsyncState { get; }
        public System.Threading.WaitHandle AsyncWaitHandle => new System.Threading.ManualResetEvent(true);
        public bool CompletedSynchronously => true;
        public bool IsCompleted => true;
        internal object End() { if (_error != null) ExceptionDispatchInfo.Capture(_error).Throw(); return _value; }
    }
}
