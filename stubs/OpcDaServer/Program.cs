// Stand-in for an OPC DA server (OPC DA is Windows COM): a small program holding the items a user
// gives it, for the OPC DA client stand-in (stubs/GodSharp.Opc.Da). The two share a plain transport:
// TCP on port DaTransport.Port (7690) of the given host, UTF-8 text lines with tab-separated fields:
//   client: CONNECT <ProgId>      server: OK, or ERR <reason> (then it closes)
//   client: READ <item>           server: ITEM <item> <quality> [<value>] (no value: the item is unknown, quality Bad)
//   server, unasked: ITEM ... to every client when an item is set, SHUTDOWN <reason> when it stops.
// Start: dotnet OpcDaServer.dll <host> <ProgId> [item=value ...]
// While it runs, each line "item=value" on its standard input sets the item (adding it if new).
// It answers reads only: the OPC DA driver (082) has no write path of its own.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GodSharp.Opc.Da;

namespace OpcDaServer
{
    public static class Program
    {
        private static readonly ConcurrentDictionary<string, string> Items = new ConcurrentDictionary<string, string>();
        private static readonly ConcurrentDictionary<StreamWriter, bool> Clients = new ConcurrentDictionary<StreamWriter, bool>();

        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: OpcDaServer <host> <ProgId> [item=value ...]");
                return 2;
            }
            var progId = args[1];
            for (int i = 2; i < args.Length; i++)
                Set(args[i]);
            var listener = new TcpListener(IPAddress.Parse(args[0]), DaTransport.Port);
            listener.Start();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Send("SHUTDOWN\tserver stopped");
            new Thread(() =>
            {
                while (true)
                {
                    var tcp = listener.AcceptTcpClient();
                    new Thread(() => Serve(tcp, progId)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
            Console.WriteLine($"OPC DA server {progId} on {args[0]}:{DaTransport.Port}, {Items.Count} items");
            string line;
            while ((line = Console.ReadLine()) != null)
                Set(line);
            // Standard input closed: keep serving until stopped.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }

        private static void Set(string assignment)
        {
            var eq = assignment.IndexOf('=');
            if (eq <= 0)
                return;
            var name = assignment.Substring(0, eq).Trim();
            Items[name] = assignment.Substring(eq + 1).Trim();
            Send(ItemLine(name));
        }

        private static string ItemLine(string name) =>
            Items.TryGetValue(name, out var value) ? $"ITEM\t{name}\t{(int)Quality.Good}\t{value}" : $"ITEM\t{name}\t{(int)Quality.Bad}";

        private static void Send(string line)
        {
            foreach (var writer in Clients.Keys)
            {
                try
                {
                    lock (writer)
                        writer.WriteLine(line);
                }
                catch (Exception)
                {
                    Clients.TryRemove(writer, out _);
                }
            }
        }

        private static void Serve(TcpClient tcp, string progId)
        {
            using (tcp)
            {
                var reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
                var writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                try
                {
                    var hello = reader.ReadLine()?.Split('\t');
                    if (hello == null || hello[0] != "CONNECT" || hello.Length < 2 || hello[1] != progId)
                    {
                        writer.WriteLine("ERR\tno server " + (hello?.Length > 1 ? hello[1] : "") + " here");
                        return;
                    }
                    lock (writer)
                        writer.WriteLine("OK");
                    Clients[writer] = true;
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var fields = line.Split('\t');
                        if (fields[0] == "READ" && fields.Length > 1)
                            lock (writer)
                                writer.WriteLine(ItemLine(fields[1]));
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    Clients.TryRemove(writer, out _);
                }
            }
        }
    }
}
