/*
 * Carries one object that must be reloaded, plus the User Identity tied to the request, for a
 * local update event.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class ObjectRequiresReloadArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity User;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        ///<summary>Constructor.</summary>
        internal ObjectRequiresReloadArgs(string strSessionId, As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user)
            : base(strSessionId, true)
        {
            // The parameters run session id, identity, then user; swapping the two Identity
            // arguments still compiles.
            Identity = identity;
            User = user;
        }
    }
}
