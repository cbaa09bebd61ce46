/*
 * Carries the Identity of a created object for a local update event, passing the session id and
 * true to the base.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class ObjectCreatedArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal ObjectCreatedArgs(string strSessionId, As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(strSessionId, true)
        {
            Identity = identity;
        }
    }
}
