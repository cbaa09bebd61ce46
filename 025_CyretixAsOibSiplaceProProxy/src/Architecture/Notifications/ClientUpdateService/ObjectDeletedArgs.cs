/*
 * Carries the Identity of a deleted object for a local update event.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class ObjectDeletedArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        ///<summary>Constructor.</summary>
        internal ObjectDeletedArgs(As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity, string sessionId)
            : base(sessionId, true)
        {
            // identity comes before sessionId in this constructor, the reverse of
            // ObjectCreatedArgs.
            Identity = identity;
        }
    }
}
