namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications
{
    public partial class NotificationCreateObject
    {
        public dynamic FolderID { get; set; }
        public string AliasName { get; set; }
        public dynamic FolderType_Int { get; set; }
        public bool Remodeled { get; set; }
        public int OID { get; set; }
        public int AliasID { get; set; }
        public dynamic ObjectType_Int { get; set; }
    }
    public partial class NotificationCreateSubObject
    {
        public dynamic AID_Int { get; set; }
        public global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdate NotificationUpdate { get; set; }
        public int ServerId { get; set; }
        public dynamic RemodeledNotificationCreateSubObjects { get; set; }
        public dynamic ObjectType_Int { get; set; }
        public int OID { get; set; }
        public bool Remodeled { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic LastUpdated { get; set; }
        public dynamic ServerVersion { get; set; }
        public dynamic SymbolicId { get; set; }
        public int ParentId { get; set; }
        public dynamic Version { get; set; }
    }
    public partial class NotificationDeleteSubObject
    {
        public global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationDeleteSubObject> RemodeledNotificationDeleteSubObjects { get; set; }
        public dynamic Version { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic LastUpdated { get; set; }
        public dynamic ObjectType_Int { get; set; }
        public int OID { get; set; }
        public dynamic AID_Int { get; set; }
        public int ServerId { get; set; }
    }
    public partial class NotificationMoveSubObject
    {
        public int ServerId { get; set; }
        public int KeyTo { get; set; }
        public int OID { get; set; }
        public dynamic AID_Int { get; set; }
        public dynamic ObjectType_Int { get; set; }
        public global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationMoveSubObject> RemodeledNotificationMoveSubObjects { get; set; }
        public dynamic Version { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic LastUpdated { get; set; }
    }
    public partial class NotificationSwapSubObject
    {
        public int ServerId { get; set; }
        public int OID2 { get; set; }
        public int OID { get; set; }
        public dynamic AID_Int { get; set; }
        public dynamic Version { get; set; }
        public dynamic ObjectType_Int { get; set; }
        public global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.Remodeled.RemodeledNotificationSwapSubObject> RemodeledNotificationSwapSubObjects { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic LastUpdated { get; set; }
    }
    public partial class NotificationUpdate
    {
        public global::System.Collections.Generic.List<global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.NotificationUpdatePacket> Packets { get; set; }
        public int ServerId { get; set; }
        public int OID { get; set; }
        public dynamic ObjectType_Int { get; set; }
        public int PropertyCount { get; set; }
        public dynamic ServerVersion { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic LastUpdated { get; set; }
        public bool Processed { get; set; }
        public bool Linked { get; set; }
    }
    public partial class NotificationUpdateIdentity
    {
        public dynamic FolderID { get; set; }
        public string AliasName { get; set; }
        public int AliasID { get; set; }
        public int OID { get; set; }
        public dynamic OperationType_Int { get; set; }
        public bool IsDefault { get; set; }
        public dynamic ServerVersion { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic LastUpdated { get; set; }
    }
    public partial class NotificationUpdatePacket
    {
        public int Version { get; set; }
        public int PropertyId_Int { get; set; }
        public dynamic OID { get; set; }
        public dynamic NewValue { get; set; }
        public global::System.DateTime DateTimeValue { get; set; }
        public global::System.Drawing.Color ColorValue { get; set; }
        public dynamic OldValue { get; set; }
        public dynamic RecordId { get; set; }
        public dynamic IsReferenceToServer { get; set; }
        public dynamic RemodeledNotificationUpdatePackets { get; set; }
    }
    public partial class NotificationUserPacket
    {
        public string SessionId { get; set; }
        public dynamic PacketNumer { get; set; }
        public bool IsLocalUpdate { get; set; }
        public string UserName { get; set; }
        public string ComputerName { get; set; }
        public dynamic ListDeletedAliases { get; set; }
        public global::System.Collections.Generic.List<int> ListOverwriteData2 { get; set; }
        public bool IsSecurityInvalid { get; set; }
        public dynamic ListUpdateFolders { get; set; }
        public dynamic ListUpdateIdentities { get; set; }
        public dynamic ListUpdateObjects { get; set; }
        public dynamic ListUpdateObjectReferences { get; set; }
        public dynamic ListMovedSubObjects { get; set; }
        public dynamic ListSwappedSubObjects { get; set; }
        public dynamic ListNewSubObjects { get; set; }
        public dynamic ListDeleteSubObjectsNew { get; set; }
        public dynamic ListDeleteObjectsFirst { get; set; }
        public dynamic ListDeleteObjects { get; set; }
        public dynamic ListNewObjects { get; set; }
        public dynamic ListNewFolders { get; set; }
        public dynamic ListObjectsRequireReloadFromServer { get; set; }
        public int UserOid { get; set; }
    }
    public partial class UpdateEventArgs
    {
        public string SessionId { get; set; }
    }
}
