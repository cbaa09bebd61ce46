namespace Cyretix.As.Oib.Common.ServiceModel.Behaviors
{
    public partial class NextUniqueNumber
    {
    }
}
