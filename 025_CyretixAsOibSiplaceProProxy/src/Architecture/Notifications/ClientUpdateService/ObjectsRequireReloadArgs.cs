/*
 * Carries a list of Identity objects that need reloading and the User Identity behind the request,
 * for a local update event.
 */
using System.Collections.Generic;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class ObjectsRequireReloadArgs : UpdateEventArgs
    {
        public readonly List<As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> Identities;
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity User;
        ///<summary>Constructor.</summary>

        internal ObjectsRequireReloadArgs(string strSessionId, As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity user,
            List<As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity> list)
            : base(strSessionId, true)
        {
            // The list is stored by reference, not copied, so later changes by the caller show
            // through Identities.
            Identities = list;
            User = user;
        }
    }
}
