/*
 * Carries the Identity whose user text changed for a local update event, passing the session id
 * and true to UpdateEventArgs, like the other local args.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class UserTextChangedArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        ///<summary>Constructor.</summary>

        internal UserTextChangedArgs(string strSessionId, As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(strSessionId, true)
        {
            Identity = identity;
        }
    }
}
