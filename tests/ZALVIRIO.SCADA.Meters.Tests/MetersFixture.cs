using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.Meters.Tests
{
    /// <summary>The meter tag entries; the project, device and channels are the shared DriverProjectFixture's.</summary>
    internal static class MetersFixture
    {
        public static JObject IoTag(string name, string classType, string register, string regNo, string exAddress = null)
            => IoTagJson(name, classType, register, regNo, null, "ReadOnly", -1000000, 1000000, exAddress: exAddress);
    }

    /// <summary>
    /// A fake instrument on 127.0.0.1: FrameLength tells how many bytes at the start of the received
    /// bytes make one request (0: not complete yet), Reply gives the answer (null: none). Send pushes
    /// bytes to every connected client.
    /// </summary>
    internal sealed class TcpPeer : IDisposable
    {
        private readonly LoopbackListener _listener;
        public Func<List<byte>, int> FrameLength = buffer => 0;
        public Func<byte[], byte[]> Reply = request => null;
        public readonly List<byte[]> Requests = new List<byte[]>();

        public TcpPeer()
        {
            _listener = new LoopbackListener(Serve);
        }

        public int Port => _listener.Port;

        public int Clients
        {
            get { lock (_listener.Clients) return _listener.Clients.Count(c => c.Connected); }
        }

        private void Serve(Socket client)
        {
            var buffer = new List<byte>();
            var chunk = new byte[1024];
            int n;
            while ((n = client.Receive(chunk)) > 0)
            {
                buffer.AddRange(chunk.Take(n));
                int length;
                while (buffer.Count > 0 && (length = FrameLength(buffer)) > 0)
                {
                    var request = buffer.Take(length).ToArray();
                    buffer.RemoveRange(0, length);
                    lock (Requests) Requests.Add(request);
                    var reply = Reply(request);
                    if (reply != null)
                        client.Send(reply);
                }
            }
        }

        public void Send(byte[] data)
        {
            lock (_listener.Clients)
                foreach (var c in _listener.Clients.Where(c => c.Connected))
                    c.Send(data);
        }

        /// <summary>Length up to and including the first byte equal to end.</summary>
        public static int UpTo(List<byte> buffer, byte end)
        {
            var i = buffer.IndexOf(end);
            return i < 0 ? 0 : i + 1;
        }

        public void Dispose() => _listener.Dispose();
    }
}
