/*
 * Describes an alias renamed by a remote session, holding the Alias, its FolderType and the
 * affected Identity; its shape matches RemoteAliasMovedArgs.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteAliasRenamedArgs : RemoteUpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Alias Alias;
        public readonly FolderType FolderType;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>
        /// user must not be null, since user.OID is read in the base call and only that number is
        /// kept.
        /// </summary>
        internal RemoteAliasRenamedArgs(
            string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Alias alias,
            FolderType folderType,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(user.OID, sessionId)
        {
            Alias = alias;
            FolderType = folderType;
            Identity = identity;
        }
    }
}
