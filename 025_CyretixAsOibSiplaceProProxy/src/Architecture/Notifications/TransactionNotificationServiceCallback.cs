/*
 * Receives transaction-complete notifications as a WCF callback and hands each packet to the
 * transaction notification service of the session whose id the packet carries. Packets whose
 * session cannot be found, or has no such service, are ignored.
 */
using System;
using System.ServiceModel;
using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Contracts.Data.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Notifications;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Notifications
{
    /// <summary>
    /// A single instance of this class handles every incoming callback call.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    internal class TransactionNotificationServiceCallback : ITransactionNotificationServiceCallback, IDisposable
    {
        #region ITransactionNotificationServiceCallback Members

        public void TransactionComplete(NotificationUserPacket packet)
        {
            Logger.DoLog("Starting TransactionNotificationServiceCallback:TransactionComplete() received packet number [" + packet.PacketNumer + "]");
            
            try
            {
                var session = SessionManager.GetSessionById(packet.SessionId);
                // A packet with no matching session, or a session without a notification service,
                // is dropped without logging.
                if (session != null && session.TransactionNotificationService != null)
                {
                    session.TransactionNotificationService.EnquePacket(packet);
                }
            }
            catch (Exception x)
            {
                // Exceptions are logged and not rethrown, so they never reach the calling service.
                Logger.DoLog("ITransactionNotificationServiceCallback:TransactionComplete(): Got exception!",Logger.LogLevel.Error,x);
            }
        }
        
        public void Dispose()
        {
        }

        #endregion
    }
}
