namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface IClientUpdateServiceCallback
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IPrecedence
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_ConflictRow(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] int get_ConflictRow(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string get_ConflictNumber(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] string[] get_PlacementPositionList(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SuccessorPlacement(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_SuccessorPlacement(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PredecessorPlacement(int p0, int p1, int p2, string p3);
        [global::System.ServiceModel.OperationContract] string get_PredecessorPlacement(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PrecedenceType(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_SuccessorComponentPlacement(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_SuccessorComponentPlacementRef(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement get_SuccessorComponentPlacementNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_PredecessorComponentPlacement(int p0, int p1, int p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_PredecessorComponentPlacementRef(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.ComponentPlacement get_PredecessorComponentPlacementNi(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Precedence Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic Create();
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Precedence p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISubscriptionServiceCallback
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ISystemMonitorCallback
    {
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITransactionNotificationService
    {
        /// <summary>The server sends this session's transaction notifications to the callback at the address.</summary>
        [global::System.ServiceModel.OperationContract] void Subscribe(string callbackEndpoint);
        [global::System.ServiceModel.OperationContract] void Unsubscribe(string callbackEndpoint);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ITransactionNotificationServiceCallback
    {
    }
}
