/*
 * Describes a folder updated by a remote session, holding the Folder and its Identity, and passing
 * the acting user's OID and session id to RemoteUpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteFolderUpdatedArgs : RemoteUpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Business.Objects.Folder Folder;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>
        /// Reading user.OID in the base call means a null user fails at construction.
        /// </summary>
        internal RemoteFolderUpdatedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Business.Objects.Folder folder,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(user.OID, sessionId)
        {
            Folder = folder;
            Identity = identity;
        }
    }
}
