/*
 * Signals a remote batch update; unlike its siblings it takes the user OID directly as an int.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteObjectBatchUpdatedArgs : RemoteUpdateEventArgs
    {
        internal RemoteObjectBatchUpdatedArgs(int userOid, string sessionId) : base(userOid, sessionId) { }
    }
}
