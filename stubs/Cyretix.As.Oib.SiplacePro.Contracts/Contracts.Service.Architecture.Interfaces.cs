namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Interfaces
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface INozzleChanger
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void GetOffset(dynamic p0, dynamic p1, dynamic p2, ref double p3, ref double p4);
        [global::System.ServiceModel.OperationContract] double get_Angle(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void set_Frozen(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_NozzlePerReceptacle(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void AdjustableNozzleMagazinesMove(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void AdjustableNozzleMagazinesSwap(dynamic p0, dynamic p1, dynamic p2, dynamic p3, dynamic p4);
        [global::System.ServiceModel.OperationContract] void AdjustableNozzleMagazinesClear(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] void AdjustableNozzleMagazinesRemove(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void AdjustableNozzleMagazinesAdd(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger Create();
        [global::System.ServiceModel.OperationContract] void SetStaticNozzleChanger(dynamic p0, dynamic p1, dynamic p2, int? p3);
        [global::System.ServiceModel.OperationContract] void SetOffset(dynamic p0, dynamic p1, dynamic p2, double p3, double p4);
        [global::System.ServiceModel.OperationContract] void set_StaticNozzleChanger(dynamic p0, dynamic p1, dynamic p2, object p3);
        [global::System.ServiceModel.OperationContract] void set_StaticNozzleChangerRef(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] dynamic get_StaticNozzleChangerNi(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.NozzleChanger p0);
    }
}
