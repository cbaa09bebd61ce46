/*
 * Carries the Identity of an object updated by a remote session and a bool flag copied unchanged
 * from bIdentityUpdate, while the acting user's OID and the session id go to
 * RemoteUpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteObjectUpdatedArgs : RemoteUpdateEventArgs
    {
        public readonly bool IsIdentitytUpdate;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal RemoteObjectUpdatedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity,
            bool bIdentityUpdate)
            : base(user.OID, sessionId)
        {
            IsIdentitytUpdate = bIdentityUpdate;
            Identity = identity;
        }
    }
}
