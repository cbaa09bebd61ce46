/*
 * Carries an Identity reported with invalid security for a local update event, passing the session
 * id and true to UpdateEventArgs.
 */
namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.ClientUpdateService
{
    public class InvalidSecurityArgs : UpdateEventArgs
    {
        public readonly As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity Identity;

        internal InvalidSecurityArgs(string strSessionId, As.Oib.SiplacePro.Proxy.Architecture.Objects.Identity identity)
            : base(strSessionId, true)
        {
            Identity = identity;
        }
    }
}
