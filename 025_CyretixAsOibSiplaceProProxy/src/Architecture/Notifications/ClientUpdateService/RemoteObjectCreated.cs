/*
 * Carries the Identity of an object created by a remote session, passing the acting user's OID and
 * the session id to RemoteUpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteObjectCreated : RemoteUpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal RemoteObjectCreated(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(user.OID, sessionId)
        {
            Identity = identity;
        }
    }
}
