/*
 * Describes a remotely deleted alias by its id, FolderType and affected Identity, passing the
 * acting user's OID to RemoteUpdateEventArgs.
 */
using Cyretix.As.Oib.SiplacePro.Proxy.Types;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteAliasDeletedArgs : RemoteUpdateEventArgs
    {
        public readonly int AliasID;
        public readonly FolderType FolderType;
        public readonly  Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>
        /// user is read for its OID in the base call, so a null user fails before any field is set.
        /// </summary>
        internal RemoteAliasDeletedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user, int aliasID,
            FolderType folderType,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(user.OID, sessionId)
        {
            AliasID = aliasID;
            FolderType = folderType;
            Identity = identity;
        }
    }
}
