namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.BaseClasses
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFidShapeDiamond
    {
        [global::System.ServiceModel.OperationContract] void AssociationChanged_Int(dynamic p0, dynamic p1, dynamic p2, int p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_OffsetX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Color(dynamic p0, dynamic p1, dynamic p2, global::System.Drawing.Color p3);
        [global::System.ServiceModel.OperationContract] void set_ThicknessTol(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Thickness(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Open(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolY(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_SizeTolX(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Length(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_Width(dynamic p0, dynamic p1, dynamic p2, double p3);
        [global::System.ServiceModel.OperationContract] void set_FeatureIsBright(dynamic p0, dynamic p1, dynamic p2, bool p3);
        [global::System.ServiceModel.OperationContract] dynamic Reload(dynamic p0, dynamic p1, dynamic p2);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeDiamond Create();
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeDiamond CreateWithInitialData(global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.FidShapeDiamond p0);
    }
    [global::System.ServiceModel.ServiceContract]
    public partial interface IFolder
    {
        [global::System.ServiceModel.OperationContract] void SecurityInfoRemove(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void SecurityInfoClear(int p0);
        [global::System.ServiceModel.OperationContract] int SecurityInfoAdd2(int p0, int p1, int p2);
        [global::System.ServiceModel.OperationContract] void set_ParentFolderRef(int p0, int p1);
        [global::System.ServiceModel.OperationContract] void set_Name(int p0, string p1);
        [global::System.ServiceModel.OperationContract] global::Cyretix.As.Oib.SiplacePro.Contracts.Data.Business.Objects.Folder LoadNi(int p0);
    }
}
