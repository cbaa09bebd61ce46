/*
 * Carries an updated folder and its Identity for a local update event, passing sessionId and true
 * to UpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class FolderUpdatedArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Business.Objects.Folder Folder;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>
        /// Takes sessionId first, unlike FolderDeletedArgs, which takes it second.
        /// </summary>
        internal FolderUpdatedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(sessionId, true)
        {
            Folder = folder;
            Identity = identity;
        }
    }
}
