using System;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public delegate void IdentityUpdatedEvent(object sender, IdentityUpdatedArgs args);

    public delegate void InvalidSecurityEvent(object sender, InvalidSecurityArgs args);

    /// <summary>Base of the notifications about changes another client made: who made it, in which server session.</summary>
    public class RemoteUpdateEventArgs : EventArgs
    {
        public RemoteUpdateEventArgs(int userOid, string sessionId)
        {
            UserOID = userOid;
            SessionId = sessionId;
        }

        public RemoteUpdateEventArgs(Identity user, string sessionId)
            : this(user == null ? 0 : user.OID, sessionId)
        {
            User = user;
        }

        /// <summary>OID of the user who made the change.</summary>
        public int UserOID { get; private set; }

        /// <summary>Identity of that user, when known.</summary>
        public Identity User { get; private set; }

        /// <summary>Server session the change came from.</summary>
        public string SessionId { get; private set; }
    }
}
