using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    /// <summary>
    /// Event Args
    /// </summary>
    public class ObjectsReloadedArgs : UpdateEventArgs
    {
        /// <summary>
        /// List of Process Objects that are reloaded with the arguments
        /// </summary>
        public readonly List<Identity> ServerObjects = null;
        /// <summary>
        /// User who is retrieves the data
        /// </summary>
        public readonly Identity User = null;

        /// <summary>Constructor</summary>
        internal ObjectsReloadedArgs(
            // Session Information
            string sessionId,
            // User information
            As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            // Changed Objects
            List<As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> serverObjects)
            : base(sessionId, true)
        {
            // The list is stored as given, so later changes by the caller show through to
            // listeners.
            ServerObjects = serverObjects;
            User = user;
        }
    }
}
