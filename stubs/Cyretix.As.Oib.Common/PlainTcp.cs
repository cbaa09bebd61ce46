// Part of the stand-in for Cyretix.As.Oib.Common: the plain transport the OIB stand-ins share in place of WCF's
// net.tcp and http framing (the .NET WCF client packages serve no listener, and the stand-in line server speaks no
// WCF). One call is one TCP connection carrying one line of UTF-8 JSON each way:
//   request {"To":"<endpoint address>","Action":"<operation>","Args":[<arguments>]}
//   reply   {"Result":<return value>} or {"Fault":"<reason>","Detail":<fault detail>}
// PlainTcpBinding sends a client's contract calls this way; PlainTcpHost takes them and calls the operation of the
// same name on the object it serves (a fault of the operation goes back and is thrown as FaultException there).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Cyretix.As.Oib.Common.ServiceModel
{
    /// <summary>Binding of the plain transport; calls go to the host and port of the endpoint address.</summary>
    public class PlainTcpBinding : InProcessBinding
    {
        public override string Scheme => "net.tcp";
        protected override Func<Uri, Message, Message> Dispatcher => PlainTcp.Dispatch;
    }

    public static class PlainTcp
    {
        /// <summary>Sends one call and returns its result as returnType; a fault comes back as FaultException (FaultException&lt;T&gt; for a detail of one of faultTypes).</summary>
        public static object Call(Uri address, string action, object[] args, Type returnType, IEnumerable<Type> faultTypes = null, TimeSpan timeout = default)
        {
            JsonElement reply;
            try
            {
                using (var client = new TcpClient())
                {
                    int ms = timeout <= TimeSpan.Zero || timeout.TotalMilliseconds > int.MaxValue ? 0 : (int)timeout.TotalMilliseconds;
                    client.SendTimeout = client.ReceiveTimeout = ms;
                    client.Connect(address.Host, address.Port < 0 ? 808 : address.Port);
                    var stream = client.GetStream();
                    var writer = new StreamWriter(stream, new UTF8Encoding(false));
                    writer.WriteLine(JsonSerializer.Serialize(new { To = address.ToString(), Action = action, Args = args ?? new object[0] }));
                    writer.Flush();
                    string line = new StreamReader(stream, Encoding.UTF8).ReadLine() ?? throw new CommunicationException("No reply from " + address);
                    reply = JsonDocument.Parse(line).RootElement.Clone();
                }
            }
            catch (Exception e) when (e is SocketException || e is IOException)
            {
                throw new EndpointNotFoundException("Could not reach " + address + ": " + e.Message, e);
            }
            if (reply.TryGetProperty("Fault", out JsonElement fault))
            {
                reply.TryGetProperty("Detail", out JsonElement detail);
                Type detailType = detail.ValueKind == JsonValueKind.Object ? faultTypes?.FirstOrDefault() : null;
                if (detailType == null) throw new FaultException(fault.GetString());
                var typed = typeof(FaultException<>).MakeGenericType(detailType);
                throw (Exception)Activator.CreateInstance(typed, detail.Deserialize(detailType), new FaultReason(fault.GetString()));
            }
            return returnType == typeof(void) || !reply.TryGetProperty("Result", out JsonElement result) ? null : result.Deserialize(returnType);
        }

        internal static Message Dispatch(Uri address, Message request)
        {
            var call = (InProcessCall)request.Properties[InProcessCall.PropertyName];
            var reply = Message.CreateMessage(request.Version, call.Action + "Response");
            try
            {
                var faults = call.Method.GetCustomAttributes<FaultContractAttribute>().Select(f => f.DetailType);
                call.Result = Call(address, call.Method.Name, call.Arguments, call.Method.ReturnType, faults);
            }
            catch (FaultException e) { call.Error = e; }
            reply.Properties[InProcessCall.PropertyName] = call;
            return reply;
        }
    }

    /// <summary>Listens on the addresses and port, and answers each call with the operation of the served object.</summary>
    public sealed class PlainTcpHost : IDisposable
    {
        private readonly List<TcpListener> _listeners = new List<TcpListener>();
        private readonly object _service;

        public PlainTcpHost(IEnumerable<IPAddress> addresses, int port, object service)
        {
            _service = service;
            foreach (var address in addresses)
            {
                var listener = new TcpListener(address, port);
                listener.Start();
                _listeners.Add(listener);
                Task.Run(() => Accept(listener));
            }
        }

        private async Task Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = await listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    var stream = client.GetStream();
                    string line = new StreamReader(stream, Encoding.UTF8).ReadLine();
                    if (line == null) return;
                    var writer = new StreamWriter(stream, new UTF8Encoding(false));
                    writer.WriteLine(Answer(JsonDocument.Parse(line).RootElement));
                    writer.Flush();
                }
                catch (Exception) { }
            }
        }

        private string Answer(JsonElement request)
        {
            string action = request.GetProperty("Action").GetString();
            MethodInfo method = _service.GetType().GetMethod(action);
            if (method == null) return JsonSerializer.Serialize(new { Fault = "The action " + action + " is not served here" });
            var args = request.GetProperty("Args").EnumerateArray().ToArray();
            var parameters = method.GetParameters();
            try
            {
                object result = method.Invoke(_service, parameters.Select((p, i) => i < args.Length ? args[i].Deserialize(p.ParameterType) : null).ToArray());
                return JsonSerializer.Serialize(new { Result = result });
            }
            catch (TargetInvocationException e)
            {
                object detail = e.InnerException.GetType().IsGenericType ? e.InnerException.GetType().GetProperty("Detail")?.GetValue(e.InnerException) : null;
                return JsonSerializer.Serialize(new { Fault = e.InnerException.Message, Detail = detail });
            }
        }

        public void Dispose() => _listeners.ForEach(l => l.Stop());
    }
}
