namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.ClientUpdateService
{
    public partial class AliasDeletedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic FolderType { get; set; }
        public dynamic AliasID { get; set; }
    }
    public partial class AliasMovedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic FolderType { get; set; }
        public dynamic Alias { get; set; }
    }
    public partial class AliasRenamedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic FolderType { get; set; }
        public dynamic Alias { get; set; }
    }
    public partial class FolderCreatedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic Folder { get; set; }
    }
    public partial class FolderDeletedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic Folder { get; set; }
    }
    public partial class FolderSecurityUpdatedArgs
    {
        public string SessionId { get; set; }
        public dynamic Folder { get; set; }
    }
    public partial class FolderUpdatedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic Folder { get; set; }
    }
    public partial class IdentityUpdatedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class InvalidSecurityArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class NameChangedArgs
    {
        public dynamic User { get; set; }
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic OldName { get; set; }
        public dynamic OldPath { get; set; }
    }
    public partial class ObjectBatchUpdatedArgs
    {
        public string SessionId { get; set; }
    }
    public partial class ObjectCreatedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class ObjectDeletedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class ObjectRequiresReloadArgs
    {
        public dynamic User { get; set; }
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class ObjectsReloadedArgs
    {
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic ServerObjects { get; set; }
    }
    public partial class ObjectsRequireReloadArgs
    {
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic Identities { get; set; }
    }
    public partial class ObjectUpdatedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class ObjectUpdatedFastArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class RemoteAliasDeletedArgs
    {
        public dynamic Identity { get; set; }
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic FolderType { get; set; }
        public dynamic AliasID { get; set; }
    }
    public partial class RemoteAliasMovedArgs
    {
        public dynamic Identity { get; set; }
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic FolderType { get; set; }
        public dynamic Alias { get; set; }
    }
    public partial class RemoteAliasRenamedArgs
    {
        public dynamic Identity { get; set; }
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic FolderType { get; set; }
        public dynamic Alias { get; set; }
    }
    public partial class RemoteFolderCreatedArgs
    {
        public dynamic Identity { get; set; }
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic Folder { get; set; }
    }
    public partial class RemoteFolderDeletedArgs
    {
        public dynamic Identity { get; set; }
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic Folder { get; set; }
    }
    public partial class RemoteFolderUpdatedArgs
    {
        public dynamic Identity { get; set; }
        public dynamic User { get; set; }
        public string SessionId { get; set; }
        public dynamic Folder { get; set; }
    }
    public partial class RemoteInvalidSecurityArgs
    {
        public dynamic Identity { get; set; }
        public dynamic User { get; set; }
        public string SessionId { get; set; }
    }
    public partial class RemoteNameChangedArgs
    {
        public dynamic User { get; set; }
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
        public dynamic OldName { get; set; }
        public dynamic OldPath { get; set; }
    }
    public partial class RemoteObjectBatchUpdatedArgs
    {
        public int UserOID { get; set; }
        public string SessionId { get; set; }
    }
    public partial class RemoteObjectCreated
    {
        public dynamic User { get; set; }
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class RemoteObjectDeletedArgs
    {
        public dynamic User { get; set; }
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class RemoteObjectUpdatedArgs
    {
        public bool IdentityUpdate { get; set; }
        public dynamic User { get; set; }
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class RemoteUserTextChangedArgs
    {
        public dynamic User { get; set; }
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
    public partial class UserTextChangedArgs
    {
        public dynamic Identity { get; set; }
        public string SessionId { get; set; }
    }
}
