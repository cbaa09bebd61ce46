namespace Cyretix.As.Oib.SiplacePro.Contracts.Service.Business.DataSelections
{
    [global::System.ServiceModel.ServiceContract]
    public partial interface IOption
    {
    }
}
