/*
 * Carries the Identity of an object deleted by a remote session.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteObjectDeletedArgs : RemoteUpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        ///<summary>Constructor.</summary>
        internal RemoteObjectDeletedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity deleteObject)
            : base(user, sessionId)
        {
            // Passes the whole user Identity to the base rather than user.OID, as the sibling
            // Remote classes do.
            Identity = deleteObject;
        }
    }
}
