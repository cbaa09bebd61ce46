// Stand-in for GodSharp.Opc.Da.Options: the server, group and item settings of a DA client.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GodSharp.Opc.Da.Options
{
    public class Tag
    {
        public Tag(string itemName, int clientHandle, VarEnum dataType = VarEnum.VT_EMPTY)
        {
            ItemName = itemName;
            ClientHandle = clientHandle;
            DataType = dataType;
        }
        public string ItemName { get; set; }
        public int ClientHandle { get; set; }
        public VarEnum DataType { get; set; }
    }

    public class GroupData
    {
        public string Name { get; set; }
        public int UpdateRate { get; set; }
        public int ClientHandle { get; set; }
        public bool IsSubscribed { get; set; }
        public List<Tag> Tags { get; set; } = new List<Tag>();
    }

    public class ServerData
    {
        public string Name { get; set; }
        public string Host { get; set; }
        public string ProgId { get; set; }
        public List<GroupData> Groups { get; set; } = new List<GroupData>();
    }

    public class DaClientOptions
    {
        public DaClientOptions(ServerData data, Action<DataChangedOutput> onDataChangedHandler,
            Action<Server, string> onServerShutdownHandler, Action<AsyncReadCompletedOutput> onAsyncReadCompletedHandler,
            Action<AsyncWriteCompletedOutput> onAsyncWriteCompletedHandler)
        {
            Data = data;
            OnDataChangedHandler = onDataChangedHandler;
            OnServerShutdownHandler = onServerShutdownHandler;
            OnAsyncReadCompletedHandler = onAsyncReadCompletedHandler;
            OnAsyncWriteCompletedHandler = onAsyncWriteCompletedHandler;
        }
        public ServerData Data { get; }
        public Action<DataChangedOutput> OnDataChangedHandler { get; }
        public Action<Server, string> OnServerShutdownHandler { get; }
        public Action<AsyncReadCompletedOutput> OnAsyncReadCompletedHandler { get; }
        public Action<AsyncWriteCompletedOutput> OnAsyncWriteCompletedHandler { get; }
    }
}
