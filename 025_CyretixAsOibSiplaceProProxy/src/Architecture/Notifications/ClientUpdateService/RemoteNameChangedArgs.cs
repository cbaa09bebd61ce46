/*
 * Describes a rename made by a remote session, holding the object's Identity and its former name
 * and path.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class RemoteNameChangedArgs : RemoteUpdateEventArgs
    {
        public readonly string OldName;
        public readonly string OldPath;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>
        /// Unlike NameChangedArgs, user is not stored as a field; only its OID goes to the base.
        /// </summary>
        internal RemoteNameChangedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity,
            string oldName,
            string oldPath)
            : base(user.OID, sessionId)
        {
            OldName = oldName;
            OldPath = oldPath;
            Identity = identity;
        }
    }
}
