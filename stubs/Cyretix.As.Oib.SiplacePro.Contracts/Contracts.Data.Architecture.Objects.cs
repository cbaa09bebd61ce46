namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects
{
    public partial class CheckAliveRequest
    {
    }
    public partial class CheckAliveResponse
    {
        public int ProcessId { get; set; }
        public bool IsCallbackChannelFaulted { get; set; }
    }
    public partial class Identity
    {
        public int OID { get; set; }
        public dynamic ObjectServerType_Int { get; set; }
        public dynamic ObjectType_Int { get; set; }
        public dynamic FolderType_Int { get; set; }
        public string UserText { get; set; }
        public global::System.Collections.Generic.List<Alias> Aliases { get; set; }
        public int DefaultAliasIndex { get; set; }
        public dynamic LastUpdated { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic ServerVersion { get; set; }
    }
    /// <summary>One name of an object: alias id, name, folder it is shown in.</summary>
    public partial class Alias
    {
        public int OID { get; set; }
        public string Name { get; set; }
        public int FolderID { get; set; }
        public bool IsReadOnly { get; set; }
    }
    public partial class Session
    {
        public int WorkerProcessId { get; set; }
        public string SessionId { get; set; }
        public string OibVersion { get; set; }
        public string SPIVersion { get; set; }
        public string XmlVersion { get; set; }
        public string ModelVersion { get; set; }
        public string ProductVersion { get; set; }
        public string ServerName { get; set; }
    }
    public partial class TimeStampManager
    {
    }
}
