namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Exceptions
{
    public enum SiplaceProInterfaceError {  }
}
