/*
 * Carries a folder whose security changed, and takes the session id from that folder.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class FolderSecurityUpdatedArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Business.Objects.Folder Folder;

        /// <summary>
        /// folder and folder.SessionInstance must not be null, because both are read in the base
        /// call.
        /// </summary>
        internal FolderSecurityUpdatedArgs(As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder)
            : base(folder.SessionInstance.SessionId, true)
        {
            Folder = folder;
        }
    }
}
