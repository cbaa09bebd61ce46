/*
 * Signals a local batch update with only a session id and no payload.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class ObjectBatchUpdatedArgs : UpdateEventArgs
    {
        internal ObjectBatchUpdatedArgs(string sessionId) : base(sessionId, true) { }
    }
}
