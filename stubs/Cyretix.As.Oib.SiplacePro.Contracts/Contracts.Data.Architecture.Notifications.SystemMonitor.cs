namespace Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SystemMonitor
{
    public partial class SystemMonitorUpdateArgs : global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs
    {
        public dynamic DateTimeStamp { get; set; }
        public dynamic User { get; set; }
        public dynamic ServerObjectId { get; set; }
        public dynamic AssociationId { get; set; }
        public dynamic ComputerName { get; set; }
        public dynamic WindowsUserName { get; set; }
        public dynamic ServerObjectPathName { get; set; }
        public dynamic OperationType { get; set; }
        public dynamic OidPathName { get; set; }
        public dynamic PropertyId { get; set; }
        public dynamic NewValue { get; set; }
        public dynamic OldValue { get; set; }
        public dynamic OidOrAlias { get; set; }
        public dynamic Subobject { get; set; }
    }
}
