/*
 * Carries an object Identity for a local fast-update event; it holds the same payload as
 * ObjectUpdatedArgs but takes the session id first.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class ObjectUpdatedFastArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        ///<summary>Constructor.</summary>
        internal ObjectUpdatedFastArgs(string strSessionId, As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(strSessionId, true)
        {
            Identity = identity;
        }
    }
}
