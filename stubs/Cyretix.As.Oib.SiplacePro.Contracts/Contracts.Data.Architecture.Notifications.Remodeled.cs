namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.Remodeled
{
    public partial class RemodeledNotificationCreateSubObject
    {
        public dynamic ObjectType_Int { get; set; }
        public dynamic AID_Int { get; set; }
        public int OID { get; set; }
        public dynamic ObjectCreated { get; set; }
        public dynamic LastUpdated { get; set; }
        public dynamic ServerVersion { get; set; }
        public dynamic NotificationUpdate { get; set; }
        public dynamic SymbolicId { get; set; }
        public int ParentId { get; set; }
        public dynamic ParentObjectType { get; set; }
    }
    public partial class RemodeledNotificationDeleteSubObject
    {
        public dynamic ObjectType_Int { get; set; }
        public dynamic AID_Int { get; set; }
        public int OID { get; set; }
        public int ParentId { get; set; }
        public dynamic ParentObjectType { get; set; }
    }
    public partial class RemodeledNotificationMoveSubObject
    {
        public dynamic ObjectType_Int { get; set; }
        public dynamic AID_Int { get; set; }
        public dynamic KeyTo { get; set; }
        public int OID { get; set; }
    }
    public partial class RemodeledNotificationSwapSubObject
    {
        public dynamic ObjectType_Int { get; set; }
        public dynamic AID_Int { get; set; }
        public dynamic OID2 { get; set; }
        public int OID { get; set; }
    }
    public partial class RemodeledNotificationUpdatePacket
    {
        public int ObjectType_Int { get; set; }
        public dynamic PropertyId_Int { get; set; }
        public int OID { get; set; }
        public dynamic NewValue { get; set; }
        public dynamic OldValue { get; set; }
        public dynamic RecordId { get; set; }
    }
}
