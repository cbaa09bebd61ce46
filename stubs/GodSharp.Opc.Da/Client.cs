// Stand-in for GodSharp.Opc.Da: the DA client (one per server, its groups subscribed to their
// items) and the outputs it hands to the caller's handlers. OPC DA itself is Windows COM; the client
// reaches the OPC DA server stand-in (stubs/OpcDaServer) over plain TCP on the configured host, port
// DaTransport.Port (7690), in UTF-8 text lines with tab-separated fields:
//   client: CONNECT <ProgId>      server: OK, or ERR <reason> (then it closes)
//   client: READ <item>           server: ITEM <item> <quality> [<value>] (no value: the item is unknown)
//   server, unasked: ITEM ... when an item changes, SHUTDOWN <reason> when it stops.
// Where no server answers for the host and ProgId, Connect fails as COM does (E_FAIL).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using GodSharp.Opc.Da.Options;

namespace GodSharp.Opc.Da
{
    public enum Quality { Bad = 0, Uncertain = 64, Good = 192 }

    public class Server
    {
        public string Host { get; set; }
        public string ProgId { get; set; }
    }

    public class Item
    {
        public string ItemName { get; set; }
        public int ClientHandle { get; set; }
        public object Value { get; set; }
        public Quality? Quality { get; set; }
        public DateTime? Timestamp { get; set; }
    }

    public class DataChangedOutput
    {
        public int GroupClientHandle { get; set; }
        public Item Data { get; set; }
    }

    public class AsyncReadCompletedOutput
    {
        public int TransactionId { get; set; }
        public Item Data { get; set; }
    }

    public class AsyncWriteCompletedOutput
    {
        public int TransactionId { get; set; }
        public string ItemName { get; set; }
        public int Error { get; set; }
    }

    /// <summary>The plain transport the DA client shares with the server stand-in (stubs/OpcDaServer).</summary>
    public static class DaTransport
    {
        public const int Port = 7690;
    }

    public interface IOpcGroup
    {
        GroupData Group { get; }
        void RefreshAsync();
    }

    public interface IOpcDaClient : IDisposable
    {
        bool Connected { get; }
        Dictionary<string, IOpcGroup> Groups { get; }
        void Connect();
        void Disconnect();
    }

    internal class OpcGroup : IOpcGroup
    {
        private readonly DaClient _client;
        public OpcGroup(DaClient client, GroupData group) { _client = client; Group = group; }
        public GroupData Group { get; }

        /// <summary>Asks the server for the current value of every item of the group; the answers go to the data handler.</summary>
        public void RefreshAsync()
        {
            foreach (var tag in Group.Tags)
                _client.Send("READ\t" + tag.ItemName);
        }
    }

    internal class DaClient : IOpcDaClient
    {
        private readonly DaClientOptions _options;
        private readonly object _lock = new object();
        private TcpClient _tcp;
        private StreamWriter _writer;

        public DaClient(DaClientOptions options) { _options = options; }

        public bool Connected => _tcp != null;
        public Dictionary<string, IOpcGroup> Groups { get; } = new Dictionary<string, IOpcGroup>();

        private static Exception Fail() => Marshal.GetExceptionForHR(unchecked((int)0x80004005));

        public void Connect()
        {
            if (Connected)
                return;
            var tcp = new TcpClient();
            StreamReader reader;
            try
            {
                tcp.Connect(_options.Data.Host, DaTransport.Port);
                reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
                _writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
                _writer.WriteLine("CONNECT\t" + _options.Data.ProgId);
                if (reader.ReadLine() != "OK")
                    throw Fail();
            }
            catch (Exception)
            {
                tcp.Dispose();
                throw Fail();
            }
            Groups.Clear();
            foreach (var group in _options.Data.Groups)
                Groups[group.Name] = new OpcGroup(this, group);
            _tcp = tcp;
            new Thread(() => Receive(tcp, reader)) { IsBackground = true }.Start();
        }

        internal void Send(string line)
        {
            lock (_lock)
            {
                if (!Connected)
                    throw Fail();
                try { _writer.WriteLine(line); }
                catch (Exception) { throw Fail(); }
            }
        }

        /// <summary>Hands each item line to the groups holding the item; a SHUTDOWN line or a lost link goes to the shutdown handler.</summary>
        private void Receive(TcpClient tcp, StreamReader reader)
        {
            string reason = "connection to the server lost";
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var fields = line.Split('\t');
                    if (fields[0] == "SHUTDOWN")
                    {
                        reason = fields.Length > 1 ? fields[1] : "";
                        break;
                    }
                    if (fields[0] != "ITEM" || fields.Length < 3)
                        continue;
                    var item = new Item { ItemName = fields[1], Quality = (Quality)int.Parse(fields[2]), Value = fields.Length > 3 ? fields[3] : null, Timestamp = DateTime.Now };
                    foreach (var group in Groups.Values.Select(g => g.Group).Where(g => g.Tags.Any(t => t.ItemName == item.ItemName)))
                        Notify(group, item);
                }
            }
            catch (Exception)
            {
            }
            if (_tcp != tcp)
                return;
            Disconnect();
            _options.OnServerShutdownHandler?.Invoke(new Server { Host = _options.Data.Host, ProgId = _options.Data.ProgId }, reason);
        }

        private void Notify(GroupData group, Item item)
        {
            var handle = group.Tags.FirstOrDefault(t => t.ItemName == item.ItemName)?.ClientHandle ?? 0;
            try
            {
                _options.OnDataChangedHandler?.Invoke(new DataChangedOutput
                {
                    GroupClientHandle = group.ClientHandle,
                    Data = new Item { ItemName = item.ItemName, ClientHandle = handle, Value = item.Value, Quality = item.Quality, Timestamp = item.Timestamp }
                });
            }
            catch (Exception)
            {
                // A failing handler does not end the link, as a COM event sink's would not.
            }
        }

        public void Disconnect()
        {
            lock (_lock)
            {
                _tcp?.Dispose();
                _tcp = null;
            }
        }

        public void Dispose() => Disconnect();
    }

    /// <summary>Makes the DA clients: through OPC Automation or the OPC .NET API (the same here).</summary>
    public class DaClientFactory
    {
        public static DaClientFactory Instance { get; } = new DaClientFactory();

        public IOpcDaClient CreateOpcAutomationClient(DaClientOptions options) => new DaClient(options);

        public IOpcDaClient CreateOpcNetApiClient(DaClientOptions options) => new DaClient(options);
    }
}
