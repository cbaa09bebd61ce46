// Stand-in for GodSharp.Opc.Da: the DA client (one per server, its groups subscribed to their
// items) and the outputs it hands to the caller's handlers. The client talks to a DaServerStandIn
// registered under the same host and ProgId; with none there it fails as COM does (E_FAIL).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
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

    /// <summary>
    /// An OPC DA server in this process: items with value, quality and time stamp. Setting an item
    /// sends the change to every subscribed group holding it.
    /// </summary>
    public class DaServerStandIn : IDisposable
    {
        private static readonly ConcurrentDictionary<string, DaServerStandIn> Servers = new ConcurrentDictionary<string, DaServerStandIn>();
        private readonly ConcurrentDictionary<string, Item> _items = new ConcurrentDictionary<string, Item>();
        internal event Action<Item> ItemChanged;
        internal event Action<string> ShuttingDown;

        public DaServerStandIn(string host, string progId)
        {
            Host = host;
            ProgId = progId;
            if (!Servers.TryAdd(Key(host, progId), this))
                throw new InvalidOperationException($"{host}/{progId} is already registered");
        }

        public string Host { get; }
        public string ProgId { get; }

        private static string Key(string host, string progId) => (host ?? "").ToLowerInvariant() + "/" + progId;

        internal static DaServerStandIn Find(string host, string progId) =>
            Servers.TryGetValue(Key(host, progId), out var server) ? server : null;

        public void SetItem(string itemName, object value, Quality quality = Quality.Good)
        {
            var item = new Item { ItemName = itemName, Value = value, Quality = quality, Timestamp = DateTime.Now };
            _items[itemName] = item;
            ItemChanged?.Invoke(item);
        }

        public object GetItem(string itemName) => _items.TryGetValue(itemName, out var item) ? item.Value : null;

        internal Item Read(string itemName) =>
            _items.TryGetValue(itemName, out var item) ? item : new Item { ItemName = itemName, Quality = Quality.Bad, Timestamp = DateTime.Now };

        /// <summary>Tells the connected clients the server shuts down, then unregisters it.</summary>
        public void Shutdown(string reason)
        {
            ShuttingDown?.Invoke(reason);
            Servers.TryRemove(Key(Host, ProgId), out _);
        }

        public void Dispose() => Servers.TryRemove(Key(Host, ProgId), out _);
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

        /// <summary>Sends the current value of every item of the group to the data handler.</summary>
        public void RefreshAsync()
        {
            if (!_client.Connected)
                throw Marshal.GetExceptionForHR(unchecked((int)0x80004005));
            foreach (var tag in Group.Tags)
                _client.Notify(Group, _client.Server.Read(tag.ItemName));
        }
    }

    internal class DaClient : IOpcDaClient
    {
        private readonly DaClientOptions _options;

        public DaClient(DaClientOptions options) { _options = options; }

        internal DaServerStandIn Server { get; private set; }
        public bool Connected => Server != null;
        public Dictionary<string, IOpcGroup> Groups { get; } = new Dictionary<string, IOpcGroup>();

        public void Connect()
        {
            if (Connected)
                return;
            var server = DaServerStandIn.Find(_options.Data.Host, _options.Data.ProgId);
            if (server == null)
                throw Marshal.GetExceptionForHR(unchecked((int)0x80004005));
            Groups.Clear();
            foreach (var group in _options.Data.Groups)
                Groups[group.Name] = new OpcGroup(this, group);
            Server = server;
            server.ItemChanged += OnItemChanged;
            server.ShuttingDown += OnShuttingDown;
        }

        private void OnItemChanged(Item item)
        {
            foreach (var group in Groups.Values.Select(g => g.Group).Where(g => g.IsSubscribed))
                if (group.Tags.Any(t => t.ItemName == item.ItemName))
                    Notify(group, item);
        }

        internal void Notify(GroupData group, Item item)
        {
            var handle = group.Tags.FirstOrDefault(t => t.ItemName == item.ItemName)?.ClientHandle ?? 0;
            _options.OnDataChangedHandler?.Invoke(new DataChangedOutput
            {
                GroupClientHandle = group.ClientHandle,
                Data = new Item { ItemName = item.ItemName, ClientHandle = handle, Value = item.Value, Quality = item.Quality, Timestamp = item.Timestamp }
            });
        }

        private void OnShuttingDown(string reason)
        {
            var server = Server;
            Disconnect();
            _options.OnServerShutdownHandler?.Invoke(new Server { Host = server?.Host, ProgId = server?.ProgId }, reason);
        }

        public void Disconnect()
        {
            if (Server == null)
                return;
            Server.ItemChanged -= OnItemChanged;
            Server.ShuttingDown -= OnShuttingDown;
            Server = null;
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
