/*
 * Carries the Identity of an updated object for a local update event, passing the session id and
 * true to UpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    /// <summary>
    /// Event Args
    /// </summary>
    public class ObjectUpdatedArgs : UpdateEventArgs
    {
        /// <summary>
        /// Object which is updated.
        /// </summary>
        public readonly Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>Constructor</summary>
        internal ObjectUpdatedArgs(
            Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity,
            string sessionId)
            : base(sessionId, true)
        {
            // identity precedes sessionId here, as in ObjectDeletedArgs.
            Identity = identity;
        }
    }
}
