/*
 * Carries a deleted folder and its Identity for a local update event, passing the session id and
 * true to UpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class FolderDeletedArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Business.Objects.Folder Folder;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>
        /// Takes folder before sessionId, unlike FolderUpdatedArgs, so callers must match this
        /// order.
        /// </summary>
        internal FolderDeletedArgs(
            As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder,
            string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(sessionId, true)
        {
            Folder = folder;
            Identity = identity;
        }
    }
}
