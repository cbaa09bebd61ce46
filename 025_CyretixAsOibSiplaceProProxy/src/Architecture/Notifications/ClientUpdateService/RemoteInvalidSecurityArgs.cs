/*
 * Reports an Identity with invalid security raised by a remote session; the acting user is reduced
 * to its OID for RemoteUpdateEventArgs and is not stored.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteInvalidSecurityArgs : RemoteUpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal RemoteInvalidSecurityArgs(string strSessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(user.OID, strSessionId)
        {
            Identity = identity;
        }
    }
}
