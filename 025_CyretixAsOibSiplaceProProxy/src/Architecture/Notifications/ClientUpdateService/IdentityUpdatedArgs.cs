/*
 * Carries the Identity of an updated object for a local update event; the base receives the
 * session id and true.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class IdentityUpdatedArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal IdentityUpdatedArgs(string strSessionId, As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(strSessionId, true)
        {
            Identity = identity;
        }
    }
}
