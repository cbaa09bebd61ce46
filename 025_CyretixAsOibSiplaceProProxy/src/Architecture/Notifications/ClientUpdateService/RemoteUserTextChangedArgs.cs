/*
 * Carries the Identity whose user text was changed by a remote session; the acting user
 * contributes only its OID to RemoteUpdateEventArgs and is not stored.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteUserTextChangedArgs : RemoteUpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal RemoteUserTextChangedArgs(string strSessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(user.OID, strSessionId)
        {
            Identity = identity;
        }
    }
}
