/*
 * Receives system monitor notifications from the server and forwards each one to its session's
 * SystemMonitor through EnquePacket, wrapped with the session and a matching proxy identity.
 * Unlike the subscription callbacks, it looks the identity up by ServerObjectPathName through
 * Session.GetIdentities rather than from a contract identity, so the packet may carry no identity
 * at all. Any exception is logged at FastCritical and swallowed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SystemMonitor;
using Cyretix.As.Oib.Common.Proxy.Logging;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications.SystemMonitor
{
    /// <summary>
    /// SystemMonitorCallback class, used for receiving callbacks from the server.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.PerCall)]
    internal class SystemMonitorCallback : ISystemMonitorCallback
    {
        #region ISystemMonitorCallback Members
        /// <summary>
        /// ISystemMonitorCallback Interface Function, forwarding subscription results.
        /// </summary>
        /// <param name="args">Arguments that arrived through the Callback.</param>
        public void SystemMonitorUpdate(Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.SystemMonitor.SystemMonitorUpdateArgs args)
        {
            try
            {
                // OperationType is the eighth argument but fills placeholder {7}, which comes
                // right after "Received", so it leads the message. Subobject is logged under the
                // label ObjectType.
                string packetDetails = string.Format("Received {7}: ObjectType:{0}, OidOrAlias:{1}, Old Value:\"{2}\", New Value:\"{3}\", PropertyID:{4}, OidPathName:\"{5}\", ServerObjectPathName:\"{6}\"", args.Subobject, args.OidOrAlias, args.OldValue, args.NewValue, args.PropertyId, args.OidPathName, args.ServerObjectPathName, args.OperationType);
                Logger.DoLog("SystemMonitorUpdate(): "+packetDetails);
                Architecture.Objects.Session session = Architecture.Objects.SessionManager.GetSessionById(((Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications.UpdateEventArgs)args).SessionId);
                Architecture.Objects.Identity proxyIdentity = null;
                // When the path matches several identities, only the first is used. When it
                // matches none, proxyIdentity stays null and the packet is still enqueued with a
                // null identity.
                List<Architecture.Objects.Identity> IdentitysFromPath = session.GetIdentities(args.ServerObjectPathName);
                if (IdentitysFromPath.Count > 0)
                {
                    proxyIdentity = IdentitysFromPath[0];
                }
                SystemMonitor svc = session.SystemMonitor;

                SystemMonitorUpdateArgs newArgs = new SystemMonitorUpdateArgs(session, args, proxyIdentity);
                svc.EnquePacket(newArgs);
            }
            catch (Exception ex)
            {
                Logger.DoLog("ISystemMonitorCallback:SystemMonitorUpdate(): Got exception!", Logger.LogLevel.FastCritical, ex);
            }
        }
        #endregion
    }
}
