/*
 * Carries a rename for a local update event: the object's Identity, its former name and path, and
 * a second Identity held as User.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class NameChangedArgs : UpdateEventArgs
    {
        public readonly string OldName;
        public readonly string OldPath;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity User;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        /// <summary>
        /// The parameters run identity, oldName, oldPath, user, while the fields are declared in a
        /// different order.
        /// </summary>
        internal NameChangedArgs(string sessionId,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity,
            string oldName,
            string oldPath,
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user)
            : base(sessionId, true)
        {
            OldName = oldName;
            OldPath = oldPath;
            User = user;
            Identity = identity;
        }
    }
}
