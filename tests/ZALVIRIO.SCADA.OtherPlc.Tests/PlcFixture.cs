using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.OtherPlc.Tests
{
    /// <summary>
    /// The config and tag entries of these drivers; the project, device and channels are the shared
    /// DriverProjectFixture's.
    /// </summary>
    internal static class PlcFixture
    {
        public static string Cls(string type, string asm) => $"{type},{asm}.dll";

        public static JObject Config(string classType, object deviceNo = null) => new JObject
        {
            ["ClassType"] = classType,
            ["DeviceNo"] = deviceNo == null ? 1 : JToken.FromObject(deviceNo)
        };

        public static JObject IoTag(string name, string classType, string register, string regNo, string dataType, int length = 1, string bitNo = null, int min = -30000, int max = 30000, string exAddress = null, string tagType = "IO")
            => IoTagJson(name, classType, register, regNo, dataType, min: min, max: max, length: length, bitNo: bitNo, exAddress: exAddress, tagType: tagType);

        public static int FreeUdpPort()
        {
            using var probe = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            return ((IPEndPoint)probe.Client.LocalEndPoint).Port;
        }

        public static string Xor(string text) => text.Aggregate(0, (x, c) => x ^ c).ToString("X2");
    }

    /// <summary>
    /// A fake device: a frame handler takes the bytes received so far and returns how many make one
    /// request (0 while incomplete) and the reply to it (null for none). Silent drops every reply.
    /// </summary>
    internal abstract class Peer : IDisposable
    {
        public delegate int Framer(List<byte> buffer, out byte[] reply);

        protected readonly Framer Handle;
        public volatile bool Silent;

        protected Peer(Framer handle)
        {
            Handle = handle;
        }

        protected IEnumerable<byte[]> Feed(List<byte> buffer)
        {
            while (buffer.Count > 0)
            {
                byte[] reply;
                int used;
                lock (this) used = Handle(buffer, out reply);
                if (used <= 0) yield break;
                buffer.RemoveRange(0, used);
                if (reply != null && !Silent) yield return reply;
            }
        }

        public abstract void Dispose();

        /// <summary>One request per line ending in terminator (ASCII protocols).</summary>
        public static Framer Lines(byte terminator, Func<string, string> answer) => (List<byte> buffer, out byte[] reply) =>
        {
            reply = null;
            int end = buffer.IndexOf(terminator);
            if (end < 0) return 0;
            var text = Encoding.ASCII.GetString(buffer.Take(end).ToArray());
            var a = answer(text);
            if (a != null) reply = Encoding.ASCII.GetBytes(a);
            return end + 1;
        };
    }

    /// <summary>A TCP peer on 127.0.0.1.</summary>
    internal sealed class TcpPeer : Peer
    {
        private readonly LoopbackListener _listener;

        public TcpPeer(Framer handle) : base(handle)
        {
            _listener = new LoopbackListener(Serve);
        }

        public int Port => _listener.Port;

        private void Serve(Socket client)
        {
            var buffer = new List<byte>();
            var chunk = new byte[4096];
            int n;
            while ((n = client.Receive(chunk)) > 0)
            {
                buffer.AddRange(chunk.Take(n));
                foreach (var reply in Feed(buffer))
                    client.Send(reply);
            }
        }

        public override void Dispose() => _listener.Dispose();
    }

    /// <summary>A UDP peer on 127.0.0.1 answering each datagram to its sender.</summary>
    internal sealed class UdpPeer : Peer
    {
        private readonly UdpClient _udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));

        public UdpPeer(Framer handle) : base(handle)
        {
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)_udp.Client.LocalEndPoint).Port;

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var from = new IPEndPoint(IPAddress.Any, 0);
                    var data = _udp.Receive(ref from);
                    foreach (var reply in Feed(data.ToList()))
                        _udp.Send(reply, reply.Length, from);
                }
            }
            catch (Exception)
            {
            }
        }

        public override void Dispose() => _udp.Dispose();
    }

    /// <summary>
    /// A serial peer on one end of a socat pty pair; the device opens the other end (ComPort).
    /// </summary>
    internal sealed class PtyPeer : Peer
    {
        private readonly PtyPair _pty;

        public PtyPeer(Framer handle) : base(handle)
        {
            _pty = new PtyPair(Received);
        }

        public string ComPort => _pty.ComPort;

        private void Received(List<byte> buffer)
        {
            foreach (var reply in Feed(buffer))
                _pty.Write(reply);
        }

        public override void Dispose() => _pty.Dispose();
    }
}
