namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SubscriptionService
{
    // Notification packets of the line server's subscription service, as its callbacks deliver them.
    // Enum-valued fields travel as their numbers.
    using Identity = global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Objects.Identity;

    public partial class AssociationDeleteArgs : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs
    {
        public Identity Identity { get; set; }
        public int SubObjectID { get; set; }
        public int AssociationId { get; set; }
        public int ObjectType { get; set; }
    }
    public partial class AssociationUpdateArgs : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs
    {
        public Identity Identity { get; set; }
        public int OID { get; set; }
        public int AssociationId { get; set; }
        public int ObjectType { get; set; }
    }
    public partial class MoveUpdateArgs : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs
    {
        public Identity Identity { get; set; }
        public int KeyTo { get; set; }
        public int OID { get; set; }
        public int AssociationId { get; set; }
        public int ObjectType { get; set; }
    }
    public partial class ObjectUpdateArgs : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs
    {
        public Identity Identity { get; set; }
        public int ObjectType { get; set; }
    }
    public partial class PropertyUpdateArgs : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs
    {
        public Identity Identity { get; set; }
        public object Value { get; set; }
        public int OID { get; set; }
        public int PropertyId { get; set; }
        public int ObjectType { get; set; }
    }
    public partial class SwapUpdateArgs : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs
    {
        public Identity Identity { get; set; }
        public int OID2 { get; set; }
        public int OID1 { get; set; }
        public int AssociationId { get; set; }
        public int ObjectType { get; set; }
    }
}
