namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadCorner
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadCorner p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface ILeadPinRectangle
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.LeadPinRectangle p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IStopEdge
    {
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StopEdge Create();
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_DefaultPositionX(int p0, int p1, int p2, double p3);
        [global::System.ServiceModel.OperationContract] double get_DefaultPositionX(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_SubID(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void StopperInfosMove(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void StopperInfosSwap(int p0, int p1, int p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void StopperInfosClear(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void StopperInfosRemove(int p0, int p1, int p2, int p3);
        [global::System.ServiceModel.OperationContract] void StopperInfosAdd(int p0, int p1, int p2, dynamic p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StopEdge Reload(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] dynamic CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.StopEdge p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IVisionSystemType
    {
        [global::System.ServiceModel.OperationContract] dynamic LoadNi(dynamic p0);
    }
}
