namespace Cyretix.As.Oib.Common.Proxy.Logging
{
    public partial class SecurityAccesRightHelper
    {
        public SecurityAccesRightHelper(int p0) { }
    }
}
