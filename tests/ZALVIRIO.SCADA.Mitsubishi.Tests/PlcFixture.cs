using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Common;
using ZALVIRIO.SCADA.IOCore.Tag;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.Mitsubishi.Tests
{
    /// <summary>
    /// The Mitsubishi device and tag entries and the tags' write status; the project and channels are
    /// the shared DriverProjectFixture's.
    /// </summary>
    internal static class PlcFixture
    {
        public static WriteValueStatus WriteStatus(IProject project, string fullName) => ((IIOTag)project.Objects[fullName]).WriteValueStatus;

        public static JObject Device(string driver, string deviceType, JObject protocolConfig, JObject channel, params JObject[] tags)
        {
            protocolConfig["ClassType"] = $"ZALVIRIO.SCADA.IO.{driver}.{deviceType}Config,ZALVIRIO.SCADA.IO.{driver}.dll";
            return DriverProjectFixture.Device($"ZALVIRIO.SCADA.IO.{driver}.{deviceType}Device,ZALVIRIO.SCADA.IO.{driver}.dll", deviceType, "Plc1", protocolConfig, channel, tags);
        }

        public static JObject Word(string name, string register, string regNo)
            => IoTagJson(name, "Int16IOTag", register, regNo, "Int16", min: short.MinValue, max: short.MaxValue);   // values are clamped to the tag's range

        public static JObject Bit(string name, string register, string regNo) => IoTagJson(name, "BoolIOTag", register, regNo, "Boolean");
    }

    /// <summary>
    /// The memory of a fake PLC: word devices (D, R, ...) and bit devices (M, X, Y, ...) by name and
    /// number, plus the faults a test sets (an error end code, silence, a spoilt check).
    /// </summary>
    internal class PlcMemory
    {
        private readonly Dictionary<string, ushort[]> _words = new Dictionary<string, ushort[]>();
        private readonly Dictionary<string, bool[]> _bits = new Dictionary<string, bool[]>();
        public int EndCode;
        public bool Silent;
        public bool BadCheck;

        public ushort[] Words(string name)
        {
            lock (_words)
                return _words.TryGetValue(name, out var w) ? w : _words[name] = new ushort[65536];
        }

        public bool[] Bits(string name)
        {
            lock (_bits)
                return _bits.TryGetValue(name, out var b) ? b : _bits[name] = new bool[65536];
        }
    }

    /// <summary>
    /// A PLC peer on 127.0.0.1: each request (one receive; the driver sends one and waits) goes to
    /// Answer, whose bytes are sent back (null: no answer).
    /// </summary>
    internal abstract class TcpPlc : IDisposable
    {
        private readonly LoopbackListener _listener;
        public readonly PlcMemory Memory = new PlcMemory();

        protected TcpPlc()
        {
            _listener = new LoopbackListener(Serve);
        }

        public int Port => _listener.Port;

        protected abstract byte[] Answer(byte[] request);

        private void Serve(Socket client)
        {
            var buffer = new byte[4096];
            while (true)
            {
                int n = client.Receive(buffer);
                if (n == 0) return;
                if (Memory.Silent) continue;
                byte[] reply;
                lock (Memory)
                    reply = Answer(buffer.Take(n).ToArray());
                if (reply != null) client.Send(reply);
            }
        }

        public void Dispose() => _listener.Dispose();
    }

    /// <summary>
    /// A serial PLC on one end of a socat pty pair; the device opens the other end (ComPort). Bytes
    /// are gathered until FrameLength says a request is complete.
    /// </summary>
    internal abstract class PtyPlc : IDisposable
    {
        private readonly PtyPair _pty;
        public readonly PlcMemory Memory = new PlcMemory();

        protected PtyPlc()
        {
            _pty = new PtyPair(Received);
        }

        public string ComPort => _pty.ComPort;

        /// <summary>The length of the request at the start of the buffer, 0 while incomplete.</summary>
        protected abstract int FrameLength(List<byte> buffer);

        protected abstract byte[] Answer(byte[] request);

        private void Received(List<byte> buffer)
        {
            int size;
            while (buffer.Count > 0 && (size = FrameLength(buffer)) > 0)
            {
                var frame = buffer.Take(size).ToArray();
                buffer.RemoveRange(0, size);
                if (Memory.Silent) continue;
                byte[] reply;
                lock (Memory)
                    reply = Answer(frame);
                if (reply != null) _pty.Write(reply);
            }
        }

        public void Dispose() => _pty.Dispose();
    }
}
