namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture
{
    public partial class SiplaceProInterfaceFault
    {
        public string ExtendedMessage { get; set; }
        public int ErrorCode { get; set; }
    }
}
