using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using ZALVIRIO.SCADA.Tests;

namespace ZALVIRIO.SCADA.CNC.Tests
{
    /// <summary>
    /// The CNC tag entries; the project (Tag, Event, Alarm, IO), device and channels are the shared
    /// DriverProjectFixture's.
    /// </summary>
    internal static class CncFixture
    {
        public static JObject IoTag(string name, string classType, string register, string dataType, int cycle = 200)
            => IoTagJson(name, classType, register, "0", dataType, "ReadOnly", 0, 100000, cycle: cycle);
    }

    /// <summary>
    /// What a Haas controller answers to the Q-codes the driver sends ("?Q500\r\n"): the reply
    /// text, then the end the driver waits for (ETB CR LF '>' over Ethernet, CR LF '>' over RS-232).
    /// </summary>
    internal class HaasController
    {
        public readonly Dictionary<string, string> Answers = new Dictionary<string, string>
        {
            ["Q101"] = ">SOFTWARE VERSION, 100.21.000.1037",
            ["Q104"] = ">MODE, MEM",
            ["Q500"] = ">PROGRAM, O01234, IDLE, PARTS, 17",
            ["Q402"] = ">M30 #1, 17",
            ["Q600 3027"] = ">MACRO, 1200.000000",
        };
        public volatile bool Silent;

        public byte[] Answer(string query, bool serial)
        {
            string text;
            lock (Answers)
                if (Silent || !Answers.TryGetValue(query.TrimStart('?'), out text))
                    return null;
            return Encoding.ASCII.GetBytes(text + (serial ? "\r\n>" : "\x17\r\n>"));
        }

        /// <summary>Cuts complete "...\r\n" queries off the front of buffer.</summary>
        public static IEnumerable<string> Queries(List<byte> buffer)
        {
            int end;
            while ((end = IndexOfCrLf(buffer)) >= 0)
            {
                var query = Encoding.ASCII.GetString(buffer.Take(end).ToArray());
                buffer.RemoveRange(0, end + 2);
                yield return query;
            }
        }

        private static int IndexOfCrLf(List<byte> buffer)
        {
            for (int i = 0; i + 1 < buffer.Count; i++)
                if (buffer[i] == '\r' && buffer[i + 1] == '\n')
                    return i;
            return -1;
        }
    }

    /// <summary>A Haas controller on 127.0.0.1 answering Q-codes over TCP.</summary>
    internal sealed class TcpHaas : IDisposable
    {
        private readonly LoopbackListener _listener;
        public readonly HaasController Controller = new HaasController();

        public TcpHaas()
        {
            _listener = new LoopbackListener(Serve);
        }

        public int Port => _listener.Port;

        private void Serve(Socket client)
        {
            var buffer = new List<byte>();
            var chunk = new byte[256];
            int n;
            while ((n = client.Receive(chunk)) > 0)
            {
                buffer.AddRange(chunk.Take(n));
                foreach (var query in HaasController.Queries(buffer).ToList())
                {
                    var reply = Controller.Answer(query, false);
                    if (reply != null)
                        client.Send(reply);
                }
            }
        }

        public void Dispose() => _listener.Dispose();
    }

    /// <summary>
    /// A Haas controller on one end of a socat pty pair (its RS-232 port); the device opens the other end.
    /// </summary>
    internal sealed class SerialHaas : IDisposable
    {
        private readonly PtyPair _pty;
        public readonly HaasController Controller = new HaasController();

        public SerialHaas()
        {
            _pty = new PtyPair(Received);
        }

        public string ComPort => _pty.ComPort;

        private void Received(List<byte> buffer)
        {
            foreach (var query in HaasController.Queries(buffer).ToList())
            {
                var reply = Controller.Answer(query, true);
                if (reply != null)
                    _pty.Write(reply);
            }
        }

        public void Dispose() => _pty.Dispose();
    }
}
