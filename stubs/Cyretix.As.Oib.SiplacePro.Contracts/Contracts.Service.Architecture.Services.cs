namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Services
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface IBodyHCyl
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Diameter(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Reflectivity(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_Angle(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyHCyl Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyHCyl CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.BodyHCyl p0);
    }
}
