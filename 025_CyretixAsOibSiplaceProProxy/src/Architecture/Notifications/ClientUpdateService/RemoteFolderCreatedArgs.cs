/*
 * Describes a folder created by a remote session: the Folder object and its Identity, with the
 * acting user's OID passed to RemoteUpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteFolderCreatedArgs : RemoteUpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Business.Objects.Folder Folder;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal RemoteFolderCreatedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Business.Objects.Folder createObject,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(user.OID, sessionId)
        {
            // The createObject parameter is stored as Folder; the user Identity is not kept.
            Folder = createObject;
            Identity = identity;
        }
    }
}
